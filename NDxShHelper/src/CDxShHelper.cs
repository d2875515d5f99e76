using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using NCommon;

namespace NDxShHelper
{
    /// <summary>
    /// Encodes an audio file (a WAV, whatever its extension, e.g. a ripped .cmca) into a compressed
    /// one. The encoding is done by the ffmpeg program (Debian's package ffmpeg), found on the PATH:
    /// GenerateMp3 encodes MP3 audio, wmaconv the codec that the output's extension names (.wma:
    /// Windows Media Audio, .aac/.m4a: AAC). A failure is reported to the host as
    /// EEventCallbackError and returned.
    /// </summary>
    public class CDxShHelper : IDisposable
    {
        private const string Encoder = "ffmpeg";

        private IPlayerApi iPlayerApi;

        public CDxShHelper(IPlayerApi aPlayerApi)
        {
            iPlayerApi = aPlayerApi;
        }

        public TError wmaconv(string aSource, string aDestination)
        {
            return Encode(aSource, aDestination, null);
        }

        public TError GenerateMp3(string aSource, string aDestination)
        {
            // MP3 audio goes into an MPEG-4 file for a .m4a or .mp4, else into a plain MP3 file.
            string extension = (Path.GetExtension(aDestination) ?? "").ToLowerInvariant();
            bool mp4 = extension == ".m4a" || extension == ".mp4";
            return Encode(aSource, aDestination, "-c:a libmp3lame -f " + (mp4 ? "mp4" : "mp3"));
        }

        private TError Encode(string aSource, string aDestination, string aOptions)
        {
            TError error;
            if (!File.Exists(aSource))
            {
                error = TError.ErrFileMissing;
            }
            else
            {
                ProcessStartInfo info = new ProcessStartInfo(Encoder);
                // ffmpeg takes the paths as the file system names them, with the separators that
                // MONO_IOMAP maps a caller's Windows path to.
                info.Arguments = "-nostdin -y -loglevel error -i \"" + OnDisk(aSource) + "\" -vn"
                    + (aOptions != null ? " " + aOptions : "") + " \"" + OnDisk(aDestination) + "\"";
                info.UseShellExecute = false;
                info.RedirectStandardError = true;
                info.CreateNoWindow = true;
                try
                {
                    using (Process process = Process.Start(info))
                    {
                        string output = process.StandardError.ReadToEnd();
                        process.WaitForExit();
                        error = process.ExitCode == 0 && File.Exists(aDestination) ? TError.ENoError : TError.EFileType;
                        if (error != TError.ENoError)
                            Trace.WriteLine("CDxShHelper: " + output);
                    }
                }
                catch (Win32Exception)
                {
                    error = TError.ErrorCodecMissing;
                }
            }

            if (error != TError.ENoError && iPlayerApi != null)
                iPlayerApi.AsyncEventCallback(TEventCallback.EEventCallbackError);
            return error;
        }

        private static string OnDisk(string aPath)
        {
            return aPath.Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Dispose()
        {
            iPlayerApi = null;
        }
    }
}

using System.IO;

namespace NCommon
{
    /// <summary>
    /// The level graph of one track: its samples and the time they cover.
    /// </summary>
    public struct TGraphData
    {
        public long iPeriod;
        public byte[] iData;
    }

    /// <summary>
    /// What the timeline tells its host about the opened content, as flags.
    /// </summary>
    public struct TimelineInfo
    {
        public const int ProgramTrackSilentFlag = 1;

        public int iFlags;

        public TimelineInfo(int aFlags)
        {
            iFlags = aFlags;
        }

        /// <summary>
        /// The program track has no audio of its own.
        /// </summary>
        public bool ProgramTrackSilent
        {
            get { return (iFlags & ProgramTrackSilentFlag) != 0; }
        }
    }

    /// <summary>
    /// A file in a list that can be dragged or saved elsewhere: shown by its name, copied from its
    /// full path.
    /// </summary>
    public class DragDropFile
    {
        private string fullFilename;

        public DragDropFile(string aFullFilename)
        {
            fullFilename = aFullFilename;
        }

        public string FullFilename
        {
            get { return fullFilename; }
        }

        public string Filename
        {
            get { return Path.GetFileName(fullFilename); }
        }

        public override string ToString()
        {
            return Filename;
        }
    }

    public delegate void ZipCallBack(TError aError);
    public delegate void ZipCallBackWithFile(TError aError, string aFileName);
}

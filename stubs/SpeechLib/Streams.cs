// Stands in for SAPI 5's audio streams (SpAudioFormat, ISpeechBaseStream, ISpeechFileStream,
// SpFileStream, SpMemoryStream of the SpeechLib COM interop). A voice writes PCM into the stream
// set as its output; a file stream keeps it as a WAV file, a memory stream keeps it in memory.
using System;
using System.IO;
using System.Text;

namespace SpeechLib
{
    public class SpAudioFormat
    {
        static readonly int[] Rates = { 8000, 11025, 12000, 16000, 22050, 24000, 32000, 44100, 48000 };

        // SAPI's default stream format is 22 kHz, 16 bit, mono.
        public SpeechAudioFormatType Type { get; set; } = (SpeechAudioFormatType)22;

        int Index
        {
            get
            {
                int i = (int)Type - 4;
                if (i < 0 || i >= Rates.Length * 4)
                    throw new NotSupportedException("not a PCM format: " + Type);
                return i;
            }
        }

        internal int SamplesPerSec { get { return Rates[Index / 4]; } }
        internal short Channels { get { return (short)(Index % 2 + 1); } }
        internal short BitsPerSample { get { return (short)(Index % 4 < 2 ? 8 : 16); } }
        internal int BlockAlign { get { return Channels * BitsPerSample / 8; } }
    }

    public interface ISpeechBaseStream
    {
        SpAudioFormat Format { get; set; }
        int Write(object Buffer);
    }

    public interface ISpeechFileStream : ISpeechBaseStream
    {
        void Open(string FileName, SpeechStreamFileMode FileMode, bool DoEvents = false);
        void Close();
    }

    public class SpMemoryStream : ISpeechBaseStream
    {
        readonly MemoryStream data = new MemoryStream();

        public SpAudioFormat Format { get; set; } = new SpAudioFormat();

        public int Write(object Buffer)
        {
            byte[] bytes = (byte[])Buffer;
            data.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }
    }

    // Writes a PCM WAV file: a 44-byte header, then the data; the sizes in the header are filled
    // in on Close.
    public class SpFileStream : ISpeechFileStream
    {
        FileStream file;
        int dataLength;

        public SpAudioFormat Format { get; set; } = new SpAudioFormat();

        public void Open(string FileName, SpeechStreamFileMode FileMode, bool DoEvents = false)
        {
            file = new FileStream(FileName, System.IO.FileMode.Create, FileAccess.Write);
            dataLength = 0;
            WriteHeader();
        }

        public int Write(object Buffer)
        {
            byte[] bytes = (byte[])Buffer;
            file.Write(bytes, 0, bytes.Length);
            dataLength += bytes.Length;
            return bytes.Length;
        }

        public void Close()
        {
            if (file == null)
                return;
            file.Seek(0, SeekOrigin.Begin);
            WriteHeader();
            file.Close();
            file = null;
        }

        void WriteHeader()
        {
            var w = new BinaryWriter(file, Encoding.ASCII, true);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + dataLength);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write(Format.Channels);
            w.Write(Format.SamplesPerSec);
            w.Write(Format.SamplesPerSec * Format.BlockAlign);
            w.Write((short)Format.BlockAlign);
            w.Write(Format.BitsPerSample);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(dataLength);
            w.Flush();
        }
    }
}

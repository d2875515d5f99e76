using System;
using System.IO;
using System.Text;

namespace NPlayerApi
{
    /// <summary>
    /// Audio as the player keeps it: 16-bit PCM samples, interleaved per channel. Read from and
    /// written to RIFF WAV files; other audio files are read through a decoded WAV.
    /// </summary>
    internal class CWaveData
    {
        public short iChannels;
        public int iSampleRate;
        public byte[] iData;

        public CWaveData(short aChannels, int aSampleRate, byte[] aData)
        {
            iChannels = aChannels;
            iSampleRate = aSampleRate;
            iData = aData;
        }

        public int BlockAlign
        {
            get { return iChannels * 2; }
        }

        public int BytesPerSecond
        {
            get { return iSampleRate * BlockAlign; }
        }

        public long DurationMs
        {
            get { return BytesToMs(iData.Length); }
        }

        public long BytesToMs(long aBytes)
        {
            return aBytes * 1000 / BytesPerSecond;
        }

        /// <summary>
        /// The byte offset of a time, on a whole sample frame, within the data.
        /// </summary>
        public int MsToBytes(long aMs)
        {
            long bytes = aMs * BytesPerSecond / 1000;
            bytes -= bytes % BlockAlign;
            return (int)Math.Max(0, Math.Min(bytes, iData.Length));
        }

        /// <summary>
        /// Reads a WAV file of integer PCM (8, 16, 24 or 32 bits) or 32-bit float samples.
        /// Anything else throws InvalidDataException.
        /// </summary>
        public static CWaveData Read(string aFile)
        {
            if (!HasRiffHeader(aFile))
                return Decode(aFile);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(aFile)))
            {
                if (reader.BaseStream.Length < 12 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                    throw new InvalidDataException("Not a RIFF file");
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    throw new InvalidDataException("Not a WAVE file");

                int format = 0, channels = 0, rate = 0, bits = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int size = reader.ReadInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        format = reader.ReadInt16();
                        channels = reader.ReadInt16();
                        rate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        bits = reader.ReadInt16();
                        // WAVE_FORMAT_EXTENSIBLE names its format in the sub-format GUID.
                        if (format == 0xFFFE && size >= 26)
                        {
                            reader.ReadBytes(8);
                            format = reader.ReadInt16();
                        }
                    }
                    else if (id == "data")
                    {
                        if (channels <= 0 || rate <= 0)
                            throw new InvalidDataException("No format before the data");
                        size = (int)Math.Min(size, reader.BaseStream.Length - reader.BaseStream.Position);
                        return new CWaveData((short)channels, rate, ToPcm16(reader.ReadBytes(size), format, bits));
                    }
                    reader.BaseStream.Position = next;
                }
                throw new InvalidDataException("No data chunk");
            }
        }

        private static bool HasRiffHeader(string aFile)
        {
            byte[] head = new byte[4];
            using (FileStream stream = File.OpenRead(aFile))
                return stream.Read(head, 0, 4) == 4 && Encoding.ASCII.GetString(head) == "RIFF";
        }

        /// <summary>
        /// Compressed audio (a lesson's WMA, an MP3) is decoded into a WAV by ffmpeg, through
        /// NDxShHelper as the player encodes (the output's extension names the codec). What
        /// ffmpeg cannot read is no audio file to the player.
        /// </summary>
        private static CWaveData Decode(string aFile)
        {
            string wav = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
            try
            {
                if (new NDxShHelper.CDxShHelper(null).wmaconv(aFile, wav) != NCommon.TError.ENoError)
                    throw new InvalidDataException("Not a RIFF file");
                return Read(wav);
            }
            finally
            {
                File.Delete(wav);
            }
        }

        private static byte[] ToPcm16(byte[] aData, int aFormat, int aBits)
        {
            if (aFormat == 1 && aBits == 16)
                return aData;
            int size = aBits / 8;
            if (!(aFormat == 1 && (aBits == 8 || aBits == 24 || aBits == 32)) && !(aFormat == 3 && aBits == 32))
                throw new InvalidDataException("Unsupported sample format " + aFormat + "/" + aBits);

            int count = aData.Length / size;
            byte[] pcm = new byte[count * 2];
            for (int i = 0; i < count; i++)
            {
                int o = i * size;
                short sample;
                if (aFormat == 3)
                    sample = (short)(Math.Max(-1f, Math.Min(1f, BitConverter.ToSingle(aData, o))) * short.MaxValue);
                else if (aBits == 8)
                    sample = (short)((aData[o] - 128) << 8);
                else
                    sample = BitConverter.ToInt16(aData, o + size - 2);
                pcm[i * 2] = (byte)sample;
                pcm[i * 2 + 1] = (byte)(sample >> 8);
            }
            return pcm;
        }

        public void Write(string aFile)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(aFile)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + iData.Length);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write(iChannels);
                writer.Write(iSampleRate);
                writer.Write(BytesPerSecond);
                writer.Write((short)BlockAlign);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(iData.Length);
                writer.Write(iData);
            }
        }
    }
}

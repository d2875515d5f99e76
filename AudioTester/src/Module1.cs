using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace AudioTester
{
    /// <summary>
    /// The tester's free functions: unmanaged memory, the sample queue, WAV files and the Speex
    /// round trip.
    /// </summary>
    internal static unsafe class Module1
    {
        public static void* operator_new(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)size);
        }

        public static void delete(void* pointer, uint size)
        {
            Marshal.FreeHGlobal((IntPtr)pointer);
        }

        /// <summary>
        /// Bytes of mono 16-bit audio that play for the given milliseconds at the sample rate.
        /// </summary>
        public static uint PlayTimeToBytes(uint milliseconds, uint sampleRate)
        {
            return milliseconds * sampleRate / 1000 * 2;
        }

        public static WAVEFORMATEX MonoFormat(int sampleRate)
        {
            WAVEFORMATEX format = new WAVEFORMATEX();
            format.wFormatTag = NativeMethods.WAVE_FORMAT_PCM;
            format.nChannels = 1;
            format.nSamplesPerSec = (uint)sampleRate;
            format.wBitsPerSample = 16;
            format.nBlockAlign = 2;
            format.nAvgBytesPerSec = (uint)sampleRate * 2;
            return format;
        }

        public static WAVEHDR* NewHeaders(int count, int blockBytes)
        {
            WAVEHDR* headers = (WAVEHDR*)operator_new((uint)(sizeof(WAVEHDR) * count));
            for (int i = 0; i < count; ++i)
            {
                headers[i] = default(WAVEHDR);
                headers[i].lpData = (sbyte*)operator_new((uint)blockBytes);
                headers[i].dwBufferLength = (uint)blockBytes;
            }
            return headers;
        }

        public static void DeleteHeaders(WAVEHDR* headers, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                delete(headers[i].lpData, headers[i].dwBufferLength);
            }
            delete(headers, (uint)(sizeof(WAVEHDR) * count));
        }

        // ---- WaveSampleQueue ----

        public static WaveSampleQueue* WaveSampleQueue_new()
        {
            WaveSampleQueue* queue = (WaveSampleQueue*)operator_new((uint)sizeof(WaveSampleQueue));
            *queue = default(WaveSampleQueue);
            return queue;
        }

        public static void WaveSampleQueue_delete(WaveSampleQueue* queue)
        {
            if (queue->data != null)
            {
                delete(queue->data, (uint)queue->capacity);
            }
            delete(queue, (uint)sizeof(WaveSampleQueue));
        }

        private static void Lock(WaveSampleQueue* queue)
        {
            while (Interlocked.CompareExchange(ref queue->guard, 1, 0) != 0)
            {
                Thread.Yield();
            }
        }

        private static void Unlock(WaveSampleQueue* queue)
        {
            Volatile.Write(ref queue->guard, 0);
        }

        public static void WaveSampleQueue_push(WaveSampleQueue* queue, sbyte* data, int length)
        {
            if (length <= 0)
            {
                return;
            }
            Lock(queue);
            if (queue->length + length > queue->capacity)
            {
                // Grows to at least twice its size and lays the queued bytes out from the start.
                int capacity = Math.Max(Math.Max(queue->capacity * 2, queue->length + length), 65536);
                sbyte* grown = (sbyte*)operator_new((uint)capacity);
                for (int i = 0; i < queue->length; ++i)
                {
                    grown[i] = queue->data[(queue->start + i) % queue->capacity];
                }
                if (queue->data != null)
                {
                    delete(queue->data, (uint)queue->capacity);
                }
                queue->data = grown;
                queue->capacity = capacity;
                queue->start = 0;
            }
            int end = (queue->start + queue->length) % queue->capacity;
            for (int i = 0; i < length; ++i)
            {
                queue->data[(end + i) % queue->capacity] = data[i];
            }
            queue->length += length;
            Unlock(queue);
        }

        /// <summary>
        /// Takes up to length bytes from the front of the queue and returns how many it took.
        /// </summary>
        public static int WaveSampleQueue_pop(WaveSampleQueue* queue, sbyte* data, int length)
        {
            Lock(queue);
            int count = Math.Min(length, queue->length);
            for (int i = 0; i < count; ++i)
            {
                data[i] = queue->data[(queue->start + i) % queue->capacity];
            }
            if (count > 0)
            {
                queue->start = (queue->start + count) % queue->capacity;
                queue->length -= count;
            }
            Unlock(queue);
            return count;
        }

        public static void WaveSampleQueue_clear(WaveSampleQueue* queue)
        {
            Lock(queue);
            queue->start = 0;
            queue->length = 0;
            Unlock(queue);
        }

        public static uint WaveSampleQueue_getDataLength(WaveSampleQueue* queue)
        {
            return (uint)Volatile.Read(ref queue->length);
        }

        // ---- WAV files ----

        /// <summary>
        /// Creates a PCM WAV file with a canonical 44-byte header for dataLength bytes and returns a
        /// writer placed after it.
        /// </summary>
        public static BinaryWriter WaveFile_OpenWrite(string path, int dataLength, int channels, int sampleRate, int bitsPerSample)
        {
            BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write));
            int blockAlign = channels * bitsPerSample / 8;
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(dataLength + 36);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)channels);
            writer.Write(sampleRate);
            writer.Write(sampleRate * blockAlign);
            writer.Write((short)blockAlign);
            writer.Write((short)bitsPerSample);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataLength);
            return writer;
        }

        /// <summary>
        /// Reads a WAV file's header up to its data chunk and returns a reader placed at the audio.
        /// </summary>
        public static BinaryReader ReadWAVFileHeader(string file, ref int audioChunkSize, ref int channels, ref int sampleRate, ref int bitsPerSample)
        {
            BinaryReader reader = new BinaryReader(File.OpenRead(file));
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
            {
                reader.Close();
                throw new Exception("Not a RIFF file: " + file);
            }
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
            {
                reader.Close();
                throw new Exception("Not a WAVE file: " + file);
            }
            while (true)
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                if (chunk == "data")
                {
                    audioChunkSize = size;
                    return reader;
                }
                if (chunk == "fmt ")
                {
                    reader.ReadInt16();
                    channels = reader.ReadInt16();
                    sampleRate = reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt16();
                    bitsPerSample = reader.ReadInt16();
                    size -= 16;
                }
                // Chunks are padded to an even size.
                reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
            }
        }

        // ---- Speex ----

        public static CSpeexCodec* CSpeexCodec_new(int sampleRate)
        {
            return CSpeexCodec.Create(sampleRate);
        }

        public static void CSpeexCodec_delete(CSpeexCodec* codec)
        {
            CSpeexCodec.Destroy(codec);
        }

        public static void CSpeexCodec_encode(CSpeexCodec* codec, sbyte* pInData, uint cbInSize, sbyte* pOutData, uint cbOutSize, uint* cbOutConsumed, int* bIsSilence)
        {
            codec->Encode(pInData, cbInSize, pOutData, cbOutSize, cbOutConsumed, bIsSilence);
        }

        public static void CSpeexCodec_decode(CSpeexCodec* codec, sbyte* pInData, uint cbInSize, sbyte* pOutData, uint cbOutSize, uint* cbOutConsumed, int* bIsSilence)
        {
            codec->Decode(pInData, cbInSize, pOutData, cbOutSize, cbOutConsumed, bIsSilence);
        }
    }
}

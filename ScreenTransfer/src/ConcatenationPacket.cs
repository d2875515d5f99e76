/*
 * Frames one payload on a stream as an 8-byte length, in BitConverter's machine byte order,
 * followed by the bytes. The Data setter keeps the length in step with the array; Encode writes a
 * frame, and Decode reads one back into Data.
 */
using System;
using System.IO;

// used during concatenating encapsulated data stream

namespace ScreenTransfer
{
    class ConcatenationPacket
    {
        private long dataLength;
        private byte[] data;

        public byte[] Data
        {
            get { return data; }
            set { data = value; if (data != null) { dataLength = data.Length; } else { dataLength = 0; } }
        }

        public void Decode(Stream stream)
        {
            byte[] dataLengthBytes = new byte[sizeof(Int64)];
            int headerRead = 0;
            // Read may return fewer bytes than asked for, so the header is gathered until all 8
            // bytes are in or the stream ends.
            while (headerRead < dataLengthBytes.Length)
            {
                int n = stream.Read(dataLengthBytes, headerRead, dataLengthBytes.Length - headerRead);
                if (n <= 0) { break; }
                headerRead += n;
            }
            dataLength = BitConverter.ToInt64(dataLengthBytes, 0);
            // A negative length counts as zero, so the loop never runs and Data becomes an empty
            // array, as it does for a frame written from null.
            if (dataLength < 0) { dataLength = 0; }
            using (MemoryStream received = new MemoryStream())
            {
                // A chunk holds at most 81920 bytes, so a 100000-byte payload is read as 81920 and
                // then 18080; if the stream ends early, Data is shorter than the header said.
                byte[] chunk = new byte[(int)Math.Min(dataLength, 81920)];
                long remaining = dataLength;
                while (remaining > 0)
                {
                    int read = stream.Read(chunk, 0, (int)Math.Min(remaining, chunk.Length));
                    if (read <= 0) { break; }
                    received.Write(chunk, 0, read);
                    remaining -= read;
                }
                data = received.ToArray();
            }
        }

        public void Encode(Stream stream)
        {
            byte[] dataLengthBytes = BitConverter.GetBytes(dataLength);
            stream.Write(dataLengthBytes, 0, dataLengthBytes.Length);

            if (data != null)
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}

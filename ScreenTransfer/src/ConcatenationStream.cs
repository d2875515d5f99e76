/*
 * Wraps a stream so that each Write sends one length-prefixed ConcatenationPacket frame and each
 * Read takes the next frame's payload; reads must match writes one for one.
 */
using System.IO;

namespace ScreenTransfer
{
    class ConcatenationStream
    {
        private Stream stream;

        public ConcatenationStream(Stream s)
        {
            stream = s;
        }

        public byte[] Read()
        {
            ConcatenationPacket packet = new ConcatenationPacket();
            packet.Decode(stream);
            return packet.Data;
        }

        public void Write(byte[] data)
        {
            ConcatenationPacket packet = new ConcatenationPacket();
            packet.Data = data;
            packet.Encode(stream);
        }
    }
}

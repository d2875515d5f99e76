/*
 * Serialises one piece of a packet set: the set id, a timestamp, the piece's index, the set size
 * and the payload, using BinaryWriter's little-endian layout. Encode produces the bytes that
 * InterleavingQueueReceiver.PushPacket later passes to Decode.
 */
using System.IO;

namespace ScreenTransfer
{
   class InterleavingPacket
    {
        long packetTimestamp;
        long packetSetId;
        int packetCount;
        int packetId;
        byte[] packetData;

        public long PacketSetId
        {
            get
            {
                return packetSetId;
            }
            set
            {
                packetSetId = value;
            }
        }

        public int PacketCount
        {
            get
            {
                return packetCount;
            }
            set
            {
                packetCount = value;
            }
        }

        public byte[] PacketData
        {
            get
            {
                return packetData;
            }
            set
            {
                packetData = value;
            }
        }

        public InterleavingPacket()
        {
        }

        public InterleavingPacket(long timestamp, long setId, int setCount, int id)
        {
            packetTimestamp = timestamp;
            packetSetId = setId;
            packetCount = setCount;
            packetId = id;
        }

        public byte[] Encode()
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            // The header is 24 bytes: set id (8), timestamp (8), id (4) and count (4). Decode must
            // read the fields in this same order. A 10-byte payload gives 34 bytes in all.
            w.Write(packetSetId);
            w.Write(packetTimestamp);
            w.Write(packetId);
            w.Write(packetCount);
            // PacketData must be set before Encode, because BinaryWriter.Write rejects a null
            // array. The array is written without a length prefix, so Decode takes every byte
            // after the header as payload.
            w.Write(packetData);
            w.Flush();
            m.Flush();
            return m.ToArray();
        }

        public void Decode(byte[] bytes)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(bytes));
            packetSetId = r.ReadInt64();
            packetTimestamp = r.ReadInt64();
            packetId = r.ReadInt32();
            packetCount = r.ReadInt32();
            packetData = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
        }
    }
}

/*
 * Gathers received pieces into sets keyed by set id and hands out a set's payloads once enough of
 * it has arrived. PushPacket decodes each piece and appends it to its set's queue. PopPackets
 * scans the sets in ascending id order, then removes and returns the first set whose received
 * share exceeds the constructor's rate, or returns null.
 */
using System.Collections.Generic;

namespace ScreenTransfer
{
    class InterleavingQueueReceiver
    {
        private float codeRate;
        private SortedList<long, Queue<InterleavingPacket>> packetSets;
 
        public InterleavingQueueReceiver()
        {
            packetSets = new SortedList<long, Queue<InterleavingPacket>>();
        }

        public InterleavingQueueReceiver(float eccRate)
            : this()
        {
            codeRate = eccRate;
        }

        private static long GetTime()
        {
            return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
        }

        public byte[][] PopPackets()
        {
            foreach (long i in packetSets.Keys)
            {
                Queue<InterleavingPacket> set = packetSets[i];
                float count = packetSets[i].Peek().PacketCount;
                // The share is pieces held divided by the set size from the first piece. For
                // example, 8 of 10 gives 0.8, which passes a codeRate of 0.75. With the
                // parameterless constructor codeRate is 0, so any set passes.
                float rate = packetSets[i].Count / count;

                if (rate > codeRate)
                { 
                    InterleavingPacket[] packets =  set.ToArray();
                    byte[][] unpackedPackets = new byte[packets.Length][];
                    for(int j = 0; j < packets.Length; j++)
                    {
                        // Payloads come out in arrival order; the piece ids are not consulted.
                        unpackedPackets[j] = packets[j].PacketData; 
                    }
                    packetSets.Remove(i);
                    return unpackedPackets;
                }
            }
            return null;
        }

        public void PushPacket(byte[] receivedPacket)
        {
            InterleavingPacket packet = new InterleavingPacket();
            packet.Decode(receivedPacket);
            
            Queue<InterleavingPacket> set = null;
            if (!packetSets.TryGetValue(packet.PacketSetId, out set))
            {
                set = new Queue<InterleavingPacket>(packet.PacketCount);
                packetSets.Add(packet.PacketSetId, set);
            }
            // A piece that arrives after its set was popped starts a new set under the same id.
            set.Enqueue(packet);
        }
    }
}

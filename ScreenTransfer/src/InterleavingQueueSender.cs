/*
 * Turns one batch of payloads into a packet set. Each payload becomes an InterleavingPacket
 * carrying one shared millisecond timestamp, the set's id, the batch size and its own index, and
 * the set is stored under that id.
 */
using System.Collections.Generic;

namespace ScreenTransfer
{
    class InterleavingQueueSender
    {
        /// <summary>
        /// The field is static, so all instances share one counter, and each constructor sets it
        /// back to 0.
        /// </summary>
        private static long nextPacketSetId;
        private SortedList<long, Queue<InterleavingPacket>> packetSets;

        public InterleavingQueueSender()
        {
            nextPacketSetId = 0;
            packetSets = new SortedList<long, Queue<InterleavingPacket>>();
        }

        private static long GetTime()
        {
            return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
        }

        public byte[] PopPacket()
        {
            return null;
        }

        public void PushPackets(byte[][] packetsToSend)
        {
            long timestamp = GetTime();
            Queue<InterleavingPacket> newSet = new Queue<InterleavingPacket>(packetsToSend.Length);
            for (int i = 0; i < packetsToSend.Length; i++)
            {
                InterleavingPacket packet = new InterleavingPacket(timestamp, nextPacketSetId, packetsToSend.Length, i);
                packet.PacketData = packetsToSend[i];
                newSet.Enqueue(packet);
            }
            packetSets.Add(nextPacketSetId, newSet);
            nextPacketSetId++;
        }
    }
}

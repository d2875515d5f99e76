using System.Collections.Generic;
using System.Collections;

namespace SYNEVEL.FileUtility
{
    /// <summary>
    /// Tracks, saves, and loads the received packets
    /// </summary>
    public partial class TransferTracker
    {
        /// <summary>
        /// The local CMCDS file/stream length
        /// </summary>
        private int m_Length;

        /// <summary>
        /// The sorted list containing all the remote
        /// chunks marked as received.
        /// </summary>
        private SortedList m_Packets;

        /// <summary>
        /// Creates the tracker for this file transfer
        /// of a new file and creates the necessary items
        /// </summary>
        /// <param name="a_Length">Length of our local file</param>
        public TransferTracker(int a_Length)
        {
            // Lengths and positions are int, so a tracked file cannot be longer than int.MaxValue
            // bytes.
            this.m_Length = a_Length;
            // SortedList keeps the received entries ordered by key.
            this.m_Packets = new SortedList();
        }

        /// <summary>
        /// Gets missing packets, anything that's not in the list length-wise
        /// </summary>
        /// <returns>
        /// The array list that contains class Missing
        /// Missing has the position and length
        /// </returns>
        public ArrayList GetMissing()
        {
            // Starting at offset 0, the end and the length are the same number, so this covers the
            // whole file.
            return this.GetMissing(0, this.m_Length);
        }

        /// <summary>
        /// Gets the parts of the chunk at a_Pos, a_Len long, that are not in the list
        /// </summary>
        /// <returns>
        /// The array list of class Missing, in file order
        /// </returns>
        public ArrayList GetMissing(int a_Pos, int a_Len)
        {
            ArrayList missing = new ArrayList();
            int pos = a_Pos;
            int end = a_Pos + a_Len;

            foreach (DictionaryEntry entry in this.m_Packets)
            {
                // The part of the listed chunk that lies in the asked one, if any.
                Missing got = GlobalFunctions.And(a_Pos, a_Len, (int)entry.Key, (int)entry.Value);
                if (got == null)
                    continue;
                if (got.Pos > pos)
                    missing.Add(NewMissing(pos, got.Pos - pos));
                if (got.Pos + got.Len > pos)
                    pos = got.Pos + got.Len;
            }
            if (pos < end)
                missing.Add(NewMissing(pos, end - pos));
            return missing;
        }

        /// <summary>
        /// Marks a chunk as listed. A chunk that starts inside or right after the last one
        /// lengthens it, so a file read in order stays one entry.
        /// </summary>
        public void Add(int a_Pos, int a_Len)
        {
            if (a_Len <= 0)
                return;

            int last = this.m_Packets.Count - 1;
            if (last >= 0)
            {
                int lastPos = (int)this.m_Packets.GetKey(last);
                int lastEnd = lastPos + (int)this.m_Packets.GetByIndex(last);
                if (a_Pos >= lastPos && a_Pos <= lastEnd)
                {
                    if (a_Pos + a_Len > lastEnd)
                        this.m_Packets.SetByIndex(last, a_Pos + a_Len - lastPos);
                    return;
                }
            }

            object len = this.m_Packets[a_Pos];
            if (len == null || (int)len < a_Len)
                this.m_Packets[a_Pos] = a_Len;
        }

        /// <summary>
        /// Joins the chunks that overlap or touch, so each byte is listed once (the sender lists
        /// the pieces all its receivers miss, which may overlap).
        /// </summary>
        public void Sort()
        {
            SortedList joined = new SortedList();
            int pos = -1;
            int end = -1;

            foreach (DictionaryEntry entry in this.m_Packets)
            {
                int entryPos = (int)entry.Key;
                int entryEnd = entryPos + (int)entry.Value;
                if (pos != -1 && entryPos <= end)
                {
                    if (entryEnd > end)
                        end = entryEnd;
                    continue;
                }
                if (pos != -1)
                    joined.Add(pos, end - pos);
                pos = entryPos;
                end = entryEnd;
            }
            if (pos != -1)
                joined.Add(pos, end - pos);
            this.m_Packets = joined;
        }

        /// <summary>
        /// Gets all the listed chunks
        /// </summary>
        /// <returns>The array list of class Missing, in file order</returns>
        public ArrayList GetAll()
        {
            ArrayList all = new ArrayList();
            foreach (DictionaryEntry entry in this.m_Packets)
                all.Add(NewMissing((int)entry.Key, (int)entry.Value));
            return all;
        }

        private static Missing NewMissing(int a_Pos, int a_Len)
        {
            Missing missing = new Missing();
            missing.Pos = a_Pos;
            missing.Len = a_Len;
            return missing;
        }
    } // TransferTracker
}

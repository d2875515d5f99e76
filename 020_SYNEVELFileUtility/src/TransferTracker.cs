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
    } // TransferTracker
}

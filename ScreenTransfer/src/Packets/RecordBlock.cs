using System;
using System.IO;

namespace ScreenTransfer.Packets
{
    /// <summary>
    /// One block of a screen recording (ScreenDataReceiver.StartRecord): the time in ms since the
    /// recording began (4 bytes), the data length (4 bytes), then the received packet as it came.
    /// </summary>
    public class RecordBlock
    {
        public const int HeaderLen = 8;

        private int mTime;
        private MemoryStream mData = new MemoryStream();

        public RecordBlock(int aTime)
        {
            mTime = aTime;
        }

        public void AddData(byte[] aData)
        {
            mData.Write(aData, 0, aData.Length);
        }

        public byte[] Encode()
        {
            byte[] lRet = new byte[HeaderLen + mData.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(mTime), 0, lRet, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes((int)mData.Length), 0, lRet, 4, 4);
            mData.Position = 0;
            mData.Read(lRet, HeaderLen, (int)mData.Length);
            return lRet;
        }

        /// <summary>
        /// The data length a block header announces.
        /// </summary>
        public static int PeekLength(byte[] aBuffer, int aIndex, int aCount)
        {
            return BitConverter.ToInt32(aBuffer, aIndex + 4);
        }

        /// <summary>
        /// Reads one block: its time, and its data into aData (replaced when too small) with its
        /// length in aLength.
        /// </summary>
        public static void Decode(byte[] aBuffer, int aIndex, int aCount, ref int aTime, ref byte[] aData, ref int aLength)
        {
            aTime = BitConverter.ToInt32(aBuffer, aIndex);
            aLength = Math.Min(PeekLength(aBuffer, aIndex, aCount), aCount - HeaderLen);
            if (aData == null || aData.Length < aLength)
                aData = new byte[aLength];
            Buffer.BlockCopy(aBuffer, aIndex + HeaderLen, aData, 0, aLength);
        }
    }
}

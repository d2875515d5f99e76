/*
 * Splits a byte buffer into fixed-size packets, each with a 13-byte header, and groups them into
 * parts of at most mMaxPacketsPerEncode data packets. It adds erasure-coding parity packets to
 * each part, using Galois-field arithmetic from GFArithmetics and the matrices in mMatrices, which
 * are indexed by a part's data count. The encoders record the field logarithm of every payload
 * byte in a log table, so parity is built from log sums; UnsafeEncodeMoreParityPackets reuses that
 * table to make more parity later. Decoding parses packets with ReadPacket, groups them by part,
 * rebuilds missing data packets by inverting the matrix rows of the packets that arrived, and
 * joins the payloads. The constructor builds the matrix cache, the encoders enlarge it on demand,
 * and it is also saved to and loaded from a file in the temp directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace ScreenTransfer
{
    public partial class RSEncoding
    {
        /// <summary>
        /// Largest data-packet count per part that mMatrices covers; GenerateMatrixCache clamps it
        /// to 192.
        /// </summary>
        private short mMaxPacketsPerEncode;
        /// <summary>
        /// Header size in bytes: 4 for MasterSequence, five single-byte fields and two 16-bit
        /// fields, as laid out in UnsafeWriteHeader.
        /// </summary>
        public const short mHeaderLen = 13;
        /// <summary>
        /// Entry n is the matrix for a part of n data packets: rows below n belong to the data
        /// packets and row Id + n to parity packet Id. Entry 0 is null so the list can be indexed
        /// by DataCount directly.
        /// </summary>
        private List<ushort[][]> mMatrices;

        /// <summary>
        /// The tables are set up before GenerateMatrixCache, so they exist by the time any encode
        /// or decode runs.
        /// </summary>
        public RSEncoding(short aMaxPacketsPerEncode)
        {
            // The field tables are shared through static state. GFArithmetics counts InitTables
            // and FreeTables and frees the tables only at the last FreeTables.
            GFArithmetics.InitTables(8);
            GenerateMatrixCache(aMaxPacketsPerEncode);
        }

        /// <summary>
        /// Releases this instance's hold on the shared tables, pairing with the InitTables call in
        /// the constructor.
        /// </summary>
        ~RSEncoding()
        {
            GFArithmetics.FreeTables();
        }

        /// <summary>
        /// Fills mMatrices for data counts 1 up to the clamped maximum. It first tries the
        /// temp-directory cache file; otherwise it computes the matrices and tries to write that
        /// file. File layout: an Int32 matrix count, then for each matrix a UInt16 row count, a
        /// UInt16 column count and the entries row by row as UInt16. A read error discards what was
        /// loaded and falls back to computing; a write error is ignored and the computed matrices
        /// stay in memory.
        /// </summary>
        private void GenerateMatrixCache(short aMaxPacketsPerEncode)
        {
            mMaxPacketsPerEncode = aMaxPacketsPerEncode;
            // Capping at 192 leaves room for at least 64 parity packets under the 256-packet limit
            // the encoders apply to each part.
            if (mMaxPacketsPerEncode > 192) { mMaxPacketsPerEncode = 192; }
            bool lLoaded = false;

            // The name carries the requested count, e.g. RSmat64.cache for a request of 64.
            string lCacheName = System.IO.Path.GetTempPath() + "\\RSmat" + aMaxPacketsPerEncode.ToString() + ".cache";
            if (File.Exists(lCacheName)) { lLoaded = true; }
            if (lLoaded)
            {
                try
                {
                    FileStream lFS = new FileStream(lCacheName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    BinaryReader lBR = new BinaryReader(lFS);

                    mMatrices = new List<ushort[][]>();
                    mMatrices.Add(null);
                    // A stored count that differs from the clamped maximum belongs to another
                    // size; throwing sends control to the rebuild path.
                    if (lBR.ReadInt32() != mMaxPacketsPerEncode) { throw new InvalidDataException(); }
                    for (int i = 0; i < mMaxPacketsPerEncode; i++)
                    {
                        // Each record gives its own dimensions before its entries.
                        int lHigh = lBR.ReadUInt16();
                        int lWide = lBR.ReadUInt16();
                        ushort[][] lArr = new ushort[lHigh + lWide][];
                        for (int y = 0; y < lWide + lHigh; y++) { lArr[y] = new ushort[lWide]; }
                        for (int y = 0; y < lHigh; y++)
                        {
                            for (int x = 0; x < lWide; x++)
                            {
                                lArr[y][x] = lBR.ReadUInt16();
                            }
                        }
                        mMatrices.Add(lArr);
                    }
                    lBR.Close();
                    lFS.Close();
                }
                catch (Exception)
                {
                    // Clearing leaves Count at 0, which makes the check below recompute every
                    // matrix.
                    if (mMatrices != null) { mMatrices.Clear(); }
                    lLoaded = false;
                }
            }

            if (!lLoaded)
            {
                // A list already in memory with one slot per data count plus the null slot is
                // kept; otherwise every matrix is computed again.
                if (mMatrices == null || mMatrices.Count != (mMaxPacketsPerEncode + 1))
                {
                    mMatrices = new List<ushort[][]>();
                    mMatrices.Add(null);
                    for (int i = 1; i <= mMaxPacketsPerEncode; i++)
                    {
                        // Matrix for i data packets and 256 - i parity packets, so data plus
                        // parity is 256 for every part size.
                        ushort[][] lArr = Matrix.GetInformationDispersalMatrix(i, 256 - i);
                        mMatrices.Add(lArr);
                    }
                }
                try
                {
                    // FileMode.Create replaces any earlier file of the same name.
                    FileStream lFS = new FileStream(lCacheName, FileMode.Create, FileAccess.Write, FileShare.None);
                    BinaryWriter lBW = new BinaryWriter(lFS);
                    // Number of matrices without the null slot 0, which is what the load path
                    // compares against.
                    lBW.Write(mMatrices.Count - 1);
                    foreach (ushort[][] lArr in mMatrices)
                    {
                        // Slot 0 is null and gets no record in the file.
                        if (lArr != null)
                        {
                            lBW.Write((ushort)lArr.Length);
                            lBW.Write((ushort)lArr[0].Length);
                            for (int y = 0; y < lArr.Length; y++)
                            {
                                for (int x = 0; x < lArr[y].Length; x++)
                                {
                                    lBW.Write(lArr[y][x]);
                                }
                            }
                        }
                    }
                    lBW.Flush();
                    lFS.Flush();
                    lBW.Close();
                    lFS.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Payload that fits in aDesiredPackets packets once each header is taken off; e.g. 10
        /// packets of 1400 bytes carry 10 × 1387 = 13870 bytes.
        /// </summary>
        public int GetMaxLenghtForPackets(int aDesiredPackets, int aPacketSize)
        {
            return aDesiredPackets * (aPacketSize - mHeaderLen);
        }

        /// <summary>
        /// Makes toEncodeCount more parity packets for the part that example belongs to, numbering
        /// them from alreadyEncodedCount. logTable must be the LogTable of the EncodeResult that
        /// produced the part, so the data bytes need not be read again. Part fields, Length,
        /// DataCount and TrailingZeros come from example, and the returned block holds only parity
        /// packets.
        /// </summary>
        public EncodedBlock UnsafeEncodeMoreParityPackets(Packet example, int[] logTable, int alreadyEncodedCount, int toEncodeCount)
        {
            EncodedBlock lBlock = new EncodedBlock(example.MasterSequence);
            ushort[][] lMatrix = mMatrices[example.DataCount];
            // logTable is pinned so EncodeOneParityPacket can read it through a pointer.
            unsafe
            {
                fixed (int* intLog = logTable)
                {
                    // Parity Ids stop before 256 - DataCount so that Id + DataCount stays below
                    // 256; toEncodeCount is cut to fit.
                    int max = 256 - example.DataCount - alreadyEncodedCount;
                    int lNominal = example.DataCount;
                    // EncodeOneParityPacket needs the nominal part size to find where this part's
                    // data starts in logTable. For every part but the last this is DataCount. For
                    // a shorter last part it is recovered from the table: total packets minus this
                    // part's packets, divided by the number of earlier parts. E.g. 10 packets in
                    // parts of 4, 4, 2: last part PartNum 2 gives (10 - 2) / 2 = 4.
                    if (example.PartNum > 0 && example.PartNum == example.PartsTotal - 1)
                    { lNominal = (logTable.Length / example.Length - example.DataCount) / example.PartNum; }
                    if (toEncodeCount > max) { toEncodeCount = max; }
                    for (int i = alreadyEncodedCount; i < alreadyEncodedCount + toEncodeCount; i++)
                    {
                        Packet lPacket = new Packet();
                        lPacket.MasterSequence = example.MasterSequence;
                        lPacket.PartNum = example.PartNum;
                        lPacket.PartsTotal = example.PartsTotal;
                        lPacket.Parity = 1;
                        lPacket.DataCount = example.DataCount;
                        // Ids continue from alreadyEncodedCount, so new packets use parity rows
                        // not yet sent.
                        lPacket.Id = i;
                        lPacket.Length = example.Length;
                        lPacket.TrailingZeros = example.TrailingZeros;
                        EncodeOneParityPacket(lPacket, lMatrix, intLog, lNominal);
                        lBlock.Parity.Add(lPacket);
                        // Counts the header as well, as the other encoders do through aPacketSize.
                        lBlock.ParityBytes += (example.Length + RSEncoding.mHeaderLen);
                    }
                }
            }
            return lBlock;
        }


        /// <summary>
        /// Funkcija koja daje listu paketa, per paket i matricu.
        /// </summary>
        /// <param name="aLength">How many bytes are in byte array</param>
        public unsafe EncodeResult UnsafeEncode(int aMasterSequence, byte[] aData, int aLength, short aPacketSize, short aMaxPacketsPerEncode, double aParity)
        {
            // A request above the cached maximum rebuilds the cache for the larger size. The
            // request is then clamped to the cached maximum, which is at most 192.
            if (aMaxPacketsPerEncode > mMaxPacketsPerEncode)
            {
                GenerateMatrixCache(aMaxPacketsPerEncode); //this will extend the matrix cache
            }
            if (aMaxPacketsPerEncode > mMaxPacketsPerEncode) { aMaxPacketsPerEncode = mMaxPacketsPerEncode; }

            // Holds one EncodedBlock per part, in part order, plus the log table of every payload
            // byte.
            EncodeResult lRet = new EncodeResult(aMasterSequence);
            // Payload bytes per packet, then the packet count rounded up; e.g. 3000 bytes with
            // 1400-byte packets give 1387 bytes each and 3 packets.
            short lPacketData = (short)(aPacketSize - mHeaderLen);
            short lNumOfPackets = (short)(aLength / lPacketData);
            if (aLength % lPacketData != 0) { lNumOfPackets++; }
            short lPartsTotal = 0;
            short lPartDataRemainder = 0;
            short lPartPacketCountNominal = 0;
            ushort[][] lMatrix = null;
            // A packet count below the maximum goes out as a single part with no remainder.
            if (lNumOfPackets < aMaxPacketsPerEncode)
            {
                lPartPacketCountNominal = lNumOfPackets;
                lPartsTotal = 1;
            }
            else
            {
                // Tries part sizes from the maximum downward. The size with the largest remainder,
                // meaning the fullest short last part, is kept. A size that divides the packet
                // count is taken at once, unless the best remainder so far is bigger than it. E.g.
                // 10 packets, maximum 4: size 4 leaves 2, size 3 leaves 1, size 2 divides and 2 ≥
                // 2, giving five parts of 2. With 7 packets, size 4 leaves 3 and no later divisor
                // reaches 3, giving parts of 4 and 3.
                for (short i = aMaxPacketsPerEncode; i > 0; i--)
                {
                    short lRemainder1 = (short)(lNumOfPackets % i);
                    if (lRemainder1 > lPartDataRemainder)
                    {
                        lPartPacketCountNominal = i;
                        lPartDataRemainder = lRemainder1;
                    }
                    if (lRemainder1 == 0 && i >= lPartDataRemainder)
                    {
                        lPartPacketCountNominal = i;
                        lPartDataRemainder = 0;
                        break;
                    }
                }
                // A non-zero lPartDataRemainder is the size of the shorter last part; all other
                // parts have lPartPacketCountNominal packets.
                lPartsTotal = (short)Math.Ceiling((double)lNumOfPackets / (double)lPartPacketCountNominal);
            }

            short lPartNumCurrent = 0;
            // One int per payload byte, padding included, holding the byte's field log or -1 for
            // zero. Parity encoding reads it instead of the raw bytes, and the table is returned
            // for later parity generation.
            int[] lLogTable = new int[lNumOfPackets * lPacketData];
            // Both arrays stay pinned for the whole encode so the pointer-based packet helpers can
            // read and write them.
            fixed (byte* bytesData = aData)
            {
                fixed (Int32* intLog = lLogTable)
                {
                    short lPartPacketCountParity;
                    short lPartPacketCountData = lPartPacketCountNominal;
                    int lBytesEncoded = 0;
                    short lZerosToPad;

                    // i counts data packets already placed and advances by a whole part per pass.
                    for (int i = 0; i < lNumOfPackets;)
                    {
                        //pazi da parta ne bude out of range
                        if (i == lNumOfPackets - lPartDataRemainder)
                        {
                            // Once only the remainder is left, the last part shrinks to that size;
                            // e.g. 7 packets in parts of 4 reach this at i = 4 with 3 packets.
                            // With no remainder the test never matches inside the loop.
                            lPartPacketCountData = lPartDataRemainder;
                        }

                        // The matrix follows this part's own data count, which is smaller than the
                        // nominal size for a short last part.
                        lMatrix = mMatrices[lPartPacketCountData];
                        // Byte end of this part; any excess over aLength is zero padding at the
                        // end of the last packet. E.g. 3000 bytes in 3 packets of 1387 give 4161 -
                        // 3000 = 1161 zeros, a count every packet of the part carries.
                        int lBytesInPart = lBytesEncoded + lPartPacketCountData * lPacketData;
                        if (lBytesInPart > aLength) { lZerosToPad = (short)(lBytesInPart - aLength); }
                        else { lZerosToPad = 0; }
                        // Chooses the parity count p so that p / (data + p) is about aParity: p =
                        // ceil(d × aParity / (1 - aParity)). E.g. 6 data packets at 0.25 give 2
                        // parity packets. The formula needs aParity below 1.
                        lPartPacketCountParity = (short)(Math.Ceiling(-(lPartPacketCountData * aParity) / (aParity - 1)));
                        // A part holds at most 256 packets in total, so parity is cut to 256 minus
                        // the data count.
                        if (lPartPacketCountParity + lPartPacketCountData > 256) { lPartPacketCountParity = (short)(256 - lPartPacketCountData); }
                        EncodedBlock lBlock = new EncodedBlock(aMasterSequence);
                        for (int k = 0; k < lPartPacketCountData; k++)
                        {
                            Packet lDataPacket = new Packet();
                            lDataPacket.MasterSequence = aMasterSequence;
                            lDataPacket.PartNum = lPartNumCurrent;
                            lDataPacket.PartsTotal = lPartsTotal;
                            lDataPacket.Parity = 0;
                            lDataPacket.DataCount = lPartPacketCountData;
                            lDataPacket.Id = k;
                            lDataPacket.Length = lPacketData;
                            lDataPacket.TrailingZeros = lZerosToPad;
                            // The data offset uses the nominal part size, which is also right for
                            // the last part because every earlier part is full size.
                            EncodeOneDataPacket(lDataPacket, bytesData, intLog, lPartPacketCountNominal, aLength);
                            lBytesEncoded += lPacketData;
                            lBlock.Data.Add(lDataPacket);
                            // Byte totals include the header, since aPacketSize is the full packet
                            // size.
                            lBlock.DataBytes += aPacketSize;
                        }
                        for (int k = 0; k < lPartPacketCountParity; k++)
                        {
                            Packet lPacketParity = new Packet();
                            lPacketParity.MasterSequence = aMasterSequence;
                            lPacketParity.PartNum = lPartNumCurrent;
                            lPacketParity.PartsTotal = lPartsTotal;
                            lPacketParity.Parity = 1;
                            lPacketParity.DataCount = lPartPacketCountData;
                            // Parity Ids restart at 0 in each part; the matrix row used is Id plus
                            // the data count.
                            lPacketParity.Id = k;
                            lPacketParity.Length = lPacketData;
                            lPacketParity.TrailingZeros = lZerosToPad;
                            // Runs only after every data packet of the part is built, because it
                            // reads their logs from intLog.
                            EncodeOneParityPacket(lPacketParity, lMatrix, intLog, lPartPacketCountNominal);
                            lBlock.Parity.Add(lPacketParity);
                            lBlock.ParityBytes += aPacketSize;
                        }
                        lRet.Blocks.Add(lBlock);
                        i += lPartPacketCountData;
                        lPartNumCurrent++;
                    }
                }
            }
            // Kept so UnsafeEncodeMoreParityPackets can add parity for these parts later.
            lRet.LogTable = lLogTable;
            return lRet;
        }

        /// <summary>
        /// Uses the same packet count and part split as UnsafeEncode. Each part gets every parity
        /// packet its matrix allows: 256 minus the part's data count, e.g. 192 parity packets for
        /// 64 data packets.
        /// </summary>
        public EncodeResult UnsafeEncodeAll(int aMasterSequence, byte[] aData, int aLength, short aPacketSize, short aMaxPacketsPerEncode)
        {
            if (aMaxPacketsPerEncode > mMaxPacketsPerEncode)
            {
                GenerateMatrixCache(aMaxPacketsPerEncode); //this will extend the matrix cache
            }
            if (aMaxPacketsPerEncode > mMaxPacketsPerEncode) { aMaxPacketsPerEncode = mMaxPacketsPerEncode; }

            EncodeResult lRet = new EncodeResult(aMasterSequence);
            short lPacketData = (short)(aPacketSize - mHeaderLen);
            short lNumOfPackets = (short)(aLength / lPacketData);
            if (aLength % lPacketData != 0) { lNumOfPackets++; }
            short lPartsTotal = 0;
            short lPartDataRemainder = 0;
            short lPartPacketCountNominal = 0;
            ushort[][] lMatrix = null;
            if (lNumOfPackets < aMaxPacketsPerEncode)
            {
                lPartPacketCountNominal = lNumOfPackets;
                lPartsTotal = 1;
            }
            else
            {
                for (short i = aMaxPacketsPerEncode; i > 0; i--)
                {
                    short lRemainder1 = (short)(lNumOfPackets % i);
                    if (lRemainder1 > lPartDataRemainder)
                    {
                        lPartPacketCountNominal = i;
                        lPartDataRemainder = lRemainder1;
                    }
                    if (lRemainder1 == 0 && i >= lPartDataRemainder)
                    {
                        lPartPacketCountNominal = i;
                        lPartDataRemainder = 0;
                        break;
                    }
                }
                lPartsTotal = (short)Math.Ceiling((double)lNumOfPackets / (double)lPartPacketCountNominal);
            }

            short lPartNumCurrent = 0;
            // As in UnsafeEncode, the data loop fills this table before each part's parity loop
            // reads it.
            int[] lLogTable = new int[lNumOfPackets * lPacketData];
            unsafe
            {
                
                fixed (byte* bytesData = aData)
                {
                    fixed (Int32* intLog = lLogTable)
                    {
                        short lPartPacketCountParity;
                        short lPartPacketCountData = lPartPacketCountNominal;
                        int lBytesEncoded = 0;
                        short lZerosToPad;

                        for (int i = 0; i < lNumOfPackets;)
                        {
                            //pazi da parta ne bude out of range
                            if (i == lNumOfPackets - lPartDataRemainder)
                            {
                                lPartPacketCountData = lPartDataRemainder;
                            }

                            lMatrix = mMatrices[lPartPacketCountData];
                            int lBytesInPart = lBytesEncoded + lPartPacketCountData * lPacketData;
                            if (lBytesInPart > aLength) { lZerosToPad = (short)(lBytesInPart - aLength); }
                            else { lZerosToPad = 0; }
                            lPartPacketCountParity = (short)(256 - lPartPacketCountData);
                            EncodedBlock lBlock = new EncodedBlock(aMasterSequence);
                            for (int k = 0; k < lPartPacketCountData; k++)
                            {
                                Packet lDataPacket = new Packet();
                                lDataPacket.MasterSequence = aMasterSequence;
                                lDataPacket.PartNum = lPartNumCurrent;
                                lDataPacket.PartsTotal = lPartsTotal;
                                lDataPacket.Parity = 0;
                                lDataPacket.DataCount = lPartPacketCountData;
                                lDataPacket.Id = k;
                                lDataPacket.Length = lPacketData;
                                lDataPacket.TrailingZeros = lZerosToPad;
                                EncodeOneDataPacket(lDataPacket, bytesData, intLog, lPartPacketCountNominal, aLength);
                                lBytesEncoded += lPacketData;
                                lBlock.Data.Add(lDataPacket);
                                lBlock.DataBytes += aPacketSize;
                            }
                            for (int k = 0; k < lPartPacketCountParity; k++)
                            {
                                Packet lPacketParity = new Packet();
                                lPacketParity.MasterSequence = aMasterSequence;
                                lPacketParity.PartNum = lPartNumCurrent;
                                lPacketParity.PartsTotal = lPartsTotal;
                                lPacketParity.Parity = 1;
                                lPacketParity.DataCount = lPartPacketCountData;
                                lPacketParity.Id = k;
                                lPacketParity.Length = lPacketData;
                                lPacketParity.TrailingZeros = lZerosToPad;
                                EncodeOneParityPacket(lPacketParity, lMatrix, intLog, lPartPacketCountNominal);
                                lBlock.Parity.Add(lPacketParity);
                                lBlock.ParityBytes += aPacketSize;
                            }
                            lRet.Blocks.Add(lBlock);
                            i += lPartPacketCountData;
                            lPartNumCurrent++;
                        }
                    }
                }
            }
            lRet.LogTable = lLogTable;
            return lRet;
        }

        /// <summary>
        /// Fills p.Data with the header followed by this packet's slice of bytesData, and writes
        /// the log of each payload byte into intLog at the slice's position in the whole input.
        /// dataCount is the nominal part size, so the slice starts at (PartNum × dataCount + Id) ×
        /// Length; e.g. part 2, Id 1, parts of 4 and Length 1387 start at 9 × 1387 = 12483. A slice
        /// that runs past aTotalLength copies only the bytes that exist, and the rest of the new
        /// array is already zero.
        /// </summary>
        private unsafe void EncodeOneDataPacket(Packet p, byte* bytesData, int* intLog, int dataCount, int aTotalLength)
        {
            byte[] b = new byte[p.Length + mHeaderLen];
            p.Data = b;
            p.Parity = 0;
            int lDataStart = (p.PartNum * dataCount + p.Id) * p.Length;
            fixed (byte* bData = b)
            {
                UnsafeWriteHeader(bData, p);
                if ((lDataStart + p.Length) > aTotalLength) 
                    Common.MemCpy.Invoke(&bData[mHeaderLen], &bytesData[lDataStart], aTotalLength - lDataStart);
                else
                {
                    Common.MemCpy.Invoke(&bData[mHeaderLen], &bytesData[lDataStart], p.Length);
                }
                { 
                    int intData;
                    // Logs cover the whole slice, padding included, so parity sees zeros there; -1
                    // marks a zero byte, which has no log.
                    for (int i = lDataStart; i < lDataStart + p.Length; i++)
                    {
                        intData = bData[i - lDataStart + mHeaderLen];
                        if (intData == 0) { intLog[i] = -1; } else { intLog[i] = GFArithmetics.GFlog[intData]; }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one parity packet. For each data packet i of the part, its payload is multiplied
        /// by matrix[Id + DataCount][i] and XOR-added into the parity payload. Multiplying means
        /// adding logs and looking up the antilog in GFilog, with the data logs taken from intLog.
        /// Zero coefficients and zero data bytes (-1) are skipped because they add nothing.
        /// dataCount is the nominal part size and only locates the part's data in intLog.
        /// </summary>
        private unsafe void EncodeOneParityPacket(Packet p, ushort[][] matrix, int* intLog, int dataCount)
        {
            byte[] b = new byte[p.Length + mHeaderLen];
            p.Data = b;
            p.Parity = 1;
            // Index of this part's first data packet across the whole input.
            int lDataStart = p.PartNum * dataCount;
            fixed (byte* bData = b)
            {
                UnsafeWriteHeader(bData, p);
                for (int i = 0; i < p.DataCount; i++)
                {
                    int lDataBlockOffset = (lDataStart + i) * p.Length;
                    int lMatrixIndexRow = p.Id + p.DataCount;
                    int lMatrixIndexColumn = i;
                    int lMatrixValue = matrix[lMatrixIndexRow][lMatrixIndexColumn];
                    if (lMatrixValue != 0)
                    {
                        int lLogMatrix = GFArithmetics.GFlog[lMatrixValue];
                        for (int j = 0; j < p.Length; j++)
                        {
                            int lLog = intLog[lDataBlockOffset + j];
                            if (lLog != -1)
                            {
                                lLog = lLogMatrix + lLog;
                                // Log sums wrap modulo x_to_w - 1; one subtraction is enough while
                                // both logs are below that bound.
                                if (lLog >= GFArithmetics.x_to_w - 1)
                                { lLog -= (GFArithmetics.x_to_w - 1); }

                                // The payload begins after the header, so the header bytes are
                                // left as written.
                                byte* pInt = bData + j + mHeaderLen;
                                *pInt ^= ((byte)GFArithmetics.GFilog[lLog]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the packets of aList in random order and removes them from aList as it goes, so
        /// the caller's list ends empty. Each step picks uniformly among the remaining items. The
        /// seed is the clock ticks cast to int, so two calls with the same seed give the same
        /// order.
        /// </summary>
        public List<Packet> RandomizeData(List<Packet> aList)
        {
            Random lRandom = new Random((int)DateTime.Now.Ticks);
            List<Packet> lRet = new List<Packet>();
            int lRandomIndex;
            int iList = aList.Count;
            while (iList > 0)
            {
                lRandomIndex = lRandom.Next(iList--);
                lRet.Add(aList[lRandomIndex]);
                aList.RemoveAt(lRandomIndex);
            }
            return lRet;
        }

        /// <summary>
        /// Parses back-to-back serialized packets from the first aLength bytes of aData, then
        /// decodes them. Parsing stops at the first packet that does not fit in the remaining
        /// bytes, so anything after it is ignored.
        /// </summary>
        public byte[] Decode(byte[] aData, int aLength)
        {
            List<Packet> lData = new List<Packet>();
            int i = 0;
            while (i < aLength)
            {
                Packet lPacket = new Packet();
                int lReadOffset = ReadPacket(aData, i, aLength - i, ref lPacket);
                if (lReadOffset == -1) { break; }
                i += lReadOffset;
                lData.Add(lPacket);
            }
            return Decode(lData);
        }

        /// <summary>
        /// Parses packets the same way as Decode(byte[], int) but hands them to the UnsafeDecode
        /// overload that takes a packet list.
        /// </summary>
        public byte[] UnsafeDecode(byte[] aData, int aLength)
        {
            List<Packet> lData = new List<Packet>();
            int i = 0;
            while (i < aLength)
            {
                Packet lPacket = new Packet();
                int lReadOffset = ReadPacket(aData, i, aLength - i, ref lPacket);
                if (lReadOffset == -1) { break; }
                i += lReadOffset;
                lData.Add(lPacket);
            }
            return UnsafeDecode(lData);
        }

        /// <summary>
        /// Rebuilds the payload from packets in any order. Packets are ordered by PartNum and split
        /// into one list per part. Within each part, Decode drops unusable packets, packets whose
        /// DataCount or Length differ from the reference, and repeated Ids. A part with fewer
        /// packets than its DataCount is skipped and its bytes are absent from the result.
        /// Otherwise missing data packets are recovered and the part's payloads are appended in Id
        /// order.
        /// </summary>
        public unsafe byte[] Decode(List<Packet> aPackets)
        {
            int lNum, lNumData, lNumParity, lPacketBlockCount = 0;
            List<Packet> lData, lParity;
            Queue<Packet> lReconstructedPackets;
            List<List<Packet>> lPartQueue = new List<List<Packet>>();
            ushort[][] lMatrix, lInvertedMatrix; //ushort = 16 bit unsigned integer

            int lPartNumCount = -1;
            byte[] lRet = null;
            MemoryStream lPayload = new MemoryStream();
            // Returns a reordered copy; the stable sort keeps each part's packets in arrival
            // order.
            aPackets = SortPacketsByPartNum(aPackets);

            int lPartTotalCurrent = -1;
            for (int i = 0; i < aPackets.Count; i++)
            {
                // lPartTotalCurrent holds the part number of the list being filled; a change
                // starts a new list, which works because the input is sorted by PartNum.
                if (aPackets[i].PartNum != lPartTotalCurrent)
                {
                    lPartTotalCurrent = aPackets[i].PartNum;
                    lPartQueue.Add(new List<Packet>());
                    lPartNumCount++;
                }
                lPartQueue[lPartNumCount].Add(aPackets[i]);
            }

            while (lPartQueue.Count > 0)
            {
                Packet firstPacketInPartition = null;
                lData = new List<Packet>();
                lParity = new List<Packet>();
                for (int i = 0; i < lPartQueue[0].Count; i++)
                {
                    // Skips packets whose header values would index outside the matrices or their
                    // own Data.
                    if (!IsUsablePacket(lPartQueue[0][i])) { continue; }
                    if (lPartQueue[0][i].Parity == 0)
                    { lData.Add(lPartQueue[0][i]); }
                    else
                    { lParity.Add(lPartQueue[0][i]); }
                }
                // A part with no usable packets is dropped without output.
                if (lData.Count == 0 && lParity.Count == 0)
                {
                    lPartQueue.RemoveAt(0);
                    continue;
                }
                lData = SortPackets(lData);
                lParity = SortPackets(lParity);
                // A data packet is preferred as reference; otherwise the lowest-Id parity packet
                // is used, which the encoders give the same DataCount, Length and TrailingZeros.
                if (lData.Count != 0) { firstPacketInPartition = lData[0]; }
                else { firstPacketInPartition = lParity[0]; }
                Packet lReference = firstPacketInPartition;
                lData.RemoveAll(p => p.DataCount != lReference.DataCount || p.Length != lReference.Length);
                lParity.RemoveAll(p => p.DataCount != lReference.DataCount || p.Length != lReference.Length);
                // After sorting, repeated Ids sit side by side; the later copy is removed and i
                // steps back so the same position is checked against its new neighbour.
                for (int i = 0; i < lData.Count - 1; i++)
                {
                    if (lData[i].Id == lData[i + 1].Id)
                    { lData.RemoveAt(i-- + 1); }
                }
                for (int i = 0; i < lParity.Count - 1; i++)
                {
                    if (lParity[i].Id == lParity[i + 1].Id)
                    { lParity.RemoveAt(i-- + 1); }
                }

                lNumData = firstPacketInPartition.DataCount;
                lNum = lData.Count;
                lNumParity = lParity.Count;
                int lDataLen = firstPacketInPartition.Length;
                int lZeros = firstPacketInPartition.TrailingZeros;
                lPartQueue.RemoveAt(0);

                // Any DataCount distinct packets, data or parity, are enough to solve the part;
                // with fewer it cannot be decoded.
                if (lNum + lNumParity < lNumData)
                {
                    System.Diagnostics.Trace.WriteLine("Lost a " + lNumData.ToString() + " packet sequence!");
                }
                else
                {

                    lPacketBlockCount += lNumData;
                    // Some data packets are missing: a placeholder is made for each gap in the
                    // received Ids, then filled from the inverted matrix.
                    if (lNumData - lNum > 0)
                    {
                        lReconstructedPackets = new Queue<Packet>();
                        // i = -1 covers the gap before the first received Id, or all Ids when none
                        // arrived. The last index covers the gap after the last Id, and each other
                        // index the gap up to the next one. E.g. DataCount 5 with Ids 1 and 3
                        // received gives placeholders 0, 2 and 4.
                        for (int i = -1; i < lNum; i++)
                        {
                            int emptyPacketsCount;
                            int id;
                            if (i == -1)
                            {
                                if (lNum == 0) { emptyPacketsCount = lNumData; }
                                else { emptyPacketsCount = lData[0].Id; }
                                id = 0;
                            }
                            else if (i == lNum - 1)
                            {
                                emptyPacketsCount = lNumData - lData[i].Id - 1;
                                id = lData[i].Id + 1;
                            }
                            else
                            {
                                emptyPacketsCount = lData[i + 1].Id - lData[i].Id - 1;
                                id = lData[i].Id + 1;
                            }
                            for (int j = 0; j < emptyPacketsCount; j++)
                            {
                                Packet lRecn = new Packet();
                                lRecn.Parity = 0;
                                lRecn.DataCount = lNumData;
                                lRecn.Id = id + j;
                                lRecn.PartNum = firstPacketInPartition.PartNum;
                                lRecn.PartsTotal = firstPacketInPartition.PartsTotal;
                                lReconstructedPackets.Enqueue(lRecn);
                            }
                        }
                        // Square system: the rows of the received data packets, then as many
                        // parity rows (Id + DataCount) as packets are missing, from the lowest
                        // parity Ids. Row k pairs with the k-th payload used in the loop below.
                        lMatrix = mMatrices[lNumData];
                        lInvertedMatrix = new ushort[lNumData][];
                        for (int i = 0; i < lNum; i++)
                        {
                            lInvertedMatrix[i] = lMatrix[lData[i].Id];
                        }
                        for (int i = 0; i < lNumData - lNum; i++)
                        {
                            lInvertedMatrix[i + lNum] = lMatrix[lParity[i].Id + lNumData];
                        }

                        // Row r of the inverse expresses data packet r as a combination of the
                        // received payloads, in the order the rows were placed above.
                        lInvertedMatrix = Matrix.GetInverse(lInvertedMatrix);

                        foreach (Packet lBlock in lReconstructedPackets)
                        {
                            // Each missing payload starts at zero and accumulates coefficient ×
                            // received payload by XOR. It uses the encoder's log-add multiply but
                            // takes data logs from GFlog, since no log table exists here.
                            lBlock.Data = new byte[lDataLen]; for (int i = 0; i < lDataLen; i++) { lBlock.Data[i] = 0; }
                            for (int i = 0; i < lNumData; i++)
                            {
                                byte[] lData2;
                                if (i < lNum) { lData2 = lData[i].Data; }
                                else { lData2 = lParity[i - lNum].Data; }
                                ushort lMatrixRow = lInvertedMatrix[lBlock.Id][i];
                                if (lMatrixRow != 0)
                                {
                                    int lLogMatrix = GFArithmetics.GFlog[lMatrixRow];
                                    int lLogData;
                                    for (int j = 0; j < lDataLen; j++)
                                    {
                                        lLogData = lData2[j];
                                        if (lLogData != 0)
                                        {
                                            lLogData = lLogMatrix + GFArithmetics.GFlog[lLogData];
                                            if (lLogData >= GFArithmetics.x_to_w - 1)
                                            {
                                                lLogData -= (GFArithmetics.x_to_w - 1);
                                            }
                                            lBlock.Data[j] ^= (byte)GFArithmetics.GFilog[lLogData];
                                        }
                                    }
                                }
                            }
                        }
                        // Received and rebuilt packets together now cover Ids 0 to DataCount - 1
                        // in order.
                        lData.AddRange(lReconstructedPackets);
                        lData = SortPackets(lData);
                    }

                    int lDataListCount = lData.Count;
                    for (int i = 0; i < lDataListCount; i++)
                    {
                        // Only the part's last packet is trimmed, by the reference's
                        // TrailingZeros; e.g. a 1387-byte packet with 1161 zeros yields 226 bytes.
                        if (i == lDataListCount - 1)
                        { lPayload.Write(lData[i].Data, 0, lDataLen - lZeros); }
                        else
                        { lPayload.Write(lData[i].Data, 0, lDataLen); }
                    }
                }
            }
            aPackets.Clear();
            for (int i = 0; i < lPartQueue.Count; i++)
            {
                aPackets.AddRange(lPartQueue[i]);
            }
            lRet = lPayload.ToArray();
            return lRet;
        }


        /// <summary>
        /// Checks header values before decoding relies on them. DataCount must select a cached
        /// matrix, Data must hold at least Length bytes, and TrailingZeros must fit within Length.
        /// The Id must address a row: data Ids below DataCount, parity Ids with Id + DataCount
        /// below the matrix's row count.
        /// </summary>
        private bool IsUsablePacket(Packet p)
        {
            if (p == null || p.Data == null) { return false; }
            if (p.DataCount < 1 || p.DataCount >= mMatrices.Count || mMatrices[p.DataCount] == null) { return false; }
            if (p.Length < 0 || p.Data.Length < p.Length) { return false; }
            if (p.TrailingZeros < 0 || p.TrailingZeros > p.Length) { return false; }
            if (p.Id < 0) { return false; }
            if (p.Parity == 0) { return p.Id < p.DataCount; }
            return p.Id + p.DataCount < mMatrices[p.DataCount].Length;
        }

        /// <summary>
        /// For packets whose Data is longer than Length, as the encoders produce with header plus
        /// payload, this parses the header again with ReadPacket. Data then keeps only the payload
        /// and the fields match the header. Packets are replaced within aPackets, which is also
        /// returned.
        /// </summary>
        private List<Packet> CheckForFreshPackets(List<Packet> aPackets)
        {
            int lCount = aPackets.Count;
            for (int i = 0; i < lCount; i++)
            {
                Packet lPacket = aPackets[i];
                if (lPacket.Length < lPacket.Data.Length)
                {
                    ReadPacket(lPacket.Data, 0, lPacket.Length + mHeaderLen, ref lPacket);
                    aPackets[i] = lPacket;
                }
            }
            return aPackets;
        }

        #region Header

        /// <summary>
        /// Narrows PartNum, PartsTotal, Parity, DataCount and Id to one byte each and Length and
        /// TrailingZeros to 16 bits, so byte fields above 255 do not survive the round trip.
        /// </summary>
        private unsafe void UnsafeWriteHeader(byte* aData, Packet p)
        {
            UnsafeWriteHeader(aData, p.MasterSequence, (byte)p.PartNum, (byte)p.PartsTotal, (byte)p.Parity, (byte)p.DataCount, (byte)p.Id, (short)p.Length, (short)p.TrailingZeros);
        }

        /// <summary>
        /// Layout by offset: 0–3 MasterSequence, 4 Parity, 5 PartNum, 6 PartsTotal, 7 Id, 8
        /// DataCount, 9–10 Length, 11–12 TrailingZeros. That is 13 bytes, matching mHeaderLen and
        /// the order ReadPacket reads; the field order differs from the parameter order.
        /// </summary>
        private unsafe void UnsafeWriteHeader(byte* aData, int aMasterSequence, byte aPartNum, byte aPartsTotal, byte aParity, byte aDataCount, byte aId, short aLength, short aZeros)
        {
            int lPos = 0;
            Common.MemCpy.Invoke(&aData[lPos], &aMasterSequence, 4);
            lPos += 4;
            aData[lPos++] = aParity;
            aData[lPos++] = aPartNum;
            aData[lPos++] = aPartsTotal;
            aData[lPos++] = aId;
            aData[lPos++] = aDataCount;
            Common.MemCpy.Invoke(&aData[lPos], &aLength, sizeof(ushort));
            lPos += 2;
            Common.MemCpy.Invoke(&aData[lPos], &aZeros, sizeof(ushort));
            lPos += 2;
        }

        /// <summary>
        /// Reads one packet that starts at aIndex, with aCount bytes available, into aPacket.
        /// Returns the bytes consumed (13 + Length) so callers can step to the next packet. Returns
        /// -1 when fewer than 13 bytes remain, Length is negative, or the payload would run past
        /// aCount. 16- and 32-bit fields use BitConverter's machine byte order, and Data receives a
        /// copy of the payload without the header.
        /// </summary>
        public int ReadPacket(byte[] aData, int aIndex, int aCount, ref Packet aPacket)
        {
            if (aCount < mHeaderLen) { return -1; }
            int lStart = aIndex;
            aPacket.MasterSequence = BitConverter.ToInt32(aData, aIndex);
            aIndex += 4;
            aPacket.Parity = aData[aIndex++];
            aPacket.PartNum = aData[aIndex++];
            aPacket.PartsTotal = aData[aIndex++];
            aPacket.Id = aData[aIndex++];
            aPacket.DataCount = aData[aIndex++];
            aPacket.Length = BitConverter.ToInt16(aData, aIndex);
            aIndex += 2;
            aPacket.TrailingZeros = BitConverter.ToInt16(aData, aIndex);
            aIndex += 2;
            // Cleared first, so a rejected packet carries no payload and IsUsablePacket refuses
            // it.
            aPacket.Data = null;
            if (aPacket.Length < 0) { return -1; }
            if (aCount < aIndex - lStart + aPacket.Length) { return -1; }
            aPacket.Data = new byte[aPacket.Length];
            Buffer.BlockCopy(aData, aIndex, aPacket.Data, 0, aPacket.Length);
            return aPacket.Length + aIndex - lStart;
        }

        #endregion

        /// <summary>
        /// Returns a copy ordered by Id and leaves aPackets unchanged. Only a strictly larger Id
        /// moves, so equal Ids keep their order, which is why Decode removes the later of two
        /// repeats. Passes repeat until one makes no move.
        /// </summary>
        private List<Packet> SortPackets(List<Packet> aPackets)
        {
            List<Packet> lRet = new List<Packet>();
            lRet.AddRange(aPackets);
            bool lRerun;
            do
            {
                lRerun = false;
                for (int i = 0; i < aPackets.Count - 1; i++)
                {
                    if (lRet[i].Id > lRet[i + 1].Id)
                    {
                        Packet lTemp = lRet[i];
                        lRet.RemoveAt(i);
                        lRet.Insert(i + 1, lTemp);
                        lRerun = true;
                    }
                }
            } while (lRerun);
            return lRet;
        }

        /// <summary>
        /// Same copy-and-repeat ordering as SortPackets, keyed on PartNum; equal part numbers keep
        /// their order.
        /// </summary>
        private List<Packet> SortPacketsByPartNum(List<Packet> aPackets)
        {
            List<Packet> lRet = new List<Packet>();
            lRet.AddRange(aPackets);
            bool lRerun;
            do
            {
                lRerun = false;
                for (int i = 0; i < aPackets.Count - 1; i++)
                {
                    if (lRet[i].PartNum > lRet[i + 1].PartNum)
                    {
                        Packet lTemp = lRet[i];
                        lRet.RemoveAt(i);
                        lRet.Insert(i + 1, lTemp);
                        lRerun = true;
                    }
                }
            } while (lRerun);
            return lRet;
        }

        /// <summary>
        /// Output of one encode call: one EncodedBlock per part, and LogTable with the per-byte
        /// logs UnsafeEncodeMoreParityPackets needs. DataBytes and ParityBytes are summed over the
        /// blocks on every read.
        /// </summary>
        public class EncodeResult
        {
            public EncodeResult(int aMaster)
            { MasterSequence = aMaster; Blocks = new List<EncodedBlock>(); }
            public int MasterSequence;
            public List<EncodedBlock> Blocks;
            public long DataBytes { get { long lRet = 0; foreach (EncodedBlock lBlock in Blocks) { lRet += lBlock.DataBytes; } return lRet; } }
            public long ParityBytes { get { long lRet = 0; foreach (EncodedBlock lBlock in Blocks) { lRet += lBlock.ParityBytes; } return lRet; } }
            public int[] LogTable;
            /// <summary>
            /// Collects the data packets of all blocks in part order; parity packets are left out.
            /// </summary>
            internal List<Packet> GetAllPackets()
            {
                List<Packet> lRet = new List<Packet>();
                foreach (EncodedBlock lBlock in Blocks)
                {
                    lRet.AddRange(lBlock.Data);
                }
                return lRet;
            }
        }

        /// <summary>
        /// Packets of one part, kept apart as data and parity, with byte counts that include
        /// headers.
        /// </summary>
        public class EncodedBlock
        {
            public int MasterSequence;
            public List<Packet> Data;
            public List<Packet> Parity;
            public long DataBytes;
            public long ParityBytes;
            public EncodedBlock(int aMaster)
            {
                MasterSequence = aMaster;
                DataBytes = 0; ParityBytes = 0;
                Data = new List<Packet>();
                Parity = new List<Packet>();
            }
        }

        /// <summary>
        /// Data holds header plus payload when made by the encoders, and only the payload when
        /// filled by ReadPacket.
        /// </summary>
        public class Packet
        {
            public int MasterSequence, PartNum, PartsTotal;
            public int Parity, DataCount,  Id, Length, TrailingZeros;
            public byte[] Data;
            /// <summary>
            /// Equality is by hash code alone, so two packets are equal whenever the sums in
            /// GetHashCode match, whatever their payload.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null) { return false; }
                return obj.GetHashCode() == this.GetHashCode();
            }

            /// <summary>
            /// Adds MasterSequence, a weighted Parity, PartNum and Id. Because the terms are
            /// summed, different fields can give the same value: PartNum 1 with Id 0 and PartNum 0
            /// with Id 1 both contribute 1001.
            /// </summary>
            public override int GetHashCode()
            {
                return MasterSequence + short.MaxValue + 1 + 1000000 * (Parity+1) + (PartNum+1000) + Id;
            }

            public override string ToString()
            {
                return "RSEncoding packet";
            }
        }
    }
}

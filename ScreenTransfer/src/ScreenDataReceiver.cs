/*
 * Receives screen data over UDP and rebuilds frames from RSEncoding packets. UdpReceiver is the
 * simple form: one background thread polls a connection and raises an event for each datagram.
 * ScreenDataReceiver uses two threads. The receive thread reads datagrams from the socket, or
 * replays them from a record file, and queues them. The handler thread drains that queue, parses
 * each packet, groups packets by master sequence and part, and decodes a sequence once every part
 * has enough packets. Negative sequences form a data stream and non-negative ones a key stream,
 * where a gap raises DataCorrupted. A new sender or a far-behind sequence resets all state and
 * raises DataStreamActivated.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using ScreenTransfer;

namespace ScreenTransfer
{
    /// <summary>
    /// Raises DataReceived on its own background thread for every datagram. Handlers run on that
    /// thread.
    /// </summary>
    public class UdpReceiver
    {
        public delegate void OnDataReceived(byte[] aData, int aCount, IPEndPoint aSender);
        private Common.Connection mConnection;
        private Thread mReceive;
        private bool mRunReceiveThread;
        public event OnDataReceived DataReceived;

        public UdpReceiver()
        {
            mRunReceiveThread = false;
            mConnection = null;
        }
        /// <summary>
        /// Does nothing when a connection is already held or when given null. Once CloseSocket has
        /// cleared the connection, Start can run again.
        /// </summary>
        public void Start(Common.Connection aConnection)
        {
            if (mConnection != null || aConnection == null)
                return;
            mConnection = aConnection;
            mRunReceiveThread = true;
            mReceive = new Thread(ReceiveProc);
            mReceive.IsBackground = true;
            mReceive.Start();
        }
        /// <summary>
        /// Only clears the flag. The loop ends after its current pass, and the connection stays
        /// open until CloseSocket is called.
        /// </summary>
        public void Stop()
        {
            mRunReceiveThread = false;
        }
        public void CloseSocket()
        {
            //Wait for receive event to stop
            lock (this)
            {
                if (mConnection != null)
                {
                    mConnection.Dispose();
                    mConnection = null;
                }
            }
        }
        /// <summary>
        /// Checks Available under the same lock that CloseSocket takes, so the connection is never
        /// disposed in the middle of a Receive. When nothing is pending it sleeps 5 ms and polls
        /// again.
        /// </summary>
        private void ReceiveProc()
        {
            byte[] tmpBuffer;
            IPEndPoint sender = null;
            while (mRunReceiveThread)
            {
                lock (this)
                {
                    if (mConnection != null && mConnection.Client != null && mConnection.Client.Available != 0)
                    {
                        try
                        {
                            tmpBuffer = mConnection.Client.Receive(ref sender);
                        }
                        catch (SocketException e)
                        {
                            Trace.WriteLine("Error: " + e.ToString());
                            // A failed receive raises no event, and the loop simply tries again.
                            continue;
                        }
                    }
                    else
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                }
                // Raised after the lock is released, so a slow handler does not hold up
                // CloseSocket.
                if (DataReceived != null)
                    DataReceived(tmpBuffer, tmpBuffer.Length, sender);
            }
        }
    }
    public class ScreenDataReceiver
    {
        public delegate void OnDataReceived(int aMasterSequence, byte[] aData, int aCount);
        public delegate void OnDataCorrupted();
        public delegate void OnDataStreamActivate();
        public class PacketLossInfo
        {
            public int MasterSequence;
            public SortedDictionary<int, int> LostCounts;
            public bool AllLost;
            public PacketLossInfo(int aMasterSequence)
            {
                MasterSequence = aMasterSequence;
                LostCounts = new SortedDictionary<int, int>();
                AllLost = false;
            }
        }        
        /// <summary>
        /// A packet list with a timestamp that starts at DateTime.MinValue. It is the value type of
        /// mEncodedPackets.
        /// </summary>
        private class PacketListWithAge : List<RSEncoding.Packet>
        {
            public DateTime Age;
            public PacketListWithAge()
                : base()
            {
                Age = DateTime.MinValue;
            }
        }
        /// <summary>
        /// Collects the packets of one master sequence, keyed by part number so that parts iterate
        /// in ascending order.
        /// </summary>
        private class PacketList
        {
            public int MasterSequence;
            public SortedDictionary<int, List<RSEncoding.Packet>> Parts;
            public PacketList(int aMasterSequence)
            {
                MasterSequence = aMasterSequence;
                Parts = new SortedDictionary<int, List<RSEncoding.Packet>>();
            }
            public void Add(RSEncoding.Packet p)
            {
                if (!Parts.ContainsKey(p.PartNum))
                    Parts.Add(p.PartNum, new List<RSEncoding.Packet>());
                Parts[p.PartNum].Add(p);
            }
            /// <summary>
            /// True only when the number of parts seen equals the first packet's PartsTotal and
            /// every part holds at least DataCount packets whose Parity is 0. In that case no
            /// parity packets are needed.
            /// </summary>
            public bool IsEasilyDecodable
            {
                get
                {
                    SortedDictionary<int, List<RSEncoding.Packet>>.Enumerator it = Parts.GetEnumerator();
                    // An empty Parts returns false before any list is indexed. PartsTotal and
                    // DataCount are read from the first packet of a list.
                    if (it.MoveNext() == false || Parts.Count != it.Current.Value[0].PartsTotal) 
                        return false;
                    foreach (List<RSEncoding.Packet> list in Parts.Values)
                    {
                        int dataCount = 0;
                        //Slow, but it doesn't matter since packets are usually small
                        //and decode only happens in a separate thread:
                        foreach (RSEncoding.Packet p in list)
                        {
                            if (p.Parity == 0)
                                dataCount++;
                        }
                        if (dataCount < list[0].DataCount)
                            return false;
                    }
                    return true;
                }
            }
            /// <summary>
            /// Counts parity packets too. A part with DataCount 4 is complete with 2 data and 2
            /// parity packets. The answer is false if any part holds only 3 packets, or if just 2
            /// of 3 parts are present.
            /// </summary>
            public bool IsDecodable
            {
                get
                {
                    SortedDictionary<int, List<RSEncoding.Packet>>.Enumerator it = Parts.GetEnumerator();
                    if (it.MoveNext() == false || Parts.Count != it.Current.Value[0].PartsTotal)
                        return false;
                    foreach (List<RSEncoding.Packet> list in Parts.Values)
                    {
                        if (list.Count < list[0].DataCount)
                            return false;
                    }
                    return true;
                }
            }
            /// <summary>
            /// Flattens all parts, in part-number order, into the single list the decoder takes.
            /// </summary>
            public List<RSEncoding.Packet> GetAllPackets()
            {
                List<RSEncoding.Packet> result = new List<RSEncoding.Packet>();
                foreach (List<RSEncoding.Packet> list in Parts.Values)
                    result.AddRange(list);
                return result;
            }
        }

        /// <summary>
        /// Decoding state for one stream: the packets of the sequence being assembled and the last
        /// decoded sequence. Reset returns both to their starting state.
        /// </summary>
        private class IncompleteItem
        {
            public PacketList packets;
            public int lastSequence;
            public bool isCritical;
            private int initialSequence;
            public IncompleteItem(int seq, bool critical)
            {
                initialSequence = seq;
                lastSequence = seq;
                isCritical = critical;
                Reset();
            }
            public void Reset()
            {
                lastSequence = initialSequence;
                packets = new PacketList(lastSequence);
            }
        }

        private bool mRunReceiveHandleThread;
        private bool mRunReceiveThread;
        private IPEndPoint mSender;
        private IPEndPoint mLastSender;
        private RSEncoding mRS;
        private AutoResetEvent mStartReceive;
        /// <summary>
        /// Tells the handler thread that mReceivedPackets has new buffers. Because it is
        /// auto-reset, one Set releases one wait.
        /// </summary>
        private AutoResetEvent mStartReceiveHandle;
        private Common.Connection mConnection;
        private Thread mReceive;
        private Thread mReceiveHandler;
        /// <summary>
        /// Indexed by Common.StreamItems: Data holds negative master sequences and Key holds the
        /// rest. The handler thread creates it.
        /// </summary>
        private IncompleteItem[] mIncomplete;
        private SortedDictionary<int, PacketListWithAge> mEncodedPackets;
        /// <summary>
        /// Master sequences decoded since the last reset, guarded by its own lock. It is used to
        /// drop late packets of finished sequences and to find gaps in the key stream.
        /// </summary>
        private List<Int32> mListDecoded;
        /// <summary>
        /// Hands buffers from the receive thread to the handler thread, and is only touched under
        /// its own lock.
        /// </summary>
        private List<byte[]> mReceivedPackets;
        private FileStream mRecordFile;
        private bool mRecord;
        private bool mPlayRecord;
        private DateTime mRecordStartTime;
        public event OnDataReceived DataReceived;
        public event OnDataCorrupted DataCorrupted;
        public event OnDataStreamActivate DataStreamActivated;

        public ScreenDataReceiver()
        {
            mSender = null;
            mRunReceiveThread = false;
            mRunReceiveHandleThread = false;
            mStartReceive = new AutoResetEvent(false);
            mStartReceiveHandle = new AutoResetEvent(false);
            mConnection = null;
            mRS = new RSEncoding(Common.MaxPacketsPerEncoding);
            mRecord = false;
            mPlayRecord = false;
            mRecordFile = null;
        }
        /// <summary>
        /// Does nothing when a connection is already held or when given null.
        /// </summary>
        public void Start(Common.Connection aConnection)
        {
            if (mConnection != null || aConnection == null)
                return;
            mConnection = aConnection;
            InitStart();
        }
        /// <summary>
        /// Replays a recording instead of reading the network. The file is opened for reading, the
        /// connection is dropped, and the playback clock starts now so that ReadRecordFile can pace
        /// the blocks.
        /// </summary>
        public void Start(string aRecordFile)
        {
            mRecordFile = new FileStream(aRecordFile, FileMode.Open);
            mPlayRecord = true;
            mRecordStartTime = DateTime.Now;
            mConnection = null;
            InitStart();
        }
        /// <summary>
        /// Creates fresh queue and decoded lists, then starts both threads. The handler is a
        /// foreground thread, so it keeps the process alive until Stop clears its flag.
        /// </summary>
        private void InitStart()
        {
            mSender = null;
            mEncodedPackets = new SortedDictionary<int, PacketListWithAge>();
            mListDecoded = new List<int>();
            mReceivedPackets = new List<byte[]>();
            mRunReceiveHandleThread = true;
            mReceiveHandler = new Thread(ReceiveHandleProc);
            mReceiveHandler.IsBackground = false;
            mReceiveHandler.Start();
            mRunReceiveThread = true;
            mReceive = new Thread(ReceiveProc);
            // The reading thread runs at the highest priority, above the decoding thread.
            mReceive.Priority = ThreadPriority.Highest;
            mReceive.IsBackground = true;
            mReceive.Start();
            mStartReceive.Set();
        }
        /// <summary>
        /// Stops the receive thread before the handler thread, giving each 200 ms to leave its loop
        /// before Abort is called. It then closes and disposes the socket and ignores any errors
        /// from doing so.
        /// </summary>
        public void Stop()
        {
            if (mRunReceiveThread)
            {
                mRunReceiveThread = false;
                if (mReceive != null && !mReceive.Join(200))
                {
                    Logging.LogWarning("Screen_Client", "Receive thread did not terminate in time. Abort.");
                    try
                    {
                        mReceive.Abort();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.ToString());
                    }
                }
                mReceive = null;
            }

            if (mRunReceiveHandleThread)
            {
                mRunReceiveHandleThread = false;
                if (mReceiveHandler != null && !mReceiveHandler.Join(200))
                {
                    Logging.LogWarning("Screen_Client", "Packet handler thread did not terminate in time. Abort.");
                    try
                    {
                        mReceiveHandler.Abort();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.ToString());
                    }
                }
                mReceiveHandler = null;
            }
            if (mConnection != null)
            {
                try
                {
                    mConnection.Client.Close();
                    mConnection.Dispose();
                }
                catch (Exception) { }
                mConnection = null;
            }
        }
        /// <summary>
        /// Reads through mConnection, so it throws when there is no connection, as during playback
        /// or after Stop.
        /// </summary>
        public string ReceivingIp
        {
            get { return mConnection.Ip; }
        }
        /// <summary>
        /// The endpoint of the last datagram. During playback it is IPEndPoint(0, 1).
        /// </summary>
        public IPEndPoint Sender
        {
            get { return mSender; }
        }
        /// <summary>
        /// Names the file after the current date and time, with ':', '/' and '-' turned into '.'
        /// and any other invalid file-name character turned into '_'. It creates the directory if
        /// needed and starts the record clock, and from then on WriteRecordFile appends each
        /// handled datagram.
        /// </summary>
        public void StartRecord(string aPath)
        {
            string path = aPath;
            string time = DateTime.Now.ToShortDateString().Replace(':', '.').Replace('/', '.').Replace('-', '.');
            string str = DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond.ToString();
            str = str.Replace(':', '.');
            str = str.Replace('/', '.');
            str = str.Replace('-', '.');
            string filename = time + "_" + str + ".record";
            foreach (char ic in Path.GetInvalidFileNameChars())
            {
                if (filename.IndexOf(ic) != -1)
                    filename = filename.Replace(ic, '_');
            }
            Directory.CreateDirectory(path);
            mRecordFile = new FileStream(Path.Combine(path, filename), FileMode.Create);
            mRecordStartTime = DateTime.Now;
            mRecord = true;
        }
        /// <summary>
        /// Clears the flag before closing, and closes under the file's lock. A concurrent
        /// WriteRecordFile therefore either finishes first or sees the flag cleared and writes
        /// nothing.
        /// </summary>
        public void StopRecord()
        {
            mRecord = false;
            if (mRecordFile != null)
            {
                lock (mRecordFile)
                {
                    mRecordFile.Flush();
                    mRecordFile.Close();
                }
                mRecordFile = null;
            }
        }
        #region Receive Handling
        /// <summary>
        /// Runs until Stop, or during playback until ReadRecordFile returns null at the end of the
        /// file or throws. Socket errors are logged and retried after 5 ms, and any other exception
        /// ends the thread through the outer catch.
        /// </summary>
        private void ReceiveProc()
        {
            try
            {
                byte[] tmpBuffer = null;
                byte[] receiveBuffer= null;
                // Playback reuses one buffer for header and data, sized by
                // Common.ReceiveBufferSize.
                if (mPlayRecord) receiveBuffer = new byte[Common.ReceiveBufferSize];
                while (mRunReceiveThread)
                {
                    try
                    {
                        if (mPlayRecord)
                        {
                            try
                            {tmpBuffer = ReadRecordFile(receiveBuffer); if (tmpBuffer == null) break;}
                            catch (Exception) { break; }
                             
                        }
                        else if (mConnection.Client.Available != 0)
                            tmpBuffer = mConnection.Client.Receive(ref mSender);
                        else
                        { Thread.Sleep(5); continue; }
                        // Only queues the buffer. Parsing, recording and decoding all happen on
                        // the handler thread.
                        lock (mReceivedPackets)
                        {
                            mReceivedPackets.Add(tmpBuffer);
                        }
                        mStartReceiveHandle.Set();
                    }
                    catch (SocketException e)
                    {
                        Trace.WriteLine("Error: " + e.ToString());
                        Thread.Sleep(5);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Waits up to 50 ms for a signal, checking the stop flag between waits, then drains the
        /// queue in batches until it is empty. Each buffer is recorded if recording is on, then
        /// parsed; buffers that ReadPacket rejects with -1 are dropped. Each packet is routed by
        /// the sign of its master sequence and added to its stream's pending sequence. When that
        /// sequence becomes decodable, it is marked decoded and passed to ProcessData.
        /// </summary>
        private void ReceiveHandleProc()
        {
            mIncomplete = new IncompleteItem[2];
            // With lastSequence at int.MinValue, the age limit below is int.MinValue too, so no
            // data-stream sequence counts as too old.
            mIncomplete[(int)Common.StreamItems.Data] = new IncompleteItem(int.MinValue, false);
            // The key stream is critical: a gap in its decoded sequence numbers is reported as
            // corruption.
            mIncomplete[(int)Common.StreamItems.Key] = new IncompleteItem(0, true);
            IncompleteItem incomplete;

            int seq;
            bool corruptionDetected;
            // The first key sequence after a reset has no predecessor to check, so it is exempt
            // from the gap test.
            bool isFirstCritical = true;
            while (mRunReceiveHandleThread)
            {
                if (mStartReceiveHandle.WaitOne(50, false))
                {
                    try
                    {
                        while (true)
                        {
                            byte[][] localReceived;
                            lock (mReceivedPackets)
                            {
                                if (mReceivedPackets.Count == 0)
                                    break;
                                // Copies and clears the queue under the lock, so the receive
                                // thread waits only briefly while the batch is processed.
                                localReceived = mReceivedPackets.ToArray();
                                mReceivedPackets.Clear();
                            }
                            foreach (byte[] packetbuffer in localReceived)
                            {
                                if (packetbuffer == null)
                                    continue;
                                if (mRecord)
                                    WriteRecordFile(packetbuffer);
                                RSEncoding.Packet packet = new RSEncoding.Packet();
                                if (mRS.ReadPacket(packetbuffer, 0, packetbuffer.Length, ref packet) == -1)
                                    continue;
                                if (packet.MasterSequence < 0)
                                    incomplete = mIncomplete[(int)Common.StreamItems.Data];
                                else
                                    incomplete = mIncomplete[(int)Common.StreamItems.Key];
                                seq = packet.MasterSequence;
                                // A packet more than 8 behind its stream's last decoded sequence
                                // counts as a restart. With lastSequence 20 the limit is 12, so
                                // sequence 11 resets. The guard keeps lastSequence - 8 from
                                // wrapping below int.MinValue.
                                int maxSeqHistory = (incomplete.lastSequence > (int.MinValue + 8)) ? incomplete.lastSequence - 8 : int.MinValue;
                                //If new sender connected -> reset data end time
                                if (mLastSender == null || !mSender.Equals(mLastSender) || seq < maxSeqHistory )
                                {
                                    mIncomplete[(int)Common.StreamItems.Data].Reset();
                                    mIncomplete[(int)Common.StreamItems.Key].Reset();
                                    lock (mListDecoded)
                                    {
                                        mListDecoded.Clear();
                                        isFirstCritical = true;
                                    }
                                    lock (mEncodedPackets)
                                    {
                                        mEncodedPackets.Clear();
                                    }
                                    mLastSender = mSender;
                                    if (DataStreamActivated != null)
                                        DataStreamActivated();
                                }
                                bool handlePacket = false;
                                lock (mListDecoded)
                                {
                                    corruptionDetected = false;
                                    // Sequences that are already decoded are skipped, so packets
                                    // arriving after the decode do not trigger a second one.
                                    if (!mListDecoded.Contains(seq))
                                    {
                                        // Each stream assembles one sequence at a time. A packet
                                        // from any other sequence throws away the partial one,
                                        // even if the partial one was newer.
                                        if (incomplete.packets.MasterSequence != seq)
                                            incomplete.packets = new PacketList(seq);
                                        incomplete.packets.Add(packet);
                                        if (incomplete.packets.IsDecodable)
                                        {
                                            if (incomplete.isCritical)
                                            {
                                                if (isFirstCritical)
                                                {
                                                    isFirstCritical = false;
                                                }
                                                else if (!mListDecoded.Contains(seq - 1))
                                                {
                                                    corruptionDetected = true;
                                                }
                                            }
                                            // lastSequence advances only on a decode, so the age
                                            // window follows decoded sequences.
                                            incomplete.lastSequence = seq;
                                            mListDecoded.Add(seq);
                                            handlePacket = true;
                                        }
                                    }
                                }
                                // The events and the decoding run outside the lock.
                                if (corruptionDetected)
                                    if (DataCorrupted != null)
                                        DataCorrupted();
                                if (handlePacket)
                                    ProcessData(incomplete.packets);                               
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error: " + e.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Removes every entry whose sequence is at or below lastKnownSequence and returns true if
        /// any were removed. Keys are gathered first because a SortedDictionary cannot be changed
        /// while it is being enumerated.
        /// </summary>
        private bool CheckForCorruption(SortedDictionary<int, PacketList> encodedPackets, int lastKnownSequence)
        {
            bool detected = false;

            List<int> recoverables = new List<int>();
            foreach (int sequence in encodedPackets.Keys)
                if (sequence <= lastKnownSequence)
                {
                    detected = true;
                    recoverables.Add(sequence);
                }
            foreach (int sequence in recoverables)
                encodedPackets.Remove(sequence);
            return detected;
        }
        /// <summary>
        /// Decodes all packets of the finished sequence with mRS.UnsafeDecode. DataReceived is
        /// raised only for a non-null, non-empty result, together with the sequence number.
        /// </summary>
        private void ProcessData(PacketList list)
        {
            byte[] tmpBuffer = mRS.UnsafeDecode(list.GetAllPackets());
            if (tmpBuffer != null && tmpBuffer.Length != 0 && DataReceived != null)
                DataReceived(list.MasterSequence, tmpBuffer, tmpBuffer.Length);
        }
        #endregion
        #region Record Handling
        /// <summary>
        /// Takes the file reference once, locks it, and then checks that recording is still on and
        /// the same file is current. A StopRecord or a new recording in between therefore leaves
        /// nothing written to a closed or different file. Each block stores the milliseconds since
        /// recording started plus the raw datagram, and is flushed at once.
        /// </summary>
        private void WriteRecordFile(byte[] data)
        {
            FileStream file = mRecordFile;
            if (file == null)
                return;
            lock (file)
            {
                if (!mRecord || file != mRecordFile)
                    return;
                ScreenTransfer.Packets.RecordBlock rb = new ScreenTransfer.Packets.RecordBlock((int)((DateTime.Now - mRecordStartTime).TotalMilliseconds));
                rb.AddData(data);
                byte[] recData = rb.Encode();
                file.Write(recData, 0, recData.Length);
                file.Flush();
            }
        }
        /// <summary>
        /// Reads the fixed-size header, gets the data length from it with PeekLength, reads that
        /// many bytes after the header, and decodes the block into a new array. If the block's
        /// timestamp is ahead of the playback clock, it sleeps for the difference: a block stamped
        /// 1500 ms that is read 1200 ms after start waits 300 ms. Returns null once the header read
        /// finds no bytes.
        /// </summary>
        private byte[] ReadRecordFile(byte[] tmpBuffer)
        {
            byte[] outdata = null;
            // Each call makes an endpoint equal to the previous one, so the handler's sender
            // comparison does not reset the stream on every replayed packet.
            mSender = new IPEndPoint(0, 1);
            if (mRecordFile.Read(tmpBuffer, 0, Packets.RecordBlock.HeaderLen) != 0)
            {
                int headerLen = Packets.RecordBlock.HeaderLen;
                int dataLen = Packets.RecordBlock.PeekLength(tmpBuffer, 0, headerLen);
                if (mRecordFile.Read(tmpBuffer, headerLen, dataLen) != 0)
                {
                    int time = 0;
                    int rLen = 0;
                    outdata = new byte[dataLen];
                    ScreenTransfer.Packets.RecordBlock.Decode(tmpBuffer, 0, dataLen + headerLen, ref time, ref outdata, ref rLen);
                    if (time > (DateTime.Now - mRecordStartTime).TotalMilliseconds)
                    {
                        Thread.Sleep(time - (int)((DateTime.Now - mRecordStartTime).TotalMilliseconds));
                    }
                }
            }
            return outdata;
        }
        #endregion
    }
}

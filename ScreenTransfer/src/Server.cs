using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Input;

namespace ScreenTransfer
{
    /// <summary>
    /// What a client sends to the server's control port: the first byte of each datagram.
    /// </summary>
    internal enum ControlMessage : byte
    {
        /// <summary>Sent when a client starts and every Common.ConnectNoticeInterval.</summary>
        Connect = 0,
        /// <summary>The client lost part of the picture.</summary>
        FullUpdate = 1,
        /// <summary>Followed by INPUT structures to replay (remote control).</summary>
        Input = 2,
    }

    /// <summary>
    /// Sends this workstation's screen. Each frame ScreenCapture finds the changed blocks; the
    /// blocks that just changed go out at low quality on the data stream (negative master
    /// sequences), those that stayed unchanged for Common.HighQualityDelay at high quality on the
    /// key stream (master sequences from 0). Each update is encoded with parity by RSEncoding and
    /// sent to every started address on Common.Port, paced to Common.SendingRateKbps.
    /// Clients answer on Common.ControlPort (ControlMessage).
    /// </summary>
    public class Server
    {
        /// <summary>
        /// An update starts with this header: version (8), picture width and height (4 each),
        /// cursor position normalized to 0..Int32.MaxValue (4 each); the blocks as ScreenCapture
        /// compresses them follow.
        /// </summary>
        internal const int HeaderLen = 24;

        [DllImport("user32.dll")]
        private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        private double mVersion;
        private List<Common.Connection> mConnections;
        private Dictionary<string, DateTime> mClients;
        private HashSet<ushort> mKeysDown;
        private UdpReceiver mControl;
        private Thread mThread;
        private volatile bool mRun;
        private volatile bool mFullUpdate;
        private Rectangle mCaptureArea;
        private RSEncoding mRS;
        private int mDataSequence;
        private int mKeySequence;
        private Stopwatch mPace;
        private long mPacedBytes;

        /// <param name="aVersion">Version of the stream; a client shows only updates of its own version.</param>
        public Server(double aVersion)
        {
            mVersion = aVersion;
            mConnections = new List<Common.Connection>();
            mClients = new Dictionary<string, DateTime>();
            mKeysDown = new HashSet<ushort>();
            mDataSequence = int.MinValue;
            mKeySequence = 0;
            mPace = new Stopwatch();
        }

        public void SetProperties(Dictionary<short, string> aProperties)
        {
            ApplyProperties(aProperties, true);
        }

        /// <summary>
        /// Starts sending to aIp (a multicast group, or one client's address). A server already
        /// sending adds the address to its destinations.
        /// </summary>
        public void Start(string aIp, bool aMulticast, Dictionary<short, string> aProperties)
        {
            SetProperties(aProperties);
            lock (mConnections)
            {
                Common.Connection lConnection = new Common.Connection(aIp, null);
                if (!mConnections.Contains(lConnection))
                {
                    lConnection.Client = Common.GetUdpClient(aIp, false, aMulticast, false);
                    mConnections.Add(lConnection);
                }
            }
            mFullUpdate = true;
            if (mThread != null)
                return;

            Logging.LogInformation("Screen_Server", "Start sending to " + aIp);
            mControl = new UdpReceiver();
            mControl.DataReceived += OnControlReceived;
            mControl.Start(new Common.Connection(aIp, Common.GetUdpClient(aIp, true, false, true)));
            mRun = true;
            mThread = new Thread(SendProc);
            mThread.IsBackground = true;
            mThread.Start();
        }

        /// <summary>
        /// Stops sending to aIp; with no address left the capture stops.
        /// </summary>
        public void Stop(string aIp)
        {
            lock (mConnections)
            {
                int lIndex = mConnections.IndexOf(new Common.Connection(aIp, null));
                if (lIndex >= 0)
                {
                    mConnections[lIndex].Dispose();
                    mConnections.RemoveAt(lIndex);
                }
                if (mConnections.Count != 0)
                    return;
            }
            Logging.LogInformation("Screen_Server", "Stop sending");
            mRun = false;
            if (mThread != null && !mThread.Join(Common.ThreadAbortTime * 10))
                Logging.LogWarning("Screen_Server", "Send thread did not terminate in time.");
            mThread = null;
            if (mControl != null)
            {
                mControl.Stop();
                mControl.CloseSocket();
                mControl = null;
            }
        }

        #region Sending
        private void SendProc()
        {
            ScreenCapture lCapture = null;
            CompressedUpdateSet lSet = new CompressedUpdateSet();
            Stopwatch lFrame = new Stopwatch();
            Point lLastCursor = new Point(-1, -1);
            mRS = new RSEncoding(Common.MaxPacketsPerEncoding);
            // A thread left over from a Stop that timed out ends when a new one takes its place.
            while (mRun && mThread == Thread.CurrentThread)
            {
                lFrame.Restart();
                try
                {
                    mCaptureArea = GetCaptureArea();
                    if (mCaptureArea.Width > 0 && mCaptureArea.Height > 0)
                    {
                        if (lCapture == null)
                            lCapture = new ScreenCapture(Common.BlockSize);
                        if (mFullUpdate)
                        {
                            mFullUpdate = false;
                            lCapture.DoFullUpdate(false);
                        }
                        Rectangle lPicture = new Rectangle(Point.Empty, mCaptureArea.Size);
                        lCapture.CaptureScreenChanges(lPicture, mCaptureArea);
                        lCapture.CaptureCursor(ref lSet.CursorLocation, mCaptureArea);
                        lSet.ScreenBounds = lPicture;
                        bool lVideo, lFullHigh;
                        lCapture.AutodetectVideoMode(out lVideo);
                        lCapture.CompressLowQuality(lSet.lowQImage, HeaderLen, lSet.lowQImage.Length, out lSet.lowQLen, out lSet.FullUpdate);
                        lCapture.CompressHighQuality(lSet.highQImage, HeaderLen, lSet.highQImage.Length, out lSet.highQLen, out lFullHigh);
                        lCapture.ResetChanges();

                        // A moved cursor goes out on the data stream even when no block changed.
                        if (lSet.lowQLen != 0 || lSet.CursorLocation != lLastCursor)
                            SendUpdate(mDataSequence++, lSet, lSet.lowQImage, lSet.lowQLen);
                        if (lSet.highQLen != 0)
                            SendUpdate(mKeySequence++, lSet, lSet.highQImage, lSet.highQLen);
                        lLastCursor = lSet.CursorLocation;
                    }
                }
                catch (Exception e)
                {
                    Logging.LogError("Screen_Server", e.ToString());
                }
                lSet.FrameTime = lFrame.ElapsedMilliseconds;
                int lWait = (int)(1000.0 / Common.ServerMaxFPS - lSet.FrameTime);
                if (lWait > 0)
                    Thread.Sleep(lWait);
            }
            if (lCapture != null)
                lCapture.Dispose();
        }

        private Rectangle GetCaptureArea()
        {
            List<User32.DisplayDevice> lDevices = User32.GetDisplayDevices();
            if (Common.CaptureDevice >= 0 && Common.CaptureDevice < lDevices.Count)
                return lDevices[Common.CaptureDevice].rect;
            return User32.GetPrimaryDisplayRect();
        }

        private void SendUpdate(int aSequence, CompressedUpdateSet aSet, byte[] aBuffer, int aUsed)
        {
            Point lCursor = Units.PixelsToNormalized(aSet.CursorLocation, aSet.ScreenBounds.Size);
            Buffer.BlockCopy(BitConverter.GetBytes(mVersion), 0, aBuffer, 0, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(aSet.ScreenBounds.Width), 0, aBuffer, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(aSet.ScreenBounds.Height), 0, aBuffer, 12, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(lCursor.X), 0, aBuffer, 16, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(lCursor.Y), 0, aBuffer, 20, 4);

            RSEncoding.EncodeResult lEncoded = mRS.UnsafeEncode(aSequence, aBuffer, HeaderLen + aUsed,
                (short)Common.PacketSize, Common.MaxPacketsPerEncoding, Common.Parity);
            List<RSEncoding.Packet> lPackets = new List<RSEncoding.Packet>();
            foreach (RSEncoding.EncodedBlock lBlock in lEncoded.Blocks)
            {
                lPackets.AddRange(lBlock.Data);
                lPackets.AddRange(lBlock.Parity);
            }
            if (Common.Randomized != 0)
                lPackets = mRS.RandomizeData(lPackets);

            // The rate counts from the start of a burst; idle time earns no credit.
            long lBytesPerSecond = Math.Max(1, Units.KiloBitsToBytes(Common.SendingRateKbps));
            if (!mPace.IsRunning || mPace.ElapsedMilliseconds > mPacedBytes * 1000 / lBytesPerSecond)
            {
                mPace.Restart();
                mPacedBytes = 0;
            }
            foreach (RSEncoding.Packet lPacket in lPackets)
            {
                lock (mConnections)
                {
                    foreach (Common.Connection lConnection in mConnections)
                        lConnection.Client.Send(lPacket.Data, lPacket.Data.Length, new IPEndPoint(IPAddress.Parse(lConnection.Ip), Common.Port));
                }
                mPacedBytes += lPacket.Data.Length;
                long lAhead = mPacedBytes * 1000 / lBytesPerSecond - mPace.ElapsedMilliseconds;
                if (lAhead > 0)
                    Thread.Sleep((int)lAhead);
            }
        }
        #endregion

        #region Control
        private void OnControlReceived(byte[] aData, int aCount, IPEndPoint aSender)
        {
            if (aCount < 1)
                return;
            switch ((ControlMessage)aData[0])
            {
                case ControlMessage.Connect:
                    // A client not heard from lately gets the whole picture.
                    lock (mClients)
                    {
                        string lClient = aSender.ToString();
                        DateTime lSeen;
                        if (!mClients.TryGetValue(lClient, out lSeen) || (DateTime.Now - lSeen).TotalMilliseconds > 3 * Common.ConnectNoticeInterval)
                            mFullUpdate = true;
                        mClients[lClient] = DateTime.Now;
                    }
                    break;
                case ControlMessage.FullUpdate:
                    mFullUpdate = true;
                    break;
                case ControlMessage.Input:
                    ReplayInputs(aData, aCount);
                    break;
            }
        }

        /// <summary>
        /// Replays a viewer's inputs on this screen. The viewer gives mouse positions normalized to
        /// the picture; SendInput takes them normalized to 0..65535 of the primary display. When
        /// the viewer loses the focus, the keys it left down are released.
        /// </summary>
        private void ReplayInputs(byte[] aData, int aCount)
        {
            int lSize = Marshal.SizeOf(typeof(INPUT));
            Rectangle lArea = mCaptureArea;
            Rectangle lPrimary = User32.GetPrimaryDisplayRect();
            if (lArea.IsEmpty || lPrimary.IsEmpty)
                return;
            List<INPUT> lInputs = new List<INPUT>();
            GCHandle lPinned = GCHandle.Alloc(aData, GCHandleType.Pinned);
            try
            {
                for (int lPos = 1; lPos + lSize <= aCount; lPos += lSize)
                {
                    INPUT lInput = (INPUT)Marshal.PtrToStructure(lPinned.AddrOfPinnedObject() + lPos, typeof(INPUT));
                    if (lInput.type == 0)
                    {
                        Point lPixel = Units.NormalizedToPixels(new Point(lInput.mi.dx, lInput.mi.dy), lArea.Size);
                        lInput.mi.dx = (int)(((long)(lPixel.X + lArea.X - lPrimary.X) * 65536 + lPrimary.Width - 1) / lPrimary.Width);
                        lInput.mi.dy = (int)(((long)(lPixel.Y + lArea.Y - lPrimary.Y) * 65536 + lPrimary.Height - 1) / lPrimary.Height);
                        lInputs.Add(lInput);
                    }
                    else if (lInput.type == 1)
                    {
                        if ((lInput.ki.dwFlags & 0x0002) == 0)
                            mKeysDown.Add(lInput.ki.wVk);
                        else
                            mKeysDown.Remove(lInput.ki.wVk);
                        lInputs.Add(lInput);
                    }
                    else if (lInput.type == 3 + 0x0001) // ScreenView lost the focus
                    {
                        foreach (ushort lKey in mKeysDown)
                        {
                            INPUT lUp = new INPUT();
                            lUp.type = 1;
                            lUp.ki.wVk = lKey;
                            lUp.ki.dwFlags = 0x0002;
                            lInputs.Add(lUp);
                        }
                        mKeysDown.Clear();
                    }
                }
            }
            finally
            {
                lPinned.Free();
            }
            if (lInputs.Count != 0)
                SendInput((uint)lInputs.Count, lInputs.ToArray(), lSize);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Takes the settings of a property list (keys are Common.Properties) into Common. MaxFPS
        /// is the server's or the client's frame rate. A value that does not parse is skipped.
        /// </summary>
        internal static void ApplyProperties(Dictionary<short, string> aProperties, bool aServer)
        {
            if (aProperties == null)
                return;
            foreach (KeyValuePair<short, string> lProperty in aProperties)
            {
                string v = lProperty.Value;
                try
                {
                    switch ((Common.Properties)lProperty.Key)
                    {
                        case Common.Properties.BlockSize: Common.BlockSize = ToInt(v); break;
                        case Common.Properties.QualityLow: Common.QualityLow = ToInt(v); break;
                        case Common.Properties.QualityHigh: Common.QualityHigh = ToInt(v); break;
                        case Common.Properties.QualityVideo: Common.QualityVideo = ToInt(v); break;
                        case Common.Properties.KiloBitsPerSecond: Common.SendingRateKbps = ToInt(v); break;
                        case Common.Properties.MaxFPS:
                            if (aServer) Common.ServerMaxFPS = ToDouble(v); else Common.ClientMaxFPS = ToDouble(v);
                            break;
                        case Common.Properties.PacketSize: Common.PacketSize = ToInt(v); break;
                        case Common.Properties.Randomized: Common.Randomized = ToInt(v); break;
                        case Common.Properties.Parity: Common.Parity = ToDouble(v); break;
                        case Common.Properties.CaptureMode: Common.CaptureMode = (CaptureMode)Enum.Parse(typeof(CaptureMode), v, true); break;
                        case Common.Properties.AutoResize: Common.UseAutoResize = ToBool(v); break;
                        case Common.Properties.InterpolationAutoResize:
                            Common.ResizeInterpolationWhenAutoResize = (InterpolationMode)Enum.Parse(typeof(InterpolationMode), v, true);
                            break;
                        case Common.Properties.InterpolationManualResize:
                            Common.ResizeInterpolationWhenNoResize = (InterpolationMode)Enum.Parse(typeof(InterpolationMode), v, true);
                            break;
                        case Common.Properties.FullUpdateOnError: Common.ClientRequestFullUpdateAfterError = ToBool(v); break;
                        case Common.Properties.HighQualityDelay: Common.HighQualityDelay = ToInt(v); break;
                        case Common.Properties.TimeToVideoMode: Common.TimeToVideoMode = ToInt(v); break;
                        case Common.Properties.TimeToFallFromVideoMode: Common.TimeToFallFromVideoMode = ToInt(v); break;
                        case Common.Properties.CaptureDevice: Common.CaptureDevice = ToInt(v); break;
                        case Common.Properties.MulticastLoopback: Common.MulticastLoopback = ToBool(v); break;
                        case Common.Properties.MulticastTTL: Common.TTL = ToInt(v); break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    Logging.LogWarning("Screen_General", "Property " + lProperty.Key + " has a bad value: " + v);
                }
            }
            Common.ResizeInterpolation = Common.UseAutoResize ? Common.ResizeInterpolationWhenAutoResize : Common.ResizeInterpolationWhenNoResize;
        }

        private static int ToInt(string v) { return int.Parse(v, CultureInfo.InvariantCulture); }
        private static double ToDouble(string v) { return double.Parse(v, CultureInfo.InvariantCulture); }

        private static bool ToBool(string v)
        {
            bool b;
            return bool.TryParse(v, out b) ? b : ToInt(v) != 0;
        }
        #endregion
    }
}

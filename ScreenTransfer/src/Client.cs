using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Input;

namespace ScreenTransfer
{
    /// <summary>
    /// Shows a Server's screen in a ScreenView: ScreenDataReceiver puts the updates together, the
    /// changed blocks are drawn into a copy of the remote screen, and that copy, with the cursor
    /// on it, is rendered at most Common.ClientMaxFPS times a second. The client tells the server
    /// on Common.ControlPort that it listens, asks for the whole picture when the key stream lost
    /// an update, and under RemoteControl sends the inputs the view captured.
    /// </summary>
    public class Client
    {
        private double mVersion;
        private ScreenDataReceiver mReceiver;
        private ScreenView mView;
        private UdpClient mControl;
        private IPEndPoint mServer;
        private Thread mThread;
        private volatile bool mRun;
        private volatile bool mRemoteControl;
        private object mSync = new object();
        private RawBitmap mScreen;
        private Point mCursor;
        private bool mChanged;
        private DateTime mLastRender;

        /// <param name="aVersion">Version of the stream; updates of another version are not shown.</param>
        public Client(double aVersion)
        {
            mVersion = aVersion;
        }

        /// <summary>
        /// Whether the view's mouse and keyboard go to the server.
        /// </summary>
        public bool RemoteControl
        {
            get { return mRemoteControl; }
            set
            {
                mRemoteControl = value;
                ScreenView lView = mView;
                if (lView != null)
                    lView.CaptureInputs = value;
            }
        }

        /// <summary>
        /// Receives on aIp (a multicast group, or this machine for unicast) and shows the picture in
        /// aView. Control messages go to aSenderIp, or without it to the address the picture comes
        /// from. A running client starts over.
        /// </summary>
        public void Start(string aIp, string aSenderIp, bool aMulticast, Dictionary<short, string> aProperties, ScreenView aView)
        {
            Stop();
            Server.ApplyProperties(aProperties, false);
            Logging.LogInformation("Screen_Client", "Start receiving on " + aIp);
            lock (mSync)
            {
                mScreen = null;
                mChanged = false;
            }
            mView = aView;
            mView.OnScreenViewDisposing += OnViewDisposing;
            mView.CaptureInputs = mRemoteControl;
            mServer = aSenderIp == null ? null : new IPEndPoint(IPAddress.Parse(aSenderIp), Common.ControlPort);
            mControl = new UdpClient(0);
            mReceiver = new ScreenDataReceiver();
            mReceiver.DataReceived += OnDataReceived;
            mReceiver.DataCorrupted += OnDataCorrupted;
            mReceiver.Start(new Common.Connection(aIp, Common.GetUdpClient(aIp, true, aMulticast, false)));
            mRun = true;
            mThread = new Thread(ClientProc);
            mThread.IsBackground = true;
            mThread.Start();
        }

        public void Stop()
        {
            mRun = false;
            if (mThread != null && !mThread.Join(Common.ThreadAbortTime * 5))
                Logging.LogWarning("Screen_Client", "Client thread did not terminate in time.");
            mThread = null;
            if (mReceiver != null)
            {
                mReceiver.Stop();
                mReceiver = null;
            }
            if (mControl != null)
            {
                mControl.Close();
                mControl = null;
            }
            if (mView != null)
            {
                mView.OnScreenViewDisposing -= OnViewDisposing;
                mView.CaptureInputs = false;
                mView = null;
            }
        }

        private void OnViewDisposing()
        {
            mRun = false;
        }

        /// <summary>
        /// Sends the connect notices and the captured inputs, and renders the picture when it
        /// changed. An unchanged picture is rendered again once a second, so a view that skipped
        /// a frame catches up.
        /// </summary>
        private void ClientProc()
        {
            DateTime lLastNotice = DateTime.MinValue;
            while (mRun)
            {
                DateTime lNow = DateTime.Now;
                try
                {
                    if ((lNow - lLastNotice).TotalMilliseconds >= Common.ConnectNoticeInterval && SendControl(ControlMessage.Connect, null))
                        lLastNotice = lNow;
                    if (mRemoteControl)
                        SendInputs(mView.GetInputs());
                    if (mChanged || (lNow - mLastRender).TotalMilliseconds >= 1000)
                        Render();
                }
                catch (Exception e)
                {
                    Logging.LogError("Screen_Client", e.ToString());
                }
                Thread.Sleep((int)(1000.0 / Common.ClientMaxFPS));
            }
        }

        private void Render()
        {
            ScreenView lView = mView;
            RawBitmap lFrame;
            lock (mSync)
            {
                if (mScreen == null || lView == null || !lView.CanInvoke || !lView.IsHandleCreated)
                    return;
                lFrame = new RawBitmap(mScreen.Width, mScreen.Height, mScreen.PixelFormat);
                BitmapTools.CopyBitmap(mScreen, lFrame);
                RawBitmap lCursor = lView.CursorBitmap;
                if (lCursor != null)
                    BitmapTools.DrawBitmap(lCursor, new Rectangle(0, 0, lCursor.Width, lCursor.Height), lFrame, new Rectangle(mCursor, lCursor.Size));
                mChanged = false;
                mLastRender = DateTime.Now;
            }
            lView.BeginInvoke(new Action<RawBitmap>(RenderInView), lFrame);
        }

        private void RenderInView(RawBitmap aFrame)
        {
            ScreenView lView = mView;
            if (lView != null && lView.CanInvoke)
                lView.Render(aFrame);
            aFrame.Dispose();
        }

        #region Receiving
        private void OnDataReceived(int aMasterSequence, byte[] aData, int aCount)
        {
            if (aCount < Server.HeaderLen || BitConverter.ToDouble(aData, 0) != mVersion)
                return;
            int lWidth = BitConverter.ToInt32(aData, 8);
            int lHeight = BitConverter.ToInt32(aData, 12);
            Point lCursor = new Point(BitConverter.ToInt32(aData, 16), BitConverter.ToInt32(aData, 20));
            if (lWidth <= 0 || lHeight <= 0)
                return;
            lock (mSync)
            {
                if (mScreen == null || mScreen.Width != lWidth || mScreen.Height != lHeight)
                {
                    using (Bitmap lBlank = new Bitmap(lWidth, lHeight, PixelFormat.Format32bppRgb))
                        mScreen = new RawBitmap(lBlank);
                    ScreenView lView = mView;
                    if (lView != null)
                        lView.ImageSize = mScreen.Size;
                }
                mCursor = Units.NormalizedToPixels(lCursor, mScreen.Size);
                if (aCount > Server.HeaderLen)
                    DrawBlocks(aData, Server.HeaderLen);
                mChanged = true;
            }
        }

        /// <summary>
        /// Draws the blocks of one update (as ScreenCapture compresses them) into the screen copy:
        /// the changed blocks stand side by side in the images, drawSize pixels each, in the order
        /// of the change map.
        /// </summary>
        private void DrawBlocks(byte[] aData, int aIndex)
        {
            const int lMaxImageWidth = 1 << 15;
            int lBlockSize = BitConverter.ToInt16(aData, aIndex + 4);
            int lDrawSize = BitConverter.ToInt16(aData, aIndex + 6);
            int lImageCount = BitConverter.ToInt16(aData, aIndex + 8);
            int lMapBytes = BitConverter.ToInt16(aData, aIndex + 10);
            int lMapStride = BitConverter.ToInt16(aData, aIndex + 12);
            int lMap = aIndex + 14;
            int lPos = lMap + lMapBytes;

            RawBitmap[] lImages = new RawBitmap[lImageCount];
            try
            {
                for (int i = 0; i < lImageCount; i++)
                {
                    int lLength = BitConverter.ToInt32(aData, lPos);
                    lPos += 4;
                    using (Bitmap lImage = new Bitmap(new MemoryStream(aData, lPos, lLength)))
                        lImages[i] = new RawBitmap(lImage);
                    lPos += lLength;
                }
                int lDrawn = 0;
                for (int i = 0; i < lMapBytes * 8; i++)
                {
                    if ((aData[lMap + i / 8] & (1 << (i % 8))) == 0)
                        continue;
                    int lX = lDrawn * lDrawSize;
                    BitmapTools.CopyAndResizeBitmap(lImages[lX / lMaxImageWidth],
                        new Rectangle(lX % lMaxImageWidth, 0, lDrawSize, lDrawSize), mScreen,
                        new Rectangle((i % lMapStride) * lBlockSize, (i / lMapStride) * lBlockSize, lBlockSize, lBlockSize));
                    lDrawn++;
                }
            }
            finally
            {
                foreach (RawBitmap lImage in lImages)
                    if (lImage != null)
                        lImage.Dispose();
            }
        }

        private void OnDataCorrupted()
        {
            if (Common.ClientRequestFullUpdateAfterError)
                SendControl(ControlMessage.FullUpdate, null);
        }
        #endregion

        #region Control
        private void SendInputs(INPUT[] aInputs)
        {
            int lSize = Marshal.SizeOf(typeof(INPUT));
            int lPerMessage = Math.Max(1, (Common.PacketSize - 1) / lSize);
            for (int lFirst = 0; lFirst < aInputs.Length; lFirst += lPerMessage)
            {
                int lCount = Math.Min(lPerMessage, aInputs.Length - lFirst);
                byte[] lData = new byte[lCount * lSize];
                GCHandle lPinned = GCHandle.Alloc(lData, GCHandleType.Pinned);
                try
                {
                    for (int i = 0; i < lCount; i++)
                        Marshal.StructureToPtr(aInputs[lFirst + i], lPinned.AddrOfPinnedObject() + i * lSize, false);
                }
                finally
                {
                    lPinned.Free();
                }
                SendControl(ControlMessage.Input, lData);
            }
        }

        /// <summary>
        /// Returns false while the server's address is not known yet.
        /// </summary>
        private bool SendControl(ControlMessage aMessage, byte[] aData)
        {
            IPEndPoint lServer = mServer;
            ScreenDataReceiver lReceiver = mReceiver;
            if (lServer == null && lReceiver != null && lReceiver.Sender != null)
                lServer = new IPEndPoint(lReceiver.Sender.Address, Common.ControlPort);
            UdpClient lControl = mControl;
            if (lServer == null || lControl == null)
                return false;
            byte[] lMessage = new byte[1 + (aData == null ? 0 : aData.Length)];
            lMessage[0] = (byte)aMessage;
            if (aData != null)
                Buffer.BlockCopy(aData, 0, lMessage, 1, aData.Length);
            lControl.Send(lMessage, lMessage.Length, lServer);
            return true;
        }
        #endregion
    }
}

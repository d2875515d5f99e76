/*
 * Holds the process-wide settings shared by sender and receiver as mutable static fields, along
 * with helpers used around them. The helpers are a Connection type that pairs an address with its
 * UDP socket, factory methods that build configured UDP sockets, a fast memory-copy delegate built
 * when the type initializes, native memcpy/memcmp imports and a stopwatch-based timing helper.
 * Parity and MaxPacketsPerEncoding are coupled, so changing the packet limit clamps the parity
 * fraction again. Settings are read straight from the static fields, so changing one affects every
 * later reader.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Diagnostics;
using System.Net;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace ScreenTransfer
{
    public class Common
    {
        /// <summary>
        /// Pairs a remote address with the socket used for it. Equality and hashing use only Ip, so
        /// two instances with the same address match in hash-based collections whatever sockets
        /// they hold.
        /// </summary>
        public class Connection : System.IDisposable
        {
            public string Ip;
            public UdpClient Client;

            public Connection(string aIp, UdpClient aClient)
            {
                this.Ip = aIp;
                this.Client = aClient;
            }

            /// <summary>
            /// Closes the socket and clears the reference, so a second Dispose does nothing.
            /// </summary>
            public void Dispose()
            {
                if (this.Client != null) this.Client.Close();
                this.Client = null;
            }

            public override bool Equals(object obj)
            {
                return ((Connection)obj).Ip.Equals(this.Ip);
            }

            public override int GetHashCode()
            {
                return Ip.GetHashCode();
            }

            public override string ToString()
            {
                return Ip.ToString();
            }
        }

        // Frame rate and timing settings
        public static double ServerMaxFPS = 30.0;
        public static double ClientMaxFPS = 30.0;
        public static int TimeToVideoMode = 3000;
        public static int TimeToFallFromVideoMode = 1000;
        public static int ServerStartupFullUpdateCount = 1;

        // Network settings
        public static int Port = 15525;
        public static int ControlPort = 15535;
        public static int TTL = 1;
        public static bool MulticastLoopback = false;

        // Image transfer settings
        public static int BlockSize = 32;
        public static int QualityLow = 30;
        public static int QualityHigh = 60;
        public static int QualityVideo = 25;
        public static int SendingRateKbps = 1024;
        public static int PacketSize = 1450;
        public static int HighQualityDelay = 1000;

        // Transfer settings
        public static int Randomized = 1;
        private static double mParity = 0.5;
        /// <summary>
        /// Setting clamps the fraction to the range 0 through (256 - MaxPacketsPerEncoding) / 256.
        /// With the default of 128 the ceiling is 0.5, and with the minimum of 4 it is 252/256 =
        /// 0.984375.
        /// </summary>
        public static double Parity
        {
            get { return mParity; }
            set
            {
                double t = value;
                double max = (((double)(256 - MaxPacketsPerEncoding)) / ((double)256));
                if (t > max) t = max;
                if (t < 0.0) t = 0.0;
                mParity = t;
            }
        }
        public static short mMaxPacketsPerEncoding = 128;
        /// <summary>
        /// Setting clamps the value to 4..128, then assigns Parity to itself so the stored parity
        /// is clamped against the new ceiling. For example, Parity 0.9 set while the limit is 4
        /// drops to 0.5 when the limit becomes 128.
        /// </summary>
        public static short MaxPacketsPerEncoding
        {
            get { return mMaxPacketsPerEncoding; }
            set
            {
                short t = value;
                if (t > 128) t = 128;
                if (t < 4) t = 4;
                mMaxPacketsPerEncoding = t;
                Parity = Parity;
            }
        }

        // ================================================
        // Properties

        public const int ThreadAbortTime = 200;
        public static int ReceivingTimeout = 15;

        public static int CaptureDevice = -1;
        public static CaptureMode CaptureMode = CaptureMode.GDI;

        public static bool UseAutoResize = false;
        public static System.Drawing.Drawing2D.InterpolationMode ResizeInterpolationWhenAutoResize = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        public static System.Drawing.Drawing2D.InterpolationMode ResizeInterpolationWhenNoResize = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
        /// <summary>
        /// Takes the enum value of ResizeInterpolationWhenNoResize when the type initializes; later
        /// changes to that field do not carry over here.
        /// </summary>
        public static System.Drawing.Drawing2D.InterpolationMode ResizeInterpolation = ResizeInterpolationWhenNoResize;
        
        public static int ConnectNoticeInterval = 2000;

        public static bool ClientRequestFullUpdateAfterError = true;

        public static int ReceiveBufferSize = 25 * 1024 * 1024;
        /// <summary>
        /// Size in bytes of each of the two buffers that every CompressedUpdateSet allocates.
        /// </summary>
        public static int MemoryForCompressedImageSet = 20 * 1024 * 1024;

        public static Common.delegateMemCpy MemCpy;

        /// <summary>
        /// Constructing this object during static field initialization calls InitMemCpy, so MemCpy
        /// is set once the Common type has initialized.
        /// </summary>
        private static RunInitMemCpy runInitMemCpy = new RunInitMemCpy();
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int memcpy(void* b1, void* b2, int count);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int memcmp(void* b1, void* b2, int count);

        // Index of each stream in ScreenDataReceiver: data (negative master sequences) and key
        // (the others).
        public enum StreamItems
        {
            Data = 0,
            Key = 1,
        }

        public enum Properties
        {
            BlockSize = 0,
            QualityLow = 1,
            QualityHigh = 2,
            KiloBitsPerSecond = 3,
            MaxFPS = 4,
            UpdateAllInterval = 5,
            PacketSize = 6,
            Randomized = 7,
            Parity = 8,
            Sender = 9,
            CaptureMode = 10,
            AutoResize = 11,
            InterpolationAutoResize = 12,
            InterpolationManualResize = 13,
            FullUpdateOnError = 14,
            HighQualityDelay = 15,
            QualityVideo = 16,
            TimeToVideoMode = 17,
            TimeToFallFromVideoMode = 18,
            CaptureDevice = 19,
            MulticastLoopback = 20,
            MulticastTTL = 21,
        }

        /// <summary>
        /// Copies the entry for aProperty into aValue and returns true. When the key is absent it
        /// returns false and leaves aValue as it was.
        /// </summary>
        public static bool ReadProperty(Dictionary<short, string> aProperties, short aProperty, ref string aValue)
        {
            if (!aProperties.ContainsKey(aProperty))
            {
                return false;
            }
            aValue = aProperties[aProperty];
            return true;
        }

        /// <summary>
        /// Chooses ControlPort when bControl is set, otherwise Port, and passes the call to the
        /// overload below.
        /// </summary>
        public static UdpClient GetUdpClient(string aIp, bool aReceive, bool aMulticast, bool bControl)
        {
            int lPort = bControl ? ControlPort : Port;
            return GetUdpClient(aIp, lPort, aReceive, aMulticast);
        }

        /// <summary>
        /// Receiving sockets bind to every local address on aPort with address reuse allowed, while
        /// sending sockets bind to an ephemeral port. Both kinds are blocking, refuse fragmentation
        /// and time out sends after 1000 ms. aIp is used only to join the multicast group, with TTL
        /// as its hop limit. The buffer sizes come from the socket constants below, not from
        /// ReceiveBufferSize.
        /// </summary>
        public static UdpClient GetUdpClient(string aIp, int aPort, bool aReceive, bool aMulticast)
        {
            int lPort = aPort;
            UdpClient lUdpClient;
            if (aReceive)
            {
                // to support multiple applications receiving simultanously
                lUdpClient = new UdpClient();
                lUdpClient.ExclusiveAddressUse = false;
                lUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                lUdpClient.Client.Bind(new IPEndPoint(IPAddress.Any, lPort));
            }
            else
            {
                lUdpClient = new UdpClient(0);
            }
            lUdpClient.DontFragment = true;
            lUdpClient.Client.Blocking = true;
            lUdpClient.Client.SendTimeout = 1000;
            if (aMulticast)
                lUdpClient.MulticastLoopback = MulticastLoopback;
            lUdpClient.Client.ReceiveBufferSize = SocketReceiveBufferSize;
            lUdpClient.Client.SendBufferSize = SocketSendBufferSize;
            if (aMulticast)
                lUdpClient.JoinMulticastGroup(IPAddress.Parse(aIp), TTL);
            return lUdpClient;
        }

        /// <summary>
        /// Emits a dynamic method whose body is the cpblk instruction, which copies bytes count
        /// from src to des. The null check makes repeat calls return without building it again.
        /// </summary>
        public static void InitMemCpy()
        {
            if (MemCpy != null) return;
            DynamicMethod method = new DynamicMethod("MemCpy", typeof(void),
                                                     new Type[]{ typeof(void*),typeof(void*),typeof(int) },
                                                     typeof(Common));
            ILGenerator emitter = method.GetILGenerator();
            emitter.Emit(OpCodes.Ldarg_0);
            emitter.Emit(OpCodes.Ldarg_1);
            emitter.Emit(OpCodes.Ldarg_2);
            emitter.Emit(OpCodes.Cpblk);
            emitter.Emit(OpCodes.Ret);
            MemCpy = (Common.delegateMemCpy)method.CreateDelegate(typeof(Common.delegateMemCpy));
        }
        public unsafe delegate void delegateMemCpy(void* des, void* src, int bytes);

        private class RunInitMemCpy
        {
            public RunInitMemCpy()
            {
                InitMemCpy();
            }
        }

        /// <summary>
        /// Kernel buffer sizes that GetUdpClient applies to every socket it creates: 64 KB for
        /// receive and 16 KB for send.
        /// </summary>
        public const int SocketReceiveBufferSize = 1024 * 64;
        public const int SocketSendBufferSize = 1024 * 16;

        /// <summary>
        /// Times a block of code. Start resets and runs the stopwatch, and each Elapsed call traces
        /// the milliseconds since that Start without stopping it, so several calls report
        /// cumulative times.
        /// </summary>
        public class PerfMonitor
        {
            private Stopwatch mWatch;

            public PerfMonitor()
            {
                mWatch = new Stopwatch();
            }

            public void Start()
            {
                mWatch.Reset();
                mWatch.Start();
            }

            public void Elapsed(string aBlockName)
            {
                System.Diagnostics.Trace.WriteLine(aBlockName + " took " + mWatch.ElapsedMilliseconds.ToString() + "ms");
            }
        }
    }
}

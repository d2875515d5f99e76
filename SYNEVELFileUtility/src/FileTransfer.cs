/*
 * Runs one file transfer over multicast UDP or a unicast TCP link, either sending a file to a set
 * of receivers or receiving one into a stream. A sender opens its file with OpenFile, and its
 * sending thread then moves through phases. It collects receivers from status reports passed to
 * SetRemoteStatus, asks them for missing pieces, sends those pieces from m_Tracker in throttled
 * packets, and repeats until it is stopped, every live receiver is Completed or none remain. A
 * receiver is prepared by Continue, which checks an existing file against the expected hash.
 * StartNetworking then starts a receiving thread that parses packets off the socket into the
 * m_Received queue, and a data buffer thread that drains that queue under m_Monitor and writes
 * each piece into SaveTo at its file position. Control messages go through the IFileTransferOwner,
 * Status changes raise eventTransferUpdated, and Close releases sockets and streams and raises
 * eventTransferEnded once.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Threading;
using System.Text;
using System.Collections;
using Logger;



namespace SYNEVEL.FileUtility {
    internal partial class FileTransfer : IFileTransfer
	{


		/// <summary>
		/// Backing delegate for eventTransferUpdated. The synchronized add and remove accessors
		/// replace it with a newly combined delegate, so raise_eventTransferUpdated can invoke a
		/// local copy without holding a lock.
		/// </summary>
		private FileTransferUpdated m_TransferUpdatedHandler;
		/// <summary>
		/// Backing delegate for eventTransferEnded; Close raises it at most once, guarded by
		/// m_EndRaised.
		/// </summary>
		private FileTransferEnded m_TransferEndedHandler;



		/// <summary>
		/// Each worker thread is paired with a volatile running flag that its loop polls. Clearing
		/// the flag is how the thread is stopped, and nothing here waits for it to finish except
		/// the 100 ms sleep in Close.
		/// </summary>
		private Thread m_TcpConnectThread;
		private volatile bool m_TcpConnectThreadRunning;
		private Thread m_DataBufferThread;
		private volatile bool m_DataBufferThreadRunning;
		private Thread m_SendingThread;
		private volatile bool m_SendingThreadRunning;
		private Thread m_ReceivingThread;
		private volatile bool m_ReceivingThreadRunning;
		/// <summary>
		/// Set by SetRemoteStatus on the receiving side: true when the sender reports Sending,
		/// false when it reports Paused.
		/// </summary>
		private bool m_ReceivingThreadTimeout;
		/// <summary>
		/// One received chunk waiting in m_Received for the data buffer thread. Data holds the
		/// bytes, Index and Length select them, and Position is the byte offset in the file where
		/// they belong.
		/// </summary>
		private class QueuePacket
		{
			public byte[] Data;
			public int Index;
			public int Length;
			public int Position;
			public QueuePacket(byte[] a_Data, int a_Index, int a_Length, int a_Position)
			{
				Data = a_Data;
				Index = a_Index;
				Length = a_Length;
				Position = a_Position;
			}
		}
		/// <summary>
		/// Queue filled by AddReceivedPacket and AddReceivedData under m_Monitor. The data buffer
		/// thread swaps it for an empty list and processes the old one. Close sets it to null, so
		/// data arriving afterwards is dropped.
		/// </summary>
		private ArrayList m_Received = new ArrayList();
		/// <summary>
		/// Receive buffer of ReceivingThreadProc. On TCP, m_Read counts the bytes at its start that
		/// do not yet form a whole packet and are kept for the next read.
		/// </summary>
		private byte[] m_Data;
		private int m_Read;
		private int m_LastPacketId;
		private string m_Filename;
		private string m_FullFilename;
		/// <summary>
		/// Source stream of a sender, opened by OpenFile and read by the sending thread; while it
		/// is open, the Filename setter ignores new values.
		/// </summary>
		private FileStream m_File;
		/// <summary>
		/// File length in bytes. A receiver completes when ProcessedBytes reaches it, and the
		/// sender sizes each round's tracker with it.
		/// </summary>
		private volatile int m_Length;
		/// <summary>
		/// Destination stream of a receiver, set by the caller or by Continue; the data buffer
		/// thread seeks within it and writes into it.
		/// </summary>
		private FileStream m_SaveTo;
		private object m_Classroom = null;
		private object m_Destination = null;
		private object m_Sender = null;

		private object m_Tag = null;

		/// <summary>
		/// Sender-side list of TransferReceiver entries, one per remote that reported a status
		/// during the CollectClients phase; the phase methods select from it by status.
		/// </summary>
		private ArrayList m_Receivers;
		private string m_Handshake;
		/// <summary>
		/// Expected SHA-1 hash string. Continue compares it with the hash of an existing file or
		/// stream so that a download can be skipped.
		/// </summary>
		private string m_Hash;
		private string m_IP;
		private int m_Port;
		/// <summary>
		/// Stream position after the last piece written by AddReceivedDataFromBuffer.
		/// </summary>
		private volatile int m_Position;
		/// <summary>
		/// Byte count up to which SaveTo has been written or zero-filled; a piece that starts past
		/// it has the gap filled with zero bytes first.
		/// </summary>
		private volatile int m_CurrentFileSize;
		private volatile FileTransferStatus m_Status;
		private volatile FileTransferPhase m_Phase;
		private FileTransferError m_Error;
		private FileTransferType m_Type;
		/// <summary>
		/// Both ids start at -1, meaning unset, and can be set once through MyId and RemoteId.
		/// Equals uses MyId for sending transfers and RemoteId together with Sender for receiving
		/// ones.
		/// </summary>
		private volatile int m_MyId;
		private volatile int m_RemoteId;
		/// <summary>
		/// Multicast time-to-live passed to JoinMulticastGroup.
		/// </summary>
		private static int TTL = 4;
		private bool m_UseMulticast;
		/// <summary>
		/// Kept within 0 to 200 by its setter; the default is 5.
		/// </summary>
		private int m_Parity;
		/// <summary>
		/// Throttle limit. The sending thread treats it as kilobits per second (MaxRate * 1024 / 8
		/// bytes per second), and 0 turns throttling off. The default 20 * 1024 gives 2,621,440
		/// bytes per second.
		/// </summary>
		private int m_MaxRate;
		/// <summary>
		/// Payload bytes per packet, fixed at 1430; it sizes both the send buffer and the receive
		/// buffer.
		/// </summary>
		private int m_PacketSize;
		/// <summary>
		/// m_LastBytes and m_Time hold the byte count and the time of the last rate sample taken by
		/// the ProcessedBytes setter.
		/// </summary>
		private int m_LastBytes;
		private int m_Bytes;
		private double m_BytesPerSec;
		private DateTime m_Time;
		/// <summary>
		/// Start of the current timeout window, compared against Timeout by CollectClients,
		/// CollectMissing and the data buffer thread's keep-alive. ResetTimeoutTimer, the sending
		/// thread and the keep-alive restart it.
		/// </summary>
		private DateTime m_StartTime;
		/// <summary>
		/// Time the last new receiver joined; CollectClients waits until 2000 ms have passed since
		/// then before choosing the next phase.
		/// </summary>
		private DateTime m_LastNewReceiverTime;
		/// <summary>
		/// Set by CheckMissingPackets when packets are still queued. The data buffer thread repeats
		/// the check once the queue is empty, and sends keep-alives while the flag stays set.
		/// </summary>
		private bool m_CheckMissing;
		private bool m_UseTimeout;
		/// <summary>
		/// Timeout in milliseconds; the default is 30000.
		/// </summary>
		private int m_Timeout;
		private int m_LastTimeout;
		/// <summary>
		/// Stopped and dropped by Close; its callback is EndTimerCallback.
		/// </summary>
		private System.Threading.Timer m_EndTimer;
		private bool m_Sending;
		/// <summary>
		/// Guards eventTransferEnded so that Close raises it only once; EndTimerCallback reads it
		/// to tell whether the transfer has ended.
		/// </summary>
		private bool m_EndRaised;
		/// <summary>
		/// Socket used for data. For multicast it is the UDP client's socket; for a TCP receiver it
		/// is the socket connected by TcpConnectThread. A unicast sender waits for one to be set
		/// through SocketInterface.
		/// </summary>
		private Socket m_Socket;
		/// <summary>
		/// Endpoint parsed from IP and Port in StartNetworking; multicast packets are sent to it
		/// with SendTo.
		/// </summary>
		private IPEndPoint m_RemoteEnd;
		private UdpClient m_UdpClient;
		/// <summary>
		/// 1 &lt;&lt; 20 gives a socket receive buffer of 1,048,576 bytes.
		/// </summary>
		private static int SocketReceiveBufferSize = 1<<20;
		/// <summary>
		/// Lock object guarding m_Received between the methods that add packets and the data buffer
		/// thread.
		/// </summary>
		private object m_Monitor;
		/// <summary>
		/// On a receiver, it is created in InitReceiving with the file size; it records written
		/// pieces, and GetMissing returns the parts of a span still unwritten. On a sender, each
		/// round creates a new one whose GetAll lists the pieces to send.
		/// </summary>
		private TransferTracker m_Tracker;
		/// <summary>
		/// Control requests are passed to this owner: status, rate, abort, pause, continue,
		/// keep-alive and missing-piece requests. It also gets the ClientsCollected and
		/// RemoveTransfer calls.
		/// </summary>
		private IFileTransferOwner m_Owner;

		/// <summary>
		/// These three wrappers let the parameterless Abort, Continue and Pause run the full call,
		/// with the send flag set, on a thread pool thread through DelegateArgs.Invoke.
		/// </summary>
		private delegate void delegateAbort();
		private void AbortEx()
		{
			this.Abort(null, true);
		}

		private delegate void delegateContinue();
		private void ContinueEx()
		{
			this.Continue(null, true);
		}

		private delegate void delegatePause();
		private void PauseEx()
		{
			this.Pause(true);
		}

		/// <summary>
		/// Sets every field to its starting value: status Waiting, phase None, 1430-byte packets, a
		/// 30000 ms timeout, a MaxRate of 20 * 1024, parity 5, multicast on the port from
		/// Settings.MulticastPort, and both ids unset at -1.
		/// </summary>
		public FileTransfer(IFileTransferOwner a_Owner, FileTransferType a_Type)
		{
			m_Monitor = new object();
			m_Owner = a_Owner;
			m_Type = a_Type;
			m_Error = FileTransferError.OK;
			m_Status = FileTransferStatus.Waiting;
			m_Phase = FileTransferPhase.None;
			m_PacketSize = 1430;
			m_MyId = -1;
			m_RemoteId = -1;
			m_Classroom = null;
			m_Destination = null;
			m_Sender = null;
			m_LastTimeout = 0;
			m_Timeout = 30000;
			m_UseTimeout = true;
			m_Sending = false;
			m_BytesPerSec = 0;
			m_Time = new DateTime();
			m_StartTime = new DateTime();
			m_LastNewReceiverTime = new DateTime();
			m_File = null;
			m_SaveTo = null;
			m_Filename = null;
			m_MaxRate = 20 * 1024;
			m_Position = 0;
			m_Length = 0;
			m_LastPacketId = 0;
			m_SendingThreadRunning = false;
			m_ReceivingThreadRunning = false;
			m_DataBufferThreadRunning = false;
			m_TcpConnectThreadRunning = false;
			m_Receivers = new ArrayList();
			m_Socket = null;
			m_IP = null;
			m_Bytes = 0;
			m_LastBytes = 0;
			m_Hash = null;
			m_ReceivingThreadTimeout = false;
			m_EndRaised = false;
			m_Tag = null;
			m_EndTimer = null;
			m_UseMulticast = true;
			m_Port = Settings.MulticastPort;
			m_Received = new ArrayList();
			m_RemoteEnd = null;
			m_Tracker = null;
			m_CurrentFileSize = 0;
			m_Handshake = null;
			m_Parity = 5;
			m_TcpConnectThread = null;
			m_UdpClient = null;

		}


		public virtual event FileTransferUpdated eventTransferUpdated {
			// Synchronized instance accessors lock on this instance, so concurrent subscribers do
			// not lose each other's Combine or Remove.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				m_TransferUpdatedHandler = (FileTransferUpdated) System.Delegate.Combine(m_TransferUpdatedHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				m_TransferUpdatedHandler = (FileTransferUpdated) System.Delegate.Remove(m_TransferUpdatedHandler, value);
			}
		}

		public virtual event FileTransferEnded eventTransferEnded {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				m_TransferEndedHandler = (FileTransferEnded) System.Delegate.Combine(m_TransferEndedHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				m_TransferEndedHandler = (FileTransferEnded) System.Delegate.Remove(m_TransferEndedHandler, value);
			}
		}

		// raise events
		protected virtual void raise_eventTransferUpdated(TransferUpdatedEventArgs a_Args) {
			// Copying the field first means that a handler removed on another thread between the
			// null check and the call does not leave a null to invoke.
			FileTransferUpdated handler = m_TransferUpdatedHandler;
			if (handler != null) {
				handler(a_Args);
			}
		}

		protected virtual void raise_eventTransferEnded(TransferEndedEventArgs a_Args) {
			FileTransferEnded handler = m_TransferEndedHandler;
			if (handler != null) {
				handler(a_Args);
			}
		}



		public virtual object Classroom
		{
			get
			{
				return m_Classroom;
			}

			set
			{
				m_Classroom = value;
			}
		}



		public virtual object Destination
		{
			get
			{
				return m_Destination;
			}

			set
			{
				m_Destination = value;
			}
		}



		public virtual object Sender
		{
			get
			{
				return m_Sender;
			}

			set
			{
				m_Sender = value;
			}
		}



		public virtual object Tag
		{
			get
			{
				return m_Tag;
			}

			set
			{
				m_Tag = value;
			}
		}



		public virtual FileTransferStatus Status
		{
			get
			{
				return m_Status;
			}
			set
			{
				// Only a real change raises eventTransferUpdated and writes the log. The
				// SendStatus call below runs on every set, so reassigning the same status still
				// reports it to the owner.
				if ((m_Status != value)) {
					m_Status = value;
					this.raise_eventTransferUpdated(new TransferUpdatedEventArgs(this));
					if (Tag != null) {
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Status changed: " + "file: " + Misc.GetFileName(this.Filename) + ", status: " + this.Status.ToString()));
					} else {
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " + ("Status changed: " + "file: " + Misc.GetFileName(this.Filename) + ", status: " + this.Status.ToString()));
					}

				}
				m_Owner.SendStatus(this, m_Status);
			}
		}



		public virtual FileTransferError Error
		{
			get
			{
				return m_Error;
			}

			set
			{
				m_Error = value;
			}
		}



		public virtual string Filename
		{
			get
			{
				return m_Filename;
			}

			set
			{
				// Once OpenFile has opened m_File, new names are silently ignored; before that, a
				// null or empty name throws.
				if (m_File == null) {
					if ((((value == null) || (value.Length <= 0)) == false)) {
						m_Filename = value;
					} else {
						throw new System.ArgumentNullException("Provide filename!");
					}

				}
			}
		}



		public virtual int Length
		{
			get
			{
				return m_Length;
			}

			set
			{
				m_Length = value;
			}
		}



		public virtual int PacketSize
		{
			get
			{
				return m_PacketSize;
			}
		}



		public virtual FileTransferType Type
		{
			get
			{
				return m_Type;
			}
		}



		public virtual FileStream SaveTo
		{
			get
			{
				return m_SaveTo;
			}

			set
			{
				// Only a receiving transfer writes to a stream. FullFilename keeps the name of the
				// first stream set, so replacing the stream in Continue leaves it unchanged.
				if ((m_Type == SYNEVEL.FileUtility.FileTransferType.Send)) {
					throw new System.NotSupportedException("Cannot set SaveTo when sending!");
				}
				if ((value == null)) {
					throw new System.ArgumentNullException("Provide stream!");
				}
				m_SaveTo = value;
				LoggerClient.Log.LogInformation("File", "FileTransfer::set_SaveTo() Setting m_FullFilename to " + value.Name);
				if (m_FullFilename == null) {
					m_FullFilename = string.Copy(m_SaveTo.Name);
				}
			}
		}



		public virtual int MaxRate
		{
			get
			{
				return m_MaxRate;
			}

			set
			{
				m_MaxRate = value;
				// Only a receiving transfer passes the new rate to m_Owner.SendMaxRate; on a
				// sender, it changes only the sending thread's throttle.
				if ((this.Type == FileTransferType.Receive)) {
					m_Owner.SendMaxRate(this, value);
				}
			}
		}



		public virtual double BytesPerSec
		{
			get
			{
				return m_BytesPerSec;
			}

			set
			{
				m_BytesPerSec = value;
			}
		}



		public virtual int Timeout
		{
			get
			{
				return m_Timeout;
			}

			set
			{
				// Zero is rejected as well as negative values.
				if ((value > 0)) {
					m_Timeout = value;
				} else {
					throw new System.ArgumentOutOfRangeException("Negative timeout value!");
				}
			}
		}



		public virtual bool UseTimeout
		{
			get
			{
				return m_UseTimeout;
			}

			set
			{
				m_UseTimeout = value;
			}
		}



		public virtual string IP
		{
			get
			{
				return m_IP;
			}

			set
			{
				// IP can be set only once; a second set throws even with the same address.
				if ((m_IP != null)) {
					throw new System.NotSupportedException("Cannot change IP!");
				}
				m_IP = value;
			}
		}



		public virtual bool UseMulticast
		{
			get
			{
				return m_UseMulticast;
			}

			set
			{
				// The mode is fixed once a socket exists, because StartNetworking chose the socket
				// type from it.
				if ((m_Socket != null)) {
					throw new System.Exception("Can't change multicast option when already transferring!");
				}
				m_UseMulticast = value;
			}
		}



		public virtual int Port
		{
			get
			{
				return m_Port;
			}

			set
			{
				m_Port = value;
			}
		}



		public virtual int Parity
		{
			get
			{
				return m_Parity;
			}

			set
			{
				// Values outside 0 to 200 are ignored without an error.
				if ((value >= 0 & value <= 200)) {
					m_Parity = value;
				}
			}
		}



		public virtual string FullFilename
		{
			get
			{
				return m_FullFilename;
			}
		}



		public virtual ArrayList Receivers
		{
			get
			{
				return m_Receivers;
			}
		}



		public FileTransferPhase Phase
		{
			get
			{
				return this.m_Phase;
			}

			set
			{
				this.m_Phase = value;
			}
		}



		public int Position
		{
			get
			{
				return this.m_Position;
			}

			set
			{
				this.m_Position = value;
			}
		}



		public int MyId
		{
			get
			{
				return this.m_MyId;
			}

			set
			{
				// -1 means unset. The first value sticks, repeating the same value is allowed, and
				// a different value throws; setting -1 leaves the id unset.
				if ((this.m_MyId == -1)) {
					this.m_MyId = value;
				} else if ((this.m_MyId != value)) {
					throw new System.NotSupportedException("Cannot change id once it\'s set!");
				}
			}
		}



		public int RemoteId
		{
			get
			{
				return this.m_RemoteId;
			}

			set
			{
				// Same rule as MyId: it is set once from -1, and a different later value throws.
				if ((this.m_RemoteId == -1)) {
					this.m_RemoteId = value;
				} else if ((this.m_RemoteId != value)) {
					throw new System.NotSupportedException("Cannot change id once it\'s set!");
				}
			}
		}



		public Socket SocketInterface
		{
			get
			{
				return this.m_Socket;
			}

			set
			{
				this.m_Socket = value;
			}
		}



		public string Hash
		{
			get
			{
				return this.m_Hash;
			}

			set
			{
				this.m_Hash = value;
			}
		}



		public string HandshakeString
		{
			get
			{
				return this.m_Handshake;
			}

			set
			{
				this.m_Handshake = value;
			}
		}



		public TransferTracker Tracker
		{
			get
			{
				return this.m_Tracker;
			}

			set
			{
				this.m_Tracker = value;
			}
		}



		public virtual int ProcessedBytes
		{
			get
			{
				return m_Bytes;
			}

			set
			{
				DateTime now;
				now = new DateTime();
				m_Bytes = value;
				// A smaller count, as when the sender subtracts pieces it is about to resend, only
				// moves the rate baseline down and takes no new sample.
				if ((value < m_LastBytes)) {
					m_LastBytes = value;
				} else {
					now = DateTime.Now;
					// On the first sample m_Time is unset, so the interval starts now and measures
					// 0 ms.
					if (m_Time.Ticks == 0){
						m_Time = now;
					}
					TimeSpan dif = now - m_Time;
					double miliSec = (int) dif.TotalMilliseconds;
					// A new rate is taken at most every 200 ms, or when the count reaches Length;
					// the interval is truncated to whole milliseconds. Example: m_LastBytes
					// 100000, value 160000 and 250 ms since m_Time give 60000 / 0.25 = 240000
					// bytes per second.
					if (miliSec > 200 | (m_Bytes == Length))
					{
						m_Time = now;

						m_BytesPerSec = (m_Bytes - m_LastBytes) / (miliSec / 1000.0);
						m_LastBytes = value;
						this.raise_eventTransferUpdated(new TransferUpdatedEventArgs(this));
					}
				}
			}
		}


		/// <summary>
		/// Returns the peer object: Destination when sending, Sender when receiving.
		/// </summary>
		public static object GetRemoteEnd(FileTransfer a_Transfer)
		{
			if ((a_Transfer.Type == SYNEVEL.FileUtility.FileTransferType.Send)) {
				return a_Transfer.Destination;
			}
			return a_Transfer.Sender;
		}



		/// <summary>
		/// Restarts the timeout window in m_StartTime, which the collect phases and the data buffer
		/// keep-alive measure against.
		/// </summary>
		public void ResetTimeoutTimer()
		{
			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Timeout timer reset: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Timeout timer reset: " + "file: " + Misc.GetFileName(Filename)));
			}
			DateTime now = DateTime.Now;
			m_StartTime = now;
		}



		/// <summary>
		/// Requires IP. It builds m_RemoteEnd and then sets up a socket to suit the type and mode.
		/// A unicast sender gets no socket here and waits in its sending thread for one set through
		/// SocketInterface. A unicast receiver connects on a background thread.
		/// </summary>
		public void StartNetworking()
		{
			if ((m_IP == null)) {
				throw new System.Exception("No IP set!");
			}
			m_RemoteEnd = Networking.ParseEndPoint(this.IP, Port);
			string tagString = "ip: " + IP;
			if ((Type == FileTransferType.Send)) {
				if (UseMulticast) {
					UdpClient sendClient = this.GetUdpClient(this.IP, Port, false, true);
					m_UdpClient = sendClient;
					m_Socket = sendClient.Client;
				} else {
					tagString = "listen for connection";
				}
			}


			if (Type == FileTransferType.Receive){
				if (UseMulticast) {
					// The data buffer thread starts first so that queued packets are drained from
					// the outset. The receiving thread starts only after m_Socket is assigned,
					// because it copies m_Socket when it begins.
					this.DataBufferThread = true;
					UdpClient client = this.GetUdpClient(this.IP, Port, true, true);
					m_UdpClient = client;
					m_Socket = client.Client;
					this.ReceivingThread = true;
					this.Status = FileTransferStatus.Receiving;
				} else {
					// The flag is set before the thread starts, because TcpConnectThread stops
					// trying as soon as it reads false.
					m_TcpConnectThreadRunning = true;
					Thread thread = new Thread(TcpConnectThread);
					m_TcpConnectThread = thread;
					thread.IsBackground = true;
					m_TcpConnectThread.Start();
				}
			}

			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Networking started: " + "file: " + Misc.GetFileName(Filename) + ", " + tagString + ", multicast: " + this.UseMulticast));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Networking started: " + "file: " + Misc.GetFileName(Filename) + ", " + tagString + ", multicast: " + this.UseMulticast));
			}

		}



		/// <summary>
		/// A receiving client binds to the port on all interfaces with ReuseAddress on and
		/// ExclusiveAddressUse off, so several receivers on one host can share the port. A sending
		/// client takes an ephemeral local port (0).
		/// </summary>
		private UdpClient GetUdpClient(string aIp, int aPort, bool aReceive, bool aMulticast)
		{
			UdpClient client;
			if ((aReceive)) {
				client = new UdpClient();
				client.ExclusiveAddressUse = false;
				client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				client.Client.Bind(new IPEndPoint(IPAddress.Any, aPort));
			} else {
				client = new UdpClient(0);
			}
			client.DontFragment = false;
			if (aMulticast) {
				// Loopback lets the sending host also receive its own multicast packets.
				client.MulticastLoopback = true;
			}
			client.Client.ReceiveBufferSize = FileTransfer.SocketReceiveBufferSize;
			if (aMulticast) {
				// IPAddress.Parse throws if aIp is not an address literal; the group is joined
				// with a TTL of 4.
				client.JoinMulticastGroup(IPAddress.Parse(aIp), FileTransfer.TTL);
			}
			return client;
		}



		public static FileTransfer InitSending(IFileTransferOwner a_Owner, object a_Classroom, object a_Destination, string a_Filename, int a_MyId)
		{
			// The non-short-circuit & evaluates all four checks, and any null throws
			// ArgumentNullException. Filename goes through its setter, so an empty name throws
			// too.
			if ((a_Owner != null & a_Classroom != null & a_Destination != null & a_Filename != null)) {
				FileTransfer transfer = new FileTransfer(a_Owner, FileTransferType.Send);
				transfer.m_Classroom = a_Classroom;
				transfer.m_Destination = a_Destination;
				transfer.Filename = a_Filename;
				transfer.MyId = a_MyId;
				transfer.UseTimeout = true;
				transfer.Timeout = 30000;
				transfer.Status = FileTransferStatus.Waiting;
				transfer.m_Phase = FileTransferPhase.None;
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Sending initialized: " + "file: " + Misc.GetFileName(transfer.Filename)));
				return transfer;
			} else {
				throw new System.ArgumentNullException();
			}
		}


		public static FileTransfer InitReceiving(IFileTransferOwner a_Owner, object a_Classroom, object a_Destination, object a_Sender, string a_Filename, int a_FileSize, int a_RemoteId)
		{
			// Unlike InitSending, Destination may be null here. The announced file size becomes
			// Length and sizes the tracker that records which byte ranges have been written.
			if ((a_Owner != null & a_Classroom != null & a_Sender != null & a_Filename != null)) {
				LoggerClient.Log.LogInformation("File", "FILE: " + "InitReceiving with file " + a_Filename);
				FileTransfer transfer = new FileTransfer(a_Owner, FileTransferType.Receive);
				transfer.m_Classroom = a_Classroom;
				transfer.m_Destination = a_Destination;
				transfer.m_Sender = a_Sender;
				transfer.Filename = a_Filename;
				transfer.RemoteId = a_RemoteId;
				transfer.m_Length = a_FileSize;
				transfer.m_Tracker = new TransferTracker(a_FileSize);
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Receiving initialized: " + "file: " + Misc.GetFileName(transfer.Filename)));
				return transfer;
			} else {
				throw new System.ArgumentNullException();
			}
		}



		/// <summary>
		/// Only a sender opens its file, with read access and FileShare.Read; Length takes the
		/// stream length cast to int. Any failure is logged and rethrown.
		/// </summary>
		public void OpenFile()
		{
			System.Exception LastError = null;
			try {
				if ((m_Type == FileTransferType.Send)) {
					m_File = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
					m_Length = (int)m_File.Length;
				} else {
					throw new System.NotSupportedException("Opening file when receiving is not allowed!");
				}
			} catch (System.Exception ex) {
				LastError = ex;
				LoggerClient.Log.LogInformation("File", "FILE: " + LastError);
				throw LastError;
			}
		}



		/// <summary>
		/// The order matters. Clearing the thread flags first lets the loops exit, and the 100 ms
		/// sleep gives them time to see it. Only then are the sockets and streams closed; closing a
		/// socket also ends a pending Receive. Close can run more than once, because each resource
		/// is nulled after release and the ended event is guarded by m_EndRaised.
		/// </summary>
		public void Close()
		{
			System.Exception LastError = null;
			if (m_EndTimer != null) {
				// Change(-1, -1) disables the timer before it is dropped, stopping further
				// EndTimerCallback ticks.
				m_EndTimer.Change(-1, -1);
				m_EndTimer = null;
			}
			this.SendingThread = false;
			this.DataBufferThread = false;
			this.ReceivingThread = false;
			Thread.Sleep(100);
			m_TcpConnectThreadRunning = false;
			if (m_UdpClient != null) {
				m_UdpClient.Close();
				if (m_UdpClient != null) {
					((IDisposable)m_UdpClient).Dispose();
				}
				m_UdpClient = null;
			}
			if (m_Socket != null) {
				m_Socket.Close();
				m_Socket = null;
			}
			if (m_File != null) {
				m_File.Flush();
				m_File.Close();
				if (m_File != null) {
					m_File.Dispose();
				}
				m_File = null;
			}
			if (m_SaveTo != null) {
				m_SaveTo.Flush();
				m_SaveTo.Close();
				if (m_SaveTo != null) {
					m_SaveTo.Dispose();
				}
				m_SaveTo = null;
			}

			// A receiving transfer that ended Aborted deletes the partial file under Filename; a
			// failed delete is only logged.
			if (this.Type == FileTransferType.Receive) {
				if (this.Status == FileTransferStatus.Aborted) {
					if (this.Filename != null) {
						try {
							System.IO.File.Delete(this.Filename);
						} catch (System.Exception ex) {
							LastError = ex;
							if (Tag != null) {
								LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + string.Format("Error! Could not delete: file: {0}. Reason: {1}", Misc.GetFileName(this.Filename), LastError.Message));
							} else {
								LoggerClient.Log.LogInformation("File", "FILE: " + string.Format("Error! Could not delete: file: {0}. Reason: {1}", Misc.GetFileName(this.Filename), LastError.Message));
							}
						}
					}
				}
			}
			// Nulling the queue under the lock makes AddReceivedPacket and AddReceivedData drop
			// any data that still arrives.
			System.Threading.Monitor.Enter(m_Monitor);
			try {
				m_Received = null;
			}
			finally {
				System.Threading.Monitor.Exit(m_Monitor);
			}
			if (!m_EndRaised) {
				m_EndRaised = true;
				raise_eventTransferEnded(new TransferEndedEventArgs(this));
			}
		}


		/// <summary>
		/// Runs Abort(null, true) on a thread pool thread, so the caller returns at once.
		/// </summary>
		public virtual void Abort()
		{
			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("UI abort: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("UI abort: " + "file: " + Misc.GetFileName(Filename)));
			}
			DelegateArgs args = new DelegateArgs(new delegateAbort(AbortEx), null);
			ThreadPool.QueueUserWorkItem(new WaitCallback(DelegateArgs.Invoke), args);
		}

		public void Abort(bool a_SendAbort)
		{
			this.Abort(null, a_SendAbort);
		}

		/// <summary>
		/// Ends the whole transfer when a_Client is null or this is a receiver; on a sender given a
		/// client, it aborts only that receiver. If that leaves no live receivers, the loop runs
		/// again with a_Client null and takes the whole-transfer path. A transfer that is already
		/// Aborted or Completed is left alone.
		/// </summary>
		public void Abort(object a_Client, bool a_SendAbort)
		{
			if ((this.Status != FileTransferStatus.Aborted)) {
				do {
					if ((this.Status == FileTransferStatus.Completed)) {
						return;
					}
					if (Tag != null) {
						LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + string.Format("Aborting transfer: file: {0}, status {1}, error {2}", Misc.GetFileName(this.Filename), this.Status.ToString(), this.Error.ToString()));
					} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + string.Format("Aborting transfer: file: {0}, status {1}, error {2}", Misc.GetFileName(this.Filename), this.Status.ToString(), this.Error.ToString()));
					}
					// a_SendAbort is not read in this branch. Setting Status passes Aborted to
					// m_Owner.SendStatus, and then m_Owner.RemoveTransfer is called. The sending
					// thread is not stopped here, but it leaves its loops once it sees Aborted.
					if ((a_Client == null | (this.Type == FileTransferType.Receive))) {
						this.ReceivingThread = false;
						this.DataBufferThread = false;
						this.Status = FileTransferStatus.Aborted;
						m_Owner.RemoveTransfer(this);
						return;
					} else {
						if (a_SendAbort) {
							this.SendAbort(a_Client);
						}
						TransferReceiver.SetStatus(m_Receivers, a_Client, FileTransferStatus.Aborted);
						// Example: with receivers A and B live, aborting A just returns. Aborting
						// B later finds none left, so it sets NoReceivers and repeats the loop
						// with a_Client null and no further per-client message.
						if ((TransferReceiver.GetClientsWithout(m_Receivers, FileTransferStatus.Aborted).Count == 0)) {
							this.Error = FileTransferError.NoReceivers;
							a_SendAbort = false;
							a_Client = null;
						} else {
							return;
						}
					}
				} while ((this.Status != FileTransferStatus.Aborted));
			}
		}


		/// <summary>
		/// The checks run in order: a receiver asking to send a pause throws first, then the
		/// Completed, Aborted and Waiting states throw. Otherwise the sending thread flag is
		/// cleared, which stops sending at the thread's next check, and Status becomes Paused.
		/// </summary>
		public void Pause(bool a_SendPause)
		{
			if ((a_SendPause & m_Type == FileTransferType.Receive)) {
				throw new System.NotSupportedException("Receiving end cannot pause the transfer");
			}
			if ((m_Status == FileTransferStatus.Completed)) {
				throw new System.NotSupportedException("Transfer has completed already!");
			}
			if ((m_Status == FileTransferStatus.Aborted)) {
				throw new System.NotSupportedException("Transfer has been aborted already!");
			}
			if (m_Status == FileTransferStatus.Waiting) {
				if (Type == FileTransferType.Receive) {
					throw new System.NotSupportedException("Cannot pause while waiting for continue!");
				}
				throw new System.NotSupportedException("Cannot pause while waiting for remote response!");
			}
			if ((this.Type == FileTransferType.Receive & a_SendPause)) {
				m_Owner.SendPause(this);
			} else {
				this.SendingThread = false;
				this.Status = FileTransferStatus.Paused;
			}
		}

		/// <summary>
		/// Queues Pause(true) on the thread pool through PauseEx; the caller does not wait for it.
		/// </summary>
		public virtual void Pause()
		{
			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("UI pause: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("UI pause: " + "file: " + Misc.GetFileName(Filename)));
			}
			DelegateArgs args = new DelegateArgs(new delegatePause(PauseEx), null);
			ThreadPool.QueueUserWorkItem(new WaitCallback(DelegateArgs.Invoke), args);
		}


		public void Continue(bool a_SendContinue)
		{
			this.Continue(null, a_SendContinue);
		}

		/// <summary>
		/// On a sender, it marks a_Client as Receiving and starts the sending thread if it is not
		/// running; that thread needs OpenFile to have run and a Phase other than None. On a
		/// receiver, it first tries to show by hash that the file is already present. Failing that,
		/// it prepares an empty stream before asking the sender to continue.
		/// </summary>
		public void Continue(object a_Client, bool a_SendContinue)
		{
			string Tempfilename = null;
			string Tempfilenameparam = null;
			string Hashstring = null;
			string TempHash = null;
			System.Exception LastError = null;

			if ((this.Type == FileTransferType.Send)) {
				if ((a_Client != null)) {
					TransferReceiver.SetStatus(m_Receivers, a_Client, FileTransferStatus.Receiving);
				}
				// Status is Waiting unless the private Sending flag is on.
				if (!this.Sending) {
					this.Status = FileTransferStatus.Waiting;
				} else {
					this.Status = FileTransferStatus.Sending;
				}
				if (!this.m_SendingThreadRunning) {
					this.SendingThread = true;
				}
			}


			if ((this.m_Type == FileTransferType.Receive)) {
				if ((this.SaveTo == null)) {
					// Without a stream, Filename must contain a path separator to be opened; a
					// bare name aborts the transfer with StreamNotSet.
					if (Filename.IndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar }) != -1) {
						LoggerClient.Log.LogInformation("File", "FILE: " + "Filename for stream (1): " + Filename);
						LoggerClient.Log.LogInformation("File", "FILE: " + "Checking Hash...");
						FileTransferStatus PrevStatus = this.Status;
						this.Status = FileTransferStatus.Checking_Hash;

						try {
							// If an existing file at Filename hashes to m_Hash, the transfer
							// completes at once and no continue is sent. A null hash makes the
							// Equals call throw; that case, like a missing file, falls through to
							// a fresh download.
							Tempfilename = Misc.GetSHA1Hash(Filename);
							if (Tempfilename == null) {
								LoggerClient.Log.LogInformation("File", "FILE: " + "GetSHA1Hash(Filename) returns NULL!");
							}
							Tempfilenameparam = this.m_Hash;
							if (Tempfilename.Equals(Tempfilenameparam)) {
								LoggerClient.Log.LogInformation("File", "FILE: " + "Hash matches. Status = Completed.");
								this.Status = FileTransferStatus.Completed;
								return;
							}
						} catch (Exception LastError_2) {
							LastError = LastError_2;
							LoggerClient.Log.LogInformation("File", "FILE: " + "Exception (1): " + LastError.Message + " " + LastError.StackTrace);
						}

						// Open file
						try {
							LoggerClient.Log.LogInformation("File", "FILE: " + "Creating filestream for saving the file...");
							if (this.Filename != null) {
								// FileMode.Create truncates any existing file, so a file that does
								// not match is downloaded again from the start.
								this.SaveTo = new FileStream(this.Filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
							} else {
								this.SaveTo = new FileStream(FullFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
							}
						} catch (Exception LastError_3) {
							LastError = LastError_3;
							this.Error = FileTransferError.StreamOpenFailed;
							LoggerClient.Log.LogInformation("File", "FILE: " + "Exception (2):" + LastError.Message + " " + LastError.StackTrace);
							// A stream that cannot be opened ends the transfer with
							// StreamOpenFailed.
							this.Abort(null, true);
							return;
						}

					} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + "FATAL ERROR!!! Stream not set. Aborting!");
						LoggerClient.Log.LogInformation("File", "FILE: " + "Filename for stream (2): " + Filename);
						this.Error = FileTransferError.StreamNotSet;
						this.Abort(null, true);
						return;
					}
				} else {

					// Check hash
					bool fileIsInvalid = false;
					// A stream set by the caller is hashed as it stands; a match completes the
					// transfer without contacting the sender.
					FileTransferStatus PrevStatus_2 = this.Status;
					this.Status = FileTransferStatus.Checking_Hash;
					try {
						Tempfilenameparam = Misc.GetSHA1Hash(SaveTo);
						Hashstring = this.m_Hash;
						if (Tempfilenameparam.Equals(Hashstring)) {
							this.Status = FileTransferStatus.Completed;
							return;
						} else {
							fileIsInvalid = true;
						}
					} catch (Exception LastError_4) {
						LastError = LastError_4;
						LoggerClient.Log.LogInformation("File", "FILE: " + "Exception (3):" + LastError.Message + " " + LastError.StackTrace);
						fileIsInvalid = true;
					}

					// If file was corrupted/bad, delete and revert to beginning
					if (fileIsInvalid & SaveTo.Length != 0) {
						try {
							string strFilename = SaveTo.Name;
							SaveTo.Close();
							FileStream file = SaveTo;
							if (file != null) {
								file.Dispose();
							}
							SaveTo = new FileStream(strFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
						} catch (Exception LastError_5) {
							LastError = LastError_5;
							this.Error = FileTransferError.StreamOpenFailed;
							LoggerClient.Log.LogInformation("File", "FILE: " + "Exception (4):" + LastError.Message + " " + LastError.StackTrace);
							this.Abort(null, true);
							return;
						}
					}
				}
			}

			// Reached only when no hash match completed the transfer and no stream error aborted
			// it.
			if ((a_SendContinue)) {
				this.SendContinue();
			}
		}

		/// <summary>
		/// Queues Continue(null, true) on the thread pool; the caller does not wait for it.
		/// </summary>
		public virtual void Continue()
		{
			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("UI continue: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("UI continue: " + "file: " + Misc.GetFileName(Filename)));
			}
			DelegateArgs args = new DelegateArgs(new delegateContinue(ContinueEx), null);
			ThreadPool.QueueUserWorkItem(new WaitCallback(DelegateArgs.Invoke), args);
		}



		/// <summary>
		/// Queues the packet's own Data array without copying, covering it from 0 to its length.
		/// After Close the queue is null and the packet is dropped.
		/// </summary>
		public void AddReceivedPacket(DataPacket a_Packet)
		{
			System.Threading.Monitor.Enter(m_Monitor);
			try {
				if ((m_Received != null)) {
					byte[] data = a_Packet.Data;
					QueuePacket packet = new QueuePacket(data, 0, data.Length, a_Packet.Position);
					m_Received.Add(packet);
				}
			}
			finally {
				System.Threading.Monitor.Exit(m_Monitor);
			}
		}



		/// <summary>
		/// Copies the selected slice first, so the caller may reuse its buffer once this returns.
		/// </summary>
		public void AddReceivedData(byte[] a_Data, int a_Index, int a_Length, int a_Position)
		{
			System.Threading.Monitor.Enter(m_Monitor);
			try {
				if ((m_Received != null)) {
					byte[] data = new byte[a_Length];
					Array.Copy(a_Data, a_Index, data, 0, a_Length);
					QueuePacket packet = new QueuePacket(data, 0, a_Length, a_Position);
					m_Received.Add(packet);
				}
			}
			finally {
				System.Threading.Monitor.Exit(m_Monitor);
			}
		}



		/// <summary>
		/// Writes one queued piece into SaveTo. Bad ranges, including a piece that reaches past
		/// Length, are dropped; the long casts keep the end checks from overflowing. Only the
		/// pieces that m_Tracker.GetMissing returns for this span are written and counted.
		/// </summary>
		public void AddReceivedDataFromBuffer(byte[] a_Data, int a_Index, int a_Length, int a_Position)
		{
			if (this.Status != FileTransferStatus.Aborted) {
				if ((m_SaveTo == null)) {
					throw new System.InvalidOperationException("SaveTo stream not set!");
				}
				if (a_Data == null || a_Index < 0 || a_Length < 0 || a_Position < 0
					|| (long)a_Index + a_Length > a_Data.Length
					|| (long)a_Position + a_Length > Length) {
					return;
				}

				int i;
				int dif;
				int prev;
				ArrayList array = m_Tracker.GetMissing(a_Position, a_Length);
				i = 0;
				if (0 < array.Count) {
					do {
						Missing missing = array[i] as Missing;
						// A piece that starts at or before the written end is written in place
						// after a seek.
						if (missing.Pos <= m_CurrentFileSize) {
							m_Position = missing.Pos;
							prev = m_Position;
							m_SaveTo.Seek((long) prev, System.IO.SeekOrigin.Begin);
						} else {
							// A piece past the end is preceded by zero bytes. Example: with 2860
							// bytes written and a piece at 5720, 2860 zero bytes are appended and
							// the piece follows at 5720.
							m_SaveTo.Seek(0, System.IO.SeekOrigin.End);
							dif = 0;
							if (0 < missing.Pos - m_CurrentFileSize) {
								do {
									m_SaveTo.WriteByte(0);
									dif = dif + 1;
								} while (dif < missing.Pos - m_CurrentFileSize);
							}
							m_CurrentFileSize = missing.Pos;
							m_Position = missing.Pos;
						}

						// dif maps a file position to an index in a_Data. Example: with a_Index 0
						// and a_Position 10000, a missing piece of 930 bytes at 10500 is written
						// from a_Data index 500.
						dif = a_Index - a_Position;
						m_SaveTo.Write(a_Data, missing.Pos + dif, missing.Len);
						prev = m_Position;
						m_Position = missing.Len + prev;
						if (missing.Len + missing.Pos > m_CurrentFileSize) {
							m_CurrentFileSize = missing.Len + missing.Pos;
						}
						// Each written piece adds to ProcessedBytes, which updates the rate. It is
						// then recorded with m_Tracker.Add, so later GetMissing calls treat that
						// range as written.
						ProcessedBytes = ProcessedBytes + missing.Len;
						m_Tracker.Add(missing.Pos, missing.Len);
						i = i + 1;
					} while (i < array.Count);
				}

				// Completion is decided by the byte count alone, not by a hash; when this is
				// called from the data buffer thread, Close runs on that thread.
				if (ProcessedBytes == Length) {
					this.Status = FileTransferStatus.Completed;
					this.Close();
				}
			}
		}



		/// <summary>
		/// If the queue is empty, asks the owner for missing packets at once. If packets are still
		/// queued, it sets m_CheckMissing so the data buffer thread calls this again once it has
		/// drained them. After Close the queue is null and nothing happens.
		/// </summary>
		public void CheckMissingPackets()
		{
			int iQueueLength;
			iQueueLength = 0;
			System.Threading.Monitor.Enter(m_Monitor);
			try {
				if ((m_Received != null)) {
					iQueueLength = m_Received.Count;
				} else {
					return;
				}
			}
			finally {
				System.Threading.Monitor.Exit(m_Monitor);
			}
			if (iQueueLength == 0) {
				m_Owner.GetMissingPackets(this);
				return;
			}

			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Queued missing piece check: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Queued missing piece check: " + "file: " + Misc.GetFileName(Filename)));
			}
			DateTime now = DateTime.Now;
			m_CheckMissing = true;
		}


		public void SetRemoteStatus(object a_Sender, FileTransferStatus a_Status, FileTransferError a_Error)
		{
			// On a sender, finds the reporting receiver in m_Receivers through IndexOf, so
			// matching relies on TransferReceiver equality. An unknown receiver is added only
			// during CollectClients, which also restarts the 2000 ms settle wait; at other times
			// its report goes to a throwaway entry.
			if ((m_Type == FileTransferType.Send)) {
				TransferReceiver TempFileTransfer = new TransferReceiver(a_Sender);
				int index = m_Receivers.IndexOf(TempFileTransfer);
				if ((index == -1)) {
					if ((this.m_Phase == FileTransferPhase.CollectClients)) {
						m_Receivers.Add(TempFileTransfer);
						DateTime now;
						now = DateTime.Now;
						m_LastNewReceiverTime = now;
					}
				} else {
					TempFileTransfer = m_Receivers[index] as TransferReceiver;
				}
				TempFileTransfer.Status = a_Status;
				TempFileTransfer.Error = a_Error;
			}


			if ((Type == FileTransferType.Receive)) {
				switch ((a_Status)) {
					case FileTransferStatus.Paused:
						m_ReceivingThreadTimeout = false;
						break;
					case FileTransferStatus.Aborted:
						// The parameterless Abort queues the abort on the thread pool.
						Abort();
						break;
					case FileTransferStatus.Sending:
						m_ReceivingThreadTimeout = true;
						break;
				}
			}
		}



		/// <summary>
		/// On a sender, a transfer that has not ended yet is marked TransferCorrupted and aborted;
		/// on a receiver, each tick sends a keep-alive.
		/// </summary>
		private void EndTimerCallback(object state)
		{
			System.Exception LastError = null;
			if ((this.Type == FileTransferType.Send)) {
				if (!m_EndRaised) {
					this.Error = FileTransferError.TransferCorrupted;
					this.Abort(null, true);
					m_EndTimer = null;
				} else {
					m_EndTimer = null;
					return;
				}
			} else {
				m_Owner.SendKeepAlive(this);
			}
		}



		/// <summary>
		/// Both overloads refuse to send an abort once the transfer has completed.
		/// </summary>
		private void SendAbort(object a_Client)
		{
			System.Exception LastError = null;
			if ((this.Status == FileTransferStatus.Completed)) {
				throw new System.NotSupportedException("Transfer has completed already!");
			}
			m_Owner.SendAbort(this, a_Client);
		}

		private void SendAbort()
		{
			System.Exception LastError = null;
			if ((this.Status == FileTransferStatus.Completed)) {
				throw new System.NotSupportedException("Transfer has completed already!");
			}
			m_Owner.SendAbort(this);
		}


		private void SendPause()
		{
			System.Exception LastError = null;
			m_Owner.SendPause(this);
		}

		/// <summary>
		/// Refuses to ask the sender to continue once the transfer is Completed or Aborted.
		/// </summary>
		private void SendContinue()
		{
			System.Exception LastError = null;
			if ((this.Status == FileTransferStatus.Completed)) {
				throw new System.NotSupportedException("Transfer has completed already!");
			} else if ((this.Status == FileTransferStatus.Aborted)) {
				throw new System.NotSupportedException("Transfer has been aborted already!");
			}

			m_Owner.SendContinue(this);

		}




		/// <summary>
		/// Called every 100 ms by the sending thread during CollectClients. It waits until 2000 ms
		/// have passed since the last new receiver. It completes the transfer when all live
		/// receivers are Completed, and moves to CollectMissing once none is Waiting and none is
		/// Checking_Hash.
		/// </summary>
		private void CollectClients()
		{
			System.Exception LastError = null;
			int i;
			int count;
			ArrayList ArraySend;
			DateTime now = DateTime.Now;
			ArrayList Receiving;
			ArraySend = TransferReceiver.GetClientsWithout(m_Receivers, FileTransferStatus.Aborted);
			TimeSpan span;
			// An unset time (0 ticks) means no receiver has joined yet, so there is no settle
			// wait.
			if (m_LastNewReceiverTime.Ticks != 0){
				span = now - m_LastNewReceiverTime;
				if ((int)span.TotalMilliseconds < 2000) {
					return;
				}
			}
			if ((ArraySend.Count != 0)) {
				// ArraySend is non-empty here, so equal counts mean every live receiver is
				// Completed.
				if ((TransferReceiver.GetClientsWith(ArraySend, FileTransferStatus.Completed).Count == ArraySend.Count)) {
					this.Status = FileTransferStatus.Completed;
					this.Close();
					return;
				}
				if (TransferReceiver.GetClientsWith(ArraySend, FileTransferStatus.Waiting).Count == 0) {

					ArrayList TempArray = TransferReceiver.GetClientsWith(ArraySend, FileTransferStatus.Checking_Hash);
					i = 0;
					if (0 < TempArray.Count) {
						do {
							TransferReceiver Hasher = TempArray[i] as TransferReceiver;
							i = i + 1;
						} while (i < TempArray.Count);
					}
					// Receivers still hashing an existing file hold back the missing-piece phase.
					if ((TempArray.Count != 0)) {
						return;
					}

					this.Phase = FileTransferPhase.CollectMissing;
					return;
				}
			}


			span = now - m_StartTime;
			// Before the timeout, a collection with no live receivers, or with some still Waiting,
			// just waits for the next call. Example: with Timeout 30000, a receiver still Waiting
			// 30 s after the thread started is aborted. If others remain the phase moves on; if
			// none do, the transfer aborts with NoReceivers.
			if ((int)span.TotalMilliseconds > Timeout) {
				// First time here - abort the ones that didn't respond.
				ArrayList ArrayWaiting;


				ArrayWaiting = TransferReceiver.GetClientsWith(ArraySend, FileTransferStatus.Waiting);
				count = ArrayWaiting.Count;
				i = 0;
				if (0 < count) {
					do {
						Abort((ArrayWaiting[i] as TransferReceiver).Client, true);
						i = i + 1;
					} while (i < count);
				}
				ArraySend = TransferReceiver.GetClientsWithout(m_Receivers, FileTransferStatus.Aborted);
				if ((ArraySend.Count == 0)) {
					this.Error = FileTransferError.NoReceivers;
					this.Abort();
				} else {
					if ((this.Status != FileTransferStatus.Aborted)) {
						this.Phase = FileTransferPhase.CollectMissing;
					}

					m_LastTimeout = this.Timeout;
				}

				return;
			}
		}



		/// <summary>
		/// Called every 100 ms during CollectMissing, after the sending thread has asked receivers
		/// for their missing pieces. Every Receiving receiver must have MissingReceived set before
		/// the phase moves to Send; Completed receivers no longer hold it back.
		/// </summary>
		private void CollectMissing()
		{
			DateTime now;
			int i;
			int count;
			ArrayList Receiving;
			ArrayList CompletedClients = TransferReceiver.GetClientsWithout(m_Receivers, FileTransferStatus.Aborted);
			// No live receivers aborts the transfer; all live receivers being Completed completes
			// it.
			if ((CompletedClients.Count == 0)) {
				this.Error = FileTransferError.AllReceiversAborted;
				this.Abort();
				return;
			}
			CompletedClients = TransferReceiver.GetClientsWithout(CompletedClients, FileTransferStatus.Completed);

			if ((CompletedClients.Count == 0)) {
				this.Status = FileTransferStatus.Completed;
				this.Close();
				return;
			}

			now = DateTime.Now;
			bool timedOut = false;
			TimeSpan span = now - m_StartTime;
			if ((int)span.TotalMilliseconds > Timeout) {
				timedOut = true;
				LoggerClient.Log.LogInformation("File", "FILE: " + Misc.GetFileName(m_Filename) + " - timeout waiting for missing pieces");
			}

			ArrayList AbortReceivers = TransferReceiver.GetClientsWith(m_Receivers, FileTransferStatus.Receiving);
			int k = 0;
			if (0 < AbortReceivers.Count) {
				do {
					if (!(AbortReceivers[k] as TransferReceiver).MissingReceived) {
						// Before the timeout, the first receiver without an answer ends this call
						// so it is retried. After the timeout, each such receiver is aborted and
						// the round goes on with the rest.
						if ((!timedOut)) {
							return;
						}
						this.Abort((AbortReceivers[k] as TransferReceiver).Client, true);

					}
					k = k + 1;
				} while (k < AbortReceivers.Count);
			}
			// Phase Send ends the collect loop in the sending thread, and the tracker is sorted
			// before GetAll reads it.
			this.Phase = FileTransferPhase.Send;

			// First time here: sort missing pieces.
			this.m_Tracker.Sort();
		}



		/// <summary>
		/// Called every 200 ms from the send loop. It completes the transfer when every live
		/// receiver is Completed, and aborts it with AllReceiversAborted when none is live. The
		/// completed != 0 test keeps an empty list from counting as all completed.
		/// </summary>
		private void CheckReceiverTimeout()
		{
			System.Exception LastError = null;
			ArrayList ArrayReceiving;

			ArrayReceiving = TransferReceiver.GetClientsWithout(m_Receivers, FileTransferStatus.Aborted);
			int completed = TransferReceiver.GetClientsWith(ArrayReceiving, FileTransferStatus.Completed).Count;
			if (completed != 0 & completed == ArrayReceiving.Count) {
				this.Status = FileTransferStatus.Completed;
				this.Close();
				return;
			} else if (ArrayReceiving.Count == 0) {
				this.Error = FileTransferError.AllReceiversAborted;
				this.Abort();
				return;
			}
		}


		/// <summary>
		/// Setting true starts a new sending thread at below-normal priority. Setting false only
		/// clears the flag and the reference; the running thread stops at its next check of
		/// m_SendingThreadRunning.
		/// </summary>
		private bool SendingThread
        {
			get { return m_SendingThreadRunning; }
			set
			{
				if ((m_SendingThreadRunning != value))
				{
					m_SendingThreadRunning = value;
					if ((value))
					{
						Thread thread = new Thread(SendingThreadProc);
						m_SendingThread = thread;
						thread.Priority = ThreadPriority.BelowNormal;
						m_SendingThread.Name = "Sending thread";
						m_SendingThread.Start();
					}
					else 
						if ((m_SendingThread != null))
						{
							m_SendingThread = null;
						}
				}
            }
        }

		/// <summary>
		/// Setting false clears only the flag; the thread sees it within its 500 ms receive
		/// timeout, or when Close closes its socket.
		/// </summary>
		private bool ReceivingThread
        {
			get { return m_ReceivingThreadRunning; }
			set
			{
				if ((m_ReceivingThreadRunning != value))
				{
					m_ReceivingThreadRunning = value;
					if ((value))
					{
						Thread thread = new Thread(ReceivingThreadProc);
						m_ReceivingThread = thread;
						m_ReceivingThread.Name = "Receiving thread";
						m_ReceivingThread.Start();
					}
				}
            }
        }

		/// <summary>
		/// Turning it on also sets Status to Sending; turning it off changes only the flag.
		/// </summary>
		private bool Sending {

			get { return m_Sending; }
			set
            {
				if ((m_Sending != value)){
					m_Sending = value;
					if ((value == true))
						Status = FileTransferStatus.Sending;
				}
            }
        }

		/// <summary>
		/// Setting false drops whatever is still queued by replacing m_Received with an empty list;
		/// the thread itself ends at its next loop check.
		/// </summary>
		private bool DataBufferThread
        {
			get { return m_DataBufferThreadRunning; }
			set
			{
				if ((m_DataBufferThreadRunning != value))
				{
					m_DataBufferThreadRunning = value;
					if ((value))
					{
						Thread thread = new Thread(DataBufferThreadProc);
						m_DataBufferThread = thread;
						thread.Priority = ThreadPriority.BelowNormal;
						m_DataBufferThread.Name = "Data buffer thread";
						m_DataBufferThread.Start();
					}
					else if ((m_DataBufferThread != null))
					{
						m_Received = new ArrayList();
						m_DataBufferThread = null;
					}
				}
            }
        }



		/// <summary>
		/// Tries up to 10 times, 200 ms apart, to open the TCP link with
		/// Networking.InitUnicastReceivingViaTcp, and stops early when its flag is cleared. On
		/// success it starts the data buffer and receiving threads, sets Receiving and sends the
		/// handshake string as ASCII. Any failure aborts the transfer, and the flag is cleared in
		/// finally.
		/// </summary>
		private void TcpConnectThread()
		{
			System.Exception lastError = null;
			Socket tempSocket = null;
			System.Exception tempException = null;
			try{
				for (int i = 0; i < 10; i++ ){
				if (m_TcpConnectThreadRunning == false) {
						break;
					}
					try {
						tempSocket = Networking.InitUnicastReceivingViaTcp(IP, Port);
						m_Socket = tempSocket;
						lastError = null;
						break;
					} catch (Exception ex) {
						tempException = ex;
							LoggerClient.Log.LogInformation("File", "FILE: " + tempException);
							lastError = tempException;
							m_Socket = null;
							Thread.Sleep(200);
					}
					
				}
				
				if ((lastError != null)) {
				if ((Tag != null)) {
							LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " "
								+ String.Format("Transfer receive on file {0}, TCP connect failed, message: {1}", Misc.GetFileName(Filename), lastError.Message));
						} else {
							LoggerClient.Log.LogInformation("File", "FILE: " + String.Format("Transfer receive on file {0}, TCP connect failed, message: {1}", Misc.GetFileName(Filename), lastError.Message));
						}
						Abort(null, true);
				} else {

					// TCP connection successful!
						DataBufferThread = true;
						// m_Socket is already assigned at this point. The receiving thread needs
						// this because it copies the field when it starts.
						ReceivingThread = true;
						Status = FileTransferStatus.Receiving;
						String sendHandshake = m_Handshake;
						if(sendHandshake != null){
						m_Socket.Send(System.Text.Encoding.ASCII.GetBytes(sendHandshake));
						}
				}
			} catch (System.Exception ex) {
					LoggerClient.Log.LogInformation("File", "FILE: " + ex);
					if ((Tag != null)) {
						LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " "
							+ String.Format("Transfer receive on file {0}, TCP connect or handshake failed, message: {1}", Misc.GetFileName(Filename), ex.Message));
				} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + String.Format("Transfer receive on file {0}, TCP connect or handshake failed, message: {1}", Misc.GetFileName(Filename), ex.Message));
					}
				Abort(null, true);
			}
			finally {
				m_TcpConnectThreadRunning = false;
			}
		}





		/// <summary>
		/// Reads the data packets off the multicast socket or the TCP link and queues them for the
		/// data buffer thread, until the transfer closes or the link ends.
		/// </summary>
		private void ReceivingThreadProc()
		{
			// A local copy keeps this thread on the socket it started with, even after Close nulls
			// the field.
			Socket socket = m_Socket;
			DataPacket packet;
			int count;
			int offset;

			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Receiving thread started: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Receiving thread started: " + "file: " + Misc.GetFileName(Filename)));
			}

			// Leaves room for 16 whole packets with headers, so one TCP read can hold several
			// packets plus a partial one.
			m_Data = new byte[(DataPacket.HeaderSize + m_PacketSize) * 16];
			m_Read = 0;
			try {
				// Wakes up twice a second to see whether the transfer is still open.
				socket.ReceiveTimeout = 500;
				while (m_ReceivingThreadRunning) {
					try {
						// Reads into the space after the m_Read bytes kept from the previous TCP
						// read; in multicast mode m_Read stays 0.
						count = socket.Receive(m_Data, m_Read, m_Data.Length - m_Read, SocketFlags.None);
					} catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock) {
						continue;
					}

					if (UseMulticast) {
						// One datagram is one packet.
						packet = DataPacket.Read(m_Data, 0, count);
						if (packet != null) {
							AddReceivedPacket(packet);
						}
						continue;
					}

					if (count == 0) {
						// The sender closed the link.
						break;
					}
					m_Read = m_Read + count;
					offset = 0;
					// Parses whole packets for as long as DataPacket.Read returns one; each
					// consumes its header plus its payload length. Example: if a read leaves one
					// whole packet plus the first 100 bytes of the next, those 100 bytes move to
					// index 0 and m_Read becomes 100.
					while ((packet = DataPacket.Read(m_Data, offset, m_Read - offset)) != null) {
						AddReceivedPacket(packet);
						offset = offset + DataPacket.HeaderSize + packet.Length;
					}
					// Keeps the start of a packet not read whole for the next read.
					Buffer.BlockCopy(m_Data, offset, m_Data, 0, m_Read - offset);
					m_Read = m_Read - offset;
				}
			} catch (System.Exception ex) {
				// Closing the transfer closes a multicast socket under this thread; that is no error.
				if (m_ReceivingThreadRunning) {
					LoggerClient.Log.LogInformation("File", "FILE: " + ex);
					this.Error = FileTransferError.SocketReadFailed;
					this.Abort(null, true);
				}
			} finally {
				// A TCP socket is closed here when the thread ends; a multicast socket belongs to
				// m_UdpClient and is closed by Close.
				if (!UseMulticast) {
					socket.Close();
				}
				if (Tag != null) {
					LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Receiving thread closed: " + "file: " + Misc.GetFileName(Filename)));
				} else {
					LoggerClient.Log.LogInformation("File", "FILE: " + ("Receiving thread closed: " + "file: " + Misc.GetFileName(Filename)));
				}
			}
		}



		/// <summary>
		/// Every 50 ms, takes the whole queue under m_Monitor by swapping in an empty list. It then
		/// writes the taken pieces outside the lock, so disk writes do not block the methods adding
		/// packets. It also finishes deferred missing-piece checks and sends keep-alives while one
		/// is pending. An exception ends the thread and is only logged.
		/// </summary>
		private void DataBufferThreadProc()
		{
			int i = 0;
			ArrayList ArrayCurrent = null;
			QueuePacket CurrentPacket = null;
			System.Exception LastError = null;

			try {
				while (m_DataBufferThreadRunning) {

					System.Threading.Monitor.Enter(m_Monitor);
					int Count;
					bool DataOverride;
					try {
						Count = m_Received.Count;
						DataOverride = false;
						if ((Count != 0)) {
							ArrayCurrent = m_Received;
							m_Received = new ArrayList();
							DataOverride = true;
						}
					}
					finally {
						System.Threading.Monitor.Exit(m_Monitor);
					}
					// A deferred check runs once the queue has drained; CheckMissingPackets then
					// finds the queue empty and asks the owner.
					if ((Count == 0 & m_CheckMissing)) {
						m_CheckMissing = false;
						CheckMissingPackets();
					}
					// While a check is still pending, a keep-alive goes out after two thirds of
					// Timeout. Example: with Timeout 30000, once more than 19980 ms have passed
					// since m_StartTime, it sends one and restarts the window.
					if ((m_CheckMissing & m_StartTime.Ticks != 0)) {
						 double diff = (int)(DateTime.Now - m_StartTime).TotalMilliseconds;
						if (((diff > Timeout * 0.666)) == true) {
							m_StartTime = DateTime.Now;
							m_Owner.SendKeepAlive(this);
						}
					}
					if ((DataOverride)) {
						i = 0;
						while (i < ArrayCurrent.Count) {
							CurrentPacket = ArrayCurrent[i] as QueuePacket;
							AddReceivedDataFromBuffer(CurrentPacket.Data, CurrentPacket.Index, CurrentPacket.Length, CurrentPacket.Position);
							i = i + 1;
						}
					}
					Thread.Sleep(50);
				}
			} catch (System.Exception ex) {
				LoggerClient.Log.LogInformation("File", "FILE: " + ex.ToString());
			}
		}



		/// <summary>
		/// Drives a sending transfer; it requires OpenFile to have run and Phase to be other than
		/// None. It runs CollectClients until the phase changes, tells the owner the receivers are
		/// collected, and on a unicast link waits for Sending. Then it loops in rounds: request
		/// missing pieces, run CollectMissing, send each listed piece in packets of at most 1430
		/// bytes, and return to CollectMissing.
		/// </summary>
		private void SendingThreadProc()
		{
			int SendPosition;
			int SendLength;
			Missing currentMissing = null;
			int i;
			int j;
			int SendRetval;
			DataPacket SendPacket = null;
			System.Exception LastError = null;
			ArrayList MissingPieces;

			int miliseconds = 0;
			byte[] Buffer;
			Socket tmpSocket;
			DateTime LastTimeoutCheck = new DateTime();
			PerformanceTimer sendTimer = new PerformanceTimer();

			if ((m_File == null)) {
				throw new System.ArgumentNullException("File stream is NULL!");
			}


			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + ("Sending thread started: " + "file: " + Misc.GetFileName(Filename)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + ("Sending thread started: " + "file: " + Misc.GetFileName(Filename)));
			}

			if ((this.Phase == FileTransferPhase.None)) {
				throw new System.Exception("Unknown operating mode!");
			}
			// Initial processing
			DateTime now = DateTime.Now;
			m_StartTime = now;
			if ((Phase == FileTransferPhase.CollectClients)) {
				// The single & evaluates both tests. The loop also ends when CollectClients
				// changes the phase.
				while ((m_SendingThreadRunning == true) & Status != FileTransferStatus.Aborted) {
					this.CollectClients();
					Thread.Sleep(100);
					if ((Phase != FileTransferPhase.CollectClients)) {
						break;
					}
				}
			}

			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Clients collected: " + "file: {0}, clients: {1}", Misc.GetFileName(Filename), TransferReceiver.GetClientsWith(Receivers, FileTransferStatus.Receiving).Count)));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Clients collected: " + "file: {0}, clients: {1}", Misc.GetFileName(Filename), TransferReceiver.GetClientsWith(Receivers, FileTransferStatus.Receiving).Count)));
			}
			if ((m_SendingThreadRunning == false)) {
				if (Tag != null) {
					LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Sending thread closed: " + "file: {0}", Misc.GetFileName(Filename))));
				} else {
					LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Sending thread closed: " + "file: {0}", Misc.GetFileName(Filename))));
				}
				return;
			}
			// Signal FileTransferOwner that we've collected total receiver list.
			m_Owner.ClientsCollected(this);
			if ((UseMulticast == true)) {
				Status = FileTransferStatus.Sending;
			} else {
				// Without multicast, the sender waits until something sets Status to Sending, or
				// until it is stopped or aborted.
				while ((this.Status != FileTransferStatus.Sending) & (m_SendingThreadRunning == true) & (this.Status != FileTransferStatus.Aborted)) {
					Thread.Sleep(100);
					if (Status == FileTransferStatus.Sending)
						break;
				}
			}

			// Sending
			Buffer = new byte[m_PacketSize];
			while ((this.m_SendingThreadRunning == true)) {
				// Each round starts a fresh tracker sized to Length, clears every receiver's
				// MissingReceived flag and asks for missing pieces; CollectMissing then waits for
				// the answers.
				TransferTracker localTracker = new TransferTracker(Length);
				m_Tracker = localTracker;
				TransferReceiver.SetMissingReceived(m_Receivers, false);
				m_Owner.SendGetMissing(this);
				if (Tag != null) {
					LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Collect missing pieces: " + "file: {0}", Misc.GetFileName(Filename))));
				} else {
					LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Collect missing pieces: " + "file: {0}", Misc.GetFileName(Filename))));
				}
				now = DateTime.Now;
				// Restarts the timeout window, so CollectMissing measures Timeout from this
				// request.
				m_StartTime = now;
				if ((Phase == FileTransferPhase.CollectMissing)) {
					while ((m_SendingThreadRunning == true) & Status != FileTransferStatus.Aborted) {
						this.CollectMissing();
						Thread.Sleep(100);
						if ((Phase != FileTransferPhase.CollectMissing)) {
							break;
						}
					}
				}
				if ((!m_SendingThreadRunning)) {
					break;
				}

				if (Tag != null) {
					LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Send missing pieces: " + "file: {0}", Misc.GetFileName(Filename))));
				} else {
					LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Send missing pieces: " + "file: {0}", Misc.GetFileName(Filename))));
				}

				MissingPieces = this.m_Tracker.GetAll();

				// Pieces about to be resent are taken off the progress count, and the smaller
				// value resets the rate baseline in the ProcessedBytes setter. Example: 50000
				// bytes counted and missing pieces of 1430 and 2860 bytes leave 45710.
				if (ProcessedBytes != 0) {
					j = 0;
					if (0 < MissingPieces.Count) {
						do {
							currentMissing = MissingPieces[j] as Missing;
							ProcessedBytes = ProcessedBytes - currentMissing.Len;
							j = j + 1;
						} while (j < MissingPieces.Count);
					}
				}

				// On a unicast link the socket may not exist yet, so the thread polls every 100 ms
				// until one is set or the thread is stopped.
				if ((m_Socket == null)) {
					if (Tag != null) {
						LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " "
							+ String.Format("Still waiting for connection... file: {0}", Misc.GetFileName(Filename)));
					} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + String.Format("Still waiting for connection... file: {0}", Misc.GetFileName(Filename)));
					}
					tmpSocket = m_Socket;
					if (tmpSocket == null) {
						while ((m_SendingThreadRunning == true)) {
							Thread.Sleep(100);
							tmpSocket = m_Socket;
							if (tmpSocket != null) {
								break;
							}
						}
					}
				}

				// Send packets
				try {

						
					LastTimeoutCheck = DateTime.Now;
					i = 0;
					while (i < MissingPieces.Count) {
						currentMissing = MissingPieces[i] as Missing;
						if ((((m_Phase != FileTransferPhase.Send) | (m_SendingThreadRunning == false)) | (Status == FileTransferStatus.Aborted))) {
							break;
						}
						j = 0;
						while (j < currentMissing.Len) {

							sendTimer.Start();
							TimeSpan span = DateTime.Now - LastTimeoutCheck;
							// Every 200 ms of sending, checks whether all live receivers have
							// completed or none remain.
							if ((int)span.TotalMilliseconds > 200)
							{
								this.CheckReceiverTimeout();
								LastTimeoutCheck = DateTime.Now;
							}
							if ((((m_Phase != FileTransferPhase.Send) | (m_SendingThreadRunning == false)) | (Status == FileTransferStatus.Aborted)))
							{
								break;
							}

							if ((UseMulticast == true)){
								// Each packet carries at most m_PacketSize bytes, read from the
								// file at the piece position plus j. Example: a 3000-byte missing
								// piece at 0 goes out as 1430, 1430 and 140 bytes at positions 0,
								// 1430 and 2860.
								SendLength = currentMissing.Len - j;
								if ((SendLength > m_PacketSize)) {
									SendLength = m_PacketSize;
								}
								m_File.Seek((currentMissing.Pos + j), SeekOrigin.Begin);
								SendPosition = m_File.Read( Buffer, 0, SendLength);
								SendPacket = new DataPacket(Buffer, SendPosition, currentMissing.Pos + j);

								SendRetval = m_Socket.SendTo(SendPacket.Data, SendPacket.Length, SocketFlags.None, m_RemoteEnd);
								// Throttling
								if ((this.MaxRate != 0)){
									// Busy-waits with Sleep(0) until the time since
									// sendTimer.Start covers this packet at MaxRate. Example:
									// MaxRate 20480 gives 2,621,440 bytes per second, so a
									// 1430-byte packet needs 1000 / (2621440 / 1430), about 0.55
									// ms.
									while ((sendTimer.SplitTime(TimeFormat.ms) < (1000 / (((this.MaxRate * 1024 / 8) / ((double)SendPosition)))))){
										Thread.Sleep(0);
									}
								} else {
									Thread.Sleep(0);
								}
							} else {
								SendLength = currentMissing.Len - j;
								if ((SendLength > m_PacketSize)) {
									SendLength = m_PacketSize;
								}
								m_File.Seek((currentMissing.Pos + j), SeekOrigin.Begin);
								SendPosition = m_File.Read( Buffer, 0, SendLength);
								SendPacket = new DataPacket(Buffer, SendPosition, currentMissing.Pos + j);
								SendRetval = m_Socket.Send(SendPacket.Data, SendPacket.Length, SocketFlags.None);

								if (MaxRate != 0)
								{
									// Same throttle as the multicast branch, applied here to the
									// TCP send.
									while ((sendTimer.SplitTime(TimeFormat.ms) < (1000 / (((this.MaxRate * 1024 / 8) / ((double)SendPosition))))))  {
										Thread.Sleep(0);
									}
								} else {
									Thread.Sleep(0);
								}

							}

							// j advances by the bytes actually read, and the same count is added
							// to ProcessedBytes.
							j = SendPosition + j;
							ProcessedBytes = ProcessedBytes + SendPosition;
						}
						i = i + 1;
					}

				} catch (System.Net.Sockets.SocketException ex) {
					// A socket error closes the transfer without aborting it, while any other
					// error aborts it; either way the sending loop ends.
					LastError = ex;
					LoggerClient.Log.LogInformation("File", "FILE: " + LastError.ToString());
					if (Tag != null) {
						LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + string.Format("ARGH!!! SocketException in sending thread: file: {0}, message: {1}", Misc.GetFileName(this.Filename), LastError.ToString()));
					} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + string.Format("ARGH!!! SocketException in sending thread: file: {0}, message: {1}", Misc.GetFileName(this.Filename), LastError.ToString()));
					}
					this.Close();
					break;
				} catch (System.Exception ex) {
					LastError = ex;
					LoggerClient.Log.LogInformation("File", "FILE: " + LastError.ToString());
					if (Tag != null) {
						LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Exception in sending thread: " + "file: {0}, message: {1}", Misc.GetFileName(Filename), LastError.ToString())));
					} else {
						LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Exception in sending thread: " + "file: {0}, message: {1}", Misc.GetFileName(Filename), LastError.ToString())));
					}
					this.Abort();
					break;
				}

				// After a round the phase returns to CollectMissing, so the next round asks the
				// receivers again after a 200 ms pause.
				m_Phase = FileTransferPhase.CollectMissing;
				Thread.Sleep(200);
			}

			// Clearing the flag through the property also drops the thread reference.
			this.SendingThread = false;
			if (Tag != null) {
				LoggerClient.Log.LogInformation("File", "FILE: " + Tag + " " + (string.Format("Sending thread closed: " + "file: {0}", Misc.GetFileName(Filename))));
			} else {
				LoggerClient.Log.LogInformation("File", "FILE: " + (string.Format("Sending thread closed: " + "file: {0}", Misc.GetFileName(Filename))));
			}
		}



        protected virtual void Dispose(bool disposing)
        {
            // Disposing aborts an unfinished transfer with the send flag set and then closes it.
            // On a receiver, the status is then Aborted, so Close deletes the partial file.
            if ((disposing)) {
				FileTransferStatus status = this.Status;
			
				if (status != FileTransferStatus.Aborted & status != FileTransferStatus.Completed) {
					this.Abort(null, true);
				}
				Close();
			}
        }

        public void Dispose()
        {
            Dispose(true);
			System.GC.SuppressFinalize(this);
		}


	

		/// <summary>
		/// Matches only objects whose type is exactly FileTransfer. If the other transfer is
		/// sending, equality is decided by MyId; otherwise both RemoteId and Sender must match.
		/// </summary>
		public override bool Equals(object a_Compare)
		{
			bool ea = true;
			if (a_Compare!=null && (a_Compare.GetType().Equals(typeof(FileTransfer)))) {
				
				
				FileTransfer transfer = a_Compare as FileTransfer;
				if ((transfer.Type == FileTransferType.Send)) {
					return (bool)(transfer.m_MyId == m_MyId);
				}
       			
				return (bool)(transfer.m_RemoteId == m_RemoteId & (transfer.Sender.Equals(this.Sender)==ea));
			}
			
			return false;
		}

	}
}

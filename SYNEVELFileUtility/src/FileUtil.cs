using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using SYNEVELCommon;
using Logger;

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Implements the IFileTransferOwner and IWatcherOwner interfaces.
	/// </summary>
	internal partial class FileUtil : IFileTransferOwner, IWatcherOwner, IDisposable
	{
		//
		// Constructors, destructors
		//
		/// <summary>
		/// Constructor. Initializes member variables.
		/// </summary>
		/// <param name="a_Owner">Reference to the IFileUtilOwner using this class.</param>
		#region public FileUtil(IFileUtilOwner a_Owner)
		public FileUtil(IFileUtilOwner a_Owner)
		{
			if (a_Owner == null)
			{
				throw new System.ArgumentNullException ("Owner interface was NULL!");
			}

			m_HandshakeCounter = 0;
			m_Monitor = new object ();
			// Misc.MonitorObject is replaced with a new object each time a FileUtil is
			// constructed; Close and Cleanup both enter this object, so later Close calls
			// serialize on the one made here.
			Misc.MonitorObject = new object ();
			m_Owner = a_Owner;
			m_Id = 0;
			m_PacketId = 0;
			m_Transfers = new ArrayList ();
			// The watcher receives this instance as its IWatcherOwner, so folder changes come back
			// through SendFolderUpdated.
			m_Watcher = new Watcher (this);
			m_Shares = new ShareList ();
			m_Data = null;
			m_DataLen = 0;
			m_ListenerThreadRunning = false;
			m_ListenerThread = null;
			m_Listener = null;
			// Share events from the list are relayed through OnFolderShare to this class's own
			// eventFolderShare; Cleanup removes this subscription again.
			m_Shares.eventFolderShare += new FileUtilFolderShare (OnFolderShare);
		}
		#endregion

		//
		// Private methods and variables
		//

		IFileUtilOwner m_Owner;

		/// <summary>
		/// Active transfers, both sending and receiving; the list object itself is the lock for
		/// every scan or change, and Close sets it to null.
		/// </summary>
		ArrayList m_Transfers;
		Watcher m_Watcher;
		/// <summary>
		/// Next local transfer id, read and advanced by NextId under m_Monitor in Send.
		/// </summary>
		int m_Id;
		ShareList m_Shares;
		byte[] m_Data;
		int m_DataLen;
		/// <summary>
		/// Advanced once for each TCP send in ClientsCollected; its decimal text becomes the
		/// handshake that the listener thread matches.
		/// </summary>
		int m_HandshakeCounter;
		int m_PacketId;
		/// <summary>
		/// Lock for listener start-up and id allocation, also handed to transfers through
		/// LockObject.
		/// </summary>
		object m_Monitor;

		Thread m_ListenerThread;
		bool m_ListenerThreadRunning;
		TcpListener m_Listener;
		/// <summary>
		/// Port actually bound by m_Listener, reported again by StartListen while the listener
		/// keeps running.
		/// </summary>
		int m_ListenPort;

		/// <summary>
		/// Method for event handling. Calls the eventFolderShare event.
		/// </summary>
		#region private void OnFolderShare(FolderShareEventArgs a_Args)
		private void OnFolderShare(FolderShareEventArgs a_Args)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot leave a null to invoke.
			FileUtilFolderShare eventHandler = eventFolderShare;

			if (eventHandler != null)
			{
				eventHandler(a_Args);
			}
		}
		#endregion

		/// <summary>
		/// Method to get an unique id for a FileTransfer. Not thread safe!
		/// </summary>
		/// <returns>Id to be used for new transfer.</returns>
		/// <summary>
		/// Checks that a file path resolves to a location inside the given folder.
		/// </summary>
		/// <param name="a_Folder">Folder that must contain the file.</param>
		/// <param name="a_File">File path to check.</param>
		/// <returns>True if the file lies inside the folder.</returns>
		private static bool IsInsideFolder (string a_Folder, string a_File)
		{
			// Both paths are resolved to absolute form, so ".." segments in the file name are
			// folded away before the prefix test.
			string folder = Path.GetFullPath (a_Folder);
			// The trailing separator keeps a folder such as C:\data from matching a sibling like
			// C:\data2\file.
			if (folder.EndsWith (Path.DirectorySeparatorChar.ToString ()) == false)
			{
				folder = folder + Path.DirectorySeparatorChar;
			}

			string file = Path.GetFullPath (a_File);
			// Ordinal, case-insensitive prefix test; for example folder C:\data and file
			// C:\data\..\x.txt resolve to C:\data\ and C:\x.txt, so the result is false.
			return file.StartsWith (folder, StringComparison.OrdinalIgnoreCase);
		}

		#region private Int32 NextId()
		/// <summary>
		/// Returns the current counter and then advances it, so the first id handed out is 0; the
		/// method takes no lock, and Send wraps the call in lock (m_Monitor).
		/// </summary>
		private int NextId()
		{
			int useid = m_Id;

			m_Id = m_Id + 1;

			return useid;
		}
		#endregion

		/// <summary>
		/// Property to get an unique packet id.
		/// </summary>
		/// <value>Unique packet id.</value>
		#region private Int32 NextPacketId {get;}
		private int NextPacketId
		{
			get
			{
				// Same read-then-advance pattern as NextId, with no lock of its own.
				int useid = m_PacketId;

				m_PacketId = m_PacketId + 1;

				return useid;
			}
		}
		#endregion

		/// <summary>
		/// Send a packet.
		/// </summary>
		/// <param name="a_Classroom">Classroom to send packet to</param>
		/// <param name="a_Dest">ID to send packet to</param>
		/// <param name="a_Packet">RawPacket to send</param>
		#region private void SendPacket(object a_Classroom,object a_Dest,RawPacket a_Packet)
		private void SendPacket (object a_Classroom, object a_Dest, RawPacket a_Packet)
		{
			// Every packet goes out as Misc.PacketClass traffic through the owner, which decides
			// how a_Classroom and a_Dest are reached.
			m_Owner.SendData (a_Classroom, a_Dest, a_Packet.Data, Misc.PacketClass);
		}
		#endregion

		#region private bool ListenerThread {get;}
		/// <summary>
		/// Property for checking whether listener thread is running
		/// </summary>
		private bool ListenerThread
		{
			get
			{
				return m_ListenerThreadRunning;
			}
		}
		#endregion

		#region private void StartListen(ref int a_Port)
		/// <summary>
		/// Starts listening for the receivers' TCP connections, unless already listening, and
		/// gives the port listened on; a_Port is left as it is when listening fails.
		/// </summary>
		private void StartListen (ref int a_Port)
		{
			// Both ClientsCollected and CheckListenerThreadNeed can call this; the lock keeps two
			// callers from opening two listeners.
			lock (m_Monitor)
			{
				if (m_ListenerThreadRunning == false)
				{
					try
					{
						// Listens on all local addresses at Settings.Port; a port that is taken or
						// refused throws into the catch below.
						m_Listener = new TcpListener (IPAddress.Any, Settings.Port);
						m_Listener.Start ();
						// The bound port is read back from the endpoint, so the value reported is
						// the real one even when the OS chose it.
						m_ListenPort = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
					}
					catch (Exception exc)
					{
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
							String.Format ("Could not listen on port {0}: {1}", Settings.Port, exc));
						m_Listener = null;
						// Returning here leaves a_Port as the caller set it; ClientsCollected
						// passes -1 and treats an unchanged -1 as failure.
						return;
					}

					// The flag is set before the thread starts so the loop's while condition
					// already holds on its first check.
					m_ListenerThreadRunning = true;
					m_ListenerThread = new Thread (ListenerThreadProc);
					// A background thread does not keep the process alive when the application
					// exits.
					m_ListenerThread.IsBackground = true;
					m_ListenerThread.Name = "File listener thread";
					m_ListenerThread.Start ();
				}

				// When already listening, the port bound earlier is reported without opening
				// anything new.
				a_Port = m_ListenPort;
			}
		}
		#endregion

		#region private void StopListen()
		/// <summary>
		/// Stops listening for connections.
		/// </summary>
		private void StopListen ()
		{
			if (m_ListenerThreadRunning == true)
			{
				// Clearing the flag makes the accept loop end after the connection it is handling.
				m_ListenerThreadRunning = false;

				if (m_Listener != null)
				{
					// Stopping the listener makes a blocked AcceptSocket throw, which ends
					// ListenerThreadProc through its outer catch.
					m_Listener.Stop ();
					m_Listener = null;
				}

				if (m_ListenerThread != null)
				{
					// The thread reference is dropped without waiting for the thread to end.
					m_ListenerThread = null;
				}
			}
		}
		#endregion

		/// <summary>
		/// Listener thread method.
		/// </summary>
		#region private void ListenerThreadProc ()
		private void ListenerThreadProc ()
		{
			int c = 0;
			FileTransfer transfer = null;
			Socket socket = null;
			int i;
			string strHandshake = null;
			byte[] buffer = null;
			int attempts;
			ArrayList tarray;
			bool found;
			Exception exception = null;
			Exception socket_exception = null;
			IPAddress ipaddr = null;

			Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "Listener thread started");

			try
			{
				do
				{

					// Blocks until a receiver connects; the exception raised when StopListen stops
					// the listener ends the loop.
					socket = m_Listener.AcceptSocket ();

					ipaddr = (((IPEndPoint)socket.RemoteEndPoint).Address);

					Logger.LoggerClient.Log.LogInformation("File", "FILE: " + 
						String.Format ("Incoming connection from {0}", ipaddr.ToString ()));

					// The handshake must arrive in one read of at most 128 bytes.
					buffer = new byte[128];
					Array.Clear (buffer, 0, 128);
					strHandshake = null;

					// Up to 10 reads with 300 ms pauses between empty ones, so a peer that sends
					// nothing is dropped after roughly three seconds of pauses.
					for (attempts = 0; attempts < 10; attempts++)
					{
						try
						{
							// Resetting c first means a failed Receive counts as an empty read and
							// leads to another attempt.
							c = 0;
							c = socket.Receive (buffer);
						}
						catch (Exception exc)
						{
							socket_exception = exc;
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " + socket_exception);							
						}

						if (c != 0)
						{
							// Only the bytes actually received are decoded; the text must equal a
							// transfer's HandshakeString exactly, e.g. "3".
							strHandshake = System.Text.Encoding.ASCII.GetString (buffer, 0, c);
							break;
						}

						Thread.Sleep (300);
					}


					if (strHandshake == null)
					{
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
							"No handshake attempt, discarding connection.");
						socket.Close ();
						continue;
					}

					found = false;

					tarray = m_Transfers;

					if (tarray != null)
					{
						// Each send transfer still waiting for its TCP connection is compared
						// against the handshake, scanning from the end of the list.
						for (i = tarray.Count - 1; i >= 0; i--)
						{
							transfer = (m_Transfers [i] as FileTransfer);
							// Check if we have a transfer that the handshake string matches
							// and that the file sending has not started
							if (transfer.Type == FileTransferType.Send && transfer.SocketInterface == null &&
								transfer.HandshakeString != null && transfer.HandshakeString.Equals (strHandshake))
							{
								Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
									"Connection accepted!");
								// The accepted socket is handed to the matching transfer and its
								// status moves to Sending.
								transfer.SocketInterface = socket;
								transfer.Status = FileTransferStatus.Sending;
								found = true;
							}
						}
					}

					if (found == false)
					{
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "Connection discarded.");

						// Connections whose handshake matches no waiting send are closed here.
						socket.Close ();
					}

					// After each connection the need for a listener is rechecked; if no send still
					// waits for a socket, StopListen clears the flag and this loop ends.
					CheckListenerThreadNeed ();
				} while (m_ListenerThreadRunning);
			}
			catch (Exception exc)
			{
				// Any exception, including the one from stopping the listener, ends the thread
				// after logging.
				exception = exc;
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
					String.Format ("Listener thread exception: {0}", exception));
			}
			finally
			{
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "Listener thread closed");
			}
		}
		#endregion

		///<summary>
		///Decouples the share event handler and closes the FileUtil.
		///</summary>
		#region private void Cleanup()
		private void Cleanup ()
		{
			// Close enters the same monitor again; Monitor is reentrant on one thread, so this
			// nesting does not block.
			Monitor.Enter (Misc.MonitorObject);

			try
			{
				if (m_Shares != null)
				{
					// A new delegate for the same target and method compares equal, so this
					// removes the subscription added in the constructor.
					m_Shares.eventFolderShare -= new FileUtilFolderShare (OnFolderShare);
				}

				Close ();
			}
			finally
			{
				Monitor.Exit (Misc.MonitorObject);
			}
		}
		#endregion

		///<summary>
		///Close the FileUtil. Called when the server application is closed.
		///Aborts the active transfers, closes the watcher and removes all shares.
		///</summary>
		#region public void Close()
		public void Close()
		{
			Monitor.Enter (Misc.MonitorObject);

			try
			{
				ArrayList transfers;
				Watcher watcher;
				ShareList list;

				Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "File utility goind down...");

				// Listening stops first so no socket is handed to a transfer while the transfers
				// are being aborted.
				StopListen ();

				transfers = m_Transfers;

				if (transfers != null)
				{
					lock (transfers)
					{
						// Iterating from the end keeps the remaining indexes valid if an abort
						// removes its own entry from the list.
						for (int n = m_Transfers.Count - 1; n >= 0; n--)
						{
							(m_Transfers [n] as FileTransfer).Abort (true);
						}

						// Later calls that read m_Transfers into a local and test it for null
						// (GetTransfer, RemoveTransfer, AbortTransfer) then do nothing.
						m_Transfers = null;
					}
				}

				watcher = m_Watcher;

				if (watcher != null)
				{
					watcher.Close ();
					m_Watcher = null;
				}

				list = m_Shares;

				if (list != null)
				{
					// All shares are dropped before the share list itself is released.
					list.RemoveAll ();
					m_Shares = null;
				}
			}
			finally
			{
				Monitor.Exit (Misc.MonitorObject);
			}
		}
		#endregion

	#region IFileTransferOwner interface implementation

		/// <summary>
		/// Processes incoming packets.
		/// </summary>
		/// <param name="a_Classroom">Classroom ID of the sender.</param>
		/// <param name="a_Dest">Destination ID.</param>
		/// <param name="a_Sender">Packet sender ID.</param>
		/// <param name="a_Data">Data packet(s).</param>
		/// <param name="a_DataLen">Length of data.</param>
		#region public virtual void PassData(object a_Classroom,object a_Dest,object a_Sender,byte[] a_Data,int a_DataLen)
		public virtual void PassData (object a_Classroom, object a_Dest, object a_Sender, byte[] a_Data,
			int a_DataLen)
		{
			// a_DataLen is not read; the RawPacket below is built from the whole array.
			if (a_Classroom == null || a_Dest == null || a_Sender == null || a_Data == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet = null;
			RawPacket.Property prop;
			PacketCommands cmd = default (PacketCommands);
			FileTransfer transfer = null;
			int sourceid;
			int destid;
			string filename = null;
			string path = null;
			FileTransferType type = default (FileTransferType);
			FileTransferError error = default (FileTransferError);
			FileTransferStatus remote_status = default (FileTransferStatus);
			object tag = null;
			bool empty;
			Exception exception = null;
			Exception seri_exception = null;

			try
			{
				packet = new RawPacket (a_Data);

				// If the packet has no command property, cmd stays default(PacketCommands).
				prop = packet.GetType (RawPacket.PACKET_PROPERTY_CMD);
				if (prop != null)
				{
					// Enum.Parse accepts a member name or a numeric string; text that is neither
					// throws into the outer catch, which logs it.
					cmd = (PacketCommands)Enum.Parse (typeof (PacketCommands), prop.ValueString);
				}

				// The ids are swapped on purpose: the peer's SOURCE_ID is its own id, which is our
				// remote id, and its DEST_ID is our local id; e.g. SOURCE_ID 7 and DEST_ID 3 look
				// up the transfer whose MyId is 3.
				prop = packet.GetType (RawPacket.PACKET_PROPERTY_SOURCE_ID);
				if (prop != null)
				{
					destid = Convert.ToInt32 (prop.Value);
				}
				else
				{
					destid = -1;
				}

				// A missing DEST_ID leaves sourceid at -1, so GetTransfer falls back to matching
				// RemoteId together with the sender.
				prop = packet.GetType (RawPacket.PACKET_PROPERTY_DEST_ID);
				if (prop != null)
				{
					sourceid = Convert.ToInt32 (prop.Value);
				}
				else
				{
					sourceid = -1;
				}

				prop = packet.GetType (RawPacket.PACKET_PROPERTY_TYPE);
				if (prop != null)
				{
					type = (FileTransferType)Enum.Parse (typeof (FileTransferType), prop.ValueString);
				}

				prop = packet.GetType (RawPacket.PACKET_PROPERTY_FILENAME);

				if (prop != null)
				{
					filename = prop.ValueString;
				}
			
				// Looked up for every command, including New, where a hit means a stale transfer
				// reusing the same ids.
				transfer = GetTransfer (sourceid, destid, a_Sender);
//
// Handle different packets
//
				switch (cmd)
				{
					case PacketCommands.New:

						// A new transfer with the ids of an existing one replaces it; the old one
						// is aborted first.
						if (transfer != null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Old file transfer exists with the same id, removing it");
							transfer.Abort (false);
							transfer = null;
						}

						RawPacket.Property propNewMethod = null;
						// For a Get request this property carries the multicast group the
						// requester asked for, passed on to Send below.
						prop = packet.GetType (RawPacket.PACKET_PROPERTY_TRANSFER_METHOD);

						if (prop != null)
						{
							propNewMethod = prop;
						}

						RawPacket.Property propTag = null;
						// A tag that cannot be deserialized is kept as its raw property, so it can
						// be echoed back unchanged by AddTag.
						prop = packet.GetType (RawPacket.PACKET_PROPERTY_TAG);
						if (prop != null)
						{
							try
							{
								tag = Misc.Deserialize (prop.Data);
							}
							catch (Exception exc)
							{
								seri_exception = exc;
								Logger.LoggerClient.Log.LogInformation("File", "FILE: " + seri_exception);
								propTag = prop;
							}
						}

						// The peer is sending, so this side sets up a receiving transfer.
						if (type == FileTransferType.Send)
						{
							ShareItem item;
							int size;
							string hash = null;

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_DATA_LENGTH);
							if (prop != null)
							{
								// Announced file length, taken as 0 when the packet carries none.
								size = Convert.ToInt32 (prop.Value);
							}
							else
							{
								size = 0;
							}

							// Set hash

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_HASH);
							if (prop != null)
							{
								hash = prop.ValueString;
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);

							if (prop != null)
							{
								// The path is a share name; an empty string means the file is not
								// aimed at any share.
								path = prop.ValueString;
								if (path.Equals ("") == false)
								{
									item = GetLocalShare (a_Classroom, a_Dest, path);
									// Refuses an unknown share or a file name that resolves
									// outside the share folder, e.g. share C:\s\ with file ..\x
									// resolves to C:\x and is refused.
									if (item == null || IsInsideFolder (item.Path, item.Path + filename) == false)
									{
										// A receiving transfer is created only to report
										// PathNotShared to the peer through its abort; break ends
										// this switch section.
										transfer = FileTransfer.InitReceiving (this,
											a_Classroom,
											a_Dest,
											a_Sender,
											filename,
											size,
											destid);

										transfer.Tag = tag;
										transfer.Error = FileTransferError.PathNotShared;

										transfer.Abort ();
										break;
									}
									// The share name is replaced by the local folder the share
									// points at.
									path = item.Path;
								}
							}
							else
							{
								path = "";
							}

							// Without a share the file keeps only its own name, so it lands in the
							// working folder and not where a path in the name points.
							if (path.Length == 0)
							{
								filename = Misc.GetFileName (filename);
							}

							// The target is the share folder plus the file name, or just the bare
							// file name when there is no share.
							transfer = FileTransfer.InitReceiving (this,
									   a_Classroom,
									   a_Dest,
									   a_Sender,
									   path + filename,
									   size,
									   destid);
							
							transfer.Hash = hash;
							
							transfer.Tag = tag;
							// The transfer is listed before its status changes and the event
							// fires, so packets arriving meanwhile can be matched by GetTransfer.
							AddTransfer (transfer);
							transfer.Status = FileTransferStatus.Waiting;
							raise_eventStartTransfer (
								new StartTransferEventArgs (transfer));
						}
						else if (type == FileTransferType.Receive)
						{	
							// Check that the file even exists
							
							ShareItem item;

							// The peer asks for a file from one of our shares; if the packet has
							// no path, path stays null and GetLocalShare throws into the outer
							// catch.
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
							if (prop != null)
							{
								path = prop.ValueString;
							}

							item = GetLocalShare (a_Classroom, a_Dest, path);							
							// Same containment test as the Send branch; an unknown share or an
							// escaping file name is answered with PathNotShared.
							if (item == null || IsInsideFolder (item.Path, item.Path + filename) == false)
							{
								SendError (a_Classroom, a_Sender, filename, FileTransferType.Receive, tag, FileTransferError.PathNotShared);
								break;
							}

							if (File.Exists (item.Path + filename) == false)
							{
								SendError (a_Classroom, a_Sender, filename, FileTransferType.Receive, tag, FileTransferError.FileNotFound);
								break;
							}

							object s_tag;

							// A decoded tag is preferred; otherwise the raw tag property, or null
							// when there was no tag, is passed on so AddTag can copy its bytes as
							// they came.
							if (tag != null)
							{
								s_tag = tag;
							}
							else
							{
								s_tag = propTag;
							}
							
							// The request is answered with a separate Send of our own to the
							// requester, with no remote share so the requester keeps the bare file
							// name.
							Send (a_Classroom, a_Sender, null, item.Path + filename, 
								((propNewMethod != null) ? propNewMethod.ValueString : null), 
								s_tag);
						}
						break;

					case PacketCommands.Abort:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got abort but could not find corresponding transfer");
						}
						else
						{
							transfer.Abort (false);
						}
						break;

					case PacketCommands.Pause:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got pause but could not find corresponding transfer");
						}
						else 
						{
							// The local transfer type is passed to Pause as a flag: true for a
							// sending transfer, false for a receiving one.
							if (transfer.Type == FileTransferType.Send)
							{
								transfer.Pause (true);
							}
							else
							{
								transfer.Pause (false);
							}
						}
						break;

					case PacketCommands.Continue:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got continue but could not find corresponding transfer");
						}
						else
						{
							transfer.Continue (a_Sender, false);
						}
						break;

					case PacketCommands.Data:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got data but could not find corresponding transfer");
						}
						else
						{
							int compressed;

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_COMPRESSED);
							if (prop != null)
							{
								// Compression flag of this chunk, -1 when the packet does not say.
								compressed = Convert.ToInt32 (prop.Value);
							}
							else
							{
								compressed = -1;
							}
							
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_DATA);
							// The chunk is passed as the packet's buffer with its offset and
							// length rather than as a separate array.
							transfer.AddReceivedData (
								prop.OriginalData,
								prop.DataIndex,
								prop.DataLength,
								compressed);
						}
						break;

					case PacketCommands.Error:						
						// The error arrives for a transfer this side may not hold, so a
						// placeholder transfer with the file name is built just to carry the
						// error; it is not added to m_Transfers.
						if (type == FileTransferType.Send)
						{
							transfer = FileTransfer.InitSending (
								this,
								a_Classroom,
								a_Dest,
								filename, 0);
						}
						else if (type == FileTransferType.Receive)
						{
							transfer = FileTransfer.InitReceiving (
													this,
													a_Classroom,
													a_Dest,
													a_Sender,
													filename, 0, 0);
						}

						prop = packet.GetType (RawPacket.PACKET_PROPERTY_ERROR);
						if (prop != null)
						{
							// An error property without a value is reported as TransferCorrupted.
							if (prop.Value != null)
							{
								error = (FileTransferError)Enum.Parse (typeof (FileTransferError), prop.ValueString);
							}
							else
							{
								error = FileTransferError.TransferCorrupted;
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_TAG);
							if (prop != null)
							{
								tag = Misc.Deserialize (prop.Data);
							}

							transfer.Tag = tag;							
							transfer.Error = error;
							// Setting the status to Aborted is what reports the error to this
							// side's application.
							transfer.Status = FileTransferStatus.Aborted;
						}
						break;

					case PacketCommands.ShareList:
						// The layout is written by ListShares: a count under SRC_SHARE_NAME, then
						// one name and one rights property per share.
						if (type == FileTransferType.Send)
						{
							ShareItem[] buffer;
							int num;
							int s;
							int nameplace;

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME);
							if (prop != null)
							{
								num = Convert.ToInt32 (prop.Value);
							}
							else
							{
								num = 0;
							}

							buffer = new ShareItem[num];
							nameplace = packet.IndexOf (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME) + 1;

							// Each pass reads two properties, so i advances by 2 and n by 1; e.g.
							// with the count at index 2 and num 2, it reads indexes 3-4 and 5-6
							// and stops at 7.
							for (int n = 0, i = nameplace; i < num * 2 + nameplace; i++, n++)
							{
								prop = packet.GetAt (i);
								if (prop != null)
								{
									// When a name property is absent, the previous share's name is
									// reused for this entry.
									path = prop.ValueString;
								}

								prop = packet.GetAt (i+1);

								if (prop != null)
								{
									s = Convert.ToInt32 (prop.Value);
								}
								else
								{
									s = 0;
								}

								// Remote shares carry no local folder, only their name and access
								// rights.
								buffer [n] = new ShareItem (null, path, s);
								i++;
							}

							raise_eventShareListReceived (
								new ShareListReceivedEventArgs (a_Classroom, a_Dest, a_Sender, buffer));
						}

						if (type == FileTransferType.Receive)
						{
							// A Receive-type request asks this side for its shares, answered to
							// the sender.
							ListShares (a_Classroom, a_Dest, a_Sender);
						}
						break;
					
					case PacketCommands.ShareFileList:
						if (type == FileTransferType.Send)
						{
							FileInfo[] buffer = null;

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
							if (prop != null)
							{
								path = prop.ValueString;
							}

							prop = packet.GetType (RawPacket.PROPERTY_EMPTY);
							if (prop != null)
							{
								// The responder sets this flag to true when it found the share
								// (see ListShareFiles), so true means the listing is real.
								empty = prop.Get;
							}
							else
							{
								empty = false;
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_DATA);
							if (prop != null)
							{
								// The list comes back null when the data property is missing or is
								// not a FileInfo array.
								buffer = Misc.Deserialize (prop.Data) as FileInfo[];
							}

							raise_eventFileListReceived (
								new FileListReceivedEventArgs (a_Classroom, a_Sender, path, buffer, empty));
						}
						else if (type == FileTransferType.Receive)
						{
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
							if (prop != null)
							{
								path = prop.ValueString;
							}
							ListShareFiles (a_Classroom, a_Dest, path, a_Sender);
						}
						break;

					case PacketCommands.Missing:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got missing packets request/send but could not find corresponding transfer");
						}
						else
						{
							// A Receive-type Missing packet is a receiver's list of gaps, arriving
							// at the sending side.
							if (type == FileTransferType.Receive)
							{
								int num;
								int nameplace;
								int i, n;
								int pos, len;
								TransferReceiver receiver;

								// The sender is looked up by a TransferReceiver built from its id;
								// an unknown sender is ignored.
								i = transfer.Receivers.IndexOf (new TransferReceiver (a_Sender));

								if (i == -1)
								{									
									Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
										"Unexisting client sending missing packet request!");
									break;
								}
								else
								{
									receiver = transfer.Receivers[i] as TransferReceiver;
								}

								// Each receiver's list is accepted once per collect round.
								if (receiver.MissingReceived == true)
								{
									Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
										"Client has already sent missing packets request!");
									break;
								}

								// Lists are only taken while the sender is collecting missing
								// pieces.
								if (transfer.Phase != FileTransferPhase.CollectMissing)
								{
									Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
										"Client requesting missing packets, but send is not in collect phase!");
									break;
								}

								prop = packet.GetType (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME);

								if (prop != null)
								{
									num = Convert.ToInt32 (prop.Value);
								}
								else
								{
									num = 0;
								}

								nameplace = packet.IndexOf (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME) + 1;

								// Pairs are read in the order GetMissingPackets writes them,
								// position first and length second, and passed to Tracker.Add in
								// that same order.
								for (n = 0, pos = 0, len = 0, i = nameplace; i < num * 2 + nameplace; 
									i++, n++)
								{
									prop = packet.GetAt (i) ;
									if (prop != null)
									{
										 len = Convert.ToInt32 (prop.Value);
									}

									prop = packet.GetAt (i+1);
									if (prop != null)
									{
										pos = Convert.ToInt32 (prop.Value);
									}
									transfer.Tracker.Add (len, pos);
									i++;
								}

								// Marking the receiver stops a second list from the same client
								// being added.
								receiver.MissingReceived = true;
							}
							else
							{
								// Any other type is the sender asking this receiving side to check
								// for missing pieces.
								transfer.CheckMissingPackets ();
							}
						}
						break;

					case PacketCommands.Sending_Done:
						// Sending_Done packets are accepted and ignored.
						break;

					case PacketCommands.Status:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got data but could not find corresponding transfer");
						}
						else
						{
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_ERROR);
							if (prop != null)
							{
								// Without an error property, error stays
								// default(FileTransferError).
								error = (FileTransferError)Enum.Parse (typeof (FileTransferError), prop.ValueString);
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_STATUS);
							if (prop != null)
							{
								remote_status = (FileTransferStatus)Enum.Parse (typeof (FileTransferStatus), prop.ValueString);
							}

							transfer.SetRemoteStatus (a_Sender, remote_status, error);
						}
						break;

					case PacketCommands.KeepAlive:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got keepalive but could not find corresponding transfer");
						}
						else
						{
							// Only refreshes the transfer's timeout; keep-alives carry no other
							// data.
							transfer.ResetTimeoutTimer ();
						}
						break;

					case PacketCommands.ListenFolder:
						prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
						if (prop != null)
						{
							path = prop.ValueString;
						}
						
						// A share name is mapped to its local folder; any other text is normalized
						// by CheckPath and watched as given.
						ShareItem item2 = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), path);
						if (item2 != null)
						{
							path = item2.Path;
						}
						else
						{
							path = ShareList.CheckPath (path);
						}

						m_Watcher.AddListener (a_Classroom, a_Dest, path, a_Sender);
						break;

					case PacketCommands.RemoveListenFolder:
						prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
						if (prop != null)
						{
							path = prop.ValueString;
						}

						// item2 is declared in the ListenFolder section and reused here, since all
						// switch sections share one scope.
						item2 = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), path);
						if (item2 != null)
						{
							path = item2.Path;
						}
						else
						{
							path = ShareList.CheckPath (path);
						}

						m_Watcher.RemoveListener (a_Classroom, a_Dest, path, a_Sender);
						break;

					case PacketCommands.FolderUpdated :
						prop = packet.GetType (RawPacket.PACKET_PROPERTY_PATH);
						if (prop != null)
						{
							path = prop.ValueString;
						}

						prop = packet.GetType (RawPacket.PROPERTY_EMPTY);
						if (prop != null)
						{
							// The sender sets this to true when the path is one of its share names
							// (see SendFolderUpdated).
							empty = prop.Get;
						}
						else
						{
							empty = false;
						}

						raise_eventFolderUpdated (
							new FolderUpdatedEventArgs (a_Classroom, a_Sender, path, empty));

						break;

					case PacketCommands.TransferMethod:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got transfer method but could not find corresponding transfer");
						}
						else
						{
							int port;
							string method = null;
							string ipaddr = null;

							// Despite the local names, method receives the address and ipaddr the
							// handshake string, matching how ClientsCollected fills these two
							// properties.
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_TRANSFER_METHOD);
							if (prop != null)
							{
								method = prop.ValueString;
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_HANDSHAKE);
							if (prop != null)
							{
								ipaddr = prop.ValueString;
							}

							prop = packet.GetType (RawPacket.PACKET_PROPERTY_IP_PORT);
							if (prop != null)
							{
								port = prop.ValueInt;
							}
							else
							{
								// Without a port, the multicast port from Settings is used.
								port = Settings.MulticastPort;
							}

							prop = packet.GetType (RawPacket.PROPERTY_USE_MULTICAST);
							// Multicast is assumed unless the packet says otherwise.
							bool usemulticast = true;

							if (prop != null)
							{
								usemulticast = prop.Get;
							}
							
							transfer.IP = method;
							transfer.Port = port;
							transfer.UseMulticast = usemulticast;
							transfer.HandshakeString = ipaddr;
							// The receiver now connects or joins using the address, port and
							// handshake just stored.
							transfer.StartNetworking ();							
						}						
						break;

					case PacketCommands.MaxTransferRate:
						if (transfer == null)
						{
							Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
								"Error! Got data but could not find corresponding transfer");
						}
						else
						{
							prop = packet.GetType (RawPacket.PACKET_PROPERTY_MAX_TRANSFER_RATE);
							if (prop != null)
							{
								int rate = Convert.ToInt32 (prop.Value);
								transfer.MaxRate = rate;
							}
						}						
						break;
				}
			}
			catch (Exception exc)
			{
				// Any failure is logged with the numeric command, and the transfer found or
				// created so far is aborted.
				exception = exc;
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
					String.Format("Exception while handling {0}. Message: {1}", (int)cmd, exception));
				if (transfer != null)
				{
					transfer.Abort ();

				}				
			}
		}
		#endregion

		/// <summary>
		/// Process received data. Reformats data to byte arrays and calls 
		/// the appropriate PassData(object,object,object,byte[],int) method.
		/// </summary>
		/// <param name="a_Classroom">Classroom of Sender.</param>
		/// <param name="a_Dest">Destination id.</param>
		/// <param name="a_Sender">Sender id.</param>
		/// <param name="a_Data">Data.</param>
		#region public void PassData(object a_Classroom,object a_Dest,object a_Sender,object a_Data)
		public void PassData (object a_Classroom, object a_Dest, object a_Sender, object a_Data)
		{
			if (a_Classroom == null || a_Dest == null || a_Sender == null || a_Data == null)
			{
				throw new System.ArgumentNullException ();
			}

			byte[] tmp;
			// Only byte arrays are accepted; the whole array is passed as the packet length.
			tmp = a_Data as byte[];

			if (tmp == null)
			{
				throw new System.NotSupportedException ("Data must be a byte array");
			}

			PassData (a_Classroom, a_Dest, a_Sender, tmp, tmp.Length);
		}
		#endregion

		/// <summary>
		/// Aborts all file transfers to the given ip. Useful when a client leaves (socket)
		/// </summary>
		/// <param name="a_IP">IP</param>
		#region public void AbortTransfer (string a_IP)
		public void AbortTransfer (string a_IP)
		{
			ArrayList tarray;
			tarray = m_Transfers;
			FileTransfer transfer;
			if (tarray != null)
			{
				lock (tarray)
				{
					for (int i = m_Transfers.Count - 1; i >= 0; i--)
					{
						transfer = m_Transfers[i] as FileTransfer;
						// Every transfer whose IP equals a_IP is aborted, scanning from the end so
						// removals do not shift unvisited entries.
						if (transfer.IP.Equals(a_IP))
						{
							transfer.Abort (true);
						}
					}
				}
			}
		}
		#endregion


		//
		// Public methods
		//
	
		///<summary>
		/// Add a new share to be shared
		///</summary>
		#region public void Share(object a_Classroom,object a_Dest,string a_Path,string a_Name,int a_AccessRights)
		public void Share (object a_Classroom, object a_Dest, string a_Path, string a_Name, int a_AccessRights)
		{
			ShareItem item = null;
			Exception exception = null;

			try
			{
				// A null or empty path is ignored without error.
				if (a_Path != null && a_Path.Equals ("") == false)
				{
					Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
						String.Format ("Share: to {0}, path {1}, name: {2}", 
						a_Dest.ToString (), a_Path, a_Name));

					item = new ShareItem (a_Path, a_Name, a_AccessRights);
					// The share is visible only to requests from this classroom and destination
					// pair.
					item.AddCompareObject (new ShareCompareObject (a_Classroom, a_Dest));
					m_Shares.Add (item);
				}
			}
			catch (Exception exc)
			{
				exception = exc;
				// Failures are logged and swallowed, so the caller gets no sign that the share was
				// not added.
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " + exception);				
			}
		}
		#endregion

		///<summary>
		///Remove a share from shares
		///</summary>
		#region public void RemoveShare(object a_Classroom,object a_Dest,string a_Name)
		public void RemoveShare (object a_Classroom, object a_Dest, string a_Name)
		{
			Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
				String.Format ("Remove share: to {0}, name: {1}",
				a_Dest.ToString (), a_Name));

			// A probe item carrying just the name and the scope is passed to m_Shares.Remove to
			// pick the share to drop.
			ShareItem item = new ShareItem (null, a_Name, 0);
			item.AddCompareObject (
				new ShareCompareObject (a_Classroom, a_Dest));

			m_Shares.Remove (item);
		}
		#endregion

		///<summary>
		///List server that have been shared.
		///</summary>
		#region public void ListShares(object a_Classroom,object a_Dest,object a_SendTo)
		public void ListShares (object a_Classroom, object a_Dest, object a_SendTo)
		{
			ShareItem[] shares =
				m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest));
			RawPacket packet;
			RawPacket.Property prop;
			packet = new RawPacket ();
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.ShareList);
			packet.Add (prop);
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Send);
			packet.Add (prop);
			// Count first, then name and rights per share, the layout that PassData's ShareList
			// case reads back by position.
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME, shares.Length);
			packet.Add (prop);

			for (int i = 0; i < shares.Length; i++)
			{
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, shares [i].Name);
				packet.Add (prop);

				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_FILTERTYPE, shares [i].AccessRights);
				packet.Add (prop);
			}

			// The list is scoped by a_Dest but delivered to a_SendTo, the peer that asked.
			m_Owner.SendData (a_Classroom, a_SendTo, packet.Data, Misc.PacketClass);
		}
		#endregion

		public ShareItem GetLocalShare (object a_Classroom, object a_Dest, string a_Path)
		{
			// Any null argument throws ArgumentNullException; otherwise the result is what
			// GetShare finds among the shares of this scope.
			if (a_Classroom != null && a_Dest != null && a_Path != null)
			{
				return m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)),
					a_Path);
			}

			throw new ArgumentNullException ();
		}

		///<summary>
		///Request a list of shared share.
		///</summary>
		#region public void GetShareList(object a_Classroom,object a_Dest)
		public void GetShareList (object a_Classroom, object a_Dest)
		{
			if (a_Classroom != null && a_Dest != null)
			{
				RawPacket packet = new RawPacket ();
				RawPacket.Property prop;
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.ShareList);
				packet.Add (prop);
				// Receive type marks a request; the peer answers with a Send-type ShareList
				// packet.
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Receive);
				packet.Add (prop);

				m_Owner.SendData (a_Classroom, a_Dest, packet.Data, Misc.PacketClass);
			}
			else
			{
				throw new System.ArgumentNullException ();
			}
		}
		#endregion

		///<summary>
		///list shared folder's content
		///</summary>
		#region public void GetShareFileList(object a_Classroom,object a_Dest,string a_Path)
		public void GetShareFileList (object a_Classroom, object a_Dest, string a_Path)
		{
			if (a_Classroom != null && a_Dest != null)
			{
				RawPacket packet = new RawPacket ();
				RawPacket.Property prop;
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.ShareFileList);
				packet.Add (prop);
				// Receive type marks a request; the answer comes back through ListShareFiles as a
				// Send-type packet.
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Receive);
				packet.Add (prop);
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, a_Path);
				packet.Add (prop);

				m_Owner.SendData (a_Classroom, a_Dest, packet.Data, Misc.PacketClass);
			}
			else
			{
				throw new System.ArgumentNullException ();
			}
		}
		#endregion

		///<summary>
		///Send a file. The receivers answer the New packet; the sending thread collects them and
		///sends the file over TCP to a single receiver, else by multicast to a_IP.
		///</summary>
		/// <param name="a_Classroom">Classroom to send to.</param>
		/// <param name="a_Dest">ID to send to.</param>
		/// <param name="a_RemotePath">Receivers' share to save into, or null to let them choose.</param>
		/// <param name="a_File">Full path of the file.</param>
		/// <param name="a_IP">Multicast group of the data.</param>
		/// <param name="a_Tag">The application's tag, carried to the receivers.</param>
		#region public void Send(object a_Classroom,object a_Dest,string a_RemotePath,string a_File,string a_IP,object a_Tag)
		public void Send (object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
		{
			FileTransfer transfer = null;
			RawPacket packet;
			Exception exception = null;
			int id;

			try
			{
				// The id counter is advanced under m_Monitor because NextId has no lock of its
				// own.
				lock (m_Monitor)
				{
					id = NextId ();
				}

				transfer = FileTransfer.InitSending (this, a_Classroom, a_Dest, a_File, id);
				transfer.IP = a_IP;
				transfer.Tag = a_Tag;
				// The file is opened before the packet is built so transfer.Length is known for
				// the announcement.
				transfer.OpenFile ();
				// The SHA1 hash of the file is sent in the New packet and stored on the receiving
				// transfer.
				transfer.Hash = Misc.GetSHA1Hash (a_File);
				// Receivers that answer while the transfer is in this phase are the ones it sends to.
				transfer.Phase = FileTransferPhase.CollectClients;
				AddTransfer (transfer);

				packet = new RawPacket ();
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.New));
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Send));
				// Receivers read this as their remote id, so later packets from them can name this
				// transfer by MyId.
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, transfer.MyId));
				// Only the file name travels; the local folder stays on this side.
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_FILENAME, Misc.GetFileName (a_File)));
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_DATA_LENGTH, transfer.Length));
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_HASH, transfer.Hash));
				if (a_RemotePath != null)
				{
					packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, a_RemotePath));
				}
				AddTag (packet, a_Tag);

				SendPacket (a_Classroom, a_Dest, packet);

				raise_eventStartTransfer (new StartTransferEventArgs (transfer));

				// Starts the sending thread.
				transfer.Continue (false);
			}
			catch (Exception exc)
			{
				exception = exc;
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
					String.Format ("Send of {0} failed: {1}", a_File, exception));
				if (transfer != null)
				{
					// On failure the transfer is removed again, which also closes it.
					RemoveTransfer (transfer);
				}
			}
		}
		#endregion

		///<summary>
		///Get a file from a share of a_Dest, which sends it back as a transfer of its own.
		///</summary>
		/// <param name="a_Classroom">Classroom to ask in.</param>
		/// <param name="a_Dest">ID to get the file from.</param>
		/// <param name="a_RemotePath">Name of the share.</param>
		/// <param name="a_File">File name in the share.</param>
		/// <param name="a_IP">Multicast group of the data.</param>
		/// <param name="a_Tag">The application's tag, carried back with the file.</param>
		#region public void Get(object a_Classroom,object a_Dest,string a_RemotePath,string a_File,string a_IP,object a_Tag)
		public void Get (object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
		{
			RawPacket packet = new RawPacket ();
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.New));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Receive));
			// The path is the name of a share on a_Dest, checked there by the New Receive branch
			// of PassData.
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, a_RemotePath));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_FILENAME, a_File));
			if (a_IP != null)
			{
				// The group travels as the transfer method, which the remote side passes as a_IP
				// to its own Send.
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TRANSFER_METHOD, a_IP));
			}
			AddTag (packet, a_Tag);

			SendPacket (a_Classroom, a_Dest, packet);
		}
		#endregion

		/// <summary>
		/// Tells a_Dest that the transfer of a_Filename failed.
		/// </summary>
		#region private void SendError(object a_Classroom,object a_Dest,string a_Filename,FileTransferType a_Type,object a_Tag,FileTransferError a_Error)
		private void SendError (object a_Classroom, object a_Dest, string a_Filename, FileTransferType a_Type, object a_Tag,
			FileTransferError a_Error)
		{
			Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
				String.Format ("Sending error: file: {0}, error: {1}", a_Filename, a_Error));

			RawPacket packet = new RawPacket ();
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.Error));
			// The type tells the receiver whether to build a sending or a receiving placeholder
			// for the error.
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, a_Type));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_FILENAME, a_Filename));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_ERROR, a_Error));
			AddTag (packet, a_Tag);

			SendPacket (a_Classroom, a_Dest, packet);
		}
		#endregion

		/// <summary>
		/// Sends a_SendTo the files of the share a_Path; a path that names no share gets no files.
		/// </summary>
		#region private void ListShareFiles(object a_Classroom,object a_Dest,string a_Path,object a_SendTo)
		private unsafe void ListShareFiles (object a_Classroom, object a_Dest, string a_Path, object a_SendTo)
		{
			ShareItem item = null;
			FileInfo[] files = null;
			Exception exception = null;

			if (a_Path != null)
			{
				// A null path skips the lookup, so the reply carries no files and reports the
				// share as not found.
				item = GetLocalShare (a_Classroom, a_Dest, a_Path);
			}

			if (item != null)
			{
				try
				{
					// A failure to list the folder is logged, and the reply is still sent, without
					// data.
					files = FileList.Get (item.Path);
				}
				catch (Exception exc)
				{
					exception = exc;
					Logger.LoggerClient.Log.LogInformation("File", "FILE: " + exception);
				}
			}

			RawPacket packet = new RawPacket ();
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.ShareFileList));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Send));
			packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, a_Path));
			// True when the share was found, the flag the requester reads in its ShareFileList
			// case.
			packet.Add (new RawPacket.Property (RawPacket.PROPERTY_EMPTY, item != null));
			if (files != null)
			{
				int len;
				// Serialize reports the used length through the pointer; only the first len bytes
				// are placed in the packet.
				byte[] data = Misc.Serialize (files, &len);
				packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_DATA, data, 0, len));
			}

			m_Owner.SendData (a_Classroom, a_SendTo, packet.Data, Misc.PacketClass);
		}
		#endregion

		/// <summary>
		/// Adds the tag to a packet: serialized, or as it came when this side could not read it.
		/// </summary>
		#region private void AddTag(RawPacket a_Packet,object a_Tag)
		private unsafe void AddTag (RawPacket a_Packet, object a_Tag)
		{
			// A raw property is a tag this side could not deserialize; its original bytes are
			// copied as they came.
			RawPacket.Property prop = a_Tag as RawPacket.Property;

			if (prop != null)
			{
				a_Packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TAG,
					prop.OriginalData, prop.DataIndex, prop.DataLength));
			}
			else if (a_Tag != null)
			{
				int len;
				// Any other non-null tag is serialized; a null tag adds nothing.
				byte[] data = Misc.Serialize (a_Tag, &len);
				a_Packet.Add (new RawPacket.Property (RawPacket.PACKET_PROPERTY_TAG, data, 0, len));
			}
		}
		#endregion

		/// <summary>
		/// Watch folder. Updates are sent to all who are listening.
		/// </summary>
		/// <param name="a_Classroom">Student classroom.</param>
		/// <param name="a_Dest">Student id.</param>
		/// <param name="a_Path">Path in remote server.</param>
		#region public void WatchFolder (object a_Classroom, object a_Dest, string a_Path)
		public void WatchFolder (object a_Classroom, object a_Dest, string a_Path)
		{
			string path;

			// A share name is mapped to its local folder, otherwise the path is normalized and
			// watched as given.
			ShareItem item = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), a_Path);

			if (item != null)
			{
				path = item.Path;
			}
			else
			{
				path = ShareList.CheckPath (a_Path);
			}
			m_Watcher.AddFolder (a_Classroom, a_Dest, path);
		}
		#endregion

		/// <summary>
		/// Remove folder from watch list (no-one is listening).
		/// </summary>
		/// <param name="a_Classroom">Student classroom.</param>
		/// <param name="a_Dest">Student id.</param>
		/// <param name="a_Path">Path in remote server.</param>
		#region public void RemoveWatchFolder (object a_Classroom, object a_Dest, string a_Path)
		public void RemoveWatchFolder (object a_Classroom, object a_Dest, string a_Path)
		{
			string path;
			// The same share-or-path mapping as WatchFolder, so the folder removed matches the one
			// added.
			ShareItem item = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), a_Path);

			if (item != null)
			{
				path = item.Path;
			}
			else
			{
				path = ShareList.CheckPath (a_Path);
			}
			m_Watcher.RemoveFolder (a_Classroom, a_Dest, path);
		}
		#endregion

		/// <summary>
		/// Listen to folder. Updates are sent to the requestor.
		/// </summary>
		/// <param name="a_Classroom">Student classroom.</param>
		/// <param name="a_Dest">Student id.</param>
		/// <param name="a_Listener">Listener id</param>
		/// <param name="a_RemotePath">Path in remote server.</param>
		#region public void ListenFolder (object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		public void ListenFolder (object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		{
			string path;
			// The listener is registered on the local folder behind the share name, or on the
			// normalized path.
			ShareItem item = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), a_RemotePath);

			if (item != null)
			{
				path = item.Path;
			}
			else
			{
				path = ShareList.CheckPath (a_RemotePath);
			}
			m_Watcher.AddListener (a_Classroom, a_Dest, path, a_Listener);
		}
		#endregion

		/// <summary>
		/// Remove listen folder. Listener is deleted from the listener's list. If the list is empty, the folder is
		/// removed from watch list.
		/// </summary>
		/// <param name="a_Classroom">Student classroom.</param>
		/// <param name="a_Dest">Student id.</param>
		/// <param name="a_Listener">Listener id.</param>
		/// <param name="a_RemotePath">Path in remote server.</param>
		#region public void RemoveListenFolder (object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		public void RemoveListenFolder (object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		{
			string path;
			// Mapped the same way as ListenFolder so the listener is found on the same folder.
			ShareItem item = m_Shares.GetShare (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), a_RemotePath);

			if (item != null)
			{
				path = item.Path;
			}
			else
			{
				path = ShareList.CheckPath (a_RemotePath);
			}

			m_Watcher.RemoveListener (a_Classroom, a_Dest, path, a_Listener);
		}
		#endregion

		/// <summary>
		/// Get missing packets and send request to file sender.
		/// </summary>
		/// <param name="a_Transfer">Transfer whose missing packets are requested.</param>
		#region public virtual void GetMissingPackets(FileTransfer a_Transfer)
		public virtual void GetMissingPackets (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			ArrayList missing;

			// The tracker supplies the gaps still missing in the received data.
			missing = a_Transfer.Tracker.GetMissing ();

			// Nothing is sent when no gaps remain.
			if (missing.Count != 0)
			{
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " +
					String.Format ("Request missing pieces: file: {0}, pieces: {1}", Misc.GetFileName (a_Transfer.Filename),
					missing.Count));

				RawPacket packet = new RawPacket ();

				RawPacket.Property prop;
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.Missing);
				packet.Add (prop);

				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, FileTransferType.Receive);
				packet.Add (prop);

				// this is the sender's id
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
				packet.Add (prop);

				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DEST_ID, a_Transfer.RemoteId);
				packet.Add (prop);

				// The count goes under the SRC_SHARE_NAME key, the slot the sender's Missing case
				// reads as the pair count.
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SRC_SHARE_NAME, missing.Count);
				packet.Add (prop);

				for (int i = 0; i < missing.Count; i++)
				{
					Missing item = missing[i] as Missing;

					// Keys are reused as slots: position under COMPRESSED and length under
					// DATA_LENGTH; the reader goes by position in the packet, not by key.
					prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_COMPRESSED, item.Pos);	// pos
					packet.Add (prop);

					prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DATA_LENGTH, item.Len);		// size
					packet.Add (prop);
				}

				// The request goes back to the peer that sent this transfer.
				object dest = a_Transfer.Sender;
				object classroom = a_Transfer.Classroom;
			

				m_Owner.SendData (classroom, dest, packet.Data, Misc.PacketClass);
			}
		}
		#endregion


		// Events
		//

		public event FileUtilFolderShare eventFolderShare;
		public event FileUtilFileListReceived eventFileListReceived;
		public event FileUtilShareListReceived eventShareListReceived;
		public event FileUtilStartTransfer eventStartTransfer;
		public event FileUtilFolderUpdated eventFolderUpdated;

		/// <summary>
		/// Handle eventFolderShare event
		/// </summary>
		#region protected void raise_eventFolderShare (FolderShareEventArgs a_Args)
		protected void raise_eventFolderShare (FolderShareEventArgs a_Args)
		{
			// Copying the delegate first guards the call against a handler removed in between.
			FileUtilFolderShare eventHandler = eventFolderShare;

			if (eventHandler != null)
			{
				eventHandler (a_Args);
			}
		}
		#endregion

		/// <summary>
		/// Handle eventFileListReceived event
		/// </summary>
		#region protected void raise_eventFileListReceived (FileUtilFileListReceivedEventArgs a_Args)
		protected void raise_eventFileListReceived (FileListReceivedEventArgs a_Args)
		{
			FileUtilFileListReceived eventHandler = eventFileListReceived;

			if (eventHandler != null)
			{
				eventHandler (a_Args);
			}
		}
		#endregion

		/// <summary>
		/// Handle eventShareListReceived event
		/// </summary>
		#region protected void raise_eventShareListReceived (FileUtilShareListReceivedEventArgs a_Args)
		protected void raise_eventShareListReceived (ShareListReceivedEventArgs a_Args)
		{
			FileUtilShareListReceived eventHandler = eventShareListReceived;

			if (eventHandler != null)
			{
				eventHandler (a_Args);
			}
		}
		#endregion

		#region protected void raise_eventStartTransfer (StartTransferEventArgs a_Args)
		protected void raise_eventStartTransfer (StartTransferEventArgs a_Args)
		{
			FileUtilStartTransfer eventHandler = eventStartTransfer;

			if (eventHandler != null)
			{
				eventHandler (a_Args);
			}
		}
		#endregion

		#region protected void raise_eventFolderUpdated (FolderUpdatedEventArgs a_Args)
		protected void raise_eventFolderUpdated (FolderUpdatedEventArgs a_Args)
		{
			FileUtilFolderUpdated eventHandler = eventFolderUpdated;

			if (eventHandler != null)
			{
				eventHandler (a_Args);
			}
		}
		#endregion

#region IFileTransferOwner Members

		#region public virtual void SendAbort(FileTransfer a_Transfer,object a_Dest)
		public virtual void SendAbort (FileTransfer a_Transfer, object a_Dest)
		{
			// Same Abort command, but to an explicitly given peer instead of the transfer's remote
			// end.
			SendCommand (a_Transfer, a_Dest, PacketCommands.Abort);
		}
		#endregion

		#region public virtual void SendAbort (FileTransfer a_Transfer)
		public virtual void SendAbort (FileTransfer a_Transfer)
		{
			SendCommand (a_Transfer, FileTransfer.GetRemoteEnd (a_Transfer), PacketCommands.Abort);
		}
		#endregion

		#region public virtual void SendPause (FileTransfer a_Transfer)
		public virtual void SendPause (FileTransfer a_Transfer)
		{
			SendCommand (a_Transfer, FileTransfer.GetRemoteEnd (a_Transfer), PacketCommands.Pause);
		}
		#endregion

		#region public virtual void SendContinue (FileTransfer a_Transfer)
		public virtual void SendContinue (FileTransfer a_Transfer)
		{
			SendCommand (a_Transfer, FileTransfer.GetRemoteEnd (a_Transfer), PacketCommands.Continue);
		}
		#endregion

		#region public virtual void SendData(FileTransfer a_Transfer,byte[] a_Data,int a_Length,int a_Position)
		public virtual void SendData (FileTransfer a_Transfer, byte[] a_Data, int a_Length, int a_Position)
		{
			// Any call throws; this class sends no file data as packets.
			throw new System.Exception ("Sending data with RawPacket is not supported!");
		}
		#endregion

		#region public virtual void Abort(FileTransfer a_Transfer)
		public virtual void Abort (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			// A transfer that is already aborted is not aborted twice, but it is still removed
			// from the list.
			if (a_Transfer.Status != FileTransferStatus.Aborted)
			{
				a_Transfer.Abort ();
			}

			RemoveTransfer (a_Transfer);
		}
		#endregion

		#region public virtual void Completed(FileTransfer a_Transfer)
		public virtual void Completed (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			// Removal also closes the transfer through RemoveTransfer.
			RemoveTransfer (a_Transfer);
		}
		#endregion

		#region public virtual void ClientsCollected(FileTransfer a_Transfer)
		public virtual void ClientsCollected (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet;
			RawPacket.Property prop;
			String ipaddr = null;
			int port = -1;

			// if there is only 1 receiver, use tcp/ip
			if (TransferReceiver.GetClientsWith (a_Transfer.Receivers, FileTransferStatus.Receiving).Count == 1)
			{
				a_Transfer.UseMulticast = false;

				// The first IPv4 address of this host is the address the receiver connects to.
				IPHostEntry entry = Dns.GetHostEntry (System.Net.Dns.GetHostName ());
				for (int i = 0; i < entry.AddressList.Length; i++)
				{
					IPAddress addr = entry.AddressList[i];

					if (addr.AddressFamily == AddressFamily.InterNetwork)
					{
						ipaddr = addr.ToString ();
						break;
					}
				}

				// The handshake is the counter's decimal text, e.g. "0" for the first TCP send,
				// which the listener thread compares against.
				a_Transfer.HandshakeString = Convert.ToString (m_HandshakeCounter++);

				// port stays -1 when the listener cannot be opened.
				StartListen (ref port);

				if (port == -1)
				{
					// aborting transfer
					SendError (a_Transfer.Classroom, a_Transfer.Destination, a_Transfer.Filename,
						a_Transfer.Type, a_Transfer.Tag, FileTransferError.SocketOpenFailed);
					RemoveTransfer (a_Transfer);
					return;
				}
				a_Transfer.Port = port;
				
				// Without an IPv4 address there is nothing to tell the receiver, so the transfer
				// is dropped the same way.
				if (ipaddr == null)
				{
					// aborting transfer
					SendError (a_Transfer.Classroom, a_Transfer.Destination, a_Transfer.Filename,
						a_Transfer.Type, a_Transfer.Tag, FileTransferError.SocketOpenFailed);
					RemoveTransfer (a_Transfer);
					return;
				}
			}
			else
			{
				a_Transfer.UseMulticast = true;
				// Multicast sends go to the group given to Send.
				ipaddr = a_Transfer.IP;
			}
			
			// Networking starts before the receivers are told how to connect.
			a_Transfer.StartNetworking ();

			packet = new RawPacket ();
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.TransferMethod);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DEST_ID, a_Transfer.RemoteId);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PROPERTY_USE_MULTICAST, a_Transfer.UseMulticast);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_HANDSHAKE, a_Transfer.HandshakeString);
			packet.Add (prop);
			
			// The address travels under TRANSFER_METHOD and the handshake under HANDSHAKE, as
			// PassData's TransferMethod case reads them.
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TRANSFER_METHOD, ipaddr);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_IP_PORT, a_Transfer.Port);
			packet.Add (prop);
			
			// The port logged is the listener port, which stays -1 for multicast.
			Logger.LoggerClient.Log.LogInformation("File", "FILE: " + String.Format (
				"Sending transfer format: {0} {1} port:{2}", 
				(a_Transfer.UseMulticast ? "Multicast" : "TCP"), ipaddr, port));

			m_Owner.SendData (a_Transfer.Classroom, a_Transfer.Destination, packet.Data, Misc.PacketClass);			
		}
		#endregion

		#region public void SendCommand(FileTransfer a_Transfer,object a_Dest,PacketCommands a_Cmd)
		public void SendCommand (FileTransfer a_Transfer, object a_Dest, PacketCommands a_Cmd)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet = new RawPacket ();

			RawPacket.Property prop;
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)a_Cmd);
			packet.Add (prop);
			
			// Ids are written from this side's view; the receiver swaps them when reading, so its
			// lookup finds the transfer by MyId.
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DEST_ID, a_Transfer.RemoteId);
			packet.Add (prop);
			
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, a_Transfer.Type);
			packet.Add (prop);

			object classroom = a_Transfer.Classroom;

			m_Owner.SendData (classroom, a_Dest, packet.Data, Misc.PacketClass);
		}
		#endregion

		#region public void SendCommand(FileTransfer a_Transfer,PacketCommands a_Cmd)
		public void SendCommand (FileTransfer a_Transfer, PacketCommands a_Cmd)
		{
			SendCommand (a_Transfer, FileTransfer.GetRemoteEnd (a_Transfer), a_Cmd);
		}
		#endregion

		#region public virtual void SendStatus(FileTransfer a_Transfer,FileTransferStatus a_Status)
		public virtual void SendStatus (FileTransfer a_Transfer, FileTransferStatus a_Status)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet = new RawPacket ();

			RawPacket.Property prop;
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.Status);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DEST_ID, a_Transfer.RemoteId);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, a_Transfer.Type);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_STATUS, a_Status);
			packet.Add (prop);

			// The error property is included only when the transfer holds an error.
			if (a_Transfer.Error != FileTransferError.NoError)
			{
				prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_ERROR, a_Transfer.Error);
				packet.Add (prop);
			}

			object dest = FileTransfer.GetRemoteEnd (a_Transfer);
			object classroom = a_Transfer.Classroom;

			m_Owner.SendData (classroom, dest, packet.Data, Misc.PacketClass);
			
			// After a terminal status has been sent, the transfer leaves the active list and is
			// closed.
			if (a_Status == FileTransferStatus.Aborted || a_Status == FileTransferStatus.Completed)
			{
				RemoveTransfer (a_Transfer);
			}
		}
		#endregion

		#region public virtual void SendKeepAlive(FileTransfer a_Transfer)
		public virtual void SendKeepAlive (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet = new RawPacket ();

			RawPacket.Property prop;
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.KeepAlive);
			packet.Add (prop);

			// Only SOURCE_ID is sent, so the receiver matches by RemoteId together with the sender
			// in GetTransfer.
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
			packet.Add (prop);

			object dest = FileTransfer.GetRemoteEnd (a_Transfer);
			object classroom = a_Transfer.Classroom;

			m_Owner.SendData (classroom, dest, packet.Data, Misc.PacketClass);
		}
		#endregion

		#region public virtual void SendFolderUpdated (object a_Classroom, object a_Dest, object a_Receiver, string a_Path)
		public virtual void SendFolderUpdated (object a_Classroom, object a_Dest, object a_Receiver, string a_Path)
		{
			RawPacket packet;
			RawPacket.Property prop;

			packet = new RawPacket ();
			
			string path;
			bool isshare;

			ShareItem item;
			// The path is normalized before the reverse lookup from folder to share.
			string patha = ShareList.CheckPath (a_Path);

			item = m_Shares.GetShareByPath (m_Shares.GetShares (new ShareCompareObject (a_Classroom, a_Dest)), patha);

			if (item != null)
			{
				// A watched share folder is reported by its share name, so the receiver sees the
				// name it asked for.
				path = item.Name;
				isshare = true;
			}
			else
			{
				path = patha;
				isshare = false;
			}

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.FolderUpdated);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_PATH, path);
			packet.Add (prop);

			// The flag carries whether the path is a share name, not whether the folder is empty.
			prop = new RawPacket.Property (RawPacket.PROPERTY_EMPTY, isshare);
			packet.Add (prop);
				
			m_Owner.SendData (a_Classroom, a_Receiver, packet.Data, Misc.PacketClass);
		}
#endregion

		#region public virtual void SendGetMissing (FileTransfer a_Transfer)
		public virtual void SendGetMissing (FileTransfer a_Transfer)
		{
			SendCommand (a_Transfer, FileTransfer.GetRemoteEnd (a_Transfer), PacketCommands.Missing);
		}
		#endregion

		#region public virtual void SendMaxRate(FileTransfer a_Transfer,int a_Rate)
		public virtual void SendMaxRate (FileTransfer a_Transfer, int a_Rate)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			RawPacket packet = new RawPacket ();

			RawPacket.Property prop;
			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_CMD, (int)PacketCommands.MaxTransferRate);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_SOURCE_ID, a_Transfer.MyId);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_DEST_ID, a_Transfer.RemoteId);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_TYPE, a_Transfer.Type);
			packet.Add (prop);

			prop = new RawPacket.Property (RawPacket.PACKET_PROPERTY_MAX_TRANSFER_RATE, a_Rate);
			packet.Add (prop);

			object dest = FileTransfer.GetRemoteEnd (a_Transfer);
			object classroom = a_Transfer.Classroom;

			m_Owner.SendData (classroom, dest, packet.Data, Misc.PacketClass);
		}
		#endregion

		#region public virtual object LockObject {get;}
		public virtual object LockObject
		{
			get
			{
				// Transfers get the same monitor that guards listener start-up and id allocation.
				return m_Monitor;
			}
		}
		#endregion
	#endregion

		/// <summary>
		/// Add specified transfer to list of active transfers.
		/// </summary>
		/// <param name="a_Transfer">Added file transfer.</param>
		#region public void AddTransfer (FileTransfer a_Transfer)
		public void AddTransfer (FileTransfer a_Transfer)
		{
			lock (m_Transfers)
			{
				m_Transfers.Add (a_Transfer);
			}

			// Checked after the lock is released; CheckListenerThreadNeed takes the list lock
			// itself.
			CheckListenerThreadNeed ();
		}
		#endregion

		/// <summary>
		/// Remove specified transfer from list of active transfers.
		/// </summary>
		/// <param name="a_Transfer">File transfer.</param>
		#region public virtual void RemoveTransfer (FileTransfer a_Transfer)
		public virtual void RemoveTransfer (FileTransfer a_Transfer)
		{
			if (a_Transfer == null)
			{
				throw new System.ArgumentNullException ();
			}

			// The transfer is closed even when it is no longer in the list.
			a_Transfer.Close ();
			Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "Transfer closed");

			ArrayList tarray;
			tarray = m_Transfers;
			if (tarray != null)
			{
				lock (tarray)
				{
					// Removing an entry that is not listed is skipped, so a second removal only
					// logs the close.
					if (m_Transfers.Contains (a_Transfer))
					{
						m_Transfers.Remove (a_Transfer);
						Logger.LoggerClient.Log.LogInformation("File", "FILE: " + "Transfer removed");
					}
				}
			}
		}
		#endregion

		public void CheckListenerThreadNeed ()
		{
			// Stop listening, if not needed
			
			lock (m_Transfers)
			{
				int i;
				FileTransfer trans;
				bool need = false;

				for (i = 0; i < m_Transfers.Count; i++)
				{
					trans = (m_Transfers [i] as FileTransfer);
					// A listener is needed while some TCP send transfer has no socket yet.
					if (trans.UseMulticast == false &&
						trans.Type == FileTransferType.Send &&
						trans.SocketInterface == null)
					{
						need = true;
						break;
					}
				}

				if (need == true)
				{
					int port = -1;
					// The port found is not needed here; the call only makes sure the listener
					// runs.
					StartListen (ref port);
				}
				else
				{
					// With no such transfer, listening stops, which also ends the accept loop.
					StopListen ();
				}
			}
		}

		/// <summary>
		/// Gets active transfer object by transfer.myid or transfer.remoteid.
		/// One of the parameters must be valid id, the other must be -1 (not valid id).
		/// </summary>
		/// <param name="a_MyId">Local id.</param>
		/// <param name="a_RemoteId">Remote id.</param>
		/// <param name="a_Sender">Sender id (used to verify that we have the correct file transfer).</param>
		#region private FileTransfer GetTransfer(Int32 a_MyId,Int32 a_RemoteId,object a_Sender)
		private FileTransfer GetTransfer (int a_MyId, int a_RemoteId, object a_Sender)
		{
			// Packets without any id, such as a Get request, match no transfer.
			if (a_MyId == -1 && a_RemoteId == -1)
			{
				return null;
			}


			ArrayList tarray;
			tarray = m_Transfers;
			if (tarray != null)
			{
				lock (tarray)
				{
					for (int i = 0; i < m_Transfers.Count; i++)
					{
						FileTransfer trans = (m_Transfers [i] as FileTransfer);

						// A local id is unique here, so a MyId match alone is enough.
						if (a_MyId != -1)
						{
							if (trans.MyId != a_MyId)
							{
								continue;
							}
							else
							{
								return trans;
							}
						}
						else if (a_RemoteId != -1)
						{
							// A remote id alone can repeat across peers, so the sender must match
							// as well.
							if (trans.RemoteId == a_RemoteId && trans.Sender.Equals (a_Sender))
							{
								return trans;
							}
						}
					}
				}
			}
			
			return null;
		}

		#endregion
	#endregion

		#region IDisposable interface implementation
		/// <summary>
		/// Delegate types with the same signatures as Send, Get, AbortTransfer, Share and
		/// RemoveShare.
		/// </summary>
		public delegate void delegateSend (object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP,
			object a_Tag);

		public delegate void delegateGet (object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP,
			object a_Tag);

		public delegate void delegateAbortTransfer (string a_IP);
		public delegate void delegateShare (object a_Classroom, object a_Dest, string a_Path, string a_Name, int a_AccessRights);
		public delegate void delegateRemoveShare (object a_Classroom, object a_Dest, string a_Name);

		protected virtual void Dispose (bool a_Disposing)
		{
			// Cleanup runs only for an explicit dispose, when a_Disposing is true.
			if (a_Disposing)
			{
				Cleanup ();
			}
		}

		public void Dispose ()
		{
			// Call the private Dispose(bool) helper method.
			// Indicate that the instance has been disposed.

			Dispose (true);

			// Take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.

			System.GC.SuppressFinalize (this);
		}
		#endregion
	}
}

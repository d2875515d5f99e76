using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Roundabout.Configuration;
using Roundabout.Util;

namespace Roundabout
{
	/// <summary>
	/// A member of the bus. Connect joins the server at an address (on Settings.Port) from a
	/// thread of its own, which keeps trying until the server answers, raises Connected, then
	/// raises the events of what arrives, and raises Disconnected when the connection ends. It
	/// does not reconnect by itself: a caller that wants to calls Connect again.
	/// </summary>
	public class ConnectivityClient : IExtensionOwner, IDisposable
	{
		private readonly object m_Lock = new object();
		private readonly Dictionary<string, ExtensionInterface> m_Extensions = new Dictionary<string, ExtensionInterface>();
		private string m_strAddress;
		private int m_iSession;
		private TcpClient m_Socket;
		private NetworkStream m_Stream;
		private bool m_bWasConnected;
		private IClient m_Me;

		public event ClientEvents.ConnectedCallback Connected;
		public event ClientEvents.DisconnectedCallback Disconnected;
		public event ClientEvents.DataReceivedCallback DataReceived;
		public event ClientEvents.ClientChangedCallback ClientLeft;

		/// <summary>
		/// Told to the server when joining; other members see it in IClient.UserCustomInfo.
		/// </summary>
		public string UserCustomInfo { get; set; }

		/// <summary>
		/// This member as the server knows it, once connected.
		/// </summary>
		public IClient Me
		{
			get { return m_Me; }
		}

		/// <summary>
		/// Ends any connection of this client and starts joining the server at a_strAddress.
		/// </summary>
		public void Connect(string a_strAddress)
		{
			lock (m_Lock)
			{
				m_strAddress = a_strAddress;
				int iSession = ++m_iSession;
				CloseSocket();
				Thread thread = new Thread(() => Run(a_strAddress, iSession));
				thread.IsBackground = true;
				thread.Name = "Roundabout client";
				thread.Start();
			}
		}

		/// <summary>
		/// Ends the connection; a Connect after it is a new one, not a reconnection.
		/// </summary>
		public void Disconnect()
		{
			lock (m_Lock)
			{
				++m_iSession;
				m_bWasConnected = false;
				CloseSocket();
			}
		}

		/// <summary>
		/// Drops the connection and joins the same server again.
		/// </summary>
		public void Debug_ForceReconnect()
		{
			string strAddress;
			lock (m_Lock)
				strAddress = m_strAddress;
			if (strAddress != null)
				Connect(strAddress);
		}

		public void Dispose()
		{
			Disconnect();
		}

		/// <summary>
		/// The named channel of this client; the same object until it is released.
		/// </summary>
		public ExtensionInterface GetExtensionInterface(string a_strName)
		{
			lock (m_Extensions)
			{
				ExtensionInterface extension;
				if (!m_Extensions.TryGetValue(a_strName, out extension))
				{
					extension = new ExtensionInterface(a_strName, this);
					m_Extensions[a_strName] = extension;
				}
				return extension;
			}
		}

		/// <summary>
		/// Sends to the member with the id; nothing is sent while not connected.
		/// </summary>
		public void SendData(int a_iId, byte[] a_pData, int a_iLength)
		{
			((IExtensionOwner)this).SendData("", a_iId, a_pData, a_iLength);
		}

		/// <summary>
		/// Sends to every member of the group, this one too (SYNEVELCommonDefs.SYNEVEL_GROUP_ALL is
		/// everyone).
		/// </summary>
		public void SendDataToGroup(int a_iGroup, byte[] a_pData, int a_iLength)
		{
			Send(Wire.Message(MessageType.ToGroup, w => { w.Write(a_iGroup); w.Write(""); Wire.WriteData(w, a_pData, a_iLength); }));
		}

		public void SendDataToServer(byte[] a_pData, int a_iLength)
		{
			((IExtensionOwner)this).SendDataToServer("", a_pData, a_iLength);
		}

		void IExtensionOwner.SendData(string a_strExtension, int a_iId, byte[] a_pData, int a_iLength)
		{
			Send(Wire.Message(MessageType.ToClient, w => { w.Write(a_iId); w.Write(a_strExtension); Wire.WriteData(w, a_pData, a_iLength); }));
		}

		void IExtensionOwner.SendDataToServer(string a_strExtension, byte[] a_pData, int a_iLength)
		{
			Send(Wire.Message(MessageType.ToServer, w => { w.Write(a_strExtension); Wire.WriteData(w, a_pData, a_iLength); }));
		}

		void IExtensionOwner.Release(ExtensionInterface a_Extension)
		{
			lock (m_Extensions)
			{
				ExtensionInterface current;
				if (m_Extensions.TryGetValue(a_Extension.Name, out current) && current == a_Extension)
					m_Extensions.Remove(a_Extension.Name);
			}
		}

		private void Send(byte[] a_pMessage)
		{
			NetworkStream stream;
			lock (m_Lock)
				stream = m_Stream;
			if (stream == null)
				return;
			try
			{
				lock (stream)
					Wire.WriteFrame(stream, a_pMessage);
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void CloseSocket()
		{
			if (m_Socket != null)
				m_Socket.Close();
			m_Socket = null;
			m_Stream = null;
		}

		private void Run(string a_strAddress, int a_iSession)
		{
			TcpClient socket = null;
			while (true)
			{
				lock (m_Lock)
				{
					if (a_iSession != m_iSession)
						return;
				}
				socket = new TcpClient();
				try
				{
					socket.Connect(a_strAddress, Settings.Port);
					break;
				}
				catch (SocketException)
				{
					socket.Close();
					Thread.Sleep(500);
				}
			}

			bool bJoined = false;
			try
			{
				NetworkStream stream = socket.GetStream();
				// The join goes out before the stream is shared, so it is the first frame.
				Wire.WriteFrame(stream, Wire.Message(MessageType.Join, w =>
				{
					w.Write(Environment.UserName);
					w.Write(Environment.MachineName);
					w.Write(UserCustomInfo ?? "");
				}));
				lock (m_Lock)
				{
					if (a_iSession != m_iSession)
						return;
					m_Socket = socket;
					m_Stream = stream;
				}

				byte[] pFrame = Wire.ReadFrame(stream);
				if (pFrame == null || pFrame[0] != (byte)MessageType.Welcome)
					return;
				m_Me = Client.Read(new BinaryReader(new MemoryStream(pFrame, 1, pFrame.Length - 1)));

				bool bReconnected;
				lock (m_Lock)
				{
					bReconnected = m_bWasConnected;
					m_bWasConnected = true;
				}
				bJoined = true;
				ClientEvents.ConnectedCallback connected = Connected;
				if (connected != null)
					connected(bReconnected);

				while ((pFrame = Wire.ReadFrame(stream)) != null)
					Dispatch(pFrame);
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				lock (m_Lock)
				{
					if (m_Socket == socket)
					{
						m_Socket = null;
						m_Stream = null;
					}
				}
				socket.Close();
			}

			if (bJoined)
			{
				ClientEvents.DisconnectedCallback disconnected = Disconnected;
				if (disconnected != null)
					disconnected();
			}
		}

		private void Dispatch(byte[] a_pFrame)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(a_pFrame, 1, a_pFrame.Length - 1));
			switch ((MessageType)a_pFrame[0])
			{
				case MessageType.Data:
				{
					Client from = Client.Read(reader);
					string strExtension = reader.ReadString();
					byte[] pData = Wire.ReadData(reader);
					if (strExtension.Length == 0)
					{
						ClientEvents.DataReceivedCallback handler = DataReceived;
						if (handler != null)
							handler(from, pData);
					}
					else
					{
						ExtensionInterface extension;
						lock (m_Extensions)
							m_Extensions.TryGetValue(strExtension, out extension);
						if (extension != null)
							extension.OnDataReceived(from, pData);
					}
					break;
				}
				case MessageType.Left:
				{
					Client client = Client.Read(reader);
					ClientEvents.ClientChangedCallback handler = ClientLeft;
					if (handler != null)
						handler(client);
					List<ExtensionInterface> extensions;
					lock (m_Extensions)
						extensions = new List<ExtensionInterface>(m_Extensions.Values);
					foreach (ExtensionInterface extension in extensions)
						extension.OnClientLeft(client);
					break;
				}
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Roundabout.Configuration;
using Roundabout.Util;

namespace Roundabout
{
	/// <summary>
	/// Finds the servers of the bus. While Run is true it asks each of Settings.FinderAddresses
	/// (UDP, on Settings.Port) every half second, and GetServerList gives the servers that
	/// answered in the last few seconds. Nothing is broadcast.
	/// </summary>
	public class Finder
	{
		private const int QueryIntervalMs = 500;
		private const int ForgetAfterMs = 3000;

		public class LookupItem
		{
			public string Name;
			public IPEndPoint IP;
		}

		private readonly Dictionary<string, LookupItem> m_Items = new Dictionary<string, LookupItem>();
		private readonly Dictionary<string, DateTime> m_Heard = new Dictionary<string, DateTime>();
		private Thread m_Thread;
		private UdpClient m_Socket;

		/// <summary>
		/// Starts (true) or stops (false) asking for servers.
		/// </summary>
		public bool Run
		{
			get { return m_Thread != null; }
			set
			{
				lock (m_Items)
				{
					if (value && m_Thread == null)
					{
						m_Socket = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
						m_Thread = new Thread(Ask);
						m_Thread.IsBackground = true;
						m_Thread.Name = "Roundabout finder";
						m_Thread.Start(m_Socket);
						new Thread(Listen) { IsBackground = true, Name = "Roundabout finder replies" }.Start(m_Socket);
					}
					else if (!value && m_Thread != null)
					{
						m_Socket.Close();
						m_Socket = null;
						m_Thread = null;
					}
				}
			}
		}

		public LookupItem[] GetServerList()
		{
			lock (m_Items)
			{
				List<LookupItem> items = new List<LookupItem>();
				foreach (KeyValuePair<string, LookupItem> item in m_Items)
				{
					if ((DateTime.UtcNow - m_Heard[item.Key]).TotalMilliseconds < ForgetAfterMs)
						items.Add(item.Value);
				}
				return items.ToArray();
			}
		}

		private bool IsCurrent(UdpClient a_Socket)
		{
			lock (m_Items)
				return m_Socket == a_Socket;
		}

		private void Ask(object a_Socket)
		{
			UdpClient socket = (UdpClient)a_Socket;
			byte[] pQuery = Wire.Message(MessageType.FinderQuery, null);
			while (IsCurrent(socket))
			{
				int iPort = Settings.Port;
				foreach (string strAddress in Settings.FinderAddresses)
				{
					try
					{
						socket.Send(pQuery, pQuery.Length, new IPEndPoint(IPAddress.Parse(strAddress), iPort));
					}
					catch (SocketException)
					{
						// An address that cannot be reached now is asked again next time.
					}
					catch (ObjectDisposedException)
					{
						return;
					}
				}
				Thread.Sleep(QueryIntervalMs);
			}
		}

		private void Listen(object a_Socket)
		{
			UdpClient socket = (UdpClient)a_Socket;
			while (IsCurrent(socket))
			{
				try
				{
					IPEndPoint from = null;
					byte[] pReply = socket.Receive(ref from);
					if (pReply.Length == 0 || pReply[0] != (byte)MessageType.FinderReply)
						continue;
					BinaryReader reader = new BinaryReader(new MemoryStream(pReply, 1, pReply.Length - 1));
					LookupItem item = new LookupItem();
					item.Name = reader.ReadString();
					item.IP = new IPEndPoint(from.Address, reader.ReadInt32());
					lock (m_Items)
					{
						string strKey = item.Name + "@" + item.IP;
						m_Items[strKey] = item;
						m_Heard[strKey] = DateTime.UtcNow;
					}
				}
				catch (SocketException)
				{
					// Closing the socket ends the wait here too; the loop then sees it is not current.
				}
				catch (IOException)
				{
					// A reply that is not whole is left out.
				}
				catch (ObjectDisposedException)
				{
					return;
				}
			}
		}
	}
}

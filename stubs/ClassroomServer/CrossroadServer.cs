// Stand-in for the classroom server (Crossroad) of the Roundabout bus, which the commit does not
// hold. Members join over TCP; the server keeps the member list, forwards data to the addressed
// member or group (SYNEVEL_GROUP_ALL is every member), tells the members who left, answers the
// Finder over UDP on the same port, and hosts the server extensions by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Roundabout;
using Roundabout.Configuration;
using Roundabout.Util;
using SYNEVELCommon;

namespace ClassroomServer
{
	internal class CrossroadServer : IExtensionOwner
	{
		private class Member
		{
			public Client Info;
			public NetworkStream Stream;
		}

		private readonly string m_strName;
		private readonly Client m_Me;
		private readonly Dictionary<int, Member> m_Members = new Dictionary<int, Member>();
		private readonly Dictionary<string, ExtensionInterface> m_Extensions = new Dictionary<string, ExtensionInterface>();
		private readonly List<object> m_Hosted = new List<object>();
		private int m_iLastId;
		private TcpListener m_Listener;
		private UdpClient m_Finder;

		public CrossroadServer(string a_strName)
		{
			m_strName = a_strName;
			m_Me = new Client { UniqueId = 0, Domain = a_strName, UserName = Environment.UserName, ComputerName = Environment.MachineName, IPAddress = Settings.ServerAddress, UserCustomInfo = "" };
		}

		public static void Log(string a_strText)
		{
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + a_strText);
		}

		public void Start()
		{
			IPAddress address = IPAddress.Parse(Settings.ServerAddress);
			m_Listener = new TcpListener(address, Settings.Port);
			m_Listener.Start();
			m_Finder = new UdpClient(new IPEndPoint(address, Settings.Port));

			// The server extensions, each on the channel of its name.
			m_Hosted.Add(new Update.UpdateServer(Extension("Update")));
			m_Hosted.Add(new Pridelio.Licensing.ServerExtension(Extension("License")));

			new Thread(Accept) { IsBackground = true, Name = "accept" }.Start();
			new Thread(AnswerFinder) { IsBackground = true, Name = "finder" }.Start();
		}

		private ExtensionInterface Extension(string a_strName)
		{
			ExtensionInterface extension = new ExtensionInterface(a_strName, this);
			lock (m_Extensions)
				m_Extensions[a_strName] = extension;
			return extension;
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient socket = m_Listener.AcceptTcpClient();
				new Thread(() => Serve(socket)) { IsBackground = true, Name = "member" }.Start();
			}
		}

		private void AnswerFinder()
		{
			while (true)
			{
				try
				{
					IPEndPoint from = null;
					byte[] pQuery = m_Finder.Receive(ref from);
					if (pQuery.Length == 0 || pQuery[0] != (byte)MessageType.FinderQuery)
						continue;
					byte[] pReply = Wire.Message(MessageType.FinderReply, w => { w.Write(m_strName); w.Write(Settings.Port); });
					m_Finder.Send(pReply, pReply.Length, from);
				}
				catch (SocketException)
				{
				}
			}
		}

		private void Serve(TcpClient a_Socket)
		{
			Member member = null;
			try
			{
				NetworkStream stream = a_Socket.GetStream();
				byte[] pFrame = Wire.ReadFrame(stream);
				if (pFrame == null || pFrame[0] != (byte)MessageType.Join)
					return;
				BinaryReader reader = Reader(pFrame);
				member = new Member { Stream = stream };
				member.Info = new Client
				{
					UniqueId = Interlocked.Increment(ref m_iLastId),
					Domain = m_strName,
					UserName = reader.ReadString(),
					ComputerName = reader.ReadString(),
					UserCustomInfo = reader.ReadString(),
					IPAddress = ((IPEndPoint)a_Socket.Client.RemoteEndPoint).Address.ToString()
				};
				// The welcome is the member's first frame, before anything forwarded to it.
				Write(member, Wire.Message(MessageType.Welcome, w => member.Info.Write(w)));
				lock (m_Members)
					m_Members[member.Info.UniqueId] = member;
				Log("joined: " + member.Info);

				while ((pFrame = Wire.ReadFrame(stream)) != null)
					Handle(member, pFrame);
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				a_Socket.Close();
				if (member != null)
					Leave(member);
			}
		}

		private void Handle(Member a_From, byte[] a_pFrame)
		{
			BinaryReader reader = Reader(a_pFrame);
			switch ((MessageType)a_pFrame[0])
			{
				case MessageType.ToClient:
				{
					int iId = reader.ReadInt32();
					string strExtension = reader.ReadString();
					byte[] pData = Wire.ReadData(reader);
					Member to;
					lock (m_Members)
						m_Members.TryGetValue(iId, out to);
					if (to != null)
						Write(to, DataMessage(a_From.Info, strExtension, pData, pData.Length));
					break;
				}
				case MessageType.ToGroup:
				{
					int iGroup = reader.ReadInt32();
					string strExtension = reader.ReadString();
					byte[] pData = Wire.ReadData(reader);
					if (iGroup != SYNEVELCommonDefs.SYNEVEL_GROUP_ALL)
						break;
					byte[] pMessage = DataMessage(a_From.Info, strExtension, pData, pData.Length);
					foreach (Member to in MemberList())
						Write(to, pMessage);
					break;
				}
				case MessageType.ToServer:
				{
					string strExtension = reader.ReadString();
					byte[] pData = Wire.ReadData(reader);
					ExtensionInterface extension;
					lock (m_Extensions)
						m_Extensions.TryGetValue(strExtension, out extension);
					if (extension == null)
					{
						Log("no server extension \"" + strExtension + "\" for data from " + a_From.Info.UniqueId);
						break;
					}
					try
					{
						extension.OnDataReceived(a_From.Info, pData);
					}
					catch (Exception e)
					{
						Log("server extension \"" + strExtension + "\" failed: " + e.Message);
					}
					break;
				}
			}
		}

		private void Leave(Member a_Member)
		{
			lock (m_Members)
				m_Members.Remove(a_Member.Info.UniqueId);
			Log("left: " + a_Member.Info);

			byte[] pMessage = Wire.Message(MessageType.Left, w => a_Member.Info.Write(w));
			foreach (Member to in MemberList())
				Write(to, pMessage);

			List<ExtensionInterface> extensions;
			lock (m_Extensions)
				extensions = new List<ExtensionInterface>(m_Extensions.Values);
			foreach (ExtensionInterface extension in extensions)
			{
				try
				{
					extension.OnClientLeft(a_Member.Info);
				}
				catch (Exception e)
				{
					Log("server extension failed: " + e.Message);
				}
			}
		}

		private List<Member> MemberList()
		{
			lock (m_Members)
				return new List<Member>(m_Members.Values);
		}

		private static BinaryReader Reader(byte[] a_pFrame)
		{
			return new BinaryReader(new MemoryStream(a_pFrame, 1, a_pFrame.Length - 1));
		}

		private static byte[] DataMessage(Client a_From, string a_strExtension, byte[] a_pData, int a_iLength)
		{
			return Wire.Message(MessageType.Data, w => { a_From.Write(w); w.Write(a_strExtension); Wire.WriteData(w, a_pData, a_iLength); });
		}

		private static void Write(Member a_To, byte[] a_pMessage)
		{
			try
			{
				lock (a_To.Stream)
					Wire.WriteFrame(a_To.Stream, a_pMessage);
			}
			catch (IOException)
			{
				// That member's own thread sees the connection end and lets it leave.
			}
			catch (ObjectDisposedException)
			{
			}
		}

		// A server extension answers the members; the server has no server of its own to send to.
		void IExtensionOwner.SendData(string a_strExtension, int a_iId, byte[] a_pData, int a_iLength)
		{
			Member to;
			lock (m_Members)
				m_Members.TryGetValue(a_iId, out to);
			if (to != null)
				Write(to, DataMessage(m_Me, a_strExtension, a_pData, a_iLength));
		}

		void IExtensionOwner.SendDataToServer(string a_strExtension, byte[] a_pData, int a_iLength)
		{
		}

		void IExtensionOwner.Release(ExtensionInterface a_Extension)
		{
			lock (m_Extensions)
				m_Extensions.Remove(a_Extension.Name);
		}
	}
}

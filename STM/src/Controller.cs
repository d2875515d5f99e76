/*
 * Routes incoming packets either to the Server or Client object this controller owns, or turns GUI
 * packets into object-received events. The controller holds at most one Server and one Client,
 * created on demand by OpenServer and OpenClient and released by the Close methods. It registers
 * itself with Utils on construction, and Dispose runs Cleanup, which logs, closes both objects and
 * unregisters. Raw packets of class 6 are scanned for items of type 2, which set an
 * incompatible-version login status and raise an event.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using static RawPacket;
using STM.Enums;
using STM.Objects;

namespace STM
{
	internal class Controller : IDisposable
	{
		private Server m_pServer;

		private Client m_pClient;

		public Controller()
		{
			Utils.AddResource(this);
		}

		private void Cleanup()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "LOG_EXIT" });
			CloseClient();
			CloseServer();
			Utils.RemoveResource(this);
		}

		public void OpenClient()
		{
			if (m_pClient == null)
			{
				m_pClient = new Client(this);
			}
		}

		public void OpenServer()
		{
			if (m_pServer == null)
			{
				m_pServer = new Server(this);
			}
		}

		public void CloseClient()
		{
			// The field is copied, disposed if set, then nulled, so a second call does nothing and
			// a later OpenClient builds a fresh Client.
			Client client = m_pClient;
			if (client != null)
			{
				client.Dispose();
			}
			m_pClient = null;
		}

		public void CloseServer()
		{
			Server server = m_pServer;
			if (server != null)
			{
				server.Dispose();
			}
			m_pServer = null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ProcessPacket(RawPacketSTM a_pRawPacket)
		{
			// Only class 6 raw packets are inspected; every other class returns true unexamined.
			if (a_pRawPacket.Class != 6)
			{
				return true;
			}
			return ProcessRawPacket(a_pRawPacket);
		}

		public void ProcessPacket(Packet a_pPacket)
		{
			// Classes other than SERVER, CLIENT and GUI fall through silently, and a missing
			// server or client only writes a trace line.
			switch (a_pPacket.Class)
			{
			case PacketClass.SERVER:
			{
				Server server = m_pServer;
				if (server != null)
				{
					server.ProcessPacket(a_pPacket);
				}
				else
				{
					Trace.WriteLine("Server object is nullptr!");
				}
				break;
			}
			case PacketClass.CLIENT:
			{
				Client client = m_pClient;
				if (client != null)
				{
					client.ProcessPacket(a_pPacket);
				}
				else
				{
					Trace.WriteLine("Client object is nullptr!");
				}
				break;
			}
			case PacketClass.GUI:
				ProcessGuiPacket(a_pPacket);
				break;
			}
		}

		public IServer Server => m_pServer;

		public IClient Client => m_pClient;

		private void ProcessGuiPacket(Packet a_pPacket)
		{
			if (a_pPacket.Command == PacketCommand.OBJECT)
			{
				// For a service-provider sender, the user comes from slot 2; slot 0 holds the
				// target item and slot 1 the serialized payload.
				IUser user = ((a_pPacket.Sender.Type == UserType.SERVICE_PROVIDER) ? (a_pPacket[2] as IUser) : a_pPacket.Sender);
				IItem item = a_pPacket[0] as IItem;
				object obj = Misc.Deserialize(a_pPacket[1] as byte[]);
				if (Types.IsUser(item))
				{
					// On a relay, the target user is passed along with the sender; otherwise only
					// the sender is.
					if (Utils.Communication.Me.Type == UserType.RELAY)
					{
						Utils.Events.RaiseRelayUserObjectReceived(user, item as IUser, a_pPacket.FromClassRoom, obj);
					}
					else
					{
						Utils.Events.RaiseUserObjectReceived(user, a_pPacket.FromClassRoom, obj);
					}
				}
				else if (Types.IsSession(item))
				{
					Utils.Events.RaiseSessionObjectReceived(user, a_pPacket.FromClassRoom, item as ISession, obj);
				}
				else
				{
					Utils.Events.RaiseClassRoomObjectReceived(user, a_pPacket.FromClassRoom, obj);
				}
			}
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool ProcessRawPacket(RawPacketSTM a_pRawPacket)
		{
			int count = a_pRawPacket.Count;
			for (int i = 0; i < count; i++)
			{
				// Each type-2 item sets the status and raises the event again, and the method
				// always returns true.
				if (a_pRawPacket.GetAt(i).Type == 2)
				{
					Utils.Communication.LoginStatus = LoginStatus.UNCOMBATIBLE_VERSIONS;
					Utils.Events.RaiseUncombatibleVersion();
				}
			}
			GC.KeepAlive(this);
			return true;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Cleanup runs only on an explicit Dispose; the false path does nothing.
			if (disposing)
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

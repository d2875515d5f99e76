using System;
using System.Collections;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;
using Pridelio.Licensing.ServerClientCommon;
using SYNEVELCommon;
using STM.Enums;
using STM.Events;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// The state manager's side, which the controller opens when the STM runs as the state manager
	/// (UserType_StateManager). It logs users in (when their STM version is its own) and out,
	/// keeps the classrooms, their sessions and users and all their states in the database, which
	/// sends each change to the users it concerns, passes objects on to their destinations, turns
	/// requests for the media utilities (file, screen, workstation, whiteboard) into states of the
	/// users they concern, and lends the users the classroom's floating licences of the licence
	/// server.
	/// </summary>
	internal class Server : IServer, IDisposable
	{
		private object m_oLogger;

		private Packet m_pReceivedPacket;

		/// <summary>
		/// The licence server: the "License" extension of the classroom server this state manager
		/// runs beside.
		/// </summary>
		private ClientLicenseHandler m_pLicenseHandler;

		/// <summary>
		/// The licences lent through this state manager: the user's address ("domain;id") and the
		/// products it holds.
		/// </summary>
		private Hashtable m_pLicenses;

		/// <summary>
		/// The receivers of service objects: service id and its users.
		/// </summary>
		private Hashtable m_pServices;

		/// <summary>
		/// The file transfers handed out, for their group addresses.
		/// </summary>
		private int m_iTransfers;

		public Server(object a_oLogger)
		{
			m_oLogger = a_oLogger;
			m_pLicenses = new Hashtable();
			m_pServices = new Hashtable();
			Utils.AddResource(this);
			Utils.ServerInterface = this;

			m_pLicenseHandler = new ClientLicenseHandler();
			m_pLicenseHandler.LicenseEvent += new ClientLicenseHandler.LicenseEventHandler(LicenseReplied);
			m_pLicenseHandler.Start(Roundabout.Configuration.Settings.ServerAddress);
		}

		private void Cleanup()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "LOG_EXIT" });
			m_pLicenseHandler.LicenseEvent -= new ClientLicenseHandler.LicenseEventHandler(LicenseReplied);
			m_pLicenseHandler.Dispose();
			if (Utils.ServerInterface == this)
			{
				Utils.ServerInterface = null;
			}
			Utils.RemoveResource(this);
		}

		public virtual void ProcessPacket(Packet a_pPacket)
		{
			m_pReceivedPacket = a_pPacket;
			switch (a_pPacket.Type)
			{
			case PacketType.NONE:
				if (a_pPacket.Command == PacketCommand.LOGIN)
				{
					ProcessLogin();
				}
				else if (a_pPacket.Command == PacketCommand.WHO_IS_STATE_MANAGER)
				{
					SendStateManagerInfo(false);
				}
				break;
			case PacketType.COMMON:
				if (IsLoggedIn(a_pPacket.Sender))
				{
					ProcessCommonCommand();
				}
				break;
			case PacketType.SERVICE:
				if (IsLoggedIn(a_pPacket.Sender))
				{
					ProcessServiceCommand();
				}
				break;
			case PacketType.FILE:
			case PacketType.SCREEN:
			case PacketType.WORKSTATION:
			case PacketType.WHITEBOARD:
				if (IsLoggedIn(a_pPacket.Sender))
				{
					ProcessUtilityCommand();
				}
				break;
			default:
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "The state manager does not handle " + a_pPacket });
				break;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Tells who the state manager is: to everyone (when it comes up), or to the user who asked.
		/// </summary>
		public virtual void SendStateManagerInfo(bool a_bBroadcast)
		{
			Packet packet = Response(PacketType.RESPONSE, PacketCommand.WHO_IS_STATE_MANAGER, StateOperation.CREATE);
			packet.AddData(Utils.Version);
			if (a_bBroadcast)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Announcing the state manager" });
				Utils.Communication.SendToAll(packet);
			}
			else if (m_pReceivedPacket != null && m_pReceivedPacket.Sender != null)
			{
				Utils.Communication.SendToUser(m_pReceivedPacket.Sender, packet);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The state manager goes away: its users are logged out and the licences lent returned.
		/// </summary>
		public virtual void Logout()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "State manager logging out its users" });
			IUserList users = Utils.Database.UserListInterface;
			for (int i = 0; i < users.Count; i++)
			{
				Utils.Communication.SendToUser(users.GetUserInterface(i), Response(PacketType.RESPONSE, PacketCommand.LOGIN, StateOperation.DELETE));
			}
			FreeAllLicenses();
			GC.KeepAlive(this);
		}

		public virtual void OnLogout()
		{
			FreeAllLicenses();
		}

		/// <summary>
		/// Returns the licences the user holds (it has left).
		/// </summary>
		public virtual void FreeLicense(IUser a_pUser)
		{
			if (a_pUser != null)
			{
				FreeLicenses(Converting.UserToSYNEVELClient(a_pUser));
			}
		}

		/// <summary>
		/// Returns every licence lent through this state manager.
		/// </summary>
		public virtual void FreeAllLicenses()
		{
			ArrayList addresses;
			lock (m_pLicenses)
			{
				addresses = new ArrayList(m_pLicenses.Keys);
			}
			foreach (string strAddress in addresses)
			{
				FreeLicenses(new SYNEVELClientAddress(strAddress));
			}
		}

		private void FreeLicenses(SYNEVELClientAddress a_pAddress)
		{
			ArrayList products;
			lock (m_pLicenses)
			{
				products = m_pLicenses[a_pAddress.ToString()] as ArrayList;
				m_pLicenses.Remove(a_pAddress.ToString());
			}
			if (products == null)
			{
				return;
			}
			foreach (string strProduct in products)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Freeing licence " + strProduct + " of " + a_pAddress });
				m_pLicenseHandler.ReleaseLicense(a_pAddress, strProduct);
			}
		}

		#region Login

		private void ProcessLogin()
		{
			User sender = m_pReceivedPacket.Sender;
			if (m_pReceivedPacket.Operation == StateOperation.CREATE)
			{
				VersionInfo version = m_pReceivedPacket[1] as VersionInfo;
				if (!Utils.Version.Equals(version))
				{
					Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Login refused, the STM version of " + sender + " differs from the state manager's" });
					SendVersionError(sender);
					return;
				}

				UserType type = m_pReceivedPacket[0] is UserType ? (UserType)m_pReceivedPacket[0] : UserType.UT_UNKNOWN;
				if (Utils.Database.GetUser(sender) != null)
				{
					// A user logging in again starts afresh.
					LogoutUser(sender);
				}
				User user = new User(sender.Domain, sender.WsId, type, sender.Info);
				Utils.Database.AddUser(user);
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Logged in " + user });

				Packet packet = Response(PacketType.RESPONSE, PacketCommand.LOGIN, StateOperation.CREATE);
				packet.AddData(Utils.Version);
				Utils.Communication.SendToUser(user, packet);
				Utils.Events.RaiseUserLoginStatusChanged(null, user, LoginStatus.LOGGED_IN);
			}
			else if (m_pReceivedPacket.Operation == StateOperation.DELETE)
			{
				LogoutUser(sender);
				Utils.Communication.SendToUser(sender, Response(PacketType.RESPONSE, PacketCommand.LOGIN, StateOperation.DELETE));
			}
		}

		private void LogoutUser(IUser a_pUser)
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Logged out " + a_pUser });
			FreeLicense(a_pUser);
			Utils.Database.RemoveUser(a_pUser);
			Utils.Events.RaiseUserLoginStatusChanged(null, a_pUser, LoginStatus.LOGGED_OUT);
		}

		/// <summary>
		/// The raw message a user of another STM version gets instead of a login.
		/// </summary>
		private void SendVersionError(IUser a_pUser)
		{
			RawPacketSTM packet = new RawPacketSTM(6);
			packet.Add(new RawPacket.Property((int)RawTypes.ERROR_VERSION, (string)null));
			Utils.Communication.SendToUser(a_pUser, packet);
		}

		/// <summary>
		/// Only users logged in (and the state manager itself) are served.
		/// </summary>
		private bool IsLoggedIn(IUser a_pUser)
		{
			if (a_pUser == null)
			{
				return false;
			}
			if (a_pUser.Equals(Utils.Communication.Me) || Utils.Database.GetUser(a_pUser) != null)
			{
				return true;
			}
			Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Discarding a request of " + a_pUser + ", who is not logged in" });
			return false;
		}

		#endregion

		#region Common commands

		private void ProcessCommonCommand()
		{
			Packet packet = m_pReceivedPacket;
			if (packet.Command == PacketCommand.MODIFYSTATE)
			{
				// State changes are applied in order on the database's own queue thread.
				QueueItem item = new QueueItem();
				item.ClassRoom = packet.FromClassRoom;
				item.Item = packet[0] as IItem;
				item.StateList = packet[1] as StateList;
				item.Requester = packet.Sender;
				if (item.ClassRoom != null && item.Item != null && item.StateList != null)
				{
					Utils.Database.QueueOperation(item);
				}
				return;
			}

			switch (packet.Command)
			{
			case PacketCommand.LICENSE:
				ProcessLicense();
				return;
			case PacketCommand.LICENSESINDB:
				m_pLicenseHandler.AskLicensesInDB(Converting.UserToSYNEVELClient(packet.Sender));
				return;
			case PacketCommand.LICENSECOUNTQUERY:
				m_pLicenseHandler.QueryLicenseCount(Converting.UserToSYNEVELClient(packet.Sender), packet[0] as string);
				return;
			}

			// The user's other requests are served after its state changes still queued, in the
			// order the user sent them (a user's states before its joining a session, say).
			while (Utils.Database.QueuedOperationsExist())
			{
				System.Threading.Thread.Sleep(1);
			}

			Utils.Database.StartRequestedModification(packet.Sender);
			try
			{
				switch (packet.Command)
				{
				case PacketCommand.JOIN_CLASSROOM:
					if (packet.Operation == StateOperation.ADD)
					{
						JoinClassRoom(packet[0] as string, packet[1] as StateList);
					}
					else if (packet.Operation == StateOperation.REMOVE)
					{
						Utils.Database.ModifyClassRoomUser(packet.FromClassRoom, packet.Sender, StateOperation.DELETE);
					}
					break;
				case PacketCommand.CLASSROOM:
					if (packet.Operation == StateOperation.GET)
					{
						SendClassRoom(Utils.Database.GetClassRoomInterface(packet[0] as string) as ClassRoom, packet.Sender, StateOperation.GET);
					}
					else if (packet.Operation == StateOperation.REMOVE)
					{
						Utils.Database.ModifyClassRoom(packet.FromClassRoom, StateOperation.DELETE);
					}
					break;
				case PacketCommand.CLASSROOM_LIST:
					SendClassRoomList(packet[0] as IPropertyBag, packet[1] as IPropertyBag);
					break;
				case PacketCommand.USER_LIST:
					SendUserList(packet[0] as IClassRoom, packet[1] as IPropertyBag, packet[2] as ISession);
					break;
				case PacketCommand.CLASSROOM_SESSION:
					SendSession(packet[0] as IClassRoom, packet[1] as ISession);
					break;
				case PacketCommand.CREATE_SESSION:
					if (packet.Operation == StateOperation.ADD)
					{
						string strSession = packet[0] as string;
						SessionType type = packet[1] is SessionType ? (SessionType)packet[1] : SessionType.ST_SESSION;
						Utils.Database.ModifyClassRoomSession(packet.FromClassRoom, new Session(strSession ?? Guid.NewGuid().ToString("N"), type), StateOperation.ADD);
					}
					else if (packet.Operation == StateOperation.REMOVE)
					{
						Utils.Database.ModifyClassRoomSession(packet.FromClassRoom, packet[0] as ISession, StateOperation.DELETE);
					}
					break;
				case PacketCommand.SESSION_USER:
					if (packet.Operation == StateOperation.ADD)
					{
						SendSessionToNewMember(packet.FromClassRoom, packet[0] as ISession, packet[1] as IUser);
					}
					Utils.Database.ModifySessionUser(packet.FromClassRoom, packet[0] as ISession, packet[1] as IUser,
						packet.Operation == StateOperation.ADD ? StateOperation.ADD : StateOperation.DELETE, true, packet[2] is bool && (bool)packet[2]);
					break;
				case PacketCommand.REMOVE_USER:
					Utils.Database.ModifyClassRoomUser(packet.FromClassRoom, packet[0] as IUser, StateOperation.DELETE);
					break;
				case PacketCommand.DELIVER_OBJECT:
					DeliverObject();
					break;
				case PacketCommand.DELIVER_SERVICE_OBJECT:
					DeliverServiceObject();
					break;
				default:
					Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "The state manager does not handle " + packet });
					break;
				}
			}
			finally
			{
				Utils.Database.EndRequestedModification();
			}
		}

		/// <summary>
		/// The user joins the classroom (made when it is not there yet) with its own properties: it
		/// first gets the classroom as it is, then everyone in it (the user too) gets the new user,
		/// then the user gets each session with its members.
		/// </summary>
		private void JoinClassRoom(string a_strClassRoom, StateList a_pUserStates)
		{
			// The packet's sender was looked up when it arrived, which can be before the login
			// that came just ahead of it was processed; the user as logged in has its type.
			User sender = Utils.Database.GetUser(m_pReceivedPacket.Sender) ?? m_pReceivedPacket.Sender;
			if (a_strClassRoom == null)
			{
				return;
			}

			ClassRoom classRoom = Utils.Database.GetClassRoomInterface(a_strClassRoom) as ClassRoom;
			if (classRoom == null)
			{
				Utils.Database.ModifyClassRoom(new ClassRoom(a_strClassRoom), StateOperation.ADD);
				classRoom = Utils.Database.GetClassRoomInterface(a_strClassRoom) as ClassRoom;
				if (classRoom == null)
				{
					return;
				}
			}
			if (classRoom.UserListInterface.Contains(sender))
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { sender + " is already in " + classRoom });
				return;
			}

			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { sender + " joins " + classRoom });
			SendClassRoom(classRoom, sender, StateOperation.ADD);

			User user = new User(sender.Domain, sender.WsId, sender.Type, sender.Info);
			if (a_pUserStates != null)
			{
				StateModify.SetCreator(a_pUserStates, user);
				StateModify.Modify(user.States, a_pUserStates);
			}
			if (!Utils.Database.ModifyClassRoomUser(classRoom, user, StateOperation.ADD))
			{
				return;
			}

			for (int i = 0; i < classRoom.SessionListInterface.Count; i++)
			{
				Utils.Communication.SendClassRoomSessionUpdateToUser(classRoom, classRoom.SessionListInterface.GetSessionInterface(i), user, StateOperation.NEW);
			}
		}

		/// <summary>
		/// A user about to join a session first gets the session as it is, its states and members,
		/// as a user joining the classroom gets each session; then the session's users (the new
		/// one too) get the new member.
		/// </summary>
		private void SendSessionToNewMember(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser)
		{
			ClassRoom classRoom = Utils.Database.GetItem(a_pClassRoom, a_pClassRoom);
			Session session = classRoom == null || a_pSession == null ? null : Utils.Database.GetItem(classRoom, a_pSession);
			User user = session == null || a_pUser == null ? null : Utils.Database.GetItem(classRoom, a_pUser);
			if (user != null && !session.UserListInterface.Contains(user))
			{
				Utils.Communication.SendClassRoomSessionUpdateToUser(classRoom, session, user, StateOperation.NEW);
			}
		}

		/// <summary>
		/// The classroom as a user may see it: its states, its users (hidden ones left out) with the
		/// states the user's rules let through, and its sessions.
		/// </summary>
		private ClassRoom GetClassRoomFor(ClassRoom a_pClassRoom, IUser a_pUser, IPropertyBag a_pUserFilter)
		{
			ClassRoom copy = new ClassRoom(a_pClassRoom.Name);
			copy.States = StateModify.GetCopyAll(a_pClassRoom.States, false);
			User user = null;
			for (int i = 0; i < a_pClassRoom.m_pUserList.Count; i++)
			{
				a_pClassRoom.m_pUserList.GetUser(i, ref user);
				bool bOwn = user.Equals(a_pUser);
				if ((bOwn || user.UpdateInfo.IsVisible) && Matches(user, a_pUserFilter))
				{
					copy.m_pUserList.AddUser(user.GetAsCopyWithStates(bOwn ? new AllUpdateInfo() : a_pUser.UpdateInfo) as User);
				}
			}
			Session session = null;
			for (int i = 0; i < a_pClassRoom.m_pSessionList.Count; i++)
			{
				a_pClassRoom.m_pSessionList.GetSession(i, ref session);
				copy.m_pSessionList.AddSession(session.ToSimple());
			}
			return copy;
		}

		private void SendClassRoom(ClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_Operation)
		{
			if (a_pClassRoom == null)
			{
				return;
			}
			Packet packet = Response(PacketType.DATABASE, PacketCommand.CLASSROOM, a_Operation);
			packet.AddData(GetClassRoomFor(a_pClassRoom, a_pUser, null));
			Utils.Communication.SendToUser(a_pUser, packet);
		}

		/// <summary>
		/// The classrooms whose states have the filter's values and, with a user filter, the users
		/// who have its values; the requester sees them as in GetClassRoomFor.
		/// </summary>
		private void SendClassRoomList(IPropertyBag a_pClassRoomFilter, IPropertyBag a_pUserFilter)
		{
			ClassRoomList list = new ClassRoomList();
			IClassRoomList classRooms = Utils.Database.ClassRoomListInterface;
			for (int i = 0; i < classRooms.Count; i++)
			{
				ClassRoom classRoom = classRooms.GetClassRoomInterface(i) as ClassRoom;
				if (!Matches(classRoom.StateListInterface, a_pClassRoomFilter))
				{
					continue;
				}
				ClassRoom copy = GetClassRoomFor(classRoom, m_pReceivedPacket.Sender, a_pUserFilter);
				if (a_pUserFilter == null || copy.UserListInterface.Count > 0)
				{
					list.AddClassRoom(copy);
				}
			}
			Packet packet = Response(PacketType.DATABASE, PacketCommand.CLASSROOM_LIST, StateOperation.GET);
			packet.AddData(list);
			Utils.Communication.SendToUser(m_pReceivedPacket.Sender, packet);
		}

		/// <summary>
		/// The users of the classroom (or of one of its sessions) who have the filter's values.
		/// </summary>
		private void SendUserList(IClassRoom a_pClassRoom, IPropertyBag a_pUserFilter, ISession a_pSession)
		{
			ClassRoom classRoom = Utils.Database.GetItem(a_pClassRoom, a_pClassRoom);
			if (classRoom == null)
			{
				return;
			}
			IUserListOwner owner = classRoom;
			Session session = null;
			if (a_pSession != null)
			{
				session = Utils.Database.GetItem(classRoom, a_pSession);
				if (session == null)
				{
					return;
				}
				owner = session;
			}

			IUser requester = m_pReceivedPacket.Sender;
			UserList list = new UserList();
			for (int i = 0; i < owner.UserListInterface.Count; i++)
			{
				IUser user = owner.UserListInterface.GetUserInterface(i);
				bool bOwn = user.Equals(requester);
				if ((bOwn || user.UpdateInfo.IsVisible) && Matches(user, a_pUserFilter))
				{
					list.AddUser(user.GetAsCopyWithStates(bOwn ? new AllUpdateInfo() : requester.UpdateInfo) as User);
				}
			}

			Packet packet = Response(PacketType.DATABASE, PacketCommand.USER_LIST, StateOperation.GET);
			packet.AddData(classRoom.Simple);
			packet.AddData(list);
			if (session != null)
			{
				packet.AddData(session.Simple);
			}
			Utils.Communication.SendToUser(requester, packet);
		}

		private void SendSession(IClassRoom a_pClassRoom, ISession a_pSession)
		{
			ClassRoom classRoom = Utils.Database.GetItem(a_pClassRoom, a_pClassRoom);
			Session session = Utils.Database.GetItem(a_pClassRoom, a_pSession);
			if (classRoom == null || session == null)
			{
				return;
			}
			Packet packet = Response(PacketType.DATABASE, PacketCommand.CLASSROOM_SESSION, StateOperation.GET);
			packet.AddData(classRoom.Simple);
			packet.AddData(session.GetData(m_pReceivedPacket.Sender.UpdateInfo, m_pReceivedPacket.Sender));
			Utils.Communication.SendToUser(m_pReceivedPacket.Sender, packet);
		}

		/// <summary>
		/// An object for a user, a session or the classroom goes to its users (the sender left out
		/// when asked) as a GUI packet: the destination, the object and the sender.
		/// </summary>
		private void DeliverObject()
		{
			IItem destination = m_pReceivedPacket[0] as IItem;
			bool bRemoveMe = m_pReceivedPacket[2] is bool && (bool)m_pReceivedPacket[2];

			Packet packet = new Packet();
			packet.Class = PacketClass.GUI;
			packet.Type = PacketType.COMMON;
			packet.Command = PacketCommand.OBJECT;
			packet.Operation = m_pReceivedPacket.Operation;
			packet.FromClassRoom = m_pReceivedPacket.FromClassRoom;
			packet.AddData(destination);
			packet.AddData(m_pReceivedPacket[1]);
			packet.AddData(m_pReceivedPacket.Sender.Simple);
			SendToDestination(destination, bRemoveMe, packet);
		}

		/// <summary>
		/// An object of a utility (its id names the packet class) goes to the destination's users
		/// as a service packet: the id, the object, the sender and the destination.
		/// </summary>
		private void DeliverServiceObject()
		{
			IItem destination = m_pReceivedPacket[2] as IItem;
			bool bRemoveMe = m_pReceivedPacket[3] is bool && (bool)m_pReceivedPacket[3];

			Packet packet = Response(PacketType.SERVICE, PacketCommand.OBJECT, m_pReceivedPacket.Operation);
			packet.FromClassRoom = m_pReceivedPacket.FromClassRoom;
			packet.AddData(m_pReceivedPacket[0]);
			packet.AddData(m_pReceivedPacket[1]);
			packet.AddData(m_pReceivedPacket.Sender.Simple);
			packet.AddData(destination);
			SendToDestination(destination, bRemoveMe, packet);
		}

		private void SendToDestination(IItem a_pDestination, bool a_bRemoveMe, Packet a_pPacket)
		{
			IUserList users = Converting.ItemToUserList(a_pPacket.FromClassRoom, a_pDestination);
			if (users == null)
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Unknown destination of an object: " + a_pDestination });
				return;
			}
			if (a_bRemoveMe)
			{
				users = users.Subtract(m_pReceivedPacket.Sender);
			}
			Utils.Communication.SendToList(users, a_pPacket);
		}

		#endregion

		#region Services

		private void ProcessServiceCommand()
		{
			Packet packet = m_pReceivedPacket;
			switch (packet.Command)
			{
			case PacketCommand.REGISTER_RECEIVER:
			{
				string strId = packet[0] as string;
				if (strId == null)
				{
					break;
				}
				lock (m_pServices)
				{
					UserList receivers = m_pServices[strId] as UserList;
					if (receivers == null)
					{
						receivers = new UserList();
						m_pServices[strId] = receivers;
					}
					if (packet.Operation == StateOperation.ADD)
					{
						receivers.AddUser(packet.Sender.ToSimple());
					}
					else
					{
						receivers.DeleteUser(packet.Sender);
					}
				}
				break;
			}
			case PacketCommand.OBJECT:
			{
				UserList receivers;
				lock (m_pServices)
				{
					receivers = m_pServices[packet[0] as string ?? ""] as UserList;
				}
				if (receivers == null)
				{
					break;
				}
				Packet forward = Response(PacketType.SERVICE, PacketCommand.OBJECT, packet.Operation);
				forward.FromClassRoom = packet.FromClassRoom;
				forward.AddData(packet[0]);
				forward.AddData(packet[1]);
				forward.AddData(packet.Sender.Simple);
				forward.AddData(null);
				Utils.Communication.SendToList(receivers, forward);
				break;
			}
			case PacketCommand.LIST_SERVICES:
			{
				UserList services = new UserList();
				lock (m_pServices)
				{
					foreach (UserList receivers in m_pServices.Values)
					{
						for (int i = 0; i < receivers.Count; i++)
						{
							services.AddUser(receivers.GetUserInterface(i) as User);
						}
					}
				}
				Packet reply = Response(PacketType.SERVICE, PacketCommand.LIST_SERVICES, StateOperation.GET);
				reply.AddData(services);
				Utils.Communication.SendToUser(packet.Sender, reply);
				break;
			}
			default:
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "The state manager does not handle " + packet });
				break;
			}
		}

		#endregion

		#region Utilities

		/// <summary>
		/// A request for a media utility (file, screen, workstation, whiteboard) becomes states of
		/// the users it concerns, queued in order with the users' own state changes: each user gets
		/// its states and its STM hands them to its utilities (SYNEVELController). The one who
		/// asked is the requester of the change.
		/// </summary>
		private void ProcessUtilityCommand()
		{
			Packet packet = m_pReceivedPacket;
			IItem destination = packet[0] as IItem;
			if (packet.FromClassRoom == null || destination == null)
			{
				return;
			}
			switch (packet.Type)
			{
			case PacketType.FILE:
				ProcessFileCommand(packet, destination);
				return;
			case PacketType.SCREEN:
				if (packet.Command == PacketCommand.SCREENTRANSFER)
				{
					ProcessScreenTransfer(packet, destination);
					return;
				}
				break;
			case PacketType.WORKSTATION:
				if (packet.Command == PacketCommand.DOCUMENT || packet.Command == PacketCommand.PROGRAM)
				{
					ProcessOpenCommand(packet, destination);
					return;
				}
				break;
			case PacketType.WHITEBOARD:
				ProcessWhiteboardCommand(packet, destination);
				return;
			}
			Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "The state manager does not handle " + packet });
		}

		/// <summary>
		/// Send (Add) and Get (Start) become File/&lt;address&gt; of the requester, whose file
		/// utility runs the transfer with the destination under the group address it is given
		/// (which also names it when it ends); a watch becomes File/Folder/&lt;destination&gt;/&lt;path&gt;
		/// of the destination, a listener File/Listener/&lt;destination&gt;/&lt;path&gt;/&lt;requester&gt;.
		/// </summary>
		private void ProcessFileCommand(Packet a_pPacket, IItem a_pDestination)
		{
			StateList pNode;
			StateList pStates;
			StateOperation operation = a_pPacket.Operation == StateOperation.DELETE ? StateOperation.DELETE : StateOperation.ADD;
			switch (a_pPacket.Command)
			{
			case PacketCommand.SENDFILE:
			{
				string strAddress = MulticastAddress(Interlocked.Increment(ref m_iTransfers));
				pStates = Chain(out pNode, Names._File, strAddress);
				AddChild(pNode, Names.File._Type, a_pPacket.Operation == StateOperation.Start ? Names.File._TypeGet : Names.File._TypeSend);
				AddChild(pNode, Names.File._Destination, a_pDestination);
				AddChild(pNode, Names.File._Filename, a_pPacket[1]);
				AddChild(pNode, Names.File._Share, a_pPacket[2]);
				AddChild(pNode, Names.File._IP, strAddress);
				AddChild(pNode, Names.File._Tag, Misc.Deserialize(a_pPacket[3] as byte[]));
				AddChildren(pNode, a_pPacket[4] as IPropertyBag);
				pNode.Operation = StateOperation.ADD;
				QueueStates(a_pPacket.Sender, pStates);
				return;
			}
			case PacketCommand.WATCHFOLDER:
				pStates = Chain(out pNode, Names._File, Names.File.Folders._This, a_pDestination, a_pPacket[1]);
				break;
			case PacketCommand.LISTENFOLDER:
				pStates = Chain(out pNode, Names._File, Names.File.Listeners._This, a_pDestination, a_pPacket[1], a_pPacket.Sender.Simple);
				break;
			default:
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "The state manager does not handle " + a_pPacket });
				return;
			}
			pNode.Operation = operation;
			QueueStates(a_pDestination, pStates);
		}

		/// <summary>
		/// The source sends its screen to each user of the destination, who shows it: the source
		/// gets Screen/Transfer/&lt;receiver&gt; with its properties, the receiver
		/// Screen/Receive/&lt;source&gt; (the source as its value) with its own, each with the address
		/// the picture goes to: the receiver's for a unicast transfer, else the multicast group. A
		/// stop removes them.
		/// </summary>
		private void ProcessScreenTransfer(Packet a_pPacket, IItem a_pSource)
		{
			User source = Utils.Database.GetItem(a_pPacket.FromClassRoom, a_pSource as IUser);
			IUserList receivers = Converting.ItemToUserList(a_pPacket.FromClassRoom, a_pPacket[1] as IItem);
			if (source == null || receivers == null)
			{
				return;
			}
			bool bStart = a_pPacket.Operation != StateOperation.DELETE;
			for (int i = 0; i < receivers.Count; i++)
			{
				IUser receiver = receivers.GetUserInterface(i);
				StateList pReceive;
				StateList pReceiveStates = Chain(out pReceive, Names._Screen, Names.Screen.Receive._This, source.SimpleItem);
				StateList pTransfer;
				StateList pTransferStates = Chain(out pTransfer, Names._Screen, Names.Screen.Transfer._This, receiver.SimpleItem);
				if (bStart)
				{
					pReceive.Value = source.Simple;
					AddChildren(pReceive, a_pPacket[3] as IPropertyBag);
					AddChildren(pTransfer, a_pPacket[2] as IPropertyBag);
					string strAddress = SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE_UNICAST.Equals(pReceive.GetProperty(SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE)) ? ((UserInfo)receiver.Info).IP : MulticastAddress(0);
					AddChild(pReceive, SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_IP, strAddress);
					AddChild(pReceive, SYNEVELCommonDefs.SYNEVEL_SCREEN_SENDER_IP, ((UserInfo)source.Info).IP);
					AddChild(pTransfer, SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_IP, strAddress);
					AddChild(pTransfer, SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, "True");
				}
				pReceive.Operation = pTransfer.Operation = bStart ? StateOperation.ADD : StateOperation.DELETE;
				QueueStates(source, pTransferStates);
				QueueStates(receiver, pReceiveStates);
			}
		}

		/// <summary>
		/// A document (or program) opened on the destination is its state
		/// Workstation/Document/&lt;name&gt; (Program/&lt;name&gt;) with the destination, in whose shares
		/// a shared document's path is looked up, and the properties; closing it first sets the
		/// properties it is closed with (its exit type, say), then removes it.
		/// </summary>
		private void ProcessOpenCommand(Packet a_pPacket, IItem a_pDestination)
		{
			string strType = a_pPacket.Command == PacketCommand.DOCUMENT ? Names.Workstation.Documents._This : Names.Workstation.Programs._This;
			StateList pNode;
			StateList pStates = Chain(out pNode, Names._Workstation, strType, a_pPacket[1]);
			AddChild(pNode, Names.Workstation._Destination, a_pDestination);
			AddChildren(pNode, a_pPacket[2] as IPropertyBag);
			if (a_pPacket.Operation == StateOperation.DELETE)
			{
				QueueStates(a_pDestination, pStates);
				pStates = Chain(out pNode, Names._Workstation, strType, a_pPacket[1]);
			}
			pNode.Operation = a_pPacket.Operation == StateOperation.DELETE ? StateOperation.DELETE : StateOperation.ADD;
			QueueStates(a_pDestination, pStates);
		}

		/// <summary>
		/// Whiteboard/&lt;destination&gt;: Start opens the board of the destination for its users,
		/// Join for the requester, and Delete closes it. Properties are orders to the open boards
		/// (Save, say): set, then taken away again, so that the same order can be given again.
		/// </summary>
		private void ProcessWhiteboardCommand(Packet a_pPacket, IItem a_pDestination)
		{
			StateList pNode;
			StateList pStates = Chain(out pNode, Names._Whiteboard, a_pDestination);
			if (a_pPacket.Command == PacketCommand.PROPERTIES)
			{
				AddChildren(pNode, a_pPacket[1] as IPropertyBag);
				QueueStates(a_pDestination, pStates);
				pStates = StateModify.GetCopyAll(pStates);
				StateModify.SetOperation(pStates, StateOperation.DELETE, true);
				QueueStates(a_pDestination, pStates);
				return;
			}
			pNode.Operation = a_pPacket.Operation == StateOperation.DELETE ? StateOperation.DELETE : StateOperation.ADD;
			QueueStates(a_pPacket.Command == PacketCommand.JOIN ? (IItem)a_pPacket.Sender : a_pDestination, pStates);
		}

		/// <summary>
		/// A change of the item's states, requested by the sender of the packet being served.
		/// </summary>
		private void QueueStates(IItem a_pItem, StateList a_pStates)
		{
			QueueItem item = new QueueItem();
			item.ClassRoom = m_pReceivedPacket.FromClassRoom;
			item.Item = a_pItem;
			item.StateList = a_pStates;
			item.Requester = m_pReceivedPacket.Sender;
			Utils.Database.QueueOperation(item);
		}

		/// <summary>
		/// A root holding the chain of the types (names or items), each inherited, as the states
		/// a user sets with a property bag are; a_pLast is the last one.
		/// </summary>
		private static StateList Chain(out StateList a_pLast, params object[] a_pTypes)
		{
			StateList pRoot = new StateList(Names._Root);
			a_pLast = pRoot;
			foreach (object pType in a_pTypes)
			{
				StateList pNode = new StateList(pType);
				pNode.Inherit = true;
				a_pLast.List.Add(pNode);
				a_pLast = pNode;
			}
			return pRoot;
		}

		private static void AddChild(StateList a_pParent, object a_pType, object a_pValue)
		{
			StateList pNode = new StateList(a_pType, a_pValue);
			pNode.Inherit = true;
			pNode.Operation = StateOperation.ADD;
			a_pParent.List.Add(pNode);
		}

		private static void AddChildren(StateList a_pParent, IPropertyBag a_pProperties)
		{
			string strName = null;
			object pValue = null;
			for (int i = 0; a_pProperties != null && a_pProperties.Get(i, ref strName, ref pValue); i++)
			{
				AddChild(a_pParent, strName, pValue);
			}
		}

		/// <summary>
		/// A group address the state manager hands to transfers: STM_MULTICAST_ADDRESS (default
		/// 127.0.0.1, this machine) for screens, the ones after it for file transfers, one each.
		/// A single receiver gets its data over unicast, and the address only names the transfer.
		/// </summary>
		private static string MulticastAddress(int a_iOffset)
		{
			string strValue = Environment.GetEnvironmentVariable("STM_MULTICAST_ADDRESS");
			byte[] address = IPAddress.Parse(string.IsNullOrEmpty(strValue) ? "127.0.0.1" : strValue).GetAddressBytes();
			address[address.Length - 1] = (byte)(address[address.Length - 1] + a_iOffset);
			return new IPAddress(address).ToString();
		}

		#endregion

		#region Licences

		private void ProcessLicense()
		{
			string strProduct = m_pReceivedPacket[0] as string;
			if (strProduct == null)
			{
				return;
			}
			SYNEVELClientAddress address = Converting.UserToSYNEVELClient(m_pReceivedPacket.Sender);
			if (m_pReceivedPacket.Operation == StateOperation.GET)
			{
				m_pLicenseHandler.QueryLicense(address, strProduct);
			}
			else if (m_pReceivedPacket.Operation == StateOperation.REMOVE)
			{
				lock (m_pLicenses)
				{
					ArrayList products = m_pLicenses[address.ToString()] as ArrayList;
					if (products != null)
					{
						products.Remove(strProduct);
					}
				}
				m_pLicenseHandler.ReleaseLicense(address, strProduct);
			}
		}

		/// <summary>
		/// The licence server's answer goes to the user who asked; a licence lent is noted so that
		/// it is returned when the user leaves. No answer means the licence server has started
		/// afresh and holds no lease of this state manager any more.
		/// </summary>
		private void LicenseReplied(LicenseReply a_pReply, SYNEVELClientAddress a_pClient)
		{
			if (a_pReply == null)
			{
				lock (m_pLicenses)
				{
					m_pLicenses.Clear();
				}
				return;
			}
			if (a_pClient == null)
			{
				return;
			}

			if (a_pReply.Action == Command.Aquire && a_pReply.Result == Result.Success && a_pReply.License != null)
			{
				lock (m_pLicenses)
				{
					ArrayList products = m_pLicenses[a_pClient.ToString()] as ArrayList;
					if (products == null)
					{
						products = new ArrayList();
						m_pLicenses[a_pClient.ToString()] = products;
					}
					products.Add(a_pReply.License.ProductId);
				}
			}

			Packet packet = Response(PacketType.COMMON, PacketCommand.LICENSE, StateOperation.GET);
			packet.AddData(a_pReply);
			Utils.Communication.SendToUser(Converting.SYNEVELClientToUser(a_pClient), packet);
		}

		#endregion

		/// <summary>
		/// True when the states hold each value of the filter (or there is no filter).
		/// </summary>
		private static bool Matches(IStateList a_pStates, IPropertyBag a_pFilter)
		{
			if (a_pFilter == null)
			{
				return true;
			}
			string strName = null;
			object pValue = null;
			for (int i = 0; i < a_pFilter.Count; i++)
			{
				if (!a_pFilter.Get(i, ref strName, ref pValue))
				{
					continue;
				}
				object pState = a_pStates == null ? null : a_pStates.GetProperty(strName);
				if (!object.Equals(pValue, pState) && (pValue == null || pState == null || Convert.ToString(pValue) != Convert.ToString(pState)))
				{
					return false;
				}
			}
			return true;
		}

		private static bool Matches(IUser a_pUser, IPropertyBag a_pFilter)
		{
			return Matches(a_pUser.StateListInterface, a_pFilter);
		}

		private static Packet Response(PacketType a_Type, PacketCommand a_Command, StateOperation a_Operation)
		{
			Packet packet = new Packet();
			packet.Class = PacketClass.CLIENT;
			packet.Type = a_Type;
			packet.Command = a_Command;
			packet.Operation = a_Operation;
			return packet;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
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

/*
 * Receives packets from the state manager and from other users, and acts on them for this user.
 * ProcessPacket stores each packet in m_pReceivedPacket and dispatches it by type and then by
 * command. The private handlers take no parameters; each one reads its inputs by position from
 * that stored packet. They then update the shared Utils.Database, call the local player, mixer or
 * workstation through Utils, or raise events through Utils.Events. Logging in is a chain of steps.
 * WhoisStateManager broadcasts a query, and the reply leads to Login and SendLogin. The status
 * becomes LOGGED_IN only when a CREATE login reply arrives from the state manager that was
 * recorded. Database packets are accepted only from that same state manager.
 */
using System;
using System.Runtime.InteropServices;
using System.Timers;
using NCommon;
using static RawPacket;
using STM.Enums;
using STM.Events;
using STM.Objects;

namespace STM
{
	internal partial class Client : IClient, IDisposable
	{
		private object m_oLogger;

		private Timer m_pLoginTimer;

		/// <summary>
		/// The packet being handled. ProcessPacket sets it before dispatching, and every private
		/// handler reads its payload slots from it by index. A handler therefore acts on whatever
		/// packet was stored last, and GetLastPacket returns that same packet.
		/// </summary>
		private Packet m_pReceivedPacket;

		/// <summary>
		/// Registers this instance with Utils' resources. Cleanup, reached through Dispose, removes
		/// it again, so a Client stays registered until it is disposed.
		/// </summary>
		public Client(object a_oLogger)
		{
			m_oLogger = a_oLogger;
			Utils.AddResource(this);
		}

		private void Cleanup()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "LOG_EXIT" });
			Utils.RemoveResource(this);
		}

		/// <summary>
		/// Acts only while the status is NOT_LOGGED_IN; in any other state it logs a warning and
		/// sends nothing. The status is not changed here. It becomes LOGGED_IN later, in
		/// ProcessLoginResponse, when a CREATE reply comes from the state manager recorded here.
		/// </summary>
		public virtual void Login(IUser a_pUser, UserType a_UserType)
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Login to state manager" + a_UserType });
			if (Utils.Communication.LoginStatus != LoginStatus.NOT_LOGGED_IN)
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Wrong login state" });
				GC.KeepAlive(this);
				return;
			}
			// The state manager is recorded before the request goes out, because login and
			// database replies are accepted only when their sender equals it. It is stored with
			// type SERVICE_PROVIDER, whatever type a_pUser has.
			Utils.Communication.StateManager = new global::STM.User(a_pUser.Domain, a_pUser.WsId, UserType.SERVICE_PROVIDER, a_pUser.Info);
			SendLogin(a_UserType);
		}

		/// <summary>
		/// Sends a logout only when connected and a state manager is known. The status changes to
		/// LOGGED_OUT only when the DELETE reply is handled.
		/// </summary>
		public virtual void OnLogout()
		{
			if (Utils.Communication.Connected && Utils.Communication.StateManager != null)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Logout from state manager" + Utils.Communication.StateManager.ToString() });
				SendLogout();
			}
		}

		/// <summary>
		/// Packet types not listed here are ignored, and so are COMMON or RELAY packets carrying
		/// any other command. For example, a RESPONSE packet with command LOGIN goes to
		/// ProcessResponseCommand and from there to ProcessLoginResponse.
		/// </summary>
		public virtual void ProcessPacket(Packet a_pPacket)
		{
			// Must be stored before the switch, because every handler reads the packet from this
			// field rather than taking it as an argument.
			m_pReceivedPacket = a_pPacket;
			switch (a_pPacket.Type)
			{
			case PacketType.RESPONSE:
				ProcessResponseCommand();
				break;
			case PacketType.DATABASE:
				ProcessDatabaseCommand();
				break;
			case PacketType.COMMON:
				if (m_pReceivedPacket.Command == PacketCommand.LICENSE)
				{
					ProcessLicenseReply();
				}
				break;
			case PacketType.WORKSTATION:
				ProcessWorkstationCommand();
				break;
			case PacketType.PLAYER:
				ProcessPlayerCommand();
				break;
			case PacketType.MIXER:
				ProcessMixerCommand();
				break;
			case PacketType.STREAMER:
				ProcessStreamerCommand();
				break;
			case PacketType.SERVICE:
				ProcessServiceCommand();
				break;
			case PacketType.RELAY:
				if (m_pReceivedPacket.Command == PacketCommand.CREATE_USER)
				{
					RelayUserCreated();
				}
				break;
			}
		}

		public virtual Packet GetLastPacket()
		{
			return m_pReceivedPacket;
		}

		/// <summary>
		/// Broadcasts the query to everyone. A RESPONSE packet with command WHO_IS_STATE_MANAGER
		/// that comes back is handled by ProcessWhoisResponse, which logs in to the sender of that
		/// reply.
		/// </summary>
		public virtual void WhoisStateManager()
		{
			Packet packet = new Packet();
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Sending whoi" });
			packet.Class = PacketClass.SERVER;
			packet.Type = PacketType.NONE;
			packet.Command = PacketCommand.WHO_IS_STATE_MANAGER;
			packet.Operation = StateOperation.REQUEST;
			Utils.Communication.SendToAll(packet);
			GC.KeepAlive(this);
		}

		private void OnLoginTimeout(object sender, ElapsedEventArgs e)
		{
		}

		/// <summary>
		/// Payload order is the user type in slot 0, then this program's version in slot 1. Login
		/// and logout both use command LOGIN; Operation CREATE or DELETE tells them apart, and
		/// ProcessLoginResponse reads replies the same way.
		/// </summary>
		private void SendLogin(UserType a_UserType)
		{
			Packet packet = new Packet();
			packet.Type = PacketType.NONE;
			packet.Command = PacketCommand.LOGIN;
			packet.Class = PacketClass.SERVER;
			packet.Operation = StateOperation.CREATE;
			packet.AddData(a_UserType);
			packet.AddData(Utils.Version);
			Utils.Communication.SendToStateManager(packet);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Uses the same command as SendLogin with Operation DELETE and carries no payload.
		/// </summary>
		private void SendLogout()
		{
			Packet packet = new Packet();
			packet.Type = PacketType.NONE;
			packet.Command = PacketCommand.LOGIN;
			packet.Class = PacketClass.SERVER;
			packet.Operation = StateOperation.DELETE;
			Utils.Communication.SendToStateManager(packet);
			GC.KeepAlive(this);
		}

		private void ProcessResponseCommand()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Processing response command" });
			switch (m_pReceivedPacket.Command)
			{
			case PacketCommand.LOGIN:
				ProcessLoginResponse();
				break;
			case PacketCommand.WHO_IS_STATE_MANAGER:
				ProcessWhoisResponse();
				break;
			}
		}

		/// <summary>
		/// If a login is already under way or done, this only logs. A reply whose sender differs
		/// from the recorded state manager means a second state manager answered. Otherwise it logs
		/// in to the replying sender, using this user's own type.
		/// </summary>
		private void ProcessWhoisResponse()
		{
			if (Utils.Communication.LoginStatus != LoginStatus.NOT_LOGGED_IN)
			{
				if (Utils.Communication.StateManager == null)
				{
					GC.KeepAlive(this);
					return;
				}
				if (!Utils.Communication.StateManager.Equals(m_pReceivedPacket.Sender))
				{
					Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "There is two or more State Managers in the same network! Already logged in" });
				}
				else
				{
					Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Already logged in" });
				}
				GC.KeepAlive(this);
				return;
			}
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Processing whois response, logging in to State manager..." });
			Login(m_pReceivedPacket.Sender, Utils.Communication.Me.Type);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Ignored when this instance is the server. It is also discarded when no state manager is
		/// recorded or when the sender is not that state manager. A CREATE reply may carry the
		/// server's VersionInfo in slot 0, and an event is raised only if it is present. A DELETE
		/// reply sets LOGGED_OUT, and other operations leave the status unchanged.
		/// </summary>
		private void ProcessLoginResponse()
		{
			if (Utils.Communication.IAmServer)
			{
				GC.KeepAlive(this);
				return;
			}
			if (Utils.Communication.StateManager == null)
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Received login command, but logged out. Discarding command" });
				GC.KeepAlive(this);
				return;
			}
			if (!Utils.Communication.StateManager.Equals(m_pReceivedPacket.Sender))
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "Another State Manager sending login commands. Discarding command" });
				GC.KeepAlive(this);
				return;
			}
			if (m_pReceivedPacket.Operation == StateOperation.CREATE)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Processing login response" });
				VersionInfo versionInfo = m_pReceivedPacket[0] as VersionInfo;
				if (versionInfo != null)
				{
					Utils.Events.RaiseServerVersion(versionInfo);
				}
				Utils.Database.AddUser(Utils.Communication.Me);
				Utils.Database.Clear();
				Utils.Communication.LoginStatus = LoginStatus.LOGGED_IN;
			}
			if (m_pReceivedPacket.Operation == StateOperation.DELETE)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Processing logout response" });
				Utils.Communication.LoginStatus = LoginStatus.LOGGED_OUT;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Database packets change local state, so they are taken only from the recorded state
		/// manager. Until one is recorded, every database packet is dropped without a log entry.
		/// </summary>
		private void ProcessDatabaseCommand()
		{
			if (Utils.Communication.StateManager == null)
			{
				GC.KeepAlive(this);
				return;
			}
			if (!m_pReceivedPacket.Sender.Equals(Utils.Communication.StateManager))
			{
				Logger.LoggerClient.Log.LogWarning("STM", new string[1] { "There is another State Manager server in the network, discarding data sent by it!" });
				GC.KeepAlive(this);
				return;
			}
			switch (m_pReceivedPacket.Command)
			{
			case PacketCommand.CLASSROOM_LIST:
				PassClassRoomList();
				break;
			case PacketCommand.CLASSROOM:
				SetClassRoom();
				break;
			case PacketCommand.CLASSROOM_SESSION:
				UpdateClassRoomSession();
				break;
			case PacketCommand.CLASSROOM_USER:
				UpdateClassRoomUser();
				break;
			case PacketCommand.CLASSROOM_STATE:
				UpdateClassRoomState();
				break;
			case PacketCommand.SESSION_USER:
				UpdateSessionUser();
				break;
			case PacketCommand.SESSION_STATE:
				UpdateSessionState();
				break;
			case PacketCommand.USER_LIST:
				SetUserList();
				break;
			case PacketCommand.USER_STATE:
				UpdateUserState();
				break;
			}
		}

		/// <summary>
		/// Needs a ClassRoom in slot 0, or nothing happens. A REQUEST packet is an answer to a
		/// query, so it only goes to listeners as an event. Any other operation is applied to the
		/// local database.
		/// </summary>
		private void SetClassRoom()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			if (classRoom == null)
			{
				GC.KeepAlive(this);
				return;
			}
			// Works on the object Utils.SetClassRoomState returns from here on, not on the one
			// that was received.
			classRoom = Utils.SetClassRoomState(classRoom);
			if (m_pReceivedPacket.Operation == StateOperation.REQUEST)
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Passing classroom info to GUI" + classRoom.ToString() });
				Utils.Events.RaiseClassRoomChanged(classRoom, m_pReceivedPacket.Operation);
			}
			else
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[1] { string.Concat("Updating classroom", classRoom, m_pReceivedPacket.Operation) });
				Utils.Database.ModifyClassRoom(classRoom, m_pReceivedPacket.Operation);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Slot 0 is the class room, slot 1 the user list and slot 2 an optional session. When a
		/// session is present, the session-level event is raised; otherwise the class-room event is
		/// raised. A missing class room or list is passed on as null.
		/// </summary>
		private void SetUserList()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			UserList userList = m_pReceivedPacket[1] as UserList;
			ISession session = m_pReceivedPacket[2] as Session;
			if (session != null)
			{
				Utils.Events.RaiseSessionUserListReceived(classRoom, session, userList);
			}
			else
			{
				Utils.Events.RaiseUserListReceived(classRoom, userList);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Needs a ClassRoom in slot 0 and a user in slot 1, or nothing is done. A user that
		/// arrives with a CREATE operation is flagged FromDatabase before the database is changed.
		/// </summary>
		private void UpdateClassRoomUser()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			IUser user = m_pReceivedPacket[1] as global::STM.User;
			if (classRoom != null && user != null)
			{
				user = Utils.SetUserState(user);
				if (m_pReceivedPacket.Operation == StateOperation.CREATE)
				{
					user.FromDatabase = true;
				}
				Utils.Database.ModifyClassRoomUser(classRoom, user, m_pReceivedPacket.Operation);
				GC.KeepAlive(this);
			}
			else
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The session's states, if any, are marked owned before use. As in SetClassRoom, REQUEST
		/// only raises an event, and any other operation modifies the database.
		/// </summary>
		private void UpdateClassRoomSession()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			Session session = m_pReceivedPacket[1] as Session;
			if (classRoom != null && session != null)
			{
				session = Utils.SetSessionState(session);
				if (session.States != null)
				{
					StateModify.SetOwned(session.States, true);
				}
				if (m_pReceivedPacket.Operation == StateOperation.REQUEST)
				{
					Utils.Events.RaiseClassRoomSessionChanged(classRoom, session, m_pReceivedPacket.Operation);
				}
				else
				{
					Utils.Database.ModifyClassRoomSession(classRoom, session, m_pReceivedPacket.Operation);
				}
				GC.KeepAlive(this);
			}
			else
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Slot 0 is the class room, slot 1 the states and slot 2 the item. UpdateSessionState and
		/// UpdateUserState follow the same pattern with one more slot in front of the item.
		/// </summary>
		private void UpdateClassRoomState()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			IStateList states = m_pReceivedPacket[1] as StateList;
			IItem item = m_pReceivedPacket[2] as IItem;
			// Uses the database's own instance of the item when GetItem finds one, and the
			// received item otherwise.
			IItem item2 = Utils.Database.GetItem(classRoom, item);
			if (item2 != null)
			{
				item = item2;
			}
			// Start and End must be paired around the Modify call, and the item given to Start is
			// the one chosen above.
			Utils.Database.StartRequestedModification(item);
			Utils.Database.ModifyClassRoomState(classRoom, states, false);
			Utils.Database.EndRequestedModification();
			GC.KeepAlive(this);
		}

		private void UpdateSessionUser()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			ISession session = m_pReceivedPacket[1] as Session;
			IUser user = m_pReceivedPacket[2] as global::STM.User;
			if (classRoom != null && session != null && user != null)
			{
				user = Utils.SetUserState(user);
				Utils.Database.ModifySessionUser(classRoom, session, user, m_pReceivedPacket.Operation, false);
				GC.KeepAlive(this);
			}
			else
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Slot 0 is the class room, slot 1 the session, slot 2 the states and slot 3 the item. No
		/// null checks are made before the database calls.
		/// </summary>
		private void UpdateSessionState()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			ISession session = m_pReceivedPacket[1] as Session;
			IStateList states = m_pReceivedPacket[2] as StateList;
			IItem item = m_pReceivedPacket[3] as IItem;
			IItem item2 = Utils.Database.GetItem(classRoom, item);
			if (item2 != null)
			{
				item = item2;
			}
			Utils.Database.StartRequestedModification(item);
			Utils.Database.ModifySessionState(classRoom, session, states, false);
			Utils.Database.EndRequestedModification();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Slot 0 is the class room, slot 1 the user, slot 2 the states and slot 3 the item. It is
		/// bracketed like the other state updates.
		/// </summary>
		private void UpdateUserState()
		{
			ClassRoom classRoom = m_pReceivedPacket[0] as ClassRoom;
			IUser user = m_pReceivedPacket[1] as global::STM.User;
			IStateList states = m_pReceivedPacket[2] as StateList;
			IItem item = m_pReceivedPacket[3] as IItem;
			IItem item2 = Utils.Database.GetItem(classRoom, item);
			if (item2 != null)
			{
				item = item2;
			}
			Utils.Database.StartRequestedModification(item);
			Utils.Database.ModifyUserState(classRoom, user, states, false);
			Utils.Database.EndRequestedModification();
			GC.KeepAlive(this);
		}

		private void PassClassRoomList()
		{
			IClassRoomList a_ClassRoomList = m_pReceivedPacket[0] as ClassRoomList;
			Utils.Events.RaiseClassRoomListReceived(a_ClassRoomList);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Keys are strings that hold integer property ids. A value of the same runtime type as its
		/// key, a string, goes to the string setter. Any other value is converted with
		/// Convert.ToInt64 and goes to the integer setter. For example, key "12" with value 5 sets
		/// integer property 12 to 5. A null bag changes nothing.
		/// </summary>
		private void SetPlayerProperty(IPropertyBag a_pProperties, TError a_eError)
		{
			string key = null;
			object value = null;
			if (a_pProperties != null)
			{
				int count = a_pProperties.Count;
				for (int i = 0; i < count; i++)
				{
					a_pProperties.Get(i, ref key, ref value);
					if (value.GetType() == key.GetType())
					{
						Utils.Camelot.Player.SYNEVELPlayerSetPropertyString((TProperty)Convert.ToInt32(key), value as string, 0u);
						continue;
					}
					Utils.Camelot.Player.SYNEVELPlayerSetPropertyInt((TProperty)Convert.ToInt32(key), Convert.ToInt64(value), 0u);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// A player command sent to this user: an event call for the local player, or player
		/// properties to set.
		/// </summary>
		private void ProcessPlayerCommand()
		{
			TError error = default(TError);
			switch (m_pReceivedPacket.Command)
			{
			case PacketCommand.EVENTCALL:
				if (m_pReceivedPacket[0] is TEventCall)
				{
					Utils.Camelot.Player.SYNEVELPlayerEventCall((TEventCall)m_pReceivedPacket[0], ref error);
				}
				break;
			case PacketCommand.PROPERTIES:
				SetPlayerProperty(m_pReceivedPacket[0] as IPropertyBag, error);
				break;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A mixer command sent to this user: the device to record from.
		/// </summary>
		private void ProcessMixerCommand()
		{
			// Any other command, or a slot 0 that is not an int, is ignored.
			if (m_pReceivedPacket.Command == PacketCommand.RECORDING && m_pReceivedPacket[0] is int)
			{
				Utils.Camelot.Mixer.SYNEVELSelectMixerDevice((int)m_pReceivedPacket[0]);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// If slot 0 is not a server array, the event receives null.
		/// </summary>
		private void ProcessStreamerCommand()
		{
			if (m_pReceivedPacket.Command == PacketCommand.STREAM_SERVERS)
			{
				Utils.Events.RaiseStreamerServersReceived(m_pReceivedPacket[0] as SYNEVELCommon.StreamerServer[]);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Applies the same LICENSE test that ProcessPacket makes inline for COMMON packets.
		/// </summary>
		private void ProcessCommonCommand()
		{
			if (m_pReceivedPacket.Command == PacketCommand.LICENSE)
			{
				ProcessLicenseReply();
			}
		}

		private void ProcessServiceCommand()
		{
			switch (m_pReceivedPacket.Command)
			{
			case PacketCommand.OBJECT:
				PassServicePacket();
				break;
			case PacketCommand.LIST_SERVICES:
				PassServiceList();
				break;
			case PacketCommand.ERROR:
				PassServiceError();
				break;
			}
		}

		private void PassServiceList()
		{
			IUserList a_ServiceList = m_pReceivedPacket[0] as IUserList;
			Utils.Events.RaiseServiceListReceived(a_ServiceList);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The layout depends on the sender. A SERVICE_PROVIDER sender forwards on behalf of
		/// someone else, so slot 2 holds the originating user and slot 3 the item. Any other sender
		/// is the user, and slot 2 holds the item. Slot 0 is the text and slot 1 the serialized
		/// object, which is deserialized before delivery.
		/// </summary>
		private void PassServicePacket()
		{
			IItem item = null;
			IUser user;
			if (m_pReceivedPacket.Sender.Type == UserType.SERVICE_PROVIDER)
			{
				user = m_pReceivedPacket[2] as IUser;
				item = m_pReceivedPacket[3] as IItem;
			}
			else
			{
				user = m_pReceivedPacket.Sender;
				item = m_pReceivedPacket[2] as IItem;
			}
			object obj = Misc.Deserialize(m_pReceivedPacket[1] as byte[]);
			string text = m_pReceivedPacket[0] as string;
			Utils.Camelot.Common.OnDataReceived(m_pReceivedPacket.FromClassRoom, item, user, obj, text);
			// The same data goes to the local common handler and to event listeners. In the event,
			// the item appears as an ISession, which is null when it is not one.
			Utils.Events.RaiseServiceObjectReceived(user, m_pReceivedPacket.FromClassRoom, item as ISession, obj, text);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The same slot layout as PassServicePacket, with two differences. A SERVICE_PROVIDER
		/// sender never supplies an item. Slot 1 is passed on as it is, without being deserialized.
		/// Errors are raised through the same service-object event.
		/// </summary>
		private void PassServiceError()
		{
			IItem item = null;
			IUser user;
			if (m_pReceivedPacket.Sender.Type == UserType.SERVICE_PROVIDER)
			{
				user = m_pReceivedPacket[2] as IUser;
				item = null;
			}
			else
			{
				user = m_pReceivedPacket.Sender;
				item = m_pReceivedPacket[2] as IItem;
			}
			object obj = m_pReceivedPacket[1];
			string text = m_pReceivedPacket[0] as string;
			Utils.Camelot.Common.OnError(m_pReceivedPacket.FromClassRoom, item, user, obj, text);
			Utils.Events.RaiseServiceObjectReceived(user, m_pReceivedPacket.FromClassRoom, item as ISession, obj, text);
			GC.KeepAlive(this);
		}

		private void ProcessRelayCommand()
		{
			if (m_pReceivedPacket.Command == PacketCommand.CREATE_USER)
			{
				RelayUserCreated();
			}
		}

		/// <summary>
		/// Needs a User in slot 0. The local user is treated as a Relay: CREATE adds the user to it
		/// and DELETE removes them, each raising its own event. Any other operation changes nothing
		/// but is still logged.
		/// </summary>
		private void RelayUserCreated()
		{
			global::STM.User user = m_pReceivedPacket[0] as global::STM.User;
			if (user == null)
			{
				Logger.LoggerClient.Log.LogError("STM", new string[1] { "Error at RelayUserCreated: pUser == nullptr" });
				GC.KeepAlive(this);
				return;
			}
			Relay relay = Utils.Communication.Me as Relay;
			switch (m_pReceivedPacket.Operation)
			{
			case StateOperation.CREATE:
				relay.Users.AddUser(user);
				Utils.Events.RaiseRelayUserCreated(user);
				break;
			case StateOperation.DELETE:
				relay.Users.DeleteUser(user);
				Utils.Events.RaiseRelayUserRemoved(user);
				break;
			}
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Relay user created" + user });
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Exceptions from either handler are caught and logged here, so they do not reach
		/// ProcessPacket's caller.
		/// </summary>
		private void ProcessWorkstationCommand()
		{
			Logger.LoggerClient.Log.LogInformation("STM", new string[1] { "Processing workstation command" });
			try
			{
				switch (m_pReceivedPacket.Command)
				{
				case PacketCommand.APPLIST:
					GetAppList();
					break;
				case PacketCommand.SHUTDOWNCOMMAND:
					ShutdownCommand();
					break;
				}
			}
			catch (Exception ex)
			{
				Logger.LoggerClient.Log.LogError("STM", new string[1] { "Utility request error: " + ex.ToString() });
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A REQUEST asks for this workstation's applications. The list is sent straight back to
		/// the requester as a WORKSTATION APPLIST packet with Operation CREATE. Any other operation
		/// is treated as such a reply, and slot 0's list is raised as an event together with its
		/// sender.
		/// </summary>
		private void GetAppList()
		{
			if (m_pReceivedPacket.Operation == StateOperation.REQUEST)
			{
				Packet packet = new Packet();
				SYNEVELCommon.SYNEVELApplicationList value = null;
				Utils.Camelot.Workstation.GetApplicationList(ref value);
				packet.Class = PacketClass.CLIENT;
				packet.Type = PacketType.WORKSTATION;
				packet.Command = PacketCommand.APPLIST;
				packet.Operation = StateOperation.CREATE;
				packet.FromClassRoom = null;
				packet.AddData(value);
				Utils.Communication.SendToUser(m_pReceivedPacket.Sender, packet);
			}
			else
			{
				IUser user = m_pReceivedPacket.Sender;
				SYNEVELCommon.SYNEVELApplicationList value = m_pReceivedPacket[0] as SYNEVELCommon.SYNEVELApplicationList;
				Utils.Events.RaiseApplicationListReceived(user, value);
			}
			GC.KeepAlive(this);
		}

		private void ShutdownCommand()
		{
			// Converts the property bag in slot 0 to the workstation helper's format and hands it
			// over. No reply is sent.
			SYNEVELCommon.SYNEVELPropertyBag value = Converting.PropertyBagToSYNEVEL(m_pReceivedPacket[0] as IPropertyBag);
			Utils.Camelot.Workstation.SYNEVELProcessUtilPropertySet(value, 3);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// If slot 0 is not a LicenseReply, the event receives null.
		/// </summary>
		private void ProcessLicenseReply()
		{
			LicenseReply a_LicenseReply = m_pReceivedPacket[0] as LicenseReply;
			Utils.Events.RaiseLicenseEvent(a_LicenseReply);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Cleanup, which logs the exit and unregisters this instance, runs only when disposing is
		/// true. A false argument does nothing.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Cleanup();
			}
		}

		/// <summary>
		/// Disposes with disposing set to true, then suppresses finalization of this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}

using STM.Enums;
using STM.Objects;

namespace STM
{
	// The state manager's own parts as the rest of it reaches them (Utils.Communication,
	// Utils.Database, Controller.Client and Controller.Server). The classes that implement them
	// find them in namespace STM; they name the STM's internal classes (User, Relay, Packet,
	// RawPacketSTM ...), so they live here and not in the public model assembly STM.Interfaces.

	/// <summary>Sending packets to the state manager and its users, and who this client is.</summary>
	internal interface ICommunication
	{
		User Me { get; set; }
		Relay MeAsRelay { get; }
		bool IAmServer { get; }
		User StateManager { get; set; }
		bool Connected { get; set; }
		LoginStatus LoginStatus { get; set; }

		void StartRelayUserOperation(IUser a_User);
		void EndRelayUserOperation(IUser a_User);

		bool SendToStateManager(Packet a_pPacket);
		bool SendToUser(IUser a_pUser, RawPacketSTM a_pRawPacket);
		bool SendToUser(IUser a_pUser, Packet a_pPacket);
		bool SendToAll(Packet a_pPacket);
		bool SendToAll(RawPacketSTM a_pRawPacket);
		bool Send(IClassRoom a_pClassRoom, IItem a_pDestination, Packet a_pPacket);
		bool SendToList(IUserList a_pUsers, Packet a_pPacket);

		bool SendClassRoomUpdate(IClassRoom a_pClassRoom, StateOperation a_StateOperation);
		bool SendClassRoomSessionUpdate(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation);
		bool SendClassRoomUserUpdate(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation);
		bool SendClassRoomStateUpdate(IClassRoom a_pClassRoom, IStateList a_pStateList, IItem a_pRequester);
		bool SendSessionUserUpdate(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation);
		bool SendSessionStateUpdate(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList, IItem a_pRequester);
		bool SendUserStateUpdate(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList, IItem a_pRequester);
		bool SendClassRoomUpdateToUser(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation);
		bool SendClassRoomSessionUpdateToUser(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation);
	}

	/// <summary>The classrooms, sessions, users and states this client (or the server) knows.</summary>
	internal interface IDatabase
	{
		void StartRequestedModification(IItem a_Item);
		void EndRequestedModification();
		void EnterSafeSection();
		void ExitSafeSection();
		bool Clear();

		bool AddUser(IUser a_pUser);
		User GetUser(IUser a_pUser);
		bool RemoveUser(IUser a_pUser);
		int HasState(IStateList a_FindState);

		bool ModifyClassRoom(IClassRoom a_pClassRoom, StateOperation a_StateOperation);
		bool ModifyClassRoomSession(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation);
		bool ModifyClassRoomUser(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation);
		bool ModifyClassRoomState(IClassRoom a_pClassRoom, IStateList a_pStateList, bool a_bSendUpdate);
		bool ModifySessionUser(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation, bool a_bSendUpdate, bool a_bInitialInherit);
		bool ModifySessionUser(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation, bool a_bSendUpdate);
		bool ModifySessionState(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList, bool a_bSendUpdate);
		bool ModifyUserState(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList, bool a_bSendUpdate, bool a_bSettingMachineStates);
		bool ModifyUserState(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList, bool a_bSendUpdate);

		User GetItem(IClassRoom a_pClassRoom, IUser a_pItem);
		Session GetItem(IClassRoom a_pClassRoom, ISession a_pItem);
		ClassRoom GetItem(IClassRoom a_pClassRoom, IClassRoom a_pItem);
		IItem GetItem(IClassRoom a_pClassRoom, IItem a_pItem);

		IClassRoomList ClassRoomListInterface { get; }
		IClassRoom GetClassRoomInterface(string a_strName);

		/// <summary>The users logged in (on the state manager).</summary>
		IUserList UserListInterface { get; }

		/// <summary>Applies a state change later, in order, on the database's queue thread.</summary>
		bool QueueOperation(QueueItem a_pQueueItem);

		/// <summary>True while state changes wait in the queue (or it is busy).</summary>
		bool QueuedOperationsExist();
	}

	/// <summary>The client side of the login to the state manager.</summary>
	internal interface IClient
	{
		void Login(IUser a_pUser, UserType a_UserType);
		void OnLogout();
		void WhoisStateManager();
	}

	/// <summary>The state manager (server) side: logins, logouts and the floating licences.</summary>
	internal interface IServer
	{
		void SendStateManagerInfo(bool a_bBroadcast);
		void Logout();
		void OnLogout();
		void FreeLicense(IUser a_pUser);
		void FreeAllLicenses();
	}
}

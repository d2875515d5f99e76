namespace STM.Enums
{
	/// <summary>
	/// What happened to an item or a state. The parts of the state manager name the operations in
	/// several schemes (database: ADD/REMOVE/UPDATE/GET, packets: CREATE/DELETE/REQUEST, states:
	/// Insert/NoOperation, SYNEVEL handlers: SO_SET/SO_EXIT and soStart/soUpdate/soEnd, the
	/// applications: Add/Remove/Set/Clear ...). Names for one operation share its value, so what
	/// one part sets another reads.
	/// </summary>
	public enum StateOperation
	{
		/// <summary>Nothing to do; a new state carries it until an operation is set.</summary>
		NONE = 0,
		NoOperation = NONE,

		/// <summary>An item or state was added, created or set.</summary>
		ADD = 1,
		Add = ADD,
		CREATE = ADD,
		NEW = ADD,
		Set = ADD,
		SetRemote = ADD,
		SetCreate = ADD,
		SO_SET = ADD,
		soStart = ADD,

		/// <summary>An item or state was removed.</summary>
		DELETE = 2,
		Delete = DELETE,
		REMOVE = DELETE,
		Remove = DELETE,
		Clear = DELETE,
		SO_EXIT = DELETE,
		soEnd = DELETE,
		StateOperation_Remove = DELETE,

		/// <summary>An existing item or state was changed.</summary>
		UPDATE = 3,
		soUpdate = UPDATE,

		/// <summary>An item was asked for, or is the answer to such a request.</summary>
		GET = 4,
		Get = GET,
		REQUEST = GET,

		/// <summary>States to be merged into a tree; for a session, its entry stays but its contents go.</summary>
		INSERT = 5,
		Insert = INSERT,

		/// <summary>A file is fetched from the destination (Add sends one).</summary>
		Start = 6,

		/// <summary>The list of open applications is asked for.</summary>
		LOAD = 7,

		MultipleCastAdditionToParent = 8,
		MultipleCastDelete = 9,
	}

	/// <summary>
	/// Which side processes a packet: the state manager (server), the clients, or the GUI.
	/// </summary>
	public enum PacketClass
	{
		SERVER = 0,
		CLIENT = 1,
		GUI = 2,
	}

	/// <summary>
	/// The subsystem a packet belongs to.
	/// </summary>
	public enum PacketType
	{
		NONE = 0,
		RESPONSE,
		DATABASE,
		COMMON,
		SERVICE,
		RELAY,
		AUDIO,
		MIXER,
		SCREEN,
		PLAYER,
		FILE,
		WORKSTATION,
		WHITEBOARD,
		STREAMER,
		WEBCAM,
		EXT_APP,
	}

	/// <summary>
	/// The command a packet carries.
	/// </summary>
	public enum PacketCommand
	{
		NONE = 0,
		ERROR,

		LOGIN,
		WHO_IS_STATE_MANAGER,
		CLASSROOM,
		CLASSROOM_LIST,
		CLASSROOM_SESSION,
		CLASSROOM_STATE,
		CLASSROOM_USER,
		CREATE_SESSION,
		CREATE_USER,
		REMOVE_USER,
		JOIN_CLASSROOM,
		SESSION_STATE,
		SESSION_USER,
		USER_LIST,
		USER_STATE,
		MODIFYSTATE,
		OBJECT,
		DELIVER_OBJECT,
		DELIVER_SERVICE_OBJECT,
		REGISTER_RECEIVER,
		LIST_SERVICES,
		MOVE_SERVICE,
		LICENSE,
		LICENSECOUNTQUERY,
		LICENSESINDB,

		DISCUSS,
		MONITOR,
		INSTRUCT,
		JOIN,
		START,
		SIPCALL,
		PROPERTIES,
		PROPERTIES_SESSION,

		SCREENTRANSFER,
		SCREENTRANSFER_CHANGE,
		THUMBNAIL,
		RECORDING,

		EVENTCALL,

		SENDFILE,
		WATCHFOLDER,
		LISTENFOLDER,

		PROGRAM,
		DOCUMENT,
		HANDOUT,
		APPLIST,
		LOCK_SCREEN,
		LOCK_KEYBOARD,
		LOCK_MOUSE,
		SHUTDOWNCOMMAND,
		EXTERNAL_APP_START,

		STREAM_SERVERS,
		WEBCAM_START,
	}

	/// <summary>
	/// The role a user has towards the state manager. Names for one role share its value.
	/// </summary>
	public enum UserType
	{
		UserType_None = 0,
		UT_UNKNOWN = UserType_None,

		/// <summary>The state manager itself: the server (IAmServer) and the sender of its packets.</summary>
		MASTER = 1,
		Master = MASTER,
		UserType_StateManager = MASTER,
		SERVICE_PROVIDER = MASTER,

		/// <summary>The ordinary client: the student application logs in as LCControlManager and counts Student users.</summary>
		Student = 2,
		UT_STUDENT = Student,
		LCControlManager = Student,
		User = Student,

		Tutor = 3,
		UT_TUTOR = Tutor,
		Teacher = Tutor,

		RELAY = 4,
		Relay = RELAY,
		UT_RELAY = RELAY,
		UserType_Relay = RELAY,

		UT_SERVICE = 5,
		UT_ADMIN = 6,
		UT_ALL = 7,
		MACHINE = 8,
		TATTLETALE = 9,

		Participant = 10,
		Moderator = 11,
		Speaker = 12,
		Pupil = 13,
	}

	/// <summary>
	/// The login state of this client towards the state manager. Names for one state share its value.
	/// </summary>
	public enum LoginStatus
	{
		/// <summary>Not logged in.</summary>
		LoginStatus_Logout = 0,
		LOGGED_OUT = LoginStatus_Logout,

		/// <summary>The login request is sent and not yet answered.</summary>
		LoginStatus_Login_NotProcessed = 1,
		NOT_LOGGED_IN = LoginStatus_Login_NotProcessed,
		Initializing = LoginStatus_Login_NotProcessed,

		/// <summary>The state manager has accepted the login.</summary>
		LoginStatus_Login = 2,
		LOGGED_IN = LoginStatus_Login,
		Started = LoginStatus_Login,

		LoginStatus_LogoutProgress = 3,
		LoginStatus_LoginTimeout = 4,
		LoginStatus_Error = 5,
		UNCOMBATIBLE_VERSIONS = 6,
		Initialized = 7,
	}

	/// <summary>
	/// Kinds of session.
	/// </summary>
	public enum SessionType
	{
		ST_SESSION = 0,
		Session = ST_SESSION,
		Permanent = 1,
		Point2Point = 2,
		SERVICE = 3,
	}

	/// <summary>
	/// Property ids of raw (not serialized) state manager messages.
	/// </summary>
	public enum RawTypes
	{
		/// <summary>The peer runs another STM version; the receiver tests the property id 2.</summary>
		ERROR_VERSION = 2,
	}

	/// <summary>
	/// How audio flows between two items.
	/// </summary>
	public enum AudioMode
	{
		Multicast = 0,
		Unicast = 1,
		SIP = 2,
	}

	/// <summary>
	/// What a file opened on a workstation is.
	/// </summary>
	public enum FileOpenType
	{
		DOCUMENT = 0,
		PROGRAM = 1,
		STREAM = 2,
		SMARTLOADER = 3,
	}

	/// <summary>
	/// To whom utility properties apply.
	/// </summary>
	public enum UtilPropertySetType
	{
		Set = 0,
		BY_WHOM = 1,
		BY_CLASSROOM = 2,
		etpsetRegServer = 3,
	}

	/// <summary>
	/// How the address given to Connect names the server.
	/// </summary>
	public enum AddressType
	{
	}
}

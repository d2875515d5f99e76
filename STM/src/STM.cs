/*
 * Models classrooms, sessions and users for the state manager, together with the lists that hold
 * them. Each object owns a root StateList, a ClassRoom holds a SessionList and a UserList, and a
 * Session holds a UserList. Every list finds its members by equality: a User by domain and WsId, a
 * Session by id and a ClassRoom by name. Lookups therefore build throwaway probe objects to search
 * with. A User's Type picks an IUserUpdates rule object, and GetData and GetAsCopyWithStates use
 * those rules to build per-recipient copies with only the states a recipient may see. Objects made
 * by a parameterless constructor have no state list, inner lists or rules until ToNormal runs;
 * User's deserializing constructor calls it itself.
 */
namespace STM
{
    using SYNEVELCommon;
    using STM;
    using STM.Enums;
    using STM.Objects;
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Update rules for admin users: UserStates is true, so they receive other users' states, while
    /// IsVisible and Inherits are both false. The bool getters are marshalled as one byte for
    /// interop callers.
    /// </summary>
    public class AdminUpdateInfo : DefaultUpdateInfo
    {
        public override bool UserStates
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
        }

        public override bool IsVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        public override bool Inherits
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }
    }

    /// <summary>
    /// Pairs a client's connection details with the User they describe. IP, ComputerName, MAC and
    /// SYNEVELInfo read straight from the client info, so they need the two-argument constructor to
    /// have set it.
    /// </summary>
    [Serializable]
    public class UserInfo : IUserInfo
    {
        private SYNEVELClientInfo m_pClientInfo;
        private IUser m_pUser;

        public UserInfo(SYNEVELClientInfo a_pClientInfo, IUser a_pUser)
        {
            this.m_pClientInfo = a_pClientInfo;
            this.m_pUser = a_pUser;
        }
        public UserInfo()
        {
        }

        public virtual string UserName
        {
            get
            {
                // A name stored in the user's own states under Xml/WebClient/Name wins over the
                // client's login name. The property is read twice, and a stored value that is not
                // a string yields null rather than the fallback.
                if (((this.m_pUser != null) && (this.m_pUser.StateListInterface != null)) && (this.m_pUser.StateListInterface.GetProperty("Xml/WebClient/Name") != null))
                {
                    string local = this.m_pUser.StateListInterface.GetProperty("Xml/WebClient/Name") as string;
                    GC.KeepAlive(this);
                    return local;
                }
                GC.KeepAlive(this);
                // Reached when there is no user, no state list, or no such property.
                return this.m_pClientInfo.m_strUserName;
            }
        }

        public virtual string IP =>
            this.m_pClientInfo.m_strIPAddress;

        public virtual string ComputerName =>
            this.m_pClientInfo.m_strComputerName;

        public virtual string MAC =>
            this.m_pClientInfo.m_strMACAddress;

        public virtual SYNEVELClientInfo SYNEVELInfo =>
            this.m_pClientInfo;
    }

    /// <summary>
    /// A workstation user identified by Domain plus WsId, owning a root state list and taking its
    /// update rules from Type, or from Parent when one is set. Only states, domain, WsId, Type,
    /// Parent and info are serialized; the rule object, the active flag, its timestamp and
    /// FromDatabase are rebuilt or reset on load.
    /// </summary>
    [Serializable]
    internal class User : IUser, IStateListAccessOwner, ISerializable
    {
        private StateList m_pStateList;
        private string m_strDomain;
        private int m_lWsId;
        private UserType m_Type;
        private bool m_bFromDatabase;
        private IUserUpdates m_pUpdates;
        private IUser m_Parent;
        private UserInfo m_pInfo;
        private bool m_bIsActive;
        private DateTime m_TimeBecomeInactive;
        private static int s_iHappyMacCounter = 0;

        /// <summary>
        /// Reads the fields back by the same keys "0" to "5" that GetObjectData writes, so both
        /// must change together. ToNormal then rebuilds the rules from Type and supplies a state
        /// list if none was stored. IsActive and FromDatabase come back false.
        /// </summary>
        public User(SerializationInfo a_Info, StreamingContext a_Context)
        {
            this.m_pStateList = (StateList) a_Info.GetValue("0", typeof(StateList));
            this.m_strDomain = (string) a_Info.GetValue("1", typeof(string));
            this.m_lWsId = (int) a_Info.GetValue("2", typeof(int));
            this.m_Type = (UserType) a_Info.GetValue("3", typeof(UserType));
            // Because of this cast, only a User or null can come back as the parent.
            this.m_Parent = (User) a_Info.GetValue("4", typeof(User));
            this.m_pInfo = (UserInfo) a_Info.GetValue("5", typeof(UserInfo));
            this.ToNormal();
        }

        /// <summary>
        /// a_pInfo is kept only if it is a UserInfo; any other IUserInfo becomes null.
        /// </summary>
        public User(string a_strDomain, int a_lWsId, UserType a_Type, IUserInfo a_pInfo)
        {
            this.Init(a_strDomain, a_lWsId, a_Type, a_pInfo as UserInfo);
        }

        /// <summary>
        /// Makes a UT_UNKNOWN user, which gets DefaultUpdateInfo rules. UserList builds these with
        /// null info as search probes.
        /// </summary>
        public User(string a_strDomain, int a_lWsId, IUserInfo a_pInfo)
        {
            this.Init(a_strDomain, a_lWsId, UserType.UT_UNKNOWN, a_pInfo as UserInfo);
        }

        /// <summary>
        /// Leaves domain, state list and rules unset. The domain must be filled before Equals or
        /// GetHashCode, which read it, and ToNormal must run before the states are used.
        /// </summary>
        public User()
        {
            this.m_bFromDatabase = false;
        }

        public override string ToString()
        {
            // Example: Domain "A", WsId 7 and a Type whose value is 2 give "u;2;7;A".
            string local = string.Format("u;{0};{1};{2}", (int) this.Type, this.m_lWsId, this.m_strDomain);
            GC.KeepAlive(this);
            return local;
        }

        /// <summary>
        /// Two users are equal when both are User objects with the same domain and the same WsId.
        /// The domain uses case-sensitive ordinal string equality. Type, info and states are
        /// ignored, which is what lets UserList search with probe users.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object a_pUser)
        {
            if (a_pUser == null)
            {
                return false;
            }
            User user = a_pUser as User;
            if (user == null)
            {
                return false;
            }
            string domain = user.Domain;
            int wsid = user.WsId;
            if (this.m_strDomain.Equals(domain) && (this.m_lWsId == wsid))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // WsId values of zero or below become 1 so the product keeps the domain hash. For
            // example, WsId 0 and WsId 1 in one domain hash alike; this is allowed, since only
            // equal users must share a hash.
            int wsId = (this.m_lWsId > 0) ? this.m_lWsId : 1;
            return (this.m_strDomain.GetHashCode() * wsId);
        }

        /// <summary>
        /// A light copy for identification, with the same domain, WsId, Type and info, no parent,
        /// and active. Init first gives the copy a fresh state list, then States = null drops it,
        /// so the copy carries no states.
        /// </summary>
        public User ToSimple()
        {
            _ = this.Info;
            User user = new User(this.Domain, this.WsId, this.Type, this.m_pInfo);
            user.States = null;
            GC.KeepAlive(this);
            return user;
        }

        /// <summary>
        /// Restores what a bare or deserialized user lacks: an empty root state list, rules rebuilt
        /// from the current Type (assigning Type to itself runs the setter), and the list's owner.
        /// Each part is created only when missing, so a repeat call just sets the owner again.
        /// </summary>
        public void ToNormal()
        {
            if (this.m_pStateList == null)
            {
                this.States = new StateList(Names._Root);
            }
            if (this.m_pUpdates == null)
            {
                this.Type = this.Type;
            }
            StateModify.SetOwner(this.m_pStateList, this);
        }

        /// <summary>
        /// Hands this user's states to StateModify with the classroom, naming this user as their
        /// owner.
        /// </summary>
        public virtual void ProcessStateOperations(IClassRoom a_ClassRoom)
        {
            StateModify.ProcessOperations(a_ClassRoom, this, this.States);
        }

        /// <summary>
        /// A copy of this user for someone with the given update rules: with all its states when
        /// the rules show other users' states, else with the states visible to all only.
        /// </summary>
        public virtual IUser GetAsCopyWithStates(IUserUpdates a_pUpdateInfo)
        {
            // MemberwiseClone shares info, parent and the rule object with the original; only the
            // state list is replaced below.
            User user = (User) this.Clone();
            // For example, rules with UserStates false keep only what GetOnlyVisible returns.
            StateList states = a_pUpdateInfo.UserStates ? StateModify.GetCopyAll(this.States, false) : StateModify.GetOnlyVisible(this.States);
            if (states != null)
            {
                // Sets the operation of every copied state to NONE, so the copy carries no pending
                // operations from the original.
                StateModify.SetOperation(states, StateOperation.NONE, false);
            }
            user.States = states;
            // A copy built here is never flagged as coming from the database, even when the
            // original was.
            user.FromDatabase = false;
            GC.KeepAlive(this);
            return user;
        }

        #region ICloneable メンバ

        /// <summary>
        /// Shallow: the clone shares the state list and every other reference until a caller
        /// replaces them, as GetAsCopyWithStates and UserList.Clone do.
        /// </summary>
        public virtual object Clone()
        {
            return base.MemberwiseClone();
        }

        #endregion

        public virtual IStateList StateListInterface =>
            this.m_pStateList;

        public virtual string Domain =>
            this.m_strDomain;

        public virtual int WsId =>
            this.m_lWsId;

        public virtual IUser Simple =>
            this.ToSimple();

        public virtual object SimpleItem =>
            this.Simple;

        /// <summary>
        /// Each assignment replaces the rule object, even with the same value; ToNormal relies on
        /// this. While Parent is set, UpdateInfo ignores these rules.
        /// </summary>
        public virtual UserType Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_pUpdates = null;
                this.m_Type = value;
                switch (value)
                {
                    // The state manager itself keeps every state of every user.
                    case UserType.MASTER:
                    case UserType.UT_ALL:
                        this.m_pUpdates = new AllUpdateInfo();
                        break;

                    case UserType.UT_TUTOR:
                        this.m_pUpdates = new TutorUpdateInfo();
                        break;

                    case UserType.UT_STUDENT:
                        this.m_pUpdates = new StudentUpdateInfo();
                        break;

                    case UserType.UT_SERVICE:
                        this.m_pUpdates = new ServiceUpdateInfo();
                        break;

                    case UserType.UT_ADMIN:
                        this.m_pUpdates = new AdminUpdateInfo();
                        break;

                    case UserType.UT_RELAY:
                        this.m_pUpdates = new RelayUpdateInfo();
                        break;

                    // Any other value, UT_UNKNOWN included, gets DefaultUpdateInfo.
                    default:
                        this.m_pUpdates = new DefaultUpdateInfo();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the stored UserInfo, or null when none was set, without storing anything. The
        /// setter turns any IUserInfo that is not a UserInfo into null.
        /// </summary>
        public virtual IUserInfo Info
        {
            get
            {
                if (this.m_pInfo == null)
                {
                    SYNEVELClientInfo pClientInfo = null;
                    if (pClientInfo == null)
                    {
                        return null;
                    }
                    if ((pClientInfo.m_strMACAddress == null) || pClientInfo.m_strMACAddress.Equals(""))
                    {
                        s_iHappyMacCounter++;
                        pClientInfo.m_strMACAddress = Convert.ToString(s_iHappyMacCounter);
                    }
                    this.m_pInfo = new UserInfo(pClientInfo, this);
                }
                return this.m_pInfo;
            }
            set
            {
                this.m_pInfo = value as UserInfo;
            }
        }

        public virtual bool FromDatabase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bFromDatabase;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bFromDatabase = value;
            }
        }

        /// <summary>
        /// Each assignment, true or false, stamps the local time, so TimeBecomeInactive is the time
        /// of the last change even when the user turns active. Init sets the field directly, so the
        /// time stays DateTime.MinValue until the first assignment.
        /// </summary>
        public bool IsActive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bIsActive;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bIsActive = value;
                this.m_TimeBecomeInactive = DateTime.Now;
                GC.KeepAlive(this);
            }
        }

        public DateTime TimeBecomeInactive =>
            this.m_TimeBecomeInactive;

        /// <summary>
        /// Accepts null and stores it as it is. A non-null list is marked root and OnlyInherited
        /// (true here, false for sessions and classrooms), and is owned by this user.
        /// </summary>
        public virtual StateList States
        {
            get
            {
                return this.m_pStateList;
            }
            set
            {
                this.m_pStateList = value;
                if (value != null)
                {
                    value.OnlyInherited = true;
                    this.m_pStateList.Root = true;
                    StateModify.SetOwner(this.m_pStateList, this);
                    StateModify.SetOwned(this.m_pStateList, true);
                }
                GC.KeepAlive(this);
            }
        }

        public virtual IUser Parent
        {
            get
            {
                return this.m_Parent;
            }
            set
            {
                this.m_Parent = value;
            }
        }

        /// <summary>
        /// A parent's rules win over this user's own. The lookup repeats for a parent that is
        /// itself a User, so a child reports its topmost ancestor's rules. GetListWithState groups
        /// users through this property.
        /// </summary>
        public virtual IUserUpdates UpdateInfo
        {
            get
            {
                if (this.Parent != null)
                {
                    IUserUpdates updateInfo = this.Parent.UpdateInfo;
                    GC.KeepAlive(this);
                    return updateInfo;
                }
                GC.KeepAlive(this);
                return this.m_pUpdates;
            }
        }

        #region ISerializable メンバ

        /// <summary>
        /// Keys must match the deserializing constructor. The parent is written as a whole object,
        /// with its own states and parent.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo a_Info, StreamingContext a_Context)
        {
            a_Info.AddValue("0", this.m_pStateList);
            a_Info.AddValue("1", this.m_strDomain);
            a_Info.AddValue("2", this.m_lWsId);
            a_Info.AddValue("3", this.m_Type);
            a_Info.AddValue("4", this.m_Parent);
            a_Info.AddValue("5", this.m_pInfo);
            GC.KeepAlive(this);
        }

        #endregion

        /// <summary>
        /// Order matters. Type is set before ToNormal, so rules already exist and ToNormal only
        /// adds the state list and owner. The info is stored last because the earlier steps reset
        /// it to null.
        /// </summary>
        protected void Init(string a_strDomain, int a_lWsId, UserType a_Type, UserInfo a_pInfo)
        {
            this.m_pInfo = null;
            this.m_pUpdates = null;
            this.m_strDomain = a_strDomain;
            this.m_lWsId = a_lWsId;
            this.m_pStateList = null;
            this.Type = a_Type;
            this.m_bIsActive = true;
            this.Parent = null;
            this.ToNormal();
            this.m_pInfo = a_pInfo;
        }
    }

    public class TestUser
    {
        private User user;

        public TestUser(string domain, int id) { }
        public IUser get_IUser() { return user; }
    }


    /// <summary>
    /// User objects kept in insertion order in an ArrayList. Membership tests, lookups and removal
    /// use User.Equals, so AddUser admits at most one user per domain and WsId.
    /// </summary>
    [Serializable]
    internal class UserList : IUserList, IDisposable
    {
        private ArrayList m_pUserList = new ArrayList();

        public UserList()
        {
        }

        /// <summary>
        /// Returns false and keeps the existing entry when a user with the same domain and WsId is
        /// already present.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddUser(User a_pUser)
        {
            if (this.m_pUserList.Contains(a_pUser))
            {
                GC.KeepAlive(this);
                return false;
            }
            this.m_pUserList.Add(a_pUser);
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Only the upper bound is checked, so callers must pass a non-negative index. On false,
        /// a_pUser keeps whatever it held before.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetUser(int a_iUserIndex, ref User a_pUser)
        {
            if (a_iUserIndex >= this.m_pUserList.Count)
            {
                GC.KeepAlive(this);
                return false;
            }
            a_pUser = this.m_pUserList[a_iUserIndex] as User;
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetUser(string a_strDomain, int a_lWsId, ref User a_pUser)
        {
            // IndexOf calls Equals, so a probe with just the key is enough. For example, domain
            // "A" and WsId 7 find the stored user with that pair, whatever its type or states.
            User user = new User(a_strDomain, a_lWsId, null);
            int index = this.m_pUserList.IndexOf(user);
            if (index == -1)
            {
                GC.KeepAlive(this);
                return false;
            }
            return this.GetUser(index, ref a_pUser);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeleteUser(IUser a_pUser)
        {
            // Remove drops the first entry equal by domain and WsId, which may be a different
            // object from a_pUser.
            if (this.m_pUserList.Contains(a_pUser))
            {
                this.m_pUserList.Remove(a_pUser);
                GC.KeepAlive(this);
                return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Clear()
        {
            // Returns false only when the list was already empty.
            if (this.m_pUserList.Count == 0)
            {
                return false;
            }
            this.m_pUserList.Clear();
            GC.KeepAlive(this);
            return true;
        }

        #region ICloneable メンバ

        /// <summary>
        /// Each user is shallow-cloned and given its own copy of its states, so the new list's
        /// states can change without touching the original's. Info and parent objects stay shared.
        /// </summary>
        public virtual IUserList Clone()
        {
            User user = null;
            User userCopy = null;
            UserList list = new UserList();
            // The copying runs between EnterSafeSection and ExitSafeSection, and the finally block
            // exits even if a copy throws.
            Utils.Database.EnterSafeSection();
            try
            {
                user = null;
                userCopy = null;
                for (int i = 0; i < this.Count; i++)
                {
                    this.GetUser(i, ref user);
                    userCopy = (User) user.Clone();
                    userCopy.States = StateModify.GetCopyAll(user.States, false);
                    list.AddUser(userCopy);
                }
            }
            finally
            {
                Utils.Database.ExitSafeSection();
            }
            GC.KeepAlive(this);
            return list;
        }

        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(IUser a_pUser)
        {
            bool lRet = this.m_pUserList.Contains(a_pUser);
            GC.KeepAlive(this);
            return lRet;
        }

        /// <summary>
        /// Returns null when the index is past the end.
        /// </summary>
        public virtual IUser GetUserInterface(int a_iUserIndex)
        {
            User user = null;
            this.GetUser(a_iUserIndex, ref user);
            return user;
        }

        public virtual IUser GetUserInterface(string a_strDomain, int a_lWsId)
        {
            User user = null;
            this.GetUser(a_strDomain, a_lWsId, ref user);
            return user;
        }

        /// <summary>
        /// Looks up by a_pUser's key and returns this list's stored object, not the argument.
        /// Returns null for a null argument or when nothing matches.
        /// </summary>
        public virtual IUser GetUserInterface(IUser a_pUser)
        {
            if (a_pUser == null)
            {
                return null;
            }
            User user = null;
            this.GetUser(a_pUser.Domain, a_pUser.WsId, ref user);
            GC.KeepAlive(this);
            return user;
        }

        public virtual int Count
        {
            get
            {
                int count = this.m_pUserList.Count;
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// Builds a new list of the same User objects, minus the first one equal to a_User; for
        /// example, [A, B, C] minus B gives [A, C]. A null argument gives null rather than a copy.
        /// </summary>
        public virtual IUserList Subtract(IUser a_User)
        {
            if (a_User == null)
            {
                return null;
            }
            bool flag = false;
            UserList list = new UserList();
            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                // Once the flag is set, matching stops, so any later equal entry would be kept.
                if (!flag && this.GetUserInterface(i).Equals(a_User))
                {
                    flag = true;
                }
                else
                {
                    User a_pUser = null;
                    if (this.GetUser(i, ref a_pUser))
                    {
                        list.AddUser(a_pUser);
                    }
                }
            }
            GC.KeepAlive(this);
            return list;
        }

        /// <summary>
        /// The users whose rules show other users' states as the given rules do (a_bMatching) or
        /// the other way round.
        /// </summary>
        public virtual IUserList GetListWithState(IUserUpdates a_pUpdateInfo, bool a_bMatching)
        {
            UserList list = new UserList();
            User user = null;
            for (int i = 0; i < this.Count; i++)
            {
                // Keeps a user when "its effective UserStates equals the given one" has the value
                // a_bMatching. For example, given rules with UserStates true and a_bMatching
                // false, only users whose rules (through Parent) have UserStates false are kept.
                if (this.GetUser(i, ref user) && (user.UpdateInfo.UserStates == a_pUpdateInfo.UserStates) == a_bMatching)
                {
                    list.AddUser(user);
                }
            }
            GC.KeepAlive(this);
            return list;
        }

        /// <summary>
        /// Keeps the users that a_List does not contain, judged by a_List's own Contains. The
        /// result holds the same objects, not copies, and a null a_List gives null.
        /// </summary>
        public virtual IUserList Subtract(IUserList a_List)
        {
            if (a_List == null)
            {
                return null;
            }
            UserList list = new UserList();
            int count = this.Count;
            for (int i = 0; i < count; i++)
            {
                User a_pUser = null;
                if (!a_List.Contains(this.GetUserInterface(i)) && this.GetUser(i, ref a_pUser))
                {
                    list.AddUser(a_pUser);
                }
            }
            GC.KeepAlive(this);
            return list;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.Cleanup();
            }
        }

        /// <summary>
        /// Standard dispose pattern. Cleanup releases nothing, so disposing leaves the list's
        /// contents in place.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Cleanup()
        {
        }
    }

    /// <summary>
    /// A session identified only by its id, holding its own root state list and a UserList of
    /// members. m_bFromDatabase is not serialized and comes back false.
    /// </summary>
    [Serializable]
    internal class Session : ISession, IStateListAccessOwner, IDisposable
    {
        public UserList m_pUserList;
        private SessionType m_type;
        private string m_strSessionId;
        private StateList m_pStateList;
        [NonSerialized]
        private bool m_bFromDatabase;

        /// <summary>
        /// ToNormal gives the new session an empty state list and an empty user list.
        /// </summary>
        public Session(string a_strSessionId, SessionType a_Type)
        {
            this.m_strSessionId = a_strSessionId;
            this.m_type = a_Type;
            this.m_pUserList = null;
            this.m_pStateList = null;
            this.ToNormal();
        }

        /// <summary>
        /// Leaves id, states and users unset. The id must be set before Equals or GetHashCode, and
        /// ToNormal must run before the lists are used.
        /// </summary>
        public Session()
        {
            this.m_bFromDatabase = false;
            this.m_type = SessionType.ST_SESSION;
        }

        public override string ToString()
        {
            string strRet = string.Format("s;{0}", this.SessionId);
            GC.KeepAlive(this);
            return strRet;
        }

        public void GetSessionId(ref string a_strSessionId)
        {
            a_strSessionId = this.m_strSessionId;
        }

        /// <summary>
        /// Equal when Types.IsSession accepts the object and its id matches exactly. Type and
        /// contents are ignored, so SessionList can search with probe sessions.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object a_pSession)
        {
            if (a_pSession == null)
            {
                return false;
            }
            if (!Types.IsSession(a_pSession))
            {
                GC.KeepAlive(this);
                return false;
            }
            string sessionId = (a_pSession as Session).m_strSessionId;
            if (this.m_strSessionId.Equals(sessionId))
            {
                GC.KeepAlive(this);
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hashCode = this.m_strSessionId.GetHashCode();
            GC.KeepAlive(this);
            return hashCode;
        }

        /// <summary>
        /// Carries only id and type; the constructor's fresh lists are dropped, so the copy has no
        /// states and no users.
        /// </summary>
        public Session ToSimple()
        {
            Session session = new Session(this.SessionId, this.SessionType);
            session.States = null;
            session.m_pUserList = null;
            GC.KeepAlive(this);
            return session;
        }

        public void ToNormal()
        {
            if (this.m_pStateList == null)
            {
                this.States = new StateList(Names._Root);
            }
            if (this.m_pUserList == null)
            {
                this.m_pUserList = new UserList();
            }
            StateModify.SetOwner(this.m_pStateList, this);
        }

        public virtual void ProcessStateOperations(IClassRoom a_ClassRoom)
        {
            StateModify.ProcessOperations(a_ClassRoom, this, this.States);
        }

        /// <summary>
        /// Unlike ToSimple, the result keeps empty state and user lists, so it works as a normal
        /// session whose contents are hidden.
        /// </summary>
        public Session GetSessionContentsHided()
        {
            return new Session(this.SessionId, this.SessionType);
        }

        /// <summary>
        /// The session as it is sent to a user with the given update rules: its states, and its
        /// users with the states those rules let through (a_pOwnUser, when given, with all of its
        /// own).
        /// </summary>
        public Session GetData(IUserUpdates a_pUpdateInfo, IUser a_pOwnUser)
        {
            Session session = new Session(this.SessionId, this.SessionType);
            // The session's own states are copied whole; user states are filtered through
            // GetAsCopyWithStates below.
            session.States = StateModify.GetCopyAll(this.States, false);
            User user = null;
            for (int i = 0; i < this.m_pUserList.Count; i++)
            {
                this.m_pUserList.GetUser(i, ref user);
                // The recipient's own user, matched by domain and WsId, gets AllUpdateInfo. A null
                // a_pOwnUser matches nobody, so every user then uses a_pUpdateInfo.
                session.m_pUserList.AddUser(user.GetAsCopyWithStates(user.Equals(a_pOwnUser) ? new AllUpdateInfo() : a_pUpdateInfo) as User);
            }
            GC.KeepAlive(this);
            return session;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Clear()
        {
            bool flag = false;
            if (this.m_pStateList != null)
            {
                // Each Clear runs before the ||, so both lists are always cleared; the result is
                // true when either Clear returned true.
                flag = this.m_pStateList.Clear() || flag;
            }
            if (this.m_pUserList != null)
            {
                flag = this.m_pUserList.Clear() || flag;
            }
            GC.KeepAlive(this);
            return flag;
        }

        public virtual IStateList StateListInterface =>
            this.m_pStateList;

        public virtual IUserList UserListInterface =>
            this.m_pUserList;

        public virtual string SessionId =>
            this.m_strSessionId;

        public virtual SessionType SessionType =>
            this.m_type;

        public virtual ISession Simple =>
            this.ToSimple();

        public virtual object SimpleItem =>
            this.Simple;

        public virtual bool FromDatabase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bFromDatabase;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bFromDatabase = value;
            }
        }

        /// <summary>
        /// Same as User.States except that OnlyInherited is false.
        /// </summary>
        public virtual StateList States
        {
            get
            {
                return this.m_pStateList;
            }
            set
            {
                this.m_pStateList = value;
                if (value != null)
                {
                    value.OnlyInherited = false;
                    this.m_pStateList.Root = true;
                    StateModify.SetOwner(this.m_pStateList, this);
                    StateModify.SetOwned(this.m_pStateList, true);
                }
                GC.KeepAlive(this);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Cleanup()
        {
        }
    }

    /// <summary>
    /// Sessions in insertion order with unique ids. Lookups and deletes use probe sessions, since
    /// Session.Equals compares ids only.
    /// </summary>
    [Serializable]
    internal class SessionList : ISessionList, IDisposable
    {
        private ArrayList m_pSessionList = new ArrayList();

        public SessionList()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddSession(Session a_pSession)
        {
            Session existing = null;
            if (this.GetSession(a_pSession.SessionId, ref existing))
            {
                GC.KeepAlive(this);
                return false;
            }
            this.m_pSessionList.Add(a_pSession);
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetSession(int a_iSessionIndex, ref Session a_pSession)
        {
            if (a_iSessionIndex >= this.m_pSessionList.Count)
            {
                GC.KeepAlive(this);
                return false;
            }
            a_pSession = this.m_pSessionList[a_iSessionIndex] as Session;
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetSession(string a_strSessionId, ref Session a_pSession)
        {
            // The probe's type plays no part in the match; building it also runs ToNormal,
            // creating empty lists.
            Session session = new Session(a_strSessionId, SessionType.ST_SESSION);
            int index = this.m_pSessionList.IndexOf(session);
            if (index == -1)
            {
                GC.KeepAlive(this);
                return false;
            }
            return this.GetSession(index, ref a_pSession);
        }

        /// <summary>
        /// Returns true whether or not anything was removed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeleteSession(Session a_pSession)
        {
            this.m_pSessionList.Remove(a_pSession);
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeleteSession(string m_strSessionId)
        {
            // Removes the first session with that id; a missing id changes nothing and still
            // returns true.
            Session session = new Session(m_strSessionId, SessionType.ST_SESSION);
            this.m_pSessionList.Remove(session);
            GC.KeepAlive(this);
            return true;
        }

        public void GetCount(ref int a_iCount)
        {
            a_iCount = this.m_pSessionList.Count;
            GC.KeepAlive(this);
        }

        public virtual ISession GetSessionInterface(int a_iSessionIndex)
        {
            Session session = null;
            this.GetSession(a_iSessionIndex, ref session);
            return session;
        }

        /// <summary>
        /// Returns null when no session has that id.
        /// </summary>
        public virtual ISession GetSessionInterface(string a_strSessionId)
        {
            Session session = null;
            if (!this.GetSession(a_strSessionId, ref session))
            {
                return null;
            }
            return session;
        }

        public virtual int Count
        {
            get
            {
                int count = this.m_pSessionList.Count;
                GC.KeepAlive(this);
                return count;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Cleanup()
        {
        }
    }

    /// <summary>
    /// A classroom identified by its name, owning a root state list, a UserList and a SessionList.
    /// The parameterless constructor leaves all three null until ToNormal runs, and m_bFromDatabase
    /// comes back false after deserialization.
    /// </summary>
    [Serializable]
    internal class ClassRoom : IClassRoom, IStateListAccessOwner, IDisposable
    {
        public SessionList m_pSessionList;
        public UserList m_pUserList;
        private StateList m_pStateList;
        private string m_strName;
        [NonSerialized]
        private bool m_bFromDatabase;

        public ClassRoom(string a_strName)
        {
            this.m_strName = a_strName;
            this.m_pSessionList = null;
            this.m_pStateList = null;
            this.m_pUserList = null;
            this.m_bFromDatabase = false;
            this.ToNormal();
        }

        public ClassRoom()
        {
            this.m_bFromDatabase = false;
        }

        public override string ToString()
        {
            string strRet = string.Format("c;{0}", this.Name);
            GC.KeepAlive(this);
            return strRet;
        }

        public void GetName(ref string a_strName)
        {
            a_strName = this.m_strName;
        }

        /// <summary>
        /// Equal when Types.IsClassroom accepts the object and the names match exactly; contents
        /// are ignored.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object a_pClassRoom)
        {
            if (a_pClassRoom == null)
            {
                return false;
            }
            if (!Types.IsClassroom(a_pClassRoom))
            {
                GC.KeepAlive(this);
                return false;
            }
            string strName = (a_pClassRoom as ClassRoom).m_strName;
            if (this.m_strName.Equals(strName))
            {
                GC.KeepAlive(this);
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hashCode = this.m_strName.GetHashCode();
            GC.KeepAlive(this);
            return hashCode;
        }

        /// <summary>
        /// Carries only the name; the states and both lists made by the constructor are dropped.
        /// </summary>
        public ClassRoom ToSimple()
        {
            ClassRoom room = new ClassRoom(this.Name);
            room.m_pSessionList = null;
            room.States = null;
            room.m_pUserList = null;
            GC.KeepAlive(this);
            return room;
        }

        /// <summary>
        /// Creates only the parts that are missing, then sets the state list's owner to this room.
        /// </summary>
        public void ToNormal()
        {
            if (this.m_pStateList == null)
            {
                this.States = new StateList(Names._Root);
            }
            if (this.m_pUserList == null)
            {
                this.m_pUserList = new UserList();
            }
            if (this.m_pSessionList == null)
            {
                this.m_pSessionList = new SessionList();
            }
            StateModify.SetOwner(this.m_pStateList, this);
        }

        public virtual void ProcessStateOperations(IClassRoom a_ClassRoom)
        {
            StateModify.ProcessOperations(a_ClassRoom, this, this.States);
        }

        /// <summary>
        /// The new room shares this room's StateList object rather than a copy, and has no user or
        /// session list. Its States setter sets the root and OnlyInherited flags on that shared
        /// list and passes the new room to StateModify.SetOwner for it.
        /// </summary>
        public virtual IClassRoom GetStatesOnly()
        {
            ClassRoom room = new ClassRoom(this.Name);
            room.States = this.m_pStateList;
            room.m_pSessionList = null;
            room.m_pUserList = null;
            GC.KeepAlive(this);
            return room;
        }

        public virtual IStateList StateListInterface =>
            this.m_pStateList;

        public virtual IUserList UserListInterface =>
            this.m_pUserList;

        public virtual ISessionList SessionListInterface =>
            this.m_pSessionList;

        public virtual string Name =>
            this.m_strName;

        public virtual IClassRoom Simple =>
            this.ToSimple();

        public virtual object SimpleItem =>
            this.Simple;

        public virtual bool FromDatabase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bFromDatabase;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bFromDatabase = value;
            }
        }

        public virtual StateList States
        {
            get
            {
                return this.m_pStateList;
            }
            set
            {
                this.m_pStateList = value;
                if (value != null)
                {
                    value.OnlyInherited = false;
                    this.m_pStateList.Root = true;
                    StateModify.SetOwner(this.m_pStateList, this);
                    StateModify.SetOwned(this.m_pStateList, true);
                }
                GC.KeepAlive(this);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Cleanup()
        {
        }
    }

    /// <summary>
    /// Wraps a ClassRoom of the given name, built with empty lists, and exposes it as IClassRoom.
    /// </summary>
    public class TestClassroom
    {
        private ClassRoom classroom;

        public TestClassroom(string name)
        {
            classroom = new ClassRoom(name);
        }
        public IClassRoom get_IClassroom() { return classroom; }
    }

    /// <summary>
    /// Classrooms in insertion order with unique names; lookups and deletes by name use probe
    /// rooms.
    /// </summary>
    [Serializable]
    internal class ClassRoomList : IClassRoomList, IDisposable
    {
        private ArrayList m_pClassRoomList = new ArrayList();

        public ClassRoomList()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddClassRoom(ClassRoom a_pClassRoom)
        {
            // IndexOf uses ClassRoom.Equals, so a second room with an existing name is refused.
            if (this.m_pClassRoomList.IndexOf(a_pClassRoom) != -1)
            {
                GC.KeepAlive(this);
                return false;
            }
            this.m_pClassRoomList.Add(a_pClassRoom);
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetClassRoom(int a_iClassRoomIndex, ref ClassRoom a_pClassRoom)
        {
            if (a_iClassRoomIndex >= this.m_pClassRoomList.Count)
            {
                GC.KeepAlive(this);
                return false;
            }
            a_pClassRoom = this.m_pClassRoomList[a_iClassRoomIndex] as ClassRoom;
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetClassRoom(string a_strName, ref ClassRoom a_pClassRoom)
        {
            // The probe runs the full constructor, so each lookup by name also builds an empty
            // state list and both inner lists.
            ClassRoom room = new ClassRoom(a_strName);
            int index = this.m_pClassRoomList.IndexOf(room);
            if (index == -1)
            {
                GC.KeepAlive(this);
                return false;
            }
            return this.GetClassRoom(index, ref a_pClassRoom);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeleteClassRoom(ClassRoom a_pClassRoom)
        {
            // Returns true whether or not the room was listed.
            this.m_pClassRoomList.Remove(a_pClassRoom);
            GC.KeepAlive(this);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DeleteClassRoom(string a_strName)
        {
            ClassRoom room = new ClassRoom(a_strName);
            // Removes the first room with that name; true even when none matched.
            this.m_pClassRoomList.Remove(room);
            GC.KeepAlive(this);
            return true;
        }

        public void GetCount(ref int a_iCount)
        {
            a_iCount = this.m_pClassRoomList.Count;
            GC.KeepAlive(this);
        }

        public virtual IClassRoom GetClassRoomInterface(int a_iClassRoomIndex)
        {
            ClassRoom room = null;
            this.GetClassRoom(a_iClassRoomIndex, ref room);
            return room;
        }

        public virtual IClassRoom GetClassRoomInterface(string a_strName)
        {
            ClassRoom room = null;
            this.GetClassRoom(a_strName, ref room);
            return room;
        }

        public virtual int Count
        {
            get
            {
                int count = this.m_pClassRoomList.Count;
                GC.KeepAlive(this);
                return count;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.Cleanup();
            }
        }

        /// <summary>
        /// Standard dispose pattern; Cleanup releases nothing, so the listed rooms are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Cleanup()
        {
        }
    }
}

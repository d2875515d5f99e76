using System;
using System.Collections;

using SYNEVELCommon;
using STM.Enums;

namespace STM.Objects
{
	/// <summary>
	/// Anything the state manager keeps in its database: a classroom, a session or a user.
	/// </summary>
	public interface IItem
	{
		/// <summary>The item without its lists and states, as it is sent over the wire.</summary>
		object SimpleItem { get; }

		/// <summary>True when the item is the one stored in the database, not a copy.</summary>
		bool FromDatabase { get; set; }
	}

	/// <summary>An item that holds a tree of states.</summary>
	public interface IStateListOwner
	{
		IStateList StateListInterface { get; }
	}

	/// <summary>An item that holds a list of users.</summary>
	public interface IUserListOwner
	{
		IUserList UserListInterface { get; }
	}

	/// <summary>An item that holds a list of sessions.</summary>
	public interface ISessionListOwner
	{
		ISessionList SessionListInterface { get; }
	}

	/// <summary>
	/// An item whose state tree the state manager itself may replace (users, sessions, classrooms).
	/// </summary>
	public interface IStateListAccessOwner
	{
	}

	/// <summary>
	/// A user (a workstation in a domain) known to the state manager.
	/// </summary>
	public interface IUser : IItem, IStateListOwner, ICloneable
	{
		string Domain { get; }
		int WsId { get; }
		UserType Type { get; set; }
		IUserInfo Info { get; set; }

		/// <summary>The relay this user sits under, or null.</summary>
		IUser Parent { get; set; }

		/// <summary>Which updates this user gets.</summary>
		IUserUpdates UpdateInfo { get; }

		IUser Simple { get; }

		/// <summary>A copy of this user with only the states the given rules let through.</summary>
		IUser GetAsCopyWithStates(IUserUpdates a_pUpdateInfo);
	}

	/// <summary>
	/// A session of a classroom: a group of its users with states of its own.
	/// </summary>
	public interface ISession : IItem, IStateListOwner, IUserListOwner
	{
		string SessionId { get; }
		ISession Simple { get; }
	}

	/// <summary>
	/// A classroom: its users, its sessions and its states.
	/// </summary>
	public interface IClassRoom : IItem, IStateListOwner, IUserListOwner, ISessionListOwner
	{
		string Name { get; }
		IClassRoom Simple { get; }
	}

	/// <summary>
	/// An ordered list of users; users are the same when domain and workstation id are.
	/// </summary>
	public interface IUserList
	{
		int Count { get; }
		bool Contains(IUser a_pUser);
		IUser GetUserInterface(int a_iUserIndex);
		IUser GetUserInterface(string a_strDomain, int a_lWsId);
		IUser GetUserInterface(IUser a_pUser);
		IUserList Subtract(IUser a_User);
		IUserList Subtract(IUserList a_List);

		/// <summary>The users whose update rules match the given ones (or, with false, do not).</summary>
		IUserList GetListWithState(IUserUpdates a_pUpdateInfo, bool a_bMatching);
	}

	/// <summary>The sessions of a classroom.</summary>
	public interface ISessionList
	{
		int Count { get; }
		ISession GetSessionInterface(int a_iSessionIndex);
		ISession GetSessionInterface(string a_strSessionId);
	}

	/// <summary>The classrooms the state manager knows.</summary>
	public interface IClassRoomList
	{
		int Count { get; }
		IClassRoom GetClassRoomInterface(int a_iClassRoomIndex);
		IClassRoom GetClassRoomInterface(string a_strName);
	}

	/// <summary>Network details of a user's machine.</summary>
	public interface IUserInfo
	{
		string MAC { get; }
		SYNEVELClientInfo SYNEVELInfo { get; }
	}

	/// <summary>
	/// Which updates a user gets from the state manager.
	/// </summary>
	public interface IUserUpdates
	{
		bool UserStates { get; }
		bool OwnStates { get; }
		bool IsVisible { get; }
		bool Inherits { get; }
	}

	/// <summary>
	/// A node in a tree of states. Type names the node, Value holds its value; paths such as
	/// "Screen/Transfer/Port" walk the tree by type.
	/// </summary>
	public interface IStateList
	{
		object Type { get; set; }
		object Value { get; set; }
		int Count { get; }
		IStateList GetStateListInterface(int a_iStateListIndex);
		IStateList GetStateListInterface(object a_pType);
		IStateList GetStateListInterfaceByValue(object a_pValue);
		IStateList GetStateInterface(string a_strPath);
		bool GetProperty(string a_strPath, ref object a_pObject);
		object GetProperty(string a_strPath);
		IPropertyBag GetPropertyBag();

		/// <summary>The user who set this state.</summary>
		IUser Creator { get; set; }
		StateOperation Operation { get; set; }

		bool Root { get; set; }
		bool Inherit { get; set; }
		bool OnlyInherited { get; set; }
		bool SessionsInherit { get; set; }
		bool MachineLevel { get; set; }
		bool WeakState { get; set; }
		bool Owned { get; set; }
		bool LockOperation { get; set; }
		bool Modified { get; set; }
		bool VisibleToAll { get; set; }
		bool OverrideLockOperation { get; set; }
	}

	/// <summary>
	/// Named values handed to the state manager, with flags for how the states made from them
	/// spread (inherited by users and sessions, visible to all, kept per machine, weak).
	/// </summary>
	public interface IPropertyBag
	{
		int Count { get; }

		/// <summary>Sets a value; a name already in the bag keeps its place and gets the new value.</summary>
		void SetProperty(string a_strName, object a_pValue);

		/// <summary>As SetProperty.</summary>
		void Add(string a_strName, object a_pValue);

		/// <summary>Adds every entry of another bag, in its order; its values win over those here.</summary>
		void Add(IPropertyBag a_pProperties);

		/// <summary>The entry at an index; false when there is none.</summary>
		bool Get(int a_iIndex, ref string a_strName, ref object a_pValue);

		bool Inherit { get; set; }
		bool SessionsInherit { get; set; }
		bool VisibleToAll { get; set; }
		bool MachineLevel { get; set; }
		bool WeakState { get; set; }
		bool CreateParent { get; set; }
	}

	/// <summary>
	/// Named values in the order they were first set. It travels inside packets, so it is
	/// serializable.
	/// </summary>
	[Serializable]
	public class PropertyBag : IPropertyBag
	{
		private ArrayList m_pNames = new ArrayList();
		private ArrayList m_pValues = new ArrayList();

		public PropertyBag()
		{
		}

		public virtual int Count => m_pNames.Count;

		public virtual void SetProperty(string a_strName, object a_pValue)
		{
			int iIndex = IndexOf(a_strName);
			if (iIndex == -1)
			{
				m_pNames.Add(a_strName);
				m_pValues.Add(a_pValue);
			}
			else
			{
				m_pValues[iIndex] = a_pValue;
			}
		}

		public virtual void Add(string a_strName, object a_pValue)
		{
			SetProperty(a_strName, a_pValue);
		}

		public virtual void Add(IPropertyBag a_pProperties)
		{
			if (a_pProperties == null)
				return;

			string strName = null;
			object pValue = null;
			int iCount = a_pProperties.Count;
			for (int i = 0; i < iCount; i++)
			{
				if (a_pProperties.Get(i, ref strName, ref pValue))
					SetProperty(strName, pValue);
			}
		}

		public virtual bool Get(int a_iIndex, ref string a_strName, ref object a_pValue)
		{
			if (a_iIndex < 0 || a_iIndex >= m_pNames.Count)
				return false;

			a_strName = (string)m_pNames[a_iIndex];
			a_pValue = m_pValues[a_iIndex];
			return true;
		}

		/// <summary>The value at an index; false when there is none.</summary>
		public virtual bool GetValue(int a_iIndex, ref object a_pValue)
		{
			string strName = null;
			return Get(a_iIndex, ref strName, ref a_pValue);
		}

		/// <summary>The index of a name, or -1.</summary>
		public virtual int IndexOf(string a_strName)
		{
			return m_pNames.IndexOf(a_strName);
		}

		/// <summary>Removes a name; false when it was not there.</summary>
		public virtual bool Remove(string a_strName)
		{
			int iIndex = IndexOf(a_strName);
			if (iIndex == -1)
				return false;

			m_pNames.RemoveAt(iIndex);
			m_pValues.RemoveAt(iIndex);
			return true;
		}

		public virtual bool Inherit { get; set; }
		public virtual bool SessionsInherit { get; set; }
		public virtual bool VisibleToAll { get; set; }
		public virtual bool MachineLevel { get; set; }
		public virtual bool WeakState { get; set; }
		public virtual bool CreateParent { get; set; }
	}

	/// <summary>
	/// A shared folder as the state manager hands it to the application: where it is, the name
	/// it is shared under and the access it grants.
	/// </summary>
	[Serializable]
	public class IFileShareItem
	{
		public string Path;
		public string Name;
		public int AccessRights;
	}
}

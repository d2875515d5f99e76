using System;

using STM.Enums;
using STM.Objects;

using SYNEVELCommon;


namespace STM
{
	/// <summary>
	/// Convert STM interfaces to SYNEVEL objects
	/// </summary>
	public class Converting
	{
		/// <summary>
		/// Convert number to group.
		/// </summary>
		/// <param name="a_iGroup"></param>
		/// <returns></returns>
		public static SYNEVELGroup	NumberToGroup(int a_iGroup)
		{
			return new SYNEVELGroup(a_iGroup);
		}


		/// <summary>
		/// Convert user interface to SYNEVEL address bag.
		/// </summary>
		/// <param name="a_pUser"></param>
		/// <returns></returns>
		public static SYNEVELAddressBag UserToAddressBag(IUser a_pUser)
		{
			SYNEVELAddressBag	AddressBag = new SYNEVELAddressBag();

			if (a_pUser == null)
			{
				// A null user gives an empty bag.
				return UserListToAddressBag(null, false);
			}
			
			AddressBag.CCMAdd(UserToSYNEVELClient(a_pUser));

			return AddressBag;
		}


		/// <summary>
		/// Convert list of users to SYNEVELAddressBag.
		/// </summary>
		/// <param name="a_pUserList"></param>
		/// <param name="a_blExcludeTutor"></param>
		/// <returns></returns>
		public static SYNEVELAddressBag UserListToAddressBag(IUserList a_pUserList, bool a_blExcludeTutor)
		{
			SYNEVELAddressBag AddressBag = new SYNEVELAddressBag();

			if (a_pUserList == null)
			{
				return AddressBag;
			}

			// Relay users are replaced by their parent, and each parent is added once, so a relay
			// with three users below it appears a single time.
			System.Collections.ArrayList UsedParents = new System.Collections.ArrayList();

			int iCount = a_pUserList.Count;
			for (int i=0; i<iCount; i++)
			{
				IUser pUser = a_pUserList.GetUserInterface(i);
				// The tutor check uses the user's own type, before it is swapped for its parent.
				if (a_blExcludeTutor && (pUser.Type == UserType.Tutor))
					continue;

				if (pUser.Parent != null)
				{
					if (UsedParents.Contains(pUser.Parent))
						continue;

					UsedParents.Add(pUser.Parent);

					pUser = pUser.Parent;
				}
				AddressBag.CCMAdd(UserToSYNEVELClient(pUser));
			}
			return AddressBag;
		}


		/// <summary>
		/// Convert session's user list to address bag.
		/// </summary>
		/// <param name="a_pClassRoom"></param>
		/// <param name="a_pSession"></param>
		/// <param name="a_blExcludeTutor"></param>
		/// <returns></returns>
		public static SYNEVELAddressBag SessionToAddressBag(IClassRoom a_pClassRoom, ISession a_pSession, bool a_blExcludeTutor)
		{
			// Get from database
			IClassRoom pClassRoom = Utils.Database.GetClassRoomInterface(a_pClassRoom.Name);
			// Works on the stored copy of the classroom; if the classroom or session is not
			// stored, the bag is empty.
			if (pClassRoom == null)
			{
				return UserListToAddressBag(null, false);
			}

			ISession pSession = pClassRoom.SessionListInterface.GetSessionInterface(a_pSession.SessionId);
			if (pSession == null)
			{
				return UserListToAddressBag(null, false);
			}

			// Do the conversion
			return UserListToAddressBag(pSession.UserListInterface, a_blExcludeTutor);
		}


		/// <summary>
		/// Convert classroom to nuserlist.
		/// </summary>
		/// <param name="a_pClassRoom"></param>
		/// <param name="a_blExcludeTutor"></param>
		/// <returns></returns>
		public static SYNEVELAddressBag ClassRoomToAddressBag(IClassRoom a_pClassRoom, bool a_blExcludeTutor)
		{
			// Get from database
			IClassRoom pClassRoom = Utils.Database.GetClassRoomInterface(a_pClassRoom.Name);
			if (pClassRoom == null)
			{
				return UserListToAddressBag(null, false);
			}

			// Do the conversion
			return UserListToAddressBag(pClassRoom.UserListInterface, a_blExcludeTutor);
		}


		/// <summary>
		/// Convert STM interface to SYNEVEL address bag.
		/// </summary>
		/// <param name="a_pClassRoom"></param>
		/// <param name="a_pDestination"></param>
		/// <param name="a_blExcludeTutor"></param>
		/// <returns></returns>
		public static SYNEVELAddressBag ItemToAddressBag(IClassRoom a_pClassRoom, IItem a_pDestination, bool a_blExcludeTutor)
		{
			// Get from database
			IItem SimulatedItem = Utils.Database.GetItem(a_pClassRoom, a_pDestination);
			// The stored item is used where one exists, otherwise the given item stands.
			if (SimulatedItem != null)
				a_pDestination = SimulatedItem;

			if (Types.IsUser(a_pDestination))
			{
				// Relay destinations fail this exact-type test and fall through to an empty bag.
				return UserToAddressBag(a_pDestination as User);
			}
			else if (Types.IsSession(a_pDestination))
			{
				return SessionToAddressBag(a_pClassRoom, a_pDestination as Session, a_blExcludeTutor);
			}
			else if (Types.IsClassroom(a_pDestination))
			{
				return ClassRoomToAddressBag(a_pDestination as ClassRoom, a_blExcludeTutor);
			}

			return UserListToAddressBag(null, false);
		}


		/// <summary>
		/// Convert STM interface to userlist.
		/// </summary>
		/// <param name="a_pClassRoom"></param>
		/// <param name="a_pDestination"></param>
		/// <returns></returns>
		public static IUserList ItemToUserList(IClassRoom a_pClassRoom, IItem a_pDestination)
		{
			User pUser = null;
			UserList pFromUsers;
			UserList pToUsers;

			// Unlike ItemToAddressBag, an item that is not stored yields null rather than the item
			// as given.
			a_pDestination = Utils.Database.GetItem(a_pClassRoom, a_pDestination);
			if (a_pDestination == null)
				return null;

			// User
			if (Types.IsUser(a_pDestination))
			{
				pUser = a_pDestination as User;

				UserList pToUserList = new UserList();
				pToUserList.AddUser(pUser);

				return pToUserList;
			}

			// Session
			if (Types.IsSession(a_pDestination))
			{
				pToUsers = new UserList();

				pFromUsers = (a_pDestination as Session).UserListInterface as UserList;
				for (int i=0; i<pFromUsers.Count; i++)
				{
					// Users are copied into a new list, so changes to the result do not alter the
					// session's own list.
					pFromUsers.GetUser(i, ref pUser);
					pToUsers.AddUser(pUser);
				}

				return pToUsers;
			}

			// Classroom
			if (Types.IsClassroom(a_pDestination))
			{
				pToUsers = new UserList();

				pFromUsers = (a_pDestination as ClassRoom).UserListInterface as UserList;
				for (int i=0; i<pFromUsers.Count; i++)
				{
					pFromUsers.GetUser(i, ref pUser);
					pToUsers.AddUser(pUser);
				}

				return pToUsers;
			}

			return null;
		}


		/// <summary>
		/// Convert PropertyBag to StateList.
		/// </summary>
		/// <param name="bag"></param>
		/// <returns></returns>
		public static IStateList PropertyBagToStateList(IPropertyBag bag)
		{
			StateList sl = new StateList(Names._Root);
			sl.AddPropertyBag(bag);
			
			return sl;
		}


		/// <summary>
		/// Convert PropertyBag to StateList.
		/// </summary>
		/// <param name="bag"></param>
		/// <returns></returns>
		public static IStateList PropertyBagToStateList(IPropertyBag bag, StateOperation a_Operation)
		{
			StateList sl = new StateList(Names._Root);
			sl.AddPropertyBag(bag);

			// Tells the operation step whether parents may be created, from the bag's CreateParent
			// flag.
			bool boTemp = (bag.CreateParent == false);
			StateModify.SetOperation(sl, a_Operation, boTemp);

			return sl;
		}


		/// <summary>
		/// Convert STM interface to SYNEVEL object.
		/// </summary>
		/// <param name="a_pProperties"></param>
		/// <returns></returns>
		internal static SYNEVELPropertyBag PropertyBagToSYNEVEL(IPropertyBag a_pProperties)
		{
			string			strName = null;
			object			Val = null;
			SYNEVELPropertyBag	PropertyBag = new SYNEVELPropertyBag();

			if (a_pProperties == null)
				return PropertyBag;

			int iCount = a_pProperties.Count;
			for (int i=0; i<iCount; i++)
			{
				a_pProperties.Get(i, ref strName, ref Val);
				// Entries with a null value are dropped; every other value is sent as its string
				// form.
				if (Val != null)
				{
					PropertyBag.CCMAdd(strName, new SYNEVELPropertyValue(etPropValueType.PV_TYPE_BYTE, Val.ToString()));
				}
			}

			return PropertyBag;
		}


		/// <summary>
		/// Convert SYNEVELClient object to internal STM interface.
		/// </summary>
		/// <param name="a_pAddress"></param>
		/// <returns></returns>
		internal static User SYNEVELClientToUser(SYNEVELClientAddress a_pAddress)
		{
			// Create from SYNEVEL information
			User pUser = new User(a_pAddress.m_cstrDomain, a_pAddress.m_lWsId, null);
			pUser.Info = new UserInfo(a_pAddress.m_pInfo, pUser);

			return pUser;
		}


		/// <summary>
		/// Convert internal STM interface to SYNEVELClient object.
		/// </summary>
		/// <param name="a_pUser"></param>
		/// <returns></returns>
		internal static SYNEVELClientAddress UserToSYNEVELClient(IUser a_pUser)
		{
			// Get possible parent
			if (a_pUser.Parent != null)
				a_pUser = a_pUser.Parent;

			// Set basic info
			SYNEVELClientAddress pAddress = new SYNEVELClientAddress(a_pUser.Domain, a_pUser.WsId);
			pAddress.m_pInfo = a_pUser.Info.SYNEVELInfo;

			return pAddress;
		}
	}
}

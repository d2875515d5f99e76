using System.Collections;
using SYNEVEL;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// The parts of the state manager, as each part reaches the others. StateManager.Initialize
	/// creates them, so one state manager runs per application domain.
	/// </summary>
	internal class Utils
	{
		private static ArrayList s_pResources = new ArrayList();

		public static ICommunication Communication;
		public static IDatabase Database;
		public static AllEvents Events;

		/// <summary>The SYNEVEL multimedia client (003) the state manager rides on.</summary>
		public static SYNEVELMultimediaClient m_pSYNEVEL;

		/// <summary>The client's utilities, one interface each.</summary>
		public static Camelot Camelot;

		public static SYNEVELInterface SYNEVELInterface;

		/// <summary>The state manager side, while this STM runs as the state manager.</summary>
		public static Server ServerInterface;

		/// <summary>The version of this STM, which the login compares with the state manager's.</summary>
		public static VersionInfo Version = new VersionInfo();

		/// <summary>
		/// True when another state manager already runs on this machine; that one drives the
		/// workstation's utilities.
		/// </summary>
		public static bool DuplicateInstance;

		public static ProgramNames Program = new ProgramNames();

		/// <summary>
		/// The objects of the state manager that are alive, registered by their constructors.
		/// </summary>
		public static void AddResource(object a_pResource)
		{
			lock (s_pResources)
			{
				s_pResources.Add(a_pResource);
			}
		}

		public static void RemoveResource(object a_pResource)
		{
			lock (s_pResources)
			{
				s_pResources.Remove(a_pResource);
			}
		}

		/// <summary>
		/// A user as it arrives in a packet, made whole again (its states and update rules).
		/// </summary>
		public static IUser SetUserState(IUser a_pUser)
		{
			User pUser = a_pUser as User;
			if (pUser != null)
			{
				pUser.ToNormal();
			}
			return a_pUser;
		}

		public static Session SetSessionState(ISession a_pSession)
		{
			Session pSession = a_pSession as Session;
			if (pSession != null)
			{
				pSession.ToNormal();
			}
			return pSession;
		}

		public static ClassRoom SetClassRoomState(ClassRoom a_pClassRoom)
		{
			if (a_pClassRoom != null)
			{
				a_pClassRoom.ToNormal();
			}
			return a_pClassRoom;
		}
	}
}

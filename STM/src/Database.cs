/*
 * Keeps an in-memory store of classrooms, each with its sessions and users, plus a global user
 * list, and makes adds, deletes and state changes to it while holding one monitor on this object.
 * The Modify* methods turn caller objects into stored ones through GetItem and change their states
 * with StateModify. They then send updates through Utils.Communication, raise events through
 * Utils.Events, and pass each change down to sessions and users by calling each other. A
 * background queue thread applies QueueItems one at a time and records each item's requester, so
 * nested calls can avoid echoing a change back to it. When the local user's own states change, a
 * utility thread processes them while the calling thread waits, and on the server a timer
 * regularly scans for users who have been inactive too long.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace STM
{
	internal partial class Database : IDatabase, System.IDisposable
	{		//Lock (EnterSafeSection())
				//----
				//ClassRoomList
				//  ClassRoom
				//  SessionList
				//    Session
				//  UserList
				//    User

		private UserList m_pUserList;
		/// <summary>
		/// Stored classrooms. ModifyClassRoom adds copies that have FromDatabase set to true, and
		/// GetItem uses that flag to tell stored objects from caller copies.
		/// </summary>
		private ClassRoomList m_pClassRoomList;
		/// <summary>
		/// Created on demand by CheckUtilityThread. UtilityProcessing sets it to null after
		/// aborting a thread that missed its timeout, so the next call starts a fresh one.
		/// </summary>
		private Thread m_pUtilityThread;
		/// <summary>
		/// Thread whose EnterSafeSection and ExitSafeSection calls skip the monitor.
		/// UtilityProcessing points it at the utility thread only while the caller, which holds the
		/// monitor, waits for that thread, and then resets it to null.
		/// </summary>
		private Thread m_pAllowedThread;
		/// <summary>
		/// The utility thread signals this when a job finishes or when it exits, which releases the
		/// thread waiting in UtilityProcessing.
		/// </summary>
		private AutoResetEvent m_pUtilityProcessing;
		/// <summary>
		/// UtilityProcessing signals this to start a job, and Destroy signals it to wake the
		/// utility thread so that thread sees m_bQuit.
		/// </summary>
		private AutoResetEvent m_pCommenceUtilityProcessing;
		/// <summary>
		/// Shutdown flag. Destroy sets it; both worker threads, the timer handler and
		/// QueuedOperationsExist read it; CheckUtilityThread resets it to false when it starts a
		/// new utility thread.
		/// </summary>
		private bool m_bQuit;
		/// <summary>
		/// Wakes the queue thread. Because it is an AutoResetEvent, one pending Set covers every
		/// item added before the thread next waits.
		/// </summary>
		private AutoResetEvent m_pProcessQueue;
		/// <summary>
		/// Pending QueueItems in arrival order. They are guarded by this list's own monitor, not
		/// the database monitor, so producers can add items while a change is being applied.
		/// </summary>
		private ArrayList m_pOperationQueue;
		private Thread m_pQueueThread;
		/// <summary>
		/// Item on whose behalf the current change runs. It is set between
		/// StartRequestedModification and EndRequestedModification and read by IsRequester, by the
		/// SetCreator calls on the server and by the TATTLETALE checks.
		/// </summary>
		private Objects.IItem m_pRequester;
		/// <summary>
		/// Maps each managed thread id to how deeply Modify*State calls are nested on that thread,
		/// as read through Level.
		/// </summary>
		private Hashtable m_pLevels;
		/// <summary>
		/// On the server it receives the state changes of MACHINE users from ModifyUserState;
		/// Destroy disposes it.
		/// </summary>
		private ServiceLogic m_pServiceLogic;
		/// <summary>
		/// Repeating timer that drives OnActivityCheck.
		/// </summary>
		private System.Timers.Timer m_pActivityCheckTimer;

		/// <summary>
		/// Creates empty lists, then starts the queue thread and the activity timer at once, so
		/// queued operations can run as soon as construction ends. The utility thread starts later,
		/// the first time CheckUtilityThread runs.
		/// </summary>
		public Database()
		{
			// Destroy undoes this registration with Utils.RemoveResource.
			Utils.AddResource(this);

			m_pClassRoomList = new ClassRoomList();
			m_pUserList = new UserList();
			m_pServiceLogic = new ServiceLogic(this);

			m_pUtilityThread = null;
			m_pUtilityProcessing = null;
			m_pCommenceUtilityProcessing = null;
			m_bQuit = false;

			m_pRequester = null;
			m_pLevels = new Hashtable();

			m_pAllowedThread = null;

			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Starting operation queue thread" });
			m_pProcessQueue = new AutoResetEvent(false);
			m_pOperationQueue = new ArrayList();
			m_pQueueThread = new Thread(this.OperationQueueThread);
			m_pQueueThread.Name = "STM Operation Queue";
			m_pQueueThread.Start();

			m_pActivityCheckTimer = new System.Timers.Timer();
			m_pActivityCheckTimer.AutoReset = true;
			// The interval is in milliseconds, so 10 * 1000 is ten seconds. AutoReset makes the
			// timer fire again and again until Destroy disables it.
			m_pActivityCheckTimer.Interval = 10 * 1000;
			m_pActivityCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnActivityCheck);
			m_pActivityCheckTimer.Enabled = true;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Takes the database monitor and records the requester. The lock stays held until
		/// EndRequestedModification, so the two calls must come in pairs on the same thread,
		/// because Monitor.Exit throws on a thread that does not own the lock.
		/// </summary>
		public virtual void StartRequestedModification(Objects.IItem a_Item)
		{
			EnterSafeSection();
			m_pRequester = a_Item;
		}

		public virtual void EndRequestedModification()
		{
			// The requester is cleared before the monitor is released, so the next thread to enter
			// never sees the previous requester.
			m_pRequester = null;
			ExitSafeSection();
		}

		/// <summary>
		/// Monitor is re-entrant, so the nested Modify* calls on one thread enter it many times,
		/// and each Enter needs a matching Exit. The bypass for m_pAllowedThread is needed because
		/// the thread in UtilityProcessing holds the monitor while it waits. Without the bypass,
		/// any database call the utility thread made during that wait would block on that monitor.
		/// </summary>
		public virtual void EnterSafeSection()
		{
			if (!Thread.CurrentThread.Equals(m_pAllowedThread))
			{
				Monitor.Enter(this);
			}
		}

		/// <summary>
		/// Uses the same test as EnterSafeSection. A thread's entry and exit therefore stay matched
		/// only as long as m_pAllowedThread does not change between them.
		/// </summary>
		public virtual void ExitSafeSection()
		{
			if (!Thread.CurrentThread.Equals(m_pAllowedThread))
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Deletes each classroom through ModifyClassRoom, so every deletion sends its update and
		/// raises its event like a normal delete, and then empties the global user list. It returns
		/// true in every case, including when an exception is caught and logged.
		/// </summary>
		public virtual bool Clear()
		{
			int i;
			int iCount;
			Exception eException = null;
			ClassRoom classroom = null;

			EnterSafeSection();
			try
			{
				iCount = m_pClassRoomList.Count;
				// When nothing is stored, the method returns early without logging or raising
				// anything.
				if (iCount == 0 && m_pUserList.Count == 0)
				{
					return true;
				}

				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Clear" });
				try
				{
					// Walks backwards because ModifyClassRoom with DELETE removes the classroom
					// from m_pClassRoomList, which shifts later indexes down.
					for (i = iCount - 1; i >= 0; i--)
					{
						m_pClassRoomList.GetClassRoom(i, ref classroom);
						this.ModifyClassRoom(classroom, Enums.StateOperation.DELETE);
					}
					if (Utils.Communication.MeAsRelay != null)
					{
						//Parent who is not this machine are not deleted physically so remove them logically
						for (i = 0; i < Utils.Communication.MeAsRelay.Users.Count; i++)
						{
							// Only the RelayUserRemoved event is raised here; this loop does not
							// take anyone out of MeAsRelay.Users.
							Utils.Events.RaiseRelayUserRemoved(Utils.Communication.MeAsRelay.Users.GetUserInterface(i));
						}
					}
					m_pUserList.Clear();
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return true;
		}

		/// <summary>
		/// Adds the user to the global list only, not to any classroom, and returns what
		/// UserList.AddUser reports. A null user returns false after the monitor is still entered
		/// and left.
		/// </summary>
		public virtual bool AddUser(Objects.IUser a_pUser)
		{
			EnterSafeSection();
			try
			{
				if (a_pUser == null)
				{
					return false;
				}

				bool bRetVal = m_pUserList.AddUser(a_pUser as User);
				GC.KeepAlive(this);
				return bRetVal;
			}
			finally
			{
				ExitSafeSection();
			}
		}


		/// <summary>
		/// Looks the user up in the global list through GetUserInterface and returns the result of
		/// Clone on the stored entry, not the entry itself. It returns null for a null argument or
		/// when no user matches.
		/// </summary>
		public virtual User GetUser(Objects.IUser a_pUser)
		{
			Objects.IUser u;

			if (a_pUser == null)
			{
				return null;
			}

			u = m_pUserList.GetUserInterface(a_pUser);
			if (u == null)
			{
				GC.KeepAlive(this);
				return null;
			}

			User test = u.Clone() as User;
			GC.KeepAlive(this);
			return test;
		}

		/// <summary>
		/// Finds the user in the global list by Domain and WsId and sets IsActive, which
		/// OnActivityCheck reads on the server. It returns false when no such user is stored.
		/// </summary>
		public virtual bool MarkUserActive(Objects.IUser a_pUser, bool a_IsActive)
		{
			User user = null;

			EnterSafeSection();
			try
			{
				user = null;
				if (!m_pUserList.GetUser(a_pUser.Domain, a_pUser.WsId, ref user))
				{
					return false;
				}

				user.IsActive = a_IsActive;
				return true;
			}
			finally
			{
				ExitSafeSection();
			}
		}

		/// <summary>
		/// Removes a user from every classroom and then from the global list. It returns true if at
		/// least one classroom reported a removal, and also when the user was not stored at all. It
		/// returns false for null or when no classroom held the user.
		/// </summary>
		public virtual bool RemoveUser(Objects.IUser a_pUser)
		{
			int i;
			Exception eException = null;
			bool bRetVal = false;
			Objects.IClassRoom classroom = null;

			if (a_pUser == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "RemoveUser", a_pUser.ToString() });
				// Swaps the argument for the clone GetUser returns, so the Type and Parent checks
				// below use the stored user's values rather than the caller's.
				a_pUser = this.GetUser(a_pUser);
				if (a_pUser == null)
				{
					return true; //Already deleted
				}
				// A relay's own users are removed first, each through a recursive RemoveUser that
				// re-enters the monitor on this thread, before the relay itself leaves the
				// classrooms.
				if (a_pUser.Type == Enums.UserType.RELAY)
				{
					Objects.IUserList users = (a_pUser as Relay).Users;
					for (i = users.Count - 1; i >= 0; i--)
					{
						this.RemoveUser(users.GetUserInterface(i));
					}
				}
				if (a_pUser.Parent != null)
				{
					Utils.Events.UnhookAllProperties(a_pUser);
				}

				try
				{
					// Counts down because, on the server, ModifyClassRoomUser deletes a classroom
					// whose last user is removed, which takes it out of m_pClassRoomList.
					for (i = m_pClassRoomList.Count - 1; i >= 0; i--)
					{
						classroom = ClassRoomListInterface.GetClassRoomInterface(i);
						if (ModifyClassRoomUser(classroom, a_pUser, Enums.StateOperation.DELETE))
						{
							bRetVal = true;
						}
					}
					m_pUserList.DeleteUser(a_pUser);
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bRetVal;
		}

		/// <summary>
		/// Checks the global user list only; classroom membership is not consulted.
		/// </summary>
		public virtual bool Contains(Objects.IUser a_pUser)
		{
			EnterSafeSection();
			try
			{
				if (a_pUser == null)
				{
					return false;
				}

				bool bFound = m_pUserList.Contains(a_pUser);
				GC.KeepAlive(this);
				return bFound;
			}
			finally
			{
				ExitSafeSection();
			}
		}

		/// <summary>
		/// Counts matching entries, not distinct items: each classroom, classroom user and session
		/// whose state list matches a_FindState adds one. For example, a matching classroom with
		/// two matching users gives 3. A user in two classrooms is counted once for each. A null
		/// a_FindState gives 0.
		/// </summary>
		public virtual int HasState(Objects.IStateList a_FindState)
		{
			int i;
			int j;
			int iCount;
			int iClassRoomCount;

			if (a_FindState == null)
			{
				return 0;
			}

			EnterSafeSection();
			try
			{
				iCount = 0;
				Objects.IClassRoom classroom;
				Objects.ISessionList sessions;
				Objects.IUserList users;
				iClassRoomCount = ClassRoomListInterface.Count;
				for (i = 0; i < iClassRoomCount; i++)
				{
					classroom = ClassRoomListInterface.GetClassRoomInterface(i);
					if (StateModify.HasState(((Objects.IStateListOwner)classroom).StateListInterface, a_FindState))
					{
						iCount++;
					}
					users = ((Objects.IUserListOwner)classroom).UserListInterface;
					for (j = 0; j < users.Count; j++)
					{
						if (StateModify.HasState(((Objects.IStateListOwner)users.GetUserInterface(j)).StateListInterface, a_FindState))
						{
							iCount++;
						}
					}
					sessions = ((Objects.ISessionListOwner)classroom).SessionListInterface;
					for (j = 0; j < sessions.Count; j++)
					{
						if (StateModify.HasState(((Objects.IStateListOwner)sessions.GetSessionInterface(j)).StateListInterface, a_FindState))
						{
							iCount++;
						}
					}
				}
			}
			finally
			{
				ExitSafeSection();
			}
			return iCount;
		}

		/// <summary>
		/// Static and takes no lock. It returns true when any user of a_Owner has a Parent equal to
		/// a_Relay. ModifyClassRoomUser uses it to see whether a relay still has users in a
		/// classroom after one of them has left.
		/// </summary>
		public static bool HasUserFromRelay(Objects.IUserListOwner a_Owner, Objects.IUser a_Relay)
		{
			for (int i = 0; i < a_Owner.UserListInterface.Count; i++)
			{
				if (a_Owner.UserListInterface.GetUserInterface(i).Parent != null && a_Owner.UserListInterface.GetUserInterface(i).Parent.Equals(a_Relay))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds or deletes a whole classroom and passes the operation on to its users' and
		/// sessions' states. ADD stores a copy of the caller's classroom, while DELETE works on the
		/// stored one and removes it from the list at the end. It returns whether something was
		/// added or deleted. A null argument or any other operation gives false, and a DELETE of an
		/// unknown classroom returns true.
		/// </summary>
		public virtual bool ModifyClassRoom(Objects.IClassRoom a_pClassRoom, Enums.StateOperation a_StateOperation)
		{
			bool bRetVal = true;
			ClassRoom cr = null;
			int i;
			int sessioncount;
			ClassRoom classroom2;
			ClassRoom crTo;
			User user = null;
			int usercount;
			User parentOfUser = null;
			bool bAtLeastOne = false;
			Session oldSession = null;
			Session newSession2 = null;
			Exception eException = null;
			ClassRoom pFrom = null;

			if (a_pClassRoom == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyClassRoom", a_pClassRoom.ToString(), a_StateOperation.ToString() });
				try
				{
					if (a_StateOperation == Enums.StateOperation.ADD)
					{
						cr = a_pClassRoom as ClassRoom;
						// The stored classroom is a new object built from the caller's: states
						// through GetCopyAll, each user as a new User with copied states and the
						// same Parent, and each session by id and type.
						ClassRoom newClassRoom = new ClassRoom(cr.Name);
						newClassRoom.FromDatabase = true;

						//Copy over states
						newClassRoom.States = StateModify.GetCopyAll(cr.States);

						//Copy users and session over
						usercount = cr.m_pUserList.Count;
						int k;
						for (k = 0; k < usercount; k++)
						{
							cr.m_pUserList.GetUser(k, ref parentOfUser);
							User copyOfParentOfUser = new User(parentOfUser.Domain, parentOfUser.WsId, parentOfUser.Type, parentOfUser.Info);
							copyOfParentOfUser.FromDatabase = true;

							//Copy over states
							copyOfParentOfUser.States = StateModify.GetCopyAll(parentOfUser.States);
							copyOfParentOfUser.Parent = parentOfUser.Parent;
							newClassRoom.m_pUserList.AddUser(copyOfParentOfUser);
						}

						// Sessions are copied with only their SessionId and SessionType; their
						// users and states are not carried into the stored copy.
						sessioncount = cr.m_pSessionList.Count;
						for (k = 0; k < sessioncount; k++)
						{
							cr.m_pSessionList.GetSession(k, ref oldSession);
							newSession2 = new Session(oldSession.SessionId, oldSession.SessionType);
							newSession2.FromDatabase = true;
							newClassRoom.m_pSessionList.AddSession(newSession2);
						}

						// bAtLeastOne is whether the list accepted the classroom. From here on, cr
						// refers to the stored copy, not to the caller's object.
						bAtLeastOne = m_pClassRoomList.AddClassRoom(newClassRoom);
						cr = newClassRoom;
					}
					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						// GetItem finds the classroom by name, or returns the argument itself when
						// it is already stored, so DELETE works with any instance that names the
						// classroom.
						pFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
						classroom2 = pFrom;
						if (classroom2 == null)
						{
							return true;
						}
						cr = classroom2;
						// The server skips this step. A client or relay first removes its own
						// users through ModifyClassRoomUser, so each removal sends its own user
						// update before the classroom goes.
						if (!Utils.Communication.IAmServer)
						{
							// A relay removes only the users whose Parent is this machine's user;
							// other users stay in place until the classroom itself is removed.
							if (Utils.Communication.MeAsRelay != null)
							{
								//Clear this relay's users
								for (i = classroom2.UserListInterface.Count - 1; i >= 0; i--)
								{
									if (cr.UserListInterface.GetUserInterface(i).Parent != null && cr.UserListInterface.GetUserInterface(i).Parent.Equals(Utils.Communication.Me))
									{
										this.ModifyClassRoomUser(cr, cr.UserListInterface.GetUserInterface(i), Enums.StateOperation.DELETE);
									}
								}
							}
							else
							{
								// myUser is looked up before the loop because the loop deletes
								// entries. The loop skips it by equality with Me, so the local
								// user is always the last one removed.
								Objects.IUser myUser = classroom2.UserListInterface.GetUserInterface(Utils.Communication.Me);
								for (i = classroom2.UserListInterface.Count - 1; i >= 0; i--) //remove from the end to avoid object index compression
								{
									if (!cr.UserListInterface.GetUserInterface(i).Equals(Utils.Communication.Me))
									{
										this.ModifyClassRoomUser(cr, cr.UserListInterface.GetUserInterface(i), a_StateOperation);
									}
								}

								//Handle my user last
								if (myUser != null)
								{
									this.ModifyClassRoomUser(cr, myUser, a_StateOperation);
								}
							}
						}

						//Delete Everything finally
						bAtLeastOne = true;
						// Every classroom state is marked DELETE before the update and event
						// below, and before ProcessStateOperations runs on the classroom.
						StateModify.ModifyAll(cr.States, Enums.StateOperation.DELETE, true);
					}

					if (bAtLeastOne)
					{
						// For ADD only the ClassRoomChanged event is raised and no classroom
						// update is sent; DELETE sends the update and raises the event.
						if (a_StateOperation != Enums.StateOperation.ADD)
						{
							Utils.Communication.SendClassRoomUpdate(cr, a_StateOperation);
						}
						Utils.Events.RaiseClassRoomChanged(cr, a_StateOperation);
					}

					if (cr.States != null)
					{
						// Applies a_StateOperation to the classroom's states through
						// StateModify.ModifyAll; for DELETE this repeats the marking done above.
						StateModify.ModifyAll(cr.States, a_StateOperation, true);
					}
					// bRetVal is never changed from true, so this block runs for ADD or whenever
					// this machine is the server. Each stored user's and session's states get the
					// same operation and are processed against the classroom.
					if (a_StateOperation == Enums.StateOperation.ADD || Utils.Communication.IAmServer == bRetVal)
					{
						sessioncount = cr.m_pUserList.Count;
						for (i = 0; i < sessioncount; i++)
						{
							crTo = cr;
							cr.m_pUserList.GetUser(i, ref user);
							StateModify.ModifyAll(user.States, a_StateOperation, true);
							user.ProcessStateOperations(crTo);
						}

						sessioncount = cr.m_pSessionList.Count;
						for (i = 0; i < sessioncount; i++)
						{
							cr.m_pSessionList.GetSession(i, ref newSession2);

							StateModify.ModifyAll(newSession2.States, a_StateOperation, true);
							newSession2.ProcessStateOperations(cr);
						}
					}
					// Runs after the users and sessions, so the classroom's own state operations
					// are processed last.
					cr.ProcessStateOperations(cr);

					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						// The classroom is taken out of the list only here, after every step above
						// has used the stored object.
						m_pClassRoomList.DeleteClassRoom(cr);
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bAtLeastOne;
		}

		/// <summary>
		/// Adds, replaces, deletes or resets a session of a stored classroom. ADD and UPDATE both
		/// rebuild it: a stored session with the same identity is deleted, and a new stored one is
		/// added with the caller's states and the matching classroom users. DELETE removes the
		/// session after this machine's users have left it. INSERT keeps it in the list but marks
		/// its states deleted and clears it. Null arguments or an unknown classroom return false.
		/// </summary>
		public virtual bool ModifyClassRoomSession(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Enums.StateOperation a_StateOperation)
		{
			Session session = null;
			ClassRoom from = null;
			Session newSession = null;
			bool bAtLeastOne = false;
			Session fromSession = null;
			int i;
			ClassRoom clroom;
			Session newSession2;
			Session nextSession;
			int userinsessioncount;
			User user = null;
			StateList stateSessionInherited;
			int usercount;
			Exception eException = null;
			StateList newSessionState;

			from = null;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pSession == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyClassRoomSession", a_pClassRoom.ToString(), a_pSession.ToString(), a_StateOperation.ToString() });
				try
				{
					from = null;
					from = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					clroom = from;
					if (clroom == null)
					{
						return false;
					}

					if (a_StateOperation == Enums.StateOperation.ADD || a_StateOperation == Enums.StateOperation.UPDATE)
					{
						session = a_pSession as Session;
						// ToNormal is applied to the caller's session first. Any stored copy is
						// then deleted, so the new stored session takes its place.
						session.ToNormal();
						clroom.m_pSessionList.DeleteSession(session);
						newSession = new Session(session.SessionId, session.SessionType);
						newSession.FromDatabase = true;
						newSession.States = session.States;
						StateModify.ModifyAll(newSession.States, Enums.StateOperation.ADD, true);

						//Add Users
						usercount = session.m_pUserList.Count;
						// Only users already stored in the classroom join the session. The ref
						// lookup replaces each caller user with the stored one, and unknown users
						// are skipped.
						for (i = 0; i < usercount; i++)
						{
							session.m_pUserList.GetUser(i, ref user);
							if (!clroom.m_pUserList.GetUser(user.Domain, user.WsId, ref user))
							{
								continue;
							}
							newSession.m_pUserList.AddUser(user);
						}

						//Add session
						clroom.m_pSessionList.AddSession(newSession);
						session = newSession;
						// On the server, a SERVICE session starts with the classroom's
						// session-inherited states, which are pushed in as ADD through
						// ModifySessionState without sending an update.
						if (Utils.Communication.IAmServer == true && newSession.SessionType == Enums.SessionType.SERVICE)
						{
							stateSessionInherited = StateModify.GetSessionInherited(clroom.States);
							StateModify.SetOperation(stateSessionInherited, Enums.StateOperation.ADD, true);
							bool bModified_a = this.ModifySessionState(clroom, newSession, stateSessionInherited, false);
							if (bModified_a)
							{
								bAtLeastOne = true;
							}
						}

						session = newSession;
						bAtLeastOne = true;
					}

					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						fromSession = this.GetItem(clroom, a_pSession) as Session;
						nextSession = fromSession;

						session = nextSession;
						if (nextSession != null)
						{
							// DELETE on a client: a relay removes every session user whose Parent
							// is this machine's user, and any other client removes only its own
							// user. Both call ModifySessionUser with sendUpdate false.
							if (!Utils.Communication.IAmServer)
							{
								if (Utils.Communication.Me.Type == Enums.UserType.RELAY)
								{
									userinsessioncount = session.UserListInterface.Count - 1;
									for (i = userinsessioncount; i >= 0; i--)
									{
										if (session.UserListInterface.GetUserInterface(i).Parent != null && session.UserListInterface.GetUserInterface(i).Parent.Equals(Utils.Communication.Me))
										{
											this.ModifySessionUser(clroom, session, session.UserListInterface.GetUserInterface(i), Enums.StateOperation.DELETE, false);
										}
									}
								}
								else
								{
									Objects.IUser myUser = session.UserListInterface.GetUserInterface(Utils.Communication.Me);
									// Removing the local user makes ModifySessionUser call this
									// method again with INSERT. That nested call marks the
									// session's states DELETE and clears the session before this
									// DELETE goes on.
									this.ModifySessionUser(clroom, session, myUser, Enums.StateOperation.DELETE, false);
								}
							}

							bAtLeastOne = true;
						}
					}

					if (a_StateOperation == Enums.StateOperation.INSERT)
					{
						// INSERT only needs the stored session to exist; the shared steps below do
						// the rest.
						newSession2 = this.GetItem(clroom, a_pSession) as Session;

						session = newSession2;
						if (newSession2 != null)
						{
							bAtLeastOne = true;
						}
					}

					// Sends the update and raises the event when a change was found. For INSERT
					// and DELETE, the session's states are marked DELETE before ModifyUserStates
					// passes them to the session's inheriting users, as happens for ADD and
					// UPDATE.
					if (bAtLeastOne)
					{
						Utils.Communication.SendClassRoomSessionUpdate(clroom, session, a_StateOperation);
						Utils.Events.RaiseClassRoomSessionChanged(clroom, session, a_StateOperation);

						if (a_StateOperation == Enums.StateOperation.INSERT || a_StateOperation == Enums.StateOperation.DELETE)
						{
							StateModify.ModifyAll(session.States, Enums.StateOperation.DELETE, true);
						}

						this.ModifyUserStates(clroom, session, session.States);
					}

					session.ProcessStateOperations(clroom);

					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						// The return value now reports whether the session was actually removed
						// from the classroom's list.
						bAtLeastOne = clroom.m_pSessionList.DeleteSession(session);
						// On the server, each MACHINE user in the session gets a state under
						// Names.Reserved._ServiceActive that names this session, marked DELETE and
						// inherited, and it is applied with an update sent. The session object
						// still holds its user list after leaving the classroom, so the list can
						// be walked here.
						if (Utils.Communication.IAmServer == true)
						{
							newSessionState = new StateList(Names.Reserved._ServiceActive);
							newSessionState.List.Add(new StateList(session));
							StateModify.SetOperation(newSessionState, Enums.StateOperation.DELETE, true);
							StateModify.SetInherit(newSessionState, true);
							usercount = session.m_pUserList.Count;
							for (i = 0; i < usercount; i++)
							{
								session.m_pUserList.GetUser(i, ref user);
								if (user.Type == Enums.UserType.MACHINE)
								{
									this.ModifyUserState(clroom, user, newSessionState, true);
								}
							}
						}
					}
					if (a_StateOperation == Enums.StateOperation.INSERT)
					{
						// INSERT ends by clearing the stored session object, which stays in the
						// classroom's session list.
						session.Clear();
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bAtLeastOne;
		}

		/// <summary>
		/// Adds a user to, or deletes one from, a stored classroom, and keeps sessions, states,
		/// relay handling, updates and events in step. It returns true only when the classroom's
		/// user list changed. Null arguments, an unknown classroom, an ADD of a user already
		/// present and a DELETE of an unknown user all return false.
		/// </summary>
		public virtual bool ModifyClassRoomUser(Objects.IClassRoom a_pClassRoom, Objects.IUser a_pUser, Enums.StateOperation a_StateOperation)
		{
			User crFrom = null;
			Exception eException = null;
			ClassRoom clroom = null;
			ClassRoom crTo = null;
			User from = null;
			User stateUserOnly = null;
			bool bAtLeastOne = false;
			StateList modified = null;
			Session session = null;
			User currentUser = null;
			int sessioncount;
			int i;
			Objects.IItem requester;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pUser == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyClassRoomUser", a_pClassRoom.ToString(), a_pUser.ToString(), a_StateOperation.ToString() });
				try
				{
					clroom = null;
					clroom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					crTo = clroom;
					if (clroom == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
						return false;
					}

					if (a_StateOperation == Enums.StateOperation.ADD)
					{
						// ADD stores the caller's User object itself after ToNormal and setting
						// FromDatabase, not a copy, so that object becomes this classroom's stored
						// entry.
						crFrom = a_pUser as User;
						crFrom.ToNormal();
						if (clroom.UserListInterface.GetUserInterface(crFrom) != null)
						{
							return false;
						}
						crFrom.FromDatabase = true;
						bAtLeastOne = clroom.m_pUserList.AddUser(crFrom);

						// The new user's states are stamped ADD and processed against the
						// classroom.
						StateModify.ModifyAll(crFrom.States, Enums.StateOperation.ADD, true);
						crFrom.ProcessStateOperations(crTo);
					}
					else if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						from = null;
						from = this.GetItem(clroom, a_pUser) as User;
						crFrom = from;
						if (crFrom == null)
						{
							return false;
						}
						// Before deletion, the user is taken out of every session in the classroom
						// that holds it, with no separate session updates sent.
						sessioncount = clroom.m_pSessionList.Count;
						for (i = 0; i < sessioncount; i++)
						{
							if (!crTo.m_pSessionList.GetSession(i, ref session))
							{
								continue;
							}
							if (session.m_pUserList.GetUser(crFrom.Domain, crFrom.WsId, ref currentUser))
							{
								this.ModifySessionUser(crTo, session, currentUser, a_StateOperation, false);
							}
						}
					}

					if (Utils.Communication.MeAsRelay != null)
					{
						StateModify.ProcessRelayOperations(crTo, crTo, crFrom, crTo.States, a_StateOperation);
					}

					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						// The clone is taken before the states are marked deleted and the user
						// leaves the list. It is what the final OnUserChanged reports for DELETE.
						stateUserOnly = crFrom.Clone() as User;
						// A copy of the user's states, unlocked and marked DELETE, is applied to
						// the stored user through ModifyUserState with no update sent. Each
						// removed state is then processed, and can be raised, while the user is
						// still stored.
						modified = StateModify.GetCopyAll(crFrom.States);
						StateModify.SetLockOperation(modified, false);
						StateModify.SetOperation(modified, Enums.StateOperation.DELETE, true);
						crFrom.States.Operation = Enums.StateOperation.DELETE;
						this.ModifyUserState(crTo, crFrom, modified, false);
						bAtLeastOne = crTo.m_pUserList.DeleteUser(crFrom);
					}
					if (bAtLeastOne)
					{
						Utils.Communication.SendClassRoomUserUpdate(crTo, crFrom, a_StateOperation);
						Utils.Events.RaiseClassRoomUserChanged(crTo, crFrom, a_StateOperation);
					}

					if (a_StateOperation == Enums.StateOperation.ADD)
					{
						//User modified so they need to know about own state immediately (Username and such);
						requester = this.m_pRequester;
						// On ADD the user receives the classroom's states as ADD when it inherits
						// updates or when the current requester is a TATTLETALE user; otherwise it
						// gets none here.
						if (crFrom.UpdateInfo.Inherits == true || (requester != null && Types.IsUser(requester) && (this.m_pRequester as Objects.IUser).Type == Enums.UserType.TATTLETALE))
						{
							modified = StateModify.GetCopyAll(crTo.States);
							StateModify.SetOperation(modified, Enums.StateOperation.ADD, true);
							this.ModifyUserState(crTo, crFrom, modified, false);
						}
					}
					else if (a_StateOperation == Enums.StateOperation.DELETE && Utils.Communication.IAmServer == true)
					{
						// On the server, removing the last user deletes the classroom too. That
						// nested ModifyClassRoom does not call back into this method, because its
						// user cleanup runs only on clients.
						if (crTo.m_pUserList.Count == 0)
						{ //Subscription has just been removed!
							this.ModifyClassRoom(crTo, Enums.StateOperation.DELETE);
						}
						// The message about the classroom's removal goes to the user directly,
						// unless the user came through a relay that still has other users in this
						// classroom.
						if (crFrom.Parent == null || !HasUserFromRelay(crTo, crFrom.Parent))
						{
							Utils.Communication.SendClassRoomUpdateToUser(crTo, crFrom, Enums.StateOperation.DELETE);
						}
					}

					//and Occurs here just in case there are any goof-ups with the server side, we'd still get the event
					if (bAtLeastOne)
					{
						// For DELETE the event carries the clone taken before removal, with all
						// its states marked DELETE.
						if (a_StateOperation == Enums.StateOperation.DELETE)
						{
							crFrom = stateUserOnly;
							StateModify.SetOperation(stateUserOnly.States, Enums.StateOperation.DELETE, true);
							stateUserOnly.States.Operation = Enums.StateOperation.DELETE;
						}
						StateEvents.OnUserChanged(crTo, null, crFrom, a_StateOperation);
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bAtLeastOne;
		}

		/// <summary>
		/// Merges a_pStateList into a stored classroom's states, sends the session-inherited part
		/// to SERVICE sessions and an owned copy to the classroom's inheriting users, and returns
		/// true when the classroom, a session or a user changed. For example, a change queued by
		/// user U runs with m_pRequester set to U at Level 1. The nested ModifyUserState for U runs
		/// at Level 2, finds IsRequester(U) true and returns false, so U's own change is not
		/// applied back to it.
		/// </summary>
		public virtual bool ModifyClassRoomState(Objects.IClassRoom a_pClassRoom, Objects.IStateList a_pStateList, bool a_bSendUpdate)
		{
			ClassRoom from = null;
			bool bModified = false;
			ClassRoom crFrom = null;
			int g;
			StateList state;
			StateList modifiedTotal = null;
			int sessioncount;
			StateList inheritedPart;
			Exception eException = null;
			Session realSession = null;
			StateList userVisible;
			Objects.IUser termsofuse;

			if (a_pClassRoom != null && a_pStateList != null)
			{
				EnterSafeSection();
				try
				{
					this.IncreaseLevel();
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyClassRoomState", a_pClassRoom.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
					try
					{
						// Level has already been raised, so 1 means this call came from outside,
						// and higher values mean another Modify*State on this thread reached it.
						if (this.Level > 1 && this.IsRequester(a_pClassRoom))
						{
							return false;
						}
						from = null;
						from = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
						crFrom = from;
						if (from == null)
						{
							return false;
						}

						//Modify states
						state = a_pStateList as StateList;
						// On the server the requesting user is recorded as creator on the incoming
						// states before they are merged.
						if (Utils.Communication.IAmServer == true)
						{
							termsofuse = this.m_pRequester as Objects.IUser;
							if (termsofuse != null)
							{
								StateModify.SetCreator(state, termsofuse);
							}
						}

						if (StateModify.Modify(from.States, state))
						{
							bModified = true;
						}

						inheritedPart = StateModify.GetSessionInherited(state);

						//Send states to sessions
						sessioncount = crFrom.m_pSessionList.Count;
						for (g = 0; g < sessioncount; g++)
						{
							crFrom.m_pSessionList.GetSession(g, ref realSession);
							// A plain client forwards only to sessions it belongs to; the server
							// and relays forward to every SERVICE session.
							if (!Utils.Communication.IAmServer && Utils.Communication.MeAsRelay == null && !realSession.m_pUserList.Contains(Utils.Communication.Me))
							{
								continue;
							}
							if (realSession.SessionType == Enums.SessionType.SERVICE)
							{
								if (this.ModifySessionState(crFrom, realSession, inheritedPart, false))
								{
									bModified = true;
								}
							}
						}

						//Adjust any users that are effected
						userVisible = StateModify.GetCopyAll(state);
						// Users get a copy marked owned, so SetOwned leaves state, which is sent
						// below, untouched.
						StateModify.SetOwned(userVisible, true);
						if (this.ModifyUserStates(crFrom, userVisible))
						{
							bModified = true;
						}

						if (bModified)
						{
							// GetModified collects what changed in the classroom's states. When it
							// returns null no event is raised, but the update is still sent if one
							// was requested.
							modifiedTotal = StateModify.GetModified(crFrom.States);

							if (a_bSendUpdate)
							{
								Utils.Communication.SendClassRoomStateUpdate(crFrom, state, this.m_pRequester);
							}

							if (modifiedTotal != null)
							{
								Utils.Events.RaiseClassRoomStateChanged(crFrom, modifiedTotal);
							}
							//Remove any paths that aren't from us
							if (Utils.Communication.MeAsRelay != null) { 
								StateModify.ProcessRelayOperations(crFrom, crFrom, null, modifiedTotal, Enums.StateOperation.NONE);
							}
						}

						// Runs whether or not anything changed.
						crFrom.ProcessStateOperations(crFrom);
					}
					catch (Exception exception)
					{
						eException = exception;
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
					}
				}
				finally
				{
					// Paired with IncreaseLevel in the same try, so an early return or an
					// exception still restores the depth before the monitor is released.
					this.DecreaseLevel();
					ExitSafeSection();
				}
				return bModified;
			}
			return false;
		}

		/// <summary>
		/// Adds a stored classroom user to a stored session or removes one from it. ADD counts as a
		/// change only when the user was not yet in the session. DELETE counts once the user is
		/// found, and the user leaves the session's list at the end. If the user inherits updates,
		/// a_bInitialInherit is set or the requester is a TATTLETALE user, the session's states are
		/// copied onto the user with the same operation.
		/// </summary>
		public virtual bool ModifySessionUser(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Objects.IUser a_pUser, Enums.StateOperation a_StateOperation, bool a_bSendUpdate, bool a_bInitialInherit)
		{
			Session from = null;
			ClassRoom crFrom = null;
			bool bModified = false;
			Exception eException = null;
			User user = null;
			StateList modified = null;
			Objects.IItem requester;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pUser == null)
			{
				return false;
			}
			if (a_pSession == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifySessionUser", a_pClassRoom.ToString(), a_pSession.ToString(), a_pUser.ToString(), a_StateOperation.ToString() });
				try
				{
					crFrom = null;
					crFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					if (crFrom == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
						return false;
					}
					from = null;
					from = this.GetItem(crFrom, a_pSession) as Session;
					if (from == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown session:", a_pSession.SessionId });
						return false;
					}

					if (a_StateOperation == Enums.StateOperation.ADD)
					{
						// ADD requires the user to be stored in the classroom already, since
						// GetItem searches the classroom's user list.
						user = this.GetItem(crFrom, a_pUser) as User;
						if (user == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown user:", a_pUser.ToString() });
							return false;
						}
						if (!from.m_pUserList.Contains(user))
						{
							bModified = from.m_pUserList.AddUser(user);
						}
					}
					else if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						// DELETE looks the user up in the session by Domain and WsId, so user
						// becomes the session's stored entry.
						if (!from.m_pUserList.GetUser(a_pUser.Domain, a_pUser.WsId, ref user))
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown user:", a_pUser.ToString() });
							return false;
						}
						bModified = true;
					}

					if (bModified)
					{
						if (a_bSendUpdate)
						{
							Utils.Communication.SendSessionUserUpdate(crFrom, from, user, a_StateOperation);
						}
						Utils.Events.RaiseSessionUserChanged(crFrom, from, user, a_StateOperation);
						if (Utils.Communication.MeAsRelay != null)
						{
							StateModify.ProcessRelayOperations(crFrom, from, user, from.States, a_StateOperation);
						}
					}

					requester = this.m_pRequester;
					if (user.UpdateInfo.Inherits == true || a_bInitialInherit == true || (requester != null && Types.IsUser(requester) && (this.m_pRequester as Objects.IUser).Type == Enums.UserType.TATTLETALE))
					{
						//Modify states
						modified = StateModify.GetCopyAll(from.States);
						StateModify.SetOperation(modified, a_StateOperation, true);
						// This call always sends its update, so the user's state change goes out
						// even when a_bSendUpdate is false.
						this.ModifyUserState(crFrom, user, modified, true);
					}

					if (bModified)
					{
						StateEvents.OnUserChanged(crFrom, from, user, a_StateOperation);
					}
					if (a_StateOperation == Enums.StateOperation.DELETE)
					{
						bModified = from.m_pUserList.DeleteUser(user);
						// When the local user leaves, the session is reset through the INSERT path
						// of ModifyClassRoomSession: its states are marked DELETE and the session
						// is cleared, while it stays in the classroom.
						if (user != null && user.Equals(Utils.Communication.Me))
						{
							this.ModifyClassRoomSession(crFrom, from, Enums.StateOperation.INSERT);
						}
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bModified;
		}

		public virtual bool ModifySessionUser(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Objects.IUser a_pUser, Enums.StateOperation a_StateOperation, bool a_bSendUpdate)
		{
			return ModifySessionUser(a_pClassRoom, a_pSession, a_pUser, a_StateOperation, a_bSendUpdate, false);
		}

		/// <summary>
		/// Merges states into a stored session and passes an owned copy to the session's inheriting
		/// users. It returns false for null arguments, an unknown classroom or session, or a nested
		/// call that comes back to the session that requested the change; otherwise it returns
		/// whether the session or a user changed.
		/// </summary>
		public virtual bool ModifySessionState(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Objects.IStateList a_pStateList, bool a_bSendUpdate)
		{
			Session session = null;
			ClassRoom pFrom = null;
			bool bModified = false;
			StateList modified = null;
			ClassRoom pRoom;
			StateList modifiedTotal_a = null;
			Objects.IUser termsofuse_a;
			StateList userVisible_a;
			Exception eException = null;

			pFrom = null;
			session = null;

			if (a_pClassRoom != null && a_pSession != null && a_pStateList != null)
			{
				EnterSafeSection();
				try
				{
					IncreaseLevel();
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifySessionState", a_pClassRoom.ToString(), a_pSession.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
					try
					{
						// With Level above 1 and this session as the requester, the call is a
						// nested one coming back to the item that asked for the change, and it is
						// dropped.
						if (this.Level > 1 && this.IsRequester(a_pSession))
						{
							return false;
						}

						pFrom = null;
						pFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
						pRoom = pFrom;
						if (pFrom == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
							return false;
						}

						session = null;
						session = this.GetItem(pRoom, a_pSession) as Session;
						if (session == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown session:", a_pSession.SessionId });
							return false;
						}

						//Modify states
						modified = a_pStateList as StateList;
						if (Utils.Communication.IAmServer == true)
						{
							termsofuse_a = this.m_pRequester as Objects.IUser;
							if (termsofuse_a != null)
							{
								StateModify.SetCreator(modified, termsofuse_a);
							}
						}

						//Send to Users
						if (StateModify.Modify(session.States, modified))
						{ 
							bModified = true;
						}
						userVisible_a = StateModify.GetCopyAll(modified);
						StateModify.SetOwned(userVisible_a, true);
						if (this.ModifyUserStates(pRoom, session, userVisible_a))
						{
							bModified = true;
						}

						if (bModified)
						{
							modifiedTotal_a = StateModify.GetModified(session.States);

							if (a_bSendUpdate)
							{
								Utils.Communication.SendSessionStateUpdate(pFrom, session, modified, this.m_pRequester);
							}
							if (modifiedTotal_a != null)
							{
								Utils.Events.RaiseSessionStateChanged(pRoom, session, modifiedTotal_a);
							}

							if (Utils.Communication.MeAsRelay != null)
							{
								StateModify.ProcessRelayOperations(pRoom, session, null, modifiedTotal_a, Enums.StateOperation.NONE);
							}
						}

						session.ProcessStateOperations(pRoom);
					}
					catch (Exception exception)
					{
						eException = exception;
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
					}
				}
				finally
				{
					DecreaseLevel();
					ExitSafeSection();
				}
				return bModified;
			}
			return false;
		}

		/// <summary>
		/// Merges states into a stored classroom user; from here the change is sent, raised, given
		/// to relay processing, to the utility thread for the local user and to service logic on
		/// the server. It returns true only when the user's states changed.
		/// </summary>
		public virtual bool ModifyUserState(Objects.IClassRoom a_pClassRoom, Objects.IUser a_pUser, Objects.IStateList a_pStateList, bool a_bSendUpdate, bool a_bSettingMachineStates)
		{
			User from = null;
			ClassRoom pFrom = null;
			bool bRetVal2 = false;
			ClassRoom pRoom;
			StateList state = null;
			StateList modifiedPart = null;
			StateList modifiedTotal = null;
			Objects.IUser termsofuse;
			Exception eException = null;

			pFrom = null;
			from = null;

			if (a_pClassRoom != null && a_pUser != null && a_pStateList != null)
			{
				EnterSafeSection();
				try
				{
					IncreaseLevel();
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyUserState", a_pClassRoom.ToString(), a_pUser.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
					try
					{
						if (this.Level > 1 && this.IsRequester(a_pUser))
						{
							return false;
						}
						pFrom = null;
						pFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
						pRoom = pFrom;
						if (pFrom == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
							return false;
						}

						from = null;
						from = this.GetItem(pRoom, a_pUser) as User;
						if (from == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown user:", a_pUser.ToString() });
							return false;
						}

						// Me must be set because both the visibility filter and the utility step
						// below compare against it.
						if (Utils.Communication.Me == null)
						{
							Logger.LoggerClient.Log.LogError("STM", new string[] { "ME user object nullptr" });
							return false;
						}

						// When the target is not the local user and the local user's
						// UpdateInfo.UserStates is false, only the visible part of the incoming
						// states is kept.
						if ((!from.Equals(Utils.Communication.Me)) && Utils.Communication.Me.UpdateInfo.UserStates == false)
						{
							state = StateModify.GetOnlyVisible(a_pStateList);
						}
						else
						{
							state = a_pStateList as StateList;
						}

						if (Utils.Communication.IAmServer == true)
						{
							termsofuse = this.m_pRequester as Objects.IUser;
							if (termsofuse != null)
							{
								StateModify.SetCreator(state, termsofuse);
							}
						}

						if (StateModify.Modify(from.States, state))
						{
							bRetVal2 = true;

							//Remove any paths that aren't from us
							modifiedPart = StateModify.GetWithEventsRemoved(StateModify.GetModified(from.States));
							modifiedTotal = StateModify.GetModified(from.States);

							if (a_bSendUpdate)
							{
								Utils.Communication.SendUserStateUpdate(pFrom, from, modifiedPart, this.m_pRequester);
							}

							Utils.Events.RaiseUserStateChanged(pFrom, from, modifiedTotal);
							if (Utils.Communication.MeAsRelay != null)
							{
								StateModify.ProcessRelayOperations(pFrom, from, null, modifiedTotal, Enums.StateOperation.NONE);
							}


							// Changes to the local user's own states go to the utility thread.
							// This thread keeps holding the monitor and waits up to 30000 ms, that
							// is 30 seconds, for it to finish.
							if (Utils.Communication.Me.Equals(from))
							{
								this.CheckUtilityThread();
								this.UtilityProcessing(pFrom, modifiedTotal, 30000);
							}
						}

						from.ProcessStateOperations(pFrom);

						//Tool Processing
						if (Utils.Communication.IAmServer == true && from.Type == Enums.UserType.MACHINE)
						{
							this.m_pServiceLogic.ProcessCommand(pFrom, from, modifiedTotal);
						}
					}
					catch (Exception exception)
					{
						eException = exception;
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
					}
				}
				finally
				{
					DecreaseLevel();
					ExitSafeSection();
				}
				return bRetVal2;
			}
			return false;
		}

		public virtual bool ModifyUserState(Objects.IClassRoom a_pClassRoom, Objects.IUser a_pUser, Objects.IStateList a_pStateList, bool a_bSendUpdate)
		{
			return ModifyUserState(a_pClassRoom, a_pUser, a_pStateList, a_bSendUpdate, false);
		}

		/// <summary>
		/// Sends a state change to the user, session or classroom overload according to the item's
		/// type, with updates sent; the queue thread uses this entry. An item of no known type
		/// returns false.
		/// </summary>
		public virtual bool ModifyStates(Objects.IClassRoom a_pClassRoom, Objects.IItem a_pItem, Objects.IStateList a_pStateList)
		{
			ClassRoom pTo = null;
			bool bRetVal = false;
			Exception eException = null;
			User uFrom = null;
			Session sFrom = null;

			pTo = null;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pStateList == null)
			{
				return false;
			}
			if (a_pItem == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyState", a_pClassRoom.ToString(), a_pItem.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
				try
				{
					pTo = null;
					pTo = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					if (pTo == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
						return false;
					}

					if (Types.IsUser(a_pItem))
					{
						// The item is first resolved to the stored user or session. If it is not
						// stored, the overload receives null and returns false.
						uFrom = this.GetItem(pTo, a_pItem) as User;
						bRetVal = this.ModifyUserState(pTo, uFrom, a_pStateList, true);
					}
					else if (Types.IsSession(a_pItem))
					{
						sFrom = this.GetItem(pTo, a_pItem) as Session;
						bRetVal = this.ModifySessionState(pTo, sFrom, a_pStateList, true);
					}
					else if (Types.IsClassroom(a_pItem))
					{
						bRetVal = this.ModifyClassRoomState(pTo, a_pStateList, true);
					}
					else
					{
						return false;
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bRetVal;
		}

		/// <summary>
		/// Applies a state list to each user of a stored session through ModifyUserState, with
		/// updates sent. Only users that inherit updates take part, unless the requester is a
		/// TATTLETALE user, in which case every user does. With a_bInheriting false, no user is
		/// changed.
		/// </summary>
		public virtual bool ModifyUserStates(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Objects.IStateList a_pStateList, bool a_bInheriting)
		{
			Session session = null;
			ClassRoom pFrom = null;
			int i;
			StateList state = null;
			int usercount = 0;
			User user = null;
			Exception eException = null;
			ClassRoom crTo = null;
			bool bRetVal2 = false;
			Objects.IItem requester;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pSession == null)
			{
				return false;
			}
			if (a_pStateList == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyUserState", a_pClassRoom.ToString(), a_pSession.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
				try
				{
					pFrom = null;
					pFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					crTo = pFrom;
					if (pFrom == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
						return false;
					}
					session = null;
					session = this.GetItem(pFrom, a_pSession) as Session;
					if (session == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown session:", a_pSession.SessionId });
						return false;
					}

					state = a_pStateList as StateList;

					usercount = session.m_pUserList.Count;
					for (i = 0; i < usercount; i++)
					{
						session.m_pUserList.GetUser(i, ref user);
						if (a_bInheriting)
						{
							if (user.UpdateInfo.Inherits != true)
							{
								requester = this.m_pRequester;
								if (requester == null || !Types.IsUser(requester) || (this.m_pRequester as Objects.IUser).Type != Enums.UserType.TATTLETALE)
								{
									continue;
								}
							}
							bRetVal2 = this.ModifyUserState(crTo, user, state, true);
						}
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bRetVal2;
		}

		/// <summary>
		/// Same filtering as the session variant, but over the classroom's users, with no updates
		/// sent. The result is true when any user changed.
		/// </summary>
		public virtual bool ModifyUserStates(Objects.IClassRoom a_pClassRoom, Objects.IStateList a_pStateList, bool a_bInheriting)
		{
			ClassRoom pFrom = null;
			int i;
			bool bRetVal2 = false;
			ClassRoom crTo = null;
			Objects.IItem requester;
			StateList state = null;
			User user = null;
			Exception eException = null;

			pFrom = null;

			if (a_pClassRoom == null)
			{
				return false;
			}
			if (a_pStateList == null)
			{
				return false;
			}

			EnterSafeSection();
			try
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "ModifyUserState", a_pClassRoom.ToString(), global::Module1.GetLogFriendlyState(a_pStateList) });
				try
				{
					pFrom = null;
					pFrom = this.GetItem(a_pClassRoom, a_pClassRoom) as ClassRoom;
					crTo = pFrom;
					if (pFrom == null)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Unknown classroom:", a_pClassRoom.Name });
						return false;
					}

					state = a_pStateList as StateList;
					int usercount = pFrom.m_pUserList.Count;
					for (i = 0; i < usercount; i++)
					{
						crTo.m_pUserList.GetUser(i, ref user);
						if (a_bInheriting)
						{
							if (user.UpdateInfo.Inherits != true)
							{
								requester = this.m_pRequester;
								if (requester == null || !Types.IsUser(requester) || (this.m_pRequester as Objects.IUser).Type != Enums.UserType.TATTLETALE)
								{
									continue;
								}
							}
							if (this.ModifyUserState(crTo, user, state, false))
							{
								bRetVal2 = true;
							}
						}
					} 
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
			}
			finally
			{
				ExitSafeSection();
			}

			return bRetVal2;
		}

		/// <summary>
		/// Both short overloads pass a_bInheriting true, so they apply the inheritance filter.
		/// </summary>
		public virtual bool ModifyUserStates(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pSession, Objects.IStateList a_pStateList)
		{
			return this.ModifyUserStates(a_pClassRoom, a_pSession, a_pStateList, true);
		}

		public virtual bool ModifyUserStates(Objects.IClassRoom a_pClassRoom, Objects.IStateList a_pStateList)
		{
			return this.ModifyUserStates(a_pClassRoom, a_pStateList, true);
		}

		/// <summary>
		/// Appends while holding the queue's own lock rather than the database monitor, so it does
		/// not wait for a change in progress; the Set wakes the queue thread. Null is refused with
		/// false.
		/// </summary>
		public virtual bool QueueOperation(QueueItem a_pQueueItem)
		{
			if (a_pQueueItem == null)
			{
				return false;
			}

			Monitor.Enter(m_pOperationQueue);
			try
			{
				m_pOperationQueue.Add(a_pQueueItem);
				m_pProcessQueue.Set();
			}
			finally
			{
				Monitor.Exit(m_pOperationQueue);
			}
			GC.KeepAlive(this);
			return true;
		}

		/// <summary>
		/// Waits at most 20 ms for the queue lock. If the lock is busy, some thread is using the
		/// queue, and the method reports true instead of blocking. After shutdown it reports false.
		/// </summary>
		public virtual bool QueuedOperationsExist()
		{
			if (m_bQuit)
			{
				return false;
			}

			bool bExist;
			bool bGotLock = Monitor.TryEnter(m_pOperationQueue, 20);
			if (!bGotLock)
			{
				GC.KeepAlive(this);
				return true;
			}

			try
			{
				bExist = m_pOperationQueue.Count > 0;
				GC.KeepAlive(this);
				return bExist;
			}
			finally
			{
				Monitor.Exit(m_pOperationQueue);
			}
		}

		/// <summary>
		/// Typed wrappers over the IItem overload; each returns null when the item found is not of
		/// the requested type.
		/// </summary>
		public User GetItem(Objects.IClassRoom a_pClassRoom, Objects.IUser a_pItem)
		{
			if (a_pClassRoom == null)
			{
				return null;
			}
			if (a_pItem == null)
			{
				return null;
			}

			return GetItem(a_pClassRoom, (Objects.IItem)a_pItem) as User;
		}

		public Session GetItem(Objects.IClassRoom a_pClassRoom, Objects.ISession a_pItem)
		{
			if (a_pClassRoom == null)
			{
				return null;
			}
			if (a_pItem == null)
			{
				return null;
			}

			return GetItem(a_pClassRoom, (Objects.IItem)a_pItem) as Session;
		}

		public ClassRoom GetItem(Objects.IClassRoom a_pClassRoom, Objects.IClassRoom a_pItem)
		{
			if (a_pClassRoom == null)
			{
				return null;
			}
			if (a_pItem == null)
			{
				return null;
			}

			return this.GetItem(a_pClassRoom, (Objects.IItem)a_pItem) as ClassRoom;
		}

		/// <summary>
		/// Turns a caller object into the stored instance. Objects already marked FromDatabase are
		/// returned as they are, without locking. Otherwise the classroom is found by name, or
		/// taken as it is if stored, and the item inside it is found by Domain and WsId for users
		/// or SessionId for sessions. For a classroom item the stored classroom comes back, which
		/// is why the Modify methods call GetItem(x, x). It returns null when nothing matches or
		/// when an exception is caught.
		/// </summary>
		public virtual Objects.IItem GetItem(Objects.IClassRoom a_pClassRoom, Objects.IItem a_pItem)
		{
			ClassRoom from = null;
			Objects.IItem item = null;
			Exception eException = null;
			User user = null;
			Session session = null;

			user = null;
			item = null;

			if (a_pClassRoom == null)
			{
				return null;
			}
			if (a_pItem == null)
			{
				return null;
			}

			try
			{
				if (a_pItem.FromDatabase == true)
				{
					return a_pItem;
				}

				EnterSafeSection();
				try
				{
					if (a_pClassRoom.FromDatabase == true)
					{
						from = a_pClassRoom as ClassRoom;
					}
					else if (!m_pClassRoomList.GetClassRoom(a_pClassRoom.Name, ref from))
					{
						return null;
					}

					if (Types.IsUser(a_pItem))
					{
						user = a_pItem as User;
						if (from.m_pUserList.GetUser(user.Domain, user.WsId, ref user))
						{
							item = user;
						}
					}
					else if (Types.IsSession(a_pItem))
					{
						session = a_pItem as Session;
						if (from.m_pSessionList.GetSession(session.SessionId, ref session))
						{
							item = session;
						}
					}
					else if (Types.IsClassroom(a_pItem))
					{
						item = from;
					}
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { "Database error:", eException.ToString() });
				}
				finally
				{
					ExitSafeSection();
				}

				return item;
			}
			finally
			{
				// Debug check on results found by the lookup; the early return of an a_pItem that
				// is already stored leaves item null, so it is not checked.
				if (item != null)
				{
					Debug.Assert(item.FromDatabase);
				}
			}
		}

		public virtual Objects.IClassRoomList ClassRoomListInterface
		{
			get
			{
				return m_pClassRoomList;
			}
		}

		public virtual Objects.IClassRoom GetClassRoomInterface(string a_strName)
		{
			Objects.IClassRoom cr = ClassRoomListInterface.GetClassRoomInterface(a_strName);
			GC.KeepAlive(this);

			return cr;
		}

		public virtual Objects.IUserList UserListInterface
		{
			get
			{
				return m_pUserList;
			}
		}

		/// <summary>
		/// Starts a new utility thread unless one is alive, with fresh events and m_bQuit cleared;
		/// the old events are replaced, not reset.
		/// </summary>
		private void CheckUtilityThread()
		{
			Thread t = m_pUtilityThread;
			if (t != null && t.IsAlive == true)
			{
				GC.KeepAlive(this);
				return;
			}

			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Starting utility processing thread" });
			m_pCommenceUtilityProcessing = new AutoResetEvent(false);
			m_pUtilityProcessing = new AutoResetEvent(false);
			m_bQuit = false;
			m_pUtilityThread = new Thread(this.UtilityProcessingThread);
			m_pUtilityThread.Name = "STM Utility";
			m_pUtilityThread.Start();
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Passes one job to the utility thread through the static UtilityProcessingData fields and
		/// blocks until the thread finishes or a_iTimeout ms pass. The caller holds the monitor, so
		/// m_pAllowedThread lets the utility thread use the database during the wait. On timeout
		/// the thread is aborted, joined with the same timeout and dropped, so the next call starts
		/// a new one. It returns true whenever a classroom is given.
		/// </summary>
		private bool UtilityProcessing(Objects.IClassRoom a_pClassRoom, StateList a_pModified, int a_iTimeout)
		{
			if (a_pClassRoom == null)
			{
				return false;
			}

			this.CheckUtilityThread();
			UtilityProcessingData.m_pClassRoom = a_pClassRoom;
			UtilityProcessingData.m_pModifiedStates = a_pModified;
			// Set before the thread is signalled, so the utility thread is already allowed in when
			// it starts its work.
			m_pAllowedThread = m_pUtilityThread;
			m_pCommenceUtilityProcessing.Set();
			if (!m_pUtilityProcessing.WaitOne(a_iTimeout, false))
			{
				Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Utility processing thread not responding, aborting..." });
				m_pUtilityThread.Abort();
				if (!m_pUtilityThread.Join(a_iTimeout))
				{
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Utility processing thread did not abort!" });
				}
				m_pUtilityThread = null;
			}
			m_pAllowedThread = null;
			return true;
		}

		/// <summary>
		/// Loops: it waits for a start signal and leaves on m_bQuit. Otherwise it passes the
		/// pending classroom and modified states to
		/// SYNEVELControllerInterface.ProcessUserStateChanged, clears the shared fields and signals
		/// completion. Other exceptions are logged and shown in a message box, and completion is
		/// still signalled. A ThreadAbortException is raised again at the end of its catch block,
		/// so after an abort neither the loop nor the final Set runs.
		/// </summary>
		private void UtilityProcessingThread()
		{
			Exception eException = null;
			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Utility processing thread started" });
			AutoResetEvent pEvent;

			while (true)
			{
				m_pCommenceUtilityProcessing.WaitOne();
				if (m_bQuit == true)
				{ //Exit if quitting
					break;
				}

				// With no modified states the job does nothing, but completion is still signalled.
				if (UtilityProcessingData.m_pModifiedStates != null)
				{
					string extraData = "";
					try
					{
						Utils.SYNEVELInterface.SYNEVELControllerInterface.ProcessUserStateChanged(UtilityProcessingData.m_pClassRoom, UtilityProcessingData.m_pModifiedStates, ref extraData);
						UtilityProcessingData.m_pClassRoom = null;
						UtilityProcessingData.m_pModifiedStates = null;
					}
					catch (ThreadAbortException threadAbortException)
					{
						Logger.LoggerClient.Log.LogError("STM", new string[] { "Utility processing thread aborted" });
						string log = StateModify.GetStringRepresentation(Database.UtilityProcessingData.m_pModifiedStates);
						System.Windows.Forms.MessageBox.Show(string.Format("STM encountered a problem:\r\n{0}\r\n\r\nError:\r\n{1}\r\n\r\n{2}", log, threadAbortException.ToString(), extraData));
					}
					catch (Exception exception)
					{
						eException = exception;
						Logger.LoggerClient.Log.LogError("STM", new string[] { string.Format("Error in utility processing thread: {0}", eException) });
						System.Windows.Forms.MessageBox.Show("STM encountered a problem:\r\n" + eException.ToString());
						//Fail gracefully...
					}
				}
				m_pUtilityProcessing.Set();
			}
			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Utility processing thread closed" });
			// After leaving the loop it signals once more, so a thread still waiting in
			// UtilityProcessing is released before its timeout.
			try
			{
				pEvent = m_pUtilityProcessing;
				if (pEvent != null)
				{
					pEvent.Set();
				}
			}
			catch (Exception)
			{
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Carries the job from UtilityProcessing to the utility thread in static fields, giving
		/// one slot shared by every instance. The instance part holds no state, and its Dispose
		/// does nothing.
		/// </summary>
		public class UtilityProcessingData : System.IDisposable
		{
			static public Objects.IClassRoom m_pClassRoom;
			static public StateList m_pModifiedStates;

			public UtilityProcessingData()
			{
			}

			protected virtual void Dispose( [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
			{
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this); // don't finalize since we've done it already
			}

		} //Class UtilityProcessingData

		//======================================================
		//===== Message Operations =============================
		//======================================================
		private void OperationQueueThread()
		{
			// Each time it wakes, the thread takes the queue count at that moment and applies that
			// many items from the front, one by one.
			bool bQuit = false;
			QueueItem item = null;
			int i;
			bool bLockAcquired;
			Exception eException = null;

			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Operation queue thread started" });

			while (!bQuit)
			{
				m_pProcessQueue.WaitOne();

				try
				{
					if (m_bQuit == true)
					{
						bQuit = true;
						continue;
					}
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Performing queued operation" });
					bLockAcquired = false;

					Monitor.Enter(m_pOperationQueue, ref bLockAcquired);
					try
					{
						// Items queued while this batch runs are not counted in iCount. Their Set
						// leaves the event signalled, so the next WaitOne returns at once and
						// picks them up.
						int iCount = m_pOperationQueue.Count;
						for (i = 0; i < iCount; i++)
						{
							// Reads index 0 and removes it only after its change is applied, so
							// the item stays in the queue, and QueuedOperationsExist stays true,
							// while it runs.
							item = m_pOperationQueue[0] as QueueItem;
							if (item == null)
							{
								Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Queue item nullptr" });
								m_pOperationQueue.RemoveAt(0);
								continue;
							}

							// Clears the lock-operation flag on the queued states before they are
							// applied.
							StateModify.SetLockOperation(item.StateList, false);

							if (bLockAcquired == true)
							{
								// The queue lock is not held while the change runs, so
								// QueueOperation can add items meanwhile; the lock is taken back
								// in the finally block before RemoveAt.
								Monitor.Exit(m_pOperationQueue);
							}

							try
							{
								// StartRequestedModification holds the database monitor across
								// ModifyStates, so m_pRequester names this item's requester for
								// every nested call.
								this.StartRequestedModification(item.Requester);
								this.ModifyStates(item.ClassRoom, item.Item, item.StateList);
								this.EndRequestedModification();
							}
							finally
							{
								bLockAcquired = false;
								Monitor.Enter(m_pOperationQueue, ref bLockAcquired);
							}
							m_pOperationQueue.RemoveAt(0);
						}
					}
					finally
					{
						if (bLockAcquired == true)
						{
							Monitor.Exit(m_pOperationQueue);
						}
					}
				}
				catch (ThreadAbortException)
				{
					Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Operation queue thread aborted" });
				}
				catch (Exception exception)
				{
					eException = exception;
					Logger.LoggerClient.Log.LogError("STM", new string[] { string.Format("Error in operation queue thread: {0}", eException) });
				}
			}
			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "Operation queue thread closed" });
			GC.KeepAlive(this);
		}


		//Private Functions
		private bool IsRequester(Objects.IItem a_pRequester)
		{
			// Returns true when the item is the current requester, or when the requester is a
			// classroom or session and the item is a user in its user list; it returns false when
			// either is null.
			Objects.IUserListOwner list;
			Objects.IItem store = this.m_pRequester;
			if (store != null && a_pRequester != null)
			{
				if (store.Equals(a_pRequester))
				{
					GC.KeepAlive(this);
					return true;
				}

				if (Types.IsClassroomOrSession(this.m_pRequester) && Types.IsUser(a_pRequester))
				{
					list = store as Objects.IUserListOwner;
					if (list != null)
					{
						if (list.UserListInterface != null)
						{
							if (list.UserListInterface.Contains(a_pRequester as Objects.IUser))
							{
								GC.KeepAlive(this);
								return true;
							}
						}
					}
				}
				return false;
			}
			return false;
		}

		private bool SendResponseModification(Objects.IClassRoom a_pClassRoom, Objects.IItem a_pDestination, Objects.IStateList a_pModification)
		{
			// Builds a SERVER, COMMON, MODIFYSTATE packet with operation ADD that carries the
			// destination's SimpleItem and the modification, and passes it to SendToStateManager;
			// a null modification returns false and nothing is sent.
			Packet message = new Packet();

			//Done this way to not overwrite
			if (a_pModification == null)
			{
				return false;
			}

			message.Class = Enums.PacketClass.SERVER;
			message.Type = Enums.PacketType.COMMON;
			message.Command = Enums.PacketCommand.MODIFYSTATE;
			message.Operation = Enums.StateOperation.ADD;
			message.FromClassRoom = a_pClassRoom;
			message.AddData(a_pDestination.SimpleItem);
			message.AddData(a_pModification);

			bool bRetVal = Utils.Communication.SendToStateManager(message);
			GC.KeepAlive(this);
			return bRetVal;
		}

		private void OnActivityCheck(Object sender, System.Timers.ElapsedEventArgs e)
		{
			// Timer handler that runs on a thread-pool thread every ten seconds. On the server it
			// scans the global user list and writes a trace line for each inactive user whose
			// TimeBecomeInactive is more than 45 seconds in the past; it changes nothing. If
			// reading IAmServer throws, the exception is swallowed and the scan still runs.
			if (m_bQuit != true)
			{
				try 
				{ 
					if (!Utils.Communication.IAmServer)
					{
						//skip the rest
						return;
					}
				}
				catch (Exception)
				{
					//event called after close, do nothing                 
				}

				EnterSafeSection();
				try
				{
					int i;
					User user = null;
					System.DateTime now = System.DateTime.Now;
					// Walks backwards, holding the monitor, over the global list.
					for (i = m_pUserList.Count - 1; i >= 0; i--)
					{
						if (m_pUserList.GetUser(i, ref user) == true)
						{
							if (!user.IsActive)
							{
								System.DateTime before = user.TimeBecomeInactive;
								System.TimeSpan diff = (now - before);
								// For example, a user who became inactive 50 seconds ago gives
								// TotalSeconds 50, which is over 45, so a trace line is written on
								// every tick until the user is active again or removed.
								if (diff.TotalSeconds > 45)
								{
									System.Diagnostics.Trace.WriteLine(String.Format("^^^ User {0} has been inactive too int", user));
								}
							}
						}
					}

				}
				finally
				{
					ExitSafeSection();
				}



			}
		}

		/// <summary>
		/// How deep the Modify*State calls of the current thread are nested (1 for a change from
		/// outside, more for the changes it passes on).
		/// </summary>
		private int Level
		{
			get
			{
				object level = m_pLevels[Thread.CurrentThread.ManagedThreadId];
				return level == null ? 0 : (int)level;
			}
		}

		private void IncreaseLevel()
		{
			lock (m_pLevels)
			{
				// Read and written while holding the table's lock. The key is the managed thread
				// id, so each thread counts its own depth.
				m_pLevels[Thread.CurrentThread.ManagedThreadId] = Level + 1;
			}
		}

		private void DecreaseLevel()
		{
			lock (m_pLevels)
			{
				// Removes the entry when the depth reaches zero, so a thread that has left every
				// Modify*State call keeps no entry. For example, depth 2 becomes 1 and is stored,
				// while depth 1 becomes 0 and the entry is removed.
				int iLevel = Level - 1;
				if (iLevel <= 0)
				{
					m_pLevels.Remove(Thread.CurrentThread.ManagedThreadId);
				}
				else
				{
					m_pLevels[Thread.CurrentThread.ManagedThreadId] = iLevel;
				}
			}
		}

		/// <summary>
		/// Stops the queue and utility threads and the activity check.
		/// </summary>
		private void Destroy()
		{
			// The timer stops first, and m_bQuit is set before the events are signalled, so each
			// woken thread sees the flag and leaves its loop. The threads are not joined here.
			Logger.LoggerClient.Log.LogInformation("STM", new string[] { "LOG_EXIT" });
			m_pActivityCheckTimer.Enabled = false;
			m_pActivityCheckTimer.Dispose();
			m_bQuit = true;
			m_pProcessQueue.Set();
			// The utility event exists only after CheckUtilityThread has run, so it is tested for
			// null.
			AutoResetEvent pCommence = m_pCommenceUtilityProcessing;
			if (pCommence != null)
			{
				pCommence.Set();
			}
			m_pServiceLogic.Dispose();
			Utils.RemoveResource(this);
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
		{
			// With disposing false nothing happens.
			if (disposing == true)
			{
				Destroy();
			}
		}

		public void Dispose()
		{
			// After Destroy, the queue thread and any utility thread exit once they wake and read
			// m_bQuit.
			Dispose(true);
			System.GC.SuppressFinalize(this); // don't finalize since we've done it already
			GC.KeepAlive(this);
		}

	} //Class Database
} //Namespace STM

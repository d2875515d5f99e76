/*
 * Collects every event the STM module offers its client and gives each one a public Raise method,
 * which other STM code calls when something happens. Each Raise method checks AllowRaise, counts
 * the handler call in raiseEventCount through RaiseEventStart and RaiseEventEnd, and usually logs
 * a handler exception instead of passing it on; the update and keyboard raisers let it reach their
 * caller. WaitForEvents uses that count and eventRaisedEvent to block until running handlers have
 * returned, and can then switch raising off. Property hooks are kept in m_pEvents and looked up by
 * wildcard path matching in MatchEvents. Delegates placed in m_pQueue are invoked on a dedicated
 * thread that the constructor starts and FreeResources stops.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using SYNEVELCommon;
using Logger;
using NCommon;
using STM.Enums;
using STM.Events;
using STM.Objects;
using ScreenTransfer;

namespace STM
{
   internal partial class AllEvents : IStateManagerEvents, ICommonEvents, IAudioEvents, IScreenEvents, IWorkstationEvents, IPlayerEvents, IMixerEvents, IMarkerEvents, IBrowserEvents, IFileEvents, IStreamerEvents, IWhiteboardEvents, IUpdateEvents, IRelayEvents, ICustomEventRaiser, IWebcamEvents, IDisposable
   {
      /// <summary>
      /// The lock object for m_bAllow and raiseEventCount. It is a string literal, so every
      /// reference to it is the same interned instance.
      /// </summary>
      private object raiseEventSync;
      /// <summary>
      /// The number of handler calls currently running. It is raised by RaiseEventStart and lowered
      /// by RaiseEventEnd. WaitForEvents waits for it to reach 0.
      /// </summary>
      private int raiseEventCount;
      /// <summary>
      /// Auto-reset, so each Set wakes at most one waiter in WaitForEvents. That waiter then
      /// re-checks the count.
      /// </summary>
      private AutoResetEvent eventRaisedEvent;
      /// <summary>
      /// When false, the Raise methods and the custom thread skip their handlers.
      /// </summary>
      private bool m_bAllow;
      /// <summary>
      /// Only FreeResources sets this to true. The raising thread compares it with its local quit
      /// flag after each wake-up and leaves its loop when they are equal.
      /// </summary>
      private bool m_bQuit;
      /// <summary>
      /// Queue of CustomDelegate items, each an m_pEvent delegate plus its m_pArgs array. Outside
      /// code reaches it through CustomEventQueue, and the raising thread takes items out with Get.
      /// </summary>
      private EventQueue m_pQueue;
      /// <summary>
      /// Signalled by RaiseCustomEvents and FreeResources to wake the custom event thread.
      /// </summary>
      private AutoResetEvent m_pRaiseCustomEvents;
      /// <summary>
      /// Holds the thread started in the constructor. Nothing here joins it, so FreeResources
      /// returns while the thread may still be finishing its current pass.
      /// </summary>
      private Thread m_pCustomEventsThread;
      /// <summary>
      /// Holds CustomEvent and RelayCustomEvent entries. The list itself is the lock object for
      /// every access.
      /// </summary>
      private ArrayList m_pEvents;

      /// <summary>
      /// Builds all shared state and then starts the raising thread. The thread reads m_pQueue,
      /// m_bQuit and m_pRaiseCustomEvents, and all three are assigned before Start, so the thread
      /// never sees them unset.
      /// </summary>
      public AllEvents()
      {
         // Registers this instance with Utils. FreeResources undoes this with
         // Utils.RemoveResource, so every constructed instance needs to be disposed to remove its
         // registration.
         Utils.AddResource(this);
         // Start marker in the log. The matching LOG_INIT_OK line is written only after the thread
         // has started, so a log with the first line but not the second points to a failure in
         // between.
         LoggerClient.Log.LogInformation(SettingsManager.ModuleName, new String[] {"LOG_INIT"});

         {
            // Any object can serve as a Monitor lock. One object guards both m_bAllow and
            // raiseEventCount, which lets WaitForEvents read the count and clear the flag while
            // holding a single lock.
            raiseEventSync = "AllEvents::raiseEventSync";
            // No handler is running yet, so a WaitForEvents call right after construction returns
            // at once.
            raiseEventCount = 0;
            // Created unsignalled, so the first WaitOne in WaitForEvents blocks until some
            // RaiseEventEnd calls Set.
            eventRaisedEvent = new AutoResetEvent(false);

            // Holds both plain and relay hooks in the order they were added. It has to exist
            // before any HookProperty call, and it is created before the thread starts.
            m_pEvents = new ArrayList();

            // Raising is on from the start. In this class, WaitForEvents(true) and the AllowRaise
            // setter are the ways to switch it off.
            m_bAllow = true;
            // The raising thread exits only after this becomes true and the thread is woken.
            m_bQuit = false;

            // The queue is created before the thread starts because the thread reads
            // m_pQueue.Count immediately.
            m_pQueue = new EventQueue(this);
            // Created unsignalled, so the thread finds an empty queue and blocks in WaitOne until
            // RaiseCustomEvents or FreeResources calls Set.
            m_pRaiseCustomEvents = new AutoResetEvent(false);

            // Logged before Start, so this line appears even if starting the thread throws.
            LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Starting custom event raising thread...");
            // The thread is a foreground thread. It keeps the process alive until FreeResources
            // makes it quit.
            m_pCustomEventsThread = new Thread(new ThreadStart(CustomEventRaisingThread));
            // Gives the thread a readable name in debuggers and thread dumps.
            m_pCustomEventsThread.Name = "STM Custom event";
            // From this call on, CustomEventRaisingThread runs in parallel with the rest of the
            // constructor.
            m_pCustomEventsThread.Start();
         }
         // Written only after every field is set and the thread has started.
         LoggerClient.Log.LogInformation(SettingsManager.ModuleName, new String[] {"LOG_INIT_OK"});
         // Keeps this instance reachable until the constructor has finished its work.
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Order matters here. m_bQuit is set before the signal, so the raising thread sees quit when
      /// it wakes and leaves its loop.
      /// </summary>
      void FreeResources()
      {
          // Drops every plain and relay hook, so later lookups through GetPropertyEvents or
          // GetRelayPropertyEvents find nothing.
          m_pEvents.Clear();
          // Items still in the queue when the thread next checks this flag are not raised; the
          // thread leaves without draining them.
          m_bQuit = true;
          // Reuses the public signal method. The Set is what lets a thread blocked in WaitOne wake
          // up and see m_bQuit.
          RaiseCustomEvents();
          // Undoes the registration the constructor made with Utils.AddResource.
          Utils.RemoveResource(this);
      }

   	/// <summary>
	/// Allow raising events
	/// </summary>
      public bool AllowRaise
      {
      	// Reads m_bAllow under the same lock that RaiseEventStart and WaitForEvents use, so the
      	// value seen is the current one.
      	get
      	{
      		// The try/finally releases the lock even though the return statement sits inside the
      		// locked region.
      		try
      		{
					Monitor.Enter(raiseEventSync);
					return m_bAllow;
      		}
      		finally
      		{
					Monitor.Exit(raiseEventSync);
      		}
      	}
      	// Clearing this stops later Raise calls from running their handlers. Handler calls already
      	// running are not interrupted.
      	set
      	{
				// Uses the same lock as RaiseEventStart, so each raiser either counts its call
				// before the flag changes or sees the new value.
				Monitor.Enter(raiseEventSync);
            m_bAllow = value;
				Monitor.Exit(raiseEventSync);
				// Marks this instance as still in use up to this point and has no other effect.
				// The same call ends most methods below.
				GC.KeepAlive(this);
			}
      }

      #region "State Manager Events"

      /// <summary>
      /// The Synchronized attribute makes add and remove lock on the instance, so concurrent
      /// subscribes do not lose handlers.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMInternalException eventInternalException;
      /// <summary>
      /// Called from RaiseInternalException inside its counted and timed try block. The method is
      /// protected virtual, so a subclass override would be called in its place, and the same holds
      /// for every raise_ method below.
      /// </summary>
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventInternalException(Exception a_pException)
      {
         // The delegate is copied to a local so that an unsubscribe on another thread between the
         // null test and the call cannot cause a null invoke. The same pattern is used by every
         // raise_ method below.
         STMInternalException eventInternalExceptionLocal = eventInternalException;
         // A null delegate means no one has subscribed. The method then does nothing, but
         // RaiseInternalException still counts and times the call.
         if (eventInternalExceptionLocal != null)
         {
            // Invokes every subscriber in subscription order on the caller's thread. If one
            // subscriber throws, the later ones in the list are not called.
            eventInternalExceptionLocal(a_pException);
         }
      }

      /// <summary>
      /// Parameterless event fired by RaiseUncombatibleVersion. Handlers learn only that it fired.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMUncombatibleVersion eventUncombatibleVersion;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventUncombatibleVersion()
      {
         STMUncombatibleVersion eventUncombatibleVersionLocal = eventUncombatibleVersion;
         if (eventUncombatibleVersionLocal != null)
         {
            eventUncombatibleVersionLocal();
         }
      }

      /// <summary>
      /// Delivers the IVersionInfo reference given to RaiseServerVersion, and every subscriber
      /// receives the same object.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMServerVersion eventServerVersion;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventServerVersion(IVersionInfo a_pVersionInfo)
      {
         STMServerVersion eventServerVersionLocal = eventServerVersion;
         if (eventServerVersionLocal != null)
         {
            eventServerVersionLocal(a_pVersionInfo);
         }
      }

      /// <summary>
      /// Subscribers get the LoginStatus value that was passed to RaiseLoginStatusChanged.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMLoginStatusChanged eventLoginStatusChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventLoginStatusChanged(STM.Enums.LoginStatus a_LoginStatus)
      {
         STMLoginStatusChanged eventLoginStatusChangedLocal = eventLoginStatusChanged;
         if (eventLoginStatusChangedLocal != null)
         {
            eventLoginStatusChangedLocal(a_LoginStatus);
         }
      }

      /// <summary>
      /// Carries a classroom and a user along with the status, where eventLoginStatusChanged
      /// carries the status alone.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMUserLoginStatusChanged eventUserLoginStatusChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventUserLoginStatusChanged(IClassRoom a_pClassRoom, IUser a_pUser, STM.Enums.LoginStatus a_LoginStatus)
      {
         STMUserLoginStatusChanged eventUserLoginStatusChangedLocal = eventUserLoginStatusChanged;
         if (eventUserLoginStatusChangedLocal != null)
         {
            eventUserLoginStatusChangedLocal(a_pClassRoom, a_pUser, a_LoginStatus);
         }
      }

      /// <summary>
      /// Fired by RaiseConnected with the IUser passed as a_pMe and a bool flag.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMConnected eventConnected;
      /// <summary>
      /// MarshalAs(UnmanagedType.U1) on a_bReconnected makes the bool a one-byte value when the
      /// method is called across an interop boundary. Managed calls are not affected.
      /// </summary>
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventConnected(IUser a_pMe, [MarshalAs(UnmanagedType.U1)] bool a_bReconnected)
      {
         STMConnected eventConnectedLocal = eventConnected;
         if (eventConnectedLocal != null)
         {
            eventConnectedLocal(a_pMe, a_bReconnected);
         }
      }

      /// <summary>
      /// Parameterless, like eventConnectionProblem and eventConnectionTimeout below. The three
      /// differ only in which Raise method fires them.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMDisconnected eventDisconnected;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventDisconnected()
      {
         STMDisconnected eventDisconnectedLocal = eventDisconnected;
         if (eventDisconnectedLocal != null)
         {
            eventDisconnectedLocal();
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMConnectionProblem eventConnectionProblem;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventConnectionProblem()
      {
         STMConnectionProblem eventConnectionProblemLocal = eventConnectionProblem;
         if (eventConnectionProblemLocal != null)
         {
            eventConnectionProblemLocal();
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMConnectionTimeout eventConnectionTimeout;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventConnectionTimeout()
      {
         STMConnectionTimeout eventConnectionTimeoutLocal = eventConnectionTimeout;
         if (eventConnectionTimeoutLocal != null)
         {
            eventConnectionTimeoutLocal();
         }
      }

      /// <summary>
      /// Carries the whole IClassRoomList in one call.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomListReceived eventClassRoomListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomListReceived(IClassRoomList a_pClassRoomList)
      {
         STMClassRoomListReceived eventClassRoomListReceivedLocal = eventClassRoomListReceived;
         if (eventClassRoomListReceivedLocal != null)
         {
            eventClassRoomListReceivedLocal(a_pClassRoomList);
         }
      }

      /// <summary>
      /// Carries a classroom and an IUserList. The session variant below adds an ISession between
      /// them.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMUserListReceived eventUserListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventUserListReceived(IClassRoom a_pClassRoom, IUserList a_pUserList)
      {
         STMUserListReceived eventUserListReceivedLocal = eventUserListReceived;
         if (eventUserListReceivedLocal != null)
         {
            eventUserListReceivedLocal(a_pClassRoom, a_pUserList);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMSessionUserListReceived eventSessionUserListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventSessionUserListReceived(IClassRoom a_pClassRoom, ISession a_pSession, IUserList a_pUserList)
      {
         STMSessionUserListReceived eventSessionUserListReceivedLocal = eventSessionUserListReceived;
         if (eventSessionUserListReceivedLocal != null)
         {
            eventSessionUserListReceivedLocal(a_pClassRoom, a_pSession, a_pUserList);
         }
      }

      /// <summary>
      /// The StateOperation value is passed through unchanged from RaiseClassRoomChanged.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomChanged eventClassRoomChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomChanged(IClassRoom a_pClassRoom, StateOperation a_StateOperation)
      {
         STMClassRoomChanged eventClassRoomChangedLocal = eventClassRoomChanged;
         if (eventClassRoomChangedLocal != null)
         {
            eventClassRoomChangedLocal(a_pClassRoom, a_StateOperation);
         }
      }

      /// <summary>
      /// Session and user variants of eventClassRoomChanged follow. Each ends with the same
      /// StateOperation argument.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomSessionChanged eventClassRoomSessionChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomSessionChanged(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation)
      {
         STMClassRoomSessionChanged eventClassRoomSessionChangedLocal = eventClassRoomSessionChanged;
         if (eventClassRoomSessionChangedLocal != null)
         {
            eventClassRoomSessionChangedLocal(a_pClassRoom, a_pSession, a_StateOperation);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomUserChanged eventClassRoomUserChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomUserChanged(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation)
      {
         STMClassRoomUserChanged eventClassRoomUserChangedLocal = eventClassRoomUserChanged;
         if (eventClassRoomUserChangedLocal != null)
         {
            eventClassRoomUserChangedLocal(a_pClassRoom, a_pUser, a_StateOperation);
         }
      }

      /// <summary>
      /// Carries an IStateList instead of a StateOperation. eventSessionStateChanged and
      /// eventUserStateChanged below have the same shape for sessions and users.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomStateChanged eventClassRoomStateChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomStateChanged(IClassRoom a_pClassRoom, IStateList a_pStateList)
      {
         STMClassRoomStateChanged eventClassRoomStateChangedLocal = eventClassRoomStateChanged;
         if (eventClassRoomStateChangedLocal != null)
         {
            eventClassRoomStateChangedLocal(a_pClassRoom, a_pStateList);
         }
      }

      /// <summary>
      /// Takes classroom, session, user and operation, the widest argument list of the ...Changed
      /// events.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMSessionUserChanged eventSessionUserChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventSessionUserChanged(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation)
      {
         STMSessionUserChanged eventSessionUserChangedLocal = eventSessionUserChanged;
         if (eventSessionUserChangedLocal != null)
         {
            eventSessionUserChangedLocal(a_pClassRoom, a_pSession, a_pUser, a_StateOperation);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMSessionStateChanged eventSessionStateChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventSessionStateChanged(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList)
      {
         STMSessionStateChanged eventSessionStateChangedLocal = eventSessionStateChanged;
         if (eventSessionStateChangedLocal != null)
         {
            eventSessionStateChangedLocal(a_pClassRoom, a_pSession, a_pStateList);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMUserStateChanged eventUserStateChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventUserStateChanged(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList)
      {
         STMUserStateChanged eventUserStateChangedLocal = eventUserStateChanged;
         if (eventUserStateChangedLocal != null)
         {
            eventUserStateChangedLocal(a_pClassRoom, a_pUser, a_pStateList);
         }
      }

      /// <summary>
      /// The service list arrives as an IUserList, the same interface the user lists use.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMServiceListReceived eventServiceListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventServiceListReceived(IUserList a_pServiceList)
      {
         STMServiceListReceived eventServiceListReceivedLocal = eventServiceListReceived;
         if (eventServiceListReceivedLocal != null)
         {
            eventServiceListReceivedLocal(a_pServiceList);
         }
      }

      /// <summary>
      /// The payload is typed object, so subscribers must cast it. The session, user and service
      /// variants below follow the same pattern.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMClassRoomObjectReceived eventClassRoomObjectReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventClassRoomObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, object a_pObject)
      {
         STMClassRoomObjectReceived eventClassRoomObjectReceivedLocal = eventClassRoomObjectReceived;
         if (eventClassRoomObjectReceivedLocal != null)
         {
            eventClassRoomObjectReceivedLocal(a_pFrom, a_pClassRoom, a_pObject);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMSessionObjectReceived eventSessionObjectReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventSessionObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, object a_pObject)
      {
         STMSessionObjectReceived eventSessionObjectReceivedLocal = eventSessionObjectReceived;
         if (eventSessionObjectReceivedLocal != null)
         {
            eventSessionObjectReceivedLocal(a_pFrom, a_pClassRoom, a_pSession, a_pObject);
         }
      }

      /// <summary>
      /// Its raiser lacks the SpecialName attribute that most raisers here carry.
      /// RaiseUserObjectReceived calls it in the same way.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMUserObjectReceived eventUserObjectReceived;
      protected virtual void raise_eventUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, object a_pObject)
      {
         STMUserObjectReceived eventUserObjectReceivedLocal = eventUserObjectReceived;
         if (eventUserObjectReceivedLocal != null)
         {
            eventUserObjectReceivedLocal(a_pFrom, a_pClassRoom, a_pObject);
         }
      }

      /// <summary>
      /// Adds a string id to the session object payload. RaiseServiceObjectReceived forwards the id
      /// without logging it.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMServiceObjectReceived eventServiceObjectReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventServiceObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, object a_pObject, String a_strId)
      {
         STMServiceObjectReceived eventServiceObjectReceivedLocal = eventServiceObjectReceived;
         if (eventServiceObjectReceivedLocal != null)
         {
            eventServiceObjectReceivedLocal(a_pFrom, a_pClassRoom, a_pSession, a_pObject, a_strId);
         }
      }
      #endregion

      #region "Audio Events"

      /// <summary>
      /// Microphone and speaker levels as two ints, passed through with no range check.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMAudioLevelChanged eventAudioLevel;
      [SpecialName]
      protected virtual  void raise_eventAudioLevel(int a_iMicLevel, int a_iSpeakerLevel)
      {
         STMAudioLevelChanged eventAudioLevelLocal = eventAudioLevel;
         if (eventAudioLevelLocal != null)
         {
            eventAudioLevelLocal(a_iMicLevel, a_iSpeakerLevel);
         }
      }

      #endregion

      #region "Screen Events"

      /// <summary>
      /// Carries a single application name string.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMApplicationBlocked eventApplicationBlocked;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventApplicationBlocked(String a_AppName)
      {
         STMApplicationBlocked eventApplicationBlockedLocal = eventApplicationBlocked;
         if (eventApplicationBlockedLocal != null)
         {
            eventApplicationBlockedLocal(a_AppName);
         }
      }

      #endregion

      #region "Workstation Events"

      /// <summary>
      /// Carries the sending user and a SYNEVELApplicationList.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMApplicationListReceived eventApplicationListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventApplicationListReceived(IUser a_pFrom, SYNEVELApplicationList a_pList)
      {
         STMApplicationListReceived eventApplicationListReceivedLocal = eventApplicationListReceived;
         if (eventApplicationListReceivedLocal != null)
         {
            eventApplicationListReceivedLocal(a_pFrom, a_pList);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMLockWindowCreating eventLockWindowCreating;
      /// <summary>
      /// The handler may replace a_MainWindowControl through ref. The new object is passed back to
      /// RaiseLockWindowCreating's caller.
      /// </summary>
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventLockWindowCreating(ref object a_MainWindowControl)
      {
         // With several subscribers, each one sees the value left by the previous one through the
         // shared ref. The caller ends up with the last value written.
         STMLockWindowCreating eventLockWindowCreatingLocal = eventLockWindowCreating;
         if (eventLockWindowCreatingLocal != null)
         {
            eventLockWindowCreatingLocal(ref a_MainWindowControl);
         }
      }

      #endregion

      #region "Snapshot Events"

      /// <summary>
      /// The snapshot image arrives as a System.Drawing.Bitmap, together with the classroom and the
      /// sender.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMSnapshotReceived eventSnapshotReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventSnapshotReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap)
      {
         STMSnapshotReceived eventSnapshotReceivedLocal = eventSnapshotReceived;
         if (eventSnapshotReceivedLocal != null)
         {
            eventSnapshotReceivedLocal(a_Classroom, a_Sender, a_Bitmap);
         }
      }

      #endregion

      #region "Screen Transfer Events"

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMScreenTransferStart eventScreenTransferStart;
      /// <summary>
      /// The handler may replace the ScreenView, and the replacement reaches the caller of
      /// RaiseScreenTransferStart through the ref chain.
      /// </summary>
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventScreenTransferStart(IUser a_pFrom, ref ScreenView a_View)
      {
         // As with the lock window, subscribers share one ref variable, so a later subscriber sees
         // an earlier subscriber's replacement view.
         STMScreenTransferStart eventScreenTransferStartLocal = eventScreenTransferStart;
         if (eventScreenTransferStartLocal != null)
         {
            eventScreenTransferStartLocal(a_pFrom, ref a_View);
         }
      }

      /// <summary>
      /// Only the sender is passed; no view accompanies the stop.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMScreenTransferStop eventScreenTransferStop;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventScreenTransferStop(IUser a_pFrom)
      {
         STMScreenTransferStop eventScreenTransferStopLocal = eventScreenTransferStop;
         if (eventScreenTransferStopLocal != null)
         {
            eventScreenTransferStopLocal(a_pFrom);
         }
      }
      #endregion

      #region "Thumbnail Events"

      /// <summary>
      /// Receives a Window that RaiseThumbnailReceiveStart builds from a raw handle, not the handle
      /// itself.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMThumbnailReceiveStart eventThumbnailReceiveStart;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventThumbnailReceiveStart(IUser a_pFrom, Window a_Window)
      {
         STMThumbnailReceiveStart eventThumbnailReceiveStartLocal = eventThumbnailReceiveStart;
         if (eventThumbnailReceiveStartLocal != null)
         {
            eventThumbnailReceiveStartLocal(a_pFrom, a_Window);
         }
      }

      /// <summary>
      /// Same argument list as eventSnapshotReceived: classroom, sender and Bitmap.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMThumbnailReceived eventThumbnailReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventThumbnailReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap)
      {
         STMThumbnailReceived eventThumbnailReceivedLocal = eventThumbnailReceived;
         if (eventThumbnailReceivedLocal != null)
         {
            eventThumbnailReceivedLocal(a_Classroom, a_Sender, a_Bitmap);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMThumbnailReceiveStop eventThumbnailReceiveStop;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventThumbnailReceiveStop(IUser a_pFrom)
      {
         STMThumbnailReceiveStop eventThumbnailReceiveStopLocal = eventThumbnailReceiveStop;
         if (eventThumbnailReceiveStopLocal != null)
         {
            eventThumbnailReceiveStopLocal(a_pFrom);
         }
      }
      #endregion

      #region "Remote Control Events"

      /// <summary>
      /// Like eventScreenTransferStart, the ScreenView is passed by ref, so a handler's replacement
      /// reaches the caller of RaiseRemoteControlStart.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMRemoteControlStart eventRemoteControlStart;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventRemoteControlStart(IUser a_pTo, ref ScreenView a_View)
      {
         STMRemoteControlStart eventRemoteControlStartLocal = eventRemoteControlStart;
         if (eventRemoteControlStartLocal != null)
         {
            eventRemoteControlStartLocal(a_pTo, ref a_View);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMRemoteControlStop eventRemoteControlStop;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventRemoteControlStop(IUser a_pTo)
      {
         STMRemoteControlStop eventRemoteControlStopLocal = eventRemoteControlStop;
         if (eventRemoteControlStopLocal != null)
         {
            eventRemoteControlStopLocal(a_pTo);
         }
      }

      /// <summary>
      /// Width and height are plain ints passed next to the user.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMRemoteControlScreenSize eventRemoteControlScreenSize;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventRemoteControlScreenSize(IUser a_pTo, int a_iWidth, int a_iHeight)
      {
         STMRemoteControlScreenSize eventRemoteControlScreenSizeLocal = eventRemoteControlScreenSize;
         if (eventRemoteControlScreenSizeLocal != null)
         {
            eventRemoteControlScreenSizeLocal(a_pTo, a_iWidth, a_iHeight);
         }
      }
      #endregion

      #region "Screen Record"

      /// <summary>
      /// Receives the recording file name, and the stop event below gets a file name too.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMScreenRecordStart eventScreenRecordStart;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventScreenRecordStart(String a_strFilename)
      {
         STMScreenRecordStart eventScreenRecordStartLocal = eventScreenRecordStart;
         if (eventScreenRecordStartLocal != null)
         {
            eventScreenRecordStartLocal(a_strFilename);
         }
      }
      
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMScreenRecordStop eventScreenRecordStop;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventScreenRecordStop(String a_strFilename)
      {
         STMScreenRecordStop eventScreenRecordStopLocal = eventScreenRecordStop;
         if (eventScreenRecordStopLocal != null)
         {
            eventScreenRecordStopLocal(a_strFilename);
         }
      }
      #endregion

      #region "Player Events"

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMPlayerAnnotationCallback eventPlayerAnnotationCallback;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventPlayerAnnotationCallback(TAnnotationCallType a_Type, ref IPlayerAnnotation a_Annotation)
      {
         STMPlayerAnnotationCallback eventPlayerAnnotationCallbackLocal = eventPlayerAnnotationCallback;
         if (eventPlayerAnnotationCallbackLocal != null)
         {
            eventPlayerAnnotationCallbackLocal(a_Type, ref a_Annotation);
         }
      }

      /// <summary>
      /// Carries a single TEventCallback value.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMPlayerEventCallback eventPlayerEventCallback;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventPlayerEventCallback(TEventCallback a_PlayerEvent)
      {
         STMPlayerEventCallback eventPlayerEventCallbackLocal = eventPlayerEventCallback;
         if (eventPlayerEventCallbackLocal != null)
         {
            eventPlayerEventCallbackLocal(a_PlayerEvent);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMPlayerAboutToOpenFile eventPlayerAboutToOpenFile;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventPlayerAboutToOpenFile()
      {
         STMPlayerAboutToOpenFile eventPlayerAboutToOpenFileLocal = eventPlayerAboutToOpenFile;
         if (eventPlayerAboutToOpenFileLocal != null)
         {
            eventPlayerAboutToOpenFileLocal();
         }
      }

      /// <summary>
      /// Carries a TimelineInfo value from RaisePlayerTimelineInfo.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMPlayerTimelineInfo eventPlayerTimelineInfo;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventPlayerTimelineInfo(TimelineInfo a_Info)
      {
         STMPlayerTimelineInfo eventPlayerTimelineInfoLocal = eventPlayerTimelineInfo;
         if (eventPlayerTimelineInfoLocal != null)
         {
            eventPlayerTimelineInfoLocal(a_Info);
         }
      }
      #endregion

      #region "Mixer Events"

      /// <summary>
      /// All three mixer events take two object arguments, sender and args, with no typed
      /// EventArgs.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMMixerVolumeChanged eventMixerVolumeChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventMixerVolumeChanged(Object a_Sender, Object a_Args)
      {
         STMMixerVolumeChanged eventMixerVolumeChangedLocal = eventMixerVolumeChanged;
         if (eventMixerVolumeChangedLocal != null)
         {
            eventMixerVolumeChangedLocal(a_Sender, a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMMixerSidetoneChanged eventMixerSidetoneChanged;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventMixerSidetoneChanged(Object a_Sender, Object a_Args)
      {
         STMMixerSidetoneChanged eventMixerSidetoneChangedLocal = eventMixerSidetoneChanged;
         if (eventMixerSidetoneChangedLocal != null)
         {
            eventMixerSidetoneChangedLocal(a_Sender, a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMMixerAudioDeviceEventOccured eventMixerAudioDeviceEventOccured;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventMixerAudioDeviceEventOccured(Object a_Sender, Object a_Args)
      {
         STMMixerAudioDeviceEventOccured eventMixerAudioDeviceEventOccuredLocal = eventMixerAudioDeviceEventOccured;
         if (eventMixerAudioDeviceEventOccuredLocal != null)
         {
            eventMixerAudioDeviceEventOccuredLocal(a_Sender, a_Args);
         }
      }
      #endregion

      #region "File Events"

      /// <summary>
      /// Each file event takes one args object. FileStartEventArgs is shared by the receive-start
      /// and send-start events.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMFolderShare eventFolderShare;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventFolderShare(FolderShareEventArgs a_Args)
      {
         STMFolderShare eventFolderShareLocal = eventFolderShare;
         if (eventFolderShareLocal != null)
         {
            eventFolderShareLocal(a_Args);
         }
      }
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMFileFileListReceived eventFileListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventFileListReceived(FileListReceivedEventArgs a_Args)
      {
         STMFileFileListReceived eventFileListReceivedLocal = eventFileListReceived;
         if (eventFileListReceivedLocal != null)
         {
            eventFileListReceivedLocal(a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMFileShareListReceived eventShareListReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventShareListReceived(ShareListReceivedEventArgs a_Args)
      {
         STMFileShareListReceived eventShareListReceivedLocal = eventShareListReceived;
         if (eventShareListReceivedLocal != null)
         {
            eventShareListReceivedLocal(a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMFileStartReceive eventFileStartReceive;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventFileStartReceive(FileStartEventArgs a_Args)
      {
         STMFileStartReceive eventFileStartReceiveLocal = eventFileStartReceive;
         if (eventFileStartReceiveLocal != null)
         {
            eventFileStartReceiveLocal(a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMFileStartSend eventFileStartSend;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventFileStartSend(FileStartEventArgs a_Args)
      {
         STMFileStartSend eventFileStartSendLocal = eventFileStartSend;
         if (eventFileStartSendLocal != null)
         {
            eventFileStartSendLocal(a_Args);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMFolderUpdated eventFolderUpdated;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventFolderUpdated(FolderUpdatedEventArgs a_Args)
      {
         STMFolderUpdated eventFolderUpdatedLocal = eventFolderUpdated;
         if (eventFolderUpdatedLocal != null)
         {
            eventFolderUpdatedLocal(a_Args);
         }
      }
      #endregion

      #region "Streamer Events"

      /// <summary>
      /// Carries a StreamerServer array, and every subscriber gets the same array instance.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual  event STMStreamerServersReceived eventStreamerServersReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventStreamerServersReceived(StreamerServer[] a_Servers)
      {
         STMStreamerServersReceived eventStreamerServersReceivedLocal = eventStreamerServersReceived;
         if (eventStreamerServersReceivedLocal != null)
         {
            eventStreamerServersReceivedLocal(a_Servers);
         }
      }
      #endregion

      #region "License"

      /// <summary>
      /// Carries a LicenseReply from RaiseLicenseEvent.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMLicenseEvent eventLicense;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual  void raise_eventLicense(LicenseReply value0)
      {
         STMLicenseEvent eventLicenseLocal = eventLicense;
         if (eventLicenseLocal != null)
         {
            eventLicenseLocal(value0);
         }
      }

      #endregion

      #region "Marker Events"

      /// <summary>
      /// Parameterless event fired by RaiseMarkerClosed.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMMarkerClosed eventMarkerClosed;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual void raise_eventMarkerClosed()
      {
         STMMarkerClosed eventMarkerClosedLocal = eventMarkerClosed;
         if (eventMarkerClosedLocal != null)
         {
            eventMarkerClosedLocal();
         }
      }

      #endregion

      #region "Relay Events"

      /// <summary>
      /// Relay user creation and removal each carry a single IUser.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMRelayUserCreated eventRelayUserCreated;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual void raise_eventRelayUserCreated(IUser a_User)
      {
         STMRelayUserCreated eventRelayUserCreatedLocal = eventRelayUserCreated;
         if (eventRelayUserCreatedLocal != null)
         {
            eventRelayUserCreatedLocal(a_User);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMRelayUserRemoved eventRelayUserRemoved;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual void raise_eventRelayUserRemoved(IUser a_User)
      {
         STMRelayUserRemoved eventRelayUserRemovedLocal = eventRelayUserRemoved;
         if (eventRelayUserRemovedLocal != null)
         {
            eventRelayUserRemovedLocal(a_User);
         }
      }

      /// <summary>
      /// Carries both the sending and the receiving user, with the classroom and an object payload.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMRelayUserObjectReceived eventRelayUserObjectReceived;
      [System.Runtime.CompilerServices.SpecialName]
      protected virtual void raise_eventRelayUserObjectReceived(IUser a_pFrom, IUser a_pTo, IClassRoom a_pClassRoom, object a_pObject)
      {
         STMRelayUserObjectReceived eventRelayUserObjectReceivedLocal = eventRelayUserObjectReceived;
         if (eventRelayUserObjectReceivedLocal != null)
         {
            eventRelayUserObjectReceivedLocal(a_pFrom, a_pTo, a_pClassRoom, a_pObject);
         }
      }

      #endregion

      #region "Update"

      /// <summary>
      /// The three update events have raisers without SpecialName, and they are fired by Raise
      /// methods that neither log nor catch handler exceptions.
      /// </summary>
      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMUpdateFileTransferStarted eventUpdateTransferStarted;
      protected virtual void raise_eventUpdateTransferStarted(String a_strSource, String a_strDestination)
      {
         STMUpdateFileTransferStarted eventUpdateTransferStartedLocal = eventUpdateTransferStarted;
         if (eventUpdateTransferStartedLocal != null)
         {
            eventUpdateTransferStartedLocal(a_strSource, a_strDestination);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMUpdateFileTransferFinished eventUpdateTransferFinished;
      protected virtual void raise_eventUpdateTransferFinished(String a_strSource, String a_strDestination)
      {
         STMUpdateFileTransferFinished eventUpdateTransferFinishedLocal = eventUpdateTransferFinished;
         if (eventUpdateTransferFinishedLocal != null)
         {
            eventUpdateTransferFinishedLocal(a_strSource, a_strDestination);
         }
      }

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMUpdateFileTransferError eventUpdateTransferError;
      protected virtual void raise_eventUpdateTransferError(String a_strSource, String a_strDestination, String a_strError)
      {
         STMUpdateFileTransferError eventUpdateTransferErrorLocal = eventUpdateTransferError;
         if (eventUpdateTransferErrorLocal != null)
         {
            eventUpdateTransferErrorLocal(a_strSource, a_strDestination, a_strError);
         }
      }
      #endregion
      #region KeyboardDriver event

      [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public virtual event STMKeyboardDriverError eventKeyboardDriverError;
      protected virtual void raise_eventKeyboardDriverError()
      {
         // Copying into a var local is the same snapshot step the other raisers take with a named
         // delegate type.
         var eventHandler = eventKeyboardDriverError;

         if (eventHandler != null)
            eventHandler();
      }
      #endregion
      #region "Custom Events"

      /// <summary>
      /// Registers a callback for property changes on ClassRoom items that match a_strProperty,
      /// which may contain '*'. The same callback is returned so the caller can keep it for
      /// UnhookProperty.
      /// </summary>
      public virtual STMClassRoomPropertyChanged HookProperty(String a_strProperty, STMClassRoomPropertyChanged a_eventCallback)
      {
         // Wraps the callback, its path pattern and typeof(ClassRoom) into one entry. The pattern
         // is stored as given and parsed only later, when MatchEvents compares it with a changed
         // path.
         CustomEvent customEvent = new CustomEvent(a_eventCallback, a_strProperty, typeof(ClassRoom));
         
         Monitor.Enter(m_pEvents);
         // Contains relies on CustomEvent equality, so a duplicate hook is stored once. One Unhook
         // then removes it.
         if (!m_pEvents.Contains(customEvent))
         {
            // New hooks go to the end, so GetPropertyEvents returns its matches in the order they
            // were hooked.
            m_pEvents.Add(customEvent);
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return a_eventCallback;
      }

      /// <summary>
      /// Same steps as the ClassRoom overload; only the recorded item type differs.
      /// </summary>
      public virtual STMSessionPropertyChanged HookProperty(String a_strProperty, STMSessionPropertyChanged a_eventCallback)
      {
         // A hook recorded with typeof(Session) is returned by GetPropertyEvents only for
         // a_ItemType typeof(Session), even when the same path also changes on a ClassRoom.
         CustomEvent customEvent = new CustomEvent(a_eventCallback, a_strProperty, typeof(Session));
         
         Monitor.Enter(m_pEvents);
         if (!m_pEvents.Contains(customEvent))
         {
            m_pEvents.Add(customEvent);
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return a_eventCallback;
      }

      /// <summary>
      /// Same steps again, with typeof(User) as the recorded type.
      /// </summary>
      public virtual STMUserPropertyChanged HookProperty(String a_strProperty, STMUserPropertyChanged a_eventCallback)
      {
         CustomEvent customEvent = new CustomEvent(a_eventCallback, a_strProperty, typeof(User));

         Monitor.Enter(m_pEvents);
         if (!m_pEvents.Contains(customEvent))
         {
            m_pEvents.Add(customEvent);
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return a_eventCallback;
      }

      /// <summary>
      /// The delegate type STMItemPropertyChanged differs from the three typed overloads.
      /// UnhookProperty compares delegate types, so removing this hook needs a delegate of this
      /// same type.
      /// </summary>
      public virtual STMItemPropertyChanged HookProperty(String a_strProperty, STMItemPropertyChanged a_eventCallback)
      {
         // A null item type makes GetPropertyEvents return this hook for every item type that has
         // a matching path.
         CustomEvent customEvent = new CustomEvent(a_eventCallback, a_strProperty, null);

         Monitor.Enter(m_pEvents);
         if (!m_pEvents.Contains(customEvent))
         {
            m_pEvents.Add(customEvent);
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return a_eventCallback;
      }

      /// <summary>
      /// Relay hooks are grouped into one RelayCustomEvent per property. Events and Users are
      /// parallel lists: index i in one belongs to index i in the other. A relay user may be added
      /// more than once.
      /// </summary>
      public virtual STMItemPropertyChangedForUser HookProperty(IUser a_RelayUser, String a_strProperty, STMItemPropertyChangedForUser a_eventCallback)
      {
         // Built before the lock, so its constructor runs outside it. Its Events and Users lists
         // stay unset unless this instance becomes the stored group.
         RelayCustomEvent relayCustomEvent = new RelayCustomEvent(a_strProperty);

         Monitor.Enter(m_pEvents);
         // IndexOf finds an existing group for the same property through RelayCustomEvent
         // equality. The freshly built instance is used only as a search key when a group already
         // exists.
         int index = m_pEvents.IndexOf(relayCustomEvent);
         // -1 means no group exists for this property yet. Otherwise index points at the stored
         // group that the new pair is appended to.
         if ( index == -1 )
         {
            // Both lists start empty here. From then on, every add and remove in this class
            // touches both at the same index.
            relayCustomEvent.Events = new ArrayList();
            relayCustomEvent.Users = new ArrayList();
            relayCustomEvent.Events.Add(a_eventCallback);
            relayCustomEvent.Users.Add(a_RelayUser);
            // Only the group goes into m_pEvents, not the single callback. One entry serves every
            // relay user hooked on this property.
            m_pEvents.Add(relayCustomEvent);
         }
         else
         {
            relayCustomEvent = m_pEvents[index] as RelayCustomEvent;
            // Duplicates are not checked. Hooking the same callback for the same user twice gives
            // two slots, and UnhookAllProperties removes one slot per call.
            relayCustomEvent.Events.Add(a_eventCallback);
            relayCustomEvent.Users.Add(a_RelayUser);
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return a_eventCallback;
      }

      /// <summary>
      /// Returns a snapshot array of the hooks whose pattern matches a_strProperty and whose type
      /// is null or equals a_ItemType. Handlers can then run outside the m_pEvents lock. Returns an
      /// empty array when nothing matches, and throws ArgumentNullException when either argument is
      /// null.
      /// </summary>
      public CustomEvent[] GetPropertyEvents(String a_strProperty, Type a_ItemType)
      {
         // Both arguments are required, and the check happens before the lock is taken.
         if ((a_strProperty != null) && (a_ItemType != null))
         {
            // Matches are gathered in a temporary list while the lock is held and copied into a
            // typed array after it is released.
            ArrayList customEventList = new ArrayList();
            Monitor.Enter(m_pEvents);
            // Count is read once. That is sound here because the lock is held and nothing is
            // removed inside the loop.
            int count = m_pEvents.Count;
            for (int i = 0; i < count; i++)
            {
               // An entry that is not a CustomEvent gives null and is skipped.
               CustomEvent customEvent = m_pEvents[i] as CustomEvent;
               // The changed path goes first and the hooked pattern second. MatchEvents treats '*'
               // as a wildcard only in its second argument.
               if (customEvent != null && MatchEvents(a_strProperty, customEvent.Property))
               {
                  // A null ItemType, from the STMItemPropertyChanged overload, matches any type.
                  // Otherwise Type.Equals requires the exact type, so an item whose type derives
                  // from ClassRoom does not match a ClassRoom hook.
                  if (customEvent.ItemType == null || customEvent.ItemType.Equals(a_ItemType))
                  {
                     customEventList.Add(customEvent);
                  }
               }
            }
            Monitor.Exit(m_pEvents);

            // With no matches this is a zero-length array, so callers can loop over it without
            // testing for null.
            CustomEvent[] customEvents = new CustomEvent[customEventList.Count];
            customEventList.CopyTo(customEvents);
            GC.KeepAlive(this);
            return customEvents;
         }
         // The exception is built with no parameter name or message.
         throw new ArgumentNullException();
      }

      /// <summary>
      /// Unlike GetPropertyEvents, this returns null, not an empty array, when no relay hook
      /// matches. Callers must test for null.
      /// </summary>
      public RelayCustomEvent[] GetRelayPropertyEvents(String a_strProperty)
      {
         // Stays null until the first match. That is how the method recognises the no-match case
         // and returns null.
         ArrayList relayCustomEventList = null;
         if (a_strProperty == null)
         {
            throw new ArgumentNullException();
         }

         Monitor.Enter(m_pEvents);
         // Count is re-read on every pass. Nothing is removed in this loop, so the result is the
         // same as caching it.
         for (int i = 0; i < m_pEvents.Count; i++)
         {
            RelayCustomEvent relayCustomEvent = m_pEvents[i] as RelayCustomEvent;
            // Same argument order as in GetPropertyEvents: the changed path first, then the
            // group's pattern. Relay groups have no item type filter.
            if (relayCustomEvent != null && MatchEvents(a_strProperty, relayCustomEvent.Property))
            {
               if (relayCustomEventList == null)
               {
                  relayCustomEventList = new ArrayList();
               }
               // The stored group itself is added, not a copy, so the returned array shares its
               // Events and Users lists with the groups in m_pEvents.
               relayCustomEventList.Add(relayCustomEvent);
            }
         }
         Monitor.Exit(m_pEvents);
         if (relayCustomEventList == null)
         {
            GC.KeepAlive(this);
            return null;
         }
         else
         {
            RelayCustomEvent[] relayCustomEvents = new RelayCustomEvent[relayCustomEventList.Count];
            relayCustomEventList.CopyTo(relayCustomEvents);
            GC.KeepAlive(this);
            return relayCustomEvents;
         }
      }

      /// <summary>
      /// Compares a changed property path (a_strOriginal) with a hooked pattern (a_strHooked), one
      /// segment at a time. Both paths must have the same number of segments, as split by
      /// StateModify.ParsePath. Inside a segment, '*' in the hooked pattern matches any run of
      /// characters. For example, hooked "a*c" against original "abc" gives true. Hooked "a*"
      /// matches any segment that starts with 'a'.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool MatchEvents(String a_strOriginal, String a_strHooked)
      {
         // Filled in pass 0 with the segments of the changed path.
         ArrayList originalParts = null;
         // Filled in pass 1 with the segments of the hooked pattern.
         ArrayList hookedParts = null;
         String path = null;
         // Pass 0 splits the original path and pass 1 splits the hooked path, using the same code
         // so both are normalised by CheckPath in the same way.
         for (int pass = 0; pass < 2; pass++)
         {
            ArrayList parts = new ArrayList();
            if (pass == 0)
            {
               path = a_strOriginal;
               originalParts = parts;
            }
            else if (pass == 1)
            {
               path = a_strHooked;
               hookedParts = parts;
            }
            // ParsePath returns the segment found at start and reports through next where reading
            // resumes. The loop below stops once next reaches the path length.
            int start = 0;
            int next = 0;
            // CheckPath may rewrite path through ref. The length is taken afterwards, so parsing
            // works on the rewritten string.
            StateModify.CheckPath(ref path);
            int length = path.Length;
            // An empty path after CheckPath gives zero segments. Two empty paths therefore match,
            // and an empty path never matches a non-empty one.
            if (0 < length)
            {
               do
               {
                  // Each returned segment is stored in order. A path that yields three segments
                  // fills parts[0] to parts[2].
                  string item = StateModify.ParsePath(path, start, ref next);
                  parts.Add(item);
                  start = next;
               }
               while (next < length);
            }
         }

         int originalIndex = 0;
         int hookedIndex = 0;
         // Segments are compared pairwise at the same index. A pattern segment never spans a
         // '/'-style boundary into the next segment.
         while (originalIndex < originalParts.Count && hookedIndex < hookedParts.Count)
         {
            String original = originalParts[originalIndex] as String;
            String hooked = hookedParts[hookedIndex] as String;
            // Character arrays give indexed access for the compares below; the segment strings
            // themselves are not changed.
            char[] originalChars = original.ToCharArray();
            char[] hookedChars = hooked.ToCharArray();
            // Positions inside the current original and hooked segments. Both restart at 0 for
            // each segment pair.
            int originalPos = 0;
            int hookedPos = 0;
            // Runs while both segments still have characters. For hooked "a*c" against original
            // "abc": 'a' equals 'a' (1,1), then '*' moves hookedPos to 2, IndexOf finds 'c' at 2,
            // 'c' equals 'c', and both positions reach 3.
            while (originalPos < original.Length && hookedPos < hooked.Length)
            {
               // MatchWildcard advances hookedPos past the '*' only when one is present at that
               // position. Otherwise hookedPos stays where it is and a literal compare follows.
               if (MatchWildcard(hooked, ref hookedPos, "*"))
               {
                  // A trailing '*' swallows the rest of the original segment. For example, "ab*"
                  // against "abxyz" ends with both positions at their segment ends.
                  if (hookedPos == hooked.Length)
                  {
                     originalPos = original.Length;
                     // Leaves the inner loop with both positions at their segment ends, so the
                     // check after the loop accepts this segment.
                     break;
                  }
                  // The character after '*' is matched at its first occurrence only, with no
                  // backtracking. For example, hooked "a*c" against "abcxc" locks onto index 2,
                  // then fails because "xc" is left over.
                  int found = original.IndexOf(hookedChars[hookedPos], originalPos);
                  // The character after '*' does not occur in the rest of the original segment.
                  // Hooked "a*z" against "abc" fails here.
                  if (found == -1)
                  {
                     GC.KeepAlive(this);
                     return false;
                  }
                  // originalPos jumps to the found character. The compare below therefore
                  // succeeds, and both positions then step past it.
                  originalPos = found;
               }
               // Literal, case-sensitive compare for characters that follow no '*'. Hooked "A"
               // does not match original "a".
               if (originalChars[originalPos] != hookedChars[hookedPos])
               {
                  GC.KeepAlive(this);
                  return false;
               }
               originalPos++;
               hookedPos++;
            }
            // Both segments must be fully consumed. Hooked "ab" against original "abc" fails here,
            // and so does hooked "abc" against "ab".
            if ((originalPos != original.Length) || (hookedPos != hooked.Length))
            {
               GC.KeepAlive(this);
               // Also reached for hooked "ab*" against original "ab". The original runs out before
               // the '*' is read, which leaves hookedPos at 2 of 3.
               return false;
            }
            // Moves both lists on to the next segment pair only after the current pair fully
            // matched.
            originalIndex++;
            hookedIndex++;
         }

         // Reached with equal counts only when every segment pair matched. Unequal segment counts
         // fall through to false.
         if ((originalIndex == originalParts.Count) && (hookedIndex == hookedParts.Count))
         {
            GC.KeepAlive(this);
            return true;
         }
         // Reached when one path has more segments than the other. An original with three segments
         // against a pattern with two stops after two pairs, with originalIndex 2 and Count 3.
         return false;
      }

      /// <summary>
      /// Tests whether a_strWildcard occurs in a_strString at a_iIndex. On success a_iIndex is
      /// advanced past the characters compared. Null arguments throw ArgumentNullException.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool MatchWildcard(String a_strString, ref int a_iIndex, String a_strWildcard)
      {
         // Only non-null arguments are processed; otherwise the throw at the end runs.
         if ((a_strString != null) && (a_strWildcard != null))
         {
            // offset counts the wildcard characters compared and matched, and it becomes the
            // amount a_iIndex moves on success.
            int offset;
            char[] stringChars = a_strString.ToCharArray();
            char[] wildcardChars = a_strWildcard.ToCharArray();
            // The compare stops at the end of either string. With a_iIndex at the string's end, no
            // characters are compared and the method returns true without advancing.
            for (offset = 0; (offset < (a_strString.Length - a_iIndex)) && (offset < a_strWildcard.Length); offset++)
            {
               // A mismatch returns false with a_iIndex unchanged, because the index is moved only
               // after the loop.
               if (stringChars[a_iIndex + offset] != wildcardChars[offset])
               {
                  GC.KeepAlive(this);
                  return false;
               }
            }
            // For a_strString "a*c", a_iIndex 1 and wildcard "*", one character matches, offset
            // ends at 1 and a_iIndex becomes 2. With wildcard "**" at the last character of "a*",
            // only one character is compared, and the method still returns true and advances by 1.
            a_iIndex += offset;
            return true;
         }
         throw new ArgumentNullException();
      }

      /// <summary>
      /// Removes every hook on exactly a_Property whose delegate has the same type, target and
      /// method as a_Event. The property is compared literally; no wildcard matching is done.
      /// Returns true if at least one hook was removed.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool UnhookProperty(String a_Property, Delegate a_Event)
      {
         CustomEvent customEvent;
         // Set as soon as any hook is removed. The scan still continues, so every matching entry
         // is removed, not only the first.
         bool found = false;

         // A null a_Event throws NullReferenceException here, before the lock is taken.
         Type eventType = a_Event.GetType();
         Monitor.Enter(m_pEvents);
         // Count is re-read on every pass because entries are removed inside the loop.
         for (int i = 0; i < m_pEvents.Count; i++)
         {
            customEvent = m_pEvents[i] as CustomEvent;
            // Any entry that is not a CustomEvent is treated as a RelayCustomEvent. Only these two
            // kinds are ever added to m_pEvents.
            if (customEvent == null)
            {
               RelayCustomEvent relayCustomEvent = m_pEvents[i] as RelayCustomEvent;
               // Every slot whose delegate matches is removed, whichever relay user it belongs to.
               for (int j = 0; j < relayCustomEvent.Events.Count; j++)
               {
                  // Events holds the callbacks as object. The cast to Delegate gives access to
                  // Target and Method.
                  Delegate @event = relayCustomEvent.Events[j] as Delegate;
                  // Compares delegate type, exact property text, target instance and method.
                  // Target uses ==, which is reference identity for object, so the same method on
                  // a different instance is not removed. A static method has a null Target on both
                  // sides and matches.
                  if ( @event.GetType().Equals(eventType) &&
                       a_Property.Equals(relayCustomEvent.Property) &&
                       @event.Target == a_Event.Target    &&
                       @event.Method == a_Event.Method)
                  {
                     // Removing the same index from both lists keeps each callback paired with its
                     // user.
                     relayCustomEvent.Events.RemoveAt(j);
                     relayCustomEvent.Users.RemoveAt(j);
                     // Compensates for RemoveAt shifting the later callbacks down one slot, so the
                     // next callback is not skipped.
                     j--;

                     // A relay group is dropped once its last callback is removed, so an empty
                     // group never stays in the list.
                     if (relayCustomEvent.Events.Count == 0)
                     {
                        m_pEvents.RemoveAt(i);
                        // Stepping i back after RemoveAt makes the loop re-examine the entry that
                        // moved into this slot.
                        i--;
                     }
                     found = true;
                  }
               }
            }
            else
            {
               // For a plain hook, the stored callback is read through Event and cast to Delegate
               // for the same four-part test.
               Delegate @event = customEvent.Event as Delegate;
               // A hook added with the ClassRoom overload fails the type test if it is removed
               // with an STMItemPropertyChanged that wraps the same method, and it stays
               // registered.
               if ( @event.GetType().Equals(eventType) &&
                    a_Property.Equals(customEvent.Property) &&
                    @event.Target == a_Event.Target    &&
                    @event.Method == a_Event.Method)
               {
                  m_pEvents.RemoveAt(i);
                  i--;
                  found = true;
               }
            }
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         // True means at least one hook was removed. False means nothing matched and the list is
         // unchanged.
         return found;
      }

      /// <summary>
      /// Removes a_RelayUser's first slot from each relay group and drops a group whose user list
      /// becomes empty. Returns true if the user was found in any group.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool UnhookAllProperties(IUser a_RelayUser)
      {
         bool found = false;
         Monitor.Enter(m_pEvents);
         for (int i = 0; i < m_pEvents.Count; i++)
         {
            // Plain CustomEvent entries give null here and are left alone.
            RelayCustomEvent relayCustomEvent = m_pEvents[i] as RelayCustomEvent;
            if (relayCustomEvent != null)
            {
               // IndexOf uses Equals on the user objects and takes the first equal slot. For
               // example, user U hooked twice on P gives Users [U, U]. One call leaves [U], and a
               // second call empties the list and removes the group.
               int index = relayCustomEvent.Users.IndexOf(a_RelayUser);
               if ( index != -1 )
               {
                  found = true;
                  // Both parallel lists lose the same slot.
                  relayCustomEvent.Events.RemoveAt(index);
                  relayCustomEvent.Users.RemoveAt(index);
                  if(relayCustomEvent.Users.Count == 0)
                  {
                     m_pEvents.RemoveAt(i);
                     // Stepped back because RemoveAt shifts the next entry into slot i.
                     i--;
                  }
               }
            }
         }
         Monitor.Exit(m_pEvents);
         GC.KeepAlive(this);
         return found;
      }

      /**
      @var EventQueue m_pQueue
      @brief Queue placed by the client's code for later raising
      */
      public EventQueue CustomEventQueue
      {
         get
         {
            // Returns the live queue. Items put into it are seen by the raising thread on its next
            // pass.
            return m_pQueue;
         }
      }

      /**
      @brief Signal custom event raising thread to raise pending custom events
      @throws Nothing
      */
      public virtual void RaiseCustomEvents()
      {
         // Only signals the raising thread. Events queued before this call are delivered later on
         // that thread, not during this call.
         m_pRaiseCustomEvents.Set();
         GC.KeepAlive(this);
      }
      #endregion

      #region "Raise events" //this region handles the actual raising of events from the client

      #region "State Manager Events"
      /// <summary>
      /// Every Raise method follows this pattern. It checks AllowRaise, brackets the handler with
      /// RaiseEventStart and RaiseEventEnd so WaitForEvents can see it, and logs any handler
      /// exception instead of passing it on to the network or worker thread.
      /// </summary>
      public void RaiseInternalException(Exception a_pException)
      {
         // When raising is off, the method returns at once, and nothing is logged, timed or
         // counted.
         if (AllowRaise)
         {
            // Holds the caught exception for the error log only; it is never rethrown or returned.
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               // Information line written before the handler runs. If the handler hangs, this is
               // the last line logged for the event.
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Internal Exception");
               // Timing starts before RaiseEventStart, so the measured time covers the lock taken
               // there as well as the handler.
               performanceTimer = PerformanceTimer.EventStart();
               // Runs before the handler so that WaitForEvents counts this call as in flight.
               RaiseEventStart();
               // The finally runs RaiseEventEnd whether the handler returns or throws.
               try { raise_eventInternalException(a_pException); }
               finally { RaiseEventEnd(); }
               // Skipped when the handler throws, because the exception goes from the finally
               // straight to the catch. Only calls that complete are timed.
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               // The handler exception is recorded only in the log. The caller gets no error and
               // the event is not retried.
               exception = e;
               // Logged at error level with the full exception text, which includes the stack
               // trace.
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Parameterless raiser. Apart from the log text, it takes the same steps as
      /// RaiseInternalException.
      /// </summary>
      public void RaiseUncombatibleVersion()
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Uncombatible Version");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventUncombatibleVersion(); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// a_pVersionInfo is passed on untouched and is not logged, so the log shows only that the
      /// event fired.
      /// </summary>
      public void RaiseServerVersion(IVersionInfo a_pVersionInfo)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Server Version");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventServerVersion(a_pVersionInfo); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      public void RaiseLoginStatusChanged(STM.Enums.LoginStatus a_LoginStatus)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               // Convert.ToString on the enum gives the member's name, or the number if the value
               // has no named member.
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Login Status Changed " + Convert.ToString(a_LoginStatus));
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventLoginStatusChanged(a_LoginStatus); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Unlike RaiseLoginStatusChanged, this raiser leaves the status out of its log line.
      /// </summary>
      public void RaiseUserLoginStatusChanged(IClassRoom a_pClassRoom, IUser a_pUser, STM.Enums.LoginStatus a_LoginStatus)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "User Login Status Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventUserLoginStatusChanged(a_pClassRoom, a_pUser, a_LoginStatus); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// a_bReconnected is passed on as is and is not logged.
      /// </summary>
      public void RaiseConnected(IUser a_pMe, [MarshalAs(UnmanagedType.U1)] bool a_bReconnected)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Connected");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventConnected(a_pMe, a_bReconnected); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Parameterless. It differs from RaiseDisconnected and RaiseConnectionTimeout only in its
      /// log text and the event it fires.
      /// </summary>
      public void RaiseConnectionProblem()
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Connection problem");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventConnectionProblem(); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      public void RaiseDisconnected()
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Disconnected");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventDisconnected(); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      public void RaiseConnectionTimeout()
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Connection timeout");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventConnectionTimeout(); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// The list object goes to handlers unchanged; only the event name is logged.
      /// </summary>
      public void RaiseClassRoomListReceived(IClassRoomList a_pClassRoomList)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "ClassRoom List Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomListReceived(a_pClassRoomList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Passes classroom and list together, and neither is logged.
      /// </summary>
      public void RaiseUserListReceived(IClassRoom a_pClassRoom, IUserList a_pUserList)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "User List Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventUserListReceived(a_pClassRoom, a_pUserList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Adds the ISession between classroom and list.
      /// </summary>
      public void RaiseSessionUserListReceived(IClassRoom a_pClassRoom, ISession a_pSession, IUserList a_pUserList)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "User List Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventSessionUserListReceived(a_pClassRoom, a_pSession, a_pUserList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// In debug builds the assert reads a_pClassRoom.FromDatabase before the try, so a null
      /// classroom throws to the caller instead of being logged. In release builds the assert and
      /// its argument are not evaluated at all.
      /// </summary>
      public void RaiseClassRoomChanged(IClassRoom a_pClassRoom, StateOperation a_StateOperation)
      {
         if (AllowRaise)
         {
            // Debug-only checks that classroom objects passed to handlers come from the database.
            // They are removed in release builds.
            Debug.Assert(a_pClassRoom.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Class Room Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomChanged(a_pClassRoom, a_StateOperation); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Asserts both classroom and session in debug builds; release builds evaluate neither.
      /// </summary>
      public void RaiseClassRoomSessionChanged(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Debug.Assert(a_pSession.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "ClassRoom Session Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomSessionChanged(a_pClassRoom, a_pSession, a_StateOperation); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      public void RaiseClassRoomUserChanged(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Debug.Assert(a_pUser.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               // ToString is called on a_pClassRoom and a_pUser inside the try. A null here throws
               // before RaiseEventStart, so no handler runs and the error is logged as a handler
               // exception.
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + string.Format("ClassRoom:{0}  User:{1} Changed state:{2} ", a_pClassRoom.ToString(), a_pUser.ToString(), a_StateOperation));
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomUserChanged(a_pClassRoom, a_pUser, a_StateOperation); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Debug builds assert only the classroom; the IStateList is not checked.
      /// </summary>
      public void RaiseClassRoomStateChanged(IClassRoom a_pClassRoom, IStateList a_pStateList)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "ClassRoom State Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomStateChanged(a_pClassRoom, a_pStateList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Asserts classroom, session and user, so in debug builds all three must be non-null and
      /// come from the database.
      /// </summary>
      public void RaiseSessionUserChanged(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Debug.Assert(a_pSession.FromDatabase);
            Debug.Assert(a_pUser.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               // Formats session, user and operation into the log line. The classroom is asserted
               // but left out of the line.
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + string.Format("Session:{0} User: {1}Changed state:{2}", a_pSession.ToString(), a_pUser.ToString(), a_StateOperation));
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventSessionUserChanged(a_pClassRoom, a_pSession, a_pUser, a_StateOperation); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Asserts classroom and session; the state list goes to handlers unchecked.
      /// </summary>
      public void RaiseSessionStateChanged(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Debug.Assert(a_pSession.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Session State Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventSessionStateChanged(a_pClassRoom, a_pSession, a_pStateList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Asserts classroom and user, and passes the state list on as given.
      /// </summary>
      public void RaiseUserStateChanged(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList)
      {
         if (AllowRaise)
         {
            Debug.Assert(a_pClassRoom.FromDatabase);
            Debug.Assert(a_pUser.FromDatabase);
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "User State Changed");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventUserStateChanged(a_pClassRoom, a_pUser, a_pStateList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// No asserts apply to the service list.
      /// </summary>
      public void RaiseServiceListReceived(IUserList a_pServiceList)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Service List Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventServiceListReceived(a_pServiceList); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// a_pObject is typed Object here and object in the delegate; the same reference reaches the
      /// handlers.
      /// </summary>
      public void RaiseClassRoomObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "ClassRoom Object Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventClassRoomObjectReceived(a_pFrom, a_pClassRoom, a_pObject); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Session variant of RaiseClassRoomObjectReceived, with the ISession added before the
      /// payload.
      /// </summary>
      public void RaiseSessionObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, Object a_pObject)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Session Object Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventSessionObjectReceived(a_pFrom, a_pClassRoom, a_pSession, a_pObject); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Same arguments as RaiseClassRoomObjectReceived but fires eventUserObjectReceived.
      /// </summary>
      public void RaiseUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "User Object Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventUserObjectReceived(a_pFrom, a_pClassRoom, a_pObject); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Passes both the sending and the receiving user. Neither is logged.
      /// </summary>
      public void RaiseRelayUserObjectReceived(IUser a_pFrom, IUser a_pTo, IClassRoom a_pClassRoom, Object a_pObject)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Relay User Object Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventRelayUserObjectReceived(a_pFrom, a_pTo, a_pClassRoom, a_pObject); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// a_strId goes to handlers only; the log line names just the event.
      /// </summary>
      public void RaiseServiceObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, Object a_pObject, String a_strId)
      {
         if (AllowRaise)
         {
            Exception exception = null;
            PerformanceTimer performanceTimer = null;
            try
            {
               LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Service Object Received");
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventServiceObjectReceived(a_pFrom, a_pClassRoom, a_pSession, a_pObject, a_strId); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception e)
            {
               exception = e;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }

      #endregion

      #region "Audio Events"
      /// <summary>
      /// Unlike most Raise methods, this one writes no "Raising event" information line to the log.
      /// </summary>
      public void RaiseAudioLevelChanged(int a_iMicLevel, int a_iSpeakerLevel)
      {
         // Both levels are ints passed through unchanged, with no range check here.
         if (AllowRaise)
         {
            PerformanceTimer performanceTimer = null;
            try
            {
               performanceTimer = PerformanceTimer.EventStart();
               RaiseEventStart();
               try { raise_eventAudioLevel(a_iMicLevel, a_iSpeakerLevel); }
               finally { RaiseEventEnd(); }
               PerformanceTimer.EventEnd(this, performanceTimer);
            }
            catch (Exception ex)
            {
               var exception = ex;
               LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
            }
            GC.KeepAlive(this);
         }
      }
      #endregion

      #region "Screen Events"
      /// <summary>
      /// a_AppName goes to handlers only; it is not written to the log.
      /// </summary>
      public void RaiseApplicationBlocked(String a_AppName)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Application Blocked");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventApplicationBlocked(a_AppName); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Workstation Events"
       /// <summary>
       /// The SYNEVELApplicationList is passed on with the sending user and is not logged.
       /// </summary>
       public void RaiseApplicationListReceived(IUser a_pFrom, SYNEVELApplicationList a_pList)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Application List Received");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventApplicationListReceived(a_pFrom, a_pList); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       /// <summary>
       /// a_MainWindowControl is ref, so a handler's replacement lands in the caller's variable as
       /// soon as it is assigned, even if the handler throws afterwards. When raising is off, the
       /// variable is left alone.
       /// </summary>
       public void RaiseLockWindowCreating(ref Object a_MainWindowControl)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Lock window creating");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventLockWindowCreating (ref a_MainWindowControl); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }       
       
       #endregion
       #region "Snapshot Events"
       /// <summary>
       /// The Bitmap is handed over by reference and nothing here disposes it.
       /// </summary>
       public void RaiseSnapshotReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Snapshot Received");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventSnapshotReceived(a_Classroom, a_Sender, a_Bitmap); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Screen Transfer Events"

       /// <summary>
       /// When raising is off or no handler is subscribed, a_View comes back unchanged.
       /// </summary>
       public void RaiseScreenTransferStart(IUser a_pFrom, ref ScreenView a_View)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Screen Transfer Start");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventScreenTransferStart(a_pFrom, ref a_View); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Only the sending user is passed on.
       /// </summary>
       public void RaiseScreenTransferStop(IUser a_pFrom)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Screen Transfer Stop");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventScreenTransferStop(a_pFrom); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Thumbnail Events"
       public void RaiseThumbnailReceiveStart(IUser a_pFrom, ref int a_hWindow)
       {
          if (AllowRaise)
          {
             // The raw window handle is wrapped in a Window before handlers see it. Changes a
             // handler makes to the wrapper are not written back to a_hWindow.
             Window window = new Window();
             // The int is widened to IntPtr. In a 64-bit process the value is sign-extended from
             // 32 bits.
             window.HandlePointer = (IntPtr)a_hWindow;
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Thumbnail Receive Start");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventThumbnailReceiveStart(a_pFrom, window); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Same steps as RaiseSnapshotReceived, but fires eventThumbnailReceived.
       /// </summary>
       public void RaiseThumbnailReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Thumbnail Received Start");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventThumbnailReceived(a_Classroom, a_Sender, a_Bitmap); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Ends the thumbnail sequence that RaiseThumbnailReceiveStart began; only the user is
       /// passed.
       /// </summary>
       public void RaiseThumbnailReceiveStop(IUser a_pFrom)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Thumbnail Receive Stop");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventThumbnailReceiveStop(a_pFrom); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Remote Control Events"
       /// <summary>
       /// The ScreenView passes by ref through raise_eventRemoteControlStart, so a handler's
       /// replacement reaches this method's caller.
       /// </summary>
       public void RaiseRemoteControlStart(IUser a_pTo, ref ScreenView a_View)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Remote Control Start");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventRemoteControlStart(a_pTo, ref a_View); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Only the target user is passed on.
       /// </summary>
       public void RaiseRemoteControlStop(IUser a_pTo)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Remote Control Stop");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventRemoteControlStop(a_pTo); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Width and height go to handlers as given; they are neither logged nor checked.
       /// </summary>
       public void RaiseRemoteControlScreenSize(IUser a_pTo, int a_iWidth, int a_iHeight)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Remote Control Screen Size");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventRemoteControlScreenSize(a_pTo, a_iWidth, a_iHeight); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Screen Record"
       /// <summary>
       /// The file name is passed to handlers but not written to the log.
       /// </summary>
       public void RaiseScreenRecordStart(String filename)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Screen Record Start");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventScreenRecordStart(filename); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Counterpart of RaiseScreenRecordStart with the same single file name argument.
       /// </summary>
       public void RaiseScreenRecordStop(String filename)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Screen Record Stop");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventScreenRecordStop(filename); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Player Events"
       /// <summary>
       /// a_Type is forwarded unchanged along with the annotation; the log line names only the
       /// event.
       /// </summary>
       public void RaisePlayerAnnotationCallback(TAnnotationCallType a_Type, IPlayerAnnotation a_Annotation)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Player Annotation Callback");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                // The annotation is passed by ref, but the change only reaches the local
                // parameter. The caller's reference is left as it was.
                try { raise_eventPlayerAnnotationCallback(a_Type, ref a_Annotation); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// No information line is written, the same as in RaiseAudioLevelChanged; only a handler
       /// exception reaches the log.
       /// </summary>
       public void RaisePlayerEventCallback(TEventCallback a_PlayerEvent)
       {
          if (AllowRaise)
          {
             PerformanceTimer performanceTimer = null;
             try
             {
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventPlayerEventCallback(a_PlayerEvent); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception ex)
             {
                var exception = ex;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// The TimelineInfo value goes to handlers unchanged.
       /// </summary>
       public void RaisePlayerTimelineInfo(TimelineInfo info)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Player TimelineInfo");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventPlayerTimelineInfo(info); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Parameterless; it logs and times like the other raisers.
       /// </summary>
       public void RaisePlayerAboutToOpenFile()
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Player About To Open File");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventPlayerAboutToOpenFile(); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Mixer Events"
       /// <summary>
       /// sender and args are typed Object and passed through, so handlers must cast them.
       /// </summary>
       public void RaiseMixerVolumeChanged (Object sender, Object args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Mixer Volume Changed");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventMixerVolumeChanged(sender, args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Same two Object arguments as RaiseMixerVolumeChanged.
       /// </summary>
       public void RaiseMixerSidetoneChanged(Object sender, Object args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Mixer Mute Changed");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventMixerSidetoneChanged(sender, args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Same two Object arguments; only the event fired differs.
       /// </summary>
       public void RaiseMixerAudioDeviceEventOccured(Object sender, Object args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Mixer Audio Device Event Occured");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventMixerAudioDeviceEventOccured(sender, args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "File Events"

       /// <summary>
       /// The args object is handed over as is.
       /// </summary>
       public void RaiseFolderShare(FolderShareEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Folder Share");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventFolderShare(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Fires eventFileListReceived with the args unchanged.
       /// </summary>
       public void RaiseFileFileListReceived(FileListReceivedEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "File List Received");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventFileListReceived(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Fires eventShareListReceived.
       /// </summary>
       public void RaiseFileShareListReceived(ShareListReceivedEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Share List Received");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventShareListReceived(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Shares FileStartEventArgs with RaiseFileStartReceive but fires eventFileStartSend.
       /// </summary>
       public void RaiseFileStartSend(FileStartEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Start File Send");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventFileStartSend(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Fires eventFileStartReceive with the same args type as the send variant.
       /// </summary>
       public void RaiseFileStartReceive(FileStartEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Start File Receive");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventFileStartReceive(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Fires eventFolderUpdated with the args unchanged.
       /// </summary>
       public void RaiseFolderUpdated(FolderUpdatedEventArgs a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Raise Folder Updated");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventFolderUpdated(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Streamer Events"
       /// <summary>
       /// Every handler gets the same array instance, so a change one handler makes is seen by the
       /// next handler and by the caller.
       /// </summary>
       public void RaiseStreamerServersReceived(StreamerServer[] a_Args)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Streamer servers Received");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventStreamerServersReceived(a_Args); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "License"

       /// <summary>
       /// The LicenseReply is passed on and not logged.
       /// </summary>
       public void RaiseLicenseEvent(LicenseReply reply)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "License ");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventLicense(reply); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

		 #endregion
		 #region "Marker Events"
       /// <summary>
       /// Parameterless; logs, counts and times like the others.
       /// </summary>
       public void RaiseMarkerClosed()
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Marker Closed");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventMarkerClosed (); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }       
       #endregion
       #region "Relay Events"       
       /// <summary>
       /// Only the IUser is passed; it is not logged.
       /// </summary>
       public void RaiseRelayUserCreated(IUser a_User)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Relay User Created");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventRelayUserCreated (a_User); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }

       /// <summary>
       /// Counterpart of RaiseRelayUserCreated with the same single IUser.
       /// </summary>
       public void RaiseRelayUserRemoved(IUser a_User)
       {
          if (AllowRaise)
          {
             Exception exception = null;
             PerformanceTimer performanceTimer = null;
             try
             {
                LoggerClient.Log.LogInformation(SettingsManager.ModuleName, "Raising event " + "Relay User Removed");
                performanceTimer = PerformanceTimer.EventStart();
                RaiseEventStart();
                try { raise_eventRelayUserRemoved (a_User); }
                finally { RaiseEventEnd(); }
                PerformanceTimer.EventEnd(this, performanceTimer);
             }
             catch (Exception e)
             {
                exception = e;
                LoggerClient.Log.LogError(SettingsManager.ModuleName, "Exception from GUI event handler: " + exception.ToString());
             }
             GC.KeepAlive(this);
          }
       }
       #endregion
       #region "Update"

       /// <summary>
       /// These update and keyboard raisers have no try/catch. A handler exception passes on to the
       /// caller, and RaiseEventEnd is skipped for that call.
       /// </summary>
       public void RaiseUpdateFileTransferStarted(String src, String dst)
       {
          // When raising is off, the call returns without counting. Otherwise a handler exception
          // reaches the caller after the finally has run RaiseEventEnd.
          if (AllowRaise)
          {
             // Not timed and not logged, unlike most raisers.
             RaiseEventStart();
             try { raise_eventUpdateTransferStarted(src, dst); }
             finally { RaiseEventEnd(); }
          }
       }

       /// <summary>
       /// Same shape as RaiseUpdateFileTransferStarted, firing eventUpdateTransferFinished.
       /// </summary>
       public void RaiseUpdateFileTransferFinished(String src, String dst)
       {
          if (AllowRaise)
          {
             RaiseEventStart();
             try { raise_eventUpdateTransferFinished(src, dst); }
             finally { RaiseEventEnd(); }
          }
       }

       /// <summary>
       /// Adds the error text as a third string passed to handlers.
       /// </summary>
       public void RaiseUpdateFileTransferError(String src, String dst, String error)
       {
          if (AllowRaise)
          {
             RaiseEventStart();
             try { raise_eventUpdateTransferError(src, dst, error); }
             finally { RaiseEventEnd(); }
          }
       }

       #endregion
       #region "  "

       /// <summary>
       /// Same untimed, unlogged shape as the update raisers.
       /// </summary>
       public void RaiseKeyboardDriverError()
       {
          if (AllowRaise)
          {
             RaiseEventStart();
             try { raise_eventKeyboardDriverError(); }
             finally { RaiseEventEnd(); }
          }
       }
       #endregion
       #endregion

      #region "Other things"
       /// <summary> 
       /// Wait for events. When this method exits all raising events are complete. 
       /// </summary> 
       /// <param name="disableRaiseAfterWait">if true, will set AllowRaise to false so no more events can be raised, otherwise leave as-is</param> 
       public void WaitForEvents([MarshalAs(UnmanagedType.U1)] bool disableRaiseAfterWait) 
       {
          // Holds the value that disableRaiseAfterWait is compared against. With true, raising is
          // switched off once the count reaches zero. With false, AllowRaise keeps its current
          // value.
          bool allowRaiseAfterLock = true;
          // The lock is held while the count is tested, so neither RaiseEventStart nor
          // RaiseEventEnd can change it between the test and the decision to wait.
          Monitor.Enter(raiseEventSync); 
          // With raiseEventCount already 0 the method returns at once, apart from the optional
          // disable. Each handler in flight adds 1 until RaiseEventEnd runs.
          if (raiseEventCount != 0) 
          { 
             // Example: with two handlers running, the count is 2. The first RaiseEventEnd drops
             // it to 1 and sets the event, so the wait returns, the count is re-read as 1, and the
             // loop waits again. The second call brings it to 0 and the loop ends.
             do 
             { 
                // The lock is released while waiting so RaiseEventEnd can take it and decrement
                // the count. Holding it here would block every raiser.
                Monitor.Exit(raiseEventSync); 
                // Each wait is capped at 5000 ms. If no event finishes within that time the method
                // returns with the lock released and without disabling raising. Callers cannot
                // treat a return as proof that every handler has finished.
                if (!eventRaisedEvent.WaitOne(5000)) 
                { 
                   // On this path the lock was already released before the wait, so no Exit is
                   // needed.
                   return; 
                } 
                // Re-taken before the while condition reads raiseEventCount.
                Monitor.Enter(raiseEventSync); 
             } 
             while (raiseEventCount != 0); 
          } 
          if (disableRaiseAfterWait == allowRaiseAfterLock) 
          { 
             // The AllowRaise setter takes raiseEventSync again. Monitor is re-entrant, so this
             // nested Enter/Exit on the same thread does not deadlock.
             AllowRaise = false; 
          } 
          // Reached with the lock held, on both the no-wait path and the waited path.
          Monitor.Exit(raiseEventSync); 
          GC.KeepAlive(this); 
       }

       #region "Custom Events"
      /// <summary>
      /// Body of the single background thread that drains m_pQueue. It runs until m_bQuit is seen
      /// true after a wake-up. Each drained delegate is invoked on this thread, not on the thread
      /// that queued it.
      /// </summary>
      private void CustomEventRaisingThread()
      {
         // Constant true. m_bQuit is compared with it, so the test is the same as reading m_bQuit.
         bool quit = true;
         Exception exception = null;
         // Reused for every Get; each successful Get overwrites it with the next queued item.
         CustomDelegate event_delegate = null;

         LoggerClient.Log.LogInformation(SettingsManager.ModuleName, new String[] {"Custom event raising thread started"});

         // Local exit flag, set only by the quit branch, which then continues to the loop test.
         bool thread_quit = false;

         while (!thread_quit)
         {
            // The thread waits only when the queue is empty. If items were left behind by an
            // exception in the previous pass, the next pass starts draining again without a new
            // signal.
            if (m_pQueue.Count == 0)
            {
               // Waits with no timeout. An AutoResetEvent keeps at most one pending signal, so
               // several RaiseCustomEvents calls before this wait cause a single wake-up; the
               // drain loop still takes every queued item.
               m_pRaiseCustomEvents.WaitOne();
            }

            try
            {
				 // Quit is checked only after a wake-up. FreeResources must therefore both set
				 // m_bQuit and signal m_pRaiseCustomEvents, or this thread stays blocked in
				 // WaitOne.
				 if (m_bQuit == quit)
				 {
					  // Ends the loop on the next test. The safe section has not been entered on
					  // this path, so nothing needs releasing.
					  thread_quit = true;
					  continue;
				 }

               // Every queued delegate runs inside the database safe section. Each path out of the
               // try, whether normal, abort or exception, calls ExitSafeSection once to pair with
               // this Enter.
               Utils.Database.EnterSafeSection();

               // Get removes the item before the AllowRaise test. Events drained while raising is
               // disabled are discarded, not kept for later.
               while (m_pQueue.Get(ref event_delegate))
               {
                  // AllowRaise takes raiseEventSync for each item, so a change to the flag takes
                  // effect between two queued items.
                  if (AllowRaise != true)
                  {
                     continue;
                  }

                  // Counts each queued delegate like a direct raise, so WaitForEvents also waits
                  // for these.
                  RaiseEventStart();
                  // DynamicInvoke binds m_pArgs to the delegate's parameters at run time. A count
                  // or type mismatch, or an exception thrown by the handler, lands in the general
                  // catch below, and the rest of the queue waits for the next loop pass.
                  try { event_delegate.m_pEvent.DynamicInvoke(event_delegate.m_pArgs); }
                  finally { RaiseEventEnd(); }
               }

               // Reached once Get reports the queue empty. Items queued after that are picked up
               // by the Count test at the top of the loop or by the next signal.
               Utils.Database.ExitSafeSection();
            }
            catch (ThreadAbortException)
            {
				  // ThreadAbortException is re-thrown by the runtime at the end of this catch
				  // block. The safe section is therefore released here before the thread unwinds.
				  LoggerClient.Log.LogInformation(SettingsManager.ModuleName, new String[] { "Custom event raising thread aborted" });
				  // Pairs with the EnterSafeSection above on the abort path.
				  Utils.Database.ExitSafeSection();
            }
            catch (Exception e)
            {
				  exception = e;
					// Logged at error level with the full exception text.
					LoggerClient.Log.LogError(SettingsManager.ModuleName, String.Format(
                     "Error in custom event raising thread: {0}", exception));
               // The loop continues after logging, so a single failing handler does not stop the
               // raising thread.
               Utils.Database.ExitSafeSection();
            }
         }
         // Written once, after the loop ends on quit.
         LoggerClient.Log.LogInformation(SettingsManager.ModuleName, new String[] {"Custom event raising thread closed"});
         GC.KeepAlive(this);
      }
      #endregion

      /// <summary>
      /// Counts one handler call in flight so WaitForEvents can block until it returns. When
      /// m_bAllow is false the count is left unchanged.
      /// </summary>
      private void RaiseEventStart()
      {
         Monitor.Enter(raiseEventSync);
         if (!m_bAllow)
         {
            Monitor.Exit(raiseEventSync);
            GC.KeepAlive(this);
         }
         else
         {
            // Incremented under raiseEventSync, the same lock WaitForEvents holds while it reads
            // the count.
            raiseEventCount++;
            Monitor.Exit(raiseEventSync);
            GC.KeepAlive(this);
         }
      }

      /// <summary>
      /// Each Raise method calls this from a finally block, so it runs whether the handler returns
      /// or throws.
      /// </summary>
      private void RaiseEventEnd()
      {
         Monitor.Enter(raiseEventSync);
         // Each decrement pulses eventRaisedEvent. A waiter in WaitForEvents wakes and re-reads
         // the count under the lock, rather than trusting the signal alone.
         raiseEventCount--;
         eventRaisedEvent.Set();
         // Released after the Set, so a woken waiter in WaitForEvents blocks briefly on the lock
         // before it can re-read the count.
         Monitor.Exit(raiseEventSync);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Managed cleanup runs only on the explicit Dispose path. There is no finalizer, so
      /// disposing == false does nothing.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            // Clears the hooks, makes the raising thread quit, and unregisters this instance from
            // Utils.
            FreeResources();
         }
      }

      /// <summary>
      /// IDisposable entry point. It calls the virtual overload with true, so a subclass override
      /// also gets to clean up.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // Suppresses finalization after an explicit Dispose.
         GC.SuppressFinalize(this);
         GC.KeepAlive(this);
      }
      #endregion
   }
}

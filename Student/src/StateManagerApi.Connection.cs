/*
 * Sets up and tears down this client's link to the state manager service. It connects, joins a
 * classroom, leaves it, disconnects and shuts the service down, and it reacts to disconnect and
 * timeout events by logging the user out. It reads and writes single properties on the current
 * user in the current classroom, and manages the vocabulary activity. It also starts and stops the
 * background connection thread and keeps a bit-flag status word for that thread. The shared fields
 * (stateManager, iStateManager, the event and operation interfaces, myUser, myClassroom,
 * Connected) are read here and cleared by uninitializeStateManager, so every other method here
 * must run before that teardown.
 */
using System;
using System.Threading;
using STM;
using STM.Enums;
using STM.Events;
using STM.OperationInterfaces;
using STM.Objects;




namespace StudentApplication
{
	public partial class StateManagerApi
	{
		#region Statemanger
		
		#region Bail out
		/// <summary>
		/// Removes every event and property handler from the state manager, drops the event and
		/// operation references, then calls Shutdown. Unhooking comes first because it goes through
		/// iStateManager, iStateManager.Events and cdApi, which are cleared or shut down
		/// afterwards. The result is true when iStateManager is already null; otherwise it is
		/// whatever Shutdown returns.
		/// </summary>
		private bool uninitializeStateManager()
		{
			bool returnValue = true;

			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter uninitializeStateManager" });

			// Each event source is checked on its own, so teardown still works when setup only got
			// part of the way. Removing with "-= new Delegate(handler)" matches an earlier "+="
			// because delegates with the same target and method compare equal.
			if (iStateManagerEvents != null)
			{
				iStateManagerEvents.eventClassRoomChanged -= new STM.Events.STMClassRoomChanged(StateManagerEvents_eventClassroomChanged);
				iStateManagerEvents.eventClassRoomSessionChanged -= new STM.Events.STMClassRoomSessionChanged(StateManagerEvents_eventClassroomSessionChanged);
				iStateManagerEvents.eventClassRoomStateChanged -= new STM.Events.STMClassRoomStateChanged(StateManagerEvents_eventClassroomStateChanged);
				iStateManagerEvents.eventClassRoomUserChanged -= new STM.Events.STMClassRoomUserChanged(StateManagerEvents_eventClassroomUserChanged);
				iStateManagerEvents.eventConnected -= new STM.Events.STMConnected(StateManagerEvents_eventConnected);
				iStateManagerEvents.eventDisconnected -= new STM.Events.STMDisconnected(StateManagerEvents_eventDisconnected);
				iStateManager.Events.eventConnectionTimeout -=new STMConnectionTimeout(StateManagerEvents_eventConnectionTimeout);
				iStateManagerEvents.eventInternalException -= new STM.Events.STMInternalException(StateManagerEvents_eventInternalException);
				iStateManagerEvents.eventLoginStatusChanged -= new STM.Events.STMLoginStatusChanged(StateManagerEvents_eventLogOnStatusChanged);
				iStateManagerEvents.eventSessionUserChanged -= new STM.Events.STMSessionUserChanged(StateManagerEvents_eventSessionUserChanged);
				iStateManagerEvents.eventClassRoomListReceived -= new STM.Events.STMClassRoomListReceived(iStateManagerEvents_eventClassRoomListReceived);
				iStateManagerEvents.eventSessionUserListReceived -= new STM.Events.STMSessionUserListReceived(iStateManagerEvents_eventSessionUserListReceived);
				iStateManagerEvents.eventUncombatibleVersion -= new STM.Events.STMUncombatibleVersion(iStateManagerEvents_eventUncombatibleVersion);
			}

			if (iStateManager != null)
			{
				// Each property handler is unhooked with its property path and handler method.
				// Paths for named properties come from cdApi.GetProperty, and the others are
				// literal strings. User properties take STMUserPropertyChanged handlers.
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ClassroomPosition ), new STMUserPropertyChanged(ClassroomPositionUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.Name ), new STMUserPropertyChanged(NameUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.HelpStatus), new STMUserPropertyChanged(HelpStatusUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.IsHidden), new STMUserPropertyChanged(IsHiddenUserPropertyChanged));
				// Two different paths share the ModelStudentUserPropertyChanged handler, so both
				// must be unhooked for that handler to stop receiving calls.
				iStateManager.Events.UnhookProperty(STM.Names.Screen.Transfer._Path, new STMUserPropertyChanged(ModelStudentUserPropertyChanged));
				iStateManager.Events.UnhookProperty("VoipShare", new STMUserPropertyChanged(ModelStudentUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerMonitorInput), new STMUserPropertyChanged(MixerMonitorInputPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.LockKeyboard), new STMUserPropertyChanged(LockKeyboardUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.LockMouse), new STMUserPropertyChanged(LockMouseUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.TestResponse ), new STMUserPropertyChanged(TestResponseUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ChatOpen), new STMUserPropertyChanged(ChatOpenUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerMicrophoneRecordingVolume), new STMUserPropertyChanged(MixerMicrophoneRecordingVolumePropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerWaveOutMixRecordingVolume), new STMUserPropertyChanged(MixerWaveOutMixRecordingVolumePropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.FollowStatus ), new STMUserPropertyChanged(FollowStatusUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ServiceControlStart), new STMUserPropertyChanged(ServiceControlStartUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ServiceControlStop), new STMUserPropertyChanged(ServiceControlStopUserPropertyChanged));
				iStateManager.Events.UnhookProperty("action_record_voip", new STMUserPropertyChanged(ActionRecordVoipUserPropertyChanged));
				iStateManager.Events.UnhookProperty("phonesystem_monitor_mode", new STMUserPropertyChanged(ActionPhoneSystemMonitorModeChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameClassroom), new STMUserPropertyChanged(ShareNameClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameSession), new STMUserPropertyChanged(ShareNameSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameUser), new STMUserPropertyChanged(ShareNameUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.PlayerCollectCommand), new STMUserPropertyChanged(PlayerCollectCommandPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ClassroomNameIWantToJoin ), new STMUserPropertyChanged(ClassroomNameIWantToJoinPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.UserType), new STMUserPropertyChanged(UserTypeUserPropertyChanged));
				// Names.Concat joins the handouts path with the "any" wildcard, so a single hook
				// covers every child under the handouts path.
				iStateManager.Events.UnhookProperty(Names.Concat(Names.Workstation.Handouts._Path, Names.Wildcards._Any), new STMUserPropertyChanged(HandoutPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.Homework), new STMUserPropertyChanged(HomeworkFolderUserPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.PlayerLocked), new STMUserPropertyChanged(PlayerLockedUserPropertyChanged));
				iStateManager.Events.UnhookProperty("PollQuery/ViewExists", new STMUserPropertyChanged(PollQueryViewExistsPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.TutorMessageText), new STMUserPropertyChanged(TutorMessageCommandUserPropertyChanged));
				iStateManager.Events.UnhookProperty("Activities/APExam/Message", new STMUserPropertyChanged(APExamIDRequestUserPropertyChanged));

				// Session-level properties take STMSessionPropertyChanged handlers.
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityId), new STMSessionPropertyChanged(ActivityIdSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityState), new STMSessionPropertyChanged(ActivityStateSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityRecordMode), new STMSessionPropertyChanged(ActivityRecordModeSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ChatEnabled), new STMSessionPropertyChanged(ChatEnabledSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.Label), new STMSessionPropertyChanged(LabelSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.Folder), new STMSessionPropertyChanged(FolderSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.PlayerFileFileInfo), new STMSessionPropertyChanged(PlayerFileFileInfoSessionPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.SessionState), new STMSessionPropertyChanged(SessionStateSessionPropertyChanged));
				iStateManager.Events.UnhookProperty("UserInterface/LockMode", new STMSessionPropertyChanged(UILockModeSessionPropertyChanged));
				iStateManager.Events.UnhookProperty("activitytimer", new STMSessionPropertyChanged(ActivityTimerSessionPropertyChanged));


				// Classroom-level properties mostly take STMClassRoomPropertyChanged handlers; the
				// Tutor entry below is unhooked with an STMUserPropertyChanged handler.
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ChatEnabled), new STMClassRoomPropertyChanged(ChatEnabledClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ModuleInfo), new STMClassRoomPropertyChanged(ModuleInfoClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ProductInfoId), new STMClassRoomPropertyChanged(ProductIdInfoClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.SoftwareUpdateFileAndPath), new STMClassRoomPropertyChanged(SoftwareUpdateFileAndPathPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.Tutor), new STMUserPropertyChanged(TutorClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.FeedbackEnabled), new STMClassRoomPropertyChanged(FeedbackEnabledClassroomPropertyChanged));

				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ScreenFullScreen), new STMClassRoomPropertyChanged(ScreenFullScreenClassroomPropertyChanged));
				iStateManager.Events.UnhookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ScreenStayOnTop), new STMClassRoomPropertyChanged(ScreenStayOnTopClassroomPropertyChanged));

				iStateManager.Events.UnhookProperty("Pictures/Data", new STMClassRoomPropertyChanged(DRMKeyListUpdated));
			}
		
			if (iCommonEvents != null)
			{
				// Unhooks the handlers that receive classroom, session and user objects and
				// license events.
				iCommonEvents.eventClassRoomObjectReceived -= new STM.Events.STMClassRoomObjectReceived(CommonEvents_eventClassRoomObjectReceived);
				iCommonEvents.eventSessionObjectReceived -= new STM.Events.STMSessionObjectReceived(CommonEvents_eventSessionObjectReceived);
				iCommonEvents.eventUserObjectReceived -= new STM.Events.STMUserObjectReceived(CommonEvents_eventUserObjectReceived);
				iCommonEvents.eventLicense -= new STMLicenseEvent(iCommonEvents_eventLicense);
			}

			if (iAudioEventHandler != null)
			{
				iAudioEventHandler.eventAudioLevel -= new STM.Events.STMAudioLevelChanged(iAudioEventHandler_eventAudioLevel);
			}

			if (iPlayerEvents != null)
			{
				iPlayerEvents.eventPlayerAnnotationCallback -= new STM.Events.STMPlayerAnnotationCallback(iPlayerEvents_eventPlayerAnnotationCallback);
				iPlayerEvents.eventPlayerEventCallback -= new STM.Events.STMPlayerEventCallback(iPlayerEvents_eventPlayerEventCallback);
			}

			

			if (iMixerEvents != null)
			{
				iMixerEvents.eventMixerVolumeChanged -= new STM.Events.STMMixerVolumeChanged(iMixerEvents_eventMixerVolumeChanged);
				iMixerEvents.eventMixerSidetoneChanged -= new STM.Events.STMMixerSidetoneChanged(iMixerEvents_eventMixerSidetoneChanged);
			}
				
			if (iScreenEvents != null)
			{	
				// Remote-control start is unhooked from the same handler method as screen-transfer
				// start.
				iScreenEvents.eventRemoteControlStart -= new STM.Events.STMRemoteControlStart(iScreenEvents_eventScreenTransferStart);
				iScreenEvents.eventScreenTransferStart -= new STM.Events.STMScreenTransferStart(iScreenEvents_eventScreenTransferStart);
				iScreenEvents.eventScreenTransferStop -= new STM.Events.STMScreenTransferStop(iScreenEvents_eventScreenTransferStop);
				iScreenEvents.eventScreenRecordStart -= new STM.Events.STMScreenRecordStart(iScreenEvents_eventScreenRecordStart);
				iScreenEvents.eventScreenRecordStop -= new STM.Events.STMScreenRecordStop(iScreenEvents_eventScreenRecordStop);
			}

			if (iUpdateEvents != null)
			{
				iUpdateEvents.eventUpdateTransferStarted -= new STM.Events.STMUpdateFileTransferStarted(iUpdateEvents_eventUpdateTransferStarted);
				iUpdateEvents.eventUpdateTransferFinished -= new STM.Events.STMUpdateFileTransferFinished(iUpdateEvents_eventUpdateTransferFinished);
				iUpdateEvents.eventUpdateTransferError -= new STM.Events.STMUpdateFileTransferError(iUpdateEvents_eventUpdateTransferError);
			}
		
			if (iFileEvents != null)
			{
				iFileEvents.eventFileListReceived -= new STM.Events.STMFileFileListReceived(iFileEvents_eventFileListReceived);
				iFileEvents.eventFileStartReceive -= new STM.Events.STMFileStartReceive(iFileEvents_eventFileStartReceive);
				iFileEvents.eventFileStartSend -= new STM.Events.STMFileStartSend(iFileEvents_eventFileStartSend);
				iFileEvents.eventShareListReceived -= new STM.Events.STMFileShareListReceived(iFileEvents_eventShareListReceived);
				iFileEvents.eventFolderUpdated -= new STM.Events.STMFolderUpdated(iFileEvents_eventFolderUpdated);
			}

			if (iWorkstationEvents != null)
			{
				// Unhooks the keyboard driver error handler from the workstation events.
				iWorkstationEvents.eventKeyboardDriverError -= new STM.Events.STMKeyboardDriverError(iKeyboardEvents_eventKeyboardDriverError);
			}

			// References are dropped only after their handlers are removed. Once a field is null,
			// the handlers attached through it can no longer be detached here.
			commonOperations = null;
			audioOperations = null;
			screenOperations = null;
			iStateManagerEvents = null;
			iCommonEvents = null; 
			iAudioEventHandler = null;
			iScreenEvents = null;
			iPlayerEvents = null;
			iPlayerOperations = null;
			iMixerEvents = null;
			iMixerOperations = null;
			iWorkstationOperations = null;
			iWhiteboardOperations = null;
			iAudioOperations = null;


			// Shutdown runs last, after all handlers are gone. Its return value is the only thing
			// that can make this method return false.
			if (iStateManager != null)
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Close Enter IStateManager Shutdown" });
				returnValue = iStateManager.Shutdown();
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Close Exit IStateManager Shutdown" });
			}
			iStateManager = null;

			// Clearing stateManager means ForceReconnect and InitVocab dereference null after
			// teardown and throw NullReferenceException.
			stateManager = null;

			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit uninitializeStateManager" });

			return returnValue;		
		} // uninitializeStateManager
		#endregion

		#region Init

		/// <summary>
		/// Calls Connect with the configured user type, server address and domain postfix, and logs
		/// those arguments and the result. Any exception is logged and then rethrown with "throw;",
		/// which keeps the original stack trace for the caller.
		/// </summary>
		private bool connectStateManager()
		{
			bool returnValue = false;
			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter connectStateManager iStateManager.Connect User type:" + userType + " Address:" + server + "   Postfix:" + domainPostfix });
				returnValue = iStateManager.Connect(userType, server, domainPostfix);
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit connectStateManager iStateManager.Connect, returns:" + (returnValue ? "true" : "false") });
			} 
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.iStateManager.Connect" });
				throw;
			}

			return returnValue;
		
		} // connectStateManager

		/// <summary>
		/// Re-enables every device recorded in devicesDisabledDuringRunTime, clears that list, then
		/// calls Disconnect. Clearing the list means a second call does not enable the same devices
		/// again. Each entry is cast to string, so an entry of another type throws
		/// InvalidCastException before Disconnect is reached.
		/// </summary>
		private bool disconnectStateManager()
		{							
			// #11955 - As it seems not possible to run Student or Tutor without drivers, unless then reenable any disabled keyboard
			foreach ( object key in devicesDisabledDuringRunTime )
			{
				STM.Helper.Client.DriverState.Enable( (string)key );
			}
			devicesDisabledDuringRunTime.Clear();

			bool returnValue = false;
			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter disconnectStateManager iStateManager.Disconnect()" });
				// Returns Disconnect's result. As in connectStateManager, exceptions are logged
				// and rethrown.
				returnValue = iStateManager.Disconnect();
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit disconnectStateManager iStateManager.Disconnect()" });
			} 
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.iStateManager.Disconnect()" });
				throw;
			}
			return returnValue;
		} // disconnectStateManager

		/// <summary>
		/// Asks the state manager interface to reconnect. It requires stateManager to be set, so it
		/// fails after uninitializeStateManager.
		/// </summary>
		public void ForceReconnect()
		{
			stateManager.Interface.ForceReconnect();

		}

		/// <summary>
		/// Makes no separate login call; it wraps connectStateManager and returns its result. A
		/// failure inside connect is logged twice, once there and once here, before it propagates.
		/// </summary>
		private bool loginStateManager()
		{						
			bool returnValue = false;
			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter loginStateManager iStateManager.Login" });
				returnValue = connectStateManager();
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit loginStateManager iStateManager.Login, returns:" + (returnValue ? "true" : "false") });
			} 
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.iStateManager.Login()" });
				throw;
			}
			return returnValue;
		} // loginStateManager


		/// <summary>
		/// Runs when the state manager reports a disconnect. Only the logging is inside the try
		/// block; a logging failure is logged as an error and rethrown, which skips the state
		/// changes below.
		/// </summary>
		private void StateManagerEvents_eventDisconnected()
		{
			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", new string[] { " <--StateManagerEvents_eventDisconnected" });
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManagerApi StateManagerEvents_eventDisconnected arrived." });
			}
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "StateManagerEvents_eventDisconnected this.eventLog.WriteLine" });
				throw;
			}

			// The Connected check means the user reset, Tutor notification and logout happen once
			// per lost connection, even if the event arrives again.
			if (Connected)
			{
				Connected = false;
				myUser = null;
				// The UI is told the tutor is gone before logout runs, so it has updated its tutor
				// state before the logout begins.
				UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Tutor, false));

				logout(LogOffType.ConnectionFailure);
			} 
			// The reconnect notification is raised whether or not the client was marked connected.
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.ReConnectToCorridor));
		
		}
		/// <summary>
		/// Handles a connection timeout. Unlike the disconnect handler, it clears the state and
		/// logs out without checking Connected, and it raises no reconnect notification.
		/// </summary>
		private void StateManagerEvents_eventConnectionTimeout()
		{
			Connected = false;
			myUser = null;
			//being logged out if connection timeout
			logout(LogOffType.ConnectionFailure);
		}

		/// <summary>
		/// Builds the initial property bag for this user, then joins the classroom with it. The bag
		/// must be filled before JoinClassRoom, because the join is what carries those initial
		/// properties to the server.
		/// </summary>
		private bool joinStateManager()
		{		
			bool returnValue = false;
			
			// THIS IS THE TIME FOR MAKING YOUR OWN INITIAL PROPERTIES
			STM.Objects.PropertyBag ids= new STM.Objects.PropertyBag();
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager joinStateManager InitializeUserProperties Enter, Selectable:" + mySelectableStatus.ToString() });

			// Fills ids by reference with the user type, the GUI major, minor and build numbers,
			// and the selectable status. This call sits outside the try block, so its exceptions
			// propagate without the error log below.
			cdApi.InitializeUserProperties(ref ids, myUserType, guiMajor, guiMinor, guiBuild, false, false, mySelectableStatus);
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager joinStateManager InitializeUserProperties Exit " });

			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter joinStateManager this.commonOperations.JoinClassRoom Classroom:" + classRoom });
				// JoinClassRoom takes the classroom name in classRoom, while leaving uses the
				// myClassroom object.
				returnValue = commonOperations.JoinClassRoom(classRoom, ids);
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit joinStateManager this.commonOperations.JoinClassRoom, returns:" + (returnValue ? "true" : "false") });
			}		
			catch (System.NullReferenceException e)
			{
				// A NullReferenceException from the join becomes a false result, so callers see a
				// failed join rather than an exception. Any other exception is logged and
				// rethrown.
				returnValue = false;
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.commonOperations.JoinClassRoom - caught NullReferenceException - " + e.ToString() });

			}
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.commonOperations.JoinClassRoom" });
				throw;
			}


			return returnValue;
		
		} // joinStateManager

		/// <summary>
		/// Returns failPrecondition when there is no current classroom, and otherwise success or
		/// failOther from LeaveClassRoom. An exception is rethrown, so the initial none value is
		/// never returned.
		/// </summary>
		private unJoinResultType unJoinStateManager()
		{		
			unJoinResultType retVal = unJoinResultType.none;
			if ( myClassroom == null )
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Precondition unJoinStateManager: no classroom to unjoin, leaving." });
				return unJoinResultType.failPrecondition;
			}
			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter unJoinStateManager this.commonOperations.LeaveClassRoom" });
				bool bUnJoin = commonOperations.LeaveClassRoom(myClassroom);
				// Example: if LeaveClassRoom returns false, bUnJoin is false and the result is
				// failOther.
				retVal = bUnJoin ? unJoinResultType.success : unJoinResultType.failOther;
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit unJoinStateManager this.commonOperations.LeaveClassRoom, returns:" + (bUnJoin ? "true" : "false") });
			}
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "this.commonOperations.JoinClassRoom" });
				throw;
			}
			return retVal;		
		} // unJoinStateManager

		/// <summary>
		/// Leaves the current classroom, then disconnects, inside a single try block. If
		/// LeaveClassRoom throws, Disconnect is not attempted and the exception is logged and
		/// rethrown. myClassroom is not checked for null here, unlike in unJoinStateManager.
		/// </summary>
		private bool shutdownStateManagerConnection()
		{
			bool bRet = false;
			bool bRet2 = true;
			bool bRet3 = false;

			try
			{
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter shutdownStateManagerConnection this.commonOperations.LeaveClassRoom" });
				bRet = commonOperations.LeaveClassRoom(myClassroom);

				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit shutdownStateManagerConnection this.commonOperations.LeaveClassRoom" });
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter shutdownStateManagerConnection iStateManager.Logout" });
				
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit shutdownStateManagerConnection iStateManager.Logout" });

				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Enter shutdownStateManagerConnection iStateManager.Disconnect" });
				bRet3 = this.iStateManager.Disconnect();
				Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "  StateManager Exit shutdownStateManagerConnection iStateManager.Disconnect" });
			}
			catch
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "  StateManager shutdownStateManagerConnection" });
				throw;
			}

			// bRet2 starts as true and is not changed, so the result is true only when both
			// LeaveClassRoom and Disconnect return true.
			return bRet && bRet2 && bRet3;
		} // shutdownStateManagerConnection

		

		#endregion

		#region Properties
		/// <summary>
		/// Writes one property for the current user in the current classroom through a one-entry
		/// PropertyBag. SetState's return value is discarded. Failures are logged and rethrown, so
		/// callers must handle exceptions, unlike with SetMySTMProperty.
		/// </summary>
		public void SetAPExamIDProperty(string property, string propertyValue)
		{
			STM.Objects.PropertyBag myTemporaryPropertyValuePair = new STM.Objects.PropertyBag();

			myTemporaryPropertyValuePair.SetProperty(property, propertyValue); 

			try
			{
				commonOperations.SetState(myClassroom, myUser, myTemporaryPropertyValuePair);
			}
			catch( Exception x )
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "!! SetAPExamIDProperty failed " + x.ToString() });
				throw;
			}
			finally
			{
				myTemporaryPropertyValuePair = null;
			}
		}

		/// <summary>
		/// Same single-property write, but it returns SetState's result and turns any exception
		/// into a logged false. myUser and myClassroom are passed as they are, without a null
		/// check.
		/// </summary>
		public bool SetMySTMProperty(string property, object propertyValue)
		{
			STM.Objects.PropertyBag myTemporaryPropertyValuePair = new STM.Objects.PropertyBag();

			myTemporaryPropertyValuePair.SetProperty(property, propertyValue); 

			try
			{
				return commonOperations.SetState(myClassroom, myUser, myTemporaryPropertyValuePair);
			}
			catch (System.Exception x)
			{
				Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] { "!! SetMyProperty failed " + x.ToString() });
				return false;
			}
			finally
			{
				myTemporaryPropertyValuePair = null;
			}
		}

		/// <summary>
		/// Returns false without calling the server when there is no current user or classroom. The
		/// bag holds the property name with a null value, and RemoveState uses it to pick which
		/// property to remove. RemoveState's result is not examined, so true means only that the
		/// call was made; exceptions from it propagate.
		/// </summary>
		public bool RemoveMySTMProperty(string propertyname)
		{
			if ( myUser == null || myClassroom == null )
			{
				return false;
			}

			STM.Objects.PropertyBag myTemporaryPropertyValuePair = new STM.Objects.PropertyBag();

			myTemporaryPropertyValuePair.SetProperty(propertyname, null); 

			commonOperations.RemoveState(myClassroom, myUser, myTemporaryPropertyValuePair);
			
			return true;
		}

		#endregion

		#region Methods

		#region screenTransfer

		/// <summary>
		/// The body is empty, so calling this has no effect.
		/// </summary>
		public void SetScreenControlProperty(IUser sender, string property, string propertyValue)
		{
		}

		/// <summary>
		/// The body is empty, so propertyValue comes back unchanged from what the caller passed in.
		/// </summary>
		public void GetScreenControlProperty(IUser sender, string property, ref string propertyValue)
		{
		}
		#endregion

		#region Vocabularie activity

		/// <summary>
		/// Requires InitVocab to have run first; otherwise myVocab is null and this throws
		/// NullReferenceException.
		/// </summary>
		public void CloseVocabGUI()
		{
			myVocab.CloseForms();			
		}

		/// <summary>
		/// The culture is applied on every call, but the vocabulary object is created only once,
		/// from stateManager.Interface. Later calls only change the culture. The first call must
		/// come while stateManager is still set.
		/// </summary>
		public void InitVocab(string culture)
		{
			VocabActivity.Common.Texts.SetCulture(culture);

			if (myVocab == null)
			{
				myVocab = new VocabActivity.VocabStudentSide(stateManager.Interface);
			}
		}
		#endregion
		
		#endregion

		#endregion


		#region Private

		#region Main thread / initialize

		/// <summary>
		/// The stmThreadLoop guard keeps a second thread from starting while one is flagged as
		/// running. The flag is set before Start, so the run method sees it as true from its first
		/// read. The thread runs at below-normal priority.
		/// </summary>
		private void ThreadStart()
		{
			if (!stmThreadLoop)
			{
				stmThreadLoop = true;
				stmThread = new Thread(new System.Threading.ThreadStart(StateManagerThreadRun));
				stmThread.Name = "STM Connection thread";
				stmThread.Priority = ThreadPriority.BelowNormal;
				stmThread.Start();
			}
		}

		/// <summary>
		/// Clears the loop flag, then waits up to 1000 ms for the thread to end before aborting it.
		/// stmThread is not set to null, but because the flag is now false, ThreadStart can create
		/// a new thread. With no thread, only the flag is cleared.
		/// </summary>
		private void ThreadStop()
		{
			stmThreadLoop = false;
			if (stmThread != null && !stmThread.Join(1000))
			{
				stmThread.Abort();
			}
		}

		/// <summary>
		/// The getter casts the whole bit word to the enum, so it can return a mix of several flags
		/// rather than one named value.
		/// </summary>
		private stmConnectionThreadStatusType threadStatus
		{
			get
			{
				return ((stmConnectionThreadStatusType)stmThreadStatus);
			}
			set
			{	// set flag specific bit
				// The setter ORs bits in, so assigning never clears a bit. Example: status 0b0001
				// set with a value of 0b0100 becomes 0b0101. To clear one flag, resetThreadStatus
				// ANDs with uint.MaxValue XOR the flag: clearing 0b0100 from 0b0101 leaves 0b0001.
				// initThreadStatus clears every bit at once.
				stmThreadStatus |= (uint)value;
			}
		}
	
	
		/// <summary>
		/// This function is used to reset the status of the status variable.
		/// </summary>
		private void initThreadStatus()
		{
			stmThreadStatus = 0x0;
		}
	
		/// <summary>
		/// This function is used when resetting the status of the status variable.
		/// </summary> 
		private void resetThreadStatus(stmConnectionThreadStatusType type)
		{
			// reset flag specific bit
			stmThreadStatus &= (uint.MaxValue ^ (uint)type);
		}

		#endregion

		#endregion
	}
}

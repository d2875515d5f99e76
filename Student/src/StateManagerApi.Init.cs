/*
 * Runs the student client's connection steps and wires it to the state manager. The connect, login
 * and join steps each run a precondition check through preCLJ and then set threadStatus so the
 * main thread can see the step has ended. Disconnect re-enables devices that were turned off
 * during the run. Logout resets the status flags that match the log-off reason. The tutor lookup
 * reads the classroom's Tutor property, and the tutor counts only if that user is also in the
 * classroom's user list. initializeStateManager creates and initializes the StateManager and
 * caches its operation and event interfaces in fields. After that it subscribes handlers to the
 * state-manager events, the user, session and classroom property hooks, and the events of each
 * operations object.
 */
#region Using directives
using static Logger.LoggerClient;
using STM;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using STM.Helper.Client;

#endregion

namespace StudentApplication
{
    public partial class StateManagerApi
    {
        #region Thread Methods

        /// <summary>
        /// Connect step. A failed precondition is only logged and does not stop the step, so
        /// threadStatus becomes Connect whether or not preCLJ succeeded.
        /// </summary>
        void connect()
        {
            // preCLJ takes the step being run, so the same check routine serves connect, login and
            // join.
            if (!preCLJ(preConnectLoginJoinTypes.connect))
            {
                Log.LogError(logIdPrefix + "_error", "StateManagerApi connect: preconfition fail.");
            }
            // The main thread learns from this value that the step is over, not whether it
            // succeeded; setting it even after a failed precondition stops the main thread from
            // waiting on this step.
            threadStatus = stmConnectionThreadStatusType.Connect; // Indicate in main thread that connect has finished
        }

        /// <summary>
        /// Undoes run-time device disabling by re-enabling every recorded device path, then empties
        /// the record so the same paths are not enabled again on a later disconnect.
        /// </summary>
        void disconnect()
        {
            foreach (string path in devicesDisabledDuringRunTime)
            {
                // Null and empty entries are skipped, but a path made only of spaces is still
                // passed to DriverState.Enable.
                if (path != null && path != "")
                {
                    DriverState.Enable(path);
                }
            }
            // The list is cleared once, after the foreach has finished, because the loop is still
            // enumerating this collection while it runs.
            devicesDisabledDuringRunTime.Clear();
            threadStatus = stmConnectionThreadStatusType.Disconnect; // Indicate in main thread that disconnect has finished
        }

        /// <summary>
        /// Login step, built like connect: the precondition result is only logged, and threadStatus
        /// is set to Login either way.
        /// </summary>
        void login()
        {
            if (!preCLJ(preConnectLoginJoinTypes.login))
            {
                Log.LogError(logIdPrefix + "_error", "StateManagerApi login: preconfition fail.");
            }
            threadStatus = stmConnectionThreadStatusType.Login; // Indicate in main thread that login has finished
        }

        /// <summary>
        /// Chooses which status flags to reset from the log-off reason. A connection failure or a
        /// session logoff resets connect, login and join, so the whole sequence must run again. A
        /// join failure resets only join and keeps connect and login. A classroom change resets
        /// nothing and signals ContextChange instead. Any other LogOffType value leaves the state
        /// unchanged.
        /// </summary>
        void logout(LogOffType type)
        {
            switch (type)
            {
                case LogOffType.ConnectionFailure:
                case LogOffType.SessionLogoff:
                    // Resetting all three flags means that a lost connection also invalidates the
                    // earlier login and join.
                    resetThreadStatus(stmConnectionThreadStatusType.Connect);
                    resetThreadStatus(stmConnectionThreadStatusType.Login); 
                    resetThreadStatus(stmConnectionThreadStatusType.Join);
                    break;
                case LogOffType.JoinFailure:
                    // Only the join flag is cleared, so a rejoin can reuse the existing connection
                    // and login.
                    resetThreadStatus(stmConnectionThreadStatusType.Join);
                    break;
                case LogOffType.ClassroomChange:
                    // The main thread is told the classroom context changed; the connect, login
                    // and join flags stay as they were.
                    threadStatus = stmConnectionThreadStatusType.ContextChange;
                    break;
            }
        }

        /// <summary>
        /// Join step, built like connect and login: a failed precondition is logged and
        /// threadStatus is still set to Join.
        /// </summary>
        void join()
        {
            if (!preCLJ(preConnectLoginJoinTypes.join))
            {
                Log.LogError(logIdPrefix + "_error", "StateManagerApi join: preconfition fail.");
            }
            threadStatus = stmConnectionThreadStatusType.Join;
        }

        /// <summary>
        /// Returns the classroom's tutor, or null. A user is returned only when the Tutor property
        /// can be read, holds a non-null value and that user appears in myClassroom's user list.
        /// </summary>
        private IUser isThereTutor()
        {
            object value = null;
            // myClassroom is passed by ref, so this call can replace the field. The bool result
            // decides whether value is used at all.
            if (cdApi.GetClassroomProperty(ref myClassroom, CommonDataApi.ClassroomProperty.Tutor,
                ref value))
            {
                // The direct cast accepts null but throws InvalidCastException if the property
                // holds a non-null value that is not an IUser.
                IUser user = (IUser)value;
                if (user != null)
                {
                    // This is logged whenever the property holds a user, even if userInClassroom
                    // then rejects that user.
                    Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi isThereTutor: Tutor-property exists in classroom.");
                    if (userInClassroom(user))
                    {
                        return user;
                    }
                }
            }
            // Null covers a failed read, an empty property and a tutor who is not in the user
            // list.
            return null;
        }

        /// <summary>
        /// Is user in classroom.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool userInClassroom(IUser user)
        {
            // A null user or a missing classroom counts as not present, so the list is never
            // scanned in those cases.
            if (user == null)
            {
                return false;
            }
            if (myClassroom == null)
            {
                return false;
            }
            // Scans the user list by index and stops at the first match. Count is read again on
            // each pass, so no match costs a full pass over the list.
            for (int i = 0; i < myClassroom.UserListInterface.Count; i++)
            {
                IUser u = myClassroom.UserListInterface.GetUserInterface(i);
                // Null entries are skipped. A match is decided by the Equals of the list entry, so
                // the result depends on how IUser implements equality.
                if (u != null && u.Equals(user))
                {
                    Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi userInClassroom: Tutor-user is in classroom.");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the tutor again and stores the result in Tutor; a UI notification is raised
        /// only when a tutor was found.
        /// </summary>
        private void findAndInformAboutMyTutor()
        {
            // When no tutor is found, null is assigned, which replaces any tutor stored earlier.
            Tutor = isThereTutor();

            // The check reads the myTutor field and not the Tutor property, so the notification
            // depends on the assignment above leaving myTutor non-null.
            if (myTutor != null)
            {
                Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi findAndInformAboutMyTutor: There is a Tutor:" + myTutor.ToString());
                Log.LogInformation(logIdPrefix + "_event", " StateManagerApi findAndInformAboutMyTutor: There is a Tutor:" + myTutor.ToString());
                Log.LogError(logIdPrefix + "_error", "StateManagerApi findAndInformAboutMyTutor: There is a Tutor:" + myTutor.ToString());
                // The UI receives the Tutor event with true only when a tutor exists; when none
                // exists, no event of any kind is sent.
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Tutor, true));
            }
        }

        private void findAndInformAboutAnyTutor()
        {
        }


        #endregion // Thread Methods

        #region StateManagerEvents

        /// <summary>
        /// Builds and hooks up the state manager for the given form. If anything inside the try
        /// throws, the exception is logged and rethrown, so a caller that gets a return value
        /// always gets true.
        /// </summary>
        private bool initializeStateManager(Form form)
        {
            bool ret = true;

            // The try covers only creating the manager, initializing it and caching its
            // interfaces; the subscriptions below run after the try has succeeded.
            try
            {
                
                Log.LogInformation(logIdPrefix + "_action", "  StateManager Enter initializeStateManager");
                Log.LogInformation(logIdPrefix + "_action", "  StateManager Enter initializeStateManager ToggleLogWriteApi");
                
                // Logging is switched to the current logging setting before the state manager is
                // created, so its startup messages already follow that setting.
                ToggleLogWriteApi(logging);
                Log.LogInformation(logIdPrefix + "_action", "  StateManager Exir initializeStateManager ToggleLogWriteApi");

                Log.LogInformation(logIdPrefix + "_action", "  StateManager Enter initializeStateManager new STM.StateManager");
                // Initialize STM
                stateManager = new StateManager();

                Log.LogInformation(logIdPrefix + "_action", "  StateManager Exit initializeStateManager new STM.StateManager");
                Log.LogInformation(logIdPrefix + "_action", "  StateManager Enter initializeStateManager stateManager.Inititialize()");
                // Initialize must run before Interface and the operations properties are read
                // below, because the cached fields are filled from the initialized manager.
                stateManager.Initialize(form);
                Log.LogInformation(logIdPrefix + "_action", "  StateManager Exit initializeStateManager stateManager.Inititialize()");

                // Interface
                iStateManager = stateManager.Interface;
                // These cached operations objects are the fields that the event wiring below and
                // other handlers use later.
                commonOperations = stateManager.CommonOperations;
                audioOperations = stateManager.AudioOperations;
                screenOperations = stateManager.ScreenOperations;

                // Events
                iStateManagerEvents = iStateManager.Events;
                // Each operations object is dereferenced here to read Events, so a null object
                // throws NullReferenceException into the catch below, where it is rethrown.
                iCommonEvents = commonOperations.Events;
                iAudioEventHandler = audioOperations.Events;
                iScreenEvents = screenOperations.Events;
                iPlayerOperations = stateManager.PlayerOperations;
                iPlayerEvents = iPlayerOperations.Events;
                iMixerOperations = stateManager.MixerOperations;
                iMixerEvents = iMixerOperations.Events;

                // Events are calculated each period, otherwise there will be to much traffic
                // (if default)
                if (audioOperations != null)
                {
                    // AUDIO_EVENT_INTERVAL is set before the audio-level handler is subscribed
                    // further down, so the handler starts at this rate.
                    audioOperations.AudioLevelInterval = AUDIO_EVENT_INTERVAL;
                }
                // The second group of interfaces is cached the same way. iUpdateEvents and
                // iWorkstationEvents are read from their operations objects right after those are
                // fetched.
                iWorkstationOperations = stateManager.WorkstationOperations;
                iWhiteboardOperations = stateManager.WhiteboardOperations;
                iAudioOperations = stateManager.AudioOperations;
                iUpdateOperations = stateManager.UpdateOperations;
                iUpdateEvents = iUpdateOperations.Events;
                iWorkstationEvents = iWorkstationOperations.Events;
                iFileOperations = stateManager.FileOperations;
                iFileEvents = iFileOperations.Events;

                Log.LogInformation(logIdPrefix + "_action", "  StateManager Exit initializeStateManager");

            }
            catch
            {
                // The bare throw rethrows the original exception with its stack trace. Because of
                // it, none of the subscriptions below are made when initialization fails.
                Log.LogError(logIdPrefix + "_error", "initializeStateManager");
                ret = false;
                throw;
            }

            // Classroom changed ?
            if (iStateManagerEvents != null)
            {
                // Four classroom-level notifications (change, session change, state change and
                // user change) each get their own handler.
                iStateManagerEvents.eventClassRoomChanged += StateManagerEvents_eventClassroomChanged;
                iStateManagerEvents.eventClassRoomSessionChanged += StateManagerEvents_eventClassroomSessionChanged;
                iStateManagerEvents.eventClassRoomStateChanged += StateManagerEvents_eventClassroomStateChanged;
                iStateManagerEvents.eventClassRoomUserChanged += StateManagerEvents_eventClassroomUserChanged;

                // Communication event
                iStateManagerEvents.eventConnected += StateManagerEvents_eventConnected;
                // Disconnect, timeout and internal-exception events are subscribed together with
                // connect, so communication problems all reach this class.
                iStateManagerEvents.eventDisconnected += StateManagerEvents_eventDisconnected;
                // iStateManagerEvents was assigned from iStateManager.Events, so this subscription
                // goes to the object returned by that same property.
                iStateManager.Events.eventConnectionTimeout += StateManagerEvents_eventConnectionTimeout;
                iStateManagerEvents.eventInternalException += StateManagerEvents_eventInternalException;

                // Login event
                iStateManagerEvents.eventLoginStatusChanged += StateManagerEvents_eventLogOnStatusChanged;

                // Session events
                iStateManagerEvents.eventSessionUserChanged += StateManagerEvents_eventSessionUserChanged;

                // List recieved events
                iStateManagerEvents.eventClassRoomListReceived += iStateManagerEvents_eventClassRoomListReceived;
                // The classroom-list and session-user-list arrivals have separate handlers.
                iStateManagerEvents.eventSessionUserListReceived += iStateManagerEvents_eventSessionUserListReceived;

                // Subscribes the handler for the version-mismatch event, which the event name
                // spells as "Uncombatible".
                iStateManagerEvents.eventUncombatibleVersion += iStateManagerEvents_eventUncombatibleVersion;

            }

            // User properties have been changed
            // user attributes (server/from user)
            if (iStateManager != null)
            {
                // HookProperty links a property path to a handler. Most paths come from
                // cdApi.GetProperty, while some below are literal strings that bypass cdApi and
                // must exactly match the stored property names.
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ClassroomPosition), ClassroomPositionUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.Name), NameUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.HelpStatus), HelpStatusUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.IsHidden), IsHiddenUserPropertyChanged);
                // The screen-transfer path and the literal "VoipShare" both go to
                // ModelStudentUserPropertyChanged, so that handler is reached for two different
                // properties.
                iStateManager.Events.HookProperty(Names.Screen.Transfer._Path, ModelStudentUserPropertyChanged);
                iStateManager.Events.HookProperty("VoipShare", ModelStudentUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerMonitorInput), MixerMonitorInputPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.LockKeyboard), LockKeyboardUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.LockMouse), LockMouseUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.LockScreen), LockScreenUserPropertyChanged);
                // The lock-device path is joined with "*", so one hook covers every device entry
                // below that path.
                iStateManager.Events.HookProperty(Names.Concat(Names.Workstation._LockDevice, "*"), DriverStateChangeUserPropertyChanged);
                iStateManager.Events.HookProperty(Names.Workstation.LockVoiceInsert._Path, LockVoiceInsertUserPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.TestResponse), TestResponseUserPropertyChanged);
                // Chat
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ChatOpen), ChatOpenUserPropertyChanged);
                // Level
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerMicrophoneRecordingVolume), MixerMicrophoneRecordingVolumePropertyChanged);
                // The microphone and wave-out mix recording volumes each have their own handler.
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.MixerWaveOutMixRecordingVolume), MixerWaveOutMixRecordingVolumePropertyChanged);

                // FOLLOW
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.FollowStatus), FollowStatusUserPropertyChanged);

                // Service control start/stop in student
                iStateManager.Events.HookProperty((cdApi.GetProperty(CommonDataApi.UserProperty.ServiceControlStart)), ServiceControlStartUserPropertyChanged);
                // Service start and stop are two separate properties with two handlers, not one
                // toggled value.
                iStateManager.Events.HookProperty((cdApi.GetProperty(CommonDataApi.UserProperty.ServiceControlStop)), ServiceControlStopUserPropertyChanged);

                // VoIP recording
                iStateManager.Events.HookProperty("action_record_voip", ActionRecordVoipUserPropertyChanged);
            
                // Phone system monitoring mode, Normal, Listen
                iStateManager.Events.HookProperty("phonesystem_monitor_mode", ActionPhoneSystemMonitorModeChanged);

                // classroom records
                iStateManager.Events.HookProperty("AudioSettings", AudioSettingsChanged);

                // autoanswer
                iStateManager.Events.HookProperty("TelephoneAutoAnswer", TelephoneAutoAnswerChanged);

                // record screen
                iStateManager.Events.HookProperty("RecordScreen", RecordScreenChanged);


                // Share names (for recording)
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameClassroom), ShareNameClassroomPropertyChanged);
                // Share names are hooked at the classroom, session and user levels, and each level
                // has its own handler.
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameSession), ShareNameSessionPropertyChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ShareNameUser), ShareNameUserPropertyChanged);

                // Player Collect command
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.PlayerCollectCommand), PlayerCollectCommandPropertyChanged);

                // Classroom to join
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.ClassroomNameIWantToJoin), ClassroomNameIWantToJoinPropertyChanged);

                // Student type
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.UserType), UserTypeUserPropertyChanged);

                // Student handouts
                iStateManager.Events.HookProperty(Names.Concat(Names.Workstation.Handouts._Path, Names.Wildcards._Any), HandoutPropertyChanged);

                // Student homework
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.Homework), HomeworkFolderUserPropertyChanged);

                // Player is locked
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.PlayerLocked), PlayerLockedUserPropertyChanged);

                // QueryView exists
                iStateManager.Events.HookProperty("PollQuery/ViewExists", PollQueryViewExistsPropertyChanged);

                // Texts to student
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.UserProperty.TutorMessageText), TutorMessageCommandUserPropertyChanged);

                // APExam property
                iStateManager.Events.HookProperty("Activities/APExam/Message", APExamIDRequestUserPropertyChanged);

            }

            // Session properties
            if (iStateManager != null)
            {
                // activity id                
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityId), ActivityIdSessionPropertyChanged);
                // activity state
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityState), ActivityStateSessionPropertyChanged);
                // record mode
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ActivityRecordMode), ActivityRecordModeSessionPropertyChanged);
                // chat
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.ChatEnabled), ChatEnabledSessionPropertyChanged);
                // label
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.Label), LabelSessionPropertyChanged);

                // folder
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.Folder), FolderSessionPropertyChanged);

                // playerfile
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.PlayerFileFileInfo), PlayerFileFileInfoSessionPropertyChanged);

                // activitystate, in session-folder it indicated if session is started or stopped,
                // for example if tutor media is stopped, students are stopped, timer is based on this, otherwise student can "cheat" the timer by
                // pressing box that starts and stop media
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.SessionProperty.SessionState), SessionStateSessionPropertyChanged);

                // UI lock mode
                iStateManager.Events.HookProperty("UserInterface/LockMode", UILockModeSessionPropertyChanged);

                // activity timer
                iStateManager.Events.HookProperty("activitytimer", ActivityTimerSessionPropertyChanged);

            }

            // Classroom properties are changed
            if (iStateManager != null)
            {
                // Classroom chat
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ChatEnabled), ChatEnabledClassroomPropertyChanged);

                // module information
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ModuleInfo), ModuleInfoClassroomPropertyChanged);

                // product info id
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ProductInfoId), ProductIdInfoClassroomPropertyChanged);

                // software update
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.SoftwareUpdateFileAndPath), SoftwareUpdateFileAndPathPropertyChanged);

                // Tutor location 
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.Tutor), TutorClassroomPropertyChanged);

                // Classroom feedback
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.FeedbackEnabled), FeedbackEnabledClassroomPropertyChanged);

                // ScreenFullScreen
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ScreenFullScreen), ScreenFullScreenClassroomPropertyChanged);

                // ScreenStayOnTop
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.ScreenStayOnTop), ScreenStayOnTopClassroomPropertyChanged);

                // DRM key list updates ("Pictures/Data")
                iStateManager.Events.HookProperty("Pictures/Data", DRMKeyListUpdated);

                // TTS settings
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_Voice), TTSVoiceChanged);
                // Each TTS setting is hooked separately, so a change to one setting calls only its
                // own handler.
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_SpeechRate), TTSSpeechRateChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_AutomaticBookmarks), TTSBookmarksChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_AutomaticSubtitles), TTSSubtitlesChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_Beep), TTSBeepChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_Silence), TTSSilenceChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.TTS_SilenceLengthRatio), TTSSilenceLengthRatioChanged);
                // The pronunciation feature and license properties are hooked as classroom
                // properties together with the TTS settings.
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.PronounceClientFeature), PronounceClientFeatureChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.PronounceLicName), PronounceLicNameChanged);
                iStateManager.Events.HookProperty(cdApi.GetProperty(CommonDataApi.ClassroomProperty.PronounceLicHolder), PronounceLicHolderChanged);
            }

            // Common events
            if (iCommonEvents != null)
            {
                
                // The classroom, session and user objects each have a handler that runs when that
                // object is received.
                iCommonEvents.eventClassRoomObjectReceived += CommonEvents_eventClassRoomObjectReceived;
                iCommonEvents.eventSessionObjectReceived += CommonEvents_eventSessionObjectReceived;
                iCommonEvents.eventUserObjectReceived += CommonEvents_eventUserObjectReceived;

                // License notifications arrive through the common events, not through the
                // state-manager events.
                iCommonEvents.eventLicense += iCommonEvents_eventLicense;

            }


            // Audio events (AudioLevel)
            if (iAudioEventHandler != null)
            {
                // The audio-level handler is called at the AudioLevelInterval set during
                // initialization.
                iAudioEventHandler.eventAudioLevel += iAudioEventHandler_eventAudioLevel;
            }

            // Player events (timeline and windows)
            if (iPlayerEvents != null)
            {
                // The three player callbacks (annotation, generic event and timeline info) are
                // subscribed separately.
                iPlayerEvents.eventPlayerAnnotationCallback += iPlayerEvents_eventPlayerAnnotationCallback;
                iPlayerEvents.eventPlayerEventCallback += iPlayerEvents_eventPlayerEventCallback;
                iPlayerEvents.eventPlayerTimelineInfo += iPlayerEvents_eventPlayerTimelineInfo;
            }

            // Mixer events
            if (iMixerEvents != null)
            {
                // The mixer volume, sidetone and audio-device events each have their own handler.
                iMixerEvents.eventMixerVolumeChanged += iMixerEvents_eventMixerVolumeChanged;
                iMixerEvents.eventMixerSidetoneChanged += iMixerEvents_eventMixerSidetoneChanged;
                iMixerEvents.eventMixerAudioDeviceEventOccured += iMixerEvents_eventMixerAudioDeviceEventOccured;
            }

            // Screen Transfer events
            if (iScreenEvents != null)
            {
                // Remote-control start is wrapped in an STMRemoteControlStart delegate around the
                // screen-transfer start handler, so both events run the same code.
                iScreenEvents.eventRemoteControlStart += new STMRemoteControlStart(iScreenEvents_eventScreenTransferStart);
                iScreenEvents.eventScreenTransferStart += iScreenEvents_eventScreenTransferStart;
                iScreenEvents.eventScreenTransferStop += iScreenEvents_eventScreenTransferStop;

                // screen record events
                iScreenEvents.eventScreenRecordStart += iScreenEvents_eventScreenRecordStart;
                // Screen-record start and stop are subscribed apart from transfer start and stop.
                iScreenEvents.eventScreenRecordStop += iScreenEvents_eventScreenRecordStop;
            }

            // Update events
            if (iUpdateEvents != null)
            {
                // The three stages of an update transfer (started, finished and error) have
                // separate handlers.
                iUpdateEvents.eventUpdateTransferStarted += iUpdateEvents_eventUpdateTransferStarted;
                iUpdateEvents.eventUpdateTransferFinished += iUpdateEvents_eventUpdateTransferFinished;
                iUpdateEvents.eventUpdateTransferError += iUpdateEvents_eventUpdateTransferError;
            }

            // File events
            if (iFileEvents != null)
            {
                // File list, share list, start of send and receive, and folder updates all come
                // from the file events.
                iFileEvents.eventFileListReceived += iFileEvents_eventFileListReceived;
                iFileEvents.eventFileStartReceive += iFileEvents_eventFileStartReceive;
                iFileEvents.eventFileStartSend += iFileEvents_eventFileStartSend;                
                iFileEvents.eventShareListReceived += iFileEvents_eventShareListReceived;
                iFileEvents.eventFolderUpdated += iFileEvents_eventFolderUpdated;
            }

            // Workstation events
            if (iWorkstationEvents != null)
            {
                // Lock-window creation and keyboard-driver errors come from the workstation
                // events.
                iWorkstationEvents.eventLockWindowCreating += STMLockWindowCreating;
                iWorkstationEvents.eventKeyboardDriverError += iKeyboardEvents_eventKeyboardDriverError;
            }
            // On this path ret is still true, because the only place it is set to false is
            // followed by a rethrow.
            return ret;
        }
        #endregion // StateManagerEvents
    }
}

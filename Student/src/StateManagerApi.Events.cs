/*
 * Routes callbacks from the state manager, round-table conferences, media player, mixer, screen
 * transfer and per-user state properties into the application's own UI events, such as
 * UserInterfaceNotifyEvents, UserMessageEvents, SessionMessageEvents, ScreenEvent and the mixer
 * and player events. Most handlers first filter by the shared fields myUser, myClassroom and
 * mySession, so that only traffic for the local student, classroom or session reaches the UI.
 * StateManagerEvents_eventConnected sets myUser and creates the poll client and RoundTable. Until
 * it runs, the user-property handlers return early, and AskForFloor has no round table to call.
 * Conferences reported by the round table get their participant and chat events subscribed as they
 * are added. Each event is forwarded with its payload largely unchanged.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Globalization;

using NCommon;
using STM;
using STM.Objects;
using STM.Enums;
using STM.Events;
using ScreenTransfer;
using MixerControl;
using PollQuery;
using RoundTableLogic;

namespace StudentApplication
{
    /// <summary>User interface class for StateManager</summary>
    public partial class StateManagerApi
    {
        #region StateManager event handlers
        private void StateManagerEvents_eventConnected(IUser user, bool reconnected)
        {
            // If writing to the log throws, the catch logs an error and rethrows, so the handler
            // stops before it changes any state.
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventConnected");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventConnected this.eventLog.WriteLine");
                throw;
            }

            // myUser is the identity that the property-changed handlers compare against; until it
            // is set they log "My user is null!" and return.
            myUser = user;
            Connected = true;

            // Create poll query mdi window control
            if (null == this.myPoll)
            {
                // The null check creates the poll client only once per instance, even if the
                // connected event fires again.
                myPoll = new PollQuery.Client(
                    stateManager,
                    new Point(-1000, -1000) //The pollquery control will by this way always be offscreen
                    );
            }
            
            // Create roundtable logic instance
            if (null == roundTable)
            {
                // Creating the round table and subscribing to its conference events inside the
                // null check attaches Conferences_OnConferenceChanged at most once, including on a
                // reconnect.
                roundTable = new RoundTable(stateManager.Interface);
                roundTable.Conferences.OnConferenceChanged += new ConferenceChanged(Conferences_OnConferenceChanged);
            }

            // The same user text is written to the action, event and error logs.
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "  StateManagerEvents_eventConnected IUser:" + user.ToString());
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "StateManagerEvents_eventConnected IUser:" + user.ToString());
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerApi StateManagerEvents_eventConnected IUser:" + user.ToString());

            // The UI is notified last, so listeners reacting to ConnectedStateManager already find
            // myUser, Connected, the poll client and the round table set.
            UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.ConnectedStateManager));
        }

        /// <summary>
        /// A true argument sends a floor request through the round table and false withdraws it.
        /// roundTable is assigned only in StateManagerEvents_eventConnected, so a call made before
        /// that connection dereferences null and throws NullReferenceException.
        /// </summary>
        public void AskForFloor(bool bRequest)
        {
            if (bRequest == true)
            {
                roundTable.AskForFloor();
            }
            else
            {
                roundTable.CancelAskForFloor();
            }
        }

        /// <summary>
        /// An added conference is reported to the UI and then gets five handlers attached, so
        /// participant joins and leaves, role and audio-mode changes, chat messages and chat
        /// enabling are forwarded. A removed conference is only reported.
        /// </summary>
        void Conferences_OnConferenceChanged(object sender, ConferenceChangedEventArgs e)
        {
            if (e.Added)
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableConferenceCreated, myUser, e.Conference));
                e.Conference.OnParticipantChanged += new ParticipantChanged(Conference_OnParticipantChanged);
                e.Conference.OnParticipantRoleChanged += new ParticipantRoleChanged(Conference_OnParticipantRoleChanged);
                e.Conference.OnParticipantAudioModeChanged += new ParticipantAudioModeChanged(Conference_OnParticipantAudioModeChanged);
                e.Conference.OnChatMessageReceived += new ChatMessageReceived(Conference_OnChatMessageReceived);
                e.Conference.OnChatEnabledChanged += new ChatEnabledChanged(Conference_OnChatEnabledChanged);
            }
            else
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableConferenceRemoved, myUser, e.Conference));
            }
        }

        void Conference_OnChatEnabledChanged(object sender, ChatEnabledChangedEventArgs e)
        {
            // Passes the conference's new chat-enabled flag to the UI as the message payload.
            UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableChatEnabledChanged, myUser, e.Enabled));
        }

        void Conference_OnChatMessageReceived(object sender, ChatMessageEventArgs e)
        {
            // The chat text is the sender's "name" state-list property, then "> ", then the
            // message. For example, a participant named Ann sending "hi" produces "Ann> hi". A
            // null name gives "> hi", and a non-string name makes the cast throw.
            UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableChatMessageReceived, myUser, ((string)e.Participant.User.StateListInterface.GetProperty("name")) + "> " + e.Message));
        }

        void Conference_OnParticipantAudioModeChanged(object sender, ParticipantAudioModeChangedEventArgs e)
        {
            UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableParticipantAudioModeChanged, myUser, e.Participant));
        }

        void Conference_OnParticipantRoleChanged(object sender, ParticipantRoleChangedEventArgs e)
        {
            // The participant object is forwarded as it is, and the UI reads the new role from it.
            UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RountTableParticipantRoleChanged, myUser, e.Participant));
        }

        void Conference_OnParticipantChanged(object sender, ParticipantChangedEventArgs e)
        {
            // The Added flag chooses between the joined and left UI events; the participant is
            // passed along in both cases.
            if (e.Added)
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableParticipantJoined, myUser, e.Participant));
            }
            else
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.RoundTableParticipantLeft, myUser, e.Participant));
            }
        }

        /// <summary>
        /// Only logs the exception text, to the event log and the error log. Nothing is raised to
        /// the UI, and the exception does not travel further unless logging itself fails.
        /// </summary>
        private void StateManagerEvents_eventInternalException(Exception exception)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventInternalException");
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "    exception:" + exception.ToString());
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", " StateManagerEvents_eventInternalException:" + exception.ToString());
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventInternalException this.eventLog.WriteLine");
                throw;
            }
        }

        private void StateManagerEvents_eventLogOnStatusChanged(LoginStatus logOnStatus)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventLogOnStatusChanged");
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "    login status:" + logOnStatus.ToString());
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventLogOnStatusChanged this.eventLog.WriteLine");
                throw;
            }

            // Only LoginStatus.Started triggers join(). Initializing, Initialized and any other
            // status only produce the log lines above.
            switch (logOnStatus)
            {
                case LoginStatus.Started:
                    join();
                    break;
                case LoginStatus.Initializing:
                case LoginStatus.Initialized:
                    break;
            }
        }

        private void StateManagerEvents_eventSessionUserChanged(IClassRoom classroom, ISession session, IUser user, StateOperation operation)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventSessionUserChanged operation:" + operation.ToString());
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventSessionUserChanged this.eventLog.WriteLine");
                throw;
            }

            // Changes that concern the local user are skipped. While myUser is still null, every
            // change passes this filter.
            if (myUser == null || !myUser.Equals(user))
            {
                // getGroup decides whether the change belongs to the main session or a discussion
                // group; for any other result no UI event is raised.
                switch (getGroup(session))
                {
                    case GroupType.Session:
                        UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.UserInSessionChanged));
                        break;
                    case GroupType.DiscussionGroup:
                        UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.UserInDiscussionGroupChanged));
                        break;
                }
            }
        }

        private void StateManagerEvents_eventServerVersion(IVersionInfo versionInfo)
        {
            try
            {
                // Only Major, Minor and Build are logged; nothing is checked or raised to the UI.
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--StateManagerEvents_eventServerVersion Major:" + versionInfo.Major.ToString() + " Minor:" + versionInfo.Minor.ToString() + " Build:" + versionInfo.Build.ToString());
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "StateManagerEvents_eventServerVersion this.eventLog.WriteLine");
                throw;
            }
        }

        private void iStateManagerEvents_eventClassRoomListReceived(IClassRoomList classroomList)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iStateManagerEvents_eventClassRoomListReceived");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "iStateManagerEvents_eventClassRoomListReceived this.eventLog.WriteLine");
                throw;
            }

            // A null or empty classroom list returns without a TutorListQueryResult, so the UI
            // gets no answer in that case.
            if (classroomList == null) return;
            if (classroomList.Count < 1) return;

            IClassRoom classroom;
            IUserList userList;
            IUser user;
            object value;
            
            // The array has one slot per classroom, at the same index as in classroomList. A slot
            // stays null when its classroom is null or has no user whose UserType equals Tutor.
            // For example, with three classrooms where only the second has a tutor, the result is
            // [null, item, null].
            ClassroomItem[] classItem = new ClassroomItem[classroomList.Count];
            
            for(int i = 0; i < classroomList.Count; i++)
            {
                classroom = classroomList.GetClassRoomInterface(i);
                if (classroom != null)
                {
                    userList = classroom.UserListInterface;
                    if (userList != null)
                    {
                        for (int j = 0; j < userList.Count; j++)
                        {
                            user = userList.GetUserInterface(j);
                            if (user != null)
                            {
                                value = null;
                                // The property read must succeed and return a non-null value
                                // before Equals runs; Equals compares the boxed result with
                                // UserType.Tutor.
                                if (cdApi.GetUserProperty(user, CommonDataApi.UserProperty.UserType, ref value) && value != null)
                                    if (value.Equals(UserType.Tutor))
                                    {
                                        // value is reused for the name and reset first, so a
                                        // failed name read leaves null, and (string)null gives a
                                        // null tutor name.
                                        value = null;
                                        cdApi.GetUserProperty(user, CommonDataApi.UserProperty.Name, ref value);
                                        object layoutName = null;
                                        // The layout name is read for each tutor found, with the
                                        // classroom passed by reference as the API requires.
                                        cdApi.GetClassroomProperty(ref classroom, CommonDataApi.ClassroomProperty.LayoutName, ref layoutName);
                                        // If a classroom has several tutors, each one overwrites
                                        // the slot, so the last tutor in user-list order is kept.
                                        classItem[i] = new ClassroomItem(
                                            classroom.Name,
                                            (string)value,
                                            (string)layoutName
                                            );
                                    }
                            }
                        }
                    }
                }
            }

            // The whole array, including any null slots, goes to the UI in one notification.
            UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.TutorListQueryResult, classItem));
        }

        private void iStateManagerEvents_eventSessionUserListReceived(IClassRoom classroom, ISession session, IUserList userList)
        {
            GroupType group = GroupType.None;

            // Only the classroom is compared with myClassroom. mySession just has to be non-null,
            // and the incoming session is then classified by getGroup.
            if (myClassroom == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " My classroom is null!");
                return;
            }

            if (!classroom.Equals(myClassroom))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " Not my classroom!");
                return;
            }

            if (mySession == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " My session is null!");
                return;
            }

            group = getGroup(session);
            if (group == GroupType.None) return;

            // A null or empty user list ends here silently, so the UI gets no update listing zero
            // users.
            if (userList == null)
            {
                return;
            }
            if (userList.Count < 1)
            {
                return;
            }

            string[] userNames = new string[userList.Count];

            for(int i =0; i < userList.Count; i++)
            {
                // The name property key comes from cdApi, and names keep the user-list order; a
                // null user interface at any index would throw here.
                userNames[i] = (string)userList.GetUserInterface(i).StateListInterface.GetProperty(cdApi.GetProperty(CommonDataApi.UserProperty.Name));
            }

            // GetSession or GetDiscussionGroup is chosen by the group computed above, and the
            // session and its names are sent together.
            switch (group)
            {
                case GroupType.Session:
                    SessionMessageEvents(new UserInterfaceSessionEventArgs(UserInterfaceEvent.GetSession, session, userNames));
                    break;

                case GroupType.DiscussionGroup:
                    SessionMessageEvents(new UserInterfaceSessionEventArgs(UserInterfaceEvent.GetDiscussionGroup, session, userNames));
                    break;
            }
        }

        private void iStateManagerEvents_eventUncombatibleVersion()
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iStateManagerEvents_eventUncombatibleVersion");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "iStateManagerEvents_eventUncombatibleVersion this.eventLog.WriteLine");
                throw;
            }
            // The UI is told about the incompatible server first, and then the error is logged.
            UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.IncompatibleSTM));
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "ERROR: STM : iStateManagerEvents_eventUncombatibleVersion.");
        }

        private void CommonEvents_eventClassRoomObjectReceived(IUser user, IClassRoom classroom, object obj)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--CommonEvents_eventClassRoomObjectReceived");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "CommonEvents_eventClassRoomObjectReceived this.eventLog.WriteLine");
                throw;
            }

            // Objects are forwarded only when a classroom has been set and the event's classroom
            // equals it.
            if (myClassroom == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " My classroom is null!");
                return;
            }

            if (!classroom.Equals(myClassroom))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " Not my classroom!");
                return;
            }

            // Each object is classified by comparing its exact runtime type with the type of a
            // stored template field: chatMessage, userMessage, classroomInfoMessage, message or
            // customMessage. Derived types do not match. These are independent ifs, not else-if,
            // so if two templates share a type, both UI events fire.
            if (obj.GetType().Equals(chatMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.ChatMessage, user, obj));
            }

            if (obj.GetType().Equals(userMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.TutorMessage, user, obj));
            }

            if (obj.GetType().Equals(classroomInfoMessage.GetType()))
            {
                // ClassroomChange is set before the UI event, so listeners already see the flag.
                ClassroomChange = true;
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.ClassroomChange, user, obj));
            }

            if (obj.GetType().Equals(message.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.Message, user, obj));
            }

            if (obj.GetType().Equals(customMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.CustomMessage, user, obj));
            }

            // Raised for every object from this classroom, whether or not a typed UI event was
            // sent above. nullSession stands in for the session argument.
            CommonEvents(new StateManagerCommonEventArgs(CommonEventType.ClassroomObjectReceived, classroom, nullSession, user, obj));
        }

        private void CommonEvents_eventSessionObjectReceived(IUser user, IClassRoom classroom, ISession session, object obj)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--CommonEvents_eventSessionObjectReceived");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "CommonEvents_eventSessionObjectReceived this.eventLog.WriteLine");
                throw;
            }

            // Session objects pass only when mySession is set and equals the event's session; the
            // classroom is not compared here.
            if (mySession == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My session is null!");
                return;
            }

            if (!session.Equals(mySession))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not my session!");
                return;
            }

            // Only chat, tutor and plain messages have typed UI events at session level.
            // Classroom-info and custom objects reach listeners only through the common event
            // below.
            if (obj.GetType().Equals(chatMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.ChatMessage, user, obj));
            }

            if (obj.GetType().Equals(userMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.TutorMessage, user, obj));
            }

            if (obj.GetType().Equals(message.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.Message, user, obj));
            }

            // Raised for every object that passed the session filter.
            CommonEvents(new StateManagerCommonEventArgs(CommonEventType.SessionObjectReceived, classroom, session, user, obj));

        }

        private void CommonEvents_eventUserObjectReceived(IUser user, IClassRoom classroom, object obj)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--CommonEvents_eventUserObjectReceived");
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "CommonEvents_eventUserObjectReceived this.eventLog.WriteLine");
                throw;
            }

            // User-directed objects have no classroom or session filter. Their UI events use the
            // overload that also carries the classroom, and chat messages get no typed event at
            // this level.
            if (obj.GetType().Equals(userMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.TutorMessage, user, classroom, obj));
            }

            if (obj.GetType().Equals(classroomInfoMessage.GetType()))
            {
                // As with classroom objects, the flag is set before the ClassroomChange event is
                // raised.
                ClassroomChange = true;
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.ClassroomChange, user, classroom, obj));
            }

            if (obj.GetType().Equals(message.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.Message, user, classroom, obj));
            }

            if (obj.GetType().Equals(customMessage.GetType()))
            {
                UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.CustomMessage, user, classroom, obj));
            }

            // Always raised after the typed checks, with nullSession as the session.
            CommonEvents(new StateManagerCommonEventArgs(CommonEventType.UserObjectReceived, classroom, nullSession, user, obj));
        }

        /// <summary>Called when master audio level changed
        /// <para>AudioEventType : AudioEventType.AudioLevel</para>
        /// <para>EventArgs : int microphone, int speaker</para>
        /// </summary>
        /// <param name="microphone"></param>
        /// <param name="speaker"></param>
        private void iAudioEventHandler_eventAudioLevel(int microphone, int speaker)
        {
            try
            {
                System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
                numberFormatInfo.NumberDecimalDigits = 0;
            }
            catch (Exception exception)
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "iAudioEventHandler_eventAudioLevel: " + exception.ToString());
                throw;
            }

            // Microphone and speaker levels are passed through as received, with no scaling or
            // range check.
            AudioEventHandler(new UserInterfaceAudioEventArgs(AudioEventType.AudioLevel, microphone, speaker));
        }

        private void iPlayerEvents_eventPlayerTimelineInfo(TimelineInfo info)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iPlayerEvents_eventPlayerTimelineInfo");
            // The timeline info is forwarded unchanged in new event args.
            PlayerTimelineInfoEvents(new PlayerTimelineInfoEventArgs(info));
        }

        private void iPlayerEvents_eventPlayerAnnotationCallback(TAnnotationCallType type, ref IPlayerAnnotation annotation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iPlayerEvents_eventPlayerAnnotationCallback " + type.ToString());
            Logger.LoggerClient.Log.LogInformation("Student_main", "  >>Annot. event: " + type.ToString());

            // The ref parameter is read but never assigned here, so this handler leaves the
            // caller's annotation reference unchanged.
            PlayerAnnotationCallbackEvents(new PlayerAnnotationEventArgs(type, annotation));
        }

        private void iPlayerEvents_eventPlayerEventCallback(TEventCallback type)
        {
            // Every callback type is raised to listeners first. The switch then mirrors some types
            // into state properties on myUser.
            PlayerCallbackEvents(new PlayerCallbackEventArgs(type));

            switch (type)
            {
                case TEventCallback.SB_ERROR:
                    // The error number and text are read at index 0, and the number is cast to
                    // TError for storage and logging.
                    long number = GetPropertyInt(TProperty.ERRNUM, 0);
                    string text = GetPropertyString(TProperty.ERRSTRING, 0);
                    TError errorCode = (TError)number;

                    // Both values are stored on myUser so other parties can see the player error;
                    // this needs myUser to have been set on connect.
                    setProperty(StmProperty.UserPlayerErrorErrorCode, myUser, errorCode);
                    setProperty(StmProperty.UserPlayerErrorErrorText, myUser, text);

                    System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
                    numberFormatInfo.NumberDecimalDigits = 0;
                    Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", "iPlayerEvents_eventPlayerEventCallback Error:" + number.ToString(numberFormatInfo) + " Text:\"" + Convert.ToString(text) + "\" Error:" + errorCode.ToString());

                    // Only these two error numbers raise EmptyProgramTrackSaveFail, carrying the
                    // number and text. Other errors stop after the properties are set and the
                    // error is logged.
                    if (number == 42 || number == 41) // SB_ERROR_PATH_TO_CD, SB_ERROR_PATH
                    {
                        EventsAudio(this, new UserInterfaceAudioEventArgs(AudioEventType.EmptyProgramTrackSaveFail, number, text));
                    }
                    break;
                // These playback-state callbacks are stored as UserPlayerState, so the latest one
                // overwrites the previous one.
                case TEventCallback.SB_CALLBACK_STARTED:
                case TEventCallback.SB_CALLBACK_STOPPED:
                case TEventCallback.SB_CALLBACK_ENDED:
                case TEventCallback.SB_CALLBACK_CLOSED:
                case TEventCallback.TP_PLAYCLICKED:
                case TEventCallback.SB_CALLBACK_BRIGHTNESS_CHANGED:
                case TEventCallback.SB_CALLBACK_CONTRAST_CHANGED:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "  >>Player event: " + type.ToString());
                    setProperty(StmProperty.UserPlayerState, myUser, type);
                    break;

                // File open and close callbacks go into the separate UserPlayerFileState property.
                case TEventCallback.SB_CALLBACK_FILEOPEN:
                case TEventCallback.SB_CALLBACK_FILEOPENNEXT:
                case TEventCallback.SB_CALLBACK_FILECLOSE:
                    setProperty(StmProperty.UserPlayerFileState, myUser, type);
                    break;

                // These file-navigation callbacks, and any type not listed, reach only
                // PlayerCallbackEvents.
                case TEventCallback.SB_CALLBACK_FILECM:
                case TEventCallback.SB_CALLBACK_FILENEXT:
                case TEventCallback.SB_CALLBACK_FILEREW:
                case TEventCallback.SB_CALLBACK_FILEFF:
                case TEventCallback.SB_CALLBACK_FILEEJECT:
                    break;
            }
        }

        private void iMixerEvents_eventMixerVolumeChanged(object sender, object arg)
        {
            // The null check skips forwarding when nothing is subscribed. The payload is cast to
            // VolumeChangedEventArgs, so any other type throws InvalidCastException.
            if (EventsMixerVolume != null)
            {
                EventsMixerVolume(sender, (VolumeChangedEventArgs)arg);
            }
        }

        private void iMixerEvents_eventMixerSidetoneChanged(object sender, object arg)
        {
            Logger.LoggerClient.Log.LogInformation("Student_main", "iMixerEvents_eventMixerSidetoneChanged");

            if (EventsMixerSidetone != null)
            {
                // Same pattern as the volume handler, with the payload cast to
                // SidetoneChangedEventArgs.
                EventsMixerSidetone(sender, (SidetoneChangedEventArgs)arg);
            }
        }

        private void iMixerEvents_eventMixerAudioDeviceEventOccured(object sender, object arg)
        {
            if (EventsMixerAudioDeviceEvent != null)
            {
                // The payload is only cast to the base EventArgs, so any event-args object is
                // accepted.
                EventsMixerAudioDeviceEvent(sender, (EventArgs)arg);
            }
        }

        private void iScreenEvents_eventScreenTransferStart(IUser user, ref ScreenView a_View)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iScreenEvents_eventScreenTransferStart");
            Logger.LoggerClient.Log.LogInformation("Student_main", "--------- STUDENT SCREEN START ----------");

            // The event is raised with a null window so a UI listener can supply the view to use.
            ScreenEventArgs e = new ScreenEventArgs(ScreenEventType.TransferStart, user, null);

            ScreenEvent(e);
            // Whatever e.Window holds after the listeners have run is handed back to the caller
            // through the ref parameter.
            a_View = e.Window;
        }

        private void iScreenEvents_eventScreenTransferStop(IUser user)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iScreenEvents_eventScreenTransferStop");
            // Stop carries only the user, with no window.
            ScreenEvent(new ScreenEventArgs(ScreenEventType.TransferStop, user, null));
        }

        private void iScreenEvents_eventScreenRecordStop(string filename)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iScreenEvents_eventScreenRecordStop");

            // Recording events carry only the file name and use the two-argument ScreenEventArgs
            // constructor.
            ScreenEventArgs e = new ScreenEventArgs(ScreenEventType.RecordingStop, filename);
            ScreenEvent(e);
        }

        private void iScreenEvents_eventScreenRecordStart(string filename)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--iScreenEvents_eventScreenRecordStart");

            ScreenEventArgs e = new ScreenEventArgs(ScreenEventType.RecordingStart, filename);
            ScreenEvent(e);
        }

        private void ClassroomPositionUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList statelistParam, StateOperation operation)
        {
            try
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--ClassroomPositionUserPropertyChanged operation:" + operation.ToString());
            }
            catch
            {
                // The catch only rethrows, so a logging failure propagates unchanged.
                throw;
            }

            if (this.myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            // Position changes for other users are ignored.
            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                return;
            }

            // Only Add is reported, with the value converted through ToString. Remove and any
            // other operation produce nothing.
            if (operation.Equals(StateOperation.Add))
            {
                string index = statelistParam.Value.ToString();
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.ClassroomPosition, index));
            }
        }

        // Notify the user when the user name has changed
        private void NameUserPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--NameUserPropertyChanged operation:" + operation.ToString());

            if (this.myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            // Unlike the other property handlers, a name added for another user is still reported,
            // as OtherStudentName, before returning. The local user's name is reported as Name.
            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                if (operation.Equals(StateOperation.Add))
                {
                    // The value is cast directly to string, so a non-string value throws.
                    string name = (string)statelistParam.Value;
                    UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.OtherStudentName, name));
                }
                return;
            }

            if (operation.Equals(StateOperation.Add))
            {
                string name = (string)statelistParam.Value;
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Name, name));
            }
        }

        // Notify the user when the HelpStatus has changed
        private void HelpStatusUserPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--HelpStatusUserPropertyChanged operation:" + operation.ToString());

            if (this.myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                return;
            }

            // The value is cast to bool, so a non-bool value throws; only Add is reported.
            if (operation.Equals(StateOperation.Add))
            {
                bool status = (bool)statelistParam.Value;
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.HelpStatus, status));
            }
        }

        // Notify the user when the IsHidden status has changed
        private void IsHiddenUserPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--IsHiddenUserPropertyChanged operation:" + operation.ToString());

            if (this.myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                return;
            }

            if (operation.Equals(StateOperation.Add))
            {
                bool hidden = (bool)statelistParam.Value;
                // Hidden is raised only for Add on the local user, with the unboxed flag.
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.Hidden, hidden));
            }
        }

        // Notify the user when the HandoutExists has changed
        private void HandoutPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--STMUserPropertyChangedHandler operation:" + operation.ToString());

            // No user filter applies here, so handout changes for any user are forwarded. Add and
            // Remove both pass the value as text, and other operations are ignored.
            if (operation == StateOperation.Add)
            {
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.HandoutFileAdded, statelistParam.Value.ToString()));
            }
            if (operation == StateOperation.Remove)
            {
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.HandoutFileRemoved, statelistParam.Value.ToString()));
            }
        }

        // Update poll query list when view button is added/removed
        private void PollQueryViewExistsPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--PollQueryViewExistsPropertyChanged operation:" + operation.ToString());

            if (myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                return;
            }

            // Add maps to true and Remove to false; any other operation raises nothing.
            if (operation.Equals(StateOperation.Add))
            {
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.PollQueryViewExists, true));
            }
            else if (operation.Equals(StateOperation.Remove))
            {
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.PollQueryViewExists, false));
            }
        }

        private void HomeworkFolderUserPropertyChanged(IClassRoom classroom, IUser user, string sParameter, IStateList statelistParam, StateOperation operation)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", " <--HomeworkFolderUserPropertyChanged operation:" + operation.ToString());

            if (this.myUser == null)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "My user is null!");
                return;
            }

            if (!user.Equals(myUser))
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "Not me!");
                return;
            }

            // An added folder value is sent as text.
            if (operation.Equals(StateOperation.Add))
            {
                string homeworkFolder = statelistParam.Value.ToString();
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.HomeworkFolderChanged, homeworkFolder));
            }
            else if (operation.Equals(StateOperation.Remove))
            {
                // On Remove, an empty string is sent through the same event, so the UI receives a
                // folder change with no path.
                string homeworkFolder = "";
                UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.HomeworkFolderChanged, homeworkFolder));
            }
        }

        #endregion
    }

}

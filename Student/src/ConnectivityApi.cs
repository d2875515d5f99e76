/*
 * Routes a student UI's player, recording, mixer, annotation, messaging and property requests to a
 * StateManagerApi held in CONNECTION, and relays that object's events back out as this class's own
 * events. A request either calls CONNECTION at once on the caller's thread or is wrapped as a
 * WorkQueueItem with a priority of 0 or 1, a typed worker delegate, boxed arguments and an
 * optional Action<object>. ConnectivityThreadRun takes the oldest item of each priority when that
 * priority's Worker is idle, and the Worker runs the delegate and then passes its result to the
 * Action. Player calls fill property containers, fire EventCall, record the outcome in the shared
 * errorValue field, and pick media-specific calls from mediaCallTable by CurrentMedia. The
 * expected order is the constructor, which subscribes to the state manager and creates the queue,
 * then Init, which starts the threads, and finally Close, which stops the threads before closing
 * CONNECTION and setting it to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DockHelper;
using GUICommon.Enums;
using static Logger.LoggerClient;
using MixerControl;
using NCommon;
using STM;
using STM.Enums;
using STM.Events;
using STM.OperationInterfaces;
using STM.Objects;
using Logger;
using GUIMessages;

namespace StudentApplication
{
    /// <summary>
    /// Facade between the student UI and the state manager. Player, mixer, messaging and property
    /// commands are queued as WorkQueueItems and run on two worker threads, one per priority (0 and
    /// 1). A dispatcher thread hands out the work and restarts workers that jam or throw.
    /// State-manager events are passed on to the UI through this class's own events.
    /// </summary>
    public class ConnectivityApi
    {
        #region delegates

        /// <summary>
        /// Nested delegate that shares its name with StudentApplication.PlayerCallbackEventHandler.
        /// The constructor names the namespace-level type in full when it subscribes to the state
        /// manager. Inside this class the bare name means this nested type, and
        /// ConnnectivityEventsPlayer is declared with it.
        /// </summary>
        public delegate void PlayerCallbackEventHandler( object sender, PlayerCallbackEventArgs e );
        /// <summary>
        /// Same split as the delegate above: ConnnectivityEventsAnnotation uses this nested type,
        /// while the subscription to CONNECTION uses the namespace-level type of the same name.
        /// </summary>
        public delegate void PlayerAnnotationCallbackEventHandler( object sender, PlayerAnnotationEventArgs e );

        /// <summary>
        /// Signature shared by Worker.OnStatusUpdated and WorkerThread.workerThreadEvent. Every
        /// worker status report travels through it as WorkerEventArgs until it reaches
        /// workerThread_workerThreadEvent.
        /// </summary>
        public delegate void WorkerCallbackEventHandler( object sender, WorkerEventArgs e );

        /// <summary>
        /// Type of SelectRecordingDeviceFail2. OnSelectRecordingDeviceFail raises that event with
        /// the device string it received from the state manager.
        /// </summary>
        public delegate void SelectRecordingDeviceFailHandler2(string device);

        /// <summary>
        /// Worker-side signatures. Each queued item stores one of these as a Delegate, and the
        /// worker calls it with DynamicInvoke. The Args array must therefore match the parameter
        /// count exactly, or the call throws on the worker thread.
        /// </summary>
        private delegate object ZeroParameterEventHandler();
        /// <summary>
        /// Used by the one-argument adapters such as FunctionPlayerStart's siblings
        /// FunctionPlayerSetPosition and FunctionBalanceSet. The queued Args array for these must
        /// hold exactly one element.
        /// </summary>
        private delegate object OneParameterEventHandler(object parameter1);
        /// <summary>
        /// Two-argument form, used for property setting through FunctionSetStmProperty, for the
        /// mixer volume and for the CD property. The queued Args array must hold two elements in
        /// parameter order.
        /// </summary>
        private delegate object TwoParameterEventHandler(object parameter1, object parameter2);
        /// <summary>
        /// Three-argument form, used by the bookmark create and delete adapters and by the message,
        /// data and object senders.
        /// </summary>
        private delegate object ThreeParameterEventHandler(object parameter1, object parameter2, object parameter3);
        /// <summary>
        /// Four-argument form. Only the asynchronous SaveFile queues it, through FunctionFileSave.
        /// </summary>
        private delegate object FourParameterEventHandler(object parameter1, object parameter2, object parameter3, object parameter4);
        #endregion delegates

        //log msg prefix
        private string logIdPrefix = "";


        #region private members

        /// <summary>
        /// Held only for the Parent property. Init takes its own Form argument and hands that one
        /// to the state manager, not this field.
        /// </summary>
        private Form parent;

        /// <summary>
        /// Shared by UI callers and the dispatcher thread. Every Add or Remove happens under
        /// lock(commandQ).
        /// </summary>
        List<WorkQueueItem> commandQ;
        /// <summary>
        /// Set after each enqueue, so the dispatcher wakes at once instead of waiting out its 20 ms
        /// poll.
        /// </summary>
        private AutoResetEvent commandQEvent;

        /// <summary>
        /// The dispatcher thread that runs ConnectivityThreadRun. It stays null until threadStart
        /// creates it, and threadStop joins it for up to 10 s before aborting.
        /// </summary>
        private Thread connectivityThread;
        /// <summary>
        /// Loop condition of the dispatcher and guard of threadStart. threadStart does nothing
        /// while it is true, and threadStop clears it. The dispatcher sees the change within one 20
        /// ms wait.
        /// </summary>
        private bool connectivityThreadLoop;
        /// <summary>
        /// How often, in ms, the dispatcher runs the jam and exception check on the workers.
        /// </summary>
        private const int CONNECTIVITY_THREAD_INTERVAL = 500;
        /// <summary>
        /// Wait timeout, in ms, for both the dispatcher and the workers. It bounds how long a stop
        /// request goes unnoticed.
        /// </summary>
        private const int CONNECTIVITY_THREAD_LOOP_INTERVAL = 20;
        /// <summary>
        /// Base time in ms a worker may sit in Started before it is terminated. Each higher
        /// priority adds CONNECTIVITY_THREAD_WORKER_PRIORITY_INTERVAL: priority 0 gets 10000 ms and
        /// priority 1 gets 20000 ms.
        /// </summary>
        private const int CONNECTIVITY_THREAD_WORKER_TERMINATE_TIME = 10000;
        private const int CONNECTIVITY_THREAD_WORKER_PRIORITY_INTERVAL = 10000;

        /// <summary>
        /// Owner of both Worker objects and their threads. It is null until threadStart, and its
        /// ThreadCount bounds both priority loops in the dispatcher.
        /// </summary>
        private WorkerThread workerThread;
        /// <summary>
        /// Sized from workerThread.ThreadCount. Worker status events write it on the worker
        /// threads, and the dispatcher's 500 ms health check reads it.
        /// </summary>
        private WorkerThreadStatusList workerThreadStatusList;

        /// <summary>
        /// Backing field of CurrentMedia. Its int value picks the mediaCallTable column and
        /// switches the CD-only branches, such as the conversion between seconds and milliseconds.
        /// </summary>
        private MediaType currentMedia;
        /// <summary>
        /// Last result of a player call. Both workers and the UI thread write it, so a returned
        /// value is the one the method just stored.
        /// </summary>
        private NCommon.TError errorValue;
        /// <summary>
        /// Pending annotations for the one-at-a-time feed. The list object is also the lock for
        /// itself and for changes to addingAnnotations, so it is created once and never replaced.
        /// </summary>
        private List<IPlayerAnnotation> annotationList;
        /// <summary>
        /// Annotation-feeding state, used by addAnnotations and addNextAnnotation. No means idle.
        /// Yes means items remain. LastAdd means the last queued item has been taken.
        /// </summary>
        public AddingAnnotationsState addingAnnotations;
        /// <summary>
        /// The state manager that every command ends in. The constructor creates it and Close sets
        /// it to null. Some members return early when it is null, and the rest dereference it
        /// directly.
        /// </summary>
        private StateManagerApi CONNECTION;

        /// <summary>
        /// Row index into mediaCallTable. The order must match the table rows.
        /// </summary>
        private enum mediaIndex
        {
            /// <summary>
            /// Stop, Play and Pause rows are read only for their EventCall. The Seek and
            /// GetPosition rows are also read for the Property that is set or read before or
            /// instead of an event.
            /// </summary>
            Stop = 0,
            Play = 1,
            Pause = 2,
            /// <summary>
            /// playerSetPosition reads both the Property and the EventCall of this row for the
            /// current media, writes the position into a fresh container and fires the event on it.
            /// </summary>
            Seek = 3,
            GetPosition = 4,
            /// <summary>
            /// PreviousTrack and NextTrack rows are reached only through AudioCompactDiskCommand,
            /// which runs on the caller's thread.
            /// </summary>
            PreviousTrack = 5,
            NextTrack = 6,
        }

        /// <summary>
        /// Indexed as [mediaIndex, (int)CurrentMedia]. The columns follow MediaType: File = 0,
        /// AudioCD = 1, VideoDvd = 2. MediaType.Count (3) has no column and would throw
        /// IndexOutOfRangeException. A Property of 0 marks a row where only the EventCall is used.
        /// </summary>
        MediaEventCallData[,] mediaCallTable = {
                                  { new MediaEventCallData(0, TEventCall.EEventCallStop),
                                    new MediaEventCallData(0, TEventCall.EEventCallCDStop),
                                    new MediaEventCallData(0, TEventCall.EEventCallDvdStop)},
                                  { new MediaEventCallData(0, TEventCall.EEventCallPlay),
                                    new MediaEventCallData(0, TEventCall.EEventCallCDPlay),
                                    new MediaEventCallData(0, TEventCall.EEventCallDvdPlay)},
                                  { new MediaEventCallData(0, TEventCall.EEventCallPause),
                                    new MediaEventCallData(0, TEventCall.EEventCallCDPause),
                                    new MediaEventCallData(0, TEventCall.EEventCallDvdPause)},
                                  { new MediaEventCallData(TProperty.EPropertyPosition, TEventCall.EEventCallSeek),
                                    new MediaEventCallData(TProperty.EPropertyDvdPosition, TEventCall.EEventCallDvdSeek),
                                    new MediaEventCallData(0, TEventCall.EEventCallSeek)},
                                  { new MediaEventCallData(TProperty.EPropertyPosition, TEventCall.EEventCallGetPosition),
                                    new MediaEventCallData(TProperty.EPropertyDvdPosition, TEventCall.EEventCallGetPosition),
                                    new MediaEventCallData(0, TEventCall.EEventCallGetPosition)},
                                  { new MediaEventCallData(0, TEventCall.EEventCallGetPosition),
                                    new MediaEventCallData(0, TEventCall.EEventCallCDPreviousTrack),
                                    new MediaEventCallData(0, TEventCall.EEventCallDvdPreviousTrack)},
                                  { new MediaEventCallData(0, TEventCall.EEventCallGetPosition),
                                    new MediaEventCallData(0, TEventCall.EEventCallCDNextTrack),
                                    new MediaEventCallData(0, TEventCall.EEventCallDvdNextTrack)}
                              };

        /// <summary>
        /// Count from the last getAnnotations call that succeeded. Nothing else updates it.
        /// </summary>
        private long cachedAnnotationCount;

        /// <summary>
        /// Serialises getAnnotations across both workers and direct callers.
        /// </summary>
        private object getAnnotationsObject = new object();
        /// <summary>
        /// How long getAnnotations waits for its lock: 100 ms, given in TimeSpan ticks.
        /// </summary>
        private System.TimeSpan monitorTryEnterWaitTime = new System.TimeSpan(System.TimeSpan.TicksPerMillisecond * 100); // 100 ms
        #endregion private members

        #region public methods

        /// <summary>
        /// All event fields start null. The forwarders below then raise only what the UI has
        /// subscribed to. The state manager is created and wired here, but no thread runs until
        /// Init.
        /// </summary>
        public ConnectivityApi(String logPrefix)
        {
            // Stored first so that the StateManagerApi created below gets the same prefix as this
            // class's log lines.
            this.logIdPrefix = logPrefix;

            // Created once here. Because it is the lock object in addAnnotations and
            // addNextAnnotation, replacing it later would let two threads hold different locks.
            annotationList = new List<IPlayerAnnotation>();
            addingAnnotations = AddingAnnotationsState.No;

            // File is column 0 of mediaCallTable, so player commands sent before the UI chooses a
            // media type act as file commands.
            this.CurrentMedia = MediaType.File;

            this.ConnnectivityEventsAnnotation = null;
            this.ConnectivityEventsTimelineInfo = null;
            this.ConnnectivityEventsPlayer = null;
            this.ConnnectivityEventsUserInterface = null;
            this.ConnnectivityEventsUserMessage = null;
            this.ConnnectivityEventsSessionMessage = null;
            this.ConnnectivityEventsScreenTransfer = null;
            this.ConnnectivityEventsAudio = null;
            this.ConnectivityEventsLicense = null;
            this.ConnectivityEventFileStartReceive = null;
            this.ConnectivityEventFileStartSend = null;
            this.ConnectivityEventsFileListReceived = null;
            this.ConnectivityEventsFileShareListReceived = null;
            this.ConnectivityEventsFileFolderUpdated = null;
            this.LockWindowCreating = null;


            // Handlers must be attached before Init and Open, so no state-manager event arrives
            // with nothing listening.
            this.CONNECTION = new StateManagerApi(this.logIdPrefix);
            // The two general state-manager events go to handlers with empty bodies, so they are
            // received and dropped here.
            this.CONNECTION.EventsStateManager += new StateManagerEventHandler(StateManager_EventsStateManager);
            this.CONNECTION.EventsCommon += new CommonEventHandler(StateManager_EventsCommon);
            // Notification, user-message and session events are relayed to
            // ConnnectivityEventsUserInterface, ConnnectivityEventsUserMessage and
            // ConnnectivityEventsSessionMessage without change.
            this.CONNECTION.NotifyEvent += new NotifyEventHandler(StateManager_NotifyEvent);
            this.CONNECTION.UserMessageEvent += new UserInterfaceMessageEventHandler(myStateManager_UserMessageEvent);
            this.CONNECTION.EventsScreen += new ScreenTransferEventHandler(myStateManager_ConnnectivityEventsScreenTransfer);
            this.CONNECTION.SessionEvent += new UserInterfaceSessionMessageEventHandler(CONNECTION_SessionEvent);
            this.CONNECTION.EventsLicense += new LicenseEventHandler(CONNECTION_EventsLicense);
            // The five file events hand over a single args object with no sender, and the matching
            // ConnectivityEvents members keep that shape.
            this.CONNECTION.EventsFileListReceived += new FileListReceivedEventHander(CONNECTION_EventsFileListReceived);
            this.CONNECTION.EventsFileShareListReceived += new FileShareListReceivedEventHander(CONNECTION_EventsFileShareListReceived);
            this.CONNECTION.EventsFileStartReceive += new FileStartReceiveEventHander(CONNECTION_EventsFileStartReceive);
            this.CONNECTION.EventsFileStartSend += new FileStartSendEventHander(CONNECTION_EventsFileStartSend);
            this.CONNECTION.EventsFileFolderUpdated += new FileFolderUpdatedEventHander(CONNECTION_EventsFileFolderUpdated);
            // Player callbacks subscribe with the namespace-level delegate types named in full,
            // which differ from the nested types of the same name at the top of this class.
            this.CONNECTION.EventsPlayerCallback += new StudentApplication.PlayerCallbackEventHandler(CONNECTION_EventsPlayerCallback);
            this.CONNECTION.EventsPlayerAnnotationCallback += new StudentApplication.PlayerAnnotationCallbackEventHandler(CONNECTION_EventsPlayerAnnotationCallback);
            this.CONNECTION.EventsPlayerTimelineInfo += new PlayerTimelineInfoEventHandler(CONNECTION_EventsPlayerTimelineInfo);
            this.CONNECTION.EventsAudio += new AudioEventHandler(CONNECTION_EventsAudio);
            // Mixer volume, sidetone and device events are relayed to EventMixerVolume,
            // EventMixerSidetone and EventMixerAudioDeviceEvent with the original sender.
            this.CONNECTION.EventsMixerVolume += new MixerVolumeEventDelegate(CONNECTION_EventsMixerVolume);
            this.CONNECTION.EventsMixerSidetone += new MixerSidetoneEventDelegate(CONNECTION_EventsMixerSidetone);
            this.CONNECTION.EventsMixerAudioDeviceEvent += new MixerAudioDeviceEventOccuredDelegate(CONNECTION_EventsMixerAudioDeviceEvent);
            // Update transfer events carry source and destination strings, plus an error string
            // for eUpdateError, and are relayed only when the UI has subscribed.
            this.CONNECTION.eUpdateStarted += new STM.Events.STMUpdateFileTransferStarted(CONNECTION_eUpdateStarted);
            this.CONNECTION.eUpdateFinished += new STM.Events.STMUpdateFileTransferFinished(CONNECTION_eUpdateFinished);
            this.CONNECTION.eUpdateError += new STM.Events.STMUpdateFileTransferError(CONNECTION_eUpdateError);
            // SelectRecordingDeviceFailHandler is public and only calls
            // OnSelectRecordingDeviceFail, which raises SelectRecordingDeviceFail2.
            this.CONNECTION.SelectRecordingDeviceFail += new StateManagerApi.SelectRecordingDeviceFailHandler(SelectRecordingDeviceFailHandler);
            this.CONNECTION.eKeyboardDriverError += new STM.Events.STMKeyboardDriverError(CONNECTION_eKeyboardDriverError);
            this.CONNECTION.EventsLockWindowCreating += new STMLockWindowCreating(CONNECTION_LockWindowCreating);

            // The queue exists from construction, so commands issued before Init are kept. They
            // run once Init starts the threads.
            commandQ = new List<WorkQueueItem>();
            // Auto-reset, so each Set wakes one wait and then clears. Several quick enqueues can
            // merge into a single wake-up. The dispatcher finds work by scanning commandQ, not by
            // counting signals.
            commandQEvent = new AutoResetEvent(false);

            // These nulls are what threadStop tests. Calling Close without Init therefore skips
            // the thread shutdown and only closes CONNECTION.
            this.connectivityThread = null;
            this.connectivityThreadLoop = false;
            this.workerThread = null;
            this.workerThreadStatusList = null;

        }

        /// <summary>
        /// Forwarded only when the OS version has Major &gt;= 6 and Minor &gt;= 2, as both
        /// conditions are tested.
        /// </summary>
        public void DisableMetro()
        {
            // Worked through the test: a Version of 6.3 passes, while 10.0 fails because Minor 0
            // is below 2.
            if (System.Environment.OSVersion.Version.Major >= 6 &&
                System.Environment.OSVersion.Version.Minor >= 2 )
            {
                CONNECTION.DisableMetro();
            }
        }

        /// <summary>
        /// Same version test as DisableMetro. For example, 6.2 forwards the call and 6.1 does not.
        /// </summary>
        public void EnableMetro()
        {
            if (System.Environment.OSVersion.Version.Major >= 6 &&
                System.Environment.OSVersion.Version.Minor >= 2)
            {
                CONNECTION.EnableMetro();
            }
        }

        /// <summary>
        /// Same two-part version test again, so GotoDesktop is forwarded on exactly the versions
        /// where the Metro calls are.
        /// </summary>
        public void GotoDesktop()
        {
            if (System.Environment.OSVersion.Version.Major >= 6 &&
                System.Environment.OSVersion.Version.Minor >= 2)
            {
                CONNECTION.GotoDesktop();
            }
        }

        /// <summary>
        /// Subscribed in the constructor to the state manager's SelectRecordingDeviceFail. It only
        /// relays the device string.
        /// </summary>
        public void SelectRecordingDeviceFailHandler(string device)
        {
            OnSelectRecordingDeviceFail(device);
        }

        public void OnSelectRecordingDeviceFail(string device) {
            // The event is invoked synchronously on the thread that called this method. No
            // marshalling to the UI thread happens here.
            if (this.SelectRecordingDeviceFail2 != null)
            {
                this.SelectRecordingDeviceFail2.Invoke(device);

            }
        }

        /// <summary>
        /// Passes the ref argument through, so whatever the UI handler assigns reaches the state
        /// manager.
        /// </summary>
        void CONNECTION_LockWindowCreating(ref object a_MainWindowControl)
        {
            // Raises LockWindowCreating directly, so a UI handler must be attached before the
            // state manager fires this event.
            this.LockWindowCreating(ref a_MainWindowControl);
        }

        public event STM.Events.STMUpdateFileTransferStarted eUpdateStarted;
        public event STM.Events.STMUpdateFileTransferFinished eUpdateFinished;
        public event STM.Events.STMUpdateFileTransferError eUpdateError;
        public event STM.Events.STMKeyboardDriverError eKeyboardDriverError;
        public event STMLockWindowCreating LockWindowCreating;
        

        void CONNECTION_eKeyboardDriverError()
        {
            // Raised with no subscriber check, so eKeyboardDriverError needs a handler before the
            // state manager reports a keyboard driver error.
            this.eKeyboardDriverError();
        }
        /// <summary>
        /// Each of the three update forwarders checks for a subscriber and passes its strings
        /// through unchanged on the raising thread.
        /// </summary>
        void CONNECTION_eUpdateError(string src, string dst, string error)
        {
            if (eUpdateError != null)
            {
                eUpdateError(src, dst, error);
            }

        }

        void CONNECTION_eUpdateFinished(string src, string dst)
        {
            if (eUpdateFinished != null)
            {
                eUpdateFinished(src, dst);
            }

        }

        void CONNECTION_eUpdateStarted(string src, string dst)
        {
            if (eUpdateStarted != null)
            {
                eUpdateStarted(src, dst);
            }

        }

        /// <summary>
        /// The mixer's sender and args reach the UI as they came, on the thread that raised the
        /// mixer event.
        /// </summary>
        void CONNECTION_EventsMixerVolume(object sender, MixerControl.VolumeChangedEventArgs arg)
        {
            if (this.EventMixerVolume != null)
            {
                this.EventMixerVolume(sender, arg);
            }
        }

        void CONNECTION_EventsMixerSidetone(object sender, MixerControl.SidetoneChangedEventArgs arg)
        {
            if (this.EventMixerSidetone != null)
            {
                this.EventMixerSidetone(sender, arg);
            }
        }

        void CONNECTION_EventsMixerAudioDeviceEvent(object sender, System.EventArgs arg)
        {
            if (this.EventMixerAudioDeviceEvent != null)
            {
                this.EventMixerAudioDeviceEvent(sender, arg);
            }
        }

        /// <summary>
        /// No-op after Close, which sets CONNECTION to null.
        /// </summary>
        public void AskForFloor(bool bRequest)
        {
            if (CONNECTION == null)
                return;
            CONNECTION.AskForFloor(bRequest);

        }



        /// <summary>
        /// Plain field access with no lock. Queued player commands read it when a worker runs them,
        /// not when they are queued, so a change in between also affects commands already waiting.
        /// </summary>
        public MediaType CurrentMedia
        {
            get { return currentMedia; }
            set { currentMedia = value; }
        }



        public Form Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// The state manager is initialised before the threads start, so the first queued command
        /// finds it ready.
        /// </summary>
        public void Init(Form form, bool logs, string logfilepath)
        {
            CONNECTION.Init(form, logs, logfilepath);
            // threadStart returns at once while the loop flag is set, so a second Init starts no
            // further threads, though CONNECTION.Init is still called again.
            this.threadStart();
        }

        public void InitMixer(String cmLogOnPostfix) 
        {
            // Priority 1 runs on the low-priority worker. Queued items are taken first-in,
            // first-out within a priority.
            this.addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionInitMixer), null, cmLogOnPostfix);
        }

        /// <summary>
        /// Receives the postfix as the single boxed string from Args and casts it back to String
        /// before the mixer call.
        /// </summary>
        private Object FunctionInitMixer(Object cmLogOnPostfix)
        {
            this.CONNECTION.InitMixer((String)cmLogOnPostfix);
            return null;
        }

        /// <summary>
        /// Runs on the caller's thread, unlike InitMixer, so it can run before a queued InitMixer
        /// has been executed.
        /// </summary>
        public void MixerUnMute() {
            this.CONNECTION.MixerUnMute();
        }
        
        /// <summary>
        /// Caller-thread call that returns the state manager's bool. ExportMixerDeviceAssociations
        /// below produces the string form this takes.
        /// </summary>
        public bool ImportMixerDeviceAssociations(string asso)
        {
            return this.CONNECTION.ImportMixerDeviceAssociations(asso);
        }

        public string ExportMixerDeviceAssociations() 
        {
            return this.CONNECTION.ExportMixerDeviceAssociations();
        }

        /// <summary>
        /// Always returns 0. A failure surfaces only as the rethrown exception, after it is logged.
        /// </summary>
        public int Open(string serverName, string contextName, string cmLogOnPostfix, int guiMajor, int guiMinor, string guiBuild, string uaName,bool selectable)
        {
            try
            {
                // The user type is fixed to LCControlManager. The other arguments are passed in
                // the order the state manager expects, with selectable moved to second place.
                CONNECTION.Open(UserType.LCControlManager,
                    selectable,
                    serverName,
                    contextName,
                    cmLogOnPostfix,
                    guiMajor,
                    guiMinor,
                    guiBuild,
                    uaName);
            }
            catch
            {
                // The exception itself is not logged, only a fixed line. The bare throw then keeps
                // the original stack trace.
                LoggerClient.Log.LogError(this.logIdPrefix + "_error", "ConnectivityApi Open ");
                throw;
            }

            return 0;


        }
        /// <summary>
        /// Direct call on the caller's thread with no null check and no queueing.
        /// </summary>
        public void ChangeContext(String newContext)
        {
            CONNECTION.ChangeContext(newContext);
        }

        public IClassRoom GetCurrentClassroom()
        {
            return CONNECTION.GetCurrentClassroom();
        }

        public ISession GetCurrentSession()
        {
            return CONNECTION.GetCurrentSession();
        }

        public IStateManager GetSTMInterface()
        {
            return CONNECTION.GetSTMInterface();
        }

        public IPlayerOperations GetPlayerInterface()
        {
            return CONNECTION.GetPlayerInterface();
        }

        public void ReConnectToCorridor(String newContext)
        {
            // Logged on entry and exit. If the state manager throws, the exit line is never
            // written.
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi ReConnectToCorridor Enter");
            CONNECTION.ReConnectToCorridor(newContext);
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi ReConnectToCorridor Exit");
        }

        public bool IsCurrentContext(String defaultContext)
        {
            return CONNECTION.IsCurrentContext(defaultContext);
        }

        public void ToggleLogWriteApi(bool status)
        {
            CONNECTION.ToggleLogWriteApi(status);
        }

        public void LogOn()
        {
        }

        /// <summary>
        /// Stops the dispatcher and workers first, so no queued work touches CONNECTION after it is
        /// closed and set to null. Items still queued are left unrun.
        /// </summary>
        public int Close()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi Close Enter");

            try
            {
                // The loop flag is cleared, each live worker is stopped with up to a 10 s join,
                // and then the dispatcher is joined for up to 10 s, so Close can block for tens of
                // seconds.
                this.threadStop();
                if (CONNECTION != null)
                {
                    CONNECTION.Close();
                    // Setting null makes the CONNECTION == null guards elsewhere return early
                    // after Close.
                    CONNECTION = null;
                }

            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi Close ");
                throw;
            }

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi Close Exit");

            return 0;
        }

        public StateManagerStateType ConnectionManagerState
        {
            // Throws NullReferenceException after Close, because CONNECTION has no null check
            // here.
            get { return CONNECTION.StateManagerState(); }
        }

        public void Connect(ConnectType type)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi Connect Enter type:" + type.ToString());

            try
            {
                // After Close, Connect still logs its entry and exit but does nothing in between.
                if (CONNECTION != null)
                {
                    CONNECTION.Connect(type);
                }

            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi Connect ");
                throw;
            }

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi Connect Exit");

        }

        /// <summary>
        /// The share, listen and file calls below go straight to the state manager on the caller's
        /// thread, with no null check and no queue.
        /// </summary>
        public void ListShareFiles( string shareName )
        {
            CONNECTION.ListShareFiles( shareName );
        }

        public void ListenFolder( string shareName )
        {
            CONNECTION.ListenFolder( shareName );
        }

        public void RemoveListenFolder( string shareName )
        {
            CONNECTION.RemoveListenFolder( shareName );
        }

        public void ListShares()
        {
        }

        public void RemoveShare()
        {
        }

        /// <summary>
        /// Same direct pattern as ListShareFiles. The file and share names are passed through
        /// unchanged.
        /// </summary>
        public void GetFileFromShare( string fileName, string shareName )
        {
            CONNECTION.GetFileFromShare( fileName, shareName );
        }

        public void SendFileToShare( string filePath, string targetShare )
        {
            CONNECTION.SendFileToShare( filePath, targetShare );
        }

        public void SendFileToTutorShare( string filePath, string targetShare )
        {
            CONNECTION.SendFileToTutorShare( filePath, targetShare );
        }


        public void ShareToClassroom( string folderName, string shareName )
        {
            CONNECTION.ShareToClassroom( folderName, shareName );
        }

        public void ShareToSession( string folderName, string shareName )
        {
            CONNECTION.ShareToSession( folderName, shareName );
        }

        /// <summary>
        /// Forwards to ShareToMySelf, so both names refer to the same operation despite the
        /// different casing.
        /// </summary>
        public void ShareToMyself( string folderName, string shareName )
        {
            CONNECTION.ShareToMySelf( folderName, shareName );
        }

        public void GetLocalShare()
        {
        }

        /// <summary>
        /// Lease and release are direct calls that return nothing here.
        /// </summary>
        public void LicenseLease( string softwareID, string instanceName )
        {
            CONNECTION.LicenseLease( softwareID, instanceName );
        }

        public void LicenseRelease( string softwareID )
        {
            CONNECTION.LicenseRelease( softwareID );
        }

        public void LicenseLock()
        {
        }

        public void LicenseUnlock()
        {
        }

        /// <summary>
        /// Guarded like AskForFloor, so it is a no-op after Close.
        /// </summary>
        public void InitVocab( string culture )
        {
            if ( CONNECTION == null )
                return;
            CONNECTION.InitVocab( culture );
        }

        /// <summary>
        /// The three screen-recording calls run on the caller's thread and pass the file name
        /// unchanged.
        /// </summary>
        public void StartScreenRecording( string filename )
        {
            CONNECTION.StartScreenRecording( filename );
        }

        public void SaveScreenRecording( string filename )
        {
            CONNECTION.SaveScreenRecording( filename );
        }

        public void CancelScreenRecording()
        {
            CONNECTION.CancelScreenRecording();
        }


        #region Player functions
        /// <summary>
        /// Both items go to priority 1, and that queue is first-in, first-out on a single worker.
        /// The file-info property is therefore set before the player opens the file.
        /// </summary>
        public void PlayerSetFile(System.Action<object> callbackFn, String file)
        {
            // The path is stored as the UserPlayerFileFileInfo state-manager property through
            // setStmProperty. No callback is given, so its outcome is only logged.
            addCallbackMessageQueue(1, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, StateManagerApi.StmProperty.UserPlayerFileFileInfo, file);
            // callbackFn receives the TError from playerSetFile, boxed as object, on the priority
            // 1 worker thread.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionPlayingFileSet), callbackFn, file);
        }

        public void PlayerSetStream(System.Action<object> callbackFn, String file)
        {
            // Only the player call is queued. Unlike PlayerSetFile, no file-info property is
            // stored for a stream.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionPlayingStreamSet), callbackFn, file);
        }

        public void PlayerGetFile(System.Action<object>  callbackFn)
        {
            // callbackFn receives the media path string, which may be null, from playerGetFile.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionPlayerGetFile), callbackFn);
        }

        /// <summary>
        /// Clears the current file first, then sets the URL and content keys on a property
        /// container, and only then fires SetFile. The event reads what was put into the container.
        /// </summary>
        NCommon.TError playerSetFile(System.String file)
        {
            this.playerNewFile();

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetFile-->" + file);
            try
            {
                // A new container is fetched for each call. The URL, the content keys and the
                // SetFile event all use it, so the values set here reach that one event.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyString((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyClipUrl, file, container);

                // The content keys are attached to the same container before SetFile fires.
                CONNECTION.UpdateContentKeysToPlayer(container);

                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallSetFile, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetFile SetPlayerPropertyString/EventCall");
                throw;
            }

            return this.errorValue;
        }

        /// <summary>
        /// Same order as playerSetFile, but the container carries a channel id and the event
        /// connects to that channel.
        /// </summary>
        NCommon.TError playerSetStream(System.String streamName)
        {
            this.playerNewFile();

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetStream-->" + streamName);
            try
            {
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyString((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyChannelId, streamName, container);

                // The result reaches callbackFn through FunctionPlayingStreamSet, the same way as
                // for a file.
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallConnectToChannel, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetStream SetPlayerPropertyString/EventCall");
                throw;
            }

            return this.errorValue;
        }

        System.String playerGetFile()
        {
            // Null stays the result only if GetPropertyString itself returns null. A throw is
            // logged and rethrown.
            string path = null;
            try
            {
                // Container 0 is used here, unlike the set methods, which fetch a player container
                // first.
                path = CONNECTION.GetPropertyString((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyMediaPath, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetFile GetPropertyString");
                throw;
            }

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerGetFile-->" + path);
            return path;
        }

        /// <summary>
        /// Runs on the caller's thread, bypassing the queue.
        /// </summary>
        public void PlayerImmediateNewFile()
        {
            playerNewFile();
        }

        public void PlayerReinitDevices(System.Action<object> callbackFn)
        {
            // callbackFn receives the boxed TError from playerReinitDevices.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionPlayerReinitDevices), callbackFn);
        }

        /// <summary>
        /// Public, unlike the other Function adapters, and can also be called directly on any
        /// thread.
        /// </summary>
        public object FunctionPlayerReinitDevices()
        {
            return playerReinitDevices();
        }

        /// <summary>
        /// The property removal is queued on priority 0, while the new-file command goes to
        /// priority 1. The two run on different workers, so neither is guaranteed to finish first.
        /// </summary>
        public void PlayerNewFile(System.Action<object> callbackFn)
        {
            this.RemoveStmProperty(StateManagerApi.StmProperty.UserPlayerFileFileInfo);
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionPlayingNewFileSet), callbackFn);
        }

        /// <summary>
        /// Fires NewFile on container 0 with nothing set. playerSetFile and playerSetStream call it
        /// first, so every set-file or set-stream sequence begins with this event.
        /// </summary>
        NCommon.TError playerNewFile()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerNewFile-->");
            try
            {
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallNewFile, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerNewFile EventCall");
                throw;
            }

            return this.errorValue;
        }

        NCommon.TError playerReinitDevices()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerReinitDevices-->");
            try
            {
                // Container 0 with no properties, like playerNewFile. The result is kept in
                // errorValue and returned.
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallReinitPlayerDevice, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerReinitDevices EventCall");
                throw;
            }

            return this.errorValue;
        }
        public void SaveFile( string file, int saveType, int wmaProfile, bool separateStereo )
        {
            // Returns nothing, so on this path the TError from saveFile is dropped.
            saveFile( file, saveType, wmaProfile, separateStereo );
        }
        /// <summary>
        /// The async overload routes through the priority 1 worker. The other overload runs on the
        /// caller's thread.
        /// </summary>
        public void SaveFile( System.Action<object> callbackFn, string file, int saveType, int wmaProfile, bool separateStereo )
        {
            // The string, the two ints and the bool must keep these exact boxed types, because
            // FunctionFileSave unboxes each one with a direct cast.
            addCallbackMessageQueue(1, new FourParameterEventHandler(this.FunctionFileSave), callbackFn, file, saveType, wmaProfile, separateStereo);
        }
        /// <summary>
        /// All save properties go into one container before SaveFile fires. The WMA profile is sent
        /// only for the three WMA formats, and the other properties are sent for every format.
        /// </summary>
        NCommon.TError saveFile( System.String file, int saveType, int wmaProfile, bool separateStereo )
        {
            // Used only to format numbers in the log line that follows.
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi saveFile-->" + file + " " + saveType.ToString(numberFormat));
            try
            {
                // One container holds every save property, so the SaveFile event below sees the
                // profile, stereo flag, path and type together.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                // In case of WMA recording, set another property
                if ( saveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaExportForEdit ||
                    saveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaEncodeSeparate ||
                    saveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaEncodeMix )
                {
                    CONNECTION.SetPropertyInt( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyWmaRecordProfile, wmaProfile, container );
                }

                // The bool is sent as 1 or 0, because only integer and string properties are set
                // here.
                CONNECTION.SetPropertyInt( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertySaveSeparateStereo, separateStereo == true ? 1: 0 , container );
                // The target path goes into ClipUrl, the same key that playerSetFile uses for the
                // file to open.
                CONNECTION.SetPropertyString( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyClipUrl, file, container );
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySaveType, saveType, container);
                // Fired last, after all four properties are in the container.
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallSaveFile, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi saveFile SetPlayerPropertyString/SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;

        }

        public void VerifyAudioDevices(System.Action<object> callbackFn)
        {
            // Runs on the priority 1 worker, so callbackFn receives the VerifyAudioDevicesResult
            // on that thread.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionVerifyAudioDevices), callbackFn);
        }

        /// <summary>
        /// Result handed to the VerifyAudioDevices callback. Each flag is the bool returned by the
        /// mixer volume query for that device.
        /// </summary>
        public class VerifyAudioDevicesResult
        {
            public VerifyAudioDevicesResult()
            {
                // Every flag starts false and the name empty until FunctionVerifyAudioDevices
                // fills them.
                this.playbackOK = this.captureOK = this.lineinOK = this.loopbackOK = false;
                this.playbackDeviceName = "";
            }
            public string playbackDeviceName;
            public bool playbackOK;
            public bool captureOK;
            public bool lineinOK;
            public bool loopbackOK;
        }

        /// <summary>
        /// A single scratch float is reused. Only whether each volume read succeeded is kept, not
        /// the volume itself.
        /// </summary>
        private Object FunctionVerifyAudioDevices()
        {
            float val = 0.0f;
            bool playback =false;
            bool capture = false;
            bool linein = false;
            bool loopback = false;
            
            // Each query goes through getMixerValue and passes 200 to the mixer. A false return
            // marks that device as failed.
            playback = this.getMixerValue(MixerControl.StudyAudioDevice.Playback,        ref val);
            capture = this.getMixerValue( MixerControl.StudyAudioDevice.Record,          ref val);
            linein = this.getMixerValue( MixerControl.StudyAudioDevice.LineIn,           ref val);
            loopback = this.getMixerValue( MixerControl.StudyAudioDevice.StereoLoopback, ref val);

            // The playback device name is read last, after the four volume checks, and is stored
            // as returned.
            return new VerifyAudioDevicesResult(){ playbackOK = playback, captureOK = capture, lineinOK = linein, loopbackOK = loopback,
                    playbackDeviceName = this.getMixerPlaybackDeviceName() };
        }

        /// <summary>
        /// An audio CD is driven on the caller's thread and callbackFn is not invoked. Other media
        /// go through the priority 0 worker.
        /// </summary>
        public void PlayerStart(System.Action<object> callbackFn)
        {
            if (this.CurrentMedia == MediaType.AudioCD)
            {
                this.playerStart();
            }
            else
            {
                addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStart), callbackFn);
            }
        }

        NCommon.TError playerStart()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStart-->");
            try
            {
                // The event depends on the media. For example, an AudioCD picks column 1 of the
                // Play row.
                NCommon.TEventCall call = this.mediaCallTable[(int)mediaIndex.Play, (int)this.CurrentMedia].EventCall;
                // Container 0, since starting playback sets no properties first.
                this.errorValue = CONNECTION.EventCall(call, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStart EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerStartBothTrackRecord(System.Action<object> callbackFn)
        {

            // Priority 0, the worker that runs start, stop, pause and seek, so these player
            // commands stay in the order they were queued.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStartBothTrackRecord), callbackFn);
        }

        /// <summary>
        /// Auto-continue is switched off before recording starts. Only the second EventCall result
        /// is returned.
        /// </summary>
        NCommon.TError playerStartBothTrackRecord()
        {
            // These lines log under the fixed category Student_main and print errorValue as it
            // stood before this call.
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Called playerStartBothTrackRecord()");
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStartBothTrackRecord BEGIN -> this.errorValue == " + this.errorValue.ToString());
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStartBothTrackRecord-->");
            try
            {
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakAutoContinue, 0, 0); // not autocontinue
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStartRecord, 0);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStartBothThreadRecording, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStartBothTrackRecord InitializeMicrophone/SetPropertyInt/EventCall");
                throw;
            }
            // Logs the value that is about to be returned, which is the StartBothThreadRecording
            // result.
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStartBothTrackRecord END -> this.errorValue == " + this.errorValue.ToString());

            return this.errorValue;
        }

        public void PlayerStopBothTrackRecord(System.Action<object> callbackFn)
        {
            // Priority 0, like the matching start, so a queued stop runs after a start that was
            // queued earlier.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStopBothTrackRecord), callbackFn);
        }

        /// <summary>
        /// Starts at no-error. Each call that fails overwrites the result, so the last failure
        /// wins. For example, with StartRecord failing and StopBothThreadRecording succeeding, the
        /// StartRecord error is returned.
        /// </summary>
        NCommon.TError playerStopBothTrackRecord()
        {
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Called playerStopBothTrackRecord()");
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStopBothTrackRecord BEGIN -> this.errorValue == " + this.errorValue.ToString());
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStopBothTrackRecord-->");
            try
            {
                // This local shadows the field. The field is updated only through the explicit
                // assignments below.
                NCommon.TError errorValue = NCommon.TError.EErrorCodeNoError;
                this.errorValue = errorValue;
                errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStartRecord, 0);
                if (errorValue != NCommon.TError.EErrorCodeNoError) {
                    this.errorValue = errorValue;
                }
                // For example, if both calls fail, the StopBothThreadRecording error is kept,
                // because it is checked last.
                errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStopBothThreadRecording, 0);
                if (errorValue != NCommon.TError.EErrorCodeNoError)
                {
                    this.errorValue = errorValue;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStopBothTrackRecord SetPropertyInt/EventCall");
                throw;
            }
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStopBothTrackRecord END -> this.errorValue == " + this.errorValue.ToString());

            return this.errorValue;

        }

        public void PlayerStartSpeak(System.Action<object> callbackFn, bool autocontinue)
        {
            // autocontinue is boxed as bool, and FunctionPlayerStartSpeak unboxes it with (bool).
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerStartSpeak), callbackFn, autocontinue);
        }

        NCommon.TError playerStartSpeak(bool autocontinue)
        {
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Called playerStartSpeak( autocontinue == " + autocontinue.ToString() + ")");
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStartSpeak BEGIN -> this.errorValue == " + this.errorValue.ToString());
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStartSpeak-->");
            try
            {
                // Written to container 0 before the StartSpeak event, so the event sees the flag.
                // True gives 1, false gives 0.
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakAutoContinue, autocontinue ? 1 : 0,0);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall) TEventCallEnum.EEventCallStartSpeak, 0 );
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStartSpeak InitializeMicrophone/SetPropertyInt/EventCall");
                throw;
            }
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: playerStartSpeak END -> this.errorValue == " + this.errorValue.ToString());

            return this.errorValue;
        }

        public void PlayerStartRecording(System.Action<object> callbackFn)
        {
            // No argument is passed; playerStartRecording fixes auto-continue to 0 itself.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStartRecording), callbackFn);
        }

        /// <summary>
        /// Runs on the caller's thread. It returns the stored errorValue from an earlier call,
        /// because setting the property produces no result of its own.
        /// </summary>
        public TError PlayerSetVoiceInsert(bool set)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetVoiceInsert-->");
            try
            {
                // The same auto-continue property that playerStartSpeak sets, written here outside
                // the queue.
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakAutoContinue, set ? 1 : 0, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetVoiceInsert");
                throw;
            }

            return this.errorValue;
        }

        /// <summary>
        /// Same calls as playerStartSpeak with auto-continue forced to 0.
        /// </summary>
        NCommon.TError playerStartRecording()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStartRecording-->");
            try
            {
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakAutoContinue, 0,0); // not autocontinue
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStartSpeak, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStartRecording InitializeMicrophone/SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerStop(System.Action<object> callbackFn)
        {
            // Same split as PlayerStart. An AudioCD is stopped on the caller's thread without the
            // callback, and other media are queued on priority 0.
            if (this.CurrentMedia == MediaType.AudioCD)
            {
                this.playerStop();
            }
            else
            {
                addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStop), callbackFn);
            }
        }

        NCommon.TError playerStop()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStop-->");
            try
            {
                // Stop row of mediaCallTable. For example, a VideoDvd uses column 2,
                // EEventCallDvdStop.
                NCommon.TEventCall call = this.mediaCallTable[(int)mediaIndex.Stop, (int)this.CurrentMedia].EventCall;
                this.errorValue = CONNECTION.EventCall(call, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStop EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerStopSpeak(System.Action<object> callbackFn)
        {
            // Priority 0. callbackFn receives the TError from playerStopSpeak.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStopSpeak), callbackFn);
        }

        NCommon.TError playerStopSpeak()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerStopSpeak-->");
            try
            {
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStopSpeak, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerStopSpeak EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerStopRecord(System.Action<object> callbackFn)
        {
            // Queued separately from PlayerStopSpeak, but both end in the same StopSpeak event.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerStopRecording), callbackFn);
        }

        /// <summary>
        /// Stopping a recording is the same event as stopping speak.
        /// </summary>
        NCommon.TError playerStopRecording()
        {
            LoggerClient.Log.LogError(logIdPrefix + "_action", " ConnectivityApi playerStopRecording-->");
            return this.playerStopSpeak();
        }


        public void PlayerPause(System.Action<object> callbackFn)
        {
            // Same AudioCD split as PlayerStart and PlayerStop.
            if (this.CurrentMedia == MediaType.AudioCD)
            {
                this.playerPause();
            }
            else
            {
                addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerPause), callbackFn);
            }
        }

        NCommon.TError playerPause()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerPause-->");
            try
            {
                // Pause row for the current media. For example, AudioCD gives EEventCallCDPause.
                NCommon.TEventCall call = this.mediaCallTable[(int)mediaIndex.Pause, (int)this.CurrentMedia].EventCall;
                this.errorValue = CONNECTION.EventCall(call, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerPause EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerPauseSpeak(System.Action<object> callbackFn)
        {
            // Priority 0. callbackFn receives the TError from playerPauseSpeak.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerPauseSpeak), callbackFn);
        }

        NCommon.TError playerPauseSpeak()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerPauseSpeak-->");
            try
            {
                // Pausing speak sends the same StopSpeak event that playerStopSpeak sends.
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallStopSpeak, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_action", "ConnectivityApi playerPauseSpeak EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerPauseRecording(System.Action<object> callbackFn)
        {
            // Ends in playerPause, so the event follows CurrentMedia as it is when the worker
            // runs.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerPauseRecording), callbackFn);
        }

        /// <summary>
        /// Pausing a recording is the same as pausing the player for the current media.
        /// </summary>
        NCommon.TError playerPauseRecording()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerPauseRecording-->");
            return this.playerPause();
        }


        public void PlayerToggleRepeat()
        {
            // No callback is given, so the new mode returned by playerToggleRepeat is dropped by
            // FunctionToggleRepeat.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionToggleRepeat), null);
        }

        /// <summary>
        /// Flips the repeat mode between 0 and 1 and returns the new value. Any nonzero old value
        /// counts as set, so 2 becomes 0.
        /// </summary>
        int playerToggleRepeat()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerToggleRepeat-->");
            long val = 0;

            try
            {
                // Read and write are separate calls. Toggle and clear are both queued on priority
                // 1, whose single worker runs them one at a time, so they do not interleave with
                // each other.
                val = CONNECTION.GetPropertyInt( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyRepeatPlayMode, 0 );
                CONNECTION.SetPropertyInt( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyRepeatPlayMode, val == 0 ? 1 : 0 , 0 );
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerToggleRepeat GetPropertyInt/SetPropertyInt");
                throw;
            }

            // Computed from the old value read above, not re-read after the set. For example, an
            // old value of 0 returns 1.
            return val == 0 ? 1 : 0;
        }

        public void PlayerClearRepeat()
        {
            // Priority 1 like the toggle, so a clear queued after a toggle runs after it.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionClearRepeat), null);
        }

        int playerClearRepeat()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerClearRepeat-->");
            try
            {
                CONNECTION.SetPropertyInt( (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyRepeatPlayMode, 0 , 0 );
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerClearRepeat SetPropertyInt");
                throw;
            }

            // Always 0, matching the value just written.
            return 0;
        }

        public void PlayerRecap(System.Action<object> callbackFn)
        {
            // Priority 0. callbackFn receives the TError from the Recap event.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerRecap), callbackFn);
        }

        NCommon.TError playerRecap()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerRecap-->");
            try
            {
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallRecap, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerRecap EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerGetLength(System.Action<object> callbackFn)
        {
            // callbackFn receives the length as a boxed long. For a CD it is already converted to
            // milliseconds.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerGetLength), callbackFn);
        }

        /// <summary>
        /// CD duration needs a CDGetTrackDuration event on a container before the property is read.
        /// File and DVD read EPropertyDuration from container 0. If the CD event fails, 0 is
        /// returned.
        /// </summary>
        long playerGetLength()
        {
            NCommon.TProperty lengthProperty;
            long length = 0;
            uint container = 0;
            try
            {
                if (this.CurrentMedia == MediaType.AudioCD)
                {
                    // A fresh container for the CD track duration. The event fills it, and the
                    // property is then read from this same container.
                    container = CONNECTION.PlayerGetPropertyContainer();
                    lengthProperty = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyCDTrackDuration;
                    this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallCDGetTrackDuration, container);
                    if (this.errorValue != NCommon.TError.EErrorCodeNoError)
                    {
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetLength NCommon.TEventCall.EEventCallCDGetTrackDuration");
                        // Returns the initial 0 before the millisecond conversion, so a failed CD
                        // query reports length 0.
                        return length;
                    }
                }
                else
                {
                    lengthProperty = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyDuration;
                }

                // For File and DVD the container is still 0, so the duration is read from the
                // default container.
                length = CONNECTION.GetPropertyInt(lengthProperty, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetLength EventCall/GetPropertyInt");
                throw;
            }

            // CD length is in seconds
            if (this.CurrentMedia == MediaType.AudioCD)
            {
                // CD durations arrive in seconds and are returned in ms. For example, 245 s
                // becomes 245000.
                length *= (long)1000;
            }

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerGetLength-->" + length.ToString(numberFormat));
            return length;
        }

        public void PlayerGetPosition(System.Action<object> callbackFn, int parameter1)
        {
            // parameter1 is an int boxed by the caller and comes back unchanged in
            // PlayerReturnValueEventArgs.Parameter.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerGetPosition), callbackFn, parameter1);
        }

        /// <summary>
        /// The table picks the property per media. The caller's parameter1 is returned unchanged,
        /// so the callback can match the answer to its request.
        /// </summary>
        Object playerGetPosition(Object parameter1)
        {
            // This default only matters for the catch log when the table lookup throws, for
            // example for MediaType.Count.
            NCommon.TProperty positionProperty = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyPosition;
            long position = 0;
            try
            {
                positionProperty = this.mediaCallTable[(int)mediaIndex.GetPosition, (int)this.CurrentMedia].Property;
                position = CONNECTION.GetPropertyInt(positionProperty, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetLength GetPropertyInt positionProperty:" + positionProperty.ToString());
                throw;
            }

            if (this.CurrentMedia == MediaType.AudioCD)
            {
                // Also seconds to ms for CD, like the length.
                position *= (long)1000;
            }

            // The position after any CD scaling, paired with the caller's token. Position and
            // Parameter are set, and the graph tracks stay null.
            return new PlayerReturnValueEventArgs(position, parameter1);
        }

        public void PlayerGetRealStartPosition(System.Action<object> callbackFn)
        {
            // callbackFn receives the real start position as a boxed long read from container 0.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerGetRealStartPosition), callbackFn);
        }

        long playerGetRealStartPosition()
        {
            long position = 0;
            try
            {
                // Read from container 0 for every media. Unlike playerGetPosition, no CD seconds
                // conversion is applied.
                position = CONNECTION.GetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyStartPositionReal, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetRealStartPosition GetPropertyInt");
                throw;
            }

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerGetRealStartPosition-->" + position.ToString(numberFormat));
            return position;
        }

        public void PlayerGetRealEndPosition(System.Action<object> callbackFn)
        {
            // Mirror of PlayerGetRealStartPosition for the end position.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.FunctionPlayerGetRealEndPosition), callbackFn);
        }

        long playerGetRealEndPosition()
        {
            long position = 0;
            try
            {
                // Container 0 and no unit conversion, the same as the real start position.
                position = CONNECTION.GetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyEndPositionReal, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerGetRealEndPosition GetPropertyInt");
                throw;
            }

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerGetRealEndPosition-->" + position.ToString(numberFormat));
            return position;
        }

        /// <summary>
        /// Queues prelisten 0. PlayerSeekCancel queues 1. The value is boxed as int and converted
        /// in FunctionInitializeSeek.
        /// </summary>
        public void PlayerSeekInitialize()
        {
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionInitializeSeek), null, 0);
        }

        public void PlayerSeekCancel()
        {
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionInitializeSeek), null, 1);
        }

        void playerSeekInitialize(long parameter)
        {
            // parameter is the prelisten value, 0 from PlayerSeekInitialize or 1 from
            // PlayerSeekCancel.
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSeekInitialize-->" + parameter.ToString());
            try
            {
                // Prelisten is not set for CD.
                if (this.CurrentMedia != MediaType.AudioCD)
                {
                    // For an AudioCD nothing is written, so both seek calls are no-ops on a CD.
                    CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyPrelisten, parameter, 0);
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSeekInitialize SetPropertyInt");
                throw;
            }
        }

        /// <summary>
        /// The CD seek runs on the caller's thread and callbackFn is not invoked. The position must
        /// be a boxed long for the queued path, because FunctionPlayerSetPosition unboxes with
        /// (long).
        /// </summary>
        public void PlayerSetPosition(System.Action<object> callbackFn, long position)
        {
            if (this.CurrentMedia == MediaType.AudioCD)
            {
                this.playerSetPosition(position);
            }
            else
            {
                addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerSetPosition), callbackFn, position);
            }
        }

        NCommon.TError playerSetPosition(long position)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetPosition-->" + position.ToString(numberFormat));

            NCommon.TProperty positionProperty;
            NCommon.TEventCall eventCall;
            try
            {
                // Property and event come from the same Seek row. A MediaType.Count value throws
                // here, and the throw is logged and rethrown.
                positionProperty = this.mediaCallTable[(int)mediaIndex.Seek, (int)this.CurrentMedia].Property;
                eventCall = this.mediaCallTable[(int)mediaIndex.Seek, (int)this.CurrentMedia].EventCall;

                if (this.CurrentMedia == MediaType.AudioCD)
                {
                    // The caller passes ms, and a CD seeks in whole seconds, so integer division
                    // truncates. For example, 245999 becomes 245.
                    position /= (long)1000;
                }

                // Fetched after the CD scaling. The position property and the seek event both use
                // this container.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyInt(positionProperty, position, container);
                this.errorValue = CONNECTION.EventCall(eventCall, container);

                if (this.CurrentMedia != MediaType.AudioCD)
                {
                    // After the seek event, prelisten is set back to 1. This undoes a
                    // PlayerSeekInitialize(0) issued before the drag.
                    CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyPrelisten, 1, 0);
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetPosition EventCall/SetPropertyInt");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerSetStartPosition(System.Action<object> callbackFn, long position)
        {
            // Unlike PlayerSetPosition there is no AudioCD branch, so this is always queued and
            // the value is sent as given, with no unit scaling.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerSetStartPosition), callbackFn, position);
        }

        NCommon.TError playerSetStartPosition(long position)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetStartPosition-->" + position.ToString(numberFormat));
            try
            {
                // A fresh container carries the start position into the SetStartPosition event.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyStartPosition, position, container);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallSetStartPosition, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetStartPosition SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void PlayerSetEndPosition(System.Action<object> callbackFn, long position)
        {
            // Mirror of PlayerSetStartPosition for the end marker, also priority 0 with no CD
            // branch.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerSetEndPosition), callbackFn, position);
        }

        NCommon.TError playerSetEndPosition(long position)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetEndPosition-->" + position.ToString(numberFormat));
            try
            {
                // A fresh container carries the end position into the SetEndPosition event.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyEndPosition, position, container);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallSetEndPosition, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetEndPosition SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void SetBalance(int balance)
        {
            // The balance is boxed as int, and FunctionBalanceSet unboxes it with (int). No
            // callback is given.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionBalanceSet), null, balance);
        }

        NCommon.TError setBalance(int val)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setBalance-->" + val.ToString(numberFormat));
            try
            {
                // Set through a fresh container and an event, while getBalance reads the same
                // property from container 0 directly.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakBalance, val, container);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallSetSpeakBalance, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setBalance SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;
        }

        public void GetBalance(System.Action<object> callbackFn)
        {
            // callbackFn receives the balance as a boxed long on the priority 1 worker.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionPlayerGetBalance), callbackFn);
        }

        long getBalance()
        {
            long balance = 0;
            try
            {
                balance = CONNECTION.GetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertySpeakBalance, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi getBalance GetPropertyInt");
                throw;
            }

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getBalance-->" + balance.ToString(numberFormat));
            return balance;
        }

        public void SetUpdatePositionInterval(int interval)
        {
            // Queued on priority 1 with no callback. The interval is written to container 0 with
            // no event.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionUpdatePositionIntervalSet), null, interval);
        }

        void setUpdatePositionInterval(int interval)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setUpdatePositionInterval-->" + interval.ToString(numberFormat));
            try
            {
                // Only the property is set; no event follows.
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyPositionUpdateTick, interval, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setUpdatePositionInterval SetPropertyInt");
                throw;
            }
        }

        public void SetRecapEnabled(bool status)
        {
            // The bool becomes 1 or 0 in the recap filter length property on container 0.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionRecapSet), null, status);
        }

        void setRecapEnabled(bool status)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setRecapEnabled-->" + status.ToString());
            try
            {
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyRecapFilterLength, status == true ? 1 : 0, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setRecapEnabled SetPropertyInt");
                throw;
            }
        }

        public void SetAudioGraphEnabled(bool status)
        {
            // Same pattern as SetRecapEnabled, for the audio graph update flag.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionAudioGraphEnabledSet), null, status);
        }

        void setAudioGraphEnabled(bool status)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setAudioGraphEnabled-->" + status.ToString());
            try
            {
                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAudioGraphUpdate, status == true ? 1 : 0, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setAudioGraphEnabled SetPropertyInt");
                throw;
            }
        }

        public void GetGraphData(System.Action<object> callbackFn)
        {
            // callbackFn receives PlayerReturnValueEventArgs with ProgramTrack and StudentTrack
            // filled and Position left at 0.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionPlayerGetGraphData), callbackFn);
        }

        Object playerGetGraphData()
        {
            // Both start as new TGraphData values and are then filled by ref.
            TGraphData programGraph = new TGraphData();
            TGraphData studentGraph = new TGraphData();
            // Program is read first, then Student. A throw in the first call skips the second.
            this.getGraphData(TrackType.Program, ref programGraph);
            this.getGraphData(TrackType.Student, ref studentGraph);

            return new PlayerReturnValueEventArgs(programGraph, studentGraph);
        }

        void getGraphData(ConnectivityApi.TrackType type, ref TGraphData gd)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getGraphData-->" + type.ToString());
            try
            {
                CONNECTION.GetGraphData(type ,ref gd);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi getGraphData GetGraphData");
                throw;
            }
        }

        public enum ConnApiPlayerFeatureType
        {
            None,
            FilterDsp,
            FilterGraph,
            FilterMP3,
            FilterWav,

        }

        /// <summary>
        /// A module counts as present unless the property value equals EErrorModuleNotLoaded. None
        /// reads nothing, so val stays 0 and the result is true. typeString must follow the enum
        /// order, because it is indexed by (int)type.
        /// </summary>
        public bool IsFeatureInPlayer( ConnApiPlayerFeatureType type)
        {
            long val = 0;
            bool retValue = false;
            // Used only for the log text, so it has no effect on the result.
            String[] typeString = { "None", "FilterDsp", "FilterGraph", "FilterMP3", "FilterWav" };

            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi IsFeatureInPlayer-->" + type.ToString());

            try
            {
                switch (type)
                {
                    case ConnApiPlayerFeatureType.FilterDsp:
                        val = CONNECTION.GetPropertyInt( TProperty.EPropertyFilterFilterDspLoad, 0 );
                        break;
                    case ConnApiPlayerFeatureType.FilterGraph:
                        val = CONNECTION.GetPropertyInt( TProperty.EPropertyFilterGraphLoad, 0 );
                        break;
                    case ConnApiPlayerFeatureType.FilterMP3:
                        val = CONNECTION.GetPropertyInt( TProperty.EPropertyFilterMP3Load, 0 );
                        break;
                    case ConnApiPlayerFeatureType.FilterWav:
                        val = CONNECTION.GetPropertyInt( TProperty.EPropertyFilterWavLoad, 0 );
                        break;
                }
                // The load value is compared with an error code cast to long. Any value other than
                // that code counts as loaded.
                if (val != (long)TError.EErrorModuleNotLoaded )
                {
                    retValue = true;
                }
                // An out-of-range type value would throw on this index. That happens inside the
                // try, so it is logged and rethrown.
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi IsFeatureInPlayer " + typeString[(int)type] + " returns " + retValue.ToString());
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi IsFeatureInPlayer GetPropertyInt");
                throw;
            }
            return retValue;
        }

        public void SetPlayingSpeed(long downValue)
        {
            // Queued on priority 1. FunctionPlayingSpeedSet unboxes with (long), which matches the
            // long parameter.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionPlayingSpeedSet), null, downValue);
        }

        /// <summary>
        /// Always returns false without contacting the player.
        /// </summary>
        bool playerSetPlayingSpeed(long downValue)
        {
            bool doPlay = false;

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            // The log text tags the value with [*10]; nothing in this method scales it.
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerSetPlayingSpeed-->" + downValue.ToString(numberFormat) + " [*10]");
            try
            {
                doPlay = false;
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerSetPlayingSpeed SetPropertyInt/EventCall");
                throw;
            }

            return doPlay;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the state manager returns something other than a
        /// TEventCallback. A null return would throw NullReferenceException on the unboxing.
        /// </summary>
        public TEventCallback GetPlayerStatus()
        {
            Object val = null;
          
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi GetPlayerStatus-->");
            try
            {
                // Read from the state manager's own property store, not from a player container.
                val = CONNECTION.GetProperty(StateManagerApi.StmProperty.UserPlayerState);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetPlayerStatus GetProperty");
                throw;
            }
            return (NCommon.TEventCallback)val;
        }

        /// <summary>
        /// A fixed list. The player is not queried.
        /// </summary>
        public ArrayList GetWmaProfiles()
        {
            ArrayList profiles = null;
            try
            {
                // A new list on every call, so callers may change it without affecting later
                // calls.
                profiles = new ArrayList();
                profiles.Add("WindowsMediaVideo8forColorPocketPCs(225Kbps)" );
                profiles.Add("WindowsMediaVideo8forColorPocketPCs(150Kbps)" );
                profiles.Add("WindowsMediaVideo8forDialupModemsorSinglechannelISDN(288to56Kbps)" );
                profiles.Add("WindowsMediaVideo8forLANCableModemorxDSL(100to768Kbps)" );
                profiles.Add("WindowsMediaVideo8forDialupModemsorLAN(288to100Kbps)" );
                profiles.Add("WindowsMediaVideo8forLocalAreaNetwork(256Kbps)" );
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetWmaProfiles GetPropertyArray");
                throw;
            }
            return profiles;
        }

        public void GetFeatureProperty(System.Action<object> callbackFn, Object parameter1)
        {
            // parameter1 must be a boxed TProperty, because FunctionPlayerGetFeatureProperty casts
            // it directly. callbackFn receives a boxed int.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionPlayerGetFeatureProperty), callbackFn, parameter1);
        }

        /// <summary>
        /// The 64-bit property value is truncated to int by the cast.
        /// </summary>
        int getFeatureProperty(NCommon.TProperty property)
        {
            long val = 0;
            try
            {
                // Read from container 0 like the other direct property reads.
                val = CONNECTION.GetPropertyInt(property, 0);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi getFeatureProperty GetPropertyInt " + property.ToString());
                throw;
            }

            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getFeatureProperty-->" + val.ToString(numberFormat));
            return (int)val;
        }

        #region Annotations
        public void GetAnnotations(System.Action<object> callbackFn)
        {
            // callbackFn receives the annotation List, or null after the 100 ms lock timeout. The
            // call also refreshes cachedAnnotationCount.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionGetAnnotations), callbackFn);
        }

        public void PlayerCancelAction(PlayerCancelActionType type)
        {
            // The type is boxed as the enum. There is no callback, so the TError from
            // playerCancelAction is dropped.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionPlayerCancelAction), null, type);
        }

        public enum PlayerCancelActionType
        {
            None,
            Open,
            Save
        }

        /// <summary>
        /// Only Open and Save map to an event. Any other type returns ETVFileDialogError without
        /// calling the player.
        /// </summary>
        TError playerCancelAction(PlayerCancelActionType type)
        {
            // Reset to 0 first. For type None this method returns ETVFileDialogError and leaves
            // the field at 0.
            this.errorValue = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi playerCancelAction-->" + type.ToString());
            try
            {
                TEventCall eventCall;
                switch (type)
                {
                    case PlayerCancelActionType.Open:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallCancelOpenFile; 
                        break;
                    case PlayerCancelActionType.Save:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallCancelSaveFile; 
                        break;
                    default : 
                        return TError.ETVFileDialogError;
                }

                // Container 0. Cancelling an open or save sends no properties.
                this.errorValue = CONNECTION.EventCall(eventCall, 0);

            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi playerCancelAction EventCall");
                throw;
            }

            return this.errorValue;
        }
        #endregion
        #region Poll Query

        public void SetPollQueryLocation(System.Drawing.Point point)
        {
            // The two poll query setters are direct calls with no null check.
            CONNECTION.SetPollQueryLocation(point);
        }

        public void SetPollQueryUsername(string strUsername)
        {
            CONNECTION.SetPollQueryUsername(strUsername);
        }
        #endregion

        #region Audio compact disk

        public void SetAudioCompactDiskProperty(System.Action<object> callbackFn, AudioCompactDiscPropertyType property, int downValue)
        {
            // The property and value are boxed as the enum and an int, matching the casts in
            // FunctionSetAudioCompactDiskProperty.
            addCallbackMessageQueue(1, new TwoParameterEventHandler(this.FunctionSetAudioCompactDiskProperty), callbackFn, property, downValue);
        }

        /// <summary>
        /// Only CurrentTrack is settable. Other properties return the current errorValue, which was
        /// just reset to 0, and touch nothing.
        /// </summary>
        public TError setAudioCompactDiskProperty(AudioCompactDiscPropertyType property, int downValue)
        {
            this.errorValue = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetAudioCompactDiskProperty-->property:" +
                                            property.ToString() + " value:" + downValue.ToString());
            try
            {
                TProperty propertyId;
                TEventCall eventCall;

                if (property == AudioCompactDiscPropertyType.CurrentTrack)
                {
                    // CurrentTrack writes EPropertyCDCurrent and then fires EEventCallCDSeek on
                    // the same container.
                    propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyCDCurrent;
                    eventCall =  (NCommon.TEventCall)TEventCallEnum.EEventCallCDSeek; 
                }
                else
                {
                    propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyNone;
                    eventCall =  (NCommon.TEventCall)TEventCallEnum.EEventCallNone; 
                }

                if (propertyId == (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyNone)
                {
                    return this.errorValue;
                }

                // A fresh container carries the value into the CD seek event.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyInt(propertyId, downValue, container);

                // A failed event is logged and then returned, not thrown.
                this.errorValue = CONNECTION.EventCall(eventCall, container);
                if (this.errorValue != TError.EErrorCodeNoError)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SetAudioCompactDiskProperty " + eventCall.ToString());
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SetAudioCompactDiskProperty SetPropertyInt/EventCall");
                throw;
            }

            return this.errorValue;

        }

        /// <summary>
        /// Runs on the caller's thread. The update event fills the container first, and then the
        /// value is read from it. Drive comes back as a string and the others as a boxed long. Null
        /// is returned for unsupported properties or a failed event.
        /// </summary>
        public Object GetAudioCompactDiskProperty( AudioCompactDiscPropertyType property )
        {
            TProperty propertyId;
            TEventCall eventCall;
            Object retVal = null;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi GetAudioCompactDiskProperty-->property:" +
                                            property.ToString());
            try
            {
                switch (property)
                {
                    case AudioCompactDiscPropertyType.NumberOfTracks:
                        propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyCDNumberOfTracks;
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallCDUpdate;
                        break;
                    case AudioCompactDiscPropertyType.CurrentTrack:
                        propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyCDCurrent;
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallCDUpdateCurrent;
                        break;
                    case AudioCompactDiscPropertyType.Drive:
                        propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyGetDrive;
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallCDGetDrive;
                        break;
                    default:
                        propertyId = (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyNone;
                        // This default is never sent, because the EPropertyNone check below
                        // returns first.
                        eventCall = default(NCommon.TEventCall);
                        break;
                }

                if (propertyId == (NCommon.TProperty)NCommon.TPropertyEnum.EPropertyNone)
                {
                    return retVal;
                }

                // The update event fills this container, so the later read must use the same one.
                uint container = CONNECTION.PlayerGetPropertyContainer();

                this.errorValue = CONNECTION.EventCall(eventCall, container);
                if (this.errorValue != TError.EErrorCodeNoError)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetAudioCompactDiskProperty " + eventCall.ToString());
                    return retVal;
                }

                if (property == AudioCompactDiscPropertyType.Drive)
                {
                    // Drive is read as a string, and the other supported properties as a boxed
                    // long.
                    retVal = CONNECTION.GetPropertyString(propertyId, container);
                }
                else
                {
                    retVal = CONNECTION.GetPropertyInt(propertyId, container);
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetAudioCompactDiskProperty EventCall/GetPropertyInt/GetPropertyString");
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Previous and next track go through mediaCallTable, so the event follows CurrentMedia.
        /// Other commands return EErrorCodeIllegalOperation.
        /// </summary>
        public TError AudioCompactDiskCommand(AudioCompactDiscCommandType command)
        {
            // Runs on the caller's thread. errorValue is reset to 0, so an unknown command returns
            // EErrorCodeIllegalOperation while the field stays 0.
            this.errorValue = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi AudioCompactDiskCommand-->" + command.ToString());
            try
            {
                TEventCall eventCall;
                switch (command)
                {
                    case AudioCompactDiscCommandType.PreviousTrack:
                        // For example, with CurrentMedia AudioCD, column 1 of this row gives
                        // EEventCallCDPreviousTrack.
                        eventCall = this.mediaCallTable[(int)mediaIndex.PreviousTrack, (int)this.CurrentMedia].EventCall;
                        break;
                    case AudioCompactDiscCommandType.NextTrack:
                        eventCall = this.mediaCallTable[(int)mediaIndex.NextTrack, (int)this.CurrentMedia].EventCall;
                        break;
                    default:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallNone;
                        break;
                }
                
                if (eventCall == (NCommon.TEventCall)TEventCallEnum.EEventCallNone )
                {
                    return TError.EErrorCodeIllegalOperation;
                }
                // Container 0, since track steps set no properties.
                this.errorValue = CONNECTION.EventCall(eventCall, 0);
                if (this.errorValue != TError.EErrorCodeNoError)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi AudioCompactDiskCommand " + eventCall.ToString());
                    return this.errorValue;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi AudioCompactDiskCommand EventCall");
                throw;
            }

            return this.errorValue;
        }
        #endregion
        #region VideoDvd

        public TError VideoDvdCommand(VideoDvdCommandType command)
        {
            // Runs on the caller's thread and does not read CurrentMedia. Each command maps to one
            // fixed DVD event.
            this.errorValue = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi VideoDvdCommand-->" + command.ToString());
            try
            {
                TEventCall eventCall;
                switch (command)
                {
                    case VideoDvdCommandType.Start:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallDvdShow;
                        break;
                    case VideoDvdCommandType.Close:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallDvdClose;
                        break;
                    case VideoDvdCommandType.RootMenu:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallDvdMenu;
                        break;
                    // None of the three defined values reaches this branch. An out-of-range value
                    // cast to the enum lands here and yields EErrorCodeIllegalOperation.
                    default:
                        eventCall = (NCommon.TEventCall)TEventCallEnum.EEventCallNone;
                        break;
                }

                if (eventCall == (NCommon.TEventCall)TEventCallEnum.EEventCallNone)
                {
                    return TError.EErrorCodeIllegalOperation;
                }
                this.errorValue = CONNECTION.EventCall(eventCall, 0);
                if (this.errorValue != TError.EErrorCodeNoError)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi VideoDvdCommand " + eventCall.ToString());
                    return this.errorValue;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi VideoDvdCommand EventCall");
                throw;
            }

            return this.errorValue;
        }
        #endregion

        /// <summary>
        /// Reads container 0. A type other than Int or String returns null.
        /// </summary>
        public Object GetProperty(PlayerPropertyType type, TProperty property)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi GetProperty-->" + type.ToString() + " " + property.ToString());
            Object val = null;
            try
            {
                // Int comes back as a boxed long, and String as a string.
                switch (type)
                {
                    case PlayerPropertyType.Int:
                        val = CONNECTION.GetPropertyInt(property, 0);
                        break;
                    case PlayerPropertyType.String:
                        val = CONNECTION.GetPropertyString(property, 0);
                        break;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetProperty ");
                throw;
            }
            return val;
        }

        /// <summary>
        /// Only Int is applied. Other types are logged and otherwise ignored.
        /// </summary>
        void setProperty(TProperty property, PlayerPropertyType type, long parameter)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setProperty-->" + type.ToString() + " " + property.ToString() + " " + parameter.ToString());
            try
            {
                switch (type)
                {
                    case PlayerPropertyType.Int:
                        // Written to container 0 with no event.
                        CONNECTION.SetPropertyInt(property, parameter, 0);
                        break;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setProperty ");
                throw;
            }
        }

        #endregion

        #region STM functions

        #region Common properties accessors

        public Object GetUserProperty(String propertyName)
        {
            // Returns null after Close instead of throwing.
            if (CONNECTION == null)
                return null;
            return CONNECTION.GetUserProperty(propertyName);
        }

        public Object GetUserProperty(CommonDataApi.UserProperty property)
        {
            if (CONNECTION == null)
                return null;
            // The enum is first turned into a property name by the state manager, so both
            // overloads end in the same string-keyed lookup.
            return CONNECTION.GetUserProperty(CONNECTION.GetPropertyName(property));
        }

        public Object GetSessionProperty(CommonDataApi.SessionProperty property)
        {
            if (CONNECTION == null)
                return null;
            // Same enum-to-name step as GetUserProperty, but against session properties.
            return CONNECTION.GetSessionProperty(CONNECTION.GetPropertyName(property));
        }

        #endregion

        #region Mixer functions

        public void SelectRecordingSource(MixerControl.StudyAudioDevice device)
        {
            try
            {
                // Priority 0, while volume and sidetone changes use priority 1, so a source change
                // and a volume change may run in either order. The try guards only the queueing; a
                // failure in SelectMixerControl later surfaces as a worker Exception event.
                addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionSelectRecordingSource), null, device);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SelectRecordingSource SelectMixerControl");
                throw;
            }
        }

        void selectRecordingSource(MixerControl.StudyAudioDevice source)
        {
            // Runs on the priority 0 worker with the device unboxed by
            // FunctionSelectRecordingSource.
            CONNECTION.SelectMixerControl(source);
        }

        /// <summary>
        /// Both arguments come boxed through the queue. newValue must be a boxed float, and
        /// SetVolume guarantees that.
        /// </summary>
        void setMixerValue(Object mixerValue, Object newValue)
        {
            CONNECTION.MixerSetDeviceVolume((MixerControl.StudyAudioDevice)mixerValue, (float)newValue);
        }

        void setMixerSidetoneMute(bool mute)
        {
            // Runs on the priority 1 worker with the bool unboxed by FunctionMixerSetSidetoneMute.
            CONNECTION.MixerSetSidetoneMute(mute);
        }

        /// <summary>
        /// Public and unqueued. FunctionVerifyAudioDevices also calls it on the worker thread.
        /// </summary>
        public string getMixerPlaybackDeviceName()
        {
            return CONNECTION.MixerGetPlaybackDeviceName();
        }

        bool getMixerSidetoneMute()
        {
            return CONNECTION.MixerGetSidetoneMute();
        }

        public void SetVolume( MixerControl.StudyAudioDevice device, float volume )
        {
            LoggerClient.Log.LogInformation("Student_main", "Set volume to " + volume.ToString());
            // The device enum and the float are queued as two boxed arguments for
            // FunctionMixerSet, with no callback.
            addCallbackMessageQueue(1, new TwoParameterEventHandler(this.FunctionMixerSet), null, device, volume);
        }

        public void SetSidetoneMute(bool sidetonemute)
        {
            LoggerClient.Log.LogInformation("Student_main", "Set sidetone mute to " + sidetonemute.ToString());
            // Logged under Student_main and queued on priority 1 like the volume.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionMixerSetSidetoneMute), null, sidetonemute);
        }

        /// <summary>
        /// The 200 passed here is handed straight to the mixer call.
        /// </summary>
        public bool getMixerValue(MixerControl.StudyAudioDevice mixerDevice, ref float value)
        {
            return CONNECTION.MixerGetDeviceVolume( mixerDevice, ref value, 200 );
        }

        #endregion

        #region Bookmarks

        public void CreateBookmarkAnnotation(System.Action<object> callbackFn, int index, long indexValue, string text)
        {
            // index, indexValue and text must stay int, long and string for the casts in
            // FunctionCreateBookmarkAnnotation.
            addCallbackMessageQueue(0, new ThreeParameterEventHandler(this.FunctionCreateBookmarkAnnotation), callbackFn, index, indexValue, text);

        }

        public void EnablePauseBookmark(int startBookmarkId, int endBookmarkId)
        {
            // Direct call on the caller's thread, unlike the queued bookmark create and delete.
            this.CONNECTION.EnablePauseBookmark(startBookmarkId, endBookmarkId);
        }

        public void DisablePauseBookmarks()
        {
            this.CONNECTION.DisablePauseBookmarks();
        }

        /// <summary>
        /// A bookmark is placed at downValue with zero period and empty file and data. A null name
        /// becomes an empty label. iGuiSlot stores the UI index truncated to short.
        /// </summary>
        Object createBookmarkAnnotation(int index, long downValue, string name)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi createBookmarkAnnotation-->");
            CAnnotation annotation = new CAnnotation();
            annotation.iType = NCommon.TAnnotationType.EAnnBookmark;
            annotation.iStartPos = downValue;
            annotation.iPeriod = 0;
            annotation.iFilename = "";

            if (name == null)
            {
                annotation.iLabel = "";
            }
            else
            {
                annotation.iLabel = name;
            }

            annotation.iData = "";

            annotation.iGuiSlot = (short)index;

            try
            {
                // Sent as a NotifyPlayerAnnotation event, the same event used for text, HTML and
                // fed annotations.
                uint container = CONNECTION.PlayerGetPropertyContainer();
                CONNECTION.SetPropertyAnnotation((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotation, annotation, container);
                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallNotifyPlayerAnnotation, container);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi createBookmarkAnnotation SetPropertyAnnotation/EventCall");
                throw;
            }

            // The reply echoes the index, the position and the original name, which is null when
            // the caller passed null, not the empty label.
            return new AnnotationOperationEventArgs(this.errorValue, index, downValue, name);
        }

        public void DeleteBookmarkAnnotation(System.Action<object> callbackFn, int index)
        {
            // This overload becomes deleteBookmarkAnnotation(index, 0, null) through the adapter,
            // so the reply uses the short form.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionDeleteBookmarkAnnotation), callbackFn, index);
        }

        public void DeleteBookmarkAnnotation(System.Action<object> callbackFn, int index, long indexValue, string text)
        {
            // Three-argument form. The text and index value are echoed back in the reply.
            addCallbackMessageQueue(0, new ThreeParameterEventHandler(this.FunctionDeleteBookmarkAnnotation2), callbackFn, index, indexValue, text);
        }

        /// <summary>
        /// getAnnotations can return null after its 100 ms lock timeout. In that case nothing is
        /// deleted and the reply carries error 0.
        /// </summary>
        Object deleteBookmarkAnnotation(int index, long indexValue, string text)
        {
            this.errorValue = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi deleteBookmarkAnnotation-->");
            // Each call fetches the full list from the player through getAnnotations, which also
            // refreshes cachedAnnotationCount.
            List<IPlayerAnnotation> annotations = this.getAnnotations();

            if (annotations != null)
            {
                // Only the first bookmark whose iGuiSlot equals index is deleted; the method
                // returns right after it.
                foreach (IPlayerAnnotation anno in annotations)
                {
                    if (anno.iType == TAnnotationType.EAnnBookmark)
                    {
                        // The comparison is against the GuiSlot value stored when
                        // createBookmarkAnnotation built the bookmark.
                        if (anno.iGuiSlot == index)
                        {
                            try
                            {
                                LoggerClient.Log.LogInformation("Student_main", "Annotation to delete by GuiSlot value: iId = " + anno.iId);
                                uint container = CONNECTION.PlayerGetPropertyContainer();
                                // The annotation is named to the player by its iId in a fresh
                                // container.
                                CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotationId, anno.iId, container);
                                this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallDeletePlayerAnnotation, container);
                            }
                            catch
                            {
                                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi deleteBookmarkAnnotation SetPropertyInt/EventCall");
                                throw;
                            }
                            // The reply uses the long form when text was given, so a caller that
                            // passed text gets its index value and text echoed back.
                            if (text == null)
                                return new AnnotationOperationEventArgs(this.errorValue, index);
                            else
                                return new AnnotationOperationEventArgs(this.errorValue, index, indexValue, text);
                        }
                    }
                }
            }

            // No bookmark matched. errorValue is still the 0 set at the start, and the reply form
            // again depends on whether text is null.
            if (text != null)
                return new AnnotationOperationEventArgs(this.errorValue, index, indexValue, text);

            return new AnnotationOperationEventArgs(this.errorValue, index);
        }

        public void AddTextAnnotation(System.Action<object> callbackFn, String a_Rtf, bool isClosable)
        {
            // addTextAnnotation is queued directly without a Function adapter. The RTF string and
            // the bool are boxed.
            addCallbackMessageQueue(0, new TwoParameterEventHandler(this.addTextAnnotation), callbackFn, a_Rtf, isClosable);
        }

        public void AddHtmlAnnotation(System.Action<object> callbackFn, String a_File)
        {
            // Queued directly like AddTextAnnotation, with the file path as the single argument.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.addHtmlAnnotation), callbackFn, a_File);
        }

        public void DeleteAnnotations(System.Action<object> callbackFn, List<TAnnotationType> annotationTypes)
        {
            // annotationTypes must be a List<TAnnotationType>, because the adapter casts it
            // directly.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionDeleteAnnotations), callbackFn, annotationTypes);
        }

        /// <summary>
        /// There is no try or log here. An exception goes straight to the worker, which reports
        /// Exception and is then terminated and restarted by the dispatcher.
        /// </summary>
        Object addHtmlAnnotation(Object a_File)
        {
            this.errorValue = 0;
            CAnnotation annotation = new CAnnotation();
            annotation.iType = NCommon.TAnnotationType.EAnnHtml;
            annotation.iStartPos = 0;
            annotation.iPeriod = 0;
            // The HTML file path goes in iFilename. Start position and period are 0.
            annotation.iFilename = (String)a_File;
            uint container = CONNECTION.PlayerGetPropertyContainer();
            CONNECTION.SetPropertyAnnotation((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotation, annotation, container);
            this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallNotifyPlayerAnnotation, container);
            return new AnnotationOperationEventArgs(this.errorValue);
        }

        Object addTextAnnotation(Object a_Rtf, Object isClosable)
        {
            this.errorValue = 0;
            CAnnotation annotation = new CAnnotation();
            annotation.iType = NCommon.TAnnotationType.EAnnText;
            annotation.iStartPos = 0;
            annotation.iPeriod = 0;
            // The RTF text is carried in iFilename, and iData holds the bool as its ToString form,
            // True or False.
            annotation.iFilename = (String)a_Rtf;
            annotation.iData = ((Boolean)isClosable).ToString();
            uint container = CONNECTION.PlayerGetPropertyContainer();
            // Sent on a fresh container with the same NotifyPlayerAnnotation event as HTML
            // annotations.
            CONNECTION.SetPropertyAnnotation((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotation, annotation, container);
            this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallNotifyPlayerAnnotation, container);
            return new AnnotationOperationEventArgs(this.errorValue);
        }

        #endregion

        #region Annotations

        public void GetAnnotationsByType(System.Action<object> callbackFn, TAnnotationType[] annotationType)
        {
            // annotationType must be a TAnnotationType[], because getAnnotationsOfType casts it to
            // that array.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.getAnnotationsOfType), callbackFn, annotationType);
        }

        public void AddAnnotations(System.Action<object> callbackFn, List<IPlayerAnnotation> annotations)
        {
            // Once addAnnotations runs, AddRange copies the items into annotationList, so later
            // changes to the caller's list are not seen.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.addAnnotations), callbackFn, annotations);
        }


        public void AddNextAnnotation(System.Action<object> callbackFn)
        {
            // Each call sends at most one pending item, and does nothing once the state has left
            // Yes.
            addCallbackMessageQueue(0, new ZeroParameterEventHandler(this.addNextAnnotation), callbackFn);
        }

        /// <summary>
        /// Stops at the first delete that fails and returns that error. Deletes done before it stay
        /// done.
        /// </summary>
        Object deleteAnnotations(List<TAnnotationType> annotationTypes)
        {
            this.errorValue = 0;
            // Each requested type gets its own log line before the fetch.
            for (int i = 0; i < annotationTypes.Count; i++)
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi deleteAnnotations-->" + annotationTypes[i].ToString());
            }
            // A null list from a lock timeout returns error 0 without deleting anything.
            List<IPlayerAnnotation> annotations = this.getAnnotations();

            if (annotations == null)
            {
                return new AnnotationOperationEventArgs(this.errorValue);
            }

            foreach (IPlayerAnnotation anno in annotations)
            {
                // Contains compares enum values, so duplicates in annotationTypes change nothing.
                if (annotationTypes.Contains(anno.iType))
                {
                    try
                    {
                        // A fresh container per delete carries that annotation's iId.
                        uint container = CONNECTION.PlayerGetPropertyContainer();
                        CONNECTION.SetPropertyInt((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotationId, anno.iId, container);
                        this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallDeletePlayerAnnotation, container);
                    }
                    catch
                    {
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "deleteAnnotations SetPropertyInt/EventCall");
                        throw;
                    }

                    if (this.errorValue != TError.EErrorCodeNoError)
                    {
                        return new AnnotationOperationEventArgs(this.errorValue);
                    }
                }
            }

            return new AnnotationOperationEventArgs(this.errorValue);
        }

        /// <summary>
        /// Appends to the pending list. The first item is sent only when no feed is running, and
        /// the rest go one per AddNextAnnotation call.
        /// </summary>
        Object addAnnotations(Object annotations)
        {
            // Cast without a check. Anything other than a List<IPlayerAnnotation> throws
            // InvalidCastException on the worker.
            List<IPlayerAnnotation> storingList = (List<IPlayerAnnotation>)annotations;
            this.errorValue = TError.EErrorCodeNoError;

            // The lock covers both the list and the state change, so two concurrent adds cannot
            // both start a feed.
            lock (annotationList)
            {
                // Items are appended even while a feed is running, so they join the same feed.
                annotationList.AddRange(storingList);

                if (addingAnnotations == AddingAnnotationsState.No)
                {
                    addingAnnotations = AddingAnnotationsState.Yes;
                    // Called while holding the lock. The nested lock on the same object succeeds
                    // because Monitor is re-entrant on one thread, so the first send also happens
                    // inside this lock.
                    this.addNextAnnotation();
                }
            }

            // When a feed was started, this reply carries the first send's error, because
            // addNextAnnotation wrote the field. Otherwise it is no-error.
            return new AnnotationOperationEventArgs(this.errorValue);
        }

        /// <summary>
        /// Sends one pending annotation. It does nothing unless the state is Yes. If the list is
        /// already empty, the state returns to No. Taking the last item sets LastAdd, so further
        /// calls stop sending.
        /// </summary>
        Object addNextAnnotation()
        {
            this.errorValue = TError.EErrorCodeNoError;

            // Checked outside the lock. LastAdd and No both return no-error without touching the
            // list.
            if (addingAnnotations != AddingAnnotationsState.Yes)
            {
                return new AnnotationOperationEventArgs(this.errorValue);
            }

            IPlayerAnnotation annotation;
            lock (annotationList)
            {
                // For example, addAnnotations with an empty list sets Yes, and this branch puts it
                // straight back to No.
                if (this.annotationList.Count == 0)
                {
                    addingAnnotations = AddingAnnotationsState.No;
                    return new AnnotationOperationEventArgs(this.errorValue);
                }

                annotation = this.annotationList[0];
                annotationList.RemoveAt(0);

                if (this.annotationList.Count == 0)
                {
                    // From LastAdd neither method changes the state again: addAnnotations starts a
                    // feed only from No, and addNextAnnotation returns early unless Yes. The field
                    // is public, so a caller can set it back.
                    addingAnnotations = AddingAnnotationsState.LastAdd;
                }
            }

            // Logged under the fixed category ConnectivityAPI.
            LoggerClient.Log.LogInformation("ConnectivityAPI", "Added annotation of type " + annotation.iType.ToString());

            // Outside this method's lock. When called from addAnnotations, the outer lock is still
            // held during the send.
            uint container = CONNECTION.PlayerGetPropertyContainer();
            CONNECTION.SetPropertyAnnotation((NCommon.TProperty)NCommon.TPropertyEnum.EPropertyAnnotation, annotation, container);
            this.errorValue = CONNECTION.EventCall((NCommon.TEventCall)TEventCallEnum.EEventCallNotifyPlayerAnnotation, container);

            return new AnnotationOperationEventArgs(this.errorValue);
        }

        /// <summary>
        /// Filters a list that is already loaded. allAnnotations must not be null, or the foreach
        /// throws.
        /// </summary>
        internal List<IPlayerAnnotation> GetAnnotationsOfType(List<IPlayerAnnotation> allAnnotations, params TAnnotationType[] annotationType)
        {
            List<IPlayerAnnotation> annotations = new List<IPlayerAnnotation>();
            // The params array is copied into a List for Contains. An empty array yields an empty
            // result.
            List<TAnnotationType> annoTypes = new List<TAnnotationType>(annotationType);

            foreach (IPlayerAnnotation anno in allAnnotations)
            {
                if (annoTypes.Contains(anno.iType))
                {
                    annotations.Add(anno);
                }
            }

            return annotations;
        }

        /// <summary>
        /// Passes the getAnnotations result straight in, so a lock timeout there leads to a
        /// NullReferenceException here.
        /// </summary>
        private object getAnnotationsOfType(Object annotationType)
        {
            List<IPlayerAnnotation> annotations = this.getAnnotations();

            // A null from a lock timeout reaches the foreach in GetAnnotationsOfType.
            return GetAnnotationsOfType(annotations, (TAnnotationType[])annotationType);
        }

        public long GetCachedAnnotationCount()
        {
            // No lock. This reads the value last written by getAnnotations, which may be running
            // on a worker.
            return this.cachedAnnotationCount;
        }

        #region getAnnotations

        /// <summary>
        /// Does not return an event
        /// </summary>
        public List<IPlayerAnnotation> getAnnotations()
        {
            // Waits at most 100 ms for another caller. On timeout it logs and returns null instead
            // of blocking a worker.
            if (!System.Threading.Monitor.TryEnter(getAnnotationsObject, this.monitorTryEnterWaitTime))
            {
                // The caller sees null, which deleteBookmarkAnnotation and deleteAnnotations treat
                // as nothing to delete.
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi getAnnotations Monitor.TryEnter timeout.");
                return null;
            }

            try
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getAnnotations-->");
                // The state-manager query runs while the lock is held, so a slow query makes
                // concurrent callers time out after 100 ms.
                List<IPlayerAnnotation> annotations = this.CONNECTION.PlayerGetAnnotations();
                // A null list from the state manager throws NullReferenceException here. finally
                // still releases the lock.
                this.cachedAnnotationCount = annotations.Count;
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getAnnotations<--");
                return annotations;
            }
            catch (Exception e)
            {
                // Rethrowing with throw e replaces the original stack trace with this line.
                throw e;
            }
            finally
            {
                // Released in finally, so a throwing PlayerGetAnnotations does not leave the lock
                // held.
                System.Threading.Monitor.Exit(getAnnotationsObject);
            }
        }
        #endregion
        #endregion

        #region Common API functions

        public string TutorVersion()
        {
            string version=null;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi TutorVersion-->");
            try
            {
                // Direct call on the caller's thread. A throw is logged and rethrown.
                version = this.CONNECTION.TutorVersion();
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi TutorVersion ");
                throw;
            }

            return version;
        }

        public void SetFollowStatus(UserFollowStatus statusValue)
        {
            // The enum is boxed. setStmProperty is not used on this path, so the state manager's
            // return value is not checked.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionSetFollowStatus), null, statusValue);
        }

        void setFollowStatus(UserFollowStatus statusValue)
        {
            try
            {
                if (CONNECTION != null)
                {
                    // Passed as int, the enum's underlying value.
                    this.CONNECTION.SetProperty(StateManagerApi.StmProperty.UserFollowStatus, (int)statusValue);
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setFollowStatus ");
                throw;
            }
        }

        public void TutorCall()
        {
            // Priority 1 with no callback. The 0 from tutorCall is dropped.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionTutorCall), null);
        }

        /// <summary>
        /// Toggles the help flag. Nothing is changed when the state manager returns null for it. A
        /// non-bool value would throw on the cast.
        /// </summary>
        int tutorCall()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi tutorCall-->");
            try
            {
                if (CONNECTION != null)
                {
                    // Get and set are separate calls. Running on the single priority 1 worker
                    // keeps two queued TutorCall toggles from interleaving.
                    Object val = this.CONNECTION.GetProperty(StateManagerApi.StmProperty.UserHelpStatus);
                    if (val != null)
                    {
                        bool status = (bool)val;
                        this.CONNECTION.SetProperty(StateManagerApi.StmProperty.UserHelpStatus, !status);
                    }
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi tutorCall ");
                throw;
            }

            return 0;
        }

        public void TutorMessage(String message)
        {
            // Priority 1. The message is stored as a property, not sent as data.
            addCallbackMessageQueue(1, new OneParameterEventHandler(this.FunctionTutorMessage), null, message);
        }

        public void SendMessage(GUIMessages.Message.MessageTypes type, StateManagerApi.SendTargetType target, String message)
        {
            // Priority 1, while SendData, SendObject and SessionMessage use priority 0, so
            // messages and data may leave in either order.
            addCallbackMessageQueue(1, new ThreeParameterEventHandler(this.FunctionSendMessage), null, type, target, message);
        }

        void sendMessage(GUIMessages.Message.MessageTypes type, StateManagerApi.SendTargetType target, String message)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi sendMessage-->");
            if (CONNECTION != null)
            {
                GUIMessages.Message msg = new GUIMessages.Message();
                msg.MessageString = message;
                msg.Type = type;
                // false is passed as the last SendData flag here, while sessionMessage passes
                // true.
                if (!CONNECTION.SendData(target, null, msg, false))
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi sendMessage SendData false");
                }
            }
        }

        int tutorMessage(String message)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi tutorMessage-->");
            if (CONNECTION != null)
            {
                // The text is stored as the StudentMessageReplyText property instead of being sent
                // as a message.
                this.CONNECTION.SetProperty(StateManagerApi.StmProperty.StudentMessageReplyText, message);
            }

            return 0;
        }

        public void SendData(StateManagerApi.SendTargetType targetType, IUser user, object objData)
        {
            // Priority 0 with no callback. A failed send is only logged.
            addCallbackMessageQueue(0, new ThreeParameterEventHandler(this.FunctionSendData), null, targetType, user, objData);
        }

        void sendData(StateManagerApi.SendTargetType targetType, IUser user, object objData)
        {
            // Short-circuit: with CONNECTION null, nothing is sent or logged.
            if (CONNECTION != null &&  !CONNECTION.SendData(targetType, user, objData, false))
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi sendData CONNECTION.SendData false");
            }
        }

        public void SendObject(IClassRoom classroom, IItem target, object objData)
        {
            addCallbackMessageQueue(0, new ThreeParameterEventHandler(this.FunctionSendObject), null, classroom, target, objData);
        }

        void sendObject(IClassRoom classroom, IItem target, object objData)
        {
            // Same short-circuit as sendData. A false from SendObject is only logged.
            if (CONNECTION != null && !CONNECTION.SendObject( classroom, target, objData))
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi sendObject CONNECTION.SendData false");
            }
        }

        public void SessionMessage(String message)
        {
            // Priority 0 with no callback. sessionMessage always returns 0.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionSessionMessage), null, message);
        }

        /// <summary>
        /// The sender name is set only when the user name property is present. Otherwise the chat
        /// message goes out without one.
        /// </summary>
        int sessionMessage(String message)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi sessionMessage-->");
            try
            {
                Object val;

                ChatMessage msg = new ChatMessage();
                msg.Message = message;
                msg.Type = GUIMessages.ChatMessage.ChatMessageType.ChatText;
                val = this.CONNECTION.GetProperty(StateManagerApi.StmProperty.UserName);
                if (val != null)
                {
                    msg.SenderName = val.ToString();
                }
                // Sent to the Session target with no user and the last flag set to true.
                if (!CONNECTION.SendData(StateManagerApi.SendTargetType.Session, null, msg, true))
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "sessionMessage CONNECTION.SendData false");
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi sessionMessage GetProperty/SendData ");
                throw;
            }

            return 0;
        }

        public void GetParticipants(MemberQueryType type, System.Action<object> callbackFn)
        {
            // type is boxed as MemberQueryType. callbackFn receives a string[] or null.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionGetParticipants2), callbackFn, type);
        }
        #endregion

        #region STM querries

        public enum STMQueryType
        {
            None,
            AllClassrooms
        }

        public void STMQuery(STMQueryType type, System.Action<object> callbackFn)
        {
            // callbackFn receives null, because FunctionSTMQuery returns null.
            addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionSTMQuery), callbackFn, type);
        }

        void stmQuery(STMQueryType type)
        {
            try
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi stmQuery-->" + type.ToString());
                // Only AllClassrooms asks anything. None is logged and ignored, and the bool from
                // the ask is only logged.
                if (type == STMQueryType.AllClassrooms)
                {
                    bool ok = CONNECTION.AskPropertyStringList(StateManagerApi.StmProperty.AllClassrooms);
                    LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi stmQuery AskPropertyStringList:" + ok.ToString());
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi stmQuery");
                throw;
            }
        }
        #endregion

        #region API Functions
        public enum TestCommandType
        {
            None,
            Leave,
            Join

        }

        /// <summary>
        /// type should be applied only on connection states CONNECTED_TO_CR and CONNECTED_TO_SESSION.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Browsable array of participants</returns>
        string[] getParticipants2(MemberQueryType type)
        {
            string[] participants = null;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi getParticipants2-->");
            // A value outside the two cases returns null.
            switch (type)
            {
                case MemberQueryType.Chat:
                    participants = this.CONNECTION.GetPropertyStringList(StateManagerApi.StmProperty.UsersInSession);
                    break;
                case MemberQueryType.DiscussionGroup:
                    participants = this.CONNECTION.GetPropertyStringList(StateManagerApi.StmProperty.UsersInDiscussionGroup);
                    break;
            }

            return participants;
        }

        /// <summary>
        /// Runs on the caller's thread. Events other than the two session lists return null.
        /// </summary>
        public string[] FilterProperty(UserInterfaceEvent ewent)
        {
            string[] row = null;
            // Same property keys as getParticipants2, but selected by UI event and read on the
            // caller's thread.
            switch (ewent)
            {
                case UserInterfaceEvent.GetSession:
                    row = CONNECTION.GetPropertyStringList(StateManagerApi.StmProperty.UsersInSession);
                    break;
                case UserInterfaceEvent.GetDiscussionGroup:
                    row = CONNECTION.GetPropertyStringList(StateManagerApi.StmProperty.UsersInDiscussionGroup);
                    break;
            }
            return row;
        }

        public bool IsItMe(IUser user)
        {
            bool isItMe = false;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi IsItMe-->");
            try
            {
                // Direct call. A throw is logged and rethrown.
                isItMe = this.CONNECTION.IsItMe(user);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi IsItMe IsItMe");
                throw;
            }

            return isItMe;
        }

        public IUser GetMyUser()
        {
            // Direct call with no null check or log.
            return CONNECTION.GetMyUser();
        }

        public bool IsItMyTutor(IUser user)
        {
            bool myTutor = false;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi IsItMyTutor-->");
            try
            {
                myTutor = this.CONNECTION.IsItMyTutor(user);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi IsItMyTutor IsItMyTutor");
                throw;
            }

            return myTutor;
        }

        public void SetMyName( string parameter )
        {
            // Priority 0 through setStmProperty, so a failed set is only logged.
            addCallbackMessageQueue(0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, StateManagerApi.StmProperty.UserName, parameter );
        }

        public void SetMyPosition(string parameter)
        {
            addCallbackMessageQueue(0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, StateManagerApi.StmProperty.UserClassroomPosition, parameter);
        }
        public void SetHiddenStatus(bool parameter)
        {
            // The bool is queued boxed and passed on to the state manager as an object.
            addCallbackMessageQueue( 0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, StateManagerApi.StmProperty.UserHiddenStatus, parameter);
        }

        /// <summary>
        /// Logs the state-manager result by kind. None of the failure results is thrown, so the
        /// caller is never told.
        /// </summary>
        void setStmProperty( StateManagerApi.StmProperty property, Object parameter )
        {
            // Built once, so the same text goes to the action log and to the
            // NotConnectedStateManager error line.
            String param = property.ToString() + "->" + (parameter==null?"null":parameter.ToString());
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi setStmProperty-->" + param);
            try
            {
                // Returns a status code instead of throwing. The switch below turns each code into
                // a log line.
                StateManagerApi.ReturnValueType val = this.CONNECTION.SetProperty(property, parameter);
                switch (val)
                {
                    case StateManagerApi.ReturnValueType.NotConnectedStateManager:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty: eventConnected not yet arrived/missing:"+param);
                        break;
                    case StateManagerApi.ReturnValueType.NotInitializedCommonDataApi:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty: common data api not initialized.");
                        break;
                    case StateManagerApi.ReturnValueType.NotInitializedStm:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty: not initialized STM (initializeStateManager).");
                        break;
                    case StateManagerApi.ReturnValueType.NotConnectedClassroom:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty: eventClassRoomChanged not yet arrived/missing.");
                        break;
                    case StateManagerApi.ReturnValueType.UserPropertySetFail:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty: user property setting failed (SetUserProperty).");
                        break;
                    case StateManagerApi.ReturnValueType.NoError:
                        break;
                    default:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty error: unknown");
                        break;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi setStmProperty SetProperty");
                throw;
            }
        }

        void removeStmProperty(StateManagerApi.StmProperty property)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi removeStmProperty-->" + property.ToString());

            try
            {
                // Same status codes as SetProperty, and each is logged in the same way.
                StateManagerApi.ReturnValueType val = this.CONNECTION.RemoveProperty(property);

                switch (val)
                {
                    case StateManagerApi.ReturnValueType.NotConnectedStateManager:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty: eventConnected not yet arrived/missing:" + property.ToString());
                        break;
                    case StateManagerApi.ReturnValueType.NotInitializedCommonDataApi:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty: common data api not initialized.");
                        break;
                    case StateManagerApi.ReturnValueType.NotInitializedStm:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty: not initialized STM (initializeStateManager).");
                        break;
                    case StateManagerApi.ReturnValueType.NotConnectedClassroom:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty: eventClassRoomChanged not yet arrived/missing.");
                        break;
                    case StateManagerApi.ReturnValueType.UserPropertySetFail:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty: user property setting failed (SetUserProperty).");
                        break;
                    case StateManagerApi.ReturnValueType.NoError:
                        break;
                    default:
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty error: unknown");
                        break;
                }
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi removeStmProperty SetProperty");
                throw;
            }
        }

        public enum UserInterfaceStatusType
        {
            None,
            Visible,
            PlayerOpen,
            ChatOpen,
        }

        /// <summary>
        /// Visible is stored inverted, because the property means hidden. For example, status true
        /// stores false. UserInterfaceStatusType.None leaves the property as StmProperty.None and
        /// still queues it.
        /// </summary>
        public void SetUserInterfaceStatus( UserInterfaceStatusType target, bool status )
        {
            // The target and status are logged before the mapping.
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetUserInterfaceStatus-->" + target.ToString() + " " + status.ToString());
            try
            {
                StateManagerApi.StmProperty property = StateManagerApi.StmProperty.None;
                bool valueStatus = false;
                switch ( target )
                {
                    case UserInterfaceStatusType.Visible:
                        property = StateManagerApi.StmProperty.UserInterfaceVisible;
                        // gui visible means hide is false
                        valueStatus = !status;
                        break;
                    case UserInterfaceStatusType.PlayerOpen:
                        property = StateManagerApi.StmProperty.UserInterfacePlayerOpen;
                        valueStatus = status;
                        break;
                    case UserInterfaceStatusType.ChatOpen:
                        property = StateManagerApi.StmProperty.UserInterfaceChatOpen;
                        valueStatus = status;
                        break;
                }
                // messages not to get in the player thread
                addCallbackMessageQueue(0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, property, valueStatus);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SetUserInterfaceStatus");
                throw;
            }
        }

        /// <summary>
        /// Null when the property is missing; otherwise its ToString form.
        /// </summary>
        public string GetMyName()
        {
            string val = null;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi GetMyName-->");
            try
            {
                Object obj = CONNECTION.GetProperty(StateManagerApi.StmProperty.UserName);
                if (obj != null)
                {
                    val = obj.ToString();
                }

            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetMyName GetProperty");
                throw;
            }

            return val;
        }

        public string GetMyPosition()
        {
            string val = null;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi GetMyPosition-->");
            try
            {
                // Same null handling as GetMyName.
                Object obj = CONNECTION.GetProperty(StateManagerApi.StmProperty.UserClassroomPosition);
                if (obj != null)
                {
                    val = obj.ToString();
                }

            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi GetMyPosition GetProperty");
                throw;
            }

            return val;
        }

        public void SetLockProperty( UserInterfaceEvent target)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetLockProperty-->" + target.ToString());
            // Direct call with no null check. The return value of SetProperty is discarded.
            this.CONNECTION.SetProperty(target);
        }

        public void SetEnableDisableDriverProperty(UserInterfaceEvent target, string dev)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetEnableDisableDriverProperty-->" + target.ToString() + " " + dev);
            // Same direct form as SetLockProperty, with the device string added.
            this.CONNECTION.SetProperty(target, dev);
        }

        /// <summary>
        /// Queued on priority 0 instead of being set directly on the calling thread.
        /// </summary>
        public void SetTestResponse(int setValue)
        {
            // Used only to format the log line.
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
            numberFormat.NumberDecimalDigits = 0;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetTestResponse-->" + setValue.ToString(numberFormat));
            try
            {
                // to be not chocked within the player thread
                addCallbackMessageQueue(0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, StateManagerApi.StmProperty.UserTestResponse, setValue);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SetTestResponse");
                throw;
            }
        }

        public void WhiteBoardShow()
        {
            // Priority 1 with no callback. A throw in whiteBoardShow reaches the worker after it
            // is logged.
            addCallbackMessageQueue(1, new ZeroParameterEventHandler(this.FunctionWhiteBoardShow), null);
        }

        void whiteBoardShow()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi whiteBoardShow-->");

            try
            {
                this.CONNECTION.ShowWhiteBoard();
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi whiteBoardShow ");
                throw;
            }
        }
        #endregion

        public void SetScreenControlProperty(IUser sender, string property, string propertyValue)
        {
            // Guarded, so after Close this returns without effect.
            if (CONNECTION == null)
                return;
            CONNECTION.SetScreenControlProperty(sender, property, propertyValue);
        }

        public void SetAPExamIDProperty(CommonDataApi.UserProperty property, string propertyValue)
        {
            if (CONNECTION == null)
                return;
            // The enum is converted to a property name before it is passed on.
            CONNECTION.SetAPExamIDProperty(CONNECTION.GetPropertyName(property), propertyValue);
        }

        public void GetScreenControlProperty(IUser sender, string property, ref string propertyValue)
        {
            if (CONNECTION == null)
                return;
            // propertyValue keeps its incoming value when CONNECTION is null.
            CONNECTION.GetScreenControlProperty(sender, property, ref propertyValue);
        }

        public void SetMyStmProperty(String propertyname, Object value)
        {
            if (CONNECTION == null)
                return;
            CONNECTION.SetMySTMProperty(propertyname, value);
        }

        public Object GetMyStmProperty(String propertyname)
        {
            if (CONNECTION == null)
                return null;
            // Reads through GetUserProperty, the same call that GetUserProperty(string) uses,
            // while the setter uses SetMySTMProperty.
            return CONNECTION.GetUserProperty(propertyname);
        }

        public bool RemoveMyStmProperty(String propertyname)
        {
            if (CONNECTION == null)
                return false;
            return CONNECTION.RemoveMySTMProperty(propertyname);
        }

        public void SetStmProperty(StateManagerApi.StmProperty property, Object setValue)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi SetStmProperty-->" + property.ToString() + " : " + (setValue == null? "null" : setValue.ToString() ));
            try
            {
                // The public queued form of setStmProperty on priority 0. setValue stays boxed as
                // given.
                addCallbackMessageQueue(0, new TwoParameterEventHandler(this.FunctionSetStmProperty), null, property, setValue);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi SetStmProperty");
                throw;
            }
        }

        public void RemoveStmProperty(StateManagerApi.StmProperty property)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ConnectivityApi RemoveStmProperty-->" + property.ToString());
            try
            {
                // Priority 0. PlayerNewFile uses this, so the file-info removal runs on the other
                // worker from the NewFile event.
                addCallbackMessageQueue(0, new OneParameterEventHandler(this.FunctionRemoveStmProperty), null, property);
            }
            catch
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi RemoveStmProperty");
                throw;
            }
        }

        public void TestRun(TestCommandType type)
        {
            // Maps this class's TestCommandType to the state manager's own enum. None does
            // nothing.
            if (CONNECTION == null) return;

            switch (type)
            {
                case TestCommandType.Leave:
                    CONNECTION.TestRun(StateManagerApi.TestCommandType.Leave);
                    break;
                case TestCommandType.Join:
                    CONNECTION.TestRun(StateManagerApi.TestCommandType.Join);
                    break;
            }
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Occurs when new event message arrives
        /// </summary>
        public event PlayerCallbackEventHandler ConnnectivityEventsPlayer;
        /// <summary>
        /// These events are raised by the forwarders further down, on the thread that raised the
        /// state-manager event. Handlers that touch controls must marshal themselves.
        /// </summary>
        public event PlayerAnnotationCallbackEventHandler ConnnectivityEventsAnnotation;
        public event PlayerTimelineInfoEventHandler ConnectivityEventsTimelineInfo;
        public event NotifyEventHandler ConnnectivityEventsUserInterface;
        public event UserInterfaceMessageEventHandler ConnnectivityEventsUserMessage;
        public event UserInterfaceSessionMessageEventHandler ConnnectivityEventsSessionMessage;
        public event ScreenTransferEventHandler ConnnectivityEventsScreenTransfer;
        public event AudioEventHandler ConnnectivityEventsAudio;
        public event LicenseEventHandler ConnectivityEventsLicense;
        public event FileListReceivedEventHander ConnectivityEventsFileListReceived;
        public event FileFolderUpdatedEventHander ConnectivityEventsFileFolderUpdated;
        public event FileShareListReceivedEventHander ConnectivityEventsFileShareListReceived;
        public event FileStartReceiveEventHander ConnectivityEventFileStartReceive;
        public event FileStartSendEventHander ConnectivityEventFileStartSend;

        /// <summary>
        /// The mixer events use the mixer library's delegate types and are relayed with the
        /// original sender.
        /// </summary>
        public event MixerVolumeEventDelegate EventMixerVolume;
        public event MixerSidetoneEventDelegate EventMixerSidetone;
        public event MixerAudioDeviceEventOccuredDelegate EventMixerAudioDeviceEvent;
        /// <summary>
        /// Raised by OnSelectRecordingDeviceFail with the device string.
        /// </summary>
        public event SelectRecordingDeviceFailHandler2 SelectRecordingDeviceFail2;

        #endregion Events


        #region manager event functions

        /// <summary>
        /// Timeline info is relayed only when the UI has subscribed.
        /// </summary>
        void CONNECTION_EventsPlayerTimelineInfo(object sender, PlayerTimelineInfoEventArgs e)
        {
            if (this.ConnectivityEventsTimelineInfo != null)
            {
                ConnectivityEventsTimelineInfo(sender, e);
            }
        }

        void CONNECTION_EventsPlayerAnnotationCallback( object sender, PlayerAnnotationEventArgs e )
        {
            if ( ConnnectivityEventsAnnotation != null )
            {
                ConnnectivityEventsAnnotation( sender, e );
            }
        }

        void CONNECTION_EventsPlayerCallback( object sender, PlayerCallbackEventArgs e )
        {
            if ( ConnnectivityEventsPlayer != null )
            {
                ConnnectivityEventsPlayer( sender, e );
            }
        }

        /// <summary>
        /// Empty. The state-manager events subscribed in the constructor are received and dropped
        /// here.
        /// </summary>
        void StateManager_EventsStateManager(object sender, StmEventArgs e)
        {
        }

        /// <summary>
        /// Empty like the handler above.
        /// </summary>
        void StateManager_EventsCommon(object sender, StateManagerCommonEventArgs e)
        {
        }

        /// <summary>
        /// Relays notify events to ConnnectivityEventsUserInterface.
        /// </summary>
        void StateManager_NotifyEvent(object sender, UserInterfaceNotifyEventArgs e)
        {
            if (ConnnectivityEventsUserInterface != null)
                ConnnectivityEventsUserInterface(sender, e);
        }

        void myStateManager_UserMessageEvent(object sender, UserInterfaceMessageEventArgs e)
        {
            if (this.ConnnectivityEventsUserMessage != null)
                ConnnectivityEventsUserMessage(sender, e);
        }

        void CONNECTION_SessionEvent( object sender, UserInterfaceSessionEventArgs e )
        {
            if ( ConnnectivityEventsSessionMessage != null )
            {
                ConnnectivityEventsSessionMessage( sender, e );
            }
        }

        void myStateManager_ConnnectivityEventsScreenTransfer( IUser sender, ScreenEventArgs e )
        {
            if ( ConnnectivityEventsScreenTransfer != null )
            {
                ConnnectivityEventsScreenTransfer( sender, e );
            }
        }

        void CONNECTION_EventsAudio(object sender, UserInterfaceAudioEventArgs e)
        {
            if ( ConnnectivityEventsAudio != null )
            {
                ConnnectivityEventsAudio( sender, e );
            }
        }

        /// <summary>
        /// The LicenseReply is passed alone, without a sender.
        /// </summary>
        void CONNECTION_EventsLicense(STM.Events.LicenseReply e)
        {
            if (ConnectivityEventsLicense != null)
                ConnectivityEventsLicense(e);
        }
        #endregion manager event functions

        #region private functions

        #region worker thread functions
        /// <summary>
        /// Adapters run on a worker. Each one unboxes its object arguments to the real types, and
        /// the unbox must match the boxed type exactly. For example, (long) on a boxed int throws
        /// InvalidCastException.
        /// </summary>
        private Object FunctionSetPlayerProperty(Object parameter1, Object parameter2, Object parameter3)
        {
            // The second argument selects Int or String in setProperty, and the third must be a
            // boxed long.
            this.setProperty((NCommon.TProperty)parameter1, (ConnectivityApi.PlayerPropertyType)parameter2, (long)parameter3);
            return null;
        }

        private Object FunctionMixerSet(Object parameter1, Object parameter2)
        {
            // Both boxed values are passed on, and setMixerValue does the casts.
            this.setMixerValue(parameter1, parameter2);
            return null;
        }

        private Object FunctionMixerSetSidetoneMute(Object mute)
        {
            this.setMixerSidetoneMute((bool)mute);
            return null;
        }

        private Object FunctionSetAudioCompactDiskProperty(Object parameter1, Object parameter2)
        {
            // Returns the boxed TError to the callback.
            return this.setAudioCompactDiskProperty((ConnectivityApi.AudioCompactDiscPropertyType)parameter1, (int)parameter2);
        }

        private Object FunctionBalanceSet(Object parameter1)
        {
            this.setBalance((int)parameter1);
            return null;
        }

        private Object FunctionRecapSet(Object parameter1)
        {
            this.setRecapEnabled((bool)parameter1);
            return null;
        }

        private Object FunctionSetStmProperty(Object parameter1, Object parameter2)
        {
            // parameter2 is passed on still boxed, so any type reaches the state manager.
            this.setStmProperty((StateManagerApi.StmProperty)parameter1, parameter2);
            return null;
        }

        private Object FunctionRemoveStmProperty(Object parameter1)
        {
            this.removeStmProperty((StateManagerApi.StmProperty)parameter1);
            return null;
        }

        private Object FunctionSetFollowStatus(Object parameter1)
        {
            this.setFollowStatus((UserFollowStatus)parameter1);
            return null;
        }

        private Object FunctionTutorCall()
        {
            this.tutorCall();
            return null;
        }

        private Object FunctionTutorMessage(Object parameter1)
        {
            this.tutorMessage((string)parameter1);
            return null;
        }

        private Object FunctionSendMessage(Object parameter1, Object parameter2, Object parameter3)
        {
            this.sendMessage((GUIMessages.Message.MessageTypes)parameter1, (StateManagerApi.SendTargetType)parameter2, (string)parameter3);
            return null;
        }

        private Object FunctionSendData(Object parameter1, Object parameter2, Object parameter3)
        {
            this.sendData((StateManagerApi.SendTargetType)parameter1, (IUser)parameter2, parameter3);
            return null;
        }
        private Object FunctionSendObject(Object parameter1, Object parameter2, Object parameter3)
        {
            this.sendObject((IClassRoom)parameter1, (IItem)parameter2, parameter3);
            return null;
        }

        private Object FunctionSessionMessage(Object parameter1)
        {
            this.sessionMessage((string)parameter1);
            return null;
        }

        private Object FunctionGetParticipants2(Object parameter1)
        {
            // Returns the string[] itself as the callback result.
            return getParticipants2((ConnectivityApi.MemberQueryType)parameter1);
        }

        private Object FunctionSTMQuery(Object parameter1)
        {
            this.stmQuery((ConnectivityApi.STMQueryType)parameter1);
            return null;
        }

        private Object FunctionSelectRecordingSource(Object parameter1)
        {
            this.selectRecordingSource((StudyAudioDevice)parameter1);
            return null;
        }

        private Object FunctionToggleRepeat()
        {
            this.playerToggleRepeat();
            return null;
        }

        private Object FunctionClearRepeat()
        {
            this.playerClearRepeat();
            return null;
        }

        private Object FunctionInitializeSeek(Object parameter1)
        {
            // Convert accepts the boxed int sent by PlayerSeekInitialize and PlayerSeekCancel,
            // where a direct (long) unbox would throw.
            this.playerSeekInitialize(Convert.ToInt32(parameter1));
            return null;
        }

        private Object FunctionUpdatePositionIntervalSet(Object parameter1)
        {
            this.setUpdatePositionInterval((int)parameter1);
            return null;
        }

        private Object FunctionAudioGraphEnabledSet(Object parameter1)
        {
            this.setAudioGraphEnabled((bool)parameter1);
            return null;
        }

        private Object FunctionPlayingSpeedSet(Object parameter1)
        {
            // Casts to long. SetPlayingSpeed boxes a long, so the cast matches.
            this.playerSetPlayingSpeed((long)parameter1);
            return null;
        }

        private Object FunctionPlayingFileSet(Object parameter1)
        {
            // Returns the TError boxed as object for callbackFn.
            return this.playerSetFile((string)parameter1);
        }

        private Object FunctionPlayingStreamSet(Object parameter1)
        {
            return this.playerSetStream((string)parameter1);
        }


        private Object FunctionPlayingNewFileSet()
        {
            return this.playerNewFile();
        }

        private Object FunctionFileSave(Object parameter1, Object parameter2, Object parameter3, Object parameter4 )
        {
            // Casts in parameter order: path, save type, WMA profile, separate-stereo flag.
            return this.saveFile((string)parameter1, (int)parameter2, (int)parameter3, (bool)parameter4 );
        }


        private Object FunctionDeleteBookmarkAnnotation2(Object parameter1, Object parameter2, Object parameter3)
        {
            // The three-argument delete, with index value and text echoed in the reply.
            return this.deleteBookmarkAnnotation((int)parameter1, (long)parameter2, (string)parameter3);
        }

        private Object FunctionCreateBookmarkAnnotation(Object parameter1, Object parameter2, Object parameter3)
        {
            // Returns the AnnotationOperationEventArgs built by createBookmarkAnnotation.
            return this.createBookmarkAnnotation((int)parameter1, (long)parameter2, (string)parameter3);
        }

        private Object FunctionPlayerStart()
        {
            return this.playerStart();
        }

        private Object FunctionPlayerSetPosition(Object parameter1)
        {
            return this.playerSetPosition((long)parameter1);
        }

        private Object FunctionPlayerSetStartPosition(Object parameter1)
        {
            return this.playerSetStartPosition((long)parameter1);
        }

        private Object FunctionPlayerSetEndPosition(Object parameter1)
        {
            return this.playerSetEndPosition((long)parameter1);
        }

        private Object FunctionPlayerGetFeatureProperty(Object parameter1)
        {
            return this.getFeatureProperty((NCommon.TProperty)parameter1);
        }

        private Object FunctionDeleteBookmarkAnnotation(Object parameter1)
        {
            // Fills the value with 0 and the text with null, which selects the short reply form.
            return this.deleteBookmarkAnnotation((int)parameter1, 0, null);
        }

        private Object FunctionDeleteAnnotations(Object parameter1)
        {
            // The result is the AnnotationOperationEventArgs from deleteAnnotations.
            return this.deleteAnnotations((List<TAnnotationType>)parameter1);
        }

        private Object FunctionPlayerRecap()
        {
            return this.playerRecap();
        }

        private Object FunctionPlayerStartBothTrackRecord()
        {
            return this.playerStartBothTrackRecord();
        }

        private Object FunctionPlayerStopBothTrackRecord()
        {
            return this.playerStopBothTrackRecord();
        }


        private Object FunctionPlayerStartSpeak( Object parameter1 )
        {
            return this.playerStartSpeak( (bool)parameter1 );
        }

        private Object FunctionPlayerCancelAction(Object parameter)
        {
            return this.playerCancelAction((ConnectivityApi.PlayerCancelActionType)parameter);
        }

        private Object FunctionPlayerStartRecording()
        {
            return this.playerStartRecording();
        }

        private Object FunctionPlayerStop()
        {
            return this.playerStop();
        }

        private Object FunctionPlayerStopSpeak()
        {
            return this.playerStopSpeak();
        }

        private Object FunctionPlayerStopRecording()
        {
            return this.playerStopRecording();
        }

        private Object FunctionPlayerPause()
        {
            return this.playerPause();
        }

        private Object FunctionPlayerPauseSpeak()
        {
            return this.playerPauseSpeak();
        }

        private Object FunctionPlayerPauseRecording()
        {
            return this.playerPauseRecording();
        }

        private Object FunctionPlayerGetPosition(Object parameter1)
        {
            // Passes the boxed token straight through without a cast.
            return this.playerGetPosition(parameter1);
        }

        private Object FunctionPlayerGetLength()
        {
            // Boxes the long length for the callback.
            return this.playerGetLength();
        }

        private Object FunctionPlayerGetRealStartPosition()
        {
            return this.playerGetRealStartPosition();
        }

        private Object FunctionPlayerGetRealEndPosition()
        {
            return this.playerGetRealEndPosition();
        }

        private Object FunctionPlayerGetGraphData()
        {
            return this.playerGetGraphData();
        }

        private Object FunctionPlayerGetBalance()
        {
            return this.getBalance();
        }

        private Object FunctionPlayerGetFile()
        {
            return this.playerGetFile();
        }

        private Object FunctionGetAnnotations()
        {
            // A null from a lock timeout reaches callbackFn as null.
            return this.getAnnotations();
        }

        private Object FunctionWhiteBoardShow()
        {
            // Returns null, and no callback is queued for this command.
            this.whiteBoardShow();
            return null;
        }
        #endregion

        #region worker thread helpers

        /// <summary>
        /// Invoked only by ConnectivityApi.Init()
        /// </summary>
        private void threadStart()
        {
            // Guarded by the loop flag. After threadStop clears it, another Init builds fresh
            // workers and a fresh dispatcher.
            if (!connectivityThreadLoop)
            {
                //create worker thread instance
                this.workerThread = new WorkerThread();

                if (this.workerThread == null)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi threadStart: Cannot create worker thread(s).");
                    return;
                }

                // One status entry per worker, indexed by priority.
                this.workerThreadStatusList = new WorkerThreadStatusList(this.workerThread.ThreadCount);

                if (this.workerThreadStatusList == null)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi threadStart: Cannot create worker thread status list.");
                    return;
                }

                // Worker status events must be subscribed before Start, so the first Started event
                // is recorded.
                this.workerThread.workerThreadEvent += new WorkerCallbackEventHandler(this.workerThread_workerThreadEvent);
                //start worker thread(s)
                this.workerThread.Start();

                // The loop flag is set before the thread starts, so ConnectivityThreadRun does not
                // exit on its first test.
                this.connectivityThreadLoop = true;
                // IsBackground is not set, so this is a foreground thread and keeps the process
                // alive until threadStop ends it.
                this.connectivityThread = new Thread(ConnectivityThreadRun);
                this.connectivityThread.Name = "Connectivity Api thread";
                // Normal priority, the same as the priority 0 worker thread.
                this.connectivityThread.Priority = ThreadPriority.Normal;
                this.connectivityThread.Start();
            }
        }


        /// <summary>
        /// Invoked only by ConnectivityApi.Close()
        /// </summary>
        private void threadStop()
        {
            // Cleared first, so the dispatcher starts no new pass while the workers are being
            // stopped.
            this.connectivityThreadLoop = false;
            if (this.workerThread != null)
            {
                // The ThreadState that Stop returns is ignored here.
                this.workerThread.Stop();
            }
            if (this.connectivityThread != null)
            {
                // 10 s join. The dispatcher wakes at least every 20 ms to test the flag.
                if (!this.connectivityThread.Join(new TimeSpan(0, 0, 10)))
                {
                    // Abort raises ThreadAbortException in the dispatcher, whose catch logs it
                    // before the thread leaves.
                    this.connectivityThread.Abort();
                    this.connectivityThread.Join();
                }
            }
        }

        /// <summary>
        /// Raised on the worker's own thread. It records the latest event and its time per worker,
        /// which the jam check in ConnectivityThreadRun reads.
        /// </summary>
        void workerThread_workerThreadEvent(object obj, WorkerEventArgs e)
        {
            // Called on the worker thread that raised the status. Both branches store the event,
            // and only Exception is logged with its error text.
            if (e.Event == ConnectivityApi.WorkerEventType.Exception)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi worker thread exception:" + ((e.Error == null) ? "" : e.Error.ToString()));
                this.workerThreadStatusList.SetProperty(e.Number, e.Event);
            }
            else
            {
                this.workerThreadStatusList.SetProperty(e.Number, e.Event);
            }
        }



        /// <summary>
        /// Each typed overload casts the Action to Delegate and forwards, so all of them end in the
        /// Delegate overload below.
        /// </summary>
        private void addCallbackMessageQueue(int priority, ZeroParameterEventHandler workerCallback, System.Action<object> uiCallback, params Object[] args)
        {
            this.addCallbackMessageQueue(priority, workerCallback, (Delegate)uiCallback, args);
        }

        private void addCallbackMessageQueue(int priority, OneParameterEventHandler workerCallback, System.Action<object> uiCallback, params Object[] args)
        {
            this.addCallbackMessageQueue(priority, workerCallback, (Delegate)uiCallback, args);
        }

        private void addCallbackMessageQueue(int priority, TwoParameterEventHandler workerCallback, System.Action<object> uiCallback, params Object[] args)
        {
            this.addCallbackMessageQueue(priority, workerCallback, (Delegate)uiCallback, args);
        }

        private void addCallbackMessageQueue(int priority, ThreeParameterEventHandler workerCallback, System.Action<object> uiCallback, params Object[] args)
        {
            this.addCallbackMessageQueue(priority, workerCallback, (Delegate)uiCallback, args);
        }

        /// <summary>
        /// The four-parameter form, used only by the asynchronous SaveFile.
        /// </summary>
        private void addCallbackMessageQueue(int priority, FourParameterEventHandler workerCallback, System.Action<object> uiCallback, params Object[] args)
        {
            this.addCallbackMessageQueue(priority, workerCallback, (Delegate)uiCallback, args);
        }

        /// <summary>
        /// The priority must be 0 or 1, matching a worker index. Any other value makes the
        /// dispatcher throw ArgumentOutOfRangeException from WorkerAvailable.
        /// </summary>
        private void addCallbackMessageQueue(int priority, Delegate workerCallback, Delegate uiCallback, params Object[] args)
        {
            // Enqueueing works both before Init and after Close. After Close no dispatcher runs,
            // so items stay in commandQ.
            lock (this.commandQ)
            {
                // The priority is not checked here. An item whose priority is neither 0 nor 1 is
                // never matched by the dispatcher's FindIndex and stays in commandQ.
                this.commandQ.Add(new WorkQueueItem(priority, workerCallback, uiCallback, args));
            }
            // Set outside the lock, after the item is visible, so the woken dispatcher can find
            // it.
            this.commandQEvent.Set();
        }

        /// <summary>
        /// The dispatcher. Each pass gives at most one item per priority to its own worker, taking
        /// the oldest item of that priority. A busy worker leaves its items queued for a later
        /// pass. Every 500 ms it also checks each worker for exceptions and jams.
        /// </summary>
        private void ConnectivityThreadRun()
        {
            try
            {
                // Start of the first 500 ms health-check interval.
                DateTime beforeTime = DateTime.Now;

                while (connectivityThreadLoop)
                {
                    // Returns early when an enqueue sets the event, otherwise after 20 ms. The
                    // result is ignored and the queue is checked either way.
                    this.commandQEvent.WaitOne(CONNECTIVITY_THREAD_LOOP_INTERVAL);
                    // Count is read without the lock as a quick test. The real search and removal
                    // happen under the lock below.
                    if (commandQ.Count > 0)
                    {
                        // Priority 0 is visited before 1 in every pass.
                        for (int workPriority = 0; workPriority < this.workerThread.ThreadCount; workPriority++)
                        {
                            WorkQueueItem item = null;
                            int removeIndex = -1;

                            lock (this.commandQ)
                            {
                                // FindIndex returns the first match, so each priority is served
                                // first-in, first-out. The continue inside the lock moves on to
                                // the next priority.
                                removeIndex = this.commandQ.FindIndex(index => index.Priority == workPriority);
                                if (removeIndex == -1)
                                    continue;

                                // Items are removed only when their worker is free. A busy
                                // priority-0 worker does not hold up priority-1 work.
                                if (this.workerThread.WorkerAvailable(workPriority) == true)
                                {
                                    // remember work item
                                    item = this.commandQ[removeIndex];
                                    // remove work item from the queue
                                    this.commandQ.RemoveAt(removeIndex);
                                }
                                else
                                    continue;
                            }

                            if (item != null)
                            {
                                bool ok = false;
                                try
                                {
                                    // start worker thread
                                    ok = this.workerThread.AssignWork(item);
                                }
                                catch ( Exception e ) 
                                {
                                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun - workerThread.Assign failed with exception " + e.ToString());
                                }
                                // AssignWork returns false only when the worker became busy after
                                // the check above. The item is already removed from the queue by
                                // then.
                                if (ok == false)
                                {
                                    LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun - workerThread.Assign failed for no good reason.");
                                }
                            }
                            else
                            {
                                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun - work item is null!");
                            }
                        }
                    }

                    // Measured from the last check, so the checks run about every 500 ms whatever
                    // the queue traffic.
                    if ((DateTime.Now - beforeTime).TotalMilliseconds > ConnectivityApi.CONNECTIVITY_THREAD_INTERVAL)
                    {
                        // Checks each worker index in turn once the 500 ms interval has passed.
                        for (int workPriority = 0; workPriority < this.workerThread.ThreadCount; workPriority++)
                        {
                            // A worker that threw counts as Terminate straight away, without
                            // waiting for a jam timeout.
                            WorkerThreadStatusList.JamStatusType status = this.workerThreadStatusList.HasHitExceptionOrExit(workPriority);
                            // The jam test runs only when no exception was recorded for this
                            // worker.
                            if (status == WorkerThreadStatusList.JamStatusType.None)
                            {
                                // check for jam
                                status = this.workerThreadStatusList.IsJammed(workPriority);
                            }

                            try
                            {
                                // Warning and Error only log. Only Terminate acts on the worker.
                                switch (status)
                                {
                                    default:
                                        break;
                                    case WorkerThreadStatusList.JamStatusType.Warning:
                                        // workerThread.ToString(workPriority) describes the stuck
                                        // job: method, arguments and elapsed milliseconds.
                                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi ConnectivityThreadRun - worker thread [" + workPriority.ToString() + "] type:" + this.workerThread.ToString(workPriority) + " is jammed? ");
                                        break;
                                    case WorkerThreadStatusList.JamStatusType.Error:
                                        LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityApi ConnectivityThreadRun - worker thread [" + workPriority.ToString() + "] type:" + this.workerThread.ToString(workPriority) + " is really jammed? ");
                                        break;
                                    case WorkerThreadStatusList.JamStatusType.Terminate:
                                        string message = "ConnectivityApi ConnectivityThreadRun - Termitaning - worker thread [" + workPriority.ToString() + "] type:" + this.workerThread.ToString(workPriority);
                                        LoggerClient.Log.LogError(logIdPrefix + "_error", message);

                                        // restart jammed thread
                                        if (this.workerThread.TerminateThread(workPriority))
                                        {
                                            this.workerThreadStatusList.ResetThreadStatus(workPriority);
                                            // The job that was running is not requeued, so a
                                            // terminated command is dropped.
                                            this.workerThread.RestartThread(workPriority);
                                        }
                                        break;
                                }
                            }
                            catch
                            {
                                // ignore
                            }
                        }

                        // Reset after the check, so a slow check pushes the next one back.
                        beforeTime = DateTime.Now;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Reached when threadStop aborts the dispatcher after its 10 s wait.
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun - caught ThreadAbortException - leaving...");
            }
            catch( NullReferenceException e ) 
            {
                // A NullReferenceException ends the loop: it is logged, the dispatcher thread
                // exits, and queued items stay unrun.
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun - caught NullReferenceException - " + e.ToString() );
            }
            catch (Exception e)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "ConnectivityThreadRun " + e.ToString());
                // Any other exception is logged and then rethrown out of the thread procedure.
                throw;
            }
        }
        #endregion

        #endregion private functions

        #region File Management API

        /// <summary>
        /// Each file and share notification carries only an args object, with no sender, and is
        /// passed on unchanged.
        /// </summary>
        void CONNECTION_EventsFileListReceived(STM.Events.FileListReceivedEventArgs e)
        {
            if (ConnectivityEventsFileListReceived != null)
            {
                ConnectivityEventsFileListReceived(e);
            }
        }

        void CONNECTION_EventsFileShareListReceived(STM.Events.ShareListReceivedEventArgs e)
        {
            if (ConnectivityEventsFileShareListReceived != null)
            {
                ConnectivityEventsFileShareListReceived(e);
            }
        }

        void CONNECTION_EventsFileStartReceive(STM.Events.FileStartEventArgs e)
        {
            if (ConnectivityEventFileStartReceive != null)
            {
                ConnectivityEventFileStartReceive(e);
            }
        }

        void CONNECTION_EventsFileStartSend(STM.Events.FileStartEventArgs e)
        {
            if (ConnectivityEventFileStartSend != null)
            {
                ConnectivityEventFileStartSend(e);
            }
        }
        void CONNECTION_EventsFileFolderUpdated(STM.Events.FolderUpdatedEventArgs e)
        {
            if (ConnectivityEventsFileFolderUpdated != null)
            {
                ConnectivityEventsFileFolderUpdated(e);
            }
        }


        #endregion

        #region force reconnect
        public void ForceReconnect()
        {
            // Direct call with no null check.
            this.CONNECTION.ForceReconnect();
        }
        #endregion


        #region Content

        internal void SetLocalContentKeys(String[] keys)
        {
            // Internal. The key array is handed over as given.
            this.CONNECTION.SetLocalContentKeys(keys);
        }
        #endregion

        #region phone enable
        internal bool IsPhoneSystemEnabled()
        {
            // Returns the state manager's bool directly.
            return this.CONNECTION.IsPhoneSystemEnabled();

        }
        #endregion

        internal void CloseVocabGUI()
        {
            // Direct call with no null check.
            this.CONNECTION.CloseVocabGUI();
        }

        #region worker classes

        /// <summary>
        /// One queued command. Priority selects the worker. The begin callback runs on the worker
        /// with Args. The finished callback, if set, gets the begin callback's return value as its
        /// single argument.
        /// </summary>
        private class WorkQueueItem
        {
            /// <summary>
            /// Handed to the worker as its DynamicInvoke argument array, the same array that params
            /// built at the call site.
            /// </summary>
            private Object[] args;
            private Delegate workBeginCallback;
            private Delegate workFinishedCallback;
            private int priority;

            /// <summary>
            /// Leaves both callbacks and Args null, with priority 0.
            /// </summary>
            public WorkQueueItem()
            {
                this.priority = 0;
            }

            /// <summary>
            /// params receives the array already built by addCallbackMessageQueue, so it is stored
            /// as passed, not wrapped again.
            /// </summary>
            public WorkQueueItem(int workPriority, Delegate workBegin, Delegate workFinished, params Object[] workArgs)
            {
                this.priority = workPriority;
                this.workBeginCallback = workBegin;
                this.workFinishedCallback = workFinished;
                this.args = workArgs;
            }

            public int Priority
            {
                get { return priority; }
            }

            public Object[] Args
            {
                get { return args; }
            }

            public Delegate WorkBeginCallback
            {
                get { return workBeginCallback; }
            }

            public Delegate WorkFinishedCallback
            {
                get { return workFinishedCallback; }
            }
        }

        /// <summary>
        /// Latest worker event and its time, per worker index. Each method waits at most 100 ms for
        /// the lock. If it cannot get it, the method logs and gives None, or skips the update.
        /// </summary>
        private class WorkerThreadStatusList
        {
            /// <summary>
            /// One entry per worker index. The default is None until the first status event.
            /// </summary>
            private WorkerEventType[] eventList;
            /// <summary>
            /// Time each entry was last written. The default is DateTime.MinValue until then.
            /// </summary>
            private DateTime[] timeList;
            /// <summary>
            /// Private to this list, so only these four methods contend for it.
            /// </summary>
            private object eventListLockObject = new object();

            /// <summary>
            /// Ordered by severity. The dispatcher acts only on Terminate.
            /// </summary>
            public enum JamStatusType
            {
                None = 0,
                Warning = 1,
                Error = 2,
                Terminate = 3,
            }

            public WorkerThreadStatusList(int workerThreadCount)
            {
                this.eventList = new WorkerEventType[workerThreadCount];
                this.timeList = new DateTime[workerThreadCount];
            }

            public void SetProperty(int id, WorkerEventType eventType)
            {
                // On timeout this event is not recorded, and the previous entry stays in place.
                if (!Monitor.TryEnter(this.eventListLockObject, 100))
                {
                    LoggerClient.Log.LogError("Student_error", "ConnectivityThread - failed to enter critical section at SetProperty");
                    return;
                }

                try
                {
                    // An out-of-range id throws inside the try and is swallowed by the empty
                    // catch.
                    this.eventList[id] = eventType;
                    this.timeList[id] = DateTime.Now;
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(this.eventListLockObject);
                }
            }

            /// <summary>
            /// Only the Exception event counts. A worker that finished normally reports None here.
            /// </summary>
            public JamStatusType HasHitExceptionOrExit(int id)
            {
                JamStatusType status = JamStatusType.None;
                if (!Monitor.TryEnter(this.eventListLockObject, 100))
                {
                    LoggerClient.Log.LogError("Student_error", "ConnectivityThread - failed to enter critical section at HasHitExceptionOrExit");
                    return status;
                }

                try
                {
                    // Only an Exception entry gives Terminate here. Any other entry returns None,
                    // and the jam test decides.
                    if (this.eventList[id] == WorkerEventType.Exception)
                    {
                        status = JamStatusType.Terminate;
                    }
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(this.eventListLockObject);
                }

                return status;
            }

            /// <summary>
            /// Applies only while a worker is still in Started. Thresholds grow with priority. For
            /// id 0: Warning after 200 ms, Error after 1000 ms, Terminate after 10000 ms. For id 1:
            /// 400 ms, 2000 ms and 20000 ms.
            /// </summary>
            public JamStatusType IsJammed(int id)
            {
                JamStatusType status = JamStatusType.None;
                if (!Monitor.TryEnter(this.eventListLockObject, 100))
                {
                    LoggerClient.Log.LogError("Student_error", "ConnectivityThread - failed to enter critical section at IsJammed");
                    return status;
                }

                try
                {
                    if (this.eventList[id] == WorkerEventType.Started)
                    {
                        int terminateTime = CONNECTIVITY_THREAD_WORKER_TERMINATE_TIME + id * CONNECTIVITY_THREAD_WORKER_PRIORITY_INTERVAL;
                        // Checked from the largest threshold down, so the most severe status that
                        // applies wins.
                        if (this.timeList[id].AddMilliseconds(terminateTime) < DateTime.Now)
                        {
                            status = JamStatusType.Terminate;
                        }
                        else if (this.timeList[id].AddMilliseconds(1000 + 1000 * id) < DateTime.Now)
                        {
                            status = JamStatusType.Error;
                        }
                        else if (this.timeList[id].AddMilliseconds(200 + 200 * id) < DateTime.Now)
                        {
                            status = JamStatusType.Warning;
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(this.eventListLockObject);
                }

                return status;
            }

            /// <summary>
            /// Clears the event to None, so the restarted thread is not terminated again for the
            /// old exception.
            /// </summary>
            public void ResetThreadStatus(int i)
            {
                // On timeout the old entry stays, so the next check can report Terminate again for
                // this worker.
                if (!Monitor.TryEnter(this.eventListLockObject, 100))
                {
                    LoggerClient.Log.LogError("Student_error", "ConnectivityThread - failed to enter critical section at ResetThreadStatus");
                    return;
                }

                try
                {
                    // The time is refreshed as well, so a later Started entry is measured from its
                    // own time.
                    this.eventList[i] = WorkerEventType.None;
                    this.timeList[i] = DateTime.Now;
                }
                finally
                {
                    Monitor.Exit(this.eventListLockObject);
                }
            }
        }

        /// <summary>
        /// Owns the two workers and their threads. Index 0 runs at Normal thread priority and index
        /// 1 at BelowNormal. Work is given only to an idle worker.
        /// </summary>
        private class WorkerThread
        {
            private Thread[] workerThread;
            private Worker[] worker;
            /// <summary>
            /// Fixes the number of priorities. Valid priorities are 0 and 1, and the status list
            /// and the dispatcher loops are sized from it.
            /// </summary>
            public const int THREADCOUNT = 2;

            public event WorkerCallbackEventHandler workerThreadEvent;

            public WorkerThread()
            {
                // Cleared here. ConnectivityApi subscribes after construction and before Start.
                this.workerThreadEvent = null;
                System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                numberFormat.NumberDecimalDigits = 0;

                // One Worker per priority. Each keeps its own callbacks, arguments and state.
                this.worker = new Worker[THREADCOUNT];
                // The i > 1 branches apply only if THREADCOUNT grows. The loop names all workers
                // before any thread is built on them.
                for (int i = 0; i < THREADCOUNT; i++)
                {
                    string priorityName = i.ToString(numberFormat);
                    if (i == 0)
                    {
                        priorityName = "important (" + priorityName + ")";
                    }
                    else if (i == 1)
                    {
                        priorityName = "low priority (" + priorityName + ")";
                    }
                    else if (i > 1)
                    {
                        priorityName = "lowest priority (" + priorityName + ")";
                    }
                    this.worker[i] = new Worker();
                    this.worker[i].Number = i;
                    this.worker[i].Name = "Worker " + priorityName;
                    // Each worker's status events are relayed through workerThreadEvent to
                    // ConnectivityApi.
                    this.worker[i].OnStatusUpdated += new WorkerCallbackEventHandler(this.WorkerThread_OnStatusUpdated);
                }

                this.workerThread = new Thread[THREADCOUNT];
                for (int i = 0; i < THREADCOUNT; i++)
                {
                    string priorityName = i.ToString(numberFormat);
                    if (i == 0)
                    {
                        priorityName = "important (" + priorityName + ")";
                    }
                    else if (i == 1)
                    {
                        priorityName = "low (" + priorityName + ")";
                    }
                    else if (i > 1)
                    {
                        priorityName = "lowest (" + priorityName + ")";
                    }
                    // Threads are created unstarted here. Start begins them.
                    this.workerThread[i] = new Thread(this.worker[i].DoWorkThreadProc);
                    this.workerThread[i].Name = "WorkerThread thread with priority " + priorityName;
                    if (i == 0)
                    {
                        this.workerThread[i].Priority = ThreadPriority.Normal;
                    }
                    else
                    {
                        this.workerThread[i].Priority = ThreadPriority.BelowNormal;
                    }
                }
            }

            public int ThreadCount
            {
                get { return THREADCOUNT; }
            }

            /// <summary>
            /// Exit is cleared before each Start, so every loop runs.
            /// </summary>
            public void Start()
            {
                for (int i = 0; i < THREADCOUNT; i++)
                {
                    this.worker[i].Exit = false;
                    // Start on a Thread that was already started throws ThreadStateException, so
                    // this runs once for each WorkerThread.
                    this.workerThread[i].Start();
                }
            }

            /// <summary>
            /// Free and None both count as available. Only Working blocks.
            /// </summary>
            public bool WorkerAvailable(int priority)
            {
                // Throws for any index outside 0 and 1. The dispatcher only passes its loop index.
                if (priority < 0 || priority >= THREADCOUNT)
                {
                    throw new ArgumentOutOfRangeException("Work item priority (" + priority.ToString() + ") out of range (max " + (THREADCOUNT - 1).ToString() + ")");
                }
                return !(this.worker[priority].State == WorkerState.Working);
            }

            /// <summary>
            /// The callbacks and args are stored and State is set to Working before the wake-up
            /// event. The worker acts only when it sees Working, so setting State after BeginWork
            /// could let the signal be ignored.
            /// </summary>
            public bool AssignWork(WorkQueueItem workItem)
            {
                bool assigned = false;
                if (workItem.Priority < 0 || workItem.Priority >= THREADCOUNT)
                {
                    throw new ArgumentOutOfRangeException("Work item priority (" + workItem.Priority.ToString() + ") out of range (max " + (THREADCOUNT - 1).ToString() + ")");
                }

                // State is tested again, because the dispatcher's WorkerAvailable test happened
                // earlier in the same pass.
                if (this.worker[workItem.Priority].State != WorkerState.Working)
                {
                    this.worker[workItem.Priority].WorkBeginParameters = workItem.Args;
                    this.worker[workItem.Priority].WorkBeginCallback = workItem.WorkBeginCallback;
                    this.worker[workItem.Priority].WorkFinishedCallback = workItem.WorkFinishedCallback;
                    this.worker[workItem.Priority].State = WorkerState.Working;
                    // Sets the worker's auto-reset event. The worker picks it up within its
                    // current 20 ms wait.
                    this.worker[workItem.Priority].BeginWork();
                    assigned = true;
                }
                else
                {
                    LoggerClient.Log.LogError("Student_error", "Tried to assign work to an already busy worker thread (priority " + workItem.Priority.ToString() + ")!");
                }

                return assigned;
            }

            /// <summary>
            /// Stops workers that are running or waiting. The value returned is the ThreadState of
            /// the last worker that was not stopped, or Unstarted when all stopped.
            /// </summary>
            public System.Threading.ThreadState Stop()
            {
                System.Threading.ThreadState state = System.Threading.ThreadState.Unstarted;
                for (int i = 0; i < THREADCOUNT; i++)
                {
                    try
                    {
                        System.Threading.ThreadState threadState = this.workerThread[i].ThreadState;
                        // Compared by equality, so a combined ThreadState flag value does not
                        // match any of the three.
                        if (threadState == System.Threading.ThreadState.Running ||
                            threadState == System.Threading.ThreadState.Background ||
                            threadState == System.Threading.ThreadState.WaitSleepJoin)
                        {
                            if (!this.TerminateThread(i))
                            {
                                state = this.workerThread[i].ThreadState;
                            }
                        }
                        else
                        {
                            // A thread already stopped or unstarted is left alone, and its state
                            // is reported.
                            state = this.workerThread[i].ThreadState;
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerClient.Log.LogError("Student_error", "Worker thread number " + i.ToString() + " stop failed! " + e.ToString());
                    }
                }
                return state;
            }

            /// <summary>
            /// Sets Exit and waits 10 s for the loop to notice within its 20 ms wait. Only then
            /// does it abort. Returns true once the thread has ended.
            /// </summary>
            public bool TerminateThread(int i)
            {
                bool terminated = false;
                try
                {
                    // The worker checks Exit only between jobs, so a job that runs longer than 10
                    // s keeps the thread past this join.
                    this.worker[i].Exit = true;
                    if (!this.workerThread[i].Join(new TimeSpan(0, 0, 10)))
                    {
                        // Abort ends the job. The worker's ThreadAbortException catch logs it, and
                        // the loop exits.
                        this.workerThread[i].Abort();
                        this.workerThread[i].Join();
                    }
                    // None, so WorkerAvailable reports this priority as free again.
                    this.worker[i].State = WorkerState.None;
                    terminated = true;
                }
                catch (Exception e)
                {
                    LoggerClient.Log.LogError("Student_error", "Worker thread stop failed! " + e.ToString());
                }
                return terminated;
            }

            /// <summary>
            /// Builds a new Thread on the same Worker object, because a .NET Thread cannot be
            /// started twice. State and Exit are reset first, so the new loop runs and does not
            /// pick up the old work.
            /// </summary>
            public void RestartThread(int i)
            {
                System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
                numberFormat.NumberDecimalDigits = 0;

                this.worker[i].State = WorkerState.None;
                this.worker[i].Exit = false;
                this.workerThread[i] = new Thread(this.worker[i].DoWorkThreadProc);
                // Named with just the index, unlike the constructor's names, which include a
                // priority label.
                this.workerThread[i].Name = "WorkerThread thread with priority " + i.ToString(numberFormat);
                if (i == 0)
                {
                    this.workerThread[i].Priority = ThreadPriority.Normal;
                }
                else
                {
                    this.workerThread[i].Priority = ThreadPriority.BelowNormal;
                }
                this.workerThread[i].Start();
            }

            /// <summary>
            /// Relays each worker status to whoever subscribed to workerThreadEvent.
            /// </summary>
            private void WorkerThread_OnStatusUpdated(object sender, WorkerEventArgs e)
            {
                if (this.workerThreadEvent != null)
                {
                    this.workerThreadEvent(sender, e);
                }
            }

            /// <summary>
            /// Describes the worker for jam log lines: name, callback method, args, and ms since
            /// its last job started.
            /// </summary>
            internal string ToString(int i)
            {
                string text = "Undefined worker item";
                if (this.worker.Length != 0 && this.worker.Length > i)
                {
                    text = this.worker[i].Name;
                    Delegate callback = this.worker[i].WorkBeginCallback;
                    // Method.ToString gives the signature of the queued Function adapter, or the
                    // queued method itself.
                    text = text + " func:" + (callback != null ? callback.Method.ToString() : "null");
                    if (this.worker[i].WorkBeginParameters != null)
                    {
                        int argIndex = 0;
                        foreach (Object arg in this.worker[i].WorkBeginParameters)
                        {
                            text = text + " arg(" + (argIndex++).ToString() + "): " + (arg != null ? arg.ToString() : "null");
                        }
                    }
                    else
                    {
                        text += " args: null";
                    }
                    // Uses the start time of the latest job, so for an idle worker it reports the
                    // time since its previous job began.
                    text = text + " time: " + (DateTime.Now - this.worker[i].WorkBeginTime).TotalMilliseconds.ToString() + "ms";
                }
                return text;
            }
        }

        /// <summary>
        /// Runs one job at a time on its own thread. Between jobs it waits 20 ms per loop and
        /// checks Exit.
        /// </summary>
        private class Worker
        {
            private string name;
            private int number;
            private DateTime workStartTime;
            private Delegate workStartCallback;
            private Delegate workFinishedCallback;
            private WorkerState workerState;
            private Object[] parameters;
            /// <summary>
            /// Auto-reset, so one BeginWork wakes one wait.
            /// </summary>
            private AutoResetEvent eventBeginWork;
            /// <summary>
            /// Set from other threads to end DoWorkThreadProc. It is checked after each 20 ms wait
            /// or job.
            /// </summary>
            public bool Exit;

            public event WorkerCallbackEventHandler OnStatusUpdated;

            public Worker()
            {
                this.eventBeginWork = new AutoResetEvent(false);
                this.Exit = false;
                this.name = "";
                this.OnStatusUpdated = null;
                this.workStartCallback = null;
                this.workFinishedCallback = null;
                this.workerState = WorkerState.None;
                this.parameters = null;
                // Starts at construction time, so WorkBeginTime has a value before the first job.
                this.workStartTime = DateTime.Now;
            }

            public WorkerState State
            {
                get { return workerState; }
                // Written by AssignWork, TerminateThread, RestartThread and by the worker itself,
                // with no lock.
                set { workerState = value; }
            }

            public Delegate WorkFinishedCallback
            {
                get { return workFinishedCallback; }
                set { workFinishedCallback = value; }
            }

            public Delegate WorkBeginCallback
            {
                get { return workStartCallback; }
                set { workStartCallback = value; }
            }

            public Object[] WorkBeginParameters
            {
                get { return parameters; }
                set { parameters = value; }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public int Number
            {
                get { return number; }
                set { number = value; }
            }

            public DateTime WorkBeginTime
            {
                get { return workStartTime; }
            }

            public void BeginWork()
            {
                // Only signals. The callbacks and State must already be set by AssignWork.
                this.eventBeginWork.Set();
            }

            public void DoWorkThreadProc()
            {
                try
                {
                    // Each turn either waits 20 ms or runs one job, then tests Exit again.
                    while (!this.Exit)
                    {
                        // Work runs only when the wake-up arrives and State is Working. A stray
                        // signal with any other state is ignored.
                        if (this.eventBeginWork.WaitOne(CONNECTIVITY_THREAD_LOOP_INTERVAL) && this.State == WorkerState.Working)
                        {
                            // Started carries this time. The jam check measures from it until
                            // Finished replaces the event.
                            this.workStartTime = DateTime.Now;
                            // RaiseStatusUpdated runs the status handler synchronously on this
                            // worker, and that handler takes the status list lock for up to 100
                            // ms.
                            this.RaiseStatusUpdated(this, new WorkerEventArgs(this.Number, WorkerEventType.Started));
                            DateTime beginTime = DateTime.Now;

                            Object result = null;
                            Delegate beginCallback = this.WorkBeginCallback;
                            if (beginCallback != null)
                            {
                                // Runs the command and then the UI callback, both on this worker
                                // thread. A UI callback that touches controls must marshal to the
                                // UI thread itself.
                                result = beginCallback.DynamicInvoke(this.WorkBeginParameters);
                            }
                            Delegate finishedCallback = this.WorkFinishedCallback;
                            if (finishedCallback != null)
                            {
                                // The result is wrapped in a one-element array, matching
                                // Action<object>.
                                finishedCallback.DynamicInvoke(new Object[] { result });
                            }

                            // The callbacks are cleared before State becomes Free, so a new
                            // assignment is never followed by this job's clear-out.
                            this.WorkBeginCallback = null;
                            this.WorkFinishedCallback = null;
                            // Free makes WorkerAvailable true, so the dispatcher can assign the
                            // next item of this priority.
                            this.State = WorkerState.Free;

                            // Measured from beginTime, just after the Started event, so
                            // ConsumedTime covers both callbacks.
                            TimeSpan consumedTime = DateTime.Now - beginTime;
                            this.RaiseStatusUpdated(this, new WorkerEventArgs(this.Number, WorkerEventType.Finished, consumedTime));
                        }
                    }
                }
                catch (ThreadAbortException e)
                {
                    // After an abort the thread ends and no Exception event is raised, so the
                    // status keeps its last entry.
                    LoggerClient.Log.LogError("Student_main", "DoWork() ThreadAbortException Exception occured: " + e.ToString());
                }
                catch (NullReferenceException e)
                {
                    // An exception from inside a queued delegate arrives wrapped in
                    // TargetInvocationException from DynamicInvoke, so it lands in the general
                    // catch below, not here.
                    this.RaiseStatusUpdated(this, new WorkerEventArgs(this.Number, WorkerEventType.Exception, (Exception)e));
                    LoggerClient.Log.LogError("Student_main", "DoWork() NullReferenceException occured: " + e.ToString());
                }
                catch (Exception e)
                {
                    // State is still Working when the loop exits this way, so the dispatcher
                    // assigns this priority nothing until the restart sets State to None.
                    this.RaiseStatusUpdated(this, new WorkerEventArgs(this.Number, WorkerEventType.Exception, e));
                    LoggerClient.Log.LogError("Student_main", "DoWork() Exception occured: " + e.ToString());
                }
            }

            private void RaiseStatusUpdated(object sender, WorkerEventArgs e)
            {
                if (this.OnStatusUpdated != null)
                {
                    this.OnStatusUpdated(sender, e);
                }
            }
        }

        /// <summary>
        /// Status report from a worker. Number is the worker index. ConsumedTime is filled in only
        /// for Finished, and Error only for Exception.
        /// </summary>
        public class WorkerEventArgs : EventArgs
        {
            private WorkerEventType eventType;
            private int number;
            private Exception exception;
            private TimeSpan workTimeSpan;

            /// <summary>
            /// Form used for Started. ConsumedTime is zero and Error is null.
            /// </summary>
            public WorkerEventArgs(int myIdentification, WorkerEventType eType)
            {
                this.number = myIdentification;
                this.eventType = eType;
                this.exception = null;
                this.workTimeSpan = TimeSpan.Zero;
            }

            /// <summary>
            /// Form used for Finished, carrying the time both callbacks took.
            /// </summary>
            public WorkerEventArgs(int myIdentification, WorkerEventType eType, TimeSpan eConsumedDtime)
            {
                this.number = myIdentification;
                this.eventType = eType;
                this.workTimeSpan = eConsumedDtime;
                this.exception = null;
            }

            /// <summary>
            /// Form used for Exception, carrying the caught exception.
            /// </summary>
            public WorkerEventArgs(int myIdentification, WorkerEventType eType, Exception ee)
            {
                this.number = myIdentification;
                this.eventType = eType;
                this.exception = ee;
                this.workTimeSpan = TimeSpan.Zero;
            }

            public TimeSpan ConsumedTime
            {
                get { return workTimeSpan; }
                set { workTimeSpan = value; }
            }

            public WorkerEventType Event
            {
                get { return eventType; }
                set { eventType = value; }
            }

            public int Number
            {
                get { return number; }
                set { number = value; }
            }

            public Exception Error
            {
                get { return exception; }
                set { exception = value; }
            }
        }

        #endregion

        #region event argument classes

        /// <summary>
        /// Reply to a queued query. Either the position with the caller's parameter, or the two
        /// graph tracks, is filled in, depending on the constructor used.
        /// </summary>
        public class PlayerReturnValueEventArgs : EventArgs
        {
            private long position;
            private Object parameter;
            private TGraphData programGraphData;
            private TGraphData studentGraphData;

            /// <summary>
            /// Position form. The graph tracks stay null.
            /// </summary>
            public PlayerReturnValueEventArgs(long position1, Object parameter1)
            {
                this.position = position1;
                this.parameter = parameter1;
            }

            /// <summary>
            /// Graph form. Position stays 0 and Parameter stays null.
            /// </summary>
            public PlayerReturnValueEventArgs(TGraphData parameter1, TGraphData parameter2)
            {
                this.programGraphData = parameter1;
                this.studentGraphData = parameter2;
            }

            public long Position
            {
                get { return position; }
                set { position = value; }
            }

            public Object Parameter
            {
                get { return parameter; }
                set { parameter = value; }
            }

            public TGraphData ProgramTrack
            {
                get { return programGraphData; }
                set { programGraphData = value; }
            }

            public TGraphData StudentTrack
            {
                get { return studentGraphData; }
                set { studentGraphData = value; }
            }
        }

        public class AnnotationOperationEventArgs : EventArgs
        {
            private TError error;
            private int index;
            private long indexValue;
            private string text;

            /// <summary>
            /// Short form used by the add and delete-by-type replies. Index and IndexValue are 0
            /// and Name is null.
            /// </summary>
            public AnnotationOperationEventArgs(TError errorParameter)
            {
                this.error = errorParameter;
                this.index = 0;
                this.indexValue = 0;
                this.text = null;
            }

            /// <summary>
            /// With no separate value given, IndexValue repeats the index.
            /// </summary>
            public AnnotationOperationEventArgs(TError errorParameter, int indexParameter)
            {
                this.error = errorParameter;
                this.index = indexParameter;
                this.indexValue = indexParameter;
                this.text = null;
            }

            /// <summary>
            /// Full form used by bookmark replies that carry a position and a name.
            /// </summary>
            public AnnotationOperationEventArgs(TError errorParameter, int indexParameter, long indexValueParameter, string textParameter)
            {
                this.error = errorParameter;
                this.index = indexParameter;
                this.indexValue = indexValueParameter;
                this.text = textParameter;
            }

            public TError Error
            {
                get { return error; }
                set { error = value; }
            }

            public int Index
            {
                get { return index; }
                set { index = value; }
            }

            public long IndexValue
            {
                get { return indexValue; }
                set { indexValue = value; }
            }

            /// <summary>
            /// Exposes the text field. It is the name passed in, or null.
            /// </summary>
            public string Name
            {
                get { return text; }
                set { text = value; }
            }
        }

        #endregion

        #region enums

        /// <summary>
        /// State of the annotation feed. Only addAnnotations and addNextAnnotation change it within
        /// this class.
        /// </summary>
        public enum AddingAnnotationsState
        {
            No = 0,
            Yes = 1,
            LastAdd = 2,
        }

        public enum AudioCompactDiscCommandType
        {
            None = 0,
            PreviousTrack = 1,
            NextTrack = 2,
        }

        public enum AudioCompactDiscPropertyType
        {
            None = 0,
            CurrentTrack = 1,
            NumberOfTracks = 2,
            Drive = 3,
        }

        /// <summary>
        /// Passed to CONNECTION.Connect unchanged.
        /// </summary>
        public enum ConnectType
        {
            None = 0,
            On = 1,
            Off = 2,
        }

        /// <summary>
        /// The values double as column indexes into mediaCallTable. Count is not a valid media.
        /// </summary>
        public enum MediaType
        {
            /// <summary>
            /// Used as a column index in mediaCallTable, so the numbering must match the table's
            /// columns.
            /// </summary>
            File = 0,
            AudioCD = 1,
            VideoDvd = 2,
            Count = 3,
        }

        public enum MemberQueryType
        {
            Chat = 0,
            DiscussionGroup = 1,
        }

        public enum PlayerPropertyType
        {
            Int = 0,
            String = 1,
        }

        public enum TrackType
        {
            Program = 0,
            Student = 1,
        }

        public enum VideoDvdCommandType
        {
            Start = 0,
            Close = 1,
            RootMenu = 2,
        }

        /// <summary>
        /// Started and Finished come from the worker loop and Exception from its catches. None
        /// appears only as the default and after ResetThreadStatus.
        /// </summary>
        public enum WorkerEventType
        {
            None = 0,
            Started = 1,
            Finished = 2,
            Exception = 3,
        }

        /// <summary>
        /// None at construction and after terminate or restart, Working from AssignWork, Free after
        /// each job.
        /// </summary>
        public enum WorkerState
        {
            None = 0,
            Free = 1,
            Working = 2,
        }

        #endregion
    }
}

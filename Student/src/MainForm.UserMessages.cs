/*
 * Reacts to events arriving at the student main form and runs the side jobs they start: tutor
 * messages, chat and round-table events, custom commands, log collection, temporary-file cleanup,
 * the Pronounce client and a keep-awake timer. Callbacks from cApi can arrive on other threads, so
 * each handler re-posts itself with BeginInvoke and then touches controls only on the UI thread.
 * Log collection starts at a custom message, passes through GetLogFilesInZip and ends
 * asynchronously in ZippingComplete, which reports progress through STM properties. A timed close
 * of the tutor message window uses a worker thread that counts down the shared MessageShowTime and
 * then calls MessageCloseCallBack. StartPronounceClient runs on its own thread and is started
 * again when the client reports a channel-not-open error.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.ServiceModel;

using ButtonControl;
using BitmapBmpLibraryControl;
using ButtonToggleControl;
using SYNEVELCommon;
using StudentApplication.Class;
using NCommon;
using GUICommon;
using GUICommon.Enums;
using DockHelper;
using VisualPlayer;
using InterpretingControl;
using MixerControl;
using Roundabout;
using StudentApplication.Forms;
using Subtitle;
using VocabActivity;
using ChatControl;
using Pronounce;
using PollQuery;
using Logger;
using GUIMessages;
using GUICustomMessage;
using RoundTableLogic;
using static StudentApplication.StateManagerApi;
using static StudentApplication.CommonDataApi;
using static StudentApplication.ConnectivityApi;

namespace StudentApplication
{
    public partial class MainForm : LockNotificationForm, PlayerInterface
    {
        /// <summary>
        /// Polls saveFolder once a second and returns the number of files ending in fileExt on the
        /// first poll that finds any, or 0 when the time runs out. Example: timeout 2500 polls at
        /// 2500, 1500 and 500 ms left, which is three polls and about three seconds of blocking on
        /// the calling thread.
        /// </summary>
        private int WaitForFile(string saveFolder, string fileExt, int timeout)
        {
            while (timeout > 0)
            {
                // The pattern is "*" plus the extension, so ".zip" matches every zip file directly
                // in the folder and none in subfolders.
                string[] files = System.IO.Directory.GetFiles(saveFolder, "*" + fileExt);
                if (files.Length != 0)
                {
                    return files.Length;
                }
                Thread.Sleep(1000);
                timeout -= 1000;
            }
            return 0;
        }

        /// <summary>
        /// Can block for up to 60 seconds waiting for the named mutex, plus one more second, so it
        /// is started on a worker thread. startingPronounceClient stays true for that whole span,
        /// and any existing client is replaced by a new one.
        /// </summary>
        private void StartPronounceClient()
        {
            string mutexName = "Global\\pridelio.pronounce";
            startingPronounceClient = true;
            int timeLeft = 60000;

            // The handler is detached before Dispose so the old client can no longer call
            // pronounceClient_DataReceived once the field points to its replacement.
            if (pronounceClient != null)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce Student Client dispose" });
                pronounceClient.DataReceived -= new Pronounce.PronounceClient.DataReceivedHandler(pronounceClient_DataReceived);
                pronounceClient.Dispose();
                pronounceClient = null;
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce Student Client, waiting for mutex creation" });
            bool mutexFound = false;
            // OpenExisting throws while the mutex does not exist, so each failure waits 100 ms.
            // That gives up to 600 attempts in the 60000 ms budget. When the budget runs out, the
            // loop ends and the client is still created.
            while (!mutexFound && timeLeft > 0)
            {
                try
                {
                    // The returned handle is not kept, so only the mutex's existence matters here.
                    Mutex.OpenExisting(mutexName);
                    mutexFound = true;
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                    timeLeft -= 100;
                }
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce Student, waiting for 1 second to let Pronounce get itself initialized after the mutex creation" });
            // This fixed one-second pause comes after the mutex appears and before the client is
            // constructed.
            Thread.Sleep(1000);

            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce Student Client create" });
            pronounceClient = new Pronounce.PronounceClient();
            // The handler is attached right after construction, so messages from this client reach
            // pronounceClient_DataReceived.
            pronounceClient.DataReceived += new Pronounce.PronounceClient.DataReceivedHandler(pronounceClient_DataReceived);
            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce Student Client is waiting for Pronounce message" });
            startingPronounceClient = false;
        }

        /// <summary>
        /// Command and data are both parsed from the same raw string. An error message is handled,
        /// a lab license request is answered, and any other command is only logged.
        /// </summary>
        private void pronounceClient_DataReceived(object sender, string e)
        {
            Pronounce.cmd command = Pronounce.CmdBuilder.ParseCmd(e);
            string commandData = Pronounce.CmdBuilder.ParseCmdData(e);

            if (command == Pronounce.cmd.errormessage)
            {
                // An error message with empty data means the error was cleared, so it is logged
                // and nothing else happens.
                if (commandData == "")
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce error cleared." });
                    return;
                }

                Pronounce.status failure = Pronounce.ErrBuilder.ParseFailure(commandData);
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Pronounce Client error: " + failure.ToString() });
                // A channel-not-open failure restarts the client on a new thread, so this handler
                // returns at once instead of blocking through the mutex wait.
                if (failure == Pronounce.status.errchannelnotopen)
                {
                    threadPronounceClient = new Thread(new ThreadStart(StartPronounceClient));
                    threadPronounceClient.Start();
                    return;
                }
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Pronounce Client error left unhandled" });
                return;
            }

            if (command == Pronounce.cmd.lablicense)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce lablicense request received." });
                // Locks on the client instance current at entry, so the two requests below go out
                // as a pair without interleaving with other code that locks the same instance.
                lock (pronounceClient)
                {
                    try
                    {
                        // A numeric command value is cast straight to the command enum and sent as
                        // it stands.
                        int licenseInfoCommand = 37;
                        // Builds key=value pairs joined by '|', for example
                        // "featureset=A|user=B|product=C", from the three license fields in
                        // uiData.
                        string licenseInfo = string.Format("featureset={0}|user={1}|product={2}",
                            uiData.PronounceClientFeature.ToString(),
                            uiData.PronounceLicenseHolder,
                            uiData.PronounceLicenseName);
                        string request = Pronounce.CmdBuilder.Command((Pronounce.cmd)licenseInfoCommand, licenseInfo);
                        pronounceClient.ServiceRequest(request);
                        // The license info is sent first and the open-exercise request with
                        // StartUpFile second, in that order.
                        request = Pronounce.CmdBuilder.Command(Pronounce.cmd.openexercise, uiData.StartUpFile);
                        pronounceClient.ServiceRequest(request);
                        // After both requests succeed, the process is looked up and the client
                        // window anchor is updated.
                        pronounceProcess = FindPronounceProcess(false);
                        UpdatePronounceClientAnchor();
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the request sequence is logged here and swallowed, and
                        // the handler returns.
                        Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Pronounce Client error: " + ex.ToString() });
                    }
                }
                return;
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Pronounce unhandled message received: " + command.ToString() });
        }

        /// <summary>
        /// Maps the monitor mode to localized text. Monitor, Whisper and Intervene put their text
        /// in the connected-name area. None or an unknown value restores the normal status texts
        /// through statusAreaTexts. Example: Whisper shows the string stored under the WHISPER key.
        /// </summary>
        private void PhoneSystemMonitorModeChanged(PhoneSystemMonitorMode mode)
        {
            string modeText;
            switch (mode)
            {
                case PhoneSystemMonitorMode.None:
                    modeText = "";
                    break;
                case PhoneSystemMonitorMode.Monitor:
                    modeText = GetLocalizedString("STUDENT_PHONESYSTEM_MONITOR_MODE_MONITOR", "Being monitored");
                    break;
                case PhoneSystemMonitorMode.Whisper:
                    modeText = GetLocalizedString("STUDENT_PHONESYSTEM_MONITOR_MODE_WHISPER", "Being whispered to");
                    break;
                case PhoneSystemMonitorMode.Intervene:
                    modeText = GetLocalizedString("STUDENT_PHONESYSTEM_MONITOR_MODE_INTERVENE", "Being intervened");
                    break;
                default:
                    modeText = "";
                    break;
            }

            // The test is on the text, not on the mode, so a mode whose localized text is empty
            // also falls through to statusAreaTexts.
            if (modeText != "")
            {
                saTextChange(saTextType.ConnectedName, modeText);
                return;
            }
            statusAreaTexts();
        }

        /// <summary>
        /// Acts only while the exercise form exists and is not disposed. A null StudentName keeps
        /// the form's previous name, but ApplyStudentName is still called.
        /// </summary>
        private void SetExerciseStudentName()
        {
            if (frmExercise != null && !frmExercise.IsDisposed)
            {
                if (uiData.StudentName != null)
                {
                    frmExercise.StudentName = uiData.StudentName;
                }
                frmExercise.ApplyStudentName();
            }
        }

        /// <summary>
        /// Creates a new timer each call. The first tick comes after dueTime milliseconds and the
        /// rest every 10000 ms. StopKeepComputerAliveTimer is the matching call that ends it.
        /// </summary>
        private void StartKeepComputerAliveTimer(int dueTime)
        {
            preventSleepTimer = new System.Threading.Timer(new TimerCallback(preventSleepTimer_Tick));
            preventSleepTimer.Change(dueTime, 10000);
            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Keep computer alive timer has been started" });
        }

        private void StopKeepComputerAliveTimer()
        {
            // Calling SetThreadExecutionState with ES_CONTINUOUS alone clears the stay-awake
            // requirements set by the ticks. It runs before the null check, so it takes effect
            // even when no timer exists.
            SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
            if (preventSleepTimer != null)
            {
                // Change with Infinite halts further callbacks before Dispose. Nulling the field
                // makes any tick already in flight skip its work.
                preventSleepTimer.Change(Timeout.Infinite, Timeout.Infinite);
                preventSleepTimer.Dispose();
                Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Keep computer alive timer has been stopped" });
                preventSleepTimer = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Each tick asks Windows to keep the display and the system
        /// on, which resets the idle countdown once per call, so it must repeat every 10 seconds to
        /// keep the machine awake.
        /// </summary>
        private void preventSleepTimer_Tick(object state)
        {
            if (preventSleepTimer != null)
            {
                preventSleepTimer = (System.Threading.Timer)state;
                SetThreadExecutionState(EXECUTION_STATE.ES_DISPLAY_REQUIRED | EXECUTION_STATE.ES_SYSTEM_REQUIRED);
                Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "SetThreadExecutionState(EXECUTION_STATE.ES_SYSTEM_REQUIRED)" });
            }
        }

        /// <summary>
        /// Rewrites the stored list so the new server comes first, followed by the older entries in
        /// their stored order, with the new server's old entry and empty entries dropped. Example:
        /// stored "b;a;;c" and new "a" give "a;b;c".
        /// </summary>
        private void SaveLiteServer(string strNewServer)
        {
            string storedServers = (string)myDataReader.Get(DataReader.ReaderDataType.LiteConnectionServers, null);
            string servers = strNewServer;
            foreach (string server in storedServers.Split(new char[] { ';' }))
            {
                if (strNewServer != server && server != "")
                {
                    servers = servers + ";" + server;
                }
            }
            myDataReader.Set(DataReader.ReaderDataType.LiteConnectionServers, servers);
        }

        /// <summary>
        /// Returns the raw split without filtering, so an empty stored string yields one empty
        /// entry and "a;;b" yields an empty middle entry.
        /// </summary>
        private string[] GetLiteServers()
        {
            return ((string)myDataReader.Get(DataReader.ReaderDataType.LiteConnectionServers, null)).Split(new char[] { ';' });
        }

        /// <summary>
        /// Sets the lite-mode screen and menus from the connection manager state. In either
        /// connected state, bConnected true also moves the current server to the head of the saved
        /// list. States other than the three listed leave the UI unchanged.
        /// </summary>
        private void UpdateLiteConnectionModeUI(bool bConnected)
        {
            switch (cApi.ConnectionManagerState)
            {
                // The connection manager is linked to the STM but not to a tutor yet, so the lite
                // UI shows the waiting-entry activity text.
                case StateManagerStateType.ConnectedToStm:
                    switchToLiteUI();
                    saTextChange(saTextType.ActivityName, GetLocalizedString("STUDENT_WAITING_ENTRY", "Waiting Entry"));
                    menuConnectTo.Enabled = false;
                    menuDisconnect.Enabled = true;
                    menuChangeServer.Enabled = true;
                    if (bConnected)
                    {
                        SaveLiteServer(readServer());
                    }
                    break;
                case StateManagerStateType.ConnectedToTutor:
                    setStatusConnectedDisconnected();
                    menuConnectTo.Enabled = false;
                    menuDisconnect.Enabled = true;
                    menuChangeServer.Enabled = true;
                    if (bConnected)
                    {
                        SaveLiteServer(readServer());
                    }
                    break;
                // When disconnected, only Connect To is enabled. Disconnect and Change Server are
                // disabled because there is no link to act on.
                case StateManagerStateType.Disconnected:
                    setStatusConnectedDisconnected();
                    switchToLiteUI();
                    menuConnectTo.Enabled = true;
                    menuDisconnect.Enabled = false;
                    menuChangeServer.Enabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Counts the shared MessageShowTime down in 100 ms steps and logs each step, then closes
        /// the tutor message window. Example: WaitTime 1000 gives ten steps, about one second. A
        /// value of zero or less closes the window at once.
        /// </summary>
        private void MessageCloseThread()
        {
            // ThreadAbortException is raised when a new TIMEDCLOSE aborts this countdown. It is
            // swallowed, so the aborted thread never calls MessageCloseCallBack.
            try
            {
                while (MessageShowTime > 0)
                {
                    MessageShowTime -= 100;
                    Thread.Sleep(100);
                    Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Current ShowTime: " + MessageShowTime.ToString() });
                }
                MessageCloseCallBack();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "MessageCloseThread() Exception occured: " + ex.ToString() });
            }
        }

        /// <summary>
        /// Re-posts itself to the UI thread, then removes the tutor message window. Clearing
        /// messageCloseThread means the next TIMEDCLOSE starts a countdown without aborting an old
        /// thread.
        /// </summary>
        private void MessageCloseCallBack()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MessageCloseDelegate(MessageCloseCallBack));
                return;
            }
            frmTutorMessagedowRemove();
            messageCloseThread = null;
        }

        /// <summary>
        /// The main dispatcher for user-interface events from cApi. It re-posts itself with the
        /// same sender and args when called off the UI thread, so every branch below runs on the UI
        /// thread.
        /// </summary>
        void apiCB_CallbackUserMessage(object sender, UserInterfaceMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new StmUserMessageCallback(apiCB_CallbackUserMessage), new object[] { sender, e });
                return;
            }

            switch (e.Event)
            {
                case UserInterfaceEvent.APExamIDRequestChanged:
                    if (e.Data == null) return;

                    GUICustomMessage.Message messageAP =(GUICustomMessage.Message)e.Data;
                    // The command is stored as a boxed int, and the cast unboxes it. A value of
                    // any other boxed type would throw here.
                    int command=(int)messageAP.Data["Command"];

                    GUIMessages.Message messageToNumPad=new GUIMessages.Message();
                    messageToNumPad.Type=GUIMessages.Message.MessageTypes.STUDENTNUMBERDIALOG;
                    // Close removes the number dialog. ShowDialog opens it, copying the optional
                    // Message and DigitCount when present. Absent keys leave the new message's
                    // default values.
                    switch (command)
                    {
                        case NumberdialogRequest.Close:
                            personaldataWindowRemove(messageToNumPad);
                            break;
                        case NumberdialogRequest.ShowDialog:
                            if (messageAP.Data.ContainsKey("Message"))
                            {
                                messageToNumPad.MessageString = (string)messageAP.Data["Message"];
                            }
                            if (messageAP.Data.ContainsKey("DigitCount"))
                            {
                                messageToNumPad.MessageInteger = (int)messageAP.Data["DigitCount"];
                            }
                            personaldataWindowShow(messageToNumPad);
                            break;
                        default:
                            break;
                    }                    
                    break;


                case UserInterfaceEvent.TutorMessage:
                    if (e.Data == null) return;
                    
                    GUICustomMessage.Message message = (GUICustomMessage.Message)e.Data;
                    
                    switch ((MessageCommands)message.Data["Command"])
                    {
                        case MessageCommands.ADDMESSAGE:
                            // The ID is always stored in uiData, but the text is shown only when
                            // it differs from the last shown ID. Example: ID 5 delivered twice is
                            // displayed once.
                            uiData.TutorMessageID = (long)message.Data["ID"];
                            if (m_TutorMessageID != uiData.TutorMessageID)
                            {
                                uiData.TutorMessage = (string)message.Data["Message"];
                                TutorMessage();
                                m_TutorMessageID = uiData.TutorMessageID;
                            }
                            break;
                        // Clears the stored text. An open window has its contents cleared, and
                        // otherwise TutorMessage runs with the now-empty text.
                        case MessageCommands.CLEARMESSAGES:
                            uiData.TutorMessage = "";
                            if (frmTutorMessage != null)
                            {
                                frmTutorMessage.ClearContents();
                            }
                            else
                            {
                                TutorMessage();
                            }
                            break;
                        case MessageCommands.CLOSEWINDOW:
                            frmTutorMessagedowRemove();
                            break;
                        // WaitTime is in milliseconds. A running countdown is aborted and joined
                        // before the new one starts, so at most one countdown thread is alive and
                        // the new time fully replaces the old one.
                        case MessageCommands.TIMEDCLOSE:
                            MessageShowTime = (int)message.Data["WaitTime"];
                            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "New ShowTime: " + MessageShowTime.ToString(CultureInfo.CurrentCulture) });
                            if (messageCloseThread != null)
                            {
                                messageCloseThread.Abort();
                                messageCloseThread.Join();
                            }
                            messageCloseThread = new Thread(MessageCloseThread);
                            messageCloseThread.Start();
                            break;
                        default:
                            break;
                    }
                    break;

                case UserInterfaceEvent.ChatMessage:
                    // Public chat is handled only in plain chat mode. While a round table is
                    // active, its messages come through RoundTableChatMessageReceived instead.
                    if (uiData.ActiveChatMode != UserInterfaceData.ChatMode.Chat)
                        break;

                    ChatMessage chatMessage = new ChatMessage();
                    chatMessage = (ChatMessage)e.Data;
                    if (chatMessage.Type == ChatMessage.ChatMessageType.PublicMessage)
                    {
                        // Each line is the sender, then "< " for the student's own messages or ">
                        // " for others, then the text. The tutor's name is replaced by the
                        // localized tutor text. Example: "Anna> hello".
                        chatUI.AddChatMessage((cApi.IsItMyTutor(e.User) ? rm.GetString("tutorText") : chatMessage.SenderName)
                                                        + (cApi.IsItMe(e.User) ? "< " : "> ") 
                                                        + chatMessage.Message);
                        // The first incoming public message opens the chat window when it is
                        // closed.
                        if (!chatUIOpen)
                            openChat();
                    }
                    if (chatMessage.Type == ChatMessage.ChatMessageType.ClearHistory)
                        chatUI.ClearChatWindow();

                    break;

                // The generic GUI message is handed to TutorQuery as it stands.
                case UserInterfaceEvent.Message:
                    GUIMessages.Message frmMessage = new GUIMessages.Message();
                    frmMessage = (GUIMessages.Message)e.Data;
                    TutorQuery(frmMessage);
                    break;
                case UserInterfaceEvent.CustomMessage:
                    GUICustomMessage.Message cstMessage = new GUICustomMessage.Message();
                    cstMessage = (GUICustomMessage.Message)e.Data;
                    // Dispatches on TestState. One value closes the view. Another shows a modal
                    // entry view or brings an open one to front. The first listed group shows a
                    // fresh modal view each time, and the second group updates the view already
                    // held.
                    if (cstMessage.Type == 7)
                    {
                        if ((int)cstMessage.Data["TestState"] == 3)
                        {
                            Debug.WriteLine("Stop");
                            CloseTEMView();

                        }
                        else if ((int)cstMessage.Data["TestState"] == 1)
                        {
                            if (fTEMView == null)
                            {
                                fTEMView = new frmTEMStudentView();
                            }
                            fTEMView.Message = cstMessage;
                            fTEMView.Culture = Thread.CurrentThread.CurrentUICulture.Name;
                            Debug.WriteLine("Start");

                            DialogResult result;

                            // ShowDialog blocks this handler in a nested message loop until the
                            // view closes. When the view is already loaded, it is only brought to
                            // front, and break leaves the whole event switch.
                            if (!fTEMView.FormLoaded)
                            {
                                result = fTEMView.ShowDialog();
                            }else
                            {
                                fTEMView.BringToFront();
                                break;
                            }

                            // Only an OK result stores the entered values. All five STM properties
                            // are written, and then the student name is set from the participant
                            // name.
                            if (result == DialogResult.OK)
                            {
                                cApi.SetMyStmProperty(@"Activities/TEM/Attendance", fTEMView.Attendance);
                                cApi.SetMyStmProperty(@"Activities/TEM/Gender", fTEMView.Gender);
                                cApi.SetMyStmProperty(@"Activities/TEM/UserID", fTEMView.ParticipantID);
                                cApi.SetMyStmProperty(@"Activities/TEM/Institute", fTEMView.InstituteName);
                                cApi.SetMyStmProperty(@"Activities/TEM/UserName", fTEMView.ParticipantName);
                                cApi.SetMyName(fTEMView.ParticipantName);
                            }
                            // The field is cleared after the modal view ends, whatever the result.
                            fTEMView = null;
                        }
                        else if ((int)cstMessage.Data["TestState"] == 5
                            || (int)cstMessage.Data["TestState"] == 8
                            || (int)cstMessage.Data["TestState"] == 11
                            || (int)cstMessage.Data["TestState"] == 14
                            || (int)cstMessage.Data["TestState"] == 17
                            || (int)cstMessage.Data["TestState"] == 19
                            )
                        {
                            // Each of these states gets a new modal view that replaces the field
                            // and is cleared again once closed.
                            fTEMView = new frmTEMStudentView();
                            fTEMView.Message = cstMessage;
                            fTEMView.Culture = Thread.CurrentThread.CurrentUICulture.Name;
                            fTEMView.ShowDialog();
                            fTEMView = null;
                        }
                        else if ((int)cstMessage.Data["TestState"] == 6
                            || (int)cstMessage.Data["TestState"] == 9
                            || (int)cstMessage.Data["TestState"] == 12
                            || (int)cstMessage.Data["TestState"] == 15
                            || (int)cstMessage.Data["TestState"] == 16
                            || (int)cstMessage.Data["TestState"] == 20
                            )
                        {
                            // The incoming message is pushed into the view held in fTEMView, and
                            // UpdateTestState refreshes it in place.
                            fTEMView.Message = cstMessage;
                            fTEMView.UpdateTestState();
                        }

                    }
                    // Temporary files are always removed, log files only when the Logfiles flag is
                    // true. The current time in ticks is then stored in the PN_TEMPFILES_CLEARED
                    // property.
                    if (cstMessage.Type == 4)
                    {
                        bool deleteLogFiles = (bool)cstMessage.Data["Logfiles"];

                        RemoveTemporaryFiles();
                        if (deleteLogFiles)
                        {
                            RemoveLogFiles();
                        }
                        cApi.SetMyStmProperty(PN_TEMPFILES_CLEARED, DateTime.Now.Ticks);
                    }

                    // SoundSettings save and upload to tutor
                    if (cstMessage.Type == 3)
                    {
                        string strTempString;
                        switch ((int)cstMessage.Data["Command"])
                        {
                            // The old property is removed before the fresh export is written, and
                            // the whole export string is logged.
                            case 0: // Get device associations and send them to the tutor
                                strTempString = cApi.ExportMixerDeviceAssociations();

                                Logger.LoggerClient.Log.LogInformation("Student_main", new string[]{"Remove and sending SoundSettings to STM. Settings: " + strTempString});

                                cApi.RemoveMyStmProperty(PN_SOUNDWIZ_CONTENT);
                                cApi.SetMyStmProperty(PN_SOUNDWIZ_CONTENT, strTempString);
                                break;
                            case 1: // Receive sound settings and enable them in this workstation
                                strTempString = (string)cstMessage.Data["Content"];

                                Logger.LoggerClient.Log.LogInformation("Student_main", new string[]{"Enabling received settings. Settings: " + strTempString});

                                // The received associations are imported first, then the mixer is
                                // initialized again with readPostfix() followed by uiData.Postfix.
                                cApi.ImportMixerDeviceAssociations(strTempString);
                                cApi.InitMixer(readPostfix() + uiData.Postfix);
                                break;
                            default:
                                break;
                        }
                    }

                    // Zips the system log folder into a file in the temp folder named by the
                    // request, for later upload to ShareName. The state is set to Collecting here.
                    // ZippingComplete later sets Complete, and any exception here sets Failed with
                    // the exception text.
                    if (cstMessage.Type == 5)
                    {
                        // Marks the file utility as used by tutor log collection. The failure path
                        // below resets it to None.
                        currentFileUtilUser = CurrentFileUtilUser.TutorLogCollect;
                        string sourceFilesFolder = Logger.Common.GetSystemLogFileFolder() + "\\";
                        string zipFilename = (string)cstMessage.Data["LogfileName"];
                        string temporaryFolder = System.IO.Path.GetTempPath();
                        string zipPath = temporaryFolder + zipFilename;
                        m_LogShareName = (string)cstMessage.Data["ShareName"];
                        try
                        {
                            cApi.SetStmProperty(StmProperty.LogFilesCollectState, (int)LogCollectState.Collecting);
                            string temporaryFolderFull = System.IO.Path.GetFullPath(temporaryFolder);
                            // The trailing separator makes the prefix test match whole folder
                            // names. Without it, "C:\Temp" would also accept "C:\TempOther\x.zip".
                            if (!temporaryFolderFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                            {
                                temporaryFolderFull += System.IO.Path.DirectorySeparatorChar;
                            }
                            // GetFullPath collapses ".." segments before the prefix test. Example:
                            // temp "C:\Temp\" with name "..\a.zip" resolves to "C:\a.zip", fails
                            // the test and is rejected.
                            zipPath = System.IO.Path.GetFullPath(zipPath);
                            if (!zipPath.StartsWith(temporaryFolderFull, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new ArgumentException("Log file name must refer to a file inside the temporary folder: " + zipFilename);
                            }
                            GetLogFilesInZip(sourceFilesFolder, zipPath);
                        }
                        catch (System.Exception ex)
                        {
                            cApi.SetStmProperty(StmProperty.LogFilesCollectException, ex.ToString());
                            cApi.SetStmProperty(StmProperty.LogFilesCollectState, (int)LogCollectState.Failed);
                            currentFileUtilUser = CurrentFileUtilUser.None;
                            // This break leaves the outer event switch, so the classroom-change
                            // check below is not reached for this message.
                            break;
                        }
                    }

                    // Records the target classroom, product and module info from the request. An
                    // already current classroom is skipped. The corridor is entered directly after
                    // the license is released. Any other classroom asks for a license lease first.
                    if (cstMessage.Type == MessageTypes.CLASSROOMCHANGE)
                    {
                        // Tutor requests to exit student session and transfer to a classroom

                        classroomChange_Classroom               = (string)cstMessage.Data["ClassroomName"];
                        classroomChange_ProductID               = (int)cstMessage.Data["product_id"];
                        classroomChange_ModuleInfo              = (int)cstMessage.Data["moduleinfo"];
                        classroomChange_LicenseRequired = true;

                        // One specific product id also updates product info through
                        // ProductIdInfoChange, before the classroom checks.
                        if (classroomChange_ProductID == 91)
                            ProductIdInfoChange(classroomChange_ProductID);

                        Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Tutor tells to enter " + classroomChange_Classroom });

                        if (cApi.IsCurrentContext(classroomChange_Classroom))
                        {
                            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { " skipping - already in " + classroomChange_Classroom });
                            break;
                        }

                        // Going to the corridor clears the user's classroom selection and the
                        // pending target, releases the license, and then changes classroom.
                        if (classroomChange_Classroom == GetCorridorName())
                        {
                            uiData.UserMadeClassroomSelection = false;
                            uiData.UserClassroomSelection = uiData.Empty;
                            classroomChange_Classroom = null;
                            licReleaseLicense();
                            ClassRoomChange(GetCorridorName());
                        }
                        else
                        {
                            // The requesting tutor and their classroom are kept in fields
                            // alongside the target classroom.
                            classroomChange_Teacher = e.User;
                            classroomChange_TeacherClassroom = e.Classroom;

                            // If classroom change requires student license, request new license
                            if (classroomChange_LicenseRequired)
                            {
                                // Because the flag is set true just above, this path always calls
                                // licLeaseLicense and never starts the classroom change directly.
                                licLeaseLicense();
                            }
                            else
                            {
                                ClassRoomChange(classroomChange_Classroom);
                            }
                        }
                    }
                    break;

                // Chat participants are cleared, the chat button is disabled and the conference is
                // stored. Missing session properties default to Ready and Question, so the
                // round-table chat opens only when the session is Active and the activity is
                // RoundTable.
                case UserInterfaceEvent.RoundTableConferenceCreated:
                    chatUI.ClearChatParticipants();
                    ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableChatButton);
                    uiData.RoundTableConference = (RoundTableLogic.Conference)e.Data;
                    object o1 = cApi.GetSessionProperty(SessionProperty.SessionState);
                    object o2 = cApi.GetSessionProperty(SessionProperty.ActivityId);

                    SessionStates state = (o1 == null ? SessionStates.Ready : (SessionStates)o1);
                    ActivityTypes activity = (o2 == null ? ActivityTypes.Question : (ActivityTypes)o2);
                
                    if (state == SessionStates.Active && activity == ActivityTypes.RoundTable)
                    {
                        uiData.ActiveChatMode = UserInterfaceData.ChatMode.Roundtable;
                        OpenRoundtableChat(uiData.RoundTableConference);
                    }

                    break;

                // If either session property is missing, the form goes back to plain chat.
                // Otherwise the round-table chat closes only when the session is NotActive on a
                // RoundTable activity. The chat button is enabled in every branch.
                case UserInterfaceEvent.RoundTableConferenceRemoved:

                    object oo1 = cApi.GetSessionProperty(SessionProperty.SessionState);
                    object oo2 = cApi.GetSessionProperty(SessionProperty.ActivityId);
                    if (oo1 == null || oo2 == null)
                    {
                        uiData.ActiveChatMode = UserInterfaceData.ChatMode.Chat;
                        CloseRoundTableChat();
                        ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
                        break;
                    }
                    SessionStates state_new = (SessionStates)oo1;
                    ActivityTypes activity_new = (ActivityTypes)oo2;

                    if (state_new == SessionStates.NotActive && activity_new == ActivityTypes.RoundTable )
                    {
                        uiData.ActiveChatMode = UserInterfaceData.ChatMode.Chat;
                        CloseRoundTableChat();
                    }
                    ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
                    break;

                case UserInterfaceEvent.RoundTableParticipantJoined:
                    chatUI.AddChatParticipant((Participant)e.Data, e.User);
                    break;

                case UserInterfaceEvent.RoundTableParticipantLeft:
                    // Unlike the joined and role-changed events, the data is passed on uncast.
                    chatUI.RemoveChatParticipant(e.Data, e.User);
                    break;

                case UserInterfaceEvent.RountTableParticipantRoleChanged:
                    chatUI.UpdateParticipantRole((Participant)e.Data);
                    break;

                case UserInterfaceEvent.RoundTableParticipantAudioModeChanged:
                    chatUI.UpdateParticipantAudioMode();
                    break;

                case UserInterfaceEvent.RoundTableChatMessageReceived:
                    chatUI.AddChatMessage((string)e.Data);
                    break;

                case UserInterfaceEvent.RoundTableChatEnabledChanged:
                    // The flag arrives boxed and is unboxed here, so data of any other type
                    // throws.
                    bool bEnableChat = (bool)e.Data;

                    if (bEnableChat)
                    {
                        chatUI.SetCommand(ChatCommandType.EnableChat);
                    }
                    else
                    {
                        chatUI.SetCommand(ChatCommandType.DisableChat);
                    }

                    break;
            }
        }

        /// <summary>
        /// Closes the view only while it is loaded. A Win32Exception is logged, and the finally
        /// block clears the field in every case.
        /// </summary>
        private void CloseTEMView()
        {
            try
            {
                if (fTEMView != null)
                {
                    if (fTEMView.FormLoaded)
                    {
                        fTEMView.Close();
                    }
                }
            }
            catch (Win32Exception ex)
            {
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: Closing TEM view caused exception: " + ex.Message });
            }
            finally
            {
                fTEMView = null;
            }
        }

        /// <summary>
        /// Lists only the files directly in the folder, not in subfolders, and hands them to CZip
        /// with a "*.*" pattern. AsyncZip returns before zipping ends, and the result arrives in
        /// ZippingComplete.
        /// </summary>
        private void GetLogFilesInZip(string logFolderPath, string zipPath)
        {
            ArrayList files = new ArrayList();

            // A trailing backslash is added so that the "*.*" pattern joins the folder path
            // correctly.
            if (!logFolderPath.EndsWith("\\"))
                logFolderPath += "\\";

            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(logFolderPath);

            foreach (System.IO.FileInfo file in dirInfo.GetFiles())
            {
                files.Add(file.FullName);
            }

            NZip.CZip zipper = new NZip.CZip(zipPath, (logFolderPath + "*.*"), files, ZippingComplete);
            zipper.AsyncZip();
        }


        

        /// <summary>
        ///  Called when log files zipping is complete.
        /// </summary>
        /// <param name="aError">Error code</param>
        private void ZippingComplete(TError aError, string filename)
		{

            // Only NoError is acted on. A local collect opens the collect folder. A tutor collect
            // sets Complete and sends the zip to the share name saved when the request arrived.
            // Any other error code leaves the collect state as it was set before.
            if (aError == TError.NoError)
            {
                if (m_bLocalLogCollect)
                {
                    try
                    {
                        // Process.Start with a folder path opens it in the Windows shell. The
                        // finally block clears the local-collect flag even when this fails.
                        Process.Start(m_sLogCollectFolder);
                    }
                    catch (Win32Exception ex)
                    {
                        Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: Starting log collect folder caused exception: " + ex.Message });
                    }
                    finally
                    {
                        m_bLocalLogCollect = false;
                    }
                }
                else
                {
                    cApi.SetStmProperty(StmProperty.LogFilesCollectState, (int)LogCollectState.Complete);
                    cApi.SendFileToTutorShare(filename, m_LogShareName);
                }
            }
        }

        /// <summary>
        /// Deletes StudentTrack* files, then each pridelio* folder in the temp folder, then Pridelio*
        /// files. Folder name matching is case-insensitive on Windows.
        /// </summary>
        private void RemoveTemporaryFiles()
        {
            // All three passes below work in the current user's temp folder.
            string temporaryFolder = System.IO.Path.GetTempPath();
            DeleteFilesInFolder(temporaryFolder, "StudentTrack*.*");

            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(temporaryFolder);

            foreach (System.IO.DirectoryInfo dir in dirInfo.GetDirectories("pridelio*"))
            {
                // Folders whose name begins with "pridelio " (with a space) are kept. "pridelio_1" is
                // emptied and removed, "Pridelio Student" stays.
                if (!dir.Name.StartsWith("pridelio ", StringComparison.InvariantCultureIgnoreCase))
                {
                    DeleteFilesInFolder(dir.FullName, "*.*");
                    try
                    {
                        dir.Delete();
                        Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Student: Temporary folder removed: " + dir.FullName });
                    }
                    catch (IOException ex)
                    {
                        Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: Temporary folder removing failed: " + dir.FullName + "  Exception: " + ex.Message });
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: Temporary folder removing failed: " + dir.FullName + "  Exception: " + ex.Message });
                    }
                }
            }
            // This last pass deletes matching files directly in the temp folder only, since
            // GetFiles here does not recurse.
            DeleteFilesInFolder(dirInfo.FullName, "Pridelio*.*");
        }

        /// <summary>
        /// Deletes the files in each immediate subfolder and then in the log root. Deeper
        /// subfolders are not touched, and the folders themselves remain.
        /// </summary>
        private void RemoveLogFiles()
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(Logger.Common.GetLogFileFolder());

            foreach (System.IO.DirectoryInfo dir in dirInfo.GetDirectories())
            {
                DeleteFilesInFolder(dir.FullName, "*.*");
            }
            DeleteFilesInFolder(dirInfo.FullName, "*.*");
        }

        /// <summary>
        /// A missing folder is a no-op. The read-only attribute is cleared first because deleting a
        /// read-only file throws. A failure on one file is logged, and the loop goes on to the
        /// next.
        /// </summary>
        private void DeleteFilesInFolder(string path, string pattern)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);

            if (!dirInfo.Exists)
                return;

            foreach (System.IO.FileInfo file in dirInfo.GetFiles(pattern))
            {
                try
                {
                    System.IO.File.SetAttributes(file.FullName, System.IO.FileAttributes.Normal);
                    file.Delete();
                    Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Student: File removed: " + file.FullName });
                }
                catch (IOException ex)
                {
                    Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: File removing failed: " + file.FullName + "  Exception: " + ex.Message });
                }
                catch (UnauthorizedAccessException ex)
                {
                    Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Student: File removing failed: " + file.FullName + "  Exception: " + ex.Message });
                }
            }
        }

        /// <summary>
        /// Resets the chat control to plain chat mode and clears its participants and text. The
        /// button text goes back to "Chat". Only when the chat is open are the Chat UI state
        /// cleared and the button raised.
        /// </summary>
        private void CloseRoundTableChat()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { "MainForm CloseRoundTableChat" });
            ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, "Chat");

            chatUI.ClearChatParticipants();
            chatUI.ClearChatWindow();
            chatUI.SetCommand(ChatCommandType.SetChatMode, ChatControl.ChatMode.Chat);

            if (chatUIOpen)
            {
                sM.ClearState(MainStateUI.Chat);
                ButtonAreaControl1.SetCommand(ControlAreaCommand.UpChatButton);
                Invalidate();
            }
        }
        /// <summary>
        /// Takes an object so it fits the openRoundtableChat delegate used by BeginInvoke. The
        /// button, icons, images, mode, user and conference are all set before the window opens.
        /// Chat is enabled or disabled from the conference's ChatEnabled, and then the Chat UI
        /// state is set.
        /// </summary>
        private void OpenRoundtableChat(object a_Conference)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new openRoundtableChat(OpenRoundtableChat), new object[] { a_Conference });
                return;
            }

            RoundTableLogic.Conference conference = (RoundTableLogic.Conference)a_Conference;
            chatUI.ClearChatParticipants();
            chatUI.ClearChatWindow();
            ButtonAreaControl1.SetCommand(ControlAreaCommand.ShowChatButton);
            ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
            ButtonAreaControl1.SetCommand(ControlAreaCommand.DownChatButton);
            ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, rm.GetString("activityRoundtableText"));
            // Each icon is built from a manifest resource stream found by name suffix by the
            // lookup method below.
            chatUI.SetCommand(ChatCommandType.SetMicIcon, new Icon(GetObfuscatedResource("Icons.MuteMic.ico")));
            chatUI.SetCommand(ChatCommandType.SetSpeakerIcon, new Icon(GetObfuscatedResource("Icons.Mic.ico")));
            chatUI.SetCommand(ChatCommandType.SetRequestIcon, new Icon(GetObfuscatedResource("Icons.Request.ico")));
            chatUI.SetCommand(ChatCommandType.SetRequestOnIcon, new Icon(GetObfuscatedResource("Icons.LEDoff.ico")));
            chatUI.SetCommand(ChatCommandType.SetRequestOffIcon, new Icon(GetObfuscatedResource("Icons.LEDon2.ico")));
            chatUI.SetControlImage(ChatControl.ControlType.Mic, bmpLibrary.GetImage(BitmapLibrary.RedRoundableRedMicIconEnumVar),
                                                                bmpLibrary.GetImage(BitmapLibrary.RedRoundableRedMicOffIconEnumVar),
                                                                bmpLibrary.GetImage(BitmapLibrary.RedRoundableGreenMicIconEnumVar),
                                                                bmpLibrary.GetImage(BitmapLibrary.RedRoundableRedMicOffIconEnumVar));
            chatUI.SetCommand(ChatCommandType.SetChatMode, ChatControl.ChatMode.Roundtable);
            chatUI.SetCommand(ChatCommandType.SetUser, cApi.GetMyUser());
            chatUI.SetCommand(ChatCommandType.SetConference, a_Conference);
            chatUI.SetTooltip(ControlType.Mic, rm.GetString("requestMic"));
            cApi.SetUserInterfaceStatus(UserInterfaceStatusType.ChatOpen, chatUIOpen);
            if (conference.ChatEnabled)
            {
                chatUI.SetCommand(ChatCommandType.EnableChat);
            }
            else
            {
                chatUI.SetCommand(ChatCommandType.DisableChat);
            }
            chatUiUpdate(uiData.SessionLabel);
            toggleHidden(false, false);
            chatUI.SetCommand(ChatCommandType.OpenChatWindow);

            sM.SetState(MainStateUI.Chat);
            BringToFront();
            Invalidate();
        }

        /// <summary>
        /// Scans the assembly's manifest resource names and returns the stream of the first one
        /// ending in the given name, so the namespace prefix need not be known. Example:
        /// "X.Icons.Mic.ico" matches "Icons.Mic.ico". Returns null when no name matches.
        /// </summary>
        private Stream GetObfuscatedResource(string a_ResourceName)
        {
            string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            for (int i = 0; i < resources.Length; i++)
            {
                if (resources[i].EndsWith(a_ResourceName))
                {
                    return Assembly.GetExecutingAssembly().GetManifestResourceStream(resources[i]);
                }
            }
            return null;
        }

        private string GetObfuscatedResourceString(string a_ResourceName)
        {
            // Reads the whole resource as text. Closing the reader also closes the underlying
            // resource stream.
            StreamReader reader = new StreamReader(GetObfuscatedResource(a_ResourceName));
            string result = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            return result;
        }

        /// <summary>
        /// Re-posts itself to the UI thread first. GetSession replaces the chat participant list,
        /// GetDiscussionGroup refreshes the group window, and OutOfMainSession reloads the
        /// out-of-session texts and statuses. Other events are ignored.
        /// </summary>
        void apiCB_CallbackSessionMessage(object sender, UserInterfaceSessionEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StateManagerSessionMessageCallback(this.apiCB_CallbackSessionMessage), new object[] { sender, e });
                return;
            }

            switch (e.Event)
            {
                case UserInterfaceEvent.GetSession:
                    chatUI.ClearChatParticipants();
                    chatUI.AddChatParticipantList(e.List);
                    break;
                case UserInterfaceEvent.GetDiscussionGroup:
                    groupMembersWindowUpdate(e.List);
                    break;
                case UserInterfaceEvent.OutOfMainSession:
                    loadOutOfSessionTexts();
                    loadOutOfSessionStatuses();
                    break;
            }
        }
    }
}

/*
 * Routes events from the student main form's child windows, phone, interpreting and player
 * controls into calls on the connectivity API cApi and into the form's UI state. When called off
 * the UI thread, handlers re-post themselves with BeginInvoke before touching controls or fields.
 * Most player and annotation actions go through cApi with a callback delegate, so their results
 * arrive later in the matching callback methods rather than as return values. Panel state is kept
 * as flags in sM (Chat, Player), alongside uiData and myActivity, and the open/close helpers keep
 * those flags, the button area and control visibility in step. featureLaunch turns two feature bit
 * masks into enabled or disabled menu items and player commands.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using StudentApplication.Forms;
using System.DirectoryServices;
using Microsoft.Win32;

using NCommon;
using STM.Objects;
using SYNEVELCommon;
using GUICommon;
using DayLog;
using SYNEVEL.FileUtility;

using VocabActivity;
using PollQuery;

using System.Security.Principal;
using System.ServiceModel;

namespace StudentApplication
{
    /// <summary>
    /// The main form.
    /// </summary>
    public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
    {
        /// <summary>
        /// Stores the latest audio levels and reports save failures. When called off the UI thread
        /// it queues a second call with the same sender and arguments through BeginInvoke and
        /// returns, so the switch below only ever runs on the UI thread.
        /// </summary>
        private void apiCB_CallbackAudioEvent(object sender, UserInterfaceAudioEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StmAudioEventCallback(apiCB_CallbackAudioEvent), new object[] { sender, e });
            }
            else
            {
                // Events are dropped while cApi is null, so nothing is stored or shown.
                if (this.cApi == null)
                {
                    return;
                }


                switch (e.Event)
                {
                    // RecordLevel updates only the player microphone level, while AudioLevel
                    // updates both the VoIP microphone and speaker levels. Other event types fall
                    // through to default and are ignored.
                    case AudioEventType.RecordLevel:
                        this.mCurrentPlayerMicLevel = e.Microphone;
                        break;
                    case AudioEventType.AudioLevel:
                        this.mCurrentVoipMicLevel = e.Microphone;
                        this.mCurrentSpeakerLevel = e.Speaker;
                        break;
                    case AudioEventType.EmptyProgramTrackSaveFail:
                        // A failed save of an empty program track is shown as a modal error box
                        // owned by no window, which blocks until the user presses OK.
                        MessageBox.Show( e.ErrorStr, "Student", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    default:
                        break;
                }
            }
        }
        #region handle UI events
        #region UI Events & menu items
        private void aboutWindowControl_Closed(object obj, EventArgs args)
        {
            aboutWindowRemove();
        }

        private void frmPersonaldata_Closed(object sender, EventArgs e)
        {
            personaldataWindowRemove((PersonalDataWindow)sender);
        }

        private void BookmarkNameWindowControl_Closed(object sender, EventArgs e)
        {
            bookmarkNameWindowRemove();
        }

        /// <summary>
        /// Only the Apply button changes anything. Name, position and AP test ID are each read from
        /// the sender window and applied on their own, so a null value skips just that field and
        /// the others still apply.
        /// </summary>
        private void frmPersonaldata_EventButton(object sender, PesonalDataEventArgs e)
        {
            if (e.Event == PersonalDataWindowEventType.ApplyButtonClicked) {
                // Set new user name.
                string name = ((PersonalDataWindow)sender).GetPropertyString(PersonalDataWindowControlType.UserNameTextBox);
                if (name != null) {
                    cApi.SetMyName(name);
                }

                // Set new user position.
                string position = ((PersonalDataWindow)sender).GetPropertyString(PersonalDataWindowControlType.UserClassroomPositionTextBox);
                if (position != null) {
                    cApi.SetMyPosition(position);                
                }

                // Set new user AP test ID.
                string APTestID = ((PersonalDataWindow)sender).GetPropertyString(PersonalDataWindowControlType.UserAPTestID);
                // The ID is applied only when APIDString.Parse accepts it. It is upper-cased with
                // the invariant culture before storing, so an accepted input "ab1" is stored and
                // shown in the title as "APID: AB1".
                if (APTestID != null && PersonalDataWindow.APIDString.Parse(APTestID) != null) {
                    string ID = APTestID.ToUpperInvariant();
                    cApi.SetAPExamIDProperty(CommonDataApi.UserProperty.APExamIDReturn, ID);        
                    SetTitleWindowText("AP", "APID: " + ID, true);
                }
            }
        }

        private void BookmarkNameWindowControl_EventButton(object sender, BookmarkNameWindowEventArgs e)
        {
            if (e.Event == BookmarkNameWindowEventType.ApplyButtonClicked) {
                // The bookmark index and value come from uiData, not from the dialog, so they must
                // have been set before the dialog opened. Only the new text is taken from the text
                // box.
                renameBookmarkAnnotation(uiData.BookmarkIndex, uiData.BookmarkValue, this.BookmarkNameWindowControl.GetPropertyString(BookmarkNameWindowControlType.BookmarkNameTextBox));
            }

        }

        /// <summary>
        /// Each cancel button maps to one cApi cancel action. The transfer cancel has no cApi call
        /// of its own and aborts the transfers directly.
        /// </summary>
        private void frmWaitPopup_EventButton(object sender, WaitEventWindowEventArgs e)
        {
            switch (e.Event)
            {
                case WaitEventWindowEventType.CancelOpenButtonClicked:
                    cApi.PlayerCancelAction(ConnectivityApi.PlayerCancelActionType.Open);
                    break;
                case WaitEventWindowEventType.CancelSaveButtonClicked:
                    cApi.PlayerCancelAction(ConnectivityApi.PlayerCancelActionType.Save);
                    break;
                case WaitEventWindowEventType.CancelTransferButtonClicked:
                    // Every entry in FileTransfersActive is cast to IFileTransfer and aborted in
                    // list order. An entry of another type would make the cast throw.
                    for (int i = 0; i < FileTransfersActive.Count; i++)
                        ((IFileTransfer)FileTransfersActive[i]).Abort();
                    break;

                case WaitEventWindowEventType.None:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Clearing the field lets other code test frmWaitPopup for null to learn that the popup is
        /// gone.
        /// </summary>
        private void frmWaitPopup_Disposed(object obj, EventArgs e)
        {
            if (frmWaitPopup != null)
                frmWaitPopup = null;
        }

        private void SettingsControlWindow_Closed(object sender, EventArgs e)
        {
            Logger.LoggerClient.Log.LogInformation("Student_main", "SettingsControlWindow_Closed Removing window" );
            settingsWindowRemove();
        }

        private void SettingsControlWindow_EventButton(object sender, SettingsWindowEventArgs e)
        {
            // The audio graph flag is stored in uiData and persisted before the window goes away.
            // The always-on-top value is read from the dialog before settingsWindowRemove and only
            // written and read back afterwards.
            if (e.Event == SettingsWindowEventType.ApplyButtonClicked)
            {
                uiData.AudioGraphShowing = settingsControlWindow.GetPropertyBool(SettingsWindowControlType.AudioGraphCheck);
                writeAudioGraphState(uiData.AudioGraphShowing);
                bool always_on_top = settingsControlWindow.GetPropertyBool(SettingsWindowControlType.AlwaysOnTopCheck);
                settingsWindowRemove();
                writeTopMost(always_on_top);
                readTopMost();
                Logger.LoggerClient.Log.LogInformation("Student_main", "SettingsControlWindow_Closed writing culture" );
                // Persists the current UI culture name, for example "de-DE". It is then read back,
                // exported, and the translation texts are reloaded in that order, so later text
                // lookups use the newly loaded set.
                writeCulture(System.Globalization.CultureInfo.CurrentUICulture.Name);
                Logger.LoggerClient.Log.LogInformation("Student_main", "SettingsControlWindow_Closed reading culture");
                readCulture();
                
                Logger.LoggerClient.Log.LogInformation("Student_main", "SettingsControlWindow_Closed exporting culture");
                exportCulture();
                Logger.LoggerClient.Log.LogInformation("Student_main", "SettingsControlWindow_Closed loading student translation texts");
                
                loadTranslationTexts();
                // The lite connection mode UI is rebuilt only when that mode is on, and only after
                // the translation texts have been reloaded.
                if (uiData.LiteConnectionModeEnabled)
                {
                UpdateLiteConnectionModeUI(true);
                }
                
            }
        }

        private void MessageWindowControl_Closed (object sender, EventArgs e)
        {
            messageWindowToTutorRemove();
        }

        private void frmTutorMessage_Closed(object sender, EventArgs e)
        {
            frmTutorMessagedowRemove();
        }

        /// <summary>
        /// Reply opens the message-to-tutor window with the message being answered. A clicked link
        /// is handed to actionProcess, and any nonzero result is reported as a StartBrowserByLink
        /// error.
        /// </summary>
        private void frmTutorMessage_EventButton(object sender, MessageEventArgs e)
        {
            MessageWindowEventType type = e.Event;
            switch (type)
            {
                case MessageWindowEventType.ReplyButtonClicked:
                    messageWindowToTutorShow(e.ReplyToMessage);
                    break;
                case MessageWindowEventType.LinkClicked:
                    if (actionProcess((String)frmTutorMessage.GetProperty(MessageWindowProperty.LinkClicked)) != 0)
                    {
                        errorFound(StudentApplication.Class.ErrorType.StartBrowserByLink, null);
                    }
                    break;
                default:
                    break;
            }
        }

        private void MessageWindowControl_EventButton( object sender, MessageEventArgs e )
		{
			// Only the Send button acts. The text is read from frmStudentMessage and passed
			// unchanged to cApi.TutorMessage.
			if (e.Event == MessageWindowEventType.SendButtonClicked)
			{
				String myText = (String) frmStudentMessage.GetProperty( MessageWindowProperty.Text );
                cApi.TutorMessage(myText);
			}
		}
        private void frmDoYouWantToSave_Closed(object sender, EventArgs e)
        {
            doYouWantToSaveWindowRemove();
        }
        private void frmDoYouWantToClearStudentTracks_Closed(object sender, EventArgs e)
        {
            doYouWantToClearStudentTracksWindowRemove();
        }
        /// <summary>
        /// Answers the "save changes?" prompt. Off the UI thread it re-posts itself through
        /// BeginInvoke and returns.
        /// </summary>
        private void frmDoYouWantToSave_EventButton(object sender, WantSaveWindowEventArgs e)
        {
            if (this.InvokeRequired) {
                this.BeginInvoke(new FrmDoYouWantToSave_EventButtonCallback(frmDoYouWantToSave_EventButton), new object[] { sender, e });
                return;
            }

            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "frmDoYouWantToSave_EventButton");
            // ReturnValue starts as true and is set to false only when save-as fails. A No answer
            // therefore leaves it true.
            frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.ReturnValue, true);
            switch (e.Event)
            {
                case WantSaveWindowEventType.YesButtonClicked:
                    {
                        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "StudentApplication.WantSaveWindowEventType.YesButtonClicked");
                        // Close subtitle editor first - Release lock to tracks
                        if (SubtitleClient != null && SubtitleClient.View != null && !SubtitleClient.View.IsDisposed) {
                            // The subtitle editor is saved and closed with false only when its
                            // view still exists and is not disposed. Otherwise SubtitleClient is
                            // left as it is on this path.
                            SubtitleClient.View.Save();
                            SubtitleClient.Close(false);
                            SubtitleClient = null;
                        }
                      
                        String myFilesDirectory = "";
                        // The stored My Files directory is passed to menuaction_saveas. Its bool
                        // result alone decides the ReturnValue written below.
                        myFilesDirectory = readMyFilesDirectorySetting();
                        if (menuaction_saveas(myFilesDirectory))
                        {
                            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "this.menuaction_saveas(myFilesDirectory) == true");
                            break;
                        }
                        else
                        {
                            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "this.menuaction_saveas(myFilesDirectory) == false");
                            // menuaction_saveas returned false, so the prompt's ReturnValue is
                            // turned to false. The Yes path never calls
                            // newFileDoYouWantToSaveContinue here.
                            frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.ReturnValue, false);
                            break;
                        }
                    }
                case WantSaveWindowEventType.NoButtonClicked:
                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "StudentApplication.WantSaveWindowEventType.NoButtonClicked");
                    // On No, any subtitle client is closed with true and without saving, unlike
                    // the Yes path. The pending new-file flow then continues through
                    // newFileDoYouWantToSaveContinue.
                    if (SubtitleClient != null) {
                        SubtitleClient.Close(true);
                        SubtitleClient = null;
                    }
                    newFileDoYouWantToSaveContinue();

                    break;
                default:
                    break;
            }
        }
        private void frmDoYouWantToClearStudentTracks_EventButton(object sender, WantSaveWindowEventArgs e)
        {
            switch (e.Event)
            {
                case WantSaveWindowEventType.YesButtonClicked:
                    //clear student media tracks
                    List<TAnnotationType> annotationTypes = new List<TAnnotationType>();
                    // Only annotations of the student recorded media type are deleted. The
                    // deletion runs through cApi and finishes in deleteAllAnnotationsCallback,
                    // while the prompt is removed straight away without waiting for it.
                    annotationTypes.Add(TAnnotationType.ANNOTATION_TYPE_STUDENT_RECORDED_MEDIA);
                    deleteAllAnnotations(annotationTypes);
                    doYouWantToClearStudentTracksWindowRemove();
                    break;
                case WantSaveWindowEventType.NoButtonClicked:
                    doYouWantToClearStudentTracksWindowRemove();
                    break;
                default:
                    break;
            }
        }
        private void frmWmaProfileSelection_Closed(object sender, EventArgs e)
        {
            profileSelectionWindowRemove();
        }
        private void frmWmaProfileSelection_EventButton(object sender, ProfileSelectionWindow.ProfileSelectionWindowEventArgs e)
        {
            switch (e.Event)
            {
                case ProfileSelectionWindow.ProfileWindowEventType.ApplyButtonClicked:
                    // The selected profile number is stored in uiData.WmaProfile before doSaving
                    // runs. The window is removed afterwards. Cancel only removes the window.
                    uiData.WmaProfile = (int)frmWmaProfileSelection.GetProperty(ProfileSelectionWindow.ProfileWindowProperty.SelectedProfile);
                    doSaving();
                    profileSelectionWindowRemove();
                    break;
                case ProfileSelectionWindow.ProfileWindowEventType.CancelButtonClicked:
                    profileSelectionWindowRemove();
                    break;
                default:
                    break;
            }
        }
        private void frmTest_Closed(object sender, EventArgs e)
        {
            testingWindowRemove();
        }
        private void frmTest_TestEvent(object sender, TestingWindowEventArgs e)
        {
            // Test window events are marshalled to the UI thread like the audio callback. They are
            // ignored while cApi is null.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TestCallback(frmTest_TestEvent), new object[] { sender, e });
                return;
            }
            if (this.cApi == null)
            {
                return;
            }

            switch (e.Event)
            {
                case TestWindowEventType.Unjoin:
                    cApi.TestRun(ConnectivityApi.TestCommandType.Leave);
                    break;
                case TestWindowEventType.Join:
                    cApi.TestRun(ConnectivityApi.TestCommandType.Join);
                    break;
                case TestWindowEventType.StartSpeak:
                    // voiceBar execute with temporararily SPEAKING activity flag
                    myActivity.SessionActivity = GUICommon.Enums.ActivityTypes.ScreenCaptionProportional16x9;
                    // Speaking runs with a temporary session activity and a nonzero lock value.
                    // StopSpeak undoes this in reverse order: it stops the speak player first,
                    // then clears the lock to 0, then sets the activity to checkin.
                    myActivity.SessionActivityLock = 0x7FFFFFF;
                    playerStart(playerActionType.speak);
                    break;
                case TestWindowEventType.StopSpeak:
                    playerStop(playerActionType.speak);
                    myActivity.SessionActivityLock = 0;
                    myActivity.SessionActivity = GUICommon.Enums.ActivityTypes.checkin;
                    break;
                case TestWindowEventType.NewFile:
                    action_newfile();
                    break;
                case TestWindowEventType.OpenFile:
                    // FileChanged is cleared before the player is pointed at the file path carried
                    // in e.ParameterString. OpenStream does the same for a stream.
                    sM.FileChanged = false;
                    action_SetPlayerFile(e.ParameterString);
                    break;
                // NewOFile and NewStream run the same action_newfile as NewFile.
                case TestWindowEventType.NewOFile:
                    action_newfile();
                    break;
                case TestWindowEventType.NewStream:
                    this.action_newfile();
                    break;
                case TestWindowEventType.OpenStream:
                    this.sM.FileChanged = false;
                    this.action_SetPlayerStream(e.ParameterString);
                    break;
                // These test round, volume, mute and side-tone events are accepted but do nothing
                // here.
                case TestWindowEventType.StartTestRound:
                case TestWindowEventType.StopTestRound:
                case TestWindowEventType.ChangeMainVolume:
                case TestWindowEventType.ToggleMute:
                case TestWindowEventType.ToggleSideTone:
                default:
                    break;
            }
        }
          #endregion
         #region form menuitem events
        private void frmAdminSettings_Closed(object sender, EventArgs e)
        {
            adminSettingsWindowRemove();
        }

        private void frmAdminSettings_EventButton(object sender, AdminSettingsWindowEventArgs e)
        {
            switch (e.Event)
            {
                case AdminSettingsWindowEventType.SaveSettings:

                    // Saving is nested. The My Files directory is stored only if myDataReader
                    // exists. The file list is re-read and the player's files directory reopened
                    // only if playerUI also exists. Primary content is saved only when it is
                    // shown.
                    if (myDataReader != null)
                    {
                        myDataReader.Set(StudentApplication.Class.DataReader.ReaderDataType.MyFilesDirectory, frmAdminSettings.GetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.ValueMyFiles));
                        if (playerUI != null)
                        {
                            actionReadFiles();
                            playerUI.SetCommand(PlayerControl.CommandType.OpenFilesDirectory);
                            if (uiData.ShowPrimaryContent)
                            {
                                // uiData.ContentLocation is updated before the registry write, so
                                // it keeps the new value even when the write below fails.
                                uiData.ContentLocation = (string)frmAdminSettings.GetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.PrimaryContentValue);
                                try
                                {
                                    // Opens the key StudentRegistryRoot + Postfix + "\Settings"
                                    // under HKLM for writing and stores ContentLocation there. Any
                                    // exception from opening or writing is caught and logged, and
                                    // the admin dialog flow continues.
                                    RegistryKey setHKLMKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + uiData.Postfix + @"\Settings", true);
                                    setHKLMKey.SetValue("ContentLocation", uiData.ContentLocation);
                                    setHKLMKey.Flush();
                                    setHKLMKey.Close();
                                }
                                catch (Exception ex)
                                {
                                    Logger.LoggerClient.Log.LogError("Student_main", "Primary Content Location cannot be saved to HKLM. Exception " + ex);
                                }
                            }
                        }
                    }
                    
					// The association flag is always persisted. makeFileAssociations is called
					// only when the box is checked.
					bool isFileAssociate = (bool)frmAdminSettings.GetProperty( AdminSettingsWindow.AdminSettingsWindowPropertyType.CheckedAssociate );
					writeFileAssociate( isFileAssociate );
                    if (isFileAssociate)
                    {
                        makeFileAssociations(true);
                    }
                   
					bool isTutorSelection =  (bool)frmAdminSettings.GetProperty( AdminSettingsWindow.AdminSettingsWindowPropertyType.CheckedTutorSelection );
					writeTutorSelection( isTutorSelection );
                    
                    break;
                case AdminSettingsWindowEventType.ExportRegistry:
                    {

                        // Builds the key to export from the configured local machine registry
                        // root, a localized "backslash" resource string and the brand's registry
                        // path.
                        String myKey = (String)RegistryReader.StudentConfiguration.GetProperty(RegistryReader.ConfigurationProperty.LocalMachineRegistry);
                        myKey += rm.GetString( "backslash" );
                        myKey += Brand.Brand.RegistryFullPath;

                        {
                            // Builds a regedit export argument list. For e.Parameter
                            // "C:\Temp\s.reg" this gives /e "C:\Temp\s.reg" followed by a space
                            // and the key.
                            String regeditParameters = "/e \"" + e.Parameter + "\" " + myKey;

                            // set the watcher
							this.registryExportFilesWatcher = new FileSystemWatcher();
							// Watches the export file's folder ("C:\Temp" in the example) for name
							// changes, filtered to the file name itself ("s.reg"), and reports
							// creation to registryExportFilesWatcher_Created.
							this.registryExportFilesWatcher.Path = Path.GetDirectoryName (e.Parameter);

                            this.registryExportFilesWatcher.NotifyFilter = NotifyFilters.FileName;

                            // Only watch the exported file
                            this.registryExportFilesWatcher.Filter = Path.GetFileName (e.Parameter);

                            // add event handlers
                            registryExportFilesWatcher.Created += new FileSystemEventHandler(registryExportFilesWatcher_Created);
                            // The watcher is enabled before regedit is started, so the Created
                            // event cannot be missed if the file appears quickly. A new watcher
                            // replaces the field on every export.
                            this.registryExportFilesWatcher.EnableRaisingEvents = true;

                            actionProcess("regedit.exe", regeditParameters);
                        }
                    }
                    break;
                // Cancel and the audio device change events need no action in this handler.
                case AdminSettingsWindowEventType.CancelButtonClicked:
                    break;
                case AdminSettingsWindowEventType.PlaybackVolumeControlChanged:
                    break;
                case AdminSettingsWindowEventType.RecordingMicrophoneChanged:
                    break;
                case AdminSettingsWindowEventType.RecordingWaveOutMixChanged:
                    break;
            }
        }

        private void playerTabContent_CheckedChanged( object sender, EventArgs e )
		{
			// Only a PlayerTab sender is handled, because the as-cast yields null for anything
			// else. Checking the content tab shows the primary content browser, and unchecking
			// does nothing here.
			PlayerControl.PlayerTab primaryTab = (sender as PlayerControl.PlayerTab);
			if (null == primaryTab)
			{
				return;
			}
			if (primaryTab.Checked)
			{
				PrimaryContentBrowserShow();
			}
		}

        private void playerTabPlayer_CheckedChanged(object sender, EventArgs e)
		{
			// The player tab mirrors the content tab. When checked it hides the primary content
			// browser.
			PlayerControl.PlayerTab primaryTab = (sender as PlayerControl.PlayerTab);
			if (null == primaryTab)
			{
				return;
			}
			if (primaryTab.Checked)
			{
				PrimaryContentBrowserHide();
			}
		}

		#endregion
        #endregion
      
        #region Chat
        private bool chatUIOpen
        {
            get
            {
                // Reports only sM's Chat flag. OpenPhoneControl and OpenSTSControl set the same
                // flag, so this also reads true while the phone or interpreting panel is open.
                return sM.GetState(MainStateUI.Chat);
            }
        }
        #endregion

        #region Phone UI
        /// <summary>
        /// Phone on/off resumes or pauses speaking only in Song record mode while the call is in
        /// PublicCallSpeaking. Off the UI thread the call is re-posted through BeginInvoke.
        /// </summary>
        private void phoneUI_OnActivityStateChanged(PhoneControl.MainState state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<PhoneControl.MainState>(phoneUI_OnActivityStateChanged), new object[] { state });
            }
            else
            {
                switch (state)
                {
                    case PhoneControl.MainState.On:
                        if (this.myActivity.RecordMode == GUICommon.Enums.ActivityRecordMode.Song &&
                            this.phoneUI.State == PhoneControl.PhoneState.PublicCallSpeaking)
                        {
                            playerStart(playerActionType.speak);
                        }
                        break;
                    case PhoneControl.MainState.Off:
                        if (this.myActivity.RecordMode == GUICommon.Enums.ActivityRecordMode.Song &&
                            this.phoneUI.State == PhoneControl.PhoneState.PublicCallSpeaking)
                        {
                            playerPause(playerActionType.speak);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Call state changes are marshalled to the UI thread the same way. Ringing calls
        /// toggleHidden(false, true). NotInUse and PublicCallSpeaking stop or start speaking only
        /// in Song record mode. All other states fall through the switch unhandled.
        /// </summary>
        private void phoneUI_OnCallStateChanged(PhoneControl.PhoneState state, IUser destination)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<PhoneControl.PhoneState, IUser>(phoneUI_OnCallStateChanged), new object[] { state, destination });
            }
            else
            {
                switch (state)
                {
                    case PhoneControl.PhoneState.Ringing:
                        toggleHidden(false, true);
                        break;
                    case PhoneControl.PhoneState.NotInUse:
                        if (this.myActivity.RecordMode == GUICommon.Enums.ActivityRecordMode.Song)
                        {
                            playerStop(playerActionType.speak);
                        }
                        break;
                    case PhoneControl.PhoneState.PublicCallSpeaking:
                        if (this.myActivity.RecordMode == GUICommon.Enums.ActivityRecordMode.Song)
                        {
                            playerStart(playerActionType.speak);
                        }
                        break;
                }
            }
        }
        private void OpenPhoneControl()
        {
            // The phone, interpreting and chat panels share one area, so opening the phone hides
            // the other two. The chat button is shown, enabled, held down and relabelled
            // "Telephone", with that text as the fallback when no localization exists.
            this.phoneUI.Visible = true;
            this.stsUI.Visible = false;

            this.chatUI.Visible = false;
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ShowChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.DownChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, GetLocalizedString("activityTelephoneText", "Telephone"));

            toggleHidden(false, false);

            // Setting the Chat flag makes chatUIOpen true, so openChat will not reopen the chat
            // tab on top of the phone panel.
            this.sM.SetState(MainStateUI.Chat);

            this.BringToFront();
            this.Invalidate();
        }


        private void OpenSTSControl()
        {
            // Same steps as OpenPhoneControl but for the interpreting panel, with the button
            // labelled "Conference interpreting" by default.
            this.stsUI.Visible = true;
            this.phoneUI.Visible = false;
            this.chatUI.Visible = false;
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ShowChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.DownChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, this.GetLocalizedString("ACT_TYPE_INTERPRETING_STS", "Conference interpreting"));

            toggleHidden(false, false);

            this.sM.SetState(MainStateUI.Chat);
            this.BringToFront();
            this.Invalidate();
        }

        private void ClosePhoneControl()
        {
            // Clears the Chat flag, raises the button, restores the "Chat" label and shows the
            // chat panel again. CloseSTSControl does the same, so either one closes both the phone
            // and interpreting panels.
            this.sM.ClearState(MainStateUI.Chat);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.UpChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, this.GetLocalizedString("activityChatText", "Chat"));
            this.chatUI.Visible = true;
            this.phoneUI.Visible = false;
            this.stsUI.Visible = false;
        }

        private void CloseSTSControl()
        {
            this.sM.ClearState(MainStateUI.Chat);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.UpChatButton);
            this.ButtonAreaControl1.SetCommand(ControlAreaCommand.ChatButtonText, this.GetLocalizedString("activityChatText", "Chat"));
            this.chatUI.Visible = true;
            this.stsUI.Visible = false;
            this.phoneUI.Visible = false;

        }
        #endregion

        #region STS UI

        /// <summary>
        /// Interpreting state changes are marshalled to the UI thread, but no state triggers any
        /// action.
        /// </summary>
        private void stsUI_OnActivityStateChanged(InterpretingControl.MainState state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<InterpretingControl.MainState>(stsUI_OnActivityStateChanged), new object[] { state });
            }
            else
            {
                switch (state)
                {
                    case InterpretingControl.MainState.On:
                        break;

                    case InterpretingControl.MainState.Off:
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        private void openChat()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm openChat");
            // The chat tab is opened only when the Chat flag is clear, which avoids a second
            // OpenTab. Refresh runs in every case.
            if (!chatUIOpen)
            {
                chatUI.SetCommand(ChatControl.ChatCommandType.OpenTab, ChatControl.ChatMode.Chat);
                ButtonAreaControl1.SetCommand(ControlAreaCommand.DownChatButton);
                sM.SetState(MainStateUI.Chat);

                this.BringToFront();
                this.Invalidate();
            }
            this.Refresh();
        }

		private void closeChat()
		{
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm closeChat" );
			// When the Chat flag was set it is cleared first. ChatEnabled is then read back from
			// it, so after this method ChatEnabled follows the cleared flag, and chatUiUpdate
			// returns early while it is false.
			if (chatUIOpen)
			{
				sM.ClearState(MainStateUI.Chat);
				ButtonAreaControl1.SetCommand(ControlAreaCommand.UpChatButton);
				this.Invalidate();
			}
			uiData.ChatEnabled = chatUIOpen;
		}

        /// <summary>
        /// chatUiUpdate.
        /// </summary>
        /// <param name="sessionLabelString">session indentifier label.</param>
        private void chatUiUpdate(string sessionLabelString)
        {
            // Does nothing while chat is disabled. Otherwise it adds the session room, empties the
            // participant list and asks cApi for chat members. The list is refilled later in
            // getChatParticipantsCallback.
            if (!uiData.ChatEnabled)
            {
                return;
            }
            chatUI.AddRoom(sessionLabelString);
            chatUI.ClearChatParticipants();
            cApi.GetParticipants(ConnectivityApi.MemberQueryType.Chat, new Action<object>(getChatParticipantsCallback));
        }

        private bool playerUIOpen()
        {
            return sM.GetState(MainStateUI.Player);
        }
        private void openPlayer(bool open)
        {
            // Opening always hides the primary content browser, even when the player is already
            // open. The Player flag, button and label change only on a real state change, so
            // repeated calls are harmless.
            if (open) {
                PrimaryContentBrowserHide();
                if (!playerUIOpen()) {
                    sM.SetState(MainStateUI.Player);
                    ButtonAreaControl1.SetCommand(ControlAreaCommand.DownPlayerButton);
                    String Label = rm.GetString("baPlayerReduceText");
                    // The "reduce" label falls back to the plain player label when the resource is
                    // missing or empty. The close branch does the same with the "expand" label.
                    if (Label == null || Label == "")
                        Label = rm.GetString("baPlayerText");
                    ButtonAreaControl1.SetText(ControlAreaCommand.PlayerButtonText, Label);
                }
            }
            else if (playerUIOpen()) {
                sM.ClearState(MainStateUI.Player);
                ButtonAreaControl1.SetCommand(ControlAreaCommand.UpPlayerButton);

                // Closing the player panel pauses playback through cApi before the label is
                // changed.
                playerPause(playerActionType.play);

                String Label = rm.GetString("baPlayerExpandText");
                if (Label == null || Label == "")
                    Label = rm.GetString("baPlayerText");
                ButtonAreaControl1.SetText(ControlAreaCommand.PlayerButtonText, Label);
            }
            // The player control gets Close with true on both open and close. cApi is then told
            // the resulting open state when it exists.
            playerUI.SetCommand(PlayerControl.CommandType.Close, true);

            if (cApi != null)
                cApi.SetUserInterfaceStatus(ConnectivityApi.UserInterfaceStatusType.PlayerOpen, playerUIOpen());
            this.Invalidate();
        }

        private void playerPreSet(playerActionType type)
        {
            // Only speak gets a preset. It sends SetSpeed, spans the whole file from 0 to
            // CurrentFileLengthMilliseconds, and sets balance 0. For a 90 s file the range is 0 to
            // 90000. Other types do nothing.
            if (type == playerActionType.speak) {
                playerUI.SetCommand(PlayerControl.CommandType.SetSpeed);
                playerSetStartPosition(0);
                playerSetEndPosition(uiData.CurrentFileLengthMilliseconds);
                cApi.SetBalance(0);
            }
        }
        private void playerStart(playerActionType type)
        {
            // The position update interval for the chosen action is sent to cApi before the action
            // starts.
            cApi.SetUpdatePositionInterval(getUpdatePositionInterval(type));

            switch (type)
            {
                case playerActionType.play:
                    cApi.PlayerStart(new Action<object>(playerStartCallback));
                    break;
                case playerActionType.speak:
                    // Speak records both tracks when either the activity's record mode or the
                    // form's own myRecordMode is Consec. Otherwise it starts plain speaking with
                    // markToSpeakActive.
                    if (myActivity.RecordMode == GUICommon.Enums.ActivityRecordMode.Consec || myRecordMode ==  GUICommon.Enums.ActivityRecordMode.Consec)
                    {
                        cApi.PlayerStartBothTrackRecord(new Action<object>(playerStartSpeakCallback));
                    }
                    else
                    {
                        cApi.PlayerStartSpeak( new Action<object>(playerStartSpeakCallback), markToSpeakActive );
                    }
                    playerUI.SetCommand(PlayerControl.CommandType.Close, true);
                    
                    break;
                case playerActionType.record:
                    cApi.PlayerStartRecording(new Action<object>(playerStartRecordingCallback));
                    break;
                default:
                    break;
            }
        }
        private void playerStop(playerActionType type)
        {
            switch (type)
            {
                case playerActionType.play:
                case playerActionType.playSpeak:
                    // playSpeak stops the same way as play. In playerPause it has no case, so
                    // pausing playSpeak does nothing.
                    cApi.PlayerStop(new Action<object>(playerStopCallback));
                    break;
                case playerActionType.speak:
                    cApi.PlayerStopSpeak(new Action<object>(playerStopSpeakCallback));
                    break;
                case playerActionType.record:
                    cApi.PlayerStopRecord(new Action<object>(playerStopRecordingCallback));
                    break;
                default:
                    break;
            }
        }
        private void playerPause(playerActionType type)
        {
            switch (type)
            {
                case playerActionType.play:
                    // All pause variants report to the same playerPauseCallback.
                    cApi.PlayerPause(new Action<object>(playerPauseCallback));
                    break;
                case playerActionType.speak:
                    cApi.PlayerPauseSpeak(new Action<object>(playerPauseCallback));
                    break;
                case playerActionType.record:
                    cApi.PlayerPauseRecording(new Action<object>(playerPauseCallback));
                    break;
                default:
                    break;
            }
        }
        private void playerRecap()
        {
            cApi.PlayerRecap(new Action<object>(playerRecapCallback));
        }
        private void playerSetPosition(long position)
        {
            cApi.PlayerSetPosition( new Action<object>( playerSetPositionCallback ), position);
        }
        private void playerSetStartPosition(long position)
        {
            cApi.PlayerSetStartPosition(new Action<object>(playerSetStartPositionCallback), position);
        }
        private void playerSetEndPosition(long position)
        {
            cApi.PlayerSetEndPosition( new Action<object>( playerSetEndPositionCallback ), position);
        }
        private void deleteBookmarkAnnotation(int index, Action<object> callbackFn)
        {
            cApi.DeleteBookmarkAnnotation(callbackFn, index);
        }
        /// <summary>
        /// This overload passes the bookmark's value and a text along with the index.
        /// renameBookmarkAnnotation uses it with renameBookmarkAnnotationCallback, so a rename goes
        /// out as a delete request carrying the new text.
        /// </summary>
        private void deleteBookmarkAnnotation(int index, long indexValue, string text, Action<object> callbackFn)
        {
            cApi.DeleteBookmarkAnnotation(callbackFn, index, indexValue, text);
        }
        private void deleteAllAnnotations(List<TAnnotationType> types)
        {
            cApi.DeleteAnnotations(new Action<object>(deleteAllAnnotationsCallback), types);
        }
        private void renameBookmarkAnnotation( int index, long indexValue, string text )
        {
            deleteBookmarkAnnotation(index, indexValue, text, new Action<object>(renameBookmarkAnnotationCallback));
        }
        private void updatePlayerPosition()
        {
            // Position requests are asynchronous, and the reported position is handled in
            // playerUpdatePositionCallback.
            cApi.PlayerGetPosition(new System.Action<object>(playerUpdatePositionCallback), 65535);
        }

        private void featureLaunch(int featureChanged)
        {
            
            // The featureChanged argument is ignored and replaced by FeaturePlayer AND
            // FeatureSystem, so a feature is enabled only when both masks have its bit. For
            // example, player 0x46 and system 0x44 give 0x44: Play (4) and Open (64) on, Speak (2)
            // off.
            featureChanged = uiData.FeaturePlayer & uiData.FeatureSystem;
            bool set;
            bool playbackOK = uiData.audioDeviceStatus.playbackOK;
            bool captureOK = uiData.audioDeviceStatus.captureOK;
            for (int i = 0; i < uiData.FeatureCount; i++)
            {
                // Each entry of FeatureMapTable up to FeatureCount is tested, so FeatureMapTable
                // and FeatureNameTable need at least FeatureCount entries.
                set = (featureChanged & uiData.FeatureMapTable[i]) != 0 ? true : false;

                // Logs one line per feature, for example "MainForm featureLaunch <name> -
                // <EnableNameTable[1]>" when the feature is set.
                StringBuilder logMsg = new StringBuilder(null, 50);
                logMsg.Append("MainForm featureLaunch " + StudentApplication.Class.UserInterfaceData.FeatureNameTable[i]);
                logMsg.Append(" - ");
                logMsg.Append(set == false ? StudentApplication.Class.UserInterfaceData.EnableNameTable[0] : StudentApplication.Class.UserInterfaceData.EnableNameTable[1]);
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", logMsg.ToString());
                // The switch is on the mask value, not the table index, so table order does not
                // matter. Values not listed are logged but change nothing.
                switch (uiData.FeatureMapTable[i])
                {
                    case 64:
                        menuitemStatus(menuItemType.openF,set);
                        playerUI.SetCommand(PlayerControl.CommandType.Open, set);
                        break;
                    case 128:
                        menuitemStatus(menuItemType.saveF,set);
                        playerUI.SetCommand(PlayerControl.CommandType.Save, set);
                        break;
                    case 256:
                        menuitemStatus(menuItemType.newF, set);
                        playerUI.SetCommand(PlayerControl.CommandType.New, set);
                        break;
                    case 512:
                        menuitemStatus(menuItemType.exit, set);
                        // Besides the exit menu item, the exit bit also enables or disables the
                        // form's close button.
                        closeButton.Enabled = set;
                        break;
                    case 4:
                        playerUI.SetCommand(PlayerControl.CommandType.Play, set);
                        break;
                    case 2:
                        // Speak and AudioRecord also require playbackOK. Recap and VideoRecord
                        // require captureOK, so a feature set in both masks can still end up
                        // disabled.
                        playerUI.SetCommand(PlayerControl.CommandType.Speak, set & playbackOK);
                        break;
                    case 8:
                        playerUI.SetCommand(PlayerControl.CommandType.Record, set);
                        break;
                    case 32:
                        playerUI.SetCommand(PlayerControl.CommandType.Recap, set & captureOK);
                        break;
                    case 16:
                        playerUI.SetCommand(PlayerControl.CommandType.Vocabtrainer, set);
                        break;
                    case 1024:
                        playerUI.SetCommand(PlayerControl.CommandType.Whiteboard, set);
                        break;
                    case 2048:
                        playerUI.SetCommand(PlayerControl.CommandType.AudioRecord, set & playbackOK);
                        break;
                    case 4096:
                        playerUI.SetCommand(PlayerControl.CommandType.VideoRecord, set & captureOK);
                        break;
                    default:
                        break;
                }
            }
        }
        private enum menuItemType
        {
            newF
            , openF
            , saveF
            , exit
        }
        /// <summary>
        /// Open and save each switch two menu items together. New and exit switch one each.
        /// </summary>
        private void menuitemStatus(menuItemType type, bool enabled)
        {
            switch (type)
            {
                    case menuItemType.newF:
                        menuItem1.Enabled = enabled;
                        break;
                    case menuItemType.openF:
                        menuItem2.Enabled = enabled;
                        menuItem25.Enabled = enabled;
                        break;
                    case menuItemType.saveF:
                        menuItem3.Enabled = enabled;
                        menuItem9.Enabled = enabled;
                        break;
                    case menuItemType.exit:
                        menuItem6.Enabled = enabled;
                        break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Places the form at start-up.
        /// </summary>
        private void readApplicationLocation()
		{
			// Player has its own window "timeline" and they will be at top left corner
			if (initialProgramIdentity == 95 || initialProgramIdentity == 96) {
				// For program identity 95 or 96, unless IsTutorPlayer is true, the form is put at
				// (0,0) and returns early. The saved location and the Manual start position are
				// then skipped.
				if (!IsTutorPlayer()) {
					this.Location = new Point(0,0);
					return;
				}
			}
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			if (myDataReader != null)
			{
				// The saved X and Y come from myDataReader. Nothing is moved when myDataReader is
				// null.
				int posX = Convert.ToInt32(myDataReader.Get(StudentApplication.Class.DataReader.ReaderDataType.LocationX, null));
				int posY = Convert.ToInt32(myDataReader.Get(StudentApplication.Class.DataReader.ReaderDataType.LocationY, null));
				Point p = new Point(posX, posY);

				// Fix the location of Student in case another Windows Display becomes invalid
				Screen scn = Screen.FromPoint(p);
				// Screen.FromPoint returns the screen containing the point or the one nearest to
				// it. A saved point outside that screen's working area, for example (3000,100)
				// after a second display is removed, is moved to the working area's top-left
				// corner.
				if (! scn.WorkingArea.Contains(p))
					p = scn.WorkingArea.Location;

				this.Location = p;
			}
		}
    }
}

/*
 * Routes notifications from the connection and state-manager API into the main form and runs
 * tutor-started collection of a student's work. The callback first moves itself onto the UI thread
 * and logs the event. It then switches on the event kind to update the shared uiData and
 * myActivity state, menus, status and chat, phone or interpreting controls, the player and
 * licensing. A SessionStateChanged event drives the keep-alive timer and the control that matches
 * the current activity; an ActivityId event replays the current state through that same path. A
 * PlayerCollectCommand clears the collected flags and calls BeginCollect, which picks a screen
 * recording, Pronounce or player save and reports progress through the PlayerCollectStatus
 * property; the Pronounce path uses PronounceCollect to gather files in a temp folder and zip
 * them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Resources;
using System.Web;
using Microsoft.Win32;
using System.Threading;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;

using Pridelio.Licensing.ServerClientCommon;

// additional namespaces
using uiClasses =  StudentApplication.Class;
using ctrlPlayer = PlayerControl;
using MixerControl;
using StudentApplication.Class;
using GUICommon;
using GUICommon.Enums;
using StudentApplication.Forms;
using String = System.String;
using MessageBox = System.Windows.Forms.MessageBox;

namespace StudentApplication 
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : Forms.LockNotificationForm, Subtitle.PlayerInterface
	{
		/// <summary>
		/// Called from the API on any thread; an off-thread call is re-posted with BeginInvoke,
		/// which is asynchronous, so every case below runs on the UI thread and may touch controls
		/// directly.
		/// </summary>
		private void apiCB_CallbackConnection(object sender, UserInterfaceNotifyEventArgs e)
		{
			// Respond to event in GUI thread
			// reference http://www.codeproject.com/KB/cs/event_marshalling.aspx
			if( this.InvokeRequired )
			{
				// Execute the method on the main thread.
				this.BeginInvoke(new ConnectionCallback(apiCB_CallbackConnection), new object[] { sender, e });
				// Returning here stops the off-thread call from also running the switch; the
				// queued call does the work and the logging once.
				return;
			}

			// Each event is logged by name before dispatch, so the log shows events whose case
			// below does nothing.
			Logger.LoggerClient.Log.LogInformation("Student_main", "-> UserInterfaceEvent " + e.Event.ToString());

			switch(e.Event)
			{
				case UserInterfaceEvent.PollQueryViewExists:
					// Shows the form again without changing uiData.Hidden, so the stored hidden
					// preference survives showing a poll query.
					this.toggleHidden(false, false); // false: setState, false:don't set uiData.Hidden

					// With a view, the poll query window is placed 30 px right of and below the
					// form's top-left corner, e.g. a form at (100,200) puts it at (130,230);
					// without one it is moved off-screen to (-1000,-1000).
					if(e.Truth == true)
						this.cApi.SetPollQueryLocation(new Point(this.Location.X + 30, this.Location.Y + 30));
					else
						this.cApi.SetPollQueryLocation(new Point(-1000, -1000));
					break;
				// Startup order matters: the window location is read first, then the player,
				// vocabulary, startup file and module mode are set up.
				case UserInterfaceEvent.InitializedStateManager:

					// Update location of the application
					try
					{
					    readApplicationLocation();
					}
					catch (UnauthorizedAccessException)
					{
					    Logger.LoggerClient.Log.LogInformation("Student_main", "File access denied on Student.Settings file. Application shutting down!");
					    // If the settings file cannot be read, this return leaves the player,
					    // vocabulary, startup file and module mode uninitialized for this event.
					    return;
					}

					// Only after all values are set, initialize player and start video etc.
					initializePlayer();
					// The vocabulary is loaded for the current UI culture name, for example
					// "en-US".
					initializeVocab(Thread.CurrentThread.CurrentUICulture.Name);

					#region Startup File
					// The startup file is opened only when one was given; otherwise the player
					// starts empty.
					if(uiData.StartUpFile != null)
						StartupFile();
					#endregion
					
					#region Student/Presenter mode
					// Probably the uiData UI settings has not yet been set at this point, but when they are
					// this needs to be called elsewhere in order to set right setting
					ModuleInfoChange((int)uiData.ModuleType); 
					#endregion

					break;
				// On a classroom change the chat button is always disabled; the trash button shows
				// only in the corridor context, where the current classroom is stored and the TEM
				// view closed.
				case UserInterfaceEvent.ClassroomChanged:
					menuItem26.Enabled = true;
					exportCulture();
					if(cApi.IsCurrentContext(GetCorridorName()) == true)
                    {
						classroomChange_Corridor = cApi.GetCurrentClassroom();
                        buttonTrashFile.Visible = true;
						CloseTEMView();
					}
					else
                    {
						buttonTrashFile.Visible = false;
					}
					ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableChatButton);

					#region Connect to lite session
					if (uiData.LiteConnectionModeEnabled)
					{
						UpdateLiteConnectionModeUI(true);
						// In lite mode the UI is switched to its connected state and the case ends
						// here; both breaks end the case, so nothing after the region runs in lite
						// mode.
						break;
					}
					#endregion Connect to lite session

					break;
				// When Truth is false the audio graph is re-enabled only if the current module
				// includes the audioGraph feature.
				case UserInterfaceEvent.Tutor:
					if (e.Truth == false)
						playerUI.GraphEnabled = InThisModule(moduleFeatureTypes.audioGraph);

					// Status is refreshed before the lite-mode exit, so both modes show the new
					// connected or disconnected state.
					setStatusConnectedDisconnected();

					#region Lite connection
					if (uiData.LiteConnectionModeEnabled)
					{
						UpdateLiteConnectionModeUI(e.Truth);
						break;
					}
					#endregion Lite connection

					// For a non-tutor player with Truth false, ConnectedToStm and Disconnected
					// both force the presentation product and Presenter module, ConnectedToTutor
					// only logs, and other states do nothing.
					if (e.Truth == false && !IsTutorPlayer())  // Presenter mode learner param
					{
						Logger.LoggerClient.Log.LogInformation("Student_main", "UserInterfaceEvent.Tutor: ConnectionManagerState " + cApi.ConnectionManagerState.ToString());

						switch(cApi.ConnectionManagerState)
						{
							case StateManagerStateType.ConnectedToStm:
								uiData.ProductID = GUICommon.Enums.ProductID.PresentationMode;
								uiData.ModuleType = GUICommon.Enums.ModuleTypes.Presenter;
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: StateManagerStateType.ConnectedToStm");
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: this.uiData.ProductID = " + uiData.ProductID.ToString());
								break;

							case StateManagerStateType.ConnectedToTutor:
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: StateManagerStateType.ConnectedToTutor");
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: this.uiData.ProductID = " + uiData.ProductID.ToString());
								break;

							case StateManagerStateType.Disconnected:
								uiData.ProductID = GUICommon.Enums.ProductID.PresentationMode;
								uiData.ModuleType = GUICommon.Enums.ModuleTypes.Presenter;
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: StateManagerStateType.Disconnected");
								Logger.LoggerClient.Log.LogInformation("Student_main", "apiCB_CallbackConnection: this.uiData.ProductID = " + uiData.ProductID.ToString());
								break;

							default:
								break;
						}
					}
					else if (e.Truth == false)
					{
						// A tutor player reaching this point only produces a log line; its product
						// and module are left unchanged.
						Logger.LoggerClient.Log.LogInformation("Student_main", "UserInterfaceEvent.Tutor (TutorPlayer connecting - not supposed to happen): ConnectionManagerState " + cApi.ConnectionManagerState.ToString());
					}
					break;

				case UserInterfaceEvent.Label:
					uiData.SessionLabel = e.Line;
					break;

				case UserInterfaceEvent.Hidden:
					// Only a request to show the form is acted on; a hide request is logged and
					// ignored.
					if(e.Truth == false)
						this.toggleHidden(e.Truth, false); // false - don't set uiData.Hidden
					else
						Logger.LoggerClient.Log.LogInformation("Student_main", "Skipping application hide...");
					break;

				case UserInterfaceEvent.ChatEnabled:
					// The flag changes only in plain Chat mode, but Refresh runs in every mode so
					// the form repaints anyway.
					if(this.uiData.ActiveChatMode == Class.UserInterfaceData.ChatMode.Chat)
						uiData.ChatEnabled = e.Truth;
					this.Refresh();
					break;

				case UserInterfaceEvent.SessionChatEnabled:
					// Outside Chat mode this event is ignored entirely, including the repaint; in
					// Chat mode the chat window opens or closes to match.
					if(this.uiData.ActiveChatMode == Class.UserInterfaceData.ChatMode.Chat)
					{
						uiData.ChatEnabled = e.Truth;
						if(e.Truth == false)
							closeChat();
						else
							openChat();
						this.Refresh();
					}
					break;

				case UserInterfaceEvent.FeedbackEnabled:
					uiData.FeedbackEnabled = e.Truth;
					break;

				case UserInterfaceEvent.FollowStatusChanged:
					// Follow mode changed; values received as global IDs
					uiData.FollowStatus = (UserFollowStatus)e.Data;
					break;

				case UserInterfaceEvent.ScreenFullScreen:
					uiData.ScreenFullScreen = e.Truth;
					break;

				case UserInterfaceEvent.ScreenStayOnTop:
					uiData.ScreenStayOnTop = e.Truth;
					break;

				case UserInterfaceEvent.ActivityId:
					// Receive the activity/task/drill the user is in
					myActivity.SessionActivity = (GUICommon.Enums.ActivityTypes)e.Data;
					if(myActivity.State != GUICommon.Enums.SessionStates.Closed)
						apiCB_CallbackConnection(this, new UserInterfaceNotifyEventArgs(UserInterfaceEvent.SessionStateChanged, (int)myActivity.State));
					break;

				case UserInterfaceEvent.ActivityTimerValue:
					// Parsed with the invariant culture so "12.5" reads as 12.5 seconds in any
					// locale; a non-numeric string throws FormatException out of the handler.
					uiData.ActivityTimerSeconds = Convert.ToDouble(e.Line, CultureInfo.InvariantCulture);
					break;

				case UserInterfaceEvent.ActivityRecordMode:
					myActivity.RecordMode = (ActivityRecordMode)e.Data;
					break;

				// Another member's name changed, so the group members view and the chat UI for the
				// current session label are refreshed.
				case UserInterfaceEvent.OtherStudentName:
					groupMembersWindowUpdateRequest();
					chatUiUpdate(uiData.SessionLabel);
					break;

				case UserInterfaceEvent.Name:
					// The window title and tray text change only when ShowStudentName is on; the
					// stored student name below is updated either way.
					if(uiData.ShowStudentName == true)
					{
						string sInstallVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
						// A non-empty name gives a title such as "Student 7 - " plus the
						// application name; a null or empty name falls back to the bare
						// application name.
						if((e.Line != null) && (e.Line != ""))
						{
							this.Text = e.Line + " - " + Brand.Brand.ApplicationName;
							// The tray text joins the application name, product name, install
							// version, postfix and name, in that order.
							this.notifyIcon1.Text = Brand.Brand.ApplicationName + " " + this.getProductName() + " " + sInstallVersion + " " + uiData.Postfix + ": " + e.Line;
							SetTitleWindowText("Product", uiData.BrandName + uiData.Postfix + ": " + e.Line, false);
						}
						else
						{
							this.Text = Brand.Brand.ApplicationName;
							this.notifyIcon1.Text = Brand.Brand.ApplicationName + " " + this.getProductName() + " " + sInstallVersion;
							SetTitleWindowText("Product", null, false);
						}
					}
					// The stored name comes from PathAndFile, not Line, and is pushed to the
					// exercise, group view and chat whether or not the title changed.
					this.uiData.StudentName = e.PathAndFile;
				    SetExerciseStudentName();
					groupMembersWindowUpdateRequest();
					chatUiUpdate(uiData.SessionLabel);
					break;

				case UserInterfaceEvent.UserInSessionChanged:
					// user's name has changed; update group members view
					groupMembersWindowUpdateRequest();
					chatUiUpdate(uiData.SessionLabel);
					break;

				case UserInterfaceEvent.ClassroomPosition:
					this.uiData.ClassroomPosition = e.Line; // Should work as long as tutor monitoring....
					break;

				case UserInterfaceEvent.HelpStatus:
					// User's help request status changed
					if (this.cApi.ConnectionManagerState == StateManagerStateType.ConnectedToTutor)
						this.ButtonAreaControl1.SetCommand(e.Truth == true ? ControlAreaCommand.PushOnHelpButton : ControlAreaCommand.PushOffHelpButton);
					break;

				case UserInterfaceEvent.Folder:
					// The folder in Line is passed on for validation only; nothing is stored here.
					testSessionFolderParameterOk(e.Line);
					break;

				case UserInterfaceEvent.ModelStudent:
					StatusAreaWindow1.SetPropertyBool(StatusAreaProperty.ModelStudentLogo, e.Truth);
					break;

				case UserInterfaceEvent.GoToCorridor:
					Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm Classroom deleted or Tutor property is deleted, I'm going to corridor.");

					// Leaving a classroom for the corridor releases the license and loads the
					// out-of-session texts and statuses before the classroom change, so the
					// corridor starts with those values in place.
					if(AmIInCorridor() == false)
					{
						licReleaseLicense();

						loadOutOfSessionTexts();
						loadOutOfSessionStatuses();

						ClassRoomChange(GetCorridorName());
					}
					else
					{
						Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm I was already in corridor.");
						// Already in the corridor, only the audio graph setting is recomputed from
						// the current module.
						playerUI.GraphEnabled = InThisModule(moduleFeatureTypes.audioGraph);
					}
					break;

				case UserInterfaceEvent.ModuleInfoChanged:
					ModuleInfoChange(e.Data);
					break;
				
				case UserInterfaceEvent.PlayerLocked:
					myActivity.SessionActivityLock = e.Data;
					break;

				case UserInterfaceEvent.ProductIdInfoChanged:
					// Not in use - not sending these events from STM currently
					ProductIdInfoChange(e.Data);
					break;

				case UserInterfaceEvent.LockKeyboard:
				case UserInterfaceEvent.UnlockKeyboard:
				case UserInterfaceEvent.LockMouse:
				case UserInterfaceEvent.UnlockMouse:
					// All four lock and unlock events share one handler, which is given the event
					// itself to tell them apart.
					LockMouseKeyboardOrScreen(e.Event);
					break;

				case UserInterfaceEvent.EnableDriver:
				case UserInterfaceEvent.DisableDriver:
					// Both driver events share one handler; PathAndFile is passed along with the
					// event.
					EnableDisableDriver(e.Event, e.PathAndFile);
					break;

				case UserInterfaceEvent.LockScreen:
					this.uiData.ScreenLocked = true;
					break;
				case UserInterfaceEvent.UnLockScreen:
					this.uiData.ScreenLocked = false;
					break;

				case UserInterfaceEvent.LockVoiceInsert:
					LockVoiceInsert(true);
					break;
				case UserInterfaceEvent.UnLockVoiceInsert:
					LockVoiceInsert(false);
					break;

				case UserInterfaceEvent.ServiceControlChanged:
					// A generic change takes its action from DataID; the Started and Stopped
					// events pass fixed "Start" and "Stop" actions with the same Line argument.
					ChangeServiceControl(e.DataID, e.Line);
					break;
				case UserInterfaceEvent.ServiceControlStarted:
					ChangeServiceControl("Start", e.Line);
					break;
				case UserInterfaceEvent.ServiceControlStopped:
					ChangeServiceControl("Stop", e.Line);
					break;

				case UserInterfaceEvent.TestResponse:
					testResponseFromUserInterface();
					break;

				case UserInterfaceEvent.MixerMonitorInput:
					mixerRecordingLineSelection((MixerControl.StudyAudioDevice)e.Data);
					break;

				case UserInterfaceEvent.PlayerFileFileInfo:
					string fileName = e.PathAndFile;
					// A null file name means the tutor closed the file, so the player is told to
					// close it.
					if (fileName == null)
					{
						playerFileChange(Class.FileChangeActionType.TutorClose);
					}
					else if (uiData.CurrentFileName == null || fileName.Equals(uiData.CurrentFileName) == false)
					{
						Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm Main File changed by Stm property change to:" + fileName.ToString());
						uiData.StartUpFile = fileName;
						// Invoke is synchronous and, already on the UI thread, runs
						// StmPropertyFile directly before the case ends.
						this.Invoke(new StartupFileCallback(this.StmPropertyFile));    // Update student's player to open the desired file returned above
					}
					break;

				case UserInterfaceEvent.UIChat:
					// The window opened follows ActiveChatMode: Roundtable opens the roundtable
					// chat, Phone the phone control, and any other mode the plain chat; closing
					// always uses closeChat.
					if (e.Truth == true)
					{
						if (this.uiData.ActiveChatMode == Class.UserInterfaceData.ChatMode.Roundtable)
							OpenRoundtableChat(uiData.RoundTableConference);
						else if (this.uiData.ActiveChatMode == Class.UserInterfaceData.ChatMode.Phone)
							OpenPhoneControl();
						else
							openChat();
					}
					else
					{
						closeChat();
					}

					break;

				case UserInterfaceEvent.MixerRecordingVolume:
					// Recording volume changes apply only for an admin user: the value is stored
					// in the data reader when one exists and then applied through the admin
					// callback.
					if (config.AdminUser)
					{
						if(myDataReader != null)
							myDataReader.Set(Class.DataReader.ReaderDataType.RecordingMicrophone, e.Data);
						adminSettingsRecordingMicrophoneCallback(e.Data);
					}
					break;
				case UserInterfaceEvent.MixerWaveOutMixRecordingVolume:
					// Same as the microphone case, for the wave-out mix recording level.
					if (config.AdminUser)
					{
						if(myDataReader != null)
							myDataReader.Set(Class.DataReader.ReaderDataType.RecordingWaveOutMix, e.Data);
						adminSettingsRecordingWaveOutMixCallback(e.Data);
					}
					break;

				case UserInterfaceEvent.IncompatibleSTM:
				case UserInterfaceEvent.VersionErrorStateManager: // Customer SW Update
					// Both version errors look up the stored update path; it is used only if it is
					// non-empty and has a directory part, e.g. "C:\Updates\setup.exe" has
					// "C:\Updates".
					object path = null;
					if(myDataReader != null)
						path = myDataReader.Get(Class.DataReader.ReaderDataType.UpdatePath, null);
					if (path != null && path.ToString().Length > 0 && Path.GetDirectoryName(path.ToString()).Length > 0)
					{
						//Check the update file availability in the folder now
						this.config.SoftwareUpdateFileExists((string)path);
					}
					else
					{
						Logger.LoggerClient.Log.LogError(this.logIdPrefix + "_error", " Main - Event - IncompatibleSTM\\VersionErrorStateManager - no update path in registry.");
						// The error box shows at most once per form, since this flag is set before
						// showing it and never cleared in this handler.
						if (!this.updateRegistryErrorMessageBoxShown)
						{
							this.updateRegistryErrorMessageBoxShown = true;
							System.Windows.Forms.MessageBox.Show(rm.GetString("errorUpdateRegistryentryText"), rm.GetString("errorSwVersionCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					break;

				case UserInterfaceEvent.SoftwareUpdatePathChange:
					if (myDataReader != null)
					{
						// The new update path is stored only when a data reader exists; otherwise
						// the event is dropped.
						myDataReader.Set(Class.DataReader.ReaderDataType.UpdatePath, e.PathAndFile);
					}
				   break;

				case UserInterfaceEvent.ReConnectToCorridor:
					Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm ReConnectToCorridor: Disconnected Roundabout, release license, connect, login and join to corridor.");
					// A successful Release reply is built locally and fed to the license handler,
					// so local license state is cleared the same way as for a server reply before
					// reconnecting.
					STM.Events.LicenseReply reply = new STM.Events.LicenseReply();
					reply.Action = Pridelio.Licensing.ServerClientCommon.Command.Release;
					reply.Result = Result.Success;
					this.cApi_ConnectivityEventsLicense(reply);

					this.reConnectToCorridor(GetCorridorName());
					// In lite mode only the Connect To menu stays enabled; Disconnect and Change
					// Server are turned off.
					if (uiData.LiteConnectionModeEnabled)
					{
						this.setStatusConnectedDisconnected();
						this.switchToLiteUI();
						this.menuConnectTo.Enabled = true;
						this.menuDisconnect.Enabled = false;
						this.menuChangeServer.Enabled = false;

					}
					break;

				case UserInterfaceEvent.TutorListQueryResult:
					// The tutor list is forwarded only while the selection window exists;
					// otherwise the result is dropped.
					if (this.frmTutorSelectionWindow != null)	// Update UI for TutorSelection if visible
					{
						this.frmTutorSelectionWindow.SetProperty(TutorSelectionWindowPropertyType.SelectionList, e.TutorList);
					}
					break;

				case UserInterfaceEvent.ClassroomNameIWantToJoinPropertyChanged:
					Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm :" + e.Event.ToString());
					studentSelectable();
					break;

				case UserInterfaceEvent.NewTutorInCorridor:
				case UserInterfaceEvent.TutorLeftCorridor:
					Logger.LoggerClient.Log.LogInformation(this.logIdPrefix + "_action", "MainForm :" + e.Event.ToString());
					// A tutor joining or leaving the corridor triggers a new tutor list query,
					// whose answer comes back later as TutorListQueryResult.
					tutorSelectionQuery();
					break;

				case UserInterfaceEvent.ShareNameClassroomChanged:
					// The three share-name events differ only in which destination the new share
					// is created for.
					createStmFileShare(e.PathAndFile, DestinationItem.Classroom);
					break;
				case UserInterfaceEvent.ShareNameSessionChanged:
					createStmFileShare(e.PathAndFile, DestinationItem.Session);
					break;
				case UserInterfaceEvent.ShareNameUserChanged:
					createStmFileShare(e.PathAndFile, DestinationItem.MySelf);
					break;

				case UserInterfaceEvent.PlayerCollectCommand:
					// Only TUTOR_START_COLLECTING acts; clearing the three collected flags makes
					// BeginCollect consider the player, Pronounce and screen parts again.
					if (e.Data == (int)ctrlPlayer.CollectCommandType.TUTOR_START_COLLECTING)
					{
						m_CollectedPlayer = m_CollectedPronounce = m_CollectedScreen = false;
						this.BeginCollect();
					}
					break;

				case UserInterfaceEvent.HandoutFileAdded:
					// The player's handout list is refreshed before the new file is added to
					// uiData.
					playerUI.SetCommand(ctrlPlayer.CommandType.RefreshHandouts);
					this.uiData.AddHandoutFile(e.PathAndFile);
					break;

				case UserInterfaceEvent.HandoutFileRemoved:
					this.uiData.RemoveHandoutFile(e.PathAndFile);
					break;

				case UserInterfaceEvent.HomeworkFolderChanged:
					// An empty path hides the homework return window; any other value, including
					// null, is stored as the homework folder and shows it.
					if (e.PathAndFile != "")
					{
						uiData.HomeworkFolder = e.PathAndFile;
						this.homeworkReturnWindowShow();
					}
					else
					{
						this.homeworkReturnWindowHide();
					}
					break;

				case UserInterfaceEvent.RoundTableChatMessageReceived:
					this.chatUI.AddChatMessage(e.Line);
					break;

				case UserInterfaceEvent.SessionStateChanged:
					// Received when user obtains another session


				    myActivity.State = (GUICommon.Enums.SessionStates)e.Data;

					#region Keep computer alive solution, based on the user activity state
					// Outside whiteboard activities, Interactive keeps the keep-alive timer,
					// Closing restarts it with a 5000 ms (5 s) delay, and any other state stops
					// it; a whiteboard always stops it.
					if (myActivity.SessionActivity != GUICommon.Enums.ActivityTypes.InteractiveWhiteBoard)
					{
						switch (myActivity.State)
						{
							case GUICommon.Enums.SessionStates.Interactive:
								// Keep the current keep computer alive process
								break;
							case GUICommon.Enums.SessionStates.Closing:
								// Clean any current keep computer alive process and create a new one after 5 seconds
								this.StopKeepComputerAliveTimer();
								this.StartKeepComputerAliveTimer(5000);
								break;
							default:
								// Stop the process
								this.StopKeepComputerAliveTimer();
								break;
						}
					}
					else
					{
						this.StopKeepComputerAliveTimer();
					}
					#endregion Keep computer alive solution, based on the user activity state

					#region Roundtable solution
					if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.PronounceInteract)
					{
						#region Pronounce initialization
						switch (myActivity.State)
						{
							case GUICommon.Enums.SessionStates.Closing:
							    #region Wait pronounce starting up
							    Logger.LoggerClient.Log.LogInformation("Student_main", "Finding pronounce process...");
							    // On Closing the Pronounce process is looked up; if found, the
							    // client window is anchored to it.
							    pronounceProcess = this.FindPronounceProcess(true);
							    if (pronounceProcess == null)
							    {
							        Logger.LoggerClient.Log.LogError("Student_main", "Pronounce process is NULL! ERROR!");
							    }
							    else
							    {
							        Logger.LoggerClient.Log.LogInformation("Student_main", "Pronounce process id: " + pronounceProcess.Id.ToString());
							        UpdatePronounceClientAnchor();
							    }
							    // The client is started on a new thread only when a process was
							    // found and no start is already under way, so StartPronounceClient
							    // does not block the UI thread; otherwise the log says which
							    // condition blocked it.
							    if (!startingPronounceClient && pronounceProcess != null)
							    {
							        threadPronounceClient = new Thread(new ThreadStart(StartPronounceClient));
							        threadPronounceClient.Start();
							    }
							    else
							    {
									if(pronounceProcess == null)
										Logger.LoggerClient.Log.LogError("Student_main", "Error starting Pronounce Student Client: Pronounce process not found");
                                    else
									    Logger.LoggerClient.Log.LogError("Student_main", "Error starting Pronounce Student Client: Pronounce Student Client was already starting");
                                }
							    #endregion Wait pronounce starting up
							    break;
						}
						#endregion Pronounce initialization
					}

					if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.roundtable)
					{
						switch (myActivity.State)
						{
							case GUICommon.Enums.SessionStates.Closing:
								// Closing switches to Roundtable chat mode and opens the
								// roundtable chat; Closed returns to plain Chat mode and closes
								// it.
								this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.Roundtable;
								OpenRoundtableChat(uiData.RoundTableConference);
								break;

							case GUICommon.Enums.SessionStates.Closed:
								this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.Chat;
                                CloseRoundTableChat();
                                break;
						}
					}
					#endregion Roundtable

					#region Phone solution
					if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.phone)
					{
						switch (myActivity.State)
						{
							case GUICommon.Enums.SessionStates.Closing:
								// The phone control gets the STM interface and current session
								// before it opens and the exercise starts; Interactive sends the
								// second start step, and Closed clears the group and stops the
								// exercise.
								this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.Phone;
								this.phoneUI.SetSTMInterface(this.cApi.GetSTMInterface());
								this.phoneUI.SetGroup(this.cApi.GetCurrentSession());
								OpenPhoneControl();
								this.phoneUI.SetCommand(PhoneControl.CommandType.StartExercise);
								break;

							case GUICommon.Enums.SessionStates.Closed:
								this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.Chat;
								ClosePhoneControl();
								this.phoneUI.SetGroup(null);
								this.phoneUI.SetCommand(PhoneControl.CommandType.StopExercise);
								break;

							case GUICommon.Enums.SessionStates.Interactive:
								this.phoneUI.SetCommand(PhoneControl.CommandType.StartExercise2);
								break;
						}
					}
					#endregion Phone solution

					#region STS solution
					// Any exception from the interpreting control is caught and dropped, so the
					// vocabulary block below still runs.
					try
					{
						if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.STS)
						{
							switch (myActivity.State)
							{
								case GUICommon.Enums.SessionStates.Closing:
									// Closing switches to STS chat mode, opens the control and
									// starts the exercise; Closed returns to Chat mode, and
									// Interactive sends the second start step.
									this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.STS;
									OpenSTSControl();
									this.stsUI.SetCommand(InterpretingControl.CommandType.StartExercise);
									break;

								case GUICommon.Enums.SessionStates.Closed:
									this.uiData.ActiveChatMode = Class.UserInterfaceData.ChatMode.Chat;
									CloseSTSControl();
									this.stsUI.SetCommand(InterpretingControl.CommandType.StopExercise);
									break;

								case GUICommon.Enums.SessionStates.Interactive:
									this.stsUI.SetCommand(InterpretingControl.CommandType.StartExercise2);
									break;
							}
						}
					}
					catch (Exception e1)
					{
						string s = e1.Message;
					}
					#endregion STS solution

					#region Vocabulary solution
					if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.Vocabulary)
					{
						switch (myActivity.State)
						{
							// Only the Closed state matters here: it closes any open glossary
							// window.
							case GUICommon.Enums.SessionStates.Closed:	// Close potentially visible Glossary window
								this.cApi.CloseVocabGUI();
								break;
						}
					}
					#endregion Vocabulary solution

					break;

				case UserInterfaceEvent.TTSBookmarkChanged:
					// The text-to-speech settings are copied into uiData as they arrive, with no
					// checks.
					uiData.TTSBookmarks = e.Truth; 
					break;

				case UserInterfaceEvent.TTSSubtitlesChanged:
					uiData.TTSSubtitles = e.Truth;
					break;

				case UserInterfaceEvent.TTSRateChanged:
					uiData.TTSSpeechRate = e.Data;
					break;

				case UserInterfaceEvent.TTSVoiceChanged:
					uiData.TTSVoice = e.PathAndFile;
					break;

				case UserInterfaceEvent.TTSBeepChanged:
					uiData.TTSBeep = e.Truth;
					break;
				
				case UserInterfaceEvent.TTSSilenceChanged:
					uiData.TTSSilence = e.Truth;
					break;

				case UserInterfaceEvent.TTSSilenceRatioChanged:
					uiData.TTSSilenceLengthFactor = e.Data;
					break;

                case UserInterfaceEvent.PhoneSystemMonitorMode:
                    // The monitor mode arrives as an integer in Data and is cast to the enum
                    // before being passed on.
                    this.PhoneSystemMonitorModeChanged((PhoneSystemMonitorMode)e.Data);
                    break;

                case UserInterfaceEvent.TelephoneAutoAnswer:
					phoneUI.AutoAnswer = e.Truth;
					break;

				case UserInterfaceEvent.PronounceClientFeature:
					this.uiData.PronounceClientFeature = e.Data;
					break;
				case UserInterfaceEvent.PronounceLicenseName:
					this.uiData.PronounceLicenseName = e.PathAndFile;
					break;
				case UserInterfaceEvent.PronounceLicenseHolder:
					this.uiData.PronounceLicenseHolder = e.PathAndFile;
					break;

				// The cases from here down take no action; they have the same effect as the
				// default branch.
				case UserInterfaceEvent.ActivityState:
					// Activity state changed
					break;

				case UserInterfaceEvent.UserInDiscussionGroupChanged:
					// Tutor moved user
					break;

				case UserInterfaceEvent.ConnectedStateManager:
					break;

				case UserInterfaceEvent.TutorMessage:
					break;

				case UserInterfaceEvent.ChatMessage:
					break;

				case UserInterfaceEvent.ClassroomChange:
					break;

				case UserInterfaceEvent.Message:
					// Tutor sent message
					break;

				case UserInterfaceEvent.GetSession:
					break;

				case UserInterfaceEvent.GetDiscussionGroup:
					break;

				case UserInterfaceEvent.OutOfMainSession:
					// User moved out of main session (to other session)
					break;

				case UserInterfaceEvent.unused1:
					break;
				case UserInterfaceEvent.unsued2:
					break;
				case UserInterfaceEvent.CustomMessage:
					break;
                case UserInterfaceEvent.SetSearchQuery:
                case UserInterfaceEvent.SetSearchResult:
                    break;
                case UserInterfaceEvent.APExamIDRequestChanged:
					break;
				case UserInterfaceEvent.RoundTableConferenceCreated:
					break;
				case UserInterfaceEvent.RoundTableConferenceRemoved:
					break;
				case UserInterfaceEvent.RoundTableParticipantJoined:
					break;
				case UserInterfaceEvent.RoundTableParticipantLeft:
					break;
				case UserInterfaceEvent.RountTableParticipantRoleChanged:
					break;
				case UserInterfaceEvent.RoundTableParticipantAudioModeChanged:
					break;
				case UserInterfaceEvent.RoundTableChatEnabledChanged:
					break;
                case UserInterfaceEvent.UILockChanged:
                    break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Reads the collect file info, save type and stereo flag from user properties; the file
		/// info must contain a backslash for the name extraction below.
		/// </summary>
		private void BeginCollect()
		{
			object oFileInfo = this.cApi.GetUserProperty(CommonDataApi.UserProperty.PlayerCollectFileInfo);
			Logger.LoggerClient.Log.LogInformation("Student_main", oFileInfo.ToString());

			object oSaveType = this.cApi.GetUserProperty(CommonDataApi.UserProperty.PlayerCollectSaveType);
			object oSaveAsStereo = this.cApi.GetUserProperty(CommonDataApi.UserProperty.PlayerCollectSaveAsStereo);
			bool isSaveAsStereo = oSaveAsStereo != null && (bool)oSaveAsStereo;

			// The name is the text after the last backslash: "\\srv\share\clip.wav" gives
			// "\clip.wav" from Substring, and Replace strips the backslash to leave "clip.wav".
			string fileName = oFileInfo.ToString();
			fileName = fileName.Substring(fileName.LastIndexOf("\\"));
			fileName = fileName.Replace("\\", "");

			// No separator is added, so the transfer folder must end with one, e.g. "C:\Temp\"
			// plus "clip.wav".
			this.m_FileTransferTempSave = this.m_FileTransferFolder + fileName;

			bool isVideo = false;
			// A target ending in ".mp4" (any case) is a video; without screen recording, the
			// status is set to saving and nothing else is collected.
			if (fileName.ToLowerInvariant().EndsWith(".mp4"))
			{
				isVideo = true;
				if (!m_ScreenRecording)
				{
					this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)ctrlPlayer.CollectStatusType.STUDENT_COLLECT_SAVING);
					return;
				}
			}

			// Start is reported and the saving end action is set to TutorCollect before the actual
			// save is chosen.
			this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)ctrlPlayer.CollectStatusType.STUDENT_START_COLLECTING);
			this.uiData.SavingEndAction = Class.UserInterfaceData.SaveEndActionType.TutorCollect;

			this.m_MultipleFilesToCollect = false;
			this.m_CollectType = CollectType.Player;
			// With screen recording not yet collected and the "player/collect/screenrec" property
			// true, the recording is saved into a folder named after the temp path without its
			// extension, e.g. "...\clip.wav" gives "...\clip"; a non-video target expects multiple
			// files.
			if (m_ScreenRecording && !this.m_CollectedScreen)
			{
				object player_collect_screenrec = this.cApi.GetUserProperty("player/collect/screenrec");
				if (player_collect_screenrec != null && Convert.ToBoolean(player_collect_screenrec))
				{
					this.m_MultipleFilesToCollect = !isVideo;
					this.m_CollectType = CollectType.ScreenRecording;

					var destinationFolder = this.m_FileTransferTempSave.Substring(0, this.m_FileTransferTempSave.LastIndexOf('.'));
					this.cApi.SaveScreenRecording(destinationFolder);
					return;
				}
			}

			// For a Pronounce activity not yet collected, the collect is tried even if the process
			// is missing or has exited; only-player status is reported first in that case.
			if (myActivity.SessionActivity == GUICommon.Enums.ActivityTypes.PronounceInteract && !this.m_CollectedPronounce)
			{
				this.m_CollectType = CollectType.Pronounce;
				if (pronounceProcess == null || pronounceProcess.HasExited)
				{
					this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)ctrlPlayer.CollectStatusType.STUDENT_SAVING_ONLY_PLAYER);
				}
				int result = this.PronounceCollect(oSaveType, fileName, this.m_FileTransferTempSave);

				// A positive result from PronounceCollect counts as success and runs the
				// saving-done action; otherwise only-player status is reported.
				if (result > 0)
				{
					this.savingDoneAction();
				}
				else
				{
					this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)ctrlPlayer.CollectStatusType.STUDENT_SAVING_ONLY_PLAYER);
				}
			}
			else if (!this.m_CollectedPlayer)
			{
				// The player work is saved to the temp path; stereo is used if either the
				// current-file setting or the collect property asks for it, and the save type is
				// cast to int.
				this.action_savefile(this.m_FileTransferTempSave, (int)oSaveType, this.uiData.WmaProfile, this.uiData.CurrentFileSaveSeparateAsStereo || isSaveAsStereo);
			}
			else
			{
				// With every part already collected, only-player status is reported.
				this.cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, (int)ctrlPlayer.CollectStatusType.STUDENT_SAVING_ONLY_PLAYER);
			}
		}

		/// <summary>
		/// Asks the Pronounce client to write files into a fresh random folder under TMP, waits up
		/// to 10000 ms per file and sums each wait's result, then zips the folder into destZip only
		/// when that sum is positive.
		/// </summary>
		private int PronounceCollect(object collectSaveType, string saveName, string destZip)
		{
			int result = 0;
			string command;

			string saveTo = System.Environment.GetEnvironmentVariable("TMP") + "\\PronounceCollect_" + Path.GetRandomFileName();
			Directory.CreateDirectory(saveTo);

			// The save type picks the audio request: WAVE writes .wav, SAVE_MP3 writes .wma and
			// PRONOUNCE_COMPRESSED writes .spro; any other type skips the audio step.
			switch ((NCommon.TSaveType)collectSaveType)
			{
				case NCommon.TSaveType.WAVE:
					command = Pronounce.CmdBuilder.Command(Pronounce.cmd.saveaudio, saveTo + "\\" + Path.ChangeExtension(saveName, ".wav"));
					this.pronounceClient.ServiceRequest(command);
					result += this.WaitForFile(saveTo, ".wav", 10000);
					break;
				case NCommon.TSaveType.SAVE_MP3:
					command = Pronounce.CmdBuilder.Command(Pronounce.cmd.saveaudiocompressed, saveTo + "\\" + Path.ChangeExtension(saveName, ".wma"));
					this.pronounceClient.ServiceRequest(command);
					result += this.WaitForFile(saveTo, ".wma", 10000);
					break;
				case NCommon.TSaveType.PRONOUNCE_COMPRESSED:
					command = Pronounce.CmdBuilder.Command(Pronounce.cmd.saveworkcompressed, saveTo + "\\" + Path.ChangeExtension(saveName, ".spro"));
					this.pronounceClient.ServiceRequest(command);
					result += this.WaitForFile(saveTo, ".spro", 10000);
					break;
			}

			// The report (.docx) is requested for every save type, so it alone can make the result
			// positive.
			command = Pronounce.CmdBuilder.Command(Pronounce.cmd.collectreport, saveTo);
			this.pronounceClient.ServiceRequest(command);
			result += this.WaitForFile(saveTo, ".docx", 10000);

			if (result > 0)
			{
				// Every file found in the temp folder is zipped into destZip, which BeginCollect
				// passes as the temp save path.
				NZip.CZip.Zip(destZip, null, Directory.EnumerateFiles(saveTo));
			}
			try
			{
				// The temp folder and its contents are removed whether or not the zip was made;
				// delete errors are ignored, so a locked file does not fail the collect.
				Directory.Delete(saveTo, true);
			}
			catch
			{
			}
			return result;
		}
	}
}

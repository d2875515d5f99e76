/*
 * Routes events from the player, chat, volume bar, button area and status area controls, from the
 * file system watchers, configuration reader, activity object, helper process thread and screen
 * transfer service to the rest of the form. Most handlers turn a control event into a call on cApi
 * or a change in uiData. The uiData_ handlers turn a data change back into control commands,
 * reading the current value from uiData rather than from the event arguments. Handlers that can be
 * raised off the UI thread re-post themselves with BeginInvoke and return, so the control work
 * only runs on the form's thread.
 */
#region Using directives

using ContentWindow;
using SYNEVELCommon;
using GUICommon;
using GUICommon.Enums;
using Logger;
using NCommon;
using Roundabout.Configuration;
using RoundTableLogic;
using StudentApplication.Class;
using StudentApplication.Forms;
using Subtitle;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using MixerControl;
using System.Text;
using System.Security.Principal;
using System.Collections.Generic;

#endregion

namespace StudentApplication
{
	public partial class MainForm : LockNotificationForm, PlayerInterface 
	{
        /// <summary>
        /// Asks cApi for InstructionHTML annotations without waiting; the list arrives later as a
        /// plain object in getInstructionAnnotationsCallback.
        /// </summary>
        private void LoadInstructionFromAnnotations()
        {
            cApi.GetAnnotationsByType( new System.Action<object>( getInstructionAnnotationsCallback ), new TAnnotationType[] { TAnnotationType.InstructionHTML } );
        }

        /// <summary>
        /// Any exception here, including a failed cast of returnValue to the list type, is caught
        /// and logged, so a bad reply never reaches the caller of the callback.
        /// </summary>
        private void getInstructionAnnotationsCallback( object returnValue )
        {
            try
            {
                List<NCommon.IPlayerAnnotation> retList = ( List<NCommon.IPlayerAnnotation> ) returnValue;

                // The reply is ignored unless the instructions window is still alive and there is
                // exactly one annotation with iData set; zero or two annotations do nothing.
                if( frmInstructions == null || frmInstructions.IsDisposed || retList.Count != 1 || retList[0].iData == null )
                {
                    return;
                }

                frmInstructions.LoadRtfFromFile( retList[ 0 ].iFilename );
                // bool.Parse accepts only "true" or "false" in any case; other text throws into
                // the catch below, after the RTF has already been loaded, so the content shows but
                // IsClosable keeps its old value.
                frmInstructions.IsClosable = bool.Parse( retList[ 0 ].iData );
            }
            catch( Exception e )
            {
                LoggerClient.Log.LogError( "Student_main", "getInstructionAnnotationsCallback() Exception: " + e.ToString() );
            }
        }

		// User is controlling player with the user interface
		private void playerUI_EventPlayerBookmark(object obj, PlayerControl.MyBookmarkEventArgs e)
		{
			// Set and Remove are handled before the lock check, so they still work while the
			// session activity is locked; only Select and Alt-click naming are blocked by the
			// lock.
			LoggerClient.Log.LogInformation(
				logIdPrefix + "_eventComponent",
				" <--" + "playerUI_EventPlayerBookmark" + " " + e.Event + " " + e.VisibleIndex + " " + 
				e.Index + " " + e.Parameter);

			if (e.Event == PlayerControl.EventTypeBookmark.Set)
			{
				// The bookmark is only stored once the current position arrives in
				// setBookmarkCallback; e.Index is handed along with the request.
				cApi.PlayerGetPosition(new Action<object>(setBookmarkCallback), e.Index);
			}
			else if (e.Event == PlayerControl.EventTypeBookmark.Remove)
			{		
					deleteBookmarkAnnotation(e.Index, new Action<object>(deleteBookmarkAnnotationCallback));
			}
			else if (	(e.Event == PlayerControl.EventTypeBookmark.Select) && 
						(e.Control == PlayerControl.ControlType.StateMachine))
			{
				// ignore this case because it is copy from repeater event
				return;
			}

			#region lock checker

			// Any lock value other than None stops here; a Set or Remove that reaches this point
			// matches none of the branches below, so returning or not makes no difference for
			// them.
			if (myActivity.SessionActivityLock != (int)ActivityLockType.None) return; // lock checker

			#endregion

			if (e.Event == PlayerControl.EventTypeBookmark.Select)
			{
				// e.Parameter carries the bookmark's position, which is applied before the player
				// is paused and started.
				playerSetPosition(e.Parameter);
				// NOTE:	changed play to pause because play was (probably by moment)
				//			starting file fram beginning
				playerUI.SetCommand(PlayerControl.CommandType.Pause);
				playerStart(playerActionType.play);
				return;
			}

			// open window for bookmark naming in pvv-mode
			if (	(e.Event == PlayerControl.EventTypeBookmark.IconClickedWithAlt ) && 
                    InThisModule(moduleFeatureTypes.nameBookmarks)
					)
                {
					// bookmarkNameWindowShow takes no arguments, so the bookmark being named is
					// passed through uiData.BookmarkIndex and BookmarkValue, which must be set
					// before the window is shown.
					uiData.BookmarkIndex = e.Index;
					uiData.BookmarkValue = e.Parameter;
				    bookmarkNameWindowShow();
			    }
        }

		/// <summary>
		/// ChatOk sends the typed text, Link opens the clicked link, and the floor buttons ask for
		/// or give up the floor; other event types are ignored.
		/// </summary>
		private void chatUI_EventChat(object obj, ChatControl.MyEventArgs e)
		{
			LoggerClient.Log.LogInformation(
				logIdPrefix + "_eventComponent", " <--" + "chatUI_EventChat " + e.Event);

		    switch ( e.Event )
		    {
                case ChatControl.EventTypeChat.ChatOk:
                    // Check what is current chat mode.
		            string message = chatUI.GetProperty(ChatControl.ChatProperty.InputText);
                    // Only Roundtable mode goes to the conference; every other mode, Phone and STS
                    // included, sends to the session chat through cApi.
                    if(uiData.ActiveChatMode == UserInterfaceData.ChatMode.Roundtable)
                    {
                        // Send message to chat as roundtable message.
                        ((RoundTableLogic.Conference)uiData.RoundTableConference).SendMessage(message);
                    }
                    else
                    {
                        // Send all text to session's chat.
                        cApi.SessionMessage( message);
                    }
                    // Both chat boxes are cleared, because it looks bad when the textbox is not empty when the chat is reopened.
                    chatUI.ClearChatMessage();
                    
			        break;
                case ChatControl.EventTypeChat.Link:
                    // A non-zero result from actionProcess is treated as failure to open the link
                    // and reported as StartBrowserByLink.
                    if( actionProcess(chatUI.GetProperty(ChatControl.ChatProperty.Link)) != 0) 
                    {
                        errorFound( ErrorType.StartBrowserByLink, null );
                    }
                    break;
                case ChatControl.EventTypeChat.FloorButtonPressed:
		            // Pressing asks for the floor with true and releasing gives it back with
		            // false, so the two events must come in pairs.
		            cApi.AskForFloor(true);
                    break;
                case ChatControl.EventTypeChat.FloorButtonReleased:
                    cApi.AskForFloor(false);
                    break;
		    }
        }

        private void volumebar1_EventVolumebar(object sender, VolumebarEventArgs e)
		{
			LoggerClient.Log.LogInformation(
				logIdPrefix + "_eventComponent",
				" <--" + "volumebar1_EventVolumebar" + " " + e.Event + " " + e.Persentage);

		    switch ( e.Event )
		    {
                case VolumebarEventType.VolumeChanged:
                    // 0 is the STM Mixing-Out device
                    cApi.SetVolume((StudyAudioDevice)0, ((float)e.Persentage) / (uiData.VolumeMax - uiData.VolumeMin));
                    break;

                case VolumebarEventType.QueryAudiodeviceStates:
                    // This call initializes the mixer as well
                    cApi.InitMixer(readPostfix() + uiData.Postfix);
                    break;

                case VolumebarEventType.SideToneChanged:
                    cApi.SetSidetoneMute(e.Mute);
                    break;
		    }
        }

		/// <summary>
		/// Player and chat buttons toggle their windows, the call and message buttons reach the
		/// tutor, and the three follow buttons set the follow status.
		/// </summary>
		private void ButtonAreaControl1_EventButtonarea(object sender, ButtonAreaEventArgs e)
		{
			LoggerClient.Log.LogInformation(
				logIdPrefix + "_eventComponent", " <--" + "ButtonAreaControl1_EventButtonarea " + e.Event);

		    switch ( e.Event )
		    {
			    case ButtonareaEventType.PlayerButton:
			        openPlayer(!playerUIOpen());
			        break;
			    case ButtonareaEventType.ChatButton:
				    // Opening picks the window by ActiveChatMode: the roundtable chat, the phone
				    // control, or the session chat for any other mode.
				    if ( !chatUIOpen )
				    {
				        if(uiData.ActiveChatMode == UserInterfaceData.ChatMode.Roundtable)
				        {
				            OpenRoundtableChat((Conference)uiData.RoundTableConference);
				        }
                        else if( uiData.ActiveChatMode == UserInterfaceData.ChatMode.Phone )
                        {
                            OpenPhoneControl();
                        }
                        else // Otherwise open the session chat.
                        {
				            openChat();
				        }

					    // A null property counts as chat disabled; a value that is not a bool
					    // throws, and any exception sets uiData.ChatEnabled false. The flashing
					    // only stops when the property is true.
					    try
					    {
						    // check if chat is enabled
						    Object o = cApi.GetMyStmProperty(PN_CHAT_ENABLED);

						    bool chatActivated = false;
						    if (o != null)
							    chatActivated = (bool)o;
						    if (chatActivated)
						    {
							    // Stop flashing chat button
							    chatUI.SetCommand(ChatControl.ChatCommandType.Flash_stop);
						    }
					    }
					    catch(Exception)
					    {
						    uiData.ChatEnabled = false;
					    }
				    }
				    else 
				    {
					    closeChat();
				    }
			        break;

                case ButtonareaEventType.CallButton:
			        cApi.TutorCall();
			        break;
			    case ButtonareaEventType.MessageButton:
			        messageWindowToTutorShow(null);
			        break;
			    // Left, center and right map to No, Normal and Full; uiData_FollowStatusChanged
			    // maps the same values back to the highlighted button.
			    case ButtonareaEventType.FollowLeft:
			        cApi.SetFollowStatus(UserFollowStatus.No);
			        break;
			    case ButtonareaEventType.FollowCenter:
			        cApi.SetFollowStatus(UserFollowStatus.Normal);
			        break;
			    case ButtonareaEventType.FollowRight:
			        cApi.SetFollowStatus(UserFollowStatus.Full);
			        break;
		    }
		}

		private void StatusAreaWindow1_EventStatusArea(object sender, StatusAreaWindowEventArgs e)
		{
			LoggerClient.Log.LogInformation(
				logIdPrefix + "_eventComponent",
				" <--" + "StatusAreaWindow1_EventStatusArea" + " " + e.Event);

			// A new group members window is only loaded in ROUNDTABLE activity; if one already
			// exists it is reloaded with false whatever the activity, and with no window outside
			// ROUNDTABLE nothing happens.
			if(e.Event == StatusAreaEventType.GroupMembersShow)
			{
				if(this.GroupMemberWindow == null)
				{
					if( myActivity.SessionActivity == ActivityTypes.ROUNDTABLE)
					{
						groupMembersWindowLoad(true);
					}
				}
				else
				{
					groupMembersWindowLoad(false);
				}
			}
		}

		/// <summary>
		/// FileSystemWatcher raises its events on a worker thread; BeginInvoke queues the same
		/// handler on the UI thread and returns at once, and the queued call finds InvokeRequired
		/// false and goes on.
		/// </summary>
		private void myFilesWatcher_Handler(object sender, FileSystemEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new FileWatcherCallback(myFilesWatcher_Handler), new object[] {sender, e});
				return;
			}

		    // Only file names that config.MyFilesExtension accepts cause a rescan of the my-files
		    // list.
		    if ( config.MyFilesExtension(e.Name) )
		    {
		        readMyFilesDirectory();
		    }
		}

		private void sessionFilesWatcher_Handler(object sender, FileSystemEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new FileWatcherCallback(sessionFilesWatcher_Handler), new object[] {sender, e});
				return;
			}
			// Unlike the my-files watcher, any change in the session folder rescans it, whatever
			// the file type.
			readSessionFilesDirectory();
		}

		#region registry is imported from file

		private void registryExportFilesWatcher_Created(object sender, FileSystemEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new FileWatcherCallback(registryExportFilesWatcher_Created), new object[] {sender, e});
				return;
			}

		    // A file created before config exists is skipped, not queued for later.
		    if(config != null)
		    {
		        config.RegistryFileReadAndWrite(e.FullPath);
		    }
		}

		#endregion

		/// <summary>
		/// The configuration reader reports each test or file operation with a type, a Result flag
		/// and a Directory string; the handler is re-posted to the UI thread first.
		/// </summary>
		private void config_CallbackEvent(object sender, RegistryReader.ConfigurationEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new config_CallbackEventCallback(config_CallbackEvent), new object[] {sender, e});
				return;
			}

		    switch ( e.Type )
		    {
			    #region session folder validity test

			    case RegistryReader.ConfigurationEventType.SessionFolderTest:
			        // A valid session folder is shown and watched; an invalid one stops the
			        // player, stops the watcher and shows the error, so no file can be picked from
			        // it.
			        if (e.Result)
			        {
			            showSessionFilesDirectory();
			            toggleSessionFilesWatcher(true);
			        }
			        else
			        {
			            // deactivate all controls related to selecting files
			            playerUI.SetCommand(PlayerControl.CommandType.Stop);
			            toggleSessionFilesWatcher(false);
			            showSessionFilesError();
			        }
			        break;

			    #endregion

			    #region testing open file capability in startup phase

			    case RegistryReader.ConfigurationEventType.OpenFileTest:
			        if (e.Result /* True means MP3 or complex MMS reference */ || 
                        uiData.CurrentFileName.ToLowerInvariant().StartsWith("mms://"))
			        {
			            cApi.PlayerClearRepeat();
						playerFileOpenSwitch( e.Directory );
			        }
			        else
			        {
			            errorFound( ErrorType.FileDoesNotExist, uiData.CurrentFileName );
			        }
			        break;

			    #endregion

			    #region copy done

			    // Each copy result rescans only the list the file was copied into, while a
			    // finished delete rescans both lists, since the file may have been in either.
			    case RegistryReader.ConfigurationEventType.CopyDoneMyFiles:
			        if (e.Result)
			        {
			            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm config_CallbackEvent-File copy to my files done.");
			            readMyFilesDirectory();
			        }
			        else
			        {
			            LoggerClient.Log.LogError(logIdPrefix + "_error", "config_CallbackEvent CopyDoneMyFiles error");
			        }
			        break;

			    case RegistryReader.ConfigurationEventType.CopyDoneSessionFiles:
			        if (e.Result)
			        {
			            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm config_CallbackEvent-File copy to session files done.");
			            readSessionFilesDirectory();
					}
			        else
			        {
			            LoggerClient.Log.LogError(logIdPrefix + "_error", "config_CallbackEvent CopyDoneSessionFiles error");
			        }
			        break;
			    case RegistryReader.ConfigurationEventType.DeleteFileDone:
			        if (e.Result)
			        {
			            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm config_CallbackEvent-File delete done.");
			            readMyFilesDirectory();
			            readSessionFilesDirectory();
			        }
			        else
			        {
			            LoggerClient.Log.LogError(logIdPrefix + "_error", "config_CallbackEvent DeleteFileDone error");
			        }
			        break;
			    #endregion

			    // An update found is run through actionProcess only for an admin user; a non-admin
			    // user or a missing file gets an error box.
			    case RegistryReader.ConfigurationEventType.SoftwareUpdateFileExistTest:
			        if (e.Result)
			        {
			            if (config.AdminUser)
			            {
							LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm - Event - SoftwareUpdateFileExistTest - update software:" + e.Directory);
			                actionProcess(e.Directory);
			            }
			            else
			            {
							LoggerClient.Log.LogError(logIdPrefix + "_error", " Main - Event - SoftwareUpdateFileExistTest - User is not administrative user:connot update sw.");
							
							// The flag is set before MessageBox.Show because the modal box pumps
							// messages, so a queued repeat of this event would otherwise show a
							// second box; each box appears once for as long as the flag stays
							// true.
							if (noAdminUserMessageBoxShown == false)
							{
								noAdminUserMessageBoxShown = true;
								MessageBox.Show(rm.GetString("errorSwVersionText"), rm.GetString("errorSwVersionCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
			            }
			        }
			        else
			        {
						LoggerClient.Log.LogError(logIdPrefix + "_error", " Main - Event - SoftwareUpdateFileExistTest - file not found:" + e.Directory);
						if (swUpdateFileNotFoundMessageBoxShown == false)
						{
							swUpdateFileNotFoundMessageBoxShown = true;
							MessageBox.Show(rm.GetString("errorUpdateFileNotFoundText") + e.Directory, rm.GetString("errorSwVersionCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
			        }
			        break;
			    case RegistryReader.ConfigurationEventType.CreateDirectoryTest:
			        // MyFilesDirectoryExist is set to true whatever the result of the test.
			        uiData.MyFilesDirectoryExist = true;
			        if (e.Result)
			        {
			            LoggerClient.Log.LogInformation(logIdPrefix + "_action",
			                                            "MainForm config_CallbackEvent-Create directory done or directory already exists.");
			            loadFilesWatchers();
			            // The playlist switches to my files only on the first successful test;
			            // later successes just reload the watchers.
			            if (m_bMyFilesViewedAtStartup == false)
			            {
			                playerUI.SetProperty(PlayerControl.PropertyType.Playlist, PlayerControl.LFFileListDirectory.MyFiles);
			                readMyFilesDirectory();
			                m_bMyFilesViewedAtStartup = true;
			            }
			        }
			        else
			        {
			            LoggerClient.Log.LogError(logIdPrefix + "_error", "config_CallbackEvent CreateDirectoryTest error.");
			        }
			        break;
			    case RegistryReader.ConfigurationEventType.MyFilesFolderTest:
			        if (e.Directory != null)
			        {
			            // The flag is cleared first so a non-matching folder also undoes an
			            // earlier match; string.Equals here is exact and case-sensitive, so "C:\A"
			            // and "c:\a" do not match. A null Directory leaves the flag as it was.
			            string filesDirectoryString = readMyFilesDirectorySetting();
			            uiData.MyFilesFileOpened = false;
			            if (filesDirectoryString.Equals(e.Directory))
			            {
			                uiData.MyFilesFileOpened = true;
			            }
			        }
			        else
			        {
			            LoggerClient.Log.LogError(logIdPrefix + "_error", "config_CallbackEvent MyFilesFolderTest error.");
			        }
			        break;
			}
		}

		#region UI data callbacks

		private void uiData_SessionLabelChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			saTextChange( saTextType.SessionLabel, uiData.SessionLabel );
		}

		private void uiData_ClassroomPositionChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			saTextChange( saTextType.ClassroomPosition, uiData.ClassroomPosition );
		}

		private void uiData_SessionFolderChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			// A null session folder turns the session files off; any other value turns them on for
			// that folder.
			activateSessionFiles( uiData.SessionFolder != null, uiData.SessionFolder );
		}

		private void uiData_HandoutFileAdded(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			activateHandoutFiles( true, uiData.HandoutFiles );
		}

		private void uiData_HandoutFileRemoved(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			// Removing a handout keeps the handout files active as long as at least one remains.
			activateHandoutFiles( uiData.HandoutFiles.Count > 0, uiData.HandoutFiles );
		}

		/// <summary>
		/// Enabling shows and enables the chat button, sets sM.NeedRedraw and opens the window for
		/// the active chat mode. Disabling leaves Phone and STS modes alone, since their chat is
		/// not the session chat.
		/// </summary>
		private void uiData_ChatEnableChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			if ( uiData.ChatEnabled )
			{
			    ButtonAreaControl1.SetCommand(ControlAreaCommand.ShowChatButton);
                ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableChatButton);
				// Only Phone mode clears this flag, so the steps under if(open) run for roundtable
				// and session chat but not for the phone control.
				bool open = true; // If true, automatically open the chatwindow.
				sM.NeedRedraw = true;
			    if(uiData.ActiveChatMode == UserInterfaceData.ChatMode.Roundtable)
			    {
                    OpenRoundtableChat((RoundTableLogic.Conference)uiData.RoundTableConference);
                }
                else if( uiData.ActiveChatMode == UserInterfaceData.ChatMode.Phone )
                {
                    OpenPhoneControl();
                    open = false;
                }
                else // Otherwise open the session chat.
                {
			        openChat();
			        // The chat control's send button starts disabled; Enable is the counterpart of
			        // the Disable below.
			        chatUI.SetCommand(ChatControl.ChatCommandType.Enable);
			    }
				if(open)
				{
					chatUI.SetCommand(ChatControl.ChatCommandType.Flash_stop);
					chatUiUpdate(uiData.SessionLabel);
					toggleHidden(false, false);
					chatUI.SetCommand(ChatControl.ChatCommandType.SetEditTextLocalColor);
				}
			}
			else
			{
                if ((uiData.ActiveChatMode != UserInterfaceData.ChatMode.Phone) && // Disable chat from phone mode
					(uiData.ActiveChatMode != UserInterfaceData.ChatMode.STS)     ) // Disable chat from session transfer mode.
                {
				    chatUI.SetCommand(ChatControl.ChatCommandType.Disable);
                }
			}
		}

		private void uiData_FeedbackEnableChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			// The follow buttons are usable only while feedback is enabled.
			if ( uiData.FeedbackEnabled )
			{
			    ButtonAreaControl1.SetCommand(ControlAreaCommand.EnableFollowButtons);
			}
			else
			{
			    ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableFollowButtons);
			}
		}

		private void uiData_ScreenFullScreenChanged()
		{
			if (this.screenTransferWin == null)
				return;
		    // Full screen maximizes the window, blanks its title, hides it from the taskbar and
		    // turns docking off; leaving full screen undoes each step and reloads the title from
		    // resources.
		    if ( uiData.ScreenFullScreen )
		    {
		        this.screenTransferWin.WindowState = FormWindowState.Maximized;
		        this.screenTransferWin.Text        = "";
		        this.screenTransferWin.ShowInTaskbar = false;
		        this.screenTransferWin.SetPictureBoxDocking(false);
		    }
		    else
		    {
		        this.screenTransferWin.WindowState = FormWindowState.Normal;
		        this.screenTransferWin.Text        = this.rm.GetString("screenTransferTitle");
		        this.screenTransferWin.ShowInTaskbar = true;
		        this.screenTransferWin.SetPictureBoxDocking(true);
		    }
		}

		private void uiData_ScreenStayOnTopChanged()
		{
			if (this.screenTransferWin == null)
				return;
		    this.screenTransferWin.TopMost = uiData.ScreenStayOnTop;
		}

		private void uiData_FollowStatusChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
		    // Three separate checks where at most one matches; any other value leaves the buttons
		    // as they are.
		    if ( uiData.FollowStatus == UserFollowStatus.No )
		    {
		        ButtonAreaControl1.SetCommand(ControlAreaCommand.ActivateFollowLeft);
		    }
		    if ( uiData.FollowStatus == UserFollowStatus.Normal )
		    {
		        ButtonAreaControl1.SetCommand(ControlAreaCommand.ActivateFollowCenter);
		    }
		    if ( uiData.FollowStatus == UserFollowStatus.Full )
		    {
		        ButtonAreaControl1.SetCommand(ControlAreaCommand.ActivateFollowRight);
		    }
		}

		private void uiData_AudioGraphShowingChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			// The order is control, cApi, player options, then graph data, which is only refreshed
			// when the graph is turned on.
			if (cApi == null) return;   // may be null while closing

		    playerUI.SetCommand( PlayerControl.CommandType.AudioGraphShowing, uiData.AudioGraphShowing );
			cApi.SetAudioGraphEnabled(uiData.AudioGraphShowing);
		    playerUiOptions();

		    if ( uiData.AudioGraphShowing )
		    {
		        this.updateUiGraphData();
		    }
		}

		private void uiData_CurrentFileNameChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			showCurrentFileName( uiData.CurrentFileName );
		}
		
		private void uiData_CurrentFileLengthChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			showCurrentFileLength(uiData.CurrentFileLength);
		}

		/// <summary>
		/// Both module-type changes lead to the same ModuleUiActivate call.
		/// </summary>
		private void uiData_ModuleTypeChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			ModuleUiActivate();
		}

		private void uiData_DSLLModuleTypeChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			ModuleUiActivate();
		}

		private void uiData_ProductIDChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			ProductUiActivate();
		}

        private void uiData_FileChangeActionChanged(object sender, UserInterfaceDataCallbackEventArgs e)
        {
            LoggerClient.Log.LogInformation( "Student_main", "----------> TDEBUG: " + "uiData_FileChangeActionChanged " + uiData.FileChangeAction);

            // The first switch records in SavingEndAction what should happen once saving is done,
            // before the second switch prompts or continues. For example OpenFileButton sets
            // OpenFile and then, through the default branch, asks whether to save;
            // OpenFileFailure, SaveFileMenuItem and SaveQueryEndSession fall into the first
            // default and set None.
            switch ( uiData.FileChangeAction )
            {
                case FileChangeActionType.NewFileButton:
                case FileChangeActionType.NewFileMenuItem:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.NewFile;
                    break;
                case FileChangeActionType.TutorClose:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.TutorCollect;
                    break;
                case FileChangeActionType.TutorOpened:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.None;
                    break;
                case FileChangeActionType.OpenFileButton:
                case FileChangeActionType.OpenFileMenuItem:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.OpenFile;
                    break;
                case FileChangeActionType.CloseButton:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.CloseApplication;
                    break;
                case FileChangeActionType.MyFilesOpen:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.MyFilesOpen;
                    break;
                case FileChangeActionType.SessionFilesOpen:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.SessionFilesOpen;
                    break;
                default:
                    uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.None;
                    break;
            }

            switch ( uiData.FileChangeAction )
            {
                case FileChangeActionType.OpenFileFailure:
                    LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: uiData.FileChangeAction( " + uiData.FileChangeAction.ToString() + " )");
                    LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Calling newFileDoYouWantToSaveContinue()");
                    newFileDoYouWantToSaveContinue();
                    break;
                case FileChangeActionType.SaveFileMenuItem:
                    LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Calling newFileDoYouWantToSaveContinue()");
                    newFileDoYouWantToSaveContinue();
                    break;
                case FileChangeActionType.SaveQueryEndSession:
                    // Ending the session saves straight into the MyDocuments folder through
                    // save-as, without the save question.
                    menuaction_saveas(config.GetDirectory(RegistryReader.StudentConfiguration.DirectoryType.MyDocuments));
                    break;
                default:
                    // When doYouWantToSaveWindowShow returns false the change continues at once;
                    // when it returns true nothing more happens here.
                    if (!this.doYouWantToSaveWindowShow())
                        newFileDoYouWantToSaveContinue();
                    break;
            }
        }

		private void uiData_MyFilesDirectoryExistChanged(object sender, UserInterfaceDataCallbackEventArgs e)
		{
			readMyFilesDirectory();
		}
		#endregion

		#region Activity data callbacks

		private void myActivity_SessionActivityLockChanged(object sender, ActivityCallbackEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new Activity.ActivityCallbackEventHandler(myActivity_SessionActivityLockChanged), new object[] {sender, e});
				return;
			}
			// The exercise window, if still alive, is unlocked before the new lock state is
			// applied to the rest of the interface.
			if (frmExercise != null && !frmExercise.IsDisposed)
				frmExercise.UnLock();

			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm myActivity_SessionActivityLockChanged.");

			applyGUILockState(myActivity.SessionActivityLock);
			loadEnabledDisabledTexts();
		}

		private void myActivity_SessionActivityChanged(object sender, ActivityCallbackEventArgs e)
		{
			if (this.InvokeRequired)
			{	
				this.BeginInvoke(new Activity.ActivityCallbackEventHandler(myActivity_SessionActivityChanged), new object[] {sender, e});
				return;
			}

			LoggerClient.Log.LogInformation(logIdPrefix + "_action","MainForm myActivity_SessionActivityChanged.");		

			// Bug #30844: AP window title when not in session
			if(myActivity.PreviousSessionActivity == ActivityTypes.COLLECT)
			{
				SetTitleWindowText("AP", null, false);
			}
			if (myActivity.SessionActivity == ActivityTypes.INTERPRETING)
				uiData.CurrentFileSaveSeparateAsStereo = true;
			else
				uiData.CurrentFileSaveSeparateAsStereo = false;

			// These three updates run after the title and stereo flag are set, in this order.
			this.ConnectedTextChanges();
			this.SessionActivityChange();
			this.SetLDAPUsernameGUIMessage();
		}

		#endregion 


		#region Thread class

		private void threadClass_CallbackEvent(object sender, ProcessThread.ProcessThreadEventArgs e)
		{
			// Only logs; it touches no controls, so it is not re-posted to the UI thread. Other
			// event types are ignored.
			switch ( e.Event )
			{
				case ProcessThread.ProcessThreadEventType.Exception:
					LoggerClient.Log.LogError(logIdPrefix + "_error", "threadClass_CallbackEvent Exception:" + e.ErrorException);
					break;
				case ProcessThread.ProcessThreadEventType.OutputIsReady:
				case ProcessThread.ProcessThreadEventType.ExitProcess:
					LoggerClient.Log.LogInformation(logIdPrefix + "_event", "threadClass_CallbackEvent event:" + e.Event + " command:" + e.Command+e.Argument);
					break;
			}
		}
		#endregion


        /// <summary>
        /// Runs on the caller's thread without re-posting. TransferStart hands a new view back
        /// through e.Window; RecordingStop with a filename stores it and calls savingDoneAction.
        /// </summary>
        private void apiCB_CallbackScreen(STM.Objects.IUser sender, ScreenEventArgs e)
        {
            switch (e.Event)
            {
                case ScreenEventType.TransferStart:
                    try
                    {
                        ScreenTransfer.ScreenView view = this.screenTransferScreenCreate();
                        if (view != null)
                        {
                            // e.Window is left unset when no view could be created; the failure is
                            // only logged.
                            e.Window = view;
                        }
                        else
                        {
                            LoggerClient.Log.LogError(logIdPrefix + "_error", "apiCB_CallbackScreenTransfer.ScreenTransferEventType.start screenTransferScreenCreate return null.");
                        }
                    }
                    catch
                    {
                        LoggerClient.Log.LogError(logIdPrefix + "_error", "apiCB_CallbackScreenTransfer.ScreenTransferEventType.start pass window handle.");
                        // throw with no operand rethrows the original exception with its stack
                        // trace after logging it.
                        throw;
                    }
                    break;

                case ScreenEventType.TransferStop:
                    RemoveScreentransferWindow();
                    break;

                case ScreenEventType.RecordingStart:
                    m_ScreenRecording = true;
                    break;

                case ScreenEventType.RecordingStop:
                    // m_ScreenRecording is cleared only when no filename comes with the stop; with
                    // a filename this handler leaves it as it was.
                    if (e.RecordingFilename == null)
                    {
                        m_ScreenRecording = false;
                    }

                    if (e.RecordingFilename != null)
                    {
                        this.m_FileTransferTempSave = e.RecordingFilename;
                        this.savingDoneAction();
                    }
                    break;
            }
        }

        void cApi_ConnectivityEventsTimelineInfo(object sender, PlayerTimelineInfoEventArgs e)
        {
            // Re-posted to the UI thread like the watcher handlers; a null cApi after the hop
            // means the form is closing and the info is dropped.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerTimelineInfoEventHandler(cApi_ConnectivityEventsTimelineInfo), new object[] { sender, e });
                return;
            }

            if (cApi == null)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "cApi_ConnectivityEventsTimelineInfo: no connectivity Api, application is closing ?");
                return;
            }

            LoggerClient.Log.LogInformation("Student_main", "-> TimelineInfo");
            // Each event replaces the stored info, so only the latest timeline info is kept.
            timelineInfo = e.Info;
        }
    } // class
} //namespace

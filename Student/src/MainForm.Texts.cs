/*
 * Fills the main window's visible strings from the resource manager rm: the menu bar, tray menu,
 * volume bar, button area, status area, player and chat controls, and each popup window.
 * loadTranslationTexts is the entry point. It calls statusAreaTexts for the activity or connection
 * label, then loads each popup window's texts, and finishes with loadEnabledDisabledTexts, which
 * picks tooltips from each player control's current enabled status. loadDisconnectedTexts and
 * loadOutOfSessionTexts first reset the activity state kept in myActivity and uiData, then call
 * statusAreaTexts, so the status area falls back to connection text instead of an activity name.
 */
using System.Drawing;
using System.Windows.Forms;
using StudentApplication.Forms;
using Subtitle;

namespace StudentApplication
{
	public partial class MainForm : LockNotificationForm, PlayerInterface
	{
		/// <summary>
		/// Reads every string from rm at the moment of the call, so calling it again after rm
		/// changes relabels the whole window; it does nothing while a log-off is in progress.
		/// </summary>
		private void loadTranslationTexts()
		{
			if (weAreLoggingOff)
				return;

			// The volume bar and the optional stsUI get the same resource manager as the form;
			// stsUI is null-checked because it may not exist.
			volumebar1.ResourceMan = rm;
			if (stsUI != null) stsUI.SetResourceManager(rm);

			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm loadTranslationTexts");

			// The menu labels are laid out left to right, each placed at the previous label's X
			// plus its width, for example fileLabel at X 0 with width 40 puts toolsLabel at 40;
			// toolsLabel's text is set before helpLabel reads its width, so helpLabel lands after
			// the translated tools text.
			fileLabel.Text = rm.GetString("fileText");
			toolsLabel.Location = new Point(fileLabel.Location.X + fileLabel.Width, toolsLabel.Location.Y);
			toolsLabel.Text = rm.GetString("toolsText");
			helpLabel.Location = new Point(toolsLabel.Location.X + toolsLabel.Width, toolsLabel.Location.Y);
			helpLabel.Text = rm.GetString("MAINMENU_HELP");

			// The minimize button gets only its normal tooltip; its second argument is null.
			minimizeButton.SetTooltip(rm.GetString("tooltipMinimizeButton"), null);
			
			statusAreaTexts();

			// The four strings are positional: slider, mute, unmute and mute-disabled tooltips.
			volumebar1.SetTexts(rm.GetString("tooltipVolumeslider"),
								rm.GetString("tooltipVolumeMute"),
								rm.GetString("tooltipVolumeUnmute"),
								rm.GetString("tooltipVolumeMuteDisabled"));

			volumebar1.SetProperty(VolumeBarProperty.ButtonSideTone,
									rm.GetString("tooltipMuteSideTone"),
									rm.GetString("tooltipUnMuteSideTone"),
									rm.GetString("tooltipSideToneDisabled"));

			// The player button says expand while the player panel is closed and reduce while it
			// is open, so it matches the panel's state at the time of the call.
			string playerButtonText = null;
			if (!playerUIOpen())
				playerButtonText = rm.GetString("baPlayerExpandText");
			else
				playerButtonText = rm.GetString("baPlayerReduceText");

			// A missing or empty expand/reduce translation falls back to the generic player text.
			if (playerButtonText == null || playerButtonText == "")
				playerButtonText = rm.GetString("baPlayerText");

			// All fourteen strings are positional, so their order must match SetTexts' parameters.
			ButtonAreaControl1.SetTexts(playerButtonText,
										rm.GetString("baChatText"),
										rm.GetString("baCallText"),
										rm.GetString("baCallingText"),
										rm.GetString("tooltipPlayerOpenButton"),
										rm.GetString("tooltipPlayerCloseButton"),
										rm.GetString("tooltipChatOpenButton"),
										rm.GetString("tooltipChatCloseButton"),
										rm.GetString("tooltipCallOpenButton"),
										rm.GetString("tooltipCallCloseButton"),
										rm.GetString("tooltipMessageButton"),
										rm.GetString("tooltipFollowStatusLeftButton"),
										rm.GetString("tooltipFollowStatusCenterButton"),
										rm.GetString("tooltipFollowStatusRightButton"));

			// Ten positional tooltips; the inactive/active pairs must stay in the order SetTexts
			// expects.
			StatusAreaWindow1.SetTexts(rm.GetString("tooltipConnected"),
										rm.GetString("tooltipsessionActivity"),
										rm.GetString("tooltipSessionName"),
										rm.GetString("tooltipClassroomPosition"),
										rm.GetString("tooltipModelstudentInActive"),
										rm.GetString("tooltipModelstudentActive"),
										rm.GetString("tooltipIntercomInActive"),
										rm.GetString("tooltipIntercomActive"),
										rm.GetString("tooltipTeachercontrolInActive"),
										rm.GetString("tooltipTeachercontrolActive"));
            
			playerUI.SetText(PlayerControl.ControlType.MyFiles , rm.GetString("myFilesText"));
            
			// The session-files tab is labeled as tutor files when this is a tutor player.
			if (IsTutorPlayer())
				playerUI.SetText(PlayerControl.ControlType.SessionFiles , rm.GetString("tutorFilesText"));
			else 
				playerUI.SetText(PlayerControl.ControlType.SessionFiles , rm.GetString("sessionFilesText"));

			playerUI.SetText(PlayerControl.ControlType.Handout, rm.GetString("homeworkWindowTitle"));
							
			playerUI.SetText(PlayerControl.ControlType.Delete, rm.GetString("lessonfilesReplaceFile"));
			playerUI.SetText(PlayerControl.ControlType.SaveAs, rm.GetString("saveasText"));
			playerUI.SetText(PlayerControl.ControlType.NoDownload, rm.GetString("errorFileSaveText"));
			playerUI.SetText(PlayerControl.ControlType.HandoutSave, rm.GetString("lessonFilesHandoutSaveDescription"));

			playerUI.SetText(PlayerControl.ControlType.SetBookmarkButton, rm.GetString("bookmarksetText"));
			playerUI.SetText(PlayerControl.ControlType.ClearBookmarkButton, rm.GetString("bookmarkclearText"));

			// Across these SetTooltip calls the three strings follow the key names: normal text,
			// an active or pressed variant (null where the control has none), and disabled text.
			playerUI.SetTooltip(PlayerControl.ControlType.SetBookmarkButton ,
								rm.GetString("tooltipSetBookmark"),
								null,
								rm.GetString("tooltipSetBookmarkDiabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.ClearBookmarkButton,
								rm.GetString("tooltipRemoveBookmark"),
								rm.GetString("tooltipRemoveBookmarkActive"),
								rm.GetString("tooltipRemoveBookmarkDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.LeftBookmarkButton ,
								rm.GetString("tooltipLeftArrowBMActive"),
								null,
								rm.GetString("tooltipLeftArrowBMDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.RightBookmarkButton ,
								rm.GetString("tooltipRightArrowBMActive"),
								null,
								rm.GetString("tooltipRightArrowBMDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.PlayButton,
								rm.GetString("tooltipPlay"),
								rm.GetString("tooltipPlayPause"),
								rm.GetString("tooltipPlayDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.StopButton,
								rm.GetString("tooltipStop"),
								null,
								rm.GetString("tooltipStopDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.ModeButton,
								rm.GetString("tooltipModeButton"),
								null,
								null);

			// The record toggle's texts are not set here; updateButton supplies them with the
			// Texts update type.
			updateButton(PlayerControl.ControlType.RecordButtonToggle, MainForm.speakButtonUpdateType.Texts);

			playerUI.SetTooltip(PlayerControl.ControlType.RepeatButton,
								rm.GetString("tooltipRepeat"),
								rm.GetString("tooltipRepeatDown"),
								rm.GetString("tooltipRepeatDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.RepeatButtonMts,
								rm.GetString("tooltipMarkToSpeak"),
								rm.GetString("tooltipMarkToSpeakDown"),
								rm.GetString("tooltipMarkToSpeakDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.RecapButtonToggle,
								rm.GetString("tooltipRecap"),
								null,
								rm.GetString("tooltipRecapDisabled"));

			playerUI.SetTooltip(PlayerControl.ControlType.DvdElementSeek,
								rm.GetString("tooltipPreviousTrackText"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.DvdElementSkip,
								rm.GetString("tooltipNextTrackText"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.TrackBarCurrent,
								rm.GetString("tooltipCurrentPositionSliderUpper"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.TrackBarCurrentFake,
								rm.GetString("tooltipCurrentPositionSliderLower"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.TrackBarStart,
								rm.GetString("tooltipStartPositionSlider"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.TrackBarEnd,
								rm.GetString("tooltipEndPositionSlider"),
								null,
								null);

			playerUI.SetTooltip(PlayerControl.ControlType.CurrentTimeLabel,
								rm.GetString("tooltipCurrentTimeText"),
								null,
								null);

			// The balance button's tooltip is passed as a property rather than through SetTooltip.
			playerUI.SetProperty(PlayerControl.PropertyType.btnPanTooltipText,
								rm.GetString("tooltipBalance"));

			playerUI.SetText(PlayerControl.ControlType.MenuItemSpeak , rm.GetString("mtsToSpeakText"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemProgram , rm.GetString("mtsPlayProgramText"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemListen , rm.GetString("mtsPlayStudentText"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemRecord , rm.GetString("mtsRecordStudentText"));
			playerUI.SetText(PlayerControl.ControlType.DvdMenuItemRoot , rm.GetString("dvdMenuitemRootmenuText"));
            playerUI.SetText(PlayerControl.ControlType.MenuItemAudioGraph, rm.GetString("mnuAudioGraph"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemInstructions, rm.GetString("mnuInstructions"));

			playerUI.SetText(PlayerControl.ControlType.MenuItemSubtitles, rm.GetString("mnuSubtitles"));
			
			playerUI.SetText(PlayerControl.ControlType.MenuItemCDPlayer , rm.GetString("mnuCDPlayer"));
			// The mode button shows no text; its tooltip was set above.
			playerUI.SetText(PlayerControl.ControlType.ModeButton , "");

			playerUI.SetText(PlayerControl.ControlType.MenuItemChangeMode, rm.GetString("mnuChangeRecordingMode"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemRecordMic, rm.GetString("mnuRecordingModeMic"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemRecordLine, rm.GetString("mnuRecordingModeAux"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemRecordTTS, rm.GetString("mnuRecordingModeWWW"));
			playerUI.SetText(PlayerControl.ControlType.MenuItemTTS, rm.GetString("mnuTTS"));

			// The same micMuteTitle key labels both the chairman and the participant mute texts.
			chatUI.SetText(ChatControl.ControlType.Label_RoomList, rm.GetString("roomsText"));
			chatUI.SetText(ChatControl.ControlType.Label_NameList, rm.GetString("participantsText"));
			chatUI.SetText(ChatControl.ControlType.Chat_SpeakerLabel , rm.GetString("chairmanText"));
			chatUI.SetText(ChatControl.ControlType.Input, rm.GetString("inputText"));
			chatUI.SetText(ChatControl.ControlType.Output, rm.GetString("outputText"));
			chatUI.SetText(ChatControl.ControlType.SendButton , rm.GetString("mwSendButtonText"));
			chatUI.SetText(ChatControl.ControlType.ParticipantTalking , rm.GetString("userDefaultName"));
			chatUI.SetText(ChatControl.ControlType.MicMuteText , rm.GetString("micMuteText"));
			chatUI.SetText(ChatControl.ControlType.MicUnMuteText , rm.GetString("micUnMuteText"));
			chatUI.SetText(ChatControl.ControlType.Chairman_MicMuteText , rm.GetString("micMuteTitle"));
			chatUI.SetText(ChatControl.ControlType.MicAssignText , rm.GetString("participantGiveMicText"));
			chatUI.SetText(ChatControl.ControlType.Participant_MicMuteText , rm.GetString("micMuteTitle"));
			chatUI.SetText(ChatControl.ControlType.MicRemoveText, rm.GetString("participantRemoveMicText"));
			chatUI.SetText(ChatControl.ControlType.Room_Chair, rm.GetString("roundtableChairmanName"));

			// Chat tooltips take a single string, with no active or disabled variants.
			chatUI.SetTooltip(ChatControl.ControlType.RoomList ,
							rm.GetString("tooltipRooms"));

			chatUI.SetTooltip(ChatControl.ControlType.NameList,
							rm.GetString("tooltipParticipants"));

			chatUI.SetTooltip(ChatControl.ControlType.InputBox,
							rm.GetString("tooltipInput"));

			chatUI.SetTooltip(ChatControl.ControlType.OutputBox,
							rm.GetString("tooltipOutput"));

			chatUI.SetTooltip(ChatControl.ControlType.SendButton,
							rm.GetString("tooltipSendbutton"));

			// The tray notify icon text goes through updateProductNameIn rather than a direct rm
			// lookup.
			updateProductNameIn(PNProperty.NotifyIconText);

			menuItem13.Text = rm.GetString("stRestoreText");
			menuItem14.Text = rm.GetString("stCloseText");
			// These menu items are overwritten only when rm has the key, so a missing translation
			// leaves the item's existing text in place.
			if (rm.GetString("mnuInstructions") != null) menuItemInstructions.Text = rm.GetString("mnuInstructions");
			if (rm.GetString("mnuSubtitles") != null) menuItemSubtitles.Text = rm.GetString("mnuSubtitles");
			if (rm.GetString("TOOLSMENU_RIPPINGTOOL") != null) menuItemRippingTool.Text = rm.GetString("TOOLSMENU_RIPPINGTOOL");
			if (rm.GetString("mnuTTS") != null) menuItemTTS.Text = rm.GetString("mnuTTS");
			if (rm.GetString("FILEMENU_OPENMMS") != null) menuItemOpenMMS.Text = rm.GetString("FILEMENU_OPENMMS");
			// Unlike the guarded items above, these two are assigned whatever rm returns.
			menuItem18.Text = rm.GetString("mnuAudioLineInText");
			menuItemSoundSet.Text = rm.GetString("mnuSoundSetText");

			// When the key is missing, the connect and disconnect items fall back to fixed English
			// text.
			if (rm.GetString("connectToServer") != null)
			{
				menuConnectTo.Text = rm.GetString("connectToServer");
			}
			else
			{
				menuConnectTo.Text = "Connect to...";
			}

			if (rm.GetString("disconnectServer") != null)
			{
				menuDisconnect.Text = rm.GetString("disconnectServer");
			}
			else
			{
				menuDisconnect.Text = "Disconnect";
			}

			playerUI.SetText(PlayerControl.ControlType.MenuItemSubtitles,rm.GetString("mnuSubtitles")); 
			
			// Casts each integer 0 through 21 to PopUpWindowTypes and loads that popup's texts
			// through the one-argument overload.
			for (int pWindow=0;pWindow < 22;pWindow ++)
			{
				loadPopUpWindowTexts((MainForm.PopUpWindowTypes)pWindow);
			}
			// The player tabs may not exist; GetLocalizedString supplies the English default when
			// the key is missing.
			if (playerTabPlayer != null)
			{
				playerTabPlayer.Text = GetLocalizedString("playerTabsPlayerTab", "Player");
			}
			if (playerTabContent != null)
			{
				playerTabContent.Text = GetLocalizedString("playerTabsLibraryTab", "Library");	
			}
			
			// Runs last so the enabled/disabled tooltips reflect each control's status after
			// everything above has been applied.
			loadEnabledDisabledTexts();
		}

		/// <summary>
		/// For each toolbar control, reads playerUI.GetControlStatus and sets the enabled or
		/// disabled text; the result depends on status at call time, so calling it again after a
		/// status change keeps the texts in step.
		/// </summary>
		private void loadEnabledDisabledTexts() 
		{
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm loadEnabledDisabledTexts");

			// The close button gets two strings: normal and disabled tooltip.
			closeButton.SetTooltip(rm.GetString("tooltipCloseButton"), 
				rm.GetString("tooltipCloseDisabledButton"));

			// Tooltip keys are passed through SetText here; a true status picks the normal key,
			// false the Disabled key.
			playerUI.SetText(PlayerControl.ControlType.New,
				playerUI.GetControlStatus(PlayerControl.ControlType.New) ?
				rm.GetString("tooltipNewFileButton"):
				rm.GetString("tooltipNewFileButtonDisabled"));

			playerUI.SetText(PlayerControl.ControlType.Open,
				playerUI.GetControlStatus(PlayerControl.ControlType.Open) ?
				rm.GetString("tooltipOpenFileButton"):
				rm.GetString("tooltipOpenFileButtonDisabled"));

			playerUI.SetText(PlayerControl.ControlType.Save,
				playerUI.GetControlStatus(PlayerControl.ControlType.Save) ?
				rm.GetString("tooltipSaveFileButton"):
				rm.GetString("tooltipSaveFileButtonDisabled"));

			playerUI.SetText(PlayerControl.ControlType.CD,
				playerUI.GetControlStatus(PlayerControl.ControlType.CD) ?
				rm.GetString("tooltipCDDVDDiscButton"):
				rm.GetString("tooltipCDDVDDiscButtonDisabled"));

			// The DVD menu text and tooltip do not depend on the control's status.
			playerUI.SetText (PlayerControl.ControlType.DvdMenu , rm.GetString("dvdMenuText"));

			playerUI.SetTooltip(PlayerControl.ControlType.DvdMenu,
				rm.GetString("tooltipDvdMenuText"),
				null,
				null);

			// The status is read from the MyFilesButton control, while the text goes to the
			// separate MyFilesTooltip control type.
			playerUI.SetText(PlayerControl.ControlType.MyFilesTooltip ,
				playerUI.GetControlStatus(PlayerControl.ControlType.MyFilesButton) ?
				rm.GetString("tooltipMyFilesButton"):
				rm.GetString("tooltipMyFilesButtonDisabled"));

			// The enabled session-files tooltip differs for tutor players; the disabled tooltip is
			// the same for both.
			string tooltip = "";
			if (IsTutorPlayer())
				tooltip = rm.GetString("tooltipTutorFilesButton");
			else 
				tooltip = rm.GetString("tooltipSessionFilesButton");

			playerUI.SetText(PlayerControl.ControlType.SessionFilesTooltip ,
				playerUI.GetControlStatus(PlayerControl.ControlType.SessionFilesButton) ?
				tooltip :
				rm.GetString("tooltipSessionFilesButtonDisabled"));

			// Same pattern as My Files: status from HandoutButton, text on HandoutTooltip.
			playerUI.SetText(PlayerControl.ControlType.HandoutTooltip ,
				playerUI.GetControlStatus(PlayerControl.ControlType.HandoutButton) ?
				rm.GetString("tooltipHandoutButton") :
				rm.GetString("tooltipHandoutButtonDisabled"));

		}//end of loadenable

		/// <summary>
		/// Maps myActivity.SessionActivity to a label and decides whether it is an activity name or
		/// connection text, then passes both to saTextChange; for example DISCUSSION gives
		/// ActivityName with activityDiscussionText.
		/// </summary>
		private void statusAreaTexts()
		{
			Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm statusAreaTexts");

			MainForm.saTextType textType;
			string newText;

			switch (myActivity.SessionActivity)
			{
				case GUICommon.Enums.ActivityTypes.TUTORING:
					textType = MainForm.saTextType.ActivityName;
					newText = rm.GetString("activityTutoringText");	
					break;
				case GUICommon.Enums.ActivityTypes.WORLD_WIDE_WEB:
					textType = MainForm.saTextType.ActivityName;					
					newText = rm.GetString("activityWebBrowsingText");
					break;
				case GUICommon.Enums.ActivityTypes.LISTENING_COMPREHENSION:
					textType = MainForm.saTextType.ActivityName;
					newText = rm.GetString("activityListeningComprehensionText");
					break;
				case GUICommon.Enums.ActivityTypes.DISCUSSION:
					textType = MainForm.saTextType.ActivityName;					
					newText = rm.GetString("activityDiscussionText");
					break;
				case GUICommon.Enums.ActivityTypes.MODEL_IMITATION:
					textType = MainForm.saTextType.ActivityName;								
					newText = rm.GetString("activityModelImitationText");
					break;
				case GUICommon.Enums.ActivityTypes.READING_PRACTICE:
					textType = MainForm.saTextType.ActivityName;					
					newText = rm.GetString("activityReadingPractiseText");
					break;
				case GUICommon.Enums.ActivityTypes.LAUNCH_PAD:
					textType = MainForm.saTextType.ActivityName;
					newText = rm.GetString("activityLaunchPadText");
					break;
				case GUICommon.Enums.ActivityTypes.AP_TEST:
					textType = MainForm.saTextType.ActivityName;
					newText = rm.GetString("activityAPTestText");
					break;
				case GUICommon.Enums.ActivityTypes.EXAM:
					textType = MainForm.saTextType.ActivityName;
					newText = rm.GetString("activityexamText");
					break;
				case GUICommon.Enums.ActivityTypes.SCIENCE_LAB:
					textType = MainForm.saTextType.ActivityName;								
					newText = rm.GetString("activityScienceLabText");
					break;
				case GUICommon.Enums.ActivityTypes.ROUNDTABLE:
					textType = MainForm.saTextType.ActivityName;					
					newText = rm.GetString("activityRoundtableText");
					break;
				// The three extension activities show the activity name stored in cApi's STM
				// properties instead of a resource string.
				case GUICommon.Enums.ActivityTypes.EXTENSION_INTERPRETATION:
				case GUICommon.Enums.ActivityTypes.EXTENSION_ROLEPLAY:
				case GUICommon.Enums.ActivityTypes.EXTENSION_SPEECH:
					textType = MainForm.saTextType.ActivityName;
					newText = (string)cApi.GetMyStmProperty(MainForm.ACTIVITY_NAME);
					break;
				// These later activity types use GetLocalizedString with an English default in
				// case the key is missing.
				case GUICommon.Enums.ActivityTypes.VOCAB_TEST:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_VOCAB", "Vocabulary test");
					break;
				case GUICommon.Enums.ActivityTypes.EXERCISE:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_EXERCISE", "Content Exercise");
					break;
				case GUICommon.Enums.ActivityTypes.PHONE:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_PHONE", "Telephone");
					break;
				case GUICommon.Enums.ActivityTypes.INTERPRETING:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_INTERPRETING", "Interpreting");
					break;
				case GUICommon.Enums.ActivityTypes.STSARRIVAL:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_INTERPRETING_STS", "Conference Interpreting");
					break;
				case GUICommon.Enums.ActivityTypes.PRONOUNCIATION_ACTIVITY:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_PRONOUNCIATION_ACTIVITY", "Pronounciation");
					break;
				case GUICommon.Enums.ActivityTypes.VIDEO_PAIRING_ACTIVITY:
					textType = MainForm.saTextType.ActivityName;
					newText = GetLocalizedString("ACT_TYPE_VIDEOPAIRING_ACTIVITY", "Video Pairing");
					break;
				// NO_ACTIVITY and any type not listed above end here, and the status area shows
				// connection text instead of an activity name.
				default:
					textType = MainForm.saTextType.ConnectedName;
                    // cApi is null-checked first; when connected to a tutor the text is corridor
                    // or connected depending on AmIInCorridor.
                    if (cApi != null && cApi.ConnectionManagerState == StateManagerStateType.ConnectedToTutor)
					{
						if (AmIInCorridor())
							newText = rm.GetString("corridorText");
						else
							newText = rm.GetString("connectedText");						
					}
					else if (uiData.ProductID == GUICommon.Enums.ProductID.LITE_PLAYER)
					{
						// When not connected, the lite player shows its own status text and any
						// other product shows uiData.Empty.
						newText = GetLiteTypeStatusText();
					}
					else 
					{
						newText = uiData.Empty;
					}
					break;
			}

			// Both branches set textType and newText, so saTextChange receives a value on every
			// path.
			saTextChange(textType, newText);

		}//end of statusAreaTexts

		/// <summary>
		/// Clears the activity lock, activity and session state before calling statusAreaTexts;
		/// that order routes it to the default branch so the status area shows connection text.
		/// </summary>
		private void loadDisconnectedTexts()
		{
			// The lock is written only when it is nonzero.
			if (myActivity.SessionActivityLock != 0)
				myActivity.SessionActivityLock = 0;

			myActivity.SessionActivity = GUICommon.Enums.ActivityTypes.NO_ACTIVITY;
			myActivity.State = GUICommon.Enums.SessionStates.NONE;

			statusAreaTexts();

			// The session label and classroom position are cleared after the status text is
			// updated.
			uiData.SessionLabel = uiData.Empty;
			uiData.ClassroomPosition = uiData.Empty;

			// Both session files and handout files are deactivated on disconnect.
			activateSessionFiles(false, uiData.Empty);
			activateHandoutFiles(false, null);
		}

		/// <summary>
		/// Like loadDisconnectedTexts but lighter: it keeps myActivity.State and the classroom
		/// position, clears the lock unconditionally, and leaves handout files as they are.
		/// </summary>
		private void loadOutOfSessionTexts()
		{
			myActivity.SessionActivity = GUICommon.Enums.ActivityTypes.NO_ACTIVITY;
			myActivity.SessionActivityLock = 0;
			uiData.SessionLabel = uiData.Empty;

			statusAreaTexts();

			activateSessionFiles(false, uiData.Empty);
		}

		/// <summary>
		/// Only resets the chat panel; no texts are reloaded here.
		/// </summary>
		private void loadOutOfSessionStatuses()
		{
			chatUI.SetCommand(ChatControl.ChatCommandType.RESET_PANEL);
		}//end of loadOutOfSessionStatuses

		/// <summary>
		/// Convenience overload that loads a popup's texts with null as the second argument.
		/// </summary>
		private void loadPopUpWindowTexts(MainForm.PopUpWindowTypes type)
		{
			loadPopUpWindowTexts(type, null);
		}
	}//end of MainForm 
}

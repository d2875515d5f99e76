/*
 * Handles player and annotation callbacks from the connectivity API (cApi) for the main form. Both
 * handlers re-post themselves to the UI thread with BeginInvoke before touching any control.
 * Annotation events update the program and student track buttons and the state manager's
 * program-track-playing flag, feed the next annotation to the player, and are then passed on to
 * playerHandler. A player event goes through four switches in turn: logging, per-event UI updates,
 * player state transitions, and feature-property requests. The closing helpers at the end tear
 * down the exercise and instruction windows and reset the commands that show them.
 */
#pragma warning disable RCS1213

using System;
using System.Windows.Forms;
using System.ServiceModel;
using System.IO;
using System.Management;
using StudentApplication.Forms;
using NCommon;

using VisualPlayer;
using System.Resources;
using static VisualPlayer.CVisualPlayer;
using GUICommon;
using StudentApplication.Class;
using StudentApplication.Properties;
using static StudentApplication.StateManagerApi;

// For pop-up message logging

namespace StudentApplication
{
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
    {
        #region Handle Connectivity API Events
        #region Timeline events
        /// <summary>
        /// Can be raised on any thread. Only annotations of the Program and User types change
        /// button bitmaps. Events for any other type still go through the switch and are passed to
        /// playerHandler.
        /// </summary>
        private void cApi_ConnnectivityEventsAnnotation(object sender, PlayerAnnotationEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call without blocking the raising thread. The handler
                // returns at once and runs again on the UI thread with the same sender and
                // arguments, where InvokeRequired is false.
                BeginInvoke(new PlayerAnnotationCallbackEventHandler(cApi_ConnnectivityEventsAnnotation), new object[] { sender, e });
            }
            else
            {
                // cApi can be null while the form is closing. In that case the event is only
                // logged, and playerHandler is not given the annotation either.
                if (cApi == null)
                {
                    Logger.LoggerClient.Log.LogError($"{this.logIdPrefix}_error", "cApi_ConnnectivityEventsAnnotation: no connectivity Api, application is closing ?");
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "-> NCommon.TAnnotationCallType " + e.Event.ToString());
                    switch (e.Event)
                    {
                        case TAnnotationCallType.ETypeAnnotationStarted:
                            // Only the program track writes the state manager flag: 1 on start and
                            // 0 on pause or a silent stop. The user (student) track changes only
                            // its own button bitmap.
                            if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeProgram)
                            {
                                cApi.SetStmProperty(StateManagerApi.StmProperty.UserPlayerProgramTrackPlaying, 1);
                                Logger.LoggerClient.Log.LogInformation("Student_main", "  > ProgramTrack Annotation Start");
                                setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Playing);
                            }
                            else if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeUser)
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", "  > StudentTrack Annotation Start");
                                setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Playing);
                            }
                            break;
                        case TAnnotationCallType.ETypeAnnotationPaused:
                            if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeProgram)
                            {
                                cApi.SetStmProperty(StateManagerApi.StmProperty.UserPlayerProgramTrackPlaying, 0);
                                Logger.LoggerClient.Log.LogInformation("Student_main", "  > ProgramTrack Annotation Pause");
                                setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Paused);
                            }
                            else if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeUser)
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", "  > StudentTrack Annotation Pause");
                                setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Paused);
                            }
                            break;
                        case TAnnotationCallType.ETypeAnnotationStopped:
                            if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeProgram)
                            {
                                // A program-track stop is handled only when
                                // timelineInfo.ProgramTrackSilent is true. Otherwise the flag and
                                // the button keep their last state, for example Playing.
                                if (this.timelineInfo.ProgramTrackSilent)
                                {
                                    cApi.SetStmProperty(StateManagerApi.StmProperty.UserPlayerProgramTrackPlaying, 0);
                                    Logger.LoggerClient.Log.LogInformation("Student_main", "  > ProgramTrack Annotation Stop");
                                    setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Stopped);
                                }
                            }
                            else if (((IAnnotation)e.Annotation).iType == TAnnotationType.EAnnotationTypeUser)
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", "  > StudentTrack Annotation Stop");
                                setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Stopped);
                            }
                            break;
                        case TAnnotationCallType.EAnnotationNeedNextData:
                            // The player asks for annotations one at a time. If cApi is no longer
                            // adding annotations, OnAnnotationsUpdated is raised instead, and
                            // nothing happens when it has no subscribers. Otherwise the next
                            // annotation is requested, and addAnnotationsCallback receives the
                            // result.
                            if (cApi.addingAnnotations == ConnectivityApi.AddingAnnotationsState.No)
                            {
                                OnAnnotationsUpdated?.Invoke();
                                break;
                            }
                            cApi.AddNextAnnotation(addAnnotationsCallback);
                            break;
                        // Starting and Pausing need no UI change, but they still fall through to
                        // the playerHandler forwarding below.
                        case TAnnotationCallType.ETypeAnnotationStarting:
                        case TAnnotationCallType.ETypeAnnotationPausing:
                            break;
                    }// switch
                    // Runs after the switch for every event type, copying the event kind and the
                    // annotation into VisualPlayer's own argument type.
                    if (this.playerHandler != null)
                    {
                        playerHandler.HandleAnnotations(new VisualPlayer.PlayerAnnotationEventArgs(e.Event, e.Annotation));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Calls cApi directly, so cApi must not be null when this runs.
        /// </summary>
        private void MixerMuteControl()
        {
            cApi.MixerUnMute();
        }

        void cApi_ConnnectivityEventsPlayer(object sender, PlayerCallbackEventArgs e)
        {
            // Runs on the raising thread, before marshalling. While a log-off save is pending, the
            // saved event releases anyone waiting on waitSavingDoneAutoEvent without first waiting
            // for the UI message loop. The same event is still handled on the UI thread
            // afterwards.
            if (uiData.LogOffSave)
            {
                if (e.Event == TEventCallback.EEventCallbackSaved)
                {
                    Logger.LoggerClient.Log.LogInformation($"{this.logIdPrefix}_event", "cApi_ConnnectivityEventsPlayer EEventCallbackSaved Set waitSavingDoneAutoEvent");
                    waitSavingDoneAutoEvent.Set();
                }
            }

            if (this.InvokeRequired)
            {
                // Queues the same handler onto the UI thread; as in the annotation handler, it
                // returns at once.
                this.BeginInvoke(new EventCallback(cApi_ConnnectivityEventsPlayer), new object[] { sender, e });
            }
            else
            {
                if (cApi == null)
                {
                    Logger.LoggerClient.Log.LogError($"{this.logIdPrefix}_error", "cApi_ConnnectivityEventsPlayer: no connectivity Api, application is closing ?");
                }
                else
                {
                    // Decides only what is logged. The events listed here are not written to the
                    // log, and every other event is logged by name. Each event is then handled by
                    // the later switches regardless.
                    switch (e.Event)
                    {
                        case TEventCallback.EEventCallbackTimer:
                        case TEventCallback.EEventCallbackPositionChanged:
                        case TEventCallback.EEventCallbackLengthChanged:
                        case TEventCallback.EEventCallbackCommented:
                        case TEventCallback.EEventCallbackEndChanged:
                        case TEventCallback.EEventCallbackFeatureProperty:
                        case TEventCallback.EEventCallbackPathLevel:
                            // Sync problems
                            break;
                        default:
                            Logger.LoggerClient.Log.LogInformation("Student_main", "-> NCommon.TEventCallback " + e.Event.ToString());
                            break;
                    }
                    // Main per-event dispatch. Events with no case here make no UI change in this
                    // switch.
                    switch (e.Event)
                    {
                        case TEventCallback.EEventCallbackActiveUserDevicesInfoChanged:
                            // A change in the active user devices triggers an asynchronous balance
                            // request, and updateBalanceCallback receives the result.
                            cApi.GetBalance(updateBalanceCallback);
                            break;
                        case TEventCallback.EEventCallbackLengthChanged:
                            this.updateUiCurrentFileLength();
                            break;
                        case TEventCallback.EEventCallbackPositionChanged:
                        case TEventCallback.EEventCallbackCommented:
                            this.updatePlayerPosition();
                            break;
                        // The audio device check, the opened-file acknowledgement and the file
                        // name lookup run before the UI refresh. The visual player is rebuilt from
                        // the timeline only after the opening popup is gone and the form is in
                        // front.
                        case TEventCallback.EEventCallbackOpened:
                            cApi.VerifyAudioDevices(audioVerifyAudioDevicesCallback);
                            uiData.AckFileOpened = true;

                            this.getOpenedFileName();

                            // Update UI States  
                            this.playerUI.SetCommand(PlayerControl.CommandType.RecordFrontProgramTrack);               // 'set an annotation' command can be issued
                            OpeningPopupRemove();
                            this.BringToFront();
                            this.InitializeVisualPlayerFromTimeline();
                            switch (uiData.FileChangeAction)
                            {
                                case FileChangeActionType.TutorOpened:
                                    // Bring desktop to front

                                    cApi.GotoDesktop();

                                    // If player was playing, good to go
                                    object postCommand = cApi.GetSessionProperty(CommonDataApi.SessionProperty.PlayerFilePostCommand);
                                    // Equals on the boxed value matches only if the session stored
                                    // a boxed TEventCallback. A boxed int with the same numeric
                                    // value would not be equal, and playback would not resume. Any
                                    // other FileChangeAction leaves the player as it is.
                                    if (postCommand != null && postCommand.Equals(TEventCallback.EEventCallbackStatePlay))
                                    {
                                        Logger.LoggerClient.Log.LogInformation("Student_main", " >> Setting Play for changed file");
                                        this.playerStart(playerActionType.play);
                                    }
                                    break;
                            }
                            break;
                        // The acknowledgement and popup removal come before savingDoneAction, and
                        // the annotation-exists states are refreshed last so that they reflect the
                        // saved file.
                        case TEventCallback.EEventCallbackSaved:
                            uiData.AckFileSaved = true;
                            SavingPopupRemove();
                            this.savingDoneAction();
                            this.InitializeAnnotationExistsStates();
                            break;
                        case TEventCallback.EEventCallbackStartChanged:
                            this.updateUiStartPosition();
                            break;
                        case TEventCallback.EEventCallbackEndChanged:
                            this.updateUiEndPosition();
                            break;
                        case TEventCallback.EEventCallbackPathLevel:
                            this.updateUiGraphData();
                            break;

                        // Recording and commentary recording states map to the program track and
                        // student track buttons respectively.
                        case TEventCallback.EEventCallbackRecording:
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Recording);
                            break;

                        case TEventCallback.EEventCallbackRecordingPause:
                            Logger.LoggerClient.Log.LogInformation("Student_main", "  > ProgramTrack Recording Pause");
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Paused);

                            // The three cached levels are reset to int.MinValue in all four pause
                            // and stop cases, for both recording tracks. The recording-start cases
                            // leave them untouched.
                            mCurrentPlayerMicLevel = int.MinValue;
                            mCurrentSpeakerLevel = int.MinValue;
                            mCurrentVoipMicLevel = int.MinValue;
                            break;

                        case TEventCallback.EEventCallbackRecordingStopped:
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Stopped);

                            mCurrentPlayerMicLevel = int.MinValue;
                            mCurrentSpeakerLevel = int.MinValue;
                            mCurrentVoipMicLevel = int.MinValue;
                            break;

                        case TEventCallback.EEventCallbackCommentaryRecording:
                            setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Recording);
                            break;

                        case TEventCallback.EEventCallbackCommentaryRecordingPause:
                            Logger.LoggerClient.Log.LogInformation("Student_main",
                                "  > StudentTrack Recording Pause");
                            setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Paused);

                            mCurrentPlayerMicLevel = int.MinValue;
                            mCurrentSpeakerLevel = int.MinValue;
                            mCurrentVoipMicLevel = int.MinValue;
                            break;

                        case TEventCallback.EEventCallbackCommentaryRecordingStopped:
                            setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Stopped);

                            mCurrentPlayerMicLevel = int.MinValue;
                            mCurrentSpeakerLevel = int.MinValue;
                            mCurrentVoipMicLevel = int.MinValue;
                            break;

                        // AudioCD and video DVD exclude each other: the CD state changes only
                        // while videoDvd is not enabled. TocChanged enables the CD and reads the
                        // track count, which must come back boxed as a long for the cast to
                        // succeed. TocRemoved disables it and leaves Tracks at its previous value.
                        case TEventCallback.EEventCallbackTocChanged:
                        case TEventCallback.EEventCallbackTocRemoved:
                            if (InThisModule(moduleFeatureTypes.AudioCD) && AudioCD != null && !videoDvd.Enabled)
                            {
                                // The CdOpen command, the disc button bitmaps and the enabled or
                                // disabled texts then follow the new Enabled value.
                                AudioCD.Enabled = (e.Event == TEventCallback.EEventCallbackTocChanged) ? true : false;
                                if (e.Event == TEventCallback.EEventCallbackTocChanged)
                                {
                                    AudioCD.Tracks = (long)cApi.GetAudioCompactDiskProperty(ConnectivityApi.AudioCompactDiscPropertyType.NumberOfTracks);
                                }
                                this.playerUI.SetCommand(PlayerControl.CommandType.CdOpen, AudioCD.Enabled);
                                updateButton(MainForm.discButton.AudioCD, MainForm.speakButtonUpdateType.Bitmaps);
                                loadEnabledDisabledTexts();
                            }
                            break;
                        case TEventCallback.EEventCallbackCdInserted:
                        case TEventCallback.EEventCallbackCdRemoved:
                            // Mirrors the CD case for the DVD: it applies only while AudioCD is
                            // not enabled. CdInserted enables the DVD and CdRemoved disables it.
                            if (InThisModule(moduleFeatureTypes.videoDvd) && videoDvd != null && !AudioCD.Enabled)
                            {
                                // [2012.11.08 MP4 File Support]
                                videoDvd.Enabled = (e.Event == TEventCallback.EEventCallbackCdInserted) ? true : false;
                                this.playerUI.SetCommand(PlayerControl.CommandType.CdOpen, videoDvd.Enabled);
                                updateButton(MainForm.discButton.DVD, MainForm.speakButtonUpdateType.Bitmaps);
                                loadEnabledDisabledTexts();
                            }
                            break;
                        // Plain playback and annotation playback share one handler, which shows
                        // Playing and marks Play as active.
                        case TEventCallback.EEventCallbackPlaying:
                        case TEventCallback.EEventCallbackAnnotationsPlaying:
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Playing);
                            this.playerUI.SetCommand(PlayerControl.CommandType.Play, true);
                            break;
                        case TEventCallback.EEventCallbackPaused:
                        case TEventCallback.EEventCallbackAnnotationsPaused:
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Paused);
                            break;
                        case TEventCallback.EEventCallbackStopped:
                        case TEventCallback.EEventCallbackAnnotationsStopped:
                            // Pause is set to false before Stop is set; the final call with no
                            // value then restores the play button.
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Stopped);
                            this.playerUI.SetCommand(PlayerControl.CommandType.Pause, false);
                            this.playerUI.SetCommand(PlayerControl.CommandType.Stop, true);
                            // The play button comes up; Play with a value would disable it.
                            this.playerUI.SetCommand(PlayerControl.CommandType.Pause);
                            break;
                        case TEventCallback.EEventCallbackCollecting:
                            // The current CD track number, which must come back boxed as a long,
                            // is turned into a file name. The displayed length is then refreshed
                            // for that file.
                            string s = RegistryReader.StudentConfiguration.MakeCDAudioFileName((long)cApi.GetAudioCompactDiskProperty(ConnectivityApi.AudioCompactDiscPropertyType.CurrentTrack));
                            uiData.CurrentFileName = s;
                            updateUiCurrentFileLength();
                            break;
                        // Any wait popup is removed first, so that the error is not hidden behind
                        // it.
                        case TEventCallback.EEventCallbackError:
                            // Clean off any pop-ups
                            removeWaitPopup();
                            // The error code comes back boxed as a long. It is unboxed to long,
                            // narrowed to int and cast to TError, so an unboxing of any other
                            // boxed type would throw.
                            TError pe = (TError)(int)(long)cApi.GetProperty(ConnectivityApi.PlayerPropertyType.Int, TProperty.EPlayerPropertyError);
                            string s2;
                            if (pe == TError.ENoError)
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", " " + pe.ToString());
                            }
                            else
                            {
                                s2 = getErrorText(pe);
                                // getErrorText returns null for codes that have no text of their
                                // own. The message is then built from the enum name, a line feed
                                // and the player's reason string.
                                if (s2 == null)
                                {

                                    s2 = pe.ToString() + uiData.LineFeed + (string)cApi.GetProperty(ConnectivityApi.PlayerPropertyType.String,
                                        TProperty.EPlayerPropertyReason);
                                }

                                Logger.LoggerClient.Log.LogInformation("Student_main", " " + s2);

                                errorFound(ErrorType.PlayerError, s2.ToString());
                                // Only the converted-file and file-type errors report an
                                // unsupported file. isConverted is true only for EConvertedFile,
                                // and the file name is read from the player.
                                if (pe == TError.EConvertedFile || pe == TError.EFileType)
                                {
                                    bool isConverted = (pe == TError.EConvertedFile);
                                    string standardFileName = (string)cApi.GetProperty(ConnectivityApi.PlayerPropertyType.String, TProperty.EPlayerPropertyFilename);
                                    notSupportedFileType(standardFileName, isConverted);
                                }

                                // A lock error sets the collect status to 4 (Completed), except
                                // during the ClassroomTalk and BackgroundReview activities, where
                                // the status is left unchanged.
                                if (pe == TError.ELock &&
                                    myActivity.SessionActivity != GUICommon.Enums.ActivityTypes.ClassroomTalk &&
                                    myActivity.SessionActivity != GUICommon.Enums.ActivityTypes.BackgroundReview)
                                {
                                    cApi.SetStmProperty(StmProperty.PlayerCollectStatus, 4);   // Completed
                                    removeWaitPopup();
                                }

                                // 1870 - Add flag
                                uiData.AckFileOpened = true;

                                // 1978
                                m_PreviousPlayerError = pe;
                            }
                            break;
                        // Opening the window state is closed first. The file name and length are
                        // reset to the localized default and to zero only if a file had been
                        // acknowledged as opened. The playerHandler reset and ClearPlayerState
                        // always run.
                        case TEventCallback.EEventCallbackClosed:
                            Logger.LoggerClient.Log.LogInformation("Student_main", "  ** EEventCallbackClosed");
                            actionCloseWindows();
                            if (uiData.AckFileOpened)
                            {
                                uiData.CurrentFileName = rm.GetString("defaultnewfilenameText");
                                uiData.CurrentFileLength = uiData.PlayerZeroLength;
                                removeWaitPopup();
                            }

                            if(playerHandler != null)
                            {
                                playerHandler.Reset();
                            }
                            ClearPlayerState();
                            break;
                    } // switch
                    // Runs after the main switch for every event. RecordReady stops text-to-speech
                    // and shows both track buttons as stopped; StatePlay sends a text-to-speech
                    // volume change.
                    switch (e.Event)
                    {
                        // [8.31] Enter State RecordReady
                        case TEventCallback.EEventCallbackStateRecordReady:
                            playerUI.SetCommand(PlayerControl.CommandType.TextToSpeechStop);
                            Logger.LoggerClient.Log.LogInformation("Student_main", "  > Player Stop");
                            setPlayerBitmap(PlayerControl.ControlType.ProgramTrackButton, MainForm.bitmapStatus.Stopped);
                            // Commentary track also stops.
                            setPlayerBitmap(PlayerControl.ControlType.StudentTrackButton, MainForm.bitmapStatus.Stopped);
                            break;
                        // [8.31] Enter State Play
                        case TEventCallback.EEventCallbackStatePlay:
                            playerUI.SetCommand(PlayerControl.CommandType.TextToSpeechVolumeChange);
                            break;
                    } // switch
                    // The feature property is requested asynchronously, and
                    // playerGetFeaturePropertyCallback receives the value.
                    switch (e.Event)
                    {
                        case TEventCallback.EEventCallbackFeatureProperty:
                            cApi.GetFeatureProperty(playerGetFeaturePropertyCallback, TProperty.EPlayerPropertyFeature);
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so a caller on another thread blocks until the form
        /// has been closed. Subtitles are re-enabled first in every case. exerciseFormCloseFlag
        /// makes any call that re-enters while a close is in progress do nothing, and it is cleared
        /// afterwards even when Close throws, because the exception is caught inside.
        /// </summary>
        private void CloseAndDisposeAndSaveOrNotSaveExerciseForm(bool Save=true)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new delegateCloseandDisposeExercise(CloseAndDisposeAndSaveOrNotSaveExerciseForm), new object[] { Save });
            }
            else
            {
                if (playerHandler != null)
                {
                    playerHandler.EnableSubtitles();
                }
                if (!exerciseFormCloseFlag)
                {
                    exerciseFormCloseFlag = true;
                    if (frmExercise != null && !frmExercise.IsDisposed)
                    {
                        try
                        {
                            // With Save false, the save-related handlers and FormClosed are
                            // detached before closing, so closing the form raises none of this
                            // form's save or closed handling.
                            if (!Save)
                            {
                                frmExercise.m_SaveRequest -= this.frmExercise_m_SaveRequest;
                                frmExercise.FormClosed -= this.frmExercise_FormClosed;
                                frmExercise.m_SavingStarted -= this.frmExercise_m_SavingStarted;
                                frmExercise.m_SavingInProgress -= this.frmExercise_m_SavingInProgress;
                                frmExercise.m_SavingFinished -= this.frmExercise_m_SavingFinished;
                                frmExercise.bClosing = true;
                            }
                            //just in case close was not called by the dynamic window
                            //the next line does not hurt otherwise as it is called in the Close method
                            if (frmExercise.GetType() == typeof(ContentWindow2.DynamicContentForm))
                            {
                                // The type check compares exact runtime types, so forms derived
                                // from DynamicContentForm do not take this path. The tutor is sent
                                // StudyWindowClosed with an empty payload.
                                frmExercise.bClosing = true;
                                cApi.SendMessage(GUIMessages.Message.MessageTypes.StudyWindowClosed, StateManagerApi.SendTargetType.Tutor, "");
                            }
                            frmExercise.Close();

                            // This is skipped if Close throws, in which case frmExercise keeps its
                            // reference until a later call.
                            frmExercise = null;
                        }
                        catch (Exception Ex)
                        {
                            Logger.LoggerClient.Log.LogError("Student_main", "Exception in CloseAndDisposeExerciseForm: " + Ex.ToString());
                        }
                    }
                    exerciseFormCloseFlag = false;
                }
            }
        }

        /// <summary>
        /// Closes and disposes the instructions-show form if it is still alive, and drops the
        /// reference. The InstructionsShow command is turned off even when there was no form to
        /// close.
        /// </summary>
        private void DisposeInstructionsShowForm()
        {
            if (frmInstructionsShow != null && !frmInstructionsShow.IsDisposed)
            {
                frmInstructionsShow.Close();
                frmInstructionsShow.Dispose();
                frmInstructionsShow = null;
            }
            this.playerUI.SetCommand(PlayerControl.CommandType.InstructionsShow, false);
        }

        /// <summary>
        /// Same teardown for frmInstructions. It turns off the same InstructionsShow command as
        /// DisposeInstructionsShowForm.
        /// </summary>
        private void DisposeInstructionsForm()
        {
            if (frmInstructions != null && !frmInstructions.IsDisposed)
            {
                frmInstructions.Close();
                frmInstructions.Dispose();
                frmInstructions = null;
            }
            this.playerUI.SetCommand(PlayerControl.CommandType.InstructionsShow, false);
        }
    }
}

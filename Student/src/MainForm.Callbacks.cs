/*
 * Handles the asynchronous results that the connectivity API (`cApi`) hands back for player, chat,
 * annotation, bookmark, audio device and feature-mask requests. Each callback receives a single
 * `object` and casts it to the type that its request produces. Most callbacks first move
 * themselves onto the form's UI thread and only then touch controls or `uiData`. The results flow
 * into `playerUI`, `chatUI`, `uiData` and `sM`, or into `errorFound` when a player operation
 * reports an error. Several callbacks scale positions against
 * `uiData.CurrentFileLengthMilliseconds`, so the file length reported by
 * `playerUpdateLengthCallback` must already be stored for those positions to reach the player
 * control.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;

using StudentApplication.Class;
using Logger;
using Log = Logger.LoggerClient.Log;
using NCommon;
using StudentApplication;
using GUICommon.Enums;

namespace StudentApplication
{
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
    {
        #region List of callback functions

        private void getChatParticipantsCallback(object returnValue)
        {

            // The API may call back on a worker thread. `BeginInvoke` re-posts this same method
            // with the same argument to the UI thread and returns at once, so the code below only
            // ever runs on the thread that owns the controls. Every callback here that uses this
            // check follows the same pattern.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.getChatParticipantsCallback), new object[] { returnValue });
                return;
            }

            // The result is expected to be a string array of participant names.
            string[] chatNames = (string[])returnValue;

            // In phone mode the chat participant list is left as it is; otherwise it is cleared
            // first, so the new names replace the old ones instead of being appended.
            if (uiData.ActiveChatMode != StudentApplication.Class.UserInterfaceData.ChatMode.Phone)
            {
                chatUI.ClearChatParticipants();
                chatUI.AddChatParticipantList(chatNames);
            }
        }

        private void getDiscussionParticipantsCallback(object returnValue)
        {

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.getDiscussionParticipantsCallback), new object[] { returnValue });
                return;
            }

            string[] discussionNames = (string[])returnValue;

            // A null or empty result is only logged, and the group members window keeps whatever
            // list it showed before.
            if (discussionNames == null || discussionNames.Length == 0)
            {
                Log.LogInformation(logIdPrefix + "_action", "MainForm getDiscussionParticipantsCallback: list is null or length is zero(0).");
                return;
            }
            // Each name is logged with its index before the whole list is handed to the group
            // members window.
            for (int i = 0; i < discussionNames.Length; i++)
            {
                Log.LogInformation(logIdPrefix + "_action", "MainForm getDiscussionParticipantsCallback " + i.ToString() + ")" + discussionNames[i].ToString());
            }
            groupMembersWindowUpdate(discussionNames);
        }

        private void updateUiEndPositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUiEndPositionCallback(this.updateUiEndPositionCallback), new object[] { returnValue });
                return;
            }
            // With no known file length the scaling below would divide by zero, so the end marker
            // is not updated until a length has been reported.
            if (uiData.CurrentFileLengthMilliseconds > 0)
            {
                long curEndPos = (long)returnValue;
                // The position is converted to a fraction of the file scaled to 100000. For
                // example, 30000 out of a 60000 ms file sends 30000 * 100000 / 60000 = 50000. The
                // multiplication is done in `long` before the division so that precision is not
                // lost.
                playerUI.SetCommand(PlayerControl.CommandType.EndPosition, curEndPos * (long)100000 / uiData.CurrentFileLengthMilliseconds);
            }
        }

        private void updateUiGraphDataCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<object>(this.updateUiGraphDataCallback), new object[] { returnValue });
                return;
            }

            // Graph data is applied only while the audio graph is shown; otherwise the result is
            // dropped.
            if (uiData.AudioGraphShowing)
            {
                ConnectivityApi.PlayerReturnValueEventArgs e = (ConnectivityApi.PlayerReturnValueEventArgs)returnValue;

                NCommon.TGraphData programData = e.ProgramTrack;
                // A zero period is only logged. The track is still passed on whenever its data
                // array is non-null.
                if (programData.iPeriod == 0)
                {
                    Log.LogError(logIdPrefix + "_error", "Program graph data length is zero!");
                }
                if (programData.iData != null)
                {
                    playerUI.SetProperty(PlayerControl.PropertyType.GraphDataProgram, (object)programData);
                }

                // The student track is checked and applied independently of the program track, so
                // one of them can update while the other does not.
                NCommon.TGraphData studentData = e.StudentTrack;
                if (studentData.iPeriod == 0)
                {
                    Log.LogError(logIdPrefix + "_error", "Student graph data length is zero!");
                }
                if (studentData.iData != null)
                {
                    playerUI.SetProperty(PlayerControl.PropertyType.GraphDataStudent, (object)studentData);
                }
            }
        }

        private void updateUiStartPositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateUiStartPositionCallback(this.updateUiStartPositionCallback), new object[] { returnValue });
                return;
            }
            // The start marker uses the same guard and 0–100000 scaling as the end marker.
            if (uiData.CurrentFileLengthMilliseconds > 0)
            {
                long curStartPos = (long)returnValue;
                playerUI.SetCommand(PlayerControl.CommandType.StartPosition, curStartPos * (long)100000 / uiData.CurrentFileLengthMilliseconds);
            }
        }

        private void playerUpdateLengthCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerUpdateLengthCallback(this.playerUpdateLengthCallback), new object[] { returnValue });
                return;
            }
            // Stored length is the divisor for the start, end and current-position scaling in the
            // other callbacks. The text form is kept alongside it for display.
            uiData.CurrentFileLengthMilliseconds = (long)returnValue;

            uiData.CurrentFileLength = longTimetoString(uiData.CurrentFileLengthMilliseconds);
        }

        private void playerStartCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStartCallback(this.playerStartCallback), new object[] { returnValue });
                return;
            }
            // The player reports its outcome as a `TError`; anything other than `ENoError` is
            // routed to `errorFound` with the matching error type.
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStart);
            }

        }

        private void playerStartSpeakCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStartSpeakCallback(this.playerStartSpeakCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;
            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStartSpeak);
            }
            // The file is marked as changed even when the start reported an error.
            sM.FileChanged = true;
        }

        private void playerStartRecordingCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStartRecordingCallback(this.playerStartRecordingCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;
            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStartRecording);

            }
            // As with speaking, the changed flag is set regardless of the error outcome.
            sM.FileChanged = true;
        }

        private void playerStopCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStopCallback(this.playerStopCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStop);
            }

        }

        private void playerStopSpeakCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStopSpeakCallback(this.playerStopSpeakCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStopSpeak);
            }

        }

        private void playerStopRecordingCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerStopRecordingCallback(this.playerStopRecordingCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerStopRecord);
            }
        }

        private void playerPauseCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerPauseCallback(this.playerPauseCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerPause);
            }
        }

        private void playerRecapCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new recapCallback(this.playerRecapCallback), new object[] { returnValue });
                return;
            }

            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerRecap);
            }
        }

        private void playerSetPositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new setPositionCallback(this.playerSetPositionCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerSetPosition);
            }
        }

        private void playerSetStartPositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerSetStartPositionCallback(this.playerSetStartPositionCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;
            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerSetStartPosition);
            }
        }
        private void playerSetEndPositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerSetEndPositionCallback(this.playerSetEndPositionCallback), new object[] { returnValue });
                return;
            }
            TError error = (TError)returnValue;

            if (error != TError.ENoError)
            {
                errorFound(ErrorType.PlayerSetEndPosition);
            }

        }

        /// <summary>
        /// This callback and the next one run on whatever thread delivers them and touch only the
        /// logger. A failure is logged and not reported through `errorFound`.
        /// </summary>
        private void addHtmlAnnotationCallback(object returnValue)
        {
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;

            if (e.Error != TError.ENoError)
            {
                Log.LogError(logIdPrefix + "_error", "Error deleteAllAnnotationsCallback this.cApi.DeleteAnnotations");
            }
        }

        private void addTextAnnotationCallback(object returnValue)
        {
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;

            if (e.Error != TError.ENoError)
            {
                Log.LogError(logIdPrefix + "_error", "Error deleteAllAnnotationsCallback this.cApi.DeleteAnnotations");
            }
        }

        private void deleteAllAnnotationsCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.deleteAllAnnotationsCallback), new object[] { returnValue });
                return;
            }
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;

            if (e.Error != TError.ENoError)
            {
                Log.LogError(logIdPrefix + "_error", "Error deleteAllAnnotationsCallback this.cApi.DeleteAnnotations");
            }
        }

        private void addAnnotationsCallback(object returnValue)
        {
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;
            // The opening popup stays up until the callback that arrives while the state is
            // `LastAdd`. That callback resets the state to `No` and removes the popup, whether or
            // not the add succeeded.
            if (cApi.addingAnnotations == ConnectivityApi.AddingAnnotationsState.LastAdd)
            {
                cApi.addingAnnotations = ConnectivityApi.AddingAnnotationsState.No;
                OpeningPopupRemove();
            }
            if (e.Error != TError.ENoError)
            {
                Log.LogError(logIdPrefix + "_error", "Error addAnnoattionsCallback this.cApi.AddAnnotations");
            }
        }

        private void deleteBookmarkAnnotationCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.deleteBookmarkAnnotationCallback), new object[] { returnValue });
                return;
            }
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;
            // On failure the bookmark stays in the player control; it is removed only after a
            // successful delete, using the index carried in the result.
            if (e.Error != TError.ENoError)
            {
                errorFound(ErrorType.DeleteBookmarkAnnotation);
                return;
            }

            playerUI.SetCommand(PlayerControl.CommandType.DeleteBookmark, e.Index);
        }

        private void renameBookmarkAnnotationCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.renameBookmarkAnnotationCallback), new object[] { returnValue });
                return;
            }
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;
            // On failure no create request is issued, so nothing further happens for this rename.
            if (e.Error != TError.ENoError)
            {
                errorFound(ErrorType.DeleteBookmarkAnnotation);
                return;
            }
            // We only add the new bookmark in lists when the bookmark annotation is successfully added.
            cApi.CreateBookmarkAnnotation(new Action<object>(this.createBookmarkAnnotationCallback), e.Index, e.IndexValue, e.Name);
        }

        /// <summary>
        /// This is the final step of both creating and renaming a bookmark. The player control
        /// gains the bookmark only after the API confirms it, and only then is the file flagged as
        /// changed.
        /// </summary>
        private void createBookmarkAnnotationCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(this.createBookmarkAnnotationCallback), new object[] { returnValue });
                return;
            }
            ConnectivityApi.AnnotationOperationEventArgs e = (ConnectivityApi.AnnotationOperationEventArgs)returnValue;
            if (e.Error != TError.ENoError)
            {
                errorFound(ErrorType.CreateBookmarkAnnotation);
                return;
            }

            playerUI.SetCommand(PlayerControl.CommandType.AddBookmark, e.Index, e.IndexValue, e.Name);

            sM.FileChanged = true;
        }

        // Callback for function cApi.PlayerGetPosition
        private void playerUpdatePositionCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerUpdatePositionCallback(this.playerUpdatePositionCallback), new object[] { returnValue });
                return;
            }

            // The result carries the position in the same units as the file length, which lets it
            // be scaled against `CurrentFileLengthMilliseconds` below.
            long currentPosition = ((ConnectivityApi.PlayerReturnValueEventArgs)returnValue).Position;

            // The position bar gets the 0–100000 fraction, or 0 when no length is known. The graph
            // gets the raw position, and only while it is shown. The position text always gets the
            // formatted time.
            playerUI.SetCommand(PlayerControl.CommandType.CurrentPosition,
                (uiData.CurrentFileLengthMilliseconds <= 0) ? 0 : currentPosition * (long)100000 / uiData.CurrentFileLengthMilliseconds);
            if (uiData.AudioGraphShowing)
            {
                playerUI.SetCommand(PlayerControl.CommandType.AudioGraphCurrentPosition, currentPosition);
            }
            playerUI.SetCommand(PlayerControl.CommandType.AudioGraphCurrentPositionText, longTimetoString(currentPosition));

            // `MixerMuteControl` runs only when the position has moved more than 1000 from the
            // last recorded position. For example, with `oldPosition` at 5000, positions from 4000
            // to 6000 are ignored, while 6001 updates `oldPosition` and calls it.
            if (currentPosition > oldPosition + 1000 || currentPosition < oldPosition - 1000)
            {
                oldPosition = currentPosition;
                MixerMuteControl();
            }

            // Visual player events
            if (OnPlayerPositionChanged != null)
            {
                OnPlayerPositionChanged(currentPosition);
            }

        }

        private void getOpenedFileNameCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new GetOpenedFileNameCallback(this.getOpenedFileNameCallback), new object[] { returnValue });
                return;
            }

            string returnStr = (string)returnValue;

            //If the opened file is a new file then nothing is returned from STPE
            if (returnStr == "")
            {
                // The empty name is replaced with a localized default name from the resource
                // manager.
                returnStr = rm.GetString("defaultnewfilenameText");
            }
            uiData.CurrentFileName = returnStr;

        }

        private void playerGetStreamWidthPropertyCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerGetFeaturePropertyCallback(this.playerGetStreamWidthPropertyCallback), new object[] { returnValue });
                return;
            }
            // The width result is cast, and nothing else is done with it here; the height callback
            // below behaves the same way.
            int streamWidth = (int)returnValue;
        }

        private void playerGetStreamHeightPropertyCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerGetFeaturePropertyCallback(this.playerGetStreamHeightPropertyCallback), new object[] { returnValue });
                return;
            }
            int streamHeight = (int)returnValue;
        }

        private void audioVerifyAudioDevicesCallback(object returnValue)
        {
            // The result is cast before the thread check, and the lambda passes the typed value
            // back in. Unlike the other callbacks, this one uses synchronous `Invoke`, so the
            // calling thread waits until the UI thread has finished the update.
            ConnectivityApi.VerifyAudioDevicesResult result = (ConnectivityApi.VerifyAudioDevicesResult)returnValue;
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(
                   () => audioVerifyAudioDevicesCallback(result)
                   ));
                return;
            }
            // Features are relaunched only when playback or capture availability differs from the
            // stored status. Line-in and loopback changes alone do not trigger it.
            bool recreateFeatureMask = false;
            //Verify if audio devices state changed.
            if (result.playbackOK != uiData.audioDeviceStatus.playbackOK ||
                result.captureOK != uiData.audioDeviceStatus.captureOK)
            {
                recreateFeatureMask = true;
            }
            // The new status is stored before the comparison result is used, so the next call
            // compares against this result.
            uiData.audioDeviceStatus = result;

            volumebar1.SetProperty(VolumeBarProperty.AudioStatus,
                result.playbackOK, result.captureOK);
            playerUI.SetProperty(PlayerControl.PropertyType.AudioDevicesStatus, result.captureOK);
            playerUI.SetProperty(PlayerControl.PropertyType.LineinStatus, result.lineinOK);
            playerUI.SetProperty(PlayerControl.PropertyType.LoopbackStatus, result.loopbackOK);
            phoneUI.SetAudioPlaybackDevice(result.playbackDeviceName);

            if (recreateFeatureMask)
                featureLaunch(uiData.FeatureSystem);

            // The warning balloon is shown on every call in which either device is missing, not
            // only when the status changes.
            if (result.playbackOK == false || result.captureOK == false)
            {
                // Displaying audio device notification
                StudentLocalization.Localization localization = new StudentLocalization.Localization();
                // A fresh localization object is built from the configured culture and the default
                // translation file. Each `GetString` call also supplies an English fallback text.
                localization.Culture = (String)myDataReader.Get(StudentApplication.Class.DataReader.ReaderDataType.Culture);
                localization.Init(defaultTranslationFile, Application.StartupPath);
                string message = "";
                // Message selection: playback present but capture missing gives the microphone
                // warning; capture present but playback missing gives the playback warning; any
                // other case that reaches here means both are missing.
                if (result.playbackOK == true && result.captureOK == false)
                    message = localization.GetString("CAPTURE_AUDIO_DEVICE_WARNING", "Microphone device for Study wasn't found. Check you audio device configuration.");
                else if (result.playbackOK == false && result.captureOK == true)
                    message = localization.GetString("PLAYBACK_AUDIO_DEVICE_WARNING", "Playback device for Study wasn't found. Check you audio device configuration.");
                else
                    message = localization.GetString("ALL_AUDIO_DEVICE_WARNING", "Playback and capture devices for Study weren't found. Check you audio device configuration.");
                notifyIcon1.BalloonTipTitle = this.Text;
                notifyIcon1.BalloonTipText = message;
                notifyIcon1.BalloonTipIcon = ToolTipIcon.Warning;
                // The balloon is requested for 15000 ms.
                notifyIcon1.ShowBalloonTip(15000);
            }

        }

        private void playerGetFeaturePropertyCallback(object returnValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PlayerGetFeaturePropertyCallback(this.playerGetFeaturePropertyCallback), new object[] { returnValue });
                return;
            }
            // The previous and new masks are logged as binary padded on the left to 12 characters,
            // followed by the decimal value. For example, a mask of 5 becomes "         101b
            // (5d)". A conversion failure is logged and then rethrown.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(null, 50);
            int iMask = (int)returnValue;
            string strarPrevMask = null;
            try
            {
                System.Globalization.NumberFormatInfo format = new System.Globalization.NumberFormatInfo();
                format.NumberDecimalDigits = 0;
                strarPrevMask = Convert.ToString(uiData.FeatureSystem, 2).PadLeft(12);
                strarPrevMask += "b (" + uiData.FeatureSystem.ToString(format) + "d)";
                sb.Append("MainForm playerGetFeaturePropertyCallback Previous mask:" + strarPrevMask);
            }
            catch
            {
                Log.LogError(logIdPrefix + "_error", "Log text conversion error:");
                throw;
            }
            Log.LogInformation(logIdPrefix + "_action", sb.ToString());

            strarPrevMask = null;
            sb = new System.Text.StringBuilder(null, 50);
            try
            {
                System.Globalization.NumberFormatInfo format = new System.Globalization.NumberFormatInfo();
                format.NumberDecimalDigits = 0;
                strarPrevMask = Convert.ToString(iMask, 2).PadLeft(12);
                strarPrevMask += "b (" + iMask.ToString(format) + "d)";
                sb.Append("MainForm playerGetFeaturePropertyCallback Feature  mask:" + strarPrevMask);
            }
            catch
            {
                Log.LogError(logIdPrefix + "_error", "Log text conversion error:");
                throw;
            }
            Log.LogInformation(logIdPrefix + "_action", sb.ToString());

            // `(x | m) & m` always equals `m`, so `FeaturePlayer` ends up holding exactly the new
            // mask. For example, x = 1010b and m = 0110b gives 1110b & 0110b = 0110b.
            uiData.FeaturePlayer = (uiData.FeaturePlayer | iMask) & iMask;
            // Features are launched from the new mask before the enabled/disabled texts are
            // reloaded.
            featureLaunch(iMask);
            loadEnabledDisabledTexts();
        }

        /// <summary>
        /// This function is the callback used by InitializeAnnotationExistsStates
        /// </summary>
        private void setAnnotationExistsStatesCallback(object returnValue)
        {
            // The result is passed straight through without a UI-thread check.
            InitializeAnnotationExistsStates((List<NCommon.IPlayerAnnotation>)returnValue);
        }

        /// <summary>
        /// This function is the callback used by InitializeVisualPlayerFromTimeline
        /// </summary>
        private void setVisualPlayerStateFromTimelineCallback(object returnValue)
        {
            InitializeVisualPlayerFromTimeline((List<NCommon.IPlayerAnnotation>)returnValue);
        }

        #endregion

        /// <summary>
        /// For the tutor player, " Student" is removed from the brand application name. The result
        /// is the brand name followed by the product name, without the install version.
        /// </summary>
        private string GetProductNameWithoutVersion()
        {
            string name = Brand.Brand.ApplicationName;
            if (IsTutorPlayer())
                name = name.Replace(" Student", "");

            return name + " " + getProductName();
        }
        private string GetProductName()
        {
            string name = Brand.Brand.ApplicationName;
            if (IsTutorPlayer())
                name = name.Replace(" Student", "");

            // The install version is appended and the whole string is trimmed, so an empty version
            // leaves no trailing space.
            return (name + " " + getProductName() + " " + uiData.InstallVersion).Trim();

        }

        private string GetProductVersion()
        {
            // The version is read from the file version resource of the executing assembly's file
            // on disk.
            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return fvi.FileVersion;
        }
    }
}

/*
 * Manages the main form's secondary windows: the wait popup, save and clear prompts, group
 * members, admin settings, profile, stream, homework, tutor selection, server query windows, and
 * the product-specific startup. Most dialogs follow one pattern: a field holds at most one
 * instance, a Show method creates it lazily, loads its texts, hooks its Closed and button events,
 * shows it and offsets it 30 pixels right and down from the main form. A matching Remove method
 * disposes it and clears the field, so the next Show builds a new one. Calls that may arrive from
 * other threads are marshalled to the UI thread with BeginInvoke before they touch any form.
 * Homework files are copied on thread-pool threads through an async delegate, and server discovery
 * runs on its own thread while a modal dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Data;

using BitmapBmpLibraryControl;

using StudentApplication.Class;
using StudentApplication.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using Microsoft.Win32;
using Brand;

using SYNEVELCommon;

using Logger;

namespace StudentApplication
{
    public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
    {
        /// <summary>
        /// Shows the shared wait popup, configured for the given operation. It creates the window
        /// on first use and later calls only reconfigure it.
        /// </summary>
        private void showWaitPopup(waitPopupType type)
        {
            // Off the UI thread, the call is queued with BeginInvoke and this invocation returns
            // at once, so the caller never waits for the popup.
            if (InvokeRequired)
            {
                BeginInvoke(new delegateshowWaitPopup(showWaitPopup), new object[] { type });
                return;
            }
            try
            {
                // The lock is shared with removeWaitPopup so showing and hiding never interleave.
                // If it cannot be taken within 500 ms, the request is logged and dropped, and the
                // popup stays as it was.
                if (!System.Threading.Monitor.TryEnter(lockObjectWaitPopup, 500))
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm showWaitPopup Monitor.TryEnter error.");
                    return;
                }
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm showWaitPopup" + ex.ToString());
                throw;
            }
            // The window is created once, at the main form's position with a 350 by 100 size, and
            // is reused. Its Disposed handler lets the field be reset elsewhere.
            if (frmWaitPopup == null)
            {
                frmWaitPopup = new WaitEventWindow(Location.X, Location.Y, 350, 100, styleGuide, bmpLibrary);
                frmWaitPopup.SetPropertyImage(WaitEventWindowProperty.Animation, bmpLibrary.GetImage(BitmapLibrary.Animation));
                frmWaitPopup.Disposed += new EventHandler(frmWaitPopup_Disposed);
                frmWaitPopup.AutoScaleMode = this.AutoScaleMode;
            }
            switch (type)
            {
                case waitPopupType.Open:
                    loadPopUpWindowTexts(PopUpWindowTypes.WaitOpeningPopup);
                    frmWaitPopup.SetPropertyImage(WaitEventWindowProperty.ActionImage, bmpLibrary.GetImage(BitmapLibrary.RecorderPlaying));
                    frmWaitPopup.Type = WaitEventWindowType.Open;
                    break;

                // Loading a subtitle has its own texts but reuses the Open window type and the
                // playing image.
                case waitPopupType.LoadSubtitle:
                    loadPopUpWindowTexts(PopUpWindowTypes.WaitSubtitleLoadPopup);
                    frmWaitPopup.SetPropertyImage(WaitEventWindowProperty.ActionImage, bmpLibrary.GetImage(BitmapLibrary.RecorderPlaying));
                    frmWaitPopup.Type = WaitEventWindowType.Open;
                    break;

                case waitPopupType.Save:
                    loadPopUpWindowTexts(PopUpWindowTypes.WaitSavingPopup);
                    frmWaitPopup.SetPropertyImage(WaitEventWindowProperty.ActionImage, bmpLibrary.GetImage(BitmapLibrary.RecorderRecording));
                    frmWaitPopup.Type = WaitEventWindowType.Save;
                    break;
                // A transfer reuses the saving texts and then replaces the main text with the
                // transfer-starting resource string.
                case waitPopupType.Transfer:
                    loadPopUpWindowTexts(PopUpWindowTypes.WaitSavingPopup);
                    frmWaitPopup.SetPropertyImage(WaitEventWindowProperty.ActionImage, bmpLibrary.GetImage(BitmapLibrary.RecorderRecording));
                    frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepTransferStarting"));
                    frmWaitPopup.Type = WaitEventWindowType.Transfer;
                    break;
            }

            // The popup is repositioned on every call against the main form's current bounds, so a
            // moved main form still gets a popup placed over it.
            frmWaitPopup.SetLocation(Location.X, Location.Y, Size.Width, Size.Height);

            LoggerClient.Log.LogInformation("Student_main", "Student -> frmWaitPopup.Show() called");

            // Only the transfer case prepares the popup without showing it.
            if (type != waitPopupType.Transfer)
                frmWaitPopup.Show();

            // The lock is released on the normal path here. An exception thrown between TryEnter
            // and this point would skip the release.
            try
            {
                System.Threading.Monitor.Exit(lockObjectWaitPopup);
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm showWaitPopup Monitor.Exit" + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Hides the wait popup without disposing it, so showWaitPopup can reuse the same window.
        /// </summary>
        private void removeWaitPopup()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionNoParametersCallback(removeWaitPopup));
                return;
            }
            try
            {
                // Uses the same 500 ms lock as showWaitPopup. On timeout the hide is skipped, and
                // the popup can stay visible until the next remove.
                if (!System.Threading.Monitor.TryEnter(lockObjectWaitPopup, 500))
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm removeWaitPopup Monitor.TryEnter error.");
                    return;
                }
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm showWaitPopup" + ex.ToString());
                throw;
            }
            if (frmWaitPopup != null)
            {
                // This method always reaches this point on the UI thread, so InvokeHideWaitPopup
                // hides the window directly instead of queueing a second call.
                InvokeHideWaitPopup();
            }
            try
            {
                System.Threading.Monitor.Exit(lockObjectWaitPopup);
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm removeWaitPopup Monitor.Exit" + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Hides the popup on the UI thread. It expects frmWaitPopup to be non-null, which
        /// removeWaitPopup checks before calling it.
        /// </summary>
        private void InvokeHideWaitPopup()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionNoParametersCallback(InvokeHideWaitPopup));
                return;
            }

            LoggerClient.Log.LogInformation("Student_main", "Student -> InvokeHideWaitPopup() called");
            frmWaitPopup.Hide();
        }

        /// <summary>
        /// Creates and shows the group member window only when none exists. A second call while it
        /// is open does nothing, so it does not bring the window forward.
        /// </summary>
        private void groupMembersWindowShow()
        {
            if (GroupMemberWindow == null)
            {

                GroupMemberWindow = new GroupMemberWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.GroupMembers);
                GroupMemberWindow.AutoScaleMode = this.AutoScaleMode;
                GroupMemberWindow.Show();
            }
        }

        /// <summary>
        /// Asks the connectivity API for the discussion group participants, but only while the
        /// window exists. The reply goes to getDiscussionParticipantsCallback.
        /// </summary>
        private void groupMembersWindowUpdateRequest()
        {
            if (GroupMemberWindow == null)
            {
                return;
            }
            cApi.GetParticipants(ConnectivityApi.MemberQueryType.DiscussionGroup, getDiscussionParticipantsCallback);
        }

        /// <summary>
        /// Pushes a list of user names into the open window. The call is ignored when the window
        /// has been removed.
        /// </summary>
        private void groupMembersWindowUpdate(string[] userNameList)
        {
            if (GroupMemberWindow == null)
            {
                return;
            }
            GroupMemberWindow.SetProperty(GMessageWindowProperty.GroupMemberNames, userNameList);
        }

        /// <summary>
        /// Disposing and nulling the field lets groupMembersWindowShow create a fresh window next
        /// time.
        /// </summary>
        private void groupMembersWindowRemove()
        {
            if (GroupMemberWindow == null)
            {
                return;
            }
            GroupMemberWindow.Dispose();
            GroupMemberWindow = null;
        }

        /// <summary>
        /// Returns true only when a save prompt was actually opened. Callers can then wait for its
        /// button event instead of carrying on at once.
        /// </summary>
        private bool doYouWantToSaveWindowShow()
        {
            bool doYouWantToSaveQueryStarted = false;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm doYouWantToSaveWindowShow");
            if (needSaveYesNoDialog())
            {
                frmDoYouWantToSave = new SaveQueryWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.DoYouWantToSave);
                frmDoYouWantToSave.SetProperty(WantSaveWindowProperty.Location, Location.X, Location.Y, Size.Width, Size.Height);
                frmDoYouWantToSave.Closed += new System.EventHandler(frmDoYouWantToSave_Closed);
                frmDoYouWantToSave.EventButton += new DoYouWantToSaveWindowEventHandler(frmDoYouWantToSave_EventButton);
                frmDoYouWantToSave.AutoScaleMode = this.AutoScaleMode;
                frmDoYouWantToSave.Show();
                // Location is set after Show, placing the prompt 30 pixels right and down from the
                // main form. For example, a main form at (100, 200) puts the prompt at (130, 230).
                frmDoYouWantToSave.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
                doYouWantToSaveQueryStarted = true;
            }
            return doYouWantToSaveQueryStarted;
        }

        /// <summary>
        /// A prompt is needed when the open subtitle view is live and has changes, or when the
        /// state manager reports a changed file. For example, a disposed subtitle view with an
        /// unchanged file gives false.
        /// </summary>
        private bool needSaveYesNoDialog()
        {
            bool dialogIsNeeded = false;
            if (SubtitleClient != null && SubtitleClient.View != null && !SubtitleClient.View.IsDisposed && SubtitleClient.HasChanged)
            {
                dialogIsNeeded = true;
            }
            if (dialogIsNeeded || sM.FileChanged)
            {
                // An open prompt blocks a second one. Even with changes, the prompt is needed only
                // if the current module supports saving.
                if (frmDoYouWantToSave == null)
                {
                    return InThisModule(moduleFeatureTypes.save);
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the save prompt so needSaveYesNoDialog can allow a new one.
        /// </summary>
        private void doYouWantToSaveWindowRemove()
        {
            if (frmDoYouWantToSave == null)
            {
                return;
            }
            frmDoYouWantToSave.Dispose();
            frmDoYouWantToSave = null;
        }

        /// <summary>
        /// Uses the same window class as the save prompt, with different texts and handlers. It
        /// returns true only when a new prompt was created and false if one is already open.
        /// </summary>
        private bool doYouWantToClearStudentTracksWindowShow()
        {
            bool doYouWantToClearStudentTracksQueryStarted = false;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm doYouWantToClearStudentTracksWindowShow");
            if (frmDoYouWantToClearStudentTracks == null)
            {
                frmDoYouWantToClearStudentTracks = new SaveQueryWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.DoYouWantToClearStudentTracks);
                frmDoYouWantToClearStudentTracks.SetProperty(WantSaveWindowProperty.Location, Location.X, Location.Y, Size.Width, Size.Height);
                frmDoYouWantToClearStudentTracks.Closed += new System.EventHandler(frmDoYouWantToClearStudentTracks_Closed);
                frmDoYouWantToClearStudentTracks.EventButton += new DoYouWantToSaveWindowEventHandler(frmDoYouWantToClearStudentTracks_EventButton);
                frmDoYouWantToClearStudentTracks.AutoScaleMode = this.AutoScaleMode;
                frmDoYouWantToClearStudentTracks.Show();
                frmDoYouWantToClearStudentTracks.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
                doYouWantToClearStudentTracksQueryStarted = true;
            }
            return doYouWantToClearStudentTracksQueryStarted;
        }

        /// <summary>
        /// Removal is null-guarded, so it is harmless when called twice, for example from both a
        /// button and a Closed handler.
        /// </summary>
        private void doYouWantToClearStudentTracksWindowRemove()
        {
            if (frmDoYouWantToClearStudentTracks != null)
            {
                frmDoYouWantToClearStudentTracks.Dispose();
                frmDoYouWantToClearStudentTracks = null;
            }
        }

        /// <summary>
        /// Needs both the style guide and the bitmap library. If either is null, no window is
        /// created and the call does nothing.
        /// </summary>
        private void profileSelectionWindowShow()
        {
            if (frmWmaProfileSelection == null)
            {
                if (styleGuide != null && bmpLibrary != null)
                {
                    frmWmaProfileSelection = new ProfileSelectionWindow(ref styleGuide, ref bmpLibrary);
                    loadPopUpWindowTexts(PopUpWindowTypes.WmaProfileSelection);
                    // The selectable profiles come from the connectivity API when the window is
                    // created. They are not refreshed while it stays open.
                    frmWmaProfileSelection.SetProperty(ProfileSelectionWindow.ProfileWindowProperty.SelectionData, cApi.GetWmaProfiles());
                    frmWmaProfileSelection.Icon = this.Icon;
                    frmWmaProfileSelection.Closed += new System.EventHandler(frmWmaProfileSelection_Closed);
                    frmWmaProfileSelection.EventButton += new ProfileSelectionWindow.ProfileSelectionWindowEventHandler(frmWmaProfileSelection_EventButton);
                    frmWmaProfileSelection.AutoScaleMode = this.AutoScaleMode;
                    frmWmaProfileSelection.Show();
                    frmWmaProfileSelection.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
                    // Switching TopMost on and then off raises the window above other windows
                    // without leaving it pinned on top.
                    frmWmaProfileSelection.TopMost = true;
                    frmWmaProfileSelection.TopMost = false;
                }
            }
        }

        private void profileSelectionWindowRemove()
        {
            if (frmWmaProfileSelection != null)
            {
                frmWmaProfileSelection.Dispose();
                frmWmaProfileSelection = null;
            }
        }

        /// <summary>
        /// Opens the testing window once. Its TestEvent is routed to frmTest_TestEvent until
        /// frmTest_Closed clears it.
        /// </summary>
        private void testingWindowShow()
        {
            if (frmTest == null)
            {
                frmTest = new TestingWindowControl();
                frmTest.AutoScaleMode = this.AutoScaleMode;
                frmTest.Closed += new System.EventHandler(frmTest_Closed);
                frmTest.TestEvent += new TestingWindowEventHandler(frmTest_TestEvent);
                frmTest.Show();
            }
        }

        private void testingWindowRemove()
        {
            if (frmTest != null)
            {
                frmTest.Dispose();
                frmTest = null;
            }
        }

        /// <summary>
        /// Opens the admin settings window, filled from stored settings, or brings an existing one
        /// to the front instead of opening a second one.
        /// </summary>
        private void adminSettingsWindowShow()
        {
            if (frmAdminSettings == null)
            {
                frmAdminSettings = new AdminSettingsWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.AdminSettings);
                // Without a data reader, the window opens with its default values.
                if (myDataReader != null)
                {
                    //ASettings: Set data behind buttons
                    //ASettings:1
                    bool addTypetAssociate = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.StartupFileAssociate, null));
                    // Convert.ToBoolean turns a null setting into false, so a missing association
                    // setting shows as unchecked.
                    frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.CheckedAssociate, addTypetAssociate);
                    //ASettings:2
                    bool addTypeTutorSelection = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.TutorSelection, null));
                    frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.CheckedTutorSelection, addTypeTutorSelection);
                    //ASettings:3
                    frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.ValueMyFiles, myDataReader.Get(DataReader.ReaderDataType.MyFilesDirectory, null));
                    //ASettings:4
                    frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.PrimaryContentVisible, uiData.ShowPrimaryContent);
                    // The content location is passed only when primary content is visible, so a
                    // hidden field is never filled.
                    if (uiData.ShowPrimaryContent)
                    {
                        frmAdminSettings.SetProperty(AdminSettingsWindow.AdminSettingsWindowPropertyType.PrimaryContentValue, uiData.ContentLocation);
                    }
                }
                frmAdminSettings.Icon = this.Icon;

                frmAdminSettings.AutoScaleMode = this.AutoScaleMode;
                frmAdminSettings.Closed += new System.EventHandler(frmAdminSettings_Closed);
                frmAdminSettings.EventButton += new AdminSettingsWindowEventHandler(frmAdminSettings_EventButton);
                // Owning the window keeps it above the main form and ties its minimizing and
                // closing to the main form. TopMost then mirrors the main form's current setting.
                frmAdminSettings.Owner = this;
                frmAdminSettings.Show();
                frmAdminSettings.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
                frmAdminSettings.TopMost = this.TopMost;
            }
            else
            {
                frmAdminSettings.BringToFront();
            }
        }

        /// <summary>
        /// Receives a playback volume result, possibly on another thread, and re-queues itself on
        /// the UI thread. It returns if the settings window has closed in the meantime.
        /// </summary>
        private void adminSettingsPlaybackVolumeCallback(object returnValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionCallback(adminSettingsPlaybackVolumeCallback), new object[] { returnValue });
                return;
            }
            if (frmAdminSettings == null)
            {
                return;
            }
            // The result is unboxed as an int. Any other type throws InvalidCastException here.
            int returnedValue = (int)returnValue;
        }

        /// <summary>
        /// Same marshalling and window check as the playback volume callback, for the microphone
        /// recording value.
        /// </summary>
        private void adminSettingsRecordingMicrophoneCallback(object returnValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionCallback(adminSettingsRecordingMicrophoneCallback), new object[] { returnValue });
                return;
            }
            if (frmAdminSettings == null)
            {
                return;
            }
            int returnedValue = (int)returnValue;
        }

        /// <summary>
        /// Same marshalling and window check, for the wave-out mix recording value.
        /// </summary>
        private void adminSettingsRecordingWaveOutMixCallback(object returnValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionCallback(adminSettingsRecordingWaveOutMixCallback), new object[] { returnValue });
                return;
            }
            if (frmAdminSettings == null)
            {
                return;
            }
            int returnedValue = (int)returnValue;
        }

        /// <summary>
        /// After disposing the window, readTopMost reapplies the stored top-most setting to the
        /// main form, since the admin window mirrored that flag while open.
        /// </summary>
        private void adminSettingsWindowRemove()
        {
            if (frmAdminSettings != null)
            {
                frmAdminSettings.Dispose();
                frmAdminSettings = null;
                readTopMost();
            }
        }

        /// <summary>
        /// Opens the whiteboard through the connectivity API. Nothing happens when the API has not
        /// been created.
        /// </summary>
        private void whiteBoardShow()
        {
            if (cApi != null)
            {
                cApi.WhiteBoardShow();
            }
        }

        /// <summary>
        /// Sets up the lite license mode. It clears the about-box license text, then sets the
        /// product title and tray text, switches to the lite UI and opens lite connectivity.
        /// </summary>
        private void licLeaseLiteLicense()
        {
            aboutLicenseText = "";
            if (aboutWindowControl != null)
            {
                aboutWindowControl.SetPropertyText(AboutWindowControlType.LicenseText, aboutLicenseText);
            }
            // This first tray text is replaced below by the full title.
            notifyIcon1.Text = getLiteRecorderNotifyIconText();
            SetTitleWindowText("Product", getLiteRecorderName(), false);
            string temp;
            temp = (string)Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.InstallVersion, null));
            // The title joins application name, product name and installed version with spaces,
            // and adds the postfix only when it is not null. For example, name N, product P,
            // version V and postfix X give "N P V X". A null postfix gives "N P V", because
            // concatenating null adds nothing.
            string title = Brand.Brand.ApplicationName + " " + getProductName() + " " + temp + (uiData.Postfix == null ? null : " " + uiData.Postfix);
            notifyIcon1.Text = title;
            switchToLiteUI();
            openLiteConnectivity();
        }

        /// <summary>
        /// Follows the same steps as the lite license setup with a different product name and tray
        /// text. It does not clear the about-box license text and also ends in the lite UI and lite
        /// connectivity.
        /// </summary>
        private void initBellavexVoiceNet()
        {
            notifyIcon1.Text = getSinclairAgentRecorderNotifyIconText();
            SetTitleWindowText("Product", getSinclairAgentRecorderName(), false);
            string temp = (string)Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.InstallVersion, null));
            string title = Brand.Brand.ApplicationName + " " + getProductName() + " " + temp + (uiData.Postfix == null ? null : " " + uiData.Postfix);
            notifyIcon1.Text = title;
            switchToLiteUI();
            openLiteConnectivity();
        }


        /// <summary>
        /// Follows the same title and tray steps with the primary product name, then also switches
        /// to the lite UI and opens lite connectivity.
        /// </summary>
        private void initPrimary()
        {
            notifyIcon1.Text = getPrimaryRecorderNotifyIconText();
            SetTitleWindowText("Product", getPrimaryRecorderName(), false);
            string temp;
            temp = (string)Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.InstallVersion, null));
            string title = Brand.Brand.ApplicationName + " " + getProductName() + " " + temp + (uiData.Postfix == null ? null : " " + uiData.Postfix);
            notifyIcon1.Text = title;
            switchToLiteUI();
            openLiteConnectivity();
        }

        /// <summary>
        /// Creates the stream name window once and hooks its events once. Later calls only show it
        /// again and reposition it.
        /// </summary>
        private void streamNameWindowShow()
        {
            if (frmOpenStreamWindow == null)
            {
                frmOpenStreamWindow = new StudentApplication.Forms.OpenStreamWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.OpenStreamWindow);
                frmOpenStreamWindow.EventButton += new StudentApplication.Forms.OpenStreamWindowEventHandler(frmOpenStreamWindow_EventButton);
                frmOpenStreamWindow.Closed += new System.EventHandler(frmOpenStreamWindow_Closed);
            }
            frmOpenStreamWindow.Icon = this.Icon;
            frmOpenStreamWindow.Show();
            frmOpenStreamWindow.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
        }

        private void streamNameWindowRemove()
        {
            if (frmOpenStreamWindow != null)
            {
                frmOpenStreamWindow.Dispose();
                frmOpenStreamWindow = null;
            }
        }

        /// <summary>
        /// On Apply with a name, the name becomes the startup file. StartupFile then runs
        /// synchronously on the UI thread through Invoke, so the stream is opened before the
        /// handler returns.
        /// </summary>
        private void frmOpenStreamWindow_EventButton(object sender, StudentApplication.Forms.OpenStreamWindowEventArgs e)
        {
            if (e.Event == StudentApplication.Forms.OpenStreamWindowEventType.ApplyButtonClicked)
            {
                if (e.StreamName != null)
                {
                    uiData.StartUpFile = e.StreamName;
                    this.Invoke(new StartupFileCallback(this.StartupFile));
                }
            }
        }

        /// <summary>
        /// Closing the window disposes it and clears the field, so the next show builds a new one.
        /// </summary>
        private void frmOpenStreamWindow_Closed(object sender, System.EventArgs e)
        {
            streamNameWindowRemove();
        }

        /// <summary>
        /// Resets the tracked window state to Normal before showing the homework return window. The
        /// window is created once, with its new-files event wired to
        /// frmHomeworkReturnWindow_NewFiles.
        /// </summary>
        private void homeworkReturnWindowShow()
        {
            windowState = FormWindowState.Normal;
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm homeworkReturnWindowShow");
            if (frmHomeworkReturnWindow == null)
            {
                frmHomeworkReturnWindow = new StudentApplication.Forms.HomeworkReturnWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.HomeworkReturnWindow);
                frmHomeworkReturnWindow.homeworkNewFile += new StudentApplication.Forms.HomeworkReturnWindow.HomeworkNewFile(frmHomeworkReturnWindow_NewFiles);
            }
            frmHomeworkReturnWindow.Show();
            frmHomeworkReturnWindow.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
        }

        /// <summary>
        /// Closes the window through its own CloseWindow rather than Dispose, then drops the
        /// reference.
        /// </summary>
        private void homeworkReturnWindowHide()
        {
            if (frmHomeworkReturnWindow != null)
            {
                frmHomeworkReturnWindow.CloseWindow();
                frmHomeworkReturnWindow = null;
            }
        }

        /// <summary>
        /// The tutor selection window opens only when this client is in the corridor and tutor
        /// selection is enabled. Either check failing is logged and ends the call.
        /// </summary>
        private void tutorSelectionWindowShow()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm tutorSelectionWindowShow");
            if (!AmIInCorridor())
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm tutorSelectionWindowShow: I'm not in corridor.");
                return;
            }
            if (!readTutorSelection())
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm tutorSelectionWindowShow: no tutor selection.");
                return;
            }
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm tutorSelectionWindowShow: tutor selection by student.");

            if (frmTutorSelectionWindow == null)
            {
                frmTutorSelectionWindow = new StudentApplication.Forms.TutorSelectionWindow(ref styleGuide, ref bmpLibrary);
                loadPopUpWindowTexts(PopUpWindowTypes.TutorSelectionWindow);
                frmTutorSelectionWindow.EventButton += new StudentApplication.Forms.TutorSelectionWindowEventHandler(frmTutorSelectionWindow_EventButton);
                frmTutorSelectionWindow.Closed += new System.EventHandler(frmTutorSelectionWindow_Closed);
                frmTutorSelectionWindow.Icon = this.Icon;
                // The classroom query runs only when the window is first created. The field is
                // already set at that point, so tutorSelectionQuery does send the all-classrooms
                // query.
                tutorSelectionQuery();
            }
            frmTutorSelectionWindow.Show();
            frmTutorSelectionWindow.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
        }

        /// <summary>
        /// Reports to the state manager whether the user picked a classroom. This is skipped while
        /// the tutor selection window is open, because its Closed handler sends the choice itself.
        /// </summary>
        private void studentSelectable()
        {
            if (cApi != null)
            {
                if (frmTutorSelectionWindow == null)
                {
                    cApi.SetStmProperty(StateManagerApi.StmProperty.UserMadeClassroomSelection, uiData.UserMadeClassroomSelection);
                }
            }
        }

        /// <summary>
        /// Gives each returned homework file a destination name of folder, user name, an optional
        /// counter and the file name. The counter rises until no file exists at that path, and each
        /// copy then starts asynchronously.
        /// </summary>
        private void frmHomeworkReturnWindow_NewFiles(ArrayList files)
        {
            string copyResult;
            string userName = cApi.GetUserProperty(CommonDataApi.UserProperty.Name).ToString();
            string suffix = "";
            int index = 0;
            foreach (HomeworkFile file in files)
            {
                index = 0;
                suffix = "";
                do
                {
                    if (index > 0)
                    {
                        suffix = "_" + index.ToString();
                    }
                    copyResult = uiData.HomeworkFolder + "\\" + userName + suffix + "_" + file.Name;
                    index++;
                } while (File.Exists(copyResult));
                // BeginInvoke runs HomeworkFileCopy on a thread-pool thread. The file object is
                // passed as the async state so the callback can update that file's status.
                new homeworkFileCopy(HomeworkFileCopy).BeginInvoke(file, copyResult, new AsyncCallback(HomeworkFileCopyCallback), file);
            }
        }

        /// <summary>
        /// Returns true when the copy or share transfer was started without error. It returns false
        /// when no homework share is known, or when the copy fails with an access or IO error.
        /// Other exception types propagate.
        /// </summary>
        private bool HomeworkFileCopy(HomeworkFile source, string destination)
        {
            try
            {
                // A destination under the homework collect share, compared case-insensitively, is
                // sent to the tutor's share by the connectivity API instead of being copied with
                // File.Copy.
                if (destination.ToUpperInvariant().StartsWith(SHARE_HOMEWORK_COLLECT.ToUpperInvariant()))
                {
                    string shareName = (string)cApi.GetMyStmProperty(HOMEWORK);
                    if (shareName != null && shareName.Length > 0)
                    {
                        // Recording the share name on the file tells HomeworkFileCopyCallback that
                        // delivery status comes from the share transfer, not from this method's
                        // return value.
                        source.ShareName = shareName;
                        currentFileUtilUser = CurrentFileUtilUser.Homework;
                        cApi.SendFileToTutorShare(source.FullName, shareName);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // File.Copy without overwrite throws IOException if the target appeared after
                    // the name was chosen. That case returns false.
                    File.Copy(source.FullName, destination);
                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the thread-pool thread when a copy finishes. It reads the file back from the
        /// async state and refreshes the homework window's file list.
        /// </summary>
        private void HomeworkFileCopyCallback(IAsyncResult result)
        {
            HomeworkFile file = (HomeworkFile)result.AsyncState;
            // An empty share name marks a plain file copy. Only then is the copy result read with
            // EndInvoke and turned into Delivered or Error. ShareName must not be null here.
            if (file.ShareName.Length == 0)
            {
                if (((homeworkFileCopy)((AsyncResult)result).AsyncDelegate).EndInvoke(result) == true)
                {
                    file.Status = HRFileStatus.Delivered;
                }
                else
                {
                    file.Status = HRFileStatus.Error;
                }
            }
            if (frmHomeworkReturnWindow != null)
            {
                frmHomeworkReturnWindow.SetCommand(HRControlType.UpdateFileareaListView);
            }
        }

        /// <summary>
        /// Sends the all-classrooms query only while the selection window exists. It also re-sends
        /// an earlier user classroom choice to the state manager, so a reopened window starts from
        /// the saved selection.
        /// </summary>
        private void tutorSelectionQuery()
        {
            if (cApi != null)
            {
                if (frmTutorSelectionWindow != null)
                {
                    cApi.STMQuery(ConnectivityApi.STMQueryType.AllClassrooms, allClassroomsQueryCallback);
                }
                if (uiData.UserMadeClassroomSelection)
                {
                    cApi.SetStmProperty(StateManagerApi.StmProperty.UserMadeClassroomSelection, uiData.UserMadeClassroomSelection);
                    cApi.SetStmProperty(StateManagerApi.StmProperty.UserWantedClassroom, uiData.UserClassroomSelection);
                }
            }
        }

        private void tutorSelectionWindowRemove()
        {
            if (frmTutorSelectionWindow != null)
            {
                frmTutorSelectionWindow.Dispose();
                frmTutorSelectionWindow = null;
            }
        }
        /// <summary>
        /// Apply records the chosen class in uiData but sends nothing yet. The choice reaches the
        /// state manager when the window closes.
        /// </summary>
        private void frmTutorSelectionWindow_EventButton(object sender, StudentApplication.Forms.TutorSelectionWindowEventArgs e)
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm frmTutorSelectionWindow_EventButton");
            if (e.Event == StudentApplication.Forms.TutorSelectionWindowEventType.ApplyButtonClicked)
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", " ApplyButtonClicked, clasroom:" + e.SelectedClassName);
                uiData.UserMadeClassroomSelection = true;
                uiData.UserClassroomSelection = (string)e.SelectedClassName;
            }
        }

        /// <summary>
        /// After disposing the window, a recorded choice with a non-null classroom name is sent as
        /// the wanted classroom.
        /// </summary>
        private void frmTutorSelectionWindow_Closed(object sender, System.EventArgs e)
        {
            tutorSelectionWindowRemove();
            if (uiData.UserMadeClassroomSelection && uiData.UserClassroomSelection != null)
            {
                cApi.SetStmProperty(StateManagerApi.StmProperty.UserWantedClassroom, uiData.UserClassroomSelection);
            }
        }

        /// <summary>
        /// Only marshals to the UI thread and logs. The query result is not read here.
        /// </summary>
        private void allClassroomsQueryCallback(object returnValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FunctionCallback(allClassroomsQueryCallback), new object[] { returnValue });
                return;
            }
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm allClassroomsQueryCallback.");
        }

        /// <summary>
        /// Shows a modal server dialog and blocks until it closes. It returns true and sets server
        /// only when the user confirms with OK, and leaves server unchanged otherwise.
        /// </summary>
        private bool liteConnectionQueryWindowShow(ref string server)
        {
            if (frmLiteQueryWindow == null)
            {
                frmLiteQueryWindow = new LiteServerQuery(ref styleGuide, ref bmpLibrary, StudentApplication.Forms.QueryWindowType.ServerName);
                loadPopUpWindowTexts(PopUpWindowTypes.LiteServerQueryWindow);
            }
            frmLiteQueryWindow.Icon = this.Icon;

            // In changeable-server mode, a background thread keeps refreshing the server list from
            // network discovery while the dialog is open. Otherwise a fixed list from
            // GetLiteServers is set once.
            if (uiData.LiteMode == LiteConnectionMode.ChangeableServer)
            {
                pollingForServers = true;
                threadServerPoller = new Thread(PollForServers);
                threadServerPoller.Start();
                // wait a little bit to give the server list time to populate
                Thread.Sleep(100);
            }
            else
            {
                frmLiteQueryWindow.SetProperty(StudentApplication.Forms.QueryWindowPropertyType.ServerList, GetLiteServers());
            }
            DialogResult result = frmLiteQueryWindow.ShowDialog();
            // The polling thread is stopped and joined after ShowDialog returns, so it ends before
            // the dialog's result is used.
            TerminateServerPollingThread();
            if (result == DialogResult.OK)
            {
                server = frmLiteQueryWindow.GetServer();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clearing the flag ends the polling loop at its next check. Join then waits, for up to
        /// about 500 ms of sleep plus one lookup, before the field is reset.
        /// </summary>
        private void TerminateServerPollingThread()
        {
            if (threadServerPoller != null)
            {
                pollingForServers = false;
                threadServerPoller.Join();
                threadServerPoller = null;
            }
        }

        /// <summary>
        /// Discovery loop run on the polling thread. Every 500 ms it copies the names of the found
        /// servers into the query window's server list until pollingForServers is cleared.
        /// </summary>
        private void PollForServers()
        {
            Roundabout.Finder f = new Roundabout.Finder();
            f.Run = true; //start beacon
            while (pollingForServers)
            {
                try
                {
                    // A new name list is built on each pass, so servers that have disappeared drop
                    // out of the dialog.
                    Roundabout.Finder.LookupItem[] items = f.GetServerList();
                    List<string> sl = new List<string>();
                    foreach (Roundabout.Finder.LookupItem i in items)
                    {
                        sl.Add(i.Name);
                    }
                    frmLiteQueryWindow.SetProperty(StudentApplication.Forms.QueryWindowPropertyType.ServerList, sl.ToArray());
                    System.Threading.Thread.Sleep(500);
                }
                catch
                {
                    //catch the closing window exception and exit thread nicely.
                    //note we can't just Abort() this thread because that causes an exception
                    //that will cause the form to close as well.
                    break;
                }
            }
            // The beacon is stopped whether the loop ended by the flag or by an exception. The 100
            // ms sleep gives the finder's own work time to wind down.
            f.Run = false; //stop beacon
            System.Threading.Thread.Sleep(100); //wait for thread to close in default timeout
            f = null;
        }

        /// <summary>
        /// The window type is fixed when the window is created. A later call with a different type
        /// reuses the existing window until queryWindowRemove clears it. Server name and server
        /// connect share the same texts.
        /// </summary>
        private void queryWindowShow(StudentApplication.Forms.QueryWindowType type)
        {
            if (frmQueryWindow == null)
            {
                switch (type)
                {
                    case StudentApplication.Forms.QueryWindowType.ServerName:
                        frmQueryWindow = new StudentApplication.Forms.QueryWindow(ref styleGuide, ref bmpLibrary, StudentApplication.Forms.QueryWindowType.ServerName);
                        loadPopUpWindowTexts(PopUpWindowTypes.ServerQueryWindow);
                        break;
                    case StudentApplication.Forms.QueryWindowType.ServerChange:
                        frmQueryWindow = new StudentApplication.Forms.QueryWindow(ref styleGuide, ref bmpLibrary, StudentApplication.Forms.QueryWindowType.ServerChange);
                        loadPopUpWindowTexts(PopUpWindowTypes.ServerChangeWindow);
                        break;
                    case StudentApplication.Forms.QueryWindowType.ServerConnect:
                        frmQueryWindow = new StudentApplication.Forms.QueryWindow(ref styleGuide, ref bmpLibrary, StudentApplication.Forms.QueryWindowType.ServerConnect);
                        loadPopUpWindowTexts(PopUpWindowTypes.ServerQueryWindow);
                        break;
                }
                frmQueryWindow.EventButton += new StudentApplication.Forms.QueryWindowEventHandler(frmQueryWindow_EventButton);
                frmQueryWindow.Closed += new System.EventHandler(frmQueryWindow_Closed);
            }
            frmQueryWindow.Icon = this.Icon;
            frmQueryWindow.Show();
            frmQueryWindow.Location = new Point(this.Location.X + 30, this.Location.Y + 30);
        }

        private void queryWindowRemove()
        {
            if (frmQueryWindow != null)
            {
                frmQueryWindow.Dispose();
                frmQueryWindow = null;
            }
        }

        /// <summary>
        /// Apply on a server-name query saves the server and opens connectivity. Apply on a
        /// server-change query with a new name restarts the application against that server.
        /// </summary>
        private void frmQueryWindow_EventButton(object sender, StudentApplication.Forms.QueryWindowEventArgs e)
        {
            if (e.Event == StudentApplication.Forms.QueryWindowEventType.ApplyButtonClicked)
            {
                if (e.Type == StudentApplication.Forms.QueryWindowType.ServerName)
                {
                    writeServer(Convert.ToString(e.Parameter));
                    openConnectivity();
                }
                if (e.Type == StudentApplication.Forms.QueryWindowType.ServerChange)
                {
                    string oldServerName = readServer();
                    string newServerName = Convert.ToString(e.Parameter);
                    // When the name is unchanged, nothing happens: the current connection stays
                    // and no restart occurs.
                    if (newServerName != oldServerName)
                    {
                        //we need to take a different approach to connect to the new instance:
                        //1. save the servername to the settings
                        //2. trigger a new instance of us running an applicationcontext
                        // to cleanup/dispose the old instance
                        //3. start a new instance of the connectivity api
                        try
                        {
                            writeServer(newServerName);
                            // The new server name is also written to the ServerName value under
                            // the browser control key in HKEY_LOCAL_MACHINE. Opening it for
                            // writing needs rights to that hive, and a failure is logged and
                            // rethrown.
                            RegistryKey myKeyMS_VLC_TransparentWindow = Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\Browser Control", true);
                            myKeyMS_VLC_TransparentWindow.SetValue("ServerName", newServerName);
                            myKeyMS_VLC_TransparentWindow.Close();
                        }
                        catch (Exception ex)
                        {
                            LoggerClient.Log.LogError("Student_main", "!! Instance replace: failed to write the address to settings");
                            LoggerClient.Log.LogError("Student_main", ex.Message);
                            throw;
                        }
                        try
                        {
                            //much faster than waiting for the Student app to terminate
                            //since we may be stuck waiting for VLC to shut down
                            cApi.Close();
                            cApi = null;
                            LoggerClient.Log.LogInformation("trigger instance replace ");
                            Process.Start(Application.ExecutablePath, "/REPLACE");
                            Application.Exit();
                        }
                        catch (Exception ex)
                        {
                            LoggerClient.Log.LogError("Student_main", "!! Instance replace: failed to start new instance");
                            LoggerClient.Log.LogError("Student_main", ex.Message);
                            throw;
                        }
                    }
                }
            }
            else if (e.Type == StudentApplication.Forms.QueryWindowType.ServerConnect)
            {
                menuConnectTo.Enabled = true;
            }
        }

        /// <summary>
        /// Closing disposes the query window and clears the field, so the next queryWindowShow
        /// builds a window of the requested type.
        /// </summary>
        private void frmQueryWindow_Closed(object sender, System.EventArgs e)
        {
            queryWindowRemove();
        }
    }
}

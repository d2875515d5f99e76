/*
 * Controls the main form's visibility, its secondary windows and application exit, and decides for
 * each product and module which player features are shown. Hiding and showing go through a
 * mutex-guarded path that also reports the hidden state through cApi. Hiding first starts a new
 * file and closes every open secondary form; showing moves the window back onto its screen and
 * brings it and any exercise form to the front. InThisModule works out each feature's availability
 * from the product ID, the module bit flags, the player's filter capabilities and registry
 * settings. ModuleUiActivate pushes those answers into the player control, volume bar and menus,
 * and ProductUiActivate runs it after writing the product name. Exit is marshalled to the UI
 * thread, can be vetoed, and releases the license and closes windows before the form closes.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using System.ServiceModel;
using Subtitle;

using NCommon;
using PlayerControl;
using ButtonControl;
using SliderControl;
using ButtonToggleControl;


using MixerControl;
using SubtitleEditor;
using InterpretingControl;

using Logger;
using Brand;
using GUICommon;
using StudentApplication.Forms;
using StudentApplication.Class;
using Microsoft.Win32;

#endregion

namespace StudentApplication
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm : LockNotificationForm, PlayerInterface
    {
        /// <summary>
        /// Lets actionApplicationExit re-post itself to the UI thread through BeginInvoke when it
        /// is called from another thread.
        /// </summary>
        delegate void actionApplicationExit_Delegate();

        /// <summary>
        /// Switches the form between hidden (val true) and shown (val false) while holding
        /// isHiddenPropertyAccessKey. The window change and the status report to cApi therefore run
        /// as one unit and do not interleave with HideStudentMain, which takes the same mutex.
        /// updateStmProperty is passed through unchanged and only decides whether the hidden status
        /// is also stored; the user-interface status is sent either way.
        /// </summary>
        private void toggleHidden(bool val, bool updateStmProperty)
        {
            isHiddenPropertyAccessKey.WaitOne();
            if (val)
            {
                actionHide(); // start with GUI hidden
            }
            else
            {
                actionShow(); // start with GUI visible
            }
            // Reported after the window change, so the status sent matches the state the form has
            // just reached.
            toggleStmHiddenProperty(val, updateStmProperty);
            isHiddenPropertyAccessKey.ReleaseMutex();
        }

        // Hide application

        private void HideStudentMain()
        {
            // Hides the main form without the checks and cleanup of actionHide. It acts even when
            // the form is already invisible, leaves any open file and the child forms as they are,
            // and always sends the hidden status with updateStmProperty set to true.
            LoggerClient.Log.LogInformation("Student_main", "HideStudentMain() hiding main form");
            isHiddenPropertyAccessKey.WaitOne();
            this.Visible = false;
            this.Hide();
            // The tray icon stays as the way back to the form while the form is hidden.
            notifyIcon1.Visible = true;
            toggleStmHiddenProperty(true, true);
            isHiddenPropertyAccessKey.ReleaseMutex();
        }

        /// <summary>
        /// Does nothing until cApi exists. SetHiddenStatus is only called when updateStmProperty is
        /// true, so a caller can refresh the user-interface status without changing the stored
        /// hidden flag. SetUserInterfaceStatus always receives the same val that was passed in.
        /// </summary>
        private void toggleStmHiddenProperty(bool val, bool updateStmProperty)
        {
            if (cApi != null)
            {
                if (updateStmProperty)
                {
                    cApi.SetHiddenStatus(val);
                }
                cApi.SetUserInterfaceStatus(ConnectivityApi.UserInterfaceStatusType.Visible, val);
            }
        }

 
        private void actionHide()
        {
            // Only acts on a visible form, so repeated calls after the first do nothing. The order
            // matters: action_newfile runs while the form is still up, then all secondary windows
            // are closed, and only after that is the form hidden and the tray icon shown.
            LoggerClient.Log.LogInformation("Student_main", "actionHide() hiding application");
            if (this.Visible)
            {
                action_newfile();
                actionCloseWindows();
                this.Visible = false;
                this.Hide();
                notifyIcon1.Visible = true;
            }
        }

        #region [enableWindows]
        private void actionEnableWindows()
        {
            // Re-enables every secondary form that currently exists and mirrors
            // actionDisableWindows member for member. Null fields are skipped, so the method can
            // run whether or not each form was ever opened.
            LoggerClient.Log.LogInformation("Student_main", "actionDisableWindows() Enabling open forms");

            if (this.frmStudentMessage != null)
                this.frmStudentMessage.Enabled = true;
            if (this.frmTutorMessage != null)
                this.frmTutorMessage.Enabled = true;
            if (this.settingsControlWindow != null)
                this.settingsControlWindow.Enabled = true;
            if (this.BookmarkNameWindowControl != null)
                this.BookmarkNameWindowControl.Enabled = true;
            if (this.aboutWindowControl != null)
                this.aboutWindowControl.Enabled = true;
            // Personal data windows are held in a collection of dialogs. Entries that are null or
            // already disposed are skipped, so only live dialogs are touched.
            if (this.frmPersonaldataList != null)
            {   foreach (PersonalDataWindow dlg in frmPersonaldataList.Values)
                {   if ((dlg != null)&&(!dlg.IsDisposed))
                        dlg.Enabled = true;
                }
            }
            if (this.GroupMemberWindow != null)
                this.GroupMemberWindow.Enabled = true;
            if (this.frmDoYouWantToSave != null)
                frmDoYouWantToSave.Enabled = true;
            if (this.frmDoYouWantToClearStudentTracks != null)
                frmDoYouWantToClearStudentTracks.Enabled = true;
            if (this.frmAdminSettings != null)
                frmAdminSettings.Enabled = true;
            if (this.frmTutorSelectionWindow != null)
                frmTutorSelectionWindow.Enabled = true;

            //Toolbar update icon
            if(notifyUpdateIcon != null)
            {
                // The update tray icon is disposed here and its field set to null, so after this
                // call it no longer exists and later null checks skip it.
                notifyUpdateIcon.Visible = true;
                notifyUpdateIcon.Dispose();
                notifyUpdateIcon = null;
            }

            //Subtitle player window
            if (SubtitleClient != null)
                SubtitleClient.Enabled = true;

            // The exercise form is switched through its FormEnabled property rather than through
            // Enabled.
            if (frmExercise != null)
                frmExercise.FormEnabled = true;

            //Instruction forms
            if (frmInstructions != null)
                frmInstructions.Enabled = true;

            if (frmInstructionsShow != null)
                frmInstructionsShow.Enabled = true;
        }
        #endregion

        #region [disableWindows]
        private void actionDisableWindows()
        {
            // Counterpart of actionEnableWindows: it disables each existing secondary form,
            // checking every field for null first. Calling disable and then enable returns each
            // form that still exists to the enabled state.
            LoggerClient.Log.LogInformation("Student_main", "actionDisableWindows() Disabling open forms");

            if (this.frmStudentMessage != null)
                this.frmStudentMessage.Enabled = false;
            if (this.frmTutorMessage != null)
                this.frmTutorMessage.Enabled = false;
            if (this.settingsControlWindow != null)
                this.settingsControlWindow.Enabled = false;
            if (this.BookmarkNameWindowControl != null)
                this.BookmarkNameWindowControl.Enabled = false;
            if (this.aboutWindowControl != null)
                this.aboutWindowControl.Enabled = false;

            // Unlike the enable path, the collection itself is not null-checked here, so
            // frmPersonaldataList must already exist when this method runs.
            foreach (PersonalDataWindow dlg in frmPersonaldataList.Values)
            {   if ((dlg != null)&&(!dlg.IsDisposed))
                    dlg.Enabled = false; 
            }
            if (this.GroupMemberWindow != null)
                this.GroupMemberWindow.Enabled = false;
            if (this.frmDoYouWantToSave != null)
                frmDoYouWantToSave.Enabled = false;
            if (this.frmDoYouWantToClearStudentTracks != null)
                frmDoYouWantToClearStudentTracks.Enabled = false;
            if (this.frmAdminSettings != null)
                frmAdminSettings.Enabled = false;
            if (this.frmTutorSelectionWindow != null)
                frmTutorSelectionWindow.Enabled = false;

            //Toolbar update icon
            if(notifyUpdateIcon != null)            
            {
                // The update icon is hidden, disposed and cleared, so it does not come back when
                // the forms are re-enabled later.
                notifyUpdateIcon.Visible = false;
                notifyUpdateIcon.Dispose();
                notifyUpdateIcon = null;
            }
       
            //Subtitle Client window
            if (SubtitleClient != null)
                SubtitleClient.Enabled = false;

            //Exercise form
            if (frmExercise != null)
                frmExercise.FormEnabled = false;
            

            //Instruction forms
            if (frmInstructions != null)
                frmInstructions.Enabled = false;
             
            if (frmInstructionsShow != null)
               frmInstructionsShow.Enabled = false;
        }
        #endregion

        #region [close windows]

        private void actionCloseWindows()
        {
            // Closes every secondary window through its own remove helper, each one only when its
            // form exists. personaldataWindowRemoveAll runs unconditionally and handles the whole
            // set of personal data windows. actionHide, actionApplicationExit and
            // actionApplicationExitContinue all call this before the main form goes away.
            LoggerClient.Log.LogInformation("Student_main", "actionCloseWindows() closing open forms");
            
            // close message window
            if (this.frmStudentMessage != null)
                messageWindowToTutorRemove();
            // close tutor message window
            if (this.frmTutorMessage != null)
                frmTutorMessagedowRemove();
            // close settings window
            if (this.settingsControlWindow != null) 
                settingsWindowRemove();
            // close name bookmarks window
            if (this.BookmarkNameWindowControl != null)
                bookmarkNameWindowRemove();
            // close about window
            if (this.aboutWindowControl != null)
                aboutWindowRemove();
            // close personal data windows
            personaldataWindowRemoveAll();
             // close group members window
            if (this.GroupMemberWindow != null)
                groupMembersWindowRemove();
            // close save query window
            if (this.frmDoYouWantToSave != null)
                doYouWantToSaveWindowRemove();
            // close save query window
            if (this.frmDoYouWantToClearStudentTracks != null)
                doYouWantToClearStudentTracksWindowRemove();
            // close admin settings window
            if (this.frmAdminSettings != null)
                adminSettingsWindowRemove();
            // close tutor selection window
            if (this.frmTutorSelectionWindow != null)
                tutorSelectionWindowRemove();

            //toolbar update icon
            if(this.notifyUpdateIcon != null)
            {
                // The update icon is disposed in the same way as in the enable and disable paths.
                notifyUpdateIcon.Visible = false;
                notifyUpdateIcon.Dispose();
                notifyUpdateIcon = null;
            }

            //Close subtitle display
            if (SubtitleClient != null)
            {
                // Closed with false and the reference dropped, so later null checks in this class
                // skip the subtitle window.
                SubtitleClient.Close(false);
                SubtitleClient = null;
            }

            // The exercise form is closed and disposed with false passed as the argument, and then
            // both instruction forms are disposed.
            CloseAndDisposeAndSaveOrNotSaveExerciseForm(false);

            DisposeInstructionsForm();
            DisposeInstructionsShowForm();
        }

        #endregion

        // Show application

        private void actionShow()
        {
            // Shows the form and forces it to the foreground. When the form's location lies
            // outside the working area of the screen it is on, the form is first moved to that
            // area's top-left corner. Example: working area from (0,0) to (1920,1040) and location
            // (2500,100) → the location becomes (0,0).
            LoggerClient.Log.LogInformation("Student_main", "actionShow() bringing up main form");
            if (!this.Visible)
            {
                Screen screen = Screen.FromControl(this);
                if (!screen.WorkingArea.Contains(this.Location))
                    this.Location = screen.WorkingArea.Location;

                this.Visible = true;
                this.Show();
            }

            // The exercise form is shown and restored to normal size. Any exception from this is
            // swallowed, so the main form still comes forward.
            try
            {
                if (frmExercise != null)
                {
                    frmExercise.Show();
                    frmExercise.WindowState = FormWindowState.Normal;
                }
            }
            catch
            {
            }
            if (cApi != null)
                cApi.GotoDesktop(); // toggle STM form "on top" property
            // windowState, written in lower case, is a separate field that is set to Normal before
            // the form's real WindowState changes.
            this.windowState = System.Windows.Forms.FormWindowState.Normal;
            this.Focus();
            this.BringToFront(); //returns to Desktop
            // Minimizing, showing and restoring again forces the window to be restored and
            // activated, even when it was already in the normal state behind other windows.
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Show();
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
        }


        private void actionApplicationExit()
        {
            // Can be called from any thread. Off the UI thread it re-queues itself with
            // BeginInvoke and returns at once, so the calling thread does not wait for the exit to
            // finish.
            if (this.InvokeRequired)
            {
                BeginInvoke(new actionApplicationExit_Delegate(actionApplicationExit));
                return;
            }

            // stopWatch is restarted so the exit sequence is timed from this point.
            stopWatch.Restart();
            Trace.WriteLine("EXIT SEQUENCE START");
            LoggerClient.Log.LogInformation(logIdPrefix+"_action", "MainForm actionApplicationExit()");
            // IsExitPermitted can veto the exit. When it does, nothing has been hidden, closed or
            // released yet, and the application keeps running unchanged.
            if (!IsExitPermitted(CloseReason.UserClosing))
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm actionApplicationExit - Exit not approved, returning");
                return;
            }
            // The form is hidden before cleanup, so the steps below run with no visible main
            // window.
            this.Hide();

            // When a My Files file is open, the player is told to start a new file immediately,
            // and MyFilesFileNewFile records that a new file was started.
            if (uiData.MyFilesFileOpened == true)
            {
                if (cApi != null)
                {
                    cApi.PlayerImmediateNewFile();
                }
                uiData.MyFilesFileNewFile = true;
            }

            // The license is released before the windows and the form are closed. Application.Exit
            // follows Close so the message loop ends as well.
            this.licReleaseLicense();

            actionCloseWindows();

            // phoneUI is disposed without a null check, so it must exist by the time the exit
            // runs.
            phoneUI.Dispose();

            Close();
            Application.Exit();
        }

        private void actionApplicationExitContinue()
        {
            // A shorter exit path with no permission check, no license release and no file
            // handling. It only closes the secondary windows, the form and the application.
            LoggerClient.Log.LogInformation(logIdPrefix+"_action", "MainForm actionApplicationExitContinue()");
            actionCloseWindows();
            Close();
            Application.Exit();
        }


        private System.Drawing.Image GetBrandData(Brand.BrandPropertyType index)
        {
            // Returns the image myBrand holds for the given property; this method adds no caching
            // and no fallback.
            return myBrand.GetObject(index);
        }


        #region [method] GetLocalizedString

        private string GetLocalizedString(string id, string defaultstr)
        {
            // Falls back to defaultstr both when rm is null and when the id is not found. Example:
            // an id missing from the resources → GetString returns null → defaultstr is returned.
            if (rm == null)
            {
                return defaultstr;
            }
            string s = rm.GetString(id);
            if (s != null)
            {
                return s;
            }
            else
            {
                return defaultstr;
            }
        }
        #endregion

        #region [Ui Activate Methods - product, module, language, processes]

        private string getProductName()
        {
            // Maps uiData.ProductID to a localized product label used in the about text and the
            // notify icon text. StudyClassroom and StudyHomework give an empty string. Unlisted
            // IDs, and SinclariPlayer when IsTutorPlayer is false, leave sName null. String
            // concatenation turns null into empty text, but a direct caller must allow for null.
            // Unlike GetLocalizedString, this method calls rm without a null check.
            string sName = null;
            switch (this.uiData.ProductID)
            {
                case GUICommon.Enums.ProductID.StudyClassroom:
                case GUICommon.Enums.ProductID.StudyHomework:
                    sName = "";
                    break;
                case GUICommon.Enums.ProductID.Study500:
                case GUICommon.Enums.ProductID.StudyLite:    // same picture as Study500
                    sName = rm.GetString("_500Text");
                    break;
                case GUICommon.Enums.ProductID.Study700:
                    sName = rm.GetString("_700Text");
                    break;
                case GUICommon.Enums.ProductID.Study1100:
                    sName = rm.GetString("_1100Text");
                    break;
                case GUICommon.Enums.ProductID.Study1200:
                    sName = rm.GetString("_1200Text");
                    break;
                case GUICommon.Enums.ProductID.Study1280:
                    sName = rm.GetString("_1280Text");
                    break;
                case GUICommon.Enums.ProductID.SinclariPlayer:
                    if (IsTutorPlayer())
                    {
                        sName = rm.GetString("_TutorPlayerText");
                    }
                    break;
                case GUICommon.Enums.ProductID.StudyPrimary:
                    sName = rm.GetString("_Primary");
                    break;
                case GUICommon.Enums.ProductID.StudyAgent:
                    sName = rm.GetString("_Agent");
                    break;
                default:
                    break;
            }
            return sName;
        }

        private string getSinclairAgentRecorderNotifyIconText()
        {
            // Builds "Agent <version> <postfix>". Convert.ToString turns a null install version
            // into an empty string, so the result then holds two adjacent spaces instead of
            // causing an exception.
            string sVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
            return getSinclairAgentRecorderName() + " " + sVersion + " " + uiData.Postfix;
        }

        private string getPrimaryRecorderNotifyIconText()
        {
            // Same format as the Agent text, using the primary recorder name.
            string sVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
            return getPrimaryRecorderName() + " " + sVersion + " " + uiData.Postfix;
        }

        private string getLiteRecorderNotifyIconText()
        {
            // Same format again, using the lite recorder name.
            string sVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
            return getLiteRecorderName() + " " + sVersion + " " + uiData.Postfix;
        }

        private string getSinclairAgentRecorderName()
        {
            return "Agent";
        }

        private string getPrimaryRecorderName()
        {
            return "Study Primary Recorder";
        }

        private string getLiteRecorderName()
        {
            return "Study Lite Recorder";
        }

        private string getTutorPlayerNotifyIconText()
        {
            // Returns an empty string, not null, when this instance is not a tutor player, so the
            // caller can assign the result directly to the icon text.
            string sText = "";
            if (IsTutorPlayer())
            {
                string sVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
                sText = getTutorPlayerName() + " " + sVersion + " " +  uiData.Postfix;
            }
            return sText;
        }

        private string getTutorPlayerName()
        {
            return "Study Tutor Player";
        }

        // Determines if control identified by furst param is in module indicated
        // Next param.
        // The rules of inclusion to each module can be chanted here

        #region [InThisModule]
        private bool InThisModule(moduleFeatureTypes feature)
        {
            {
                // Decides whether a feature is available for the current product and module.
                // Without cApi it logs an error and returns false for every feature, including
                // those that are otherwise always on. Most cases require the product to be in a
                // listed set and then test module bit flags as (flags & X) == X; products outside
                // the set keep b false. Example: for a listed product whose ModuleType holds
                // ModuleStandard but not ModulePedagogic, nameBookmarks gives true and speak gives
                // false.
                bool b = false;
                // Product and module values are read once into locals, so every test in the switch
                // works on the same values.
                GUICommon.Enums.ProductID localProductID = this.uiData.ProductID;
                GUICommon.Enums.ModuleTypes localModuleType = uiData.ModuleType;
                GUICommon.Enums.ModuleTypesDSLL localDSLLModuleType = uiData.DSLLModuleType;
                LoggerClient.Log.LogInformation("Student_main", "InThisModule: localProductID = " + uiData.ProductID);

                if(this.cApi == null)
                {
                    LoggerClient.Log.LogError(logIdPrefix + "_error", "InThisModule: no connectivity Api, not yet started");
                    return b;
                }
                switch (feature)
                {
                    case moduleFeatureTypes.nameBookmarks:		// name bookmarks
                        // The numbered products use the ModuleTypes flags, while StudyHomework and
                        // StudyClassroom use the separate ModuleTypesDSLL flags. Here either the
                        // Standard or the Pedagogic flag is enough.
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleStandard) == GUICommon.Enums.ModuleTypes.ModuleStandard;
                            b = b || (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = (localDSLLModuleType & GUICommon.Enums.ModuleTypesDSLL.Pedagogical) == GUICommon.Enums.ModuleTypesDSLL.Pedagogical;
                        }
                        break;
                    case moduleFeatureTypes.recap:         // recap
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleStandard) == GUICommon.Enums.ModuleTypes.ModuleStandard;
                            b = b || (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;

                            // Recap also needs the FeatureRecap setting from myDataReader. With no
                            // reader the setting stays false, so the module flags alone can never
                            // enable recap.
                            bool featureRecap = false;
                            if (this.myDataReader != null)
                            {
                                featureRecap = Convert.ToBoolean(myDataReader.Get(Class.DataReader.ReaderDataType.FeatureRecap, null));
                            }
                            b = b && featureRecap;

                        }
                        break;
                    case moduleFeatureTypes.dimmaaSupport:         // dimma'a support
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleStandard) == GUICommon.Enums.ModuleTypes.ModuleStandard;
                            b = b || (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = false;
                        }
                        // Save-only mode (MffSaveOnly) turns this feature off for every product,
                        // whatever the flags gave.
                        b = b && !uiData.MffSaveOnly;
                        break;
                    case moduleFeatureTypes.MarkToSpeak:          // mark to speak
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||                      
                            IsTutorPlayer())
                        {
                            // Needs the Pedagogic flag; a tutor player qualifies even when its
                            // product ID is not in the list.
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        break;

                    case moduleFeatureTypes.speedControl:          // speed control
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = (localDSLLModuleType & GUICommon.Enums.ModuleTypesDSLL.Pedagogical) == GUICommon.Enums.ModuleTypesDSLL.Pedagogical;
                        }

                        b = b && this.cApi.IsFeatureInPlayer(ConnectivityApi.ConnApiPlayerFeatureType.FilterDsp);
                        b = b && !(cApi.CurrentMedia == ConnectivityApi.MediaType.AudioCD);
                        b = b && !(cApi.CurrentMedia == ConnectivityApi.MediaType.VideoDvd);
                        b = false; // The FilterDsp is in Player
                        break;
                    case moduleFeatureTypes.audioGraph:          // audio graph
                        // Depends only on whether the player has the graph filter, for any
                        // product.
                        b = this.cApi.IsFeatureInPlayer(ConnectivityApi.ConnApiPlayerFeatureType.FilterGraph);
                        break;
                    case moduleFeatureTypes.TextToSpeech:     // TTS module
                        // TTS starts from the ModuleTts flag and may then be forced on: a
                        // SinclariPlayer in solo recorder mode always gets it, and a tutor player
                        // checks the tutor's registry settings.
                        b |= ((localModuleType & GUICommon.Enums.ModuleTypes.ModuleTts) == GUICommon.Enums.ModuleTypes.ModuleTts);
                        if (localProductID == GUICommon.Enums.ProductID.SinclariPlayer && uiData.RecorderFeatureMode == UserInterfaceData.RecorderUIMode.Solo)
                            b = true;
                        else if (IsTutorPlayer())
                        {
                            RegistryKey key;
                            int productId = 0;
                            try
                            {
                                // The InstalledProduct value may be stored as a string or as an
                                // integer and is converted to int either way. The value 92 grants
                                // TTS outright; the value 91 grants it only when a license
                                // carrying the TTS product code is returned. Any exception, for
                                // example when the key is absent, is logged and b keeps the value
                                // from the flag test.
                                key = Registry.CurrentUser.OpenSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetTutorRegistryRoot()+"\\Settings");
                                object p = key.GetValue("InstalledProduct", 0);
                                if (p.GetType() == typeof(string))
                                {
                                    productId = Convert.ToInt32((string)p);
                                }
                                else
                                {
                                    productId = (int)p;
                                }
                                b |= productId.Equals(92);
                                if (productId.Equals(91))
                                {
                                    Pridelio.Licensing.License[] licenses = DRM.LicenseHelper.GetLicenses(new string[] { SYNEVELCommon.ProductCodes.TTS });
                                    if (licenses != null)
                                    {
                                        foreach (Pridelio.Licensing.License license in licenses)
                                        {
                                            // b is combined with or, so one matching license is
                                            // enough; a null or empty list leaves b unchanged.
                                            b |= license.ProductId.Equals(SYNEVELCommon.ProductCodes.TTS);
                                        }
                                    }
                                }
                                key.Close();
                            }
                            catch (Exception e)
                            {
                                LoggerClient.Log.LogError("Student_main", "InThisModule: exception: "+e.Message+" "+e.StackTrace);
                            }
                        }
                        break;
                    case moduleFeatureTypes.saveAsMP3:          // save as mp3
                        // MP3 saving depends on the player's MP3 filter, and save-only mode
                        // disables it.
                        b = this.cApi.IsFeatureInPlayer(ConnectivityApi.ConnApiPlayerFeatureType.FilterMP3);
                        b = b && !uiData.MffSaveOnly;
                        break;
                    case moduleFeatureTypes.saveAsWAV:          // save as wav
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }

                        // WAV needs the Pedagogic flag, the player's WAV filter and no save-only
                        // mode; all three must hold.
                        b = b && this.cApi.IsFeatureInPlayer(ConnectivityApi.ConnApiPlayerFeatureType.FilterWav);
                        b = b && !uiData.MffSaveOnly;
                        break;
                    case moduleFeatureTypes.saveAsWMA:          // save as wma
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            // Follows the WAV rule without the filter check. StudyHomework and
                            // StudyClassroom use the Pedagogical DSLL flag instead.
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = (localDSLLModuleType & GUICommon.Enums.ModuleTypesDSLL.Pedagogical) == GUICommon.Enums.ModuleTypesDSLL.Pedagogical;
                        }
                        b = b && !uiData.MffSaveOnly;
                        break;
                    case moduleFeatureTypes.AudioCD:          // audio cd
                        // Audio CD, like side tone below, is available for every product once cApi
                        // exists.
                        b = true;
                        break;
                    case moduleFeatureTypes.videoDvd:          // video CD
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            // Needs the Pedagogic flag on the listed products; SinclariPlayer is
                            // not in this list and always gets false.
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        break;
                    case moduleFeatureTypes.save:          // save
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleStandard) == GUICommon.Enums.ModuleTypes.ModuleStandard;
                            b = b || (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        break;
                    case moduleFeatureTypes.openVideoFiles:          // open video files
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            // Opening video files needs ModuleBasic, or FileImport for
                            // StudyHomework and StudyClassroom. ModuleUiActivate passes this
                            // result to playerHandler.ShowVideo.
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleBasic) == GUICommon.Enums.ModuleTypes.ModuleBasic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = (localDSLLModuleType & GUICommon.Enums.ModuleTypesDSLL.FileImport) == GUICommon.Enums.ModuleTypesDSLL.FileImport;
                        }
                        break;
                    case moduleFeatureTypes.bookmarkAll:              // bookmark all
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            // This rule drives the name-bookmark button in ModuleUiActivate and
                            // tests ModuleBasic, not the Standard or Pedagogic test used for
                            // nameBookmarks.
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModuleBasic) == GUICommon.Enums.ModuleTypes.ModuleBasic;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                                 localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = (localDSLLModuleType & GUICommon.Enums.ModuleTypesDSLL.Pedagogical) == GUICommon.Enums.ModuleTypesDSLL.Pedagogical;
                        }
                        break;
                    case moduleFeatureTypes.sideTone:              // side tone
                        b = true;
                        break;
                    case moduleFeatureTypes.speak:              // speak
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        break;
                    case moduleFeatureTypes.balance:          // balance
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.SinclariPlayer ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = (localModuleType & GUICommon.Enums.ModuleTypes.ModulePedagogic) == GUICommon.Enums.ModuleTypes.ModulePedagogic;
                        }
                        break;
                    case moduleFeatureTypes.whiteBoard:          // white board
                        // White board and license input are reported as unavailable for every
                        // product.
                        b = false;
                        break;
                    case moduleFeatureTypes.licenseInput:          // license input
                        b = false;
                        break;
                    case moduleFeatureTypes.openStream:          // open stream extended support feature
                        if (localProductID == GUICommon.Enums.ProductID.Study500 ||
                            localProductID == GUICommon.Enums.ProductID.Study700 ||
                            localProductID == GUICommon.Enums.ProductID.StudyPrimary ||
                            localProductID == GUICommon.Enums.ProductID.StudyAgent ||
                            localProductID == GUICommon.Enums.ProductID.Study1100 ||
                            localProductID == GUICommon.Enums.ProductID.Study1200 ||
                            localProductID == GUICommon.Enums.ProductID.StudyLite)
                        {
                            b = false;
                        }
                        if (localProductID == GUICommon.Enums.ProductID.StudyHomework ||
                            localProductID == GUICommon.Enums.ProductID.StudyClassroom)
                        {
                            b = false;
                        }
                        break;
                    case moduleFeatureTypes.study1280Labels:
                        // Only Study1280 gets these labels and settings. study1280Labels decides
                        // whether the extra localized line appears in the about text.
                        b = localProductID == GUICommon.Enums.ProductID.Study1280;
                        break;
                    case moduleFeatureTypes.study1280Settings:
                        b = localProductID == GUICommon.Enums.ProductID.Study1280;
                        break;
                    case moduleFeatureTypes.modeSubtitlesVisible:
                    case moduleFeatureTypes.modeRecSelectionVisible:
                        // Subtitle visibility and recording-selection visibility share one rule:
                        // Study1200 and Study1280 always, SinclariPlayer only as a tutor player or
                        // in solo recorder mode, and any other product false.
                        if (localProductID == GUICommon.Enums.ProductID.Study1200 || localProductID == GUICommon.Enums.ProductID.Study1280)
                        {
                            b = true;
                        }
                        else if (localProductID == GUICommon.Enums.ProductID.SinclariPlayer)
                        {
                            if (IsTutorPlayer())
                            {
                                b = true;
                            }
                            else if (uiData.RecorderFeatureMode == UserInterfaceData.RecorderUIMode.Solo)
                            {
                                b = true;
                            }
                            else
                            {
                                b = false;
                            }
                        }
                        break;
                    case moduleFeatureTypes.ImportContent:
                        int showBulkImport = 0;
                        // Bulk import is offered only when the machine-wide ImportContent registry
                        // value equals 1; when the key is missing the value stays 0 and the
                        // feature stays hidden.
                        RegistryKey importKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Pridelio\\Study\\Student\\Settings");
                        if (importKey != null)
                        {
                            showBulkImport = (int)importKey.GetValue("ImportContent", 0);
                            importKey.Close();
                        }
                        b = showBulkImport == 1;
                        break;
                }
                return b;
            }
        }

        #endregion

        // This method is where you create and activate features for the
        // given module.
        private void ModuleUiActivate()
        {
            // Nothing is applied until playerUI exists. Every InThisModule call logs and reads the
            // state again, so a feature used for several controls is worked out several times and
            // could differ if the state changes in between.
            if (playerUI == null)
                return;

            volumebar1.SetProperty(VolumeBarProperty.ButtonSideToneVisible, InThisModule(moduleFeatureTypes.sideTone));
            playerUI.SetProperty(PlayerControl.PropertyType.RecapEnabled, InThisModule(moduleFeatureTypes.recap));
            playerUI.SetProperty(PlayerControl.PropertyType.TalkEnabled, InThisModule(moduleFeatureTypes.speak));
            playerUI.SetProperty(PlayerControl.PropertyType.BalanceEnabled, InThisModule(moduleFeatureTypes.balance));
            playerUI.SetProperty(PlayerControl.PropertyType.SaveEnabled, InThisModule(moduleFeatureTypes.save));   // recorder or student with solo license
            playerUI.SetProperty(PlayerControl.PropertyType.ModeMarkToSpeak, InThisModule(moduleFeatureTypes.MarkToSpeak));
            playerUI.SetProperty(PlayerControl.PropertyType.ModeSubtitlesVisible, InThisModule(moduleFeatureTypes.modeSubtitlesVisible));
            playerUI.SetProperty(PlayerControl.PropertyType.ButtonSaveTTSVisible, InThisModule(moduleFeatureTypes.TextToSpeech));
            playerUI.SetProperty(PlayerControl.PropertyType.ModeRecSelectionVisible, InThisModule(moduleFeatureTypes.modeRecSelectionVisible));

            menuItemSubtitles.Visible = InThisModule(moduleFeatureTypes.modeSubtitlesVisible);
            // The instructions menu follows the subtitles menu, and the stream menu also needs
            // OpenMMSSupported to report the registry flag.
            menuItemInstructions.Visible = menuItemSubtitles.Visible;
            menuItemRippingTool.Visible = InThisModule(moduleFeatureTypes.modeRecSelectionVisible);
            menuItemOpenMMS.Visible = menuItemSubtitles.Visible && OpenMMSSupported();
            menuItemTTS.Visible = InThisModule(moduleFeatureTypes.TextToSpeech);
            menuItemImportContent.Visible = InThisModule(moduleFeatureTypes.ImportContent);


            // The name-bookmark button is driven by the bookmarkAll rule, not by nameBookmarks.
            playerUI.SetProperty(PlayerControl.PropertyType.ButtonNameBookmarkVisible, InThisModule(moduleFeatureTypes.bookmarkAll));

            if(cApi !=  null)
            {
                // The recap result is also sent to cApi, so the connected side matches the button
                // state set above.
                cApi.SetRecapEnabled(InThisModule(moduleFeatureTypes.recap));
            }

            if(this.settingsControlWindow != null)
            {
                // The audio-graph option is only set when the settings window is already open; a
                // window opened later does not get it from this method.
                settingsControlWindow.SetProperty(SettingsWindowPropertyType.AudioGraphSelectionVisible, InThisModule(moduleFeatureTypes.audioGraph));
            }

            this.updateModuleNameIn(MNProperty.AboutDialogModuleNames);

            // Talk is switched by an explicit command in addition to the TalkEnabled property set
            // above.
            if (InThisModule(moduleFeatureTypes.speak))
            {
                playerUI.SetCommand(PlayerControl.CommandType.EnableTalk);
            }
            else
            {
                playerUI.SetCommand(PlayerControl.CommandType.DisableTalk);
            }

            if(playerHandler != null)
            {
                playerHandler.ShowVideo = this.InThisModule(moduleFeatureTypes.openVideoFiles);
            }
        }

        private bool OpenMMSSupported()
        {
            // Reads MMSStreamPlayerSupport under the Settings key of the student registry root,
            // opened read-only. Only the value 1 gives true, and a missing value reads as the
            // default 0.
            bool result = false;
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetStudentRegistryRoot() + "\\Settings", false);
            int support = (int)(key.GetValue("MMSStreamPlayerSupport", 0, RegistryValueOptions.None));
            key.Close();
            if (support == 1)
            {
                result = true;
            }
            return result;
        }

        // Call after Product ID is determined

        private void ProductUiActivate()
        {
            // The product ID must already be set. The about text and the tray tooltip are
            // refreshed first, and then ModuleUiActivate applies the module features.
            this.updateProductNameIn(PNProperty.AboutDialogProgramNameText);
            updateProductNameIn(PNProperty.NotifyIconText);

            // inProduct calls
            this.ModuleUiActivate();
        }

        // This is where you publish notification about product name. It must be
        // called after Product ID is determined

        private enum PNProperty
        {
            /// <summary>
            /// Selects which target updateProductNameIn refreshes: the about dialog text or the
            /// tray icon tooltip.
            /// </summary>
            AboutDialogProgramNameText,
            NotifyIconText
        };

        private void updateProductNameIn(PNProperty property)
        {
            // Writes the product name text into one target. It returns without effect when cApi is
            // null, and each case also returns when its own target is missing.
            if (cApi == null)
                return;

            switch (property)
            {
                case PNProperty.AboutDialogProgramNameText:
                    if (this.aboutWindowControl == null) return;
                    // A null tutorvers leaves out the tutor part. shows holds the extra localized
                    // line that is added only for Study1280.
                    string tutorvers = cApi.TutorVersion();
                    string shows = InThisModule(moduleFeatureTypes.study1280Labels) ? rm.GetString("chinaOnly") : "";
           
                    string AppFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                    string appName = Brand.Brand.ApplicationName;

                    if (this.IsTutorPlayer())
                    {
                        // For a tutor player " Student" is removed from the name, so "Name
                        // Student" becomes "Name".
                        appName = appName.Replace(" Student", ""); // Use app name without Student in info about or notify icon text for Player
                    }

                    // Example: appName A, product label P, install version I, file version F,
                    // postfix X and tutor version T give "A P I (F) X  (tutorText T)". With a null
                    // postfix that part is dropped, and a null product label leaves a double space
                    // after A.
                    aboutWindowControl.SetPropertyText(AboutWindowControlType.ProgramNameText,appName
                        + " " + getProductName()
                        + " " + uiData.InstallVersion
                        + " (" + AppFileVersion + ")"
                        + (uiData.Postfix != null ? " " + uiData.Postfix + " " : null)
                        + (tutorvers != null ? " (" + rm.GetString("tutorText") + " " + tutorvers + ")" : "")
                        + (shows != "" ? "\n"+shows : ""));
                    break;

                case PNProperty.NotifyIconText:
                    if (notifyIcon1 == null || config == null)
                        return;

                    string iconText;
                    if (IsTutorPlayer())
                    {
                        // A tutor player uses its own text builder; every other product combines
                        // the brand name, product label, install version from myDataReader and the
                        // postfix when one is set.
                        iconText = getTutorPlayerNotifyIconText();
                    }
                    else
                    {
                        string sVersion = Convert.ToString(myDataReader.Get(Class.DataReader.ReaderDataType.InstallVersion, null));
                        iconText = Brand.Brand.ApplicationName + " " + getProductName() + " " + sVersion + (uiData.Postfix!= null ? " " + uiData.Postfix : null);
                    }
                    try
                    {
                        // NotifyIcon rejects tooltip text longer than it allows with
                        // ArgumentException; in that case the tooltip is cleared rather than
                        // shortened.
                        notifyIcon1.Text = iconText;
                    }
                    catch (ArgumentException)
                    {
                        notifyIcon1.Text = null;
                    }
                    break;
            }
        }

        #endregion 

    }
}

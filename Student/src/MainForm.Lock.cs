/*
 * Provides a Ctrl+Alt-gated maintenance menu on the title logo, a copy-then-install flow for an
 * update package, and the routing of player control events to the connectivity API, file lists and
 * feature windows. The update flow starts in StartCopyingUpdatePackage on the UI thread.
 * CopyUpdatePackage then runs on a new worker thread, and EndCopyingUpdatePackage is marshalled
 * back to the UI thread to swap the tray icon and call ShowUpdateRequest. ShowUpdateRequest
 * confirms with the user, launches the installer and exits the application.
 * m_UpdatePackageDestinationFile is the state shared across those threads, and an empty value
 * means no usable copy exists. playerUI_EventPlayer is one switch over the control type, and the
 * exercise loaders filter annotations to HTML files before updating the exercise window on the UI
 * thread.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Globalization;
using System.Net.Sockets;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Web;
using Brand;
using Logger;
using Message = GUIMessages.Message;
using RegistryReader;
using Pridelio.Speech;
using StudentApplication.Class;
using StudentApplication.Forms;
using Subtitle;
using System.Collections.Generic;

namespace StudentApplication
{
    public partial class MainForm
    {
        /// <summary>
        /// Rebuilds the whole menu on every qualifying click, so which items appear always reflects
        /// the current uiData.LogWriting and config.AdminUser values rather than their values at
        /// first use.
        /// </summary>
        private void hiddenMenu_Click(object obj, MouseEventArgs args)
        {
            // Both Control and Alt must be held; if either is missing the method returns before
            // anything is built, so an ordinary click on the logo does nothing here.
            if ((ModifierKeys & Keys.Control) != Keys.Control ||
                (ModifierKeys & Keys.Alt) != Keys.Alt)
            {
                return;
            }

            ContextMenu mnuHidden = new ContextMenu();
            MenuItem mnuItem1 = new MenuItem();
            MenuItem mnuItem2 = new MenuItem();
            MenuItem mnuItem3 = new MenuItem();
            MenuItem mnuItem4 = new MenuItem();
            MenuItem mnuItem5 = new MenuItem();
            MenuItem mnuItem6 = new MenuItem();
            MenuItem mnuItemReconnect = new MenuItem();
            MenuItem mnuItemExit = new MenuItem();
            MenuItem mnuItemPersonalData = new MenuItem();
            MenuItem mnuItemDoCrash = new MenuItem();
            MenuItem mnuItemTestCulture = new MenuItem();

            mnuItem1.Index = 0;
            // The first four items are labelled with the log file names themselves, and each
            // handler opens its file through actionProcess.
            mnuItem1.Text = actionLogFileName;
            mnuItem1.Click += new EventHandler(hiddenMenuItem1_Click);

            mnuItem2.Index = 0;
            mnuItem2.Text = eventLogFileName;
            mnuItem2.Click += new EventHandler(hiddenMenuItem2_Click);

            mnuItem3.Index = 0;
            mnuItem3.Text = componentLogFileName;
            mnuItem3.Click += new EventHandler(hiddenMenuItem3_Click);

            mnuItem4.Index = 0;
            mnuItem4.Text = errorLogFileName;
            mnuItem4.Click += new EventHandler(hiddenMenuItem4_Click);

            mnuItem5.Index = 0;
            // The "[Logging]" item flips uiData.LogWriting, so its effect on the three log items
            // below only shows the next time the menu is opened.
            mnuItem5.Text = "[Logging]";
            mnuItem5.Click += new EventHandler(hiddenMenuItem5_Click);

            mnuItem6.Index = 0;
            // The test item is the only entry whose text comes from the resource manager; every
            // other caption is a fixed English string.
            mnuItem6.Text = rm.GetString("testMenuText");
            mnuItem6.Click += new EventHandler(hiddenMenuItem6_Click);

            mnuItemReconnect.Index = 0;
            mnuItemReconnect.Text = "Force reconnect";
            mnuItemReconnect.Click += new EventHandler(hiddenMenuItemReconnect_Click);

            mnuItemPersonalData.Index = 0;
            mnuItemPersonalData.Text = "Open name dialog";
            mnuItemPersonalData.Click += new EventHandler(hiddenMenuItem8_Click);

            mnuItemExit.Index = 0;
            mnuItemExit.Text = "Exit Application";
            mnuItemExit.Click += new EventHandler(hiddenMenuItem7_Click);

            mnuItemDoCrash.Index = 0;
            mnuItemDoCrash.Text = "Force application crash";
            mnuItemDoCrash.Click += new EventHandler(hiddenMenuItemDoCrash_Click);

            mnuItemTestCulture.Index = 0;
            mnuItemTestCulture.Text = "Enable Test-English culture";
            mnuItemTestCulture.Click += new EventHandler(hiddenMenuTestCulture_Click);

            mnuHidden.MenuItems.Clear();
            mnuHidden.MenuItems.Add(mnuItem5);
            // The action, event and component log entries are listed only while log writing is on,
            // but the error log entry is listed in both cases.
            if (uiData.LogWriting)
            {
                mnuHidden.MenuItems.Add(mnuItem1);
                mnuHidden.MenuItems.Add(mnuItem2);
                mnuHidden.MenuItems.Add(mnuItem3);
            }
            mnuHidden.MenuItems.Add(mnuItem4);
            mnuHidden.MenuItems.Add(mnuItemReconnect);
            mnuHidden.MenuItems.Add(mnuItemDoCrash);
            mnuHidden.MenuItems.Add(mnuItemTestCulture);
            // The test window entry is offered to admin users only.
            if (config.AdminUser)
            {
                mnuHidden.MenuItems.Add(mnuItem6);
            }
            // These four items are kept in fields rather than locals, so each opening replaces the
            // previous instances. The update caption shows m_UpdatePackageSourceFile, which is an
            // empty string until something assigns it.
            mnuCopyUpdatePackage = new MenuItem();
            mnuCopyUpdatePackage.Text = "Copy and run update package: " + m_UpdatePackageSourceFile;
            mnuCopyUpdatePackage.Enabled = true;
            mnuCopyUpdatePackage.Click += new EventHandler(mnuCopyUpdatePackage_Click);
            mnuHidden.MenuItems.Add(mnuCopyUpdatePackage);
            mnuRemoveTempFiles = new MenuItem();
            mnuRemoveTempFiles.Text = "Remove temporary files";
            mnuRemoveTempFiles.Click += new EventHandler(mnuRemoveTempfiles_Click);
            mnuHidden.MenuItems.Add(mnuRemoveTempFiles);
            mnuRemoveLogFiles = new MenuItem();
            mnuRemoveLogFiles.Text = "Remove log files";
            mnuRemoveLogFiles.Click += new EventHandler(mnuRemoveLogfiles_Click);
            mnuHidden.MenuItems.Add(mnuRemoveLogFiles);
            mnuZipLogFiles = new MenuItem();
            mnuZipLogFiles.Text = "Compress system log files to a ZIP file";
            mnuZipLogFiles.Click += new EventHandler(mnuZipLogFiles_Click);
            mnuHidden.MenuItems.Add(mnuZipLogFiles);

            mnuHidden.MenuItems.Add(mnuItemPersonalData);
            mnuHidden.MenuItems.Add(mnuItemExit);

            // ContextMenu.Show takes a point relative to the control passed in, while Location is
            // relative to the logo's parent. The menu therefore opens offset inside the logo by
            // the logo's own position in its parent.
            pictureTitleLogo.ContextMenu = mnuHidden;
            pictureTitleLogo.ContextMenu.Show(pictureTitleLogo, new Point(pictureTitleLogo.Location.X, pictureTitleLogo.Location.Y));
        }

        private void hiddenMenuTestCulture_Click(object sender, EventArgs e)
        {
            try
            {
                // If "en-test" cannot be turned into a CultureInfo, the constructor throws before
                // the assignment and nothing changes. If exportCulture or loadTranslationTexts
                // throws instead, the new culture stays set on this thread. In both cases the
                // empty catch hides the failure.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-test");
                exportCulture();
                loadTranslationTexts();
            }
            catch { };
        }

        private void hiddenMenuItemDoCrash_Click(object sender, EventArgs e)
        {
            // Nothing in this handler catches the exception, so it leaves the click handler and
            // reaches whatever handles unhandled UI-thread exceptions.
            throw new Exception("This is a forced application crash!");
        }

        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            // Only a balloon whose text exactly equals the localized bind tooltip triggers
            // activation; clicks on balloons with any other text are ignored.
            if (((NotifyIcon)sender).BalloonTipText == rm.GetString("ACTIVATIONTOOL_TOOLTIP_BIND"))
            {
                //Launch Activation as if from Lockscreen.
                LaunchWaitLicenseActivationDialog(null);
            }
        }

        private void hiddenMenuItemReconnect_Click(object sender, EventArgs e)
        {
            //hidden reconnect menu not in use in server-based
        }

        private void mnuRemoveTempfiles_Click(object sender, EventArgs e)
        {
            RemoveTemporaryFiles();
        }

        private void mnuRemoveLogfiles_Click(object sender, EventArgs e)
        {
            RemoveLogFiles();
        }

        private void mnuZipLogFiles_Click(object sender, EventArgs e)
        {
            // The flag is set before the zip is built, so GetLogFilesInZip runs with local
            // collection marked on.
            m_bLocalLogCollect = true;

            DirectoryInfo oDI = new DirectoryInfo(m_sLogCollectFolder);
            if (!oDI.Exists)
            {
                oDI.Create();
            }

            // No separator is inserted, so m_sLogCollectFolder must already end with one for the
            // zip to land inside it. The date is eight invariant digits in year, month, day order,
            // so repeated runs on the same day produce the same file name.
            string sLogFileName = m_sLogCollectFolder + "StudentLogs_" + DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".zip";
            string sLogFileFolder = Common.GetLogFileFolder();

            GetLogFilesInZip(sLogFileFolder, sLogFileName);
        }

        private void mnuCopyUpdatePackage_Click(object sender, EventArgs e)
        {
            StartCopyingUpdatePackage();
        }

        public delegate void StartCopyingUpdatePackage_Delegate();
        /// <summary>
        /// When called from a non-UI thread, re-queues itself through BeginInvoke and returns at
        /// once. On the UI thread it shows the download tray icon and starts the copy on a fresh
        /// thread, so the caller never waits for the copy.
        /// </summary>
        private void StartCopyingUpdatePackage()
        {
            //we're not in UI thread, surprisingly...
            if (this.InvokeRequired)
            {
                BeginInvoke(new StartCopyingUpdatePackage_Delegate(StartCopyingUpdatePackage));
                return;
            }

            // The download icon is created lazily and reused; EndCopyingUpdatePackage disposes it
            // and sets it back to null, so the next run builds a new one.
            if (notifyUpdateIcon == null)
            {
                notifyUpdateIcon = new NotifyIcon();
                notifyUpdateIcon.Icon = new Icon(GetObfuscatedResource("Icons.download.ico"));
                notifyUpdateIcon.Text = rm.GetString("notifyUpdating");
            }
            notifyUpdateIcon.Visible = true;

            //copy in thread context
            threadUpdatePackageCopy = new Thread(CopyUpdatePackage);
            // Every call creates a new thread and overwrites threadUpdatePackageCopy; no earlier
            // copy thread is joined or checked first.
            threadUpdatePackageCopy.Start();
        }

        /// <summary>
        /// Path of the package to copy. It is read by the worker thread and shown in the hidden
        /// menu caption, and it starts as an empty string.
        /// </summary>
        private string m_UpdatePackageSourceFile = "";
        /// <summary>
        /// Written by the copy thread and read later on the UI thread by EndCopyingUpdatePackage
        /// and ShowUpdateRequest. An empty string means there is no copied installer to offer.
        /// </summary>
        private string m_UpdatePackageDestinationFile = "";
        /// <summary>
        /// Runs on the worker thread started above. The destination is built from the current
        /// user's temp path at copy time. Any exception clears the destination so no update is
        /// offered, and EndCopyingUpdatePackage runs after both success and failure.
        /// </summary>
        private void CopyUpdatePackage()
        {
            try
            {
                //set these here in copy thread, otherwise won't get the full filename of temporary folders (i.e. C:\Documents and Settings\USERNAME\Local Settings\Temp\ could have localized strings)
                m_UpdatePackageDestinationFile = Path.GetTempPath() + @"PRIDELIO log files\Student\Student.msi";

                // Overwrites an existing file at the destination. The destination directory is not
                // created here, so if it is missing, File.Copy throws and control passes to the
                // catch below.
                File.Copy(m_UpdatePackageSourceFile, m_UpdatePackageDestinationFile, true);
                LoggerClient.Log.LogInformation("Student_main", "Student: UpdatePackage copied: " + m_UpdatePackageSourceFile + " -> " + m_UpdatePackageDestinationFile);
            }
            catch (Exception ex)
            {
                // Clearing the destination is what makes EndCopyingUpdatePackage skip the update
                // prompt after a failed copy.
                m_UpdatePackageDestinationFile = "";
                LoggerClient.Log.LogError("Student_main", "Student: CopyUpdatePackage Exception occured: " + ex.Message.ToString());
            }

            // This call sits outside the try block so that the download icon is removed whatever
            // the copy outcome was.
            EndCopyingUpdatePackage();
        }

        public delegate void EndCopyingUpdatePackage_Delegate();
        /// <summary>
        /// Marshals itself to the UI thread, then always removes and disposes the download icon.
        /// The main tray icon is switched to the update icon and the prompt is shown only when a
        /// destination path survived the copy.
        /// </summary>
        private void EndCopyingUpdatePackage()
        {
            //we're not in UI thread, surprisingly...
            if (this.InvokeRequired)
            {
                BeginInvoke(new EndCopyingUpdatePackage_Delegate(EndCopyingUpdatePackage));
                return;
            }

            if (notifyUpdateIcon != null)
            {
                notifyUpdateIcon.Visible = false;
                notifyUpdateIcon.Dispose();
                notifyUpdateIcon = null;
            }

            //update that
            if (notifyIcon1 != null && m_UpdatePackageDestinationFile.Length > 0)
            {
                notifyIcon1.Icon = new Icon(GetObfuscatedResource("Icons.StudUpdate.ico"));
                notifyIcon1.Text = rm.GetString("notifyNewVersion");
                // The click handler is attached on each successful run, so after a declined prompt
                // the user can reopen the confirmation from the tray icon.
                notifyIcon1.Click += new EventHandler(notifyIcon1_Click);

                ShowUpdateRequest();
            }
        }

        /// <summary>
        /// Starts the file through the shell. Files ending in ".msi" run as msiexec /i "path"
        /// /quiet, and any other file runs directly. Non-admin users get the "runas" verb, which
        /// asks Windows for elevation. The method returns true when Process.Start completes, and
        /// false after logging a Win32Exception; declining the elevation prompt raises that
        /// exception.
        /// </summary>
        private bool StartProcessAsAdministrator(string sFileFullname, string sArgs)
        {
            ProcessStartInfo p = new ProcessStartInfo();
            p.UseShellExecute = true;

            // EndsWith here is case-sensitive, so a path ending in ".MSI" takes the else branch
            // and is started directly rather than through msiexec.
            if (sFileFullname.EndsWith(".msi"))
            {
                p.FileName = "msiexec.exe";
                // Example: the path C:\t\Student.msi with empty sArgs gives msiexec.exe with the
                // arguments /i "C:\t\Student.msi" /quiet.
                p.Arguments = "/i \"" + sFileFullname + "\" /quiet";
            }
            else
            {
                p.FileName = sFileFullname;
            }

            // A null or empty sArgs adds nothing; any other value is appended after one space.
            if (sArgs != null && sArgs != "")
            {
                p.Arguments += " " + sArgs;
            }

            if (!config.AdminUser)
            {
                p.Verb = "runas";
            }
            try
            {
                Process.Start(p);
                return true;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                LoggerClient.Log.LogError("Student_main", "Student: StartProcessAsAdministrator exception: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Does nothing while a confirmation dialog instance already exists. Cancel disposes the
        /// dialog and leaves the app running; any other result launches the installer and, if the
        /// launch succeeds, exits the application. A failed launch also keeps the app running, and
        /// the update tray icon stays in place for another attempt.
        /// </summary>
        private void ShowUpdateRequest()
        {
            if (fUpdateConfirm == null)
            {
                fUpdateConfirm = new frmUpdateConfirm();
                fUpdateConfirm.Resman = rm;
                fUpdateConfirm.TopMost = true;
                // ShowDialog blocks until the user closes the dialog, so DialogResult is final by
                // the time it is read below.
                fUpdateConfirm.ShowDialog();
                fUpdateConfirm.Visible = false;

                if (fUpdateConfirm.DialogResult == DialogResult.Cancel)
                {
                    fUpdateConfirm.Dispose();
                    fUpdateConfirm = null;
                    return;
                }

                fUpdateConfirm.Dispose();
                fUpdateConfirm = null;

                // Uses the path set by the copy thread and passes no extra arguments.
                if (StartProcessAsAdministrator(m_UpdatePackageDestinationFile, ""))
                {
                    LoggerClient.Log.LogInformation("Student_main", "Student: Update package executed -> Shutting down...");
                    // exitApproved is set before actionApplicationExit, the same order the Exit
                    // menu item uses.
                    exitApproved = true;
                    actionApplicationExit();
                }
            }
        }

        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            ShowUpdateRequest();
        }
        private void hiddenMenuItem1_Click(object obj, EventArgs args)
        {
            // actionProcess returning anything other than 0 is treated as failure to open the
            // action log.
            if (actionProcess(actionLogFileName) != 0)
            {
                errorFound(ErrorType.OpenActionLog);
            }
        }
        private void hiddenMenuItem2_Click(object obj, EventArgs args)
        {
            // A non-zero result is reported as a failure to open the event log.
            if (actionProcess(eventLogFileName) != 0)
            {
                errorFound(ErrorType.OpenEventLog);
            }
        }
        private void hiddenMenuItem3_Click(object obj, EventArgs args)
        {
            // A failure to open the component log is reported under ErrorType.OpenEventLog.
            if (actionProcess(componentLogFileName) != 0)
            {
                errorFound(ErrorType.OpenEventLog);
            }
        }
        private void hiddenMenuItem4_Click(object obj, EventArgs args)
        {
            // A non-zero result is reported as a failure to open the error log.
            if (actionProcess(errorLogFileName) != 0)
            {
                errorFound(ErrorType.OpenErrorLog);
            }
        }

        private void hiddenMenuItem5_Click(object obj, EventArgs args)
        {
            // Flips the local flag first, then forwards the new value to cApi when one exists.
            // Without cApi, only the flag and the next menu's item list change.
            if (uiData.LogWriting)
            {
                uiData.LogWriting = false;
            }
            else
            {
                uiData.LogWriting = true;
            }

            if (cApi != null)
            {
                cApi.ToggleLogWriteApi(uiData.LogWriting);
            }
        }
        private void hiddenMenuItem6_Click(object obj, EventArgs args)
        {
            testingWindowShow();
        }
        private void hiddenMenuItem7_Click(object obj, EventArgs args)
        {
            exitApproved = true;
            actionApplicationExit();
        }

        private void hiddenMenuItem8_Click(object obj, EventArgs args)
        {
            // The message carries only its type, PersonalInformationChange; no other fields are
            // set before it is passed to personaldataWindowShow.
            Message tmp = new Message();
            tmp.Type = Message.MessageTypes.PersonalInformationChange;
            personaldataWindowShow(tmp);
        }

        private void playerUI_EventPlayer(object obj, PlayerControl.MyEventArgs e)
        {
            // Every event is logged with its control, event and parameter before dispatch,
            // including events that no case below handles.
            LoggerClient.Log.LogInformation(logIdPrefix + "_eventComponent", new string[] { " <--playerUI_EventPlayer " + 
                e.Control.ToString() + " " +
                e.Event.ToString() + " " +
                e.Parameter.ToString(),
                });

            switch (e.Control)
            {
                case PlayerControl.ControlType.MarkToSpeakBtn:
                    // Both the local flag and the voice insert follow ToggleOn; any other button
                    // event turns them off.
                    markToSpeakActive = (e.EventButton == ButtonToggleControl.EventTypeButton.ToggleOn);
                    cApi.PlayerSetVoiceInsert(e.EventButton == ButtonToggleControl.EventTypeButton.ToggleOn);
                    break;

                case PlayerControl.ControlType.RepeatBtn:
                    cApi.PlayerToggleRepeat();
                    break;
  
                case PlayerControl.ControlType.BackwardsBtn:
                    playerRecap();
                    break;

                case PlayerControl.ControlType.PlayBtn:
                    playerStart(playerActionType.play);
                    break;

                case PlayerControl.ControlType.RecordSpeakBtn:
                    // Speak recording presets the speak action before starting it. The
                    // teacher-mark variant below also pauses playback first.
                    playerPreSet(playerActionType.speak);
                    playerStart(playerActionType.speak);
                    break;

                case PlayerControl.ControlType.RecordBtn:
                    playerStart(playerActionType.record);
                    break;

                case PlayerControl.ControlType.RecordSpeakBtnMarkTeacher:
                    playerPause(playerActionType.play);
                    playerPreSet(playerActionType.speak);
                    playerStart(playerActionType.speak);
                    break;

                case PlayerControl.ControlType.PauseBtn:
                    playerPause(playerActionType.play);
                    break;

                case PlayerControl.ControlType.RecordPauseBtn:
                    playerPause(playerActionType.record);
                    break;

                case PlayerControl.ControlType.RecordSpeakPauseBtn:
                    playerStop(playerActionType.speak);
                    break;

              case PlayerControl.ControlType.StopBtn:
                    // The general stop button stops the playSpeak action, while the speak stop and
                    // speak pause buttons stop only the speak action.
                    playerStop(playerActionType.playSpeak);
                    break;

                case PlayerControl.ControlType.SpeakStopBtn:
                    playerStop(playerActionType.speak);
                    break;

                case PlayerControl.ControlType.SeekSlider:
                case PlayerControl.ControlType.PositionSlider:
                case PlayerControl.ControlType.RecentPointSlider:
                    // The three sliders share this handling. FromToStart begins a seek,
                    // FromToCursor moves the position, and FromToEnd cancels the seek; only the
                    // seek slider then asks whether to clear student tracks.
                    if (e.Event == PlayerControl.EventTypePlayer.FromToStart)
                    {
                        cApi.PlayerSeekInitialize();
                    }
                    if (e.Event == PlayerControl.EventTypePlayer.FromToCursor)
                    {
                        // Example: Parameter 25000 and CurrentFileLengthMilliseconds 240000 give
                        // 25000 × 240000 / 100000 = 60000, with integer division dropping any
                        // remainder.
                        playerSetPosition((e.Parameter * uiData.CurrentFileLengthMilliseconds) / 100000);
                    }
                    if (e.Event == PlayerControl.EventTypePlayer.FromToEnd)
                    {
                        cApi.PlayerSeekCancel();

                        if (e.Control == PlayerControl.ControlType.SeekSlider)
                        {
                            doYouWantToClearStudentTracksWindowShow();
                        }
                    }
                    break;

                case PlayerControl.ControlType.PositionValue:
                    if (e.Event == PlayerControl.EventTypePlayer.FromToCursor)
                    {
                        // Uses the same scaling in two steps: 25000 × 240000 / 100 = 60,000,000,
                        // then / 1000 = 60,000. For non-negative values this equals the single
                        // /100000 used by the sliders, so the label matches the value a cursor
                        // move would seek to.
                        playerUI.SetCommand(PlayerControl.CommandType.PositionValue, 
                            longTimetoString((e.Parameter * uiData.CurrentFileLengthMilliseconds) / 100 / 1000));
                    }
                    break;
 
                case PlayerControl.ControlType.RecentPointValue:
                    if (e.Event == PlayerControl.EventTypePlayer.FromToCursor)
                    {
                        // Unlike the sliders, the recent point value passes Parameter on unscaled.
                        playerSetPosition(e.Parameter);
                    }
                    break;

                case PlayerControl.ControlType.SeekStartButton:
                    // The start and end markers use the same /100000 scaling as the sliders.
                    playerSetStartPosition((e.Parameter * uiData.CurrentFileLengthMilliseconds) / 100000);
                    break;

                case PlayerControl.ControlType.SeekEndButton:
                    playerSetEndPosition((e.Parameter * uiData.CurrentFileLengthMilliseconds) / 100000);
                    break;

                case PlayerControl.ControlType.BalanceSlider:
                    // Balance reacts only to cursor moves, and only when cApi exists; the
                    // parameter is narrowed through longToInt32 first.
                    if (e.Event == PlayerControl.EventTypePlayer.FromToCursor && cApi != null)
                    {
                        cApi.SetBalance(longToInt32(e.Parameter));
                    }
                    break;


                case PlayerControl.ControlType.MyFilesRadioButton:
                    // The list type and directory reread happen only on ItemSelected, but the
                    // trash button and the primary browser hiding below follow every event from
                    // this button.
                    if (e.Event == PlayerControl.EventTypePlayer.ItemSelected)
                    {
                      playerUI.SetProperty(PlayerControl.PropertyType.ListFileType, (object) PlayerControl.LFFileListDirectory.MyFiles);
                      readMyFilesDirectory();
                    }

                    buttonTrashFile.Visible = true;

                    if (mPrimaryBrowser != null)
                    {
                        PrimaryContentBrowserHide();
                    }

                    break;

                case PlayerControl.ControlType.OthersFilesRadioButton:
                    if (e.Event == PlayerControl.EventTypePlayer.ItemSelected)
                    {
                        playerUI.SetProperty(PlayerControl.PropertyType.ListFileType, (object) PlayerControl.LFFileListDirectory.OtherDirectory);

                        // A UNC session folder or a tutor player is accessed directly. Any other
                        // folder is treated as a shared session area and listed through cApi.
                        if (isUncFilePath(uiData.SessionFolder) || IsTutorPlayer())
                        {
                            tryAccessSessionFilesDirectory(uiData.SessionFolder);
                        }

                        // shared session files
                        else              
                        {
                            LoggerClient.Log.LogInformation("Student_main", "Student: listing files for share " + uiData.SessionFolder);
                            cApi.ListShareFiles(uiData.SessionFolder);
                        }
                    }

                    // In the others list, the trash button is visible only for a tutor player; the
                    // handout list below always hides it.
                    buttonTrashFile.Visible = IsTutorPlayer();

                    if (mPrimaryBrowser != null)
                    {
                        PrimaryContentBrowserHide();
                    }

                    break;

                case PlayerControl.ControlType.HandoutRadioButton:
                    if (e.Event == PlayerControl.EventTypePlayer.ItemSelected)
                    {
                        playerUI.SetProperty(PlayerControl.PropertyType.ListFileType, (object) PlayerControl.LFFileListDirectory.HandoutDirectory);
                        actionReadHandoutFiles();
                    }

                    buttonTrashFile.Visible = false;

                    if (mPrimaryBrowser != null)
                    {
                        PrimaryContentBrowserHide();
                    }

                    break;

                case PlayerControl.ControlType.LFFileList:

                    // handout directory
                    if (playerUI.ListType == PlayerControl.LFFileListDirectory.HandoutDirectory)
                    {
                        // c) STUDENT, Create share for handout files  
                        if (e.Event == PlayerControl.EventTypePlayer.FilesSelectedForShare)
                        {
                            // Only the first selected file is shared; any further entries in
                            // FileNames are ignored.
                            LoggerClient.Log.LogInformation("Student_main", "Student: Create share for handout files " + e.FileNames[0] + "  Share: " + SHARE_HANDOUT);
                            cApi.ShareToMyself(e.FileNames[0], SHARE_HANDOUT);
                        }
                        
                        // a) Request tutor to send file to my share
                        if (e.Event == PlayerControl.EventTypePlayer.FilesSelectedForReceive)
                        {
                            LoggerClient.Log.LogInformation("Student_main", "Student: Request Tutor to send file to my share  File: " + e.FileNames[0] + "  Share: " + SHARE_HANDOUT);

                            // Request tutor
                            cApi.SetMyStmProperty(HANDOUTREQUESTED_PROPERTY, SHARE_HANDOUT);

                            // our own share, so file names are converted by the platform so that only file name and no path is shared
                            FileInfo f = new FileInfo(e.FileNames[0]);
                            // The key uses the file name alone, so two requested files with the
                            // same name from different folders write the same property, and the
                            // later value replaces the earlier one.
                            cApi.SetMyStmProperty("Workstation/Reguested_HandoutFiles/" + f.Name, e.FileNames[0]);
                        }
                        break;
                    }

                    //session directory...
                    if (e.Event == PlayerControl.EventTypePlayer.FilesSelectedForOpen)
                    {
                        // The three blocks below test different event values, and e.Event holds
                        // one value, so at most one of them runs per event.
                        string sFilePath = selectedLFDirectoryPath();
                        string sFileName = playerUI.GetPropertyString(PlayerControl.PropertyType.SelectedFile);
                        // A null name means the selection has already been consumed, and the event
                        // is dropped.
                        if (sFileName == null)
                        {//it's already de-queued, nothing to do here
                            break;
                        }

                        // default best case
                        fileSelected = sFilePath + uiData.Slash + sFileName;

                        // shared file (must be sniffed based on filepath)
                        if (isStmFilePath(sFilePath))
                        {
                            // see session sharing areas for explanation
                            fileSelected = m_FileTransferFolder + TRANSFER_MYTRANSFERS + uiData.Postfix + @"\" + sFileName;

                            LoggerClient.Log.LogInformation("Student_main", "Student: getting file from share, " + fileSelected);
                            cApi.GetFileFromShare(sFileName, sFilePath);

                            break;
                        }

                        // FileName contains '\' char and has already been
                        // checked for unsupported formats
                        if (fileSupport.IsSupported(fileSelected))
                        {
                            playerFileChange(StudentApplication.Class.FileChangeActionType.SessionFilesOpen);
                        }

                        // unsupported file in file system: maybe it's executable
                        else
                        {
                            LoggerClient.Log.LogInformation("Student_main", "!! File not Not supported by Player, passing to OS: " + fileSelected);
                            if (actionProcess(fileSelected) != 0)
                            {
                                errorFound(ErrorType.FileOpen, "\n" + fileSelected);
                            }
                        }
                    }

                    // copy selected files from "other" list to "my files directory"
                    if (e.Event == PlayerControl.EventTypePlayer.CopyFilesSelected && config != null)
                    {
                        // When the MyFiles list is active, files are copied into the configured
                        // MyFiles directory. From any other list they go to m_sTutorFilesPath for
                        // a tutor player, or to the MyFiles directory otherwise. The copy is
                        // skipped when config is null.
                        StudentConfiguration.FileCopyTargetType s = StudentConfiguration.FileCopyTargetType.None;
                        string targetFileFolder = null;
                        if (playerUI.ListType == PlayerControl.LFFileListDirectory.MyFiles)
                        {
                            s = StudentConfiguration.FileCopyTargetType.MyFiles;
                            targetFileFolder = readMyFilesDirectorySetting();

                        }
                        else // "Session files"
                        {

                            // From session file folder to own computer
                            s = StudentConfiguration.FileCopyTargetType.SessionFiles;
                            if (IsTutorPlayer())
                            {
                                // source folder (Teacher's Files folder in TTF)
                                targetFileFolder = m_sTutorFilesPath;
                            }

                            // From session file folder to own computer
                            else
                            {
                                // no override
                                targetFileFolder = readMyFilesDirectorySetting();
                            }
                        }

                        // Execute the copy
                        config.FileCopy(s, e.FileNames, targetFileFolder);
                    }

                    // selected MyFiles item is sent to trash...
                    if (e.Event == PlayerControl.EventTypePlayer.ButtonFileDelete && config != null)
                    {
                        string sFileName = playerUI.GetPropertyString(PlayerControl.PropertyType.SelectedFile);
                        string sFilePathAndName = selectedLFDirectoryPath() + uiData.Slash + sFileName;
                        FileInfo fi = new FileInfo(sFilePathAndName);

                        DialogResult r;

                        // A read-only file gets its own warning text; otherwise both prompts are
                        // the same Yes/No question.
                        if ((fi.Attributes & FileAttributes.ReadOnly) > 0)
                        {
                            r = MessageBox.Show(rm.GetString("doYouWantToDeleteReadOnly") +
                                                "\r\n" +
                                                sFileName + "\r\n\r\n" +
                                                rm.GetString("doYouWantToContinue"),
                                                Brand.Brand.ApplicationName,
                                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                                System.Windows.Forms.MessageBoxIcon.Question);
                        }
                        else
                        {
                            r = MessageBox.Show(rm.GetString("doYouWantToDelete") + "\r\n" +
                                                          sFileName + "\r\n\r\n" +
                                                          rm.GetString("doYouWantToContinue"),
                                                          Brand.Brand.ApplicationName,
                                                          System.Windows.Forms.MessageBoxButtons.YesNo,
                                                          System.Windows.Forms.MessageBoxIcon.Question);
                        }

                        // Any answer other than Yes leaves the file untouched.
                        if (r != DialogResult.Yes)
                        {
                            break;
                        }

                        // Clears read-only and every other attribute before the path is passed to
                        // config.FileDelete.
                        fi.Attributes = FileAttributes.Normal;
                        config.FileDelete(sFilePathAndName);
                    }

                    break;

                case PlayerControl.ControlType.FileButtonNew:
                    playerFileChange(StudentApplication.Class.FileChangeActionType.NewFileButton);
                    break;
                case PlayerControl.ControlType.FileButtonOpen:
                    playerFileChange(StudentApplication.Class.FileChangeActionType.OpenFileButton);
                    break;
                case PlayerControl.ControlType.FileButtonSave:
                    string sDefaultPath = readMyFilesDirectorySetting();

                    // The end action is reset to None before save-as, so this save does not chain
                    // into any other action; the MyFiles directory is used as the default
                    // location.
                    uiData.SavingEndAction = StudentApplication.Class.UserInterfaceData.SaveEndActionType.None;
                    menuaction_saveas(sDefaultPath);

                    break;

                case PlayerControl.ControlType.FileButtonDVD:
                  // The audio CD takes precedence when both drives are enabled; if neither is
                  // enabled, the button does nothing.
                  if (AudioCD.Enabled)
                    {
                        playerFileChange(StudentApplication.Class.FileChangeActionType.OpenCDDVDDrive);
                    }
                    else if (videoDvd.Enabled)
                    {
                        cApi.CurrentMedia = ConnectivityApi.MediaType.VideoDvd;
                        actionVideoDVDOn();
                    }
                    break;

                case PlayerControl.ControlType.FileButtonPreviousTrack:
                    cApi.AudioCompactDiskCommand(ConnectivityApi.AudioCompactDiscCommandType.PreviousTrack);
                    break;

                case PlayerControl.ControlType.FileButtonNextTrack:
                    cApi.AudioCompactDiskCommand(ConnectivityApi.AudioCompactDiscCommandType.NextTrack);
                    break;
                case PlayerControl.ControlType.FileButtonDVDMenu:
                    if (cApi != null)
                    {
                        cApi.VideoDvdCommand(ConnectivityApi.VideoDvdCommandType.RootMenu);
                    }
                    
                    break;

                case PlayerControl.ControlType.FeaturesLineGraph:
                    uiData.AudioGraphShowing = e.AudioGraphEnabled;
                    break;

                case PlayerControl.ControlType.FeaturesInstruction:
                    // DISABLE INSTRUCTIONS
                    if (e.InstructionsEnabled == false)
                    {
                        // Disabling disposes the window only when it is still live. Enabling
                        // creates a new window with an empty string and then fills it from
                        // annotations.
                        if (frmInstructions != null && frmInstructions.IsDisposed == false)
                        {
                            frmInstructions.Dispose();
                            frmInstructions = null;
                        }
                    }
                    // ENABLE INSTRUCTIONS
                    else
                    {
                        CreateNewInstructionsWindow(ref styleGuide, ref bmpLibrary, "", true);
                        LoadInstructionFromAnnotations();
                    }
                    break;
                case PlayerControl.ControlType.FeaturesSubtitles:
                    if (e.SubtitlesEnabled == false)
                    {
                        // Disabling closes the view, but the client reference is dropped only when
                        // HasChanged is false, so a client that reports changes is kept.
                        if (SubtitleClient != null && SubtitleClient.View != null && SubtitleClient.View.IsDisposed == false)
                        {
                            SubtitleClient.Close(false);
                            if (!SubtitleClient.HasChanged)
                            {
                                SubtitleClient = null;
                            }
                        }
                    }
                    else
                    {
                        // Enabling creates a new client only when there is none, or when its view
                        // is missing or disposed; otherwise the existing client is kept.
                        if ((SubtitleClient == null || SubtitleClient.View == null || SubtitleClient.View.IsDisposed == true))
                        {
                            CreateNewSubtitleClient();
                        }
                    }
                    break;
                case PlayerControl.ControlType.FeaturesTTS:
                    if (e.Event == PlayerControl.EventTypePlayer.ButtonPressed)
                    {
                        // The TTS window opens only on ButtonPressed, and it opens with empty
                        // text.
                        ShowTTSWindow("");
                    }
                    break;

                // To CD drive button, send drive name
                case PlayerControl.ControlType.FileButtonCD:
                    // The drive name from the first FileNames entry exists only for the duration
                    // of playerFileChange and is cleared afterwards, so only a synchronous read
                    // inside that call sees it.
                    m_sCurrentCDDriveName = e.FileNames[0];
                    playerFileChange(StudentApplication.Class.FileChangeActionType.OpenCDDVDDrive);
                    m_sCurrentCDDriveName = "";
                    break;

                // Microphone button
                case PlayerControl.ControlType.ButtonRecordingMic:
                    // Each recording source button selects its source on cApi and then refreshes
                    // the button bitmaps to show the selection.
                    cApi.SelectRecordingSource(MixerControl.StudyAudioDevice.Microphone);
                    updateButton(PlayerControl.ControlType.ButtonRecordingMic, speakButtonUpdateType.Bitmaps);
                    break;

                // Line in button
                case PlayerControl.ControlType.ButtonRecordingLine:
                    cApi.SelectRecordingSource(MixerControl.StudyAudioDevice.LineIn);
                    updateButton(PlayerControl.ControlType.ButtonRecordingLine, speakButtonUpdateType.Bitmaps);
                    break;

                // Virtual device (webcam..?) button
                case PlayerControl.ControlType.ButtonRecordingVirtual:
                    cApi.SelectRecordingSource(MixerControl.StudyAudioDevice.VirtualDevice);
                    updateButton(PlayerControl.ControlType.ButtonRecordingVirtual, speakButtonUpdateType.Bitmaps);
                    break;
            }
        }

        // EXERCISE (Html / HTML window)
        private void LoadExerciseFromAnnotations(List<NCommon.IPlayerAnnotation> annos)
        {
            // Html exercises (RecentPoint)
            var htmlAnnos = cApi.GetAnnotationsOfType(annos, NCommon.TAnnotationType.HTML_FILE);
            // The annotations are narrowed to HTML_FILE entries here, and the filtered loader then
            // handles thread marshalling and updating the window.
            LoadExerciseFromFilteredAnnotations(htmlAnnos);
        }

        /// <summary>
        /// Re-queues itself on the UI thread when called from another thread. An empty list hides
        /// the HTML window and clears the exercise content. A list whose first entry has a file
        /// name opens a window only if none exists, and loads it with the last entry's file. An
        /// existing window is not reloaded; it is only shown and brought to front. Exceptions are
        /// logged under the getExerciseAnnotationsCallback name.
        /// </summary>
        private void LoadExerciseFromFilteredAnnotations(List<NCommon.IPlayerAnnotation> annos)
        {
            // UI update must be in UI thread
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<List<NCommon.IPlayerAnnotation>>(LoadExerciseFromFilteredAnnotations), annos);
                return;
            }
            try
            {
                var htmlAnnos = annos;

                // If there aren't any annotations, close the explicit exercise window
                if (htmlAnnos.Count == 0)
                {
                    // Let's assume there is no explicit exercise at current position
                    ShowHtmlWindow(null, true);

                    // With no window there is nothing to clear. With a live window, the content is
                    // cleared and control falls through to Show and BringToFront below.
                    if (frmExercise == null || frmExercise.IsDisposed)
                    {
                        return;
                    }

                    frmExercise.OpenContent(null);
                }
                // If annotation has a location, update window
                else if (htmlAnnos[0].iFilename != null && htmlAnnos[0].iFilename != "")
                {
                    // there is no exercise window, so trigger window show which will load the content.
                    if (frmExercise == null || frmExercise.IsDisposed)
                    {
                        // The first annotation decides whether there is a file, but the last one
                        // supplies it: with three entries and a name on entry 0, entry 2's
                        // iFilename is loaded.
                        ShowHtmlWindow(htmlAnnos[htmlAnnos.Count - 1].iFilename, false);
                        // The window is checked again after ShowHtmlWindow, because the loader
                        // returns without showing anything if no window was created.
                        if (frmExercise == null || frmExercise.IsDisposed)
                        {
                            return;
                        }
                        frmExercise.OpenContent(htmlAnnos[htmlAnnos.Count - 1].iFilename);
                    }
                }
                else
                {
                    //!! we shouldn't even be here like this
                    return;
                }

                // Reached after clearing a live window, after creating a new one, or when a window
                // already existed and the list was non-empty.
                frmExercise.Show();
                frmExercise.BringToFront();
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError("Student_main", "getExerciseAnnotationsCallback() Exception: " + ex.ToString());
            }
        }
    }
}

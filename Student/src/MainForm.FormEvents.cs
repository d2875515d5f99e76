/*
 * Runs the main student window's startup, shutdown, mouse, drag-and-drop and menu events.
 * MainForm_Load reads settings from myDataReader into uiData and chooses the UI from the
 * tutor-player check, the program identity and the lite connection mode. It then builds the player
 * tabs, starts timers and a renamer thread, and opens a new file when no startup file was given.
 * MainForm_FormClosing tears down in a fixed order and ends the process with Environment.Exit.
 * Menu popups rebuild their texts and enabled states from resources and the uiData.FeatureSystem
 * bitmask each time they open. playerFileChange moves file-change requests onto the UI thread.
 */
namespace StudentApplication
{
	using System;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Threading;
	using System.Diagnostics;
	using System.ServiceModel;
	using System.Globalization;
	using System.Threading.Tasks;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using Brand;
	using BitmapsStudy;
	using NCommon;
	using StudentApplication.Class;
	using StudentApplication.Forms;
	using PlayerControl;
	using Logger;

    public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
    {
        /// <summary>
        /// Returns true at once if solo mode is already activated or lite is forced. Otherwise it
        /// asks the user for a recorder mode. It returns false only when that dialog ends with
        /// Abort.
        /// </summary>
        private bool SoloActivationCheck()
        {
            if (IsSoloActivated()) return true;
            if (IsAlwaysUseLiteEnabled()) return true;
            string culture = (string)myDataReader.Get( DataReader.ReaderDataType.Culture );
            // The shared style guide and bitmap library are passed by ref, together with the
            // culture read from the settings.
            frmRecorderModeQueryWindow wnd = new frmRecorderModeQueryWindow( ref styleGuide, ref bmpLibrary, culture );
            wnd.Icon = this.Icon;
            DialogResult dr = wnd.ShowDialog();
            switch ( dr )
            {
                case DialogResult.OK:
                    if ( wnd.IsSoloSelected )
                    {
                        // Choosing solo opens the license activation wait dialog before the check
                        // is repeated.
                        LaunchWaitLicenseActivationDialog( null );
                        // The recursive call checks activation again. If activation still has not
                        // happened, the mode dialog appears again, so this repeats until
                        // activation succeeds, another mode is chosen, or the user aborts.
                        return SoloActivationCheck();
                    }
                    // OK without solo, and any result other than OK or Abort (for example Cancel),
                    // falls through to the remember step and returns true.
                    break;
                case DialogResult.Abort:
                    return false;
            }

            // The registry is written only when the user ticked the remember option in the dialog.
            if ( wnd.RememberChoices ) SaveRecorderModeToRegistry();
            return true;
        }

        /// <summary>
        /// All construction work is delegated to Initialize with the resource manager and startup
        /// parameters.
        /// </summary>
        public MainForm( System.Resources.ResourceManager resourceManager, MainParameters mainParameter)
        {
			Initialize( resourceManager, mainParameter );
        }

        /// <summary>
        /// Creates the Player and Library tabs only on the first call. Later calls only reload
        /// their brand images, so calling it again adds no duplicate controls or event handlers.
        /// </summary>
        private void PlayerTabsCreate()
        {
            // Layout is suspended here and resumed at the end, so all tab changes are laid out
            // together.
            playerTabs.SuspendLayout();
            if (playerTabPlayer == null)
            {
                //Player
                playerTabPlayer = new PlayerControl.PlayerTab();
                playerTabPlayer.Location = new System.Drawing.Point(0, 0);
                playerTabPlayer.Name = "playerTabPlayer";
                playerTabPlayer.Text = GetLocalizedString( "playerTabsPlayerTab", "Player" );
                playerTabPlayer.ImageFront = GetBrandData(BrandPropertyType.bitmapPlayerMenuPlay);
                playerTabPlayer.ImageBack = GetBrandData(BrandPropertyType.bitmapPlayerMenuPlayBack);
                // Only the Player tab starts checked, so the player view is the default selection.
                playerTabPlayer.Checked = true;
                // The handler is attached only when the tab is created, so later refresh calls
                // cannot subscribe it twice.
                playerTabPlayer.CheckedChanged += new System.EventHandler(this.playerTabPlayer_CheckedChanged);
                playerTabs.Controls.Add(playerTabPlayer);
            }
            else
            {
                playerTabPlayer.ImageFront = GetBrandData( BrandPropertyType.bitmapPlayerMenuPlay );
                playerTabPlayer.ImageBack = GetBrandData( BrandPropertyType.bitmapPlayerMenuPlayBack );
            }

            if (playerTabContent == null)
            {
                //Library
                playerTabContent = new PlayerControl.PlayerTab();
                playerTabContent.Location = new System.Drawing.Point(0, 0);
                playerTabContent.Name = "playerTabContent";
                playerTabContent.Text = GetLocalizedString( "playerTabsLibraryTab", "Library" );
                playerTabContent.ImageFront = GetBrandData(BrandPropertyType.bitmapPlayerMenuContent);
                playerTabContent.ImageBack = GetBrandData(BrandPropertyType.bitmapPlayerMenuContentBack);
                playerTabContent.CheckedChanged += new System.EventHandler(this.playerTabContent_CheckedChanged);
                playerTabs.Controls.Add(playerTabContent);
            }
            else
            {
                playerTabContent.ImageFront = GetBrandData( BrandPropertyType.bitmapPlayerMenuContent );
                playerTabContent.ImageBack = GetBrandData( BrandPropertyType.bitmapPlayerMenuContentBack );
            }
            // Bringing the tab strip to the front keeps it above other controls placed at the same
            // location.
            playerTabs.BringToFront();
            playerTabs.ResumeLayout();
        }

        private void notifyIconContextMenu_Popup(object obj, EventArgs ea)
        {
            // The tray menu is rebuilt on every popup, so its items always match the window's
            // current visibility.
            notifyIconContextMenu.MenuItems.Clear();
            if(!Visible) // Toggle is opposite to form visibility, Show/Hide item should only appear when GUI is not visible.
            {
                notifyIconContextMenu.MenuItems.Add(menuItem13);
            }
            // menuItem14 is added in every case, whatever the visibility.
            notifyIconContextMenu.MenuItems.Add(menuItem14);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            LoggerClient.Log.LogInformation("Student_main", "Notifyicon double-clicked, showing GUI");
            // A double-click always brings the GUI back, whatever the tray menu shows.
            toggleHidden(false, true);
        }

        private void minimizeButton_EventButton(object obj, ButtonControl.MyEventArgs e)
        {
            windowState = FormWindowState.Minimized;
        }

        private void closeButton_EventButton(object obj, ButtonControl.MyEventArgs e)
        {
            // The close button does not exit directly. It records CloseButton as the pending
            // file-change action, which the rest of the file-change handling acts on.
            playerFileChange(FileChangeActionType.CloseButton);
        }

        private void closeButton_EventContinue()
        {
            // Continuation after the close request, where the exit path is chosen.
            SelectExitMethod();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The stopwatch runs from load onward; FormClosing writes its elapsed milliseconds in
            // the exit trace.
            stopWatch.Start();
			// The LDAP username lookup runs on a background task so form loading is not blocked;
			// nothing in this method waits for it.
			Task.Factory.StartNew( () =>
               {
                   GetLDAPUsername();
               } );

            LoggerClient.Log.LogInformation("Student_main", "Loading main form...");
            // The form stays hidden while it loads; the tray icon is set up next so the
            // application is reachable in the meantime.
            Hide();
            loadNotifyIcon();
            SetMFFAssociation();
            LoggerClient.Log.LogInformation("Student_main", " Initialising locals");

            // If local initialisation fails, the process is removed from the watch list before
            // exiting, and the return stops any further setup.
            if (!initLocals())
            {
                STM.Helper.Client.Watches.Remove( Process.GetCurrentProcess() );
                Application.Exit();
                return;
            }

            // The tutor-player check comes first, so a tutor player never takes the Study, Primary
            // or Vocab paths.
            if (IsTutorPlayer())
            {
                switchToLiteUI();//use lite as default for tutor mode
            }
            else if (initialProgramIdentity == (int)ProductVisibleName.Study)
            {
                // In Study, only Connect is enabled at first, because there is no connection yet
                // to drop or redirect.
                menuConnectTo.Enabled = true;
                menuDisconnect.Enabled = false;
                menuChangeServer.Enabled = false;
                licLeaseLiteLicense();
            }
            else if (initialProgramIdentity == (int)ProductVisibleName.Primary)
            {
                initPrimary();
            }
            else if (initialProgramIdentity == (int)ProductVisibleName.Vocab)
            {
                initBellavexVoiceNet();
            }

            loadNotifyIconText();
            // FeatureSystem starts as the default feature set. fileMenu_Popup later tests its bits
            // to enable menu items.
            uiData.FeatureSystem = uiData.FeatureDefault;
            featureLaunch(uiData.FeatureSystem);
            uiData.OperatingSystem = SupportedOSVersion();

            ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableFollowButtons); ////LP-284, Follow buttons in GUI must be disabled if we don't have connection.

            // The window starts minimized only when both a startup file was given and
            // startMinimized is set.
            if (uiData.StartUpFile != null && startMinimized)
            {
                LoggerClient.Log.LogInformation("Student_main", " - - startMinimized");
                Visible = false;
                this.WindowState = FormWindowState.Minimized;
            }
            // Only UnauthorizedAccessException is caught here; any other exception from the
            // settings reads or later setup leaves this method.
            try
            {
                uiData.ChangeServerEnabled = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ChangeServerEnabled));
                // Changing the server is allowed only when both the Enabled flag and the
                // ChangeServer setting are true. For example, Enabled false gives false whatever
                // ChangeServer holds. The ChangeableServer case below overrides both.
                uiData.ChangeServerAllowed = uiData.ChangeServerEnabled && (Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ChangeServer)));
                uiData.KeepMonitorLine = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.KeepMonitorLine));
                uiData.ScreenFullScreen = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ScreenFullScreen));
                uiData.ScreenStayOnTop = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ScreenStayOnTop));
                uiData.ShowStudentName = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ShowStudentName));
                uiData.BrandName = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.BrandName));
                uiData.InstallVersion = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.InstallVersion));
                uiData.ShowLicHolder = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ShowLicHolder));
                uiData.ShowPrimaryContent = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ShowPrimaryContent, true));

                uiData.ContentLocation = (string)myDataReader.Get( DataReader.ReaderDataType.ContentLocation );

                //Player screen
                PlayerTabsCreate();
                playerTabs.Visible=true;
                playerTabs.BringToFront();

				// Set LiteMode variabls and lauch order
                String liteMode = myDataReader.Get(DataReader.ReaderDataType.LiteConnectionMode).ToString();
                if (liteMode != null) {
                    // The stored text is parsed as the enum's integer value. Non-numeric text
                    // makes int.Parse throw FormatException, which the catch below does not
                    // handle.
                    uiData.LiteMode = (LiteConnectionMode)int.Parse(liteMode);
                }
                else {
                    uiData.LiteMode = LiteConnectionMode.None;
                }
                switch (uiData.LiteMode)
                {
                    // Static server: the lite connection mode is enabled and ExitFake is set
                    // before the lite UI is shown.
                    case LiteConnectionMode.StaticServer: //static server
                        uiData.LiteConnectionModeEnabled = true;
                        myDataReader.Set(DataReader.ReaderDataType.ExitFake,true);
                        // The caption is set before switching UI so that connect, disconnect and
                        // reconnect can detect this startup state for autolaunch.
                        saTextChange (saTextType.ActivityName, "Connecting..."); //Add "Connecting..." caption, so at connect/disconnect/reconnect case we can handle autolaunch properly.
                        switchToLiteUI();
 						//In case of Liteconnectionmodeenabled still offer the UI chosing structure to the user
                        break;
                    case LiteConnectionMode.ChangeableServer: //changeable server
                        // Changeable server turns on connect/disconnect and server changes,
                        // whatever the settings read above held.
                        uiData.ConnectDisconnectAllowed = true;
                        uiData.ChangeServerAllowed = true;
                        uiData.ChangeServerEnabled = true;
 
                        uiData.LiteConnectionModeEnabled = true;
                        switchToLiteUI();
						//In case of Liteconnectionmodeenabled still offer the UI chosing structure to the user
                        break;
                    // Standalone only switches the UI; it leaves LiteConnectionModeEnabled and
                    // ConnectDisconnectAllowed unchanged here.
                    case LiteConnectionMode.Standalone: //standalone
                        switchToLiteUI();
                        break;
                    default:
                        // Only when no lite mode is set are these two flags taken from the
                        // settings.
                        uiData.ConnectDisconnectAllowed = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.ConnectDisconnect));
                        uiData.LiteConnectionModeEnabled = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.LiteConnectionQueryEnabled));
                        break;
                }

                //window title
                if (uiData.ShowStudentName || IsTutorPlayer( ) || uiData.ShowLicHolder )
                {
                    // The tutor player text wins over both the student-name and license-holder
                    // options.
                    if(IsTutorPlayer())
                    {
                        notifyIcon1.Text = getTutorPlayerNotifyIconText();
                        SetTitleWindowText( "Product", getTutorPlayerName(), false );
                    }
                    else
                    {
                        string installversion = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.InstallVersion));
                        // The student name is checked before the license holder. License-holder
                        // text is used only for the Study identity.
                        if (uiData.ShowStudentName)
                        {
	                        notifyIcon1.Text = global::Brand.Brand.ApplicationName + " " + getProductName() + " " + installversion + " " + uiData.Postfix;
	                        SetTitleWindowText("Product", uiData.BrandName + uiData.Postfix, false);
                        }
                        else if (uiData.ShowLicHolder && initialProgramIdentity == (int)ProductVisibleName.Study)
                        {
	                        notifyIcon1.Text = global::Brand.Brand.ApplicationName + " " + getProductName() + " " + installversion + " " + uiData.Postfix;
	                        // nameLabel sometimes has clipped texts due to being too long. We show here the complete string as tooltip.
	                        string caption = "";
	                        if (caption.Length > 26)
	                        {
			                    ttip = new ToolTip();
			                    ttip.SetToolTip ( this.nameLabel, caption );
			                    caption = caption.Substring(0, 22) + "...";
	                        }
	                        SetTitleWindowText("Product", caption, false);
                        }
                    }
                }

                // The renamer thread runs only when a name or license holder is shown; FormClosing
                // aborts it.
                if(uiData.ShowStudentName || uiData.ShowLicHolder)
                {
                    windowsRenamerThread = new Thread(new ThreadStart(WindowsNamerThread));
                    windowsRenamerThread.Start();
                }

                timerStartup.Interval=100;
                timerStartup.Enabled=true;

                // The IE zone settings are rewritten on every load, not just once at install.
                AlterIESettingsForBHO();
                // Audio device verification reports its result through
                // audioVerifyAudioDevicesCallback.
                cApi.VerifyAudioDevices(audioVerifyAudioDevicesCallback);

				//Volume Level Timer Setup
                mVolumeLevelTimer.Interval = 50;
                mVolumeLevelTimer.Tick += new EventHandler(mVolumeLevelTimer_Tick);
                if ((int)readRegistry(global::Brand.Brand.RegistryFullPath, Registry.LocalMachine, "UseVolumeBar", 0) != 0)
                {
                    mVolumeLevelTimer.Start();
                }
                // Clearing the session lock lets Form1_DragDrop accept dropped files again.
                myActivity.SessionActivityLock = 0;

                // With no startup file, a new empty file is started; a startup file is handled
                // elsewhere.
                if (uiData.StartUpFile == null)
                {
                    LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: Calling action_newfile()");
                    action_newfile();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The settings file could not be read, so the user is told and the application
                // exits; the return skips the final log line.
                MessageBox.Show("Access denied occured on Student.Settings file read\nApplication will be closed.", "Study Student", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
                return;
            }
            Logger.LoggerClient.Log.LogInformation("Student_main", "... main form loading done");
        }

        /// <summary>
        /// Returns without change on Windows versions below major version 6. Otherwise it writes 0
        /// to value "2500" under the current user's zone keys 1, 3 and 4, in that order.
        /// </summary>
        private void AlterIESettingsForBHO()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm AlterIESettingsForBHO Enabling ProtectedMode for InternetZone, LocalIntraNet Zone and Restricted Zone");

            //Enabling the Protected Mode for some IE Zones(currently Internet Zone ("3"), Local intranet Zone("1")) and Restricted Zone("4") so that the BHO can be stopped by Windows if needed because of a crash. No influence on Win XP as there is no Protected Mode in XP.
            //See: http://msdn.microsoft.com/en-us/library/bb250462.aspx
            if (Environment.OSVersion.Version.Major < 6)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm AlterIESettingsForBHO Cannot enabled Protected Mode. Protected Mode supported only in Windows Vista and above");
                return;
            }

            // OpenSubKey returns null for a missing key, and the SetValue call then throws. Any
            // failure is logged and stops the sequence, and zones already written stay changed.
            try
            {
                RegistryKey key1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\1", true);
                key1.SetValue("2500", 0);
                key1.Close();

                RegistryKey key3 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\3", true);
                key3.SetValue("2500", 0);
                key3.Close();

                RegistryKey key4 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\4", true);
                key4.SetValue("2500", 0);
                key4.Close();
            }
            catch(Exception exc)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm AlterIESettingsForBHO Failed to enabled Internet Explorer Protected Mode settings: " + exc.ToString());
                return;
            }

            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm AlterIESettingsForBHO ProtectedMode enabled for InternetZone, LocalIntraNet Zone and Restricted Zone");
        }


        /// <summary>
        /// Cleans the directory named by the TMP environment variable. It deletes files matching
        /// StudyExercise_* and, recursively, folders matching Exercise_*.
        /// </summary>
        void RemoveExerciseTempFiles()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("TMP"));
            foreach (FileInfo file in dirInfo.GetFiles("StudyExercise_*"))
            {
                // Each deletion has its own try, so one locked file or folder is logged and
                // skipped without stopping the rest.
                try
                {
                    File.Delete(file.FullName);
                }
                catch (Exception exc)
                {
                    Logger.LoggerClient.Log.LogWarning(logIdPrefix + "_action", "MainForm RemoveExerciseTempFiles() Exception " + exc.ToString());
                }
            }

            foreach (DirectoryInfo dir in dirInfo.GetDirectories("Exercise_*"))
            {
                try
                {
                    Directory.Delete(dir.FullName, true);
                }
                catch (Exception exc)
                {
                    Logger.LoggerClient.Log.LogWarning(logIdPrefix + "_action", "MainForm RemoveExerciseTempFiles() Exception " + exc.ToString());
                }
            }
        }
        /// <summary>
        /// Tears down in a fixed order: temp files, the transfer folder, the STM UI, subtitles, the
        /// connection, the renamer thread, watchers, the player and cApi, then config and the data
        /// reader. The process then ends.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm MainForm_Closing Enter");

            // When exit is not permitted for this close reason, the close is cancelled before
            // anything is torn down, so the form stays fully usable.
            if (!IsExitPermitted(e.CloseReason))
            {
                Logger.LoggerClient.Log.LogWarning(logIdPrefix + "_action", "MainForm MainForm_Closing Exit not approved, cancelling exit");
                e.Cancel = true;
                return;
            }

            RemoveExerciseTempFiles();

            LoggerClient.Log.LogInformation("Student_main", "Trying to clear the file transfer folder");
            // Only top-level files in the transfer folder are deleted; subfolders are left. Each
            // failed file is logged and skipped.
            if (m_FileTransferFolder != null && Directory.Exists(m_FileTransferFolder))
            {
                foreach (string f in Directory.GetFiles(m_FileTransferFolder))
                {
                    try
                    {
                        LoggerClient.Log.LogInformation("Student_main", "Clearing : " + f);
                        File.Delete(f);
                    }
                    catch (Exception exc)
                    {
                        LoggerClient.Log.LogError("Student_main", "Clear failed due to " + exc.ToString());
                    }
                }
			}

            if (stsUI != null)
            {
                // The STM interface is detached before Dispose, and the field is cleared so it is
                // not disposed twice.
                stsUI.SetSTMInterface( null );
                stsUI.Dispose();
                stsUI = null;
            }

            if (SubtitleClient != null)
            {
                SubtitleClient.Close( true );
            }

            // Disconnect runs after the subtitle client is closed.
            Disconnect(false);

            if (windowsRenamerThread != null)
            {
                windowsRenamerThread.Abort();
            }
            windowsRenamerThread = null;

            Directory.SetCurrentDirectory(Path.GetTempPath());
            unLoadFilesWatchers();
            notifyIcon1.Visible = false;

            if (playerHandler != null)
            {
                playerHandler.Reset();
                playerHandler.Dispose();
            }

            try
            {
                // A failure in cApi is logged and rethrown. That skips the config and data-reader
                // cleanup and the Environment.Exit below.
                if (cApi != null)
                {
                    cApi.PlayerImmediateNewFile();
                    cApi.Close();
                    cApi = null;
                }
            }
            catch
            {
                Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", " MainForm_Closing this.cApi.RestoreMixerValues");
                throw;
            }

            try
            {
                // After config closes, the session files directory and TemporaryFilesDirectory
                // settings are reset to uiData.EmptyNotNull.
                if (config != null)
                {
                    config.Close();
                    writeSessionFilesDirectorySetting(this.uiData.EmptyNotNull);
                    myDataReader.Set(DataReader.ReaderDataType.TemporaryFilesDirectory, this.uiData.EmptyNotNull);
                }
                if (myDataReader != null)
                {
                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm MainForm_Closing myDataReader.Close Enter");
                    myDataReader.Close();
                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm MainForm_Closing myDataReader.Close Exit");
                }
            }
            catch (UnauthorizedAccessException)
            {
            }

            actionCloseWindows();

            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm_Closing Exit");

            Trace.WriteLine("EXIT SEQUENCE END at " + stopWatch.ElapsedMilliseconds + " ms");
            // The process ends here with code 0, so nothing that would normally follow the closing
            // event runs.
            Environment.Exit(0);
        }

        /// <summary>
        /// F4 pressed with any modifier (Alt, Ctrl or Shift) is marked handled and logged; plain F4
        /// is not touched.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 && e.Modifiers != Keys.None)
            {
                e.Handled = true;
                Logger.LoggerClient.Log.LogInformation( logIdPrefix + "_action", "MainForm MainForm_KeyDown handled alt+F4.");
            }
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help is shown only when the request comes from the form itself. Every request is
            // marked handled, including those raised by child controls.
            if (sender.Equals(this))
            {
                showHelp();
            }
            hlpevent.Handled = true;
        }

        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while a session activity lock is active, that is, whenever
            // SessionActivityLock is nonzero.
            if (myActivity.SessionActivityLock != 0)
            {
                LoggerClient.Log.LogInformation("Student_main", "Session lock is ON, skipping files dropped on the GUI");
                return;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] f = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first dropped file is opened; any others are ignored.
                LoggerClient.Log.LogInformation("Student_main", "Files dropped on GUI, opening " + f[0]);
                uiData.StartUpFile = f[0];
                // Invoke runs StartupFile on the UI thread and waits for it, using the path stored
                // in uiData.StartUpFile just before.
                this.Invoke(new StartupFileCallback(StartupFile));
            }
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // The copy cursor is shown only for file drops, so other data cannot be dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void form_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The press point is stored in form client coordinates; form_MoveForm measures
                // movement against it.
                uiData.MouseDownPoint=new Point(e.X,e.Y);
                uiData.FormMoving = true;
            }
        }

        private void form_MoveForm(object sender, MouseEventArgs e)
        {
            if(uiData.FormMoving)
            {
                // Because the form moves with the cursor, the client press point stays under the
                // cursor. For example, a press at (10,5) and a move to (14,2) shifts the window by
                // (4,-3).
                Point p = new Point(e.X-uiData.MouseDownPoint.X, e.Y-uiData.MouseDownPoint.Y);
                Location=new Point(Location.X + p.X,Location.Y + p.Y);
                // Keeps the external window anchored after each move step.
                UpdatePronounceClientAnchor();
            }
        }

        /// <summary>
        /// Reads an executable path from the LocalMachine registry and returns null if the key or
        /// value is missing or the file does not exist. It reuses pronounceProcess while that is
        /// running, then any running process of that name. A new process is started only when
        /// createNew is true.
        /// </summary>
        private Process FindPronounceProcess( bool createNew )
        {
            RegistryKey pathKey = Registry.LocalMachine.OpenSubKey( "Software\\Pridelio\\Pronounce", false );
            if ( pathKey == null )
                return null;
            string procName = (string)pathKey.GetValue( "pronounce", "" );
            pathKey.Close(); pathKey.Dispose();
            if ( procName == "" || !File.Exists( procName ) )
                return null;

            if ( pronounceProcess != null && !pronounceProcess.HasExited )
                return pronounceProcess;

            Process[] pp ;
            pp = Process.GetProcessesByName("Pronounce");

            // The loop returns on its first pass, so it yields the first running process of that
            // name, if any.
            for ( int i = 0 ; i < pp.Length ; ++i )
            {
                return pp[ i ];
            }

            if ( !createNew )
                return null;

            Process np = new Process();
            np.StartInfo.FileName = procName;
            // The working directory is the executable's own folder.
            np.StartInfo.WorkingDirectory = Path.GetDirectoryName( procName );
            np.Start();

            return np;
        }
        /// <summary>
        /// Moves the external process's main window so its top-left corner sits at this form's
        /// right edge and top. Nothing happens until that process has a main window handle.
        /// </summary>
        private void UpdatePronounceClientAnchor()
        {
            if (pronounceProcess != null && pronounceProcess.MainWindowHandle!=IntPtr.Zero)
                SetWindowPos(pronounceProcess.MainWindowHandle, IntPtr.Zero,
                    Location.X + Width, Location.Y,
                    0, 0, 69);
        }

        private void form_MouseUp(object sender, MouseEventArgs e)
        {
            // The window location is saved on every mouse-up, even when no drag took place.
            uiData.FormMoving=false;
            NumberFormatInfo en2 = new NumberFormatInfo();
            en2.NumberDecimalDigits = 0;
            writeApplicationLocation(Location.X.ToString(en2),Location.Y.ToString(en2));
        }

        private void fileLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // The File menu is rebuilt in a fixed order on each press, then shown just below the
            // label.
            fileMenu.MenuItems.Clear();
            fileMenu.MenuItems.Add(menuItem1);
            fileMenu.MenuItems.Add(menuItem2);
            fileMenu.MenuItems.Add(menuItemOpenMMS);
            fileMenu.MenuItems.Add(menuItem25);
            fileMenu.MenuItems.Add(menuItem3);
            fileMenu.MenuItems.Add(menuItem9);
            fileMenu.MenuItems.Add(menuItem8);
            fileMenu.MenuItems.Add(menuItem10);
            fileMenu.MenuItems.Add(menuItem11);
            fileMenu.MenuItems.Add(menuItem6);
            fileMenu.Show(this.fileLabel, new System.Drawing.Point(0, fileLabel.Size.Height));
        }

        private void menuLabel_MouseEnter(object obj, EventArgs args)
        {
            (obj as Label).Font = new Font("Roboto", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        }

        private void menuLabel_MouseLeave(object obj, EventArgs args)
        {
            (obj as Label).Font = new Font("Roboto", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }

        private void toolsLabel_MouseDown(object sender, MouseEventArgs e)
        {
            toolsMenu.Show(this.toolsLabel, new System.Drawing.Point(0, toolsLabel.Size.Height));
        }

        private void helpLabel_MouseDown(object sender, MouseEventArgs e)
        {
            helpMenu.Show( this.helpLabel, new System.Drawing.Point( 0, helpLabel.Size.Height ) );
        }

        private void fileMenu_Popup(object sender, EventArgs e)
        {
            // Texts are reloaded from resources on each popup, so a culture change shows up
            // without rebuilding the menu.
            menuItem1.Text = rm.GetString("newfileText");
            menuItem2.Text = rm.GetString("openText");
            menuItem25.Text = rm.GetString("openStreamText");
            menuItem3.Text = rm.GetString("saveText");
            menuItem9.Text = rm.GetString("saveasText");
            menuItem8.Text = rm.GetString("myFilesText");
            if (IsTutorPlayer())
                menuItem10.Text = rm.GetString("tutorFilesText");
            else
                menuItem10.Text = rm.GetString("sessionFilesText");
            menuItem6.Text = rm.GetString("exitText");

            // Each item is enabled when its FeatureMapTable bit is set in FeatureSystem: index 7
            // for new, 5 for open, 6 for save as and 8 for exit. Open stream follows Open.
            menuItem1.Enabled = ((uiData.FeatureSystem & uiData.FeatureMapTable[7]) != 0);
            menuItem2.Enabled=((uiData.FeatureSystem & uiData.FeatureMapTable[5]) != 0);
            menuItem25.Enabled = menuItem2.Enabled;
            // Save starts disabled and is enabled only for a current file whose name differs from
            // the default new-file name.
            menuItem3.Enabled = false;
            menuItem9.Enabled=((uiData.FeatureSystem & uiData.FeatureMapTable[6]) != 0);
            menuItem6.Enabled=((uiData.FeatureSystem & uiData.FeatureMapTable[8]) != 0);

            if (this.uiData.CurrentFileName != null && !this.uiData.CurrentFileName.Equals(this.rm.GetString("defaultnewfilenameText")))
            {
                // A file with the native extension follows the save-as feature bit; any other
                // named file can always be saved. For example, with bit 6 clear, Save is off for a
                // native file but on for other files.
                if (config != null && config.MyNativeExtension(this.uiData.CurrentFileName))
                {
                    menuItem3.Enabled = ((this.uiData.FeatureSystem & uiData.FeatureMapTable[6]) != 0);
                }
                else
                {
                    menuItem3.Enabled = true;
                }
            }
            // Whether the session files item is enabled comes from the player UI's Sessions
            // control status.
            menuItem10.Enabled=this.playerUI.GetControlStatus(ControlType.Sessions);
            //save and saveas not available in tutor
            bool showSave = InThisModule(moduleFeatureTypes.save);
            // Visibility comes from the module's features, independently of the enabled states set
            // above.
            menuItem3.Visible = showSave;
            menuItem9.Visible = showSave;
            menuItem25.Visible = InThisModule(moduleFeatureTypes.openStream);
        }

        private void settingsMenu_Popup(object sender, EventArgs e)
        {
            menuItem26.Text = rm.GetString("tutorSelectionText");
            menuItem4.Text = rm.GetString("audioWizardText");
            menuItem12.Text = rm.GetString("settingsText");
            menuItem15.Text = rm.GetString("personalDataText");

            // Personal data is always hidden, and the whiteboard item appears only when the module
            // has that feature.
            menuItem26.Visible = readTutorSelection();
            menuItem15.Visible = false;
            menuItem23.Visible = false;
            if (InThisModule(moduleFeatureTypes.whiteBoard))
            {
                menuItem23.Text = rm.GetString("whiteBoardText");
                menuItem23.Visible = true;
            }

            menuItem4.Enabled = this.audioWizardExists() ? true : false;
            // Personal data is enabled only while cApi is connected to a tutor.
            menuItem15.Enabled = this.cApi.ConnectionManagerState == StateManagerStateType.ConnectedToTutor;

            menuChangeServer.Text = rm.GetString("changeServer");
            // The item is shown only when server changes are allowed and either the product is not
            // Study or lite connection mode is enabled. For example, Study with lite mode off
            // hides it.
            menuChangeServer.Visible = uiData.ChangeServerAllowed && (initialProgramIdentity != (int)ProductVisibleName.Study || uiData.LiteConnectionModeEnabled);
            // Admin items are shown only to an admin user; the license item also needs the
            // licenseInput module feature.
            if (!config.AdminUser)
            {
                menuItem21.Visible = false;
                menuItem24.Visible = false;
            }
            else
            {
                menuItem21.Visible = true;
                menuItem24.Visible = InThisModule(moduleFeatureTypes.licenseInput);
                menuChangeServer.Visible = uiData.ChangeServerAllowed && (initialProgramIdentity != (int)ProductVisibleName.Study || uiData.LiteConnectionModeEnabled);

                menuItem21.Text = rm.GetString("adminText");
                menuItem22.Text = rm.GetString("adminSettingsText");
                menuItem24.Text = rm.GetString("adminLicenseText");
            }
        }

        private void menuItem12_Click(object sender, EventArgs e)
        {
            settingsWindowShow();
        }

        private void menuItem26_Click(object sender, System.EventArgs e)
        {
            tutorSelectionWindowShow();
        }

        private void menuItem4_Click(object sender, EventArgs e)
        {
            // A nonzero result from launching the audio wizard is reported as an AudioWizard
            // error.
            if (this.actionProcess(this.audioWizardPathName(),
                this.audioWizardArgument()) != 0)
            {
                this.errorFound(ErrorType.AudioWizard, null);
            }
        }

        private void menuItem15_Click(object sender, EventArgs e)
        {
        }

        private void menuItem18_Click(object sender, EventArgs e)
        {
            // Both the bitmaps and the texts of the Speak button are refreshed.
            updateButton(ControlType.Speak, speakButtonUpdateType.Bitmaps);
            updateButton(ControlType.Speak, speakButtonUpdateType.Texts);
        }

        private void helpMenu_Popup(object sender, EventArgs e)
        {
            menuItem5.Text = rm.GetString("OnlinehelpText");
            menuItem7.Text = rm.GetString("aboutText");
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            // New File only records the request; playerFileChange stores it as the pending action.
            playerFileChange( FileChangeActionType.NewFileMenuItem );
        }

        /// <summary>
        /// The parameter is Object so the method can be re-posted through playerFileChangeCallback.
        /// A call from another thread is queued with BeginInvoke and returns without waiting.
        /// </summary>
        private void playerFileChange( Object type )
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke( new playerFileChangeCallback(playerFileChange), new Object[] { type } );
                return;
            }

            LoggerClient.Log.LogInformation("Student_main", "playerFileChange() setting FileChangeAction ");
            LoggerClient.Log.LogInformation("Student_main", "----------> TDEBUG: uiData.FileChangeAction( " + type + " )");
            // On the UI thread the value is unboxed into FileChangeAction; a value that is not a
            // FileChangeActionType throws InvalidCastException.
            uiData.FileChangeAction = (FileChangeActionType)type;
        }
    }
}

/*
 * Start-up sequence for the main student window, driven by initLocals, plus the handlers it wires
 * up. initLocals sets the window title and log file names, then creates the player and brand. It
 * then reads the data file and registry configuration, runs the activation checks for program
 * identities 95 and 96, builds the UI, and creates the connectivity API with all its event
 * subscriptions. Last, it turns the valid licences into content keys. The steps share instance
 * state (logIdPrefix, myDataReader, config, cApi, playerHandler, uiData), and each step reads what
 * an earlier step filled in, so their order cannot be freely rearranged. openConnectivity reads
 * the server and context and either connects or asks for a server name. The update and mixer
 * handlers may be raised off the UI thread and re-post themselves onto it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DockHelper;
using Subtitle;
using PlayerControl;
using VisualPlayer;
using RegistryReader;
using STM;
using GUICommon;
using GUICommon.Enums;
using Pridelio.Licensing;
using System.Management;
using System.ComponentModel;
using System.Text;
using System.Resources;
using System.Globalization;
using StudentApplication.Forms;
using StudentApplication.Class;
using System.Security.Principal;
using MixerControl;
using Brand;
using Logger;
using InterpretingControl;
using BitmapBmpLibraryControl;
using System.IO;
using ButtonControl;
using System.Data;
using System.Data.Odbc;
using DRM;
using LicenseHelper = DRM.LicenseHelper;
using SYNEVELCommon;


namespace StudentApplication
{
    public partial class MainForm : LockNotificationForm, PlayerInterface
    {
        #region Init

        /// <summary>
        /// Reloads the audio setup after the mixer reports a device change. The mixer is
        /// initialised again with the same postfix string used at start-up, the player devices are
        /// re-initialised, and the devices are verified with the result reported to
        /// audioVerifyAudioDevicesCallback. That order matters: mixer first, then player, then
        /// verification. baudioDeviceMessageBoxShowing guards the reload against running twice at
        /// once.
        /// </summary>
        private void UpdateSoundDeviceWithSaveNotification()
        {
            // Mixer events can arrive on a worker thread, so the call is queued onto the UI thread
            // and the current call returns at once.
            if (this.InvokeRequired)
            {
                _ = BeginInvoke(new delegateUpdateSoundDeviceWithSaveNotification(UpdateSoundDeviceWithSaveNotification));
                return;
            }

            try
            {
                if (!baudioDeviceMessageBoxShowing)
                {
                    baudioDeviceMessageBoxShowing = true;

                    var msgCaption = rm.GetString("audioSettingsReloadCaption");
                    var msgMessage = rm.GetString("audioSettingsReloadQuestion");
                    var result = sM.FileChanged;

                    LoggerClient.Log.LogInformation("Student_main", "Re-initializing mixer...");

                    // The postfix is the registry postfix plus uiData.Postfix, the same
                    // combination initConnectivity passes at start-up. With readPostfix() = "A"
                    // and Postfix = "2", the mixer gets "A2".
                    cApi.InitMixer(readPostfix() + uiData.Postfix);

                    cApi.PlayerReinitDevices(null);

                    cApi.VerifyAudioDevices(audioVerifyAudioDevicesCallback);
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                baudioDeviceMessageBoxShowing = false;
            }
        }

        /// <summary>
        /// Starts the sound device wizard from the application folder with the /fromstudent
        /// argument and returns without waiting for it. Failures to start it are only logged.
        /// </summary>
        private void menuItemSoundSet_Click(object sender, EventArgs e)
        {
            try
            {
                var proc = Process.Start(new ProcessStartInfo
                {
                    FileName = AppDomain.CurrentDomain.BaseDirectory + "SoundDeviceWizard.exe",
                    Arguments = "/fromstudent",
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });

                // Without EnableRaisingEvents the process never raises Exited, so
                // SoundDeviceWizard_Exited would not run when the wizard closes.
                proc.EnableRaisingEvents = true;
                proc.Exited += SoundDeviceWizard_Exited;
            }
            catch (Exception ex)
            {
                LoggerClient.Log.LogError("Student_main", @"Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs the whole start-up sequence and returns false when the application should not
        /// continue. That happens when the configuration cannot be read or the activation check
        /// fails. Connectivity, licences and the tray balloon are reached only after both checks
        /// pass.
        /// </summary>
        private bool initLocals()
        {
            initAppName();

            // The window title set by initAppName becomes the log id prefix. The four daily log
            // file names and every "_action"/"_error" log call below are built from it, so
            // initAppName must run first.
            logIdPrefix = Text;

            // Each file name is made from the user name, the session id of this process and a
            // suffix on the prefix. Two users or two sessions on one machine therefore write
            // separate logs.
            actionLogFileName = Path.Combine(Common.GetSystemLogFileFolder(), Common.GetDayLogFileName(Environment.UserName, Process.GetCurrentProcess().SessionId, logIdPrefix + "_action"));
            componentLogFileName = Path.Combine(Common.GetSystemLogFileFolder(), Common.GetDayLogFileName(Environment.UserName, Process.GetCurrentProcess().SessionId, logIdPrefix + "_eventComponent"));
            errorLogFileName = Path.Combine(Common.GetSystemLogFileFolder(), Common.GetDayLogFileName(Environment.UserName, Process.GetCurrentProcess().SessionId, logIdPrefix + "_error"));
            eventLogFileName = Path.Combine(Common.GetSystemLogFileFolder(), Common.GetDayLogFileName(Environment.UserName, Process.GetCurrentProcess().SessionId, logIdPrefix + "_event"));

            // initDlls creates playerHandler. Its PlayerInterface is filled in further down, once
            // cApi exists.
            initDlls();
            initBrand();
            LoggerClient.Log.LogInformation("Student_main", "  initialising configuration");
            // initConfiguration creates myDataReader and config. The UI, connectivity and
            // openConnectivity read them later, so a failure here must stop start-up.
            if (!initConfiguration())
                return false;
            // Only program identities 95 and 96 take this branch. A tutor player is switched to
            // the solo recorder mode. Any other player must pass the activation check first.
            if ((initialProgramIdentity == 95) || (initialProgramIdentity == 96))
            {
                if (IsTutorPlayer())
                {
                    uiData.RecorderFeatureMode = UserInterfaceData.RecorderUIMode.Solo;
                }
                else
                {
                    if (!SoloActivationCheck())
                        return false;
                    // The message and version check tools run only when the product is activated
                    // and IsNewLogon sees a session signature it has not stored yet. They
                    // therefore run once per new session signature, not on every start.
                    if (IsSoloActivated() && IsNewLogon())
                        PushMessageAndVersionCheck();
                }
            }

            LoggerClient.Log.LogInformation("Student_main", "  initialising UI components");
            initializeUiComponents();

            initCallbacks();

            LoggerClient.Log.LogInformation("Student_main", "  initialising connections...");
            initConnectivity();
            // This needs both the player from initDlls and cApi from initConnectivity, so it
            // cannot move above either call.
            playerHandler.PlayerInterface = cApi.GetPlayerInterface();
            LoggerClient.Log.LogInformation("Student_main", "  ...initialising connections done.");

            // Asks the licensing helper for licences matching these product codes. The result
            // feeds both the content keys and the unbound-token check.
            var validLicences = LicenseHelper.UpdateMyLicenses(SYNEVELCommon.ProductCodes.CONTENT_SOLO,
                                                               SYNEVELCommon.ProductCodes.CONTENT_BOTH,
                                                               SYNEVELCommon.ProductCodes.MP3,
                                                               SYNEVELCommon.ProductCodes.TTS,
                                                               SYNEVELCommon.ProductCodes.SCREEN_RECORD);

            UpdateContentKeys(validLicences);

            // When unbound tokens are present, a tray balloon asks the user to bind them. The
            // localised text is used when the resource exists, otherwise an English fallback.
            if (LicenseHelper.IsUnboundTokensPresent(validLicences))
            {
                var message = "";
                if (rm.GetString("ACTIVATIONTOOL_TOOLTIP_BIND") != null)
                    message = rm.GetString("ACTIVATIONTOOL_TOOLTIP_BIND");
                else
                    message = "Unbound tokens were found. Please, bind unbound tokens to an user account by clicking here.";

                notifyIcon1.BalloonTipText = message;
                notifyIcon1.BalloonTipTitle = this.Text;
                notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
                // The argument is the balloon timeout in milliseconds, so 30000 asks for 30
                // seconds.
                notifyIcon1.ShowBalloonTip(30000);
            }

            return true;
        }

        /// <summary>
        /// Starts two helper programs from the start-up folder without waiting for either. The
        /// second one gets the product version from GetProductVersion and the "nodisp" argument on
        /// its command line.
        /// </summary>
        private void PushMessageAndVersionCheck()
        {
            _ = Process.Start(new ProcessStartInfo
            {
                WorkingDirectory = Application.StartupPath,
                FileName = Application.StartupPath + "\\" + "checkmsg.exe",
                Arguments = "StudySolo"
            });

            _ = Process.Start(new ProcessStartInfo
            {
                WorkingDirectory = Application.StartupPath,
                FileName = Application.StartupPath + "\\" + "checknew.exe",
                Arguments = "StudySolo " + GetProductVersion() + " \"Study Solo\" nodisp"
            });
        }

        /// <summary>
        /// Compares the session signature stored under the per-user registry root with that of the
        /// current session. When they differ, the new signature is written back and true is
        /// returned. So only the first call in a given session returns true and later calls return
        /// false.
        /// </summary>
        private bool IsNewLogon()
        {
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SYNEVELCommonDefs.GetStudyRegistryRoot(), true);
            var lastSessionSignature = (string)key.GetValue("SessionSignature", "");
            var sessionSignature = new MySessionInfo().sessionSignature;
            if (lastSessionSignature == sessionSignature)
            {
                key.Close();
                return false;
            }
            key.SetValue("SessionSignature", sessionSignature);
            key.Close();
            return true;
        }

        /// <summary>
        /// Picks product codes by player type. A tutor player takes the classroom, both and tutor
        /// content codes; any other player takes both and solo. The helper turns the matching
        /// licences into keys, which go to the connectivity API. cApi must already exist, so this
        /// runs after initConnectivity.
        /// </summary>
        private void UpdateContentKeys(Pridelio.Licensing.License[] licenses)
        {
            string[] productCodes;
            if (IsTutorPlayer())
                productCodes = new[] { SYNEVELCommon.ProductCodes.CONTENT_CLASSROOM, SYNEVELCommon.ProductCodes.CONTENT_BOTH, SYNEVELCommon.ProductCodes.CONTENT_TUTOR };
            else
                productCodes = new[] { SYNEVELCommon.ProductCodes.CONTENT_BOTH, SYNEVELCommon.ProductCodes.CONTENT_SOLO };

            var contentKeys = LicenseHelper.GetContentKeys(licenses, productCodes);
            cApi.SetLocalContentKeys(contentKeys);
        }

        /// <summary>
        /// Chooses the brand type from uiData.ProductID. Tutor, classroom and solo each have their
        /// own type, and any other product id falls back to the None type. The resulting brand id
        /// and name are then logged.
        /// </summary>
        private void initBrand()
        {
            if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_TUTOR)
            {
                myBrand = new Brand.Brand(Brand.Brand.AppType.StudyStudentTutor);
            }
            else if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_CLASSROOM)
            {
                myBrand = new Brand.Brand(Brand.Brand.AppType.StudyStudentClassroom);
            }
            else if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_SOLO)
            {
                myBrand = new Brand.Brand(Brand.Brand.AppType.StudyStudentSolo);
            }
            else
            {
                myBrand = new Brand.Brand(Brand.Brand.AppType.StudyStudentNone);
            }
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm initBrand Id:" + Brand.Brand.BrandId.ToString()
                                                          + " Name:" + Brand.Brand.BrandName);
            LoggerClient.Log.LogInformation("Student_main", "initBrand: Brand.Brand.BrandId == " + Brand.Brand.BrandId.ToString());
        }

        private void initAppName()
        {                        
            Text = Brand.Brand.ApplicationName;                        
        }        

        /// <summary>
        /// Creates the visual player with window docking on and opens it with this form as its
        /// host. It then loads the pop-up texts for the video and image windows.
        /// </summary>
        private void initDlls()
        {
            playerHandler = new VisualPlayer.CVisualPlayer();
            playerHandler.DockWindows = true;


            playerHandler.Open(this);


            loadPopUpWindowTexts(PopUpWindowTypes.VideoWindow);
            loadPopUpWindowTexts(PopUpWindowTypes.ImageWindow);
        }

        /// <summary>
        /// The bitmap library is chosen by product id in the same way initBrand chooses the brand,
        /// with the None type as fallback. Images, locations, component data and translations are
        /// then loaded into the controls. The UI culture name is passed to WriteUtilityCulture.
        /// </summary>
        private void initializeUiComponents()
        {
            if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_TUTOR) bmpLibrary = new BitmapBmpControl(BitmapBmpControl.AppType.StudyStudentTutor);
            else if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_CLASSROOM) bmpLibrary = new BitmapBmpControl(BitmapBmpControl.AppType.StudyStudentClassroom);
            else if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_SOLO) bmpLibrary = new BitmapBmpControl(BitmapBmpControl.AppType.StudyStudentSolo);
            else
            {
                bmpLibrary = new BitmapBmpControl(BitmapBmpControl.AppType.StudyStudentNone);
            }

            loadComponentImages();
            loadComponentLocations();
            loadComponentData();

            loadTranslationTexts();

            WriteUtilityCulture(CultureInfo.CurrentUICulture.Name);

            showWaitPopup(waitPopupType.None);
            frmWaitPopup.Hide();
        }

        /// <summary>
        /// Hooks the volume bar, button area and status area events. This runs before
        /// initConnectivity, so these controls are handled by the time connectivity events can
        /// change them.
        /// </summary>
        private void initCallbacks()
        {
            volumebar1.EventVolumebar += volumebar1_EventVolumebar;
            ButtonAreaControl1.EventButtonarea += ButtonAreaControl1_EventButtonarea;

            StatusAreaWindow1.EventStatusArea += StatusAreaWindow1_EventStatusArea;
        }

        /// <summary>
        /// Creates the drive wrappers and the connectivity API, then subscribes every connectivity,
        /// file, mixer, update and device handler. The handlers are attached before Init and
        /// InitMixer, so any event raised during those calls already has a receiver.
        /// </summary>
        private void initConnectivity()
        {
            AudioCD = new MediaDriveCD(); // wrapper around the audio CD drive
            videoDvd = new MediaDvdDrive(); // wrapper around the DVD drive
            cApi = new ConnectivityApi(logIdPrefix);
            cApi.Parent = this;

            cApi.ConnnectivityEventsAnnotation += cApi_ConnnectivityEventsAnnotation;
            cApi.ConnectivityEventsTimelineInfo += cApi_ConnectivityEventsTimelineInfo;
            cApi.ConnnectivityEventsPlayer += cApi_ConnnectivityEventsPlayer;
            cApi.ConnnectivityEventsUserInterface += apiCB_CallbackConnection;
            cApi.ConnnectivityEventsUserMessage += apiCB_CallbackUserMessage;
            cApi.ConnnectivityEventsSessionMessage += apiCB_CallbackSessionMessage;
            cApi.ConnnectivityEventsScreenTransfer += apiCB_CallbackScreen;
            cApi.ConnnectivityEventsAudio += apiCB_CallbackAudioEvent;
            cApi.ConnectivityEventsLicense += cApi_ConnectivityEventsLicense;

            cApi.ConnectivityEventFileStartReceive += cApi_ConnectivityEventFileStartReceive;
            cApi.ConnectivityEventFileStartSend += cApi_ConnectivityEventFileStartSend;
            cApi.ConnectivityEventsFileListReceived += cApi_ConnectivityEventsFileListReceived;
            cApi.ConnectivityEventsFileShareListReceived += cApi_ConnectivityEventsFileShareListReceived;
            cApi.ConnectivityEventsFileFolderUpdated += cApi_ConnectivityEventsFileFolderUpdated;

            cApi.EventMixerVolume += new MixerVolumeEventDelegate(cApi_EventMixerVolume);
            cApi.EventMixerSidetone += new MixerSidetoneEventDelegate(cApi_EventMixerSidetone);
            cApi.EventMixerAudioDeviceEvent += new MixerAudioDeviceEventOccuredDelegate(cApi_EventMixerAudioDeviceEvent);

            cApi.eUpdateFinished += cApi_eUpdateFinished;
            cApi.eUpdateStarted += cApi_eUpdateStarted;
            cApi.eUpdateError += cApi_eUpdateError;

            cApi.SelectRecordingDeviceFail2 += SelectRecordingDeviceFailHandler2;
            cApi.LockWindowCreating += CApi_LockWindowCreating;
            cApi.eKeyboardDriverError += CApi_eKeyboardDriverError;

            // Log writing follows uiData.LogWriting, and the log folder is LOGFILES_FOLDER under
            // the user's temp path.
            cApi.Init(this, uiData.LogWriting, Path.GetTempPath() + LOGFILES_FOLDER);
            cApi.InitMixer(readPostfix() + uiData.Postfix);

            // The status UI gets the state manager interface only after Init, when cApi can supply
            // it.
            stsUI.SetSTMInterface(cApi.GetSTMInterface());

            // Identity 95 does not connect here. Of the code shown, openLiteConnectivity is the
            // path that opens the connection in that case.
            if (initialProgramIdentity != 95)
            {
                openConnectivity();
            }
        }

        /// <summary>
        /// Reports a missing keyboard blocker driver by writing the player error text into the
        /// state manager, rather than showing a dialog.
        /// </summary>
        private void CApi_eKeyboardDriverError()
        {
            cApi.SetStmProperty(StateManagerApi.StmProperty.UserPlayerErrorErrorText, "Keyboard blocker driver not installed / PC not restarted after installation!");
        }

        /// <summary>
        /// Gives this form back through the ref parameter as the main window control the lock
        /// window should use.
        /// </summary>
        private void CApi_LockWindowCreating(ref object a_MainWindowControl)
        {
            a_MainWindowControl = this;
        }

        /// <summary>
        /// Reports the failure through errorFound with the SelectRecordingDevice type and writes it
        /// to the "_error" log. The device name passed in is not used.
        /// </summary>
        public void SelectRecordingDeviceFailHandler2(string device)
        {
            errorFound(ErrorType.SelectRecordingDevice, null);
            LoggerClient.Log.LogError(logIdPrefix + "_error", "Failed to select recording device");
        }

        /// <summary>
        /// Reads the lite connection mode from the data file. When no value is stored, the mode is
        /// None. A stored value is read as an integer, so a non-numeric value makes int.Parse
        /// throw. Only the lite product acts on the mode.
        /// </summary>
        private void openLiteConnectivity()
        {

            var reader = myDataReader.Get(DataReader.ReaderDataType.LiteConnectionMode, null);

            if (reader != null)
                uiData.LiteMode = (LiteConnectionMode)int.Parse(reader.ToString());
            else
                uiData.LiteMode = LiteConnectionMode.None;


            if (uiData.ProductID == ProductID.STUDY_STUDENT_APP_LITE)
            {
                // For identity 95 the mode decides what happens. StaticServer connects to the
                // stored server. ChangeableServer always asks for a server. Any other mode asks
                // only when lite connection mode is enabled, and otherwise does nothing.
                if (initialProgramIdentity == 95)
                {
                    var server = "";

                    switch (uiData.LiteMode)
                    {
                        case LiteConnectionMode.StaticServer:
                            {
                                openConnectivity();

                            }

                            break;

                        case LiteConnectionMode.ChangeableServer:
                            {
                                server = "";

                                // When the user gives a server, Connect is called with it; when
                                // the query is cancelled, the form switches to the lite UI
                                // instead.
                                if (liteConnectionQueryWindowShow(ref server))
                                {
                                    Connect(server);
                                }
                                else
                                {
                                    switchToLiteUI();
                                }
                            }

                            break;

                        default:
                            if (uiData.LiteConnectionModeEnabled)
                            {
                                server = "";

                                if (liteConnectionQueryWindowShow(ref server))
                                {
                                    Connect(server);
                                }
                                else
                                {
                                    switchToLiteUI();
                                }
                            }

                            break;
                    }

                }
                else
                {
                    // Other identities of the lite product connect to the stored server at once.
                    openConnectivity();
                }
            }

        }

        private void cApi_eUpdateError  (String src, String dst, String error)
        {
        }

        /// <summary>
        /// Keeps the source and destination of the update package for cApi_eUpdateFinished. It also
        /// shows a separate tray icon for the download, creating it on first use or after Finished
        /// has disposed it.
        /// </summary>
        private void cApi_eUpdateStarted(String src, String dst)
        {
            if (this.InvokeRequired)
            {
                _ = BeginInvoke(new STM.Events.STMUpdateFileTransferStarted(cApi_eUpdateStarted), new object[] { src, dst });
                return;
            }

            m_UpdatePackageSourceFile = src;
            m_UpdatePackageDestinationFile = dst;

            if (notifyUpdateIcon == null)
            {
                notifyUpdateIcon = new NotifyIcon();
                notifyUpdateIcon.Icon = new Icon(GetObfuscatedResource("Icons.download.ico"));
                notifyUpdateIcon.Text = rm.GetString("notifyUpdating");
            }

            notifyUpdateIcon.Visible = true;
        }

        /// <summary>
        /// Removes the download tray icon and sets it to null, so the next update start creates a
        /// new one. When a destination file was recorded, the main tray icon changes to the
        /// new-version icon, clicking it is wired to notifyIcon1_Click, and the user is asked about
        /// the update.
        /// </summary>
        private void cApi_eUpdateFinished(String src, String dst)
        {
            if (this.InvokeRequired)
            {
                _ = BeginInvoke(new STM.Events.STMUpdateFileTransferFinished(cApi_eUpdateFinished), new object[] { src, dst });
                return;
            }

            if (notifyUpdateIcon != null)
            {
                notifyUpdateIcon.Visible = false;
                notifyUpdateIcon.Dispose();
                notifyUpdateIcon = null;
            }

            if (notifyIcon1 != null &&
                m_UpdatePackageDestinationFile.Length != 0)
            {
                notifyIcon1.Icon = new Icon(GetObfuscatedResource("Icons.StudUpdate.ico"));
                notifyIcon1.Text = rm.GetString("notifyNewVersion");
                notifyIcon1.Click += notifyIcon1_Click;

                ShowUpdateRequest();
            }
        }

        /// <summary>
        /// Only the student device's volume reaches the volume bar. The volume is scaled by 100000
        /// and cast to long, so 0.5 becomes 50000.
        /// </summary>
        private void cApi_EventMixerVolume(object sender, VolumeChangedEventArgs arg)
        {
            if (arg.Device == StudyAudioDevice.Student)
            {
                _ = volumebar1.SetProperty(VolumeBarProperty.VolumePercentage, (long)(arg.Volume * 100000));
            }
        }

        /// <summary>
        /// A muted sidetone is sent to the volume bar as its DisableSideTone property.
        /// </summary>
        private void cApi_EventMixerSidetone(object sender, SidetoneChangedEventArgs arg)
        {
            _ = volumebar1.SetProperty(VolumeBarProperty.DisableSideTone, arg.IsMuted);
        }

        /// <summary>
        /// The reload this calls marshals itself onto the UI thread, so the event may be raised
        /// from any thread.
        /// </summary>
        private void cApi_EventMixerAudioDeviceEvent(object sender, System.EventArgs arg)
        {
            UpdateSoundDeviceWithSaveNotification();
        }

        #endregion Init

        #region Connecting

        /// <summary>
        /// The same call as the three-argument overload with stored values, except that any
        /// exception is shown in a message box instead of being passed to the caller.
        /// </summary>
        private void openConnectivity()
        {
            try
            {
                openConnectivity(null, null, null);
            }
            catch (System.Exception ex)
            {
                _ = MessageBox.Show(@"openConnectivity exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// A null context is read from the registry, and an empty one is replaced by the configured
        /// default. A null server is read as well. If the server is still null or empty, the server
        /// name query window opens and no connection is attempted.
        /// </summary>
        private void openConnectivity(string server, string context, string postfix)
        {
            if (context == null)
                context = readContext();

            if (context.Length == 0)
                context = config.GetDefaultEntry(RegistryReader.StudentRegistryEntry.Context);

            if (server == null)
                server = readServer();

            if (server == null || server.Length == 0)
            {
                queryWindowShow(QueryWindowType.ServerName);
            }
            else
            {
                LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm openConnectivity server:" + server.ToString());
                LoggerClient.Log.LogInformation("Student_main", @"Connecting to " + server.ToString());

                // The postfix argument is always replaced by the registry postfix. The connection
                // string is that postfix, then uiData.Postfix, then the connection id: "A", "2"
                // and "7" give "A27".
                postfix = readPostfix();

                // The last Open argument is the negation of the stored tutor selection, so with
                // tutor selection off it is passed true.
                bool tutorSelection = readTutorSelection();
                _ = cApi.Open(server, context, postfix + uiData.Postfix + uiData.ConnectionID, config.GetPropertyInt(ConfigEntry.MajorVersion), config.GetPropertyInt(ConfigEntry.MinorVersion), config.GetPropertyString(ConfigEntry.BuildVersion), "StudentUPDATE", !tutorSelection);
            }
        }

        #endregion Connecting

        #region GUI

        /// <summary>
        /// The call button and the player's sound menu start out disabled.
        /// </summary>
        private void loadComponentData()
        {
            ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableCallButton);
            playerUI.SetCommand(PlayerControl.CommandType.DisableSoundMenu, true);
        }

        /// <summary>
        /// The button area is made transparent and its chat button starts out disabled.
        /// </summary>
        private void loadComponentLocations()
        {
            ButtonAreaControl1.SetTransparent();
            ButtonAreaControl1.SetCommand(ControlAreaCommand.DisableChatButton);
        }

        #endregion GUI


        #region Read configurations

        /// <summary>
        /// Returns false only when the data file cannot be read, or when it is corrupt and cannot
        /// be removed and re-read. Either way a message box tells the user the application is
        /// shutting down. The registry configuration is then opened from a path that depends on
        /// uiData.Postfix, and the culture, top-most flag, title, file associations, MyFiles folder
        /// and sound device names are read or written.
        /// </summary>
        private bool initConfiguration()
        {
            LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm initConfiguration");
            string registrySettingFolder;
            // When uiData.Postfix is set, "_" plus the postfix goes into the data file name and
            // the reader's postfix. Postfix "2" turns start + end into start + "_2" + end.
            string postfix = uiData.Postfix != null ? "_" + uiData.Postfix : uiData.Empty;

            myDataReader = new DataReader(logIdPrefix);
            myDataReader.Open(
                    Brand.Brand.ApplicationDataPath + uiData.Slash,
                    Brand.Brand.ApplicationDataFileNameStart + postfix + Brand.Brand.ApplicationDataFileNameEnd
                    , Brand.Brand.RegistryMainPath + uiData.Slash
                    , Brand.Brand.RegistrySubPath
                    , postfix
                    );

            try
            {
                // An XmlException here is taken as a corrupt data file. The file is deleted under
                // the common application data folder and the setting is read once more. Failing to
                // delete it or failing the second read both stop start-up.
                registrySettingFolder = readMyFilesDirectorySetting();
            }
            catch (System.Xml.XmlException)
            {
                try
                {
                    System.IO.File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                    Brand.Brand.ApplicationDataPath + uiData.Slash +
                                    Brand.Brand.ApplicationDataFileNameStart + postfix + Brand.Brand.ApplicationDataFileNameEnd);
                }
                catch
                {
                    _ = MessageBox.Show("Detected corruption on " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                                       Brand.Brand.ApplicationDataPath + uiData.Slash +
                                                       Brand.Brand.ApplicationDataFileNameStart + postfix + Brand.Brand.ApplicationDataFileNameEnd + " file.\n\nRemoving the file failed. Application is shutting down",
                                                   "Study Student", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                try
                {
                    registrySettingFolder = readMyFilesDirectorySetting();
                }
                catch
                {
                    _ = MessageBox.Show("Detected corruption on " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                                       Brand.Brand.ApplicationDataPath + uiData.Slash +
                                                       Brand.Brand.ApplicationDataFileNameStart + postfix + Brand.Brand.ApplicationDataFileNameEnd + " file.\n\nRemoving the file failed. Application is shutting down",
                                                   "Study Student", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (System.UnauthorizedAccessException ex)
            {
                _ = MessageBox.Show(@"File access denied on " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                                   Brand.Brand.ApplicationDataPath + uiData.Slash +
                                                   Brand.Brand.ApplicationDataFileNameStart + postfix + Brand.Brand.ApplicationDataFileNameEnd + " file.\n " + ex.ToString() + "\nApplication is shutting down",
                                               "Study Student", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // With a postfix, the registry path's "\Student\" segment becomes "\Student_" plus the
            // postfix, so postfix "2" reads from "\Student_2\".
            if (uiData.Postfix != null && uiData.Postfix != "")
                config = new StudentConfiguration(logIdPrefix, Brand.Brand.RegistryFullPath.Replace("\\Student\\", "\\Student_" + uiData.Postfix + "\\"), registrySettingFolder);
            else
                config = new StudentConfiguration(logIdPrefix, Brand.Brand.RegistryFullPath, registrySettingFolder);

            // A failed registry open is reported through errorFound, but start-up carries on. The
            // callback is subscribed either way.
            if (config.Open() != OpenReturnValue.Ok)
            {
                errorFound(ErrorType.RegistryEntryLocalMachine, null);
            }
            config.CallbackEvent += config_CallbackEvent;

            readCulture();

            readTopMost();           

            if (config != null)
            {                
                _ = config.SetPropertyString(ConfigEntry.Title, this.Text);
            }

            // Convert.ToBoolean turns a missing (null) value into false, so file associations are
            // made only when the data file stores a true value.
            if (Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.StartupFileAssociate, null)))
            {
                makeFileAssociations(true);
            }

            // The MyFiles directory is created for the folder read above, using the configuration
            // just opened.
            config.CreateDirectory(StudentConfiguration.CreateDirectoryType.MyFiles, registrySettingFolder);

            
            // The configured sound device names go into uiData, and they are cast to string
            // straight from the data reader.
            uiData.InputSoundDeviceName = (String)myDataReader.Get(DataReader.ReaderDataType.InputSoundDevice, null);
            uiData.OutputSoundDeviceName = (String)myDataReader.Get(DataReader.ReaderDataType.OutputSoundDevice, null);
                        
            return true;
        }


        #endregion Read configuration
    }
}

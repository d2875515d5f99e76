#region Using directives

using System;
using Logger;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BitmapBmpLibraryControl;
using Brand;
using ChatControl;
using SYNEVELCommon;
using SYNEVELCommon.msg;
using DockHelper;
using DayLog;
using GUICommon;
using GUICommon.Constants;
using GUICommon.Enums;
using GUICommon.UI.Managers;
using HelperClient;
using InterpretingControl;
using VocabActivity;
using Localization;
using Microsoft.Win32.SafeHandles;
using msg;
using NCommon;
using PhoneControl;
using PlayerControl;
using PollQuery;
using RoundTableLogic;
using SubtitleEditor;
using Win32Security;
using TTSSettings = GUICommon.TTSSettings;
using STM.Helper.Client;
using Roundabout;
#endregion


#region Public Classes

public sealed partial class MainForm : BaseForm, Subtitle.PlayerInterface
{
    private void InitAll(ResourceManager resources, StartupArgs args)
    {
        InitializeComponent();

        LoggerClient.Log.LogInformation("MainForm--> ", "Initializing ResourceFileContext");
        appController = new AppController();

        appController.SetPollHandler(OnCommandRequestPoll);
        appController.SetNameChangeHandler(OnCommandRequestNameChange);
        appController.SetShutdownHandler(OnCommandRequestShutdown);
        appController.SetUpdateHandler(OnCommandRequestUpdate);
        appController.SetAutoHideHandler(OnCommandRequestAutoHide);
        appController.SetLogoffHandler(OnCommandRequestLogoff);
        appController.SetScreenShareHandler(OnCommandRequestScreenshare);
        appController.SetScreenThumbnailsHandler(OnCommandRequestScreenThumbnails);
        appController.SetEnableMuteMicHandler(OnCommandRequestEnableMuteMic);
        appController.SetDisableMuteMicHandler(OnCommandRequestDisableMuteMic);
        appController.SetStatusUpdateHandler(OnCommandRequestStatusUpdate);
        appController.SetContentShareHandler(OnCommandRequestContentShare);
        appController.SetScreenLockHandler(OnCommandRequestScreenLock);
        appController.SetScreenUnlockHandler(OnCommandRequestScreenUnlock);
        appController.SetMessageHandler(OnCommandRequestMessage);

        if (productCode == (int)ProductID.PRODUCT_STUDY)
        {
            appController.SetProductId(ProductID.PRODUCT_STUDY);
        }

        if (productCode == (int)ProductID.PRODUCT_VISUALTOUR)
        {
            appController.SetProductId(ProductID.PRODUCT_VISUALTOUR);
        }

        if (productCode == (int)ProductID.PRODUCT_LAB)
        {
            appController.SetProductId(ProductID.PRODUCT_LAB);
        }

        if (productCode == (int)ProductID.PRODUCT_TUTOR)
        {
            appController.SetProductId(ProductID.PRODUCT_TUTOR);
        }


        chatMessageFlags = new bool[1026];

        lastError = TError.SUCCESS;
        chatMessages = new string[1026];

        appController.SetStartupPath(System.Windows.Forms.Application.StartupPath);
        resourceManager = resources;
        if (args != null)
        {
            // Fill StudentInfo if not empty
            appController.SetTeacherName(args.GetTeacherName());
            appController.SetTeacherId(args.GetTeacherId());
            appController.SetLessonState(args.GetLessonState());
            appController.SetSpId((args.GetSpId().Length == 0) ? null : args.GetSpId().ToString());
        }

        try
        {
            Trace.Write("Command line arguments= " + (args == null ? String.Empty : args.ToString()));

            // Set password
            STM.Helper.Client.Settings.Password = "HELPER_PASSWORD_PLACEHOLDER";

            if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpperInvariant().StartsWith("STUDENT"))
            {
                try
                {
                    RegistryKey rg = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WelvaVan\\STM");
                    rg.SetValue("IsRunning", 0, RegistryValueKind.DWord);
                    rg.Close();
                }
                catch (Exception)
                {
                    // Nothing
                }
            }


            if (!IsUsed())
            {
                STM.Helper.Client.Watches.Add(Process.GetCurrentProcess(), args == null ? String.Empty : args.ToString());

                if (Environment.OSVersion.Version.Major > 5)
                {
                    LoggerClient.Log.LogInformation("MainForm--> ", "Starting up...");
                    StartAppMonitoring();

                    SetupVolumeControl();
                }
            }
        }
        catch (System.Net.Sockets.SocketException)
        {
            // nothing
        }

        isShuttingDown = false;

        stateMutex = new Mutex();

        processLauncher = null;
        activeTransfer = null;
        activeActivity = null;

        sessionManager = new SessionManager();
        sessionManager.Initialize();

        stateTracker = new StateTracker();

        int containerIndex = 0;

        containerIndex = (int)ReadRegistryValue(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "ContainerType", 0);
        appController.SetContainerType(AppController.ContainerTypes[containerIndex]);
        appController.SetLayoutIndex(0);

        if (args == null || args.IsSeatMode() == false)
        {
            serialLessonMode = (string)ReadRegistryValue(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "LessonMode", "Serial") != "Parallel";
        }
        else
        {
            serialLessonMode = false;
        }

        serialTtsMode = (string)ReadRegistryValue(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "TTSMode", "Serial") != "Parallel";

        ApplyLayout(0, 0);

        statusPanel = new StatusPanel();
        statusPanel.BackColor = Color.Transparent;
        statusPanel.Location = new Point(10, 200);
        statusPanel.Name = null;
        statusPanel.Size = new Size(170, 34);
        statusPanel.TabIndex = 44;

        infoPanel = new InfoPanel();
        infoPanel.Location = new Point(8, 56);
        infoPanel.Name = "stuInfo";
        infoPanel.Size = new Size(170, 141);
        infoPanel.TabIndex = 33;

        Controls.Add(statusPanel);
        Controls.Add(infoPanel);
        hideButton.Click += new EventHandler(OnHideButtonClick);
        settingsButton.Click += new EventHandler(OnSettingsButtonClick);

        AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

        chatControl = new Chat();
        chatControl.Location = new Point(190, 276);
        chatControl.Name = "ctrlChat";
        chatControl.Size = new System.Drawing.Size(359, 220);
        chatControl.TabIndex = 47;
        chatControl.EventChat += new MyChatEventHandler(OnChatEvent);

        // Phone for Non-Interp
        phoneView = new PhoneView();
        phoneView.Location = chatControl.Location;
        phoneView.Name = "phone";
        phoneView.Size = chatControl.Size;
        phoneView.Visible = false;
        phoneView.OnCallStateChanged += new PhoneView.CallStateChangedHandler(OnPhoneCallStateChanged);
        phoneView.OnActivityStateChanged += new PhoneView.ActivityStateChangedHandler(OnPhoneActivityStateChanged);

        // Phone for Interpret
        interpretingView = new STSView();
        interpretingView.Location = chatControl.Location;
        interpretingView.Name = "sts";
        interpretingView.Size = chatControl.Size;
        interpretingView.Visible = false;
        interpretingView.OnActivityStateChanged += new STSView.ActivityStateChangedHandler(OnInterpretingActivityStateChanged);
        interpretingView.SetResourceManager(resourceManager);

        // Function Key
        functionKeyLabel.Location = new Point(527, 352);
        functionKeyLabel.BackColor = this.BackColor;
        functionKeyLabel.Visible = true;
        functionKeyLabel.Click += new EventHandler(OnFunctionKeyClick);

        if (appController.GetProductId() == ProductID.PRODUCT_VISUALTOUR)
        {
            player = new Player(Player.GetPrimaryButtonInfo(), Player.GetDefaultLessonInfo());
        }
        else
        {
            player = new Player();
        }

        player.CurrentMediaMode = Player.MediaMode.Student;

        player.Location = new Point(190, 60);
        player.Name = "player";
        player.Size = new Size(359, 311);
        player.TabIndex = 48;
        player.EventPlayer += new MyEventHandler(OnPlayerEvent);
        player.EventPlayerBookmark += new BookmarkEventHandler(OnPlayerBookmark);

        Controls.Add(player);
        Controls.Add(chatControl);
        Controls.Add(phoneView);
        Controls.Add(interpretingView);

        playerTabs = new PlayerTabContainer();
        playerTabs.Location = new Point(309, 38);
        playerTabs.Name = "pcPlayer";
        playerTabs.Size = new Size(240, 28);
        playerTabs.Visible = false;
        Controls.Add(playerTabs);

        InitializeMenus();

        appController.SetSystemType(player.GetPropertyLong(PropertyType.SystemTypeProperty));
        player.SetCommand(CommandType.SetCaption, resourceManager.GetString("PlayerText"));

        playerPropertyMapper = new PlayerPropertyMapper();
        menuLabel1.BackColor = Brand.Brand.ColorMenuTextBackground;

        menuLabel3.BackColor = Brand.Brand.ColorMenuTextBackground;

        menuLabel2.BackColor = Brand.Brand.ColorMenuTextBackground;

        player.SetProperty(PropertyType.ColorActiveText, playerPropertyMapper.GetColor(LocalizationKey.VISUAL_PLAYER_COLOR_LIGHT_BROWN));
        player.SetProperty(PropertyType.ColorInActiveText, playerPropertyMapper.GetColor(LocalizationKey.VISUAL_PLAYER_COLOR_BEIGE));
        player.SetProperty(PropertyType.ColorActiveTextBackground, Brand.Brand.ColorActiveTextBackground);
        player.SetProperty(PropertyType.ColorInActiveTextBackground, Brand.Brand.ColorInActiveTextBackground);

        lessonPath = null;
        recordingPath = null;
        mediaPath = null;
        studentFile = null;
        teacherFile = null;
        currentBookmark = null;
        bookmarkCount = 0;
        pendingRequests = new Dictionary<int, PendingRequest>();
        pollWindow = null;
        vocabularyWindow = null;
        roundTableWindow = null;
        contentWindow = null;
        subtitleEditor = null;
        screenTransfer = null;
        chatWindow = null;
        requestEvent = new AutoResetEvent(false);

        eventDispatcher = new EventDispatcher();
        eventDispatcher.SetUpdatedListHandler(new EventDispatcher.EventCallback(OnAppListUpdated));
        eventDispatcher.SetUpdatedDevicesStatusHandler(new EventDispatcher.EventCallback(OnDevicesStatusUpdated));

        tempDirectory = System.Environment.GetEnvironmentVariable("TEMP");

        if (!(tempDirectory.EndsWith("\\")))
            tempDirectory += "\\";

        tempDirectory += "STM";

        if (!(System.IO.Directory.Exists(tempDirectory + "\\" + appController.GetEndSessionPassword() + "\\")))
        {
            // No directory like %temp%\session password
            System.IO.Directory.CreateDirectory(tempDirectory + "\\" + appController.GetEndSessionPassword() + "\\");
        }

        LoggerClient.Log.LogInformation("MainForm--> ", "Current Directory= " + tempDirectory.ToString());

        tempFiles = new System.Collections.ArrayList();

        companion.Start();

        LoggerClient.Log.LogInformation("MainForm--> ", "initAll Complete");
    }// end InitAll()

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        LoggerClient.Log.LogInformation(logPrefix + "--> ", "mainBase_Closing");

        if (!CanClose(e.CloseReason))
        {
            LoggerClient.Log.LogWarning(logPrefix + "--> ", "Cancel = true");
            e.Cancel = true;
            return;
        }

        UnlockAutoHide();

        LoggerClient.Log.LogInformation("MainForm--> ", "******** STUDENT CLOSING *******");
        if ((tempDirectory != null) && (System.IO.Directory.Exists(tempDirectory)))
        {
            foreach (string s in System.IO.Directory.GetFiles(tempDirectory))
            {
                try
                {
                    LoggerClient.Log.LogInformation("MainForm--> ", "Deleting file=" + s);
                    System.IO.File.Delete(s);
                }
                catch (System.Exception ex)
                {
                    LoggerClient.Log.LogError("MainForm--> ", "Exception: " + ex.ToString());
                }
            }
        }

        if (interpretingView != null)
        {
            interpretingView.SetSTMInterface(null);
            interpretingView.Dispose();
            interpretingView = null;
        }

        if (sharingSession != null) sharingSession.Close(true);

        ShowOverlay(false);

        if (workerThread != null) workerThread.Abort();
        workerThread = null;

        System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetTempPath());

        NotifyHelperClose();
        notifyIcon.Visible = false;
        if (closeEvent != null)
        {
            closeEvent.Reset();
            closeEvent.Dispose();
        }

        try
        {
            if (processLauncher != null)
            {
                processLauncher.CloseProcesses();
                processLauncher.Release();
                processLauncher = null;
            }
        }
        catch
        {
            LoggerClient.Log.LogError(logPrefix + "Student_Closing--> ", "processLauncher Exception Caught In Student_Closing");
            throw;
        }
        try
        {
            if (lessonRecorder != null)
            {
                lessonRecorder.Stop();
                SaveLessonState(appController.GetLessonState());
                storage.Write(StorageMode.Update, appController.GetLessonState());
            }

            if (storage != null)
            {
                LoggerClient.Log.LogInformation(logPrefix + "--> ", "Storage Closing");
                storage.Close();
                LoggerClient.Log.LogInformation(logPrefix + "--> ", "Storage Closing DONE");
            }
        }
        catch (System.UnauthorizedAccessException)
        {
            // do nothing;
        }

        DisableCommunication();

        LoggerClient.Log.LogInformation(logPrefix + "--> ", "******** STUDENT CLOSED *******");

        Trace.WriteLine("UILogoutTime=" + logoutStopwatch.ElapsedMilliseconds + "ms");

        Environment.Exit(0);
    }

    private void StartLogoff()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new ExitAction(StartLogoff));
            return;
        }

        logoutStopwatch.Restart();
        Trace.WriteLine("StartLogoff(Command= NoShutdown)");
        LoggerClient.Log.LogInformation(logPrefix + "--> ", "StartLogoff(Command= NoShutdown)");

        if (CanClose(System.Windows.Forms.CloseReason.UserClosing) == false)
        {
            LoggerClient.Log.LogInformation(logPrefix + "--> ", "returning Cancel");
            return;
        }

        Hide();

        if (appController.IsFileCollectionActive())
        {
            if (processLauncher != null)
            {
                processLauncher.CloseProcesses();
            }

            appController.SetFileCollectionCancelled(true);
        }

        // Close all bookmarks
        CloseAllBookmarks();

        DisableCommunication();

        ((System.ComponentModel.Component)(phoneView)).Dispose();

        Close();
        System.Windows.Forms.Application.Exit();
    }// StartLogoff()


    private static void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
    {
        System.Exception ex = (System.Exception)e.ExceptionObject;
        try
        {
            System.IO.FileNotFoundException fileEx = (System.IO.FileNotFoundException)e.ExceptionObject;
            if (fileEx != null)
            {
                Trace.WriteLine("File: " + fileEx.FileName + "\r\nFileLog:\r\n" + fileEx.FusionLog + "\r\n");
            }
        }
        catch (System.Exception)
        {
            // can purposefully fail (!).
        }

        LoggerClient.Log.LogInformation("********* CRASH ***********", "Trapped an exception: ");

        LoggerClient.Log.LogInformation("********* CRASH ***********", ex.Message);
        LoggerClient.Log.LogInformation("********* CRASH ***********", ex.StackTrace);

        if (ex.InnerException != null)
        {
            LoggerClient.Log.LogInformation("********* CRASH ***********", "INNER EXCEPTION ");

            LoggerClient.Log.LogInformation("********* CRASH ***********", ex.InnerException.Message);
        }
    }// OnUnhandledException()
}

#endregion

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.Management;
using System.Threading;
using Microsoft.Win32;
using NCommon;
using GUICommon;
using System.Windows.Forms;
using DayLog;
using Logger;
#if __MonoCS__
using Mono.Unix.Native;
#endif

namespace StudentApplication
{
	public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
	{
		private void Initialize(string[] args)
        {
            LoggerClient.Log.LogInformation("Student_main", new[] { "Initialize" });

            System.Globalization.NumberFormatInfo textLenghtFmt = new System.Globalization.NumberFormatInfo();
            textLenghtFmt.NumberDecimalDigits = 0;

			timelineInfo = new TimelineInfo(0);

			string fileName = Brand.Brand.ApplicationName + "_startup";

			MainParameters main_parameter = null;	// default, no parameters

			System.Resources.ResourceManager resourceManager;
            Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyTitleAttribute assemblyDescription = currentAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0] as AssemblyTitleAttribute;

            var currentAssemblyName = currentAssembly.GetName();
            var currentAssemblyVersion = currentAssemblyName.Version;

            LoggerClient.Log.LogInformation("Student_main", new[] { "Student is starting up. Environment:" });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    Version           " + currentAssemblyVersion.ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    CommandLine       " + Environment.CommandLine });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    CLRVersion        " + Environment.Version         .ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    Platform          " + Environment.OSVersion.Platform.ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    OSVersion         " + Environment.OSVersion.Version.ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    MachineName       " + Environment.MachineName           .ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    UserDomainName    " + Environment.UserDomainName        .ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    UserName          " + Environment.UserName              .ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    WorkingSet        " + Environment.WorkingSet            .ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    IE Version        " + new System.Windows.Forms.WebBrowser().Version.ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "    ExecutingAssembly", currentAssembly.Location });
            LoggerClient.Log.LogInformation("Student_main", new[] { "" });

			if (!SupportedOS())
			{
				System.Windows.Forms.MessageBox.Show("This operating system is not supported.", "Study Student: OS support error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

			resourceManager = System.Resources.ResourceManager.CreateFileBasedResourceManager(defaultTranslationFile, System.Windows.Forms.Application.StartupPath, null);
			
			try
			{
				resourceManager.GetString("LANGUAGE");
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Translation resource file(s) not found.\n\n"+Convert.ToString(e,textLenghtFmt), "Study Student:Resource files missing error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                LoggerClient.Log.LogError("Student_main", new[] { "MainForm constructor failed with return value " + 11 + " on line " + new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + "." });
			}

			main_parameter = new MainParameters();

			string logpath;

			logpath = System.IO.Path.GetTempPath() + LOGFILES_FOLDER;

            LoggerClient.Log.LogInformation(fileName, new[] { "--------------------------------" });
            LoggerClient.Log.LogInformation(fileName, new[] { "Main started, parameters:" });
            for (int argnro = 0; argnro < args.Length; argnro++)
            {
                LoggerClient.Log.LogInformation(fileName, new[] { " " + (argnro + 1).ToString() + ")\"" + args[argnro] + "\"" });
                switch (System.Convert.ToInt32(MainForm.fixedArgument(args[argnro])))
				{
					case (int)MainForm.ArgumentType.StartLogging:
						main_parameter.Logging = true;
						break;
                    case (int)MainForm.ArgumentType.KillExistingInstance:
						main_parameter.KillInstance = true;
						break;
					case (int)MainForm.ArgumentType.ReplaceInstance:
						main_parameter.ReplaceInstance = true;
						break;
					case (int)MainForm.ArgumentType.Postfix:
						main_parameter.Postfix = MainForm.getArgumentValue(args[argnro]);
						break;
					case (int)MainForm.ArgumentType.ConnectionID:
						main_parameter.ConnectionID = MainForm.getArgumentValue(args[argnro]);
						break;
					case (int)MainForm.ArgumentType.ShowUI:
						main_parameter.ShowUI = true;
						break;
					default:
						if(main_parameter.ArgumentFile.Length>0)
							main_parameter.ArgumentFile.Append(" ");
						main_parameter.ArgumentFile.Append(args[argnro]);
						break;
				}
			}

            Brand.Brand.PostFix = main_parameter.Postfix;

            try
            {
                testLogPath(logpath);
            }
            catch (Exception e)
            {
                LoggerClient.Log.LogError("Student_main", new[] { "Creating log files folder caused exception: " + e.Message + "  Folder: " + logpath });
            }
			// read identity value from registry
			initialProgramIdentity = (int)readRegistry(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "Identity", (int)GUICommon.Enums.ProductID.ProductStudio);
			initialProgramIdentity = (int)readRegistry(Brand.Brand.RegistryFullPath, Registry.CurrentUser, "Identity", initialProgramIdentity);

            LoggerClient.Log.LogInformation("Student_main", new[] { "Main: initialProgramIdentity == " + ((GUICommon.Enums.ProductID)initialProgramIdentity).ToString() });
            LoggerClient.Log.LogInformation("Student_main", new[] { "---------------------------------------" });
            LoggerClient.Log.LogInformation("Student_main", new[] { "Executing Main()" });

            LoggerClient.Log.LogInformation(fileName, new[] { "--------------------------------" });
			if ((GUICommon.Enums.ProductID)initialProgramIdentity == GUICommon.Enums.ProductID.ProductLite)
            {
                LoggerClient.Log.LogInformation(fileName, new[] { "PRIDELIO Study Lite" });
            }
			else if ((GUICommon.Enums.ProductID)initialProgramIdentity == GUICommon.Enums.ProductID.ProductPrimary)
            {
                LoggerClient.Log.LogInformation(fileName, new[] { "PRIDELIO Study Primary" });
            }
            LoggerClient.Log.LogInformation(fileName, new[] { assemblyDescription.Title + " Version:" + currentAssemblyVersion.Major.ToString() + "." + currentAssemblyVersion.Minor.ToString() + "." + currentAssemblyVersion.Build.ToString() });
            LoggerClient.Log.LogInformation(fileName, new[] { "--------------------------------" });
            LoggerClient.Log.LogInformation(fileName, new[] { "OS Version" });
            LoggerClient.Log.LogInformation(fileName, new[] { " Platform : " + Environment.OSVersion.Platform.ToString() });
            LoggerClient.Log.LogInformation(fileName, new[] { " Version  : " + Environment.OSVersion.Version.ToString() });
            LoggerClient.Log.LogInformation(fileName, new[] { "--------------------------------" });
            LoggerClient.Log.LogInformation(fileName, new[] { " CommonApplicationData directory : " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) });
            LoggerClient.Log.LogInformation(fileName, new[] { "--------------------------------" });
            LoggerClient.Log.LogInformation(fileName, new[] { " OSVersion Platform : " + Environment.OSVersion.Platform.ToString() + " Version.Major:" + Environment.OSVersion.Version.Major.ToString() + " Version.Minor:" + Environment.OSVersion.Version.Minor.ToString() });

			try
			{
				string[] devicequeries = {"Win32_SoundDevice"};
				for(int queriescnt = 0;queriescnt < devicequeries.Length;queriescnt++)
				{
					systemQuery(fileName,devicequeries[queriescnt]);
				}
			}
			catch
			{
				LoggerClient.Log.LogError("Student_main", new[] { "Device information could not be properly collected" });
                LoggerClient.Log.LogInformation(fileName, new[] { "Device information could not be properly collected" });
			}
			

            LoggerClient.Log.LogInformation(fileName, new[] { " Postfix: \"" + main_parameter.Postfix + "\"" });
            LoggerClient.Log.LogInformation(fileName, new[] { " Logging: " + main_parameter.Logging.ToString() });
            LoggerClient.Log.LogInformation(fileName, new[] { " Directory/File to start: \"" + (main_parameter.ArgumentFile != null ? main_parameter.ArgumentFile.ToString() : "") + "\"" });

			// check instance: is there another student running
            LoggerClient.Log.LogInformation(fileName, new[] { " Instance check..." });
            LoggerClient.Log.LogInformation("Student_main", new[] { "Instance check..." });
			FileSystemInfo executable = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
			studentMutex = new Mutex(false, "[" + appGuid + "] " + executable.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture) + main_parameter.Postfix + main_parameter.ConnectionID, out firstInstance);

			if (firstInstance == false)
			{
                LoggerClient.Log.LogInformation(fileName, new[] { " Main Application instance exists." });
                LoggerClient.Log.LogInformation("Student_main", new[] { "...previous instance found." });
				bool isMultipleStudentAllowed=false;

				try
				{
                    LoggerClient.Log.LogInformation("Student_main", new[] { "Identity check" });

					isMultipleStudentAllowed = isSameUser();
				}
				catch (Exception e)
				{
					LoggerClient.Log.LogError(fileName, new[] { " isSameUser FAILED." });
					LoggerClient.Log.LogError(fileName, new[] { e.Message });
					isMultipleStudentAllowed = false;
				}

				if(isMultipleStudentAllowed == true)
				{
                    LoggerClient.Log.LogInformation("Student_main", new[] { "Inform existing instance" });
					int ret = -1;

					try
					{
						ret = parameterPassing(fileName,main_parameter);
					}
					catch (Exception e)
					{
						LoggerClient.Log.LogError(fileName, new[] { " parameterPassing FAILED." });
						LoggerClient.Log.LogError(fileName, new[] { e.Message });
						throw;
					}
					if (ret != 0)
					{
                        LoggerClient.Log.LogError(fileName, new[] { " Main exiting on value 6" });
                        LoggerClient.Log.LogError("Student_main", new[] { "MainForm constructor failed with return value " + ret.ToString() + " on line " + new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber().ToString() + "." });
					}

					if (main_parameter.ReplaceInstance == false)
					{
						tellPreviousInstanceToShowUp(); // enable previous instance
					}
				}
				else
				{
					string info="Student application is already running on this computer, concurrent user sessions are not supported.";
					
					try
					{
						writeToWindowsEventLog(Brand.Brand.RegistryFullPath,info);
					}
					catch (Exception e)
					{
						LoggerClient.Log.LogError(fileName, new[] { " writeToWindowsEventLog FAILED." });
						LoggerClient.Log.LogError(fileName, new[] { e.Message });
						throw;
					}

                    LoggerClient.Log.LogInformation(Brand.Brand.ApplicationName + "_startup", new[] { " Main " + info });

					System.Windows.Forms.MessageBox.Show(info,
						resourceManager.GetString("applicationNameText")+" instance check",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}

			// start the Student application

            LoggerClient.Log.LogInformation(fileName, new[] { " Application.Run." });
            LoggerClient.Log.LogInformation("Student_main", new[] { "Application.Run()" });

			System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException); 
			System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

			Initialize(resourceManager, main_parameter);
		}




	
		private void Initialize(System.Resources.ResourceManager resourceManager, MainForm.MainParameters mainParameter)
		{
			// initialize Windows Form designer
			this.InitializeComponent();

            LoggerClient.Log.LogInformation("Student_main", new[] { "Entered main form constructor" });
			// initialize user interface data
			uiData = new StudentApplication.Class.UserInterfaceData();
			uiData.SessionLabelChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_SessionLabelChanged);
			uiData.ClassroomPositionChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_ClassroomPositionChanged);
			uiData.SessionFolderChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_SessionFolderChanged);
			uiData.ChatEnableChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_ChatEnableChanged);
			uiData.FeedbackEnableChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_FeedbackEnableChanged);
			uiData.FollowStatusChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_FollowStatusChanged);
			uiData.AudioGraphShowingChanged+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_AudioGraphShowingChanged);
			uiData.CurrentFileNameChanged+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_CurrentFileNameChanged);
			uiData.CurrentFileLengthChanged+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_CurrentFileLengthChanged);
			uiData.ModuleTypeChanged+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_ModuleTypeChanged);
			uiData.DSLLModuleTypeChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_DSLLModuleTypeChanged);
            uiData.ProductIDChanged += new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_ProductIDChanged);
            uiData.FileChangeActionChanged+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_FileChangeActionChanged);
			uiData.HandoutFileAdded+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_HandoutFileAdded);
			uiData.HandoutFileRemoved+=new StudentApplication.Class.UserInterfaceData.UserInterfaceDataCallbackEventHandler(uiData_HandoutFileRemoved);
			uiData.ActivityTimerValueChanged += UiData_ActivityTimerValueChanged;

			if (initialProgramIdentity == (int)GUICommon.Enums.ProductID.ProductLite)
			{
				uiData.ProductID = GUICommon.Enums.ProductID.ProductLite;
			}
			if (initialProgramIdentity == (int)GUICommon.Enums.ProductID.ProductPrimary)
			{
				uiData.ProductID = GUICommon.Enums.ProductID.ProductPrimary;
			}
			if (initialProgramIdentity == (int)GUICommon.Enums.ProductID.ProductPlusWorkgroup)
			{
				uiData.ProductID = GUICommon.Enums.ProductID.ProductPlusWorkgroup;
            }
			if (initialProgramIdentity == (int)GUICommon.Enums.ProductID.ProductPrantWorkgroup)
			{
				uiData.ProductID = GUICommon.Enums.ProductID.ProductPrantWorkgroup;
            }

			errorTable = new bool[WM_MY_KILLAPPMESSAGE];

			m_PreviousPlayerError = NCommon.TError.NoError;

			errorMessage = new string[WM_MY_KILLAPPMESSAGE];

			uiData.ApplicationStartDirectory = System.Windows.Forms.Application.StartupPath;
			// store resourceManager
			rm = resourceManager;

			if (mainParameter != null)
			{
				uiData.Postfix = mainParameter.Postfix;
				uiData.ConnectionID = mainParameter.ConnectionID;
				uiData.LogWriting = mainParameter.Logging;
				uiData.StartUpFile = (mainParameter.ArgumentFile.Length == 0) ? null : mainParameter.ArgumentFile.ToString();
			}

			try
			{
				Trace.Write("** STUDENT TO HELPER: " + (mainParameter == null ? "" : mainParameter.ToString()));
				STM.Helper.Client.Settings.Password = "HELPER_PASSWORD_HASH_PLACEHOLDER";

                if( Process.GetCurrentProcess().ProcessName.ToUpperInvariant().StartsWith("TUTORPLAYER") )
                {
                    try
                    {
                        RegistryKey rkey;
                        rkey = Registry.CurrentUser.CreateSubKey ("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Ext\\Settings\\{5998A938-7937-11E3-8D18-03F26188709B}");
                        rkey.SetValue("Flags", 0, RegistryValueKind.DWord);
                        rkey.Close();
                    }
                    catch(Exception)
                    {
                    }
                }
                if (IsDemoInstallation() == false){
                    STM.Helper.Client.Watches.Add(Process.GetCurrentProcess(), (mainParameter == null ? "" : mainParameter.ToString()));
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        LoggerClient.Log.LogInformation("Student_main", new[] { "Turning restart flags off" });
                        UnregisterApplicationRestart();
                        UnregisterApplicationRecoveryCallback();
                    }
                }
			}
			catch(System.Net.Sockets.SocketException)
			{

			}
			


			markToSpeakActive = false;

			isHiddenPropertyAccessKey = new Mutex();
			cApi = null;
			AudioCD = null;

            videoDvd = null;
			
			sM = new ComponentStateMachineUI();
			sM.Open();

			messageParser = new MessageParser();
            
			int savetype = 0;

			savetype = (int)readRegistry(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "FileSaveType",0);
			uiData.CurrentFileSaveType = StudentApplication.Class.UserInterfaceData.SaveFilterTable[savetype];

		

			uiData.WmaProfile = 0;

			if (mainParameter.ShowUI)
			{
				startMinimized = false;
			}
			else
			{
                startMinimized = ((string)readRegistry(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "Start minimized", "1") != "0");
			}

			startPlayerVisible = ((string)readRegistry(Brand.Brand.RegistryFullPath, Registry.LocalMachine, "StartPlayerVisible", "1") != "0");

			applicationClientSize(0,0);

            volumebar1 = new Volumebar();

            volumebar1.BackColor = Color.Transparent;
            volumebar1.Location = new System.Drawing.Point(10, 200);
            volumebar1.Name = null;
            volumebar1.Size = new System.Drawing.Size(170, 34);
            volumebar1.TabIndex = 44;

            ButtonAreaControl1 = new ButtonAreaControl();
            ButtonAreaControl1.Location = new System.Drawing.Point(8, 56);
            ButtonAreaControl1.Name = "ButtonAreaControl1";
            ButtonAreaControl1.Size = new System.Drawing.Size(170, 141);
            ButtonAreaControl1.TabIndex = 33;

            this.Controls.Add(this.volumebar1);
            this.Controls.Add(this.ButtonAreaControl1);

            this.menuItem22.Click += new System.EventHandler(menuItem22_Click);
            this.menuItem24.Click += new System.EventHandler(menuItem24_Click);

            this.AutoScaleMode = AutoScaleMode.None;

            chatUI = new ChatControl.Chat();
            chatUI.Location = new Point(190, 276);
            chatUI.Name = "chatUI";
            chatUI.Size = new Size(359, 220);
            chatUI.TabIndex = 47;
            chatUI.EventChat += new ChatControl.MyChatEventHandler(chatUI_EventChat);

            phoneUI = new PhoneControl.PhoneView();
            phoneUI.Location = new Point(190, 276);
            phoneUI.Name = "phoneUI";
            phoneUI.Size = new Size(359, 220);
            phoneUI.Visible = false;
            phoneUI.OnCallStateChanged += new PhoneControl.PhoneView.CallStateChangedHandler(phoneUI_OnCallStateChanged);
            phoneUI.OnActivityStateChanged += new PhoneControl.PhoneView.ActivityStateChangedHandler(phoneUI_OnActivityStateChanged);
            
            stsUI = new InterpretingControl.STSView();
            stsUI.Location = new Point(190, 276);
            stsUI.Name = "stsUI";
            stsUI.Size = new Size(359, 220);
            stsUI.Visible = false;
            stsUI.OnActivityStateChanged += new InterpretingControl.STSView.ActivityStateChangedHandler(stsUI_OnActivityStateChanged);
            stsUI.SetResourceManager(rm);
            
            buttonTrashFile.Location = new System.Drawing.Point(527, 350);
            buttonTrashFile.BackColor = Color.Transparent;
            buttonTrashFile.Visible = true;
            buttonTrashFile.Click += new EventHandler(buttonTrashFile_Click);

			if (uiData.ProductID == GUICommon.Enums.ProductID.ProductPrimary)
			{
				playerUI = new PlayerControl.Player(PlayerControl.Player.GetPrimaryButtonInfo(),PlayerControl.Player.GetDefaultLessonInfo());
			}
			else
			{
				playerUI = new PlayerControl.Player();
			}

            playerUI.CurrentMediaMode = PlayerControl.Player.MediaMode.Player;

            playerUI.Location = new Point(190, 60);
            playerUI.Name = "playerUI";

            playerUI.Size = new Size(359, 311);
            playerUI.TabIndex = 48;
            playerUI.EventPlayer += new PlayerControl.MyEventHandler(playerUI_EventPlayer);
            playerUI.EventPlayerBookmark += new PlayerControl.BookmarkEventHandler(playerUI_EventPlayerBookmark);
            this.Controls.Add(this.playerUI);
            this.Controls.Add(this.chatUI);
            this.Controls.Add(this.phoneUI);
            this.Controls.Add(this.stsUI);

            playerTabs = new PlayerControl.PlayerTabContainer();
            playerTabs.Location = new System.Drawing.Point(playerUI.Right - 240, playerUI.Top - 30 + 8);

            playerTabs.Name = "playerTabs";
            playerTabs.Size = new System.Drawing.Size(240, 30);
            playerTabs.Visible = false;
            this.Controls.Add(playerTabs);


			playerUiOptions();
            uiData.PlayerDisplayWidth = playerUI.GetPropertyLong(PlayerControl.PropertyType.PlayerWidth);
			playerUI.SetCommand(PlayerControl.CommandType.ChangeTime, rm.GetString("zeroTimeText"));

            styleGuide = new StyleGuide();

            fileLabel.BackColor = Color.Transparent;
            toolsLabel.BackColor = Color.Transparent;
            helpLabel.BackColor = Color.Transparent;

			playerUI.SetProperty(PlayerControl.PropertyType.MaxFontColor, styleGuide.GetPropertyColor(StyleGuideType.TextBlackForegroundColor));
			playerUI.SetProperty(PlayerControl.PropertyType.MinFontColor, styleGuide.GetPropertyColor(StyleGuideType.TextBlueForegroundColor));
			playerUI.SetProperty(PlayerControl.PropertyType.ActiveBackgroundColor, Brand.Brand.ColorActiveTextBackground);
			playerUI.SetProperty(PlayerControl.PropertyType.InActiveBackgroundColor, Brand.Brand.ColorInActiveTextBackground);

            
			panelWindowTitle.BackColor = styleGuide.GetPropertyColor(StyleGuideType.MainTitleBackgroundColor);
			this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.MainBackgroundColor);

			nameLabel.ForeColor = styleGuide.GetPropertyColor(StyleGuideType.TextGreenForegroundColor);

			aboutWindowControl = null;

			frmStudentMessage = null;
			frmTutorMessage = null;

			settingsControlWindow = null;
			this.BookmarkNameWindowControl = null;

			frmWaitPopup = null;
			lockObjectWaitPopup = 0;

			frmPersonaldataList = new Dictionary<int,PersonalDataWindow>();


			this.GroupMemberWindow = null;


			frmDoYouWantToSave = null;

			frmDoYouWantToClearStudentTracks = null;

			frmWmaProfileSelection = null;

			frmTest = null;

			frmAdminSettings = null;
			frmOpenStreamWindow = null;

			waitSavingDoneAutoEvent = new AutoResetEvent(false);

            myActivity = new StudentApplication.Class.Activity();
            myActivity.SessionActivityLockChanged += new StudentApplication.Class.Activity.ActivityCallbackEventHandler(myActivity_SessionActivityLockChanged);
            myActivity.SessionActivityChanged += new StudentApplication.Class.Activity.ActivityCallbackEventHandler(myActivity_SessionActivityChanged);



			///////////////////////////////////////////////////////////////////////
			//   file transfer details

			m_FileTransferFolder = System.Environment.GetEnvironmentVariable(TRANSREF_ROOT_ENVVAR);
			if (m_FileTransferFolder.EndsWith("\\") == false)
			{
				m_FileTransferFolder += "\\";
			}
			m_FileTransferFolder += TRANSFER_FOLDER;

			if (System.IO.Directory.Exists(m_FileTransferFolder + TRANSFER_MYTRANSFERS + uiData.Postfix + "\\") == false)
			{
				System.IO.Directory.CreateDirectory(m_FileTransferFolder + TRANSFER_MYTRANSFERS + uiData.Postfix + "\\");
			}
            LoggerClient.Log.LogInformation("Student_main", new[] { "Transferred files are saved in " + m_FileTransferFolder.ToString() });

			FileTransfersActive = new ArrayList();
            fileSupport.LoadData();

            LoggerClient.Log.LogInformation("Student_main", new[] { "Exiting main form constructor" });
        }



	


		private void UiData_ActivityTimerValueChanged(object sender, StudentApplication.Class.UserInterfaceDataCallbackEventArgs e)
		{
			double seconds = (double)e.Data;

			if (seconds < 0)
			{
				SetTitleWindowText("ActivityTimer", null, false);
				return;
			}

			TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);

			string timeString;
			if (timeSpan.TotalDays >= 1)
			{
				timeString = timeSpan.ToString("d\\.hh\\:mm\\:ss");
			}
			else
			{
				timeString = timeSpan.ToString("hh\\:mm\\:ss");
			}

			SetTitleWindowText("ActivityTimer", timeString, true);
		}

		private bool IsSoloActivated()
		{
			
			var licenses = DRM.LicenseHelper.GetLicenses(new[]
			{
				SYNEVELCommon.ProductCodes.LITE_RECORDER,
				SYNEVELCommon.ProductCodes.LITE_RECORDER_7,
				SYNEVELCommon.ProductCodes.LITE_RECORDER_MP3,
				SYNEVELCommon.ProductCodes.PRIMARY_SOLO
			});

			if (licenses != null && licenses.Length > 0)
			{
				foreach (var license in licenses)
				{
					if (license.ProductId.Equals(SYNEVELCommon.ProductCodes.PRIMARY_SOLO)
						|| license.ProductId.Equals(SYNEVELCommon.ProductCodes.LITE_RECORDER)
						|| license.ProductId.Equals(SYNEVELCommon.ProductCodes.LITE_RECORDER_7)
						|| license.ProductId.Equals(SYNEVELCommon.ProductCodes.LITE_RECORDER_MP3))
					{
						uiData.RecorderFeatureMode = StudentApplication.Class.UserInterfaceData.RecorderUIMode.Solo;
						break;
					}
				}
			}

			return uiData.RecorderFeatureMode == StudentApplication.Class.UserInterfaceData.RecorderUIMode.Solo;
		}

		private bool IsAdministrator()
		{
			var principal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
			return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Launches the License Manager activation dialog and waits until it is closed.
		/// </summary>
		/// <param name="args"></param>
		private void LaunchWaitLicenseActivationDialog(string args)
		{
			var culture = (string)myDataReader.Get(StudentApplication.Class.DataReader.ReaderDataType.Culture, null);

            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
            processStartInfo.UseShellExecute = true;
            processStartInfo.WorkingDirectory = Application.StartupPath;
            processStartInfo.FileName = SYNEVELCommon.SYNEVELCommonDefs.GetLicenseManagerAppPath();

            if (processStartInfo.FileName == null)
            {
                var localization = new StudentLocalization.Localization();
                localization.Culture = culture;
                localization.Init(defaultTranslationFile, Application.StartupPath);
				MessageBox.Show(this, localization.GetString("LicManagerMissingText", "Please, install License Manager for activating a token."), localization.GetString("LicManagerMissingCaption", "License Manager missing"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			processStartInfo.Arguments = "culture=" + culture;

	
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo);

			process.WaitForExit();
		}

		private void SaveRecorderModeToRegistry()
		{
			var key = Registry.CurrentUser.OpenSubKey(
				SYNEVELCommon.SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Settings", true);

			key.SetValue(REG_RememberRecorderModeSetting, 1, RegistryValueKind.DWord);
			key.Flush();
			key.Close();
		}

		private bool IsAlwaysUseLiteEnabled()
		{
			var key = Registry.CurrentUser.OpenSubKey(
				SYNEVELCommon.SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Settings");

			var alwaysLite = key.GetValue(REG_RememberRecorderModeSetting, 0);

			key.Flush();
			key.Close();



			return (int)alwaysLite == 1;
		}
	}
}

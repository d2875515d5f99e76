using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BitmapBmpLibraryControl;
using NCommon;
using RegistryReader;
using StudentApplication.Class;
using StudentApplication.Forms;

namespace StudentApplication
{
	/// <summary>
	/// The main form's controls, state, constants and Windows declarations.
	/// </summary>
	public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
	{
		#region Constants

		/// <summary>
		/// Base name of the translation files (Student.&lt;culture&gt;.resources) beside the program.
		/// </summary>
		private const string defaultTranslationFile = "Student";

		/// <summary>
		/// The program's log folder under the temporary folder.
		/// </summary>
		private const string LOGFILES_FOLDER = "StudentLogs";

		/// <summary>
		/// Received files are kept under the folder this environment variable names, in
		/// TRANSFER_FOLDER, one folder TRANSFER_MYTRANSFERS&lt;postfix&gt; for each instance.
		/// </summary>
		private const string TRANSREF_ROOT_ENVVAR = "TMP";
		private const string TRANSFER_FOLDER = "StudentTransfers\\";
		private const string TRANSFER_MYTRANSFERS = "MyTransfers";

		/// <summary>
		/// Share names: the share handouts are requested into and the prefix of the tutor's
		/// homework collect folder.
		/// </summary>
		private const string SHARE_HANDOUT = "Handouts";
		private const string SHARE_HOMEWORK_COLLECT = "HomeworkCollect";

		/// <summary>
		/// State manager properties of this student.
		/// </summary>
		private const string HANDOUTREQUESTED_PROPERTY = "Workstation/HandoutRequested";
		private const string HOMEWORK = "Workstation/Homework";
		private const string PN_CHAT_ENABLED = "ChatEnabled";
		private const string PN_SOUNDWIZ_CONTENT = "Workstation/SoundSettings";
		private const string PN_TEMPFILES_CLEARED = "Workstation/TempFilesCleared";
		public const string ACTIVITY_NAME = "ActivityName";

		/// <summary>
		/// HKCU value remembering that the recorder runs in lite mode without asking.
		/// </summary>
		private const string REG_RememberRecorderModeSetting = "RememberRecorderMode";

		/// <summary>
		/// Translation files the settings window offers: all, or those of the Study1280 languages.
		/// </summary>
		private const string regEx_AllLanguages = ".*";
		private const string regEx_Study1280Languages = "^(en|zh)(-.*)?$";

		private const string LogIdPrefix = "Student_main";
		private const string logPrefixPanic = "Student_panic";

		/// <summary>
		/// Window messages. The program's own messages follow WM_APP (Mono's WinForms sends its
		/// own WM_USER + 1 and + 3 to every window); WM_MY_KILLAPPMESSAGE (WM_APP + 2) also sizes
		/// the error tables, one entry for each ErrorType up to Count.
		/// </summary>
		private const int WM_USER = 0x0400;
		private const int WM_APP = 0x8000;
		private const int WM_MY_SHOWAPPMESSAGE = WM_APP + 1;
		private const int WM_MY_KILLAPPMESSAGE = WM_APP + 2;
		private const int WM_MY_REPLACEAPPMESSAGE = WM_APP + 3;
		private const int WM_MY_REMOTEEXIT = WM_APP + 4;
		private const int WM_TUTOR_REQ = WM_APP + 5;
		private const int WM_QUERYENDSESSION = 0x0011;
		private const int WM_ENDSESSION = 0x0016;
		private const int WM_COPYDATA = 0x004A;

		/// <summary>
		/// COPYDATASTRUCT.dwData of a file handed over by another instance.
		/// </summary>
		private const int IDDWDATA_OPENFILE = ControlKeyInterrupt.OpenEnabled;

		/// <summary>
		/// FlashWindowEx: flash both the caption and the taskbar button.
		/// </summary>
		private readonly int FLASHW_ALL = 3;

		#endregion

		#region Types

		/// <summary>
		/// dwData of the WM_COPYDATA messages the file dialogs of the player send.
		/// </summary>
		private static class ControlKeyInterrupt
		{
			public const int OpenEnabled = 1;
			public const int Save01Enabled = 2;
			public const int Save02Enabled = 3;
		}

		/// <summary>
		/// Command of the tutor's student number dialog request.
		/// </summary>
		private static class NumberdialogRequest
		{
			public const int Close = 0;
			public const int ShowDialog = 1;
		}

		/// <summary>
		/// Result of handing the start parameters to a previous instance.
		/// </summary>
		private enum Platform
		{
			eSuccess = 0,
			ePreviousInstance = 6
		}

		/// <summary>
		/// The installed product, as the registry value Identity names it.
		/// </summary>
		private enum ProductVisibleName
		{
			Study = GUICommon.Enums.ProductID.ProductLite,
			Primary = GUICommon.Enums.ProductID.ProductPrimary,
			Vocab = GUICommon.Enums.ProductID.VoiceNetStudy
		}

		/// <summary>
		/// How the tutor listens to the student's phone call.
		/// </summary>
		private enum PhoneSystemMonitorMode
		{
			None = 0,
			Monitor,
			Whisper,
			Intervene
		}

		#endregion

		#region Designer controls

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu fileMenu;
		private System.Windows.Forms.ContextMenu toolsMenu;
		private System.Windows.Forms.ContextMenu helpMenu;
		private System.Windows.Forms.ContextMenu notifyIconContextMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuChangeServer;
		private System.Windows.Forms.MenuItem menuConnectTo;
		private System.Windows.Forms.MenuItem menuDisconnect;
		private System.Windows.Forms.MenuItem menuItemSoundSet;
		private System.Windows.Forms.MenuItem menuItemSubtitles;
		private System.Windows.Forms.MenuItem menuItemTTS;
		private System.Windows.Forms.MenuItem menuItemInstructions;
		private System.Windows.Forms.MenuItem menuItemRippingTool;
		private System.Windows.Forms.MenuItem menuItemOpenMMS;
		private System.Windows.Forms.MenuItem menuItemImportContent;
		private System.Windows.Forms.Label fileLabel;
		private System.Windows.Forms.Label toolsLabel;
		private System.Windows.Forms.Label helpLabel;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private StatusAreaWindow StatusAreaWindow1;
		private System.Windows.Forms.Panel panelWindowTitle;
		private ButtonControl.Button closeButton;
		private ButtonControl.Button minimizeButton;
		private ButtonControl.Button buttonTrashFile;
		private System.Windows.Forms.PictureBox pictureTitleLogo;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.Timer errorTimer;
		private System.Windows.Forms.Timer timerStartup;
		private System.Windows.Forms.Timer timerTest;

		#endregion

		#region Controls created in code

		private Volumebar volumebar1;
		private ButtonAreaControl ButtonAreaControl1;
		private ChatControl.Chat chatUI;
		private PhoneControl.PhoneView phoneUI;
		private InterpretingControl.STSView stsUI;
		private PlayerControl.Player playerUI;
		private PlayerControl.PlayerTabContainer playerTabs;
		private PlayerControl.PlayerTab playerTabPlayer;
		private PlayerControl.PlayerTab playerTabContent;
		private System.Windows.Forms.NotifyIcon notifyUpdateIcon;
		private System.Windows.Forms.MenuItem mnuCopyUpdatePackage;
		private System.Windows.Forms.MenuItem mnuRemoveTempFiles;
		private System.Windows.Forms.MenuItem mnuRemoveLogFiles;
		private System.Windows.Forms.MenuItem mnuZipLogFiles;
		private System.Windows.Forms.Panel mPrimaryBrowserPanel;
		private PrimaryContentBrowser mPrimaryBrowser;
		private ToolTip ttip;

		#endregion

		#region Popup windows

		private AboutWindowControl aboutWindowControl;
		private MessageWindowControl frmStudentMessage;
		private MessageWindowControl frmTutorMessage;
		private SettingsControlWindow settingsControlWindow;
		private BookmarkNameWindowControl BookmarkNameWindowControl;
		private WaitEventWindow frmWaitPopup;
		private Dictionary<int, PersonalDataWindow> frmPersonaldataList;
		private GroupMemberWindow GroupMemberWindow;
		private SaveQueryWindow frmDoYouWantToSave;
		private SaveQueryWindow frmDoYouWantToClearStudentTracks;
		private ProfileSelectionWindow frmWmaProfileSelection;
		private TestingWindowControl frmTest;
		private AdminSettingsWindow frmAdminSettings;
		private OpenStreamWindow frmOpenStreamWindow;
		private QueryWindow frmQueryWindow;
		private LiteServerQuery frmLiteQueryWindow;
		private TutorSelectionWindow frmTutorSelectionWindow;
		private HomeworkReturnWindow frmHomeworkReturnWindow;
		private frmContentDownloadProgress frmProgressForm;
		private Instructions frmInstructions;
		private InstructionsShow frmInstructionsShow;
		private ScreenTransferWindow screenTransferWin;
		private frmTEMStudentView fTEMView;
		private frmUpdateConfirm fUpdateConfirm;
		private ContentWindow.IStudyContentWindow frmExercise;
		private Subtitle.Client SubtitleClient;

		#endregion

		#region Program state

		private ResourceManager rm;
		private UserInterfaceData uiData;
		private string logIdPrefix;
		private int initialProgramIdentity;
		private ConnectivityApi cApi;
		private DataReader myDataReader;
		private StudentConfiguration config;
		private global::Brand.Brand myBrand;
		private StyleGuide styleGuide;
		private BitmapBmpControl bmpLibrary;
		private ComponentStateMachineUI sM;
		private Activity myActivity;
		private MessageParser messageParser;
		private VisualPlayer.CVisualPlayer playerHandler;
		private PlayerFileSupport fileSupport = new PlayerFileSupport();
		private MediaDriveCD AudioCD;
		private MediaDvdDrive videoDvd;
		private TimelineInfo timelineInfo;

		private Mutex studentMutex;
		private bool firstInstance;
		private Mutex isHiddenPropertyAccessKey;
		private object lockObjectWaitPopup;
		private AutoResetEvent waitSavingDoneAutoEvent;
		private Stopwatch stopWatch = new Stopwatch();

		private bool[] errorTable;
		private string[] errorMessage;
		private TError m_PreviousPlayerError;

		private string actionLogFileName;
		private string componentLogFileName;
		private string errorLogFileName;
		private string eventLogFileName;

		private bool startMinimized;
		private bool startPlayerVisible;
		private bool exitApproved;
		private bool weAreLoggingOff;
		private bool markToSpeakActive;
		private bool exerciseFormCloseFlag;
		private bool bHandleHtmlAnnotationEvent = true;
		private bool visibleStatesScTr;
		private bool pollingForServers;
		private bool startingPronounceClient;

		// Message boxes shown at most once in a run.
		private bool baudioDeviceMessageBoxShowing;
		private bool noAdminUserMessageBoxShown;
		private bool swUpdateFileNotFoundMessageBoxShown;
		private bool updateRegistryErrorMessageBoxShown;
		private bool m_bMyFilesViewedAtStartup;

		// What the open file holds, as its annotations tell.
		private bool m_bProgramTrackExists;
		private bool m_bStudentTrackExists;
		private bool m_bBookmarkExists;
		private bool m_bInstructionExists;
		private bool m_bSubtitleExists;
		private bool m_bHtmlExists;
		private bool m_bImageExists;

		// Levels of the last audio events; int.MinValue while unknown.
		private int mCurrentPlayerMicLevel = int.MinValue;
		private int mCurrentVoipMicLevel = int.MinValue;
		private int mCurrentSpeakerLevel = int.MinValue;
		// The levels the volume bar shows.
		private int mShownMicLevel = int.MinValue;
		private int mShownSpeakerLevel = int.MinValue;
		private System.Windows.Forms.Timer mVolumeLevelTimer = new System.Windows.Forms.Timer();

		private long oldPosition;
		private int m_iScreenTransferWindowHandle;
		private string fileSelected;
		private string m_sCurrentCDDriveName = "";
		private string aboutLicenseText = "";
		private List<IPlayerAnnotation> subtitleAnnotationsList = new List<IPlayerAnnotation>();
		private Dictionary<string, TitleTextInfo> titleTexts = new Dictionary<string, TitleTextInfo>();
		private System.Windows.Forms.Timer titleTimer;

		// Tutor messages.
		private long m_TutorMessageID;
		private int MessageShowTime;
		private Thread messageCloseThread;

		// A classroom change the tutor asked for, kept until the licence for it is leased.
		private string classroomChange_Classroom;
		private STM.Objects.IClassRoom classroomChange_Corridor;
		private bool classroomChange_LicenseRequired;
		private int classroomChange_ModuleInfo;
		private int classroomChange_ProductID;
		private STM.Objects.IUser classroomChange_Teacher;
		private STM.Objects.IClassRoom classroomChange_TeacherClassroom;

		// File transfers and collects.
		private string m_FileTransferFolder;
		private ArrayList FileTransfersActive;
		private CurrentFileUtilUser currentFileUtilUser = CurrentFileUtilUser.None;
		private string m_FileTransferTempSave;
		private string m_FileTransferCollectShare;
		private string m_FileCollectPathName;
		private CollectType m_CollectType;
		private bool m_MultipleFilesToCollect;
		private bool m_CollectedPlayer;
		private bool m_CollectedPronounce;
		private bool m_CollectedScreen;
		private bool m_ScreenRecording;
		private string m_sTutorFilesPath;
		private string m_LogShareName;
		private bool m_bLocalLogCollect;
		private string m_sLogCollectFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "StudentLogs") + Path.DirectorySeparatorChar;

		// Watchers of the file folders.
		private FileSystemWatcher myFilesWatcher;
		private FileSystemWatcher sessionFilesWatcher;
		private FileSystemWatcher registryExportFilesWatcher;

		// Threads and timers.
		private Thread windowsRenamerThread;
		private Thread threadServerPoller;
		private Thread threadUpdatePackageCopy;
		private Thread threadPronounceClient;
		private System.Threading.Timer preventSleepTimer;

		// Pronounce.
		private Pronounce.PronounceClient pronounceClient;
		private Process pronounceProcess;

		#endregion

		#region Player interface events

		public event Subtitle.PlayerPositionChangedHandler OnPlayerPositionChanged;
		public event Subtitle.AnnotationsUpdatedHandler OnAnnotationsUpdated;
		public event Subtitle.AnnotationListCompleteHandler OnAnnotationListComplete;

		#endregion

		#region Windows declarations

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		private static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);

		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowText(int hWnd, StringBuilder lpString, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool SetWindowText(int hWnd, string lpString);

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

		[DllImport("user32.dll")]
		private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, ref IntPtr tokenHandle);

		[DllImport("kernel32.dll")]
		private static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

		[DllImport("kernel32.dll")]
		private static extern int UnregisterApplicationRestart();

		[DllImport("kernel32.dll")]
		private static extern int UnregisterApplicationRecoveryCallback();

		#endregion
	}
}

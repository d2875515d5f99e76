using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using MixerControl;
using NCommon;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;

using Log = Logger.LoggerClient.Log;

namespace StudentApplication
{
	/// <summary>
	/// The state manager connection's state and the calls the connectivity layer makes on it:
	/// start (Init, Open), connection (Connect, ChangeContext, Close), the player, the mixer,
	/// files and shares, licences and the tutor.
	/// </summary>
	public partial class StateManagerApi
	{
		#region Constants

		/// <summary>
		/// Milliseconds between two passes of the connection thread.
		/// </summary>
		private const int STM_THREAD_INTERVAL = 100;

		/// <summary>
		/// Milliseconds between two audio level events.
		/// </summary>
		private const int AUDIO_EVENT_INTERVAL = 200;

		/// <summary>
		/// Shares offered to the classroom are read and written by the tutor.
		/// </summary>
		private const int SHARE_ACCESS_READ_WRITE = 3;

		#endregion

		#region Events

		public event StateManagerEventHandler EventsStateManager;
		public event CommonEventHandler EventsCommon;
		public event NotifyEventHandler NotifyEvent;
		public event UserInterfaceMessageEventHandler UserMessageEvent;
		public event ScreenTransferEventHandler EventsScreen;
		public event UserInterfaceSessionMessageEventHandler SessionEvent;
		public event LicenseEventHandler EventsLicense;
		public event FileListReceivedEventHander EventsFileListReceived;
		public event FileShareListReceivedEventHander EventsFileShareListReceived;
		public event FileStartReceiveEventHander EventsFileStartReceive;
		public event FileStartSendEventHander EventsFileStartSend;
		public event FileFolderUpdatedEventHander EventsFileFolderUpdated;
		public event PlayerCallbackEventHandler EventsPlayerCallback;
		public event PlayerAnnotationCallbackEventHandler EventsPlayerAnnotationCallback;
		public event PlayerTimelineInfoEventHandler EventsPlayerTimelineInfo;
		public event AudioEventHandler EventsAudio;
		public event MixerVolumeEventDelegate EventsMixerVolume;
		public event MixerSidetoneEventDelegate EventsMixerSidetone;
		public event MixerAudioDeviceEventOccuredDelegate EventsMixerAudioDeviceEvent;
		public event SelectRecordingDeviceFailHandler SelectRecordingDeviceFail;
		public event STMLockWindowCreating EventsLockWindowCreating;

		#endregion

		#region State

		private readonly string logIdPrefix;
		private readonly CommonDataApi cdApi;
		private bool logging;
		private string logFilePath;

		// The state manager and what it offers.
		private StateManager stateManager;
		private IStateManager iStateManager;
		private IStateManagerEvents iStateManagerEvents;
		private ICommonOperations commonOperations;
		private ICommonEvents iCommonEvents;
		private IAudioOperations audioOperations;
		private IAudioOperations iAudioOperations;
		private IAudioEvents iAudioEventHandler;
		private IScreenOperations screenOperations;
		private IScreenEvents iScreenEvents;
		private IPlayerOperations iPlayerOperations;
		private IPlayerEvents iPlayerEvents;
		private IMixerOperations iMixerOperations;
		private IMixerEvents iMixerEvents;
		private IWorkstationOperations iWorkstationOperations;
		private IWorkstationEvents iWorkstationEvents;
		private IWhiteboardOperations iWhiteboardOperations;
		private IUpdateOperations iUpdateOperations;
		private IUpdateEvents iUpdateEvents;
		private IFileOperations iFileOperations;
		private IFileEvents iFileEvents;

		// What Open asked for.
		private UserType userType = UserType.LCControlManager;
		private UserType myUserType = UserType.LCControlManager;
		private bool mySelectableStatus;
		private string server;
		private string classRoom;
		private string domainPostfix;
		private int guiMajor;
		private int guiMinor;
		private string guiBuild;

		// Where the student is.
		private IUser myUser;
		private IUser myClassroomUser;
		private IUser myTutor;
		private IClassRoom myClassroom;
		private ISession mySession;
		private ISession myPreviousSession;
		private ISession myDiscussionGroup;
		private readonly ISession nullSession = null;
		private bool Connected;
		private bool ClassroomChange;

		// The connection thread.
		private Thread stmThread;
		private bool stmThreadLoop;
		private uint stmThreadStatus;

		// Devices the tutor disabled while the student runs; enabled again on disconnect.
		private readonly List<string> devicesDisabledDuringRunTime = new List<string>();

		// Activities created on the first connect.
		private PollQuery.Client myPoll;
		private RoundTableLogic.RoundTable roundTable;
		private VocabActivity.VocabStudentSide myVocab;

		// Content keys: the student's own and those the classroom hands out.
		private string[] localContentKeys = new string[0];
		private string[] classroomContentKeys = new string[0];

		// One of each message type the tutor sends; received objects are told apart by their type.
		private readonly GUIMessages.ChatMessage chatMessage = new GUIMessages.ChatMessage();
		private readonly GUICustomMessage.UserMessage userMessage = new GUICustomMessage.UserMessage();
		private readonly GUICustomMessage.ClassroomInfoMessage classroomInfoMessage = new GUICustomMessage.ClassroomInfoMessage();
		private readonly GUIMessages.Message message = new GUIMessages.Message();
		private readonly GUICustomMessage.Message customMessage = new GUICustomMessage.Message();

		/// <summary>
		/// The tutor of the student's classroom, null while there is none.
		/// </summary>
		private IUser Tutor
		{
			get { return myTutor; }
			set { myTutor = value; }
		}

		#endregion

		public StateManagerApi(string logPrefix)
		{
			logIdPrefix = logPrefix;
			cdApi = new CommonDataApi(logPrefix);
		}

		#region Start and connection

		/// <summary>
		/// Creates the state manager on the form and takes its operations; the user interface is
		/// then told that the state manager is there (InitializedStateManager), which sets up the
		/// player.
		/// </summary>
		public void Init(Form form, bool logs, string logfilepath)
		{
			logging = logs;
			logFilePath = logfilepath;
			initializeStateManager(form);
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.InitializedStateManager));
		}

		/// <summary>
		/// Whether the connection's log is written. The state manager writes through the shared
		/// logger, which has no switch of its own, so the setting is only kept here.
		/// </summary>
		public void ToggleLogWriteApi(bool status)
		{
			logging = status;
		}

		/// <summary>
		/// Where to connect and who to be: the connection thread then connects, logs in and joins
		/// the classroom (context).
		/// </summary>
		public void Open(UserType type, bool selectable, string serverName, string contextName, string postfix,
			int major, int minor, string build, string uaName)
		{
			Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi Open server:" + serverName + " context:" + contextName + " postfix:" + postfix + " application:" + uaName);
			userType = type;
			myUserType = type;
			mySelectableStatus = selectable;
			server = serverName;
			classRoom = contextName;
			domainPostfix = postfix;
			guiMajor = major;
			guiMinor = minor;
			guiBuild = build;

			// A switch-off the connection thread has not done yet (a change of server: Disconnect,
			// then Open) is done now; clearing it would leave the old connection standing.
			if ((threadStatus & stmConnectionThreadStatusType.Disconnect) != 0)
				disconnectStateManager();
			initThreadStatus();
			ThreadStart();
			switchedOff = false;
			connect();
		}

		/// <summary>
		/// The connection was switched off on purpose (Connect Off): a lost connection is then no
		/// cause to connect again.
		/// </summary>
		private bool switchedOff;

		/// <summary>
		/// Connects (On) or disconnects (Off) through the connection thread.
		/// </summary>
		public void Connect(ConnectivityApi.ConnectType type)
		{
			switch (type)
			{
				case ConnectivityApi.ConnectType.On:
					switchedOff = false;
					connect();
					break;
				case ConnectivityApi.ConnectType.Off:
					switchedOff = true;
					disconnect();
					break;
			}
		}

		/// <summary>
		/// Leaves the classroom and joins the one named.
		/// </summary>
		public void ChangeContext(string newContext)
		{
			Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi ChangeContext " + newContext);
			// A change of its own: the tutor and the classroom it leaves on the way send it to no
			// corridor; the change ends when it sees itself in the new classroom. A second call on
			// the way there has nothing more to do.
			if (ClassroomChange && newContext == classRoom)
				return;
			ClassroomChange = true;
			classRoom = newContext;
			logout(LogOffType.ClassroomChange);
		}

		/// <summary>
		/// Back to the corridor: into it when connected, else by connecting again.
		/// </summary>
		public void ReConnectToCorridor(string newContext)
		{
			classRoom = newContext;
			if (myUser != null)
				logout(LogOffType.ClassroomChange);
			else if (!switchedOff)
				connect();
		}

		/// <summary>
		/// Whether the student is in the classroom of that name.
		/// </summary>
		public bool IsCurrentContext(string context)
		{
			return myClassroom != null && context != null && context.Equals(myClassroom.Name);
		}

		/// <summary>
		/// Leaves the classroom, disconnects and shuts the state manager down.
		/// </summary>
		public void Close()
		{
			Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi Close");
			ThreadStop();
			if (myPoll != null)
				myPoll = null;
			if (myVocab != null)
			{
				myVocab.CloseForms();
				myVocab = null;
			}
			try
			{
				if (Connected && myClassroom != null)
					shutdownStateManagerConnection();
			}
			catch (Exception ex)
			{
				Log.LogError(logIdPrefix + "_error", "StateManagerApi Close: " + ex.Message);
			}
			uninitializeStateManager();
		}

		/// <summary>
		/// How far the connection has come: no user, connected, or with a tutor in the classroom.
		/// </summary>
		public StateManagerStateType StateManagerState()
		{
			if (myUser == null)
				return StateManagerStateType.Disconnected;
			return myTutor != null ? StateManagerStateType.ConnectedToTutor : StateManagerStateType.ConnectedToStm;
		}

		/// <summary>
		/// The test window's leave and join steps, run by the connection thread.
		/// </summary>
		public void TestRun(TestCommandType command)
		{
			switch (command)
			{
				case TestCommandType.Leave:
					threadStatus = stmConnectionThreadStatusType.TestUnjoin;
					break;
				case TestCommandType.Join:
					threadStatus = stmConnectionThreadStatusType.TestJoin;
					break;
			}
		}

		/// <summary>
		/// Whether a connection step can be taken now: connecting needs the state manager and a
		/// server, logging in a connection, joining a user and a classroom to join.
		/// </summary>
		private bool preCLJ(preConnectLoginJoinTypes type)
		{
			switch (type)
			{
				case preConnectLoginJoinTypes.connect:
					return iStateManager != null && !string.IsNullOrEmpty(server);
				case preConnectLoginJoinTypes.login:
					return iStateManager != null && Connected;
				case preConnectLoginJoinTypes.join:
					return commonOperations != null && myUser != null && !string.IsNullOrEmpty(classRoom);
				default:
					return false;
			}
		}

		#endregion

		#region Who is who

		public IClassRoom GetCurrentClassroom()
		{
			return myClassroom;
		}

		public ISession GetCurrentSession()
		{
			return mySession;
		}

		public IStateManager GetSTMInterface()
		{
			return iStateManager;
		}

		public IPlayerOperations GetPlayerInterface()
		{
			return iPlayerOperations;
		}

		public IUser GetMyUser()
		{
			return myUser;
		}

		public bool IsItMe(IUser user)
		{
			return myUser != null && user != null && myUser.Equals(user);
		}

		public bool IsItMyTutor(IUser user)
		{
			return myTutor != null && user != null && myTutor.Equals(user);
		}

		/// <summary>
		/// The student program takes part as a student, not as a tutor.
		/// </summary>
		private bool AmIStudent()
		{
			return myUserType != UserType.Tutor;
		}

		/// <summary>
		/// The tutor program's version, "major.minor.build", from its user; null without a tutor.
		/// </summary>
		public string TutorVersion()
		{
			if (myTutor == null)
				return null;
			object major = null, minor = null, build = null;
			cdApi.GetUserProperty(myTutor, CommonDataApi.UserProperty.VersionMajor, ref major);
			cdApi.GetUserProperty(myTutor, CommonDataApi.UserProperty.VersionMinor, ref minor);
			cdApi.GetUserProperty(myTutor, CommonDataApi.UserProperty.VersionBuild, ref build);
			return Convert.ToString(major) + "." + Convert.ToString(minor) + "." + Convert.ToString(build);
		}

		#endregion

		#region Player

		public uint PlayerGetPropertyContainer()
		{
			return iPlayerOperations.GetPropertyContainer();
		}

		public TError EventCall(TEventCall eventCall, uint container)
		{
			TError error = TError.ENoError;
			iPlayerOperations.EventCall(eventCall, ref error, container);
			return error;
		}

		public void SetPropertyInt(TProperty property, long value, uint container)
		{
			iPlayerOperations.SetPropertyInt(property, value, container);
		}

		public long GetPropertyInt(TProperty property, uint container)
		{
			long value = 0;
			iPlayerOperations.GetPropertyInt(property, ref value, container);
			return value;
		}

		public void SetPropertyString(TProperty property, string value, uint container)
		{
			iPlayerOperations.SetPropertyString(property, value, container);
		}

		public string GetPropertyString(TProperty property, uint container)
		{
			string value = null;
			iPlayerOperations.GetPropertyString(property, ref value, container);
			return value;
		}

		public void SetPropertyAnnotation(TProperty property, IPlayerAnnotation annotation, uint container)
		{
			iPlayerOperations.SetPropertyAnnotation(property, annotation, container);
		}

		public List<IPlayerAnnotation> PlayerGetAnnotations()
		{
			return iPlayerOperations.GetAnnotations();
		}

		/// <summary>
		/// The audio graph of the program track or of the student's track.
		/// </summary>
		public void GetGraphData(ConnectivityApi.TrackType type, ref TGraphData graphData)
		{
			if (type == ConnectivityApi.TrackType.Student)
				iPlayerOperations.GetStudentTrackGraphData(ref graphData);
			else
				iPlayerOperations.GetGraphData(ref graphData);
		}

		public void EnablePauseBookmark(long start, long end)
		{
			iPlayerOperations.EnablePauseBookmark(start, end);
		}

		public void DisablePauseBookmarks()
		{
			iPlayerOperations.DisablePauseBookmarks();
		}

		/// <summary>
		/// The keys of the contents this student may open (licensed on this computer).
		/// </summary>
		public void SetLocalContentKeys(string[] keys)
		{
			localContentKeys = keys ?? new string[0];
		}

		/// <summary>
		/// Hands the content keys, the student's own and the classroom's, to the player with a
		/// file it opens.
		/// </summary>
		public void UpdateContentKeysToPlayer(uint container)
		{
			List<string> keys = new List<string>(localContentKeys);
			foreach (string key in classroomContentKeys)
			{
				if (!keys.Contains(key))
					keys.Add(key);
			}
			iPlayerOperations.SetContentKeys(keys.ToArray(), container);
		}

		#endregion

		#region Mixer

		/// <summary>
		/// Sets the mixer up for this program's application type and instance (postfix: the type,
		/// STUDY_STUDENT, and a /POSTFIX start's own postfix); its device events follow.
		/// </summary>
		public void InitMixer(string postfix)
		{
			iMixerOperations.SetApplicationType(postfix);
		}

		public void MixerSetDeviceVolume(StudyAudioDevice device, float volume)
		{
			iMixerOperations.SetMixerDeviceVolume((int)device, volume);
		}

		/// <summary>
		/// The device's volume (0 ... 1); false when the device does not answer within the time.
		/// </summary>
		public bool MixerGetDeviceVolume(StudyAudioDevice device, ref float volume, int timeout)
		{
			float value = 0;
			Thread reader = new Thread(() =>
			{
				try
				{
					iMixerOperations.GetMixerDeviceVolume((int)device, ref value);
				}
				catch (Exception ex)
				{
					value = float.NaN;
					Log.LogError(logIdPrefix + "_error", "StateManagerApi MixerGetDeviceVolume " + device + ": " + ex.Message);
				}
			}) { IsBackground = true, Name = "MixerGetDeviceVolume" };
			reader.Start();
			if (!reader.Join(timeout) || float.IsNaN(value))
				return false;
			volume = value;
			return true;
		}

		public void MixerSetSidetoneMute(bool mute)
		{
			iMixerOperations.SetSidetoneMute(mute);
		}

		public bool MixerGetSidetoneMute()
		{
			return iMixerOperations.GetSidetoneMute();
		}

		public string MixerGetPlaybackDeviceName()
		{
			string name = "";
			iMixerOperations.GetDeviceName((int)StudyAudioDevice.Playback, ref name);
			return name;
		}

		public void MixerUnMute()
		{
			iMixerOperations.UnMute();
		}

		/// <summary>
		/// Records from the device given; SelectRecordingDeviceFail tells when it cannot.
		/// </summary>
		public void SelectMixerControl(StudyAudioDevice source)
		{
			try
			{
				iMixerOperations.SelectMixerDevice((int)source);
			}
			catch (Exception ex)
			{
				Log.LogError(logIdPrefix + "_error", "StateManagerApi SelectMixerControl " + source + ": " + ex.Message);
				if (SelectRecordingDeviceFail != null)
					SelectRecordingDeviceFail(source.ToString());
			}
		}

		public bool ImportMixerDeviceAssociations(string associations)
		{
			try
			{
				iMixerOperations.ImportDeviceAssociations(associations);
				return true;
			}
			catch (Exception ex)
			{
				Log.LogError(logIdPrefix + "_error", "StateManagerApi ImportMixerDeviceAssociations: " + ex.Message);
				return false;
			}
		}

		public string ExportMixerDeviceAssociations()
		{
			return iMixerOperations.ExportDeviceAssociations();
		}

		#endregion

		#region Files and shares

		/// <summary>
		/// Asks the tutor for the files of a share; EventsFileListReceived answers.
		/// </summary>
		public void ListShareFiles(string shareName)
		{
			iFileOperations.ListShareFiles(myClassroom, myTutor, shareName);
		}

		/// <summary>
		/// Follows the changes of a share; EventsFileFolderUpdated tells of each.
		/// </summary>
		public void ListenFolder(string shareName)
		{
			iFileOperations.ListenFolder(myClassroom, myTutor, shareName);
		}

		public void RemoveListenFolder(string shareName)
		{
			iFileOperations.RemoveListenFolder(myClassroom, myTutor, shareName);
		}

		/// <summary>
		/// Fetches a file of the tutor's share.
		/// </summary>
		public void GetFileFromShare(string fileName, string shareName)
		{
			iFileOperations.Get(myClassroom, myTutor, fileName, shareName, FileTransferType.GetFromShare.ToString());
		}

		/// <summary>
		/// Sends a file into a share.
		/// </summary>
		public void SendFileToShare(string filePath, string shareName)
		{
			iFileOperations.Send(myClassroom, myTutor, filePath, shareName, FileTransferType.SendToShare.ToString(), null);
		}

		/// <summary>
		/// Sends a file into a share of the tutor's (a collect, the log files, homework).
		/// </summary>
		public void SendFileToTutorShare(string filePath, string shareName)
		{
			iFileOperations.Send(myClassroom, myTutor, filePath, shareName, FileTransferType.SendToTutor.ToString(), null);
		}

		/// <summary>
		/// Offers a folder as a share to the classroom, the session or the student himself.
		/// </summary>
		public void ShareToClassroom(string folderName, string shareName)
		{
			iFileOperations.Share(myClassroom, myClassroom, folderName, shareName, SHARE_ACCESS_READ_WRITE);
		}

		public void ShareToSession(string folderName, string shareName)
		{
			iFileOperations.Share(myClassroom, mySession, folderName, shareName, SHARE_ACCESS_READ_WRITE);
		}

		public void ShareToMySelf(string folderName, string shareName)
		{
			iFileOperations.Share(myClassroom, myUser, folderName, shareName, SHARE_ACCESS_READ_WRITE);
		}

		#endregion

		#region Licences

		/// <summary>
		/// Asks the classroom's licence server for a seat of the product for this instance; the
		/// answer comes as EventsLicense.
		/// </summary>
		public void LicenseLease(string softwareID, string instanceName)
		{
			Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi LicenseLease " + softwareID + " for " + instanceName);
			commonOperations.GetLicense(softwareID);
		}

		public void LicenseRelease(string softwareID)
		{
			Log.LogInformation(logIdPrefix + "_action", "  StateManagerApi LicenseRelease " + softwareID);
			commonOperations.ReleaseLicense(softwareID);
		}

		#endregion

		#region Poll, whiteboard, workstation

		public void SetPollQueryLocation(Point point)
		{
			if (myPoll != null)
				myPoll.SetLocation(point);
		}

		/// <summary>
		/// The name the student answers polls by, kept on his user.
		/// </summary>
		public void SetPollQueryUsername(string userName)
		{
			SetMySTMProperty("PollQuery/UserName", userName);
		}

		/// <summary>
		/// Opens the classroom's whiteboard for this student.
		/// </summary>
		public void ShowWhiteBoard()
		{
			iWhiteboardOperations.Join(myClassroom, myUser);
		}

		/// <summary>
		/// The whiteboard's language follows the student's.
		/// </summary>
		private void setWhiteBoardCulture(ref IUser user, ref IClassRoom classroom, object culture)
		{
			PropertyBag properties = new PropertyBag();
			properties.SetProperty("Culture", culture);
			iWhiteboardOperations.SetProperty(classroom, user, properties);
		}

		/// <summary>
		/// The start screen of Windows 8 is kept away while the tutor locks the student
		/// (BlockingEntry); its blocker ends with that process.
		/// </summary>
		public void DisableMetro()
		{
			runBlockingEntry("DISABLE_METRO");
		}

		public void EnableMetro()
		{
			if (metroBlocker != null && !metroBlocker.HasExited)
			{
				try
				{
					metroBlocker.Kill();
				}
				catch (Exception ex)
				{
					Log.LogError(logIdPrefix + "_error", "StateManagerApi EnableMetro: " + ex.Message);
				}
			}
			metroBlocker = null;
		}

		public void GotoDesktop()
		{
			runBlockingEntry("GOTODESKTOP_WIN8");
		}

		private Process metroBlocker;

		private void runBlockingEntry(string command)
		{
			try
			{
				Process process = Process.Start(new ProcessStartInfo(Path.Combine(Application.StartupPath, "BlockingEntry.exe"), command)
				{
					UseShellExecute = false,
					CreateNoWindow = true
				});
				if (command == "DISABLE_METRO")
					metroBlocker = process;
			}
			catch (Exception ex)
			{
				Log.LogError(logIdPrefix + "_error", "StateManagerApi BlockingEntry " + command + ": " + ex.Message);
			}
		}

		#endregion
	}
}

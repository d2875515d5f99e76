using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using System.Text;
using System.Runtime.InteropServices;

using GUICommon;
using Subtitle;
using NCommon;
using SYNEVEL.FileUtility;
using StudentApplication.Forms;
using StudentApplication.Class;
using System.Linq;

namespace StudentApplication
{
	/// <summary>
	/// Main form of the student application
	/// </summary>
	public partial class MainForm : LockNotificationForm, PlayerInterface
	{
		#region Enums

		private enum discButton :int
		{
			AudioCD = 0,
			DVD = 1
		}

		private enum openFileDialogType : int
		{
			none = 0,
			AudioCD = 1
		}

		private enum bitmapButtonStatus :int
		{
			Speak = 0,
			Record,
			CD,
			DVD,
			CD_Enabled,
			CD_Disabled
		}

		private enum bitmapStatus : int
		{
			Nothing = 0,
			Stopped,
			Playing,
			Paused,
			Recording
		}

		private enum playerControlType : int
		{
			Speak = 0,
			Record
		}

		private enum saTextType :int
		{
			SessionLabel = 0,
			ClassroomPosition,
			ActivityName,
			ConnectedName
		}

		private enum moduleFeatureTypes : int
		{
			none = 0,
			nameBookmarks,	
			recap,
			dimmaaSupport,
			MarkToSpeak,
			speedControl,
			audioGraph,
			/// <summary>
			/// Members after saveAsMP3 count on from 8, so value 7 is unused. Later members keep
			/// their values when earlier ones are added, as long as those stay below 8.
			/// </summary>
			saveAsMP3 = 8,
			saveAsWAV,	
			saveAsWMA,
			AudioCD,
			videoDvd,
			save,
			openVideoFiles,
			bookmarkAll,
			sideTone,
			speak,
			balance,
			whiteBoard,
			licenseInput,
			openStream,
			study1280Labels,
			study1280Settings,
			modeSubtitlesVisible,
			modeRecSelectionVisible,
			TextToSpeech,
			ImportContent
		}

		private enum playerActionType : int
		{
			play = 0,
			speak,
			record,
			playSpeak,
			// The names the update interval is chosen by.
			Playback = play,
			SpeakRecord = speak,
			Record = record
		}

		private enum waitPopupType : int
		{
			None = 0,
			Open,
			Save,
			Transfer,
			LoadSubtitle
		}

		private enum LogCollectState : int
		{
			Compressing = 0,
			Sending, 
			SendingComplete,
			Exception,
			// The names the log collect steps set: zipping, zipped and sent on, transferred, failed.
			Collecting = Compressing,
			Complete = Sending,
			Collected = SendingComplete,
			Failed = Exception
		}

		private enum SoundSettingCommand : int
		{
			SetCurrentContentToSTM = 0,
			ApplyNewValue
		}

		private enum VoiceVType : int
		{
			MaybeIvona = -1,
			Ivona = 0,
			Ceres = 1,
			Nuance = 2,
			/// <summary>A voice set up without a vtype value.</summary>
			KIVox = 3
		}

		private enum speakButtonUpdateType : int
		{
			Bitmaps = 0,
			Texts,
			/// <summary>Images only, as Bitmaps.</summary>
			None = Bitmaps
		}

		private enum CurrentFileUtilUser
		{
			None,
			TutorCollect,
			TutorLogCollect,
			Homework
		}

		private enum DestinationItem
		{
			Classroom = 1,
			Session = 2,
			MySelf = 3,
		}

		private enum CollectType
		{
			Player,
			Pronounce,
			ScreenRecording,
			/// <summary>The player recording handed back to the tutor, as Player.</summary>
			Return = Player,
		}

		private enum CollectState
		{
			Idle = 0,
			Saving = 1,
			Copying = 2,
			Collected = 3,
			Error = 4,
			Waiting = 5,
			NothingToCollect = 6,
			// The names the save-done step reports the collect by.
			PropertyTransferring = Copying,
			Sent = Collected,
			CopyFailed = Error
		}

		private enum MNProperty : int
		{
			None = 0,
			AboutDialogModuleNames
		}

		#endregion // Enums

		#region Delegate declaration

		/// <summary>
		/// Action delegate
		/// </summary>
		public delegate void FunctionCallback(object parameter1);
		private delegate void MessageCloseDelegate();

		public delegate void EventCallback(object sender, PlayerCallbackEventArgs e);
		public delegate void FileWatcherCallback(Object sender, FileSystemEventArgs e);
		public delegate void ApplicationExitCallback();
		public delegate void RefreshApplicationCallback();
		public delegate void config_CallbackEventCallback(object sender, RegistryReader.ConfigurationEventArgs e);

		private delegate void MessageWindowRemoveDelegate();
		private delegate void NewFileCallback(object obj);

		public delegate void StmAudioEventCallback(object sender, UserInterfaceAudioEventArgs e);
		public delegate void StateManagerSessionMessageCallback(object sender, UserInterfaceSessionEventArgs e);

		private delegate void GetOpenedFileNameCallback(object obj);
		private delegate void FileOpenCallback(object obj);
		public delegate void FrmDoYouWantToSave_EventButtonCallback(object sender, WantSaveWindowEventArgs e);
		private delegate void ConnectionCallback(object sender, UserInterfaceNotifyEventArgs e);

		/// <summary>
		/// MainForm delegates
		/// </summary>
		private delegate void setPositionCallback(object obj);
		private delegate void playerFileChangeCallback(object type);

		private delegate void recapCallback(object obj);

		private delegate void PlayerStopCallback(object obj);
		private delegate void PlayerStartCallback(object obj);
		private delegate void PlayerPauseCallback(object obj);
		public delegate void StmUserCallback(object obj, UserInterfaceEvent ewent, bool bParameter, string sParameter, int iParameter);

		private delegate void PlayerUpdatePositionCallback(object obj);
		private delegate void PlayerSetEndPositionCallback(object obj);
		private delegate void PlayerUpdateLengthCallback(object obj);

		private delegate void PlayerGetFeaturePropertyCallback(object obj);

		public delegate void StmUserMessageCallback(object sender, UserInterfaceMessageEventArgs e);
	
		private delegate void PlayerSetStartPositionCallback(object obj);

		private delegate void SetAudioCompactDiskPropertyCallback(object obj);
		private delegate void UpdateRecMicrophoneCallback(object obj);
		private delegate void UpdateRecLineInCallback(object obj);
		private delegate void UpdateRecStereoMixCallback(object obj);
		private delegate void UpdateRecCDAudioCallback(object obj);
		private delegate void UpdateVolumeCallback(object obj);
		private delegate void UpdateMuteCallback(object obj);
		private delegate void UpdateBalanceCallback(object obj);
		private delegate void UpdateSideToneCallback(object obj);
		private delegate void UpdateUiStartPositionCallback(object obj);
		private delegate void UpdateUiEndPositionCallback(object obj);

		private delegate void PlayerStartRecordingCallback(object obj);
		private delegate void PlayerStopRecordingCallback(object obj);
		private delegate void PlayerStartSpeakCallback(object obj);
		private delegate void PlayerStopSpeakCallback(object obj);
	
		/// <summary>
		/// delegates for file transfer and screen transfer events
		/// </summary>
		public delegate void StmFileTransferCallback(STM.Events.FileStartEventArgs e);
		public delegate void ShowScreenTransferWindowCallback();
		public delegate void RemoveScreenTransferWindowCallback();
		public delegate void TestCallback(object sender, TestingWindowEventArgs e);

		private delegate void delegateCloseandDisposeExercise(bool save);
		private delegate void openRoundtableChat(object a_Conference);

		private delegate ScreenTransfer.ScreenView delegateScreenTransferScreenCreate();

		private delegate void delegatePollForServers();

		private delegate void delegateshowWaitPopup(waitPopupType type);
		private delegate void delegateUpdateSoundDeviceWithSaveNotification();
		private delegate bool homeworkFileCopy(HomeworkFile source, string destination);

		private delegate void StartupFileCallback();
		private delegate void frmTutorMessageShowHandler();
		#endregion // Delegate declaration

		#region Flash Window declarations

		private delegate int APPLICATION_RECOVERY_CALLBACK(object pvParameter);

		/// <summary>
		/// Sequential layout keeps the fields in native order. cbSize must hold the struct size
		/// before the native call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			private struct FLASHWINFO
		{
			public int cbSize;
			public IntPtr hwnd;
			public int dwFlags;
			public int uCount;
			public int dwTimeout;
		}

		[Flags]
			private enum RestartFlags : int
		{
			NONE = 0,
			RESTART_CYCLICAL = 1,
			RESTART_NOTIFY_SOLUTION = 2,
			RESTART_NOTIFY_FAULT = 4,
			RESTART_NO_CRASH = 8,
			RESTART_NO_HANG = 16,
			RESTART_NO_PATCH = 32,
			RESTART_NO_REBOOT = 64
		}

		private delegate bool EnumWindowsProc(int hWnd, int lParam);

		private enum ArgumentType :int
		{
			None = 0,
			StartLogging, // /LOG  start logging immediately
			KillExistingInstance, // /KILLME - kill any existing instance of the HOST
			Postfix, // /POSTFIX=??? - options section name postfix
			ReplaceInstance, // /REPLACE  replace any existing instance of the HOST at startup
			ShowUI, // /UI  put up the host window from the start (off by default)
			Product1200, // /PRODUCT1200, equals /UI
			ProductTutorPlayer, // /PRODUCTTUTORPLAYER, equals /UI
			ProductLite, // /PRODUCT=LITE, not a lite product in fact
			ConnectionID
		}

		/// <summary>
		/// The order matters. Entry i matches ArgumentType value i+1, and ToString indexes it
		/// directly: 0 is /LOG, 2 is /POSTFIX, 4 is /UI and 8 is /CONNECTIONID.
		/// </summary>
		static private string[] fixedArgumentTable = {
				"/LOG", 
				"/KILLME",
				"/POSTFIX",
				"/REPLACE",
				"/UI",
				"/PRODUCT=1200",
				 "/PRODUCT=TUTORPLAYER",
				 "/PRODUCT=LITE",
				 "/CONNECTIONID"
			 };

		public class MainParameters
		{
			bool logging = false;

			string postfix = null;
			StringBuilder startupFileAndPath = null;
			string connectionID = null;

			bool killInstance = false; // abort if a previous instance exists
			bool replaceInstance = false; // kill then continue running if a previous instance exists, start one if there was not already one
			bool showUI = false; // show the UI upon startup (not often used)

			public MainParameters()
	    {
				this.logging = false;
				this.postfix = null;
				this.startupFileAndPath = new StringBuilder(null, WM_USER);
				this.killInstance = false;
				this.showUI = false;
				this.connectionID = null;
	   }

		/// <summary>
		/// Rebuilds a command line from logging, UI, postfix and connection ID only. Kill, replace
		/// and the startup file are not written back. Example: Logging on with Postfix "A" gives
		/// "/LOG /POSTFIX=A " with a trailing space.
		/// </summary>
		public override string ToString()
		{
				string p = "";

				if (logging) p += MainForm.fixedArgumentTable[0] + " ";
				if (showUI) p += MainForm.fixedArgumentTable[4] + " ";
				if (postfix != null) { p += MainForm.fixedArgumentTable[2] + "=" + postfix + " "; };
				if (connectionID != null) { p += MainForm.fixedArgumentTable[8] + "=" + connectionID + " "; };

				return p;
			}

			public string ConnectionID { set { this.connectionID = value; } get { return connectionID; } }
			public bool Logging { set { this.logging = value; } get { return logging; } }
			public string Postfix { set { this.postfix = value; } get { return postfix; } }
			public StringBuilder ArgumentFile { set { this.startupFileAndPath = value; } get { return startupFileAndPath; } }
			public bool KillInstance { set { this.killInstance = value; } get { return killInstance; } }
			public bool ReplaceInstance { set { this.replaceInstance = value; } get { return replaceInstance; } }
			public bool ShowUI { set { this.showUI = value; } get { return showUI; } }
		}

		#endregion //Flash Window declarations

		#region WINAPI declarations

		[Flags]
		public enum EXECUTION_STATE : uint
		{
			ES_AWAYMODE_REQUIRED = 0x00000040,
			ES_CONTINUOUS = 0x80000000,
			ES_DISPLAY_REQUIRED = 0x00000002,
			ES_SYSTEM_REQUIRED = 0x00000001
		}

		/// <summary>
		/// Structure for sending strings with WM_COPYDATASTRUCT. dwData is used for enumerating strings sent between different parties
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			private struct COPYDATASTRUCT
		{
			public int dwData;
			public int cbData;
			public IntPtr lpData;
		}

		#endregion // WINAPI declarations

		private struct TitleTextInfo
		{
			public DateTime ShownOn;
			public string Text;
			public bool Priority;
		}

		#region application indentity
		static string appGuid = "663CB71D-BC95-4e32-90B9-C80C842DF5DB";
		#endregion

		#region Window enumeration & forcing window name

		/// <summary>
		/// Runs when any file transfer ends. Only the transfer whose name equals
		/// m_FileTransferTempSave is handled, so that field must still hold the collect's file name
		/// when this event arrives.
		/// </summary>
		private void TransferSend_eventTransferEndedForCollect(TransferEndedEventArgs a_Args)
		{
			// Make sure that for some reason the transfer object is for the file collect.
			if (a_Args.Transfer.Filename != m_FileTransferTempSave) return;

			// If everything went well, move temp transferred file to the share for pick up by the tutor.
			if (a_Args.Transfer.Status == FileTransferStatus.Passed)
			{
				// Clear temp transfer. Some files can be specifically deleted from the file system with detailed loop (see ClearTransferTemp())
				ClearTransferTemp();

				switch (m_CollectType)
				{
					case CollectType.Player: m_CollectedPlayer = true; break;
					case CollectType.Pronounce: m_CollectedPronounce = true; break;
					case CollectType.ScreenRecording: m_CollectedScreen = true; break;
				}
		
				// Only a single collected file is opened here.
				// In case of multiple files the file is opened in the tutor side.
				if (!m_MultipleFilesToCollect)
				{
					uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.None;
					cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, CollectState.Collected);

					// Clearing both names means a later transfer-ended event for the same file no
					// longer matches and is ignored. In the multiple-file branch the names are
					// kept for BeginCollect.
					this.m_FileTransferTempSave = null;
					this.m_FileTransferCollectShare = null;
				}
				else
				{
					// Starts a next file collect. Needed only in Tutor collect.
					BeginCollect();
				}

				Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Student: File collect transfer done for " + a_Args.Transfer.Filename });
			}
			else
			{
				// File transfer failed
				cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, CollectState.Error);

				// The names are cleared on failure too, and BeginCollect is not called, so a
				// failed transfer ends the collect even when more files were pending.
				this.m_FileTransferTempSave = null;
				this.m_FileTransferCollectShare = null;
			}
		}

		/// <summary>
		/// Clears the files transfered from the Tutor side. This needs to be done after copying them away to the file share
		/// </summary>
		private void ClearTransferTemp()
		{
			// No procedures for collecting players or screens. They get to the tutor share etc.
			switch (m_CollectType)
			{
				// Every PronounceCollect_* directory under TMP is removed, not only the one
				// belonging to this collect.
				case CollectType.Pronounce:
					// We want to clear out pronounce collect directories, because they have been shared also
					// with the student pronounce work. Only the mic files are copied to tutor side, but space is occupied in the share also otherwise.
					foreach (string dir in Directory.GetDirectories(Environment.GetEnvironmentVariable("TMP"), "PronounceCollect_*"))
					{
						// Clear recursively all temp files in the pronounce dir (use of this needs to be covered by any kind of error handling)
						try
						{
							// A directory that cannot be deleted is skipped, and the loop still
							// tries the remaining ones.
							System.IO.Directory.Delete(dir, true);
						}
						catch
						{
						}
					}

					break;
			}
		}

		/// <summary>
		/// Both names are read once at the start, so changes to the fields during the copy do not
		/// affect it. Unlike the transfer-ended handler, this does not clear the fields.
		/// </summary>
		private void threadCollectCopy()
		{
			string source = m_FileTransferTempSave;
			string destination = m_FileCollectPathName;

			try
			{
				// If the source and destination file name exstension does not match,
				// the destination file exstension must be set to match the source.
				string sourceExstension = source.Substring(source.LastIndexOf(".")).ToLowerInvariant();
				string destinationExstension = destination.Substring(destination.LastIndexOf(".")).ToLowerInvariant();
	  
				if (!sourceExstension.Equals(destinationExstension))
					destination = destination.Substring(0, destination.LastIndexOf(".")) + sourceExstension;

        Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "STUDENT threadCollectCopy() Starting to copying file " + source });

				// This overwrites an existing destination. Pronounce temp directories are cleared
				// only after the copy succeeds, so a failed copy leaves them in place.
				File.Copy(source, destination, true);

        Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "STUDENT threadCollectCopy() File copy success to " + destination });

				// Clear temp transfer. Some files can be specifically deleted from the file system with detailed loop (see ClearTransferTemp())
				ClearTransferTemp();
		  
				switch (m_CollectType)
				{
					case CollectType.Player:
						m_CollectedPlayer = true;
						break;
					case CollectType.Pronounce:
						m_CollectedPronounce = true;
						break;
					case CollectType.ScreenRecording:
						m_CollectedScreen = true;
						break;
				}

				if (m_MultipleFilesToCollect)
				{
					// Starts a next file collect. Needed only in Tutor collect.
					BeginCollect();
				}
				else
				{
					uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.None;
					cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, CollectState.Collected);
				}
			}
			catch (Exception ex)
			{
				// Any exception in the block ends up as Error. This includes one raised after a
				// successful copy by ClearTransferTemp or BeginCollect.
				Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Copy fails, source file " + source + ", destination " + destination });
				Logger.LoggerClient.Log.LogError("Student_main", new string[] { ex.Message });
				// File copy operation failed
				cApi.SetStmProperty(StateManagerApi.StmProperty.PlayerCollectStatus, CollectState.Error);
			}
		}

		/// <summary>
		/// Function hands over application exit event messages from the Tray controller to the MainDialog
		/// </summary>
		/// <returns></returns>
		private bool IsExitPermitted(CloseReason reason)
		{
			// The tutor player may always close, whatever the reason.
			if (IsTutorPlayer())
			{
				return true;
			}

			// 95: Local "Exit" -command from context menu. 96: STM End Session. Must exit upon these.
			if (exitApproved || initialProgramIdentity == 95 || initialProgramIdentity == 96)
				return true;

			// A user close or a task manager close returns false. Only shutdown, Application.Exit
			// (as used by Exit) and the approved commands end the program.
			if (reason == CloseReason.WindowsShutDown || reason == CloseReason.ApplicationExitCall)
				return true;

			return false;
		}

		public void Exit()
		{
		Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Exiting" });
			Application.Exit();
		}

		/// <summary>
		/// ProcessName has no ".exe" extension, and StartsWith is case-sensitive, so renaming the
		/// executable changes the result. Any failure reading the process counts as not the tutor
		/// player.
		/// </summary>
		private bool IsTutorPlayer()
		{
			try
			{
				if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.StartsWith("TutorPlayer")) return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		public GUICommon.Enums.ActivityRecordMode myRecordMode
		{
			get
			{
				// Listening is returned only when the phone system is disabled and the phone is
				// not Idle. Every other combination records.
				if (!cApi.IsPhoneSystemEnabled() && phoneUI.State != PhoneControl.PhoneState.Idle)
				{
					return GUICommon.Enums.ActivityRecordMode.Listening;
				}
				return GUICommon.Enums.ActivityRecordMode.Recording;
			}
		}

		/// <summary>
		/// PhoneUI Lite and Solo types
		/// </summary>
		/// <returns></returns>

		private string GetLiteTypeStatusText()
		{
			if (!IsTutorPlayer())
				return (uiData.RecorderFeatureMode == UserInterfaceData.RecorderUIMode.Lite) ?
           (rm.GetString("_LiteText").ToUpperInvariant()) : (rm.GetString("_SoloText").ToUpperInvariant());
			else
				return rm.GetString("activityTutorPlayer");
		}

		/// <summary>
		/// This function will remove a association with a file
		/// </summary>
		private void SetMFFAssociation()
		{
			// Removes the per-user .mff association. Each delete has its own try, so a failure on
			// the first does not skip the second. If Software\Classes cannot be opened, key is
			// null and both deletes fail silently.
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes", true);

				try
        {
          key.DeleteSubKey(".mff"); // Get rid of the key if it still exists on the system.
        }
				catch { }

				try
        {
          // Only the leaf "command" key is deleted; Mff, shell and open remain.
          key.DeleteSubKey(@"Mff\shell\open\command"); // Removes collect as the default click behavior of the file.
        }
				catch { }
			}
			catch (Exception ex)
			{
				Logger.LoggerClient.Log.LogError("Student_main", new string[] { ex.ToString() });
			}
		}

		private void SetSTXTAssociation()
		{
			// We don't want to change any client side associations, sometimes server instance (Instructor in Solo) is installed also The problem cannot be decided in a place where this function would be called
		}
		#endregion

		#region Windows namer thread

		/// <summary>
		/// Renames this process's top-level windows every 2 s, and does nothing while the name
		/// label is empty. An unexpected exception is logged and stops the renaming for the rest of
		/// the thread's life.
		/// </summary>
		private void WindowsNamerThread()
		{
			try
			{
				//try every two seconds.
				while (true)
				{
					if ((nameLabel.Text != null) && (nameLabel.Text != ""))
						EnumWindows(new EnumWindowsProc(this.EvalWindow), 0);
					Thread.Sleep(2000);
				}
			}
			catch (ThreadAbortException) { } // When student leaves a session, this exception thrown and the thread is closed
			catch (Exception ex)
			{
				Logger.LoggerClient.Log.LogError("Student_main", new string[] { "WindowsNamerThread() Exception occured: " + ex.ToString() });
			}
		}

		/// <summary>
		/// This is the EnumWindows callback, and returning true keeps the enumeration going. Every
		/// path returns true, so windows of other processes are simply skipped. Titles are read
		/// into 256 characters, so longer ones come back truncated.
		/// </summary>
		private bool EvalWindow(int hWnd, int lParam)
		{
			uint out2 = 0;
			GetWindowThreadProcessId((IntPtr)hWnd, out out2);
			if (Process.GetCurrentProcess().Id != out2) //if current process is not us(Student) do nothing.
				return true;
			StringBuilder title = new StringBuilder(256);
			GetWindowText(hWnd, title, 256);
			if (title.ToString().StartsWith("LockDialog"))
				return true;
			// Turning ShowStudentName off does not restore titles already changed.
			if (uiData.ShowStudentName)
			{
				// Example with the label "Name": "Recorder" becomes "Name - Recorder", and "Other
				// - Recorder" becomes "Name - Recorder". "Name - Recorder" is left alone, so
				// repeated passes do not keep rewriting it. Anything after a second " - " is
				// dropped: "X - A - B" becomes "Name - A".
				string[] split = title.ToString().Split(new string[] { " - " }, StringSplitOptions.None);
				if (split.Length > 1)
				{
					if (!split[0].Equals(nameLabel.Text))
						SetWindowText(hWnd, nameLabel.Text + " - " + split[1]);
				}
				else
				{
					SetWindowText(hWnd, nameLabel.Text + " - " + title.ToString());
				}
			}
			return true;
		}

		#endregion

    #region Window handling and help functions

    /// <summary>
    /// The style is assigned, not OR-ed, so every style bit the base class set is replaced.
    /// CS_DBLCLKS lets the window receive double-click messages.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // WS_SYSMENU, WS_CLIPCHILDREN, WS_TILED, WS_MINIMIZEBOX
        cp.Style = unchecked(((int)(0x00000000L))) | unchecked ((int)(0x02000000L)) | unchecked ((int)(0x00020000L)) | unchecked ((int)(0x00080000L));
        cp.ClassStyle = (int)(0x00000008L); // CS_DBLCLKS
        return cp;
      }
    }

    #endregion
  }
}

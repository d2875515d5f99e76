using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Windows.Forms;

using Logger;
using NCommon;
using RegistryReader;
using StudentApplication.Class;
using StudentApplication.Forms;

namespace StudentApplication
{
	/// <summary>
	/// The file actions of the main form (new, open, save, save as), the menu and tray handlers,
	/// text to speech and the start-up helpers.
	/// </summary>
	public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
	{
		/// <summary>
		/// The form as the single-instance application base creates it: the command line is read,
		/// the instance checked and the form built.
		/// </summary>
		public MainForm(string[] args)
		{
			Initialize(args);
		}

		/// <summary>
		/// A file handed over by a later start is opened only while no session lock holds the
		/// student and opening files is a feature of the moment.
		/// </summary>
		public bool CanOpenFile
		{
			get
			{
				if (myActivity == null || uiData == null)
					return false;
				return myActivity.SessionActivityLock == 0
					&& (uiData.FeatureSystem & uiData.FeatureMapTable[(int)UserInterfaceData.FeatureIndex.Open]) != 0;
			}
		}

		#region File actions

		/// <summary>
		/// Carries out the file change the user or the tutor asked for (uiData.FileChangeAction),
		/// once the current file has been saved or the user chose not to save it.
		/// </summary>
		private void newFileDoYouWantToSaveContinue()
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm newFileDoYouWantToSaveContinue " + uiData.FileChangeAction);
			switch (uiData.FileChangeAction)
			{
				case FileChangeActionType.NewFileButton:
				case FileChangeActionType.NewFileMenuItem:
				case FileChangeActionType.OpenFileFailure:
					action_newfile();
					break;
				case FileChangeActionType.OpenFileButton:
				case FileChangeActionType.OpenFileMenuItem:
					menuaction_openfile(openFileDialogType.none);
					break;
				case FileChangeActionType.OpenCDDVDDrive:
					menuaction_openfile(openFileDialogType.AudioCD);
					break;
				case FileChangeActionType.MyFilesOpen:
				case FileChangeActionType.SessionFilesOpen:
					if (fileSelected != null)
						action_SetPlayerFile(fileSelected);
					break;
				case FileChangeActionType.SaveFileMenuItem:
					// A file that has a name of its own is saved under it; a new file asks for one.
					if (uiData.CurrentFileName != null && !uiData.CurrentFileName.Equals(rm.GetString("defaultnewfilenameText")))
						doSaving();
					else
						menuaction_saveas(readMyFilesDirectorySetting());
					break;
				case FileChangeActionType.CloseButton:
					closeButton_EventContinue();
					break;
				case FileChangeActionType.ExitMenuitem:
					// The Exit items (File menu and tray) end the program: their exit is approved.
					exitApproved = true;
					actionApplicationExit();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Starts an empty file in the player.
		/// </summary>
		private void action_newfile()
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm action_newfile");
			if (cApi == null)
				return;
			cApi.CurrentMedia = ConnectivityApi.MediaType.File;
			cApi.PlayerNewFile(new Action<object>(newFileCallback));
		}

		private void newFileCallback(object returnValue)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new NewFileCallback(newFileCallback), new object[] { returnValue });
				return;
			}
			TError error = (TError)returnValue;
			if (error != TError.ENoError)
			{
				errorFound(ErrorType.FileNew, error.ToString());
				return;
			}
			sM.FileChanged = false;
		}

		/// <summary>
		/// Opens a file in the player: the configuration first tests that it can be opened, and
		/// its answer (OpenFileTest) hands it on to playerFileOpenSwitch.
		/// </summary>
		private void action_SetPlayerFile(string file)
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm action_SetPlayerFile " + file);
			if (string.IsNullOrEmpty(file) || config == null)
				return;
			uiData.CurrentFileName = file;
			config.OpenFileTest(file);
		}

		/// <summary>
		/// Opens the file in the player, after the open test has passed.
		/// </summary>
		private void playerFileOpenSwitch(string file)
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm playerFileOpenSwitch " + file);
			cApi.CurrentMedia = ConnectivityApi.MediaType.File;
			showWaitPopup(waitPopupType.Open);
			cApi.PlayerSetFile(new Action<object>(fileOpenCallback), file);
		}

		/// <summary>
		/// Connects the player to a stream (a channel of the classroom).
		/// </summary>
		private void action_SetPlayerStream(string stream)
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm action_SetPlayerStream " + stream);
			if (string.IsNullOrEmpty(stream) || cApi == null)
				return;
			cApi.CurrentMedia = ConnectivityApi.MediaType.File;
			showWaitPopup(waitPopupType.Open);
			cApi.PlayerSetStream(new Action<object>(fileOpenCallback), stream);
		}

		private void fileOpenCallback(object returnValue)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new FileOpenCallback(fileOpenCallback), new object[] { returnValue });
				return;
			}
			TError error = (TError)returnValue;
			if (error != TError.ENoError)
			{
				OpeningPopupRemove();
				// The player closed its file first (the name shown is the new file's): the
				// file it could not open is the one it names in its error.
				errorFound(ErrorType.FileOpen, "\n" + (string)cApi.GetProperty(ConnectivityApi.PlayerPropertyType.String, TProperty.EPlayerPropertyFilename));
			}
		}

		/// <summary>
		/// Asks for a file and opens it; for the CD drive the player turns to the audio CD.
		/// </summary>
		private void menuaction_openfile(openFileDialogType type)
		{
			if (type == openFileDialogType.AudioCD)
			{
				if (AudioCD == null || !AudioCD.Enabled)
					return;
				cApi.CurrentMedia = ConnectivityApi.MediaType.AudioCD;
				actionAudioCDOn();
				return;
			}

			openFileDialog1.InitialDirectory = readMyFilesDirectorySetting();
			openFileDialog1.Filter = GetLocalizedString("openFileFilter", "All files (*.*)|*.*");
			openFileDialog1.FileName = "";
			uiData.OpenFileDialogShowing = true;
			DialogResult result = openFileDialog1.ShowDialog(this);
			uiData.OpenFileDialogShowing = false;
			if (result == DialogResult.OK)
			{
				sM.FileChanged = false;
				action_SetPlayerFile(openFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Asks where and how to save the current file, then saves it. False when the user
		/// cancelled.
		/// </summary>
		private bool menuaction_saveas(string defaultPath)
		{
			saveFileDialog1.InitialDirectory = defaultPath;
			saveFileDialog1.Filter = GetLocalizedString("saveFileFilter", "Study files (*.mff)|*.mff");
			saveFileDialog1.FileName = (uiData.CurrentFileName == null || uiData.CurrentFileName.Equals(rm.GetString("defaultnewfilenameText")))
				? "" : Path.GetFileNameWithoutExtension(uiData.CurrentFileName);
			if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
				return false;

			uiData.CurrentFileName = saveFileDialog1.FileName;
			int filter = saveFileDialog1.FilterIndex - 1;
			if (filter >= 0 && filter < UserInterfaceData.SaveFilterTable.Length)
				uiData.CurrentFileSaveType = UserInterfaceData.SaveFilterTable[filter];

			// The WMA formats ask for the encoding profile first; its window saves on Apply.
			if (uiData.CurrentFileSaveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaEncodeMix ||
				uiData.CurrentFileSaveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaEncodeSeparate ||
				uiData.CurrentFileSaveType == (int)TSaveFileFormat.ESaveFileFormatWavWmaExportForEdit)
			{
				profileSelectionWindowShow();
			}
			else
			{
				doSaving();
			}
			return true;
		}

		/// <summary>
		/// Saves the current file under its name, in the chosen format and profile.
		/// </summary>
		private void doSaving()
		{
			action_savefile(uiData.CurrentFileName, uiData.CurrentFileSaveType, uiData.WmaProfile, uiData.CurrentFileSaveSeparateAsStereo);
		}

		private void action_savefile(string file, int saveType, int wmaProfile, bool separateStereo)
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm action_savefile " + file + " type " + saveType);
			SavingPopupShow();
			cApi.SaveFile(new Action<object>(saveFileCallback), file, saveType, wmaProfile, separateStereo);
		}

		private void saveFileCallback(object returnValue)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new FunctionCallback(saveFileCallback), new object[] { returnValue });
				return;
			}
			TError error = (TError)returnValue;
			if (error != TError.ENoError)
			{
				SavingPopupRemove();
				errorFound(ErrorType.FileSave, error.ToString());
			}
		}

		/// <summary>
		/// A file the player cannot play is handed to the program Windows associates with it.
		/// </summary>
		private void notSupportedFileType(string fileName, bool passToOperatingSystem)
		{
			LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm notSupportedFileType " + fileName);
			if (passToOperatingSystem && fileName != null && File.Exists(fileName))
			{
				if (actionProcess(fileName) != 0)
					errorFound(ErrorType.FileOpen, "\n" + fileName);
			}
		}

		/// <summary>
		/// The player holds no file: its button states return to those of an empty player.
		/// </summary>
		private void ClearPlayerState()
		{
			m_bProgramTrackExists = m_bStudentTrackExists = m_bBookmarkExists = false;
			m_bInstructionExists = m_bSubtitleExists = m_bHtmlExists = m_bImageExists = false;
			sM.FileChanged = false;
		}

		#endregion

		#region Menu and tray handlers

		// File menu
		private void menuItem2_Click(object sender, EventArgs e)
		{
			playerFileChange(FileChangeActionType.OpenFileMenuItem);
		}

		private void menuItem25_Click(object sender, EventArgs e)
		{
			streamNameWindowShow();
		}

		private void menuItem3_Click(object sender, EventArgs e)
		{
			playerFileChange(FileChangeActionType.SaveFileMenuItem);
		}

		private void menuItem9_Click(object sender, EventArgs e)
		{
			uiData.SavingEndAction = UserInterfaceData.SaveEndActionType.None;
			menuaction_saveas(readMyFilesDirectorySetting());
		}

		private void menuItem8_Click(object sender, EventArgs e)
		{
			playerUI.SetProperty(PlayerControl.PropertyType.LFFileListDirectory, PlayerControl.LFFileListDirectory.MyFiles);
			readMyFilesDirectory();
		}

		private void menuItem10_Click(object sender, EventArgs e)
		{
			showSessionFilesDirectory();
		}

		private void menuItem6_Click(object sender, EventArgs e)
		{
			playerFileChange(FileChangeActionType.ExitMenuitem);
		}

		// Tools menu
		private void menuItem22_Click(object sender, EventArgs e)
		{
			adminSettingsWindowShow();
		}

		private void menuItem23_Click(object sender, EventArgs e)
		{
			whiteBoardShow();
		}

		private void menuItem24_Click(object sender, EventArgs e)
		{
			LaunchWaitLicenseActivationDialog(null);
		}

		// Help menu
		private void menuItem5_Click(object sender, EventArgs e)
		{
			showHelp();
		}

		private void menuItem7_Click(object sender, EventArgs e)
		{
			aboutWindowShow();
		}

		// Tray menu: restore the window, close the program.
		private void menuItem13_Click(object sender, EventArgs e)
		{
			toggleHidden(false, true);
		}

		private void menuItem14_Click(object sender, EventArgs e)
		{
			playerFileChange(FileChangeActionType.ExitMenuitem);
		}

		/// <summary>
		/// Ends the program when it may end now; otherwise (in a classroom session) the window
		/// only goes to the tray.
		/// </summary>
		private void SelectExitMethod()
		{
			if (IsExitPermitted(CloseReason.UserClosing))
				actionApplicationExit();
			else
				HideStudentMain();
		}

		#endregion

		#region Volume level

		/// <summary>
		/// Shows the last audio levels on the volume bar: the recording level while the player
		/// records, else the voice microphone's, and the speaker level.
		/// </summary>
		private void mVolumeLevelTimer_Tick(object sender, EventArgs e)
		{
			int mic = (mCurrentPlayerMicLevel != int.MinValue) ? mCurrentPlayerMicLevel : mCurrentVoipMicLevel;
			if (mic != mShownMicLevel)
			{
				mShownMicLevel = mic;
				volumebar1.SetProperty(VolumeBarProperty.MicLevel, mic == int.MinValue ? 0L : (long)mic);
			}
			if (mCurrentSpeakerLevel != mShownSpeakerLevel)
			{
				mShownSpeakerLevel = mCurrentSpeakerLevel;
				volumebar1.SetProperty(VolumeBarProperty.AudioLevel, mCurrentSpeakerLevel == int.MinValue ? 0L : (long)mCurrentSpeakerLevel);
			}
		}

		#endregion

		#region Text to speech

		/// <summary>
		/// Opens the text to speech window with the given text; OK turns the text into a file
		/// of spoken sentences and opens it in the player.
		/// </summary>
		private void ShowTTSWindow(string text)
		{
			Pridelio.Speech.TTSSetting settings = new Pridelio.Speech.TTSSetting();
			settings.Text = text;
			settings.Voice = uiData.TTSVoice;
			settings.PlaybackRate = uiData.TTSSpeechRate;
			settings.Bookmarks = uiData.TTSBookmarks;
			settings.Subtitles = uiData.TTSSubtitles;
			settings.Beep = uiData.TTSBeep;
			settings.Silence = uiData.TTSSilence;
			settings.SilenceFactor = uiData.TTSSilenceLengthFactor;

			TTSSettings.frmTTSSettings window = new TTSSettings.frmTTSSettings(ref settings, true, readMyFilesDirectorySetting());
			window.CultureChanged((string)myDataReader.Get(DataReader.ReaderDataType.Culture, null));
			window.eSettingsChanged += ttsWindow_eSettingsChanged;
			window.eSpeechGenerationRequest += ttsWindow_eSpeechGenerationRequest;
			window.Show(this);
		}

		private void ttsWindow_eSettingsChanged(ref Pridelio.Speech.TTSSetting settings)
		{
			uiData.TTSVoice = settings.Voice;
			uiData.TTSSpeechRate = settings.PlaybackRate;
			uiData.TTSBookmarks = settings.Bookmarks;
			uiData.TTSSubtitles = settings.Subtitles;
			uiData.TTSBeep = settings.Beep;
			uiData.TTSSilence = settings.Silence;
			uiData.TTSSilenceLengthFactor = settings.SilenceFactor;
		}

		private void ttsWindow_eSpeechGenerationRequest(string text)
		{
			string file = OpenTextAsSpeechFile(text);
			if (file != null)
			{
				sM.FileChanged = false;
				action_SetPlayerFile(file);
			}
		}

		/// <summary>
		/// Opens a text file (.txt, .stxt) in the text to speech window. False when it cannot be
		/// read.
		/// </summary>
		private bool OpenTextAsSpeech(string fileName)
		{
			try
			{
				string text = File.ReadAllText(fileName);
				ShowTTSWindow(text);
				return true;
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm OpenTextAsSpeech " + fileName + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Speaks the text sentence by sentence with the chosen voice into a new file in My
		/// files; returns its name, or null when nothing could be built.
		/// </summary>
		private string OpenTextAsSpeechFile(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			try
			{
				Pridelio.Speech.TextToSpeech tts = new Pridelio.Speech.TextToSpeech();
				foreach (Pridelio.Speech.Voice voice in new Pridelio.Speech.DefaultVoiceProvider().GetAvailableVoices())
				{
					if (tts.Voice == null || voice.Id == uiData.TTSVoice)
						tts.Voice = voice;
				}
				if (tts.Voice != null)
					tts.Voice.Rate = uiData.TTSSpeechRate;
				tts.bBeep = uiData.TTSBeep;
				tts.bSilence = uiData.TTSSilence;
				tts.iSilenceRatio = uiData.TTSSilenceLengthFactor;

				string file = Path.Combine(readMyFilesDirectorySetting(), "TTS_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".mff");
				Pridelio.Speech.MffBuilder builder = new Pridelio.Speech.MffBuilder(file, tts.GetAsSeparateSentences(text));
				builder.Bookmarks = uiData.TTSBookmarks;
				builder.Subtitles = uiData.TTSSubtitles;
				builder.Beep = uiData.TTSBeep;
				builder.Silence = uiData.TTSSilence;
				builder.SilenceLengthFactor = uiData.TTSSilenceLengthFactor;
				builder.Build();
				return file;
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "MainForm text to speech: " + ex.ToString());
				return null;
			}
		}

		#endregion

		#region Start-up helpers

		/// <summary>
		/// The classroom server named in the settings.
		/// </summary>
		private string readServer()
		{
			String value = null;
			if (myDataReader != null)
			{
				value = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.ServerName, null));
			}
			return value;
		}

		private string audioWizardPathName()
		{
			return Path.Combine(Application.StartupPath, "SoundDeviceWizard.exe");
		}

		private string audioWizardArgument()
		{
			return "/fromstudent";
		}

		private bool audioWizardExists()
		{
			return File.Exists(audioWizardPathName());
		}

		/// <summary>
		/// A demonstration installation has the registry value Demo set; it runs without the
		/// helper service's watch.
		/// </summary>
		private bool IsDemoInstallation()
		{
			return (int)readRegistry(global::Brand.Brand.RegistryFullPath, Microsoft.Win32.Registry.LocalMachine, "Demo", 0) != 0;
		}

		/// <summary>
		/// The full name of the logged-on user from the directory, when the computer is in a
		/// domain; it is shown where the user name is shown.
		/// </summary>
		private string ldapUserName;

		private void GetLDAPUsername()
		{
			try
			{
				using (DirectorySearcher searcher = new DirectorySearcher())
				{
					searcher.Filter = "(&(objectCategory=person)(sAMAccountName=" + Environment.UserName + "))";
					searcher.PropertiesToLoad.Add("displayName");
					SearchResult result = searcher.FindOne();
					if (result != null && result.Properties["displayName"].Count > 0)
						ldapUserName = result.Properties["displayName"][0].ToString();
				}
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogInformation("Student_main", "GetLDAPUsername: no directory name: " + ex.Message);
			}
			SetLDAPUsernameGUIMessage();
		}

		/// <summary>
		/// Shows the directory name of the user in the title while no classroom name is set.
		/// </summary>
		private void SetLDAPUsernameGUIMessage()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new FunctionNoParametersCallback(SetLDAPUsernameGUIMessage));
				return;
			}
			if (!string.IsNullOrEmpty(ldapUserName))
				SetTitleWindowText("LDAP", ldapUserName, false);
		}

		#endregion
	}

	/// <summary>
	/// Save formats of the player's save type (EPropertySaveType) beyond the engine's own
	/// (NCommon.TSaveType): the WMA encodings, which take a profile.
	/// </summary>
	public enum TSaveFileFormat
	{
		ESaveFileFormatWavWmaEncodeMix = 3,
		ESaveFileFormatWavWmaEncodeSeparate,
		ESaveFileFormatWavWmaExportForEdit
	}
}

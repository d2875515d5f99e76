/*
 * Builds and tears down the main form's secondary windows and settings helpers: reading and
 * writing reader-backed settings, routing mixer and volume callbacks onto the UI thread, watching
 * the personal and session file folders, and showing or disposing the message, screen transfer,
 * about, personal data, settings and bookmark windows. Most settings helpers do nothing when
 * myDataReader is null, and the read helpers then fall back to null or false. Callbacks that can
 * arrive on other threads re-post themselves with BeginInvoke or Invoke before touching controls.
 * Each pop-up window lives in one field or dictionary entry; its Show method creates it when the
 * field is empty, and its Remove method disposes it and clears the field so the next Show builds
 * it again.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using BitmapBmpLibraryControl;
using BitmapsStudy;
using Brand;
using SYNEVELCommon;
using Log = Logger.LoggerClient.Log;
using DayLog;
using DockHelper;
using GUICommon;
using InterpretingControl;
using MixerControl;
using NZip;
using PlayerControl;
using RegistryReader;
using ScreenTransfer;
using StudentApplication.Class;
using StudentApplication.Forms;
using STM;
using Subtitle;
using System.Timers;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using System.Resources;
using System.Windows;
using System.Drawing;
using System.Net.NetworkInformation;

namespace StudentApplication
{
    public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
    {
		#region Registry methods

		// Registry: New for Viewer.exe integration
		private void writeServer(string serverName)
		{
			// Does nothing when there is no data reader, so the server name is not stored anywhere
			// in that case.
			if (myDataReader != null)
			{
				myDataReader.Set(DataReader.ReaderDataType.ServerName, serverName);
			}

		}
		/// <summary>
		/// Returns null when there is no reader; otherwise the AppType entry is converted to a
		/// string.
		/// </summary>
		private string readPostfix()
		{
			String value = null;
			if (myDataReader != null)
			{
				value = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.AppType, null));
			}
			return value;
		}


		/// <summary>
		/// Resolves the personal files folder from the reader, or else from the OS Documents
		/// folder, adds the postfix, collapses doubled separators and creates the folder on disk if
		/// it is missing, so callers always get a path that exists once a non-empty path was built.
		/// </summary>
		private string readMyFilesDirectorySetting()
		{
			String value = null;
			Log.LogInformation("Student_folders","Reading 'My files directory' from CU registry.");

			if (myDataReader != null)
			{
				value = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.MyFilesDirectory, null));
			}

			// default to "My Documents\My "+Brand+" files" if not reading value from CU registry
			if (value == null || value == "")
			{
				// Fallback is Documents + uiData.Slash + brand family name + a space + the
				// localized "myFilesName" text; a Documents path of "C:\Docs" becomes something
				// like "C:\Docs\<family> <localized name>".
				Log.LogWarning("Student_folders", "My files directory not found on registry, getting it from OS");
				value = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				value += uiData.Slash;
				value += Brand.Brand.FamilyName;
				value += " ";
				value += rm.GetString("myFilesName");
				Log.LogInformation("Student_folders", "My files directory: " + value);
			}
			else
			{
				Log.LogInformation("Student_folders", "My files directory read: " + value);
			}


			// Append postfix if exists
			if (uiData.Postfix != null && value != null && value != "" && !value.EndsWith(uiData.Postfix))
			{
				// For example, with Postfix "B", "C:\Docs\Files" becomes "C:\Docs\Files_B"; a path
				// that already ends with the postfix is left alone, so repeated calls do not stack
				// suffixes.
				value += "_" + uiData.Postfix;
			}
			else
			{
				value += uiData.Empty;
			}

			// Change "\\" to "\" separtors...
			if (!value.StartsWith("\\"))
			{
				// Skipped when the path starts with a backslash, which keeps the leading double
				// backslash of a network path such as "\\server\share". Otherwise the loop repeats
				// because one Replace pass only halves a run, e.g. four backslashes become two and
				// then one.
				while (value.Contains("\\\\"))
				{
					value = value.Replace("\\\\", "\\");
				}
			}
			Log.LogInformation("Student_folders", "Final form of My files directory: " + value);

			Log.LogInformation("Student_folders", "Creating my files directory");
			// Create folder
			if (value != null && value != "" && !Directory.Exists(value))
			{
				// Creation is the last step, so the folder made on disk is the one that already
				// includes the postfix and the collapsed separators.
				Directory.CreateDirectory(value);
			}
			return value;
		}
		/// <summary>
		/// Returns null without a reader; unlike the personal folder, no default is built and no
		/// folder is created.
		/// </summary>
		private string readSessionFilesDirectorySetting()
		{
			String value = null;
			if (myDataReader != null)
			{
				value = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.SessionFilesDirectory, null));
			}
			return value;
		}
		private void writeSessionFilesDirectorySetting(string sessionFilesDirectory)
		{
			if (myDataReader != null)
			{
				myDataReader.Set(DataReader.ReaderDataType.SessionFilesDirectory, sessionFilesDirectory);
			}
		}
		private void setTopMost(bool topMost)
		{
			this.TopMost = topMost;
		}
		/// <summary>
		/// Reads the AlwaysOnTop entry through stringToBoolean, so a missing reader leaves the form
		/// not topmost; when the entry is true the form is also raised above other windows right
		/// away.
		/// </summary>
		private void readTopMost()
		{
			bool value = false;

			if (myDataReader != null)
			{
				value = stringToBoolean(Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.AlwaysOnTop, null)));
			}

			setTopMost(value);
			if (value)
			{
				BringToFront();
			}
		}
		private void writeTopMost(bool topMost)
		{
			if (myDataReader != null)
			{
				myDataReader.Set(DataReader.ReaderDataType.AlwaysOnTop, topMost);
			}
		}
		/// <summary>
		/// Runs only when forceAssociate is true. The extension list starts from the localized
		/// default and has the DIM/MAA list appended with a ";" separator, and the OS registration
		/// is skipped when the resulting list is empty or config is null.
		/// </summary>
		private void makeFileAssociations(bool forceAssociate)
		{
			if (forceAssociate)
			{
				string fileAssociateTypes = null;

				// default Associations
				fileAssociateTypes = GetLocalizedString("STUD_FILE_ASSOCIATIONS_DEFAULT", "");

				// DIM and MAA Associations
				if (!InThisModule(moduleFeatureTypes.dimmaaSupport))
				{
					// The literal "*.dim;*.maa" is used when no localized string exists for this
					// key.
					string ass = GetLocalizedString("STUD_FILE_ASSOCIATIONS_DIM_MAA", "*.dim;*.maa");
					fileAssociateTypes += ";" + ass;
				}

				// ... re-associate file extensions with program ...
				if (config != null && fileAssociateTypes != null && fileAssociateTypes.Length > 0)
				{
					config.FileAssociate(fileAssociateTypes, Brand.Brand.FileAssociateName);
				}
			}
		}
		private void writeFileAssociate(bool fileAssociate)
		{
			if (myDataReader != null)
			{
				myDataReader.Set(DataReader.ReaderDataType.StartupFileAssociate, fileAssociate);
			}
		}
		private void writeTutorSelection(bool tutorSelection)
		{
			if (myDataReader != null)
			{
				myDataReader.Set(DataReader.ReaderDataType.TutorSelection, tutorSelection);
			}
		}
		/// <summary>
		/// Convert.ToBoolean returns false for a null value, so an unset entry reads as false.
		/// </summary>
		private bool readTutorSelection()
		{
			bool value = false;
			if (myDataReader != null)
			{
				value = Convert.ToBoolean(myDataReader.Get(DataReader.ReaderDataType.TutorSelection, null));
			}
			return value;
		}
		#endregion

		/// <summary>
		/// Thin wrapper over the form's WindowState, used by the show methods below to restore a
		/// minimized main window.
		/// </summary>
		private System.Windows.Forms.FormWindowState windowState
		{
			get {return this.WindowState;}
			set
			{
				this.WindowState = value;
			}
		}
		/// <summary>
		/// Sets the normal, paused and disabled tooltips of the microphone button for either speak
		/// or record mode; any other type leaves the tooltips as they are.
		/// </summary>
		private void updatePlayerTexts(playerControlType type)
		{
			switch (type)
			{
				case playerControlType.Speak:
					playerUI.SetTooltip(PlayerControl.ControlType.ButtonMicrophone, rm.GetString("tooltipSpeak"), rm.GetString("tooltipSpeakPause"), rm.GetString("tooltipSpeakDisabled"));
					break;

				case playerControlType.Record:
					playerUI.SetTooltip(PlayerControl.ControlType.ButtonMicrophone, rm.GetString("tooltipRecord"), rm.GetString("tooltipRecordPause"), rm.GetString("tooltipRecordDisabled"));
					break;
			}
		}

		private void initializeVocab(string culture)
		{
			if (cApi != null)
			{
				cApi.InitVocab(culture);
			}
		}

		/// <summary>
		/// Sets the position update interval to the one used for playback; the NumberFormatInfo
		/// built here does not reach anything outside this method.
		/// </summary>
		private void initializePlayer()
		{
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalDigits = 0;

			if (cApi != null)
			{
						// default update interval
				cApi.SetUpdatePositionInterval(getUpdatePositionInterval(playerActionType.play));
			}
		}
		private void mixerRecordingLineSelection(StudyAudioDevice device)
		{
			// Nothing is changed, not even button bitmaps, when the audio API object is null.
			if (cApi == null) return;
			
			Log.LogInformation("Student_main","Student: Changing mixer recording device -> " + device.ToString());
			// Each source refreshes the bitmaps of a different speak button before switching the
			// recording source; any device not listed here is ignored.
			switch (device)
			{
				case StudyAudioDevice.StereoMixIn:
					updateButton(PlayerControl.ControlType.ButtonSpeakSave, speakButtonUpdateType.Bitmaps);
					cApi.SelectRecordingSource(StudyAudioDevice.StereoMixIn);
					break;

				case StudyAudioDevice.LineIn:
					updateButton(PlayerControl.ControlType.ButtonSpeakRecord, speakButtonUpdateType.Bitmaps);
					cApi.SelectRecordingSource(StudyAudioDevice.LineIn);
					break;

				case StudyAudioDevice.Microphone:
					updateButton(PlayerControl.ControlType.ButtonSpeakReplay, speakButtonUpdateType.Bitmaps);
					cApi.SelectRecordingSource(StudyAudioDevice.Microphone);
					break;
			}
		}

		/// <summary>
		/// Callback pattern used by all the mixer callbacks below: when called off the UI thread it
		/// re-posts itself with BeginInvoke and returns at once without waiting, and the second
		/// call, now on the UI thread, does the work. returnValue must be a boxed int or the cast
		/// throws.
		/// </summary>
		private void updateRecMicrophoneCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new UpdateRecMicrophoneCallback(updateRecMicrophoneCallback),
					new object[] { returnValue });
			}
			else
			{
				// returnValue is a record level value (0...100)
				Log.LogInformation("Student_main","Microphone volume " + ((int)returnValue).ToString());
			}
		}
		/// <summary>
		/// Same re-post pattern as the microphone callback; here the line-in level is only logged.
		/// </summary>
		private void updateRecLineInCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new UpdateRecLineInCallback(updateRecLineInCallback),
					new object[] { returnValue });
			}
			else
			{
				// returnValue is a volume level value (0...100)
				Log.LogInformation("Student_main","LineIn volume " + ((int)returnValue).ToString());
			}

		}
		/// <summary>
		/// Same re-post pattern; the stereo mix level is only logged.
		/// </summary>
		private void updateRecStereoMixCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new UpdateRecStereoMixCallback(updateRecStereoMixCallback),
					new object[] { returnValue });
			}
			else
			{
				// returnValue is a volume level value (0...100)
				Log.LogInformation("Student_main","StereoMix volume " + ((int)returnValue).ToString());
			}

		}

		/// <summary>
		/// Mirrors the master volume into the volume bar and, for admin users, into the admin
		/// settings playback volume.
		/// </summary>
		private void updateVolumeCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new MainForm.UpdateVolumeCallback(updateVolumeCallback),
					new object[] { returnValue });
			}
			else
			{
				// returnValue is a volume level value (0...100)
				int value = (int)returnValue;

				Log.LogInformation("Student_main","Master volume " + ((int)returnValue).ToString());
				// Cast to long before multiplying so value * 100000 cannot overflow int; e.g. with
				// a range of 100, a value of 50 gives 50 * 100 * 1000 / 100 = 50000.
				this.volumebar1.SetProperty(VolumeBarProperty.VolumePercentage, (long)value * 100 * 1000 / (uiData.VolumeMax - uiData.VolumeMin));

				// update admin settings playback volume value if admin settings is visible 
				if (this.config.AdminUser)
				{
					adminSettingsPlaybackVolumeCallback(value);
				}

			}
		}
		private void updateBalanceCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new MainForm.UpdateBalanceCallback(updateBalanceCallback),
					new object[] { returnValue });
			}
			else
			{
				// The unboxing cast requires the boxed value to be a long; a boxed int would throw
				// here.
				long balance = (long)returnValue;
				this.playerUI.SetCommand(PlayerControl.CommandType.VolumeBarCommandBalance, balance);
			}
		}
		private void updateSideToneCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new MainForm.UpdateSideToneCallback(updateSideToneCallback),
					new object[] { returnValue });
			}
			else
			{
				// Forwards the side tone flag to the volume bar's side tone button.
				bool sideTone = (bool)returnValue;
				this.volumebar1.SetCommand(VolumeBarProperty.ButtonSideTone, sideTone);
			}
		}
		private void updateVolumeMuteCallback(System.Object returnValue)
		{
			if (this.InvokeRequired)
			{
				// Returns right after posting so the control update below only ever runs on the UI
				// thread.
				this.BeginInvoke(new MainForm.UpdateMuteCallback(updateVolumeMuteCallback), new object[] { returnValue });
				return;
			}
			bool value = (bool)returnValue;
			// The volume bar receives the negation of the reported flag, so a reported true sets
			// MuteStatus false.
			this.volumebar1.SetProperty(VolumeBarProperty.MuteStatus, !value);

			return;
		}

		private void loadNotifyIcon()
		{
			// The icon file is expected in the application start folder; the same file is used for
			// both the tray icon and the form icon.
			string iconPath = uiData.ApplicationStartDirectory + "\\KiteStudent.ico";
			try
			{
		        notifyIcon1.Icon = new Icon(iconPath);
                Icon = new Icon(iconPath);
			}
			catch (Exception e)
			{
				// Only a missing icon file is logged and tolerated; any other exception is
				// rethrown with its original stack trace.
				if (e is System.IO.FileNotFoundException)
				{
					Log.LogError(logIdPrefix + "_error", "loadNotifyIcon" + e.ToString());
				}
				else
				{
                    throw;
				}
			}

		}
        private void loadNotifyIconText()
        {
            updateProductNameIn(PNProperty.NotifyIconText);
        }


        /// <summary>
        /// Sets up two watchers. The personal files watcher starts raising events at once, while
        /// the session watcher is configured only when the session folder exists and is left with
        /// events disabled. Each block has its own try so a failure in one does not stop the other.
        /// </summary>
        private void loadFilesWatchers()
        {
            // My Files directory
            string locationMyFilesDirectory = null;
            try
            {
                myFilesWatcher = new FileSystemWatcher();

                // Reading the setting also creates the folder, so the Path assignment that follows
                // gets an existing directory.
                locationMyFilesDirectory = readMyFilesDirectorySetting();
        myFilesWatcher.Path = locationMyFilesDirectory;
        /* Watch for changes in LastAccess and LastWrite times, and
          the renaming of files or directories. */
        myFilesWatcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
        // Only Created and Deleted are subscribed, so write, access and name changes allowed by
        // NotifyFilter raise no handler here.
        myFilesWatcher.Filter = "*.*";
        // Add event handlers.
        myFilesWatcher.Created += new System.IO.FileSystemEventHandler(myFilesWatcher_Handler);
        myFilesWatcher.Deleted += new System.IO.FileSystemEventHandler(myFilesWatcher_Handler);
        // Begin watching.
        myFilesWatcher.EnableRaisingEvents = true;
            }
            catch
            {
                Log.LogError(logIdPrefix + "_error", "Error creating  \"My Files\" watcher to directory: \"" + locationMyFilesDirectory + "\"");
            }

            // Session Files directory
            try
            {
                sessionFilesWatcher = new FileSystemWatcher();
                // When the folder does not exist the watcher object still exists, but it has no
                // path and raises nothing.
                if (Directory.Exists(uiData.SessionFolder))
                {
                    sessionFilesWatcher.Path = uiData.SessionFolder;
                    /* Watch for changes in LastAccess and LastWrite times, and
                      the renaming of files or directories. */
                    sessionFilesWatcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
                    sessionFilesWatcher.Filter = "*.*";
                    // Add event handlers.
                    sessionFilesWatcher.Created += new System.IO.FileSystemEventHandler(sessionFilesWatcher_Handler);
                    sessionFilesWatcher.Deleted += new System.IO.FileSystemEventHandler(sessionFilesWatcher_Handler);
                    // Events stay off here; enabling the session watcher is left to whoever sets
                    // EnableRaisingEvents later.
                    sessionFilesWatcher.EnableRaisingEvents = false;
                }
            }
            catch
            {
                // The log text differs depending on whether the session folder has been set yet.
                if (uiData.SessionFolder == null)
                {
                    Log.LogError(logIdPrefix + "_error", "Session files firectory is not yet set?");
                }
                else
                {
                    Log.LogError(logIdPrefix + "_error", "Error creating  \"Session files\" watcher to directory: \"" + uiData.SessionFolder + "\"");
                }
            }
        }
        /// <summary>
        /// Events are turned off before Dispose so no handler runs on a half-disposed watcher, and
        /// the fields are nulled so a second call does nothing.
        /// </summary>
        private void unLoadFilesWatchers()
        {
            if (this.myFilesWatcher != null)
            {
                this.myFilesWatcher.EnableRaisingEvents = false;
                this.myFilesWatcher.Dispose();
                this.myFilesWatcher = null;
            }
            if (this.sessionFilesWatcher != null)
            {
                this.sessionFilesWatcher.EnableRaisingEvents = false;
                this.sessionFilesWatcher.Dispose();
                this.sessionFilesWatcher = null;
            }
        }

		// Dialog windows start
		private void messageWindowToTutorShow(string replyToMessage = null)
		{
			// Check Minimised status
			if (this.WindowState == FormWindowState.Minimized)
			{
				// Any existing message window is disposed first, so each call opens a fresh window
				// and loses unsent text from the previous one.
				this.windowState = FormWindowState.Normal;
			}

			// Remove message window if shown
			messageWindowToTutorRemove();

			// Create new message window
			this.frmStudentMessage = new MessageWindowControl(ref this.styleGuide, ref this.bmpLibrary, MessageWindowType.SendMessage, (int)this.Location.X, (int)this.Location.Y);
			frmStudentMessage.Owner = this;
			if (replyToMessage != null)
			{
				// Quotes the message being replied to, e.g. "Hi" becomes ">> Hi" followed by two
				// newlines, leaving the cursor area below the quote for the reply.
				replyToMessage = ">> " + replyToMessage + "\n\n";
				frmStudentMessage.SetControlText(MessageWindowControlType.MessageText, replyToMessage);
			}
			loadPopUpWindowTexts(PopUpWindowTypes.MessgeToTutor);
			// Texts and connection status are applied after frmStudentMessage holds the new window
			// and before it is shown.
			setStatusConnectedDisconnected();

			//
			// Subscribe to Student message events
			//
			frmStudentMessage.Closed += new EventHandler(this.MessageWindowControl_Closed);
			frmStudentMessage.EventButton += new MessageWindowEventHandler(MessageWindowControl_EventButton);

			frmStudentMessage.AutoScaleMode = this.AutoScaleMode;
			// The window is placed at the main form's top-left corner, the same point passed to
			// the constructor.
			frmStudentMessage.Location = new Point((int)this.Location.X,
				(int)this.Location.Y);
			frmStudentMessage.Show();
		}


		/// <summary>
		/// Dispose followed by clearing the field lets messageWindowToTutorShow tell whether a
		/// window is open.
		/// </summary>
		private void messageWindowToTutorRemove()
		{
			if (this.frmStudentMessage != null)
			{
				this.frmStudentMessage.Dispose();
				this.frmStudentMessage = null;
			}
		}

		// ScreenTransfer start

		private ScreenView screenTransferScreenCreate()
		{
			// Uses the blocking Invoke rather than BeginInvoke because the caller needs the
			// returned picture box from the UI thread.
			if (this.InvokeRequired)
			{
				return (ScreenView)this.Invoke(new delegateScreenTransferScreenCreate(screenTransferScreenCreate));
			}
			else
			{
				// Create ScreenTransfer window if doesn't exist yet
				if (this.screenTransferWin == null)
				{
					// Built only once; while a window already exists the method returns null
					// instead of a second handle.
					this.screenTransferWin = new ScreenTransferWindow();
					if (this.screenTransferWin == null)
					{
						errorFound(ErrorType.ScreenTransferWindowCreate, null);
						return null;
					}
					this.screenTransferWin.AutoScaleMode = this.AutoScaleMode;


					// Full screen mode maximizes the window with no title and no taskbar entry;
					// windowed mode uses a title, taskbar entry and the stored or computed size
					// and position.
					if (uiData.ScreenFullScreen)
					{
						// Full screen sized
						this.screenTransferWin.WindowState = FormWindowState.Maximized;
						this.screenTransferWin.Text = "";
						this.screenTransferWin.ShowInTaskbar = false;
                        // Called only on the full screen path.
                        cApi.DisableMetro();
					}
					else
					{
						this.screenTransferWin.WindowState = FormWindowState.Normal;
						this.screenTransferWin.Text = this.rm.GetString("screenTransferTitle");
						this.screenTransferWin.ShowInTaskbar = true;
						// Stretch picturebox closest to windows outer edges or to spesified size
						this.screenTransferWin.SetPictureBoxDocking(true);

						Rectangle rectCurrentScreen;
						rectCurrentScreen = Screen.GetBounds(this);

						// calculate aspect ratio
						float aspectRatio = (float)rectCurrentScreen.Width / (float)rectCurrentScreen.Height;
						Log.LogInformation("Student_main", "screenTransferScreenCreate: aspectRatio = " + aspectRatio.ToString());

						// A stored width of 0 means no size has been saved yet, so a default size
						// is computed and stored for later windows.
						if (uiData.ScreenWidth == 0)
						{
							// default pop-out window location and size
							if (aspectRatio >= 1.0F)
							{
								//landscape
						        this.screenTransferWin.Width = rectCurrentScreen.Height;
						        // Landscape example: on a 1920x1080 screen the ratio is about
						        // 1.778, so the window becomes 1080 wide and (int)(1080 / 1.778) =
						        // 607 high.
						        this.screenTransferWin.Height = (int)(this.screenTransferWin.Width / aspectRatio);
                                Log.LogInformation("Student_main", "screenTransferScreenCreate: Width = " + this.screenTransferWin.Width.ToString());
                                Log.LogInformation("Student_main", "screenTransferScreenCreate: Height = " + this.screenTransferWin.Height.ToString());
                            }
							else
							{
								//Portrait
						        this.screenTransferWin.Width = (int)(rectCurrentScreen.Width);
						        this.screenTransferWin.Height = (int)(this.screenTransferWin.Width * aspectRatio);
                                Log.LogInformation("Student_main", "screenTransferScreenCreate: Width = " + this.screenTransferWin.Width.ToString());
                                Log.LogInformation("Student_main", "screenTransferScreenCreate: Height = " + this.screenTransferWin.Height.ToString());
                            }

							// update ScreenTransferWidth and ScreenTransferHeight values
		                    uiData.ScreenWidth = this.screenTransferWin.Width;
		                    uiData.ScreenHeight = this.screenTransferWin.Height;
						}
						else
						{
							// user chosen pop-out window location and size
		                    this.screenTransferWin.Width = uiData.ScreenWidth;
		                    // Size saved by screenTransferScreenRemove from a previous
		                    // normal-state window is reused here.
		                    this.screenTransferWin.Height = uiData.ScreenHeight;
						}

						// location
	                    this.screenTransferWin.Top = uiData.ScreenTop;
	                    // Position is always taken from uiData in windowed mode, whether or not
	                    // the size was just computed.
	                    this.screenTransferWin.Left = uiData.ScreenLeft;
					}

					this.screenTransferWin.TopMost = uiData.ScreenStayOnTop;
					// The picture box handle is kept as a 32-bit integer.
					this.m_iScreenTransferWindowHandle = this.screenTransferWin.GetPictureBoxHandle().Handle.ToInt32();

					// force rest of the operations in this thread context
					this.Invoke(new ShowScreenTransferWindowCallback(ShowScreentransferWindow));
					// The same picture box object whose handle was stored above is returned to the
					// caller.
					return this.screenTransferWin.GetPictureBoxHandle();
				}
				// Reached when the window already exists.
				return null;
			}
		}

		private void screenTransferScreenShow()
		{
			if (this.screenTransferWin != null)
			{
				try
				{
					// Showing fails loudly: the error is logged and then rethrown to the caller.
					this.screenTransferWin.Show();
				}
				catch
				{
					Log.LogError(logIdPrefix + "_error", "screenTransferScreenShow Show.");
					throw;
				}
			}
			else
			{
				// A missing window is reported through errorFound instead of throwing.
				errorFound(ErrorType.ScreenTransferWindowShow, null);
			}
		}


		private void screenTransferScreenRemove()
		{
			try
			{
				// Returns quietly when there is no window or it is already disposed, so repeated
				// calls are harmless.
				if (this.screenTransferWin == null || this.screenTransferWin.IsDisposed)
				{
					return;
				}
				// Checks the window's own thread affinity and marshals the whole removal onto the
				// main form's thread with a blocking Invoke.
				if (this.screenTransferWin.InvokeRequired)
				{
					Log.LogInformation("Student_main", "screenTransferScreenRemove() INVOKE Removing screenwin");
					this.Invoke(new RemoveScreenTransferWindowCallback(screenTransferScreenRemove));
					return;
				}
				else
				{
					Log.LogInformation("Student_main", "screenTransferScreenRemove() Telling ScreenTransfer to stop drawing");
					// Drawing is stopped before the picture box is destroyed so nothing keeps
					// drawing into it.
					this.screenTransferWin.StopDrawing();

					Log.LogInformation("Student_main", "screenTransferScreenRemove() Removing screenwin");

					// save pop-up window state ONLY if it is not maximized
					if (this.screenTransferWin.WindowState == FormWindowState.Normal)
					{
                        // Geometry is saved only from a Normal window, so a maximized or minimized
                        // window never overwrites the size and position reused by
                        // screenTransferScreenCreate.
                        uiData.ScreenLeft = this.screenTransferWin.Left;
                        uiData.ScreenTop = this.screenTransferWin.Top;
                        uiData.ScreenWidth = this.screenTransferWin.Width;
                        uiData.ScreenHeight = this.screenTransferWin.Height;
					}

					this.screenTransferWin.Hide();

					Log.LogInformation("Student_main", "screenTransferScreenRemove() Destroying picturebox");
					this.screenTransferWin.DestroyPicturebox();

					this.screenTransferWin.Dispose();
					this.screenTransferWin = null;

					// Forces a collection after the window and picture box are released.
					GC.Collect();
					Log.LogInformation("Student_main", "screenTransferScreenRemove() Screenwin removed");
				}
			}
			catch(Exception e)
			{
				// Any exception during removal is logged and swallowed, so callers never see a
				// failure here.
				Log.LogError("Student_main", "screenTransferScreenRemove() Exception occured: " + e.ToString());
			}
		}
		// ScreenTransfer end

		private bool IsIvonaVoicePresent()
		{
			// Checks the voice setup registry entries for a voice of type Ivona.
			return IsVoicePresent(VoiceVType.Ivona);
		}
		private bool IsNuanceVoicePresent()
		{
			// Same check as above for the Nuance voice type.
			return IsVoicePresent(VoiceVType.Nuance);
		}

		private bool IsVoicePresent(VoiceVType vtype)
		{
			// Opened read-only under HKEY_LOCAL_MACHINE; a missing key or a key with no subkeys
			// means no voice of any type.
			Microsoft.Win32.RegistryKey mykey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetBrandRegistryRoot() + "\\Voices\\Setup", false);

			if (mykey == null)
			{
				return false;
			}

			// If subkeycount is 0 it means that there are no voices installeds
			if (mykey.SubKeyCount == 0)
			{
				return false;
			}

			// Each subkey is one installed voice and is checked in turn; the first match returns
			// true.
			var names = mykey.GetSubKeyNames();

			foreach (string name in names)
			{
				Microsoft.Win32.RegistryKey reader = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetBrandRegistryRoot() + "\\Voices\\Setup\\" + name, false);

				if (reader != null)
				{
					// A subkey without a "vtype" value reads as -1.
					int rVType = Convert.ToInt32(reader.GetValue("vtype", -1));
					// KIVox is the one type that also matches a voice with no vtype value; other
					// types need an exact numeric match.
					if (vtype == VoiceVType.KIVox && rVType == -1) return true;
					if (rVType == (int)vtype) return true;
				}
			}

			return false;
		}
	
		// AboutWindow start
		private void aboutWindowShow()
		{
			// show AboutWindow...
			if (this.aboutWindowControl == null)
			{
				// Built only when no about window is open, so a second request while it is showing
				// does nothing.
				this.aboutWindowControl = new AboutWindowControl(ref this.styleGuide, ref this.bmpLibrary);
				aboutWindowControl.SetPropertyImage(AboutWindowControlType.LogoImage, this.bmpLibrary.GetImage(BitmapLibrary.kiteStudentLogoBitmapIndex));

				if (IsIvonaVoicePresent())
				{
					aboutWindowControl.SetPropertyImage(AboutWindowControlType.IvonaLogo, this.myBrand.GetObject(BrandPropertyType.ivonaLogoBitmap));
				}

				if (IsNuanceVoicePresent())
				{
					aboutWindowControl.SetPropertyImage(AboutWindowControlType.NuanceLogo, this.myBrand.GetObject(BrandPropertyType.nuanceLogoBitmap));
				}
			
				aboutWindowControl.SetPropertyText(AboutWindowControlType.AboutText, rm.GetString("aboutWinText"));
				aboutWindowControl.SetPropertyText(AboutWindowControlType.ButtonOk, rm.GetString("aboutOkText"));
				aboutWindowControl.SetPropertyText(AboutWindowControlType.TitleText, this.config.GetPropertyString(ConfigEntry.Title));
				updateProductNameIn(PNProperty.AboutDialogProgramNameText);
				updateModuleNameIn(MNProperty.AboutDialogModuleNames);
				aboutWindowControl.SetPropertyText(AboutWindowControlType.CopyrightText, this.config.GetPropertyString(ConfigEntry.Copyright));
				aboutWindowControl.SetPropertyText(AboutWindowControlType.TrademarkText, this.config.GetPropertyString(ConfigEntry.Trademark));
				aboutWindowControl.SetPropertyText(AboutWindowControlType.LicenseText, this.aboutLicenseText);

				//
				// Subscribe to About window events
				//
				aboutWindowControl.Closed += new EventHandler(aboutWindowControl_Closed);

				this.aboutWindowControl.AutoScaleMode = this.AutoScaleMode;

				// Centers the dialog horizontally on the main form and clamps it to the primary
				// screen's working width; e.g. form X 100, width 400, dialog width 300 gives 150,
				// and a form at X -200 gives -150, clamped to 0.
				int positionX = this.Location.X + (this.Size.Width - aboutWindowControl.Size.Width) / 2;
				int screenWidthMax = Screen.PrimaryScreen.WorkingArea.Width - aboutWindowControl.Size.Width;
				
				if (positionX < 0)
				{
					positionX = 0;
				}
				if (positionX > screenWidthMax)
				{
					positionX = screenWidthMax;
				}

				// Location is set after Show and keeps the main form's vertical position.
				aboutWindowControl.Show();
				aboutWindowControl.Location = new Point(positionX, this.Location.Y);

			}
		}
		/// <summary>
		/// Clearing the field lets aboutWindowShow build a new dialog next time.
		/// </summary>
		private void aboutWindowRemove()
		{
			if (this.aboutWindowControl != null)
			{
				this.aboutWindowControl.Dispose();
				this.aboutWindowControl = null;
			}
		}
		// AboutWindow end
		// Dialog windows end


		// frmTutorMessagedowShow start
		private void frmTutorMessagedowShow()
		{
			if (this.InvokeRequired)
			{
				// Re-posted to the UI thread; the tutor message in uiData is read only when the
				// posted call runs.
				BeginInvoke(new System.Windows.Forms.MethodInvoker(frmTutorMessagedowShow));
				return;
			}

			// Show main window if hidden
			if (!this.Visible)
			{
				// A hidden main window is shown first so the message window has a visible owner.
				toggleHidden(false, true);
			}

			// Check Minimised status
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.windowState = FormWindowState.Normal;
			}

			// Check if student message window is shown -> if not, create it.
			if (frmTutorMessage == null)
			{
				// Created once; later messages are added to the same window. The constructor gets
				// a point to the right of the main form, but Location below moves it to 30 pixels
				// in from the form's corner.
				frmTutorMessage = new MessageWindowControl(ref this.styleGuide, ref this.bmpLibrary, MessageWindowType.ReceiveMessage, (int)this.Location.X + Size.Width, (int)this.Location.Y);
				frmTutorMessage.Owner = this;
				loadPopUpWindowTexts(PopUpWindowTypes.MessgeFromTutor);
				frmTutorMessage.Closed += new EventHandler(frmTutorMessage_Closed);
				frmTutorMessage.EventButton += new MessageWindowEventHandler(frmTutorMessage_EventButton);

				frmTutorMessage.AutoScaleMode = this.AutoScaleMode;
				frmTutorMessage.Location = new Point((int)this.Location.X + 30,(int)this.Location.Y + 30);
				frmTutorMessage.Show();
			}

			// Add new message -> Show messsages from the top
			frmTutorMessage.AddMessage(uiData.TutorMessage);

			// Every incoming message flashes the window three times and beeps, even when the
			// window was already open.
			flashWindow(frmTutorMessage.Handle, 3);
			Console.Beep();
		}


		/// <summary>
		/// Disposing and clearing the field makes the next tutor message open a new window.
		/// </summary>
		private void frmTutorMessagedowRemove()
		{
			if (this.frmTutorMessage != null)
			{
				frmTutorMessage.Dispose();
				this.frmTutorMessage = null;
			}
		}
		// frmTutorMessagedowShow stop

		// frmPersonaldataShow start
		private void personaldataWindowShow(GUIMessages.Message message)
		{
			if (this.InvokeRequired)
			{
				// Marshals to the UI thread asynchronously, so the caller returns before the
				// window exists.
				BeginInvoke(new Action<GUIMessages.Message>(personaldataWindowShow), new object[] { message });
				return;
			}

			// Check Minimised status
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.windowState = FormWindowState.Normal;
			}

			// Remove message window if shown
			personaldataWindowRemove(message);

			// Windows are keyed by message type, one per type. Because the removal above runs
			// synchronously on the UI thread, a new message of a type already shown replaces the
			// old window.
			if (!frmPersonaldataList.ContainsKey((int)message.Type))
			{
				PersonalDataWindow frmTemp = new PersonalDataWindow(this.styleGuide, this.bmpLibrary, message);
				// The entry is stored before the window is shown so the removal methods can find
				// it.
				this.frmPersonaldataList[(int)message.Type] = frmTemp;
				frmTemp.Owner = this;
				loadPopUpWindowTexts(PopUpWindowTypes.PersonalData, frmTemp);
				frmTemp.Closed += new EventHandler(frmPersonaldata_Closed);
				frmTemp.EventButton += new PersonalDataWindowEventHandler(frmPersonaldata_EventButton);

				BringToFront();
				frmTemp.Location = new Point((int)this.Location.X + 30, (int)this.Location.Y + 30);
				frmTemp.TopMost = true;
				frmTemp.Show();
			}
		}

		private void personaldataWindowRemoveAll()
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new Action(personaldataWindowRemoveAll));
				return;
			}

			// Iterates over a copy of the values because removing entries while enumerating the
			// dictionary itself would throw.
			foreach (PersonalDataWindow frmTemp in new List<PersonalDataWindow>(this.frmPersonaldataList.Values))
			{
				this.frmPersonaldataList.Remove((int)frmTemp.MessageBoxType);
				if (frmTemp != null && !frmTemp.IsDisposed) frmTemp.Dispose();
			}
		}
		private void personaldataWindowRemove(PersonalDataWindow wnd)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new Action<PersonalDataWindow>(personaldataWindowRemove), new object[] { wnd });
				return;
			}

			// A null window means remove every personal data window.
			if (wnd == null)
			{
				personaldataWindowRemoveAll();
				return;
			}

			// see if the key is found in the dictionary
			PersonalDataWindow win = null;
			int key = -1;
			// Finds the entry by reference; its key is taken from the window's MessageBoxType, and
			// only a non-disposed window can match.
			foreach (PersonalDataWindow v in this.frmPersonaldataList.Values)
			{
				if (v != null && !v.IsDisposed && v == wnd)
				{
					win = v;
					key = (int)v.MessageBoxType;
					break;
				}
			}

			// A key of -1 means no matching window, so nothing is removed.
			if (key != -1)
			{
				this.frmPersonaldataList.Remove(key);
				if (win != null && !win.IsDisposed) win.Dispose();
			}
		}

		private void personaldataWindowRemove(GUIMessages.Message message)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new Action<GUIMessages.Message>(personaldataWindowRemove),new object[]{message});
				return;
			}
			
			// A null message also removes every personal data window.
			if (message == null)
			{
				personaldataWindowRemoveAll();
				return;
			}
			
			// Looks up by message type, so any window of that type is closed, whichever message
			// opened it.
			if (this.frmPersonaldataList.ContainsKey((int)message.Type))
			{
				PersonalDataWindow frmTemp = this.frmPersonaldataList[(int)message.Type];
				this.frmPersonaldataList.Remove((int)message.Type);
				if (frmTemp != null && !frmTemp.IsDisposed) frmTemp.Dispose();
			}
		}
		// frmPersonaldataShow end

		// SettingsWindowControl
		private void settingsWindowShow()
		{
			// Settings show every localization language unless the module has the Study1280
			// settings feature, in which case the Study1280 language filter is used.
			string localizationFilter = regEx_AllLanguages;
			
			// check with CSW levels if the Study1280 settings are present
			if (InThisModule(moduleFeatureTypes.study1280Settings))
			{
				// show localization languages in settings only when they apply to Study1280 project
				// there are some modes where including language is not applicable
				localizationFilter = regEx_Study1280Languages;
			}
			
			// Created once; a second call while the window is open does nothing.
			if (settingsControlWindow == null)
			{
				settingsControlWindow = new SettingsControlWindow(logIdPrefix, styleGuide, bmpLibrary, rm
					, uiData.ApplicationStartDirectory, defaultTranslationFile, ".resources", localizationFilter);
				loadPopUpWindowTexts(PopUpWindowTypes.Settings);

				// read current setting status
				bool tempAlwaysOnTop = false;
				// The always-on-top checkbox is read from the stored setting, not from the form's
				// current TopMost state, and shows unchecked when there is no reader.
				if (myDataReader != null)
				{
					tempAlwaysOnTop = stringToBoolean(Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.AlwaysOnTop, null)));
				}
				settingsControlWindow.SetPropertyBool(SettingsWindowControlType.AlwaysOnTopCheck, tempAlwaysOnTop);
				settingsControlWindow.SetPropertyBool(SettingsWindowControlType.AudioGraphCheck, uiData.AudioGraphShowing);
				settingsControlWindow.SetProperty(SettingsWindowPropertyType.AudioGraphSelectionVisible, InThisModule(moduleFeatureTypes.audioGraph));

				// subscribe to SettingsWindowControl events
				settingsControlWindow.Closed += new EventHandler(this.SettingsControlWindow_Closed);
				settingsControlWindow.EventButton += new SettingsWindowEventHandler(this.SettingsControlWindow_EventButton);
				settingsControlWindow.Show();
				settingsControlWindow.Location = new Point((int)this.Location.X + 30,(int)this.Location.Y + 30);
			}
		}
		/// <summary>
		/// Dispose and clear so settingsWindowShow builds a new window next time.
		/// </summary>
		private void settingsWindowRemove()
		{
			if (this.settingsControlWindow != null)
			{
				this.settingsControlWindow.Dispose();
				this.settingsControlWindow = null;
			}
		}

		/// <summary>
		/// Opens a single bookmark name window; further calls are ignored until it is removed.
		/// </summary>
		private void bookmarkNameWindowShow()
		{
			if (this.BookmarkNameWindowControl == null)
			{
				this.BookmarkNameWindowControl = new BookmarkNameWindowControl(this.styleGuide, this.bmpLibrary);
				loadPopUpWindowTexts(PopUpWindowTypes.BookmarkName);

				//
				// Subscribe to bookmark name window events
				//
				this.BookmarkNameWindowControl.Closed += new EventHandler(BookmarkNameWindowControl_Closed);
				this.BookmarkNameWindowControl.EventButton += new BookmarkNameWindowEventHandler(BookmarkNameWindowControl_EventButton);

				this.BookmarkNameWindowControl.AutoScaleMode = this.AutoScaleMode;
				this.BookmarkNameWindowControl.Show();
				this.BookmarkNameWindowControl.Location = new Point((int)this.Location.X + 30,(int)this.Location.Y + 30);
			}
		}
		/// <summary>
		/// Dispose and clear so bookmarkNameWindowShow can open the window again.
		/// </summary>
		private void bookmarkNameWindowRemove()
		{
			if (this.BookmarkNameWindowControl != null)
			{
				this.BookmarkNameWindowControl.Dispose();
				this.BookmarkNameWindowControl = null;
			}
		}
	}
}

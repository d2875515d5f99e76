/*
 * Startup, single-instance and window plumbing for the main form. Main hands control to an
 * application base object, and static helpers look for an earlier instance of the same executable.
 * They can ask it to close, wait for it to exit, or pass it a file path by window message.
 * Instance methods create the exercise and instructions windows on demand and route their events
 * to the player and the connectivity API (cApi). Several player and annotation operations run as
 * request-and-callback chains: a request to cApi names a callback, and that callback issues the
 * next request. Callbacks that touch the UI re-enter on the form's thread first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using ButtonControl;
using BitmapBmpLibraryControl;
using ContentWindow;
using ContentWindow2;
using SYNEVELCommon;
using DockHelper;
using GUICommon;
using InterpretingControl;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using NCommon;
using PlayerControl;
using PollQuery;
using RoundTableLogic;
using Roundabout;
using STM;
using SliderControl;
using SubtitleEditor;
using StudentApplication.Class;
using StudentApplication.Forms;
using Logger;
using System.Data;

namespace StudentApplication
{
	public partial class MainForm : LockNotificationForm, Subtitle.PlayerInterface
	{
		private void ShowHtmlWindow(string pathToHtmlFile, bool bDesignMode)
		{
			// Creates a window only when none exists or the previous one was disposed. A live
			// window is neither reused with the new path nor shown here, so callers that want it
			// visible must show it themselves.
			if ((frmExercise?.IsDisposed) ?? true)
			{
				// A null path or any path ending in ".xml" (case-insensitive) selects the classic
				// exercise form. A directory that contains an Exercises.json selects the dynamic
				// content form. The dynamic form is locked when the session activity lock is
				// non-zero.
				if (pathToHtmlFile == null || pathToHtmlFile.ToLowerInvariant().EndsWith(".xml"))
				{
					frmExercise = new ExerciseForm(bDesignMode, this, FormDockHelper.DockLocation.Left);
				}
				else if (Directory.Exists(pathToHtmlFile) && File.Exists(pathToHtmlFile + "\\Exercises.json"))
				{
					frmExercise = new DynamicContentForm(pathToHtmlFile + "\\Exercises.json", GetProductNameWithoutVersion(), GetProductVersion(), rm.GetString("ExerciseCloseQuery"), myActivity.SessionActivityLock != 0, this, FormDockHelper.DockLocation.Left);
				}
				else
				{
					// Any other path, such as a missing directory or a directory without
					// Exercises.json, leaves frmExercise untouched and subscribes nothing.
					return;
				}

				// Subscriptions are made only for a newly created window, so each handler is
				// attached exactly once per window instance.
				frmExercise.m_SaveRequest += frmExercise_m_SaveRequest;
				frmExercise.FormClosed += frmExercise_FormClosed;
				frmExercise.m_SavingStarted += frmExercise_m_SavingStarted;
				frmExercise.m_SavingInProgress += frmExercise_m_SavingInProgress;
				frmExercise.m_SavingFinished += frmExercise_m_SavingFinished;
				frmExercise.eSetVoiceInsert += frmExercise_eSetVoiceInsert;
				frmExercise.eGotoBookmark += frmExercise_eGotoBookmark;
				frmExercise.ePlayerSpeak += frmExercise_ePlayerSpeak;
				frmExercise.ePlayerStop += frmExercise_ePlayerStop;
				frmExercise.ePlayerPlay += frmExercise_ePlayerPlay;
				frmExercise.ePlayerPause += frmExercise_ePlayerPause;
				frmExercise.eSetBookmarkLimits += frmExercise_eSetBookmarkLimits;
				frmExercise.eResetLimits += frmExercise_eResetLimits;
				frmExercise.eLessonProgressInfo += frmExercise_eLessonProgressInfo;
				frmExercise.eEnableSubtitles += frmExercise_eEnableSubtitles;
				frmExercise.eDisableSubtitles += frmExercise_eDisableSubtitles;
				frmExercise.eExerciseChanged += frmExercise_eExerciseChanged;
				frmExercise.WebBrowserContentChanged += frmExercise_WebBrowserContentChanged;
				frmExercise.DocumentCompleted += frmExercise_DocumentCompleted;
			}
		}

		private void frmExercise_eExerciseChanged()
		{
			// Marks the session file as modified so that the change is picked up later through sM.
			sM.FileChanged = true;
		}

		private void frmExercise_eDisableSubtitles()
		{
			playerHandler.DisableSubtitles();
		}

		private void frmExercise_eEnableSubtitles()
		{
			playerHandler.EnableSubtitles();
		}

		private void frmExercise_eLessonProgressInfo(string lessonInfoXml)
		{
			// Forwards the exercise's lesson progress XML to the tutor unchanged. When the window
			// closes, an empty string is sent through the same message type.
			cApi.SendMessage(GUIMessages.Message.MessageTypes.MessagePlayerProgress, StateManagerApi.SendTargetType.Tutor, lessonInfoXml);
		}

		private void frmExercise_eResetLimits()
		{
			cApi.DisablePauseBookmarks();
		}

		private void frmExercise_eSetBookmarkLimits(int start, int end)
		{
			// The exercise numbers bookmarks from 1, while the player indexes them from 0. For
			// start=3, bookmark index 2 is read, and playback moves to one past its stored
			// position. The pause limits are then set on indices 2 and end-1.
			long bookmarkPos = playerUI.GetPropertyLong(PlayerControl.PropertyType.BookmarkPosition, start - 1) + 1;
			playerSetPosition(bookmarkPos);
			cApi.EnablePauseBookmark(start - 1, end - 1);
		}

		private void frmExercise_ePlayerPause()
		{
			playerUI.SetProperty(PlayerControl.PropertyType.PlayerControlPausePlay, null);
		}

		private void frmExercise_ePlayerPlay()
		{
			playerUI.SetProperty(PlayerControl.PropertyType.PlayerControlStartPlay, null);
		}

		private void frmExercise_ePlayerStop()
		{
			// Uses the synchronous Invoke, unlike the other marshalled handlers here, so the stop
			// is applied before the raising thread continues.
			if ((InvokeRequired))
			{
				this.Invoke(new ContentWindow.StudyContentWindowdelegatePlayerStop(frmExercise_ePlayerStop));
				return;
			}

			playerUI.SetProperty(PlayerControl.PropertyType.PlayerControlStop, null);
		}

		private void frmExercise_ePlayerSpeak()
		{
			playerUI.SetProperty(PlayerControl.PropertyType.PlayerControlSpeak, null);
		}

		private void frmExercise_eGotoBookmark(int id)
		{
			playerSetPosition(playerUI.GetPropertyLong(PlayerControl.PropertyType.BookmarkPosition, id - 1) + 1);
		}

		private void frmExercise_eSetVoiceInsert(bool enabled)
		{
			playerUI.SetProperty(PlayerControl.PropertyType.PlayerControlVoiceInsert, enabled);
		}

		private void frmExercise_DocumentCompleted(object sender, EventArgs e)
		{
			SetExerciseStudentName();
		}

		private void frmExercise_m_SavingFinished()
		{
			InvokeHideWaitPopup();
		}

		private void frmExercise_m_SavingInProgress(int percentage)
		{
			// Progress text is only refreshed while the wait popup is visible. With percentage 42,
			// the text is the "wepSending" resource followed by " 42%".
			if (frmWaitPopup.Visible)
				frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepSending") + string.Format(" {0:F0}%", percentage));
		}

		private void frmExercise_m_SavingStarted()
		{
			// The popup is opened and reset to 0% before any progress events arrive.
			// SavingFinished hides it again.
			showWaitPopup(waitPopupType.Transfer);
			frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepSending") + string.Format(" {0:F0}%", 0));
		}

		private void frmExercise_WebBrowserContentChanged(object sender, EventArgs e)
		{
			LoggerClient.Log.LogInformation("Exercise window HTML content has changed.");
			// Turns on the features in map table entries 7 and 6 without clearing other bits, then
			// relaunches the feature set. It also re-enables play/pause and start/stop, which the
			// content change may have left disabled.
			uiData.FeatureSystem |= uiData.FeatureMapTable[7] | uiData.FeatureMapTable[6];
			featureLaunch(uiData.FeatureSystem);
			playerUI.SetCommand(PlayerControl.CommandType.SystemCommandEnabled_PlayPause, true);
			playerUI.SetCommand(PlayerControl.CommandType.SystemCommandEnabled_StartStop, true);
		}

		private void frmExercise_FormClosed(object sender, FormClosedEventArgs e)
		{
			// An empty progress payload is sent to the tutor when the exercise window closes.
			cApi.SendMessage(GUIMessages.Message.MessageTypes.MessagePlayerProgress, StateManagerApi.SendTargetType.Tutor, "");
		}

		private void frmExercise_m_SaveRequest(string file)
		{
			// If the delete-add annotation operation is in the progress, any
			// incoming events must be discarded. Bypass the eventHandler.
			bHandleHtmlAnnotationEvent = false;
			// The flag is cleared even when cApi is null. The delete request goes out before the
			// add, so the old HTML annotations are removed before the saved file is added as the
			// new one.
			if ((cApi != null))
			{
				var AnnotationType = new List<TAnnotationType>();
				AnnotationType.Add(TAnnotationType.HtmlAnnotation);
				cApi.DeleteAnnotations(deleteHtmlAnnotationsCallback, AnnotationType);
				cApi.AddHtmlAnnotation(addHtmlAnnotationCallback, file);
			}
		}

		private void ShowInstuctionsWindow(string a_RtfFilename, bool isClosable)
		{
			// BeginInvoke queues the call on the UI thread and returns at once, so a worker-thread
			// caller does not wait for the window.
			if ((InvokeRequired))
			{
				BeginInvoke(new Action<string, bool>(ShowInstuctionsWindow), a_RtfFilename, isClosable);
				return;
			}

			// A missing RTF file is ignored silently: no window is created or updated.
			if (!File.Exists(a_RtfFilename))
				return;

			// The whole file is read as text and passed to the window as RTF content.
			var instructionsFile = new StreamReader(a_RtfFilename);
			string instructions = instructionsFile.ReadToEnd();
			instructionsFile.Close();

			// A fresh window takes the main form's height. An existing one keeps its size and only
			// gets the new closable flag and content.
			if ((frmInstructionsShow?.IsDisposed) ?? true)
			{
				frmInstructionsShow = new InstructionsShow(ref styleGuide, ref bmpLibrary, instructions, isClosable, this, FormDockHelper.DockLocation.Left);
				frmInstructionsShow.Height = Height;
			}
			else
			{
				frmInstructionsShow.IsClosable = isClosable;
				frmInstructionsShow.Rtf = instructions;
			}

			frmInstructionsShow.Show();
		}

		private void CreateNewInstructionsWindow(ref StyleGuide a_StyleGuide, ref BitmapBmpControl a_BitmapBmpLibrary, string a_Rtf, bool a_Closable)
		{
			// The culture is read on every call, so a reused window also picks up a culture
			// change.
			var Culture = (string)myDataReader.Get(Class.DataReader.ReaderDataType.Culture, null);
			if ((frmInstructions?.IsDisposed) ?? true)
			{
				// Handlers are attached only when the window is created, which prevents duplicate
				// save or close notifications on reuse.
				frmInstructions = new Instructions(ref a_StyleGuide, ref a_BitmapBmpLibrary, a_Rtf, a_Closable, Culture);
				frmInstructions.eventSaveClicked += frmInstructions_eventSaveClicked;
				frmInstructions.m_eClosed += frmInstructions_m_eClosed;
			}
			else
			{
				frmInstructions.Culture = Culture;
			}

			frmInstructions.Show();
			frmInstructions.BringToFront();
			// The dialogue counter stays enabled while the instructions window is open.
			// frmInstructions_m_eClosed turns it back off.
			playerUI.SetCommand(PlayerControl.CommandType.SystemCommandEnabled_DialogueCounter, true);
		}

		private void frmInstructions_m_eClosed()
		{
			playerUI.SetCommand(PlayerControl.CommandType.SystemCommandEnabled_DialogueCounter, false);
		}

		private delegate void SetBookmarkCallback(object returnValue);

		private void setBookmarkCallback(object returnValue)
		{
			// Player callbacks may arrive off the UI thread. The call is queued back onto the
			// form's thread before cApi is used.
			if ((InvokeRequired))
			{
				BeginInvoke(new SetBookmarkCallback(setBookmarkCallback), new object[] { returnValue });
				return;
			}

			ConnectivityApi.PlayerReturnValueEventArgs rValue = (ConnectivityApi.PlayerReturnValueEventArgs)returnValue;

			// The player's reply carries the bookmark id in Parameter and the captured playback
			// position. Both are passed on to create a bookmark annotation.
			cApi.CreateBookmarkAnnotation(createBookmarkAnnotationCallback, (Int32)rValue.Parameter, rValue.Position, null);
		}

		private void deleteSubtitleAnnotationsCallback(object returnValue)
		{
			// A delete failure is only logged. The chain still goes on to add the new list.
			var th = ((ConnectivityApi.AnnotationOperationEventArgs)returnValue).Error;
			if (th != TError.Success)
			{
				LoggerClient.Log.LogError((string)(logIdPrefix + "_error"), "Error deleteSubtitleAnnotationsCallback this.cApi.DeleteAnnotations");
			}

			// Second step of SetSubtitleAnnotations. With an empty list there is nothing to add,
			// so listeners are notified and the opening popup is removed here instead of after the
			// add.
			if (subtitleAnnotationsList.Count == 0)
			{
				OnAnnotationsUpdated?.Invoke();

				OpeningPopupRemove();
				return;
			}

			cApi.AddAnnotations(addAnnotationsCallback, subtitleAnnotationsList);
		}

		private void getSubtitleAnnotationsCallback(object returnValue)
		{
			try
			{
				// The callback result is expected to be a list of player annotations. A cast
				// failure or a listener exception is caught and logged at information level.
				var ann = (System.Collections.Generic.List<IPlayerAnnotation>)returnValue;
				if ((OnAnnotationListComplete != null))
					OnAnnotationListComplete?.Invoke(ann);
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogInformation(LogIdPrefix, "getSubtitleAnnotationsCallback() Exception: " + ex.ToString());
			}
		}

		private void playerSetPositionAndPlayCallback(object returnValue)
		{
			// Second step of PlayerPlay. The position request must succeed before the start
			// request is sent; on failure, a player error is reported and playback is not started.
			var error = (TError)returnValue;
			if (error != TError.Success)
			{
				errorFound(StudentApplication.Class.ErrorType.PlayerSetPosition, null);
				return;
			}

			cApi.PlayerStart(playerStartCallback);
		}

		public void SetSubtitleAnnotations(List<NCommon.IPlayerAnnotation> a_Annotations)
		{
			// The list is kept in a field because it is needed only after the asynchronous delete
			// has finished, in deleteSubtitleAnnotationsCallback.
			subtitleAnnotationsList = a_Annotations;
			var AnnotationType = new List<NCommon.TAnnotationType>();
			AnnotationType.Add(NCommon.TAnnotationType.ImageAnnotation);
			AnnotationType.Add(NCommon.TAnnotationType.TextAnnotation);
			AnnotationType.Add(NCommon.TAnnotationType.SceneAnnotation);
			// Image, text and scene annotations are cleared first. QuerySubtitleAnnotations reads
			// back only scene and text annotations.
			cApi.DeleteAnnotations(deleteSubtitleAnnotationsCallback, AnnotationType);
		}

		public void QuerySubtitleAnnotations()
		{
			cApi.GetAnnotationsByType(getSubtitleAnnotationsCallback, new TAnnotationType[] { TAnnotationType.SceneAnnotation, TAnnotationType.TextAnnotation });
		}

		public void PlayerPlay(long a_StartPosition)
		{
			// Starting playback is a two-step chain: set position, then start from
			// playerSetPositionAndPlayCallback.
			cApi.PlayerSetPosition(playerSetPositionAndPlayCallback, a_StartPosition);
		}

		public void PlayerStop()
		{
			cApi.PlayerStop(playerStopCallback);
		}

		private static string GetApplicationInstanceID(Assembly Entry)
		{
			// Grants file and unmanaged-code permissions for reading the type library GUID. The
			// assert is reverted before returning.
			var oPermissionSet = new PermissionSet(PermissionState.None);
			oPermissionSet.AddPermission(new FileIOPermission(PermissionState.Unrestricted));
			oPermissionSet.AddPermission(new SecurityPermission(SecurityPermissionFlag.UnmanagedCode));
			oPermissionSet.Assert();

			Guid LibIDGuid = Marshal.GetTypeLibGuidForAssembly(Entry);
			string AppVersion = Entry.GetName().Version.ToString();
			string[] vers = AppVersion.Split('.');

			PermissionSet.RevertAssert();
			return LibIDGuid.ToString() + vers[0] + "." + vers[1];
		}

		/// <summary>
		/// Application's main entry point
		/// </summary>
		[STAThread()]
		private static int Main(string[] args)
		{
			// Logs the process id and the arguments joined with ';' before anything else runs.
			int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
			LoggerClient.Log.LogInformation(LogIdPrefix, string.Format("Main() called  pid={0} args=", pid) + string.Join(";", args));
			var applicationBase = new StudentApplicationBase(args);
			applicationBase.UnhandledException += applicationBase_UnhandledException;
			try
			{
				// The application base runs the message loop. Any exception escaping it is logged
				// and rethrown, so the process ends with that exception instead of returning 0.
				applicationBase.Run(args);
			}
			catch
			{
				LoggerClient.Log.LogInformation(LogIdPrefix, "Main exiting with unhandled error");
				throw;
			}

			LoggerClient.Log.LogInformation(LogIdPrefix, "Main exiting on value 0");
			return 0;
		}

		private static void LogPanicException(string logMessage, Exception ex)
		{
			LoggerClient.Log.LogError(logPrefixPanic, logMessage + ": " + ex.Message + "\r\n" + ex.StackTrace);
		}

		private static void applicationBase_UnhandledException(object sender, Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventArgs e)
		{
			// Logs the exception and one level of inner exception, then rethrows so the failure is
			// not swallowed.
			LogPanicException("Application base, unhandled exception:", e.Exception);
			if (e.Exception.InnerException != null)
				LogPanicException("Application base, unhandled inner exception:", e.Exception.InnerException);

			throw e.Exception;
		}

		public void LoadFile(string fileName)
		{
			try
			{
				// A null name throws here and ends in the catch below, so the load is only logged.
				fileName = fileName.Trim();
				if (fileName != null)
				{
					// Text and ".stxt" files go to text-to-speech only when that module is
					// present. OpenTextAsSpeech is called only after both checks pass. If it
					// returns false, the file falls back to the player like any other file.
					if ((fileName.ToLowerInvariant().EndsWith(".txt") || fileName.ToLowerInvariant().EndsWith(".stxt")) && InThisModule(moduleFeatureTypes.TextToSpeech) && OpenTextAsSpeech(fileName))
					{
					}
					else
						action_SetPlayerFile(fileName);
				}
			}
			catch (Exception e)
			{
				LoggerClient.Log.LogInformation(LogIdPrefix, "LoadFile: " + e.ToString());
			}
		}

		private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			LogPanicException("Application thread, unhandled exception:", e.Exception);
			if (e.Exception.InnerException != null)
				LogPanicException("Application thread, unhandled inner exception:", e.Exception.InnerException);
			throw e.Exception;
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Unlike the other two panic handlers, this one does not rethrow.
			var ex = e.ExceptionObject as Exception;

			LogPanicException("Current domain, unhandled exception:", ex);

			// Assembly load failures also log the missing file name and the fusion log to help
			// trace the missing dependency.
			var fe = ex as FileNotFoundException;
			if (fe != null)
			{
				LoggerClient.Log.LogInformation(logPrefixPanic, "Student.exe: file \"" + fe.FileName + "\" not found! More info at " + fe.FusionLog);
			}
		}

		private static ArgumentType fixedArgument(string argument)
		{
			var retValue = ArgumentType.None;
			// Matching is case-insensitive by prefix, against the table entries as stored. The
			// first entry that matches wins, so table order decides between overlapping prefixes.
			argument = argument.ToUpperInvariant();
			for (int index = 0; index < fixedArgumentTable.Length; index++)
			{
				if ((argument.StartsWith(fixedArgumentTable[index])))
				{
					// Table index 0 maps to enum value 1, which leaves the zero value for
					// ArgumentType.None when nothing matches.
					retValue = (ArgumentType)index + 1;
					break;
				}
			}

			return retValue;
		}

		private static string getArgumentValue(string argument)
		{
			string retVal = null;
			// The value is the text after the last '='. "A=B=C" gives "C", "A=" gives an empty
			// string, and an argument without '=' gives null.
			int index = argument.LastIndexOf('=');
			if (index != -1 && argument.Length > index)
			{
				retVal = argument.Substring(index + 1);
			}

			return retVal;
		}

		private static object readRegistry(string regPath, RegistryKey registryKey, string keyName, object keyDefaultValue)
		{
			RegistryKey settingsSubkey;
			object retVal = null;
			try
			{
				// The subkey is opened read-only. A missing subkey falls back to the default
				// value.
				settingsSubkey = registryKey.OpenSubKey(regPath, false);
				if (settingsSubkey != null)
				{
					retVal = settingsSubkey.GetValue(keyName, keyDefaultValue);
					LoggerClient.Log.LogInformation(LogIdPrefix, "readRegistry: " + keyName + " default value would be " + keyDefaultValue.ToString());
					LoggerClient.Log.LogInformation(LogIdPrefix, "readRegistry: " + keyName + " = " + retVal.ToString());
					settingsSubkey.Close();
				}
				else
				{
					LoggerClient.Log.LogInformation(LogIdPrefix, "readRegistry: " + keyName + " settingsSubkey == null");
					retVal = keyDefaultValue;
					LoggerClient.Log.LogInformation(LogIdPrefix, "readRegistry: " + keyName + " default value would be " + retVal.ToString());
				}

				// The root key passed in is closed here as well, so callers must not use it again
				// afterwards.
				registryKey.Close();
			}
			catch (Exception)
			{
			}

			// Exceptions are swallowed. The result is whatever had been assigned by then, which is
			// null if opening the subkey failed.
			return retVal;
		}

		private static DirectoryInfo testLogPath(string logPath)
		{
			DirectoryInfo retVal;
			try
			{
				retVal = null;
				// Returns a DirectoryInfo only when this call created the directory. It returns
				// null when the directory already existed, and creation errors propagate to the
				// caller.
				if (!Directory.Exists(logPath))
					retVal = Directory.CreateDirectory(logPath);
			}
			catch
			{
				throw;
			}

			return retVal;
		}

		private static void systemQuery(string logString, string device)
		{
			try
			{
				// The device name is appended directly to a WMI query. Each returned instance has
				// its local properties logged one per line, with a null value logged as an empty
				// string.
				var Searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM " + device);
				if ((Searcher != null))
				{
					LoggerClient.Log.LogInformation(logString, device + " WMI class:");
					foreach (System.Management.ManagementObject item in Searcher.Get())
					{
						foreach (System.Management.PropertyData property in item.Properties)
						{
							if (property.IsLocal)
								LoggerClient.Log.LogInformation(logString, " " + property.Name + ":" + (property.Value != null ? property.Value.ToString() : ""));
						}
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Function returns Student supported OS version.
		/// </summary>
		/// <returns><see cref="SupportedOSVersionType"/> Supported Windows OS version. If OS is not supported returns SupportedOSVersionType.none.</returns>
		private static SupportedOSVersionType SupportedOSVersion()
		{
			// Maps exact major.minor pairs: 5.1, 6.0, 6.1 and 6.2. Any other platform or version,
			// including 5.0 or 10.0, returns none.
			var ret_val = SupportedOSVersionType.none;
			OperatingSystem os_Info = System.Environment.OSVersion;
			switch (os_Info.Platform)
			{
				case PlatformID.Win32NT:
				{
					switch (os_Info.Version.Major)
					{
						case 5:
						{
							switch (os_Info.Version.Minor)
							{
								case 1:
								{
									// Student supports Windows version Windows XP 5.1 build
									ret_val = SupportedOSVersionType.XP;
									break;
								}
							}
							break;
						}

						case 6:
						{
							switch (os_Info.Version.Minor)
							{
								case 0:
								{
									// Student supports Windows version Windows Vista 6.0 build
									ret_val = SupportedOSVersionType.Vista;
									break;
								}
								case 1:
								{
									// Student supports Windows version Windows 7 6.1 build
									ret_val = SupportedOSVersionType.Windows7;
									break;
								}
								case 2:
								{
									// Student supports Windows version Windows 8 6.2 build
									ret_val = SupportedOSVersionType.Windows8;
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}

			return ret_val;
		}

		/// <summary>
		/// Function determines which platform/version we are running on and
		/// compares it to the list of OS versions that Student supports.
		/// </summary>
		/// <returns>True if OS is in the list. False otherwise.</returns>
		private static bool SupportedOS()
		{
			// Accepts 5.0 to 5.2, every 6.x and the Unix platform. A major version of 10 matches
			// no case here and yields false.
			bool retVal = false;
			OperatingSystem os_Info = System.Environment.OSVersion;

			switch (os_Info.Platform)
			{
				case PlatformID.Win32Windows:
				{
					// Student does not support Windows 95, 98 or Me
					break;
				}

				case PlatformID.Win32NT:
				{
					switch (os_Info.Version.Major)
					{
						case 3:
						{
							// Student does not support Windows NT 3.x
							break;
						}

						case 4:
						{
							// Student does not support Windows NT 4.x
							break;
						}

						case 5:
						{
							switch (os_Info.Version.Minor)
							{
								case 0:
								{
									// Student supports Windows version Windows 2000 5.0
									retVal = true;
									break;
								}
								case 1:
								{
									// Student supports Windows version Windows XP 5.1
									retVal = true;
									break;
								}
								case 2:
								{
									// Student supports Windows version Windows 2003 5.2
									retVal = true;
									break;
								}
							}
							break;
						}

						case 6:
						{
							// Student supports all Windows 6.x versions (Vista and later)
							retVal = true;
							break;
						}
					}
					break;
				}

				case PlatformID.Unix:
				{
					// Mono's platform on Linux: Student runs on it as on a supported Windows
					retVal = true;
					break;
				}

				case PlatformID.WinCE:
				{
					// Student does not support Windows CE versions
					break;
				}

				case PlatformID.Win32S:
				{
					// Student does not support Windows 3.1 versions
					break;
				}
			}

			return retVal;
		}

		private static void writeToWindowsEventLog(string registryPath, string eventStr)
		{
			string sSource = null;
			string sLog = Brand.Brand.ApplicationName;
			// by default we won't write to the event log
			sLog = null;
			const string defaultEventLogEventSource = "Application";

			try
			{
				sSource = (string)readRegistry(registryPath, Registry.LocalMachine, "Event Source", sLog);
			}
			catch
			{
				throw;
			}

			if (sSource == null)
				return;

			try
			{
				if (!EventLog.SourceExists(sSource))
				{
					// An unknown source is registered under the Application log before the entry
					// is written.
					EventLog.CreateEventSource(sSource, defaultEventLogEventSource);
				}

				EventLog Log = new EventLog() { Source = sSource };
				Log.WriteEntry(eventStr, EventLogEntryType.Information);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Function determines if there is a previous Student running.
		/// If there is previous Student running we try to pass parameters
		/// to the existing instance.
		/// </summary>
		private static int parameterPassing(string startupLogString, MainParameters mParams)
		{
			int retValue = (int)Platform.eSuccess;
			IntPtr oldWindow;
			Process process;
			// found is true only when the window came from the process's MainWindowHandle. The
			// handle may still be non-zero through the title search when found is false.
			bool found = GetPreviousInstance(out oldWindow, out process);
			if (oldWindow != IntPtr.Zero || process != null)
			{
				LoggerClient.Log.LogInformation(startupLogString, " Main/parameterPassing Application instance exits.");
			}
			else
			{
				// No earlier instance: this process carries on starting normally.
				return (int)Platform.eSuccess;
			}

			// Options are checked in order, and each later one overwrites the return value. A kill
			// followed by a replace returns success; a file to pass returns previous instance.
			if (mParams.KillInstance) // Option to close the existing application
			{
				LoggerClient.Log.LogInformation(startupLogString, "Sending WM_MY_KILLAPPMESSAGE to existing application.");
				// Logout from the existing instance
				if (found)
					SendMessage(oldWindow, MainForm.WM_MY_KILLAPPMESSAGE, IntPtr.Zero, IntPtr.Zero);
				else if (process != null)
					process.Kill();

				retValue = (int)Platform.ePreviousInstance;
			}

			if (mParams.ReplaceInstance) // OPTION TO LOGOUT AND REPLACE
			{
				if (process != null)
				{
					// Wait for the logout to be finished
					if (found)
					{
						DateTime now = DateTime.Now;
						// Polls every 100 ms for up to 15 seconds for the old process to exit. The
						// wait happens only when its window was found through MainWindowHandle.
						while (!process.HasExited && (DateTime.Now - now).TotalMilliseconds < 15000)
						{
							Thread.Sleep(100);
						}

						if (!process.HasExited)
							LoggerClient.Log.LogInformation(LogIdPrefix, "Was not able to shut down previous process. We might have a problem!");
					}
				}

				retValue = (int)Platform.eSuccess;
			}

			if (mParams.ArgumentFile.Length > 0) // OPTION TO PASS FILENAME TO PREV. PROCESS
			{
				LoggerClient.Log.LogInformation(LogIdPrefix, "Student: Passing file as a parameter to existing instance: " + mParams.ArgumentFile.ToString());
				// The path is sent as UTF-16 bytes with no terminator. An 8-character path gives
				// 16 bytes, so the receiver must rely on cbData.
				int length = Encoding.Unicode.GetByteCount(mParams.ArgumentFile.ToString());
				byte[] srcData = Encoding.Unicode.GetBytes(mParams.ArgumentFile.ToString());
				IntPtr pWS = Marshal.AllocCoTaskMem(length);
				Marshal.Copy(srcData, 0, pWS, length);
				COPYDATASTRUCT copydata;
				copydata = default(COPYDATASTRUCT);
				copydata.dwData = IDDWDATA_OPENFILE;
				copydata.cbData = length;
				copydata.lpData = pWS;
				LoggerClient.Log.LogInformation((string)(startupLogString + "_startup"), "Sending data to existing application: \"" + mParams.ArgumentFile?.ToString() + "\"");
				// SendMessage blocks until the other window has handled WM_COPYDATA, so freeing
				// the buffer right after the call is in order.
				MainForm.SendMessage(oldWindow, WM_COPYDATA, IntPtr.Zero, ref copydata);
				Marshal.FreeCoTaskMem(pWS);

				retValue = (int)Platform.ePreviousInstance;
			}

			return retValue;
		}

		/// <summary>
		/// Checks whether another Student instance is already running.
		/// </summary>
		/// <returns>True if more than one instance was found.</returns>
		private static bool activatePrevInstance()
		{
			bool ret_val = false;
			// All processed running
			Process[] p_List;

			int instance_found = 0;
			try
			{
				// Counts same-named processes that have NCommon.dll loaded, this process included.
				// More than one such process means another instance is running.
				p_List = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
				foreach (Process p in p_List)
				{
					for (int x = 0; x < p.Modules.Count; x++)
					{
						if (p.Modules[x].ModuleName.Equals("NCommon.dll"))
						{
							instance_found++;
							break;
						}
					}
				}

				if (instance_found > 1)
				{
					ret_val = true;
				}
			}
			catch
			{
			}

			return ret_val;
		}

		/// <summary>
		/// Function determines if there is an existing running Student instance for this user
		/// </summary>
		private static bool isSameUser()
		{
			int iIndex = 0;
			bool bUserMatchup;
			bUserMatchup = false;
			Process MyProcess = Process.GetCurrentProcess();
			Process[] processes = Process.GetProcessesByName(MyProcess.ProcessName);
			if (processes.Length > 1)
			{
				// Skip this process and compare against the first other instance
				while (iIndex < processes.Length && processes[iIndex].Id == MyProcess.Id)
				{
					iIndex++;
				}

				IntPtr token1 = (IntPtr)0;
				IntPtr token2 = (IntPtr)0;
				OpenProcessToken(MyProcess.Handle, 8, ref token2);
				OpenProcessToken(processes[iIndex].Handle, 8, ref token1);

				WindowsIdentity tokenUser1 = new WindowsIdentity(token2);
				WindowsIdentity tokenUser2 = new WindowsIdentity(token1);

				// The two processes match when the account names on their tokens are equal.
				if (tokenUser1.Name.Equals(tokenUser2.Name))
					bUserMatchup = true;
			}

			return bUserMatchup;
		}

		/// <summary>
		/// Asks a previous client instance to show up. The window handle is searched
		/// first via MainWindowHandle and then via window title name.
		/// If the process exists and doesn't respond then Process.Kill() is used.
		/// </summary>
		private static void tellPreviousInstanceToShowUp()
		{
			GetPreviousInstance(out var previousWindow, out var process);
			if (previousWindow != IntPtr.Zero)
			{
				LoggerClient.Log.LogInformation(LogIdPrefix, "Student: Sending info to previous instance to show up...");
				// A non-zero reply from the earlier instance is logged as a failure.
				int returnValue = SendMessage(previousWindow, WM_MY_SHOWAPPMESSAGE, IntPtr.Zero, IntPtr.Zero);
				if (returnValue != 0)
				{
					LoggerClient.Log.LogError(LogIdPrefix, "Student: Sending info to previous instance failed! ");
				}
			}
			else
			{
				LoggerClient.Log.LogError(LogIdPrefix, "Student: Sending info to previous instance failed! ----> Previous window handle NOT found");
			}

			// Independently of the message, an earlier instance that no longer responds is
			// terminated, and a kill failure is only logged.
			if (process != null && !process.Responding)
			{
				LoggerClient.Log.LogError(LogIdPrefix, "Student: previous instance is not responding -> forcefully kill it");
				try
				{
					process.Kill();
				}
				catch (Exception ex)
				{
					LoggerClient.Log.LogError(LogIdPrefix, "Student: failed to kill previous instance, exception " + ex);
				}
			}
		}

		/// <summary>
		/// Function tries to find previous client instance with GetProcessByName() API and
		/// by using windows title name. 
		/// </summary>
		/// <param name="windowHandle">If client window is found this variable holds its window handle, otherwise zero</param>
		/// <param name="process">If previous instance is found this variable can be used to send kill message to this process</param>
		/// <returns>True if the window was found by MainWindowHandle.</returns>
		private static bool GetPreviousInstance(out IntPtr windowHandle, out Process process)
		{
			bool retVal = false;
			windowHandle = IntPtr.Zero;
			process = null;
			IntPtr foundHandle = IntPtr.Zero;

			Process current = Process.GetCurrentProcess();

			foreach (Process p in Process.GetProcessesByName(current.ProcessName))
			{
				// Find process id that does not equal to this process id and exe name matches to current application
				if (p.Id != current.Id && current.MainModule.FileName.ToUpperInvariant().Equals(GetMainModuleFileName(p)?.ToUpperInvariant()))
				{
					if (p.MainWindowHandle == IntPtr.Zero)
					{
						// if GEtProcessByName does not found window handle then try to find it by title
						foundHandle = FindWindow(null, Brand.Brand.ApplicationName);
					}
					else
					{
						// Found window by MainWindowHandle
						foundHandle = p.MainWindowHandle;
						retVal = true;
					}

					process = p;
					windowHandle = foundHandle;
					LoggerClient.Log.LogInformation(LogIdPrefix, "Student: Previous instance window handle found. ProcessID = " + p.Id);
					break;
				}
			}

			return retVal;
		}

		private static string GetMainModuleFileName(Process p)
		{
			try
			{
				return p.MainModule.FileName;
			}
			catch (Win32Exception)
			{
				return null;
			}
		}

		private void menuChangeServer_Click(object sender, EventArgs e)
		{
			// In lite connection mode, the user enters a server or IP, and a reconnect happens
			// only when it differs from the current server.
			if (uiData.LiteConnectionModeEnabled)
			{
				string newServerOrIP = "";
				if (liteConnectionQueryWindowShow(ref newServerOrIP))
				{
					if ((readServer() != newServerOrIP))
					{
						ReConnect(newServerOrIP);
					}
				}
			}
			else
			{
				queryWindowShow(QueryWindowType.ServerChange);
			}
		}

		private void timerStartup_Tick(object sender, EventArgs e)
		{
			// One-shot timer: disabled at once, then the form is repainted.
			timerStartup.Enabled = false;
			Invalidate();
		}

		private void timerTest_Tick(object sender, EventArgs e)
		{
			timerTest.Enabled = false;
			// Widens the screen transfer window by one pixel and restores the old width at once.
			// This forces resize handling with no net change in size.
			int current = screenTransferWin.Width;
			screenTransferWin.Width = current + 1;
			screenTransferWin.Width = current;
		}

		private delegate void FloatingLicenseCallback(STM.Events.LicenseReply e);

		private void cApi_ConnectivityEventsLicense(STM.Events.LicenseReply e)
		{
			// License replies can arrive off the UI thread and are re-queued onto the form's
			// thread.
			if (InvokeRequired)
			{
				BeginInvoke(new FloatingLicenseCallback(cApi_ConnectivityEventsLicense), e);
				return;
			}

			// Success clears the stored license error. Refusal and error results store the result
			// as an STM property and return before the action is handled. Other results go
			// straight to the action switch.
			switch (e.Result)
			{
				case Pridelio.Licensing.ServerClientCommon.Result.Success:
				{
					cApi.RemoveMyStmProperty(STM.Names.License._Error.ToString());
					break;
				}

				case Pridelio.Licensing.ServerClientCommon.Result.Refuse:
				case Pridelio.Licensing.ServerClientCommon.Result.NotActivatedAnyModules:
				case Pridelio.Licensing.ServerClientCommon.Result.InternalError:
				{
					cApi.SetMyStmProperty(STM.Names.License._Error.ToString(), e.Result);
					return;
				}
			}

			switch (e.Action)
			{
				case Pridelio.Licensing.ServerClientCommon.Command.Lease:
				{
					// The About text shows the license name and the license user on two lines, and
					// it is pushed to an open About window at once.
					aboutLicenseText = e.License.LicenseName + "\n" + e.License.LicenseUser;
					if ((aboutWindowControl != null))
					{
						aboutWindowControl.SetPropertyText(AboutWindowControlType.LicenseText, aboutLicenseText);
					}

					// A granted lease moves this client into the classroom that was requested.
					ClassRoomChange(classroomChange_Classroom);
					break;
				}

				case Pridelio.Licensing.ServerClientCommon.Command.Release:
				{
					aboutLicenseText = "";
					if ((aboutWindowControl != null))
					{
						aboutWindowControl.SetPropertyText(AboutWindowControlType.LicenseText, aboutLicenseText);
					}

					// After a release, the client returns to the corridor context unless it is
					// already there.
					if ((cApi != null) && !cApi.IsCurrentContext(GetCorridorName()))
					{
						ClassRoomChange(GetCorridorName());
					}
					break;
				}
			}
		}

		private void licLeaseLicense()
		{
			// The instance name gets "_" and the postfix when a postfix is set. For example, a
			// name "N" with postfix "2" gives "N_2".
			string licensingInstanceName = Brand.Brand.LicenseInstanceName + (uiData.Postfix != null ? "_" + uiData.Postfix : uiData.Empty);
			LoggerClient.Log.LogInformation((string)LogIdPrefix, "Leasing license for " + licensingInstanceName + " " + classroomChange_ProductID + "...");
			var licenseProductCode = GetProductCode((GUICommon.Enums.ProductID)classroomChange_ProductID);
			cApi.LicenseLease(licenseProductCode, licensingInstanceName);
		}

		private void licReleaseLicense()
		{
			LoggerClient.Log.LogInformation((string)LogIdPrefix, "Releasing license...");
			// The product code comes from the same classroomChange_ProductID as the lease. The
			// release matches the lease only while that id is unchanged.
			var licenseProductCode = GetProductCode((GUICommon.Enums.ProductID)classroomChange_ProductID);
			cApi.LicenseRelease(licenseProductCode);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using NCommon;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;

using Log = Logger.LoggerClient.Log;

namespace StudentApplication
{
	/// <summary>
	/// The handlers of the state paths initializeStateManager hooks: each passes a change of the
	/// student's own user, his session or his classroom on to the user interface.
	/// </summary>
	public partial class StateManagerApi
	{
		#region Filters and values

		/// <summary>
		/// A change of the student's own user; logged, and false for other users.
		/// </summary>
		private bool isMine(string handler, IUser user, StateOperation operation)
		{
			Log.LogInformation(logIdPrefix + "_event", " <--" + handler + " operation:" + operation.ToString());
			if (myUser == null)
			{
				Log.LogInformation(logIdPrefix + "_event", "My user is null!");
				return false;
			}
			if (user == null || !user.Equals(myUser))
			{
				Log.LogInformation(logIdPrefix + "_event", "Not me!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// A change of the student's own session.
		/// </summary>
		private bool isMySession(string handler, ISession session, StateOperation operation)
		{
			Log.LogInformation(logIdPrefix + "_event", " <--" + handler + " operation:" + operation.ToString());
			if (mySession == null || session == null || !session.Equals(mySession))
			{
				Log.LogInformation(logIdPrefix + "_event", "Not my session!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// A change of the student's own classroom.
		/// </summary>
		private bool isMyClassroom(string handler, IClassRoom classroom, StateOperation operation)
		{
			Log.LogInformation(logIdPrefix + "_event", " <--" + handler + " operation:" + operation.ToString());
			if (myClassroom == null || classroom == null || !classroom.Equals(myClassroom))
			{
				Log.LogInformation(logIdPrefix + "_event", "Not my classroom!");
				return false;
			}
			return true;
		}

		private static object valueOf(IStateList stateList)
		{
			return stateList != null ? stateList.Value : null;
		}

		private static bool boolOf(IStateList stateList)
		{
			object value = valueOf(stateList);
			return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		private static int intOf(IStateList stateList)
		{
			object value = valueOf(stateList);
			return value != null ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
		}

		private static string stringOf(IStateList stateList)
		{
			object value = valueOf(stateList);
			return value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
		}

		private void notify(UserInterfaceEvent type, bool value)
		{
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(type, value));
		}

		private void notify(UserInterfaceEvent type, int value)
		{
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(type, value));
		}

		private void notify(UserInterfaceEvent type, string value)
		{
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(type, value));
		}

		#endregion

		#region The student's user

		/// <summary>
		/// The student's screen or voice is shown to the class (screen transfer, VoipShare): the
		/// model student sign is on while either is set.
		/// </summary>
		private void ModelStudentUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("ModelStudentUserPropertyChanged", user, operation))
				return;
			if (operation == StateOperation.Add)
				notify(UserInterfaceEvent.ModelStudent, true);
			else if (operation == StateOperation.Remove)
				notify(UserInterfaceEvent.ModelStudent, false);
		}

		private void MixerMonitorInputPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("MixerMonitorInputPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.MixerMonitorInput, intOf(stateList));
		}

		private void LockKeyboardUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("LockKeyboardUserPropertyChanged", user, operation))
				return;
			bool locked = operation == StateOperation.Add && boolOf(stateList);
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(locked ? UserInterfaceEvent.LockKeyboard : UserInterfaceEvent.UnlockKeyboard));
		}

		private void LockMouseUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("LockMouseUserPropertyChanged", user, operation))
				return;
			bool locked = operation == StateOperation.Add && boolOf(stateList);
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(locked ? UserInterfaceEvent.LockMouse : UserInterfaceEvent.UnlockMouse));
		}

		private void LockScreenUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("LockScreenUserPropertyChanged", user, operation))
				return;
			bool locked = operation == StateOperation.Add && boolOf(stateList);
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(locked ? UserInterfaceEvent.LockScreen : UserInterfaceEvent.UnLockScreen));
		}

		/// <summary>
		/// A device the tutor locks (Workstation/LockDevice/&lt;device&gt;): its driver is disabled
		/// while the property stands and enabled when it goes.
		/// </summary>
		private void DriverStateChangeUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("DriverStateChangeUserPropertyChanged", user, operation))
				return;
			string device = stringOf(stateList);
			if (string.IsNullOrEmpty(device) && name != null)
				device = name.Substring(name.LastIndexOf('/') + 1);
			if (operation == StateOperation.Add)
				UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.DisableDriver, device));
			else if (operation == StateOperation.Remove)
				UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.EnableDriver, device));
		}

		private void LockVoiceInsertUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("LockVoiceInsertUserPropertyChanged", user, operation))
				return;
			bool locked = operation == StateOperation.Add && boolOf(stateList);
			UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(locked ? UserInterfaceEvent.LockVoiceInsert : UserInterfaceEvent.UnLockVoiceInsert));
		}

		/// <summary>
		/// The tutor asks the student to answer (a test of the connection).
		/// </summary>
		private void TestResponseUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("TestResponseUserPropertyChanged", user, operation) && operation == StateOperation.Add && intOf(stateList) != 0)
				UserInterfaceNotifyEvents(new UserInterfaceNotifyEventArgs(UserInterfaceEvent.TestResponse));
		}

		private void ChatOpenUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ChatOpenUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.UIChat, boolOf(stateList));
		}

		private void MixerMicrophoneRecordingVolumePropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("MixerMicrophoneRecordingVolumePropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.MixerRecordingVolume, intOf(stateList));
		}

		private void MixerWaveOutMixRecordingVolumePropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("MixerWaveOutMixRecordingVolumePropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.MixerWaveOutMixRecordingVolume, intOf(stateList));
		}

		private void FollowStatusUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("FollowStatusUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.FollowStatusChanged, intOf(stateList));
		}

		/// <summary>
		/// The tutor starts or stops a service on the student's computer; the value names it.
		/// </summary>
		private void ServiceControlStartUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ServiceControlStartUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ServiceControlStarted, stringOf(stateList));
		}

		private void ServiceControlStopUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ServiceControlStopUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ServiceControlStopped, stringOf(stateList));
		}

		/// <summary>
		/// The tutor records the student's voice call: the player records both tracks while the
		/// property is set.
		/// </summary>
		private void ActionRecordVoipUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("ActionRecordVoipUserPropertyChanged", user, operation))
				return;
			bool record = operation == StateOperation.Add && boolOf(stateList);
			TError error = EventCall(record ? TEventCall.EEventCallStartBothThreadRecording : TEventCall.EEventCallStopBothThreadRecording, 0);
			if (error != TError.ENoError)
				Log.LogError(logIdPrefix + "_error", "ActionRecordVoipUserPropertyChanged: " + error.ToString());
		}

		private void ActionPhoneSystemMonitorModeChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("ActionPhoneSystemMonitorModeChanged", user, operation))
				return;
			notify(UserInterfaceEvent.PhoneSystemMonitorMode, operation == StateOperation.Add ? intOf(stateList) : 0);
		}

		private void TelephoneAutoAnswerChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("TelephoneAutoAnswerChanged", user, operation))
				notify(UserInterfaceEvent.TelephoneAutoAnswer, operation == StateOperation.Add && boolOf(stateList));
		}

		/// <summary>
		/// The tutor records the student's screen while the property is set; the recording is
		/// saved when the tutor collects it, and dropped when the property goes.
		/// </summary>
		private void RecordScreenChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("RecordScreenChanged", user, operation))
				return;
			if (operation == StateOperation.Add && boolOf(stateList))
				StartScreenRecording(Path.Combine(Path.GetTempPath(), "StudentScreenRecording.mp4"));
			else if (operation == StateOperation.Remove)
				CancelScreenRecording();
		}

		private void ShareNameClassroomPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ShareNameClassroomPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ShareNameClassroomChanged, stringOf(stateList));
		}

		private void ShareNameSessionPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ShareNameSessionPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ShareNameSessionChanged, stringOf(stateList));
		}

		private void ShareNameUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ShareNameUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ShareNameUserChanged, stringOf(stateList));
		}

		private void PlayerCollectCommandPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("PlayerCollectCommandPropertyChanged", user, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.PlayerCollectCommand, intOf(stateList));
		}

		private void ClassroomNameIWantToJoinPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("ClassroomNameIWantToJoinPropertyChanged", user, operation))
				notify(UserInterfaceEvent.ClassroomNameIWantToJoinPropertyChanged, stringOf(stateList));
		}

		/// <summary>
		/// The role the state manager gives the student's user.
		/// </summary>
		private void UserTypeUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("UserTypeUserPropertyChanged", user, operation) && operation == StateOperation.Add)
				myUserType = (UserType)intOf(stateList);
		}

		/// <summary>
		/// The parts of the window the tutor locks (a UserInterfaceData.GUIControlType mask).
		/// </summary>
		private void PlayerLockedUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (isMine("PlayerLockedUserPropertyChanged", user, operation))
				notify(UserInterfaceEvent.PlayerLocked, operation == StateOperation.Add ? intOf(stateList) : 0);
		}

		/// <summary>
		/// A message the tutor leaves on the student's user for his message window.
		/// </summary>
		private void TutorMessageCommandUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("TutorMessageCommandUserPropertyChanged", user, operation) || operation != StateOperation.Add)
				return;
			object value = valueOf(stateList);
			if (value is GUICustomMessage.Message)
				UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.TutorMessage, myTutor, classroom, value));
		}

		/// <summary>
		/// The AP exam asks the student for his registration number, or closes that dialog.
		/// </summary>
		private void APExamIDRequestUserPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMine("APExamIDRequestUserPropertyChanged", user, operation) || operation != StateOperation.Add)
				return;
			UserMessageEvents(new UserInterfaceMessageEventArgs(UserInterfaceEvent.APExamIDRequestChanged, myTutor, classroom, valueOf(stateList)));
		}

		/// <summary>
		/// The tutor of the classroom names himself, or is gone.
		/// </summary>
		private void TutorClassroomPropertyChanged(IClassRoom classroom, IUser user, string name, IStateList stateList, StateOperation operation)
		{
			Log.LogInformation(logIdPrefix + "_event", " <--TutorClassroomPropertyChanged operation:" + operation.ToString());
			if (myClassroom == null || classroom == null || !classroom.Equals(myClassroom))
				return;
			if (operation == StateOperation.Add)
			{
				findAndInformAboutMyTutor();
			}
			else if (operation == StateOperation.Remove)
			{
				Tutor = null;
				notify(UserInterfaceEvent.Tutor, false);
			}
		}

		#endregion

		#region The student's session

		private void ActivityIdSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("ActivityIdSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ActivityId, intOf(stateList));
		}

		private void ActivityStateSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("ActivityStateSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ActivityState, intOf(stateList));
		}

		private void ActivityRecordModeSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("ActivityRecordModeSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ActivityRecordMode, intOf(stateList));
		}

		private void ChatEnabledSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("ChatEnabledSessionPropertyChanged", session, operation))
				notify(UserInterfaceEvent.SessionChatEnabled, operation == StateOperation.Add && boolOf(stateList));
		}

		private void LabelSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("LabelSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.Label, stringOf(stateList));
		}

		private void FolderSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("FolderSessionPropertyChanged", session, operation))
				notify(UserInterfaceEvent.Folder, operation == StateOperation.Add ? stringOf(stateList) : null);
		}

		private void PlayerFileFileInfoSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("PlayerFileFileInfoSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.PlayerFileFileInfo, stringOf(stateList));
		}

		private void SessionStateSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("SessionStateSessionPropertyChanged", session, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.SessionStateChanged, intOf(stateList));
		}

		private void UILockModeSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (isMySession("UILockModeSessionPropertyChanged", session, operation))
				notify(UserInterfaceEvent.UILockChanged, operation == StateOperation.Add ? intOf(stateList) : 0);
		}

		/// <summary>
		/// The seconds left of the session's activity; -1 when the timer is gone.
		/// </summary>
		private void ActivityTimerSessionPropertyChanged(IClassRoom classroom, ISession session, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMySession("ActivityTimerSessionPropertyChanged", session, operation))
				return;
			string seconds = operation == StateOperation.Add
				? Convert.ToDouble(valueOf(stateList), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)
				: "-1";
			notify(UserInterfaceEvent.ActivityTimerValue, seconds);
		}

		#endregion

		#region The student's classroom

		private void ChatEnabledClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("ChatEnabledClassroomPropertyChanged", classroom, operation))
				notify(UserInterfaceEvent.ChatEnabled, operation == StateOperation.Add && boolOf(stateList));
		}

		private void ModuleInfoClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("ModuleInfoClassroomPropertyChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ModuleInfoChanged, intOf(stateList));
		}

		private void ProductIdInfoClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("ProductIdInfoClassroomPropertyChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.ProductIdInfoChanged, intOf(stateList));
		}

		private void SoftwareUpdateFileAndPathPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("SoftwareUpdateFileAndPathPropertyChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.SoftwareUpdatePathChange, stringOf(stateList));
		}

		private void FeedbackEnabledClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("FeedbackEnabledClassroomPropertyChanged", classroom, operation))
				notify(UserInterfaceEvent.FeedbackEnabled, operation == StateOperation.Add && boolOf(stateList));
		}

		private void ScreenFullScreenClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("ScreenFullScreenClassroomPropertyChanged", classroom, operation))
				notify(UserInterfaceEvent.ScreenFullScreen, operation == StateOperation.Add && boolOf(stateList));
		}

		private void ScreenStayOnTopClassroomPropertyChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("ScreenStayOnTopClassroomPropertyChanged", classroom, operation))
				notify(UserInterfaceEvent.ScreenStayOnTop, operation == StateOperation.Add && boolOf(stateList));
		}

		/// <summary>
		/// The content keys the classroom hands out ("Pictures/Data", separated by ';'); they go
		/// to the player with the next file it opens.
		/// </summary>
		private void DRMKeyListUpdated(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMyClassroom("DRMKeyListUpdated", classroom, operation))
				return;
			object value = valueOf(stateList);
			if (operation != StateOperation.Add || value == null)
				classroomContentKeys = new string[0];
			else if (value is string[])
				classroomContentKeys = (string[])value;
			else
				classroomContentKeys = value.ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The sound settings the tutor gives the classroom: the device associations of the mixer.
		/// </summary>
		private void AudioSettingsChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (!isMyClassroom("AudioSettingsChanged", classroom, operation) || operation != StateOperation.Add)
				return;
			string associations = stringOf(stateList);
			if (!string.IsNullOrEmpty(associations))
				ImportMixerDeviceAssociations(associations);
		}

		private void TTSVoiceChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSVoiceChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSVoiceChanged, stringOf(stateList));
		}

		private void TTSSpeechRateChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSSpeechRateChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSRateChanged, intOf(stateList));
		}

		private void TTSBookmarksChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSBookmarksChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSBookmarkChanged, boolOf(stateList));
		}

		private void TTSSubtitlesChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSSubtitlesChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSSubtitlesChanged, boolOf(stateList));
		}

		private void TTSBeepChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSBeepChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSBeepChanged, boolOf(stateList));
		}

		private void TTSSilenceChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSSilenceChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSSilenceChanged, boolOf(stateList));
		}

		private void TTSSilenceLengthRatioChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("TTSSilenceLengthRatioChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.TTSSilenceRatioChanged, intOf(stateList));
		}

		private void PronounceClientFeatureChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("PronounceClientFeatureChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.PronounceClientFeature, intOf(stateList));
		}

		private void PronounceLicNameChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("PronounceLicNameChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.PronounceLicenseName, stringOf(stateList));
		}

		private void PronounceLicHolderChanged(IClassRoom classroom, IClassRoom item, string name, IStateList stateList, StateOperation operation)
		{
			if (isMyClassroom("PronounceLicHolderChanged", classroom, operation) && operation == StateOperation.Add)
				notify(UserInterfaceEvent.PronounceLicenseHolder, stringOf(stateList));
		}

		#endregion
	}
}

/*
 * Maps the user, session and classroom property enums to the path-style key strings used in STM
 * property bags and state lists, and reads, writes and removes those properties through
 * ICommonOperations, IUser, ISession and IClassRoom. Each enum value is the index of its key in
 * one array and of its CommonType tag in a parallel array, so every lookup is a plain array access
 * after a cast. Writes wrap a single key in a new PropertyBag and pass it to SetState or
 * RemoveState, except for a group of player keys that go through commonOperations.UserPropertyBag.
 * Change notifications are decoded by scanning a state list for the first known key whose
 * operation matches the one asked for. The get, set, remove and scan methods log failures under
 * the constructor's prefix and rethrow them, apart from one case in RemoveUserProperty that is
 * logged and swallowed.
 */
using System;
using System.Runtime.Remoting;
using System.Windows.Forms;
using STM;
using STM.OperationInterfaces;
using STM.Objects;
using NCommon;
using STM.Enums;

namespace StudentApplication
{
    /// <summary>
    /// Holds no STM objects of its own: every method takes them as arguments, so an instance
    /// carries only the log prefix and the lookup tables.
    /// </summary>
    public class CommonDataApi
	{
		#region STM DateBase defines
		#region Constants: User, Session and Classroom defines
		/// <summary>
		/// Key strings for property bags and state lists, some of them slash-separated paths. A key
		/// can serve more than one scope: is_hidden and Homework appear in the user, session and
		/// classroom tables, and moduleinfo in user and classroom, so which one is meant follows
		/// from the object or list the lookup is made on.
		/// </summary>
		private const string NONE_PROPERTY					= "none";
		/// <summary>
		/// Used as the starting player error text in InitializeUserProperties.
		/// </summary>
		private const string EMPTY_PROPERTY					= "";
		private const string FOLLOW_STATUS_PROPERTY			= "follow_status";
		private const string CLASSROOM_POSITION_PROPERTY	= "classroom_position";
		private const string HELP_STATUS_PROPERTY			= "help_status";
		private const string IS_HIDDEN_PROPERTY				= "is_hidden";
		private const string NAME_PROPERTY					= "name";
		private const string PLAYERSTATE_PROPERTY			= "player/state";
		private const string PLAYERPOSITION_PROPERTY		= "player/position";
		private const string PLAYERPROGRAMTRACKPLAYING		= "player/prgtrack";
		private const string PLAYERFILESTATE_PROPERTY		= "player/file/state";
		private const string PLAYERFILEFILEINFO_PROPERTY	= "player/file/fileinfo";
        private const string PLAYERFILEPOSTCOMMAND_PROPERTY	= "player/file/post_command";
        private const string PLAYERFILEOPENRETURNVALUE_PROPERTY = "player/file/open";
		private const string PLAYERERRORERRORCODE_PROPERTY	= "player/error/errorcode";
		private const string PLAYERERRORERRORTEXT_PROPERTY	= "player/error/errortext";
		private const string PLAYERCOLLECTCOMMAND_PROPERTY	= "player/collect/command";
		private const string PLAYERCOLLECTSTATUS_PROPERTY		= "player/collect/status";
		private const string PLAYERCOLLECTFILEINFO_PROPERTY	= "player/collect/fileinfo";
		private const string PLAYERCOLLECTSAVETYPE_PROPERTY	= "player/collect/savetype";
		private const string PLAYERCOLLECTSAVESTEREO_PROPERTY = "player/collect/separateasstereo";
		private const string MIXERMONITORINPUT_PROPERTY		= "mixer/monitor_input";
		private const string MIXERMSELECTEDRLINE_PROPERTY	= "mixer/selectedRline";
		private const string MIXERMICROPHONERVOLUME_PROPERTY		= "mixer/microphoneRvolume";
		private const string MIXERWAVEOUTMIXRVOLUME_PROPERTY		= "mixer/waveoutmixRvolume";
		private const string USERTYPE_PROPERTY				= "user_type";
		private const string VERSIONMAJOR_PROPERTY			= "version/major";
		private const string VERSIONMINOR_PROPERTY			= "version/minor";
		private const string VERSIONBUILD_PROPERTY			= "version/build";
		private const string LOCKKEYBOARD_PROPERTY			= "Workstation/LockKeyboard";
		private const string LOCKMOUSE_PROPERTY				= "Workstation/LockMouse";
		private const string LOCKSCREEN_PROPERTY			= "Workstation/LockScreen";
		private const string LOCKVOICEINSERT_PROPERTY		= "Workstation/LockVoiceInsert";
		private const string SERVICECONTROL_PROPERTY		= "Workstation/ServiceControl";
		private const string SERVICECONTROLSTART_PROPERTY	= "Workstation/ServiceControl/Start";
		private const string SERVICECONTROLSTOP_PROPERTY	= "Workstation/ServiceControl/Stop";
		private const string TEST_RESPONSE_PROPERTY			= "test/response";
		private const string ACTIVITY_ID_PROPERTY			= "activity_id";
		private const string ACTIVITY_STATE_PROPERTY		= "activity_state";
		private const string ACTIVITY_RECORD_MODE_PROPERTY	= "activity_record_mode";
		private const string CHAT_ENABLED_PROPERTY			= "chat_enabled";
		private const string LABEL_PROPERTY					= "label";
		private const string FOLDER_PROPERTY				= "folder";
		private const string PLAYER_LOCKED_PROPERTY			= "player_locked";
		private const string SESSIONSTATE_PROPERTY			= "SessionState";
		private const string TUTOR_PROPERTY					= "tutor";
		private const string MODULE_INFO					= "moduleinfo";
		private const string PRODUCT_ID_INFO				= "product_id";
		private const string SWUPDATE_PROPERTY				= "StudentUpdateFullname";
		private const string CLASSLAYOUTNAME_PROPERTY		= "class_layoutname";
		private const string FEEDBACK_ENABLED_PROPERTY		= "feedback_enabled";
		private const string USERINTERFACE_VISIBLE_PROPERTY	= "UserInterface/Visible";
		private const string USERINTERFACE_PLAYER_PROPERTY	= "UserInterface/Player";
		private const string USERINTERFACE_CHAT_PROPERTY	= "UserInterface/Chat";
		private const string USER_SELECTABLE_PROPERTY		= "classroom/selectable";
		private const string USER_WANTSCLASSROOM_PROPERTY	= "classroom/wantToJoin";
		private const string SCREENFULLSCREEN_PROPERTY		= "ScreenFullScreen";
		private const string SCREENSTAYONTOP_PROPERTY		= "ScreenStayOnTop";
		private const string SHARENAME_CLASSROOM_PROPERTY	= "ShareName/classroom";
		private const string SHARENAME_SESSION_PROPERTY		= "ShareName/session";
		private const string SHARENAME_USER_PROPERTY		= "ShareName/user";
		private const string HANDOUTCHANGED_PROPERTY		= "Workstation/Handouts";
        private const string HOMEWORK_PROPERTY				= "Homework";
		private const string TUTORMESSAGETEXT_PROPERTY		= "Message/Tutor/Text";
		private const string TUTORMESSAGESHOWTIME_PROPERTY	= "Message/Tutor/ShowTime";
		private const string TUTORMESSAGECOMMAND_PROPERTY	= "Message/Tutor/Command";
		private const string TUTORMESSAGEID_PROPERTY		= "Message/Tutor/ID";
		private const string STUDENTMESSAGEREPLY_PROPERTY	= "Message/User/Text";
		private const string APEXAMMESSAGE_PROPERTY			= "Activities/APExam/Message";
		private const string APEXAMDIGITCOUNT_PROPERTY		= "Activities/APExam/DigitCount";
		private const string APEXAMIDRETURN_PROPERTY		= "Activities/APExam/UserID";
		private const string LOGCOLLECTSTATE_PROPERTY		= "LogfilesCollect/State";
		private const string LOGCOLLECTEXCEPTION_PROPERTY	= "LogfilesCollect/Exception";
		private const string TTS_SPEECHRATE_PROPERTY		= "Text-to-speech/SpeechRate";
		private const string TTS_BOOKMARKS_PROPERTY			= "Text-to-speech/AutomaticBookmarks";
		private const string TTS_SUBTITLES_PROPERTY			= "Text-to-speech/AutomaticSubtitles";
		private const string TTS_VOICE_PROPERTY			= "Text-to-speech/Voice";
		private const string TTS_BEEP_PROPERTY				= "Text-to-speech/Beep";
		private const string TTS_SILENCE_PROPERTY			= "Text-to-speech/Silence";
		private const string TTS_SILENCE_FACTOR_PROPERTY	= "Text-to-speech/SilenceFactor";
		private const string PRONOUNCE_CLIENT_FEATURE_PROPERTY = "Pronounce/ClientFeature";
		private const string PRONOUNCE_LICENSE_NAME_PROPERTY = "Pronounce/LicenseName";
		private const string PRONOUNCE_LICENSE_HOLDER_PROPERTY = "Pronounce/LicenseHolder";
		#endregion
		#region Constants: UserProperty, SessionProperty and ClassroomProperty enumerated types
		/// <summary>
		/// Each value is the index of its key in UserPropertyName and of its tag in
		/// UserPropertyType, so the values must stay dense from 0 and in the same order as those
		/// arrays. Count is not a property: it equals the array length, 58, and is the upper bound
		/// of the scan in GetChangedUserProperty.
		/// </summary>
		public enum UserProperty
		{
			/// <summary>
			/// None maps to the key "none" at index 0 and is skipped by the change scan, which
			/// starts at None + 1.
			/// </summary>
			None				= 0,
			ClassroomPosition	= 1,
			HelpStatus			= 2,
			IsHidden			= 3,
			Name				= 4,
			UserType			= 5,
			VersionMajor		= 6,
			VersionMinor		= 7,
			VersionBuild		= 8,
			ModuleInfo			= 9,
			PlayerState			= 10,
			PlayerPosition		= 11,
			PlayerFileState		= 12,
			PlayerFileFileInfo	= 13,
			PlayerErrorErrorCode = 14,
			PlayerErrorErrorText = 15,
			MixerMonitorInput	= 16,
			LockKeyboard		= 17,
			LockMouse			= 18,
			LockScreen			= 19,
			TestResponse		= 20,
			Visible				= 21,
			PlayerOpen			= 22,
			ChatOpen			= 23,
			PlayerFileFileInfoOpenReturnValue = 24,
			MixerMicrophoneRecordingVolume = 25,
			MixerWaveOutMixRecordingVolume = 26,
			MixerSelectedRecordingLine = 27,
			ClassroomSelectable = 28,
			ClassroomNameIWantToJoin = 29,
			FollowStatus = 30,
			ServiceControl = 31,
			ServiceControlStart = 32,
			ServiceControlStop = 33,
			PlayerFilePostCommand = 34,
			ShareNameClassroom = 35,
      ShareNameSession   = 36,
      ShareNameUser      = 37,
			PlayerCollectCommand	= 38,
			PlayerCollectFileInfo	= 39,
			PlayerCollectStatus		= 40,
			PlayerCollectSaveType	= 41,
			HandoutChanged		= 42,
            Homework            = 43,
			TutorMessageText		= 44,
			TutorMessageShowTime	= 45,
			TutorMessageCommand		= 46,
			TutorMessageID			= 47,
			StudentMessageReplyText	= 48,
			PlayerLocked		= 49,
			APExamMessage		= 50,
			APExamDigitCount	= 51,
			APExamIDReturn		= 52,
			LogFilesCollectState		= 53,
			LogFilesCollectException	= 54,
			ProgramTrackPlaying	= 55,
			LockVoiceInsert = 56,
			PlayerCollectSaveAsStereo = 57,
			/// <summary>
			/// Must stay last so that it equals the number of real entries plus None.
			/// </summary>
			Count
		}
		/// <summary>
		/// Follows the same indexing rule as UserProperty, against SessionPropertyName and
		/// SessionPropertyType, and Count is 13.
		/// </summary>
		public enum SessionProperty
		{
			None = 0,
			ActivityId = 1,
			ActivityState = 2,
			ChatEnabled = 3,
			IsHidden = 4,
			Label = 5,
			Folder = 6,
			PlayerLocked = 7,
			PlayerFileFileInfo = 8,
			PlayerFilePostCommand = 9,
            Homework           = 10,
			SessionState		= 11,
			ActivityRecordMode	= 12,
			Count
		}
		/// <summary>
		/// Follows the same indexing rule, against ClassroomPropertyName and ClassroomPropertyType,
		/// and Count is 22. This class offers read and change-scan methods for classroom keys but
		/// no setter.
		/// </summary>
		public enum ClassroomProperty
		{
			None = 0,
			ChatEnabled = 1,
			IsHidden = 2,
			Tutor = 3,
			ModuleInfo = 4,
			ProductInfoId = 5,
			SoftwareUpdateFileAndPath = 6,
			LayoutName = 7,
			FeedbackEnabled = 8,
			ScreenFullScreen = 9,
			ScreenStayOnTop = 10,
            Homework        = 11,
			TTS_SpeechRate = 12,
			TTS_AutomaticBookmarks = 13,
			TTS_AutomaticSubtitles = 14,
			TTS_Voice	= 15,
			TTS_Beep = 16,
			TTS_Silence	= 17,
			TTS_SilenceLengthRatio = 18,
			PronounceClientFeature = 19,
			PronounceLicName = 20,
			PronounceLicHolder = 21,
			Count
		}
		public enum PropertyType
		{
			None		= 0,
			User		= 1,
			Session		= 2,
			Classroom	= 3,
		}
		/// <summary>
		/// Tags stored per property in the type tables. Nothing in this class checks a written
		/// value against its tag.
		/// </summary>
		public enum CommonType
		{
			None					= 0,
			UserType				= 1,
			User					= 2,
			IntType					= 3,
			BoolType				= 4,
			StringType				= 5,
			EventCallbackType		= 6,
			FileInfoType			= 7,
			ErrorType				= 8,
			MixerRType				= 9,
			LongType				= 10
		}
		#endregion
		/// <summary>
		/// Position n holds the key for UserProperty value n. For example,
		/// UserProperty.PlayerPosition is 11 and entry 11 is PLAYERPOSITION_PROPERTY,
		/// "player/position". To add a property, append its constant here, put its tag at the same
		/// position in UserPropertyType, and give the enum value the same number just before Count.
		/// </summary>
		private string [] UserPropertyName = { 
												NONE_PROPERTY, CLASSROOM_POSITION_PROPERTY, HELP_STATUS_PROPERTY, IS_HIDDEN_PROPERTY, 
												NAME_PROPERTY, USERTYPE_PROPERTY, VERSIONMAJOR_PROPERTY, VERSIONMINOR_PROPERTY, 
												VERSIONBUILD_PROPERTY, MODULE_INFO, PLAYERSTATE_PROPERTY, PLAYERPOSITION_PROPERTY,
												PLAYERFILESTATE_PROPERTY, PLAYERFILEFILEINFO_PROPERTY, PLAYERERRORERRORCODE_PROPERTY, 
												PLAYERERRORERRORTEXT_PROPERTY, MIXERMONITORINPUT_PROPERTY, LOCKKEYBOARD_PROPERTY, 
												LOCKMOUSE_PROPERTY, LOCKSCREEN_PROPERTY, TEST_RESPONSE_PROPERTY,  
												USERINTERFACE_VISIBLE_PROPERTY, USERINTERFACE_PLAYER_PROPERTY, USERINTERFACE_CHAT_PROPERTY,
												PLAYERFILEOPENRETURNVALUE_PROPERTY, MIXERMICROPHONERVOLUME_PROPERTY, MIXERWAVEOUTMIXRVOLUME_PROPERTY, 
												MIXERMSELECTEDRLINE_PROPERTY, USER_SELECTABLE_PROPERTY, USER_WANTSCLASSROOM_PROPERTY,
												FOLLOW_STATUS_PROPERTY, SERVICECONTROL_PROPERTY, SERVICECONTROLSTART_PROPERTY, SERVICECONTROLSTOP_PROPERTY, 
												PLAYERFILEPOSTCOMMAND_PROPERTY, SHARENAME_CLASSROOM_PROPERTY, SHARENAME_SESSION_PROPERTY, SHARENAME_USER_PROPERTY,
												PLAYERCOLLECTCOMMAND_PROPERTY, PLAYERCOLLECTFILEINFO_PROPERTY, PLAYERCOLLECTSTATUS_PROPERTY, 
												PLAYERCOLLECTSAVETYPE_PROPERTY, HANDOUTCHANGED_PROPERTY, HOMEWORK_PROPERTY,
												TUTORMESSAGETEXT_PROPERTY, TUTORMESSAGESHOWTIME_PROPERTY, TUTORMESSAGECOMMAND_PROPERTY, TUTORMESSAGEID_PROPERTY, 
												STUDENTMESSAGEREPLY_PROPERTY, PLAYER_LOCKED_PROPERTY, APEXAMMESSAGE_PROPERTY, APEXAMDIGITCOUNT_PROPERTY,
												APEXAMIDRETURN_PROPERTY, LOGCOLLECTSTATE_PROPERTY, LOGCOLLECTEXCEPTION_PROPERTY, PLAYERPROGRAMTRACKPLAYING, 
												LOCKVOICEINSERT_PROPERTY, PLAYERCOLLECTSAVESTEREO_PROPERTY
											};

		/// <summary>
		/// Parallel to UserPropertyName, entry for entry, and its length must equal
		/// UserProperty.Count. Index 11 (PlayerPosition) is IntType, and index 8 (VersionBuild) is
		/// StringType, which matches the string build value that InitializeUserProperties stores.
		/// </summary>
		private CommonType [] UserPropertyType = { 
													CommonType.None, CommonType.IntType, CommonType.BoolType, CommonType.BoolType,
													CommonType.StringType, CommonType.UserType, CommonType.IntType, CommonType.IntType,
													CommonType.StringType, CommonType.IntType, CommonType.EventCallbackType, CommonType.IntType,
													CommonType.EventCallbackType, CommonType.FileInfoType, CommonType.ErrorType, 
													CommonType.StringType, CommonType.MixerRType, CommonType.BoolType,
													CommonType.BoolType, CommonType.BoolType, CommonType.IntType,
													CommonType.BoolType, CommonType.BoolType, CommonType.BoolType, 
													CommonType.ErrorType, CommonType.IntType, CommonType.IntType, 
													CommonType.MixerRType, CommonType.BoolType, CommonType.StringType, 
													CommonType.IntType, CommonType.StringType, CommonType.StringType, CommonType.StringType, 
													CommonType.EventCallbackType, CommonType.StringType, CommonType.StringType, CommonType.StringType,
													CommonType.IntType, CommonType.StringType, CommonType.IntType, CommonType.IntType, CommonType.StringType,
													CommonType.StringType, CommonType.StringType,
													CommonType.IntType, CommonType.IntType, CommonType.LongType, CommonType.StringType,
													CommonType.BoolType, CommonType.StringType, CommonType.IntType, CommonType.IntType,
													CommonType.IntType, CommonType.StringType, CommonType.BoolType, CommonType.BoolType, CommonType.BoolType
												};
		/// <summary>
		/// Indexed by SessionProperty; for example, Homework is 10 and maps to "Homework".
		/// </summary>
		private string [] SessionPropertyName = { 
													NONE_PROPERTY, ACTIVITY_ID_PROPERTY, ACTIVITY_STATE_PROPERTY, CHAT_ENABLED_PROPERTY, 
													IS_HIDDEN_PROPERTY, LABEL_PROPERTY, FOLDER_PROPERTY, PLAYER_LOCKED_PROPERTY,
													PLAYERFILEFILEINFO_PROPERTY, PLAYERFILEPOSTCOMMAND_PROPERTY, HOMEWORK_PROPERTY, SESSIONSTATE_PROPERTY, ACTIVITY_RECORD_MODE_PROPERTY
												};

		/// <summary>
		/// Parallel to SessionPropertyName: index 8 (PlayerFileFileInfo) is FileInfoType and index
		/// 10 (Homework) is StringType.
		/// </summary>
		private CommonType [] SessionPropertyType = { 
														CommonType.None, CommonType.IntType, CommonType.IntType, CommonType.BoolType, 
														CommonType.BoolType, CommonType.StringType, CommonType.StringType, CommonType.BoolType, 
														CommonType.FileInfoType, CommonType.EventCallbackType, CommonType.StringType, CommonType.IntType, CommonType.IntType
													};

		/// <summary>
		/// Indexed by ClassroomProperty; for example, TTS_Voice is 15 and maps to
		/// "Text-to-speech/Voice".
		/// </summary>
		private string [] ClassroomPropertyName = { 
													NONE_PROPERTY, CHAT_ENABLED_PROPERTY, IS_HIDDEN_PROPERTY, TUTOR_PROPERTY, MODULE_INFO, PRODUCT_ID_INFO,
													SWUPDATE_PROPERTY, CLASSLAYOUTNAME_PROPERTY, FEEDBACK_ENABLED_PROPERTY,
													SCREENFULLSCREEN_PROPERTY, SCREENSTAYONTOP_PROPERTY, HOMEWORK_PROPERTY,
													TTS_SPEECHRATE_PROPERTY, TTS_BOOKMARKS_PROPERTY, TTS_SUBTITLES_PROPERTY,
													TTS_VOICE_PROPERTY, TTS_BEEP_PROPERTY, TTS_SILENCE_PROPERTY, TTS_SILENCE_FACTOR_PROPERTY,
													PRONOUNCE_CLIENT_FEATURE_PROPERTY, PRONOUNCE_LICENSE_NAME_PROPERTY, PRONOUNCE_LICENSE_HOLDER_PROPERTY
												  };

		/// <summary>
		/// Parallel to ClassroomPropertyName. Index 3 (Tutor) is the only CommonType.User entry in
		/// any of the three type tables.
		/// </summary>
		private CommonType [] ClassroomPropertyType = { 
														CommonType.None, CommonType.BoolType, CommonType.BoolType, CommonType.User, CommonType.IntType, CommonType.IntType,
														CommonType.StringType, CommonType.StringType, CommonType.BoolType,
														CommonType.BoolType, CommonType.BoolType, CommonType.StringType, CommonType.IntType, CommonType.BoolType, CommonType.BoolType,
														CommonType.StringType, CommonType.BoolType, CommonType.BoolType, CommonType.IntType,
														CommonType.IntType, CommonType.StringType, CommonType.StringType
													  };
      /// <summary>
      /// Put in front of "_error" to form the log key that each catch block in this class writes
      /// under.
      /// </summary>
      private string logIdPrefix = "";
      #endregion
      //----------------------------------------------------

      #region constructors

      public CommonDataApi(string logPrefix)
      {
         // The prefix is stored as given. A null prefix yields the log key "_error", because
         // string concatenation treats null as empty.
         logIdPrefix = logPrefix;
      }

      ~CommonDataApi()
		{
		}

		#endregion

		#region Internal property accessors

		/// <summary>
		/// All three user key lookups index the same array. A value outside 0 to Count - 1, Count
		/// itself included, throws IndexOutOfRangeException.
		/// </summary>
		private string _GetUserProperty(UserProperty property)
		{
			return UserPropertyName[(int)property];
		}
		/// <summary>
		/// Returns the CommonType tag for a user property, using the same index as the key lookup.
		/// </summary>
		private CommonType _GetUserPropertyType(UserProperty property)
		{
			return UserPropertyType[(int)property];
		}
		public string GetUserPropertyName(UserProperty property)
		{
			return UserPropertyName[(int)property];
		}

		/// <summary>
		/// This one-argument overload returns only the key string; the public GetSessionProperty
		/// with ref arguments reads the stored value.
		/// </summary>
		private string GetSessionProperty(SessionProperty property)
		{
			return SessionPropertyName[(int)property];
		}
		public string GetSessionPropertyName(SessionProperty property)
		{
			return SessionPropertyName[(int)property];
		}
		private CommonType GetSessionPropertyType(SessionProperty property)
		{
			return SessionPropertyType[(int)property];
		}

		/// <summary>
		/// This one-argument overload returns the key string; the public GetClassroomProperty with
		/// ref arguments reads the stored value.
		/// </summary>
		private string GetClassroomProperty(ClassroomProperty property)
		{
			return ClassroomPropertyName[(int)property];
		}
		private CommonType GetClassroomPropertyType(ClassroomProperty property)
		{
			return ClassroomPropertyType[(int)property];
		}
		#endregion
		#region Properties for User
		/// <summary>
		/// Fills a PropertyBag owned by the caller with a user's starting values; nothing is sent
		/// to STM here, and the bag reference itself is not replaced. A null bag is ignored.
		/// Students also get the player, help, window and selectable defaults, while every user
		/// type gets the user type and the three GUI version keys.
		/// </summary>
		public void InitializeUserProperties(	ref PropertyBag userProperties, 
												UserType myUserType, 
												int guiMajor, int guiMinor, 
												string guiBuild, 
												bool ishidden, bool helpStatus, bool selectable )
		{
			if(userProperties == null)
				return;

			// The player codes are stored as ints cast from their enums. PlayerState starts at
			// TCB_ONLOAD, the position at 0, the file state at TCB_NONE, and the error code at
			// TErr_NONE with empty text.
			if(myUserType == UserType.Student)
			{
				userProperties.SetProperty(_GetUserProperty(UserProperty.HelpStatus), helpStatus);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerState), (int)TEventCallback.TCB_ONLOAD);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerPosition), 0);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerFileState), (int)TEventCallback.TCB_NONE);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerErrorErrorCode), (int)TError.TErr_NONE);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerErrorErrorText), EMPTY_PROPERTY);
				// Visible, PlayerOpen and ChatOpen map to the UserInterface/Visible,
				// UserInterface/Player and UserInterface/Chat keys, and all three start false.
				userProperties.SetProperty(_GetUserProperty(UserProperty.Visible), false);
				userProperties.SetProperty(_GetUserProperty(UserProperty.PlayerOpen), false);
				userProperties.SetProperty(_GetUserProperty(UserProperty.ChatOpen), false);
				userProperties.SetProperty(_GetUserProperty(UserProperty.ClassroomSelectable), selectable);
			}
			// The user type is stored as the enum value itself, not cast to int as the player
			// codes above are.
			userProperties.SetProperty(_GetUserProperty(UserProperty.UserType), myUserType);
			userProperties.SetProperty(_GetUserProperty(UserProperty.VersionMajor), guiMajor);
			userProperties.SetProperty(_GetUserProperty(UserProperty.VersionMinor), guiMinor);
			userProperties.SetProperty(_GetUserProperty(UserProperty.VersionBuild), guiBuild);
		}
		/// <summary>
		/// Sets only the user type key on the given bag and ignores a null bag.
		/// </summary>
		public void InitializeSessionUserSearchProperties(ref PropertyBag userProperties, UserType myUserType)
		{
			if(userProperties == null)
				return;

			userProperties.SetProperty(_GetUserProperty(UserProperty.UserType), myUserType);
		}
		/// <summary>
		/// Public form of the user key lookup, with the same range rule as _GetUserProperty.
		/// </summary>
		public string GetProperty(UserProperty property)
		{
			return UserPropertyName[(int)property];
		}
		/// <summary>
		/// Decodes one change from a state list. It walks the user keys in enum order from 1 up to
		/// Count - 1 and stops at the first key whose interface is non-null and whose Operation
		/// equals the one requested, returning that property and its value through the refs. Only
		/// that first match is reported: if HelpStatus (2) and Name (4) both match, one call yields
		/// HelpStatus. With a null list, or when no key matches, it returns false and leaves
		/// property and obj as they were.
		/// </summary>
		public bool GetChangedUserProperty(StateOperation operation, 
											ref IStateList stateList,
											ref UserProperty property,
											ref object obj)
		{
			bool retValue = false;

			if(stateList == null)
				return retValue;

			try
			{
				IStateList stateListInterface;
				for(int iIndex = (int)UserProperty.None + 1; iIndex < (int)UserProperty.Count; iIndex++)
				{
					// Each key is looked up separately, so the cost grows with UserProperty.Count
					// rather than with the size of the list.
					stateListInterface = stateList.GetStateInterface(_GetUserProperty((UserProperty)iIndex));
					if(stateListInterface != null && stateListInterface.Operation == operation)
					{
						property = (UserProperty)iIndex;
						obj = stateListInterface.Value;
						retValue = true;
						break;
					}
				}
			}
			catch
			{
            // The failure is logged under the prefix and rethrown with a bare throw, so callers
            // still get the original exception and stack trace.
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetChangedUserProperty"});
				throw;
			}
			return retValue;
		}		
		/// <summary>
		/// Reads the current value of one user key from the user's state list. It returns false
		/// when the user is null or the list has no interface for the key, and in both cases obj is
		/// left unchanged.
		/// </summary>
		public bool GetUserProperty( IUser user, UserProperty property, ref object obj)
		{
			bool retValue = false;

			if(user == null)
				return retValue;
			
			try
			{
				IStateList stateListInterface = user.StateListInterface.GetStateInterface(_GetUserProperty(property));
				if(stateListInterface != null)
				{
					obj = stateListInterface.Value;
					retValue = true;
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetUserProperty " + property.ToString()});
				throw;
			}
			return retValue;
		}
		/// <summary>
		/// Publishes one user key, and the switch splits the keys into three groups. Name,
		/// UserType, VersionMajor and VersionMinor go through SetState on a bag flagged
		/// VisibleToAll. The five player keys go through commonOperations.UserPropertyBag.Set
		/// instead of SetState. All other keys go through SetState without that flag. It returns
		/// what SetState or Set reports, or false if any of the three objects is null.
		/// </summary>
		public bool SetUserProperty(	ref ICommonOperations commonOperations, 
										ref IUser user, 
										ref IClassRoom classroom,
										UserProperty property,
										object downValue )
		{
			// mysBool becomes true only for the player keys, and that sends them down the
			// UserPropertyBag path.
			bool retValue	= false, mysBool;
			retValue		= false;

			if(commonOperations == null || user == null || classroom == null)
				return retValue;

			try
			{
				mysBool = false;
				PropertyBag mysPropertyBag = new PropertyBag();
				// Inherit is set to true on every bag this class passes to SetState or
				// RemoveState.
				mysPropertyBag.Inherit = true;
				//set the visible bit for all the properties, to have it under User.
				switch(property)
				{
						//visible for all
					case UserProperty.Name :
					case UserProperty.UserType :
					case UserProperty.VersionMajor :
					case UserProperty.VersionMinor :
						mysPropertyBag.VisibleToAll = true;
						break;
						//visible for teacher
					case UserProperty.PlayerState :
					case UserProperty.PlayerPosition :
					case UserProperty.PlayerFileState :
					case UserProperty.PlayerFileFileInfo :
					case UserProperty.PlayerFileFileInfoOpenReturnValue :
						// VisibleToAll is never set for these keys, because their value does not
						// travel in this bag.
						mysBool = true;
						break;
						//not visible for anyone
					default:
						break;
				}
				if(!mysBool)
				{
					// The bag carries only this one key and its value, scoped by SetState to the
					// given classroom and user.
					mysPropertyBag.SetProperty(_GetUserProperty(property), downValue);
					retValue = commonOperations.SetState(classroom, user, mysPropertyBag);
				}
				else
				{
					// For the player keys the classroom and user arguments play no part in the
					// write; false is passed as the third argument of Set.
					retValue = commonOperations.UserPropertyBag.Set(_GetUserProperty(property), downValue, false);
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"SetUserProperty"});
				throw;
			}
			return retValue;
		}		
		/// <summary>
		/// Uses the same key grouping as SetUserProperty, but for removal. Keys outside the player
		/// group go to RemoveState as a one-key bag, while the player keys are removed from
		/// commonOperations.UserPropertyBag. Both switches have to group the keys the same way, or
		/// a key written by one path would be removed through the other. It returns false if any of
		/// the three objects is null.
		/// </summary>
		public bool RemoveUserProperty(	ref ICommonOperations commonOperations, 
										ref IUser user, 
										ref IClassRoom classroom,
										UserProperty property )
		{
			bool retValue	= false, mysBool;
			retValue		= false;

			if(commonOperations == null || user == null || classroom == null)
				return retValue;

			try
			{
				mysBool = false;
				PropertyBag mysPropertyBag = new PropertyBag();
				mysPropertyBag.Inherit = true;
				//set the visible bit for all the properties, to have it under User.
				switch(property)
				{
						//visible for all
					case UserProperty.Name :
					case UserProperty.UserType :
					case UserProperty.VersionMajor :
					case UserProperty.VersionMinor :
						mysPropertyBag.VisibleToAll = true;
						break;
						//visible for teacher
					case UserProperty.PlayerState :
					case UserProperty.PlayerPosition :
					case UserProperty.PlayerFileState :
					case UserProperty.PlayerFileFileInfo :
					case UserProperty.PlayerFileFileInfoOpenReturnValue :
						mysBool = true;
						break;
						//not visible for anyone
					default:
						break;
				}
				if(!mysBool)
				{
					// Only the key matters for removal here, so null is stored as its value.
					mysPropertyBag.SetProperty(_GetUserProperty(property), null);
					retValue = commonOperations.RemoveState(classroom, user, mysPropertyBag);
				}
				else
				{
					// A NullReferenceException from this removal is logged and swallowed, and the
					// method then returns false instead of throwing. Any other exception reaches
					// the outer catch and is rethrown.
					try
					{
						retValue = commonOperations.UserPropertyBag.Remove(_GetUserProperty(property));
					}
					catch(NullReferenceException)
					{
               Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"RemoveUserProperty ,removing property caused nullreferencexception"});
					}
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"RemoveUserProperty"});
				throw;
			}
			return retValue;
		}
		#endregion
		#region Properties for Session
		/// <summary>
		/// Public key lookup for session properties; a value outside 0 to 12 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string GetProperty(SessionProperty property)
		{
			return SessionPropertyName[(int)property];
		}
		/// <summary>
		/// Runs the same first-match scan as GetChangedUserProperty over session keys 1 to 12. For
		/// example, a list in which both Label (5) and Homework (10) match yields Label, and the
		/// refs are left unchanged when nothing matches.
		/// </summary>
		public bool GetChangedSessionProperty(	StateOperation operation, 
												ref IStateList stateList,
												ref SessionProperty property,
												ref object obj)
		{
			bool retValue = false;

			if(stateList == null)
				return retValue;

			try
			{
				IStateList stateListInterface;
				for(int iIndex = (int)SessionProperty.None + 1; iIndex < (int)SessionProperty.Count; iIndex++)
				{
					stateListInterface = stateList.GetStateInterface(GetSessionProperty((SessionProperty)iIndex));
					if(stateListInterface != null && stateListInterface.Operation == operation)
					{
						property = (SessionProperty)iIndex;
						obj = stateListInterface.Value;
						retValue = true;
						break;
					}
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetChangedSessionProperty"});
				throw;
			}
			return retValue;
		}		
		/// <summary>
		/// Reads one session key from the session's state list. It returns false, with obj
		/// unchanged, when commonOperations or session is null or when the key has no interface.
		/// </summary>
		public bool GetSessionProperty(	ref ICommonOperations commonOperations, 
										ref ISession session, 
										SessionProperty property, 
										ref object obj)
		{
			bool retValue		= false;
			IStateList stateListInterface = null;

			if(commonOperations == null || session == null)
				return retValue;

			try
			{
				stateListInterface = session.StateListInterface.GetStateInterface(GetSessionProperty(property));
				if(stateListInterface != null)
				{
					obj = stateListInterface.Value;
					retValue = true;
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetSessionProperty"});
				throw;
			}
			return retValue;
		}
		/// <summary>
		/// Publishes one session key by passing a one-key bag to SetState for this classroom and
		/// session. Unlike SetUserProperty there is no key grouping: every session key takes this
		/// one path, and VisibleToAll is never set. It returns false if any of the three objects is
		/// null.
		/// </summary>
		public bool SetSessionProperty(ref ICommonOperations commonOperations, 
										ref ISession session, 
										ref IClassRoom classroom,
										SessionProperty property, 
										object downValue)
		{
			bool retValue = false;

			if(commonOperations == null || session == null || classroom == null)
				return retValue;

			try
			{
				PropertyBag mysPropertyBag = new PropertyBag();
				if(mysPropertyBag != null)
				{
					mysPropertyBag.Inherit = true;
					mysPropertyBag.SetProperty(GetSessionProperty(property), downValue);
					retValue = commonOperations.SetState(classroom, session, mysPropertyBag);
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"SetSessionProperty"});
				throw;
			}
			return retValue;
		}
		#endregion
		#region Properties for Classroom
		public string GetProperty(ClassroomProperty property)
		{
			return ClassroomPropertyName[(int)property];
		}
		/// <summary>
		/// Runs the same first-match scan over classroom keys 1 to 21. For example, if ChatEnabled
		/// (1) and Tutor (3) both match, ChatEnabled is reported.
		/// </summary>
		public bool GetChangedClassroomProperty(StateOperation operation, 
												ref IStateList stateList,
												ref ClassroomProperty property,
												ref object obj)
		{
			bool retValue = false;

			if(stateList == null)
				return retValue;

			try
			{
				IStateList stateListInterface;
				for(int iIndex = (int)ClassroomProperty.None + 1; iIndex < (int)ClassroomProperty.Count; iIndex++)
				{
					stateListInterface = stateList.GetStateInterface(GetClassroomProperty((ClassroomProperty)iIndex));
					if(stateListInterface != null && stateListInterface.Operation == operation)
					{
						property = (ClassroomProperty)iIndex;
						obj = stateListInterface.Value;
						retValue = true;
						break;
					}
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetChangedClassroomProperty"});
				throw;
			}
			return retValue;
		}		
		/// <summary>
		/// Reads one classroom key from the classroom's state list. It returns false, leaving obj
		/// unchanged, for a null classroom or a missing interface, and unlike the session read it
		/// needs no commonOperations.
		/// </summary>
		public bool GetClassroomProperty(	ref IClassRoom classroom, 
											ClassroomProperty property, 
											ref object obj)
		{
			bool retValue		= false;
			IStateList stateListInterface = null;

			if(classroom == null)
				return retValue;

			try
			{
				stateListInterface = classroom.StateListInterface.GetStateInterface(GetClassroomProperty(property));
				if(stateListInterface != null)
				{
					obj = stateListInterface.Value;
					retValue = true;
				}
			}
			catch
			{
            Logger.LoggerClient.Log.LogError(logIdPrefix + "_error", new string[] {"GetClassroomProperty"});
				throw;
			}
			return retValue;
		}
		#endregion
	}
}

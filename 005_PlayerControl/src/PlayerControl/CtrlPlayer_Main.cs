using System;
using System.Resources;
using System.Windows.Forms;
using BasicDisplayControl;
using GraphDisplayControl;
using NTicket;

namespace PlayerControl
{
	#region definitions

	/// <summary>
	/// Identifies each player control. The explicit value 77 makes ModeWWWRec and the members after
	/// it (78 to 81) keep fixed numbers regardless of the members above it, so new members belong
	/// after ModeTTS.
	/// </summary>
	public enum ControlType
	{
		None,
		ButtonRecord,
		ButtonSpeak,
		ButtonPlay,
		ButtonPausePlay,
		ButtonPauseSpeak,
		ButtonStop,
		ButtonRecap,
		ButtonRepeat,
		BookmarkButtonSet,
		BookmarkButtonClear,
		BookmarkPanel,
		BookmarkButtonArrowLeft,
		BookmarkButtonArrowRight,
		BookmarkHalfMarkLeft,
		BookmarkHalfMarkRight,
		BookmarkMark,
		DisplaySliderTabulatorLeft,
		DisplaySliderTabulatorRight,
		DisplaySliderCurrentPositionUpper,
		DisplaySliderCurrentPositionLower,
		DisplaySliderCurrentPositionUpperGraph,
		DisplayDefaultBG,
		DisplayGraphBG,
		LabelCurrentTime,
		CurrentPositionSlider,
		CurrentPositionSliderGraph,
		BackgroundBalance,
		SliderBalance,
		CurrentPositionBalance,
		LessonFilesFilesArea,
		LessonFilesMyFilesButton,
		LessonFilesSessionFilesButton,
		LessonFilesMyFilesImage,
		LessonFilesSessionFilesImage,
		LessonFilesMyFilesText,
		LessonFilesSessionFilesText,
		LessonFilesMyFilesTooltip,
		LessonFilesSessionFilesTooltip,
		CurrentFileName,
		CurrentFileLength,
		ButtonNewFile,
		ButtonOpenFile,
		ButtonSaveFile,
		ButtonDisc,
		ButtonMenu,
		ButtonStopSpeak,
		DGCurrentPositionSlider,
		MarkToSpeakText,
		PlayProgramText,
		PlayStudentText,
		RecordStudentText,
		ButtonSpeakMarkToSpeak,
		ButtonPauseSpeakMarkToSpeak,
		ButtonSpeakRecord,
		ButtonPauseSpeakRecord,
		DigitizeAudioText,
		ButtonPreviousTrack,
		ButtonNextTrack,
		ButtonPreviousTrackDvd,
		ButtonNextTrackDvd,
		MenuItemRootMenu,
		ButtonMarkToSpeak,
		LessonFilesHandoutButton,
		LessonFilesHandoutImage,
		LessonFilesHandoutText,
		LessonFilesHandoutTooltip,
		LessonFilesHandoutReplaceFile,
		LessonFilesHandoutSaveAs,
		LessonFilesSaveFailed,
		ButtonMode,
        ModeAudioGraph,
        ModeInstructions,
        ModeSubtitles,
        ModeCDPlayer,
        LessonFilesHandoutSaveDescription,
        /// <summary>
        /// The members before this end at 72, so 73 to 76 are unused. An insertion above must not
        /// push LessonFilesHandoutSaveDescription past 76.
        /// </summary>
        ModeWWWRec = 77,
        ModeAuxRec,
        ModeMicRec,
        ModeRecMode,
        ModeTTS
	}

	/// <summary>
	/// Last comes after the real bookmark events.
	/// </summary>
	public enum EventTypeBookmark
	{
		None,
		Clicked,
		SetBookmark,
		RemoveBookmark,
		NameBookmark,
		Last,
	}

	/// <summary>
	/// Last comes after the real player events.
	/// </summary>
	public enum EventTypePlayer
	{
		None,
		Clicked,
		RightClicked,
		ItemMoved,
		ClickedOff,
		Changed,
		FileSelectedToOpen,
		FileCopy,
		FileDelete,
		CreateShare,
		RequestFileFromShare,
		Last,
	}

	/// <summary>
	/// Types of the supported playing modes.
	/// </summary>
	public enum PlayerMainActivityType
	{
		Nothing,
		MarkToSpeak,
		DigitizeAudio,
	}

	public enum BookmarkCommandType
	{
		None,
		EnableBookmarkSetButton,
		EnableBookmarkRemoveButton,
		DisableBookmarkSetButton,
		DisableBookmarkRemoveButton,
		ScrollToFirstBookmark,
	}

	/// <summary>
	/// Command codes sent to the player. SetBalanceValue, FileOpened and LockVoiceInsert are pinned
	/// at 23, 41 and 63, so adding or removing members before any of them shifts only the implicit
	/// values in between and can collide with a pinned one.
	/// </summary>
	public enum CommandType
	{
		None,
		SetBookmark,
		ClearBookmark,
		ScrollToFirstBookmark,
		SetCurrentPosition,
		SetCurrentPositionGraph,
		SetStartPosition,
		SetEndPosition,
		CurrentTime,
		StopEvent,
		FileChanged,
		PlayEvent,
		SetRecapButton,
		SetRepeatButton,
		SetStopButton,
		SetPlayButton,
		SetSpeakButton,
		SetPauseButton,
		SetAnnotationChangeButtons,
		SetNewButton,
		SetOpenButton,
		SetSaveButton,
		/// <summary>
		/// SetSaveButton is already 22, so this value only restates the implicit number.
		/// </summary>
		SetBalanceValue = 23,
		LessonFilesClearFileArea,
		LessonFilesDisableButton,
		LessonFilesEnableButton,
		ListeningCompDisable,
		ListeningCompEnable,
		AudioCDPlayModeOn,
		AudioCDPlayModeOff,
		VideoDvdPlayModeOn,
		VideoDvdPlayModeOff,
		SetPreviousTrackButton,
		SetNextTrackButton,
		SetPreviousDvdTrackButton,
		SetNextDvdTrackButton,
		SetDiscButton,
		SetMenuButton,
		TabulatorReset,
		/// <summary>
		/// TabulatorReset is 39, so 40 is unused. Adding one member above keeps the numbers unique;
		/// adding two makes a member collide with FileOpened.
		/// </summary>
		FileOpened = 41,
		SpeakStop,
		SpeakTime,
		SetPlayPauseButton,
		SetSpeakPauseButton,
		SetMarkToSpeakButton,
		LessonFilesHideButton,
		LessonFilesShowButton,
		DeleteSelectedMyFile,
		LessonFilesDisableHandoutButton,
		LessonFilesEnableHandoutButton,
		LessonFilesHideHandoutButton,
		LessonFilesShowHandoutButton,
		LessonFilesFileListBlinking,
		LessonFilesRefresh,
		ModeAudioGraphStatus,
		ModeInstructionsStatus,
		ModeSubtitlesStatus,
		ModeButtonHide,
		ModeButtonShow,
		SetModeButton,
		/// <summary>
		/// SetModeButton is 62, so this value only restates the implicit number.
		/// </summary>
		LockVoiceInsert = 63,
		BookmarkModifyStatus,
		SeekEnabled
	}

	public enum EventTypeBalance
	{
		None,
		Changed
	}

	public enum DisplayType
	{
		None,
		Standard,
		AudioGraph
	}

	/// <summary>
	/// Property codes for the player. LessonFilesType is pinned at 7, so 6 is unused, and
	/// ButtonSpeakClick is pinned at 35 because MarkToSpeakLocked ends at 33, leaving 34 unused.
	/// </summary>
	public enum PropertyType
	{
		None,
		BookmarkLast,
		BookmarkIsSet,
		BookmarkValue,
		BookmarkName,
		DisplayWidth,
		LessonFilesType = 7,
		LessonFilesFile,
		LessonFilesSelectedFile,
		GraphDataProgram,
		GraphDataStudent,
		Enable,
		Disable,
		TextInactiveColor,
		TextActiveColor,
		BackgroundActiveColor,
		BackgroundInactiveColor,
		ButtonImageRepeatTimed,
		RecapEnable,
		TooltipBalance,
		RecapVisible,
		SpeakVisible,
		BalanceVisible,
		SaveVisible,
		BookmarksVisible,
		MarkToSpeakVisible,
		MarkToSpeakActive,
		ModeSubtitleVisible,
		ModeRecModeAuxEnabled,
		ModeRecModeWWWEnabled,
		ModeRecModeMicEnabled,
		ModeRecSelectionVisible,
		MarkToSpeakLocked,
		/// <summary>
		/// Members after this are numbered from 35, so inserting members above it shifts nothing
		/// here while 34 stays free.
		/// </summary>
		ButtonSpeakClick = 35,
		ButtonPauseSpeakClick,
		ButtonStopSpeakClick,
		ButtonPlayClick,
        ModeTTSVisible,
	}

	/// <summary>
	/// Generic player event delegate; its arguments carry the enum codes above.
	/// </summary>
	public delegate void MyEventHandler(object sender, MyEventArgs e);
	/// <summary>
	/// Delegate 
	/// </summary>
	public delegate void MyBookmarkEventHandler(object sender, MyBookmarkEventArgs e);

	public delegate void BookmarkEventHandler(object sender, MyBookmarkEventArgs e);

	/// <summary>
	/// Delegate for events of the lesson files area
	/// </summary>
	public delegate void MyLessonFilesEventHandler(object sender, LessonFilesEventArgs e);

	/// <summary>
	/// Types for comunication with the lesson files control
	/// </summary>
	public enum LFControlType
	{
		None,
		MyFilesText,
		MyFilesTooltip,
		MyFilesImages,
		ButtonMyFiles,
		SessionFilesText,
		SessionFilesTooltip,
		SessionFilesImages,
		ButtonSessionFiles,
		HandoutFilesText,
		HandoutFilesTooltip,
		HandoutFilesImages,
		ButtonHandoutFiles,
		HandoutFilesReplaceFile,
		HandoutFilesSaveAs,
		HandoutFileSaveFailed,
		LessonFilesHandoutSaveDescription
	}

	public enum LFPropertyType
	{
		None,
		ActiveTextColor,
		InactiveTextColor,
		ActiveBackgroundColor,
		InactiveBackgroundColor
	}

	/// <summary>
	/// Selects which file list the lesson-files area shows. ErrorMessage is listed among the
	/// directories.
	/// </summary>
	public enum LFFileListDirectory
	{
		None,
		MyFiles,
		SessionFiles,
		ErrorMessage,
		HandoutFiles
	}

	/// <summary>
	/// Types of commands which can be sent to the lesson files
	/// </summary>
	public enum LFCommandType
	{
		None,
		ClearFileArea,
		DisableSessionFiles,
		EnableSessionFiles,
		DisableMyFiles,
		EnableMyFiles,
		DisableFileArea,
		EnableFileArea,
		HideSessionFiles,
		ShowSessionFiles,
		DeleteSelectedMyFile,
		DisableHandoutFiles,
		EnableHandoutFiles,
		HideHandoutFiles,
		ShowHandoutFiles,
		RefreshMyFiles
	}

	public enum EventTypeLessonFile
	{
		None,
		MyFiles,
		SessionFiles,
		FileListDoubleClicked,
		FileListEnterPressed,
		FileCopy,
		FileDelete,
		HandoutFiles,
		HandoutCreateShare,
		HandoutRequestFile
	}

	#endregion
} // namespace PlayerControl

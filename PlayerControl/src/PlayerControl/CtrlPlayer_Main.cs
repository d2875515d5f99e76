/*
 * Declares the numeric vocabulary the player control and its host share: ControlType identifies
 * buttons, sliders, labels and menu items, CommandType the commands, PropertyType the properties,
 * and the EventType enums and delegates what is reported back, beside lesson-file, bookmark and
 * collect enums. No code runs here and no state is held. Several enums end with members that have
 * no earlier counterpart, then aliases that reuse an earlier member's number, so two names can
 * denote one value. Most values are implicit, and a few are pinned, which leaves gaps.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using PlayerControl.BasicDisplayControl;
using GraphDisplayControl;

namespace PlayerControl
{
	#region definitions

	/// <summary>
	/// Values run implicitly from None = 0 to LessonFilesHandoutSaveDescription = 75, so inserting
	/// a member above ModeWWWRec renumbers those after it but not ModeWWWRec and what follows.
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
        /// Pinned to 77, which leaves 76 unused; ModeAuxRec, ModeMicRec, ModeRecMode and ModeTTS
        /// follow as 78 to 81.
        /// </summary>
        ModeWWWRec = 77,
        ModeAuxRec,
        ModeMicRec,
        ModeRecMode,
        ModeTTS,
        // Controls and images Student (019) names that have no counterpart above.
        RecordPauseBtn,
        SeekSlider,
        RecentPointSlider,
        PositionValue,
        RecentPointValue,
        FileButtonCD,
        SpeakStudent,
        RecordStudent1,
        RecordStudent2,
        StateMachine,
        ButtonSpeakSave,
        ButtonSpeakReplay,
        jumpForwardButton,
        jumpBackButton,
        rewindBackButton,
        rewindForwardButton,
        specialButton,
        presentationModeButton,
        closeButton,
        outButton,
        recordStartButton,
        recordStopButton,
        recordPlaybackButton,
        StatusLabelLigth,
        StatusLabelDark,
        lockSettingsButton,
        attachedFilesButton,
        moduleProgressIndicator,
        minModuleIndicator,
        kelaAudio1,
        kelaAudio2,
        kelaAudio3,
        screenMagnifyButton,
        munificentsmilenormImage,
        hotHereButton,
        badNetwork,
        // The names Student (019) uses for the controls above.
        PlayBtn = ButtonPlay,
        PlayButton = ButtonPlay,
        puffMainButton = ButtonPlay,
        PauseBtn = ButtonPausePlay,
        pauseButton = ButtonPausePlay,
        StopBtn = ButtonStop,
        StopButton = ButtonStop,
        stopButton = ButtonStop,
        RecordBtn = ButtonRecord,
        recordButton = ButtonRecord,
        /// <summary>
        /// Six names here resolve to ButtonSpeak's value of 2, so a comparison with ButtonSpeak
        /// also matches every one of them.
        /// </summary>
        RecordSpeakBtn = ButtonSpeak,
        Speak = ButtonSpeak,
        speakButton = ButtonSpeak,
        microphone = ButtonSpeak,
        ButtonMicrophone = ButtonSpeak,
        RecordButtonToggle = ButtonSpeak,
        RecordSpeakPauseBtn = ButtonPauseSpeak,
        SpeakStopBtn = ButtonStopSpeak,
        RecordSpeakBtnMarkTeacher = ButtonSpeakMarkToSpeak,
        BackwardsBtn = ButtonRecap,
        RecapButtonToggle = ButtonRecap,
        RepeatBtn = ButtonRepeat,
        RepeatButton = ButtonRepeat,
        repeatButton = ButtonRepeat,
        MarkToSpeakBtn = ButtonMarkToSpeak,
        RepeatButtonMts = ButtonMarkToSpeak,
        SetBookmarkButton = BookmarkButtonSet,
        ClearBookmarkButton = BookmarkButtonClear,
        LeftBookmarkButton = BookmarkButtonArrowLeft,
        RightBookmarkButton = BookmarkButtonArrowRight,
        /// <summary>
        /// Both pairs map onto the slider tabulators, left = 17 and right = 18.
        /// </summary>
        SeekStartButton = DisplaySliderTabulatorLeft,
        TrackBarStart = DisplaySliderTabulatorLeft,
        SeekEndButton = DisplaySliderTabulatorRight,
        TrackBarEnd = DisplaySliderTabulatorRight,
        /// <summary>
        /// The upper position marker shows the program track; its images tell the track's state.
        /// </summary>
        Program = DisplaySliderCurrentPositionUpper,
        ProgramTrackButton = DisplaySliderCurrentPositionUpper,
        TrackBarCurrent = DisplaySliderCurrentPositionUpper,
        currentPositionSideToneSlider = DisplaySliderCurrentPositionUpper,
        /// <summary>
        /// The lower position marker shows the student track; its images tell the track's state.
        /// </summary>
        Student = DisplaySliderCurrentPositionLower,
        StudentTrackButton = DisplaySliderCurrentPositionLower,
        TrackBarCurrentFake = DisplaySliderCurrentPositionLower,
        currentPositionMicSliderGreen = DisplaySliderCurrentPositionLower,
        CurrentTimeLabel = LabelCurrentTime,
        PositionSlider = CurrentPositionSlider,
        BalanceSlider = SliderBalance,
        LFFileList = LessonFilesFilesArea,
        MyFilesRadioButton = LessonFilesMyFilesButton,
        MyFilesButton = LessonFilesMyFilesButton,
        OthersFilesRadioButton = LessonFilesSessionFilesButton,
        SessionFilesButton = LessonFilesSessionFilesButton,
        Sessions = LessonFilesSessionFilesButton,
        CallFileListButton = LessonFilesSessionFilesButton,
        HandoutRadioButton = LessonFilesHandoutButton,
        HandoutButton = LessonFilesHandoutButton,
        MyFiles = LessonFilesMyFilesText,
        SessionFiles = LessonFilesSessionFilesText,
        TutorFilesText = LessonFilesSessionFilesText,
        Handout = LessonFilesHandoutText,
        MyFilesTooltip = LessonFilesMyFilesTooltip,
        SessionFilesTooltip = LessonFilesSessionFilesTooltip,
        HandoutTooltip = LessonFilesHandoutTooltip,
        /// <summary>
        /// Delete and SaveAs take the values of LessonFilesHandoutReplaceFile (67) and
        /// LessonFilesHandoutSaveAs (68).
        /// </summary>
        Delete = LessonFilesHandoutReplaceFile,
        SaveAs = LessonFilesHandoutSaveAs,
        NoDownload = LessonFilesSaveFailed,
        HandoutSave = LessonFilesHandoutSaveDescription,
        filename = CurrentFileName,
        length = CurrentFileLength,
        FileButtonNew = ButtonNewFile,
        New = ButtonNewFile,
        FileButtonOpen = ButtonOpenFile,
        Open = ButtonOpenFile,
        FileButtonSave = ButtonSaveFile,
        Save = ButtonSaveFile,
        FileButtonDVD = ButtonDisc,
        CD = ButtonDisc,
        PlayAudioCD = ButtonDisc,
        FileButtonDVDMenu = ButtonMenu,
        DvdMenu = ButtonMenu,
        FileButtonPreviousTrack = ButtonPreviousTrack,
        DvdElementSeek = ButtonPreviousTrack,
        FileButtonNextTrack = ButtonNextTrack,
        DvdElementSkip = ButtonNextTrack,
        ModeButton = ButtonMode,
        MenuItemAudioGraph = ModeAudioGraph,
        FeaturesLineGraph = ModeAudioGraph,
        MenuItemInstructions = ModeInstructions,
        FeaturesInstruction = ModeInstructions,
        MenuItemSubtitles = ModeSubtitles,
        FeaturesSubtitles = ModeSubtitles,
        MenuItemCDPlayer = ModeCDPlayer,
        MenuItemTTS = ModeTTS,
        FeaturesTTS = ModeTTS,
        MenuItemChangeMode = ModeRecMode,
        /// <summary>
        /// The recording aliases land in the pinned block: MenuItemRecordTTS and
        /// ButtonRecordingVirtual are 77, the two Line names 78, the two Mic names 79, and
        /// MenuItemChangeMode 80.
        /// </summary>
        MenuItemRecordMic = ModeMicRec,
        ButtonRecordingMic = ModeMicRec,
        MenuItemRecordLine = ModeAuxRec,
        ButtonRecordingLine = ModeAuxRec,
        MenuItemRecordTTS = ModeWWWRec,
        ButtonRecordingVirtual = ModeWWWRec,
        MenuItemSpeak = MarkToSpeakText,
        MenuItemProgram = PlayProgramText,
        MenuItemListen = PlayStudentText,
        MenuItemRecord = RecordStudentText,
        /// <summary>
        /// A member added after this explicit alias without a value would become MenuItemRootMenu +
        /// 1 = 62 and silently share ButtonMarkToSpeak's number.
        /// </summary>
        DvdMenuItemRoot = MenuItemRootMenu
	}

	/// <summary>
	/// Distinct values are None = 0 to NameBookmark = 4; the aliases add no new numbers.
	/// </summary>
	public enum EventTypeBookmark
	{
		None,
		Clicked,
		SetBookmark,
		RemoveBookmark,
		NameBookmark,
		// The names Student (019) uses for the events above.
		Set = SetBookmark,
		Remove = RemoveBookmark,
		Select = Clicked,
		/// <summary>
		/// A bookmark clicked with Alt held: the host asks for its name.
		/// </summary>
		IconClickedWithAlt = NameBookmark,
		/// <summary>
		/// Last is NameBookmark + 1 = 5; a new member placed right after NameBookmark would also
		/// get 5 unless Last is moved to follow it.
		/// </summary>
		Last = NameBookmark + 1,
	}

	/// <summary>
	/// Distinct values run from None = 0 to FromToEnd = 14.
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
		/// <summary>
		/// A lesson-file list tab was chosen.
		/// </summary>
		ItemSelected,
		/// <summary>
		/// A slider drag starts, moves (Parameter is the position) and ends.
		/// </summary>
		FromToStart,
		FromToCursor,
		FromToEnd,
		// The names Student (019) uses for the events above.
		ButtonPressed = Clicked,
		FilesSelectedForOpen = FileSelectedToOpen,
		CopyFilesSelected = FileCopy,
		ButtonFileDelete = FileDelete,
		FilesSelectedForShare = CreateShare,
		FilesSelectedForReceive = RequestFileFromShare,
		/// <summary>
		/// The aliases before this line repeat earlier values, so Last is still FromToEnd + 1 = 15.
		/// </summary>
		Last = FromToEnd + 1,
	}

	/// <summary>
	/// Types of the supported playing modes.
	/// </summary>
	public enum PlayerMainActivityType
	{
		/// <summary>
		/// Nothing is 0, so a field of this type that was never assigned reads as Nothing.
		/// </summary>
		Nothing,
		MarkToSpeak,
		DigitizeAudio,
	}

	/// <summary>
	/// Numbered apart from CommandType: ScrollToFirstBookmark is 5 here but 3 there, so casting
	/// between the two enums changes the meaning.
	/// </summary>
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
	/// Values are implicit up to SetSaveButton = 21, then pinned at SetBalanceValue = 23,
	/// FileOpened = 41 and LockVoiceInsert = 63, which leaves 22, 40 and 62 unused.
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
		/// The block after this member ends at TabulatorReset = 39, so a second insertion here
		/// would push it to 41 and duplicate FileOpened without any compiler warning.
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
		/// SpeakStop follows as 42, and SetModeButton ends this run at 61.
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
		/// BookmarkModifyStatus and SeekEnabled follow as 64 and 65, so the alias ActivateTimeSeek
		/// is also 65.
		/// </summary>
		LockVoiceInsert = 63,
		BookmarkModifyStatus,
		SeekEnabled,
		// Commands Student (019) sends that have no counterpart above.
		ActivePlay,
		ActiveStop,
		ActiveRecord,
		ActiveRepeat,
		ActiveCallFileListForm,
		HideCallFileListForm,
		ActiveFileStrings,
		ShowFileStrings,
		AddSessionFilesTabToFile,
		DisableSessionFilesTab,
		SessionFilesHide,
		LocalFilesShow,
		OpenFilesDirectory,
		ListStart,
		ListEnd,
		RefreshHandouts,
		AudioGraphCurrentPositionText,
		AudioGraphShowing,
		FrmInstructionForm,
		FrmSubtitleForm,
		InstructionsShow,
		PositionValue,
		SetCaption,
		Play,
		Pause,
		Stop,
		Speak,
		Record,
		Recap,
		New,
		Open,
		Save,
		CdOpen,
		EnableTalk,
		DisableTalk,
		DisableSoundMenu,
		Close,
		RecordFrontProgramTrack,
		UnloadProgram,
		UnloadStudent,
		AudioRecord,
		VideoRecord,
		Vocabtrainer,
		Whiteboard,
		Primary50DocumentMode,
		SetDynamicWaveFormMode,
		SetPlayLoop,
		SetSeedButton,
		SetSpeed,
		SwitchView,
		showAnnotationFile,
		SystemCommandEnabled_DialogueCounter,
		SystemCommandEnabled_PlayPause,
		SystemCommandEnabled_StartStop,
		TextToSpeechStop,
		TextToSpeechVolumeChange,
		// The names Student (019) uses for the commands above.
		AddBookmark = SetBookmark,
		DeleteBookmark = ClearBookmark,
		CurrentPosition = SetCurrentPosition,
		AudioGraphCurrentPosition = SetCurrentPositionGraph,
		StartPosition = SetStartPosition,
		EndPosition = SetEndPosition,
		ChangeTime = CurrentTime,
		VolumeBarCommandBalance = SetBalanceValue,
		RemoveAllFilesFromList = LessonFilesClearFileArea,
		UpdateFileList = LessonFilesRefresh,
		DeleteFile = DeleteSelectedMyFile,
		ActivateCD = AudioCDPlayModeOn,
		DeActivateCD = AudioCDPlayModeOff,
		ActivateDVD = VideoDvdPlayModeOn,
		DeActivateDVD = VideoDvdPlayModeOff,
		ActivateTimeSeek = SeekEnabled,
		LockVITrackButtons = LockVoiceInsert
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
		AudioGraph,
		Text,
		positionbarHidden,
		/// <summary>
		/// graphs equals AudioGraph (2), so a test for either also matches the other.
		/// </summary>
		graphs = AudioGraph
	}

	/// <summary>
	/// DisplayWidth is 5 and LessonFilesType is pinned at 7, leaving 6 unused; counting runs to
	/// MarkToSpeakLocked = 33, and ButtonSpeakClick is pinned at 35, skipping 34.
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
		/// ButtonSpeakClick through ButtonPlayClick are 35 to 38 and ModeTTSVisible is 39; the
		/// aliases PlayerControlSpeak and PlayerControlStartPlay reuse 35 and 38.
		/// </summary>
		ButtonSpeakClick = 35,
		ButtonPauseSpeakClick,
		ButtonStopSpeakClick,
		ButtonPlayClick,
        ModeTTSVisible,
		// Properties Student (019) uses that have no counterpart above.
		MaxFontColor,
		MinFontColor,
		BalanceEnabled,
		TalkEnabled,
		SaveEnabled,
		ModeMarkToSpeak,
		ButtonSaveTTSVisible,
		ButtonNameBookmarkVisible,
		AudioDevicesStatus,
		LineinStatus,
		LoopbackStatus,
		PlayerControlStop,
		PlayerControlPausePlay,
		PlayerControlVoiceInsert,
		SpeechRecordToggle_Hooked,
		MuteWhileRecording,
		SystemTypeProperty,
		noFocusImage,
		// The names Student (019) uses for the properties above.
		ActiveBackgroundColor = BackgroundActiveColor,
		ColorActiveTextBackground = BackgroundActiveColor,
		InActiveBackgroundColor = BackgroundInactiveColor,
		ColorInActiveTextBackground = BackgroundInactiveColor,
		ColorActiveText = TextActiveColor,
		ColorInActiveText = TextInactiveColor,
		BookmarkPosition = BookmarkValue,
		CurrentBookmarkTitle = BookmarkName,
		FileOrPath = LessonFilesFile,
		Item = LessonFilesFile,
		LFFileListDirectory = LessonFilesType,
		ListFileType = LessonFilesType,
		Playlist = LessonFilesType,
		SelectedFile = LessonFilesSelectedFile,
		PlayerWidth = DisplayWidth,
		RecapEnabled = RecapEnable,
		ModeSubtitlesVisible = ModeSubtitleVisible,
		btnPanTooltipText = TooltipBalance,
		PlayerControlStartPlay = ButtonPlayClick,
		PlayerControlSpeak = ButtonSpeakClick,
	}

	/// <summary>
	/// Has the same parameters as GraphDisplayControl.DisplayGraphEventHandler but is a distinct
	/// delegate type, so an instance of one cannot be assigned to the other, though a method group
	/// converts to either.
	/// </summary>
	public delegate void MyEventHandler(object sender, MyEventArgs e);
	/// <summary>
	/// Delegate 
	/// </summary>
	public delegate void MyBookmarkEventHandler(object sender, MyBookmarkEventArgs e);

	/// <summary>
	/// Same signature as MyBookmarkEventHandler yet a separate type, so events declared with one of
	/// them do not accept delegate instances of the other.
	/// </summary>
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
		/// <summary>
		/// Numbered on its own: LessonFilesHandoutSaveDescription is 16 here but 75 in ControlType.
		/// </summary>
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

	/// <summary>
	/// Covers the same four colours as PropertyType, but as 1 to 4 in a different order from
	/// PropertyType's 14 to 17.
	/// </summary>
	public enum LFPropertyType
	{
		None,
		ActiveTextColor,
		InactiveTextColor,
		ActiveBackgroundColor,
		InactiveBackgroundColor
	}

	/// <summary>
	/// ErrorMessage is 3 and HandoutFiles is 4, while EventTypeLessonFile puts HandoutFiles at 7;
	/// only MyFiles (1) and SessionFiles (2) match by number.
	/// </summary>
	public enum LFFileListDirectory
	{
		None,
		MyFiles,
		SessionFiles,
		ErrorMessage,
		HandoutFiles,
		// The names Student (019) uses for the lists above.
		MyFile = MyFiles,
		SessionFile = SessionFiles,
		/// <summary>
		/// Other people's files: the session files.
		/// </summary>
		OtherDirectory = SessionFiles,
		Handout = HandoutFiles,
		HandoutDirectory = HandoutFiles,
		/// <summary>
		/// The list that shows why a folder cannot be listed.
		/// </summary>
		LocalFiles = ErrorMessage
	}

	/// <summary>
	/// Types of commands which can be sent to the lesson files
	/// </summary>
	public enum LFCommandType
	{
		/// <summary>
		/// All values are implicit, None = 0 to HideSaveAs = 21, so inserting a member renumbers
		/// every one after it.
		/// </summary>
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
		RefreshMyFiles,
		/// <summary>
		/// Show or hide the whole lesson-files area.
		/// </summary>
		Show,
		Hide,
		/// <summary>
		/// Allow or forbid saving handouts to a folder (double click).
		/// </summary>
		ShowSave,
		HideSave,
		/// <summary>
		/// Show or hide the Save As item of the handouts context menu.
		/// </summary>
		ShowSaveAs,
		HideSaveAs
	}

	/// <summary>
	/// FileCopy (5) and FileDelete (6) differ from EventTypePlayer's FileCopy (7) and FileDelete
	/// (8).
	/// </summary>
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

	/// <summary>
	/// Commands the tutor sends about collecting the student's files.
	/// </summary>
	public enum CollectCommandType
	{
		None,
		TUTOR_START_COLLECTING
	}

	/// <summary>
	/// Collect progress the student reports to the tutor.
	/// </summary>
	public enum CollectStatusType
	{
		/// <summary>
		/// The progress steps are 1 to 3 in declaration order, with None = 0.
		/// </summary>
		None,
		STUDENT_START_COLLECTING,
		STUDENT_COLLECT_SAVING,
		STUDENT_SAVING_ONLY_PLAYER
	}

	#endregion
} // namespace PlayerControl

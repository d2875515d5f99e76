/*
 * Declares the vocabulary the user interface uses to talk with the rest of the application. It
 * covers the notify, message and session-message handler delegates, the long list of notification
 * kinds, the main, sub and file UI states, message and log-off kinds, the commands and properties
 * of the button control area, and the layout property identifiers. Few values are set explicitly,
 * so most members take a number from their position.
 */
namespace StudentApplication
{
    public delegate void NotifyEventHandler(object sender, UserInterfaceNotifyEventArgs e);
    public delegate void UserInterfaceMessageEventHandler(object sender, UserInterfaceMessageEventArgs e);
    public delegate void UserInterfaceSessionMessageEventHandler(object sender, UserInterfaceSessionEventArgs e);

    /// <summary>
    /// Members count up from None at 0, so PollQueryViewExists is 64. APExamIDRequestChanged is
    /// pinned to 67, which leaves 65 and 66 without a name, and the members after it run from 68 to
    /// SetSearchResult at 100. Inserting a member above 67 shifts every value down to
    /// PollQueryViewExists, and one inserted below it shifts everything after it.
    /// </summary>
    public enum UserInterfaceEvent
    {
        None,
        InitializedStateManager,
        ClassroomChanged,
        ClassroomPosition,
        HelpStatus,
        Hidden,
        Name,
        ModelStudent,
        ActivityId,
        ActivityState,
        ChatEnabled,
        Label,
        OtherStudentName,
        UserInSessionChanged,
        UserInDiscussionGroupChanged,
        Folder,
        PlayerLocked,
        ConnectedStateManager,
        Tutor,
        GoToCorridor,
        ModuleInfoChanged,
        ProductIdInfoChanged,
        TutorMessage,
        ChatMessage,
        ClassroomChange,
        Message,
        GetSession,
        GetDiscussionGroup,
        OutOfMainSession,
        LockKeyboard,
        UnlockKeyboard,
        LockMouse,
        UnlockMouse,
        TestResponse,
        MixerMonitorInput,
        unused1,
        unsued2,
        PlayerFileFileInfo,
        UIChat,
        MixerRecordingVolume,
        MixerWaveOutMixRecordingVolume,
        IncompatibleSTM,
        VersionErrorStateManager,
        SoftwareUpdatePathChange,
        ReConnectToCorridor,
        TutorListQueryResult,
        ClassroomNameIWantToJoinPropertyChanged,
        NewTutorInCorridor,
        TutorLeftCorridor,
        FeedbackEnabled,
        FollowStatusChanged,
        ServiceControlChanged,
        ServiceControlStarted,
        ServiceControlStopped,
        ScreenFullScreen,
        ScreenStayOnTop,
        CustomMessage,
        ShareNameClassroomChanged,
        ShareNameSessionChanged,
        ShareNameUserChanged,
        PlayerCollectCommand,
        HandoutFileAdded,
        HandoutFileRemoved,
        HomeworkFolderChanged,
        PollQueryViewExists,
        APExamIDRequestChanged = 67,
        RoundTableConferenceCreated,
        RoundTableConferenceRemoved,
        RoundTableParticipantJoined,
        RoundTableParticipantLeft,
        RountTableParticipantRoleChanged,
        RoundTableParticipantAudioModeChanged,
        RoundTableChatMessageReceived,
        RoundTableChatEnabledChanged,
        SessionStateChanged,
        SessionChatEnabled,
        UILockChanged,
        TTSBookmarkChanged,
        TTSSubtitlesChanged,
        TTSRateChanged,
        TTSVoiceChanged,
        LockVoiceInsert,
        UnLockVoiceInsert,
        LockScreen,
        UnLockScreen,
        ActivityRecordMode,
        TTSSilenceRatioChanged,
        TTSSilenceChanged,
        TTSBeepChanged,
        PhoneSystemMonitorMode,
        EnableDriver,
        DisableDriver,
        TelephoneAutoAnswer,
        PronounceClientFeature,
        PronounceLicenseName,
        PronounceLicenseHolder,
        ActivityTimerValue,
        SetSearchQuery,
        SetSearchResult
    }

    /// <summary>
    /// Last is the final member of each of these three state enums, at 4 here, 1 in SubStateUI and
    /// 5 in FileStateUI, so adding a member before it raises its value.
    /// </summary>
    public enum MainStateUI
    {
        None,
        Startup,
        Player,
        Chat,
        Last
    }

    public enum SubStateUI
    {
        None,
        Last
    }

    public enum FileStateUI
    {
        None,
        NoFile,
        NewFile,
        NamedFile,
        ModifiedFile,
        Last
    }

    public enum MainMsgType
    {
        Unknown,
        TutorMessage,
        ChatMessage
    }

    /// <summary>
    /// MsgType gives ChatMessage the value 3 while MainMsgType gives it 2, so casting between the
    /// two enums does not keep the meaning.
    /// </summary>
    public enum MsgType
    {
        Unknown,
        ChatEnable,
        ChatDisable,
        ChatMessage,
        UserMessage
    }

    public enum LogOffType
    {
        None,
        ConnectionFailure,
        ClassroomChange,
        JoinFailure,
        SessionLogoff
    }

    public enum ControlAreaCommand
    {
        None,
        DownCallButton,
        UpCallButton,
        EnableCallButton,
        DisableCallButton,
        DownChatButton,
        UpChatButton,
        DownPlayerButton,
        UpPlayerButton,
        DisablePlayerButton,
        EnablePlayerButton,
        DisableChatButton,
        EnableChatButton,
        DisableFollowButtons,
        EnableFollowButtons,
        ActivateFollowLeft,
        ActivateFollowCenter,
        ActivateFollowRight,
        HideChatButton,
        ShowChatButton,
        HideCallButton,
        ShowCallButton,
        HideMessageButton,
        ShowMessageButton,
        ChatButtonText,
        PlayerButtonText,
        // The help request is shown on the call button.
        PushOnHelpButton = DownCallButton,
        PushOffHelpButton = UpCallButton
    }

    public enum ControlAreaProperty
    {
        None,
        CallButtonStatus
    }

    /// <summary>
    /// None takes 0, so the identifiers run from LocationX at 1 to ButtonareaFollowLeftY at 9.
    /// </summary>
    public enum PropertyId
    {
        None,
        LocationX,
        LocationY,
        Width,
        Height,
        ButtonareaPlayerButtonX,
        ButtonareaPlayerButtonY,
        ButtonareaChatButtonY,
        ButtonareaCallButtonY,
        ButtonareaFollowLeftY
    }

}

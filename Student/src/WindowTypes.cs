/*
 * Declares, window by window, the handler delegate and the event, property, control and type enums
 * of the message, personal data, popup, settings, status area, testing, wait and save-prompt
 * windows. Most enums open with None at 0, so an unset field reads as no choice.
 * PopupControlButton instead holds bit values that combine into named button sets.
 */
namespace StudentApplication
{
    // Message window
    public delegate void MessageWindowEventHandler(object sender, MessageEventArgs e);

    public enum MessageWindowType
    {
        None,
        SendMessage,
        ReceiveMessage
    }

    public enum MessageWindowEventType
    {
        None,
        SendButtonClicked,
        CancelButtonClicked,
        ReplyButtonClicked,
        LinkClicked
    }

    /// <summary>
    /// LinkClicked is 2 here but 4 in MessageWindowEventType, so property kinds and event kinds
    /// cannot be cast into one another.
    /// </summary>
    public enum MessageWindowProperty
    {
        None,
        Text,
        LinkClicked
    }

    public enum MessageWindowControlAction
    {
        None,
        DisableSendButton,
        EnableSendButton,
        DisableReplyButton,
        EnableReplyButton
    }

    public enum MessageWindowControlType
    {
        None,
        SendButton,
        CancelButton,
        ReplyButton,
        TextArea,
        TitleText,
        MessageText
    }

    /// <summary>
    /// There is no None member, so TitleText is 0 and is also the default value of an unset field
    /// of this type.
    /// </summary>
    public enum GMessageWindowProperty
    {
        TitleText,
        DefaultUserName,
        GroupMembersTooltip,
        GroupMemberNames
    }

    // Personal data window
    public delegate void PersonalDataWindowEventHandler(object sender, PesonalDataEventArgs e);

    public enum PersonalDataWindowControlType
    {
        None,
        ApplyButton,
        CancelButton,
        TitleText,
        UserNameText,
        UserNameTextBox,
        UserClassroomPositionText,
        UserClassroomPositionTextBox,
        UserAPTestID
    }

    public enum PersonalDataWindowEventType
    {
        None,
        ApplyButtonClicked,
        CancelButtonClicked
    }

    // Popup window
    public delegate void PopupButtonControlEventHandler(object sender, PopupWindowEventArgs e);

    /// <summary>
    /// Cancel, Apply and Help each take a separate bit (1, 2 and 4), so a set is tested with a
    /// bitwise and. For example, (OkCancelHelp &amp; Help) != 0 holds because 7 &amp; 4 is 4.
    /// </summary>
    public enum PopupControlButton
    {
        None = 0,
        Cancel = 1,
        Apply = 2,
        Help = 4,
        // The button sets the windows ask for by name.
        ApplyCancel = Apply | Cancel,
        ApplyAndCancel = ApplyCancel,
        CancelApplyButton = ApplyCancel,
        Visible_OK_Cancel = ApplyCancel,
        ApplyWord = ApplyCancel,
        Send = ApplyCancel,
        Reply = ApplyCancel,
        OkCancelHelp = Apply | Cancel | Help,
        Ok_Cancel_Help = OkCancelHelp
    }

    public enum PopupControlEventType
    {
        None,
        /// <summary>
        /// Here Help is 3, not the 4 it has in PopupControlButton, so an event kind cannot be cast
        /// to the matching button bit.
        /// </summary>
        CancelButtonClicked,
        ApplyButtonClicked,
        HelpButtonClicked
    }

    public enum PopupControlPropertyType
    {
        None,
        CancelButtonText,
        ApplyButtonText,
        HelpButtonText,
        CancelButtonTooltipText,
        ApplyButtonTooltipText,
        HelpButtonTooltipText,
        ApplyButtonEnable,
        ApplyButtonDisable,
        ApplyButtonStatus,
        CancelButtonStatus
    }

    // Settings window
    public delegate void SettingsWindowEventHandler(object sender, SettingsWindowEventArgs e);

    public enum SettingsWindowControlType
    {
        None,
        ApplyButton,
        CancelButton,
        TitleText,
        LanguageText,
        SettingsText,
        AlwaysOnTopText,
        AlwaysOnTopCheck,
        AudioGraphText,
        AudioGraphCheck,
        ModuleInfo
    }

    public enum SettingsWindowEventType
    {
        None,
        ApplyButtonClicked,
        CancelButtonClicked
    }

    public enum SettingsWindowPropertyType
    {
        None,
        TextSavingOption,
        TextSampleRate,
        TextBitsPerSample,
        TextChannel,
        TextMono,
        TextStereo,
        SelectedSampleRate,
        SelectedBitsPerSecond,
        SelectedChannel,
        AudioGraphSelectionVisible
    }

    // Status area
    public delegate void StatusAreaEventHandler(object sender, StatusAreaWindowEventArgs e);

    public enum StatusAreaEventType
    {
        None,
        GroupMembersShow
    }

    public enum StatusAreaProperty
    {
        None,
        ActivityNameText,
        ConnectedNameText,
        SessionNameText,
        ClassroomPositionText,
        TeacherControlLogo,
        IntercomLogo,
        ModelStudentLogo
    }

    // Testing window
    public delegate void TestingWindowEventHandler(object sender, TestingWindowEventArgs e);

    public enum TestWindowEventType
    {
        None,
        Unjoin,
        Join,
        StartSpeak,
        StopSpeak,
        NewFile,
        StartTestRound,
        StopTestRound,
        ChangeMainVolume,
        ToggleMute,
        ToggleSideTone,
        OpenFile,
        OpenStream,
        NewOFile,
        NewStream,
        // The names the open test raises them by.
        FileOpen = OpenFile,
        StreamOpen = OpenStream,
        FileNext = NewOFile,
        StreamNext = NewStream
    }

    /// <summary>
    /// None at 0 and Undefined at 1 are distinct values, so a check for one does not match the
    /// other.
    /// </summary>
    public enum TestWindowTestType
    {
        None,
        Undefined,
        LogOn,
        Speak,
        Mixer,
        FileOpen
    }

    // Wait event window
    public delegate void WaitEventWindowEventHandler(object sender, WaitEventWindowEventArgs e);

    public enum WaitEventWindowEventType
    {
        None,
        /// <summary>
        /// The three cancel events take 1 to 3, in the same order as Open, Save and Transfer in
        /// WaitEventWindowType below.
        /// </summary>
        CancelOpenButtonClicked,
        CancelSaveButtonClicked,
        CancelTransferButtonClicked
    }

    public enum WaitEventWindowProperty
    {
        None,
        MainText,
        ActionImage,
        Animation,
        CancelText
    }

    public enum WaitEventWindowType
    {
        None,
        Open,
        Save,
        Transfer
    }

    // Do you want to save window
    public delegate void DoYouWantToSaveWindowEventHandler(object sender, WantSaveWindowEventArgs e);

    public enum WantSaveWindowEventType
    {
        None,
        YesButtonClicked,
        NoButtonClicked
    }

    public enum WantSaveWindowProperty
    {
        None,
        DoYouWantToSaveText,
        YesText,
        NoText,
        YesTooltipText,
        NoTooltipText,
        Location,
        ReturnValue
    }
}

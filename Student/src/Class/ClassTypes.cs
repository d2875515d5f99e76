/*
 * Declares shared value types for the class layer: event kinds and handler signatures for data
 * access, the numbered error kinds the error box shows, the causes of a file change, the features
 * a tutor can lock, connection modes and supported Windows versions. The enums use the default int
 * backing and carry no behavior, so their meaning lies in how their numbers are compared and
 * indexed.
 */
using System;

namespace StudentApplication.Class
{
    /// <summary>
    /// These two handlers have the same signature but are distinct delegate types, so one method
    /// can be attached to either, while an instance of one cannot be assigned to a variable of the
    /// other without wrapping.
    /// </summary>
    public delegate void AppDataDBEventHandler(object sender, AppDataDBEventArgs e);
    public delegate void DataReaderEventHandler(object sender, AppDataDBEventArgs e);

    public enum AppDataDBEventType
    {
        None,
        Exception,
        SetOk,
        QueryOk
    }

    /// <summary>
    /// Values 1 to 4 count up from None, then the file and player kinds restart at 1000, so
    /// FileOpen is 1000 and STMError is 1025. Count therefore lands on 1026 rather than on the
    /// number of kinds, and 5 through 999 have no name.
    /// </summary>
    public enum ErrorType
    {
        None = 0,
        RegistryEntryLocalMachine,
        ScreenTransferWindowCreate,
        ScreenTransferWindowShow,
        FatalErrorLimit,
        FileOpen = 1000,
        FileNew,
        FileSave,
        FileDoesNotExist,
        PlayerError,
        PlayerStart,
        PlayerStop,
        PlayerStopSpeak,
        PlayerStopRecord,
        PlayerPause,
        PlayerStartSpeak,
        PlayerStartRecording,
        PlayerRecap,
        PlayerSetPosition,
        PlayerSetStartPosition,
        PlayerSetEndPosition,
        PlayerNotifyOpened,
        CreateBookmarkAnnotation,
        DeleteBookmarkAnnotation,
        StartBrowserByLink,
        OpenActionLog,
        OpenEventLog,
        OpenErrorLog,
        SelectRecordingDevice,
        AudioWizard,
        STMError,
        Count,

        // The names the error box (MainForm.errorTimer_Tick) reads for the kinds above.
        FatalError = FatalErrorLimit,
        MissingRegistryEntry = RegistryEntryLocalMachine,
        WindowCreate = ScreenTransferWindowCreate,
        WindowShow = ScreenTransferWindowShow,
        PlayerSpeak = PlayerStartSpeak,
        PlayerRecord = PlayerStartRecording,
        PlayerNear = PlayerSetPosition,
        PlayerMiddle = PlayerSetStartPosition,
        PlayerFar = PlayerSetEndPosition,
        PlayerBookmark = CreateBookmarkAnnotation,
        PlayerBookmarkDelete = DeleteBookmarkAnnotation,
        MultipleApplication = StartBrowserByLink,
        WizardAudio = AudioWizard,
        WizardMicSelection = SelectRecordingDevice,

        // Kinds the error box shows without a text of its own; nothing reports them, and they
        // stand beyond Count, outside the error table.
        FileMissingFromFileExplorer = Count + 1,
        NoFileList,
        NoReadAccess,
        Unknown
    }

    public enum FileChangeActionType
    {
        None,
        CloseButton,
        ExitMenuitem,
        SaveQueryEndSession,
        NewFileButton,
        NewFileMenuItem,
        OpenFileFailure,
        OpenFileButton,
        OpenFileMenuItem,
        OpenCDDVDDrive,
        SaveFileMenuItem,
        TutorClose,
        MyFilesOpen,
        SessionFilesOpen,
        TutorOpened
    }

    /// <summary>
    /// The system features a tutor's user interface lock switches; each indexes
    /// UserInterfaceData.FeatureMapTable for its bit in FeatureSystem.
    /// </summary>
    public enum FeatureTypes
    {
        /// <summary>
        /// The explicit 0 keeps the twelve features at 0 through 11, so inserting a member anywhere
        /// but the end shifts the index of every feature after it.
        /// </summary>
        MinimizeMaximize = 0,
        Close,
        Tools,
        ReadWriteControl,
        DiscussionChatMenu,
        CallSessionLeaderMenu,
        Roundtable,
        Verifier,
        Pagination,
        OpenWindow,
        OpenFolder,
        CreateCollect
    }

    public enum LiteConnectionMode
    {
        None,
        Standalone,
        StaticServer,
        ChangeableServer
    }

    public enum SupportedOSVersionType
    {
        none,
        XP,
        Vista,
        Windows7,
        Windows8
    }
}

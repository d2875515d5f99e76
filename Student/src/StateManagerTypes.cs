/*
 * Declares the state manager's event kinds, connection states, file-transfer kinds and message
 * command keys. It also declares the delegates that carry state-manager, file, license,
 * process-thread, player and screen-transfer events.
 */
namespace StudentApplication
{
    public delegate void StateManagerEventHandler(object sender, StmEventArgs e);

    public enum StateManagerEventType
    {
        None,
        ClassroomChanged,
        ClassroomSessionChanged,
        ClassroomStateChanged,
        ClassroomUserChanged,
        Connected,
        Disconnected,
        LogOnStatusChanged,
        ServerVersion,
        SessionStateChanged,
        SessionUserChanged,
        UserLogOnStatusChanged,
        UserStateChanged,
        InternalException
    }

    public enum StateManagerStateType
    {
        None,
        Disconnected,
        ConnectedToStm,
        ConnectedToTutor
    }

    /// <summary>
    /// Unlike the handlers above, these five file delegates and the license delegate take only the
    /// STM.Events data and no sender argument.
    /// </summary>
    public delegate void FileFolderUpdatedEventHander(STM.Events.FolderUpdatedEventArgs e);
    public delegate void FileListReceivedEventHander(STM.Events.FileListReceivedEventArgs e);
    public delegate void FileShareListReceivedEventHander(STM.Events.ShareListReceivedEventArgs e);
    public delegate void FileStartReceiveEventHander(STM.Events.FileStartEventArgs e);
    public delegate void FileStartSendEventHander(STM.Events.FileStartEventArgs e);
    public delegate void LicenseEventHandler(STM.Events.LicenseReply e);

    public enum FileTransferType
    {
        GetFromShare,
        SendToShare,
        SendToTutor
    }

    public delegate void ProcessThreadCallbackEventHandler(object sender, ProcessThread.ProcessThreadEventArgs e);

    public delegate void PlayerAnnotationCallbackEventHandler(object sender, PlayerAnnotationEventArgs e);
    public delegate void PlayerCallbackEventHandler(object sender, PlayerCallbackEventArgs e);
    public delegate void PlayerTimelineInfoEventHandler(object sender, PlayerTimelineInfoEventArgs e);

    public enum ScreenEventType
    {
        None,
        TransferStart,
        TransferStop,
        RecordingStart,
        RecordingStop
    }

    /// <summary>
    /// The sender is typed STM.Objects.IUser rather than object, so a handler gets the user without
    /// a cast.
    /// </summary>
    public delegate void ScreenTransferEventHandler(STM.Objects.IUser sender, ScreenEventArgs e);

    public static class MessageCommandStrings
    {
        /// <summary>
        /// Some constant names differ from their texts: SHOWTIME holds "WaitTime" and MESSAGEID
        /// holds "ID", so code matching by literal must use the text, not the constant's name.
        /// </summary>
        public const string COMMAND = "Command";
        public const string MESSAGE = "Message";
        public const string SHOWTIME = "WaitTime";
        public const string DIGITCOUNT = "DigitCount";
        public const string MESSAGEID = "ID";
    }

    public enum MessageCommands
    {
        /// <summary>
        /// Numbering from 1 leaves 0 unnamed, so a zero value, such as an unset field, matches none
        /// of the four commands.
        /// </summary>
        ADDMESSAGE = 1,
        CLEARMESSAGES,
        CLOSEWINDOW,
        TIMEDCLOSE
    }
}

/*
 * Declares the control identifiers, file-status values, event kinds and property keys the forms
 * use for window texts, buttons and transfer status, together with the handler delegates of the
 * stream, query and tutor-selection windows.
 */
namespace StudentApplication.Forms
{
    public enum HRControlType
    {
        /// <summary>
        /// Every value is explicit, and 1 through 20 each appear once, with 17 listed out of order.
        /// A new member without its own value takes the previous value plus one, so one placed
        /// after UpdateFileareaListView would duplicate CouldNotDeleteText at 18.
        /// </summary>
        None = 1,
        WindowTitleText = 2,
        BrowseButtonText = 3,
        columnNameText = 4,
        columnSizeText = 5,
        columnModifiedText = 6,
        groupBoxText = 7,
        SendButtonText = 8,
        columnStatusText = 9,
        StatusUndelivered = 10,
        StatusSending = 11,
        StatusDelivered = 12,
        StatusError = 13,
        ReplaceMessageBoxText = 14,
        ReplaceMessageBoxTitleText = 15,
        CannotReplaceText = 16,
        CouldNotDeleteText = 18,
        ContextMenuDeleteText = 19,
        UpdateFileareaListView = 17,
        UpdateFileTransferStatus = 20
    }

    public enum HRFileStatus
    {
        /// <summary>
        /// Starting at 1 leaves 0, the default of an unset field, without a name, and Last ends at
        /// 6. The four Status entries of HRControlType keep this order but sit 8 higher, at 10 to
        /// 13.
        /// </summary>
        None = 1,
        Undelivered,
        Sending,
        Delivered,
        Error,
        Last
    }

    public delegate void OpenStreamWindowEventHandler(object sender, OpenStreamWindowEventArgs e);

    public enum OpenStreamWindowEventType
    {
        None,
        ApplyButtonClicked,
        CancelButtonClicked
    }

    public enum OpenStreamWindowPropertyType
    {
        None,
        TitleText,
        HelpText,
        OkText,
        CancelText
    }

    public delegate void QueryWindowEventHandler(object sender, QueryWindowEventArgs e);

    public enum QueryWindowEventType
    {
        None,
        ApplyButtonClicked,
        CancelButtonClicked
    }

    public enum QueryWindowPropertyType
    {
        None,
        TitleText,
        HelpText,
        OkText,
        CancelText,
        TextBoxDefault,
        PromptText,
        ServerList
    }

    public enum QueryWindowType
    {
        None,
        ServerName,
        ServerChange,
        ServerConnect
    }

    public delegate void TutorSelectionWindowEventHandler(object sender, TutorSelectionWindowEventArgs e);

    public enum TutorSelectionWindowEventType
    {
        None,
        ApplyButtonClicked,
        CancelButtonClicked
    }

    public enum TutorSelectionWindowPropertyType
    {
        None,
        TitleText,
        HelpText,
        OkText,
        CancelText,
        SelectionList,
        TutorNameText,
        ClassroomNameText
    }
}

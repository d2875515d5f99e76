namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Holds a delegate type for responding to a folder being shared or unshared...
	/// </summary>
	public delegate void FileUtilFolderShare (FolderShareEventArgs a_Args);

	/// <summary>
	/// Holds a delegate type for responding to a received file list...
	/// </summary>
	public delegate void FileUtilFileListReceived (FileListReceivedEventArgs a_Args);

    /// <summary>
    /// Holds a delegate type for responding to a received share list...
    /// </summary>
    public delegate void FileUtilShareListReceived (ShareListReceivedEventArgs a_Args);

	/// <summary>
	/// Holds a delegate type for responding to a transfer starting...
	/// </summary>
    public delegate void FileUtilStartTransfer(StartTransferEventArgs a_Args);
}

namespace SYNEVEL.FileUtility
{ 
	/// <summary>
	/// A delegate type for hooking up transfer notifications.
	/// </summary>
	public delegate void FileTransferUpdated(TransferUpdatedEventArgs a_Args);
}

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Holds a delegate type for responding to a file transfer completing...
	/// </summary>
	public delegate void FileTransferEnded(TransferEndedEventArgs a_Args);
}

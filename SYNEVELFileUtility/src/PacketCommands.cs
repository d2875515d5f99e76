/*
 * Names packet kinds. Values count from zero in declaration order, so inserting a member renumbers
 * every later one.
 */
namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// The packet type...
	/// </summary>
	public enum PacketCommands
	{
		New,
        Abort,
        Pause,
        Continue,
        Data,
        Error,
		ShareList,
        ShareFileList,
        Missing,
        Sending_Done,
		Status,
		KeepAlive,
		ListenFolder,
		RemoveListenFolder,
        FolderUpdated,
        TransferMethod,
        MaxTransferRate
    }
}

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Specifies whether the transfer is a send or receive...
	/// </summary>
    public enum FileTransferType
	{
		/// <summary>
		/// Send is 0 and is the default value.
		/// </summary>
		Send,
        Receive
	};
}

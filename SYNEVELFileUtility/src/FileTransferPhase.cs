namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// The phase the transfer is in...
	/// </summary>
	public enum FileTransferPhase
	{
		/// <summary>
		/// None is the default before the transfer starts.
		/// </summary>
		None,
		CollectClients,
		CollectMissing,
		Send
	};
}

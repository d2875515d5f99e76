namespace Roundabout
{
	/// <summary>
	/// The callbacks of ConnectivityClient and ExtensionInterface. They are raised on the bus's own
	/// receive thread.
	/// </summary>
	public class ClientEvents
	{
		/// <summary>
		/// The client has joined the server; a_bReconnected is true when this ConnectivityClient had
		/// been connected before.
		/// </summary>
		public delegate void ConnectedCallback(bool a_bReconnected);

		/// <summary>
		/// A connection that had been made has ended (by Disconnect or by the server).
		/// </summary>
		public delegate void DisconnectedCallback();

		public delegate void DataReceivedCallback(IClient aFrom, byte[] aData);

		public delegate void ClientChangedCallback(IClient aClient);
	}
}

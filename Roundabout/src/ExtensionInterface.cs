namespace Roundabout
{
	/// <summary>
	/// What an ExtensionInterface sends through: a ConnectivityClient on a member, the server on
	/// the server.
	/// </summary>
	internal interface IExtensionOwner
	{
		void SendData(string a_strExtension, int a_iId, byte[] a_pData, int a_iLength);
		void SendDataToServer(string a_strExtension, byte[] a_pData, int a_iLength);
		void Release(ExtensionInterface a_Extension);
	}

	/// <summary>
	/// A named channel on the bus. Data sent through it reaches the extension of the same name:
	/// on another member (SendData) or on the server (SendDataToServer). Members and the server
	/// use the same type.
	/// </summary>
	public class ExtensionInterface
	{
		private readonly IExtensionOwner m_Owner;

		public event ClientEvents.DataReceivedCallback DataReceived;
		public event ClientEvents.ClientChangedCallback ClientLeft;

		internal ExtensionInterface(string a_strName, IExtensionOwner a_Owner)
		{
			Name = a_strName;
			m_Owner = a_Owner;
		}

		internal string Name { get; }

		public void SendData(int a_iId, byte[] a_pData, int a_iLength)
		{
			m_Owner.SendData(Name, a_iId, a_pData, a_iLength);
		}

		public void SendDataToServer(byte[] a_pData, int a_iLength)
		{
			m_Owner.SendDataToServer(Name, a_pData, a_iLength);
		}

		/// <summary>
		/// Detaches the channel; nothing more arrives on it.
		/// </summary>
		public void Release()
		{
			m_Owner.Release(this);
		}

		internal void OnDataReceived(IClient a_From, byte[] a_pData)
		{
			ClientEvents.DataReceivedCallback handler = DataReceived;
			if (handler != null)
				handler(a_From, a_pData);
		}

		internal void OnClientLeft(IClient a_Client)
		{
			ClientEvents.ClientChangedCallback handler = ClientLeft;
			if (handler != null)
				handler(a_Client);
		}
	}
}

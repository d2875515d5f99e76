using STM.Enums;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;

namespace STM
{
	/// <summary>
	/// The state manager as an application and its controls see it: the connection, who this
	/// client is, the classrooms, the operations and the events.
	/// </summary>
	public interface IStateManager
	{
		/// <summary>Connects to the classroom server as the given kind of user and logs in.</summary>
		bool Connect(UserType a_UserType, string a_strAddress, string a_strDomainPostfix);
		bool Disconnect();
		bool Shutdown();
		void ForceReconnect();

		/// <summary>This client's own user.</summary>
		void WhoAmI(ref IUser a_pMe);

		IClassRoomList ClassRoomListInterface { get; }
		IStateManagerEvents Events { get; }
		ICommonOperations CommonOperationsInterface { get; }
		IAudioOperations AudioOperationsInterface { get; }
	}
}

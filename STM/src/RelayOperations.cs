/*
 * Manages relay users. Users are created and removed through RELAY packets sent to the state
 * manager, and the start and end of a relay user's operation go through Utils.Communication.
 * Creation and removal share the CREATE_USER command and differ only in Operation, Add or Delete.
 * Neither packet sets a source classroom.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

namespace STM
{
	public class RelayOperations : IRelayOperations, IDisposable
	{
		public RelayOperations()
		{
		}

		#region IDisposable Members

		/// <summary>
		/// With disposing true this calls ReleaseResources; derived classes may override it.
		/// </summary>
		protected virtual void Dispose( bool disposing ){

			if( disposing )
			{
				ReleaseResources();
			}
		}

		private void ReleaseResources(){}

		public void Dispose(){

			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion

		#region IRelayOperations Members

		public virtual IRelayEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// The user type is boxed to object before it is added. The domain postfix follows it and
		/// may be null, which is what the one-argument overload passes.
		/// </summary>
		public virtual void CreateUser( UserType a_Type, string a_DomainPostfix )
		{
			Packet l_pPacket = new Packet();

			l_pPacket.Class = PacketClass.SERVER;
			l_pPacket.Type = PacketType.RELAY;
			l_pPacket.Command = PacketCommand.CREATE_USER;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.AddData( (object)a_Type );
			l_pPacket.AddData( a_DomainPostfix );

			Utils.Communication.SendToStateManager( l_pPacket );
		}

		public virtual void CreateUser( UserType a_Type )
		{
			CreateUser( a_Type, null );
		}

		/// <summary>
		/// Sends the user object itself, not a SimpleItem, and does not check it for null.
		/// </summary>
		public virtual void RemoveUser( IUser a_User )
		{
			Packet l_pPacket = new Packet();

			l_pPacket.Class = PacketClass.SERVER;
			l_pPacket.Type = PacketType.RELAY;
			l_pPacket.Command = PacketCommand.CREATE_USER;
			l_pPacket.Operation = STM.Enums.StateOperation.Delete;
			l_pPacket.AddData( a_User );

			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Delegates to Utils.Communication; EndUserOperation is the matching end call.
		/// </summary>
		public virtual void StartUserOperation( IUser a_RelayUser )
		{
			Utils.Communication.StartRelayUserOperation( a_RelayUser );
		}

		public virtual void EndUserOperation( IUser a_RelayUser  )
		{
			Utils.Communication.EndRelayUserOperation( a_RelayUser );
		}

		#endregion
	}
}

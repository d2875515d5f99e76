/*
 * Starts and ends a webcam stream for a session by sending WEBCAM_START packets to the state
 * manager, with Add to start and Delete to end. Starting always marks the property bag as unicast.
 * Ending can target the whole session or, when a user is given, that user within it.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;


namespace STM
{
	internal class WebcamOperations : IWebcamOperations
	{
		public WebcamOperations()
		{
		}

		#region IWebcamOperations Members

		/// <summary>
		/// A null bag is replaced with a new one. Otherwise the caller's own bag receives the
		/// ConnectionType entry, so the caller sees that change afterwards.
		/// </summary>
		public virtual bool StartWebcamToGroup( IClassRoom a_pClassroom, ISession a_pSession, IPropertyBag a_pProperties)
		{
			if( a_pClassroom == null ) return false;
			if( a_pSession == null ) return false;
			Packet a_pPacket = new Packet();
			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.WEBCAM;
			a_pPacket.Command = PacketCommand.WEBCAM_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Add;
			a_pPacket.FromClassRoom = a_pClassroom;
			if( a_pProperties == null )
				a_pProperties = new PropertyBag();
			a_pProperties.SetProperty("ConnectionType", "UNICAST");
			a_pPacket.AddData( a_pSession.Simple );
			a_pPacket.AddData( a_pProperties );
			bool bRetVal = Utils.Communication.SendToStateManager( a_pPacket );
			GC.KeepAlive(this);
			return bRetVal;
		}

		/// <summary>
		/// Passes a null user, so the packet carries only the session.
		/// </summary>
		public virtual bool EndWebcamToGroup( IClassRoom a_pClassroom, ISession a_pSession )
		{
			return EndWebcam( a_pClassroom, a_pSession, null );
		}

		public virtual bool EndWebcam( IClassRoom a_pClassroom, ISession a_pSession, IUser a_pUser )
		{
			if( a_pClassroom == null ) return false;
			if( a_pSession == null ) return false;
			Packet a_pPacket = new Packet();
			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.WEBCAM;
			a_pPacket.Command = PacketCommand.WEBCAM_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Delete;
			a_pPacket.FromClassRoom = a_pClassroom;
			a_pPacket.AddData( a_pSession.Simple );
			// The user is added as a second data item only when one is given, so the payload holds
			// one or two items.
			if( a_pUser != null )
				a_pPacket.AddData( ((IItem)a_pUser).SimpleItem );
			bool bRetVal = Utils.Communication.SendToStateManager( a_pPacket );
			GC.KeepAlive(this);
			return bRetVal;
		}

		public virtual IWebcamEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		#endregion
	}
}

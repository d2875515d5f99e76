/*
 * Drives shared whiteboards: starting, stopping, joining, leaving and setting properties each
 * become a WHITEBOARD packet for the destination, sent to the state manager. Start and Stop share
 * the START command, and Join and Leave share JOIN; each pair is told apart by Add or Delete. The
 * one-argument SetProperty instead applies each key and value directly to the local whiteboard
 * through Utils.Camelot.Whiteboard. These methods check no arguments, so a null destination throws
 * when its SimpleItem is read.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

namespace STM
{
	internal class WhiteboardOperations : IWhiteboardOperations, IDisposable
	{
		public WhiteboardOperations()
		{
		}

		private void ReleaseResources()
		{
		}

		#region IWhiteboardOperations Members

		/// <summary>
		/// The classroom goes in as the packet source, and the destination's SimpleItem is the only
		/// data item.
		/// </summary>
		public virtual void Start( IClassRoom a_pClassRoom,	IItem a_pDestination 	 )
		{
			Packet l_pPacket = new Packet();
			l_pPacket.Class = 
				PacketClass.SERVER;
			l_pPacket.Type = PacketType.WHITEBOARD;
			l_pPacket.Command = PacketCommand.START;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_pClassRoom;
			l_pPacket.AddData( a_pDestination.SimpleItem );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Same packet as Start, with Operation Delete.
		/// </summary>
		public virtual void Stop( IClassRoom a_pClassRoom,	IItem a_pDestination 	 )
		{
			Packet l_pPacket = new Packet();
			l_pPacket.Class = 
				PacketClass.SERVER;
			l_pPacket.Type = PacketType.WHITEBOARD;
			l_pPacket.Command = PacketCommand.START;
			l_pPacket.Operation = STM.Enums.StateOperation.Delete;
			l_pPacket.FromClassRoom	= a_pClassRoom;
			l_pPacket.AddData( a_pDestination.SimpleItem );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// JOIN with Add; Leave sends the same payload with Delete.
		/// </summary>
		public virtual void Join(  IClassRoom a_pClassRoom,	IItem a_pDestination	 )
		{
			Packet l_pPacket = new Packet();
			l_pPacket.Class = 
				PacketClass.SERVER;
			l_pPacket.Type = PacketType.WHITEBOARD;
			l_pPacket.Command = PacketCommand.JOIN;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_pClassRoom;
			l_pPacket.AddData( a_pDestination.SimpleItem );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		public virtual void Leave(  IClassRoom a_pClassRoom,	IItem a_pDestination	 )
		{
			Packet l_pPacket = new Packet();
			l_pPacket.Class = 
				PacketClass.SERVER;
			l_pPacket.Type = PacketType.WHITEBOARD;
			l_pPacket.Command = PacketCommand.JOIN;
			l_pPacket.Operation = STM.Enums.StateOperation.Delete;
			l_pPacket.FromClassRoom	= a_pClassRoom;
			l_pPacket.AddData( a_pDestination.SimpleItem );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Sends the bag after the destination item, under the PROPERTIES command.
		/// </summary>
		public virtual void SetProperty( IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties )
		{
			Packet l_pPacket = new Packet();
			l_pPacket.Class = 
				PacketClass.SERVER;
			l_pPacket.Type = PacketType.WHITEBOARD;
			l_pPacket.Command = PacketCommand.PROPERTIES;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_pClassRoom;
			l_pPacket.AddData( a_pDestination.SimpleItem );
			l_pPacket.AddData( a_pProperties );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Access exposed events of whiteboard operations
		/// </summary>
		public virtual IWhiteboardEvents Events
		{
			// Returns the shared Utils.Events object as IWhiteboardEvents; GC.KeepAlive holds this
			// instance until the read completes.
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// With disposing true this calls ReleaseResources; derived classes may override it.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				ReleaseResources();
			}
		}

        /// <summary>
        /// Reads the bag by index from 0 to Count-1 and calls WhiteboardSetProperty once per entry,
        /// with a null classroom and destination. A bag of three entries gives three local calls.
        /// An empty bag makes no calls, and a null bag throws when Count is read.
        /// </summary>
        public void SetProperty( IPropertyBag a_pProperties )
        {
            object l_Value = null;
            string l_Key = null;

            int l_i, l_nCount = a_pProperties.Count;
            for( l_i = 0; l_i < l_nCount; l_i++ )
            {
                // l_Key and l_Value are overwritten on each pass by the bag's ref outputs.
                a_pProperties.Get( l_i,  ref l_Key, ref l_Value );
                Utils.Camelot.Whiteboard.WhiteboardSetProperty(null, null, l_Key, l_Value);
            }
        }

		/// <summary>
		/// Runs Dispose(true) and then suppresses finalization.
		/// </summary>
		public void Dispose(  )
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}

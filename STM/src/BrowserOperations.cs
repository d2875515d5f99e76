/*
 * Builds server-bound packets that open, close or reconfigure a browser on a destination item and
 * hands each one to Utils.Communication.SendToStateManager, returning that call's result. Every
 * packet carries four data items in the same order: the destination's SimpleItem, a utility type,
 * a property bag (or 0 when closing) and a property-set kind. Open and close use the same
 * EXTERNAL_APP_START command and differ only in Operation, Add or Delete. The plain browser is
 * keyed BY_WHOM and the master browser BY_CLASSROOM. A null classroom or destination makes a
 * method return false before anything is sent.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

using SYNEVELCommon;

namespace STM
{
	internal class BrowserOperations : IBrowserOperations, IDisposable
	{
		public BrowserOperations()
		{
		}

		#region IBrowserOperations Members

		/// <summary>
		/// Returns the shared Utils.Events object, which stands in as the event source for every
		/// operations class here. GC.KeepAlive keeps this instance reachable until the value has
		/// been read.
		/// </summary>
		public virtual IBrowserEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Sends an Add of the BROWSER utility with the caller's property bag passed through as
		/// given; the bag itself is not checked. Returns false for a null classroom or destination,
		/// and otherwise whatever the state manager send reports.
		/// </summary>
		public virtual bool OpenBrowser( IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pBrowserProperties )
		{
			bool bRetVal;
			Packet a_pPacket = new Packet();
			if( a_pClassRoom == null  ) return false;
			if( a_pDestination == null ) return false;

			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.EXT_APP;
			a_pPacket.Command = PacketCommand.EXTERNAL_APP_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Add;
			a_pPacket.FromClassRoom = a_pClassRoom;
			a_pPacket.AddData( a_pDestination.SimpleItem );
			a_pPacket.AddData( (int)etUtilType.BROWSER );
			a_pPacket.AddData( a_pBrowserProperties );
			a_pPacket.AddData( (int)UtilPropertySetType.BY_WHOM );
			bRetVal = Utils.Communication.SendToStateManager( a_pPacket );
			GC.KeepAlive(this);
			return bRetVal;
				
		}

		/// <summary>
		/// Mirrors OpenBrowser with Operation Delete. The integer 0 takes the place of the property
		/// bag, so the payload keeps the same four-item layout.
		/// </summary>
		public virtual bool CloseBrowser( IClassRoom a_pClassRoom, IItem a_pDestination )
		{
			bool bRetVal;
			Packet a_pPacket = new Packet();
			if( a_pClassRoom == null  ) return false;
			if( a_pDestination == null ) return false;

			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.EXT_APP;
			a_pPacket.Command = PacketCommand.EXTERNAL_APP_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Delete;
			a_pPacket.FromClassRoom = a_pClassRoom;
			a_pPacket.AddData( a_pDestination.SimpleItem );
			a_pPacket.AddData( (int)etUtilType.BROWSER );
			a_pPacket.AddData( 0 );
			a_pPacket.AddData( (int)UtilPropertySetType.BY_WHOM );
			bRetVal = Utils.Communication.SendToStateManager( a_pPacket );
			GC.KeepAlive(this);
			return bRetVal;
				
		}
		/// <summary>
		/// Builds its own property bag instead of taking one. For a session destination it copies
		/// the session's "label" state property into the session-name entry, for a classroom it
		/// stores "ALL", and for any other item the bag goes out empty.
		/// </summary>
		public virtual bool OpenMasterBrowser(IClassRoom a_pClassRoom, IItem a_pDestination, IUser a_pToUser)
		{

			Packet a_pPacket = new Packet();
			object strName = null;
			if( a_pClassRoom == null  ) return false;
			if( a_pDestination == null ) return false;

			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.EXT_APP;
			a_pPacket.Command = PacketCommand.EXTERNAL_APP_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Add;
			a_pPacket.FromClassRoom = a_pClassRoom;

			#region PropertyBag
			IPropertyBag l_pProperties = new PropertyBag();
			strName = null;
			// A session is read through its IStateListOwner state list; if it has no label,
			// strName stays null and no session-name entry is set.
			if(Types.IsSession(a_pDestination))
			{
				((IStateListOwner)a_pDestination).StateListInterface.GetProperty("label", ref strName );
				if (strName != null)
				{
					l_pProperties.SetProperty(SYNEVELCommonDefs.SYNEVEL_BROWSER_PROP_SESSION_NAME, strName);
				}
			}
			else if(Types.IsClassroom(a_pDestination))
			{
				l_pProperties.SetProperty(SYNEVELCommonDefs.SYNEVEL_BROWSER_PROP_SESSION_NAME, "ALL");
			}

			#endregion

			a_pPacket.AddData( a_pDestination.SimpleItem );
			a_pPacket.AddData( (int)etUtilType.MASTER_BROWSER );
			a_pPacket.AddData( l_pProperties );
			a_pPacket.AddData( (int) UtilPropertySetType.BY_CLASSROOM );
			bool bRetVal = Utils.Communication.SendToStateManager( a_pPacket );

			GC.KeepAlive(this);
			return bRetVal;
				
		}

		/// <summary>
		/// Counterpart of OpenMasterBrowser: a Delete of MASTER_BROWSER keyed BY_CLASSROOM, with 0
		/// in the property-bag slot.
		/// </summary>
		public virtual bool CloseMasterBrowser(IClassRoom a_pClassRoom, IItem a_pDestination, IUser a_pToUser)
		{
			bool bRetVal;
			Packet a_pPacket = new Packet();
			if( a_pClassRoom == null  ) return false;
			if( a_pDestination == null ) return false;

			a_pPacket.Class = PacketClass.SERVER;
			a_pPacket.Type = PacketType.EXT_APP;
			a_pPacket.Command = PacketCommand.EXTERNAL_APP_START;
			a_pPacket.Operation = STM.Enums.StateOperation.Delete;
			a_pPacket.FromClassRoom = a_pClassRoom;
			a_pPacket.AddData( a_pDestination.SimpleItem );
			a_pPacket.AddData( (int)etUtilType.MASTER_BROWSER );
			a_pPacket.AddData( 0 );
			a_pPacket.AddData( (int)UtilPropertySetType.BY_CLASSROOM );
			bRetVal = Utils.Communication.SendToStateManager( a_pPacket );
			GC.KeepAlive(this);
			return bRetVal;
		}

        /// <summary>
        /// Same payload as OpenBrowser but under the PROPERTIES command, so it sends a property bag
        /// for the BROWSER utility on the destination rather than a start request.
        /// </summary>
        public virtual bool BrowserCommand(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pBrowserProperties)
        {
            bool l_bRetVal;
            Packet l_pPacket = new Packet();
            if (a_pClassRoom == null) return false;
            if (a_pDestination == null) return false;

            l_pPacket.Class = PacketClass.SERVER;
            l_pPacket.Type = PacketType.EXT_APP;
            l_pPacket.Command = PacketCommand.PROPERTIES;
            l_pPacket.Operation = StateOperation.Add;
            l_pPacket.FromClassRoom = a_pClassRoom;
            l_pPacket.AddData( a_pDestination.SimpleItem );
            l_pPacket.AddData( ( int )etUtilType.BROWSER );
            l_pPacket.AddData( a_pBrowserProperties );
            l_pPacket.AddData( ( int )UtilPropertySetType.BY_WHOM );
            l_bRetVal = Utils.Communication.SendToStateManager( l_pPacket );
            GC.KeepAlive(this);
            return l_bRetVal;
        }



		#endregion

		#region IDisposable Members

		/// <summary>
		/// With disposing true this calls ReleaseResources; derived classes can override it to add
		/// their own cleanup.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				ReleaseResources();
			}
		}
		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Standard dispose entry: runs Dispose(true) and then tells the GC not to finalize this
		/// instance.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}

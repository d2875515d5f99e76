/*
 * Turns file actions on a remote item into requests. Sending and fetching files, and adding or
 * removing watched and listened folders, become FILE packets sent to the state manager, while
 * share management is passed straight to Utils.Camelot.File. Each packet carries the destination's
 * SimpleItem first, followed by paths and, for transfers, a serialized tag. Paired actions reuse
 * one command and differ only in Operation: Add versus Start for SENDFILE, and Add versus Delete
 * for the folder commands. Null required arguments make a method return without sending anything
 * and without telling the caller. Disposing closes the file transfer through Utils.Camelot.File.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

using SYNEVEL.FileUtility;

namespace STM
{
	internal class FileOperations : IFileOperations, IDisposable
	{
		public FileOperations():base()
		{
		}

		/// <summary>
		/// Called only from Dispose(true), so the file transfer is closed on explicit disposal and
		/// not from a finalizer.
		/// </summary>
		private void ReleaseResources()
		{	
			Utils.Camelot.File.CloseFileTransfer();
		}

		#region IFileOperations Members

		/// <summary>
		/// Returns the shared Utils.Events object typed as IFileEvents. GC.KeepAlive holds this
		/// instance alive until the value is read.
		/// </summary>
		public virtual IFileEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Send a file from one user to another
		/// </summary>
		/// <param name="a_Classroom">Classroom the user is involved in. Cannot be null</param>
		/// <param name="a_Dest">User that will receive the file</param>
		/// <param name="a_File">Local file to be sent. Cannot be null</param>
		/// <param name="a_RemotePath">Path where the file will be copied</param>
		public virtual void Send(IClassRoom a_Classroom, IItem a_Dest, string a_File, string a_RemotePath, Object a_Tag, IPropertyBag a_Properties)
		{
			Packet l_pPacket = new Packet();
			int l_nSize = 0;

			// A null classroom, destination, file or remote path drops the request silently; the
			// tag and properties are not checked here.
			if(a_Classroom == null || a_Dest == null || a_File == null || a_RemotePath == null) return;

			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.SENDFILE;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_File );
			l_pPacket.AddData( a_RemotePath );
			// The tag goes through Misc.Serialize before it is added, so it travels as one data
			// item after the remote path.
			l_pPacket.AddData( Misc.Serialize(a_Tag, ref l_nSize) );
			// Properties come last. Get sends no property bag, so its payload has one item fewer.
			l_pPacket.AddData( a_Properties );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Get a file from one user to another
		/// </summary>
		/// <param name="a_Classroom">Classroom the user is involved in. Cannot be null</param>
		/// <param name="a_Dest">User the file is requested from</param>
		/// <param name="a_File">File to be fetched. Cannot be null</param>
		/// <param name="a_RemotePath">Path where the file will be copied</param>
		public virtual void Get(IClassRoom a_Classroom, IItem a_Dest, string a_File, string a_RemotePath, Object a_Tag)
		{
			Packet l_pPacket = new Packet();
			int l_nSize = 0;

			if(a_Classroom == null || a_Dest == null || a_File == null || a_RemotePath == null) return;

			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.SENDFILE;
			// Same command as Send, but Operation Start instead of Add marks this as a fetch from
			// the destination.
			l_pPacket.Operation = STM.Enums.StateOperation.Start;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_File );
			l_pPacket.AddData( a_RemotePath );
			l_pPacket.AddData( Misc.Serialize(a_Tag, ref l_nSize) );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		/// <summary>
		/// Share, RemoveShare, ListShares and ListShareFiles go straight to Utils.Camelot.File,
		/// with no packet and no null checks at this level.
		/// </summary>
		public virtual void Share(IClassRoom a_Classroom, IItem a_Dest, string a_Path, string a_Name, int a_AccessRights )
		{
			Utils.Camelot.File.Share(a_Classroom, a_Dest, a_Path, a_Name, a_AccessRights );
		}

		public virtual void RemoveShare(IClassRoom a_Classroom, IItem a_Dest, string a_Name)
		{
			Utils.Camelot.File.RemoveShare(a_Classroom, a_Dest, a_Name );
		}

		public virtual void ListShares(IClassRoom a_Classroom, IItem a_Dest)
		{
			Utils.Camelot.File.ListShares(a_Classroom, a_Dest );
		}

		public virtual void ListShareFiles(IClassRoom a_Classroom, IItem a_Dest, string a_Name)
		{
			Utils.Camelot.File.ListShareFiles(a_Classroom, a_Dest, a_Name );
		}

		/// <summary>
		/// Looks the share up through Utils.Camelot.File and copies its Path, Name and AccessRights
		/// into a new IFileShareItem, so callers get a separate object. Returns null when no local
		/// share is found.
		/// </summary>
		public virtual IFileShareItem GetLocalShare(IClassRoom a_Classroom, IItem a_Dest, string a_Name)
		{
			IShareItem pLocalItem = Utils.Camelot.File.GetLocalShare(a_Classroom, a_Dest, a_Name );
			if (pLocalItem == null) return null;
			IFileShareItem pItem = new IFileShareItem();
		    pItem.Path = pLocalItem.Path;
		    pItem.Name = pLocalItem.Name;
		    pItem.AccessRights = pLocalItem.AccessRights;
			return pItem;
		}

		/// <summary>
		/// Registers a folder on the destination with WATCHFOLDER and Add; RemoveWatchFolder sends
		/// the same payload with Delete.
		/// </summary>
		public virtual void WatchFolder( IClassRoom a_Classroom, IItem a_Dest, string a_Path )
		{
			Packet l_pPacket = new Packet();
			if(a_Classroom == null || a_Dest == null || a_Path == null) return;
			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.WATCHFOLDER;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_Path );
			Utils.Communication.SendToStateManager( l_pPacket );
		}


		public virtual void RemoveWatchFolder( IClassRoom a_Classroom, IItem a_Dest, string a_Path )
		{
			Packet l_pPacket = new Packet();
			if(a_Classroom == null || a_Dest == null || a_Path == null) return;
			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.WATCHFOLDER;
			l_pPacket.Operation = STM.Enums.StateOperation.Delete;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_Path );
			Utils.Communication.SendToStateManager( l_pPacket );
		}


		/// <summary>
		/// Same layout as WatchFolder but under LISTENFOLDER; RemoveListenFolder undoes it with
		/// Delete.
		/// </summary>
		public virtual void ListenFolder( IClassRoom a_Classroom, IItem a_Dest, string a_RemotePath )
		{
			Packet l_pPacket = new Packet();
			if(a_Classroom == null || a_Dest == null || a_RemotePath == null) return;
			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.LISTENFOLDER;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_RemotePath );
			Utils.Communication.SendToStateManager( l_pPacket );
		}


		public virtual void RemoveListenFolder( IClassRoom a_Classroom, IItem a_Dest, string a_RemotePath  )
		{
			Packet l_pPacket = new Packet();
			if(a_Classroom == null || a_Dest == null || a_RemotePath == null) return;
			l_pPacket.Class		= PacketClass.SERVER;
			l_pPacket.Type		= PacketType.FILE;
			l_pPacket.Command	= PacketCommand.LISTENFOLDER;
			l_pPacket.Operation = STM.Enums.StateOperation.Delete;
			l_pPacket.FromClassRoom	= a_Classroom;
			l_pPacket.AddData( a_Dest.SimpleItem );
			l_pPacket.AddData( a_RemotePath );
			Utils.Communication.SendToStateManager( l_pPacket );
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// With disposing true this closes the file transfer; derived classes may override it to
		/// add cleanup.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				ReleaseResources();
			}
		}

		/// <summary>
		/// Runs Dispose(true) and then suppresses finalization for this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}

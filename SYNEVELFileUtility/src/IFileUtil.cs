/*
 * Wraps a FileUtil built from the owner. Calls are forwarded to it, and its five events are raised
 * again, first to this object's subscribers and then to the owner. Send, Get, AbortTransfer, Share
 * and RemoveShare are queued on the thread pool through DelegateArgs and return at once. All other
 * calls run on the caller's thread. The constructor hooks FileUtil's events and Dispose(true)
 * unhooks them, then clears m_FileUtil. Dispose does not close FileUtil, so call Close before
 * Dispose, because Dispose leaves no FileUtil to close.
 */
using System;
using System.IO;
using SYNEVEL.FileUtility;
using SYNEVEL.RawPacketUtility;

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Keeps its own handler field for each event rather than passing subscriptions through to
	/// FileUtil. Its private On handlers therefore decide the order: subscribers here are told
	/// before the owner.
	/// </summary>
	public class IFileUtil : IFileUtilEvents, IDisposable
	{
		/// <summary>
		/// Each field holds the combined delegate for one event. Null means no subscriber. Only the
		/// synchronized add and remove accessors below replace it.
		/// </summary>
		private FileUtilFolderShare m_FolderShareHandler = null;
		private FileUtilFileListReceived m_FileListReceivedHandler = null;
		private FileUtilShareListReceived m_ShareListReceivedHandler = null;
		private FileUtilStartTransfer m_StartTransferHandler = null;
		private FileUtilFolderUpdated m_FolderUpdatedHandler = null;


		/// <summary>
		/// Set in the constructor and nulled by Unsubscribe. Every forwarding method dereferences
		/// it with no check.
		/// </summary>
		private FileUtil m_FileUtil;
		/// <summary>
		/// May be null. Each On handler tests it before calling the owner, so without an owner the
		/// events only reach subscribers.
		/// </summary>
		private SYNEVELCommon.IFileUtilOwner m_Owner;

		/// <summary>
		/// Subscribes one handler to each of FileUtil's five events. From here on, anything
		/// FileUtil raises flows through the On methods below.
		/// </summary>
		public IFileUtil(SYNEVELCommon.IFileUtilOwner a_Owner)
		{
			m_Owner = a_Owner;
            m_FileUtil = new FileUtil(a_Owner);
            m_FileUtil.eventStartTransfer += new FileUtilStartTransfer(OnStartTransfer);
            m_FileUtil.eventFileListReceived += new FileUtilFileListReceived(OnFileListReceived);
            m_FileUtil.eventShareListReceived += new FileUtilShareListReceived(OnShareListReceived);
            m_FileUtil.eventFolderShare += new FileUtilFolderShare(OnFolderShare);
            m_FileUtil.eventFolderUpdated += new FileUtilFolderUpdated(OnFolderUpdated);
		}

		/// <summary>
		/// Removing a newly created delegate works because delegates compare equal by target and
		/// method. Each line therefore undoes the matching subscription from the constructor.
		/// </summary>
		private void Unsubscribe()
		{
            m_FileUtil.eventStartTransfer -= new FileUtilStartTransfer(OnStartTransfer);
            m_FileUtil.eventFileListReceived -= new FileUtilFileListReceived(OnFileListReceived);
            m_FileUtil.eventShareListReceived -= new FileUtilShareListReceived(OnShareListReceived);
            m_FileUtil.eventFolderShare -= new FileUtilFolderShare(OnFolderShare);
            m_FileUtil.eventFolderUpdated -= new FileUtilFolderUpdated(OnFolderUpdated);
			m_FileUtil = null;
		}

		/// <summary>
		/// Dispose does not reach this, so the caller must close FileUtil itself while m_FileUtil
		/// is still set.
		/// </summary>
		public void Close()
		{
			m_FileUtil.Close();
		}

		/// <summary>
		/// Runs synchronously on the caller's thread, unlike Send and Get.
		/// </summary>
		public void PassData(object a_Classroom, object a_Dest, object a_Sender, object a_Data)
		{
            m_FileUtil.PassData(a_Classroom, a_Dest, a_Sender, a_Data);
		}

		/// <summary>
		/// The array order must match the delegateSend parameters, because DelegateArgs receives
		/// only the delegate and this array. The call returns before the send starts and hands back
		/// no result; progress comes through eventStartTransfer and the transfer's own events.
		/// </summary>
		public void Send(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
		{
			object[] arguments = new object[6] { a_Classroom, a_Dest, a_RemotePath, a_File, a_IP, a_Tag } ;
			DelegateArgs da = new DelegateArgs(new FileUtil.delegateSend(m_FileUtil.Send), arguments);
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DelegateArgs.Invoke), da);
		}

        /// <summary>
        /// Same pattern as Send, with the arguments in the order delegateGet declares.
        /// </summary>
        public void Get(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
        {
            object[] arguments = new object[6] { a_Classroom, a_Dest, a_RemotePath, a_File, a_IP, a_Tag };
            DelegateArgs da = new DelegateArgs(new FileUtil.delegateGet(m_FileUtil.Get), arguments);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DelegateArgs.Invoke), da);
        }

        /// <summary>
        /// The transfer is named by its IP alone, in a one-element array, and the abort runs later
        /// on a pool thread.
        /// </summary>
        public void AbortTransfer(string a_IP)
        {
            object[] arguments = new object[1] { a_IP };
            DelegateArgs da = new DelegateArgs(new FileUtil.delegateAbortTransfer(m_FileUtil.AbortTransfer), arguments);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DelegateArgs.Invoke), da);
        }

        /// <summary>
        /// a_AccessRights is boxed into the object array along with the other four arguments, in
        /// delegateShare's parameter order.
        /// </summary>
        public void Share(object a_Classroom, object a_Dest, string a_Path, string a_Name, int a_AccessRights)
		{
			object[] arguments = new object[5] { a_Classroom, a_Dest, a_Path, a_Name, a_AccessRights } ;
			DelegateArgs da = new DelegateArgs(new FileUtil.delegateShare(m_FileUtil.Share), arguments);
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DelegateArgs.Invoke), da);
		}

		/// <summary>
		/// Queued like Share, so the share may still exist when this method returns.
		/// </summary>
		public void RemoveShare(object a_Classroom, object a_Dest, string a_Name)
		{
			object[] arguments = new object[3] { a_Classroom, a_Dest, a_Name } ;
			DelegateArgs da = new DelegateArgs(new FileUtil.delegateRemoveShare(m_FileUtil.RemoveShare), arguments);
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DelegateArgs.Invoke), da);
		}

		/// <summary>
		/// Runs synchronously, since the caller needs the returned item.
		/// </summary>
		public IShareItem GetLocalShare(object a_Classroom, object a_Dest, string a_Path)
		{
            return m_FileUtil.GetLocalShare(a_Classroom, a_Dest, a_Path);
		}

		/// <summary>
		/// Runs on the caller's thread. No list is returned here; eventShareListReceived is the
		/// path by which a share list is delivered.
		/// </summary>
		public void GetShareList(object a_Classroom, object a_Dest)
		{
            m_FileUtil.GetShareList(a_Classroom, a_Dest);
		}

		public void GetShareFileList(object a_Classroom, object a_Dest, string a_Path)
		{
            m_FileUtil.GetShareFileList(a_Classroom, a_Dest, a_Path);
		}

		public void WatchFolder(object a_Classroom, object a_Dest, string a_Path)
		{
            m_FileUtil.WatchFolder(a_Classroom, a_Dest, a_Path);
		}

		public void RemoveWatchFolder(object a_Classroom, object a_Dest, string a_Path)
		{
            m_FileUtil.RemoveWatchFolder(a_Classroom, a_Dest, a_Path);
		}

        public void ListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
        {
            m_FileUtil.ListenFolder(a_Classroom, a_Dest, a_Listener, a_RemotePath);
        }

        public void RemoveListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
        {
            m_FileUtil.RemoveListenFolder(a_Classroom, a_Dest, a_Listener, a_RemotePath);
        }


        /// <summary>
        /// Synchronized makes add and remove lock this instance, so two threads subscribing at once
        /// cannot lose a handler. Delegate.Combine builds a new delegate, so a raiser holding the
        /// old one is unaffected.
        /// </summary>
        public virtual event FileUtilFolderShare eventFolderShare
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_FolderShareHandler = (FileUtilFolderShare)System.Delegate.Combine(m_FolderShareHandler, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_FolderShareHandler = (FileUtilFolderShare)System.Delegate.Remove(m_FolderShareHandler, value);
            }
        }

        /// <summary>
        /// The field is copied to a local first, so a remove on another thread that sets it to null
        /// between the test and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void raise_eventFolderShare(FolderShareEventArgs a_Args)
        {
            FileUtilFolderShare handler = m_FolderShareHandler;
            if (handler != null)
            {
                handler(a_Args);
            }
        }

        /// <summary>
        /// Same locking pattern as eventFolderShare, for file list notices.
        /// </summary>
        public virtual event FileUtilFileListReceived eventFileListReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_FileListReceivedHandler = (FileUtilFileListReceived)System.Delegate.Combine(m_FileListReceivedHandler, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_FileListReceivedHandler = (FileUtilFileListReceived)System.Delegate.Remove(m_FileListReceivedHandler, value);
            }
        }

        protected virtual void raise_eventFileListReceived(FileListReceivedEventArgs a_Args)
        {
            FileUtilFileListReceived handler = m_FileListReceivedHandler;
            if (handler != null)
            {
                handler(a_Args);
            }
        }

        /// <summary>
        /// Same locking pattern as eventFolderShare, for share list notices.
        /// </summary>
        public virtual event FileUtilShareListReceived eventShareListReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_ShareListReceivedHandler = (FileUtilShareListReceived)System.Delegate.Combine(m_ShareListReceivedHandler, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_ShareListReceivedHandler = (FileUtilShareListReceived)System.Delegate.Remove(m_ShareListReceivedHandler, value);
            }
        }

        protected virtual void raise_eventShareListReceived(ShareListReceivedEventArgs a_Args)
        {
            FileUtilShareListReceived handler = m_ShareListReceivedHandler;
            if (handler != null)
            {
                handler(a_Args);
            }
        }

        /// <summary>
        /// Same locking pattern as eventFolderShare, for transfer start notices.
        /// </summary>
        public virtual event FileUtilStartTransfer eventStartTransfer
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_StartTransferHandler = (FileUtilStartTransfer)System.Delegate.Combine(m_StartTransferHandler, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_StartTransferHandler = (FileUtilStartTransfer)System.Delegate.Remove(m_StartTransferHandler, value);
            }
        }

        protected virtual void raise_eventStartTransfer(StartTransferEventArgs a_Args)
        {
            FileUtilStartTransfer handler = m_StartTransferHandler;
            if (handler != null)
            {
                handler(a_Args);
            }
        }

        /// <summary>
        /// Same locking pattern as eventFolderShare, for folder change notices.
        /// </summary>
        public virtual event FileUtilFolderUpdated eventFolderUpdated
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_FolderUpdatedHandler = (FileUtilFolderUpdated)System.Delegate.Combine(m_FolderUpdatedHandler, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_FolderUpdatedHandler = (FileUtilFolderUpdated)System.Delegate.Remove(m_FolderUpdatedHandler, value);
            }
        }

        protected virtual void raise_eventFolderUpdated(FolderUpdatedEventArgs a_Args)
        {
            FileUtilFolderUpdated handler = m_FolderUpdatedHandler;
            if (handler != null)
            {
                handler(a_Args);
            }
        }

		/// <summary>
		/// Subscribers are called before the owner. If a subscriber throws, the owner is not told.
		/// </summary>
		private void OnFolderUpdated(FolderUpdatedEventArgs  a_Args)
		{
			raise_eventFolderUpdated(a_Args);
			if (m_Owner != null)
            {
                // The owner gets the event's fields unpacked rather than the event args object.
                m_Owner.OnFolderUpdated(a_Args.Classroom, a_Args.Sender, a_Args.Path, a_Args.IsShare);
			}
		}

		private void OnFolderShare(FolderShareEventArgs  a_Args)
		{
			raise_eventFolderShare(a_Args);
			if (m_Owner != null)
			{
				// Only the share and the removed flag reach the owner; the args' other data stays
				// with subscribers.
				m_Owner.OnFolderShare(a_Args.Share, a_Args.Removed);
			}
		}

		private void OnFileListReceived(FileListReceivedEventArgs  a_Args)
		{
			raise_eventFileListReceived(a_Args);
			if (m_Owner != null)
			{
                // Passes five fields, including IsShare, so the owner can tell a share listing
                // from a plain folder listing.
                m_Owner.OnFileListReceived(a_Args.Classroom, a_Args.Client, a_Args.Path, a_Args.Files, a_Args.IsShare);
			}
		}

		private void OnShareListReceived(ShareListReceivedEventArgs  a_Args)
		{
			raise_eventShareListReceived(a_Args);
			if (m_Owner != null)
            {
                // The owner receives the destination and the share list together with the
                // classroom.
                m_Owner.OnShareListReceived(a_Args.Classroom, a_Args.Destination, a_Args.Shares);
			}
		}


		private void OnStartTransfer(StartTransferEventArgs  a_Args)
		{
			raise_eventStartTransfer(a_Args);
			if (m_Owner != null)
			{
				// The owner receives only the transfer object. It can read everything else, and
				// hook the transfer's own events, from there.
				m_Owner.OnStartTransfer(a_Args.Transfer);
			}
		}

		#region IDisposable Members
        /// <summary>
        /// With disposing false nothing is done, because releasing the FileUtil subscriptions
        /// touches managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Unsubscribe();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		#endregion
	}
}
namespace SYNEVEL.FileUtility
{
/// <summary>
/// A delegate type for hooking up change notifications.
/// </summary>
public delegate void FileUtilFolderUpdated(FolderUpdatedEventArgs  a_Args);


/// <summary>
/// An interface to subscribe to events
/// </summary>
public interface IFileUtilEvents
{
/// <summary>
/// IFileUtil implements each of these with explicit synchronized add and remove accessors.
/// </summary>
event FileUtilFolderShare eventFolderShare ;

event FileUtilFileListReceived eventFileListReceived ;

event FileUtilShareListReceived eventShareListReceived ;

event FileUtilStartTransfer eventStartTransfer ;

event FileUtilFolderUpdated eventFolderUpdated ;

}
/// <summary>
/// An interface to access shared data...
/// </summary>
public interface IShareItem
{
/// <summary>
/// Path, Name and AccessRights mirror the three values Share takes to publish a folder.
/// </summary>
string Path { get; set; } 

string Name { get; set; } 

int AccessRights { get; set; } 

} // IShareItem
}

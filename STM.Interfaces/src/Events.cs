using System;
using System.Drawing;
using System.IO;

using NCommon;
using SYNEVELCommon;
using STM.Enums;
using STM.Objects;

namespace STM.Events
{
	// Handlers of the state manager's events. A handler gets the classroom (and session or user)
	// the change belongs to and, where one applies, the operation (added, removed, updated ...).

	public delegate void STMInternalException(Exception a_pException);
	public delegate void STMUncombatibleVersion();
	public delegate void STMServerVersion(IVersionInfo a_pVersionInfo);
	public delegate void STMLoginStatusChanged(LoginStatus a_LoginStatus);
	public delegate void STMUserLoginStatusChanged(IClassRoom a_pClassRoom, IUser a_pUser, LoginStatus a_LoginStatus);
	public delegate void STMConnected(IUser a_pMe, bool a_bReconnected);
	public delegate void STMDisconnected();
	public delegate void STMConnectionProblem();
	public delegate void STMConnectionTimeout();
	public delegate void STMClassRoomListReceived(IClassRoomList a_pClassRoomList);
	public delegate void STMUserListReceived(IClassRoom a_pClassRoom, IUserList a_pUserList);
	public delegate void STMSessionUserListReceived(IClassRoom a_pClassRoom, ISession a_pSession, IUserList a_pUserList);
	public delegate void STMClassRoomChanged(IClassRoom a_pClassRoom, StateOperation a_StateOperation);
	public delegate void STMClassRoomSessionChanged(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation);
	public delegate void STMClassRoomUserChanged(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation);
	public delegate void STMClassRoomStateChanged(IClassRoom a_pClassRoom, IStateList a_pStateList);
	public delegate void STMSessionUserChanged(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation);
	public delegate void STMSessionStateChanged(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList);
	public delegate void STMUserStateChanged(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList);
	public delegate void STMServiceListReceived(IUserList a_pServiceList);
	public delegate void STMClassRoomObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, object a_pObject);
	public delegate void STMSessionObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, object a_pObject);
	public delegate void STMUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, object a_pObject);
	public delegate void STMServiceObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, ISession a_pSession, object a_pObject, string a_strId);

	public delegate void STMAudioLevelChanged(int a_iMicLevel, int a_iSpeakerLevel);

	public delegate void STMApplicationBlocked(string a_AppName);
	public delegate void STMApplicationListReceived(IUser a_pFrom, SYNEVELApplicationList a_pList);
	public delegate void STMLockWindowCreating(ref object a_MainWindowControl);
	public delegate void STMKeyboardDriverError();

	public delegate void STMSnapshotReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap);
	public delegate void STMScreenTransferStop(IUser a_pFrom);
	public delegate void STMThumbnailReceiveStart(IUser a_pFrom, Window a_Window);
	public delegate void STMThumbnailReceived(IClassRoom a_Classroom, IUser a_Sender, Bitmap a_Bitmap);
	public delegate void STMThumbnailReceiveStop(IUser a_pFrom);
	public delegate void STMRemoteControlStop(IUser a_pTo);
	public delegate void STMRemoteControlScreenSize(IUser a_pTo, int a_iWidth, int a_iHeight);
	public delegate void STMScreenRecordStart(string a_strFilename);
	public delegate void STMScreenRecordStop(string a_strFilename);

	public delegate void STMPlayerAnnotationCallback(TAnnotationCallType a_Type, ref IPlayerAnnotation a_Annotation);
	public delegate void STMPlayerEventCallback(TEventCallback a_PlayerEvent);
	public delegate void STMPlayerAboutToOpenFile();
	public delegate void STMPlayerTimelineInfo(TimelineInfo a_Info);

	public delegate void STMMixerVolumeChanged(object a_Sender, object a_Args);
	public delegate void STMMixerSidetoneChanged(object a_Sender, object a_Args);
	public delegate void STMMixerAudioDeviceEventOccured(object a_Sender, object a_Args);

	public delegate void STMFolderShare(FolderShareEventArgs a_Args);
	public delegate void STMFileFileListReceived(FileListReceivedEventArgs a_Args);
	public delegate void STMFileShareListReceived(ShareListReceivedEventArgs a_Args);
	public delegate void STMFolderUpdated(FolderUpdatedEventArgs a_Args);

	public delegate void STMStreamerServersReceived(StreamerServer[] a_Servers);
	public delegate void STMMarkerClosed();

	public delegate void STMRelayUserCreated(IUser a_User);
	public delegate void STMRelayUserRemoved(IUser a_User);
	public delegate void STMRelayUserObjectReceived(IUser a_pFrom, IUser a_pTo, IClassRoom a_pClassRoom, object a_pObject);

	public delegate void STMUpdateFileTransferStarted(string a_strSource, string a_strDestination);
	public delegate void STMUpdateFileTransferFinished(string a_strSource, string a_strDestination);
	public delegate void STMUpdateFileTransferError(string a_strSource, string a_strDestination, string a_strError);

	// Hooks on one state path (HookProperty): the classroom, the item whose state changed, the
	// path, the changed state and what happened to it.
	public delegate void STMClassRoomPropertyChanged(IClassRoom a_pClassRoom, IClassRoom a_pItem, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation);
	public delegate void STMSessionPropertyChanged(IClassRoom a_pClassRoom, ISession a_pSession, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation);
	public delegate void STMUserPropertyChanged(IClassRoom a_pClassRoom, IUser a_pUser, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation);
	public delegate void STMItemPropertyChanged(IClassRoom a_pClassRoom, IItem a_pItem, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation);
	/// <summary>As STMItemPropertyChanged, for a hook a relay set on behalf of one of its users.</summary>
	public delegate void STMItemPropertyChangedForUser(IUser a_RelayUser, IClassRoom a_pClassRoom, IItem a_pItem, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation);

	/// <summary>A value of the local user property bag was set, hidden or removed.</summary>
	public delegate void STMOwnPropertyChanged(string a_strName, object a_oValue, bool a_bHidden, bool a_bRemoved);

	/// <summary>
	/// Connection, login, database and state events of the state manager, and hooks on state paths.
	/// </summary>
	public partial interface IStateManagerEvents
	{
		event STMInternalException eventInternalException;
		event STMUncombatibleVersion eventUncombatibleVersion;
		event STMLoginStatusChanged eventLoginStatusChanged;
		event STMConnected eventConnected;
		event STMDisconnected eventDisconnected;
		event STMConnectionTimeout eventConnectionTimeout;
		event STMClassRoomListReceived eventClassRoomListReceived;
		event STMSessionUserListReceived eventSessionUserListReceived;
		event STMClassRoomChanged eventClassRoomChanged;
		event STMClassRoomSessionChanged eventClassRoomSessionChanged;
		event STMClassRoomUserChanged eventClassRoomUserChanged;
		event STMClassRoomStateChanged eventClassRoomStateChanged;
		event STMSessionUserChanged eventSessionUserChanged;

		STMClassRoomPropertyChanged HookProperty(string a_strProperty, STMClassRoomPropertyChanged a_eventCallback);
		STMSessionPropertyChanged HookProperty(string a_strProperty, STMSessionPropertyChanged a_eventCallback);
		STMUserPropertyChanged HookProperty(string a_strProperty, STMUserPropertyChanged a_eventCallback);
		bool UnhookProperty(string a_Property, Delegate a_Event);
	}

	/// <summary>Objects sent to a classroom, a session or a user, and licence replies.</summary>
	public partial interface ICommonEvents
	{
		event STMClassRoomObjectReceived eventClassRoomObjectReceived;
		event STMSessionObjectReceived eventSessionObjectReceived;
		event STMUserObjectReceived eventUserObjectReceived;
	}

	public interface IAudioEvents
	{
		event STMAudioLevelChanged eventAudioLevel;
	}

	public partial interface IScreenEvents
	{
		event STMScreenTransferStop eventScreenTransferStop;
		event STMScreenRecordStart eventScreenRecordStart;
		event STMScreenRecordStop eventScreenRecordStop;
	}

	public interface IWorkstationEvents
	{
		event STMLockWindowCreating eventLockWindowCreating;
		event STMKeyboardDriverError eventKeyboardDriverError;
	}

	public interface IPlayerEvents
	{
		event STMPlayerAnnotationCallback eventPlayerAnnotationCallback;
		event STMPlayerEventCallback eventPlayerEventCallback;
		event STMPlayerTimelineInfo eventPlayerTimelineInfo;
	}

	public interface IMixerEvents
	{
		event STMMixerVolumeChanged eventMixerVolumeChanged;
		event STMMixerSidetoneChanged eventMixerSidetoneChanged;
		event STMMixerAudioDeviceEventOccured eventMixerAudioDeviceEventOccured;
	}

	public partial interface IFileEvents
	{
		event STMFileFileListReceived eventFileListReceived;
		event STMFileShareListReceived eventShareListReceived;
		event STMFolderUpdated eventFolderUpdated;
	}

	public interface IStreamerEvents
	{
	}

	public interface IMarkerEvents
	{
	}

	public interface IRelayEvents
	{
	}

	public interface IUpdateEvents
	{
		event STMUpdateFileTransferStarted eventUpdateTransferStarted;
		event STMUpdateFileTransferFinished eventUpdateTransferFinished;
		event STMUpdateFileTransferError eventUpdateTransferError;
	}

	public interface IBrowserEvents
	{
	}

	public interface IWhiteboardEvents
	{
	}

	public interface IWebcamEvents
	{
	}

	/// <summary>Raises the events hooked on state paths.</summary>
	public interface ICustomEventRaiser
	{
	}

	/// <summary>
	/// The local user's own properties (kept on this machine; hidden ones are not shown to others).
	/// </summary>
	public interface ISTMUserPropertyBag
	{
		bool Set(string a_strName, object a_oValue, bool a_bHidden);
		bool Remove(string a_strName);
	}

	/// <summary>The STM version of a peer.</summary>
	public interface IVersionInfo
	{
		int Build { get; }
		int Major { get; }
		int Minor { get; }
	}

	/// <summary>The window a thumbnail is drawn into.</summary>
	public class Window
	{
		public IntPtr HandlePointer { get; set; }
	}

	/// <summary>A folder was shared or its share removed.</summary>
	public class FolderShareEventArgs : EventArgs
	{
		public IFileShareItem Share;
		public bool Removed;

		public FolderShareEventArgs(IFileShareItem a_Share, bool a_Removed)
		{
			Share = a_Share;
			Removed = a_Removed;
		}
	}

	/// <summary>The files of a folder (or a share) of a user.</summary>
	public class FileListReceivedEventArgs : EventArgs
	{
		public bool IsShare;
		public object Classroom;
		public object Client;
		public string Path;
		public FileInfo[] Files;

		public FileListReceivedEventArgs(object a_Classroom, object a_Client, string a_Path, FileInfo[] a_Files, bool a_IsShare)
		{
			Classroom = a_Classroom;
			Client = a_Client;
			Path = a_Path;
			Files = a_Files;
			IsShare = a_IsShare;
		}
	}

	/// <summary>The shares a user offers.</summary>
	public class ShareListReceivedEventArgs : EventArgs
	{
		public object Classroom;
		public object Sender;
		public IFileShareItem[] Shares;

		public ShareListReceivedEventArgs(object a_Classroom, object a_Sender, IFileShareItem[] a_Shares)
		{
			Classroom = a_Classroom;
			Sender = a_Sender;
			Shares = a_Shares;
		}
	}

	/// <summary>A watched folder (or share) of a user changed.</summary>
	public class FolderUpdatedEventArgs : EventArgs
	{
		public object Classroom;
		public object Sender;
		public string Path;
		public bool IsShare;

		public FolderUpdatedEventArgs(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare)
		{
			Classroom = a_Classroom;
			Sender = a_Sender;
			Path = a_Path;
			IsShare = a_IsShare;
		}
	}
}

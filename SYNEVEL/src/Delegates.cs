using System;
using System.Drawing;

using SYNEVELCommon;
using NCommon;
using SYNEVEL.FileUtility;

namespace SYNEVEL
{
	// The callbacks of SYNEVELMultimediaClient, in the forms of the state manager's handlers
	// (026 SYNEVELInterface). The client raises most of them through SYNEVELInvokeDelegate on a
	// pool thread.

	// Connection
	public delegate int SYNEVELConnected(bool bReconnected);
	public delegate int SYNEVELOnDisConnected(bool a_blReconnecting);
	public delegate int SYNEVELOnConnectionProblem();
	public delegate int SYNEVELConnectionStatusChanged(ConnectionEventArgs a_Args);
	public delegate int SYNEVELOnDataReceived(SYNEVELClientAddress a_synevelFromAddress, byte[] a_Data);
	public delegate int SYNEVELOnError();
	public delegate int SYNEVELOnSendObject(object a_pClassRoom, object a_pSession, object a_pData, string a_strId);
	public delegate int SYNEVELOnRemoteResponse();
	public delegate int SYNEVELOnMembersChanged(SYNEVELClientAddress a_Client, bool a_Left);

	// Audio
	public delegate int SYNEVELOnAudioConnectionStatusChanged(int a_iConnStatus);
	public delegate int SYNEVELOnAudioError();
	public delegate int SYNEVELOnAudioLevel(int a_iSpeakerLevel, int a_iMicLevel);

	// Screen
	public delegate int SYNEVELOnScreenTransferStart(SYNEVELClientAddress a_Client, ref ScreenTransfer.ScreenView a_View);
	public delegate int SYNEVELOnScreenTransferStop(SYNEVELClientAddress a_Client);
	public delegate int SYNEVELOnThumbnailReceiveStart(SYNEVELClientAddress a_Client, ref int ar_rhvndWindow);
	public delegate int SYNEVELOnThumbnailReceiveStop(SYNEVELClientAddress a_Client);
	public delegate int SYNEVELOnThumbnailReceived(object a_Classroom, object a_Sender, Bitmap a_Bitmap);
	public delegate int SYNEVELOnSnapsReceived(object a_Classroom, object a_Sender, Bitmap a_Bitmap);
	public delegate int SYNEVELOnSnapshotReceived(object a_Classroom, object a_Sender, Bitmap a_Bitmap);
	public delegate int SYNEVELOnThumbnailUpdated();
	public delegate int SYNEVELOnScreenError();
	public delegate int SYNEVELOnScreenRecordingStarted(string filename);
	public delegate int SYNEVELOnScreenRecordingEnded(string filename);

	// Player
	public delegate int SYNEVELOnPlayerAnnotationCallback(TAnnotationCallType a_Type, IPlayerAnnotation a_Annotation);
	public delegate int SYNEVELOnPlayerEventCallback(TEventCallback a_PlayerEvent);
	public delegate void SYNEVELOnPlayerTimelineInfo(TimelineInfo info);

	// Mixer
	public delegate int SYNEVELOnMixerVolumeChanged(object sender, object args);
	public delegate int SYNEVELOnMixerSidetoneChanged(object sender, object args);
	public delegate int SYNEVELOnMixerAudioDeviceEventOccured(object sender, object args);

	// Workstation
	public delegate int SYNEVELOnApplicationListArrived(SYNEVELClientAddress a_synevelFromAddress, SYNEVELApplicationInfoBag a_sApplicationList);
	public delegate int SYNEVELOnApplicationClosed(SYNEVELClientAddress a_Client, SYNEVELApplicationInfo a_ApplicationInfo);
	public delegate int SYNEVELOnDocumentClosed(SYNEVELClientAddress a_Client, string a_DocumentName);
	public delegate int SYNEVELOnApplicationBlocked(string a_AppName);
	public delegate int SYNEVELOnLockWindowCreating(ref object a_MainWindowControl);
	public delegate void DelegateKeyboardBlockerDriverError();

	// File
	public delegate int SYNEVELOnFileUtilFolderShare(IShareItem a_Share, bool a_Removed);
	public delegate int SYNEVELOnFileUtilShareListReceived(object a_Classroom, object a_Client, IShareItem[] a_Shares);
	public delegate int SYNEVELOnFileUtilStartTransfer(IFileTransfer a_Transfer);
	public delegate int SYNEVELOnFileUtilFileListReceived(object a_Classroom, object a_Client, string a_Path, System.IO.FileInfo[] a_Files, bool a_IsShare);
	public delegate int SYNEVELOnFileUtilFolderUpdated(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare);

	// Others
	public delegate int SYNEVELOnPropertyChanged(string a_Name, object a_Value, bool a_Hidden, bool a_Remove);
	public delegate int SYNEVELOnWhiteboardClosed(object a_pClassRoom, object a_pSession);
	public delegate int SYNEVELOnMarkerClosed();
	public delegate void LicenseEventHandler(EventArgs e);
	public delegate void DelegateUpdateFileTransferStarted(string src, string dst);
	public delegate void DelegateUpdateFileTransferFinished(string src, string dst);
	public delegate void DelegateUpdateFileTransferError(string src, string dst, string error);
}

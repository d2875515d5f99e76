using System.Collections;
using System.Collections.Generic;

using SYNEVELCommon;
using NCommon;

namespace SYNEVEL
{
	/// <summary>
	/// The parts of SYNEVELMultimediaClient, one interface per utility. The state manager reaches
	/// the client through these (Utils.Camelot.Audio, .Screen, ...).
	/// </summary>
	public interface ICMCCommon
	{
		int OnDataReceived(object a_pClassRoom, object a_pSession, object a_pUser, object a_pData, string a_PacketClass);
		int OnError(object a_pClassRoom, object a_pSession, object a_pUser, object a_pData, string a_PacketClass);
	}

	public interface ICMCConnection
	{
		int SendDataTo(SYNEVELAddressBag a_Addresses, byte[] a_Data, int a_iLength);
		int WhoAmI(ref SYNEVELClientAddress a_rrcAddress);
		int WhoAmI(ref MySYNEVELClientAddress a_rrcAddress);
		int DisConnect();
		void ForceReconnect();
		int GetCrossroadName(ref string a_Name);
		int GetRoundaboutExtensionInterface(string a_ExtensionName, ref Roundabout.ExtensionInterface a_ExtensionInterface);
	}

	public interface ICMCAudio
	{
		int StartAudio(string a_strDestAddress);
		int StopAudio(string a_strDestAddress);
		int SetAudioProperty(string a_strDestAddress, object a_pType, object a_pValue);
		int GetAudioProperty(string a_strDestAddress, object a_pType, ref object a_pValue);
		int ApplyAudioProperties();
	}

	public interface ICMCScreen
	{
		int SetThumbServerProperty(SYNEVELClientAddress a_To, SYNEVELProperty a_Property);
		int StartScreenTransfer(SYNEVELPropertyBag a_pBag, ScreenTransfer.ScreenView a_ScreenView);
		int StopScreenTransfer(SYNEVELPropertyBag a_pBag);
		int StartThumbnailSend(object a_Class, object a_User);
		int StopThumbnailSend();
		int GetSingleSnapshot(object a_pClassroom, object a_pUser, uint a_iWidth, uint a_iHeight);
		int StartScreenRecording(string a_FileName);
		int SaveScreenRecording(string a_FileName);
		int CancelScreenRecording();
	}

	public interface ICMCFile
	{
		void SendFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag);
		void SendFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag, bool a_IsIP);
		void GetFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag);
		void AbortTransfer(string a_IP);
		int CloseFileTransfer();
		int Share(object a_Classroom, object a_Dest, string a_Path, string a_Name, int a_AccessRights);
		int RemoveShare(object a_Classroom, object a_Dest, string a_Name);
		int ListShares(object a_Classroom, object a_Dest);
		int ListShareFiles(object a_Classroom, object a_Dest, string a_Name);
		SYNEVEL.FileUtility.IShareItem GetLocalShare(object a_Classroom, object a_Dest, string a_Path);
		void WatchFolder(object a_Classroom, object a_Dest, string a_Path);
		void RemoveWatchFolder(object a_Classroom, object a_Dest, string a_Path);
		void ListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath);
		void RemoveListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath);
	}

	public interface ICMCWorkstation
	{
		int SYNEVELProcessUtilPropertySet(SYNEVELPropertyBag a_pPropertyBag, int a_lUtilID);
		int GetApplicationList(ref SYNEVELApplicationList a_List);
		int OpenDocument(string a_File, Dictionary<string, string> a_Properties);
		int CloseDocument(string a_File, Dictionary<string, string> a_Properties);
		int SetDocumentProperties(string a_File, Dictionary<string, string> a_Properties);
		int RemoveDocumentProperties(string a_File, Dictionary<string, string> a_Properties);
	}

	public interface ICMCPlayer
	{
		int SYNEVELPlayerEventCall(TEventCall aEventCall, ref TError a_Error);
		int SYNEVELPlayerEventCall(TEventCall aEventCall, ref TError a_Error, uint aPropertyContainer);
		List<IPlayerAnnotation> SYNEVELPlayerGetAnnotations();
		uint SYNEVELPlayerGetPropertyContainer();
		int SYNEVELPlayerPropertyInit();
		int SYNEVELPlayerGetPropertyInt(TProperty aPropertyType, ref long a_iPropertyValue);
		int SYNEVELPlayerGetPropertyInt(TProperty aPropertyType, ref long a_iPropertyValue, uint aPropertyContainer);
		int SYNEVELPlayerSetPropertyInt(TProperty aPropertyType, long aValue);
		int SYNEVELPlayerSetPropertyInt(TProperty aPropertyType, long aValue, uint aPropertyContainer);
		int SYNEVELPlayerGetPropertyString(TProperty aPropertyType, ref string a_PropertyValue);
		int SYNEVELPlayerGetPropertyString(TProperty aPropertyType, ref string a_PropertyValue, uint aPropertyContainer);
		int SYNEVELPlayerSetPropertyString(TProperty aPropertyType, string aValue);
		int SYNEVELPlayerSetPropertyString(TProperty aPropertyType, string aValue, uint aPropertyContainer);
		int SYNEVELPlayerSetPropertyAnnotation(TProperty aPropertyType, IPlayerAnnotation aValue, uint aPropertyContainer);
		int SYNEVELPlayerGetGraphData(ref TGraphData aGraphData);
		int SYNEVELPlayerGetStudenTrackGraphData(ref TGraphData aGraphData);
		int SYNEVELGetBookmarkPosition(int a_Bookmark, ref long a_Position);
		int SYNEVELEnablePauseBookmark(long start, long end);
		int SYNEVELDisablePauseBookmarks();
	}

	public interface ICMCMarker
	{
		int ActivateMarker(SYNEVELClientAddress a_To);
		int InactivateMarker(SYNEVELClientAddress a_To);
		int MarkerSetProperty(object a_pClassRoom, object a_PropertyType, object a_PropertyValue);
		int MarkerRemoveProperty(object a_pClassRoom, object a_PropertyType);
	}

	public interface ICMCMixer
	{
		void SYNEVELSelectMixerDevice(int a_Device);
		void SYNEVELGetSelectedMixerDevice(ref int a_Device);
		void SYNEVELGetMixerDeviceName(int a_Device, ref string a_Name);
		void SYNEVELGetMixerDeviceVolume(int a_Device, ref float a_Volume);
		void SYNEVELSetMixerDeviceVolume(int a_Device, float a_Volume);
		void SYNEVELSetApplicationType(string appType);
		bool SYNEVELIsSidetoneSupported { get; }
		void SYNEVELSetSidetoneMute(bool mute);
		bool SYNEVELGetSidetoneMute();
		void SYNEVELSetSidetoneVolume(float volume);
		float SYNEVELGetSidetoneVolume();
		string SYNEVELExportDeviceAssociations();
		void SYNEVELImportDeviceAssociations(string a_Associations);
		void SYNEVELMixerUnMute();
	}

	/// <summary>
	/// No call of the state manager goes through the browser part.
	/// </summary>
	public interface ICMCBrowser
	{
	}

	public interface ICMCStreamer
	{
		int ConfigureLocalStreamer(int a_iStreamerId);
		int SetLocalStreamerConfigFilePath(string a_Path);
		int GetServers(ref ArrayList Servers);
		int GetStreams(Hashtable a_pServer, ref ArrayList a_Streams);
		int GetFiles(Hashtable a_pServer, ref ArrayList a_Files);
		int GetSDPAddress(Hashtable a_pServer, string a_pID, ref string a_pAddress);
		int AddServer(Hashtable a_ServerProperties);
		int RemoveServer(string a_pServer);
		int GetServer(string a_pServer, ref Hashtable a_OutServer);
		int StopStream(Hashtable a_pServer, Hashtable a_pStream);
		int ShowStream(string a_SDP);
		int HideStream(string a_SDP);
	}

	public interface ICMCWebcam
	{
		int SetWebcamProperty(string a_Webcam, object a_PropertyType, object a_PropertyValue, bool a_ModifyPort);
	}

	public interface ICMCWhiteboard
	{
		int WhiteboardStart(object a_pClassRoom, object a_pSession);
		int WhiteboardStop(object a_pClassRoom, object a_pSession);
		int WhiteboardSetProperty(object a_pClassRoom, object a_pSession, object a_PropertyType, object a_PropertyValue);
		int WhiteboardGetProperty(object a_pClassRoom, object a_pSession, object a_PropertyType, ref object a_PropertyValue);
		int WhiteboardRemoveProperty(object a_pClassRoom, object a_pSession, object a_PropertyType);
	}

	public interface ICMCExternalApplication
	{
		int ExternalAppProperties(int a_Util, object a_Classroom, object a_Destination, Hashtable a_Properties);
	}

	/// <summary>
	/// The state manager's side (026 SYNEVELController): the utilities' part of a change of user
	/// states. The arguments are the classroom and the modified state list.
	/// </summary>
	public interface ICMCController
	{
		void ProcessUserStateChanged(object a_pClassRoom, object a_pModifiedStates, ref string a_ExtraData);
	}

	/// <summary>
	/// The state manager's interface to the client (026 SYNEVELInterface).
	/// </summary>
	public interface ICMCInterface
	{
		ICMCController SYNEVELControllerInterface { get; }
		IExternalAudioSource SYNEVELObject { get; }
	}
}

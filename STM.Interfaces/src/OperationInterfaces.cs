using System;
using System.Collections.Generic;

using NCommon;
using STM.Enums;
using STM.Events;
using STM.Objects;

namespace STM.OperationInterfaces
{
	// What an application asks of the state manager. Each call builds a packet for the state
	// manager (or for the users named) and returns at once; results come back as events.

	public interface ICommonOperations
	{
		ICommonEvents Events { get; }

		/// <summary>This client's own properties.</summary>
		ISTMUserPropertyBag UserPropertyBag { get; }

		bool GetClassRoomList(IPropertyBag a_pClassRoomFilter, IPropertyBag a_pUserFilter);
		bool GetSessionUserList(IClassRoom a_pClassRoom, ISession a_pSession, IPropertyBag a_pUserFilter);
		bool JoinClassRoom(string a_strClassRoom, IPropertyBag a_pUserProperties);
		bool LeaveClassRoom(IClassRoom a_pClassRoom);
		bool CreateSession(IClassRoom a_pClassRoom, string a_strSession, SessionType a_Type);
		bool DeleteSession(IClassRoom a_pClassRoom, ISession a_pSession);
		bool AddUserToSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser);
		bool RemoveUserFromSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser);
		bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject, string a_Id);
		bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject, bool a_bRemoveMeFromDest);
		bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject);
		bool SetState(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties);
		bool RemoveState(IClassRoom a_pClassRoom, IItem a_pDestination, IStateList a_pStateList);
		bool RemoveState(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties);
		/// <summary>Asks for a classroom licence of the product; the answer comes as Events.eventLicense.</summary>
		bool GetLicense(string a_ProductId);
		bool ReleaseLicense(string a_ProductId);
	}

	public interface IAudioOperations
	{
		IAudioEvents Events { get; }

		/// <summary>How often, in milliseconds, audio level events are raised.</summary>
		int AudioLevelInterval { set; }
		bool IsPhoneSystemEnabled { get; }
		void StartAudio(IClassRoom a_pClassRoom, ISession a_pSession, IPropertyBag a_Properties);
		bool SetProperties(IClassRoom a_pClassRoom, IItem a_pSource, IItem a_pDestination, IPropertyBag a_pProperties, UtilPropertySetType a_SetType);
	}

	public interface IScreenOperations
	{
		IScreenEvents Events { get; }
		bool StartScreenTransfer(IClassRoom a_pClassRoom, IItem a_pSource, IItem a_pDestination, IPropertyBag a_pSourceProperties, IPropertyBag a_pDestinationProperties);
		void StartScreenRecord(string filename);
		void SaveScreenRecord(string filename);
		void CancelScreenRecord();
	}

	public interface IPlayerOperations
	{
		IPlayerEvents Events { get; }
		void EventCall(TEventCall a_EventCall, ref TError a_Error, uint props);
		UInt32 GetPropertyContainer();
		void SetPropertyInt(TProperty a_Type, long a_iValue, uint props);
		void GetPropertyInt(TProperty a_Type, ref long a_iValue, uint props);
		void GetPropertyString(TProperty a_Type, ref string a_strValue, uint props);
		void SetPropertyString(TProperty a_Type, string a_strValue, uint props);
		void SetPropertyAnnotation(TProperty a_Type, IPlayerAnnotation a_Annotation, uint props);
		List<IPlayerAnnotation> GetAnnotations();
		void GetGraphData(ref TGraphData a_GraphData);
		void GetStudentTrackGraphData(ref TGraphData a_GraphData);
		/// <summary>The keys of the contents the user may open, handed on with the file set in the container.</summary>
		void SetContentKeys(string[] keys, uint props);
		void GetBookmarkPosition(int bookmark, ref long position);
		void EnablePauseBookmark(long start, long end);
		void DisablePauseBookmarks();
	}

	public interface IMixerOperations
	{
		IMixerEvents Events { get; }
		void SetApplicationType(string appType);
		void SetMixerDeviceVolume(int a_Device, float a_Volume);
		void GetMixerDeviceVolume(int a_Device, ref float a_Volume);
		void SelectMixerDevice(int a_Device);
		void SetSidetoneMute(bool mute);
		bool GetSidetoneMute();
		void GetDeviceName(int a_Device, ref string a_Name);
		void UnMute();
		string ExportDeviceAssociations();
		void ImportDeviceAssociations(string associations);
	}

	public interface IFileOperations
	{
		IFileEvents Events { get; }
		void ListShareFiles(IClassRoom a_Classroom, IItem a_Dest, string a_Name);
		void ListenFolder(IClassRoom a_Classroom, IItem a_Dest, string a_RemotePath);
		void RemoveListenFolder(IClassRoom a_Classroom, IItem a_Dest, string a_RemotePath);
		void Get(IClassRoom a_Classroom, IItem a_Dest, string a_File, string a_RemotePath, object a_Tag);
		void Send(IClassRoom a_Classroom, IItem a_Dest, string a_File, string a_RemotePath, object a_Tag, IPropertyBag a_Properties);
		void Share(IClassRoom a_Classroom, IItem a_Dest, string a_Path, string a_Name, int a_AccessRights);
		void ListShares(IClassRoom a_Classroom, IItem a_Dest);
		void WatchFolder(IClassRoom a_Classroom, IItem a_Dest, string a_Path);
	}

	public interface IWorkstationOperations
	{
		IWorkstationEvents Events { get; }
		bool OpenDocument(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties);
		bool CloseDocument(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties);
		bool LockKeyboard();
		bool UnlockKeyboard();
		bool LockMouse();
		bool UnlockMouse();
	}

	public interface IBrowserOperations
	{
		bool CloseMasterBrowser(IClassRoom a_pClassRoom, IItem a_pDestination, IUser a_pToUser);
	}

	public interface IUpdateOperations
	{
		IUpdateEvents Events { get; }
	}

	public interface IWhiteboardOperations
	{
		void Start(IClassRoom a_pClassRoom, IItem a_pDestination);
		void Join(IClassRoom a_pClassRoom, IItem a_pDestination);
		void SetProperty(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties);
	}

	public interface IStreamerOperations
	{
	}

	public interface IWebcamOperations
	{
	}

	public interface IRelayOperations
	{
	}

	public interface IMarkerOperations
	{
	}

	public interface IPollQueryOperations
	{
	}
}

/*
 * Presents one object as a set of multimedia interfaces: connection, audio, screen, file, player,
 * mixer, streamer, marker, whiteboard, workstation and external application. Each interface
 * property simply returns this. Incoming calls are forwarded to utility objects held in fields,
 * where a released utility is a null field; many wrappers then return 2 instead of 0, and
 * ReleaseUtility chooses by utility id which fields to close and clear. Callbacks from the
 * utilities and the Roundabout client go back out as public events, either invoked on the calling
 * thread or wrapped in a SYNEVELEvent and queued to the thread pool, some only after waiting for a
 * free worker. When OSisXP is set, recording flags, a per-URL VoIP device map and one shared lock
 * decide the mixer's capture line and sidetone mute, while a finder thread polls for the
 * configured server by name and connects the client once it appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using Logger;

namespace SYNEVEL
{
	public partial class SYNEVELMultimediaClient : SYNEVELCommon.IAudioOwner, SYNEVELCommon.IFileUtilOwner, SYNEVELCommon.IWorkstationUtilOwner, SYNEVELCommon.IWhiteboardOwner, SYNEVELCommon.IMarkerOwner, SYNEVELCommon.IExternalAppUtilMessagingInteface, SYNEVELCommon.IExternalAudioSource, ICMCCommon, ICMCConnection, ICMCAudio, ICMCScreen, ICMCWorkstation, ICMCPlayer, ICMCMarker, ICMCMixer, ICMCBrowser, ICMCFile, ICMCStreamer, ICMCWhiteboard, ICMCExternalApplication, System.IDisposable
	{
		/// <summary>
		/// With SetThreadExecutionState, this flag makes the requested state last until a later
		/// call that uses it again, so StartScreenTransfer and StopScreenTransfer form a set and
		/// clear pair.
		/// </summary>
		private const uint ES_CONTINUOUS		= 0x80000000u;
		private const uint ES_SYSTEM_REQUIRED	= 0x00000001u;

		/// <summary>
		/// Audio engine. Null means audio is not loaded: the audio methods then return 2 or do
		/// nothing, and ReleaseUtility with id 1 unloads the engine and clears this field.
		/// </summary>
		private CAudioInterface m_cAudioClient;
		/// <summary>
		/// File utility that the file methods forward to. ReleaseUtility closes it and sets it to
		/// null, and CloseFileTransfer closes it but keeps the reference.
		/// </summary>
		private SYNEVEL.FileUtility.IFileUtil m_cFileUtil;
		/// <summary>
		/// Screen sender. StartScreenTransfer creates it the first time it runs with IS_SERVER
		/// true, and StopScreenTransfer stops it and clears it, so the next start builds a new one.
		/// </summary>
		private ScreenTransfer.Server m_cScreenServer;
		/// <summary>
		/// Screen viewer. StartScreenTransfer creates it on first use when a view and a connection
		/// IP are given, and StopScreenTransfer stops and clears it.
		/// </summary>
		private ScreenTransfer.Client m_cScreenClient;
		private MarkerTool.Marker m_cMarkerUtil;
		private WorkstationUtil.CWorkstationUtil m_cWorkstationUtil;
		private NPlayerApi.CPlayerApi m_cPlayerUtil;
		private MixerControl.Mixer m_cMixerUtil;
		private Streamer.StreamerControl m_cStreamerUtil;
		/// <summary>
		/// Maps each classroom and session pair to its whiteboard client. A null dictionary means
		/// whiteboards are released, and every whiteboard method then returns 2.
		/// </summary>
		private Dictionary<SYNEVELMultimediaClient.ClassSessionPair, Whiteboard.Client> m_cWhiteboardClients;
		private Pridelio.ExternalApplicationUtil.SYNEVELSideExtAppUtilConnection m_cExternalApp;
		private DocManager.DocumentOpener m_cDocOpener;
		private ThumbCapture.Capture m_cThumbCap;
		/// <summary>
		/// Read on every callback by PlayerAnnotationCallback and PlayerEventCallback, so a change
		/// takes effect with the next player event. Timeline info ignores it.
		/// </summary>
		private bool m_bPlayerEventsDirectly;
		private int m_StreamID;
		private string[] m_AudioDevices;
		/// <summary>
		/// The finder loop tests this field as its continue condition. It is never joined or
		/// aborted; setting the field to null ends the loop.
		/// </summary>
		private Thread m_pCrossroadFinderThread;
		private string m_pTmpAppType;
		/// <summary>
		/// Receiver that StartExternalCaptureStream passes to StartRecord. A later
		/// setExternalAudioReceiver call replaces it.
		/// </summary>
		private SYNEVELCommon.IExternalAudioReceiver m_pAudioReceiver;
		/// <summary>
		/// Roundabout client behind WhoAmI, DisConnect, the extension lookups and the finder's
		/// connect. WhoAmI and EnableUpdateClient use it without a null test, so it must be set
		/// before they run.
		/// </summary>
		private Roundabout.ConnectivityClient m_pClient;
		/// <summary>
		/// Finder that CrossroadFinderThreadProc polls. The loop swaps it for a fresh instance
		/// after each 10000 ms of waiting, so other code should not keep a reference to an older
		/// instance.
		/// </summary>
		private Roundabout.Finder m_pFinder;
		private string m_ApplicationType;
		/// <summary>
		/// Server name the finder matches, ignoring case. GetCrossroadName returns it unchanged,
		/// not a resolved IP.
		/// </summary>
		private string m_ConnectAddress;
		/// <summary>
		/// Set by EnableUpdateClient. While it is null, ClientConnected queues no version query.
		/// </summary>
		private Update.UpdateClient m_UpdateClient;
		/// <summary>
		/// Gates all XP mixer logic. When it is false, the VoIP map calls and every
		/// UpdateXPMixerLines overload return at once without touching state.
		/// </summary>
		private bool OSisXP;
		/// <summary>
		/// Any nonzero value counts as phone-system mode. It makes StopExternalPlaybackStream stop
		/// stream 5 instead of stream 1, and it is what WhoAmI and IsPhoneSystemEnabled report.
		/// </summary>
		private int m_bAudioPhoneSystemMode;
		private bool m_bAudioPhoneSystemSidetoneSuppress;
		private float m_fAudioPhoneSystemSidetoneRemoveMultiplier;
		private float m_bAudioPhoneSystemMicGain;
		private bool m_bAudioLatencyLog;
		private string m_strAudioLatencyLogFolder;
		/// <summary>
		/// Last recording flags passed to UpdateXPMixerLines. They are read and written under
		/// xpMixerLockObj, and the single-flag overloads keep the other flag from here.
		/// </summary>
		private bool playerRecording;
		private bool voipRecording;
		/// <summary>
		/// Capture device chosen through SYNEVELSelectMixerDevice. It is applied on XP only while
		/// player recording is active, and it is stored even when no mixer exists yet.
		/// </summary>
		private MixerControl.StudyAudioDevice playerRecDevice;
		/// <summary>
		/// Result of the VoIP device choice in UpdateXPMixerLines. GetXPVoipRecDevice reads it
		/// under the lock.
		/// </summary>
		private MixerControl.StudyAudioDevice voipRecDevice;
		/// <summary>
		/// One lock guards the two recording flags, voipRecDevice and voipDevices together, so a
		/// device choice never mixes old and new state.
		/// </summary>
		private object xpMixerLockObj;
		/// <summary>
		/// Devices registered per URL for VoIP recording. RemoveVoipDevice drops a URL once its
		/// list is empty, so any list stored here holds at least one device.
		/// </summary>
		private Dictionary<string, List<MixerControl.StudyAudioDevice>> voipDevices;
		/// <summary>
		/// Sidetone mute value used when neither player recording nor the StereoMix rules decide
		/// it.
		/// </summary>
		private bool sidetoneMuteDefault;

		/// <summary>
		/// Public events. Connection, thumbnail, update and send callbacks invoke them on the
		/// calling thread. Audio, file, mixer and the other player events wrap them in a
		/// SYNEVELEvent that runs later on a pool thread.
		/// </summary>
		public event SYNEVELConnected m_eConnected;
		public event SYNEVELOnDataReceived m_eDataReceived;
		public event SYNEVELOnSendObject m_eSendObject;
		public event SYNEVELOnRemoteResponse m_eRemoteResponse;
		public event SYNEVELOnError m_eError;
		public event SYNEVELOnMembersChanged m_eMemberChanged;
		public event SYNEVELOnDisConnected m_eDisConnected;
		public event SYNEVELOnConnectionProblem m_eConnectionProblem;
		public event SYNEVELConnectionStatusChanged m_eConnectionStatusChanged;
		public event SYNEVELOnAudioConnectionStatusChanged m_eAudioConnectionStatusChanged;
		public event SYNEVELOnAudioError m_eAudioError;
		public event SYNEVELOnAudioLevel m_eAudioLevel;
		public event SYNEVELOnScreenTransferStop m_eScreenTransferStop;
		public event SYNEVELOnScreenTransferStart m_eScreenTransferStart;
		public event SYNEVELOnSnapshotReceived m_eSnapshotReceived;
		public event SYNEVELOnThumbnailUpdated m_eThumbnailUpdated;
		public event SYNEVELOnThumbnailReceiveStart m_eThumbnailReceive;
		public event SYNEVELOnThumbnailReceiveStop m_eThumbnailStop;
		public event SYNEVELOnThumbnailReceived m_eThumbnailReceived;
		public event SYNEVELOnSnapsReceived m_eSnapsReceived;
		public event SYNEVELOnScreenError m_eScreenError;
		public event SYNEVELOnPlayerAnnotationCallback m_ePlayerAnnotationCallback;
		public event SYNEVELOnPlayerEventCallback m_ePlayerEventCallback;
		public event SYNEVELOnPlayerTimelineInfo m_ePlayerTimelineInfo;
		public event SYNEVELOnMixerVolumeChanged m_eMixerVolumeChanged;
		public event SYNEVELOnMixerSidetoneChanged m_eMixerSidetoneChanged;
		public event SYNEVELOnMixerAudioDeviceEventOccured m_eMixerAudioDeviceEventOccured;
		public event SYNEVELOnApplicationListArrived m_eApplicationListArrived;
		public event SYNEVELOnApplicationClosed m_eApplicationClosed;
		public event SYNEVELOnDocumentClosed m_eDocumentClosed;
		public event SYNEVELOnApplicationBlocked m_eApplicationBlocked;
		public event SYNEVELOnFileUtilFolderShare m_eFileUtilFolderShare;
		public event SYNEVELOnFileUtilFileListReceived m_eFileUtilFileListReceived;
		public event SYNEVELOnFileUtilShareListReceived m_eFileUtilShareListReceived;
		public event SYNEVELOnFileUtilStartTransfer m_eFileUtilStartTransfer;
		public event SYNEVELOnFileUtilFolderUpdated m_eFileUtilFolderUpdated;
		public event SYNEVELOnPropertyChanged m_ePropertyChanged;
		public event SYNEVELOnWhiteboardClosed m_eWhiteboardClosed;
		public event SYNEVELOnMarkerClosed m_eMarkerClosed;
		public event LicenseEventHandler m_eLicenseEvent;
		public event DelegateUpdateFileTransferStarted m_eUpdateTransferStarted;
		public event DelegateUpdateFileTransferFinished m_eUpdateTransferFinished;
		public event DelegateUpdateFileTransferError m_eUpdateTransferError;

		/// <summary>
		/// The fields are copied to locals first, so a ReleaseUtility running at the same time
		/// cannot null them between the check and the call. Only the mixer and the player are
		/// disposed here.
		/// </summary>
		public void Dispose()
		{
			MixerControl.Mixer cMixer = m_cMixerUtil;
			if (cMixer != null)
				cMixer.Dispose();

			NPlayerApi.CPlayerApi cPlayer = m_cPlayerUtil;
			if (cPlayer != null)
				cPlayer.Dispose();

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Each interface property returns this same instance typed as one interface, so every view
		/// shares the same fields and utilities.
		/// </summary>
		public ICMCCommon CommonInterface
		{
			get { return this; }
		}

		public ICMCConnection ConnectionInterface
		{
			get { return this; }
		}

		public ICMCAudio AudioInterface
		{
			get { return this; }
		}

		public ICMCScreen ScreenInterface
		{
			get { return this; }
		}

		public ICMCWorkstation WorkstationInterface
		{
			get { return this; }
		}

		public ICMCBrowser BrowserInterface
		{
			get { return this; }
		}

		public ICMCPlayer PlayerInterface
		{
			get { return this; }
		}

		public ICMCMixer MixerInterface
		{
			get { return this; }
		}

		public ICMCMarker MarkerInterface
		{
			get { return this; }
		}

		public ICMCFile FileInterface
		{
			get { return this; }
		}

		public ICMCStreamer StreamerInterface
		{
			get { return this; }
		}

		public ICMCWhiteboard WhiteboardInterface
		{
			get { return this; }
		}

		public ICMCExternalApplication ExtAppInterface
		{
			get { return this; }
		}

		/////////////////////////
		//CONNECTION		   //
		/////////////////////////
		public void ClientConnectionProblem()
		{
			// The connection callbacks raise their events on the calling thread; they do not queue
			// them the way the audio and file callbacks do.
			SYNEVELOnConnectionProblem handler = m_eConnectionProblem;
			if (handler != null)
				handler();
		}

		/// <summary>
		/// Subscribers are told about the connection before the update query is queued.
		/// </summary>
		public void ClientConnected(bool bReconnected)
		{
			SYNEVELConnected handler = m_eConnected;
			if (handler != null)
				handler(bReconnected);

			// The version query runs on a worker thread, so the connected handler is never delayed
			// by an update check.
			if (m_UpdateClient != null)
			{
				// QueryVersionUpdate is wrapped in delegateQueryVersion because
				// SYNEVELInvokeDelegate calls a stored delegate with a stored parameter array.
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = new SYNEVELMultimediaClient.delegateQueryVersion(m_UpdateClient.QueryVersionUpdate);
				// An empty array matches the parameterless delegate. Queueing can block this
				// thread inside SYNEVELQueueUserWorkItem while the pool has no free worker.
				cEvent.m_Params = new object[0];
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public void ClientDisconnected()
		{
			// False is passed on every call from here.
			SYNEVELOnDisConnected handler = m_eDisConnected;
			if (handler != null)
				handler(false);
		}

		public void ClientConnectionStatusChanged(SYNEVELCommon.ConnectionEventArgs a_Args)
		{
			SYNEVELConnectionStatusChanged handler = m_eConnectionStatusChanged;
			if (handler != null)
				handler(a_Args);
		}

		public void ClientDataReceived(Roundabout.IClient aFrom, byte[] aData)
		{
			// The sender is converted to a SYNEVEL address before the subscriber test, so the
			// conversion also runs when no one listens.
			SYNEVELCommon.SYNEVELClientAddress cFrom = Module1.RoundaboutToSYNEVELClient(aFrom);
			SYNEVELOnDataReceived handler = m_eDataReceived;
			if (handler != null)
				handler(cFrom, aData);
		}

		public void ClientLeft(Roundabout.IClient aClient)
		{
			// A leaving client is reported with the second argument set to true.
			SYNEVELCommon.SYNEVELClientAddress cClient = Module1.RoundaboutToSYNEVELClient(aClient);
			SYNEVELOnMembersChanged handler = m_eMemberChanged;
			if (handler != null)
				handler(cClient, true);
		}

		public virtual int WhoAmI(ref SYNEVELCommon.SYNEVELClientAddress a_rrcAddress)
		{
			// The address is rebuilt from the client's Me on every call, and 0 is returned
			// whenever the conversion does not throw.
			a_rrcAddress = Module1.RoundaboutToSYNEVELClient(m_pClient.Me);
			return 0;
		}

		/// <summary>
		/// Also reports whether phone-system mode is set, where any nonzero mode counts as enabled.
		/// </summary>
		public int WhoAmI(ref SYNEVELCommon.MySYNEVELClientAddress a_rrcAddress)
		{
			SYNEVELCommon.MySYNEVELClientAddress cAddress = new SYNEVELCommon.MySYNEVELClientAddress(Module1.RoundaboutToSYNEVELClient(m_pClient.Me));
			a_rrcAddress = cAddress;
			cAddress.m_bPhoneSystemEnabled = m_bAudioPhoneSystemMode != 0;
			return 0;
		}

		public int EnumUtility(SYNEVELCommon.SYNEVELUtilityInfoBag a_Utilities)
		{
			return 0;
		}

		/// <summary>
		/// Releases each utility whose id is in the bag: 1 audio, 2 file, 3 thumbnails, 5 marker, 6
		/// workstation and document opener, 7 player, 8 mixer, 9 streamer, 10 whiteboards, 13
		/// external application. Returns 1 for a null bag, otherwise only the audio engine's unload
		/// result.
		/// </summary>
		public int ReleaseUtility(SYNEVELCommon.SYNEVELUtilityInfoBag a_Utilities)
		{
			int iResult = 0;

			Logger.LoggerClient.Log.LogInformation("SYNEVEL", "ReleaseUtility");

			if (a_Utilities == null)
				return 1;

			if (a_Utilities.SYNEVELIsUtil(1))
			{
				if (m_cAudioClient != null)
				{
					// The unload result becomes the method's return value. Clearing the field
					// makes the audio methods return 2 afterwards, and a second release with id 1
					// skips the unload.
					iResult = m_cAudioClient.UnloadEngine();
					m_cAudioClient = null;
				}
			}

			// File, ThumbCapture, Whiteboard and ExternalApp are tested through etUtilType, the
			// others through literal ids; both forms go through the same SYNEVELIsUtil check.
			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.File))
			{
				if (m_cFileUtil != null)
				{
					// Close runs before the field is cleared, and from then on the file methods
					// return 2 or drop the call.
					m_cFileUtil.Close();
					m_cFileUtil = null;
				}
			}

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.ThumbCapture))
			{
				if (m_cThumbCap != null)
				{
					// Capture is stopped before the handlers are detached, so any data produced
					// during the stop still has a target.
					m_cThumbCap.Stop();
					m_cThumbCap.OnData -= new ThumbCapture.ThumbCaptureDataCallback(OnThumbCaptureData);
					m_cThumbCap.OnThumbnail -= new ThumbCapture.ThumbnailReceivedCallback(OnThumbnailReceived);
					m_cThumbCap.OnSnapshot -= new ThumbCapture.SnapshotReceivedCallback(OnSnapshotReceived);
					m_cThumbCap = null;
				}
			}

			// The marker here, and the player under id 7 below, are only dropped: no stop or
			// dispose call is made on them in this method.
			if (a_Utilities.SYNEVELIsUtil(5) && m_cMarkerUtil != null)
				m_cMarkerUtil = null;

			if (a_Utilities.SYNEVELIsUtil(6))
			{
				if (m_cWorkstationUtil != null)
				{
					// Id 6 covers the workstation utility and the document opener together, so
					// document calls also return 2 after this release.
					m_cWorkstationUtil.Release();
					m_cWorkstationUtil = null;
				}

				if (m_cDocOpener != null)
				{
					// Detaching the handler keeps the released opener from raising
					// OnDocumentClosed on this instance.
					m_cDocOpener.DocumentClosed -= new DocManager.DocumentOpener.eventDocumentClosed(OnDocumentClosed);
					m_cDocOpener = null;
				}
			}

			if (a_Utilities.SYNEVELIsUtil(7) && m_cPlayerUtil != null)
				m_cPlayerUtil = null;

			if (a_Utilities.SYNEVELIsUtil(8))
			{
				if (m_cMixerUtil != null)
				{
					// The mixer and the streamer are disposed before their fields are cleared, so
					// a later Dispose of this class sees null and skips the mixer.
					m_cMixerUtil.Dispose();
					m_cMixerUtil = null;
				}
			}

			if (a_Utilities.SYNEVELIsUtil(9))
			{
				if (m_cStreamerUtil != null)
				{
					m_cStreamerUtil.Dispose();
					m_cStreamerUtil = null;
				}
			}

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.Whiteboard))
			{
				if (m_cWhiteboardClients != null)
				{
					// Copying the values out first means the dictionary is not enumerated while
					// each Stop runs.
					Whiteboard.Client[] aClients = new Whiteboard.Client[m_cWhiteboardClients.Count];
					m_cWhiteboardClients.Values.CopyTo(aClients, 0);

					for (int i = 0; i < aClients.Length; i++)
						aClients[i].Stop();

					// The dictionary is set to null rather than emptied, and that null is what
					// makes every whiteboard method return 2 afterwards.
					m_cWhiteboardClients = null;
				}
			}

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.ExternalApp) && m_cExternalApp != null)
				m_cExternalApp = null;

			return iResult;
		}

		/// <summary>
		/// Clearing the thread field ends the finder loop on its next round, before the client
		/// disconnects.
		/// </summary>
		public virtual int DisConnect()
		{
			m_pCrossroadFinderThread = null;

			if (m_pClient != null)
				m_pClient.Disconnect();

			return 0;
		}

		public virtual void ForceReconnect()
		{
			// Without a client this call does nothing.
			if (m_pClient != null)
				m_pClient.Debug_ForceReconnect();
		}

		public virtual int GetCrossroadName(ref string a_Name)
		{
			// This is the configured server name, not an address the finder resolved.
			a_Name = m_ConnectAddress;
			return 0;
		}

		/// <summary>
		/// Returns 1 when there is no client to ask.
		/// </summary>
		public virtual int GetRoundaboutExtensionInterface(string a_ExtensionName, ref Roundabout.ExtensionInterface a_ExtensionInterface)
		{
			if (m_pClient == null)
				return 1;

			a_ExtensionInterface = m_pClient.GetExtensionInterface(a_ExtensionName);
			return 0;
		}

		/////////////////////////
		//AUDIO				   //
		/////////////////////////
		private int SetAudioProperty(string a_strDestAddress, SYNEVELCommon.SYNEVELProperty a_Property)
		{
			// Splits the property into its name and value for the string-based overload.
			return SetAudioProperty(a_strDestAddress, a_Property.m_Name, a_Property.m_Value);
		}

		private int GetAudioProperty(string a_strAddress, ref SYNEVELCommon.SYNEVELProperty a_Property)
		{
			// Only reports whether audio is loaded (0) or not (2), and leaves the property
			// unchanged.
			if (m_cAudioClient != null)
				return 0;

			return 2;
		}

		public int GetAudioProperty(SYNEVELCommon.SYNEVELClientAddress a_To, ref SYNEVELCommon.SYNEVELProperty a_Property)
		{
			// Returns -80 on every call, the same code GetServer and OnDataReceived use for no
			// match or unknown input.
			return -80;
		}

		/// <summary>
		/// Output gain is converted through double, and every other property through long.
		/// </summary>
		public virtual int GetAudioProperty(string a_strDestAddress, object a_pType, ref object a_pValue)
		{
			if (a_pType == null)
				return 2;

			SYNEVELCommon.SYNEVELProperty cProperty = new SYNEVELCommon.SYNEVELProperty(a_pType.ToString(), (SYNEVELCommon.SYNEVELPropertyValue)null);

			int iResult = (m_cAudioClient != null) ? 0 : 2;

			// a_pType.Equals uses the runtime type's own Equals, so a string type must equal the
			// output-gain constant exactly, including case.
			if (a_pType.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_OUTPUT_GAIN))
				a_pValue = Convert.ToDouble(cProperty.m_Value.m_strValue);
			else
				a_pValue = cProperty.m_Value.op_long();

			return iResult;
		}

		/// <summary>
		/// Returns 2 while audio is not loaded. The mixer lines are reapplied on XP only.
		/// </summary>
		public virtual int ApplyAudioProperties()
		{
			if (m_cAudioClient == null)
				return 2;

			// UpdateXPMixerLines returns at once when OSisXP is false, so on other systems this
			// call only reports whether audio is loaded.
			UpdateXPMixerLines();
			return 0;
		}

		public virtual void setExternalAudioReceiver(SYNEVELCommon.IExternalAudioReceiver receiver)
		{
			// StartExternalCaptureStream passes this receiver to StartRecord, and a later call
			// here replaces it.
			m_pAudioReceiver = receiver;
		}

		public virtual void removeExternalAudioReceiver(SYNEVELCommon.IExternalAudioReceiver receiver)
		{
		}

		/// <summary>
		/// The XP mixer state is updated before the recording stops.
		/// </summary>
		public virtual void StopExternalCaptureStream()
		{
			if (m_cAudioClient != null)
			{
				UpdateXPMixerLinesForPlayer(false, true);
				m_cAudioClient.StopRecord(2u);
			}
		}

		/// <summary>
		/// On XP, the player-recording state is set before capture starts. If the mixer has no
		/// device for the headset role, capture is not started.
		/// </summary>
		public virtual void StartExternalCaptureStream()
		{
			if (m_cAudioClient == null)
				return;

			UpdateXPMixerLinesForPlayer(true, true);

			// Without a mixer, these defaults go to StartRecord: an empty device name and
			// bWasapiDevice false.
			string strDeviceName = "";
			bool bWasapiDevice = false;

			if (m_cMixerUtil != null)
			{
				// The enum value is held as System.Enum, then unboxed through object back to
				// StudyAudioDevice for GetAssociatedDevice.
				System.Enum eDevice = MixerControl.StudyAudioDevice.Headset;
				m_cMixerUtil.GetActiveCaptureDevice(eDevice);

				MixerControl.AudioDevice cDevice = m_cMixerUtil.GetAssociatedDevice((MixerControl.StudyAudioDevice)(object)eDevice);
				if (cDevice == null)
					return;

				strDeviceName = cDevice.DeviceName;
				bWasapiDevice = cDevice.Type == MixerControl.DeviceType.Wasapi;
			}

			// Stream id 2 must match the id that StopExternalCaptureStream stops.
			m_cAudioClient.StartRecord(2u, strDeviceName, bWasapiDevice, m_pAudioReceiver);
		}

		/// <summary>
		/// The stream that is stopped depends on phone-system mode, and only the phone-system path
		/// updates the XP mixer state.
		/// </summary>
		public virtual void StopExternalPlaybackStream()
		{
			if (m_cAudioClient != null)
			{
				if (m_bAudioPhoneSystemMode != 0)
				{
					UpdateXPMixerLinesForPlayer(false, true);
					m_cAudioClient.StopRecord(5u);
				}
				else
				{
					m_cAudioClient.StopRecord(1u);
				}
			}
		}

		public virtual string GetActivePlaybackDevice()
		{
			// Gives the headset's device name, or null when there is no mixer or no associated
			// device. SYNEVELSetApplicationType passes that null on to the player.
			if (m_cMixerUtil == null)
				return null;

			MixerControl.AudioDevice cDevice = m_cMixerUtil.GetAssociatedDevice(MixerControl.StudyAudioDevice.Headset);
			if (cDevice == null)
				return null;

			return cDevice.DeviceName;
		}

		public bool IsPhoneSystemEnabled
		{
			get { return m_bAudioPhoneSystemMode != 0; }
		}

		/////////////////////////
		//UPDATE			   //
		/////////////////////////
		private void EnableUpdateClient()
		{
			System.Reflection.AssemblyName cAssemblyName = new System.Reflection.AssemblyName((System.Reflection.Assembly.GetEntryAssembly() ?? typeof(SYNEVELMultimediaClient).Assembly).FullName);

			// m_pClient must be set, because the update channel is its "Update" extension. Files
			// go under the TMP variable, or under the system temp path when TMP is unset.
			m_UpdateClient = new Update.UpdateClient(m_pClient.GetExtensionInterface("Update"), cAssemblyName.Version.ToString(), Environment.GetEnvironmentVariable("TMP") ?? System.IO.Path.GetTempPath());
			// The three handlers below forward update progress to the public events on the update
			// client's thread, without queueing.
			m_UpdateClient.eUpdateReceiveError += new Update.UpdateClient.UpdateReceiveError(UpdateErrorHandler);
			m_UpdateClient.eUpdateReceiveStarted += new Update.UpdateClient.UpdateReceiveStart(UpdateStartedHandler);
			m_UpdateClient.eUpdateReceiveFinished += new Update.UpdateClient.UpdateReceiveFinished(UpdateFinishedHandler);
		}

		private void UpdateErrorHandler(string source, string destination, string error)
		{
			DelegateUpdateFileTransferError handler = m_eUpdateTransferError;
			if (handler != null)
				handler(source, destination, error);
		}

		private void UpdateStartedHandler(string source, string destination)
		{
			DelegateUpdateFileTransferStarted handler = m_eUpdateTransferStarted;
			if (handler != null)
				handler(source, destination);
		}

		private void UpdateFinishedHandler(string source, string destination)
		{
			DelegateUpdateFileTransferFinished handler = m_eUpdateTransferFinished;
			if (handler != null)
				handler(source, destination);
		}

		/// <summary>
		/// Both overloads queue only the status, and the conference name is not passed on.
		/// </summary>
		public void OnConnectionStatusChanged(int a_iConnStatus)
		{
			if (m_eAudioConnectionStatusChanged != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				// The delegate stored here is the multicast list as it is at this moment, so a
				// subscriber added after queueing does not get this event.
				cEvent.m_Delegate = m_eAudioConnectionStatusChanged;
				cEvent.m_Params = new object[1];
				// The status is boxed into the parameter array, and the queued call receives it as
				// an object.
				cEvent.m_Params[0] = a_iConnStatus;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void OnConnectionStatusChanged(string a_strConference, int a_iConnStatus)
		{
			if (m_eAudioConnectionStatusChanged != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eAudioConnectionStatusChanged;
				cEvent.m_Params = new object[1];
				cEvent.m_Params[0] = a_iConnStatus;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		/// <summary>
		/// Energies are truncated to int before queueing, so 12.9 becomes 12 and -0.5 becomes 0.
		/// </summary>
		public virtual void OnVUMeterLevel(float iOutEnergy, float iInEnergy)
		{
			if (m_eAudioLevel != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eAudioLevel;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = (int)iOutEnergy;
				cEvent.m_Params[1] = (int)iInEnergy;
				// Each level report may wait in SYNEVELQueueUserWorkItem while the pool has no
				// free worker, which holds the audio callback's thread meanwhile.
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		/////////////////////////
		//STREAMER			   //
		/////////////////////////
		public virtual int ConfigureLocalStreamer(int a_iStreamerId)
		{
			// Every streamer wrapper returns 2 while the streamer is released, and 0 once the call
			// has been passed on.
			if (m_cStreamerUtil == null)
				return 2;

			m_cStreamerUtil.ShowLocalStreamerSettingsForm(a_iStreamerId);
			return 0;
		}

		public virtual int SetLocalStreamerConfigFilePath(string a_Path)
		{
			if (m_cStreamerUtil == null)
				return 2;

			m_cStreamerUtil.SetLocalStreamerConfigFilePath(a_Path);
			return 0;
		}

		public virtual int GetServers(ref ArrayList Servers)
		{
			if (m_cStreamerUtil == null)
				return 2;

			Servers = m_cStreamerUtil.GetServers();
			return 0;
		}

		/// <summary>
		/// The stream list is taken from the streamer's cached status after the command, not from
		/// hData.
		/// </summary>
		public virtual int GetStreams(Hashtable a_pServer, ref ArrayList a_Streams)
		{
			Hashtable hData = null;

			if (m_cStreamerUtil == null)
				return 2;

			hData = new Hashtable();
			// Asks for the streams of all sources.
			hData.Add(Streamer.Properties.source, Streamer.HttpTexts.Values.Source.All);

			StreamerCtrlSendCommand(a_pServer, Streamer.Commands.GetStreams, hData, ref hData);

			// StreamStatusList is read right after the command returns, so it holds whatever the
			// streamer has cached by then.
			a_Streams = m_cStreamerUtil.StreamStatusList;
			return 0;
		}

		public virtual int GetFiles(Hashtable a_pServer, ref ArrayList a_Files)
		{
			if (m_cStreamerUtil == null)
				return 2;

			// The server table is both the target and the request data. A reply written back
			// through ref replaces only this method's parameter, not the caller's variable.
			StreamerCtrlSendCommand(a_pServer, Streamer.Commands.GetFiles, a_pServer, ref a_pServer);

			a_Files = m_cStreamerUtil.StreamFileList;
			return 0;
		}

		/// <summary>
		/// The SDP address is read from the reply hashtable, which the command writes back through
		/// ref.
		/// </summary>
		public virtual int GetSDPAddress(Hashtable a_pServer, string a_pID, ref string a_pAddress)
		{
			Hashtable hData = null;

			if (m_cStreamerUtil == null)
				return 2;

			hData = new Hashtable();
			// The stream id is the only field in the request.
			hData.Add(Streamer.Properties.id, a_pID);

			StreamerCtrlSendCommand(a_pServer, Streamer.Commands.GetSDP, hData, ref hData);

			a_pAddress = new Streamer.StreamerProperties(hData)[Streamer.Properties.sdpaddress];
			return 0;
		}

		public virtual int AddServer(Hashtable a_ServerProperties)
		{
			if (m_cStreamerUtil == null)
				return 2;

			m_cStreamerUtil.AddServer(a_ServerProperties);
			return 0;
		}

		public virtual int RemoveServer(string a_pServer)
		{
			if (m_cStreamerUtil == null)
				return 2;

			m_cStreamerUtil.RemoveServer(a_pServer);
			return 0;
		}

		/// <summary>
		/// Server names are compared case-sensitively, and -80 means no server matched.
		/// </summary>
		public virtual int GetServer(string a_pServer, ref Hashtable a_OutServer)
		{
			if (m_cStreamerUtil == null)
				return 2;

			ArrayList aServers = m_cStreamerUtil.GetServers();

			for (int i = 0; i < aServers.Count; i++)
			{
				// Each entry must be a Hashtable whose servername is a string. With servers "Lab1"
				// and "lab1", a lookup for "lab1" matches only the second one.
				if (((aServers[i] as Hashtable)[Streamer.Properties.servername] as string).Equals(a_pServer))
				{
					// The first matching entry is returned, so a repeated name later in the list
					// is never reached.
					a_OutServer = aServers[i] as Hashtable;
					return 0;
				}
			}

			return -80;
		}

		public virtual int StopStream(Hashtable a_pServer, Hashtable a_pStream)
		{
			if (m_cStreamerUtil == null)
				return 2;

			// The stream table is both request and reply, as in GetFiles.
			StreamerCtrlSendCommand(a_pServer, Streamer.Commands.StopStream, a_pStream, ref a_pStream);
			return 0;
		}

		/////////////////////////
		//FILE				   //
		/////////////////////////
		public virtual void OnFolderUpdated(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare)
		{
			// File callbacks queue through SYNEVELQueueUserWorkItem, so the file utility's thread
			// can wait here while no worker thread is free.
			if (m_eFileUtilFolderUpdated != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eFileUtilFolderUpdated;
				cEvent.m_Params = new object[4];
				cEvent.m_Params[0] = a_Classroom;
				cEvent.m_Params[1] = a_Sender;
				cEvent.m_Params[2] = a_Path;
				cEvent.m_Params[3] = a_IsShare;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void OnFolderShare(object a_Share, bool a_Removed)
		{
			if (m_eFileUtilFolderShare != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eFileUtilFolderShare;
				cEvent.m_Params = new object[2];
				// The share is cast with as, so an object that is not an IShareItem is queued as
				// null rather than throwing.
				cEvent.m_Params[0] = a_Share as SYNEVEL.FileUtility.IShareItem;
				cEvent.m_Params[1] = a_Removed;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void OnFileListReceived(object a_Classroom, object a_Client, string a_Path, object[] a_Files, bool a_IsShare)
		{
			if (m_eFileUtilFileListReceived != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eFileUtilFileListReceived;
				cEvent.m_Params = new object[5];
				cEvent.m_Params[0] = a_Classroom;
				cEvent.m_Params[1] = a_Client;
				cEvent.m_Params[2] = a_Path;
				// The file array goes in as a single element, not spread into separate parameters.
				cEvent.m_Params[3] = a_Files;
				cEvent.m_Params[4] = a_IsShare;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void OnShareListReceived(object a_Classroom, object a_Client, object[] a_Shares)
		{
			if (m_eFileUtilShareListReceived != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eFileUtilShareListReceived;
				cEvent.m_Params = new object[3];
				cEvent.m_Params[0] = a_Classroom;
				cEvent.m_Params[1] = a_Client;
				cEvent.m_Params[2] = a_Shares;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void OnStartTransfer(object a_Transfer)
		{
			if (m_eFileUtilStartTransfer != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eFileUtilStartTransfer;
				cEvent.m_Params = new object[1];
				cEvent.m_Params[0] = a_Transfer;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		public virtual void SendFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
		{
			// Transfer calls are dropped without notice while the file utility is released; only
			// the methods that return int report 2.
			if (m_cFileUtil != null)
				m_cFileUtil.Send(a_Classroom, a_Dest, a_RemotePath, a_File, a_IP, a_Tag);
		}

		public virtual void GetFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag)
		{
			if (m_cFileUtil != null)
				m_cFileUtil.Get(a_Classroom, a_Dest, a_RemotePath, a_File, a_IP, a_Tag);
		}

		public virtual void AbortTransfer(string a_IP)
		{
			if (m_cFileUtil != null)
				m_cFileUtil.AbortTransfer(a_IP);
		}

		public virtual int CloseFileTransfer()
		{
			if (m_cFileUtil == null)
				return 2;

			// The utility stays assigned after Close, unlike ReleaseUtility, which also clears the
			// field, so later calls still reach it.
			m_cFileUtil.Close();
			return 0;
		}

		public virtual int Share(object a_Classroom, object a_Dest, string a_Path, string a_Name, int a_AccessRights)
		{
			if (m_cFileUtil == null)
				return 2;

			m_cFileUtil.Share(a_Classroom, a_Dest, a_Path, a_Name, a_AccessRights);
			return 0;
		}

		public virtual int RemoveShare(object a_Classroom, object a_Dest, string a_Name)
		{
			if (m_cFileUtil == null)
				return 2;

			m_cFileUtil.RemoveShare(a_Classroom, a_Dest, a_Name);
			return 0;
		}

		public virtual int ListShares(object a_Classroom, object a_Dest)
		{
			if (m_cFileUtil == null)
				return 2;

			m_cFileUtil.GetShareList(a_Classroom, a_Dest);
			return 0;
		}

		public virtual int ListShareFiles(object a_Classroom, object a_Dest, string a_Name)
		{
			if (m_cFileUtil == null)
				return 2;

			m_cFileUtil.GetShareFileList(a_Classroom, a_Dest, a_Name);
			return 0;
		}

		public virtual SYNEVEL.FileUtility.IShareItem GetLocalShare(object a_Classroom, object a_Dest, string a_Path)
		{
			if (m_cFileUtil == null)
				return null;

			return m_cFileUtil.GetLocalShare(a_Classroom, a_Dest, a_Path);
		}

		public virtual void WatchFolder(object a_Classroom, object a_Dest, string a_Path)
		{
			// The watch is logged before the null test, so it is logged even when no file utility
			// receives it.
			Logger.LoggerClient.Log.LogInformation("SYNEVEL", string.Format("Watch: {0} {1} {2}", a_Classroom, a_Dest, a_Path));

			if (m_cFileUtil != null)
				m_cFileUtil.WatchFolder(a_Classroom, a_Dest, a_Path);
		}

		public virtual void RemoveWatchFolder(object a_Classroom, object a_Dest, string a_Path)
		{
			Logger.LoggerClient.Log.LogInformation("SYNEVEL", string.Format("RemoveWatch: {0} {1} {2}", a_Classroom, a_Dest, a_Path));

			if (m_cFileUtil != null)
				m_cFileUtil.RemoveWatchFolder(a_Classroom, a_Dest, a_Path);
		}

		public virtual void ListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		{
			if (m_cFileUtil != null)
				m_cFileUtil.ListenFolder(a_Classroom, a_Dest, a_Listener, a_RemotePath);
		}

		public virtual void RemoveListenFolder(object a_Classroom, object a_Dest, object a_Listener, string a_RemotePath)
		{
			// The log line shows the listener, not the destination.
			Logger.LoggerClient.Log.LogInformation("SYNEVEL", string.Format("RemoveListen: {0} {1} {2}", a_Classroom, a_Listener, a_RemotePath));

			if (m_cFileUtil != null)
				m_cFileUtil.RemoveListenFolder(a_Classroom, a_Dest, a_Listener, a_RemotePath);
		}

		public int OnFileDataReceived(object a_Classroom, object a_Destination, object a_Sender, object a_Data)
		{
			if (m_cFileUtil == null)
				return 2;

			// Incoming file data reaches PassData either here or through OnDataReceived, with the
			// same argument order in both.
			m_cFileUtil.PassData(a_Classroom, a_Destination, a_Sender, a_Data);
			return 0;
		}

		/////////////////////////
		//SCREEN			   //
		/////////////////////////
		public virtual int SetThumbServerProperty(SYNEVELCommon.SYNEVELClientAddress a_To, SYNEVELCommon.SYNEVELProperty a_Property)
		{
			if (m_cThumbCap == null)
				return 2;

			// Snapshot width and height are accepted but not applied here. Names not listed are
			// ignored, and both cases still return 0.
			if (!a_Property.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_SNAPS_WIDTH) &&
				!a_Property.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_SNAPS_HEIGHT))
			{
				if (a_Property.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_THUMB_WIDTH))
					m_cThumbCap.ThumbnailWidth = a_Property.m_Value.op_long();
				else if (a_Property.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_THUMB_HEIGHT))
					m_cThumbCap.ThumbnailHeight = a_Property.m_Value.op_long();
				else if (a_Property.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_THUMB_INTV))
					m_cThumbCap.Interval = (double)a_Property.m_Value.op_long();
			}

			return 0;
		}

		/// <summary>
		/// A null bag, or a bag without SYNEVEL_SCREEN_IS_SERVER, returns 0 without starting anything.
		/// Every screen property name may appear at most once, because Dictionary.Add throws on a
		/// repeated key.
		/// </summary>
		public virtual int StartScreenTransfer(SYNEVELCommon.SYNEVELPropertyBag a_pBag, ScreenTransfer.ScreenView a_ScreenView)
		{
			SYNEVELCommon.SYNEVELProperty cProperty = null;
			Dictionary<short, string> dProperties;
			string strConnectionIP;
			string strSenderIP;
			bool bRemoteControl = false;
			bool bRemoteControlSet = false;
			bool bMulticast = true;

			if (a_pBag == null)
				return 0;

			// Keys are the numeric property ids handed to the screen transfer; for example, a
			// bitrate property becomes key 3 with its string value.
			dProperties = new Dictionary<short, string>();
			cProperty = new SYNEVELCommon.SYNEVELProperty();

			// A missing connection IP is recorded as null. That null later decides between
			// updating and starting the server, and whether the viewer starts.
			if (a_pBag.CCMGetProperty(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_IP, ref cProperty) == 0)
				strConnectionIP = cProperty.m_Value.m_strValue;
			else
				strConnectionIP = null;

			// The sender IP is used only on the viewer path.
			if (a_pBag.CCMGetProperty(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_SENDER_IP, ref cProperty) == 0)
				strSenderIP = cProperty.m_Value.m_strValue;
			else
				strSenderIP = null;

			// The IS_SERVER lookup reuses cProperty, so this must come after the IP reads have
			// taken their values out of it.
			if (a_pBag.CCMGetProperty(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, ref cProperty) != 0)
				return 0;

			bool bIsServer = cProperty.m_Value.op_bool();

			for (int i = 0; i < a_pBag.Count; i++)
			{
				// Every entry is walked, including IS_SERVER and the two IP entries; names not
				// listed fall through and are ignored.
				cProperty = a_pBag[i] as SYNEVELCommon.SYNEVELProperty;

				if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_BITRATE))
					dProperties.Add(3, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_QUALITYLOW))
					dProperties.Add(1, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_QUALITYHIGH))
					dProperties.Add(2, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_QUALITYVIDEO))
					dProperties.Add(16, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_REMOTE_CONTROL))
				{
					// Remote control stays out of the dictionary, because it is set directly on
					// the client object below.
					bRemoteControl = cProperty.m_Value.op_bool();
					bRemoteControlSet = true;
				}
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_FULLUPDATE_ON_ERROR))
					dProperties.Add(14, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_MAX_FPS))
					dProperties.Add(4, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_PARITY))
					dProperties.Add(8, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_DATA_RANDOMIZE_MODE))
					dProperties.Add(7, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_AUTORESIZE))
					dProperties.Add(11, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_INTERPOLATION_AUTORESIZE))
					dProperties.Add(12, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_PACKETSIZE))
					dProperties.Add(6, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_HIGHQUALITYDELAY))
					dProperties.Add(15, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_TTVM))
					dProperties.Add(17, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_TTFFVM))
					dProperties.Add(18, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_MULTICAST_LOOPBACK))
					dProperties.Add(20, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CAPTURE_DEVICE))
					dProperties.Add(19, cProperty.m_Value.m_strValue);
				else if (cProperty.m_Name.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE))
					bMulticast = !cProperty.m_Value.m_strValue.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE_UNICAST);
			}

			// As server without a connection IP, only the properties of an existing or newly
			// created server are updated, and nothing is started.
			if (bIsServer)
			{
				if (m_cScreenServer == null)
					m_cScreenServer = new ScreenTransfer.Server(1d);

				if (strConnectionIP == null)
					m_cScreenServer.SetProperties(dProperties);
				else
					m_cScreenServer.Start(strConnectionIP, bMulticast, dProperties);
			}
			else
			{
				// ES_CONTINUOUS with ES_SYSTEM_REQUIRED keeps Windows from sleeping while a screen
				// is being received. StopScreenTransfer clears this by passing ES_CONTINUOUS
				// alone.
				Module1.SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);

				// The viewer starts only when both a view and a connection IP are given. A
				// remote-control flag can still be applied to a client that is already running.
				if (a_ScreenView != null && strConnectionIP != null)
				{
					if (m_cScreenClient == null)
						m_cScreenClient = new ScreenTransfer.Client(1d);

					m_cScreenClient.Start(strConnectionIP, strSenderIP, bMulticast, dProperties, a_ScreenView);
				}

				if (bRemoteControlSet)
				{
					if (m_cScreenClient != null)
						m_cScreenClient.RemoteControl = bRemoteControl;
				}
			}

			return 0;
		}

		/// <summary>
		/// A bag without IS_SERVER returns 0 and does nothing. Stopping the server needs its
		/// connection IP, and returns -1 if the bag has none.
		/// </summary>
		public virtual int StopScreenTransfer(SYNEVELCommon.SYNEVELPropertyBag a_pBag)
		{
			SYNEVELCommon.SYNEVELProperty cProperty = new SYNEVELCommon.SYNEVELProperty();

			if (a_pBag.CCMGetProperty(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, ref cProperty) == 0)
			{
				if (cProperty.m_Value.op_bool())
				{
					// cProperty is reused, so after this lookup it holds the connection IP, not
					// IS_SERVER.
					if (a_pBag.CCMGetProperty(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_IP, ref cProperty) != 0)
						return -1;

					if (m_cScreenServer != null)
					{
						// The server is stopped with the IP from the bag and then dropped, so the
						// next start creates a new one.
						m_cScreenServer.Stop(cProperty.m_Value.m_strValue);
						m_cScreenServer = null;
					}
				}
				else
				{
					// Clears the system-required state that StartScreenTransfer set for the
					// viewer.
					Module1.SetThreadExecutionState(ES_CONTINUOUS);

					if (m_cScreenClient != null)
					{
						m_cScreenClient.Stop();
						m_cScreenClient = null;
						// GC.Collect runs a full blocking collection on this thread right after
						// the viewer is dropped, which adds its pause to the stop call.
						GC.Collect();
					}
				}
			}

			return 0;
		}

		public virtual int StartThumbnailSend(object a_Class, object a_User)
		{
			if (m_cThumbCap == null)
				return 2;

			// The thumbnail methods return 2 while capture is released.
			m_cThumbCap.Start(a_Class, a_User);
			return 0;
		}

		public virtual int StopThumbnailSend()
		{
			if (m_cThumbCap == null)
				return 2;

			m_cThumbCap.Stop();
			return 0;
		}

		public virtual int GetSingleSnapshot(object a_pClassroom, object a_pUser, uint a_iWidth, uint a_iHeight)
		{
			if (m_cThumbCap == null)
				return 2;

			// The sizes are cast from uint to int in an unchecked way, so a width of 3000000000
			// arrives as -1294967296.
			m_cThumbCap.GetSnapshot(a_pClassroom, a_pUser, (int)a_iWidth, (int)a_iHeight);
			return 0;
		}

		/// <summary>
		/// The native string From becomes the client address. The handler result is cut to 16 bits,
		/// so 65537 comes back as 1.
		/// </summary>
		public unsafe int OnScreenTrasferStop(sbyte* From)
		{
			// new string(sbyte*) reads bytes up to the first zero and decodes them with the
			// system's default code page.
			SYNEVELCommon.SYNEVELClientAddress cFrom = new SYNEVELCommon.SYNEVELClientAddress(new string(From));
			SYNEVELOnScreenTransferStop handler = m_eScreenTransferStop;
			int iResult = 0;

			if (handler != null)
				iResult = handler(cFrom);

			// Narrowing to short keeps only the low 16 bits of the handler's result.
			return (short)iResult;
		}

		/////////////////////////
		//MARKER			   //
		/////////////////////////
		public virtual int ActivateMarker(SYNEVELCommon.SYNEVELClientAddress a_To)
		{
			if (m_cMarkerUtil == null)
				return 2;

			// a_To is not read here; the marker starts whatever address is given.
			m_cMarkerUtil.Start();
			return 0;
		}

		/// <summary>
		/// Returns 2 without a marker before checking the address, and 1 when the address is null.
		/// </summary>
		public virtual int InactivateMarker(SYNEVELCommon.SYNEVELClientAddress a_To)
		{
			if (m_cMarkerUtil == null)
				return 2;

			if (a_To == null)
				return 1;

			m_cMarkerUtil.Stop();
			return 0;
		}

		public virtual int MarkerSetProperty(object a_pClassRoom, object a_PropertyType, object a_PropertyValue)
		{
			if (m_cMarkerUtil == null)
				return 2;

			// The property type may be any value Convert.ToInt32 accepts, for example the string
			// "3" or a boxed short.
			SYNEVELCommon.SYNEVELCommonDefs.MarkerProperty eProperty = (SYNEVELCommon.SYNEVELCommonDefs.MarkerProperty)Convert.ToInt32(a_PropertyType);
			m_cMarkerUtil.SetProperty(eProperty, a_PropertyValue);
			return 0;
		}

		public virtual int MarkerRemoveProperty(object a_pClassRoom, object a_PropertyType)
		{
			if (m_cMarkerUtil == null)
				return 2;

			Convert.ToInt32(a_PropertyType);
			return 0;
		}

		/// <summary>
		/// Whiteboard, marker and application events go straight to the thread pool, without
		/// waiting for a free worker thread.
		/// </summary>
		public virtual int OnMarkerClosed()
		{
			if (m_eMarkerClosed != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eMarkerClosed;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}

			return 0;
		}

		/////////////////////////
		//WORKSTATION		   //
		/////////////////////////
		public virtual int SYNEVELProcessUtilPropertySet(SYNEVELCommon.SYNEVELPropertyBag a_pPropertyBag, int a_lUtilID)
		{
			// Ids 1 to 3 pick the document, program or workstation property handler. Any other id
			// is ignored and still returns 0.
			switch (a_lUtilID)
			{
				case 1:
					if (m_cWorkstationUtil != null)
						m_cWorkstationUtil.TCMProcessDocPropertySet(a_pPropertyBag);
					break;
				case 2:
					if (m_cWorkstationUtil != null)
						m_cWorkstationUtil.TCMProcessPgrPropertySet(a_pPropertyBag);
					break;
				case 3:
					if (m_cWorkstationUtil != null)
						m_cWorkstationUtil.TCMProcessWksPropertySet(a_pPropertyBag);
					break;
			}

			return 0;
		}

		public virtual int GetApplicationList(ref SYNEVELCommon.SYNEVELApplicationList a_List)
		{
			if (m_cWorkstationUtil == null)
				return 2;

			// The workstation utility fills the caller's list through ref.
			m_cWorkstationUtil.GetApplicationList(ref a_List);
			return 0;
		}

		public virtual int OpenDocument(string a_File, Dictionary<string, string> a_Properties)
		{
			// The document methods go to the opener, which ReleaseUtility clears together with the
			// workstation utility under id 6.
			if (m_cDocOpener == null)
				return 2;

			m_cDocOpener.Open(a_File, a_Properties);
			return 0;
		}

		public virtual int CloseDocument(string a_File, Dictionary<string, string> a_Properties)
		{
			if (m_cDocOpener == null)
				return 2;

			m_cDocOpener.Close(a_File, a_Properties);
			return 0;
		}

		public virtual int SetDocumentProperties(string a_File, Dictionary<string, string> a_Properties)
		{
			if (m_cDocOpener == null)
				return 2;

			m_cDocOpener.SetProperties(a_File, a_Properties);
			return 0;
		}

		public virtual int RemoveDocumentProperties(string a_File, Dictionary<string, string> a_Properties)
		{
			if (m_cDocOpener == null)
				return 2;

			m_cDocOpener.RemoveProperties(a_File, a_Properties);
			return 0;
		}

		/////////////////////////
		//PLAYER			   //
		/////////////////////////
		public virtual int SYNEVELPlayerEventCall(NCommon.TEventCall aEventCall, ref NCommon.TError a_Error)
		{
			// Player wrappers return 2 while the player is released. A player error comes back
			// through a_Error, not through the return value.
			if (m_cPlayerUtil == null)
				return 2;

			a_Error = m_cPlayerUtil.EventCall(aEventCall);
			return 0;
		}

		public virtual int SYNEVELPlayerAnnotationCall(NCommon.TAnnotationCallType aAnnotationCallType, ref NCommon.TAnnotation aAnnotation)
		{
			if (m_cPlayerUtil == null)
				return 2;

			// The annotation is passed by ref, so any change the player makes reaches the caller.
			m_cPlayerUtil.AnnotationCall(aAnnotationCallType, ref aAnnotation);
			return 0;
		}

		public virtual int SYNEVELPlayerPropertyInit()
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.PropertyInit();
			return 0;
		}

		public virtual int SYNEVELPlayerGetPropertyInt(NCommon.TProperty aPropertyType, ref long a_iPropertyValue)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_iPropertyValue = m_cPlayerUtil.GetPropertyInt(aPropertyType);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyInt(NCommon.TProperty aPropertyType, long aValue)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyInt(aPropertyType, aValue);
			return 0;
		}

		public virtual int SYNEVELPlayerGetPropertyString(NCommon.TProperty aPropertyType, ref string a_PropertyValue)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_PropertyValue = m_cPlayerUtil.GetPropertyString(aPropertyType);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyAnnotation(NCommon.TProperty aPropertyType, NCommon.TAnnotation aValue, NCommon.TAnnotationPropertyType aType)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyAnnotation(aPropertyType, aValue, aType);
			return 0;
		}

		public virtual int SYNEVELPlayerGetPropertyAnnotation(NCommon.TProperty aPropertyType, ref NCommon.TAnnotation a_Annotation, NCommon.TAnnotationPropertyType aType)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_Annotation = m_cPlayerUtil.GetPropertyAnnotation(aPropertyType, aType);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyString(NCommon.TProperty aPropertyType, string aValue)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyString(aPropertyType, aValue);
			return 0;
		}

		public virtual int SYNEVELPlayerGetGraphData(ref NCommon.TGraphData aGraphData)
		{
			if (m_cPlayerUtil == null)
				return 2;

			aGraphData = m_cPlayerUtil.GraphData();
			return 0;
		}

		public virtual int SYNEVELPlayerGetStudenTrackGraphData(ref NCommon.TGraphData aGraphData)
		{
			if (m_cPlayerUtil == null)
				return 2;

			aGraphData = m_cPlayerUtil.STGraphData();
			return 0;
		}

		public virtual int SYNEVELEnablePauseBookmark(long start, long end)
		{
			m_cPlayerUtil.EnablePauseBookmark(start, end);
			return 0;
		}

		public virtual int SYNEVELDisablePauseBookmarks()
		{
			m_cPlayerUtil.DisablePauseBookmarks();
			return 0;
		}

		/////////////////////////
		//MIXER				   //
		/////////////////////////
		public virtual void SYNEVELSelectMixerDevice(int a_Device)
		{
			// The requested device is stored even without a mixer, so a later XP mixer update
			// still uses it during player recording.
			playerRecDevice = (MixerControl.StudyAudioDevice)a_Device;

			if (m_cMixerUtil != null)
			{
				// On XP the line choice goes through the recording-state logic. Elsewhere the
				// device is selected directly.
				if (OSisXP)
					UpdateXPMixerLines();
				else
					m_cMixerUtil.SelectActiveCaptureDevice((MixerControl.StudyAudioDevice)a_Device);
			}
		}

		public virtual unsafe void SYNEVELGetMixerDeviceVolume(int a_Device, float* a_Volume)
		{
			// The pointer is written only when a mixer exists; otherwise the caller's float keeps
			// its earlier value.
			if (m_cMixerUtil != null)
				*a_Volume = m_cMixerUtil.GetVolume((MixerControl.StudyAudioDevice)a_Device);
		}

		public virtual void SYNEVELSetMixerDeviceVolume(int a_Device, float a_Volume)
		{
			if (m_cMixerUtil != null)
				m_cMixerUtil.SetVolume((MixerControl.StudyAudioDevice)a_Device, a_Volume);
		}

		/// <summary>
		/// Loads "&lt;appType&gt;_AudioDeviceAssociations.xml", so "Teacher" reads
		/// Teacher_AudioDeviceAssociations.xml. The associations are loaded before the playback
		/// device is read, so the player receives the device that was just associated.
		/// </summary>
		public virtual void SYNEVELSetApplicationType(string appType)
		{
			// The type is stored even when there is no mixer or player.
			m_ApplicationType = appType;

			if (m_cMixerUtil != null)
			{
				m_cMixerUtil.LoadConfiguration(appType + "_AudioDeviceAssociations.xml");
				m_cMixerUtil.AssociateNearestDevices();
			}

			if (m_cPlayerUtil != null)
				m_cPlayerUtil.SetApplicationType(appType);

			// This goes through SYNEVELPlayerSetPropertyString, which does nothing and returns 2
			// while the player is released. A null device name is passed on as it is.
			SYNEVELPlayerSetPropertyString(NCommon.TProperty.PlaybackDevice, GetActivePlaybackDevice());
		}

		public virtual bool SYNEVELIsSidetoneSupported
		{
			get
			{
				if (m_cMixerUtil == null)
					return false;

				return m_cMixerUtil.IsSidetoneSupported;
			}
		}

		public virtual void SYNEVELSetSidetoneMute(bool mute)
		{
			if (m_cMixerUtil != null)
				m_cMixerUtil.SetSidetoneMute(mute);
		}

		public virtual void SYNEVELSetSidetoneVolume(float volume)
		{
			if (m_cMixerUtil != null)
				m_cMixerUtil.SetSidetoneVolume(volume);
		}

		public virtual string SYNEVELExportDeviceAssociations()
		{
			if (m_cMixerUtil == null)
				return null;

			// Returns null while no mixer is loaded.
			return m_cMixerUtil.ExportDeviceAssociations();
		}

		public virtual void SYNEVELImportDeviceAssociations(string a_Associations)
		{
			if (m_cMixerUtil != null)
				m_cMixerUtil.ImportDeviceAssociations(a_Associations);
		}

		/////////////////////////
		//WHITEBOARD		   //
		/////////////////////////
		public virtual int SendData(object a_pClassRoom, object a_pSession, object a_pData, string a_strPacketType)
		{
			// Thumbnail capture and external-application data also leave through this event, each
			// tagged with its packet class name. The event runs on the caller's thread, and 0 is
			// returned whether or not anyone is subscribed.
			SYNEVELOnSendObject handler = m_eSendObject;
			if (handler != null)
				handler(a_pClassRoom, a_pSession, a_pData, a_strPacketType);

			return 0;
		}

		public virtual int OnClosed(object a_pClassRoom, object a_pSession)
		{
			if (m_eWhiteboardClosed != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				// This queues straight to the pool, like OnWhiteboardClosed below; both pass
				// classroom and session.
				cEvent.m_Delegate = m_eWhiteboardClosed;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = a_pClassRoom;
				cEvent.m_Params[1] = a_pSession;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}

			return 0;
		}

		/// <summary>
		/// Returns 2 while whiteboards are released. If the class and session pair is already
		/// present, the existing entry is kept.
		/// </summary>
		public virtual int WhiteboardStart(object a_pClassRoom, object a_pSession)
		{
			if (m_cWhiteboardClients == null)
				return 2;

			// A new client is built on every call, even when the pair already has one.
			Whiteboard.Client cClient = new Whiteboard.Client((SYNEVELCommon.IWhiteboardOwner)this);
			SYNEVELMultimediaClient.ClassSessionPair cKey = new SYNEVELMultimediaClient.ClassSessionPair(a_pClassRoom, a_pSession);

			if (!m_cWhiteboardClients.ContainsKey(cKey))
				m_cWhiteboardClients.Add(cKey, cClient);

			// Start runs on the new client whether or not it was stored. A client that was not
			// stored cannot be reached by the stop, property or data methods.
			cClient.Start(a_pClassRoom, a_pSession);
			return 0;
		}

		public virtual int WhiteboardStop(object a_pClassRoom, object a_pSession)
		{
			Whiteboard.Client cClient = null;

			if (m_cWhiteboardClients == null)
				return 2;

			SYNEVELMultimediaClient.ClassSessionPair cKey = new SYNEVELMultimediaClient.ClassSessionPair(a_pClassRoom, a_pSession);
			// An unknown pair counts as success (0), for stop, set, get and incoming data alike.
			if (!m_cWhiteboardClients.ContainsKey(cKey))
				return 0;

			m_cWhiteboardClients.TryGetValue(cKey, out cClient);
			// The entry is removed before Stop, so lookups made during Stop no longer find this
			// client.
			m_cWhiteboardClients.Remove(cKey);
			cClient.Stop();
			return 0;
		}

		public virtual int WhiteboardSetProperty(object a_pClassRoom, object a_pSession, object a_PropertyType, object a_PropertyValue)
		{
			Whiteboard.Client cClient = null;

			if (m_cWhiteboardClients == null)
				return 2;

			// The type is converted before the lookup, so an unconvertible type throws even for an
			// unknown pair.
			SYNEVELCommon.SYNEVELCommonDefs.WhiteboardProperty eProperty = (SYNEVELCommon.SYNEVELCommonDefs.WhiteboardProperty)Convert.ToInt32(a_PropertyType);
			SYNEVELMultimediaClient.ClassSessionPair cKey = new SYNEVELMultimediaClient.ClassSessionPair(a_pClassRoom, a_pSession);
			if (!m_cWhiteboardClients.ContainsKey(cKey))
				return 0;

			m_cWhiteboardClients.TryGetValue(cKey, out cClient);
			// The whiteboard property enum is cast to the client's own property enum by its
			// number.
			cClient.SetProperty(a_pClassRoom, a_pSession, (Whiteboard.Client.Property)eProperty, a_PropertyValue);
			return 0;
		}

		public virtual int WhiteboardGetProperty(object a_pClassRoom, object a_pSession, object a_PropertyType, ref object a_PropertyValue)
		{
			Whiteboard.Client cClient = null;

			if (m_cWhiteboardClients == null)
				return 2;

			SYNEVELCommon.SYNEVELCommonDefs.WhiteboardProperty eProperty = (SYNEVELCommon.SYNEVELCommonDefs.WhiteboardProperty)Convert.ToInt32(a_PropertyType);
			SYNEVELMultimediaClient.ClassSessionPair cKey = new SYNEVELMultimediaClient.ClassSessionPair(a_pClassRoom, a_pSession);
			if (!m_cWhiteboardClients.ContainsKey(cKey))
				return 0;

			m_cWhiteboardClients.TryGetValue(cKey, out cClient);
			// The caller's current value is passed in, and the client's return value replaces it.
			a_PropertyValue = cClient.GetProperty(a_pClassRoom, a_pSession, (Whiteboard.Client.Property)eProperty, a_PropertyValue);
			return 0;
		}

		public virtual int WhiteboardRemoveProperty(object a_pClassRoom, object a_pSession, object a_PropertyType)
		{
			if (m_cWhiteboardClients == null)
				return 2;

			Convert.ToInt32(a_PropertyType);
			return 0;
		}

		public virtual int OnWhiteboardDataReceived(object a_pClassRoom, object a_pSession, object a_pUser, object a_pData)
		{
			Whiteboard.Client cClient = null;

			if (m_cWhiteboardClients == null)
				return 2;

			SYNEVELMultimediaClient.ClassSessionPair cKey = new SYNEVELMultimediaClient.ClassSessionPair(a_pClassRoom, a_pSession);
			if (!m_cWhiteboardClients.ContainsKey(cKey))
				return 0;

			m_cWhiteboardClients.TryGetValue(cKey, out cClient);
			cClient.DataReceived(a_pClassRoom, a_pSession, a_pUser, a_pData);
			return 0;
		}

		public void OnWhiteboardClosed(object a_pClassRoom, object a_pSession)
		{
			SYNEVELCommon.SYNEVELClientAddress cMe = null;

			if (m_eWhiteboardClosed != null)
			{
				// WhoAmI runs only when someone is subscribed, and it needs m_pClient to be set.
				WhoAmI(ref cMe);

				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eWhiteboardClosed;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = a_pClassRoom;
				cEvent.m_Params[1] = a_pSession;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}
		}

		/////////////////////////
		//EXTERNAL APPLICATION //
		/////////////////////////
		public virtual int ExternalAppProperties(int a_Util, object a_Classroom, object a_Destination, Hashtable a_Properties)
		{
			// Classroom and destination are passed on as their ToString text.
			m_cExternalApp.Properties(a_Util, a_Classroom.ToString(), a_Destination.ToString(), a_Properties);
			return 0;
		}

		/// <summary>
		/// Routes incoming utility packets by class name, and returns -80 for an unknown class.
		/// File and thumbnail data are dropped while those utilities are not loaded.
		/// </summary>
		public virtual int OnDataReceived(object a_pClassRoom, object a_pSession, object a_pUser, object a_pData, string a_PacketClass)
		{
			// Packet classes are matched against enum member names, compared exactly; for example,
			// the Whiteboard member's text is "Whiteboard". Senders tag their data with the same
			// names.
			if (a_PacketClass.Equals(SYNEVELCommon.etUtilType.Whiteboard.ToString()))
			{
				// The whiteboard result is not passed back, so whiteboard packets return 0 even
				// while whiteboards are released.
				OnWhiteboardDataReceived(a_pClassRoom, a_pSession, a_pUser, a_pData);
			}
			else if (a_PacketClass.Equals(SYNEVELCommon.etUtilType.File.ToString()))
			{
				if (m_cFileUtil != null)
					m_cFileUtil.PassData(a_pClassRoom, a_pSession, a_pUser, a_pData);
			}
			else if (a_PacketClass.Equals(SYNEVELCommon.etUtilType.ExternalApp.ToString()))
			{
				OnExtAppDataReceived(a_pClassRoom, a_pSession, a_pUser, a_pData);
			}
			else if (a_PacketClass.Equals(SYNEVELCommon.etUtilType.ThumbCapture.ToString()))
			{
				if (m_cThumbCap != null)
					m_cThumbCap.PassData(a_pClassRoom, a_pSession, a_pUser, a_pData);
			}
			else
			{
				return -80;
			}

			return 0;
		}

		public virtual int OnError(object a_pClassRoom, object a_pSession, object a_pUser, object a_pData, string a_PacketClass)
		{
			return 0;
		}

		/// <summary>
		/// The list is split on ';' and empty entries are skipped, so "a;;b;" yields a and b.
		/// Nothing is built or queued while no one is subscribed.
		/// </summary>
		public virtual void OnApplicationListReceived(string FromDomain, int a_lFromID, string AppList)
		{
			SYNEVELCommon.SYNEVELClientAddress cFrom = new SYNEVELCommon.SYNEVELClientAddress(FromDomain, a_lFromID);
			// string.Copy throws on a null list, and this runs before the subscriber test.
			string strAppList = string.Copy(AppList);
			SYNEVELCommon.SYNEVELApplicationInfoBag cApplications = new SYNEVELCommon.SYNEVELApplicationInfoBag();

			if (m_eApplicationListArrived != null)
			{
				foreach (string strApp in strAppList.Split(";".ToCharArray()))
				{
					if (strApp != null && strApp.Length != 0)
						cApplications.CCMAdd(strApp);
				}

				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eApplicationListArrived;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = cFrom;
				cEvent.m_Params[1] = cApplications;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}
		}

		public virtual void OnApplicationClosed(string AppName)
		{
			SYNEVELCommon.SYNEVELClientAddress cMe = null;
			SYNEVELCommon.SYNEVELApplicationInfo cApplication = new SYNEVELCommon.SYNEVELApplicationInfo(AppName);

			if (m_eApplicationClosed != null)
			{
				WhoAmI(ref cMe);

				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eApplicationClosed;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = cMe;
				cEvent.m_Params[1] = cApplication;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}
		}

		public void OnDocumentClosed(string a_Name)
		{
			SYNEVELCommon.SYNEVELClientAddress cMe = null;

			if (m_eDocumentClosed != null)
			{
				WhoAmI(ref cMe);

				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eDocumentClosed;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = cMe;
				cEvent.m_Params[1] = a_Name;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}
		}

		public virtual void OnApplicationBlocked(string a_sAppName)
		{
			if (m_eApplicationBlocked != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eApplicationBlocked;
				cEvent.m_Params = new object[1];
				cEvent.m_Params[0] = a_sAppName;
				ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), cEvent);
			}
		}

		/// <summary>
		/// Utility 16 is started and configured with empty classroom and destination strings.
		/// Blocking selects the disabled browser-helper mode, and unblocking selects the enabled
		/// one.
		/// </summary>
		public virtual void OnIEBlockingModeChanged(bool a_Blocked)
		{
			Hashtable hProperties = new Hashtable();

			Logger.LoggerClient.Log.LogInformation("SYNEVEL", string.Format("IE blocking mode changed to {0}", a_Blocked));

			if (a_Blocked)
				hProperties[SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_BROWSER_PROP_BHOMODE] = SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_BROWSER_VALUE_BHO_DISABLED;
			else
				hProperties[SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_BROWSER_PROP_BHOMODE] = SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_BROWSER_VALUE_BHO_ENABLED;

			string strEmpty = "";
			// Utility 16 is started on every mode change, before its properties are sent.
			m_cExternalApp.Start(16, strEmpty, strEmpty);
			m_cExternalApp.Properties(16, strEmpty, strEmpty, hProperties);
		}

		/// <summary>
		/// Captured thumbnail data goes out through the send-object event, tagged as the
		/// thumbnail-capture packet class.
		/// </summary>
		public void OnThumbCaptureData(object aClassroom, object aUser, object aData)
		{
			SendData(aClassroom, aUser, aData, SYNEVELCommon.etUtilType.ThumbCapture.ToString());
		}

		public void OnThumbnailReceived(object aClassroom, object aUser, System.Drawing.Bitmap aThumb)
		{
			SYNEVELOnThumbnailReceived handler = m_eThumbnailReceived;
			if (handler != null)
				handler(aClassroom, aUser, aThumb);
		}

		public void OnSnapshotReceived(object aClassroom, object aUser, System.Drawing.Bitmap aSnap)
		{
			SYNEVELOnSnapsReceived handler = m_eSnapsReceived;
			if (handler != null)
				handler(aClassroom, aUser, aSnap);
		}

		/// <summary>
		/// External application messages are forwarded with only the data, so length and msgid are
		/// not sent.
		/// </summary>
		public virtual void ReceiveMessage(byte[] a_Data, int length, int msgid, object classroom, object destination)
		{
			SendData(classroom, destination, a_Data, SYNEVELCommon.etUtilType.ExternalApp.ToString());
		}

		/// <summary>
		/// Only byte-array data is passed on; anything else is dropped and still returns 0.
		/// </summary>
		public int OnExtAppDataReceived(object a_Classroom, object a_Destination, object a_Sender, object a_Data)
		{
			// Data is dropped while the external application is released.
			if (m_cExternalApp == null)
				return 0;

			byte[] aData = a_Data as byte[];
			if (aData != null)
				m_cExternalApp.PassData(aData, a_Classroom.ToString(), a_Destination.ToString());

			return 0;
		}

		public int OnThumbCapDataReceived(object a_Classroom, object a_Destination, object a_Sender, object a_Data)
		{
			if (m_cThumbCap == null)
				return 0;

			m_cThumbCap.PassData(a_Classroom, a_Destination, a_Sender, a_Data);
			return 0;
		}

		/////////////////////////
		//HELPERS			   //
		/////////////////////////
		private void SYNEVELQueueUserWorkItem(object stateInfo)
		{
			int iWorkerThreads = 0;
			int iCompletionPortThreads = 0;

			// The method polls every 50 ms until the pool reports at least one free worker thread,
			// and blocks the calling thread meanwhile.
			ThreadPool.GetAvailableThreads(out iWorkerThreads, out iCompletionPortThreads);
			Module1.GetTickCount();

			while (iWorkerThreads == 0)
			{
				Module1.Sleep(50u);
				ThreadPool.GetAvailableThreads(out iWorkerThreads, out iCompletionPortThreads);
			}

			// Every event queued through here runs through SYNEVELInvokeDelegate, with the
			// SYNEVELEvent as its state.
			ThreadPool.QueueUserWorkItem(new WaitCallback(SYNEVELInvokeDelegate), stateInfo);
			Module1.GetTickCount();
		}

		private int WriteExceptionToLog(string a_strText, Exception e)
		{
			// The message and the stack trace are logged as separate error entries after the text,
			// and 0 is always returned.
			Logger.LoggerClient.Log.LogError("SYNEVEL", a_strText);
			Logger.LoggerClient.Log.LogError("SYNEVEL", e.Message);
			Logger.LoggerClient.Log.LogError("SYNEVEL", e.StackTrace);
			return 0;
		}

		private int WriteExceptionToTrace(string a_strText, Exception e)
		{
			Logger.LoggerClient.Log.LogError("SYNEVEL", a_strText);
			Logger.LoggerClient.Log.LogError("SYNEVEL", e.Message);
			Logger.LoggerClient.Log.LogError("SYNEVEL", e.StackTrace);
			return 0;
		}

		/// <summary>
		/// When m_bPlayerEventsDirectly is set, the handler runs on the player's thread. Otherwise
		/// it is queued to a worker thread.
		/// </summary>
		private void PlayerAnnotationCallback(NCommon.TAnnotationCallType aAnnotationCallType, ref NCommon.TAnnotation aAnnotation)
		{
			SYNEVELOnPlayerAnnotationCallback handler = m_ePlayerAnnotationCallback;
			if (handler != null)
			{
				// The direct path skips the wait in SYNEVELQueueUserWorkItem, but the handler then
				// holds up the player's thread until it returns.
				if (m_bPlayerEventsDirectly)
				{
					handler(aAnnotationCallType, aAnnotation);
				}
				else
				{
					SYNEVELEvent cEvent = new SYNEVELEvent();
					cEvent.m_Delegate = m_ePlayerAnnotationCallback;
					cEvent.m_Params = new object[2];
					cEvent.m_Params[0] = aAnnotationCallType;
					cEvent.m_Params[1] = aAnnotation;
					SYNEVELQueueUserWorkItem(cEvent);
				}
			}
		}

		private void PlayerEventCallback(NCommon.TEventCallback aEventCallback)
		{
			SYNEVELOnPlayerEventCallback handler = m_ePlayerEventCallback;
			if (handler != null)
			{
				if (m_bPlayerEventsDirectly)
				{
					handler(aEventCallback);
				}
				else
				{
					SYNEVELEvent cEvent = new SYNEVELEvent();
					cEvent.m_Delegate = m_ePlayerEventCallback;
					cEvent.m_Params = new object[1];
					cEvent.m_Params[0] = aEventCallback;
					SYNEVELQueueUserWorkItem(cEvent);
				}
			}
		}

		/// <summary>
		/// Timeline info is always delivered on the calling thread, unlike the other player events.
		/// </summary>
		private void PlayerTimelineInfoHandler(NCommon.TimelineInfo info)
		{
			SYNEVELOnPlayerTimelineInfo handler = m_ePlayerTimelineInfo;
			if (handler != null)
				handler(info);
		}

		private void MixerVolumeChanged(object sender, MixerControl.VolumeChangedEventArgs args)
		{
			// Mixer notifications are queued, so subscribers get the original sender and arguments
			// on a worker thread.
			if (m_eMixerVolumeChanged != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eMixerVolumeChanged;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = sender;
				cEvent.m_Params[1] = args;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		private void MixerSidetoneChanged(object sender, MixerControl.SidetoneChangedEventArgs args)
		{
			if (m_eMixerSidetoneChanged != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eMixerSidetoneChanged;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = sender;
				cEvent.m_Params[1] = args;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		private void SetPropertyInt(NCommon.TProperty aPropertyType, long aValue)
		{
		}

		private void SetPropertyString(NCommon.TProperty aPropertyType, string aValue)
		{
		}

		private void MixerAudioDeviceEventOccured(object sender, EventArgs arg)
		{
			if (m_eMixerAudioDeviceEventOccured != null)
			{
				SYNEVELEvent cEvent = new SYNEVELEvent();
				cEvent.m_Delegate = m_eMixerAudioDeviceEventOccured;
				cEvent.m_Params = new object[2];
				cEvent.m_Params[0] = sender;
				cEvent.m_Params[1] = arg;
				SYNEVELQueueUserWorkItem(cEvent);
			}
		}

		/// <summary>
		/// Keeps polling the finder's server list every 100 ms until a server whose name matches
		/// m_ConnectAddress is found, ignoring case, and then connects to its IP. The loop ends as
		/// soon as m_pCrossroadFinderThread is null, which DisConnect and a successful connect both
		/// set.
		/// </summary>
		private void CrossroadFinderThreadProc()
		{
			Roundabout.Finder.LookupItem[] aServers = null;
			int iWaited = 0;

			// Run is set before polling. The finally block clears it on every exit, including the
			// return after a connect.
			m_pFinder.Run = true;

			try
			{
				try
				{
					do
					{
						if (m_pClient == null)
						{
							Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Roundabout Client = NULL");
						}
						else
						{
							try
							{
								aServers = m_pFinder.GetServerList();

								// Errors while reading or matching the list are swallowed, so one
								// bad lookup only costs one 100 ms round.
								for (int i = 0; i < aServers.Length; i++)
								{
									// The name test ignores case, so a server named "LAB-ONE"
									// matches m_ConnectAddress "lab-one".
									if (m_pClient != null && aServers[i].Name.ToLowerInvariant().Equals(m_ConnectAddress.ToLowerInvariant()))
									{
										Logger.LoggerClient.Log.LogInformation("SYNEVEL", string.Format("SYNEVEL found server {0}. Connecting to IP: {1}", m_ConnectAddress, aServers[i].IP.ToString()));
										m_pClient.Connect(aServers[i].IP.Address.ToString());
										m_pCrossroadFinderThread = null;
										return;
									}
								}
							}
							catch (Exception)
							{
							}
						}

						Thread.Sleep(100);
						iWaited += 100;

						// After 100 polls of 100 ms each (10000 ms in total), the finder is
						// replaced by a fresh instance and the wait count starts again.
						if (iWaited > 10000)
						{
							m_pFinder.Run = false;
							// The old finder is stopped before it is replaced, and the finally
							// block stops whichever finder is current when the loop ends.
							m_pFinder = new Roundabout.Finder();
							m_pFinder.Run = true;
							iWaited = 0;
						}
					}
					while (m_pCrossroadFinderThread != null);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				m_pFinder.Run = false;
			}
		}

		/////////////////////////
		//XP MIXER			   //
		/////////////////////////
		private void AddVoipDevice(string url, MixerControl.StudyAudioDevice dev)
		{
			List<MixerControl.StudyAudioDevice> lDevices = null;

			// When OSisXP is false, the VoIP map is never touched.
			if (OSisXP)
			{
				// Lists are created on first use for each URL, and a device is added at most once
				// per URL.
				lock (xpMixerLockObj)
				{
					if (!voipDevices.ContainsKey(url))
						voipDevices.Add(url, new List<MixerControl.StudyAudioDevice>());

					voipDevices.TryGetValue(url, out lDevices);

					if (!lDevices.Contains(dev))
						lDevices.Add(dev);
				}
			}
		}

		private void RemoveVoipDevices(string url)
		{
			if (OSisXP)
			{
				lock (xpMixerLockObj)
				{
					if (voipDevices.ContainsKey(url))
						voipDevices.Remove(url);
				}
			}
		}

		/// <summary>
		/// Removes one device for a URL, and drops the URL entirely once its list is empty, so an
		/// empty list is never kept.
		/// </summary>
		private void RemoveVoipDevice(string url, MixerControl.StudyAudioDevice dev)
		{
			List<MixerControl.StudyAudioDevice> lDevices = null;

			if (OSisXP)
			{
				lock (xpMixerLockObj)
				{
					if (!voipDevices.ContainsKey(url))
						return;

					voipDevices.TryGetValue(url, out lDevices);

					if (!lDevices.Contains(dev))
						return;

					lDevices.Remove(dev);

					if (lDevices.Count == 0)
						voipDevices.Remove(url);
				}
			}
		}

		/// <summary>
		/// Chooses the capture line and sidetone mute on XP only. Player recording takes priority
		/// over VoIP recording, and with neither active the microphone is selected. When applyMixer
		/// is false, only the recording flags and voipRecDevice are updated and the mixer is left
		/// alone.
		/// </summary>
		private void UpdateXPMixerLines(bool voipRec, bool playerRec, bool applyMixer)
		{
			if (!OSisXP)
				return;

			lock (xpMixerLockObj)
			{
				voipRecording = voipRec;
				playerRecording = playerRec;

				bool bSidetoneSupported = m_cMixerUtil != null && m_cMixerUtil.IsSidetoneSupported;
				bool bHasStereoMix = false;
				bool bOnlyStereoMix = true;
				bool bSidetoneMute = sidetoneMuteDefault;

				// Player recording always mutes sidetone. A mixer left unset here still reaches
				// the sidetone step with sidetoneMuteDefault, but the step is skipped because
				// bSidetoneSupported is false.
				if (playerRecording)
				{
					if (m_cMixerUtil != null)
					{
						bSidetoneMute = true;

						// Returning inside the lock still releases it, because lock exits through
						// a finally block.
						if (!applyMixer)
							return;

						try
						{
							Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Active capture device num: " + playerRecDevice);
							m_cMixerUtil.SelectActiveCaptureDevice(playerRecDevice);
						}
						catch (Exception ex)
						{
							Logger.LoggerClient.Log.LogError("SYNEVEL", "Capture device set failed: " + ex.Message);
						}
					}
				}
				else if (voipRecording)
				{
					// Microphone is the fallback when no device other than StereoMix is
					// registered, including when the map is empty.
					voipRecDevice = MixerControl.StudyAudioDevice.Microphone;

					// The last non-StereoMix device across all URLs wins. If only StereoMix
					// devices are registered, StereoMix is chosen and sidetone is muted.
					foreach (KeyValuePair<string, List<MixerControl.StudyAudioDevice>> pair in voipDevices)
					{
						for (int i = 0; i < pair.Value.Count; i++)
						{
							if (pair.Value[i] != MixerControl.StudyAudioDevice.StereoMix)
							{
								voipRecDevice = pair.Value[i];
								bOnlyStereoMix = false;
							}
							else
							{
								bHasStereoMix = true;
							}
						}
					}

					// With "a" holding StereoMix and "b" holding Headset, Headset is picked first
					// and both flags show a mix; with sidetone support, StereoMix then replaces
					// Headset and sidetone stays unmuted.
					if (bHasStereoMix)
					{
						if (bOnlyStereoMix)
						{
							voipRecDevice = MixerControl.StudyAudioDevice.StereoMix;
							bSidetoneMute = true;
						}
						else
						{
							if (bSidetoneSupported)
								voipRecDevice = MixerControl.StudyAudioDevice.StereoMix;

							bSidetoneMute = false;
						}
					}

					if (!applyMixer)
						return;

					try
					{
						if (m_cMixerUtil != null)
						{
							Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Active capture device num: " + voipRecDevice);
							m_cMixerUtil.SelectActiveCaptureDevice(voipRecDevice);
						}
					}
					catch (Exception ex)
					{
						Logger.LoggerClient.Log.LogError("SYNEVEL", "Capture device set failed: " + ex.Message);
					}
				}
				else
				{
					if (!applyMixer)
						return;

					try
					{
						if (m_cMixerUtil != null)
						{
							Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Active capture device num: " + MixerControl.StudyAudioDevice.Microphone);
							m_cMixerUtil.SelectActiveCaptureDevice(MixerControl.StudyAudioDevice.Microphone);
						}
					}
					catch (Exception ex)
					{
						Logger.LoggerClient.Log.LogError("SYNEVEL", "Capture device set failed: " + ex.Message);
					}
				}

				// Device selection and sidetone are set in separate try blocks, so a failed
				// capture switch does not stop the sidetone update. Failures are logged only.
				if (applyMixer)
				{
					try
					{
						Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Sidetone set: " + bSidetoneMute + ", supported=" + bSidetoneSupported);

						// bSidetoneSupported could only be true if the mixer existed when the call
						// began.
						if (bSidetoneSupported)
							m_cMixerUtil.SetSidetoneMute(bSidetoneMute);
					}
					catch (Exception ex)
					{
						Logger.LoggerClient.Log.LogError("SYNEVEL", "Sidetone set failed: " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Reapplies the current recording flags to the mixer. The lock is a Monitor and can be
		/// re-entered, so taking it again inside UpdateXPMixerLines is allowed.
		/// </summary>
		private void UpdateXPMixerLines()
		{
			if (OSisXP)
			{
				lock (xpMixerLockObj)
				{
					UpdateXPMixerLines(voipRecording, playerRecording, true);
				}
			}
		}

		/// <summary>
		/// Changes only the VoIP flag and keeps the current player flag.
		/// </summary>
		private void UpdateXPMixerLinesForAudio(bool voipRec, bool applyMixer)
		{
			if (OSisXP)
			{
				lock (xpMixerLockObj)
				{
					UpdateXPMixerLines(voipRec, playerRecording, applyMixer);
				}
			}
		}

		/// <summary>
		/// Changes only the player flag and keeps the current VoIP flag.
		/// </summary>
		private void UpdateXPMixerLinesForPlayer(bool playerRec, bool applyMixer)
		{
			if (OSisXP)
			{
				lock (xpMixerLockObj)
				{
					UpdateXPMixerLines(voipRecording, playerRec, applyMixer);
				}
			}
		}

		private MixerControl.StudyAudioDevice GetXPVoipRecDevice()
		{
			lock (xpMixerLockObj)
			{
				// Reading under the lock returns a value that a running update has finished
				// writing.
				return voipRecDevice;
			}
		}

		/// <summary>
		/// Key type for the whiteboard dictionary. The dictionary uses GetHashCode and the
		/// one-argument Equals, so those two decide every lookup.
		/// </summary>
		private class ClassSessionPair
		{
			/// <summary>
			/// Changing either field after the pair becomes a dictionary key changes its hash, and
			/// lookups for that entry then fail.
			/// </summary>
			public object Classroom;
			public object Session;

			public ClassSessionPair(object a_Classroom, object a_Session)
			{
				Classroom = a_Classroom;
				Session = a_Session;
			}

			/// <summary>
			/// Hash is the product of the two member hashes, with a null member counting as 1.
			/// Classroom hash 6 and session hash 7 give 42, and so does the swapped pair.
			/// </summary>
			public override int GetHashCode()
			{
				int iClassroomHash = (Classroom != null) ? Classroom.GetHashCode() : 1;
				int iSessionHash = (Session != null) ? Session.GetHashCode() : 1;

				// The product is unchecked by default, so large hashes wrap around instead of
				// throwing; 65536 times 65536 gives 0.
				return iSessionHash * iClassroomHash;
			}

			/// <summary>
			/// This two-argument overload hides object.Equals(object, object). It also compares
			/// only hash codes, and throws if either argument is null.
			/// </summary>
			public new bool Equals(object a_First, object a_Second)
			{
				return a_Second.GetHashCode() == a_First.GetHashCode();
			}

			/// <summary>
			/// Two pairs are equal when their classrooms and their sessions are equal. This is the
			/// rule the whiteboard dictionary uses to find a session's client.
			/// </summary>
			public override bool Equals(object a_Other)
			{
				ClassSessionPair cOther = a_Other as ClassSessionPair;
				if (cOther == null)
					return false;

				// object.Equals handles nulls, so two pairs with null classrooms and equal
				// sessions are equal.
				return object.Equals(Classroom, cOther.Classroom) && object.Equals(Session, cOther.Session);
			}
		}

		/// <summary>
		/// Matches QueryVersionUpdate, which takes no arguments, so ClientConnected can queue it
		/// inside a SYNEVELEvent.
		/// </summary>
		private delegate void delegateQueryVersion();
	}
}

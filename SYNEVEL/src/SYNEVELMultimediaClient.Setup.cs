using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace SYNEVEL
{
	/// <summary>
	/// A callback queued to a pool thread: the delegate and the arguments it is invoked with.
	/// </summary>
	internal class SYNEVELEvent
	{
		public Delegate m_Delegate;
		public object[] m_Params;
	}

	public partial class SYNEVELMultimediaClient : ICMCWebcam
	{
		private Form m_pForm;
		private float m_fSidetoneVolume;

		public event SYNEVELOnScreenRecordingStarted m_eScreenRecordingStarted;
		public event SYNEVELOnScreenRecordingEnded m_eScreenRecordingEnded;
		public event SYNEVELOnLockWindowCreating m_eLockWindowCreating;
		public event DelegateKeyboardBlockerDriverError m_eKeyboardDriverError;

		public SYNEVELMultimediaClient()
		{
			xpMixerLockObj = new object();
			voipDevices = new Dictionary<string, List<MixerControl.StudyAudioDevice>>();
			playerRecDevice = MixerControl.StudyAudioDevice.Microphone;
			voipRecDevice = MixerControl.StudyAudioDevice.Microphone;

			// The capture lines are switched by this client on Windows XP (version 5) only.
			OSisXP = Environment.OSVersion.Version.Major == 5;
		}

		public ICMCWebcam WebcamInterface
		{
			get { return this; }
		}

		/////////////////////////
		//CONNECTION		   //
		/////////////////////////

		/// <summary>
		/// Looks for the classroom server named a_strAddress with the Roundabout finder, and joins
		/// it once found (CrossroadFinderThreadProc). The domain postfix is the caller's log-on
		/// postfix (Student's application type and instance), not part of the server's name.
		/// Returns 0 when the search has started.
		/// </summary>
		public virtual int Connect(string a_strAddress, string a_strDomainPostfix, STM.Enums.AddressType a_AddressType)
		{
			DisConnect();

			m_ConnectAddress = a_strAddress;
			Logger.LoggerClient.Log.LogInformation("SYNEVEL", "Connect: " + m_ConnectAddress);

			if (m_pClient == null)
			{
				m_pClient = new Roundabout.ConnectivityClient();
				m_pClient.Connected += new Roundabout.ClientEvents.ConnectedCallback(ClientConnected);
				m_pClient.Disconnected += new Roundabout.ClientEvents.DisconnectedCallback(ClientDisconnected);
				m_pClient.DataReceived += new Roundabout.ClientEvents.DataReceivedCallback(ClientDataReceived);
				m_pClient.ClientLeft += new Roundabout.ClientEvents.ClientChangedCallback(ClientLeft);
				EnableUpdateClient();
			}

			m_pFinder = new Roundabout.Finder();
			Thread pThread = new Thread(new ThreadStart(CrossroadFinderThreadProc));
			pThread.IsBackground = true;
			pThread.Name = "SYNEVEL Crossroad finder";
			m_pCrossroadFinderThread = pThread;
			pThread.Start();
			return 0;
		}

		/// <summary>
		/// Sends to each address of the bag by its id, and to each group named in it (a group is
		/// its number as a string). Returns 1 before Connect.
		/// </summary>
		public virtual int SendDataTo(SYNEVELCommon.SYNEVELAddressBag a_Addresses, byte[] a_Data, int a_iLength)
		{
			Roundabout.ConnectivityClient pClient = m_pClient;
			if (pClient == null)
				return 1;

			foreach (object oTo in a_Addresses)
			{
				SYNEVELCommon.SYNEVELClientAddress cAddress = oTo as SYNEVELCommon.SYNEVELClientAddress;
				if (cAddress != null)
					pClient.SendData(cAddress.m_lWsId, a_Data, a_iLength);
				else if (oTo is string)
					pClient.SendDataToGroup(int.Parse((string)oTo), a_Data, a_iLength);
			}

			return 0;
		}

		/////////////////////////
		//UTILITIES			   //
		/////////////////////////

		/// <summary>
		/// Creates each utility whose id is in the bag and that is not running yet: 1 audio, 2
		/// file, 6 document opener, 7 player, 8 mixer, 10 whiteboards, 13 external application.
		/// Thumbnails (3), marker (5), the workstation utility (6) and the streamer (9) are not
		/// in the commit: they stay null and answer as not available. Returns 1 for a null bag.
		/// </summary>
		public int InitUtility(Form a_Form, SYNEVELCommon.SYNEVELUtilityInfoBag a_Utilities)
		{
			Logger.LoggerClient.Log.LogInformation("SYNEVEL", "InitUtility");

			if (a_Utilities == null)
				return 1;

			m_pForm = a_Form;

			if (a_Utilities.SYNEVELIsUtil(1) && m_cAudioClient == null)
			{
				m_cAudioClient = new CAudioInterface();
				if (m_bAudioPhoneSystemMode != 0)
					m_cAudioClient.LoadEngineAsPhoneSystem(m_bAudioPhoneSystemMode);
				else
					m_cAudioClient.LoadEngine();
			}

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.File) && m_cFileUtil == null)
				m_cFileUtil = new SYNEVEL.FileUtility.IFileUtil(this);

			if (a_Utilities.SYNEVELIsUtil(6) && m_cDocOpener == null)
			{
				m_cDocOpener = new DocManager.DocumentOpener();
				m_cDocOpener.DocumentClosed += new DocManager.DocumentOpener.eventDocumentClosed(OnDocumentClosed);
			}

			if (a_Utilities.SYNEVELIsUtil(7) && m_cPlayerUtil == null)
			{
				m_cPlayerUtil = new NPlayerApi.CPlayerApi();
				m_cPlayerUtil.EventCallback += new NPlayerApi.TEventCallbackDelegate(PlayerEventCallback);
				m_cPlayerUtil.AnnotationCallback += new NPlayerApi.TAnnotationCallbackDelegate(PlayerAnnotationCallback);
				m_cPlayerUtil.TimelineInfoCallback += new NPlayerApi.TTimelineInfoDelegate(PlayerTimelineInfoHandler);
			}

			if (a_Utilities.SYNEVELIsUtil(8) && m_cMixerUtil == null)
			{
				m_cMixerUtil = new MixerControl.Mixer();
				m_cMixerUtil.VolumeChanged += new MixerControl.Mixer.VolumeChangedHandler(MixerVolumeChanged);
				m_cMixerUtil.SidetoneChanged += new MixerControl.Mixer.SidetoneChangedHandler(MixerSidetoneChanged);
				m_cMixerUtil.SidetoneChanged += new MixerControl.Mixer.SidetoneChangedHandler(MixerSidetoneVolume);
				m_cMixerUtil.AudioDeviceEventOccured += new EventHandler(MixerAudioDeviceEventOccured);
			}

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.Whiteboard) && m_cWhiteboardClients == null)
				m_cWhiteboardClients = new Dictionary<SYNEVELMultimediaClient.ClassSessionPair, Whiteboard.Client>();

			if (a_Utilities.SYNEVELIsUtil((int)SYNEVELCommon.etUtilType.ExternalApp) && m_cExternalApp == null)
				m_cExternalApp = (Pridelio.ExternalApplicationUtil.SYNEVELSideExtAppUtilConnection)Pridelio.ExternalApplicationUtil.ExternalAppUtilConnection.GetExtAppConnection(Pridelio.ExternalApplicationUtil.ExtUtilConnectionCommons.ConnectionType.SYNEVELConnection, this);

			return 0;
		}

		/// <summary>
		/// Releases the utilities of the bag and creates them again, for the form InitUtility was
		/// given.
		/// </summary>
		public int ResetUtility(SYNEVELCommon.SYNEVELUtilityInfoBag a_Utilities)
		{
			ReleaseUtility(a_Utilities);
			return InitUtility(m_pForm, a_Utilities);
		}

		/// <summary>
		/// Runs a queued callback on its pool thread; what the handler throws is logged.
		/// </summary>
		private void SYNEVELInvokeDelegate(object a_State)
		{
			SYNEVELEvent cEvent = (SYNEVELEvent)a_State;

			try
			{
				cEvent.m_Delegate.DynamicInvoke(cEvent.m_Params);
			}
			catch (Exception e)
			{
				WriteExceptionToLog("SYNEVELInvokeDelegate " + cEvent.m_Delegate.Method.Name, e.InnerException ?? e);
			}
		}

		/////////////////////////
		//AUDIO				   //
		/////////////////////////

		/// <summary>
		/// Output gain and VU interval go to the audio engine; a stream capture device is noted
		/// for the address's VoIP recording (XP mixer lines). Returns 2 while audio is not loaded.
		/// </summary>
		public virtual int SetAudioProperty(string a_strDestAddress, object a_pType, object a_pValue)
		{
			if (a_pType == null || m_cAudioClient == null)
				return 2;

			string strName = a_pType.ToString();

			if (strName.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_OUTPUT_GAIN))
				return m_cAudioClient.SetOutputGain(Convert.ToDouble(a_pValue));

			if (strName.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_VU_INTERVAL))
				return m_cAudioClient.SetVUInterval(Convert.ToUInt32(a_pValue));

			if (strName.Equals(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_AUDIO_STREAM_CAPTURE_DEVICE))
				AddVoipDevice(a_strDestAddress, (MixerControl.StudyAudioDevice)Convert.ToInt32(a_pValue));

			return 0;
		}

		public virtual int StartAudio(string a_strDestAddress)
		{
			if (m_cAudioClient == null)
				return 2;

			UpdateXPMixerLinesForAudio(true, true);
			return 0;
		}

		public virtual int StopAudio(string a_strDestAddress)
		{
			if (m_cAudioClient == null)
				return 2;

			RemoveVoipDevices(a_strDestAddress);
			UpdateXPMixerLinesForAudio(false, true);
			return 0;
		}

		/////////////////////////
		//SCREEN			   //
		/////////////////////////

		// No utility of the commit records the screen.
		public virtual int StartScreenRecording(string a_FileName)
		{
			return 2;
		}

		public virtual int SaveScreenRecording(string a_FileName)
		{
			return 2;
		}

		public virtual int CancelScreenRecording()
		{
			return 2;
		}

		/////////////////////////
		//STREAMER			   //
		/////////////////////////

		// The streamer utility is not in the commit: there is nothing to send a command to or to
		// show a stream in.
		private int StreamerCtrlSendCommand(Hashtable a_pServer, Streamer.Commands a_Command, Hashtable a_pData, ref Hashtable a_pReply)
		{
			return 2;
		}

		public virtual int ShowStream(string a_SDP)
		{
			return 2;
		}

		public virtual int HideStream(string a_SDP)
		{
			return 2;
		}

		/////////////////////////
		//WEBCAM			   //
		/////////////////////////

		// No webcam utility is in the commit.
		public virtual int SetWebcamProperty(string a_Webcam, object a_PropertyType, object a_PropertyValue, bool a_ModifyPort)
		{
			return 2;
		}

		/////////////////////////
		//FILE				   //
		/////////////////////////

		/// <summary>
		/// The file utility picks a direct (TCP) link by itself when there is a single receiver,
		/// so the unicast flag is not handed on.
		/// </summary>
		public virtual void SendFile(object a_Classroom, object a_Dest, string a_RemotePath, string a_File, string a_IP, object a_Tag, bool a_IsIP)
		{
			SendFile(a_Classroom, a_Dest, a_RemotePath, a_File, a_IP, a_Tag);
		}

		/////////////////////////
		//PLAYER			   //
		/////////////////////////

		// The forms with a property container, as the player takes them.
		public virtual int SYNEVELPlayerEventCall(NCommon.TEventCall aEventCall, ref NCommon.TError a_Error, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_Error = m_cPlayerUtil.EventCall(aEventCall, aPropertyContainer);
			return 0;
		}

		public virtual List<NCommon.IPlayerAnnotation> SYNEVELPlayerGetAnnotations()
		{
			if (m_cPlayerUtil == null)
				return null;

			return m_cPlayerUtil.GetAnnotations();
		}

		public virtual uint SYNEVELPlayerGetPropertyContainer()
		{
			if (m_cPlayerUtil == null)
				return 0;

			return m_cPlayerUtil.GetPropertyContainer();
		}

		public virtual int SYNEVELPlayerGetPropertyInt(NCommon.TProperty aPropertyType, ref long a_iPropertyValue, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_iPropertyValue = m_cPlayerUtil.GetPropertyInt(aPropertyType, aPropertyContainer);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyInt(NCommon.TProperty aPropertyType, long aValue, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyInt(aPropertyType, aValue, aPropertyContainer);
			return 0;
		}

		public virtual int SYNEVELPlayerGetPropertyString(NCommon.TProperty aPropertyType, ref string a_PropertyValue, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_PropertyValue = m_cPlayerUtil.GetPropertyString(aPropertyType, aPropertyContainer);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyString(NCommon.TProperty aPropertyType, string aValue, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyString(aPropertyType, aValue, aPropertyContainer);
			return 0;
		}

		public virtual int SYNEVELPlayerSetPropertyAnnotation(NCommon.TProperty aPropertyType, NCommon.IPlayerAnnotation aValue, uint aPropertyContainer)
		{
			if (m_cPlayerUtil == null)
				return 2;

			m_cPlayerUtil.SetPropertyAnnotation(aPropertyType, aValue, aPropertyContainer);
			return 0;
		}

		public virtual int SYNEVELGetBookmarkPosition(int a_Bookmark, ref long a_Position)
		{
			if (m_cPlayerUtil == null)
				return 2;

			a_Position = m_cPlayerUtil.GetBookmarkPosition(a_Bookmark);
			return 0;
		}

		/////////////////////////
		//MIXER				   //
		/////////////////////////
		public virtual void SYNEVELGetMixerDeviceVolume(int a_Device, ref float a_Volume)
		{
			if (m_cMixerUtil != null)
				a_Volume = m_cMixerUtil.GetVolume((MixerControl.StudyAudioDevice)a_Device);
		}

		/// <summary>
		/// The device SYNEVELSelectMixerDevice was last given.
		/// </summary>
		public virtual void SYNEVELGetSelectedMixerDevice(ref int a_Device)
		{
			a_Device = (int)playerRecDevice;
		}

		/// <summary>
		/// The name of the sound device associated with the role; unchanged without one.
		/// </summary>
		public virtual void SYNEVELGetMixerDeviceName(int a_Device, ref string a_Name)
		{
			if (m_cMixerUtil == null)
				return;

			MixerControl.AudioDevice cDevice = m_cMixerUtil.GetAssociatedDevice((MixerControl.StudyAudioDevice)a_Device);
			if (cDevice != null)
				a_Name = cDevice.DeviceName;
		}

		public virtual bool SYNEVELGetSidetoneMute()
		{
			bool bMute = false;

			if (m_cMixerUtil != null)
				m_cMixerUtil.GetSidetoneMute(ref bMute);

			return bMute;
		}

		/// <summary>
		/// The sidetone volume the mixer last reported.
		/// </summary>
		public virtual float SYNEVELGetSidetoneVolume()
		{
			return m_fSidetoneVolume;
		}

		/// <summary>
		/// The sidetone is the one mute the mixer has.
		/// </summary>
		public virtual void SYNEVELMixerUnMute()
		{
			SYNEVELSetSidetoneMute(false);
		}

		private void MixerSidetoneVolume(object sender, MixerControl.SidetoneChangedEventArgs args)
		{
			m_fSidetoneVolume = args.Volume;
		}
	}
}

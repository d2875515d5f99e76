using System;
using System.Threading;
using System.Windows.Forms;
using SYNEVEL;
using STM.Enums;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;

namespace STM
{
	/// <summary>
	/// The state manager as an application creates it: new StateManager(), Initialize(form), then
	/// Interface.Connect(...) as a kind of user, the operations and their events. The same object
	/// serves the classroom's state manager, which connects as UserType_StateManager. One state
	/// manager runs per application domain.
	/// </summary>
	public class StateManager : IStateManager, IDisposable
	{
		private static CommonOperations s_pCommonOperations;
		private static BrowserOperations s_pBrowserOperations;

		/// <summary>
		/// Held while this state manager runs, so that a second one on the machine knows it is one.
		/// </summary>
		private static Mutex s_pInstance;

		private SYNEVELInterface m_pSYNEVELInterface;
		private AudioOperations m_pAudioOperations;
		private ScreenOperations m_pScreenOperations;
		private PlayerOperations m_pPlayerOperations;
		private MixerOperations m_pMixerOperations;
		private WorkstationOperations m_pWorkstationOperations;
		private WhiteboardOperations m_pWhiteboardOperations;
		private UpdateOperations m_pUpdateOperations;
		private FileOperations m_pFileOperations;
		private StreamerOperations m_pStreamerOperations;
		private WebcamOperations m_pWebcamOperations;
		private RelayOperations m_pRelayOperations;
		private MarkerOperations m_pMarkerOperations;
		private PollQueryOperations m_pPollQueryOperations;

		public StateManager()
		{
		}

		/// <summary>
		/// Creates the state manager's parts and the SYNEVEL client under it. The media utilities
		/// work on the application's window; without one (the classroom's state manager) they are
		/// not started.
		/// </summary>
		public void Initialize(Form a_Form)
		{
			if (m_pSYNEVELInterface != null)
			{
				return;
			}

			bool bCreatedNew;
			s_pInstance = new Mutex(false, "STM.Instance", out bCreatedNew);
			Utils.DuplicateInstance = !bCreatedNew;

			Utils.Events = new AllEvents();
			Utils.Database = new Database();
			Utils.Communication = new Communication();
			Utils.m_pSYNEVEL = new SYNEVELMultimediaClient();
			Utils.Camelot = new Camelot(Utils.m_pSYNEVEL);

			s_pCommonOperations = new CommonOperations();
			s_pBrowserOperations = new BrowserOperations();
			m_pAudioOperations = new AudioOperations();
			m_pScreenOperations = new ScreenOperations();
			m_pPlayerOperations = new PlayerOperations();
			m_pMixerOperations = new MixerOperations();
			m_pWorkstationOperations = new WorkstationOperations();
			m_pWhiteboardOperations = new WhiteboardOperations();
			m_pUpdateOperations = new UpdateOperations();
			m_pFileOperations = new FileOperations();
			m_pStreamerOperations = new StreamerOperations();
			m_pWebcamOperations = new WebcamOperations();
			m_pRelayOperations = new RelayOperations();
			m_pMarkerOperations = new MarkerOperations();
			m_pPollQueryOperations = new PollQueryOperations();

			m_pSYNEVELInterface = new SYNEVELInterface();
			Utils.SYNEVELInterface = m_pSYNEVELInterface;
			m_pSYNEVELInterface.HookEvents();
			if (a_Form != null)
			{
				m_pSYNEVELInterface.InitUtilities(a_Form, null);
			}
		}

		public IStateManager Interface
		{
			get { return this; }
		}

		public ICommonOperations CommonOperations { get { return s_pCommonOperations; } }
		public IAudioOperations AudioOperations { get { return m_pAudioOperations; } }
		public IScreenOperations ScreenOperations { get { return m_pScreenOperations; } }
		public IPlayerOperations PlayerOperations { get { return m_pPlayerOperations; } }
		public IMixerOperations MixerOperations { get { return m_pMixerOperations; } }
		public IWorkstationOperations WorkstationOperations { get { return m_pWorkstationOperations; } }
		public IWhiteboardOperations WhiteboardOperations { get { return m_pWhiteboardOperations; } }
		public IUpdateOperations UpdateOperations { get { return m_pUpdateOperations; } }
		public IFileOperations FileOperations { get { return m_pFileOperations; } }
		public IBrowserOperations BrowserOperations { get { return s_pBrowserOperations; } }
		public IStreamerOperations StreamerOperations { get { return m_pStreamerOperations; } }
		public IWebcamOperations WebcamOperations { get { return m_pWebcamOperations; } }
		public IRelayOperations RelayOperations { get { return m_pRelayOperations; } }
		public IMarkerOperations MarkerOperations { get { return m_pMarkerOperations; } }
		public IPollQueryOperations PollQueryOperations { get { return m_pPollQueryOperations; } }

		/// <summary>
		/// The common operations, for the state manager's own parts.
		/// </summary>
		internal static CommonOperations CommonOperationsX
		{
			get { return s_pCommonOperations; }
		}

		internal static BrowserOperations BrowserOperationsX
		{
			get { return s_pBrowserOperations; }
		}

		#region IStateManager

		/// <summary>
		/// Finds the classroom server of that name and connects to it as the kind of user given;
		/// when connected, a user logs in to the state manager and the state manager announces
		/// itself.
		/// </summary>
		public virtual bool Connect(UserType a_UserType, string a_strAddress, string a_strDomainPostfix)
		{
			return m_pSYNEVELInterface.Connect(a_UserType, a_strAddress, a_strDomainPostfix, default(AddressType));
		}

		public virtual bool Disconnect()
		{
			return m_pSYNEVELInterface.Disconnect();
		}

		/// <summary>
		/// Logs out, disconnects and ends the state manager's threads.
		/// </summary>
		public virtual bool Shutdown()
		{
			if (m_pSYNEVELInterface == null)
			{
				return false;
			}

			m_pSYNEVELInterface.Dispose();
			m_pSYNEVELInterface = null;
			Utils.SYNEVELInterface = null;

			IDisposable[] parts = new IDisposable[]
			{
				s_pCommonOperations, s_pBrowserOperations, m_pAudioOperations, m_pScreenOperations,
				m_pPlayerOperations, m_pMixerOperations, m_pWorkstationOperations, m_pWhiteboardOperations,
				m_pFileOperations, m_pStreamerOperations, m_pRelayOperations, m_pMarkerOperations,
				Utils.Communication as IDisposable, Utils.Database as IDisposable, Utils.Events, Utils.m_pSYNEVEL
			};
			foreach (IDisposable part in parts)
			{
				if (part != null)
				{
					part.Dispose();
				}
			}

			s_pInstance.Close();
			return true;
		}

		public virtual void ForceReconnect()
		{
			Utils.Camelot.Connection.ForceReconnect();
		}

		public virtual void WhoAmI(ref IUser a_pMe)
		{
			a_pMe = Utils.Communication.Me;
		}

		public virtual IClassRoomList ClassRoomListInterface
		{
			get { return Utils.Database.ClassRoomListInterface; }
		}

		public virtual IStateManagerEvents Events
		{
			get { return Utils.Events; }
		}

		public virtual ICommonOperations CommonOperationsInterface
		{
			get { return s_pCommonOperations; }
		}

		public virtual IAudioOperations AudioOperationsInterface
		{
			get { return m_pAudioOperations; }
		}

		#endregion

		public void Dispose()
		{
			Shutdown();
			GC.SuppressFinalize(this);
		}
	}
}

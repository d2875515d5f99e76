using System;
using SYNEVEL;
using STM.Enums;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// Turns changes of this machine's own user states into actions of the SYNEVEL utilities: each
	/// top-level state (Audio, Screen, File, Marker, Player, Streamer, Webcam, Workstation,
	/// Whiteboard) goes to its handler.
	/// The database calls it on its utility thread.
	/// </summary>
	internal class SYNEVELController : ICMCController, IDisposable
	{
		private SYNEVELInterface m_pInterface;
		private SYNEVELAudio m_pAudio;
		private SYNEVELScreen m_pScreen;
		private SYNEVELFile m_pFile;
		private SYNEVELMarker m_pMarker;
		private SYNEVELPlayer m_pPlayer;
		private SYNEVELStreamer m_pStreamer;
		private SYNEVELWebcam m_pWebcam;
		private SYNEVELWorkstation m_pWorkstation;

		public SYNEVELController(SYNEVELInterface a_pInterface)
		{
			m_pInterface = a_pInterface;
			m_pAudio = new SYNEVELAudio(this);
			m_pScreen = new SYNEVELScreen(this);
			m_pFile = new SYNEVELFile(this);
			m_pMarker = new SYNEVELMarker(this);
			m_pPlayer = new SYNEVELPlayer(this);
			m_pStreamer = new SYNEVELStreamer(this);
			m_pWebcam = new SYNEVELWebcam();
			m_pWorkstation = new SYNEVELWorkstation(this);
			Utils.AddResource(this);
		}

		/// <summary>
		/// a_ExtraData is set to the state being applied, for the report of a failure.
		/// </summary>
		public void ProcessUserStateChanged(object a_pClassRoom, object a_pModifiedStates, ref string a_ExtraData)
		{
			IClassRoom pClassRoom = a_pClassRoom as IClassRoom;
			IStateList pStates = a_pModifiedStates as IStateList;
			if (pStates == null)
			{
				return;
			}

			for (int i = 0; i < pStates.Count; i++)
			{
				IStateList pState = pStates.GetStateListInterface(i);
				a_ExtraData = Module1.GetLogFriendlyState(pState);

				if (pState.Type.Equals(Names._Audio))
				{
					m_pAudio.ProcessCommand(pState);
				}
				else if (pState.Type.Equals(Names._Screen))
				{
					m_pScreen.ProcessCommand(pClassRoom, pState);
				}
				else if (pState.Type.Equals(Names._File))
				{
					m_pFile.ProcessCommand(pClassRoom, pState);
				}
				else if (pState.Type.Equals(Names._Marker))
				{
					m_pMarker.ProcessCommand(pClassRoom, pState);
				}
				else if (pState.Type.Equals(Names._Player))
				{
					m_pPlayer.ProcessCommand(pState);
				}
				else if (pState.Type.Equals(Names._Streamer))
				{
					m_pStreamer.ProcessCommand(pState);
				}
				else if (pState.Type.Equals(Names._Webcam))
				{
					m_pWebcam.ProcessCommand(pClassRoom, pState);
				}
				else if (pState.Type.Equals(Names._Workstation))
				{
					m_pWorkstation.ProcessCommand(pClassRoom, pState);
				}
				else if (pState.Type.Equals(Names._Whiteboard))
				{
					ProcessWhiteboard(pClassRoom, pState);
				}
			}
		}

		/// <summary>
		/// Whiteboard/&lt;session&gt;: the session's board opens when set and closes when removed;
		/// the properties set under it go to the open board.
		/// </summary>
		private void ProcessWhiteboard(IClassRoom a_pClassRoom, IStateList a_pStates)
		{
			for (int i = 0; i < a_pStates.Count; i++)
			{
				IStateList pBoard = a_pStates.GetStateListInterface(i);
				if (pBoard.Operation == StateOperation.SO_SET)
				{
					Utils.Camelot.Whiteboard.WhiteboardStart(a_pClassRoom, pBoard.Type);
				}
				else if (pBoard.Operation == StateOperation.SO_EXIT)
				{
					Utils.Camelot.Whiteboard.WhiteboardStop(a_pClassRoom, pBoard.Type);
					continue;
				}
				for (int j = 0; j < pBoard.Count; j++)
				{
					IStateList pProperty = pBoard.GetStateListInterface(j);
					if (pProperty.Operation == StateOperation.SO_SET)
					{
						Utils.Camelot.Whiteboard.WhiteboardSetProperty(a_pClassRoom, pBoard.Type, pProperty.Type, pProperty.Value);
					}
				}
			}
		}

		public void Dispose()
		{
			m_pAudio.Dispose();
			m_pScreen.Dispose();
			m_pFile.Dispose();
			m_pMarker.Dispose();
			m_pPlayer.Dispose();
			m_pStreamer.Dispose();
			m_pWorkstation.Dispose();
			Utils.RemoveResource(this);
			GC.SuppressFinalize(this);
		}
	}
}

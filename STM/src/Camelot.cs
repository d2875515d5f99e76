using SYNEVEL;

namespace STM
{
	/// <summary>
	/// The utilities of the SYNEVEL multimedia client as the state manager uses them
	/// (Utils.Camelot.Audio, .Screen, ...), one interface each.
	/// </summary>
	internal class Camelot
	{
		private SYNEVELMultimediaClient m_pClient;

		public Camelot(SYNEVELMultimediaClient a_pClient)
		{
			m_pClient = a_pClient;
		}

		public ICMCCommon Common { get { return m_pClient.CommonInterface; } }
		public ICMCConnection Connection { get { return m_pClient.ConnectionInterface; } }
		public ICMCAudio Audio { get { return m_pClient.AudioInterface; } }
		public ICMCScreen Screen { get { return m_pClient.ScreenInterface; } }
		public ICMCWorkstation Workstation { get { return m_pClient.WorkstationInterface; } }
		public ICMCPlayer Player { get { return m_pClient.PlayerInterface; } }
		public ICMCMixer Mixer { get { return m_pClient.MixerInterface; } }
		public ICMCMarker Marker { get { return m_pClient.MarkerInterface; } }
		public ICMCFile File { get { return m_pClient.FileInterface; } }
		public ICMCStreamer Streamer { get { return m_pClient.StreamerInterface; } }
		public ICMCWhiteboard Whiteboard { get { return m_pClient.WhiteboardInterface; } }
		public ICMCWebcam Webcam { get { return m_pClient.WebcamInterface; } }
	}
}

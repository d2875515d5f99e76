using System;
using System.Runtime.InteropServices;

public unsafe partial class CAudioInterface
{
	/// <summary>
	/// Stops the engine's streams and frees it. Returns 0, or AUDIO_CORE_NONE_ALLOCATED when no
	/// engine is loaded.
	/// </summary>
	public int UnloadEngine()
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->Shutdown();
		Marshal.FreeHGlobal((IntPtr)m_pAudioCore);
		m_pAudioCore = null;
		FreePlayer();
		return 0;
	}

	/// <summary>
	/// Starts the stream of the record mode on the named capture device; the receiver takes an
	/// external (player) stream. Returns 0, the device's error, or AUDIO_CORE_NONE_ALLOCATED when no
	/// engine is loaded.
	/// </summary>
	public int StartRecord( uint a_ulRecordMode, String a_strDevice, Boolean a_bWasapiDevice, SYNEVELCommon.IExternalAudioReceiver a_Receiver )
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		FreePlayer();
		player = (PlayerAudioInterface*)Marshal.AllocHGlobal(sizeof(PlayerAudioInterface));
		player->m_hReceiver = GCHandle.ToIntPtr(GCHandle.Alloc(a_Receiver));
		return m_pAudioCore->StartRecord( (AudioRecordMode)a_ulRecordMode, a_strDevice, a_bWasapiDevice, player );
	}

	public int SetOutputDevice( String a_strDevice )
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->SetOutputDevice(a_strDevice);
		return 0;
	}

	private void FreePlayer()
	{
		if( player != null )
		{
			GCHandle.FromIntPtr(player->m_hReceiver).Free();
			Marshal.FreeHGlobal((IntPtr)player);
			player = null;
		}
	}
}

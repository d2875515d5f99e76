/*
 * Wraps a natively allocated AudioMain engine behind managed methods, and defines plain data
 * classes for jitter-buffer and playback-buffer debug snapshots. LoadEngine or
 * LoadEngineAsPhoneSystem must run first. Either one allocates unmanaged memory, constructs the
 * engine with the owner pointer and stores it in m_pAudioCore, and does nothing if an engine
 * already exists. Int-returning methods return AUDIO_CORE_NONE_ALLOCATED when no engine is loaded
 * and 0 after forwarding. Void methods silently skip in that case.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class D_JitterBufferItemCLR
{
	public int  timestamp;
}

public class D_JitterBufferStatusCLR
{
	public float timestamp;
	public float lastExternalEventTime;
	public float nextExternalEventTime;
}

public class D_PlaybackBufferItemCLR
{
	public int timestamp;
	public int ms;
	public int consumed;
	public int bytes;
}

public class D_PlaybackBufferStatusCLR
{
	public float timestamp;
}

/// <summary>
/// One buffer's state at a moment: an id, its status and its queued items.
/// </summary>
public class JitterBufferSnapshot
{
	public int id;
	public D_JitterBufferStatusCLR status;
	public List<D_JitterBufferItemCLR> items;
}

public class PlaybackBufferSnapshot
{
	public int id;
	public D_PlaybackBufferStatusCLR status;
	public List<D_PlaybackBufferItemCLR> items;
}

/// <summary>
/// Groups jitter and playback snapshots in two separate lists.
/// </summary>
public class DebugStream
{
	public List<JitterBufferSnapshot> jitter;
	public List<PlaybackBufferSnapshot> playback;
}

public unsafe partial class CAudioInterface : IDisposable
{
	/// <summary>
	/// Returned by setters when m_pAudioCore is null; 0 means the call was forwarded.
	/// </summary>
	private const int AUDIO_CORE_NONE_ALLOCATED = 1003;

	protected AudioOwner*	owner;
	protected PlayerAudioInterface*	player;

	public CAudioInterface()
	{
		m_pAudioCore = null;
	}

	public int LoadEngine()
	{
		if(m_pAudioCore == null)
		{
			// The block comes from the unmanaged heap, so the garbage collector neither moves nor
			// frees it.
			AudioMain* core = (AudioMain*)Marshal.AllocHGlobal(sizeof(AudioMain));
			bool constructed = false;
			try
			{
				*core = new AudioMain((IAudioOwner*)this.owner);
				constructed = true;
			}
			finally
			{
				// If the AudioMain constructor throws, the block is freed here, m_pAudioCore stays
				// null and the exception propagates.
				if(!constructed)
				{
					Marshal.FreeHGlobal((IntPtr)core);
				}
			}
			// Stored only after construction succeeds, so other methods never see a half-built
			// engine.
			m_pAudioCore = core;
		}
		// Returns 0 even when an engine was already loaded and nothing was done.
		return(0);
	}

	/// <summary>
	/// Like LoadEngine, but casts mode to PhoneSystemMode; the mode is ignored if an engine already
	/// exists.
	/// </summary>
	public int LoadEngineAsPhoneSystem(int mode)
	{
		if(m_pAudioCore == null)
		{
			AudioMain* core = (AudioMain*)Marshal.AllocHGlobal(sizeof(AudioMain));
			bool constructed = false;
			try
			{
				*core = new AudioMain((IAudioOwner*)this.owner, (PhoneSystemMode)mode);
				constructed = true;
			}
			finally
			{
				if(!constructed)
				{
					Marshal.FreeHGlobal((IntPtr)core);
				}
			}
			m_pAudioCore = core;
		}
		return(0);
	}

	public void RemoveOutputWavFile(String wav)
	{
		if(m_pAudioCore != null)
		{
			// Passes an empty device name to SetOutputDevice.
			SetOutputDevice("");
		}
	}

	public void StopRecord( uint a_ulRecordMode )
	{
		if( m_pAudioCore != null )
		{
			// The uint is cast straight to AudioRecordMode without range checking.
			m_pAudioCore->StopRecord( (AudioRecordMode)a_ulRecordMode );
		}
	}

	public void DEBUG_RouteRecordToPlayback(Boolean enable)
	{
		if( m_pAudioCore != null )
		{
			m_pAudioCore->DEBUG_RouteRecordToPlayback(enable);
		}
	}

	public void DEBUG_SetDelaySimulation(int delay, int jitter, float ploss)
	{
		if( m_pAudioCore != null )
		{
			m_pAudioCore->DEBUG_SetDelaySimulation(delay, jitter, ploss);
		}
	}

	public void DEBUG_SetPlayOwnNetworkData(Boolean enable)
	{
		if( m_pAudioCore != null )
		{
			m_pAudioCore->DEBUG_SetPlayOwnNetworkData(enable);
		}
	}

	public int SetOutputGain( double a_pdGain )
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}

		// Gain is narrowed from double to float.
		m_pAudioCore->SetOutputGain((float)a_pdGain);
		return 0;
	}

	public int SetVUInterval( uint a_ulVUInterval )
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}

		// In the default unchecked context, inputs above int.MaxValue arrive as negative numbers,
		// e.g. 4294967295 becomes -1.
		m_pAudioCore->SetVUInterval((int)a_ulVUInterval);
		return 0;
	}

	public int SetJitterBufferLength( uint a_ulJitterBufferLengthMsec )
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}

		m_pAudioCore->SetJitterBufferLength((int)a_ulJitterBufferLengthMsec);
		return 0;
	}
	public int SetEchoSuppressionLevel(float level)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->SetEchoSuppressionLevel(level);
		return 0;
	}
	public int SetEchoSuppressionSpeedUp(int speed)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->SetEchoSuppressionSpeedUp(speed);
		return 0;
	}
	public int SetEchoSuppressionSpeedDown(int speed)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->SetEchoSuppressionSpeedDown(speed);
		return 0;
	}
	public int SetEchoSuppressionDelay(int delay)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->SetEchoSuppressionDelay(delay);
		return 0;
	}

	public int PhoneSystem_Stop()
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->PhoneSystem_Stop();
		return 0;
	}
	public int PhoneSystem_SetSidetoneRemovalMultiplier(float multiplier)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->PhoneSystem_SetSidetoneRemovalMultiplier(multiplier);
		return 0;
	}
	public int PhoneSystem_SetSidetoneSuppress(Boolean enabled)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->PhoneSystem_SetSidetoneSuppress(enabled);
		return 0;
	}
	public int PhoneSystem_SetMicrophoneChannelGain(float decibels)
	{
		if( m_pAudioCore == null )
		{
			return AUDIO_CORE_NONE_ALLOCATED;
		}
		m_pAudioCore->PhoneSystem_SetMicrophoneChannelGain(decibels);
		return 0;
	}

	/// <summary>
	/// Null until a load succeeds; the load methods set it only once.
	/// </summary>
	private AudioMain*			m_pAudioCore;

	protected virtual void Dispose(Boolean disposing)
	{
		// When disposing is false, nothing is released here.
		if(disposing)
		{
			UnloadEngine();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		// Called after cleanup so the finalizer does not run again for this object.
		GC.SuppressFinalize(this);
	}
}

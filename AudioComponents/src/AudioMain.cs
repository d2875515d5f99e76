using System;
using System.Runtime.InteropServices;
using AudioComponents;

/// <summary>
/// Phone-system mode of the engine (LoadEngineAsPhoneSystem); any other value than Off is a
/// phone-system mode.
/// </summary>
internal enum PhoneSystemMode
{
	Off = 0
}

/// <summary>
/// The streams of the engine, as SYNEVELMultimediaClient starts and stops them.
/// </summary>
internal enum AudioRecordMode : uint
{
	ExternalPlayback = 1,
	ExternalCapture = 2,
	PhoneSystemPlayback = 5
}

/// <summary>
/// The audio engine that CAudioInterface keeps in unmanaged memory. Its work is done by an
/// AudioComponents.AudioEngine, held through a GCHandle so that the struct can be copied into place.
/// </summary>
internal unsafe struct AudioMain
{
	private IntPtr m_hEngine;

	public AudioMain(IAudioOwner* owner) : this(owner, PhoneSystemMode.Off)
	{
	}

	public AudioMain(IAudioOwner* owner, PhoneSystemMode mode)
	{
		m_hEngine = GCHandle.ToIntPtr(GCHandle.Alloc(new AudioEngine(owner, mode)));
	}

	private AudioEngine Engine
	{
		get { return (AudioEngine)GCHandle.FromIntPtr(m_hEngine).Target; }
	}

	/// <summary>
	/// Stops every stream and releases the engine; the struct's memory is the caller's to free.
	/// </summary>
	public void Shutdown()
	{
		Engine.StopCapture();
		GCHandle.FromIntPtr(m_hEngine).Free();
		m_hEngine = IntPtr.Zero;
	}

	public int StartRecord(AudioRecordMode mode, string device, bool wasapi, PlayerAudioInterface* player)
	{
		return Engine.StartRecord(mode, device, wasapi, player);
	}

	public void StopRecord(AudioRecordMode mode)
	{
		Engine.StopRecord(mode);
	}

	public void SetOutputDevice(string device)
	{
		Engine.SetOutputDevice(device);
	}

	public void DEBUG_RouteRecordToPlayback(bool enable) { Engine.m_bRouteRecordToPlayback = enable; }
	public void DEBUG_SetPlayOwnNetworkData(bool enable) { Engine.m_bPlayOwnNetworkData = enable; }

	public void DEBUG_SetDelaySimulation(int delay, int jitter, float ploss)
	{
		Engine.m_iSimulatedDelay = delay;
		Engine.m_iSimulatedJitter = jitter;
		Engine.m_fSimulatedPacketLoss = ploss;
	}

	public void SetOutputGain(float gain) { Engine.m_fOutputGain = gain; }
	public void SetVUInterval(int interval) { Engine.m_iVUInterval = interval; }
	public void SetJitterBufferLength(int msec) { Engine.m_iJitterBufferLength = msec; }
	public void SetEchoSuppressionLevel(float level) { Engine.m_fEchoSuppressionLevel = level; }
	public void SetEchoSuppressionSpeedUp(int speed) { Engine.m_iEchoSuppressionSpeedUp = speed; }
	public void SetEchoSuppressionSpeedDown(int speed) { Engine.m_iEchoSuppressionSpeedDown = speed; }
	public void SetEchoSuppressionDelay(int delay) { Engine.m_iEchoSuppressionDelay = delay; }

	public void PhoneSystem_Stop() { Engine.PhoneSystem_Stop(); }
	public void PhoneSystem_SetSidetoneRemovalMultiplier(float multiplier) { Engine.m_fSidetoneRemovalMultiplier = multiplier; }
	public void PhoneSystem_SetSidetoneSuppress(bool enabled) { Engine.m_bSidetoneSuppress = enabled; }
	public void PhoneSystem_SetMicrophoneChannelGain(float decibels) { Engine.m_fMicrophoneChannelGain = decibels; }
}

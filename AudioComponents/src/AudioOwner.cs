using System;
using System.Runtime.InteropServices;

/// <summary>
/// The engine's view of its owner: forwards the engine's reports to the SYNEVELCommon.IAudioOwner
/// held through a GCHandle.
/// </summary>
internal unsafe struct IAudioOwner
{
	internal IntPtr m_hOwner;

	public void OnVUMeterLevel(float outEnergy, float inEnergy)
	{
		((SYNEVELCommon.IAudioOwner)GCHandle.FromIntPtr(m_hOwner).Target).OnVUMeterLevel(outEnergy, inEnergy);
	}
}

/// <summary>
/// The owner that CAudioInterface hands to the engine. Its IAudioOwner comes first, so an
/// AudioOwner* is an IAudioOwner*.
/// </summary>
public struct AudioOwner
{
	internal IAudioOwner m_Base;
}

/// <summary>
/// The receiver of an external (player) stream, held through a GCHandle for the engine.
/// </summary>
public struct PlayerAudioInterface
{
	internal IntPtr m_hReceiver;
}

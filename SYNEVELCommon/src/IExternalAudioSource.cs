using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// 外部の録音を受け取る側
	/// </summary>
	public interface IExternalAudioReceiver
	{
	}

	/// <summary>
	/// 外部 (プレーヤー) のための録音・再生ストリーム
	/// </summary>
	public interface IExternalAudioSource
	{
		void setExternalAudioReceiver(IExternalAudioReceiver receiver);
		void removeExternalAudioReceiver(IExternalAudioReceiver receiver);
		void StartExternalCaptureStream();
		void StopExternalCaptureStream();
		void StopExternalPlaybackStream();
		string GetActivePlaybackDevice();
		bool IsPhoneSystemEnabled { get; }
	}
}

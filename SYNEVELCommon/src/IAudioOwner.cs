using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// オーディオエンジンのオーナー
	/// </summary>
	public interface IAudioOwner
	{
		void OnConnectionStatusChanged(int a_iConnStatus);
		void OnConnectionStatusChanged(string a_strConference, int a_iConnStatus);
		void OnVUMeterLevel(float iOutEnergy, float iInEnergy);
	}
}

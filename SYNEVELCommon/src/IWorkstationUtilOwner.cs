using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ワークステーションユーティリティのオーナー
	/// </summary>
	public interface IWorkstationUtilOwner
	{
		void OnApplicationListReceived(string FromDomain, int a_lFromID, string AppList);
		void OnApplicationClosed(string AppName);
		void OnApplicationBlocked(string a_sAppName);
		void OnIEBlockingModeChanged(bool a_Blocked);
	}
}

using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// 接続状態の変化
	/// </summary>
	public class ConnectionEventArgs : EventArgs
	{
	}
}

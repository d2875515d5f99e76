using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ストリーマーサーバー (パケットで配列として送る)
	/// </summary>
	[Serializable]
	public class StreamerServer
	{
	}
}

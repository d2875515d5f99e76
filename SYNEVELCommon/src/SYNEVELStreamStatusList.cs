using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// スチューデントの状態リスト
	/// </summary>
	[Serializable]
	public class SYNEVELStreamStatusList
	{
		/// <summary>
		/// スチューデントの数
		/// </summary>
		public uint numberOfStreams;
		/// <summary>
		/// スチューデントのステータスリスト
		/// </summary>
		public SYNEVELStreamStatus[] streams;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SYNEVELStreamStatusList() 
		{
			// Starts empty rather than null so loops need no null check; numberOfStreams is set
			// apart from the array and may differ from its length.
			streams = new SYNEVELStreamStatus[0];
		}
	}
}

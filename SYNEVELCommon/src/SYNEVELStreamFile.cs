using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// listener の ファイルデータ (SYNEVELStreamFileList の要素)
	/// </summary>
	[Serializable]
	public class SYNEVELStreamFile
	{
	}

	/// <summary>
	/// スチューデントのステータス (SYNEVELStreamStatusList の要素)
	/// </summary>
	[Serializable]
	public class SYNEVELStreamStatus
	{
	}
}

using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// listener の ファイル管理リスト
	/// </summary>
	[Serializable]
	public class SYNEVELStreamFileList
	{
		/// <summary>
		/// Listenerののファイルのデータ数/
		/// </summary>
		public uint numberOfFiles;
		/// <summary>
		/// ファイルデータ配列
		/// </summary>
		public SYNEVELStreamFile[] filetbl;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SYNEVELStreamFileList() 
		{
			// Starts as an empty array, never null, so readers can loop over it at once;
			// numberOfFiles is a separate field and is not kept equal to the array length here.
			filetbl = new SYNEVELStreamFile[0];
		}
	}

}

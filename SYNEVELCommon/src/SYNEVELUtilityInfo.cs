using System;
using System.Collections;

namespace SYNEVELCommon
{
	/// <summary>
	/// ユーティリティの種類。ToString() の名前がパケットクラスになる (同じ意味の名前は同じ値)。
	/// </summary>
	public enum etUtilType
	{
		File = 2,
		ThumbCapture = 3,
		Whiteboard = 10,
		UTIL_WB = Whiteboard,
		BROWSER = 11,
		MASTER_BROWSER = 12,
		ExternalApp = 13
	}

	/// <summary>
	/// ユーティリティの ID (0 = 既定のユーティリティ全部)
	/// </summary>
	public class SYNEVELUtilityInfo
	{
		public int m_lUtilID;

		public SYNEVELUtilityInfo(int a_lUtilID)
		{
			m_lUtilID = a_lUtilID;
		}
	}

	/// <summary>
	/// 使うユーティリティのリスト
	/// </summary>
	public class SYNEVELUtilityInfoBag
	{
		public ArrayList m_ListOfUtilInfos = new ArrayList();

		public void CMMAdd(SYNEVELUtilityInfo a_Info)
		{
			m_ListOfUtilInfos.Add(a_Info);
		}

		/// <summary>
		/// その ID か 0 (全部) がリストにあれば true
		/// </summary>
		public bool SYNEVELIsUtil(int a_lUtilID)
		{
			foreach (SYNEVELUtilityInfo cInfo in m_ListOfUtilInfos)
			{
				if (cInfo.m_lUtilID == a_lUtilID || cInfo.m_lUtilID == 0)
					return true;
			}
			return false;
		}
	}
}

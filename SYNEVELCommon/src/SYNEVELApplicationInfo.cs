using System;
using System.Collections;

namespace SYNEVELCommon
{
	/// <summary>
	/// アプリケーションの情報 (PID 0 = 不明、ウィンドウハンドル "0" = 不明)
	/// </summary>
	[Serializable]
	public class SYNEVELApplicationInfo
	{
		public string m_strApplicationName;
		public int m_iPID;
		public string m_strWindowHandle = "0";

		public SYNEVELApplicationInfo(string a_strApplicationName)
		{
			m_strApplicationName = a_strApplicationName;
		}
	}

	/// <summary>
	/// SYNEVELApplicationInfo のリスト
	/// </summary>
	public class SYNEVELApplicationInfoBag
	{
		public ArrayList m_list = new ArrayList();

		public void CCMAdd(string a_strApplicationName)
		{
			m_list.Add(new SYNEVELApplicationInfo(a_strApplicationName));
		}
	}

	/// <summary>
	/// ワークステーションで動いているアプリケーションのリスト (パケットで送る)
	/// </summary>
	[Serializable]
	public class SYNEVELApplicationList : ArrayList
	{
	}
}

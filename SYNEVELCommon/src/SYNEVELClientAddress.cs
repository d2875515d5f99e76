using System;
using System.Collections;

namespace SYNEVELCommon
{
	/// <summary>
	/// クライアントのマシン情報
	/// </summary>
	[Serializable]
	public class SYNEVELClientInfo
	{
		public string m_strUserName;
		public string m_strComputerName;
		public string m_strIPAddress;
		public string m_strMACAddress;
	}

	/// <summary>
	/// クライアントのアドレス (ドメインとワークステーション ID)。文字列の形は "ドメイン;ID"。
	/// </summary>
	[Serializable]
	public class SYNEVELClientAddress
	{
		public string m_cstrDomain;
		public int m_lWsId;
		public SYNEVELClientInfo m_pInfo;

		public SYNEVELClientAddress(string a_strDomain, int a_lWsId)
		{
			m_cstrDomain = a_strDomain;
			m_lWsId = a_lWsId;
		}

		/// <summary>
		/// ToString の形 "ドメイン;ID" から作る
		/// </summary>
		public SYNEVELClientAddress(string a_strAddress)
		{
			int iPos = a_strAddress.LastIndexOf(';');
			m_cstrDomain = a_strAddress.Substring(0, iPos);
			m_lWsId = int.Parse(a_strAddress.Substring(iPos + 1));
		}

		public override string ToString()
		{
			return m_cstrDomain + ";" + m_lWsId;
		}

		/// <summary>
		/// 同じドメインと ID なら同じ値
		/// </summary>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}

	/// <summary>
	/// 自分のアドレス
	/// </summary>
	[Serializable]
	public class MySYNEVELClientAddress : SYNEVELClientAddress
	{
		public bool m_bPhoneSystemEnabled;

		public MySYNEVELClientAddress(SYNEVELClientAddress a_Address) : base(a_Address.m_cstrDomain, a_Address.m_lWsId)
		{
			m_pInfo = a_Address.m_pInfo;
		}
	}

	/// <summary>
	/// グループ
	/// </summary>
	[Serializable]
	public class SYNEVELGroup
	{
		public int m_lGroupId;

		public SYNEVELGroup(int a_lGroupId)
		{
			m_lGroupId = a_lGroupId;
		}
	}

	/// <summary>
	/// 送信先のリスト: SYNEVELClientAddress と、グループ名 (string)
	/// </summary>
	[Serializable]
	public class SYNEVELAddressBag : ArrayList
	{
		public void CCMAdd(SYNEVELClientAddress a_Address)
		{
			Add(a_Address);
		}

		public void CCMAddGroup(string a_strGroup)
		{
			Add(a_strGroup);
		}
	}
}

using System;
using System.Collections;

namespace SYNEVELCommon
{
	/// <summary>
	/// プロパティ値の型 (同じ意味の名前は同じ値)
	/// </summary>
	public enum etPropValueType
	{
		etpvtSTRING = 0,
		PVT_STRING = etpvtSTRING,
		PROP_STRING = etpvtSTRING,
		etpvtLONG = 1,
		PV_TYPE_BYTE = 2
	}

	/// <summary>
	/// プロパティ値。値は文字列の形で持つ。
	/// </summary>
	[Serializable]
	public class SYNEVELPropertyValue
	{
		public etPropValueType m_Type;
		public string m_strValue;

		public SYNEVELPropertyValue(etPropValueType a_Type, string a_strValue)
		{
			m_Type = a_Type;
			m_strValue = a_strValue;
		}

		public SYNEVELPropertyValue(etPropValueType a_Type, int a_lValue)
		{
			m_Type = a_Type;
			m_strValue = a_lValue.ToString();
		}

		/// <summary>
		/// 数値として読む (空なら 0)
		/// </summary>
		public int op_long()
		{
			return Convert.ToInt32(m_strValue);
		}

		/// <summary>
		/// "True" / "False" として読む (空なら false)
		/// </summary>
		public bool op_bool()
		{
			return Convert.ToBoolean(m_strValue);
		}
	}

	/// <summary>
	/// 名前と値のプロパティ
	/// </summary>
	[Serializable]
	public class SYNEVELProperty
	{
		public string m_Name;
		public SYNEVELPropertyValue m_Value;

		public SYNEVELProperty()
		{
		}

		/// <summary>
		/// 値が null なら空の値を持つ
		/// </summary>
		public SYNEVELProperty(string a_Name, SYNEVELPropertyValue a_Value)
		{
			m_Name = a_Name;
			m_Value = a_Value ?? new SYNEVELPropertyValue(etPropValueType.etpvtSTRING, null);
		}
	}

	/// <summary>
	/// SYNEVELProperty のリスト。同じ名前を二度入れることもできる。
	/// </summary>
	[Serializable]
	public class SYNEVELPropertyBag : ArrayList
	{
		public void CCMAdd(string a_Name, SYNEVELPropertyValue a_Value)
		{
			Add(new SYNEVELProperty(a_Name, a_Value));
		}

		/// <summary>
		/// 最初に見つかったプロパティを返す: 0、無ければ -80
		/// </summary>
		public int CCMGetProperty(string a_Name, ref SYNEVELProperty a_Property)
		{
			foreach (SYNEVELProperty cProperty in this)
			{
				if (cProperty.m_Name.Equals(a_Name))
				{
					a_Property = cProperty;
					return 0;
				}
			}
			return -80;
		}

		/// <summary>
		/// その名前のプロパティを全部取り除く
		/// </summary>
		public void CCMRemove(string a_Name)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				if (((SYNEVELProperty)this[i]).m_Name.Equals(a_Name))
					RemoveAt(i);
			}
		}
	}
}

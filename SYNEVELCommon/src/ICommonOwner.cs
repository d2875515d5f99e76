/*
 * Implementers supply one SendData method, which takes a target, a payload and a packet class name
 * and returns an int.
 */
using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// CommonThreadクラスデリゲート用インターフェース
	/// </summary>
	public interface ICommonOwner
	{
		int SendData(object a_pClassRoom,Object a_pTo, object a_pData,String a_strPacketClass);
	}
}

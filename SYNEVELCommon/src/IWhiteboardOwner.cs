using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ホワイトボードのオーナー
	/// </summary>
	public interface IWhiteboardOwner : ICommonOwner
	{
		int OnClosed(object a_pClassRoom, object a_pSession);
	}
}

using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ExternalApplicationUtil の接続が受け取ったメッセージを渡す先
	/// </summary>
	public interface IExternalAppUtilMessagingInteface
	{
		void ReceiveMessage(byte[] a_Data, int length, int msgid, object classroom, object destination);
	}
}

using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ファイルユーティリティのオーナー
	/// </summary>
	public interface IFileUtilOwner : ICommonOwner
	{
		void OnFolderUpdated(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare);
		void OnFolderShare(object a_Share, bool a_Removed);
		void OnFileListReceived(object a_Classroom, object a_Client, string a_Path, object[] a_Files, bool a_IsShare);
		void OnShareListReceived(object a_Classroom, object a_Client, object[] a_Shares);
		void OnStartTransfer(object a_Transfer);
	}
}

/*
 * Declares the callback a folder watcher uses to send folder-updated notices.
 */
namespace SYNEVEL.FileUtility
{
	internal interface IWatcherOwner
	{
		void SendFolderUpdated(object a_Classroom, object a_Dest, object a_Receiver, string a_Path);
	}
}

using System;

using SYNEVEL.FileUtility;
using STM.Objects;

namespace STM.Events
{
	/// <summary>
	/// A file transfer from or to a user starts; TransferArgs holds the transfer of the file
	/// utility (020), which the application continues or aborts.
	/// </summary>
	public class FileStartEventArgs : EventArgs
	{
		public IClassRoom Classroom;
		public IItem Destination;
		public StartTransferEventArgs TransferArgs;

		public FileStartEventArgs(IClassRoom a_Classroom, IItem a_Destination, StartTransferEventArgs a_TransferArgs)
		{
			Classroom = a_Classroom;
			Destination = a_Destination;
			TransferArgs = a_TransferArgs;
		}
	}

	public delegate void STMFileStartReceive(FileStartEventArgs a_Args);
	public delegate void STMFileStartSend(FileStartEventArgs a_Args);

	public partial interface IFileEvents
	{
		event STMFileStartReceive eventFileStartReceive;
		event STMFileStartSend eventFileStartSend;
	}
}

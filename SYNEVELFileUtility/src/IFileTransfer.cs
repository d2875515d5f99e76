using System;
using System.IO;
using System.Collections;


namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// The status of the transfer...
	/// </summary>
	public enum FileTransferStatus
	{
		/// <summary>
		/// The numeric values follow declaration order, so inserting a member renumbers everything
		/// after it.
		/// </summary>
		Paused,
		Waiting,
		Aborted,
		Sending,
		Receiving,
		Completed,
		Waiting_Complete,
		Repairing,
		Checking_Hash,
		/// <summary>
		/// The names the application (019) gives a transfer that ended without error.
		/// </summary>
		Done = Completed,
		Passed = Completed
	};

	/// <summary>
	/// Enumerator for error codes sent to sender...
	/// </summary>
	public enum FileTransferError
	{
		/// <summary>
		/// OK must stay first so that it is the default value, which TransferReceiver also sets
		/// explicitly.
		/// </summary>
		OK,
		FileNotFound,
		PathNotShared,
		NoReceivers,
		TooManyLostPackets,
		StreamOpenFailed,
		StreamNotSet,
		TransferCorrupted,
		SocketReadFailed,
        AllReceiversAborted,
        SocketOpenFailed,
        /// <summary>
        /// The name FileUtil gives OK.
        /// </summary>
        NoError = OK
	};


	public interface IFileTransfer : IFileTransferEvents, IDisposable
	{
        object Classroom { get; }
		object Destination { get;  }
		object Sender { get;  }
		object Tag { get;  }

		FileTransferStatus Status { get;  } 
		FileTransferError Error { get;  } 

        string Filename { get;  } 
		int Length { get;  } 
		int PacketSize { get; } 

        FileTransferType Type { get; }

		FileStream SaveTo { get; set; } 

        int MaxRate { get; set; }

		double BytesPerSec { get;  } 

        int Timeout { get; set; }

		bool UseTimeout { get; set; } 

		string IP { get;  } 
		bool UseMulticast { get; }
		int Port { get; }

		/// <summary>
		/// Sets the parity acceptance. -1, don't use parity checking, and 0 checking... non equal to transmission parity...
		/// </summary>
		int Parity { get; set; } 

		string FullFilename { get; }

		int ProcessedBytes { get; }

		ArrayList Receivers { get; }


		void Abort();
		void Pause();
		void Continue();
	}

	

	public interface IFileTransferEvents
	{
		event FileTransferUpdated eventTransferUpdated;
		event FileTransferEnded eventTransferEnded;
	}


	/// <summary>
	/// The transfer calls back into its owner for all network sends and for its own removal.
	/// </summary>
	internal interface IFileTransferOwner
	{
        /// <summary>
        /// Sends data  to subscribers.
        /// </summary>
        /// <param name="a_Classroom"></param>
        /// <param name="a_Dest"></param>
        /// <param name="a_Sender"></param>
        /// <param name="a_Data"></param>
		void PassData(object a_Classroom, object a_Dest, object a_Sender, byte[] a_Data, int a_DataLen);

        /// <summary>
        /// Removes the transfer from list of transfers and releases its resources
        /// </summary>
		void RemoveTransfer(FileTransfer a_Transfer);

        /// <summary>
        /// Sends a transfer abort message
        /// </summary>
		void SendAbort(FileTransfer a_Transfer, object a_Client);
		/// <summary>
		/// This overload takes no client, unlike the one above that aborts for a single client.
		/// </summary>
		void SendAbort(FileTransfer a_Transfer);


		/// <summary>
		/// Sends a transfer pause message
		/// </summary>
		void SendPause(FileTransfer a_Transfer);

		/// <summary>
		/// Sends a transfer continue message
		/// </summary>
		void SendContinue(FileTransfer a_Transfer);

		/// <summary>
		/// Sends data...
		/// </summary>
		void SendData(FileTransfer a_Transfer, byte[] a_Data, int a_Length, int a_Position);

		/// <summary>
		/// Sends a transfer status message
		/// </summary>
		void SendStatus(FileTransfer a_Transfer, FileTransferStatus a_Status);

		/// <summary>
		/// Sends a keep-alive packet...
		/// </summary>
		void SendKeepAlive(FileTransfer a_Transfer);

		/// <summary>
		/// Sends a request for missing packets...
		/// </summary>
		void SendGetMissing(FileTransfer a_Transfer);

		/// <summary>
		/// Sends a send transfer rate...
		/// </summary>
		void SendMaxRate(FileTransfer a_Transfer, int a_Rate);

		/// <summary>
		/// Tells the client that we're about to send, therefore no absorbtion...
		/// </summary>
		void ClientsCollected(FileTransfer a_Transfer);

		/// <summary>
		/// User want to abort the transfer...
		/// </summary>
		void Abort(FileTransfer a_Transfer);
		
		/// <summary>
		/// Transfer has completed...
		/// </summary>
		void Completed(FileTransfer a_Transfer);

		/// <summary>
		/// User wants send to request missing packets from receivers...
		/// </summary>
		void GetMissingPackets(FileTransfer a_Transfer);

		/// <summary>
		/// Object used to lock access to method calls on this object...(For threading).
		/// </summary>
		object LockObject { get; }
	}
}

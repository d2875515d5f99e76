/*
 * Keeps per-client state for one transfer: its status, its error, and whether its missing-packet
 * reply arrived. Static helpers scan an ArrayList of receivers. Equals matches either another
 * TransferReceiver or a bare client object, so SetStatus can find a receiver from the client
 * alone. The helpers cast each item with as, so a list item of any other type becomes null and
 * throws when used.
 */
using System;
using System.Collections;

namespace SYNEVEL.FileUtility
{

	public interface ITransferReceiver
	{
		object Client { get; }
		FileTransferStatus Status { get; }
		FileTransferError Error { get; }
	}



	// Summary: Holds information for a transfer's receiver...
	internal class TransferReceiver : ITransferReceiver
	{
		/// <summary>
		/// Cleared or set for the whole list by SetMissingReceived and queried by
		/// GetClientsWithMissingValue.
		/// </summary>
		public bool MissingReceived;
		private object m_Client;
		private FileTransferStatus m_Status;
		private FileTransferError m_Error;


		/// <summary>
		/// A new receiver starts as Waiting with error OK and no missing reply.
		/// </summary>
		public TransferReceiver(object a_Client)
		{
			m_Client = a_Client;
			m_Status = FileTransferStatus.Waiting;
			m_Error = FileTransferError.OK;
			MissingReceived = false;
		}

		public virtual object Client
		{
			get { return m_Client; }
			set { m_Client = value; }
		}

		public virtual FileTransferStatus Status
		{
			get { return m_Status; }
			set { m_Status = value; }
		}

		public virtual FileTransferError Error
		{
			get { return m_Error; }
			set { m_Error = value; }
		}

		/// <summary>
		/// The exact type check means a subclass instance is not unwrapped to its Client but
		/// compared as itself.
		/// </summary>
		public override bool Equals(object a_Compare)
		{
			if(a_Compare == null)
				return false;

			object compare;
			if(a_Compare.GetType().Equals(typeof(TransferReceiver)))
				compare = (a_Compare as TransferReceiver).Client;
			else
				compare = a_Compare;

			if(compare == null)
				return false;

			// The call is compare.Equals(Client), so the client object's own Equals decides the
			// match.
			int i_equals; if(compare.Equals(Client)) i_equals = 1; else i_equals = 0;

			return(i_equals != 0);
		}

		/// <summary>
		/// Stops at the first match and writes the field directly, skipping the virtual setter. For
		/// example, with receivers for clients A and B, SetStatus(list, B, Sending) changes only B
		/// and returns true; an unknown client returns false.
		/// </summary>
		public static bool SetStatus(ArrayList a_Receivers, object a_Client, FileTransferStatus a_Status)
		{
			int i;
			TransferReceiver receiver;
			int count = a_Receivers.Count;

			for(i = 0; i < count; ++i)
            {
				receiver = a_Receivers[i] as TransferReceiver;
                if (receiver.Equals(a_Client))
                {
                    receiver.m_Status = a_Status;
				    return true;
                }
			}

			return false;
		}

		/// <summary>
		/// Returns the receiver objects, not their clients, in list order. The result is an empty
		/// list when none match.
		/// </summary>
		public static ArrayList GetClientsWith(ArrayList a_Receivers, FileTransferStatus a_Status)
		{
			int i;
			TransferReceiver receiver;
			ArrayList list = new ArrayList();
            int count = a_Receivers.Count;
			for(i = 0; i < count; ++i)
			{
				receiver = a_Receivers[i] as TransferReceiver;
                if (receiver.Status == a_Status)
					list.Add(receiver);
			}
				

			return list;
		}

		/// <summary>
		/// The complement of GetClientsWith: the same scan, keeping each receiver whose status
		/// differs.
		/// </summary>
		public static ArrayList GetClientsWithout(ArrayList a_Receivers, FileTransferStatus a_Status)
		{
			int i;
			TransferReceiver receiver;
			ArrayList list = new ArrayList();
            int count = a_Receivers.Count;
			for(i = 0; i < count; ++i)
			{
				receiver = a_Receivers[i] as TransferReceiver;
				if(receiver.Status != a_Status)
					list.Add(receiver);
			}


			return list;
		}


		/// <summary>
		/// Overwrites the flag on every receiver, typically to reset all of them before a new
		/// missing-packet round.
		/// </summary>
		public static void SetMissingReceived(ArrayList a_Receivers, bool a_Value)
		{
			int i;
			int count = a_Receivers.Count;

			for(i = 0; i < count; ++i)
				(a_Receivers[i] as TransferReceiver).MissingReceived = a_Value;
		}


		/// <summary>
		/// Returns the receivers whose flag equals a_Value. With a_Value false, that is those whose
		/// missing reply has not arrived.
		/// </summary>
		public static ArrayList GetClientsWithMissingValue(ArrayList a_Receivers, bool a_Value)
		{
			int i;
			TransferReceiver receiver;
			ArrayList list = new ArrayList();
            int count = a_Receivers.Count;
			for(i = 0; i < count; ++i)
			{
				receiver = a_Receivers[i] as TransferReceiver;
                if (receiver.MissingReceived == a_Value)
					list.Add(receiver);
			}

			return list;
		}
	}
}

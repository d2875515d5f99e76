/*
 * Holds one queued outgoing message: its bytes, how many of them to send, the target util id, and
 * when the item was created.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace Pridelio.ExternalApplicationUtil
{
	/// <summary>
	/// Just plain old datatype
	/// </summary>
	public class MessageQueueItem
	{
		public byte[] Data;
		public int DataLen;
		public int UtilId;
		public DateTime TimeStamp;
		
		public MessageQueueItem()
		{
			TimeStamp = DateTime.Now;
		}
	}
}

/*
 * Holds util messages in arrival order behind one lock and hands them out oldest first, skipping
 * any that have waited longer than MessageTimeout. The backing list exists only while it holds
 * items: the first enqueue creates it and a dequeue that empties it drops it.
 */
using System;
using System.Collections;

namespace Pridelio.ExternalApplicationUtil
{
	public class DynamicMessageQueue
	{
		///  ************* public members and properties **********************  ///

		public static int MessageTimeout = 60000; //one minute
		
		public void QueueMessage(byte[] data, int dataLen, int utilId)
		{
			lock (syncObj)
			{
				MessageQueueItem newMessage = new MessageQueueItem();
				// Clone keeps a private copy, so the caller may reuse its buffer after queuing.
				newMessage.Data = data.Clone() as byte[];
				newMessage.DataLen = dataLen;
				newMessage.UtilId = utilId;

				QueueMessage(newMessage);
			}
		}
		
		public void QueueMessage(MessageQueueItem msg)
		{
			lock (syncObj)
			{
                if (messageArrayQueue == null)
                {
				    messageArrayQueue = new ArrayList();
                }
				messageArrayQueue.Add(msg);
			}
		}
		
		public MessageQueueItem DequeueMessage()
		{
			MessageQueueItem retMsg = null;

			lock (syncObj)
			{
				if (messageArrayQueue == null || messageArrayQueue.Count == 0)
				{
					return null;
				}

			    do
			    {
			        retMsg = messageArrayQueue[0] as MessageQueueItem;
			        messageArrayQueue.RemoveAt(0);

			        // An item older than 60000 ms (MessageTimeout) is dropped and the next is
			        // tried; if every remaining item is stale the result is null and the queue
			        // ends empty.
			        if ((DateTime.Now - retMsg.TimeStamp).TotalMilliseconds > MessageTimeout)
			        {
			            retMsg = null;
			        }
			    } while (retMsg == null && messageArrayQueue.Count > 0);

				if (messageArrayQueue.Count == 0)
				{
					messageArrayQueue = null;
				}
			
				return retMsg;
			}
		}

	
		///  ************* private implementation ******************  ///

		private String syncObj = "DynamicMessageQueue.syncObj";
		private ArrayList messageArrayQueue = null;
	}
}

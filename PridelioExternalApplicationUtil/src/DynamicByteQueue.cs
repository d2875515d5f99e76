using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;

namespace Pridelio.ExternalApplicationUtil
{
	/// <summary>
	/// Queue of byte chunks in FIFO order, used to put stream data back together. Each enqueue
	/// copies the input, so the caller may reuse its buffer.
	/// </summary>
	public class DynamicByteQueue
	{
		ArrayList byteArrayQueue;
		
		
		// byte[] array queue, this were not the best possible option since there would be new byte arrays
		// for every send/recv...
		
		
		public DynamicByteQueue()
		{
			byteArrayQueue = new ArrayList();
		}
		
		/// <summary>
		/// Length is recomputed by walking every chunk on each call.
		/// </summary>
		public int Length
		{
			get
			{
				int size = 0;
				lock(byteArrayQueue)
				{
					foreach(byte[] data in byteArrayQueue)
					{
						size += data.Length;
					}
				}
				return size;
			}		
		}
		
		public bool Enqueue(byte[] data, int datalen)
		{	
			if (data != null)
			{						
				byte[] tmp = new byte[datalen];
			 	Array.Copy(data, 0, tmp, 0, datalen);
				lock(byteArrayQueue)
				{				 	
					byteArrayQueue.Insert(byteArrayQueue.Count, tmp);
				}					
				return true;
			}	
			return false;
		}
		
		public byte[] Dequeue(int count, out int dequeued)
		{
			dequeued = 0;
			// actually copying the byte arrays, which has really bad performance implications 
			// the queue should be re-written to handle the array chunks
			byte[] result = null;
			
			Monitor.Enter(byteArrayQueue);
			// With at least count bytes queued, exactly count bytes are returned and a split chunk
			// keeps its tail. For example, with chunks of 3 and 5 bytes and count 6, the result
			// takes all 3, then 3 of the 5, and leaves a 2-byte chunk at the front.
			if (Length >= count && count > 0) // Ok, there is enough data
			{
				result = new byte[count];
				do
				{
					byte[] myArray = (byte[])byteArrayQueue[0];
					if (dequeued + myArray.Length <= count)
					{						
						Array.Copy(myArray, 0, result, dequeued, myArray.Length);
						dequeued = dequeued + myArray.Length;
						byteArrayQueue.RemoveAt(0);						
					}
					else
					{
						// Destination array is bigger, copy only count reserver.
						// Check how much can be copied:
						
						Array.Copy(myArray, 0, result, dequeued, count-dequeued);
						byte[] tmpArray = new byte[myArray.Length - (count - dequeued)];
						
						Array.Copy(myArray, count-dequeued, tmpArray, 0, myArray.Length - (count - dequeued));						
						
						byteArrayQueue[0] = tmpArray;
						
						dequeued = dequeued + ( count - dequeued);
					}
				}
				while (dequeued < count);
			}
			else if (Length > 0 && count > 0)
			{
				// No, get what remains
				result = new byte[Length];
				foreach (byte[] myArray in byteArrayQueue)
				{
					Array.Copy(myArray, 0, result, dequeued, myArray.Length);
					dequeued = dequeued + myArray.Length;
				}					
				byteArrayQueue.Clear();
			}
			
			Monitor.Exit(byteArrayQueue);
			
			return result;
		}
		
		/// <summary>
		/// Works like Dequeue but never changes the queue.
		/// </summary>
		public byte[] Peek(int count, out int peeked)
		{
			peeked = 0;
			byte[] result = null;
			int savepoint = 0;
			
			Monitor.Enter(byteArrayQueue);
			if (count <= Length && count > 0)
			{
				result = new byte[count];
				do
				{
					byte[] myArray = (byte[])byteArrayQueue[savepoint];
					if (peeked + myArray.Length <= count)
					{
						Array.Copy(myArray, 0, result, peeked, myArray.Length);
						peeked = peeked + myArray.Length;
						savepoint ++;
					}
					else
					{
						// Check how much can be copied:						
						Array.Copy(myArray, 0, result, peeked, count - peeked);
						
						peeked = peeked + (count - peeked);
					}
				}
				while (peeked < count);
			}
			else if (Length > 0 && count > 0)
			{
				result = new byte[Length];
				foreach(byte[] myArray in byteArrayQueue)
				{
					Array.Copy(myArray, 0, result, peeked, myArray.Length);
					peeked = peeked + myArray.Length;
				}	
			}
			Monitor.Exit(byteArrayQueue);
		
			return result;
		}
		
		public void Clear()
		{
			Monitor.Enter(byteArrayQueue);
			byteArrayQueue.Clear();
			Monitor.Exit(byteArrayQueue);
		}
	}
}

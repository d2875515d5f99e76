using System;
using System.Collections;

namespace STM
{
	/// <summary>
	/// A hooked handler and the arguments to call it with.
	/// </summary>
	internal class CustomDelegate
	{
		public Delegate m_pEvent;
		public object[] m_pArgs;

		public CustomDelegate(Delegate a_pEvent, object[] a_pArgs)
		{
			m_pEvent = a_pEvent;
			m_pArgs = a_pArgs;
		}
	}

	/// <summary>
	/// The hook calls waiting for the custom event thread of AllEvents, first in first out. The
	/// state changes queue them while they hold the database; the thread raises them afterwards.
	/// </summary>
	internal class EventQueue
	{
		private AllEvents m_pOwner;
		private Queue m_pQueue;

		public EventQueue(AllEvents a_pOwner)
		{
			m_pOwner = a_pOwner;
			m_pQueue = new Queue();
		}

		public int Count
		{
			get
			{
				lock (m_pQueue)
				{
					return m_pQueue.Count;
				}
			}
		}

		public void Add(CustomDelegate a_pDelegate)
		{
			if (a_pDelegate == null || a_pDelegate.m_pEvent == null)
			{
				return;
			}
			lock (m_pQueue)
			{
				m_pQueue.Enqueue(a_pDelegate);
			}
		}

		/// <summary>
		/// Takes the next call; false when none is waiting.
		/// </summary>
		public bool Get(ref CustomDelegate a_pDelegate)
		{
			lock (m_pQueue)
			{
				if (m_pQueue.Count == 0)
				{
					a_pDelegate = null;
					return false;
				}
				a_pDelegate = m_pQueue.Dequeue() as CustomDelegate;
				return true;
			}
		}
	}
}

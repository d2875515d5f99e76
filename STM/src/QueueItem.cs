namespace STM
{
	using System;

	using STM.Objects;


	/// <summary>
	/// QueueItem class.
	/// </summary>
	internal class QueueItem : IDisposable
	{
		public IItem	Item;
		public IClassRoom	ClassRoom;
		public IUser Requester;
		public bool SendUpdate;
		private StateList	m_pStateList;


		/// <summary>
		/// Constructor.
		/// </summary>
		public QueueItem()
		{
			Item = null;
			ClassRoom = null;
			m_pStateList = null;
			// New items send an update unless told otherwise.
			SendUpdate = true;
		}


		/// <summary>
		/// Clean up.
		/// </summary>
		private void Cleanup()
		{
		}

		
		/// <summary>
		/// Implement IDisposable interface.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Cleanup();
			}
		}
		

		/// <summary>
		/// Implement IDisposable interface.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}


		/// <summary>
		/// Compare queue items.
		/// </summary>
		/// <param name="a_pQueueItem"></param>
		/// <returns></returns>
		public override bool Equals(object a_pQueueItem)
		{
			// Two queue items are equal when their items are equal, so a queue can hold one entry
			// per item whatever the state list or requester.
			if (a_pQueueItem == null)
				return false;

			if (!a_pQueueItem.GetType().Equals(typeof(QueueItem)))
			{
				GC.KeepAlive(this);
				return false;
			}

			// Throws if the other item's Item field is null.
			if (!((QueueItem)a_pQueueItem).Item.Equals(Item))
			{
				GC.KeepAlive(this);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Get hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			IItem pItem = this.Item;

			// Matches Equals by hashing only the item; an item-less entry hashes to 0.
			if (pItem == null)
				return 0;

			int iTemp = pItem.GetHashCode();
			GC.KeepAlive(this);

			return iTemp;
		}


		/// <summary>
		/// Get/set state list.
		/// </summary>
		public StateList StateList
		{
			get { return m_pStateList; }
			set { m_pStateList = value; }
		}
	}
}

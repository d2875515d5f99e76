/*
 * Wraps a list of conferences so that every addition and removal raises OnConferenceChanged with
 * the conference and an added flag. Lookups use Conference.Equals, so a name-only key finds the
 * stored conference.
 */
namespace RoundTableLogic
{
	using System;
	using System.Collections.Generic;

	public class ConferenceList
	{
		public event ConferenceChanged OnConferenceChanged;

		private List<Conference> m_List;

		public ConferenceList()
		{
			m_List = new List<Conference>();
		}

		public int IndexOf(Conference c)
		{
			return m_List.IndexOf(c);
		}
		
		public void RemoveAt(int i)
		{
			Conference c = m_List[i];
			m_List.RemoveAt(i);

			if(this.OnConferenceChanged != null)
				this.OnConferenceChanged(this, new ConferenceChangedEventArgs(c, false));
		}

		public Conference this[int i]
		{
			get
			{
				return m_List[i];
			}
		}

		/// <summary>
		/// The Classroom getter throws for a name-only conference, so only classroom-bound
		/// conferences can be added.
		/// </summary>
		public void Add(Conference c)
		{
			if(c.Classroom == null)
				throw new InvalidOperationException();

			m_List.Add(c);
			
			if(this.OnConferenceChanged != null)
				this.OnConferenceChanged(this, new ConferenceChangedEventArgs(c, true));
		}
        
		/// <summary>
		/// Removal events are raised while the items are still in the list, one per conference.
		/// </summary>
		public void Clear()
		{
			if(this.OnConferenceChanged != null)
				for(int i=0; i<m_List.Count; i++)
					this.OnConferenceChanged(this, new ConferenceChangedEventArgs(m_List[i], false));

			m_List.Clear();
		}

		public bool Contains(Conference c)
		{
			return m_List.Contains(c);
		}

		/// <summary>
		/// The removal event is raised whether or not c was present.
		/// </summary>
		public void Remove(Conference c)
		{
			m_List.Remove(c);
			
			if(this.OnConferenceChanged != null)
				this.OnConferenceChanged(this, new ConferenceChangedEventArgs(c, false));
		}

		public int Count
		{
			get
			{
				return m_List.Count;
			}
		}
	}
}

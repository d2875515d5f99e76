/*
 * Wraps a list of participants and raises OnParticipantChanged after each addition with true and
 * for each removal with false, so subscribers can mirror membership. Clear raises its events
 * before emptying the list, so handlers still find the entries present.
 */
using System;
using System.Collections.Generic;
using STM.Objects;

namespace RoundTableLogic
{
    public class ParticipantList
    {
        List<Participant> m_List;

        public event ParticipantChanged OnParticipantChanged;

        public ParticipantList()
        {
            m_List = new List<Participant>();
        }

        public int IndexOf(Participant c) { return m_List.IndexOf(c); }

        /// <summary>
        /// Builds a new Participant from the user and looks for an equal entry, returning the
        /// stored instance or null. A fresh object matches only if Participant's Equals compares
        /// something other than references.
        /// </summary>
        public Participant Get(IUser u)
        {
            Participant l_P = new Participant(u);
            int l_Index = IndexOf(l_P);
            if (l_Index == -1) { return null; }
            return m_List[l_Index];
        }


        /// <summary>
        /// The entry is read before removal so the event can carry it; an index outside the list
        /// throws from List.
        /// </summary>
        public void RemoveAt(int i)
        {
            Participant c = m_List[i];
            m_List.RemoveAt(i);
            if (OnParticipantChanged != null)
            {
            OnParticipantChanged(this, new ParticipantChangedEventArgs(c, false));
            }
        }

        public Participant this[int i]
        {
            get
            {
                return m_List[i];
            }
        }

        public void Add(Participant c)
        {
            m_List.Add(c);
            if (OnParticipantChanged != null)
            {
                OnParticipantChanged(this, new ParticipantChangedEventArgs(c, true));
            }
        }

        public void Clear()
        {
            if (OnParticipantChanged != null)
            {
                for (int i = 0; i < m_List.Count; i++)
                {
                    OnParticipantChanged(this, new ParticipantChangedEventArgs(m_List[i], false));
                }
            }
            m_List.Clear();
        }

        public bool Contains(Participant c) { return m_List.Contains(c); }

        /// <summary>
        /// The result of List.Remove is ignored, so the event with false is raised even when c was
        /// not in the list.
        /// </summary>
        public void Remove(Participant c)
        {
            m_List.Remove(c);
            if (OnParticipantChanged != null)
            {
                OnParticipantChanged(this, new ParticipantChangedEventArgs(c, false));
            }
        }

        public int Count { get { return m_List.Count; } }
    }
}

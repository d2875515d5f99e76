/*
 * Models one conference in a classroom: its participants, chat history, chat-enabled flag and
 * bound session. It turns changes in those parts into its own events and, once an IConferenceOwner
 * is set, into calls on that owner. Participant additions subscribe the conference to that
 * participant's role and audio events. The owner is told first and the conference's own event is
 * raised second. A conference built from a name alone has no classroom, participant list or chat
 * list. It only serves as a lookup key, since equality and hashing use the name alone.
 */
namespace RoundTableLogic
{
	using System;
	using STM.Objects;
	
	public class Conference
	{
		public event ParticipantChanged OnParticipantChanged;
		public event ParticipantRoleChanged OnParticipantRoleChanged;
		public event ParticipantAudioModeChanged OnParticipantAudioModeChanged;
		public event ChatMessageReceived OnChatMessageReceived;
		public event ChatEnabledChanged OnChatEnabledChanged;

		/// <summary>
		/// Opaque caller data, never read here.
		/// </summary>
		private object m_Tag;
		/// <summary>
		/// Stays null until the owner binds the session, so SendMessage throws before then.
		/// </summary>
		private IConferenceOwner m_Owner;
		
		private bool		m_ChatEnabled;
		private string		m_Name;
		private string		m_GuiName;

		private IClassRoom	m_Class;
		private ISession	m_Session;
		private ParticipantList m_Participants;
		private ChatItemList m_ChatItems;

		private double		m_VolumeGain;
		
		/// <summary>
		/// Builds a name-only key for list lookups. Participants, Classroom and Session throw
		/// InvalidOperationException on it, and ChatItems returns null.
		/// </summary>
		public Conference(string a_Name)
		{
			if(a_Name == null || a_Name.Length == 0)
				throw new ArgumentNullException("Name is null or empty");

			m_Class = null;
			m_Name = a_Name;
			m_GuiName = null;
			m_ChatEnabled = false;
			m_Owner = null;
		}

		public Conference(IClassRoom a_Class, string a_Name)
		{
			if(a_Class == null)
				throw new ArgumentNullException("Classroom");
			if(a_Name == null || a_Name.Length == 0)
				throw new ArgumentNullException("Name is null or empty");

			m_Class = a_Class;
			m_Name = a_Name;
			m_GuiName = null;
			m_ChatEnabled = false;
			m_Owner = null;

			// Handlers are hooked here so every participant or chat item added later is relayed
			// upward.
			m_Participants = new ParticipantList();
			m_Participants.OnParticipantChanged += new ParticipantChanged(this.Participants_OnParticipantChanged);

			m_ChatItems = new ChatItemList();
			m_ChatItems.OnChatMessageReceived += new ChatMessageReceived(this.ChatItems_OnChatMessageReceived);
		}

		private void ChatItems_OnChatMessageReceived(object sender, ChatMessageEventArgs e)
		{
			if(this.OnChatMessageReceived != null)
				this.OnChatMessageReceived(this, e);
		}

		public override int GetHashCode()
		{
			return m_Name.GetHashCode();
		}

		/// <summary>
		/// Two conferences are equal when their names match, regardless of classroom or session.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			return ((Conference)obj).Name.Equals(this.Name);
		}

		//
		// Properties
		//
		public IConferenceOwner Owner
		{
			set
			{
				m_Owner = value;
			}
		}

		public ParticipantList Participants
		{
			get
			{
				if (m_Class == null)
					throw new InvalidOperationException();

				return m_Participants;
			}
		}

		public IClassRoom Classroom
		{
			get
			{
				if (m_Class == null)
					throw new InvalidOperationException();

				return m_Class;
			}
		}

		/// <summary>
		/// Both accessors require a classroom, and the value is null until a remote session is
		/// bound.
		/// </summary>
		public ISession Session
		{
			get
			{
				if (m_Class == null)
					throw new InvalidOperationException();
                
				return m_Session;
			}
			set
			{
				if (m_Class == null)
					throw new InvalidOperationException();

				m_Session = value;
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public string GuiName
		{
			get
			{
				return m_GuiName;
			}
			set
			{
				m_GuiName = value;
			}
		}

		public ChatItemList ChatItems
		{
			get
			{
				return m_ChatItems;
			}
		}

		//
		// Methods
		//
		public void SendMessage(string a_Msg)
		{
			if (m_Owner == null)
				throw new InvalidOperationException("Conference not ready. Can not send messages yet.");

			m_Owner.SendChatMessage(this, a_Msg);
		}

		/// <summary>
		/// Marks the matching participant Speaking. With a_SilenceTheRest false it stops at the
		/// match. Otherwise it keeps going and silences every other plain Participant that isn't
		/// AskingForFloor. Example: [A Participant/Speaking, B target, C
		/// Participant/AskingForFloor] with true gives A Silent, B Speaking, C unchanged.
		/// </summary>
		public void SetActiveSpeaker(Participant a_Participant, bool a_SilenceTheRest)
		{
			for (int i = 0; i < m_Participants.Count; i++)
			{
				if(m_Participants[i].Equals(a_Participant))
				{
					m_Participants[i].AudioMode = AudioModes.Speaking;
					// Continuing lets members after the target still be silenced, and those before
					// it were already handled.
					if(a_SilenceTheRest)
						continue;
					else
						return;
				}
				else if(a_SilenceTheRest)
				{
					if((m_Participants[i].AudioMode != AudioModes.AskingForFloor) &&
						(m_Participants[i].Role == Roles.Participant))
						m_Participants[i].AudioMode = AudioModes.Silent;
				}
			}
		}

		public bool ChatEnabled
		{
			get
			{
				return m_ChatEnabled;
			}
			// Acts only on a real change, so setting the same value twice sends nothing and raises
			// no event.
			set
			{
				if(value != m_ChatEnabled)
				{
					m_ChatEnabled = value;
					if(m_Owner != null)
						m_Owner.SendChatEnabled(this, value);

					if(this.OnChatEnabledChanged != null)
						this.OnChatEnabledChanged(this, new ChatEnabledChangedEventArgs(value));
				}
			}
		}

		/// <summary>
		/// Owner is notified before the re-raise, so owner-side state is published before UI
		/// subscribers react.
		/// </summary>
		private void Participants_OnParticipantChanged(object sender, ParticipantChangedEventArgs e)
		{
			if(m_Owner != null)
				m_Owner.ParticipantChanged(this, e.Participant, e.Added);

			if(e.Added)
			{
				e.Participant.OnRoleChanged +=new ParticipantRoleChanged(this.Participant_OnRoleChanged);
				e.Participant.OnAudioModeChanged +=new ParticipantAudioModeChanged(this.Participant_OnAudioModeChanged);
			}

			if(this.OnParticipantChanged != null)
				this.OnParticipantChanged(this, e);
		}

		/// <summary>
		/// Re-wraps the args with the sender cast to Participant, so listeners get the participant
		/// that changed.
		/// </summary>
		private void Participant_OnAudioModeChanged(object sender, ParticipantAudioModeChangedEventArgs e)
		{
			if(m_Owner != null)
				m_Owner.AudioModeChanged(this, e.Participant);

			if(this.OnParticipantAudioModeChanged != null)
				this.OnParticipantAudioModeChanged(this, new ParticipantAudioModeChangedEventArgs((Participant)sender, e.AudioMode));
		}

		private void Participant_OnRoleChanged(object sender, ParticipantRoleChangedEventArgs e)
		{
			if(m_Owner != null)
				m_Owner.RoleChanged(this, e.Participant);

			if(this.OnParticipantRoleChanged != null)
				this.OnParticipantRoleChanged(this, new ParticipantRoleChangedEventArgs((Participant)sender, e.Role));
		}

		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag = value;
			}
		}

		public double VolumeGain
		{
			get
			{
				return m_VolumeGain;
			}
			set
			{
				m_VolumeGain = value;
			}
		}

	}

}

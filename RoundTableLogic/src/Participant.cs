/*
 * Represents one user in a conference, with a role and audio mode. Setting either one raises its
 * event only when the value changes. Identity comes from the wrapped IUser, so a fresh Participant
 * for the same user finds the stored one in a list.
 */
namespace RoundTableLogic
{
	using System;
	using STM.Objects;

	public class Participant
	{
		public event ParticipantRoleChanged OnRoleChanged;
		public event ParticipantAudioModeChanged OnAudioModeChanged;

		private object m_Tag;

		private AudioModes	m_Audio;
		private IUser m_User;
		private Roles		m_Role;

		/// <summary>
		/// Master-type users start as Master and all others as Participant. Everyone starts Silent.
		/// </summary>
		public Participant(IUser a_User)
		{
			m_User = a_User;
			if(a_User.Type == STM.Enums.UserType.Master)
				m_Role = Roles.Master;
			else
				m_Role = Roles.Participant;
			m_Audio = AudioModes.Silent;
		}

		public override int GetHashCode()
		{
			return m_User.ToString().GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			return ((Participant)obj).User.Equals(this.User);
		}


		//
		// Properties
		//
		public Roles Role
		{
			get
			{
				return m_Role;
			}
			// Demotion to Participant also forces Silent. That raises a second event, an
			// audio-mode change, right after the role event.
			set
			{
				if(value != m_Role)
				{
					m_Role = value;

					//
					// Raise event
					//
					if(this.OnRoleChanged != null)
						this.OnRoleChanged(this, new ParticipantRoleChangedEventArgs(this, m_Role));

					//
					// If we became participant, then become silent
					//
					if(m_Role == Roles.Participant)
						this.AudioMode = AudioModes.Silent;
				}
			}
		}

		public IUser User
		{
			get
			{
				return m_User;
			}
		}

		public AudioModes AudioMode
		{
			get
			{
				return m_Audio;
			}
			set
			{
				if(m_Audio != value)
				{
					m_Audio = value;

					//
					// Raise event
					//
					if(this.OnAudioModeChanged != null)
						this.OnAudioModeChanged(this, new ParticipantAudioModeChangedEventArgs(this, m_Audio));
				}
			}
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
	}
}

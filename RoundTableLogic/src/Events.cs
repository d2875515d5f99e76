/*
 * Defines the argument types for the conference, participant and chat events. Each carries the
 * object that changed plus the new value or an added/removed flag. Fields are public and filled in
 * by the constructors.
 */
namespace RoundTableLogic
{
	using System;

	public class ConferenceChangedEventArgs : EventArgs
	{
		public Conference Conference;
		public bool Added;

		public ConferenceChangedEventArgs(Conference a_Conference, bool a_Added)
		{
			this.Added = a_Added;
			Conference = a_Conference;
		}
	}

	public class ParticipantChangedEventArgs : EventArgs
	{
		public Participant Participant;
		public bool Added;

		public ParticipantChangedEventArgs(Participant a_Participant, bool a_Added)
		{
			this.Added = a_Added;
			Participant = a_Participant;
		}
	}

	public class ParticipantRoleChangedEventArgs : EventArgs
	{
		public Participant Participant;
		public Roles Role;

		/// <summary>
		/// Leaves Participant null. Callers must fill it in if listeners need it.
		/// </summary>
		public ParticipantRoleChangedEventArgs(Roles a_Role)
		{
			Role = a_Role;
		}

		/// <summary>
		/// Role is read from the participant, not from a_Role. Participant.Role sets m_Role before
		/// raising, so both agree there.
		/// </summary>
		public ParticipantRoleChangedEventArgs(Participant a_Participant, Roles a_Role)
		{
			Participant = a_Participant;
			Role = a_Participant.Role;
		}
	}

	public class ParticipantAudioModeChangedEventArgs : EventArgs
	{
		public Participant Participant;
		public AudioModes AudioMode;

		public ParticipantAudioModeChangedEventArgs(AudioModes a_Mode)
		{
			AudioMode = a_Mode;
		}

		public ParticipantAudioModeChangedEventArgs(Participant a_Participant, AudioModes a_Mode)
		{
			Participant = a_Participant;
			AudioMode = a_Mode;
		}
	}

	public class ChatMessageEventArgs : EventArgs
	{
		public Participant Participant;
		public string Message;

		public ChatMessageEventArgs(Participant a_Participant, string a_Message)
		{
			Participant = a_Participant;
			Message = a_Message;
		}

		/// <summary>
		/// For messages with no sender, where Participant stays null.
		/// </summary>
		public ChatMessageEventArgs(string a_Message)
		{
			Participant = null;
			Message = a_Message;
		}
	}

	public class ChatEnabledChangedEventArgs : EventArgs
	{
		public bool Enabled;

		public ChatEnabledChangedEventArgs(bool a_Enabled)
		{
			Enabled = a_Enabled;
		}
	}

	public class ChatClearedEventArgs : EventArgs
	{
		public ChatClearedEventArgs()
		{
		}
	}

}

/*
 * Names of the state-manager properties through which conference name, chat flag and participant
 * role, audio mode and membership are published and hooked.
 */
namespace RoundTableLogic
{
	public class States
	{
		public const string		ConferenceName = "Conference/Name";
		public const string		ChatEnabled = "Conference/Chat";
		public const string		UserRole = "ConferenceParticipant/Role";
		public const string		AudioMode = "ConferenceParticipant/AudioMode";
		public const string		InConference = "ConferenceParticipant/InConference";
		public States()
		{
		}
	}
}
namespace RoundTableLogic
{
	public class Constants
	{
		public const string		ConferencePrefix = "CONFERENCE_";

		public Constants()
		{
		}
	}
}

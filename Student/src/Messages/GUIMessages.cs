using System;

namespace GUIMessages
{
	/// <summary>
	/// A message between the student and the tutor, sent through the state manager: a query
	/// the tutor puts to the student (user name, seat, AP exam data, student number) or a
	/// notice the student sends back (player progress, study window closed).
	/// </summary>
	[Serializable]
	public class Message
	{
		public enum MessageTypes
		{
			None = 0,
			UserName,
			Seat,
			ApUserNameAndTest,
			ApTestRegistrationID,
			// The AP exam's request for the student's number is the registration ID query (its
			// answer goes back as the AP exam's UserID).
			STUDENTNUMBERDIALOG = ApTestRegistrationID,
			// The student's own change of name (the support menu's name dialog) asks as the
			// user name query does.
			PersonalInformationChange = UserName,
			MessagePlayerProgress = ApTestRegistrationID + 3,
			StudyWindowClosed
		}

		public MessageTypes Type;
		public string MessageString;
		public int MessageInteger;
	}

	/// <summary>
	/// A chat line or a chat command within a session.
	/// </summary>
	[Serializable]
	public class ChatMessage
	{
		public enum ChatMessageType
		{
			None = 0,
			ChatText,
			PublicMessage,
			ChatMessageReceived,
			ClearHistory,
			ChatEnable,
			ChatDisable
		}

		public ChatMessageType Type;
		public string Message;
		public string SenderName;
	}
}

using System;
using System.Collections.Generic;

namespace GUICustomMessage
{
	/// <summary>
	/// A tutor's command to the student that carries named values: Type says what is asked
	/// (log collect, temporary file clearing, classroom change, oral exam step ...) and Data
	/// holds the values by name.
	/// </summary>
	[Serializable]
	public class Message
	{
		public int Type;
		public Dictionary<string, object> Data = new Dictionary<string, object>();
	}

	/// <summary>
	/// A message for the student's message window: Data holds the Command (MessageCommands) and,
	/// as the command needs, the ID, the Message text and the WaitTime.
	/// </summary>
	[Serializable]
	public class UserMessage : Message
	{
	}

	/// <summary>
	/// The tutor's notice that the classroom changes; the student keeps his place until the
	/// change is done.
	/// </summary>
	[Serializable]
	public class ClassroomInfoMessage : Message
	{
	}

	/// <summary>
	/// The Message types that have a name of their own.
	/// </summary>
	public static class MessageTypes
	{
		/// <summary>The tutor moves the student to another classroom.</summary>
		public const int CLASSROOMCHANGE = 1;
	}
}

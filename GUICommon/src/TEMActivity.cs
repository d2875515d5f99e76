namespace GUICommon
{
	/// <summary>
	/// The oral exam (TEM) that the tutor runs step by step. Each step comes to the student in a
	/// custom message whose Data holds "ActivityType" and "TestState".
	/// </summary>
	public static class TEMActivity
	{
		/// <summary>
		/// The exam. Any value other than TEM_4 is shown as TEM8.
		/// </summary>
		public enum ActivityType
		{
			TEM_4,
		}

		/// <summary>
		/// The step of the exam. The student reads it as an int too: 1 opens the participant
		/// data dialog, 3 closes the view; 5, 8, 11, 14, 17 and 19 open a new step dialog; 6, 9,
		/// 12, 15, 16 and 20 move the open dialog on. The parts come in exam order: retelling,
		/// impromptu talk, dialog, interpreting English to Chinese and Chinese to English (both
		/// going on with 15 and 16), and comment.
		/// </summary>
		public enum TestState
		{
			State_Entering_UserInfo = 1,
			Retell_Listening_TestFile = 5,
			Retell_Recording = 6,
			Impromptu_Reading_Start = 8,
			Impromptu_Recording = 9,
			Dialog_Reading_Start = 11,
			Dialog_Recording = 12,
			EC_Translation_PlayFile = 14,
			Translation_Listening = 15,
			Retell_Listining_RecordStart = 16,
			CE_Translation_PlayFile = 17,
			Comment_Preparing = 19,
			Comment_Recording = 20,
		}
	}
}

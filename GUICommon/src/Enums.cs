using System;

namespace GUICommon.Enums
{
	/// <summary>
	/// The product (edition) the student program runs as. The registry value "Identity" and the
	/// tutor's product id are cast to it, and it is cast back to int to compare with them.
	/// Identity 95 is the Lite recorder (the lite connection path tests STUDY_STUDENT_APP_LITE,
	/// then identity 95), 96 the Primary recorder, 97 VoiceNet; the names of one identity share
	/// its number.
	/// </summary>
	public enum ProductID
	{
		ProductStudio = 0,
		ProductPlusWorkgroup,
		ProductPrantWorkgroup,
		UltraMobile,
		PresentationMode,
		Study50,
		Study500,
		Study700,
		Study1100,
		Study1200,
		Study1280,
		StudyLite,
		StudyPrimary,
		StudyAgent,
		StudyClassroom,
		StudyHomework,
		SinclariPlayer,
		Primary50,
		VersionSTUDY,
		STUDY_STUDENT_APP_TUTOR,
		STUDY_STUDENT_APP_CLASSROOM,
		STUDY_STUDENT_APP_SOLO,
		PridelioStudyAndSpeak,
		PridelioStudyAndSpeakJapanese,
		PridelioStudyAndSpeakFinnish,
		PridelioStudyAndSpeakSwedish,
		PridelioStudyAndSpeakNorwegian,
		PridelioStudyAndSpeakDanish,
		PridelioStudyAndSpeakDSLL91 = 91,
		PridelioStudyAndSpeakDSLL92 = 92,
		PridelioStudyAndSpeakDSLL95 = 95,
		PridelioStudyAndSpeakDSLL96 = 96,
		VoiceNetStudy = 97,
		ProductLite = PridelioStudyAndSpeakDSLL95,
		STUDY_STUDENT_APP_LITE = ProductLite,
		LITE_PLAYER = ProductLite,
		ProductPrimary = PridelioStudyAndSpeakDSLL96,
	}

	/// <summary>
	/// The activity of the session, as the tutor sets it in the session property ActivityId.
	/// Names that differ only in spelling are one activity.
	/// </summary>
	public enum ActivityTypes
	{
		NO_ACTIVITY = 0,
		Listening,
		Question,
		checkin,
		COLLECT,
		TUTORING,
		WORLD_WIDE_WEB,
		LISTENING_COMPREHENSION,
		DISCUSSION,
		MODEL_IMITATION,
		READING_PRACTICE,
		LAUNCH_PAD,
		AP_TEST,
		EXAM,
		SCIENCE_LAB,
		ROUNDTABLE,
		EXTENSION_INTERPRETATION,
		EXTENSION_ROLEPLAY,
		EXTENSION_SPEECH,
		VOCAB_TEST,
		EXERCISE,
		PHONE,
		INTERPRETING,
		STS,
		STSARRIVAL,
		PRONOUNCIATION_ACTIVITY,
		VIDEO_PAIRING_ACTIVITY,
		StudyAndSpeak,
		StudyAndSpeakWithSS,
		ModeratedStudyAndSpeak,
		ListenAttentively,
		PairWork,
		SmallGroupWork,
		SchedulingAssessment,
		AudioConferencing,
		TwoWayAudioConferencing,
		ClassroomTalk,
		BackgroundReview,
		InteractiveWhiteBoard,
		ScreenCaptionProportional16x9,
		RoundTable = ROUNDTABLE,
		roundtable = ROUNDTABLE,
		phone = PHONE,
		Vocabulary = VOCAB_TEST,
		PronounceInteract = PRONOUNCIATION_ACTIVITY,
	}

	/// <summary>
	/// Licensed modules, a set of flags: the tutor's module info is cast to it and the features
	/// test one flag each.
	/// </summary>
	[Flags]
	public enum ModuleTypes
	{
		ModuleBasic = 0x1,
		ModuleStandard = 0x2,
		ModulePedagogic = 0x4,
		ModuleTts = 0x8,
		LanguageLab = 0x10,
		VoiceThreads = 0x20,
		OnLine = 0x40,
		Presenter = 0x80,
		StudyLite = 0x100,
		VoiceNetLite = 0x200,
		DSL = 0x400,
		TEST = 0x800,
		TextToSpeech = ModuleTts,
	}

	/// <summary>
	/// Licensed modules of the DSLL products (StudyHomework, StudyClassroom), a set of flags like
	/// ModuleTypes.
	/// </summary>
	[Flags]
	public enum ModuleTypesDSLL
	{
		Pedagogical = 0x1,
		FileImport = 0x2,
		Silver = 0x4,
	}

	/// <summary>
	/// The state of the session, as the tutor sets it in the session property SessionState.
	/// </summary>
	public enum SessionStates
	{
		NONE = 0,
		LoggedIn,
		Ready,
		Active,
		NotActive,
		Interactive,
		Closing,
		Closed,
	}

	/// <summary>
	/// The student's follow mode (the three follow buttons). It is sent to the tutor as an int in
	/// the user property FollowStatus and read back from it.
	/// </summary>
	public enum UserFollowStatus
	{
		No = 0,
		Normal,
		Full,
	}

	/// <summary>
	/// What the student's recorder does in the activity, as the tutor sets it in the session
	/// property ActivityRecordMode.
	/// </summary>
	public enum ActivityRecordMode
	{
		Off = 0,
		Listening,
		Recording,
		Song,
		Consec,
	}

	/// <summary>
	/// Flags of the session's activity lock (an int) that the tutor sets.
	/// </summary>
	[Flags]
	public enum ActivityLockType
	{
		None = 0,
		InfoRequest = 0x1,
	}
}

namespace NCommon
{
    /// <summary>
    /// Result codes of the player engine and the tools around it. The parts name the success value
    /// in several ways; all of them are 0, the default.
    /// </summary>
    public enum TError
    {
        ENoError = 0,
        NoError = ENoError,
        NONE = ENoError,
        SUCCESS = ENoError,
        Success = ENoError,
        TErr_NONE = ENoError,
        EErrorOk = ENoError,
        EErrorCodeNoError = ENoError,
        EcOk = ENoError,

        edelayed = 1,
        EErrorCodeIllegalOperation = 2,
        EErrorModuleNotLoaded = 3,
        ETVFileDialogError = 4,
        EConvertedFile = 5,
        EFileType = 6,
        ELock = 7,
        ErrFileMissing = 8,
        ErrFileNoDataStream = 9,
        ErrorCodecMissing = 10,
        ErrorDRMLicense = 11,
        slFolderFileNameIsEmpty = 12,
        EcZipFail = 13,
    }

    /// <summary>
    /// Requests handed to the player engine (EventCall). Names that mean one request share its value.
    /// </summary>
    public enum TEventCall
    {
        EEventCallNone = 0,
        eeventcallback,

        EEventCallPlay,
        EEventCallStartPlay = EEventCallPlay,
        EEventCallStop,
        EEventCallStopPlay = EEventCallStop,
        EEventCallPause,
        EEventCallPausePlay = EEventCallPause,
        EEventCallResumePlay,
        EEventCallSeek,
        EEventCallSeekToMediaTimeMS,
        EEventCallGetPosition,

        EEventCallCDPlay,
        EEventCallCDStop,
        EEventCallCDPause,
        EEventCallCDSeek,
        EEventCallCDNextTrack,
        EEventCallCDPreviousTrack,
        EEventCallCDGetTrackDuration,
        EEventCallCDUpdate,
        EEventCallCDUpdateCurrent,
        EEventCallCDGetDrive,

        EEventCallDvdPlay,
        EEventCallDvdStop,
        EEventCallDvdPause,
        EEventCallDvdSeek,
        EEventCallDvdNextTrack,
        EEventCallDvdPreviousTrack,
        EEventCallDvdShow,
        EEventCallDvdClose,
        EEventCallDvdMenu,

        EEventCallSetFile,
        EEventCallConnectToChannel,
        EEventCallNewFile,
        EEventCallSaveFile,
        EEventCallCancelOpenFile,
        EEventCallCancelSaveFile,
        EEventCallReinitPlayerDevice,
        EEventCallStartRecord,
        EEventCallStartBothThreadRecording,
        EEventCallStopBothThreadRecording,
        EEventCallStartSpeak,
        EEventCallStopSpeak,
        EEventCallRecap,
        EEventCallSetStartPosition,
        EEventCallSetEndPosition,
        EEventCallSetSpeakBalance,

        // An annotation set in a property container is handed to the player or timeline.
        EEventCallNotifyPlayerAnnotation,
        EventCall_AddAnnotation = EEventCallNotifyPlayerAnnotation,
        kAddAnnotation = EEventCallNotifyPlayerAnnotation,
        EEventCallDeletePlayerAnnotation,

        // The XML parser writes the transcript, then reports back to its host that it is done.
        EventCall_Save_MFF_XML,
        kSaveXml = EventCall_Save_MFF_XML,
        EventCall_XmlParserReady,
        kClose = EventCall_XmlParserReady,
        // The XML parser reads a transcript and hands its annotations to its host.
        EventCall_Load_MFF_XML,
        kLoadXml = EventCall_Load_MFF_XML,
    }

    /// <summary>
    /// The same requests under the name the student application casts to TEventCall.
    /// </summary>
    public enum TEventCallEnum
    {
        EEventCallNone = (int)TEventCall.EEventCallNone,
        EEventCallSetFile = (int)TEventCall.EEventCallSetFile,
        EEventCallConnectToChannel = (int)TEventCall.EEventCallConnectToChannel,
        EEventCallNewFile = (int)TEventCall.EEventCallNewFile,
        EEventCallSaveFile = (int)TEventCall.EEventCallSaveFile,
        EEventCallCancelOpenFile = (int)TEventCall.EEventCallCancelOpenFile,
        EEventCallCancelSaveFile = (int)TEventCall.EEventCallCancelSaveFile,
        EEventCallReinitPlayerDevice = (int)TEventCall.EEventCallReinitPlayerDevice,
        EEventCallStartRecord = (int)TEventCall.EEventCallStartRecord,
        EEventCallStartBothThreadRecording = (int)TEventCall.EEventCallStartBothThreadRecording,
        EEventCallStopBothThreadRecording = (int)TEventCall.EEventCallStopBothThreadRecording,
        EEventCallStartSpeak = (int)TEventCall.EEventCallStartSpeak,
        EEventCallStopSpeak = (int)TEventCall.EEventCallStopSpeak,
        EEventCallRecap = (int)TEventCall.EEventCallRecap,
        EEventCallSetStartPosition = (int)TEventCall.EEventCallSetStartPosition,
        EEventCallSetEndPosition = (int)TEventCall.EEventCallSetEndPosition,
        EEventCallSetSpeakBalance = (int)TEventCall.EEventCallSetSpeakBalance,
        EEventCallCDSeek = (int)TEventCall.EEventCallCDSeek,
        EEventCallCDGetTrackDuration = (int)TEventCall.EEventCallCDGetTrackDuration,
        EEventCallCDUpdate = (int)TEventCall.EEventCallCDUpdate,
        EEventCallCDUpdateCurrent = (int)TEventCall.EEventCallCDUpdateCurrent,
        EEventCallCDGetDrive = (int)TEventCall.EEventCallCDGetDrive,
        EEventCallDvdShow = (int)TEventCall.EEventCallDvdShow,
        EEventCallDvdClose = (int)TEventCall.EEventCallDvdClose,
        EEventCallDvdMenu = (int)TEventCall.EEventCallDvdMenu,
        EEventCallNotifyPlayerAnnotation = (int)TEventCall.EEventCallNotifyPlayerAnnotation,
        EEventCallDeletePlayerAnnotation = (int)TEventCall.EEventCallDeletePlayerAnnotation,
    }

    /// <summary>
    /// Keys of the player's properties. Names that mean one property share its value; 0 is none.
    /// </summary>
    public enum TProperty
    {
        EPropertyNone = 0,
        cxPROPERTY_UNKOWN = EPropertyNone,

        EPropertyAnnotation,
        kAnnotation = EPropertyAnnotation,
        Property_Annotation = EPropertyAnnotation,
        EPropertyAnnotationId,

        // The path the XML parser writes the transcript to.
        Property_Filename,
        kTransriptFileName = Property_Filename,
        Property_Message,

        // The error the player reports with its error callback: number and text.
        EPlayerPropertyError,
        ERRNUM = EPlayerPropertyError,
        EPlayerPropertyReason,
        ERRSTRING = EPlayerPropertyReason,
        EPlayerPropertyFilename,
        EPlayerPropertyFeature,

        EPropertyPosition,
        EPropertyDvdPosition,
        EPropertyMediaTime,
        EPropertyDuration,
        EPropertyStartPosition,
        EPropertyEndPosition,
        EPropertyStartPositionReal,
        EPropertyEndPositionReal,
        EPropertyPositionUpdateTick,
        EPropertyPrelisten,
        EPropertyRepeatPlayMode,
        EPropertyInsertMode,
        EPropertySpeakAutoContinue,
        EPropertySpeakBalance,
        EPropertyRecapFilterLength,
        EPropertyAudioGraphUpdate,

        EPropertyClipUrl,
        EPropertyChannelId,
        EPropertyMediaPath,
        EPropertySaveType,
        EPropertySaveSeparateStereo,
        EPropertyWmaRecordProfile,

        EPropertyCDCurrent,
        EPropertyCDNumberOfTracks,
        EPropertyCDTrackDuration,
        EPropertyGetDrive,

        EPropertyFilterFilterDspLoad,
        EPropertyFilterGraphLoad,
        EPropertyFilterMP3Load,
        EPropertyFilterWavLoad,

        EStreamWidth,
        EStreamHeight,
        PlaybackDevice,
    }

    /// <summary>
    /// The same properties under the name the student application casts to TProperty.
    /// </summary>
    public enum TPropertyEnum
    {
        EPropertyNone = (int)TProperty.EPropertyNone,
        EPropertyAnnotation = (int)TProperty.EPropertyAnnotation,
        EPropertyAnnotationId = (int)TProperty.EPropertyAnnotationId,
        EPropertyPosition = (int)TProperty.EPropertyPosition,
        EPropertyDuration = (int)TProperty.EPropertyDuration,
        EPropertyStartPosition = (int)TProperty.EPropertyStartPosition,
        EPropertyEndPosition = (int)TProperty.EPropertyEndPosition,
        EPropertyStartPositionReal = (int)TProperty.EPropertyStartPositionReal,
        EPropertyEndPositionReal = (int)TProperty.EPropertyEndPositionReal,
        EPropertyPositionUpdateTick = (int)TProperty.EPropertyPositionUpdateTick,
        EPropertyPrelisten = (int)TProperty.EPropertyPrelisten,
        EPropertyRepeatPlayMode = (int)TProperty.EPropertyRepeatPlayMode,
        EPropertySpeakAutoContinue = (int)TProperty.EPropertySpeakAutoContinue,
        EPropertySpeakBalance = (int)TProperty.EPropertySpeakBalance,
        EPropertyRecapFilterLength = (int)TProperty.EPropertyRecapFilterLength,
        EPropertyAudioGraphUpdate = (int)TProperty.EPropertyAudioGraphUpdate,
        EPropertyClipUrl = (int)TProperty.EPropertyClipUrl,
        EPropertyChannelId = (int)TProperty.EPropertyChannelId,
        EPropertyMediaPath = (int)TProperty.EPropertyMediaPath,
        EPropertySaveType = (int)TProperty.EPropertySaveType,
        EPropertySaveSeparateStereo = (int)TProperty.EPropertySaveSeparateStereo,
        EPropertyWmaRecordProfile = (int)TProperty.EPropertyWmaRecordProfile,
        EPropertyCDCurrent = (int)TProperty.EPropertyCDCurrent,
        EPropertyCDNumberOfTracks = (int)TProperty.EPropertyCDNumberOfTracks,
        EPropertyCDTrackDuration = (int)TProperty.EPropertyCDTrackDuration,
        EPropertyGetDrive = (int)TProperty.EPropertyGetDrive,
    }

    /// <summary>
    /// Events the player engine reports back to its host. Names that mean one event share its value.
    /// </summary>
    public enum TEventCallback
    {
        TCB_NONE = 0,
        TCB_ONLOAD,

        EEventCallbackOpened,
        EEventCallbackClosed,
        SB_CALLBACK_CLOSED = EEventCallbackClosed,
        EEventCallbackSaved,
        EEventCallbackError,
        SB_ERROR = EEventCallbackError,
        EEventCallbackPlaying,
        EEventCallbackPaused,
        EEventCallbackStopped,
        SB_CALLBACK_STOPPED = EEventCallbackStopped,
        EEventCallbackStatePlay,
        EEventCallbackStateRecordReady,
        EEventCallbackRecording,
        EEventCallbackRecordingPause,
        EEventCallbackRecordingStopped,
        EEventCallbackCommentaryRecording,
        EEventCallbackCommentaryRecordingPause,
        EEventCallbackCommentaryRecordingStopped,
        EEventCallbackCommented,
        EEventCallbackAnnotationsPlaying,
        EEventCallbackAnnotationsPaused,
        EEventCallbackAnnotationsStopped,
        EEventCallbackTimer,
        EEventCallbackPositionChanged,
        EEventCallbackLengthChanged,
        EEventCallbackStartChanged,
        EEventCallbackEndChanged,
        EEventCallbackPathLevel,
        EEventCallbackFeatureProperty,
        EEventCallbackCollecting,
        EEventCallbackTocChanged,
        EEventCallbackTocRemoved,
        EEventCallbackCdInserted,
        EEventCallbackCdRemoved,
        EEventCallbackActiveUserDevicesInfoChanged,

        SB_CALLBACK_STARTED,
        SB_CALLBACK_ENDED,
        SB_CALLBACK_BRIGHTNESS_CHANGED,
        SB_CALLBACK_CONTRAST_CHANGED,
        SB_CALLBACK_FILEOPEN,
        SB_CALLBACK_FILEOPENNEXT,
        SB_CALLBACK_FILECLOSE,
        SB_CALLBACK_FILECM,
        SB_CALLBACK_FILENEXT,
        SB_CALLBACK_FILEREW,
        SB_CALLBACK_FILEFF,
        SB_CALLBACK_FILEEJECT,
        TP_PLAYCLICKED,
    }

    /// <summary>
    /// Kinds of annotation on a timeline. Names that mean one kind share its value.
    /// </summary>
    public enum TAnnotationType
    {
        ENA = 0,

        EBookmark,
        EAnnBookmark = EBookmark,
        kBookmark = EBookmark,
        AnnotaType_Bookmark = EBookmark,

        EHtml,
        EAnnHtml = EHtml,
        HtmlAnnotation = EHtml,
        AnnotationHtml = EHtml,
        HTML_FILE = EHtml,

        EText,
        TextAnnotation = EText,
        EAnnotationTypeText = EText,

        EImage,
        ImageAnnotation = EImage,
        EAnnotationTypeImage = EImage,

        ESubtitle,
        SceneAnnotation = ESubtitle,
        AnnotaType_Subtitles = ESubtitle,

        // The instructions: an RTF file, its data the closable flag.
        EInstruction,
        InstructionHTML = EInstruction,
        EAnnText = EInstruction,
        AnnotationText = EInstruction,

        // The lesson's program track and the student's own recorded track.
        EProgramAudioTrack,
        EAnnotationTypeProgram = EProgramAudioTrack,
        EStudentAudioTrack,
        EAnnotationTypeUser = EStudentAudioTrack,
        ANNOTATION_TYPE_STUDENT_RECORDED_MEDIA = EStudentAudioTrack,

        ENote,
        EPage,
        EAnnotationTypeVideo,
        EAnnotationTypeVisualPlayer,
        EAnnotationTypeDetachableSignal,
        kMedia,
        AnnotaType_Ambient,
    }

    /// <summary>
    /// What happens to an annotation, as the player reports it (AnnotationCall).
    /// </summary>
    public enum TAnnotationCallType
    {
        AnnotationCreated = 0,
        AnnotationShow,
        AnnotationHide,
        AnnotationClose,
        ETypeAnnotationStarting,
        ETypeAnnotationStarted,
        AnnotationStart = ETypeAnnotationStarted,
        ETypeAnnotationPausing,
        ETypeAnnotationPaused,
        ETypeAnnotationStopped,
        AnnotationStop = ETypeAnnotationStopped,
        EAnnotationNeedNextData,
    }

    /// <summary>
    /// Where the player puts an annotation property: the default container, or the numbered
    /// property container that the value is cast from.
    /// </summary>
    public enum TAnnotationPropertyType : uint
    {
        EAnnotationPropertyDefault = 0,
    }

    public enum TAnnotationState
    {
        kActive = 0,
    }

    /// <summary>
    /// The track of the audio/video queue an annotation plays on.
    /// </summary>
    public enum TAVQTrackType
    {
        kAudio = 0,
        AVQTrackType_Audio = kAudio,
        EAVQTVideoA,
        EAVQTVideoB,
        EAVQTPiP,
        EAVQTSecondaryVideo,
    }

    /// <summary>
    /// The format a recording is saved in (EPropertySaveType).
    /// </summary>
    public enum TSaveType
    {
        WAVE = 0,
        SAVE_MP3,
        PRONOUNCE_COMPRESSED,
    }
}

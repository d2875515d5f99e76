/*
 * Keeps one object's worth of user interface state that several components read and write through
 * properties: settings, session details, the current file, feature bit masks and fixed constants.
 * Most properties only store or return a field. Some setters, such as those for the session
 * folder, current file, module type and product ID, also raise a matching ...Changed event through
 * a private callback that does nothing when there is no subscriber. Only ActivityTimerValueChanged
 * puts the new value into the event args, so other handlers read it back from the property. The
 * constructor resets most fields, and the strings it assigns from Empty become null.
 */
using System;
using System.Collections;
using System.Drawing;
using GUICommon.Enums;

namespace StudentApplication.Class
{
    /// <summary>
    /// Containing and publishing some common data for use
    /// in different components
    /// </summary>
    public class UserInterfaceData
    {
        /// <summary>
        /// Explicit values 0 to 4 fix each mode's integer, so a stored or passed number keeps its
        /// meaning even if members are reordered.
        /// </summary>
        public enum ChatMode
        {
            /// <summary>
            /// Normal chat mode
            /// </summary>
            Chat = 0,
            /// <summary>
            /// pronounce roundtable mode.
            /// </summary>
            Roundtable = 1,
            /// <summary>
            /// Telephone conference mode
            /// </summary>
            Phone = 2,
            /// <summary>
            /// SIP/SIMPLE softphone mode
            /// </summary>
            STS = 3,
            /// <summary>
            /// No chat mode
            /// </summary>
            Off = 4,
        };

        /// <summary>
        /// Bits of the tutor's user interface lock ("UserInterface/LockMode"): a set bit locks
        /// that part of the window.
        /// </summary>
        [Flags]
        public enum GUIControlType
        {
            /// <summary>
            /// None is 0, so a cleared mask locks nothing. Each other member owns one bit, from bit
            /// 0 for MinimizeMaximize to bit 25 for Pagination. Members combine with | and are
            /// tested with &amp;; for example, Buttons | Mute is 4 + 256 = 260.
            /// </summary>
            None = 0,
            MinimizeMaximize = 1 << 0,
            File = 1 << 1,
            Buttons = 1 << 2,
            MinMaxClose = 1 << 3,
            PaintWindow = 1 << 4,
            ChatMode = 1 << 5,
            StudentMessage = 1 << 6,
            PlayerOpen = 1 << 7,
            Mute = 1 << 8,
            SideTone = 1 << 9,
            VolumeBar = 1 << 10,
            PlayerTabs = 1 << 11,
            ReadWrite = 1 << 12,
            OpenFiles = 1 << 13,
            SaveFiles = 1 << 14,
            Collect = 1 << 15,
            FileStrings = 1 << 16,
            WaveForm = 1 << 17,
            Tools = 1 << 18,
            VerifierLogo = 1 << 19,
            SeedTime = 1 << 20,
            SeedText = 1 << 21,
            Repeat = 1 << 22,
            LoopTimes = 1 << 23,
            Dynamic = 1 << 24,
            Pagination = 1 << 25
        }

        #region Private Members

        /// <summary>
        /// These TTS and Pronounce values are public fields with initializers only. The constructor
        /// leaves them alone, so TTSVoice, PronounceLicenseName and PronounceLicenseHolder stay
        /// null until a caller assigns them.
        /// </summary>
        public string TTSVoice;
        public bool TTSSubtitles = true;
        public bool TTSBookmarks = true;
        public int TTSSpeechRate = -5;
        public bool TTSBeep = true;
        public bool TTSSilence = true;
        public int TTSSilenceLengthFactor = 150;
        public int PronounceClientFeature = 0;
        public string PronounceLicenseName;
        public string PronounceLicenseHolder;

        // Display Width is used to set the Player Datagrids to adjust to available Width, if so selected
        private long displayWidth;

        /// <summary>
        /// A public field with no property or event, so changing it notifies nobody.
        /// </summary>
        public bool ScreenLocked = false;
        /// <summary>
        /// Created once with the object and never replaced. AddHandoutFile and RemoveHandoutFile
        /// change it and raise their events, while HandoutFiles hands out this same list.
        /// </summary>
        private System.Collections.ArrayList handoutFiles = new System.Collections.ArrayList();
        /// <summary>
        /// Lite is 0, so RecorderFeatureMode reads Lite until something sets soloUImode.
        /// </summary>
        public enum RecorderUIMode
        {
            Lite = 0,
            Solo = 1
        };

        string EMPTYSTRING = null;
        /// <summary>
        /// Returned by EmptyNotNull for callers that need a zero-length string rather than null.
        /// </summary>
        string EMPTYNOTNULLSTRING = "";
        string DEFAULT_ZERO_LENGTH = "00:00";
        /// <summary>
        /// Comes from Environment.NewLine, so LineFeed gives "\r\n" on Windows rather than a lone
        /// line feed.
        /// </summary>
        string LINEFEED = System.Environment.NewLine;
        /// <summary>
        /// The C# literal "\\" is a single backslash character.
        /// </summary>
        string SLASH = "\\";
        const int VOLUME_MIN = 0;
        /// <summary>
        /// VolumeMin and VolumeMax expose this 0 to 100000 range; nothing in this class clamps any
        /// value to it.
        /// </summary>
        const int VOLUME_MAX = 100000;
        const byte ROUNDINGRADIUS = 8;
        /// <summary>
        /// Both update intervals are 100 and are exposed read-only through
        /// PlaybackDefaultUpdateInterval and SpeakRecordDefaultUpdateInterval.
        /// </summary>
        const int PLAY_UPDATE_POSITION_DEFAULT_INTERVAL = 100;
        const int SPEAK_RECORD_UPDATE_POSITION_INTERVAL = 100;

        /// <summary>
        /// The values of savingEndAction, set and read through SavingEndAction. None (0) is the
        /// default the constructor restores.
        /// </summary>
        public enum SaveEndActionType
        {
            None = 0,
            OpenFile = 1,
            NewFile = 2,
            CloseApplication = 3,
            MyFilesOpen = 4,
            SessionFilesOpen = 5,
            TutorCollect = 6
        };

        /// <summary>
        /// The constructor does not touch this field, so it keeps its zero-length initializer.
        /// homeworkFolder and handoutLabel below likewise keep their null start.
        /// </summary>
        string strInstallVersion = "";

        /// <summary>
        /// The constructor overwrites these initializers, and every string it assigns from Empty
        /// ends up null, not string.Empty.
        /// </summary>
        string sessionFolder = string.Empty;
        string homeworkFolder = null;
        string sessionLabel = string.Empty;
        string handoutLabel = null;
        string classroomPosition = string.Empty;
        bool audioGraph = false;
        bool openFileDialogShowing = false;
        string logOnPostfix = string.Empty;
        string connectionID = string.Empty;
        string inputSoundDeviceName = string.Empty;
        string outputSoundDeviceName = string.Empty;
        bool bShowStudentName = false;
        string sStudentName = null;
        bool bShowLicHolderName = false;
        bool bShowPrimaryContent = false;
        string strContentLocation = null;
        bool logWriting = false;
        string startUpFile = string.Empty;
        bool chatEnabled = false;
        /// <summary>
        /// The constructor never touches feedbackEnabled, followStatus, the change-server and
        /// connect flags, liteConnectionMode, the brand and student fields, or the screen fields.
        /// Each keeps its initializer here, or its type's default where none is given.
        /// </summary>
        bool feedbackEnabled = false;
        GUICommon.Enums.UserFollowStatus followStatus;
        bool changeServerEnabled = false;
        bool changeServerAllowed = false;
        bool connectDisconnectAllowed = false;
        LiteConnectionMode liteConnectionMode;
        string strBrandName = null;
        bool keepMonitorLine = false;
        bool screenFullScreen = false;
        bool screenStayOnTop = false;
        int screenWidth = 0;
        int screenHeight = 0;
        int screenTop = 0;
        int screenLeft = 0;
        bool bLiteConnectionModeEnabled = false;
        string tutorMessage = string.Empty;
        long tutorMessageID = 0;
        bool startMinimizedDone = false;
        bool statusMoving = false;
        /// <summary>
        /// Point is a struct, so MouseDownPoint returns a copy. To move it, assign a whole new
        /// Point through the property.
        /// </summary>
        System.Drawing.Point locationMouseDown = new System.Drawing.Point(0, 0);
        string startupDirectory = string.Empty;
        string currentFileNameAndPath = string.Empty;
        string currentFileLenght = string.Empty;
        long currentFileLenghtms = 0;
        int currentFileSaveType = 0;
        bool currentFileSaveSeparateAsStereo = false;
        int wmaProfile = 0;
        /// <summary>
        /// AckFileOpened starts true and AckFileSaved starts false, and the constructor restores
        /// these same values.
        /// </summary>
        bool openFileOpenedStatus = true;
        bool saveFileSavedStatus = false;
        int bookmarkToNameIndex = 0;
        long bookmarkToNameValue = 0;
        bool myFilesFileOpen = false;
        bool exitingApplication = false;
        SaveEndActionType savingEndAction = SaveEndActionType.None;
        /// <summary>
        /// A static field: every new instance's constructor sets it back to false, which also
        /// changes what existing instances read.
        /// </summary>
        static bool saveImmediate = false;
        /// <summary>
        /// This DSL initializer never survives, because the constructor sets ModuleType to TEST
        /// through the property.
        /// </summary>
        ModuleTypes currentModuleType = ModuleTypes.DSL;
        ModuleTypesDSLL currentDSLLModuleType = ModuleTypesDSLL.Silver;
        ProductID currentProductType = ProductID.UltraMobile;
        /// <summary>
        /// Equals the number of entries in FeatureMapTable, FeatureNameTable and FeatureIndex;
        /// FeatureCount returns it.
        /// </summary>
        const int FEATURETABLESIZE = 12;
        /// <summary>
        /// 0x1FFE is 8190, the sum 2 + 4 + ... + 4096 of all twelve FeatureMapTable entries. Every
        /// feature bit is set and bit 0 stays clear.
        /// </summary>
        const int ALLFEATURESENABLEDMASK = 0x1FFE;
        /// <summary>
        /// 0x260 is 32 + 64 + 512: the FeatureMapTable bits for indexes 4, 5 and 8, which
        /// FeatureNameTable names Speak, Open and Exit.
        /// </summary>
        const int DEFAULTFEATURESMASK = 0x260;

        /// <summary>
        /// featuresSystem starts with every feature bit and featuresPlayer with the default set,
        /// and the constructor restores both. FeatureDefault returns the full mask no matter what
        /// FeatureSystem holds.
        /// </summary>
        int featuresSystem = ALLFEATURESENABLEDMASK;                  // available Features
        int featuresPlayer = DEFAULTFEATURESMASK;

        FileChangeActionType fileChangeAction = FileChangeActionType.None;

        /// <summary>
        /// The constructor assigns this a freshly constructed VerifyAudioDevicesResult.
        /// </summary>
        public ConnectivityApi.VerifyAudioDevicesResult audioDeviceStatus;

        /// <summary>
        /// Entry i is 1 &lt;&lt; (i + 1): index 0 gives 2 and index 11 gives 4096. Bit 0 is never a
        /// feature bit, and the table lines up position by position with FeatureIndex and
        /// FeatureNameTable.
        /// </summary>
        public int[] FeatureMapTable = { 2,          // 0
                                         4,          // 1
                                         8,          // 2
                                         16,         // 3
                                         32,         // 4
                                         64,         // 5
                                         128,        // 6
                                         256,        // 7
                                         512,        // 8
                                         1024,       // 9
                                         2048,       // 10
                                         4096 };     // 11

        /// <summary>
        /// Static and ordered like FeatureIndex, so FeatureNameTable[(int)FeatureIndex.Save] is
        /// "Save". Its twelve names match FEATURETABLESIZE.
        /// </summary>
        static public string[] FeatureNameTable = { "Play",
                                                         "Stop",
                                                         "Pause",
                                                         "Recap",
                                                         "Speak",
                                                         "Open",
                                                         "Save",
                                                         "New",
                                                         "Exit",
                                                         "AddRemoveAnnotation",
										                 "Play pause",
										                 "Speak pause" };  // 11

        /// <summary>
        /// Index 0 is "Disable" and index 1 is "Enable", so a 0/1 value picks the matching word.
        /// </summary>
        static public string[] EnableNameTable = { "Disable",
                                                        "Enable" };
        /// <summary>
        /// Values 0 to 11 are positions in FeatureMapTable and FeatureNameTable. For example,
        /// PlayPause is 10, which maps to bit 2048 and the name "Play pause".
        /// </summary>
        public enum FeatureIndex
        {
            Play = 0,
            Stop = 1,
            Pause = 2,
            Recap = 3,
            Speak = 4,
            Open = 5,
            Save = 6,
            New = 7,
            Exit = 8,
            AddRemoveAnnotoation = 9,
            PlayPause = 10,
            SpeakPause = 11
        };

        /// <summary>
        /// The backing field of MffSaveOnly. Apart from the constructor reset, that property is the
        /// only member here that reads or writes it.
        /// </summary>
        bool autocontinueSpeakAnnotation = false;

        // Player StateHandler object Location
        const int PRT_DEFAULT_X = 30;
        /// <summary>
        /// ProgramTrackVideoDefaultLocationX and ProgramTrackVideoDefaultLocationY expose these as
        /// a default position of 30, 30.
        /// </summary>
        const int PRT_DEFAULT_Y = 30;

        bool myFilesDirExist = false;

        /// <summary>
        /// userMadeClassroomSelection and userClassroomSelection are independent; setting one
        /// neither checks nor changes the other.
        /// </summary>
        bool userMadeClassroomSelection = false;
        string userClassroomSelection = null;

        SupportedOSVersionType supportedOSVersion = SupportedOSVersionType.none;

        /// <summary>
        /// Never assigned in this class, so ActiveChatMode starts at ChatMode.Chat (0), and setting
        /// it raises no event.
        /// </summary>
        ChatMode chatMode;

        RecorderUIMode soloUImode;

        #endregion Private Members

        /// <summary>
        /// Field initializers run before this body, so each assignment here wins. Most lines repeat
        /// an initializer, but the Empty ones turn string fields null and ModuleType changes from
        /// DSL to TEST. Fields are written directly, except ModuleType, DSLLModuleType and
        /// ProductID, which go through their setters. Those three raise their events, which invoke
        /// nothing because no one can have subscribed yet, and the ProductID setter writes a log
        /// entry.
        /// </summary>
        public UserInterfaceData()
        {
            displayWidth = 0;

            sessionFolder = Empty;
            sessionLabel = Empty;
            classroomPosition = Empty;

            audioGraph = false;
            openFileDialogShowing = false;

            logWriting = false;
            startUpFile = Empty;

            chatEnabled = false;

            tutorMessage = Empty;
            tutorMessageID = 0;

            startMinimizedDone = false;
            statusMoving = false;
            locationMouseDown = new System.Drawing.Point(0, 0);

            savingEndAction = SaveEndActionType.None;

            logOnPostfix = Empty;
            connectionID = Empty;

            inputSoundDeviceName = Empty;
            outputSoundDeviceName = Empty;

            startupDirectory = Empty;

            currentFileNameAndPath = Empty;
            currentFileLenght = Empty;
            currentFileLenghtms = 0;

            currentFileSaveType = 0;
            currentFileSaveSeparateAsStereo = false;
            wmaProfile = 0;

            openFileOpenedStatus = true;
            saveFileSavedStatus = false;

            bookmarkToNameIndex = 0;
            bookmarkToNameValue = 0;

            myFilesFileOpen = false;
            exitingApplication = false;
            saveImmediate = false;

            ModuleType = ModuleTypes.TEST;
            DSLLModuleType = ModuleTypesDSLL.Silver;

            ProductID = ProductID.UltraMobile;

            featuresSystem = ALLFEATURESENABLEDMASK;
            featuresPlayer = DEFAULTFEATURESMASK;

            fileChangeAction = FileChangeActionType.None;

            autocontinueSpeakAnnotation = false;

            myFilesDirExist = false;

            userMadeClassroomSelection = false;
            userClassroomSelection = null;
            supportedOSVersion = SupportedOSVersionType.none;

            audioDeviceStatus = new ConnectivityApi.VerifyAudioDevicesResult();
        }



        /// <summary>
        /// Recorder UI mode feature. Implemented by using readonly properties for fixed values and read-write for changeable values.
        /// </summary>
        public RecorderUIMode RecorderFeatureMode
        {
            set { this.soloUImode = value; }
            get { return soloUImode; }
        }

        public LiteConnectionMode LiteMode
        {
            set { liteConnectionMode = value; }
            get { return liteConnectionMode; }
        }

        // StudentInfoToShow

        public bool ShowStudentName
        {
            set { bShowStudentName = value; }
            get { return bShowStudentName; }
        }

        public string StudentName
        {
            set { sStudentName = value; }
            get { return sStudentName; }
        }

        public string BrandName
        {
            set { strBrandName = value; }
            get { return strBrandName; }
        }

        public bool ShowLicHolder
        {
            set { bShowLicHolderName = value; }
            get { return bShowLicHolderName; }
        }

        public bool ShowPrimaryContent
        {
            set { bShowPrimaryContent = value; }
            get { return bShowPrimaryContent; }
        }

        public string ContentLocation
        {
            set { strContentLocation = value; }
            get { return strContentLocation; }
        }

        public bool LiteConnectionModeEnabled
        {
            set { bLiteConnectionModeEnabled = value; }
            get { return bLiteConnectionModeEnabled; }
        }

        // InstallVersion
        public string InstallVersion
        {
            set { strInstallVersion = value; }
            get { return strInstallVersion; }
        }

        // For Player to display it's stuff best (if they are to stay within a limited display width)
        public long PlayerDisplayWidth
        {
            set { displayWidth = value; }
            get { return displayWidth; }
        }

        public string PlayerZeroLength
        {
            get { return DEFAULT_ZERO_LENGTH; }
        }

        public string Empty
        {
            // Returns null, not a zero-length string. A field set from Empty is null, and
            // comparing a string with Empty matches only null, never "".
            get { return EMPTYSTRING; }
        }

        public string EmptyNotNull
        {
            get { return EMPTYNOTNULLSTRING; }
        }

        public string LineFeed
        {
            get { return LINEFEED; }
        }

        public string Slash
        {
            get { return SLASH; }
        }

        public byte ApplicationCornerRoundingRadius
        {
            get { return ROUNDINGRADIUS; }
        }

        // Session Folder interface
        public string SessionFolder
        {
            set
            {
                // Stores the value first and then raises SessionFolderChanged, so handlers already
                // see the new value through the getter. As in every event-raising setter here, the
                // event fires on each set, even when the value is unchanged. A handler that throws
                // leaves the new value stored and lets the exception pass out of the setter.
                sessionFolder = value;
                sessionFolderCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return sessionFolder; }
        }

        public string HandoutLabel
        {
            set { handoutLabel = value; }
            get { return handoutLabel; }
        }

        // Session label interface
        public string SessionLabel
        {
            set
            {
                sessionLabel = value;
                sessionLabelCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return sessionLabel; }
        }

        public string ClassroomPosition
        {
            set
            {
                classroomPosition = value;
                classroomPositionCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return classroomPosition; }
        }

        // Audio graph interface
        public bool AudioGraphShowing
        {
            set
            {
                audioGraph = value;
                audioGraphShowingCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return audioGraph; }
        }

        // Open File Dialog Showing interface
        public bool OpenFileDialogShowing
        {
            set { openFileDialogShowing = value; }
            get { return openFileDialogShowing; }
        }

        // Log Write interface
        public bool LogWriting
        {
            set { logWriting = value; }
            get { return logWriting; }
        }

        public string StartUpFile
        {
            set { startUpFile = value; }
            get { return startUpFile; }
        }

        public bool ChatEnabled
        {
            set
            {
                chatEnabled = value;
                chatEnableCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return chatEnabled; }
        }

        public bool FeedbackEnabled
        {
            set
            {
                feedbackEnabled = value;
                feedbackEnableCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return feedbackEnabled; }
        }

        public UserFollowStatus FollowStatus
        {
            set
            {
                followStatus = value;
                followStatusCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return followStatus; }
        }

        public bool ChangeServerEnabled
        {
            set { changeServerEnabled = value; }
            get { return changeServerEnabled; }
        }

        public bool ChangeServerAllowed
        {
            set { changeServerAllowed = value; }
            get { return changeServerAllowed; }
        }

        public bool ConnectDisconnectAllowed
        {
            set { connectDisconnectAllowed = value; }
            get { return connectDisconnectAllowed; }
        }

        public bool KeepMonitorLine
        {
            set { keepMonitorLine = value; }
            get { return keepMonitorLine; }
        }

        public bool ScreenFullScreen
        {
            set { screenFullScreen = value; }
            get { return screenFullScreen; }
        }

        public bool ScreenStayOnTop
        {
            set { screenStayOnTop = value; }
            get { return screenStayOnTop; }
        }

        public int ScreenWidth
        {
            set { screenWidth = value; }
            get { return screenWidth; }
        }

        public int ScreenHeight
        {
            set { screenHeight = value; }
            get { return screenHeight; }
        }

        public int ScreenTop
        {
            set { screenTop = value; }
            get { return screenTop; }
        }

        public int ScreenLeft
        {
            set { screenLeft = value; }
            get { return screenLeft; }
        }

        public string TutorMessage
        {
            set { tutorMessage = value; }
            get { return tutorMessage; }
        }

        public long TutorMessageID
        {
            set { tutorMessageID = value; }
            get { return tutorMessageID; }
        }

        public bool StartMinimizedDone
        {
            set { startMinimizedDone = value; }
            get { return startMinimizedDone; }
        }

        public bool FormMoving
        {
            // Backed by statusMoving.
            set { statusMoving = value; }
            get { return statusMoving; }
        }

        public System.Drawing.Point MouseDownPoint
        {
            set { locationMouseDown = value; }
            get { return locationMouseDown; }
        }

        public int VolumeMin
        {
            get { return VOLUME_MIN; }
        }

        public int VolumeMax
        {
            get { return VOLUME_MAX; }
        }

        public int PlaybackDefaultUpdateInterval
        {
            get { return PLAY_UPDATE_POSITION_DEFAULT_INTERVAL; }
        }

        public int SpeakRecordDefaultUpdateInterval
        {
            get { return SPEAK_RECORD_UPDATE_POSITION_INTERVAL; }
        }

        public SaveEndActionType SavingEndAction
        {
            set { savingEndAction = value; }
            get { return savingEndAction; }
        }

        // Common Interfaces

        public string Postfix
        {
            set { logOnPostfix = value; }
            get { return logOnPostfix; }
        }

        public string ConnectionID
        {
            set { connectionID = value; }
            get { return connectionID; }
        }

        // Sound device names
        public string InputSoundDeviceName
        {
            set { inputSoundDeviceName = value; }
            get { return inputSoundDeviceName; }
        }

        public string OutputSoundDeviceName
        {
            set { outputSoundDeviceName = value; }
            get { return outputSoundDeviceName; }
        }

        public string ApplicationStartDirectory
        {
            set { startupDirectory = value; }
            get { return startupDirectory; }
        }

        // Player Interfaces

        public string CurrentFileName
        {
            set
            {
                currentFileNameAndPath = value;
                currentFileNameCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return currentFileNameAndPath; }
        }

        public string CurrentFileLength
        {
            set
            {
                // Only this string form raises CurrentFileLengthChanged.
                // CurrentFileLengthMilliseconds is a separate field with no event, so this class
                // never keeps the two in step.
                currentFileLenght = value;
                currentFileLengthCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return currentFileLenght; }
        }

        public long CurrentFileLengthMilliseconds
        {
            set { currentFileLenghtms = value; }
            get { return currentFileLenghtms; }
        }

        public int CurrentFileSaveType
        {
            set { currentFileSaveType = value; }
            get { return currentFileSaveType; }
        }

        public bool CurrentFileSaveSeparateAsStereo
        {
            set { currentFileSaveSeparateAsStereo = value; }
            get { return currentFileSaveSeparateAsStereo; }
        }

        public int WmaProfile
        {
            set { wmaProfile = value; }
            get { return wmaProfile; }
        }

        public bool AckFileOpened
        {
            set { openFileOpenedStatus = value; }
            get { return openFileOpenedStatus; }
        }

        public bool AckFileSaved
        {
            set { saveFileSavedStatus = value; }
            get { return saveFileSavedStatus; }
        }

        public int BookmarkIndex
        {
            // BookmarkIndex and BookmarkValue are separate plain fields; setting one neither
            // checks nor changes the other.
            set { bookmarkToNameIndex = value; }
            get { return bookmarkToNameIndex; }
        }

        public long BookmarkValue
        {
            set { bookmarkToNameValue = value; }
            get { return bookmarkToNameValue; }
        }

        public bool MyFilesFileOpened
        {
            set { myFilesFileOpen = value; }
            get { return myFilesFileOpen; }
        }

        public bool MyFilesFileNewFile
        {
            // Reads and writes exitingApplication. Apart from the constructor reset, no other
            // member here touches that field.
            set { exitingApplication = value; }
            get { return exitingApplication; }
        }

        public bool LogOffSave
        {
            // Reads and writes the static saveImmediate, so a value set here is visible through
            // every instance, not only this one.
            set { saveImmediate = value; }
            get { return saveImmediate; }
        }

        public ModuleTypes ModuleType
        {
            set
            {
                currentModuleType = value;
                moduleTypeCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return currentModuleType; }
        }

        public ModuleTypesDSLL DSLLModuleType
        {
            set
            {
                currentDSLLModuleType = value;
                dsllModuleTypeCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return currentDSLLModuleType; }
        }

        public ProductID ProductID
        {
            set
            {
                // Logs the requested value before storing it. The log therefore records each
                // assignment, including the one the constructor makes, even if a ProductIDChanged
                // handler later throws.
                Logger.LoggerClient.Log.LogInformation("Student_main",
                    new string[] { "UserInterfaceData.ProductID.set(" + value.ToString() + ")" });
                currentProductType = value;
                productIDCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return currentProductType; }
        }

        public int FeatureDefault
        {
            get { return ALLFEATURESENABLEDMASK; }
        }

        public int FeatureSystem
        {
            // Stores any int without masking, so bits outside 0x1FFE, including bit 0, are kept as
            // given.
            set { featuresSystem = value; }
            get { return featuresSystem; }
        }

        public int FeaturePlayer
        {
            set { featuresPlayer = value; }
            get { return featuresPlayer; }
        }

        public int FeatureCount
        {
            get { return FEATURETABLESIZE; }
        }

        public FileChangeActionType FileChangeAction
        {
            set
            {
                fileChangeAction = value;
                fileChangeActionCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return fileChangeAction; }
        }

        // Files
        public static int[] SaveFilterTable = { 9, 1, 7, 4, 0, 6, 3, 2, 8, 5, 10 };

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the value. It is the
        /// one event-raising setter that also puts the new value into Data, so
        /// ActivityTimerValueChanged handlers can read e.Data as a boxed double.
        /// </summary>
        public double ActivityTimerSeconds
        {
            get
            {
                return activityTimerSeconds;
            }
            internal set
            {
                activityTimerSeconds = value;
                activityTimerValueChangedCallback(new UserInterfaceDataCallbackEventArgs { Data = value });
            }
        } double activityTimerSeconds;

        public bool MffSaveOnly
        {
            set { autocontinueSpeakAnnotation = value; }
            get { return autocontinueSpeakAnnotation; }
        }
        public bool MyFilesDirectoryExist
        {
            set
            {
                myFilesDirExist = value;
                myFilesDirectoryExistCallback(new UserInterfaceDataCallbackEventArgs());
            }
            get { return myFilesDirExist; }
        }

        public int ProgramTrackVideoDefaultLocationX
        {
            get { return PRT_DEFAULT_X; }
        }

        public int ProgramTrackVideoDefaultLocationY
        {
            get { return PRT_DEFAULT_Y; }
        }



        public bool UserMadeClassroomSelection
        {
            set { userMadeClassroomSelection = value; }
            get { return userMadeClassroomSelection; }
        }

        public string UserClassroomSelection
        {
            set { userClassroomSelection = value; }
            get { return userClassroomSelection; }
        }

        public string HomeworkFolder
        {
            set { homeworkFolder = value; }
            get { return homeworkFolder; }
        }

        /// <summary>
        /// A plain get and set with no event; the value stays SupportedOSVersionType.none until
        /// assigned.
        /// </summary>
        public SupportedOSVersionType OperatingSystem
        {
            get
            {
                return supportedOSVersion;
            }

            set
            {
                supportedOSVersion = value;
            }
        }

        public UserInterfaceData.ChatMode ActiveChatMode
        {
            get { return chatMode; }
            set { chatMode = value; }
        }

        /// <summary>
        /// Typed as object, so this class places no constraint on what is stored, and callers must
        /// cast what they read back.
        /// </summary>
        object oRoundTableConference = null;
        public object RoundTableConference
        {
            get { return oRoundTableConference; }
            set { oRoundTableConference = value; }
        }

        #region Callbacks

        public event UserInterfaceDataCallbackEventHandler SessionLabelChanged; // Session Label is changed
        /// <summary>
        /// Each private callback below checks its event for null before invoking it, so raising
        /// with no subscriber does nothing. Subscribers run synchronously, in subscription order,
        /// on the thread that called the setter.
        /// </summary>
        private void sessionLabelCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (SessionLabelChanged != null)
                SessionLabelChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler ClassroomPositionChanged; // Session Location is changed
        private void classroomPositionCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (ClassroomPositionChanged != null)
                ClassroomPositionChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler HandoutFileAdded;
        private void handoutFileAddedCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (HandoutFileAdded != null)
                HandoutFileAdded(this, e);
        }

        /// <summary>
        /// Removes an item from the collection of handout files. Raises the HandoutFileRemove event
        /// </summary>
        public void RemoveHandoutFile(string file)
        {
            // ArrayList.Remove deletes only the first equal string and does nothing if the file is
            // absent. HandoutFileRemoved is raised either way, and its args do not say which file
            // was meant.
            handoutFiles.Remove(file);
            handoutFileRemovedCallback(new UserInterfaceDataCallbackEventArgs());
        }

        /// <summary>
        /// Adds an item to the collection of handout files, raises the HandoutFileAdded event
        /// </summary>
        public void AddHandoutFile(string file)
        {
            // Duplicates are allowed, so a path added twice is listed twice and needs two
            // removals.
            handoutFiles.Add(file);
            handoutFileAddedCallback(new UserInterfaceDataCallbackEventArgs());
        }

        /// <summary>
        /// Returns the live list itself, so adding or removing through it bypasses HandoutFileAdded
        /// and HandoutFileRemoved.
        /// </summary>
        public System.Collections.ArrayList HandoutFiles { get { return handoutFiles; } }


        public event UserInterfaceDataCallbackEventHandler HandoutFileRemoved;
        private void handoutFileRemovedCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (HandoutFileRemoved != null)
                HandoutFileRemoved(this, e);
        }
        

        public event UserInterfaceDataCallbackEventHandler SessionFolderChanged; // Session Folder info is changed
        private void sessionFolderCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (SessionFolderChanged != null)
                SessionFolderChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler ChatEnableChanged; // Chat Enabled or disabled
        private void chatEnableCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (ChatEnableChanged != null)
                ChatEnableChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler FeedbackEnableChanged; // Feedback Enabled or disabled
        private void feedbackEnableCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (FeedbackEnableChanged != null)
                FeedbackEnableChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler FollowStatusChanged; // Follow Status changed
        private void followStatusCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (FollowStatusChanged != null)
                FollowStatusChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler AudioGraphShowingChanged; // Audio Graph Status Changed
        private void audioGraphShowingCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (AudioGraphShowingChanged != null)
                AudioGraphShowingChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler CurrentFileNameChanged; // Processed file name changed
        private void currentFileNameCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (CurrentFileNameChanged != null)
                CurrentFileNameChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler CurrentFileLengthChanged; // Precessed file length changed
        private void currentFileLengthCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (CurrentFileLengthChanged != null)
                CurrentFileLengthChanged(this, e);
        }
        public event UserInterfaceDataCallbackEventHandler ModuleTypeChanged; // Module type changed
        private void moduleTypeCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (ModuleTypeChanged != null)
                ModuleTypeChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler DSLLModuleTypeChanged; 
        private void dsllModuleTypeCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (DSLLModuleTypeChanged != null)
                DSLLModuleTypeChanged(this, e);
        }
        public event UserInterfaceDataCallbackEventHandler ProductIDChanged; // Product ID changed
        private void productIDCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (ProductIDChanged != null)
                ProductIDChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler FileChangeActionChanged; // reason to open File
        private void fileChangeActionCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (FileChangeActionChanged != null)
                FileChangeActionChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler MyFilesDirectoryExistChanged; // MyFiles Directory Exist setting
        private void myFilesDirectoryExistCallback(UserInterfaceDataCallbackEventArgs e)
        {
            if (MyFilesDirectoryExistChanged != null)
                MyFilesDirectoryExistChanged(this, e);
        }

        public event UserInterfaceDataCallbackEventHandler ActivityTimerValueChanged; 
        private void activityTimerValueChangedCallback(UserInterfaceDataCallbackEventArgs e) 
        {
            if (ActivityTimerValueChanged != null)
                ActivityTimerValueChanged(this, e);
        }

        #endregion Callbacks

        /// <summary>
        /// Delegate for UserInterfaceData events
        /// </summary>
        public delegate void UserInterfaceDataCallbackEventHandler(object sender, UserInterfaceDataCallbackEventArgs e);
    }


    #region UserInterfaceData EventHandling

    /// <summary>
    /// Event structure for UserInterfaceData events
    /// </summary>
    public class UserInterfaceDataCallbackEventArgs : System.EventArgs
    {
        /// <summary>
        /// A generic object containing the actual data
        /// </summary>
        public object Data;
    }

    #endregion StateManager CommonEvent structure & delegate
}

using System;

using ScreenTransfer;
using STM.Objects;

namespace StudentApplication {
    /// <summary>
    /// Send an event from the State manager to all communication interested parties e.g. the screen capture
    /// </summary>
    public class StateManagerCommonEventArgs : EventArgs {
        // Event type private member
        private CommonEventType type;

        // The classroom
        private IClassRoom classroom;

        // The session
        private ISession session;

        // The user
        private IUser user;

        // Data
        private object data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="classroomParameter">Classroom</param>
        /// <param name="sessionParameter">Session</param>
        /// <param name="userParameter">User</param>
        /// <param name="dataParameter">Data</param>
        public StateManagerCommonEventArgs(CommonEventType typeParameter,
                                             IClassRoom classroomParameter,
                                             ISession sessionParameter,
                                             IUser userParameter,
                                             object dataParameter
                                            ) {
            // Stores the references exactly as passed, with no null checks, so handlers must allow
            // for any of them being null.
            type = typeParameter;
            classroom = classroomParameter;
            session = sessionParameter;
            user = userParameter;
            data = dataParameter;
        }

        /// <summary>
        /// Get/set event type
        /// </summary>
        public CommonEventType Event {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set classroom
        /// </summary>
        public IClassRoom Classroom {
            get { return classroom; }
            set { classroom = value; }
        }

        /// <summary>
        /// Get/set session
        /// </summary>
        public ISession Session {
            get { return session; }
            set { session = value; }
        }

        /// <summary>
        /// Get/set user
        /// </summary>
        public IUser User {
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// Get/set data
        /// </summary>
        public object Data {
            get { return data; }
            set { data = value; }
        }

    }

    /// <summary>
    /// Send an event from the user interface to the audio control
    /// </summary>
    public class UserInterfaceAudioEventArgs : EventArgs {
        // Event type private member
        private AudioEventType type;

        // Microphone index
        private int microphone;

        // Speaker index
        private int speaker;

        /// <summary>
        /// Set only by the error constructor. Under the device constructor Error stays 0 and
        /// ErrorStr stays null.
        /// </summary>
        private long error;
        private string errorstr;

        /// <summary>
        /// Read-only, unlike the other properties, so the error code can only be given at
        /// construction.
        /// </summary>
        public long Error {
            get {
                return error;
            }
        }

        public string ErrorStr {
            get {
                return errorstr;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="microphoneParameter">Microphone index</param>
        /// <param name="speakerParameter">Speaker index</param>
        public UserInterfaceAudioEventArgs(AudioEventType typeParameter, int microphoneParameter, int speakerParameter) {
            type = typeParameter;
            microphone = microphoneParameter;
            speaker = speakerParameter;
        }

        /// <summary>
        /// Under this constructor Microphone and Speaker stay 0, which is also a valid index.
        /// Handlers must tell the two uses apart by the event type.
        /// </summary>
        public UserInterfaceAudioEventArgs(AudioEventType typeParameter, long aError, string aErrorstr) {
            type = typeParameter;
            error = aError;
            errorstr = aErrorstr;
        }

        /// <summary>
        /// Get/set event type
        /// </summary>
        public AudioEventType Event {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set microphone index
        /// </summary>
        public int Microphone {
            get { return microphone; }
            set { microphone = value; }
        }

        /// <summary>
        /// Get/set speaker index
        /// </summary>
        public int Speaker {
            get { return speaker; }
            set { speaker = value; }
        }

    }

    /// <summary>
    /// Send an event from the user interface to the screen capture
    /// </summary>
    public class ScreenEventArgs : EventArgs {
        // Event type private member
        private ScreenEventType type;

        // The user
        private IUser user;

        // The screen view (Windows, Desktop, PowerPoint, etc)
        private ScreenTransfer.ScreenView window;

        // The screen capture filename (full path)
        private string recordingFilename;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="userParameter">User</param>
        /// <param name="view">Screen view</param>
        public ScreenEventArgs(ScreenEventType typeParameter, IUser userParameter, ScreenView view) {
            // RecordingFilename stays null under this constructor.
            type = typeParameter;
            user = userParameter;
            window = view;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="recordingFilename">Full path of screen capture</param>
        public ScreenEventArgs(ScreenEventType typeParameter, string recordingFilename) {
            // User and Window keep their default values under this constructor.
            type = typeParameter;
            this.recordingFilename = recordingFilename;
        }
        /// <summary>
        /// Get/set event type
        /// </summary>
        public ScreenEventType Event {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set user
        /// </summary>
        public IUser User{
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// Get/set screen view
        /// </summary>
        public ScreenView Window{
            get { return window; }
            set { window = value; }
        }

        public string RecordingFilename {
            get {
                return recordingFilename;
            }
            set {
                recordingFilename = value;
            }
        }

    }

    /// <summary>
    /// Send an event from the user interface
    /// </summary>
    public class UserInterfaceNotifyEventArgs : EventArgs {

        // Event type private member
        private UserInterfaceEvent type;

        // Boolean data
        private bool bData;

        // String data
        private string sData;

        // Integer data
        private int iData;

        // Window ID
        private string sDataID;

        // Tutor list
        private ClassroomItem[] tutorItemList;

        private System.IO.FileInfo fileinfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter) {
            // Each constructor fills only its own payload. The others keep their defaults: false,
            // 0 or null.
            type = typeParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="bParameter">Boolean</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, bool bParameter) {
            type = typeParameter;
            bData = bParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="sParameter">String</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, string sParameter) {
            type = typeParameter;
            sData = sParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="sParameter">String</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, string sDataParamID, string sDataParam) {
            // DataID and Line are both set here. The other string constructor leaves DataID null.
            type = typeParameter;
            sDataID = sDataParamID;
            sData = sDataParam;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="iParameter">Integer</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, int iParameter) {
            type = typeParameter;
            iData = iParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="iParameter">Integer</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, long iParameter) {
            type = typeParameter;
            // In the default unchecked context the cast keeps only the low 32 bits. For example,
            // 3000000000 becomes -1294967296 and 4294967297 becomes 1.
            iData = (int)iParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="iParameter">Integer</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, System.IO.FileInfo fileParameter) {
            type = typeParameter;
            // FileData is non-null only when built through this constructor.
            fileinfo = fileParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="itemlist">Classroom list</param>
        public UserInterfaceNotifyEventArgs(UserInterfaceEvent typeParameter, ClassroomItem[] itemlist) {
            type = typeParameter;
            // The caller's array is stored, not copied, so later changes to it show through
            // TutorList.
            tutorItemList = itemlist;
        }

        /// <summary>
        /// Get/set event type
        /// </summary>
        public UserInterfaceEvent Event {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set boolean
        /// </summary>
        public bool Truth {
            get { return bData; }
            set { bData = value; }
        }

        /// <summary>
        /// Get/set string
        /// </summary>
        public string Line {
            // Line and PathAndFile read and write the same field, so setting one replaces the
            // other.
            get { return sData; }
            set { sData = value; }
        }

        /// <summary>
        /// Get/set window ID
        /// </summary>
        public string DataID {
            get { return sDataID; }
            set { sDataID = value; }
        }

        /// <summary>
        /// Get/set string
        /// </summary>
        public string PathAndFile {
            get { return sData; }
            set { sData = value; }
        }

        /// <summary>
        /// Get/set integer
        /// </summary>
        public int Data{
            get { return iData; }
            set { iData = value; }
        }

        /// <summary>
        /// Get/set integer
        /// </summary>
        public System.IO.FileInfo FileData {
            get {
                return fileinfo;
            }
            set {
                fileinfo = value;
            }
        }

        /// <summary>
        /// Get tutor list
        /// </summary>
        public ClassroomItem[] TutorList {
            // Read-only, and null unless the classroom-list constructor was used.
            get { return tutorItemList; }
        }

    }

    /// <summary>
    /// Send an event from the user interface
    /// </summary>
    public class UserInterfaceMessageEventArgs : EventArgs{
        // Event type private member
        private UserInterfaceEvent type;

        // The user
        private IUser user;

        // The classroom
        private IClassRoom classroom;

        // Data
        private object data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="userParameter">User</param>
        /// <param name="dataParameter">Data</param>
        public UserInterfaceMessageEventArgs(UserInterfaceEvent typeParameter,
                                             IUser userParameter,
                                             object dataParameter
                                            ) {
            // Classroom stays null under this constructor.
            type = typeParameter;
            user = userParameter;
            data = dataParameter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="userParameter">User</param>
        /// <param name="classroomParameter">Classroom</param>
        /// <param name="dataParameter">Data</param>
        public UserInterfaceMessageEventArgs(UserInterfaceEvent typeParameter,
                                             IUser userParameter,
                                             IClassRoom classroomParameter,
                                             object dataParameter
                                            ) {
            type = typeParameter;
            user = userParameter;
            classroom = classroomParameter;
            data = dataParameter;
        }

        /// <summary>
        /// Get/set event type
        /// </summary>
        public UserInterfaceEvent Event {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/set user
        /// </summary>
        public IUser User {
            get { return user; }
            set { user = value; }
        }

        /// <summary>
        /// Get/set classroom
        /// </summary>
        public IClassRoom Classroom {
            get { return classroom; }
            set { classroom = value; }
        }

        /// <summary>
        /// Get/set data
        /// </summary>
        public object Data {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// Send an event from the user interface regarding the session
    /// </summary>
    public class UserInterfaceSessionEventArgs : EventArgs {
        // Event type private member
        private UserInterfaceEvent type;

        // The session
        private ISession session;

        // Students list
        private string[] list;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="sessionParameter">Session</param>
        public UserInterfaceSessionEventArgs(UserInterfaceEvent typeParameter, ISession sessionParameter) {
            // List is null under this constructor, so handlers must check it before iterating.
            type = typeParameter;
            session = sessionParameter;
            list = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="typeParameter">Event type</param>
        /// <param name="sessionParameter">Session</param>
        /// <param name="listParameter">Student list</param>
        public UserInterfaceSessionEventArgs(UserInterfaceEvent typeParameter, ISession sessionParameter, string[] listParameter) {
            type = typeParameter;
            session = sessionParameter;
            list = listParameter;
        }


        /// <summary>
        /// Get/set event type
        /// </summary>
        public UserInterfaceEvent Event {
            get { return type; }
            set { type = value; }
        }


        /// <summary>
        /// Get/set session
        /// </summary>
        public ISession Session {
            get { return session; }
            set { session = value; }
        }


        /// <summary>
        /// Get/set list
        /// </summary>
        public string[] List {
            get { return list; }
            set { list = value; }
        }


    }


    /// <summary>
    /// Class for a classroom item
    /// </summary>
    public class ClassroomItem {
        // Classroom name
        private string className;

        // Tutor name
        private string tutorName;

        // Layout name
        private string layoutName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Classroom name</param>
        /// <param name="tutorname">Tutor name</param>
        /// <param name="layoutname">Layout name</param>
        public ClassroomItem(string name, string tutorname, string layoutname) {
            // A null argument leaves its field null, so every property of this class may return
            // null.
            if (name != null) {
                className = name;
            }
            if (tutorname != null) {
                tutorName = tutorname;
            }
            if (layoutname != null) {
                layoutName = layoutname;
            }
        }

        /// <summary>
        /// Get class name
        /// </summary>
        public string ClassName {
            get { return className; }
        }

        /// <summary>
        /// Get tutor name
        /// </summary>
        public string TutorName {
            get { return tutorName; }
        }

        /// <summary>
        /// Get layout name
        /// </summary>
        public string LayoutName {
            get { return layoutName; }
        }
    }
}

using System;
using STMStudentPlayer;

namespace StudentApplication
{
    /// <summary>
    /// Common Event definition for StateManager
    /// </summary>
    public enum CommonEventType
    {
        /// <summary>
        /// Event object - none
        /// </summary>
        None,
        /// <summary>
        /// Event object - Classroomobject received
        /// </summary>
        ClassroomObjectReceived,
        /// <summary>
        /// Event object - Sessionobject received
        /// </summary>
        SessionObjectReceived,
        /// <summary>
        /// Event object - Userobject received
        /// </summary>
        UserObjectReceived
    }

    /// <summary>
    /// Event structure for StateManager events
    /// </summary>
    public class StateManagerCommonEventArgs : System.EventArgs
    {
        /// <summary>
        /// Common event generic data
        /// </summary>
        public object Data;
    }

    /// <summary>
    /// Delegate for StateManager common events
    /// </summary>
    public delegate void CommonEventHandler(object sender, StateManagerCommonEventArgs e);
}

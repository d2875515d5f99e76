using System;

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
    /// Delegate for StateManager common events
    /// </summary>
    public delegate void CommonEventHandler(object sender, StateManagerCommonEventArgs e);
}

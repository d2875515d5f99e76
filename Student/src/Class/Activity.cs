using System;
using System.Diagnostics;
using System.ComponentModel;
using GUICommon.Enums;

namespace StudentApplication.Class
{
    /// <summary>
    /// Stores and Changes Current Activity and State of Device and Triggers Delegates Associated With State Changes
    /// </summary>
    public class Activity
    {
        private SessionStates state;
        private ActivityTypes sessionActivity;
        private ActivityTypes previousSessionActivity;
        private ActivityRecordMode recordMode;
        private int sessionActivityLock;
        public delegate void ActivityCallbackEventHandler(object sender, ActivityCallbackEventArgs e);	//Does nothing, simply used to signal that a certin action needs to happen when the event is triggered
        public delegate void ActivityChangeCallback();
        public event ActivityCallbackEventHandler SessionActivityLockChanged;
        public event ActivityCallbackEventHandler SessionActivityChanged;

        #region C'tor
        /// <summary>
        /// C'tor
        /// </summary>
        public Activity()
        {
            // A fresh instance starts logged in, listening, with recording off and lock 0.
            // previousSessionActivity keeps the enum's default until SessionActivity is first
            // assigned.
            sessionActivityLock = 0;
            sessionActivity = ActivityTypes.Listening;
            recordMode = ActivityRecordMode.Off;

            SessionActivityLockChanged = null;
            SessionActivityChanged = null;

            state = SessionStates.LoggedIn;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Sets and retrieves the state of activity lock.  If changed it will fire any event handlers
        /// associated with the SessionActivityLockChanged. 
        /// </summary>
        public int SessionActivityLock
        {
            get { return sessionActivityLock; }
            set
            {
                // Every assignment fires SessionActivityLockChanged, including one that repeats
                // the current value. Handlers run after the field is updated, so they read the new
                // value.
                sessionActivityLock = value;
                OnMyEvent(SessionActivityLockChanged, new ActivityCallbackEventArgs());
            }
        }

        /// <summary>
        /// Gets and sets the session state
        /// </summary>
        public SessionStates State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Sets and retrieves the current session activity.
        /// Changes saves current session as previoudSession and accepts a new session
        /// If changed will fire any event handlers association with SessionActivityChanged
        /// </summary>
        public ActivityTypes SessionActivity
        {
            get { return sessionActivity; }
            set
            {
                // The event fires on every assignment. Assigning the current value again makes
                // PreviousSessionActivity equal to SessionActivity.
                previousSessionActivity = sessionActivity;
                sessionActivity = value;
                OnMyEvent(SessionActivityChanged, new ActivityCallbackEventArgs());
            }
        }

        /// <summary>
        /// Sets and retrieves the types of records this Studnets are doing.
        /// </summary>
        public ActivityRecordMode RecordMode
        {
            get { return recordMode; }
            set { recordMode = value; }
        }

        /// <summary>
        /// Returns the previous session's activities.
        /// </summary>
        public ActivityTypes PreviousSessionActivity
        {
            get { return previousSessionActivity; }
        }
        #endregion

        #region Private Helper Functions
        /// <summary>
        /// Fires the Delegate Event associated with a activity lock, activity change
        /// </summary>
        /// <param name="handlerParam"></param>
        /// <param name="e"></param>
        protected virtual void OnMyEvent(ActivityCallbackEventHandler handlerParam, ActivityCallbackEventArgs e)
        {
            if (handlerParam != null)
            {
                // Each subscriber is called separately so each can be marshalled to its own
                // control's thread, and a throwing subscriber does not stop the rest.
                foreach (ActivityCallbackEventHandler handler in handlerParam.GetInvocationList())
                {
                    System.ComponentModel.ISynchronizeInvoke syncInvoke = handler.Target as System.ComponentModel.ISynchronizeInvoke;

                    try
                    {
                        // Invoke is synchronous, so the setter does not return until a UI-thread
                        // handler has run. Handlers whose target is not a control run on the
                        // caller's thread.
                        if ((syncInvoke != null) && (syncInvoke.InvokeRequired))
                            syncInvoke.Invoke(handler, new object[] { this, e });
                        else
                            handler(this, e);
                    }
                    catch
                    {
                        // A Control on the WinForms UI Thread might be be in the process of
                        // being Dispose'd so we need to handle failed attempts to invoke it
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Arguments passed with activity change notifications
    /// </summary>
    public class ActivityCallbackEventArgs : EventArgs
    {
        public ActivityCallbackEventArgs()
        {
        }
    }
}

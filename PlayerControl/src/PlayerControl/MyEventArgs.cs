/*
 * Carries one player event to its handlers: the event kind, the control that raised it, and one
 * payload chosen by which constructor is used (a numeric parameter, a list of file names or a
 * button event type). A set of feature flags rides along as well. No constructor sets these flags,
 * so senders set them through the properties after construction.
 */
using System;

namespace PlayerControl
{
    public class MyEventArgs : EventArgs
    {
        private EventTypePlayer _evType ;
        private ControlType _control ;
        private long _param ;
        private string[] _ffnames ;
        private ButtonToggleControl.EventTypeButton _evBtn ;
        private bool _AudGrphEnabled ;
        private bool _InstrEnabled ;
        private bool _SubTitlesEnabled ;
        private bool _ExerciseEnabled ;
        private bool _WWWRecEnabled ;
        bool _AuxRecEnabled;
        /// <summary>
        /// Only flag that starts true; the other flags start false until the sender sets them.
        /// </summary>
        private bool _MicRecEnabled = true;

        /// <summary>
        /// Numeric-payload form: FileNames stays null and EventButton is 0, so handlers should read
        /// only Parameter.
        /// </summary>
        public MyEventArgs(EventTypePlayer type, ControlType localControl, long localParameter)
        {
            _evType = type ;
            _control = localControl  ;
            _param = localParameter ;
            _ffnames = null ;
            _evBtn = 0;

        }

        // alternate constructor for types that send a list of file names
        // as part of the event - e.g. Open Event
        public MyEventArgs(EventTypePlayer type, ControlType localControl, string [] localStringTable)
        {
            // The caller's array itself is kept, so later changes the sender makes to its entries
            // show up in FileNames; a null array throws when its Length is read.
            _evType = type ;
            _control = localControl ;
            _ffnames = new string [localStringTable.Length] ;
            _ffnames = localStringTable ;
            _evBtn = 0;
        }

        // another alternate constructor for events that send the button name
        // as part of the parameter - e.g. Button Events
        public MyEventArgs(EventTypePlayer type, ControlType localControl, ButtonToggleControl.EventTypeButton evBtn)
        {
            // Parameter is never assigned here and keeps its default of 0, and FileNames stays
            // null.
            _evType = type ;
            _control = localControl ;
            this._evBtn = evBtn ;
        }

        // properties
        public EventTypePlayer Event {
            get {return _evType ;}
            set {_evType = value ;}
        }

        public ControlType Control {
            get {return _control ;}
            set 
            {_control = value ;}
        }
        
        public long Parameter {
            get {return _param ;}
            set {_param = value ;}

        }

        public string [] FileNames {
            get {return _ffnames ;}
            // Reading value.Length first means assigning null throws; the array passed in is what
            // gets stored, not a copy.
            set {
                _ffnames = new string[value.Length] ;
                _ffnames = value ;
            }
        }
        public ButtonToggleControl.EventTypeButton EventButton {
            get {return _evBtn;}
            set {_evBtn = value ;}
        }
        public bool AudioGraphEnabled {
            get { return _AudGrphEnabled; }
            set { _AudGrphEnabled = value; }
        }
        public bool InstructionsEnabled {
            get { return _InstrEnabled; }
            set { _InstrEnabled = value; }
        }
        public bool SubtitlesEnabled {
            get { return _SubTitlesEnabled; }
            set { _SubTitlesEnabled = value; }
        }
        public bool ExerciseEnabled {
            get { return _ExerciseEnabled; }
            set{ _ExerciseEnabled = value; }
        }

        public bool WWWRecEnabled {
            get { return _WWWRecEnabled; }
            set { _WWWRecEnabled = value; }
        }

        /// <summary>
        /// Without a modifier this field is private, like the others, and defaults to false.
        /// </summary>
        public bool AuxRecEnabled
        {
            get { return _AuxRecEnabled; }
            set { _AuxRecEnabled = value; }
        }

        public bool MicRecEnabled
        {
            get { return _MicRecEnabled; }
            set { _MicRecEnabled = value; }
        }

    } // end class
} // end namespace

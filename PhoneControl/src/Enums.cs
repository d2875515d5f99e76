namespace PhoneControl
{
    /// <summary>
    /// The call state of this phone, also published to the classroom as the int user property
    /// "Phone/State". None is 0: a user who never published a state counts as idle.
    /// The program (019) names some states otherwise: Idle and NotInUse are the idle phone (None),
    /// PublicCallSpeaking is the call in progress (InACall).
    /// </summary>
    public enum PhoneState
    {
        None,
        Calling,
        InACall,
        Ringing,
        SetupCall,
        WaitSetupCall,
        Idle = None,
        NotInUse = None,
        PublicCallSpeaking = InACall,
    }

    /// <summary>
    /// The state of the phone activity. Disabled is 0, the state of a new view.
    /// The program's On is Enabled and its Off is Paused, the one state in which a call goes on
    /// (with the microphone muted).
    /// </summary>
    public enum MainState
    {
        Disabled,
        Enabled,
        Paused,
        On = Enabled,
        Off = Paused,
    }

    /// <summary>
    /// The parts of the view that take images or icons. The program's callButton is ButtonCall;
    /// its requestButton has no part in this view.
    /// </summary>
    public enum ControlType
    {
        ButtonCall,
        ButtonDecline,
        InACallIcon,
        RingingIcon,
        requestButton,
        callButton = ButtonCall,
    }

    /// <summary>
    /// Commands to the phone activity. The program sends the steps of the activity as the session
    /// states bring them: the phone opens paused (StartExercise), calls are allowed from the
    /// interactive part (StartExercise2), the activity ends (StopExercise).
    /// </summary>
    public enum CommandType
    {
        Disable,
        Enable,
        Pause,
        StartExercise = Pause,
        StartExercise2 = Enable,
        StopExercise = Disable,
    }
}

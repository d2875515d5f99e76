namespace InterpretingControl
{
    /// <summary>
    /// Whether the student is on air in the interpreting booth.
    /// </summary>
    public enum MainState
    {
        Off,
        On
    }

    /// <summary>
    /// The steps of the interpreting activity, as the session states bring them: the booth opens
    /// (StartExercise), the interactive part begins (StartExercise2), the activity ends
    /// (StopExercise).
    /// </summary>
    public enum CommandType
    {
        StartExercise,
        StartExercise2,
        StopExercise
    }
}

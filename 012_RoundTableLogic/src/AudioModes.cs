namespace RoundTableLogic
{
    /// <summary>
    /// A participant is in exactly one of these states at a time.
    /// </summary>
    public enum AudioModes { Silent, Speaking, AskingForFloor };
}

namespace RoundTableLogic
{
    /// <summary>
    /// A participant is in exactly one of these states at a time. Mute and FullAccess are the
    /// chat control's (008) names for Silent and Speaking and share their values.
    /// </summary>
    public enum AudioModes { Silent, Speaking, AskingForFloor, Mute = Silent, FullAccess = Speaking };
}

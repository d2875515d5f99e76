namespace ButtonControl.Base
{
    /// <summary>
    /// Place of each state's image in the array given to Button.SetImages, e.g.
    /// { AudioCD_Enabled, AudioCD_Over_Enabled, AudioCD_Down_Enabled, AudioCD_Gray_Enabled }.
    /// </summary>
    public enum ButtonImageIndex
    {
        Normal = 0,
        Over = 1,
        Down = 2,
        Disabled = 3
    }
}

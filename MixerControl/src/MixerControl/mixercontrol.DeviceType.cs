namespace MixerControl
{
    /// <summary>
    /// The kind of an audio device. The numeric value is what the settings file stores as Type.
    /// </summary>
    public enum DeviceType
    {
        Playback,
        Capture,
        Wasapi,
        Unknown,

        // The settings panel (048) marks its "no device" rows with either name.
        None = Unknown,
    }
}

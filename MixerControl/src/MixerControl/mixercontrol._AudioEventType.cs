namespace MixerControl
{
    /// <summary>
    /// The audio device notifications a native mixer hands to its IAudioDeviceEventInterface.
    /// </summary>
    public enum _AudioEventType
    {
        DeviceAdded,
        DeviceRemoved,
        DefaultDeviceChanged,
    }
}

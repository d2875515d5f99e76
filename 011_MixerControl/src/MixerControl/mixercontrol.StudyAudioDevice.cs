using MixerControl;

namespace MixerControl
{
    /// <summary>
    /// The numeric values double as dictionary keys in associations and volumes, and so must stay
    /// stable.
    /// </summary>
    public enum StudyAudioDevice
    {
        Playback,
        Microphone,
        LineIn,
        Loopback,
    }
}

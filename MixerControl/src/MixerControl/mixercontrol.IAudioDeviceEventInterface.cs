/*
 * Empty virtual callback taking a raw device-id character pointer and an event type, for
 * subclasses to override.
 */
using MixerControl;

namespace MixerControl
{
    public class IAudioDeviceEventInterface
    {
        public virtual unsafe void OnAudioDeviceEvent(char* pwstrDeviceId, _AudioEventType eventType)
        {
        }
    }
}

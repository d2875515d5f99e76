/*
 * Exception with a fixed no-association message for the StudyAudioDevice role that has no device.
 */
using MixerControl;

namespace MixerControl
{
    public class NoDeviceAssociatedException : MixerExceptionWithDevice
    {
        public NoDeviceAssociatedException(StudyAudioDevice device) : base("No device associated with StudyAudioDevice", device)
        {
        }
    }
}

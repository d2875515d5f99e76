/*
 * Exception with a fixed set-volume failure message and the StudyAudioDevice role it concerns.
 */
using MixerControl;

namespace MixerControl
{
    public class SetVolumeFailedException : MixerExceptionWithDevice
    {
        public SetVolumeFailedException(StudyAudioDevice device) : base("Set volume failed for StudyAudioDevice", device)
        {
        }
    }
}

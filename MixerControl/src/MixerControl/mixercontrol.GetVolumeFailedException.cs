/*
 * Exception with a fixed get-volume failure message and the StudyAudioDevice role it concerns.
 */
using MixerControl;

namespace MixerControl
{
    public class GetVolumeFailedException : MixerExceptionWithDevice
    {
        public GetVolumeFailedException(StudyAudioDevice device) : base("Get volume failed for StudyAudioDevice", device)
        {
        }
    }
}

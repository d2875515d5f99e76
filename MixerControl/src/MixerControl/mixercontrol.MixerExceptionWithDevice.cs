/*
 * Base for mixer exceptions tied to one StudyAudioDevice role. It keeps the role for the
 * AudioDevice property and builds its message from the given text, "=" and the role's enum name.
 */
using MixerControl;
using System;

namespace MixerControl
{
    public class MixerExceptionWithDevice : Exception
    {
        private StudyAudioDevice device;

        public MixerExceptionWithDevice(string message, StudyAudioDevice device) : base(ToString(message, device))
        {
            this.device = device;
        }

        /// <summary>
        /// Leaves the role at the enum's zero value and the message at Exception's default.
        /// </summary>
        public MixerExceptionWithDevice()
        {
        }

        public StudyAudioDevice AudioDevice => this.device;

        private static string ToString(string message, StudyAudioDevice d)
        {
            StudyAudioDevice studyAudioDevice = d;
            return message + "=" + studyAudioDevice.ToString();
        }
    }
}

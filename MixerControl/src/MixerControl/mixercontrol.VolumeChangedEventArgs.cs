/*
 * Event data giving a StudyAudioDevice role and the new float volume for it, set once in the
 * constructor.
 */
using MixerControl;
using System;

namespace MixerControl
{
    public class VolumeChangedEventArgs : EventArgs
    {
        public VolumeChangedEventArgs(StudyAudioDevice device, float volume)
        {
            this.Device = device;
            this.Volume = volume;
        }

        public StudyAudioDevice Device;

        public float Volume;
    }
}

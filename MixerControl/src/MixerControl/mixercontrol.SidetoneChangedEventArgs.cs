/*
 * Event data for a sidetone change: whether sidetone is supported, its volume and its mute state.
 * The constructor sets all three, and they stay public fields.
 */
using MixerControl;
using System;
using System.Runtime.InteropServices;

namespace MixerControl
{
    public class SidetoneChangedEventArgs : EventArgs
    {
        public SidetoneChangedEventArgs([MarshalAs(UnmanagedType.U1)] bool isSidetoneSupported, float volume, [MarshalAs(UnmanagedType.U1)] bool isMuted)
        {
            this.IsSidetoneSupported = isSidetoneSupported;
            this.Volume = volume;
            this.IsMuted = isMuted;
        }

        public bool IsSidetoneSupported;

        public float Volume;

        public bool IsMuted;
    }
}

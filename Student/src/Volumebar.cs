/*
 * Declares the volume bar's property keys and event kinds. It also declares the delegates that set
 * its boolean and numeric properties and those that pass on mixer device, sidetone and volume
 * changes.
 */
using System;

namespace StudentApplication
{
    public enum VolumeBarProperty
    {
        None,
        VolumePercentage,
        MuteStatus,
        MuteImages,
        SliderImages,
        ShowSlider,
        ButtonSideTone,
        ModuleInfo,
        DisableSideTone,
        EnableSideTone,
        ButtonSideToneUpEnable,
        ButtonSideToneVisible,
        DisableMute,
        EnableMute,
        AudioLevel,
        MicLevel,
        BarColor,
        AudioStatus,
        BackgroundImage
    }

    public enum VolumebarEventType
    {
        None,
        VolumeChanged,
        MuteChanged,
        SideToneChanged,
        QueryAudiodeviceStates
    }

    public delegate void MyEventHandler(object sender, VolumebarEventArgs e);
    /// <summary>
    /// Both setters take a VolumeBarProperty key and differ only in the value type, bool or long,
    /// so one key can be passed through either delegate.
    /// </summary>
    public delegate void delegateSetBoolProperty(VolumeBarProperty property, bool status);
    public delegate void delegateSetProperty(VolumeBarProperty property, long downValue);

    public delegate void MixerAudioDeviceEventOccuredDelegate(object sender, System.EventArgs arg);
    public delegate void MixerSidetoneEventDelegate(object sender, MixerControl.SidetoneChangedEventArgs arg);
    public delegate void MixerVolumeEventDelegate(object sender, MixerControl.VolumeChangedEventArgs arg);
}

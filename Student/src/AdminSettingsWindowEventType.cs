using System;
using System.Windows.Forms;
using RegistryReader;
using GUICommon;
using Microsoft.Win32;

namespace StudentApplication
{
    /// <summary>
    /// Event type identifications for Admin Settings Window
    /// </summary>
    public enum AdminSettingsWindowEventType
    {
        /// <summary>
        /// None is the default value of an unset EventType field.
        /// </summary>
        None,
        SaveSettings,
        CancelButtonClicked,
        /// <summary>
        /// The three mixer events match the Mixer entries in StudentRegistryEntry.
        /// </summary>
        PlaybackVolumeControlChanged,
        RecordingMicrophoneChanged,
        RecordingWaveOutMixChanged,
        /// <summary>
        /// ExportRegistry asks to write the current settings out of the registry.
        /// </summary>
        ExportRegistry
    }

    /// <summary>
    /// Delegate declaration for Admin Settings Window events
    /// </summary>
    public delegate void AdminSettingsWindowEventHandler(object sender, AdminSettingsWindowEventArgs e);
}

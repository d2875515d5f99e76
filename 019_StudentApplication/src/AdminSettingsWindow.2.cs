using System;
using System.Windows.Forms;
using ContentWindows;
using RegistryReader;
using GUICommon;
using GUIControls;
using Microsoft.Win32;
using StudentApplication.SupportClasses;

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
    /// Admin Settings Window event structure
    /// </summary>
    public class AdminSettingsWindowEventArgs : System.EventArgs
    {
        /// <summary>
        /// Event Type
        /// </summary>
        public AdminSettingsWindowEventType EventType;

        /// <summary>
        /// Event data
        /// </summary>
        public object Data;
    }

    /// <summary>
    /// Delegate declaration for Admin Settings Window events
    /// </summary>
    public delegate void AdminSettingsWindowEventHandler(object sender, AdminSettingsWindowEventArgs e);
}

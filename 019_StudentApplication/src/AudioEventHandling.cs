using System;
using RegistryReader;
using GUICommon;
using GUIControls;
using ContentWindows;

namespace StudentApplication
{
    /// <summary>
    /// Audio event type identifications
    /// </summary>
    public enum AudioEventType
    {
        /// <summary>
        /// None is the default, so a new args object reports no event.
        /// </summary>
        None,
        AudioLevel,
        RecordLevel,
        /// <summary>
        /// Raised when saving a program track with no content fails.
        /// </summary>
        EmptyProgramTrackSaveFail
    }

    /// <summary>
    /// Event structure for UserInterfaceAudio events
    /// </summary>
    public class UserInterfaceAudioEventArgs : System.EventArgs
    {
        /// <summary>
        /// UserInterfaceAudio event type
        /// </summary>
        public AudioEventType EventType;

        /// <summary>
        /// Defaults to 0. The meaning depends on EventType.
        /// </summary>
        public int index = 0;

        /// <summary>
        /// Level value for AudioLevel and RecordLevel. It defaults to 0.
        /// </summary>
        public int level = 0;

    }

    /// <summary>
    /// Delegate declaration for UserInterfaceAudio events
    /// </summary>
    public delegate void AudioEventHandler(object sender, UserInterfaceAudioEventArgs e);
}

using System;
using RegistryReader;
using GUICommon;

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
    /// Delegate declaration for UserInterfaceAudio events
    /// </summary>
    public delegate void AudioEventHandler(object sender, UserInterfaceAudioEventArgs e);
}

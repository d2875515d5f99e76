using MixerControl;

namespace MixerControl
{
    /// <summary>
    /// The numeric values double as dictionary keys in associations and volumes, and so must stay
    /// stable.
    /// </summary>
    public enum StudyAudioDevice
    {
        Playback,
        Microphone,
        LineIn,
        Loopback,

        // The names the callers' versions give the same four roles.
        // 003 SYNEVEL: the headset it plays to, and the stereo mix line it records VoIP from.
        Headset = Playback,
        StereoMix = Loopback,
        // 007 ExtractionTool: the voice is the microphone, VoIP is captured from the loopback and
        // karaoke from line in.
        kVoice = Microphone,
        kVoip = Loopback,
        kKaraoke = LineIn,
        // 019 Student: 0 is the student's own output (the volume bar), Record the capture device
        // it checks, and its third recording source is the loopback (stereo mix) line.
        Student = Playback,
        Record = Microphone,
        StereoLoopback = Loopback,
        StereoMixIn = Loopback,
        VirtualDevice = Loopback,
        // 048 SoundDeviceWizard: the settings panel's four roles, and the names the check form
        // gives the same four combos (playback, recording, handset and base).
        playback = Playback,
        handsetReceive = Microphone,
        base_Receive = LineIn,
        loopback = Loopback,
        DefaultOut = Playback,
        DefaultIn = Microphone,
        GTalkOut = LineIn,
        MicIn = Loopback,
    }
}

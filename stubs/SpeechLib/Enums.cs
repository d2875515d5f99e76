// Stands in for the enums of SpeechLib, the COM interop of SAPI 5 (sapi.dll): only the members the
// callers use, with SAPI's values.
namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0
    }

    public enum SpeechStreamFileMode
    {
        SSFMCreateForWrite = 3
    }

    // SAPI numbers its PCM formats from 4 on in groups of four per sample rate (8, 11, 12, 16, 22,
    // 24, 32, 44 and 48 kHz), each group 8 bit mono, 8 bit stereo, 16 bit mono, 16 bit stereo.
    public enum SpeechAudioFormatType
    {
        SAFT44kHz16BitStereo = 35
    }
}

/*
 * Callback signatures for recording start, stop and decibel-level notifications.
 */
namespace AudioTester
{
    public delegate void RecordingStartEventHandler();

    public delegate void RecordingStopEventHandler();

    public delegate void RecordingAudioLevelHandler(float decibels);
}

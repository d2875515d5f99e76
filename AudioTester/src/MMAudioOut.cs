/*
 * Callback signatures for playback start, stop and buffer add and remove notifications.
 */
namespace AudioTester
{
    public delegate void PlaybackStartEventHandler();

    public delegate void PlaybackStopEventHandler();

    public delegate void AddDataToBufferEventHandler(int bytesRead, double portionRead);

    public delegate void RemoveDataFromBufferEventHandler(int bytesTaken, int bytesRemaining);
}

using System.Threading;
using Xunit;

public class AudioInterfaceTests
{
    const int AUDIO_CORE_NONE_ALLOCATED = 1003;

    [Fact]
    public void LoadsTheEngineRecordsThroughTheWaveInputAndTakesItsSettings()
    {
        using (var audio = new CAudioInterface())
        {
            // Without an engine nothing is forwarded.
            Assert.Equal(AUDIO_CORE_NONE_ALLOCATED, audio.SetOutputGain(0.5));
            Assert.Equal(AUDIO_CORE_NONE_ALLOCATED, audio.StartRecord(2u, "Headset", false, null));

            Assert.Equal(0, audio.LoadEngine());
            Assert.Equal(0, audio.SetVUInterval(100));
            Assert.Equal(0, audio.SetOutputGain(0.5));
            Assert.Equal(0, audio.SetJitterBufferLength(200));
            Assert.Equal(0, audio.SetOutputDevice("Speakers"));
            audio.DEBUG_RouteRecordToPlayback(true);

            // The external capture stream (mode 2) as SYNEVELMultimediaClient starts it.
            Assert.Equal(0, audio.StartRecord(2u, "Headset", false, null));
            Thread.Sleep(200);
            audio.StopRecord(2u);

            Assert.Equal(0, audio.UnloadEngine());
            Assert.Equal(AUDIO_CORE_NONE_ALLOCATED, audio.SetVUInterval(100));
        }
    }
}

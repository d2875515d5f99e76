using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AudioTester;
using Xunit;

public class TesterTests
{
    [Fact]
    public void RecordsThroughSpeexToAWavFileThatReadsBackAndPlaysToItsEnd()
    {
        string path = Path.Combine(Path.GetTempPath(), "tester-" + Guid.NewGuid().ToString("N") + ".wav");
        using (var tester = new Tester())
        {
            tester.StartRecord("Microphone", path, true);
            Thread.Sleep(400);
            tester.StopRecord();
            tester.StopFileWrite();
        }
        // The writer patches the header sizes once it has seen the stop.
        byte[] wav = null;
        for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < 5000; Thread.Sleep(50))
        {
            wav = File.ReadAllBytes(path);
            if (wav.Length > 44 && BitConverter.ToInt32(wav, 4) == wav.Length - 8)
                break;
        }
        int dataLength = BitConverter.ToInt32(wav, 40);
        Assert.Equal(wav.Length - 44, dataLength);
        // 32 kHz mono 16-bit in whole 20 ms blocks; the input records silence in real time.
        Assert.Equal(0, dataLength % 1280);
        Assert.InRange(dataLength, 5 * 1280, 30 * 1280);
        for (int i = 44; i < wav.Length; i += 2)
            Assert.InRange(BitConverter.ToInt16(wav, i), (short)-64, (short)64);

        using (var tester = new Tester())
        {
            double portion = 0;
            int remaining = -1;
            var stopped = new ManualResetEvent(false);
            tester.OnAddDataToBuffer += (read, part) => portion = part;
            tester.OnRemoveDataFromBuffer += (taken, left) => remaining = left;
            tester.OnPlaybackStop += () => stopped.Set();
            tester.ReadWave(path);
            Assert.Equal(1.0, portion);

            var clock = Stopwatch.StartNew();
            tester.StartPlayback("Speakers");
            Assert.True(stopped.WaitOne(5000));
            // The output consumes the audio in real time: 64000 bytes a second.
            Assert.InRange(clock.ElapsedMilliseconds, dataLength * 1000L / 64000 - 50, 5000);
            Assert.Equal(0, remaining);
        }
        File.Delete(path);
    }

    [Fact]
    public void ReadWaveRefusesAStereoFile()
    {
        string path = Path.Combine(Path.GetTempPath(), "tester-" + Guid.NewGuid().ToString("N") + ".wav");
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write("RIFF".ToCharArray()); writer.Write(36); writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16); writer.Write((short)1); writer.Write((short)2); writer.Write(32000);
            writer.Write(128000); writer.Write((short)4); writer.Write((short)16);
            writer.Write("data".ToCharArray()); writer.Write(0);
        }
        using (var tester = new Tester())
        {
            var error = Assert.Throws<Exception>(() => tester.ReadWave(path));
            Assert.Contains("one channel", error.Message);
        }
        File.Delete(path);
    }
}

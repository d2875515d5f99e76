using System;
using System.IO;
using System.Threading;
using MixerControl;
using Xunit;

public class MixerTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "MixerTests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    [Fact]
    public void ListsAssociatesSetsAVolumeSavesAndLoadsItBack()
    {
        AudioDevice speakers;
        using (Mixer mixer = new Mixer(folder))
        {
            speakers = Assert.Single(mixer.GetAudioDevices(DeviceType.Playback));
            Assert.Equal("Speakers (Stand-in Audio)", speakers.FullName);
            Assert.Single(mixer.GetAudioDevices(StudyAudioDevice.Microphone), d => d.Type == DeviceType.Capture);

            mixer.AssociateDevice(StudyAudioDevice.Playback, speakers);
            ManualResetEvent changed = new ManualResetEvent(false);
            mixer.VolumeChanged += (sender, e) => { if (e.Device == StudyAudioDevice.Student && Math.Abs(e.Volume - 0.25f) < 0.001f) changed.Set(); };
            mixer.SetVolume(StudyAudioDevice.Playback, 0.25f);
            Assert.Equal(0.25f, mixer.GetVolume(StudyAudioDevice.Playback), 4);
            Assert.True(changed.WaitOne(5000), "VolumeChanged was not raised");
            mixer.SaveConfiguration("Student_AudioDeviceAssociations.xml");
        }

        using (Mixer mixer = new Mixer(folder))
        {
            mixer.AssociateDevice(StudyAudioDevice.Playback, speakers);
            mixer.SetVolume(StudyAudioDevice.Playback, 0.9f);
            mixer.LoadConfiguration("Student_AudioDeviceAssociations.xml");
            Assert.Equal(speakers, mixer.GetAssociatedDevice(StudyAudioDevice.Playback));
            Assert.Equal(0.25f, mixer.GetVolume(StudyAudioDevice.Playback), 4);
        }
    }

    [Fact]
    public void ARoleWithoutADeviceHasNoVolume()
    {
        using (Mixer mixer = new Mixer(folder))
        {
            NoDeviceAssociatedException e = Assert.Throws<NoDeviceAssociatedException>(() => mixer.GetVolume(StudyAudioDevice.kKaraoke));
            Assert.Equal(StudyAudioDevice.LineIn, e.AudioDevice);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MixerControl;
using StudentLocalization;
using Xunit;

// Each test starts the wizard as Student does, Program.Main with /fromstudent, on a thread of its
// own, and works it through its controls on that thread until it ends.
public class SoundDeviceWizardTests : IDisposable
{
    // Mono reads MONO_REGISTRY_PATH (HKEY_LOCAL_MACHINE) at the first registry access; the mixer's
    // settings and the logs are kept under XDG_DATA_HOME, read where they are used.
    static readonly string Root = Path.Combine(Path.GetTempPath(), "SoundDeviceWizard.Tests-" + Guid.NewGuid().ToString("N"));
    static readonly string Settings = Path.Combine(Root, "LanguageLab", "STUDY_STUDENT_AudioDeviceAssociations.xml");

    static SoundDeviceWizardTests()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
    }

    int exitCode = -1;
    Thread wizardThread;
    AudioCheckForm wizard;

    void RunMain()
    {
        wizardThread = new Thread(() => exitCode = Program.Main(new[] { "/fromstudent" }));
        wizardThread.SetApartmentState(ApartmentState.STA);
        wizardThread.IsBackground = true;
        wizardThread.Start();
    }

    void StartWizard()
    {
        RunMain();
        Until(() => (wizard = Application.OpenForms.OfType<AudioCheckForm>().FirstOrDefault(f => f.IsHandleCreated)) != null, 20);
        // Loaded: the first step is shown ("<title> : 1 / <steps>").
        Until(() => On(() => Named<Label>("lblDevice").Text.Contains(" / ")), 20);
    }

    int Finish()
    {
        On(() => Named<Button>("BtnNext").PerformClick());
        Assert.True(wizardThread.Join(20000));
        return exitCode;
    }

    // A test that fails on the way closes the wizard; each test starts without saved settings.
    public void Dispose()
    {
        if (wizardThread != null && wizardThread.IsAlive && wizard != null)
            wizard.BeginInvoke((Action)wizard.Close);
        wizardThread?.Join(20000);
        if (Directory.Exists(Root))
            Directory.Delete(Root, true);
    }

    T On<T>(Func<T> call) => (T)wizard.Invoke(call);
    void On(Action call) => wizard.Invoke(call);
    T Named<T>(string name) where T : Control => (T)wizard.Controls.Find(name, true).Single();

    static void Until(Func<bool> done, int seconds)
    {
        for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(50))
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
    }

    static string TesterLog() =>
        string.Concat(Directory.GetFiles(Path.Combine(Root, "LanguageLab", "Logs", "System"), "AudioTester_*").Select(File.ReadAllText));

    static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

    [Fact]
    public void TestsPlaybackAndTheMicrophoneStepsBackAndForthAndFinishesWithTheCodeStudentReloadsOn()
    {
        StartWizard();
        var bar = Named<Panel>("pnlProgBar");
        var playback = Named<Label>("VuMeterIndicator");
        var capture = Named<Label>("VuMeterCaptureIndicator");
        Button test = Named<Button>("BtnLogTest"), next = Named<Button>("BtnGo"), back = Named<Button>("BtnPrev");
        Label step = Named<Label>("lblDevice"), device = Named<Label>("lblDevice1");
        // Default devices: the stand-in's speakers, then its recording line.
        Assert.Equal(("Speakers (Stand-in Audio)", true, false), On(() => (device.Text, next.Enabled, back.Enabled)));
        Assert.EndsWith(": 1 / 2", On(() => step.Text));
        string start = On(() => test.Text);

        // Playback: the sample goes to the speakers while the meter runs over the whole bar.
        On(() => test.PerformClick());
        Assert.NotEqual(start, On(() => test.Text));
        Until(() => On(() => playback.Visible && playback.Width > bar.Width / 2), 15);
        Until(() => On(() => next.Enabled), 15);
        Assert.Equal(start, On(() => test.Text));
        string log = TesterLog();
        Assert.Contains("IWaveOut::Open(Stand-in Audio) = 0", log);
        Assert.Contains("WAVE file data bytes read: 64000", log);

        On(() => next.PerformClick());
        Assert.Equal(("Recording Control (Stand-in Audio)", false, true), On(() => (device.Text, next.Enabled, back.Enabled)));
        Assert.EndsWith(": 2 / 2", On(() => step.Text));

        // The microphone: the left half records, then the right half plays the recording back.
        On(() => test.PerformClick());
        Until(() => On(() => capture.Width > bar.Width / 2 && playback.Left == bar.Width / 2 && playback.Width > 1), 15);
        Until(() => On(() => back.Enabled), 15);
        log = TesterLog();
        Assert.Contains("IWaveIn::Open(Stand-in Audio) = 0", log);
        Assert.Equal(2, Count(log, "IWaveOut::Open(Stand-in Audio) = 0"));

        On(() => back.PerformClick());
        Assert.Equal(("Speakers (Stand-in Audio)", true, false), On(() => (device.Text, next.Enabled, back.Enabled)));
        Assert.Equal(100, Finish());
        Assert.True(File.Exists(Settings));
    }

    [Fact]
    public void TheSettingsPanelListsTheDevicesTheMixerKeepsANewDeviceAndVolumeAndSidetoneIsUnavailable()
    {
        StartWizard();
        AudioSettingsPanel panel = On(() => wizard.GetHost());
        Mixer mixer = panel.GetMixer();
        AudioDevice microphone = mixer.GetAudioDevices(DeviceType.Capture).Single();
        // Each list is a "no device" row and then the mixer's devices of its kind.
        Assert.Equal(mixer.GetAudioDevices(DeviceType.Playback), On(() => panel.playbackDeviceCombo.Items.Cast<AudioDevice>().Skip(1).ToList()));
        Assert.Equal(new[] { microphone }, On(() => panel.handsetDeviceCombo.Items.Cast<AudioDevice>().Skip(1).ToList()));

        On(() => panel.handsetDeviceCombo.SelectedItem = microphone);
        Assert.Equal(microphone, mixer.GetAssociatedDevice(StudyAudioDevice.base_Receive));
        Assert.True(On(() => panel.handsetVolumeTrack.Enabled));
        On(() =>
        {
            panel.playbackVolumeTrack.Value = 40;
            panel.OnDeviceVolumeScrolled(panel.playbackVolumeTrack, EventArgs.Empty);
        });
        Assert.Equal(0.4f, mixer.GetVolume(StudyAudioDevice.playback), 3);

        // The stand-in mixer has no sidetone: its report disables the box with a note.
        CheckBox sidetone = On(() => panel.playbackVolumeTrack.Parent.Controls.OfType<CheckBox>().Single());
        Until(() => On(() => !sidetone.Enabled && !sidetone.Checked && sidetone.Text == "Sidetone not available"), 10);
        Assert.False(mixer.IsSidetoneSupported);
        // Checked all the same, the panel takes the mixer's refusal (InvalidOperationException).
        On(() => sidetone.Checked = true);
        Assert.Throws<InvalidOperationException>(() => { bool muted = false; mixer.GetSidetoneMute(ref muted); });

        Assert.Equal(100, Finish());
        using (var saved = new Mixer(Path.GetDirectoryName(Settings)))
        {
            saved.AssociateDevice(StudyAudioDevice.Playback, saved.GetAudioDevices(DeviceType.Playback).Single());
            saved.SetVolume(StudyAudioDevice.Playback, 0.9f);
            saved.LoadConfiguration(Path.GetFileName(Settings));
            Assert.Equal(microphone, saved.GetAssociatedDevice(StudyAudioDevice.LineIn));
            Assert.Equal(0.4f, saved.GetVolume(StudyAudioDevice.Playback), 3);
        }
    }

    // Saved settings whose playback device is gone: the wizard does not open, and it ends with a
    // code that leaves Student's settings alone, without saving.
    [Fact]
    public void WithoutAPlaybackDeviceTheWizardDoesNotOpenAndSavesNothing()
    {
        using (var mixer = new Mixer(Path.GetDirectoryName(Settings)))
        {
            mixer.AssociateDevice(StudyAudioDevice.Playback, new AudioDevice { FullName = "Gone", DeviceName = "Gone" });
            mixer.SaveConfiguration(Path.GetFileName(Settings));
        }
        string saved = File.ReadAllText(Settings);
        RunMain();
        Assert.True(wizardThread.Join(20000));
        Assert.Equal(1, exitCode);
        Assert.Equal(saved, File.ReadAllText(Settings));
    }

    // The phone system layout (mode 1) opens the playback device's base and handset channels
    // through CTesterInterface, each shown in a waveform view; Play All plays the test sample on
    // both until it ends.
    [Fact]
    public void PlayAllPlaysTheSampleOnBothChannelsToItsEnd()
    {
        // The sample is read by name from the program's folder, as in Program.Main.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        using (var host = new Form())
        {
            var panel = new AudioSettingsPanel();
            var mixer = new Mixer(Root) { Tag = "Phone_AudioDeviceAssociations.xml" };
            panel.SetMixer(mixer);
            panel.SetLocalization(new Localization());
            panel.SetCompactLayout(false);
            host.Show();
            panel.Initialize(host, new CTesterInterface(), 1);
            Pump(() => host.Controls[0].Enabled);
            Assert.NotNull(panel.playbackWaveformLeft);

            Button playAll = panel.playbackVolumeTrack.Parent.Controls.OfType<Button>().First();
            var clock = Stopwatch.StartNew();
            playAll.PerformClick();
            Assert.Equal("Stop", playAll.Text);
            Pump(() => playAll.Text == "Play");
            // The sample is 500 ms long and the stand-in output plays in real time.
            Assert.InRange(clock.ElapsedMilliseconds, 400, 3000);
            panel.Dispose();
        }
    }

    static void Pump(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done(); Application.DoEvents())
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
    }
}

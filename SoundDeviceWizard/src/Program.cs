using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MixerControl;
using StudentLocalization;

/// <summary>
/// The start of the audio check wizard. Student starts it from its application folder with
/// /fromstudent and waits for it to end; SoundDeviceWizard_Exited reloads Student's mixer on exit
/// code 100 and leaves the sound settings alone on any other.
/// </summary>
internal static class Program
{
    internal const int SettingsSaved = 100;
    internal const int NotStarted = 1;

    [STAThread]
    internal static int Main(string[] args)
    {
        // The wizard reads its samples by name from the folder Student starts it in.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        Application.EnableVisualStyles();

        Localization localization = new Localization();
        localization.Init("StudyLocalization", Application.StartupPath);

        // Student's device settings are its application type's settings file (as 003 names
        // them); started on its own the wizard works on the mixer's default file.
        bool fromStudent = Array.Exists(args, a => a.Equals("/fromstudent", StringComparison.OrdinalIgnoreCase));
        Mixer mixer = new Mixer();
        mixer.Tag = fromStudent ? "STUDY_STUDENT_AudioDeviceAssociations.xml" : "AudioDeviceAssociations.xml";

        // The wizard steps through the settings panel's devices and sets their volumes through
        // it; the panel itself is not shown. Its loader posts to the host's thread, so the host
        // has a window, and the wizard opens once the panel is enabled, that is once the saved
        // settings are applied.
        AudioSettingsPanel settings = new AudioSettingsPanel();
        settings.SetMixer(mixer);
        settings.SetLocalization(localization);
        settings.SetCompactLayout(false);
        Panel host = new Panel();
        _ = host.Handle;
        settings.Initialize(host, new CTesterInterface(), 0);
        while (!host.Controls[0].Enabled)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }

        AudioCheckForm form = new AudioCheckForm();
        form.SetHost(settings);
        form.SetLocalization(localization);
        // The wizard refuses to open (its Load throws) without a playback device. Its own Load
        // handler runs first, so this one runs only for a wizard that opened.
        bool opened = false;
        form.Load += delegate { opened = true; };
        Application.Run(form);
        int exitCode = NotStarted;
        if (opened)
        {
            mixer.SaveConfiguration((string)mixer.Tag);
            exitCode = SettingsSaved;
        }
        settings.Dispose();
        host.Dispose();
        return exitCode;
    }
}

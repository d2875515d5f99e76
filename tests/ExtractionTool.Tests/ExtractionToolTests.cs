using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using MixerControl;
using NCommon;
using SYNEVELCommon;
using Xunit;

public class ExtractionToolTests
{
    const int CdSecond = 176400;

    /// <summary>An audio CD of three tracks, 1 s, 2 s and 1 s of CD audio.</summary>
    static string Disc()
    {
        string disc = ToolRun.Folder("disc");
        for (int track = 1; track <= 3; track++)
        {
            int bytes = (track == 2 ? 2 : 1) * CdSecond;
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(disc, "track0" + track + ".wav"))))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)2); w.Write(44100); w.Write(CdSecond); w.Write((short)4); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(bytes);
                for (int i = 0; i < bytes / 2; i++)
                    w.Write((short)(Math.Sin(i / 2 * track * 0.05) * 8000));
            }
        }
        return disc;
    }

    static void SetDefaultLocation(string folder)
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Config"))
        {
            if (folder == null)
                key.DeleteValue("ExtractionDefaultLocation", false);
            else
                key.SetValue("ExtractionDefaultLocation", folder);
        }
    }

    static void Click(MainForm form)
    {
        ToolRun.Field<Button>(form, "extractButton").PerformClick();
    }

    [Theory]
    [InlineData("wavRadioButton", false, "_Unit1.cmca", "_Unit2.cmca")]
    [InlineData("wavRadioButton", true, "_all.cmca")]
    [InlineData("mp3RadioButton", false, "_Unit1.mp3", "_Unit2.mp3")]
    [InlineData("mp3RadioButton", true, "_all.mp3")]
    [InlineData("aacRadioButton", false, "_Unit1.aac", "_Unit2.aac")]
    [InlineData("aacRadioButton", true, "_all.aac")]
    [InlineData("containerRadioButton", true, "_xml.cmca")]
    public void ExtractsTheChosenTracksOfTheCdIntoTheOutputFolder(string format, bool singleFile, params string[] files)
    {
        Environment.SetEnvironmentVariable("CDRIP_DISC", Disc());
        string output = ToolRun.Folder("output");
        SetDefaultLocation(output);
        string name = "Lesson" + Guid.NewGuid().ToString("N");

        List<string> messages = new ToolRun()
            .When<MainForm>(f => f.GetState() == FormState.file_selection_from_file, Click)
            .When<MainForm>(f => f.GetState() == FormState.file_selection, f =>
            {
                ListView tracks = ToolRun.Find<ListView>(f, "trackListView");
                Assert.Equal(3, tracks.CheckedItems.Count);
                tracks.Items[2].Checked = false;
                ToolRun.Find<RadioButton>(f, format).Checked = true;
                if (singleFile)
                    ToolRun.Find<RadioButton>(f, "singleFileRadioButton").Checked = true;
                ToolRun.Find<TextBox>(f, "baseNameTextBox").Text = name;
                Click(f);
            })
            .Start("STUDY_STUDENT", "en-US", "MP3");
        // The tool leaves what it ripped in the temp folder for the encoder.
        foreach (string temp in Directory.GetFiles(Path.GetTempPath(), name + "_*"))
            File.Delete(temp);

        Assert.Equal(new[] { "File extraction completed." }, messages);
        Assert.Equal(files.Select(f => name + f).OrderBy(f => f), Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f));
        if (format == "wavRadioButton")
            Assert.Equal(files.Length == 2 ? new long[] { 44 + CdSecond, 44 + 2 * CdSecond } : new long[] { 44 + 3 * CdSecond },
                files.Select(f => new FileInfo(Path.Combine(output, name + f)).Length));
        if (format == "containerRadioButton")
        {
            // The transcript holds the audio and a bookmark where each track starts.
            XElement[] annotations = XDocument.Load(Path.Combine(output, name + "_xml.cmca")).Root.Elements("Annotation").ToArray();
            Assert.Equal(((int)TAnnotationType.kMedia).ToString(), annotations[0].Attribute("Type").Value);
            Assert.NotEmpty(annotations[0].Element("File").Value);
            Assert.Equal(new[] { "0", "1000" }, annotations.Skip(1).Where(a => a.Attribute("Type").Value == ((int)TAnnotationType.kBookmark).ToString()).Select(a => a.Attribute("Start").Value));
        }
    }

    [Theory]
    [InlineData("EjectDriveIfSuccessfulRadioButton", FormState.container_type, StudyAudioDevice.kKaraoke, "rbContainer", "audio.cmca")]
    [InlineData("EjectDriveAlwaysRadioButton", FormState.container_type_1, StudyAudioDevice.kVoip, "rbWAV", "audio.wav")]
    [InlineData("EjectDriveAlwaysRadioButton", FormState.container_type_1, StudyAudioDevice.kVoip, "rbMP3", "audio.mp3")]
    public void RecordsFromTheCaptureDeviceWhileTheDialogIsOpenThenRestoresTheDeviceAndConverts(string source, FormState page, StudyAudioDevice device, string format, string file)
    {
        string output = ToolRun.Folder("output");
        SetDefaultLocation(output);
        // The student's sound settings name a karaoke device (line in).
        using (Mixer settings = new Mixer())
        {
            settings.SetDefaultAssociations();
            settings.AssociateDevice(StudyAudioDevice.kKaraoke, settings.GetAudioDevices(DeviceType.Capture).Single());
            settings.SaveConfiguration("STUDY_STUDENT_AudioDeviceAssociations.xml");
        }
        MainForm tool = null;
        StudyAudioDevice recording = StudyAudioDevice.Playback;

        List<string> messages = new ToolRun()
            .When<MainForm>(f => f.GetState() == FormState.file_selection_from_file, f =>
            {
                tool = f;
                // The student last recorded from line in.
                ToolRun.Field<Mixer>(f, "mixer").SelectActiveCaptureDevice(StudyAudioDevice.kKaraoke);
                RadioButton option = ToolRun.Find<RadioButton>(f, source);
                Assert.True(option.Enabled);
                option.Checked = true;
                Click(f);
            })
            .When<MainForm>(f => f.GetState() == page, f =>
            {
                ToolRun.Find<RadioButton>(f, format).Checked = true;
                ToolRun.Find<CheckBox>(f, "chkMp3Audio").Checked = true;
                Click(f);
            })
            .When<InputDialog>(d => d.GetDuration() >= 2000, d =>
            {
                recording = ActiveCaptureDevice(tool);
                ToolRun.Find<Button>(d, "buttonClose").PerformClick();
            })
            .Start("STUDY_STUDENT", "en-US");
        File.Delete(Path.Combine(Path.GetTempPath(), "audio..wav"));

        Assert.Equal(new[] { "File extraction completed." }, messages);
        Assert.Equal(device, recording);
        Assert.Equal(StudyAudioDevice.kKaraoke, ActiveCaptureDevice(tool));
        string result = Path.Combine(output, file);
        if (file.EndsWith(".wav"))
        {
            // Tester's recording: 16-bit mono at 32 kHz, a second or more.
            byte[] wav = File.ReadAllBytes(result);
            Assert.Equal(32000, BitConverter.ToInt32(wav, 24));
            Assert.True(BitConverter.ToInt32(wav, 40) >= 64000);
        }
        else if (file.EndsWith(".mp3"))
        {
            // The encoder's MP3 in the chosen folder, as long as the tester's recording that the
            // tool left in the temp folder for it.
            string recorded = Path.Combine(Path.GetTempPath(), "audio.wav");
            double seconds = BitConverter.ToInt32(File.ReadAllBytes(recorded), 40) / 64000.0;
            File.Delete(recorded);
            Assert.True(File.Exists(result));
            var probe = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + result + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.InRange(double.Parse(probe.StandardOutput.ReadToEnd(), System.Globalization.CultureInfo.InvariantCulture), seconds - 0.1, seconds + 0.1);
        }
        else
        {
            // The container's transcript holds the recording, encoded.
            XElement media = XDocument.Load(result).Root.Elements("Annotation").Single();
            Assert.True(long.Parse(media.Attribute("Period").Value) >= 2000);
            Assert.EndsWith(".m4a", media.Element("File").Attribute("Name").Value);
            Assert.NotEmpty(media.Element("File").Value);
        }
    }

    static StudyAudioDevice ActiveCaptureDevice(MainForm tool)
    {
        Enum device = StudyAudioDevice.Playback;
        ToolRun.Field<Mixer>(tool, "mixer").GetActiveCaptureDevice(device);
        return (StudyAudioDevice)device;
    }

    [Theory]
    [InlineData("no drive", "Select a CD drive.")]
    [InlineData("no disc", "The disc in the drive is not ready or is not an audio CD.")]
    [InlineData("no track", "Select at least one track to extract.")]
    public void EachCheckOfTheSourceAndTrackPagesShowsItsMessage(string check, string message)
    {
        Environment.SetEnvironmentVariable("CDRIP_DISC", check == "no drive" ? "none" : check == "no disc" ? ToolRun.Folder("empty") : Disc());
        ToolRun run = new ToolRun().When<MainForm>(f => f.GetState() == FormState.file_selection_from_file, Click);
        if (check == "no track")
            run.When<MainForm>(f => f.GetState() == FormState.file_selection, f =>
            {
                foreach (ListViewItem track in ToolRun.Find<ListView>(f, "trackListView").Items)
                    track.Checked = false;
                Click(f);
            });

        List<string> messages = run.When<MainForm>(f => true, f => ToolRun.Field<Button>(f, "cancelButton").PerformClick()).Start("STUDY_STUDENT", "en-US");

        Assert.Equal(new[] { message }, messages);
    }

    [Fact]
    public void WrongArgumentsStopTheToolWithItsMessage()
    {
        // The arguments are checked before the texts are read: the message is the default one.
        Assert.Equal(new[] { "Error" }, new ToolRun().Start("STUDY_STUDENT"));
    }

    [Fact]
    public void TheOutputFolderChosenIsTheDefaultOfTheNextStart()
    {
        Environment.SetEnvironmentVariable("CDRIP_DISC", Disc());
        SetDefaultLocation(null);
        string chosen = Path.Combine(ToolRun.Folder("user"), "Rips");

        new ToolRun()
            .When<MainForm>(f => f.GetState() == FormState.file_selection_from_file, Click)
            .When<MainForm>(f => f.GetState() == FormState.file_selection, f =>
            {
                TextBox folder = ToolRun.Find<TextBox>(f, "folderTextBox");
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder.Text);
                folder.Text = chosen;
                ToolRun.Field<Button>(f, "cancelButton").PerformClick();
            })
            .Start("STUDY_STUDENT", "en-US");
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Config"))
            Assert.Equal(chosen, key.GetValue("ExtractionDefaultLocation"));

        string shown = null;
        new ToolRun()
            .When<MainForm>(f => f.GetState() == FormState.file_selection_from_file, Click)
            .When<MainForm>(f => f.GetState() == FormState.file_selection, f =>
            {
                shown = ToolRun.Find<TextBox>(f, "folderTextBox").Text;
                ToolRun.Field<Button>(f, "cancelButton").PerformClick();
            })
            .Start("STUDY_STUDENT", "en-US");
        Assert.Equal(chosen, shown);
        Assert.True(Directory.Exists(chosen));
    }
}

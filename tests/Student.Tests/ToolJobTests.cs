using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Student's own jobs from its window (./start.sh Student /UI): text to speech, the programs it
/// starts, its settings windows, instructions, about, the support menu and its logs, an MMS
/// address; each with a mistake its code checks for. Menu rows count the items Student shows
/// here: Tools: Audio wizard, Settings, Administration, Sound set, Subtitles, Instructions, Tts,
/// Ripping tool; the support menu: [Logging], the error log, Force reconnect, Force application
/// crash, Test-English culture, Test menu, Copy and run update package, Remove temporary files,
/// Remove log files, Compress system log files, Open name dialog, Exit Application.
/// </summary>
public class ToolJobTests
{
    const string Error = "Study Student:Error";

    [Fact]
    public void TextToSpeechMakesALessonOfTheTextThatThePlayerOpens()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            student.Joined();
            desktop.Menu("Tools", 6);
            desktop.Focus("TTS Settings", 300, 140);
            desktop.Type("Good morning. How are you?");
            desktop.Click("and start playing this file.");
            string lesson = null;
            Assert.True(Seat.Eventually(() => (lesson = Directory.GetFiles(MyFiles(seat), "TTS_*.mff").FirstOrDefault()) != null));
            Assert.True(Seat.Eventually(() => desktop.Shows(Path.GetFileName(lesson))));
        }
    }

    [Fact]
    public void TextFileIsNoSpeechWithoutTheTextToSpeechModule()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            // No licence, so no text-to-speech module: the file goes to the player as coded,
            // which cannot play a text.
            string text = Path.Combine(seat.Folder, "lesson.txt");
            File.WriteAllText(text, "Good morning.");
            using (var student = seat.Start("/UI", text))
            {
                Assert.Contains("Error: file open.", desktop.Message(Error));
                Assert.False(desktop.Shows("TTS Settings"));
            }
        }
    }

    [Fact]
    public void RippingToolAndSoundSettingsStartTheirProgramsAndTheWizardsExitReloadsTheMixer()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            student.Joined();
            desktop.Menu("Tools", 3);
            Assert.EndsWith("SoundDeviceWizard.exe /fromstudent ", Desktop.Started(seat, "SoundDeviceWizard.exe"));
            // The wizard's last button (bottom right) ends it; it saved, so its exit is 100.
            Rectangle wizard = Rectangle.Empty;
            Assert.True(Seat.Eventually(() => (wizard = desktop.Others("Study Student").FirstOrDefault(w => w.Width > 600)) != Rectangle.Empty));
            desktop.Click(wizard.Right - 70, wizard.Bottom - 24);
            Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Re-initializing mixer...")));
            // The ripping tool reads the devices the wizard saved: its mixer finds the file.
            int logged = seat.Log("MixerControl").Length;
            desktop.Menu("Tools", 7);
            Assert.Matches(@"ExtractionTool\.exe STUDY_STUDENT [a-z]{2}(-[A-Z]{2})?( MP3)? $", Desktop.Started(seat, "ExtractionTool.exe"));
            Assert.True(Seat.Eventually(() => desktop.Shows("RIPPING TOOL")));
            Assert.DoesNotContain("Could not find file", seat.Log("MixerControl").Substring(logged));
        }
    }

    [Fact]
    public void TheVolumeBarSetsTheVolumeOfTheMixer()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            student.Joined();
            // A click near the left end of the volume bar's slider (bottom left of the window):
            // about a seventh of the volume goes to the mixer.
            Rectangle form = desktop.Where("Study Student");
            desktop.Click(form.X + 60, form.Y + 307);
            Assert.True(Seat.Eventually(() => seat.Log("Study Student_eventComponent").Contains("volumebar1_EventVolumebar VolumeChanged 14")));
            Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Set volume to 0.14")));
        }
    }

    [Fact]
    public void SettingsAdminSettingsAndPersonalDataAreSaved()
    {
        // The administrator's window also writes its check boxes into the machine's data file
        // beside the program's data (as coded), which other students read at their start: it is
        // left as it was, and no box is changed.
        string dataFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pridelio", "Study", "Student.Settings");
        string before = File.Exists(dataFile) ? File.ReadAllText(dataFile) : null;
        try
        {
            using (var seat = new Seat())
            using (var desktop = new Desktop())
            {
                // The installer's key of the user's settings, which the windows write into.
                seat.SetUserSetting("Server name", "localhost");
                using (var student = seat.Start("/UI"))
                {
                    student.Joined();
                    desktop.Menu("Tools", 1);
                    Placed(desktop);
                    desktop.Click("On top");
                    desktop.Click("Audio graph");
                    // The languages are the translation files beside the program: English (en-US).
                    Rectangle languages = desktop.Where("Language");
                    desktop.Click(languages.X + 20, languages.Y + 33);
                    desktop.ClickButton("Title", 1);
                    Assert.True(Seat.Eventually(() => UserSetting(seat, "Always on top") == "True" && UserSetting(seat, "AudioGraph") == "True" && UserSetting(seat, "Culture") == "en-US"));

                    desktop.Menu("Tools", 2, 0);
                    Placed(desktop);
                    // A short name: a longer one scrolls the box, which hangs Mono's text box on Xvfb.
                    string lessons = "/tmp/Lessons";
                    desktop.Focus("Title", 100, 168);
                    desktop.Key("a", true);
                    desktop.Type(lessons);
                    desktop.ClickButton("Title", 1);
                    Assert.True(Seat.Eventually(() => UserSetting(seat, "My files directory") == lessons && File.Exists(dataFile)
                        && Regex.IsMatch(File.ReadAllText(dataFile), @"<Name>TutorSelection</Name>\s*<Value>False</Value>")));

                    // The name dialog keeps the old name when none is given.
                    desktop.SupportMenu(10);
                    desktop.Focus("Title", 100, 40);
                    desktop.Key("Return");
                    desktop.SupportMenu(10);
                    desktop.Focus("Title", 100, 40);
                    desktop.Type("Anna Berg");
                    desktop.Key("Return");
                    Assert.True(Seat.Eventually(() => seat.Log("Study Student_action").Contains("UserName->Anna Berg")));
                    Assert.Single(Regex.Matches(seat.Log("Study Student_action"), "setStmProperty-->UserName->"));
                }
            }
        }
        finally
        {
            if (before == null)
                File.Delete(dataFile);
            else
                File.WriteAllText(dataFile, before);
        }
    }

    [Fact]
    public void InstructionsAreWrittenIntoTheLessonAndAboutShowsTheVersion()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            student.Joined();
            // The instructions go into the lesson as an RTF file of the transfer folder.
            desktop.Menu("Tools", 5);
            desktop.Focus("Add Instructions", 300, 150);
            desktop.Type("Listen and repeat.");
            desktop.Click("Save");
            Assert.True(Seat.Eventually(() => !desktop.Shows("Add Instructions") && Directory.GetFiles(Path.Combine(seat.Folder, "tmp"), "*instructions.rtf")
                .Any(f => File.ReadAllText(f).Contains("Listen and repeat."))));
            Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("TAnnotationCallType AnnotationCreated")));

            desktop.Menu("Help", 1);
            Assert.True(Seat.Eventually(() => desktop.Shows(t => t.StartsWith("Study Student ") && t.EndsWith("(1.0.0.0)"))));
        }
    }

    [Fact]
    public void SupportMenuZipsRemovesAndOpensLogsCopiesNoPackageAndExits()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        {
            string logs = Directory.CreateDirectory(Path.Combine(seat.Folder, "data", "LanguageLab", "Logs")).FullName;
            File.WriteAllText(Path.Combine(logs, "extra.log"), "extra");
            string track = Path.Combine(seat.Folder, "tmp", "StudentTrack1.wav");
            File.WriteAllText(track, "");
            using (var student = seat.Start("/UI"))
            {
                student.Joined();
                // Zipped into StudentLogs on the desktop, which is then opened: this desktop
                // has no program that opens folders and documents (Mono finds none), which the
                // code logs; so for the error log.
                desktop.SupportMenu(9);
                string zip = Path.Combine(seat.Folder, "Desktop", "StudentLogs", "StudentLogs_" + DateTime.Today.ToString("yyyyMMdd") + ".zip");
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("Starting log collect folder caused exception")));
                Assert.Contains("extra.log", File.ReadAllText(zip));
                desktop.SupportMenu(1);
                Assert.True(Seat.Eventually(() => Regex.IsMatch(seat.Log("Student_main"), "Win32Exception: .*")));
                desktop.SupportMenu(8);
                desktop.SupportMenu(7);
                Assert.True(Seat.Eventually(() => !File.Exists(Path.Combine(logs, "extra.log")) && !File.Exists(track)));
                // No package to copy: the copy fails and is logged.
                desktop.SupportMenu(6);
                Assert.True(Seat.Eventually(() => seat.Log("Student_main").Contains("CopyUpdatePackage Exception")));

                desktop.SupportMenu(11);
                Assert.True(student.Exited(60000));
            }
        }
    }

    [Fact]
    public void AStreamAddressMustBeAnMmsOne()
    {
        using (var seat = new Seat())
        using (var desktop = new Desktop())
        using (var student = seat.Start("/UI"))
        {
            student.Joined();
            desktop.Menu("File", 2);
            desktop.Focus("Open MMS Stream...", 200, 40);
            desktop.Type("http://localhost/lesson");
            desktop.Click("&OK");
            Assert.Contains("Only MMS streams are accepted", desktop.Message("Open MMS Stream...", "OK"));
            desktop.Focus("Open MMS Stream...", 200, 40);
            desktop.Key("a", true);
            desktop.Type("mms://localhost/lesson");
            desktop.Click("&OK");
            // An MMS address goes to the player, which here has no stream to open.
            string message = desktop.Message(Error);
            Assert.True(message.Contains("Error: file open."), message);
        }
    }

    /// <summary>Waits until the pop-up window (named Title) stands where Student places it after showing it: 30,30 into its window.</summary>
    static void Placed(Desktop desktop)
    {
        Point main = desktop.Where("Study Student").Location;
        Assert.True(Seat.Eventually(() => desktop.Where("Title").Location == new Point(main.X + 30, main.Y + 30)));
    }

    static string MyFiles(Seat seat) => Directory.CreateDirectory(Path.Combine(seat.Folder, "Study files")).FullName;

    /// <summary>A value of HKCU SOFTWARE\Pridelio\Study\Student\Settings as Mono's registry file holds it.</summary>
    static string UserSetting(Seat seat, string name)
    {
        string file = Path.Combine(seat.Folder, ".mono", "registry", "CurrentUser", "software", "pridelio", "study", "student", "settings", "values.xml");
        return !File.Exists(file) ? null : System.Xml.Linq.XElement.Load(file).Elements("value")
            .Where(v => (string)v.Attribute("name") == name).Select(v => v.Value).FirstOrDefault();
    }
}

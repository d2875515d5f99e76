using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NCommon;
using Pridelio.Speech;
using Xunit;

public class SpeechTests
{
    // TextToSpeech reads its sentence patterns (TTS\en-US) and its beep (880.WAV) beside the
    // program that runs it (here that would be the xunit runner) through Windows paths, which Mono
    // maps only when MONO_IOMAP is set as it starts (as start.sh does). So each job runs in a child
    // program in this folder, where the build puts those files: Speak.exe, compiled here from one
    // line, runs the method of SpeechJobs that is named.
    static readonly Lazy<string> Launcher = new Lazy<string>(() =>
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Speak.exe");
        string source = Path.ChangeExtension(exe, ".cs");
        File.WriteAllText(source, "class Speak { static void Main(string[] a) { typeof(SpeechJobs).GetMethod(a[0]).Invoke(null, null); } }");
        var mcs = Programs.Run("mcs", "-out:" + exe, "-r:" + typeof(SpeechJobs).Assembly.Location, source);
        Assert.True(mcs.ExitCode == 0, mcs.Output);
        return exe;
    });

    static void RunChild(string job, params string[] environment)
    {
        var run = Programs.Run("env", environment.Concat(new[] { "MONO_IOMAP=all", "mono", Launcher.Value, job }).ToArray());
        Assert.True(run.ExitCode == 0, run.Output);
    }

    [Fact]
    public void TextToSpeechListsVoicesAndRendersTextToAWavWithBeepAndSilence() => RunChild(nameof(SpeechJobs.RenderWithBeepAndSilence));

    [Fact]
    public void MffBuilderBuildsALessonWithBookmarksAndSubtitlesFromAText() => RunChild(nameof(SpeechJobs.BuildMff));

    // A render that fails (here: the temp folder is missing) gives no sentence; it does not end the program.
    [Fact]
    public void TextToSpeechGivesNoSentenceWhenTheTempFolderIsMissing() =>
        RunChild(nameof(SpeechJobs.RenderWithoutTempFolder), "TMPDIR=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
}

/// <summary>The child program's jobs; a failed assertion ends it with a non-zero code.</summary>
public static class SpeechJobs
{
    const string Text = "Good morning. How are you today?";

    static TextToSpeech NewTextToSpeech(bool beepAndSilence)
    {
        Voice[] voices = new DefaultVoiceProvider().GetAvailableVoices();
        Assert.NotEmpty(voices);
        return new TextToSpeech { Voice = voices[0], bBeep = beepAndSilence, bSilence = beepAndSilence };
    }

    public static void RenderWithBeepAndSilence()
    {
        Sentence plain = NewTextToSpeech(false).GetAsOneSentence(Text);
        Sentence paced = NewTextToSpeech(true).GetAsOneSentence(Text);

        Assert.Equal(Text, paced.Text);
        byte[] wav = File.ReadAllBytes(paced.FileName);
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
        Assert.InRange((wav.Length - 44) / 176.4 - paced.Duration.TotalMilliseconds, 0, 10);
        // Both have 2000 ms before and after the text and 2000 ms after each of its two sentences;
        // the paced one adds a 500 ms beep and a pause of 150 % of the spoken length per sentence.
        double spoken = plain.Duration.TotalMilliseconds - 8000;
        Assert.True(spoken > 1000, "spoken " + spoken);
        Assert.InRange(paced.Duration.TotalMilliseconds - plain.Duration.TotalMilliseconds - 1000, 1.5 * spoken - 10, 1.5 * spoken + 10);
        File.Delete(plain.FileName);
        File.Delete(paced.FileName);
    }

    public static void RenderWithoutTempFolder() => Assert.Null(NewTextToSpeech(false).GetAsOneSentence(Text));

    public static void BuildMff()
    {
        Sentence[] sentences = NewTextToSpeech(true).GetAsSeparateSentences(Text);
        string mff = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mff");
        var builder = new MffBuilder(mff, sentences);
        bool completed = false;
        builder.Completed += (sender, e) => completed = !e.Aborted;

        builder.Build();

        Assert.True(completed);
        var annotations = XDocument.Load(mff).Root.Elements("Annotation").ToList();
        File.Delete(mff);
        var audio = annotations.Single(a => (int)a.Attribute("Type") == (int)TAnnotationType.AnnotaType_Ambient);
        Assert.True(audio.Element("File").Value.Length > 1000);
        Assert.Equal(sentences.Select(s => (long)s.StartTime.TotalMilliseconds - 900),
            annotations.Where(a => (int)a.Attribute("Type") == (int)TAnnotationType.AnnotaType_Bookmark).Select(a => (long)a.Attribute("Start")));
        var subtitles = annotations.Single(a => (int)a.Attribute("Type") == (int)TAnnotationType.AnnotaType_Subtitles).Descendants("Subtitle").ToList();
        Assert.Equal(2, subtitles.Count);
        Assert.Contains("How are you today?", subtitles[1].Value);
    }
}

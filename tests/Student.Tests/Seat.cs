using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

/// <summary>
/// The student's computer for one test: HOME, the XDG folders, TMP and Mono's registry (with the
/// installer's key HKLM SOFTWARE\Pridelio\Study\Student\Settings) are folders of its own, and the
/// bus and the helper service free loopback ports. Programs started from here (./start.sh) get all
/// of it.
/// </summary>
sealed class Seat : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "Student.Tests-" + Guid.NewGuid().ToString("N"));
    readonly Dictionary<string, string> userSettings = new Dictionary<string, string>();
    readonly List<string> dataFiles = new List<string>();

    public Seat()
    {
        Directory.CreateDirectory(Path.Combine(Folder, "tmp"));
        Directory.CreateDirectory(Path.Combine(Folder, "machine", "LocalMachine", "software", "pridelio", "study", "student", "settings"));
        Environment.SetEnvironmentVariable("HOME", Folder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
        Environment.SetEnvironmentVariable("TMP", Path.Combine(Folder, "tmp"));
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "machine"));
        Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());
        Environment.SetEnvironmentVariable("STM_HELPER_PORT", BackgroundProgram.FreePort().ToString());
        Environment.SetEnvironmentVariable("ROUNDABOUT_SERVER_ADDRESS", null);
        Environment.SetEnvironmentVariable("ROUNDABOUT_FINDER_ADDRESSES", null);
        // Mono's X input method crashes on a key pressed in a message box when the display has
        // no input method (Xvfb); the keys are read without one.
        Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
    }

    /// <summary>A value of HKCU SOFTWARE\Pridelio\Study\Student\Settings, in Mono's registry files.</summary>
    public void SetUserSetting(string name, string value)
    {
        userSettings[name] = value;
        string key = Path.Combine(Folder, ".mono", "registry", "CurrentUser", "software", "pridelio", "study", "student", "settings");
        Directory.CreateDirectory(key);
        File.WriteAllText(Path.Combine(key, "values.xml"), "<values>" + string.Concat(userSettings.Select(v =>
            "<value name=\"" + v.Key + "\" type=\"string\">" + v.Value + "</value>")) + "</values>");
    }

    /// <summary>Student's data file for a start with /POSTFIX=postfix (machine-wide, as coded).</summary>
    public string DataFile(string postfix)
    {
        string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pridelio", "Study", "Student_" + postfix + ".Settings");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        dataFiles.Add(file);
        return file;
    }

    /// <summary>What Student has written so far to its day logs whose names start so.</summary>
    public string Log(string name)
    {
        string folder = Path.Combine(Folder, "data", "LanguageLab", "Logs", "System");
        return !Directory.Exists(folder) ? "" : string.Concat(Directory.GetFiles(folder, name + "*").Select(File.ReadAllText));
    }

    public Started Start(params string[] args) => new Started("Student", args);

    public Started Tutor() => new Started("Tutor", "localhost", "Corridor");

    public void Dispose()
    {
        foreach (string file in dataFiles)
            File.Delete(file);
        Directory.Delete(Folder, true);
    }

    /// <summary>A file of silence for that many seconds, 44.1 kHz 16-bit stereo PCM WAV.</summary>
    public static string Silence(string file, int seconds)
    {
        int bytes = seconds * 44100 * 4;
        using (var w = new BinaryWriter(File.Create(file)))
        {
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + bytes);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)2);
            w.Write(44100);
            w.Write(44100 * 4);
            w.Write((short)4);
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(bytes);
            w.Write(new byte[bytes]);
        }
        return file;
    }

    /// <summary>Whether the condition comes true within 20 s.</summary>
    public static bool Eventually(Func<bool> condition)
    {
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 20000; Thread.Sleep(200))
            if (condition())
                return true;
        return false;
    }
}

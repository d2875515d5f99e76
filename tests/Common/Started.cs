using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// A program started as ./start.sh NAME args (Student starts the classroom server with it), its
/// output read line by line and its input open. Disposing ends it and what it started.
/// </summary>
sealed class Started : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public Started(string name, params string[] args)
    {
        process = Process.Start(new ProcessStartInfo("bash", string.Join(" ", new[] { "start.sh", name }.Concat(args).Select(a => "'" + a + "'")))
        {
            WorkingDirectory = Programs.Root,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>Waits for the next output line that contains the text and returns it.</summary>
    public string WaitFor(string text, int timeoutMs = 30000) => Lines.WaitFor(lines, text, timeoutMs);

    /// <summary>
    /// Waits until Student has logged in and joined its classroom (the server's state manager
    /// says so) and returns its workstation id, "u;2;ID;machine".
    /// </summary>
    public int Joined() => int.Parse(WaitFor("added to classroom").Split(';')[2]);

    public void Type(string line) => process.StandardInput.WriteLine(line);

    public bool Exited(int timeoutMs) => process.WaitForExit(timeoutMs);

    public void Dispose()
    {
        Kill(process.Id);
        process.WaitForExit(10000);
    }

    /// <summary>Ends a process and, first, the processes it started (Linux /proc).</summary>
    static void Kill(int pid)
    {
        foreach (string dir in Directory.GetDirectories("/proc"))
        {
            int child;
            try
            {
                string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                if (int.TryParse(Path.GetFileName(dir), out child) && int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]) == pid)
                    Kill(child);
            }
            catch (Exception)
            {
                // gone meanwhile, or not readable: not one of ours
            }
        }
        try
        {
            Process.GetProcessById(pid).Kill();
        }
        catch (Exception)
        {
            // ended already, or between the lookup and the kill
        }
    }
}

static class Lines
{
    /// <summary>Waits for the next line that contains the text and returns it.</summary>
    public static string WaitFor(BlockingCollection<string> lines, string text, int timeoutMs = 30000)
    {
        var watch = Stopwatch.StartNew();
        string line;
        while (lines.TryTake(out line, Math.Max(0, timeoutMs - (int)watch.ElapsedMilliseconds)))
            if (line.Contains(text))
                return line;
        throw new TimeoutException("no line with \"" + text + "\"");
    }
}

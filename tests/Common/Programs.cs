using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Starts the project's programs the way a user does, through start.sh at the root.</summary>
public static class Programs
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        return dir;
    }

    /// <summary>Runs ./start.sh NAME args and returns its exit code and everything it printed.</summary>
    public static (int ExitCode, string Output) Start(string name, params string[] args)
    {
        return Run("bash", new[] { "start.sh", name }.Concat(args).ToArray());
    }

    /// <summary>Runs a command in the project's root and waits for it to end.</summary>
    public static (int ExitCode, string Output) Run(string file, params string[] args)
    {
        var psi = new ProcessStartInfo(file)
        {
            Arguments = string.Join(" ", args.Select(a => "'" + a.Replace("'", "'\\''") + "'")),
            WorkingDirectory = Root,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using (var p = Process.Start(psi))
        {
            var error = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(120000))
                throw new TimeoutException(file + " did not end");
            p.WaitForExit();
            return (p.ExitCode, output + error.Result);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// A program started through ./start.sh that keeps running (a server) until the test disposes it.
/// It inherits the test's environment; its output is read line by line.
/// </summary>
public sealed class BackgroundProgram : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public BackgroundProgram(string name, params string[] args)
    {
        var psi = new ProcessStartInfo("bash")
        {
            Arguments = string.Join(" ", new[] { "start.sh", name }.Concat(args).Select(a => "'" + a.Replace("'", "'\\''") + "'")),
            WorkingDirectory = Programs.Root,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        process = Process.Start(psi);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public bool HasExited => process.HasExited;

    /// <summary>Waits for the next output line that contains the text and returns it.</summary>
    public string WaitForLine(string text, int timeoutMs = 30000) => Lines.WaitFor(lines, text, timeoutMs);

    /// <summary>A port on the loopback address that nothing uses now, for TCP (members) and UDP (the Finder).</summary>
    public static int FreePort()
    {
        while (true)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                using (new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
                    return port;
            }
            catch (SocketException)
            {
            }
            finally
            {
                listener.Stop();
            }
        }
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit(10000);
    }
}

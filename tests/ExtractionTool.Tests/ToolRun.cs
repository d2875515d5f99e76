using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Runs ExtractionTool in this process from its entry point, with the command line that
/// "./start.sh ExtractionTool ARGS" gives it (bin/ExtractionTool.exe ARGS, which the tool reads
/// through Environment.GetCommandLineArgs), and drives it as a user does: a timer on the tool's
/// thread waits for each screen a step names and then acts on it (choices, typing, button clicks).
/// Every message box is read and answered OK. The machine is the tests' own: HKEY_CURRENT_USER and
/// the user's data folder are folders of these tests.
/// </summary>
sealed class ToolRun
{
    public static readonly string Home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ExtractionTool.Tests-" + Guid.NewGuid().ToString("N"))).FullName;

    [DllImport("__Internal")]
    static extern int mono_runtime_set_main_args(int argc, string[] argv);

    static ToolRun()
    {
        // Mono keeps HKEY_CURRENT_USER under the $HOME it read at process start; this process's
        // own registry folder is set before anything touches the registry.
        typeof(RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler").GetField("user_store", BindingFlags.Static | BindingFlags.NonPublic)
            .SetValue(null, Path.Combine(Home, "registry"));
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "machine"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, "data"));
        AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(Home, true);
    }

    readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
    public readonly List<string> Messages = new List<string>();
    Exception error;
    bool acting;

    /// <summary>When the screen on top is a T that is ready, the user acts on it (once).</summary>
    public ToolRun When<T>(Func<T, bool> ready, Action<T> act) where T : Form
    {
        steps.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && ready((T)f), f => act((T)f)));
        return this;
    }

    // Every run has the same thread: Mono's windowing hands Application.Exit to the thread that
    // first ran a window, so a run on another thread would not end.
    static readonly BlockingCollection<Action> runs = new BlockingCollection<Action>();
    static readonly Thread thread = StartThread();

    static Thread StartThread()
    {
        Thread thread = new Thread(() => { foreach (Action run in runs.GetConsumingEnumerable()) run(); });
        thread.IsBackground = true;
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return thread;
    }

    /// <summary>Runs the tool to its end and returns the messages it showed.</summary>
    public List<string> Start(params string[] args)
    {
        ManualResetEvent ended = new ManualResetEvent(false);
        mono_runtime_set_main_args(args.Length + 1, new[] { Path.Combine(Programs.Root, "bin", "ExtractionTool.exe") }.Concat(args).ToArray());
        runs.Add(() =>
        {
            Application.ThreadException += OnError;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) => Act();
                timer.Start();
                try
                {
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    error = e.InnerException;
                }
            }
            Application.ThreadException -= OnError;
            ended.Set();
        });
        if (!ended.WaitOne(120000))
            throw new TimeoutException("the tool did not end; steps left: " + steps.Count + ", messages: " + string.Join(" | ", Messages));
        if (error != null)
            throw new Exception("the tool failed", error);
        Assert(steps.Count == 0, "the tool ended before the user's steps " + steps.Count);
        return Messages;
    }

    void OnError(object sender, ThreadExceptionEventArgs e)
    {
        error = e.Exception;
        Application.Exit();
    }

    void Act()
    {
        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
        if (top == null)
            return;
        // Mono's message box keeps its text in a field; the user reads it and clicks OK.
        FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        if (text != null)
        {
            if (top.Tag == null)
            {
                top.Tag = "read";
                Messages.Add((string)text.GetValue(top));
                top.BeginInvoke(new MethodInvoker(() => top.Controls.OfType<Button>().First().PerformClick()));
            }
            return;
        }
        if (!acting && steps.Count > 0 && steps[0].Key(top))
        {
            Action<Form> act = steps[0].Value;
            steps.RemoveAt(0);
            // The action runs from the message loop, where it may open modal screens in turn.
            acting = true;
            top.BeginInvoke(new MethodInvoker(() => { acting = false; act(top); }));
        }
    }

    static void Assert(bool condition, string message)
    {
        if (!condition)
            throw new Exception(message);
    }

    /// <summary>A control of the form by its field name (MainForm's buttons are named by the obfuscator).</summary>
    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    /// <summary>A control of the form by its name.</summary>
    public static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    /// <summary>The user's own folder for the output (what the registry names as default).</summary>
    public static string Folder(string name)
    {
        return Directory.CreateDirectory(Path.Combine(Home, name + "-" + Guid.NewGuid().ToString("N"))).FullName;
    }
}

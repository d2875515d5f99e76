using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using Pridelio.ExternalApplicationUtil;
using SYNEVELCommon;
using Xunit;

public class ExtAppLinkTests
{
    // Both ends run in a child process of their own: the listening end writes its port into
    // HKEY_CURRENT_USER and the application end reads it from there, and Mono keeps that hive under
    // $HOME/.mono/registry, taking HOME once when the process starts. The child's HOME is the test's
    // own folder. csharp (Mono's C# shell) only starts the child's code, which is compiled below.
    static string[] RunChild(string call)
    {
        string home = Path.Combine(Path.GetTempPath(), "ExtAppUtil.Tests-" + Guid.NewGuid().ToString("N"));
        string dll = typeof(ExtAppLink).Assembly.Location;
        try
        {
            var run = Programs.Run("env", "HOME=" + home, "MONO_PATH=" + Path.GetDirectoryName(dll), "csharp", "-r:" + dll, "-e", call);
            Assert.True(Directory.GetFiles(home, "values.xml", SearchOption.AllDirectories).Any(), run.Output);
            return run.Output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        finally
        {
            if (Directory.Exists(home)) Directory.Delete(home, true);
        }
    }

    [Fact]
    public void AMessagePassesBothWaysOverLoopback()
    {
        Assert.Equal(new[]
        {
            "app 0 classroom/session ",
            "app 2 classroom/session to app",
            "SYNEVEL 2 classroom/session to SYNEVEL",
        }, RunChild("ExtAppLink.BothWays();"));
    }

    [Fact]
    public void DataPassedBeforeTheAppAnnouncesItselfIsQueuedAndDeliveredAfterTheAnnouncement()
    {
        Assert.Equal(new[]
        {
            "app 0 classroom/session ",
            "app 2 classroom/session early",
        }, RunChild("ExtAppLink.QueuedUntilAnnounced();"));
    }
}

/// <summary>The child's side: the SYNEVEL end and an application end of util 16 in one process.</summary>
public static class ExtAppLink
{
    const int Util = 16;
    static readonly Owner synevelOwner = new Owner("SYNEVEL"), appOwner = new Owner("app");
    static ExternalAppUtilConnection synevel, app;

    static void StartSYNEVEL()
    {
        synevel = ExternalAppUtilConnection.GetExtAppConnection(ExtUtilConnectionCommons.ConnectionType.SYNEVELConnection, synevelOwner);
        synevel.Start(Util, "classroom", "session");
    }

    // The application end connects to the port found in the registry and announces its util type;
    // the SYNEVEL end answers with a start message for each of its sessions.
    static void StartApp()
    {
        app = ExternalAppUtilConnection.GetExtAppConnection(ExtUtilConnectionCommons.ConnectionType.ExtAppConnection, appOwner);
        app.Start(Util, null, null);
        appOwner.PrintNext();
    }

    public static void BothWays()
    {
        StartSYNEVEL();
        StartApp();
        synevel.PassData(Encoding.ASCII.GetBytes("to app"), Util, "classroom", "session");
        appOwner.PrintNext();
        app.PassData(Encoding.ASCII.GetBytes("to SYNEVEL"), "classroom", "session");
        synevelOwner.PrintNext();
    }

    public static void QueuedUntilAnnounced()
    {
        StartSYNEVEL();
        synevel.PassData(Encoding.ASCII.GetBytes("early"), Util, "classroom", "session");
        StartApp();
        appOwner.PrintNext();
    }

    class Owner : IExternalAppUtilMessagingInteface
    {
        readonly string name;
        readonly BlockingCollection<string> received = new BlockingCollection<string>();

        public Owner(string name) { this.name = name; }

        // The SYNEVEL end hands on the whole serialized message, to be sent on to the classroom.
        public void ReceiveMessage(byte[] a_Data, int length, int msgid, object classroom, object destination)
        {
            byte[] payload = a_Data;
            if (name == "SYNEVEL")
                payload = ExternalApplicationUtilMessage.ParseMessage(ref a_Data).Payload;
            received.Add(string.Format("{0} {1} {2}/{3} {4}", name, msgid, classroom, destination,
                payload == null ? "" : Encoding.ASCII.GetString(payload)));
        }

        public void PrintNext()
        {
            string line;
            Console.WriteLine(received.TryTake(out line, 10000) ? line : name + " received nothing");
        }
    }
}

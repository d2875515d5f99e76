using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;
using SYNEVELCommon;
using Xunit;

/// <summary>
/// A classroom server of its own (with its state manager) on a free loopback port, found by its
/// name, and the tutor stand-in logged in as the tutor of the classroom. HKEY_LOCAL_MACHINE of
/// these programs is a folder of the tests, with the installer's Study key.
/// </summary>
sealed class Classroom : IDisposable
{
    public const string Name = "Class1";
    public readonly string Server = "Room" + Guid.NewGuid().ToString("N").Substring(0, 8);
    readonly BackgroundProgram server;
    public readonly Started Tutor;
    public readonly int TutorId;

    static bool machine;

    /// <summary>HKEY_LOCAL_MACHINE of the programs started from here, before anything reads it.</summary>
    public static void UseTestMachine()
    {
        if (machine)
            return;
        machine = true;
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "STM.Tests-" + Guid.NewGuid().ToString("N")));
        Registry.LocalMachine.CreateSubKey(SYNEVELCommonDefs.GetStudyRegistryRoot()).Close();
    }

    public Classroom()
    {
        UseTestMachine();
        Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());
        server = new BackgroundProgram("ClassroomServer", Server);
        server.WaitForLine("state manager running");
        Tutor = new Started("Tutor", Server, Name);
        TutorId = int.Parse(Tutor.WaitFor("connected as ").Substring("connected as ".Length));
        Tutor.WaitFor("joined " + Name);
    }

    public void Dispose()
    {
        Tutor.Dispose();
        server.Dispose();
    }
}

/// <summary>
/// The student's STM, created and connected as Student (019) does, joining the classroom when
/// logged in; what happens is kept as lines like the tutor's. Given the student's window, its
/// media utilities start as Student's do. One STM runs per application domain: a second student
/// runs in a domain of its own (OwnDomain).
/// </summary>
sealed class Student : IDisposable
{
    public readonly StateManager Stm = new StateManager();
    public readonly BlockingCollection<LicenseReply> Licences = new BlockingCollection<LicenseReply>();
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public Student(string server, Form window = null)
    {
        Stm.Initialize(window);
        IStateManagerEvents events = Stm.Interface.Events;
        events.eventUncombatibleVersion += () => lines.Add("refused: another STM version");
        events.eventLoginStatusChanged += status =>
        {
            lines.Add("login " + status);
            if (status == LoginStatus.LOGGED_IN)
            {
                var bag = new PropertyBag();
                bag.SetProperty("name", "Anna");
                Stm.CommonOperations.JoinClassRoom(Classroom.Name, bag);
            }
        };
        events.eventConnected += (me, reconnected) => Id = me.WsId;
        events.eventClassRoomUserChanged += (c, user, op) => lines.Add((user.WsId == Id ? "me " : "user " + user.WsId + " ") + (op == StateOperation.ADD ? "joined " : "left ") + c.Name);
        events.eventSessionUserChanged += (c, session, user, op) => lines.Add("session " + session.SessionId + " user " + user.WsId + (op == StateOperation.ADD ? " added" : " removed"));
        events.HookProperty("Tutor/Message", new STMUserPropertyChanged((c, user, path, state, op) => lines.Add("property " + user.WsId + " " + path + " = " + state.Value)));
        Stm.CommonOperations.Events.eventUserObjectReceived += (from, c, data) => lines.Add("object from " + from.WsId + ": " + data);
        Stm.CommonOperations.Events.eventLicense += reply => Licences.Add(reply);
        Stm.Interface.Connect(UserType.LCControlManager, server, "");
    }

    public int Id { get; private set; }

    public IClassRoom ClassRoom => Stm.ClassRoomListInterface.GetClassRoomInterface(Classroom.Name);

    public IUser User(int id)
    {
        IUserList users = ClassRoom.UserListInterface;
        return Enumerable.Range(0, users.Count).Select(users.GetUserInterface).Single(u => u.WsId == id);
    }

    public string WaitFor(string text) => Lines.WaitFor(lines, text);

    /// <summary>Keeps a line of what a part on this student's STM reports.</summary>
    public void Note(string line) => lines.Add(line);

    public void Dispose() => Stm.Shutdown();
}

/// <summary>An application domain of the test's own, for one more STM user; unloaded at the end.</summary>
sealed class OwnDomain : IDisposable
{
    readonly AppDomain domain;

    public OwnDomain(string name)
    {
        domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
    }

    /// <summary>A T made in the domain (a MarshalByRefObject: calls reach it there).</summary>
    public T Create<T>(params object[] args) =>
        (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName, false, 0, null, args, null, null);

    public void Dispose() => AppDomain.Unload(domain);
}

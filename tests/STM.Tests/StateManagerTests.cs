using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Pridelio.Licensing;
using Pridelio.Licensing.ServerClientCommon;
using Roundabout;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;
using Xunit;

public class StateManagerTests
{
    static StateManagerTests() => Classroom.UseTestMachine();

    [Fact]
    public void AStudentJoinsTheTutorsClassroomAndTheyShareStatesObjectsAndASession()
    {
        using (var room = new Classroom())
        using (var student = new Student(room.Server))
        {
            student.WaitFor("me joined " + Classroom.Name);
            room.Tutor.WaitFor("user " + student.Id + " joined");
            IUser tutor = student.User(room.TutorId);

            // The student's own property reaches the tutor, the tutor's (visible to all) the student.
            room.Tutor.Type("watch Answer");
            var bag = new PropertyBag { Inherit = true };
            bag.SetProperty("Answer", "42");
            student.Stm.CommonOperations.SetState(student.ClassRoom, student.User(student.Id), bag);
            room.Tutor.WaitFor("property " + student.Id + " Answer = 42");
            room.Tutor.Type("set Tutor/Message hello");
            student.WaitFor("property " + room.TutorId + " Tutor/Message = hello");

            student.Stm.CommonOperations.SendObject(student.ClassRoom, tutor, "ping");
            room.Tutor.WaitFor("object from " + student.Id + ": ping");
            room.Tutor.Type("send " + student.Id + " pong");
            student.WaitFor("object from " + room.TutorId + ": pong");

            room.Tutor.Type("session S1");
            room.Tutor.WaitFor("session S1 added");
            room.Tutor.Type("add S1 " + student.Id);
            student.WaitFor("session S1 user " + student.Id + " added");
            room.Tutor.Type("users S1");
            room.Tutor.WaitFor("session S1 users: " + student.Id);
        }
    }

    [Fact]
    public void AStudentOfAnotherStmVersionIsNotLoggedIn()
    {
        FieldInfo minor = typeof(VersionInfo).GetField("m_iMinor", BindingFlags.NonPublic | BindingFlags.Instance);
        int own = Utils.Version.Minor;
        using (var room = new Classroom())
        {
            minor.SetValue(Utils.Version, own + 1);
            try
            {
                using (var student = new Student(room.Server))
                {
                    student.WaitFor("login UNCOMBATIBLE_VERSIONS");
                    student.WaitFor("refused: another STM version");
                }
            }
            finally
            {
                minor.SetValue(Utils.Version, own);
            }
        }
    }

    [Fact]
    public void WhoLogsOutOrDropsLeavesTheClassroomAndTheLicencesLentAreFreed()
    {
        Assert.Equal(0, Programs.Start("LicenseActivation", "MAKE_TRIAL").ExitCode);
        using (var room = new Classroom())
        using (var seats = new Seats())
        {
            string swid;
            using (var student = new Student(room.Server))
            {
                student.WaitFor("me joined " + Classroom.Name);
                StateManager.CommonOperationsX.LicensesInDB();
                swid = Reply(student).AvailableSWIDs.Select(s => s.SWID).First(s => s.StartsWith("S12"));
                Lease(student, swid);
                Assert.Equal(29, seats.Free(swid, 29));

                // A logout.
                int id = student.Id;
                student.Stm.Interface.Disconnect();
                room.Tutor.WaitFor("user " + id + " left");
            }
            Assert.Equal(30, seats.Free(swid, 30));

            using (var student = new Student(room.Server))
            {
                student.WaitFor("me joined " + Classroom.Name);
                Lease(student, swid);
                Assert.Equal(29, seats.Free(swid, 29));

                // A dropped connection: the bus connection ends without a logout.
                int id = student.Id;
                Utils.Camelot.Connection.DisConnect();
                room.Tutor.WaitFor("user " + id + " left");
            }
            Assert.Equal(30, seats.Free(swid, 30));

            // The tutor's program ends without a logout; the student sees the tutor leave.
            using (var student = new Student(room.Server))
            {
                student.WaitFor("me joined " + Classroom.Name);
                room.Tutor.Dispose();
                student.WaitFor("user " + room.TutorId + " left");
            }
        }
    }

    [Fact]
    public void AHandlerThatThrowsLeavesNoEventInFlightAndARelayUserUnhookedTakesItsCallbackAlong()
    {
        using (var room = new Classroom())
        using (var student = new Student(room.Server))
        {
            student.WaitFor("me joined " + Classroom.Name);
            // A handler of a raised event and one of a queued property hook throw; the events
            // raised after them still arrive, and then none is left in flight.
            student.Stm.Interface.Events.eventSessionUserChanged += (c, session, user, op) => { throw new InvalidOperationException(); };
            student.Stm.Interface.Events.HookProperty("Tutor/Fail", new STMUserPropertyChanged((c, user, path, state, op) => { throw new InvalidOperationException(); }));
            room.Tutor.Type("set Tutor/Fail now");
            room.Tutor.Type("session S1");
            room.Tutor.WaitFor("session S1 added");
            room.Tutor.Type("add S1 " + student.Id);
            student.WaitFor("session S1 user " + student.Id + " added");
            room.Tutor.Type("set Tutor/Message after");
            student.WaitFor("property " + room.TutorId + " Tutor/Message = after");
            Utils.Events.WaitForEvents(true);
            Assert.False(Utils.Events.AllowRaise);

            // Each relay user's callback stays beside it when another user of the group unhooks.
            IUser tutor = student.User(room.TutorId), me = student.User(student.Id);
            STMItemPropertyChangedForUser toTutor = (user, c, item, path, state, op) => { }, toMe = (user, c, item, path, state, op) => { };
            Utils.Events.HookProperty(tutor, "Answer", toTutor);
            Utils.Events.HookProperty(me, "Answer", toMe);
            Assert.True(Utils.Events.UnhookAllProperties(tutor));
            RelayCustomEvent hook = Utils.Events.GetRelayPropertyEvents("Answer").Single();
            Assert.Equal(new object[] { me }, hook.Users.ToArray());
            Assert.Equal(new object[] { toMe }, hook.Events.ToArray());
            // A callback hooked for two users in a row is unhooked for both, and the group goes.
            Utils.Events.HookProperty(tutor, "Answer", toMe);
            Assert.True(Utils.Events.UnhookProperty("Answer", toMe));
            Assert.Null(Utils.Events.GetRelayPropertyEvents("Answer"));
        }
    }

    static LicenseReply Reply(Student student)
    {
        Assert.True(student.Licences.TryTake(out LicenseReply reply, 30000), "no licence reply");
        return reply;
    }

    static void Lease(Student student, string swid)
    {
        StateManager.CommonOperationsX.GetLicense(swid);
        LicenseReply lease = Reply(student);
        Assert.Equal(Tuple.Create(Command.Lease, Result.Success, swid), Tuple.Create(lease.Action, lease.Result, lease.License.ProductId));
    }

    /// <summary>A client of the licence server (the classroom server's "License" extension).</summary>
    sealed class Seats : IDisposable
    {
        readonly ConnectivityClient bus = new ConnectivityClient();
        readonly ClientExtension licences;
        readonly BlockingCollection<SwidResult> counts = new BlockingCollection<SwidResult>();

        public Seats()
        {
            var connected = new ManualResetEventSlim();
            bus.Connected += reconnected => connected.Set();
            licences = new ClientExtension(bus.GetExtensionInterface("License"));
            licences.LicenseSWIDCount += (count, tag) => counts.Add(count);
            bus.Connect("127.0.0.1");
            Assert.True(connected.Wait(10000), "not connected");
        }

        /// <summary>The free seats, once they are as expected (a seat freed is back within seconds).</summary>
        public int Free(string swid, int expected)
        {
            int free = -1;
            for (int i = 0; i < 50 && free != expected; i++, Thread.Sleep(100))
            {
                licences.QueryLicenseCount("count", swid);
                Assert.True(counts.TryTake(out SwidResult count, 10000), "no count");
                free = count.AvailableLicenseCount;
            }
            return free;
        }

        public void Dispose() => bus.Dispose();
    }
}

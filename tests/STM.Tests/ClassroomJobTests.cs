using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PhoneControl;
using RoundTableLogic;
using VocabActivity;
using Xunit;

// The classroom jobs of the parts, each between two STM users over the bus and the classroom's
// state manager: the tutor stand-in runs the parts' teacher sides (its commands table, floor,
// chat, vocab, results, poll), the test runs the student sides as Student (019) creates them.
public class ClassroomJobTests
{
    static ClassroomJobTests() => Classroom.UseTestMachine();

    [Fact]
    public void AtTheRoundTableTheStudentAsksForTheFloorIsGivenItAndGetsTheTutorsChatLine()
    {
        using (var room = new Classroom())
        using (var student = new Student(room.Server))
        {
            student.WaitFor("me joined " + Classroom.Name);
            var table = new RoundTable(student.Stm.Interface);
            table.Conferences.OnConferenceChanged += (s, e) =>
            {
                Conference c = e.Conference;
                c.OnParticipantChanged += (s2, p) => student.Note("participant " + p.Participant.User.WsId + " " + p.Participant.Role);
                c.OnParticipantAudioModeChanged += (s2, p) => student.Note("audio " + p.Participant.User.WsId + " " + p.AudioMode);
                c.OnChatMessageReceived += (s2, m) => student.Note("chat from " + m.Participant.User.WsId + ": " + m.Message);
                student.Note("table " + c.Name + (e.Added ? " opened" : " closed"));
            };
            room.Tutor.WaitFor("user " + student.Id + " joined");

            room.Tutor.Type("table Table " + student.Id);
            student.WaitFor("table Table opened");
            student.WaitFor("participant " + student.Id + " " + Roles.Participant);

            table.AskForFloor();
            room.Tutor.WaitFor("table Table user " + student.Id + " AskingForFloor");
            room.Tutor.Type("floor Table " + student.Id);
            student.WaitFor("audio " + student.Id + " " + AudioModes.Speaking);

            room.Tutor.Type("chat Table Hello");
            student.WaitFor("chat from " + room.TutorId + ": Hello");
        }
    }

    [Fact]
    public void AStudentPhonesAnotherWhoAnswersAndHangingUpEndsTheCallOnBothSides()
    {
        using (var room = new Classroom())
        using (var a = new Phone(room.Server))
        using (var domain = new OwnDomain("Student B"))
        {
            Phone b = domain.Create<Phone>(room.Server);
            try
            {
                a.WaitFor("user " + b.Id + " joined");
                a.Call(b.Id);
                a.WaitFor("phone " + PhoneState.Calling);
                b.WaitFor("phone " + PhoneState.Ringing);
                // B answers as its phone does when the tutor set it to answer by itself.
                b.WaitFor("phone " + PhoneState.InACall);
                a.WaitFor("phone " + PhoneState.InACall);

                a.HangUp();
                a.WaitFor("phone " + PhoneState.Idle);
                b.WaitFor("phone " + PhoneState.Idle);
            }
            finally
            {
                b.Dispose();
            }
        }
    }

    [Fact]
    public void TheTeachersVocabularyTestIsAnsweredAndTheResultReachesTheResultsForm()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "@title=Furniture\nchair=Stuhl,Sessel\ntable=Tisch\n");
        try
        {
            using (var room = new Classroom())
            using (var student = new Student(room.Server))
            {
                student.WaitFor("me joined " + Classroom.Name);
                new VocabStudentSide(student.Stm.Interface);
                room.Tutor.WaitFor("user " + student.Id + " joined");

                room.Tutor.Type("vocab " + file + " classroom");
                Form tester = OpenForm("TesterForm");
                tester.Invoke((MethodInvoker)delegate
                {
                    var words = (DataGridView)tester.Controls.Find("listWords", true).Single();
                    words.Rows[0].Cells[2].Value = "Sessel";
                    words.Rows[1].Cells[2].Value = "Tisch";
                    // As Done does once the student confirms.
                    tester.Close();
                });

                room.Tutor.WaitFor("object from " + student.Id);
                room.Tutor.Type("results");
                string results = room.Tutor.WaitFor("results ");
                Assert.Contains("1 of 1 students have handed in", results);
                Assert.EndsWith("| Anna 2/2 Sessel Tisch", results);
            }
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ThePollOfTheTutorOpensOnTheStudentAndTheAnswerGoesBack()
    {
        using (var room = new Classroom())
        using (var student = new Student(room.Server))
        {
            student.WaitFor("me joined " + Classroom.Name);
            new PollQuery.Client(student.Stm.Interface, new Point(0, 0));
            room.Tutor.WaitFor("user " + student.Id + " joined");

            room.Tutor.Type("watch PollQuery/ViewExists");
            room.Tutor.Type("poll classroom Capital of Italy?|Rome|Paris");
            Form view = OpenForm("frmStudentView");
            room.Tutor.WaitFor("property " + student.Id + " PollQuery/ViewExists = True");
            string question = null;
            view.Invoke((MethodInvoker)delegate
            {
                question = view.Controls["lblQuestion"].Text;
                view.Controls.OfType<RadioButton>().Single(r => (string)r.Tag == "A").Checked = true;
                Click(view.Controls.OfType<CmdButton.CmdButton>().Single(b => b.ButtonText == "Send"));
            });
            Assert.Equal("Capital of Italy?", question);
            room.Tutor.WaitFor("object from " + student.Id + ": A");
        }
    }

    /// <summary>A form of that class once a part has opened it (on the part's own thread).</summary>
    static Form OpenForm(string type)
    {
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 30000; Thread.Sleep(100))
        {
            Form form = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.GetType().Name == type);
            if (form != null)
                return form;
        }
        throw new TimeoutException("no " + type);
    }

    // A left click delivered to the control's window procedure, as the windowing system does.
    static void Click(Control c)
    {
        foreach (int msg in new[] { 0x201, 0x202 })
        {
            var m = Message.Create(c.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((5 << 16) | 5));
            c.WindowTarget.OnMessage(ref m);
        }
    }
}

/// <summary>
/// A student's phone (018 PhoneView) on the student's STM, as Student hands it the STM once in the
/// classroom; the view is not shown, so its calls run on the STM's threads. It answers a call by
/// itself (AutoAnswer, which the tutor can switch on) after the ring tone.
/// </summary>
sealed class Phone : MarshalByRefObject, IDisposable
{
    readonly Student student;
    readonly PhoneView view = new PhoneView();
    int other;

    public Phone(string server)
    {
        student = new Student(server);
        student.WaitFor("me joined " + Classroom.Name);
        view.OnCallStateChanged += (state, user) => student.Note("phone " + state);
        view.SetAudioPlaybackDevice("Stand-in Audio");
        view.SetSTMInterface(student.Stm.Interface);
        view.SetCommand(CommandType.StartExercise2);
        view.AutoAnswer = true;
    }

    public int Id => student.Id;

    public string WaitFor(string text) => student.WaitFor(text);

    public void Call(int id) => view.Call(student.User(other = id));

    public void HangUp() => view.Decline(student.User(other));

    public override object InitializeLifetimeService() => null;

    public void Dispose()
    {
        view.Dispose();
        student.Dispose();
    }
}

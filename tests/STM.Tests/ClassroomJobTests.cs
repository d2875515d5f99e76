using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PhoneControl;
using DrawControl;
using RoundTableLogic;
using ScreenTransfer;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;
using SYNEVEL.FileUtility;
using SYNEVELCommon;
using VocabActivity;
using Xunit;

// The classroom jobs of the parts, each between two STM users over the bus and the classroom's
// state manager: the tutor stand-in runs the parts' teacher sides (its commands table, floor,
// chat, vocab, results, poll) and the tutor's media utilities through the STM (sendfile, share,
// watchfolder, screen, whiteboard, board, saveboards, open, close); the test runs the student
// sides as Student (019) creates them.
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
            // B stays on the default playback device ("") that its view opens itself.
            Phone b = domain.Create<Phone>(room.Server, "");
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

    [Fact]
    public void AFileTheTutorSendsArrivesWholeItsShareIsListedFetchedAndWatchedAndAnAbortIsReported()
    {
        string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "STM.Tests-" + Guid.NewGuid().ToString("N"))).FullName;
        string mine = Directory.CreateDirectory(Path.Combine(root, "student")).FullName, tutors = Directory.CreateDirectory(Path.Combine(root, "tutor")).FullName;
        byte[] content = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
        File.WriteAllBytes(Path.Combine(tutors, "handout.bin"), content);
        File.WriteAllText(Path.Combine(tutors, "lesson.txt"), "Lesson 1");
        File.WriteAllBytes(Path.Combine(tutors, "big.bin"), new byte[50000]);
        bool abort = false;
        try
        {
            using (var room = new Classroom())
            using (var student = new Student(room.Server, new Form()))
            {
                student.WaitFor("me joined " + Classroom.Name);
                IFileEvents events = student.Stm.FileOperations.Events;
                // As Student does: a file got from a share is saved in its folder, the rest where
                // the transfer puts it (the share it was sent to); then the transfer goes on.
                events.eventFileStartReceive += e =>
                {
                    IFileTransfer transfer = e.TransferArgs.Transfer;
                    string name = Path.GetFileName(transfer.Filename);
                    transfer.eventTransferEnded += a => student.Note("received " + name + " " + transfer.Status + " " + transfer.Error);
                    if (abort)
                    {
                        transfer.MaxRate = 100;
                        transfer.eventTransferUpdated += a => { if (transfer.ProcessedBytes > 0) transfer.Abort(); };
                    }
                    if ("GetFromShare".Equals(transfer.Tag))
                        transfer.SaveTo = new FileStream(Path.Combine(mine, name), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    transfer.Continue();
                };
                events.eventShareListReceived += e => student.Note("shares " + string.Join(",", e.Shares.Select(s => s.Name)));
                events.eventFileListReceived += e => student.Note("files " + e.Path + ": " + string.Join(",", e.Files.Select(f => f.Name).OrderBy(n => n)));
                events.eventFolderUpdated += e => student.Note("updated " + e.Path);
                IFileOperations files = student.Stm.FileOperations;
                files.Share(student.ClassRoom, student.User(student.Id), mine, "Handouts", 0);
                room.Tutor.WaitFor("user " + student.Id + " joined");

                room.Tutor.Type("sendfile " + student.Id + " " + Path.Combine(tutors, "handout.bin") + " Handouts");
                student.WaitFor("received handout.bin Completed OK");
                room.Tutor.WaitFor("file sent handout.bin Completed OK");
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(mine, "handout.bin")));

                room.Tutor.Type("share " + tutors + " Lesson");
                room.Tutor.Type("watchfolder Lesson");
                IUser tutor = student.User(room.TutorId);
                files.ListShares(student.ClassRoom, tutor);
                student.WaitFor("shares Lesson");
                files.ListShareFiles(student.ClassRoom, tutor, "Lesson");
                student.WaitFor("files Lesson: big.bin,handout.bin,lesson.txt");
                files.Get(student.ClassRoom, tutor, "lesson.txt", "Lesson", "GetFromShare");
                student.WaitFor("received lesson.txt Completed OK");
                Assert.Equal("Lesson 1", File.ReadAllText(Path.Combine(mine, "lesson.txt")));
                files.ListenFolder(student.ClassRoom, tutor, "Lesson");
                // The first look at the folder (every 10 s) reports it, then each change does.
                student.WaitFor("updated Lesson");
                File.WriteAllText(Path.Combine(tutors, "new.txt"), "new");
                student.WaitFor("updated Lesson");

                abort = true;
                room.Tutor.Type("sendfile " + student.Id + " " + Path.Combine(tutors, "big.bin") + " Handouts");
                student.WaitFor("received big.bin Aborted");
                room.Tutor.WaitFor("file sent big.bin Aborted AllReceiversAborted");
            }
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void TheTutorsScreenIsShownInTheStudentsViewAndTheViewsPointerMovesTheTutors()
    {
        var known = Color.FromArgb(200, 40, 160);
        using (var window = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = known, StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(320, 240) })
        using (var viewer = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Location = new Point(700, 500), Size = new Size(400, 300) })
        using (var room = new Classroom())
        using (var student = new Student(room.Server, viewer))
        {
            var view = new ScreenView { Dock = DockStyle.Fill };
            viewer.Controls.Add(view);
            window.Show();
            viewer.Show();
            student.WaitFor("me joined " + Classroom.Name);
            // As Student does: the view for the screen of the one who starts the transfer.
            student.Stm.ScreenOperations.Events.eventRemoteControlStart += (IUser from, ref ScreenView shown) => shown = view;
            room.Tutor.WaitFor("user " + student.Id + " joined");

            room.Tutor.Type("screen " + student.Id + " control");
            // Direct3D is not available here, so the view shows the picture in its PictureBox.
            Assert.True(Pump(() => view.Controls.OfType<PictureBox>().SingleOrDefault()?.Image is Bitmap shown && Near(shown.GetPixel(260, 220), known)));

            var screen = Screen.PrimaryScreen.Bounds;
            var middle = new Point(screen.Width / 2, screen.Height / 2);
            Cursor.Position = viewer.PointToScreen(new Point(200, 150));
            Assert.True(Pump(() => Math.Abs(Cursor.Position.X - middle.X) <= 2 && Math.Abs(Cursor.Position.Y - middle.Y) <= 2));
        }
    }

    [Fact]
    public void TheWhiteboardOpensOnBothSidesALineDrawnOnOneAppearsOnTheOtherAndTheBoardIsSaved()
    {
        using (var room = new Classroom())
        using (var student = new Student(room.Server, new Form()))
        {
            student.WaitFor("me joined " + Classroom.Name);
            room.Tutor.WaitFor("user " + student.Id + " joined");
            room.Tutor.Type("session Board");
            room.Tutor.WaitFor("session Board added");
            room.Tutor.Type("add Board " + student.Id);
            room.Tutor.Type("add Board " + room.TutorId);
            room.Tutor.WaitFor("session Board user " + room.TutorId + " added");

            room.Tutor.Type("whiteboard Board");
            var board = OpenForm("FrmMain");
            room.Tutor.WaitFor("whiteboard Board open");
            // Mono's libgdiplus is not safe for text drawn on two GUI threads at once: the window
            // paints its tool bar before the next step goes on.
            Thread.Sleep(500);
            board.Invoke((MethodInvoker)delegate
            {
                board.Update();
                var canvas = board.Controls.OfType<Canvas>().Single();
                canvas.SetActiveUtil(Canvas.UtilType.Line);
                foreach (var step in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                    typeof(Control).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, step == "OnMouseDown" ? 20 : 220, step == "OnMouseDown" ? 30 : 130, 0) });
            });
            room.Tutor.Type("board");
            Assert.Equal("board GraphLine {X=20,Y=30}-{X=220,Y=130}", room.Tutor.WaitFor("board "));

            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var before = Directory.GetFiles(folder, "Whiteboard *.png");
            room.Tutor.Type("saveboards Board");
            string file = null;
            Assert.True(Pump(() => (file = Directory.GetFiles(folder, "Whiteboard *.png").Except(before).SingleOrDefault()) != null));
            try
            {
                Thread.Sleep(500);
                using (var saved = new Bitmap(file))
                    Assert.True(saved.GetPixel(120, 80).GetBrightness() < 0.2);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    [Fact]
    public void ADocumentTheTutorOpensOnTheStudentsMachineIsClosedAndDeletedByItsExitPolicy()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "STM.Tests-" + Guid.NewGuid().ToString("N"))).FullName;
        // Mono's shell execute opens a document only when it is a program itself: a script that
        // writes its pid beside itself, then waits.
        string document = Path.Combine(folder, "doc.sh");
        File.WriteAllText(document, "#!/bin/sh\necho $$ > \"$0.pid\"\nexec sleep 60\n");
        Programs.Run("chmod", "+x", document);
        try
        {
            using (var room = new Classroom())
            using (var student = new Student(room.Server, new Form()))
            {
                student.WaitFor("me joined " + Classroom.Name);
                student.Stm.FileOperations.Share(student.ClassRoom, student.User(student.Id), folder, "Docs", 0);
                room.Tutor.WaitFor("user " + student.Id + " joined");

                room.Tutor.Type("open " + student.Id + " &Docs\\doc.sh");
                Assert.True(Pump(() => File.Exists(document + ".pid") && File.ReadAllText(document + ".pid").EndsWith("\n")));
                string process = "/proc/" + File.ReadAllText(document + ".pid").Trim();
                Assert.True(Directory.Exists(process));

                room.Tutor.Type("close " + student.Id + " &Docs\\doc.sh " + SYNEVELCommonDefs.RROBJ_DOCEXITTYPE_NAME_DELETE);
                Assert.True(Pump(() => !File.Exists(document) && !Directory.Exists(process)));
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>Runs this thread's windows until the condition holds (true) or 30 s have passed.</summary>
    static bool Pump(Func<bool> done)
    {
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 30000; Thread.Sleep(20))
        {
            Application.DoEvents();
            if (done())
                return true;
        }
        return false;
    }

    static bool Near(Color a, Color b) =>
        Math.Abs(a.R - b.R) < 24 && Math.Abs(a.G - b.G) < 24 && Math.Abs(a.B - b.B) < 24;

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

    public Phone(string server, string device = "Stand-in Audio")
    {
        student = new Student(server);
        student.WaitFor("me joined " + Classroom.Name);
        view.OnCallStateChanged += (state, user) => student.Note("phone " + state);
        view.SetAudioPlaybackDevice(device);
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

using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DrawControl;
using SYNEVELCommon;
using Whiteboard;
using Xunit;

public class WhiteboardTests
{
    /// <summary>
    /// One side's whiteboard as 003 runs it: the Client's owner puts what it sends on the wire to
    /// the other side, where it is handed in order, from the wire's own thread, to that side's
    /// Client.DataReceived with the sender as user (as 003 routes a Whiteboard packet).
    /// </summary>
    class Side : IWhiteboardOwner
    {
        public readonly string Name;
        public Side Peer;
        public Client Client;
        public FrmMain Window;
        readonly BlockingCollection<Action> inbox = new BlockingCollection<Action>();

        public Side(string name)
        {
            Name = name;
            Client = new Client(this);
            new Thread(() => { foreach (var deliver in inbox.GetConsumingEnumerable()) deliver(); }) { IsBackground = true }.Start();
        }

        public int SendData(object classRoom, object to, object data, string packetClass)
        {
            if (packetClass == etUtilType.Whiteboard.ToString())
                Peer.inbox.Add(() => Peer.Client.DataReceived(classRoom, to, Name, data));
            return 0;
        }

        public int OnClosed(object classRoom, object session) => 0;

        public void Open()
        {
            Assert.Equal(0, Client.Start("Classroom", "Session"));
            Window = WaitFor(() => Application.OpenForms.OfType<FrmMain>().FirstOrDefault(f => f.Visible && f != Peer?.Window));
            // Mono's libgdiplus is not safe for text drawn on two GUI threads at once: the window
            // paints its tool bar before the next step goes on.
            Thread.Sleep(500);
            Window.Invoke(new Action(Window.Update));
        }

        public T OnWindow<T>(Func<Canvas, T> action) =>
            (T)Window.Invoke(new Func<T>(() => action(Window.Controls.OfType<Canvas>().Single())));
    }

    static T WaitFor<T>(Func<T> value) where T : class
    {
        for (int i = 0; i < 100; i++, Thread.Sleep(100))
        {
            try { var v = value(); if (v != null) return v; } catch (InvalidOperationException) { }
        }
        throw new TimeoutException();
    }

    static void Mouse(Control control, string handler, int x, int y) =>
        typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

    static object Field(GraphBase graph, string name)
    {
        var info = new SerializationInfo(graph.GetType(), new FormatterConverter());
        graph.GetObjectData(info, new StreamingContext());
        return info.GetValue(name, typeof(object));
    }

    [Fact]
    public void ALineDrawnOnOneSideAppearsOnTheOtherAndIsSavedToAFile()
    {
        var tutor = new Side("tutor");
        var student = new Side("student") { Peer = tutor };
        tutor.Peer = student;
        tutor.Open();
        student.Open();

        tutor.OnWindow(canvas =>
        {
            canvas.SetActiveUtil(Canvas.UtilType.Line);
            Mouse(canvas, "OnMouseDown", 20, 30);
            Mouse(canvas, "OnMouseMove", 220, 130);
            Mouse(canvas, "OnMouseUp", 220, 130);
            return true;
        });

        var line = WaitFor(() => student.OnWindow(canvas => canvas.GraphList.Count == 1 ? canvas.GraphList[0] : null));
        Assert.IsType<GraphLine>(line);
        Assert.Equal(new Point(20, 30), Field(line, "Start0"));
        Assert.Equal(new Point(220, 130), Field(line, "End0"));

        // The owner's Save property saves the student's board, without asking, into the documents folder.
        var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        var before = Directory.GetFiles(folder, "Whiteboard *.png");
        student.Client.SetProperty("Classroom", "Session", Client.Property.Save, false);
        var file = WaitFor(() => Directory.GetFiles(folder, "Whiteboard *.png").Except(before).SingleOrDefault());
        try
        {
            using (var saved = new Bitmap(file))
            {
                // On the line (black, smoothed) and beside it (the white board).
                Assert.True(saved.GetPixel(120, 80).GetBrightness() < 0.2);
                Assert.Equal(Color.White.ToArgb(), saved.GetPixel(120, 30).ToArgb());
            }
        }
        finally
        {
            File.Delete(file);
            student.Client.Stop();
            tutor.Client.Stop();
        }
    }
}

using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DrawControl;
using Xunit;

public class CanvasTests
{
    /// <summary>A whiteboard canvas that gets the mouse the way a control does, through OnMouseDown/Move/Up.</summary>
    class Whiteboard : Canvas
    {
        public Whiteboard()
        {
            Initialize();
            Type = OwnerType.Whiteboard;
            UndoEnabled += enabled => UndoOn = enabled;
            // The form stays open: after an undo the canvas' scroll thread posts back to it.
            var form = new Form { ClientSize = new Size(400, 300) };
            form.Controls.Add(this);
            form.Show();
        }

        public bool UndoOn;

        public void Drag(int x1, int y1, int x2, int y2)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }
    }

    /// <summary>What a shape writes when it is serialized: its coordinates, colour, width and stamp.</summary>
    static SerializationInfo Data(GraphBase graph)
    {
        var info = new SerializationInfo(graph.GetType(), new FormatterConverter());
        graph.GetObjectData(info, new StreamingContext());
        return info;
    }

    static object OverTheWire(object message)
    {
        var formatter = new BinaryFormatter();
        using (var stream = new MemoryStream())
        {
            formatter.Serialize(stream, message);
            stream.Position = 0;
            return formatter.Deserialize(stream);
        }
    }

    [Fact]
    public void DrawsALineAndARectangleThenUndoRemovesTheRectangle()
    {
        var canvas = new Whiteboard();
        canvas.SetActiveUtil(Canvas.UtilType.Line);
        canvas.Drag(10, 20, 110, 70);
        canvas.SetActiveUtil(Canvas.UtilType.Rectangle);
        canvas.Drag(150, 40, 250, 140);

        Assert.Equal(2, canvas.GraphList.Count);
        var rectangle = Data(Assert.IsType<GraphRectangle>(canvas.GraphList[0]));
        Assert.Equal(new[] { 150, 40, 100, 100 }, new[] { rectangle.GetInt32("X0"), rectangle.GetInt32("Y0"), rectangle.GetInt32("Width0"), rectangle.GetInt32("Height0") });
        var line = Data(Assert.IsType<GraphLine>(canvas.GraphList[1]));
        Assert.Equal(new Point(10, 20), line.GetValue("Start0", typeof(Point)));
        Assert.Equal(new Point(110, 70), line.GetValue("End0", typeof(Point)));
        Assert.True(canvas.UndoOn);

        canvas.Undo();

        Assert.Equal(1, canvas.GraphList.Count);
        Assert.IsType<GraphLine>(canvas.GraphList[0]);
        Assert.False(canvas.UndoOn);
    }

    [Fact]
    public void ALineDrawnOnAConnectedCanvasReachesThePeerAndItsUndoRemovesItThere()
    {
        var sender = new Whiteboard { Connected = true };
        var peer = new Whiteboard();
        sender.GraphAdded += graph => peer.Received(OverTheWire(graph));
        sender.GraphChanged += message => peer.Received(OverTheWire(message));

        sender.SetActiveUtil(Canvas.UtilType.Line);
        sender.Drag(30, 200, 180, 60);

        var sent = Data(sender.GraphList[0]);
        var received = Data(Assert.IsType<GraphLine>(peer.GraphList[0]));
        foreach (string key in new[] { "Start0", "End0", "Color0", "PenWidth0", "Id0" })
            Assert.Equal(sent.GetValue(key, typeof(object)), received.GetValue(key, typeof(object)));
        Assert.Equal(new Point(180, 60), received.GetValue("End0", typeof(Point)));

        sender.Undo();

        Assert.Equal(0, peer.GraphList.Count);
    }

    [Fact]
    public void TheSelectToolDragsALineOnlyWhenPressedOnIt()
    {
        var canvas = new Whiteboard();
        canvas.SetActiveUtil(Canvas.UtilType.Line);
        canvas.Drag(20, 20, 120, 120);
        canvas.SetActiveUtil(Canvas.UtilType.Selection);

        // 5 pixels beside the line (outside its 7-pixel band): a rubber band that misses it, the line stays.
        canvas.Drag(74, 67, 94, 57);
        Assert.Equal(new Point(20, 20), Data(canvas.GraphList[0]).GetValue("Start0", typeof(Point)));

        // 1.4 pixels beside it: the line is grabbed and moved.
        canvas.Drag(72, 70, 92, 80);
        var line = Data(canvas.GraphList[0]);
        Assert.Equal(new Point(40, 30), line.GetValue("Start0", typeof(Point)));
        Assert.Equal(new Point(140, 130), line.GetValue("End0", typeof(Point)));
    }
}

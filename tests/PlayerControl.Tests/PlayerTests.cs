using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PlayerControl;
using Xunit;

public class PlayerTests
{
    const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    // Delivers a mouse message to the control's window procedure, as the windowing system does.
    static void Mouse(Control c, int msg, int x, int y, int buttons)
    {
        var m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((y << 16) | x));
        c.WindowTarget.OnMessage(ref m);
    }

    static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true)[0];
    }

    // A player on a shown form, with the program-track marker given its knob image as Student does.
    static Player Show(Image knob)
    {
        var player = new Player();
        var form = new Form();
        form.Controls.Add(player);
        form.Show();
        player.SetControlImage(ControlType.ProgramTrackButton, knob, knob, knob, knob, null, null, null, null);
        return player;
    }

    [Fact]
    public void ButtonsRaiseThePlayerEventsAndCommandsChangeWhatItShows()
    {
        var player = Show(new Bitmap(10, 8));
        using (player.FindForm())
        {
            var events = new List<MyEventArgs>();
            var marks = new List<MyBookmarkEventArgs>();
            player.EventPlayer += (s, e) => events.Add(e);
            player.EventPlayerBookmark += (s, e) => marks.Add(e);

            var play = Find<ButtonToggleControl.ToggleButton>(player, "buttonPlay");
            play.PerformClick(false);
            play.PerformClick(false);
            Find<ButtonToggleControl.ToggleButton>(player, "buttonMarkToSpeak").PerformClick(false);
            Find<ButtonControl.Button>(player, "buttonBookmarkSet").PerformClick(false);
            Assert.Equal(new[] { ControlType.PlayBtn, ControlType.PauseBtn, ControlType.MarkToSpeakBtn }, events.Select(e => e.Control).ToArray());
            Assert.Equal(ButtonToggleControl.EventTypeButton.ToggleOn, events[2].EventButton);
            Assert.Equal(EventTypeBookmark.Set, marks.Single().Event);

            Image recording = new Bitmap(10, 8);
            player.SetCommand(CommandType.CurrentPosition, 50000L);
            player.SetText(ControlType.filename, "lesson1.mp3");
            player.SetCommand(CommandType.AddBookmark, 0, 12000L, "Intro");
            player.SetControlImage(ControlType.ProgramTrackButton, recording, recording, recording, recording, null, null, null, null);
            player.SetCommand(CommandType.Record, false);

            var marker = Find<SliderControl.SliderButton>(player, "_sbCurPosUpper");
            Assert.Equal(151, marker.GetProperty(SliderControl.PropertyGetSlider.PositionX)); // 50000 of 100000 over 303 px
            Assert.Same(recording, ((PictureBox)marker.Controls[0]).Image);
            Assert.Equal("lesson1.mp3", Find<Label>(player, "labelFileName").Text);
            var list = Find<ListBox>(player, "listBookmarks");
            Assert.Equal("Intro", list.Items[0].ToString());
            Assert.Equal(12000, player.GetPropertyLong(PropertyType.BookmarkPosition, 0));
            Assert.False(player.GetControlStatus(ControlType.RecordBtn));
            player.SetCommand(CommandType.DeleteBookmark, 0);
            Assert.Empty(list.Items);
        }
    }

    [Fact]
    public void DraggingThePositionMarkerReportsASeekAndTheStudentMarkerFollows()
    {
        var player = Show(new Bitmap(10, 8));
        using (player.FindForm())
        {
            var events = new List<MyEventArgs>();
            player.EventPlayer += (s, e) => events.Add(e);
            Control knob = Find<SliderControl.SliderButton>(player, "_sbCurPosUpper").Controls[0];
            Mouse(knob, WM_MOUSEMOVE, 5, 4, 0);
            Mouse(knob, WM_LBUTTONDOWN, 5, 4, 1);
            Mouse(knob, WM_MOUSEMOVE, 106, 4, 1);
            Mouse(knob, WM_LBUTTONUP, 106, 4, 0);

            Assert.Equal(new[] {
                (EventTypePlayer.FromToStart, ControlType.PositionSlider),
                (EventTypePlayer.FromToCursor, ControlType.PositionValue),
                (EventTypePlayer.FromToCursor, ControlType.PositionSlider),
                (EventTypePlayer.FromToEnd, ControlType.PositionSlider) }, events.Select(e => (e.Event, e.Control)));
            Assert.Equal(33333, events[3].Parameter); // 101 of 303 px
            Assert.Equal(101, Find<SliderControl.SliderButton>(player, "_CurPosLower").GetProperty(SliderControl.PropertyGetSlider.PositionX));
        }
    }
}

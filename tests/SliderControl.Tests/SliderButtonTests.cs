using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SliderControl;
using Xunit;

public class SliderButtonTests
{
    const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    // Delivers a mouse message to the control's window procedure, as the windowing system does.
    static void Mouse(Control c, int msg, int x, int y, int buttons)
    {
        var m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((y << 16) | x));
        c.WindowTarget.OnMessage(ref m);
    }

    // A horizontal slider with 200 px of travel and a 20 x 10 knob; drags the knob by dx.
    static List<MyEventArgs> Drag(int dx, out SliderButton slider)
    {
        var events = new List<MyEventArgs>();
        slider = new SliderButton();
        var form = new Form();
        form.Controls.Add(slider);
        slider.Initialize(TypeSlider.Horizontal, 10, 10, 200, 0, new Bitmap(20, 10), new Bitmap(20, 10), new Bitmap(20, 10), null);
        form.Show();
        slider.EventSlider += (s, e) => events.Add(e);
        Control knob = slider.Controls[0];
        Mouse(knob, WM_MOUSEMOVE, 5, 5, 0);
        Mouse(knob, WM_LBUTTONDOWN, 5, 5, 1);
        Mouse(knob, WM_MOUSEMOVE, 5 + dx, 5, 1);
        Mouse(knob, WM_LBUTTONUP, 5 + dx, 5, 0);
        return events;
    }

    [Fact]
    public void DraggingTheKnobMovesItAndReportsThePosition()
    {
        var events = Drag(100, out var slider);
        using (slider.FindForm())
        {
            Assert.Equal(new[] { EventTypeSlider.MouseDown, EventTypeSlider.MouseMoved, EventTypeSlider.MouseUp }, events.ConvertAll(e => e.Event).ToArray());
            Assert.Equal(50000, events[1].Persentage);
            Assert.Equal(50000, events[2].Persentage);
            Assert.Equal(100, slider.GetProperty(PropertyGetSlider.SliderLocationX));
            Assert.Equal(50000, slider.GetPropertyLong(PropertyGetSlider.SliderPositionX));
        }
    }

    [Fact]
    public void ADragPastTheEndStopsAtTheLimit()
    {
        var events = Drag(500, out var slider);
        using (slider.FindForm())
        {
            Assert.Equal(100000, events[events.Count - 1].Persentage);
            Assert.Equal(200, slider.GetProperty(PropertyGetSlider.SliderLocationX));
        }
    }
}

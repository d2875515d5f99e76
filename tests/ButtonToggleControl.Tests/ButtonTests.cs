using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ButtonToggleControl;
using Xunit;

public class ButtonTests
{
    const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    // Delivers a left-button message to the control's window procedure, as the windowing system does.
    static void Mouse(Control c, int msg, int x, int y)
    {
        var m = Message.Create(c.Handle, msg, (IntPtr)(msg == WM_LBUTTONDOWN ? 1 : 0), (IntPtr)((y << 16) | x));
        c.WindowTarget.OnMessage(ref m);
    }

    static Form Show(Control control)
    {
        var form = new Form();
        form.Controls.Add(control);
        form.Show();
        return form;
    }

    [Fact]
    public void ButtonRaisesMouseDownThenClickedAndADragOffCancelsTheClick()
    {
        var button = new ButtonControl.Button();
        using (Show(button))
        {
            button.SetImages(new Image[] { new Bitmap(40, 20), new Bitmap(40, 20), new Bitmap(40, 20), new Bitmap(40, 20) });
            var events = new List<ButtonControl.EventTypeButton>();
            button.EventButton += new ButtonControl.MyEventHandler((s, e) => events.Add(e.Event));

            Mouse(button, WM_LBUTTONDOWN, 5, 5);
            Mouse(button, WM_LBUTTONUP, 5, 5);
            Assert.Equal(new[] { ButtonControl.EventTypeButton.MouseDown, ButtonControl.EventTypeButton.LeftClick }, events.ToArray());

            events.Clear();
            Mouse(button, WM_LBUTTONDOWN, 5, 5);
            Mouse(button, WM_LBUTTONUP, 500, 5);
            Assert.Equal(new[] { ButtonControl.EventTypeButton.MouseDown }, events.ToArray());
        }
    }

    [Fact]
    public void ToggleButtonGoesDownAndUpOnClicksAndReportsEach()
    {
        var toggle = new ToggleButton();
        using (Show(toggle))
        {
            var images = new Image[8];
            for (int i = 0; i < 8; i++) images[i] = new Bitmap(40, 20);
            toggle.SetButtonImage(images);
            var events = new List<EventTypeButton>();
            toggle.EventButton += new MyEventHandler((s, e) => events.Add(e.Event));
            Control inner = toggle.Controls[0];

            Mouse(inner, WM_LBUTTONDOWN, 5, 5);
            Mouse(inner, WM_LBUTTONUP, 5, 5);
            Assert.Equal(ToggleButton.ToggleState.TOGGLE_DOWN, toggle.State);
            Mouse(inner, WM_LBUTTONDOWN, 5, 5);
            Mouse(inner, WM_LBUTTONUP, 5, 5);
            Assert.Equal(ToggleButton.ToggleState.TOGGLE_UP, toggle.State);
            Assert.Equal(new[] { EventTypeButton.CLICK_UP, EventTypeButton.CLICK_DOWN }, events.ToArray());
            Assert.Equal(EventTypeButton.ToggleOn, events[0]);
        }
    }
}

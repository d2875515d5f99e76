using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Button = CmdButton.CmdButton;

public class CmdButtonTests
{
    const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    // Delivers a left-button message to the control's window procedure, as the windowing system does.
    static void Mouse(Control c, int msg, int x, int y)
    {
        var m = Message.Create(c.Handle, msg, (IntPtr)(msg == WM_LBUTTONDOWN ? 1 : 0), (IntPtr)((y << 16) | x));
        c.WindowTarget.OnMessage(ref m);
    }

    static void Click(Control c, int upX = 5)
    {
        Mouse(c, WM_LBUTTONDOWN, 5, 5);
        Mouse(c, WM_LBUTTONUP, upX, 5);
    }

    static (Form, Button) Open(Button.ButtonClickBehaveType behaviour)
    {
        var images = new ImageList { ImageSize = new Size(75, 20) };
        for (int i = 0; i < 6; i++) images.Images.Add(new Bitmap(75, 20));
        var button = new Button { ButtonImageList = images, ButtonClickBehavior = behaviour };
        var form = new Form();
        form.Controls.Add(button);
        form.Show();
        return (form, button);
    }

    [Fact]
    public void ClickOnAPushButtonRaisesButtonMouseClickAndComesBackUp()
    {
        var (form, button) = Open(Button.ButtonClickBehaveType.QueryMouseUpToBeClicked);
        using (form)
        {
            int clicks = 0;
            button.ButtonMouseClick += sender => { clicks++; Assert.Same(button, sender); };
            Mouse(button, WM_LBUTTONDOWN, 5, 5);
            Assert.Equal(Button.ButtonStateType.ButtonDown, button.ButtonState);
            Mouse(button, WM_LBUTTONUP, 5, 5);
            Assert.Equal(1, clicks);
            Assert.Equal(Button.ButtonStateType.ButtonStateNormal, button.ButtonState);
        }
    }

    [Fact]
    public void QueryButtonStaysInUntilClickedAgainAndADragOffCancels()
    {
        var (form, button) = Open(Button.ButtonClickBehaveType.QueryPreMouseDownToBeClicked);
        using (form)
        {
            int clicks = 0;
            button.ButtonMouseClick += sender => clicks++;
            Click(button);
            Assert.Equal(Button.ButtonStateType.ButtonStateClick, button.ButtonState);
            Click(button, upX: 500);
            Assert.Equal(Button.ButtonStateType.ButtonStateClick, button.ButtonState);
            Assert.Equal(1, clicks);
            Click(button);
            Assert.Equal(Button.ButtonStateType.ButtonStateNormal, button.ButtonState);
            Assert.Equal(2, clicks);
            // Code may set the state of a query button (a push button ignores it).
            button.ButtonState = Button.ButtonStateType.ButtonStateClick;
            Assert.Equal(Button.ButtonStateType.ButtonDown, button.ButtonState);
        }
    }
}

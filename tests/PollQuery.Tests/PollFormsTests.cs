using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PollQuery;
using Xunit;
using Button = CmdButton.CmdButton;

// No StudyLocalization.resources stands beside the test runner, so the forms show their built-in
// English texts.
public class PollFormsTests
{
    static Button ButtonNamed(Control form, string text) =>
        form.Controls.OfType<Button>().Single(b => b.ButtonText == text);

    // A left click delivered to the button's window procedure, as the windowing system does.
    static void Click(Control c)
    {
        var m = Message.Create(c.Handle, 0x201, (IntPtr)1, (IntPtr)((5 << 16) | 5));
        c.WindowTarget.OnMessage(ref m);
        m = Message.Create(c.Handle, 0x202, IntPtr.Zero, (IntPtr)((5 << 16) | 5));
        c.WindowTarget.OnMessage(ref m);
    }

    [Fact]
    public void StudentViewShowsTheQuestionWithOneChoicePerAnswer()
    {
        var poll = new SortedList { { "Q", "Capital of Italy?" }, { "A", "Rome" }, { "B", "Paris" } };
        using (var form = new frmStudentView(poll, "en", new Point(40, 30)))
        {
            form.Show();
            Assert.Equal("Poll query", form.Text);
            Assert.Equal("Capital of Italy?", form.lblQuestion.Text);
            var choices = form.Controls.OfType<RadioButton>().ToList();
            Assert.Equal(new object[] { "A", "B" }, choices.Select(r => r.Tag));
            Assert.StartsWith("B ", choices[1].Text);
            Assert.EndsWith("Paris", choices[1].Text);
            Assert.False(ButtonNamed(form, "Send").Enabled);
            Assert.Equal(new Point(40, 30), form.Location);
        }
    }

    static frmTutorView OpenTutorView()
    {
        var form = new frmTutorView("en", new Point(0, 0));
        bool created = false;
        form.ViewCreated += () => created = true;
        form.Show();
        // The choice list is filled by a one-shot timer just after Load.
        for (var watch = Stopwatch.StartNew(); !created && watch.ElapsedMilliseconds < 5000; )
            Application.DoEvents();
        Assert.True(created);
        return form;
    }

    [Fact]
    public void TutorViewOpensReadyToCreateAPoll()
    {
        using (var form = OpenTutorView())
        {
            Assert.Equal("Poll query", form.Text);
            Assert.Equal("Create and Send a poll query   ", form.gbInput.Text);
            Assert.Equal(new[] { "A", "B", "C" }, form.lstChoises.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.False(ButtonNamed(form, "Create new").Enabled);
            Assert.True(ButtonNamed(form, "Send").Enabled);
            Assert.False(ButtonNamed(form, "Send correct answer").Visible);
            Assert.True(ButtonNamed(form, "Open").Visible && ButtonNamed(form, "Save").Visible);
        }
    }

    [Fact]
    public void SendingAPollHandsOnItsDataAndSwapsTheQueryButtons()
    {
        using (var form = OpenTutorView())
        {
            SortedList sent = null;
            form.PollQueryCreated += data => sent = data;
            form.txtQuestion.Text = "Capital of Italy?";
            form.lstChoises.Items[0].SubItems[1].Text = "Rome";
            form.lstChoises.Items[0].Checked = true;
            var send = ButtonNamed(form, "Send");
            Click(send);
            Assert.Equal("Capital of Italy?", sent["Q"]);
            Assert.Equal("Rome", sent["A"]);
            Assert.Equal(4, sent.Count);
            Assert.False(send.Enabled);
            Assert.True(ButtonNamed(form, "Create new").Enabled);
            Assert.True(ButtonNamed(form, "Send correct answer").Visible);
        }
    }
}

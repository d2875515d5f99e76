using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shown while the result is converted: a bar from minimum to maximum. The conversion runs on
/// another thread, which reports its progress and its end (Complete closes the dialog) from there,
/// also before the dialog is on screen.
/// </summary>
public sealed class WaitDialog : Form
{
    private readonly object sync = new object();
    private ProgressBar progressBar;
    private int progress;
    private bool shown;
    private bool completed;

    public WaitDialog(int minimum, int maximum)
    {
        InitializeComponent();
        progressBar.Minimum = minimum;
        progressBar.Maximum = maximum;
        progress = minimum;
    }

    public void SetProgress(int value)
    {
        lock (sync)
        {
            progress = value;
            if (!shown)
            {
                return;
            }
        }
        BeginInvoke(new MethodInvoker(ShowProgress));
    }

    public void Complete()
    {
        lock (sync)
        {
            completed = true;
            if (!shown)
            {
                return;
            }
        }
        BeginInvoke(new MethodInvoker(Close));
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        if (Owner != null)
        {
            Text = Owner.Text;
        }
        lock (sync)
        {
            shown = true;
            ShowProgress();
            if (completed)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
        }
    }

    private void ShowProgress()
    {
        lock (sync)
        {
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, progress));
        }
    }

    private void InitializeComponent()
    {
        progressBar = new ProgressBar();
        SuspendLayout();
        progressBar.Location = new Point(24, 24);
        progressBar.Name = "progressBar";
        progressBar.Size = new Size(546, 36);
        AutoScaleDimensions = new SizeF(192F, 192F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(594, 84);
        ControlBox = false;
        Controls.Add(progressBar);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "WaitDialog";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}

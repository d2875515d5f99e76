using System;
using System.Drawing;
using System.Windows.Forms;
using StudentLocalization;

/// <summary>
/// The progress of a CD extraction: the current track's bar (0 to 100) and the whole extraction's
/// bar (minimum to maximum, as given), with a message and a title. It closes itself when the whole
/// extraction reaches its maximum; closing it earlier (Cancel) stops the extraction. Its methods
/// are called on its own thread.
/// </summary>
public sealed class ProgressForm : Form
{
    private Label messageLabel;
    private ProgressBar itemProgressBar;
    private ProgressBar totalProgressBar;
    private Button cancelButton;
    private bool shown;
    private bool done;

    public ProgressForm(int minimum, int maximum)
    {
        InitializeComponent();
        totalProgressBar.Minimum = minimum;
        totalProgressBar.Maximum = maximum;
    }

    public void SetItemProgress(int value)
    {
        itemProgressBar.Value = Math.Max(itemProgressBar.Minimum, Math.Min(itemProgressBar.Maximum, value));
    }

    public void SetTotalProgress(int value)
    {
        totalProgressBar.Value = Math.Max(totalProgressBar.Minimum, Math.Min(totalProgressBar.Maximum, value));
        if (value >= totalProgressBar.Maximum && !done)
        {
            done = true;
            // Progress can arrive before the dialog is on screen; then it closes once it is.
            if (shown)
            {
                Close();
            }
        }
    }

    public void SetMessage(string message)
    {
        messageLabel.Text = message;
    }

    public void SetTitle(string title)
    {
        Text = title;
    }

    public void ApplyLocalization(Localization loc)
    {
        cancelButton.Text = loc.GetString("progress_cancel", cancelButton.Text);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        shown = true;
        if (done)
        {
            BeginInvoke(new MethodInvoker(Close));
        }
    }

    private void InitializeComponent()
    {
        messageLabel = new Label();
        itemProgressBar = new ProgressBar();
        totalProgressBar = new ProgressBar();
        cancelButton = new Button();
        SuspendLayout();
        messageLabel.AutoSize = true;
        messageLabel.ForeColor = Color.Black;
        messageLabel.Location = new Point(24, 18);
        messageLabel.Name = "messageLabel";
        itemProgressBar.Location = new Point(24, 60);
        itemProgressBar.Name = "itemProgressBar";
        itemProgressBar.Size = new Size(546, 36);
        totalProgressBar.Location = new Point(24, 110);
        totalProgressBar.Name = "totalProgressBar";
        totalProgressBar.Size = new Size(546, 36);
        cancelButton.BackColor = SystemColors.ButtonFace;
        cancelButton.Location = new Point(420, 164);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(150, 46);
        cancelButton.Text = "Cancel";
        cancelButton.UseVisualStyleBackColor = false;
        cancelButton.Click += (sender, e) => Close();
        AutoScaleDimensions = new SizeF(192F, 192F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        ClientSize = new Size(594, 226);
        Controls.Add(messageLabel);
        Controls.Add(itemProgressBar);
        Controls.Add(totalProgressBar);
        Controls.Add(cancelButton);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ProgressForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
        PerformLayout();
    }
}

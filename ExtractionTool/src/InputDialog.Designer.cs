using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using NCommon;

/// <summary> 
/// InputDialog class shows progress
/// </summary>
partial class InputDialog : System.Windows.Forms.Form
{
    private System.Windows.Forms.Timer _progressTimer = new System.Windows.Forms.Timer();
    private int _countdown;
    private TickHandler ev_UpdateProgress;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Label labelProgress;
    private System.Windows.Forms.Button buttonClose;
    private string _template = string.Empty;

    /// <summary> 
    /// Constructor
    /// </summary>
    public InputDialog()
    {
        InitializeComponent();
        _progressTimer.Interval = 1000;
        _progressTimer.Tick += new EventHandler(_progressTimerTick);
        _progressTimer.Start();
    }

    /// <summary> 
    /// Attach tick event handler
    /// </summary>
    public void AddTickHandler(TickHandler delegateFunction)
    {
        // Use a local variable, as the operation is not threadsafe.
        TickHandler eventListeners = ev_UpdateProgress;
        TickHandler previous;
        do
        {
            previous = eventListeners;
            TickHandler newDelegate = (TickHandler)System.Delegate.Combine(previous,
                            delegateFunction);
            eventListeners = System.Threading.Interlocked.CompareExchange<TickHandler>(ref ev_UpdateProgress, newDelegate, previous);
        }
        while (eventListeners != previous);
    }

    /// <summary> 
    /// Detach tick event handler
    /// </summary>
    public void RemoveTickHandler(TickHandler delegateFunction)
    {
        // Use a local variable, as the operation is not threadsafe.
        TickHandler eventListeners = ev_UpdateProgress;
        TickHandler previous;
        do
        {
            previous = eventListeners;
            TickHandler newDelegate = (TickHandler)System.Delegate.Remove(previous,
                          delegateFunction);
            eventListeners = System.Threading.Interlocked.CompareExchange<TickHandler>(ref ev_UpdateProgress, newDelegate, previous);
        }
        while (eventListeners != previous);
    }

    /// <summary> 
    /// Applies the localization object
    /// </summary>
    public void ApplyLocalization(StudentLocalization.Localization loc)
    {
        this.labelProgress.Text = loc.GetString("LabelMakingCD", "Making CD...");
        this.buttonClose.Text = loc.GetString("ButtonClose", "&Close");
        this.buttonCancel.Text = loc.GetString("ButtonCancel", "&Cancel");
        _template = loc.GetString("LabelEllapsed", "{0} seconds have ellapsed");
    }

    /// <summary> 
    /// Returns the number of ellapsed milliseconds
    /// </summary>
    public int GetDelayMilliseconds()
    {
        return (_countdown + 1) * 1000;
    }

    private void _progressTimerTick(object sender, System.EventArgs e)
    {
        this.labelProgress.Text = _template.Replace("{0}", _countdown.ToString());
        _countdown++;
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
        if (ev_UpdateProgress != null)
        {
            ev_UpdateProgress();
        }
    }

    private void buttonClose_Click(object sender, System.EventArgs e)
    {
        this.Close();
        this.Dispose(true);
    }

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        if (disposing)
        {
            _progressTimer.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.labelProgress = new System.Windows.Forms.Label();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonClose = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // labelProgress
        // 
        this.labelProgress.AutoSize = true;
        this.labelProgress.ForeColor = System.Drawing.Color.Black;
        this.labelProgress.Location = new System.Drawing.Point(24, 18);
        this.labelProgress.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        this.labelProgress.Name = "labelProgress";
        this.labelProgress.Size = new System.Drawing.Size(128, 25);
        this.labelProgress.TabIndex = 22;
        this.labelProgress.Text = "Making CD...";
        // 
        // buttonCancel
        // 
        this.buttonCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
        this.buttonCancel.Location = new System.Drawing.Point(226, 52);
        this.buttonCancel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new System.Drawing.Size(150, 46);
        this.buttonCancel.TabIndex = 23;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.UseVisualStyleBackColor = false;
        this.buttonCancel.Visible = false;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // buttonClose
        // 
        this.buttonClose.BackColor = System.Drawing.SystemColors.ButtonFace;
        this.buttonClose.Location = new System.Drawing.Point(388, 52);
        this.buttonClose.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.buttonClose.Name = "buttonClose";
        this.buttonClose.Size = new System.Drawing.Size(150, 46);
        this.buttonClose.TabIndex = 23;
        this.buttonClose.Text = "Close";
        this.buttonClose.UseVisualStyleBackColor = false;
        this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // InputDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(594, 108);
        this.Controls.Add(this.buttonClose);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.labelProgress);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ProgressForm";
        this.Text = "MediaConvert";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}

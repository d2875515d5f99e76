using System;
using System.Text;
using System.Windows.Forms;

partial class FilePage
{
    private StudentLocalization.Localization _localization;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label labelFormat;
    private System.Windows.Forms.RadioButton rbMP2;
    private System.Windows.Forms.RadioButton rbMP3;
    private System.Windows.Forms.RadioButton rbWAV;
    private System.Windows.Forms.RadioButton rbVorbis;
    private System.Windows.Forms.Label labelSaveTo;
    private System.Windows.Forms.Button btnChange;
    private System.Windows.Forms.Label labelFilename;
    private System.Windows.Forms.Label labelSaveToPath;
    private System.Windows.Forms.ToolTip ttMain;

    /// <summary> 
    /// Constructor
    /// </summary>
    public FilePage()
    {
        InitializeComponent();
        labelSaveToPath.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
        ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
        InitializeCaptureOptions();
    }

    /// <summary> 
    /// Sets the file path
    /// </summary>
    /// <param name="filename"></param>
    public void SetFilePath(string filename)
    {
        this.labelSaveToPath.Text = filename;
        if (!this.labelSaveToPath.Text.EndsWith("\\"))
        {
            this.labelSaveToPath.Text += "\\";
        }
        this.labelSaveToPath.Text += "audio";
        ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
    }

    /// <summary> 
    /// Enables or disables the Vorbis option
    /// </summary>
    /// <param name="enabled"></param>
    public void SetPdfEnabled(bool enabled)
    {
        this.rbVorbis.Enabled = enabled;
    }

    /// <summary> 
    /// Gets whether the Vorbis option is enabled
    /// </summary>
    public bool IsPdfEnabled()
    {
        return this.rbVorbis.Enabled;
    }

    /// <summary> 
    /// Gets the file path
    /// </summary>
    public string GetFilePath()
    {
        return this.labelSaveToPath.Text;
    }

    /// <summary> 
    /// Gets the selected format
    /// </summary>
    public ConversionMode GetSelectedFormat()
    {
        if (this.rbMP2.Checked)
        {
            return ConversionMode.MP2;
        }
        else if (this.rbVorbis.Checked)
        {
            return ConversionMode.OGG;
        }
        else if (this.rbMP3.Checked)
        {
            return ConversionMode.MP3;
        }
        else if (this.rbWAV.Checked)
        {
            return ConversionMode.WAV;
        }
        return ConversionMode.None;
    }

    /// <summary> 
    /// Sets the localization object
    /// </summary>
    public void ApplyLocalization(StudentLocalization.Localization loc)
    {
        _localization = loc;
        this.labelFormat.Text = _localization.GetString("LabelFileFormat", "File &format:");
        this.labelSaveTo.Text = _localization.GetString("LabelSaveTo", "Save to:");
        this.labelFilename.Text = _localization.GetString("LabelFilename", "Filename:");
        this.btnChange.Text = _localization.GetString("ButtonChange", "&Change...");
        this.groupBox1.Text = _localization.GetString("GroupBoxDestination", "Destination");
    }

    /// <summary> 
    /// Used to change the location of the output file
    /// </summary>
    private void btnChange_Click(object sender, System.EventArgs e)
    {
        SaveFileDialog sfd = new SaveFileDialog();
        sfd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        System.IO.FileInfo fi = new System.IO.FileInfo(labelSaveToPath.Text);
        sfd.FileName = fi.Name;
        if (this.rbMP2.Checked)
        {
            sfd.Filter = "MPEG Layer 2 audio (*.mp2)|*.mp2";
        }
        else if (this.rbVorbis.Checked)
        {
            sfd.Filter ="Ogg Vorbis audio (*.ogg)|*.ogg";
        }
        else if (this.rbWAV.Checked)
        {
            sfd.Filter ="WAV audio (*.wav)|*.wav";
        }
        else if (this.rbMP3.Checked)
        {
            sfd.Filter ="MPEG Layer 3 audio (*.mp3)|*.mp3";
        }
        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
            this.labelSaveToPath.Text = sfd.FileName;
            ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
            DefaultLocation.Save(System.IO.Path.GetDirectoryName(sfd.FileName));
        }
        else
        {
            return;
        }
    }

    /// <summary> 
    /// Change the file extension on MP2
    /// </summary>
    private void rbMP2_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this.rbMP2.Checked)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(labelSaveToPath.Text);
            this.labelSaveToPath.Text = fi.DirectoryName + "\\" + System.IO.Path.GetFileNameWithoutExtension(fi.Name) + ".mp2";
            ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
        }
    }

    /// <summary> 
    /// Change the file extension on OGG Vorbis
    /// </summary>
    private void rbVorbis_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this.rbVorbis.Checked)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(labelSaveToPath.Text);
            this.labelSaveToPath.Text = fi.DirectoryName + "\\" + System.IO.Path.GetFileNameWithoutExtension(fi.Name) + ".ogg";
            ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
        }
    }

    /// <summary> 
    /// Change the file extension on WAV
    /// </summary>
    private void rbWAV_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this.rbWAV.Checked)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(labelSaveToPath.Text);
            this.labelSaveToPath.Text = fi.DirectoryName + "\\" + System.IO.Path.GetFileNameWithoutExtension(fi.Name) + ".wav";
            ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
        }
    }

    /// <summary> 
    /// Change the file extension on MP3
    /// </summary>
    private void rbMP3_CheckedChanged(object sender, System.EventArgs e)
    {
        if (this.rbMP3.Checked)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(labelSaveToPath.Text);
            this.labelSaveToPath.Text = fi.DirectoryName + "\\" + System.IO.Path.GetFileNameWithoutExtension(fi.Name) + ".mp3";
            ttMain.SetToolTip(this.labelSaveToPath, labelSaveToPath.Text);
        }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilePage));
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.labelFormat = new System.Windows.Forms.Label();
        this.rbVorbis = new System.Windows.Forms.RadioButton();
        this.rbMP3 = new System.Windows.Forms.RadioButton();
        this.rbWAV = new System.Windows.Forms.RadioButton();
        this.rbMP2 = new System.Windows.Forms.RadioButton();
        this.labelSaveTo = new System.Windows.Forms.Label();
        this.btnChange = new System.Windows.Forms.Button();
        this.labelSaveToPath = new System.Windows.Forms.Label();
        this.labelFilename = new System.Windows.Forms.Label();
        this.ttMain = new System.Windows.Forms.ToolTip(this.components);
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.BackColor = System.Drawing.Color.Transparent;
        this.groupBox1.Controls.Add(this.labelFormat);
        this.groupBox1.Controls.Add(this.rbVorbis);
        this.groupBox1.Controls.Add(this.rbMP3);
        this.groupBox1.Controls.Add(this.rbWAV);
        this.groupBox1.Controls.Add(this.rbMP2);
        this.groupBox1.Controls.Add(this.labelSaveTo);
        this.groupBox1.Controls.Add(this.btnChange);
        this.groupBox1.Controls.Add(this.labelSaveToPath);
        this.groupBox1.Controls.Add(this.labelFilename);
        this.groupBox1.ForeColor = System.Drawing.Color.Black;
        this.groupBox1.Location = new System.Drawing.Point(6, 6);
        this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.groupBox1.Size = new System.Drawing.Size(654, 550);
        this.groupBox1.TabIndex = 13;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Destination";
        // 
        // labelFormat
        // 
        this.labelFormat.AutoSize = true;
        this.labelFormat.BackColor = System.Drawing.Color.Transparent;
        this.labelFormat.ForeColor = System.Drawing.Color.Black;
        this.labelFormat.Location = new System.Drawing.Point(14, 32);
        this.labelFormat.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        this.labelFormat.Name = "labelFormat";
        this.labelFormat.Size = new System.Drawing.Size(537, 100);
        this.labelFormat.TabIndex = 14;
        this.labelFormat.Text = resources.GetString(StringLookup.ha(767435013));
        // 
        // rbVorbis
        // 
        this.rbVorbis.AutoSize = true;
        this.rbVorbis.BackColor = System.Drawing.Color.Transparent;
        this.rbVorbis.ForeColor = System.Drawing.Color.Black;
        this.rbVorbis.Location = new System.Drawing.Point(20, 348);
        this.rbVorbis.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.rbVorbis.Name = "rbVorbis";
        this.rbVorbis.Size = new System.Drawing.Size(87, 29);
        this.rbVorbis.TabIndex = 13;
        this.rbVorbis.Text = "Vorbis";
        this.rbVorbis.UseVisualStyleBackColor = false;
        this.rbVorbis.CheckedChanged += new System.EventHandler(this.rbVorbis_CheckedChanged);
        // 
        // rbMP3
        // 
        this.rbMP3.AutoSize = true;
        this.rbMP3.BackColor = System.Drawing.Color.Transparent;
        this.rbMP3.ForeColor = System.Drawing.Color.Black;
        this.rbMP3.Location = new System.Drawing.Point(20, 302);
        this.rbMP3.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.rbMP3.Name = "rbMP3";
        this.rbMP3.Size = new System.Drawing.Size(95, 29);
        this.rbMP3.TabIndex = 12;
        this.rbMP3.Text = "MP&3";
        this.rbMP3.UseVisualStyleBackColor = false;
        this.rbMP3.CheckedChanged += new System.EventHandler(this.rbMP3_CheckedChanged);
        // 
        // rbWAV
        // 
        this.rbWAV.AutoSize = true;
        this.rbWAV.BackColor = System.Drawing.Color.Transparent;
        this.rbWAV.ForeColor = System.Drawing.Color.Black;
        this.rbWAV.Location = new System.Drawing.Point(20, 256);
        this.rbWAV.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.rbWAV.Name = "rbWAV";
        this.rbWAV.Size = new System.Drawing.Size(91, 29);
        this.rbWAV.TabIndex = 11;
        this.rbWAV.Text = "WA&V";
        this.rbWAV.UseVisualStyleBackColor = false;
        this.rbWAV.CheckedChanged += new System.EventHandler(this.rbWAV_CheckedChanged);
        // 
        // rbMP2
        // 
        this.rbMP2.AutoSize = true;
        this.rbMP2.BackColor = System.Drawing.Color.Transparent;
        this.rbMP2.Checked = true;
        this.rbMP2.ForeColor = System.Drawing.Color.Black;
        this.rbMP2.Location = new System.Drawing.Point(20, 210);
        this.rbMP2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.rbMP2.Name = "rbMP2";
        this.rbMP2.Size = new System.Drawing.Size(87, 29);
        this.rbMP2.TabIndex = 4;
        this.rbMP2.TabStop = true;
        this.rbMP2.Text = "MP&2";
        this.rbMP2.UseVisualStyleBackColor = false;
        this.rbMP2.CheckedChanged += new System.EventHandler(this.rbMP2_CheckedChanged);
        // 
        // labelSaveTo
        // 
        this.labelSaveTo.AutoSize = true;
        this.labelSaveTo.ForeColor = System.Drawing.Color.Black;
        this.labelSaveTo.Location = new System.Drawing.Point(12, 178);
        this.labelSaveTo.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        this.labelSaveTo.Name = "label2";
        this.labelSaveTo.Size = new System.Drawing.Size(127, 25);
        this.labelSaveTo.TabIndex = 4;
        this.labelSaveTo.Text = "Save to:";
        // 
        // btnChange
        // 
        this.btnChange.BackColor = System.Drawing.SystemColors.ButtonFace;
        this.btnChange.ForeColor = System.Drawing.Color.Black;
        this.btnChange.Location = new System.Drawing.Point(20, 480);
        this.btnChange.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.btnChange.Name = "btnChange";
        this.btnChange.Size = new System.Drawing.Size(162, 48);
        this.btnChange.TabIndex = 10;
        this.btnChange.Text = "&Change...";
        this.btnChange.UseVisualStyleBackColor = false;
        this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
        // 
        // labelSaveToPath
        // 
        this.labelSaveToPath.AutoSize = true;
        this.labelSaveToPath.BackColor = System.Drawing.Color.Transparent;
        this.labelSaveToPath.ForeColor = System.Drawing.Color.Black;
        this.labelSaveToPath.Location = new System.Drawing.Point(14, 448);
        this.labelSaveToPath.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        this.labelSaveToPath.Name = "labelSaveToPath";
        this.labelSaveToPath.Size = new System.Drawing.Size(219, 25);
        this.labelSaveToPath.TabIndex = 9;
        this.labelSaveToPath.Text = "CDRip (default audio)";
        // 
        // labelFilename
        // 
        this.labelFilename.AutoSize = true;
        this.labelFilename.ForeColor = System.Drawing.Color.Black;
        this.labelFilename.Location = new System.Drawing.Point(14, 422);
        this.labelFilename.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        this.labelFilename.Name = "labelFilename";
        this.labelFilename.Size = new System.Drawing.Size(115, 25);
        this.labelFilename.TabIndex = 9;
        this.labelFilename.Text = "Filename:";
        // 
        // FilePage
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this.groupBox1);
        this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
        this.Name = "ExtractionCtrl";
        this.Size = new System.Drawing.Size(674, 564);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}

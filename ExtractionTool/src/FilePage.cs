using System;
using System.IO;
using System.Windows.Forms;

/// <summary> 
/// Page for choosing the output format and the destination file.
/// </summary>
public sealed partial class FilePage : System.Windows.Forms.UserControl
{
    // The formats this version converts a capture to beside WAV and MP3; MP2 and Vorbis are not
    // among them and stay hidden.
    private RadioButton rbAAC;
    private RadioButton rbContainer;
    private CheckBox chkMp3Audio;
    private bool _cryptResult;

    /// <summary>
    /// Adds the AAC and container formats and makes the default file a WAV named audio in the
    /// Documents folder.
    /// </summary>
    private void InitializeCaptureOptions()
    {
        rbAAC = new RadioButton();
        rbAAC.AutoSize = true;
        rbAAC.BackColor = System.Drawing.Color.Transparent;
        rbAAC.ForeColor = System.Drawing.Color.Black;
        rbAAC.Location = rbMP2.Location;
        rbAAC.Margin = rbMP2.Margin;
        rbAAC.Name = "rbAAC";
        rbAAC.Text = "AA&C";
        rbAAC.CheckedChanged += (sender, e) => { if (rbAAC.Checked) ChangeExtension(".aac"); };
        rbContainer = new RadioButton();
        rbContainer.AutoSize = true;
        rbContainer.BackColor = System.Drawing.Color.Transparent;
        rbContainer.ForeColor = System.Drawing.Color.Black;
        rbContainer.Location = rbVorbis.Location;
        rbContainer.Margin = rbVorbis.Margin;
        rbContainer.Name = "rbContainer";
        rbContainer.Text = "C&ontainer";
        rbContainer.CheckedChanged += (sender, e) =>
        {
            chkMp3Audio.Enabled = rbContainer.Checked;
            if (rbContainer.Checked) ChangeExtension(".cmca");
        };
        chkMp3Audio = new CheckBox();
        chkMp3Audio.AutoSize = true;
        chkMp3Audio.ForeColor = System.Drawing.Color.Black;
        chkMp3Audio.Location = new System.Drawing.Point(rbVorbis.Left + 220, rbVorbis.Top);
        chkMp3Audio.Margin = rbVorbis.Margin;
        chkMp3Audio.Name = "chkMp3Audio";
        chkMp3Audio.Text = "MP3 audio";
        chkMp3Audio.Enabled = false;
        groupBox1.Controls.Add(rbAAC);
        groupBox1.Controls.Add(rbContainer);
        groupBox1.Controls.Add(chkMp3Audio);
        rbMP2.Visible = false;
        rbVorbis.Visible = false;
        rbWAV.Checked = true;
        SetOutputDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
    }

    private void ChangeExtension(string extension)
    {
        labelSaveToPath.Text = Path.ChangeExtension(labelSaveToPath.Text, extension);
        ttMain.SetToolTip(labelSaveToPath, labelSaveToPath.Text);
    }

    /// <summary>
    /// The file the capture is saved to (for a container, its transcript).
    /// </summary>
    public string GetFileName()
    {
        return labelSaveToPath.Text;
    }

    public ConversionMode GetConversionMode()
    {
        if (rbAAC.Checked)
        {
            return ConversionMode.rawaac;
        }
        if (rbContainer.Checked)
        {
            return ConversionMode.mp4;
        }
        return GetSelectedFormat();
    }

    /// <summary>
    /// Whether a container holds MP3 audio; else it holds AAC.
    /// </summary>
    public bool IsMp3Audio()
    {
        return chkMp3Audio.Checked;
    }

    /// <summary>
    /// Saves to the file named audio in the folder, with the extension of the chosen format.
    /// </summary>
    public void SetOutputDirectory(string directory)
    {
        SetFilePath(directory);
        switch (GetConversionMode())
        {
            case ConversionMode.rawmp3: ChangeExtension(".mp3"); break;
            case ConversionMode.rawaac: ChangeExtension(".aac"); break;
            case ConversionMode.mp4: ChangeExtension(".cmca"); break;
            default: ChangeExtension(".wav"); break;
        }
    }

    /// <summary>
    /// Set when the tool is started with --crypt-result. The encryption of the result is not in
    /// the commit; the setting is kept.
    /// </summary>
    public void SetCryptResult(bool crypt)
    {
        _cryptResult = crypt;
    }
}

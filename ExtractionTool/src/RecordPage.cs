using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using StudentLocalization;

/// <summary>
/// The track page of a CD extraction: the tracks of the disc in the chosen drive, whether they go
/// into one file each or into one file together, what they are converted to, the files' base name
/// and the output folder. MainForm reads it from its extraction and conversion threads too, so each
/// getter reads the controls on the page's own thread.
/// </summary>
public sealed class RecordPage : UserControl
{
    private GroupBox tracksGroupBox;
    private Label driveLabel;
    private ListView trackListView;
    private ColumnHeader trackColumn;
    private ColumnHeader lengthColumn;
    private GroupBox filesGroupBox;
    private RadioButton perTrackRadioButton;
    private RadioButton singleFileRadioButton;
    private GroupBox formatGroupBox;
    private RadioButton wavRadioButton;
    private RadioButton mp3RadioButton;
    private RadioButton aacRadioButton;
    private RadioButton containerRadioButton;
    private CheckBox mp3AudioCheckBox;
    private CheckBox trackMarksCheckBox;
    private Label baseNameLabel;
    private TextBox baseNameTextBox;
    private Label folderLabel;
    private TextBox folderTextBox;
    private Button changeButton;

    private HashSet<Int32> dataTracks = new HashSet<Int32>();
    private string driveText = "Drive {0}:";
    private string trackText = "Track {0}";
    private bool cryptResult;

    public RecordPage()
    {
        InitializeComponent();
        folderTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        // From here on the folder the user sets is the default of the next start.
        folderTextBox.TextChanged += (sender, e) => DefaultLocation.Save(folderTextBox.Text);
    }

    /// <summary>
    /// Lists the tracks of the disc in the drive; the audio tracks are all selected.
    /// </summary>
    public void LoadItems(int driveNumber, char driveLetter)
    {
        driveLabel.Text = string.Format(driveText, driveLetter);
        trackListView.Items.Clear();
        dataTracks.Clear();
        if (!CdRipper.RIP_Open(driveLetter))
        {
            return;
        }
        for (int i = 0; i < CdRipper.RIP_GetTrackCount(); i++)
        {
            int seconds = CdRipper.RIP_GetTrackTime(i);
            ListViewItem item = new ListViewItem(string.Format(trackText, i + 1));
            item.SubItems.Add(string.Format("{0}:{1:00}", seconds / 60, seconds % 60));
            item.Tag = i;
            if (CdRipper.RIP_IsAudioTrack(i))
            {
                item.Checked = true;
            }
            else
            {
                dataTracks.Add(i);
                item.ForeColor = SystemColors.GrayText;
            }
            trackListView.Items.Add(item);
        }
        CdRipper.RIP_Close();
    }

    /// <summary>
    /// The numbers (from 0) of the selected tracks, in disc order.
    /// </summary>
    public List<Int32> GetSelectedItems()
    {
        return OnPageThread(() =>
        {
            List<Int32> tracks = new List<Int32>();
            foreach (ListViewItem item in trackListView.CheckedItems)
            {
                tracks.Add((Int32)item.Tag);
            }
            tracks.Sort();
            return tracks;
        });
    }

    public bool IsSingleFile()
    {
        return OnPageThread(() => singleFileRadioButton.Checked);
    }

    public ConversionMode GetConversionMode()
    {
        return OnPageThread(() =>
        {
            if (mp3RadioButton.Checked) return ConversionMode.rawmp3;
            if (aacRadioButton.Checked) return ConversionMode.rawaac;
            if (containerRadioButton.Checked) return ConversionMode.mp4;
            return ConversionMode.wav;
        });
    }

    /// <summary>
    /// Whether a container holds MP3 audio; else it holds AAC.
    /// </summary>
    public bool IsMp3Audio()
    {
        return OnPageThread(() => mp3AudioCheckBox.Checked);
    }

    /// <summary>
    /// Whether a container gets a bookmark where each track starts.
    /// </summary>
    public bool HasTrackMarks()
    {
        return OnPageThread(() => trackMarksCheckBox.Checked);
    }

    public string GetBaseName()
    {
        return OnPageThread(() => baseNameTextBox.Text);
    }

    /// <summary>
    /// The output folder, ending in a separator: the callers append the file names.
    /// </summary>
    public string GetOutputDirectory()
    {
        return OnPageThread(() =>
        {
            string dir = folderTextBox.Text;
            return dir.EndsWith("/") || dir.EndsWith("\\") ? dir : dir + Path.DirectorySeparatorChar;
        });
    }

    public void SetOutputDirectory(string dir)
    {
        folderTextBox.Text = dir;
    }

    /// <summary>
    /// Set when the tool is started with --crypt-result. The encryption of the result is not in
    /// the commit; the setting is kept.
    /// </summary>
    public void SetCryptResult(bool crypt)
    {
        cryptResult = crypt;
    }

    public void ApplyLocalization(Localization loc)
    {
        tracksGroupBox.Text = loc.GetString("record_tracks", "Tracks");
        driveText = loc.GetString("record_drive", driveText);
        trackText = loc.GetString("record_track", trackText);
        trackColumn.Text = loc.GetString("record_track_column", "Track");
        lengthColumn.Text = loc.GetString("record_length_column", "Length");
        filesGroupBox.Text = loc.GetString("record_files", "Files");
        perTrackRadioButton.Text = loc.GetString("record_file_per_track", "One file per track");
        singleFileRadioButton.Text = loc.GetString("record_single_file", "All tracks in one file");
        formatGroupBox.Text = loc.GetString("record_format", "Format");
        containerRadioButton.Text = loc.GetString("record_container", "Container");
        mp3AudioCheckBox.Text = loc.GetString("record_container_mp3", "MP3 audio");
        trackMarksCheckBox.Text = loc.GetString("record_container_marks", "Track bookmarks");
        baseNameLabel.Text = loc.GetString("record_base_name", "File name:");
        folderLabel.Text = loc.GetString("record_save_to", "Save to:");
        changeButton.Text = loc.GetString("record_change", "&Change...");
    }

    private T OnPageThread<T>(Func<T> read)
    {
        return InvokeRequired ? (T)Invoke(read) : read();
    }

    /// <summary>
    /// A container is made from the one file of all tracks, so it takes a single file.
    /// </summary>
    private void OnFormatChanged(object sender, EventArgs e)
    {
        bool container = containerRadioButton.Checked;
        if (container)
        {
            singleFileRadioButton.Checked = true;
        }
        perTrackRadioButton.Enabled = !container;
        mp3AudioCheckBox.Enabled = container;
        trackMarksCheckBox.Enabled = container;
    }

    /// <summary>
    /// A data track cannot be extracted, so it cannot be selected.
    /// </summary>
    private void OnTrackCheck(object sender, ItemCheckEventArgs e)
    {
        if (e.NewValue == CheckState.Checked && dataTracks.Contains((Int32)trackListView.Items[e.Index].Tag))
        {
            e.NewValue = CheckState.Unchecked;
        }
    }

    private void OnChangeClick(object sender, EventArgs e)
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
            dialog.SelectedPath = folderTextBox.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                folderTextBox.Text = dialog.SelectedPath;
            }
        }
    }

    private void InitializeComponent()
    {
        tracksGroupBox = new GroupBox();
        driveLabel = new Label();
        trackListView = new ListView();
        trackColumn = new ColumnHeader();
        lengthColumn = new ColumnHeader();
        filesGroupBox = new GroupBox();
        perTrackRadioButton = new RadioButton();
        singleFileRadioButton = new RadioButton();
        formatGroupBox = new GroupBox();
        wavRadioButton = new RadioButton();
        mp3RadioButton = new RadioButton();
        aacRadioButton = new RadioButton();
        containerRadioButton = new RadioButton();
        mp3AudioCheckBox = new CheckBox();
        trackMarksCheckBox = new CheckBox();
        baseNameLabel = new Label();
        baseNameTextBox = new TextBox();
        folderLabel = new Label();
        folderTextBox = new TextBox();
        changeButton = new Button();
        tracksGroupBox.SuspendLayout();
        filesGroupBox.SuspendLayout();
        formatGroupBox.SuspendLayout();
        SuspendLayout();
        tracksGroupBox.ForeColor = Color.Black;
        tracksGroupBox.Location = new Point(6, 6);
        tracksGroupBox.Size = new Size(650, 230);
        tracksGroupBox.Text = "Tracks";
        tracksGroupBox.Controls.Add(driveLabel);
        tracksGroupBox.Controls.Add(trackListView);
        driveLabel.AutoSize = true;
        driveLabel.Location = new Point(12, 34);
        trackColumn.Text = "Track";
        trackColumn.Width = 180;
        lengthColumn.Text = "Length";
        lengthColumn.Width = 90;
        trackListView.CheckBoxes = true;
        trackListView.Columns.AddRange(new ColumnHeader[] { trackColumn, lengthColumn });
        trackListView.FullRowSelect = true;
        trackListView.Location = new Point(12, 64);
        trackListView.Name = "trackListView";
        trackListView.Size = new Size(626, 154);
        trackListView.View = View.Details;
        trackListView.ItemCheck += OnTrackCheck;
        filesGroupBox.ForeColor = Color.Black;
        filesGroupBox.Location = new Point(6, 242);
        filesGroupBox.Size = new Size(318, 140);
        filesGroupBox.Text = "Files";
        filesGroupBox.Controls.Add(perTrackRadioButton);
        filesGroupBox.Controls.Add(singleFileRadioButton);
        perTrackRadioButton.AutoSize = true;
        perTrackRadioButton.Checked = true;
        perTrackRadioButton.Location = new Point(12, 40);
        perTrackRadioButton.Name = "perTrackRadioButton";
        perTrackRadioButton.Text = "One file per track";
        singleFileRadioButton.AutoSize = true;
        singleFileRadioButton.Location = new Point(12, 88);
        singleFileRadioButton.Name = "singleFileRadioButton";
        singleFileRadioButton.Text = "All tracks in one file";
        formatGroupBox.ForeColor = Color.Black;
        formatGroupBox.Location = new Point(332, 242);
        formatGroupBox.Size = new Size(324, 290);
        formatGroupBox.Text = "Format";
        formatGroupBox.Controls.Add(wavRadioButton);
        formatGroupBox.Controls.Add(mp3RadioButton);
        formatGroupBox.Controls.Add(aacRadioButton);
        formatGroupBox.Controls.Add(containerRadioButton);
        formatGroupBox.Controls.Add(mp3AudioCheckBox);
        formatGroupBox.Controls.Add(trackMarksCheckBox);
        wavRadioButton.AutoSize = true;
        wavRadioButton.Checked = true;
        wavRadioButton.Location = new Point(12, 36);
        wavRadioButton.Name = "wavRadioButton";
        wavRadioButton.Text = "WAV";
        mp3RadioButton.AutoSize = true;
        mp3RadioButton.Location = new Point(12, 76);
        mp3RadioButton.Name = "mp3RadioButton";
        mp3RadioButton.Text = "MP3";
        aacRadioButton.AutoSize = true;
        aacRadioButton.Location = new Point(12, 116);
        aacRadioButton.Name = "aacRadioButton";
        aacRadioButton.Text = "AAC";
        containerRadioButton.AutoSize = true;
        containerRadioButton.Location = new Point(12, 156);
        containerRadioButton.Name = "containerRadioButton";
        containerRadioButton.Text = "Container";
        containerRadioButton.CheckedChanged += OnFormatChanged;
        mp3AudioCheckBox.AutoSize = true;
        mp3AudioCheckBox.Enabled = false;
        mp3AudioCheckBox.Location = new Point(48, 196);
        mp3AudioCheckBox.Name = "mp3AudioCheckBox";
        mp3AudioCheckBox.Text = "MP3 audio";
        trackMarksCheckBox.AutoSize = true;
        trackMarksCheckBox.Checked = true;
        trackMarksCheckBox.Enabled = false;
        trackMarksCheckBox.Location = new Point(48, 240);
        trackMarksCheckBox.Name = "trackMarksCheckBox";
        trackMarksCheckBox.Text = "Track bookmarks";
        baseNameLabel.AutoSize = true;
        baseNameLabel.Location = new Point(18, 396);
        baseNameLabel.Text = "File name:";
        baseNameTextBox.Location = new Point(18, 428);
        baseNameTextBox.Name = "baseNameTextBox";
        baseNameTextBox.Size = new Size(300, 31);
        baseNameTextBox.Text = "Track";
        folderLabel.AutoSize = true;
        folderLabel.Location = new Point(18, 544);
        folderLabel.Text = "Save to:";
        folderTextBox.Location = new Point(18, 576);
        folderTextBox.Name = "folderTextBox";
        folderTextBox.Size = new Size(470, 31);
        changeButton.BackColor = SystemColors.ButtonFace;
        changeButton.Location = new Point(494, 568);
        changeButton.Name = "changeButton";
        changeButton.Size = new Size(162, 48);
        changeButton.Text = "&Change...";
        changeButton.UseVisualStyleBackColor = false;
        changeButton.Click += OnChangeClick;
        AutoScaleDimensions = new SizeF(192F, 192F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.White;
        Controls.Add(tracksGroupBox);
        Controls.Add(filesGroupBox);
        Controls.Add(formatGroupBox);
        Controls.Add(baseNameLabel);
        Controls.Add(baseNameTextBox);
        Controls.Add(folderLabel);
        Controls.Add(folderTextBox);
        Controls.Add(changeButton);
        Name = "RecordPage";
        Size = new Size(662, 630);
        tracksGroupBox.ResumeLayout(false);
        tracksGroupBox.PerformLayout();
        filesGroupBox.ResumeLayout(false);
        filesGroupBox.PerformLayout();
        formatGroupBox.ResumeLayout(false);
        formatGroupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}

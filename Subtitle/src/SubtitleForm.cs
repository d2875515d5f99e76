using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NSubtitles;
using StudentLocalization;

namespace SubtitleEditor
{
    /// <summary>
    /// The subtitle client's window: one row per subtitle with its start and end time
    /// (h:mm:ss.fff) and its text. Rows are added in the grid's last row and deleted with the Del
    /// key. Play plays from the selected subtitle's start, Stop stops, Save hands the subtitles on.
    /// </summary>
    public class SubtitleForm : Form
    {
        internal delegate void SaveRequestedHandler(CSubtitles a_Subtitles);
        internal delegate void PlayRequestedHandler(long a_StartPosition);
        internal delegate void ViewHandler();

        internal event SaveRequestedHandler SaveRequested;
        internal event PlayRequestedHandler PlayRequested;
        internal event ViewHandler StopRequested;
        internal event ViewHandler Changed;

        private static readonly string[] TimeFormats = { @"h\:mm\:ss\.fff", @"h\:mm\:ss", @"m\:ss\.fff", @"m\:ss" };
        private static readonly Color PlayingColor = Color.FromArgb(245, 224, 147);

        private DataGridView grid;
        private DataGridViewTextBoxColumn columnStart;
        private DataGridViewTextBoxColumn columnEnd;
        private DataGridViewTextBoxColumn columnText;
        private FlowLayoutPanel panelButtons;
        private Button buttonPlay;
        private Button buttonStop;
        private Button buttonSave;

        private bool loading;
        private DataGridViewRow playingRow;

        public SubtitleForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the subtitles on, in time order. A row whose times do not read, or whose end is
        /// not after its start, is marked and nothing is handed on.
        /// </summary>
        public void Save()
        {
            grid.EndEdit();
            List<CSubtitle> rows = new List<CSubtitle>();
            bool valid = true;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                long start, end;
                if (!TryParseTime(row.Cells[0].Value as string, out start) || !TryParseTime(row.Cells[1].Value as string, out end) || end <= start)
                {
                    row.ErrorText = "h:mm:ss.fff";
                    valid = false;
                    continue;
                }
                row.ErrorText = "";
                rows.Add(new CSubtitle(start, end, ToRtf(row)));
            }
            if (!valid)
                return;

            rows.Sort((a, b) => a.iStart.CompareTo(b.iStart));
            CSubtitles subtitles = new CSubtitles();
            foreach (CSubtitle subtitle in rows)
                subtitles.Add(subtitle.iStart, subtitle.iEnd, subtitle.iText);
            if (SaveRequested != null)
                SaveRequested(subtitles);
        }

        internal void LoadSubtitles(CSubtitles a_Subtitles)
        {
            loading = true;
            playingRow = null;
            grid.Rows.Clear();
            using (RichTextBox rtf = new RichTextBox())
            {
                foreach (CSubtitle subtitle in a_Subtitles)
                {
                    string text = subtitle.iText ?? "";
                    try
                    {
                        rtf.Rtf = text;
                        text = rtf.Text;
                    }
                    catch (ArgumentException)
                    {
                        // Not RTF: the text is shown as it is.
                    }
                    int index = grid.Rows.Add(FormatTime(subtitle.iStart), FormatTime(subtitle.iEnd), text);
                    // The RTF is kept for as long as the text is not edited.
                    grid.Rows[index].Tag = new string[] { text, subtitle.iText };
                }
            }
            loading = false;
        }

        /// <summary>
        /// Marks the subtitle shown at the position (ms).
        /// </summary>
        internal void ShowPosition(long a_Position)
        {
            DataGridViewRow playing = null;
            foreach (DataGridViewRow row in grid.Rows)
            {
                long start, end;
                if (!row.IsNewRow && TryParseTime(row.Cells[0].Value as string, out start) && TryParseTime(row.Cells[1].Value as string, out end)
                    && start <= a_Position && a_Position < end)
                {
                    playing = row;
                    break;
                }
            }
            if (playing == playingRow)
                return;
            if (playingRow != null && playingRow.Index >= 0)
                playingRow.DefaultCellStyle.BackColor = Color.Empty;
            playingRow = playing;
            if (playingRow != null)
                playingRow.DefaultCellStyle.BackColor = PlayingColor;
        }

        internal void ApplyTexts(Localization a_Texts)
        {
            Text = a_Texts.GetString("SubtitleEditorTitle", "Subtitles");
            columnStart.HeaderText = a_Texts.GetString("SubtitleEditorStart", "Start");
            columnEnd.HeaderText = a_Texts.GetString("SubtitleEditorEnd", "End");
            columnText.HeaderText = a_Texts.GetString("SubtitleEditorText", "Text");
            buttonPlay.Text = a_Texts.GetString("SubtitleEditorPlay", "Play");
            buttonStop.Text = a_Texts.GetString("SubtitleEditorStop", "Stop");
            buttonSave.Text = a_Texts.GetString("SubtitleEditorSave", "Save");
        }

        internal static string FormatTime(long a_Milliseconds)
        {
            return TimeSpan.FromMilliseconds(a_Milliseconds).ToString(@"h\:mm\:ss\.fff", CultureInfo.InvariantCulture);
        }

        internal static bool TryParseTime(string a_Text, out long a_Milliseconds)
        {
            TimeSpan time;
            bool read = TimeSpan.TryParseExact((a_Text ?? "").Trim(), TimeFormats, CultureInfo.InvariantCulture, out time);
            a_Milliseconds = (long)time.TotalMilliseconds;
            return read;
        }

        private static string ToRtf(DataGridViewRow a_Row)
        {
            string text = (a_Row.Cells[2].Value as string) ?? "";
            string[] loaded = a_Row.Tag as string[];
            if (loaded != null && loaded[0] == text)
                return loaded[1];
            using (RichTextBox rtf = new RichTextBox())
            {
                rtf.Text = text;
                return rtf.Rtf;
            }
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!loading && Changed != null)
                Changed();
        }

        private void grid_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (Changed != null)
                Changed();
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            long start;
            DataGridViewRow row = grid.CurrentRow;
            if (row != null && !row.IsNewRow && TryParseTime(row.Cells[0].Value as string, out start) && PlayRequested != null)
                PlayRequested(start);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (StopRequested != null)
                StopRequested();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void InitializeComponent()
        {
            grid = new DataGridView();
            columnStart = new DataGridViewTextBoxColumn();
            columnEnd = new DataGridViewTextBoxColumn();
            columnText = new DataGridViewTextBoxColumn();
            panelButtons = new FlowLayoutPanel();
            buttonPlay = new Button();
            buttonStop = new Button();
            buttonSave = new Button();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // grid
            // 
            grid.AllowUserToResizeRows = false;
            grid.Columns.AddRange(new DataGridViewColumn[] { columnStart, columnEnd, columnText });
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.RowHeadersWidth = 24;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.TabIndex = 0;
            grid.CellValueChanged += grid_CellValueChanged;
            grid.UserDeletedRow += grid_UserDeletedRow;
            // 
            // columnStart, columnEnd, columnText
            // 
            columnStart.Name = "columnStart";
            columnStart.Width = 90;
            columnEnd.Name = "columnEnd";
            columnEnd.Width = 90;
            columnText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            columnText.Name = "columnText";
            // 
            // panelButtons
            // 
            panelButtons.Controls.AddRange(new Control[] { buttonSave, buttonStop, buttonPlay });
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Height = 34;
            panelButtons.Name = "panelButtons";
            // 
            // buttonPlay, buttonStop, buttonSave
            // 
            buttonPlay.Name = "buttonPlay";
            buttonPlay.TabIndex = 1;
            buttonPlay.Click += buttonPlay_Click;
            buttonStop.Name = "buttonStop";
            buttonStop.TabIndex = 2;
            buttonStop.Click += buttonStop_Click;
            buttonSave.Name = "buttonSave";
            buttonSave.TabIndex = 3;
            buttonSave.Click += buttonSave_Click;
            // 
            // SubtitleForm
            // 
            ClientSize = new Size(420, 266);
            Controls.Add(grid);
            Controls.Add(panelButtons);
            MinimizeBox = true;
            MaximizeBox = false;
            Name = "SubtitleForm";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

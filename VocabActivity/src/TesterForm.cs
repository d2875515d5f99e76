/*
 * Shows a vocabulary test as a grid of prompts with an editable answer column, can count down a
 * time limit, and turns the typed answers into a TestResult when the form closes. SetTestInfo
 * fills the grid and widens the form to fit the longest prompt. The Shown handler starts the
 * timers only for a test with a real time limit, and timer_Tick shrinks the bar and closes the
 * form when time runs out. Every close path ends in FormClosing, which commits the open edit and
 * builds the result returned by GetTestResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VocabActivity.Common;
using static VocabActivity.Common.Texts;

namespace VocabActivity
{
    public partial class TesterForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Delegates that let Close, SetTestInfo, UpdateTimerPanel and ReselectCell post themselves
        /// back to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void delegateSetTestInfo(TestInfo info);
        private delegate void delegateUpdate(double a, double b);
        private delegate void ReselectCellHandler(DataGridViewCell cell);
        private delegate void CloseHandler();

        /// <summary>
        /// Set by SetTestInfo; it must be set before the form is shown, because TesterForm_Shown
        /// reads test.Time without a null check.
        /// </summary>
        private TestInfo test = null;
        private System.Windows.Forms.Timer timer = null;
        private System.Windows.Forms.Timer colortimer = null;
        /// <summary>
        /// DateTime.MaxValue means no countdown has started, and timer_Tick does nothing while it
        /// holds.
        /// </summary>
        private DateTime timerStart = DateTime.MaxValue;
        private DateTime timerEnd;
        /// <summary>
        /// Stays null until FormClosing builds it from the grid.
        /// </summary>
        private TestResult result = null;


        public TesterForm()
        {
            InitializeComponent();
            panelTime.Visible = false;
            buttonDone.Visible = true;
            timer = null;
            colortimer = null;
            result = null;
            timerStart = DateTime.MaxValue;

        }

        /// <summary>
        /// When called off the UI thread this posts itself and returns at once, so the form may
        /// still be open when the call returns.
        /// </summary>
        public void Close()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CloseHandler(this.Close));
                return;
            }
            base.Close();
        }

        public TestInfo Info
        {
            get
            {
                return test;
            }
        }

        /// <summary>
        /// A null info is ignored. The grid gets one row per word in list order: id, prompt, empty
        /// answer. SetTestResult relies on that order to pair rows with test.Words by index. If the
        /// widest prompt is wider than the Vocab column (128), the column and the form grow by the
        /// difference; a 150-pixel prompt adds 22 to both.
        /// </summary>
        public void SetTestInfo(TestInfo info)
        {
            if (info == null)
                return;

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new delegateSetTestInfo(this.SetTestInfo),new object[]{info});
                return;
            }

            test = info;
            
            groupName.Text = info.Name;
            textInstructions.Text = info.Instructions;

            Graphics g = this.CreateGraphics();
            int maxwidth = 0;
            listWords.Rows.Clear();
            if (info.Words != null)
                foreach (TestEntry entry in info.Words)
                {                    
                    listWords.Rows.Add(new object[] { entry.id, entry.Vocab, "" });
                    SizeF size = g.MeasureString(entry.Vocab, listWords.Font);
                    if ((int)size.Width > maxwidth)
                        maxwidth = (int)size.Width;
                }
            g.Dispose();

            if (maxwidth > listWords.Columns[1].Width)
                ResizeListWords(listWords.Columns[1], maxwidth - listWords.Columns[1].Width);

        }

        /// <summary>
        /// Widens the form by the same delta as the column, so the stretched grid gains the room
        /// the column takes.
        /// </summary>
        private void ResizeListWords(DataGridViewColumn col, int delta)
        {
            this.Width += delta;

            col.Width += delta;
        }

        /// <summary>
        /// Row i is paired with test.Words[i]; the answer comes from column 2, and Convert.ToString
        /// turns an empty cell into an empty string. The local result is stored in the field only
        /// after every row is copied.
        /// </summary>
        private void SetTestResult()
        {
            if (test == null)
                return;

            TestResult result = new TestResult(test.Id);
            result.Words = new List<TestEntry>();
            for (int i = 0; i < listWords.Rows.Count; i++)
            {
                TestEntry e = new TestEntry();

                e.id = test.Words[i].id;
                e.Vocab = test.Words[i].Vocab;
                e.Answers = test.Words[i].Answers;
                e.Answer = Convert.ToString(listWords.Rows[i].Cells[2].Value);
                result.Words.Add(e);
            }
            this.result = result;

        }

        public TestResult GetTestResult()
        {
            return result;
        }
                
        /// <summary>
        /// Runs every 500 ms and flips the bar between red and dark grey. It can stop only on a
        /// tick that sets red, once more than 5 seconds have passed since the start, so the bar
        /// stays red afterwards.
        /// </summary>
        private void colortimer_Tick(object sender, EventArgs e)
        {
            if (panelTime.BackColor.Equals(Common.Colors.Red))
                panelTime.BackColor = Common.Colors.DarkGrey;
            else
            {
                panelTime.BackColor = Common.Colors.Red;
                if ((DateTime.Now-timerStart).TotalSeconds > 5)
                    colortimer.Stop();

            }
        }

        /// <summary>
        /// The bar width is the fraction of time left times the gap between the group box and the
        /// Done button. With 60000 ms total, 15000 left and x positions 12 and 528, that is 0.25 ×
        /// 516 = 129 pixels. IsDisposed is checked again after the hop to the UI thread, because
        /// the form may have closed before the posted call runs.
        /// </summary>
        private void UpdateTimerPanel(double msectotal, double msecleft)
        {
            if (this.IsDisposed)
                return;

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new delegateUpdate(this.UpdateTimerPanel), new object[] { msectotal, msecleft });
                return;
            }

            if (this.IsDisposed)
                return;

            if (test == null)
                return;

            if (test.Time == TimeSpan.Zero)
                return;


            panelTime.Width = (int)(msecleft / msectotal * (buttonDone.Location.X - groupName.Location.X));

            // 95000 ms shows as 1 min 35 sec, and a negative time left shows 0 and 0.
            TimeSpan duration = new TimeSpan(0, 0, 0, 0, (int)msecleft);

            if (msecleft < 0)
                labelTimer.Text = String.Format(Localization.GetString("VOCAB_TIMELEFT", "{0}min {1}sec left"), 0, 0);
            else
                labelTimer.Text = String.Format(Localization.GetString("VOCAB_TIMELEFT", "{0}min {1}sec left"), (int)duration.TotalMinutes, duration.Seconds);
        }

        /// <summary>
        /// Runs every 100 ms once Shown has set timerStart.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;

            if (timerStart == DateTime.MaxValue)
                return;

            double timeToCount = (timerEnd - timerStart).TotalMilliseconds;
            if (timeToCount < 0)
                return;

            double timeLeft = (timerEnd - DateTime.Now).TotalMilliseconds;
            // At expiry the open edit is committed and the grid disabled before Close, so the last
            // answer is captured. The bar is then still updated with zero time left.
            if (timeLeft < 0)
            {
                timeLeft = 0;
                listWords.EndEdit();
                listWords.Enabled = false;
                Close();

            }

            UpdateTimerPanel(timeToCount, timeLeft);

        }

        /// <summary>
        /// Swallows every key so the instructions cannot be typed into.
        /// </summary>
        private void textInstructions_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void TesterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Commits any cell still being edited so its text reaches the cell value before
            // SetTestResult reads it.
            if ((listWords != null) && (!listWords.IsDisposed))
                listWords.EndEdit();
            
            SetTestResult();
        }

        private void TesterForm_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
            // Zero and MinValue both mean untimed.
            if (test.Time != TimeSpan.Zero && test.Time != TimeSpan.MinValue)
            {
                timer = new System.Windows.Forms.Timer();
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = 100;
                timerStart = DateTime.Now; ;
                timerEnd = timerStart + test.Time;

                colortimer = new System.Windows.Forms.Timer();
                colortimer.Interval = 500;
                colortimer.Tick += new EventHandler(colortimer_Tick);

                timer.Start();
                colortimer.Start();
                // Draws the full bar and label at once instead of waiting for the first tick.
                UpdateTimerPanel(1, 1);
                buttonDone.Visible = true;
                panelTime.Visible = true;
                labelTimer.Visible = true;
            }
            else
            {
                panelTime.Visible = false;
                buttonDone.Visible = true;
                labelTimer.Visible = false;
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Closes only after the user confirms with Yes.
        /// </summary>
        private void buttonDone_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Localization.GetString("VOCAB_AREYOUSURE", "Are you sure you want to submit your answers?"), this.Text, MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
                Close();
        }

        private void listWords_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Editing the last row hides the time bar and shows and enables Done.
            if (e.RowIndex == listWords.Rows.Count - 1)
            {
                panelTime.Visible = false;
                buttonDone.Visible = true;
                buttonDone.Enabled = true;
            }


                DataGridViewCell cell = listWords.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // The trimmed text is measured, and the column and form are widened if the answer
                // no longer fits.
                if (cell.Value == null)
                    return;

                cell.Value = cell.Value.ToString().Trim();

                Graphics g = this.CreateGraphics();
                SizeF size = g.MeasureString(cell.Value.ToString(), listWords.Font);
                g.Dispose();

                if (listWords.Columns[cell.ColumnIndex].Width < (int)size.Width)
                    ResizeListWords(listWords.Columns[cell.ColumnIndex], (int)size.Width - listWords.Columns[cell.ColumnIndex].Width);

  
        }

        /// <summary>
        /// Swaps in localized texts, using the given English defaults, and replaces the grid's
        /// default cell style.
        /// </summary>
        private void TesterForm_Load(object sender, EventArgs e)
        {
            Vocab.HeaderText = Localization.GetString("VOCAB_VOCAB", "Vocab");
            Answers.HeaderText = Localization.GetString("VOCAB_ANSWER", "Your answer");
            label3.Text = Localization.GetString("VOCAB_INSTRUCTIONS", "Instructions");
            buttonDone.Text = Localization.GetString("VOCAB_DONE", "Done");
            this.Text = Localization.GetString("VOCAB_TESTING", "Vocabulary testing");

            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = Color.FromArgb(176, 216, 255);
            dataGridViewCellStyle6.SelectionForeColor = Color.Black;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.listWords.DefaultCellStyle = dataGridViewCellStyle6;

        }

        /// <summary>
        /// Opens charmap.exe from the system directory through the shell so the user can copy
        /// special characters into answers.
        /// </summary>
        private void buttonCharacterMap_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo();
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            p.StartInfo.FileName = System.Environment.SystemDirectory + "\\charmap.exe";
            p.Start();
        }

        private void listWords_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering a read-only column (0 or 1) moves the focus to the answer cell of the same
            // row. The move is posted with BeginInvoke so it runs after the CellEnter event ends.
            if (e.ColumnIndex < 2)
            {
                this.BeginInvoke(new ReselectCellHandler(this.ReselectCell), new object[] { listWords.Rows[e.RowIndex].Cells[2] });
            }
        }
        /// <summary>
        /// Any failure to set the current cell is ignored and the selection stays where it was.
        /// </summary>
        private void ReselectCell(DataGridViewCell cell)
        {
            try
            {
                listWords.CurrentCell = cell;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Each activation restores a minimized window and takes focus.
        /// </summary>
        private void TesterForm_Activated(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }


    }
}

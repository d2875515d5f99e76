using STM.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VocabActivity.Common;
using static VocabActivity.Common.Texts;

namespace VocabActivity
{
    /// <summary>
    /// The results of one vocabulary test: a row per student with the score and the answer given
    /// to each word (green when right, red when wrong). The teacher's view (VocabTeacherSide)
    /// also ends the test, sends the marked results back to the students and ends the activity;
    /// a double click on an answer marks it right by hand (or takes the mark back). The student's
    /// view shows only the student's own marked result.
    /// </summary>
    public partial class ResultsForm : System.Windows.Forms.Form
    {
        public delegate void ShowToStudentsHandler(TestInfo test);
        public delegate void EndTestHandler(TestInfo test);
        public delegate void EndActivityHandler(TestInfo test);

        public event ShowToStudentsHandler ShowToStudents;
        public event EndTestHandler EndTest;
        public event EndActivityHandler EndActivity;

        // The columns before the first word column: student name and score.
        private const int FirstWordColumn = 2;

        private TestInfo test;
        private bool studentView;
        private int studentCount = -1;
        // results[i] is shown in row i.
        private List<ScoredTestResult> results = new List<ScoredTestResult>();

        public ResultsForm(TestInfo info, bool studentView)
        {
            InitializeComponent();
            this.test = info;
            this.studentView = studentView;

            this.Text = Localization.GetString("VOCAB_RESULTS", "Vocabulary test results");
            Student.HeaderText = Localization.GetString("VOCAB_STUDENT", "Student");
            Score.HeaderText = Localization.GetString("VOCAB_SCORE", "Score");
            buttonShowToStudents.Text = Localization.GetString("VOCAB_SHOWTOSTUDENTS", "Show to students");
            buttonEndTest.Text = Localization.GetString("VOCAB_ENDTEST", "End test");
            buttonEndActivity.Text = Localization.GetString("VOCAB_ENDACTIVITY", "End activity");
            groupName.Text = info.Name;

            // One column per word of the test. A student given a random part of the words
            // leaves the other columns empty; the column's tag is the word's id, which the
            // answers carry too.
            foreach (TestEntry entry in info.Words)
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.HeaderText = entry.Vocab;
                col.ToolTipText = ArrayToStringList(entry.Answers);
                col.Tag = entry.id;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                listResults.Columns.Add(col);
            }

            buttonShowToStudents.Visible = !studentView;
            buttonEndTest.Visible = !studentView;
            buttonEndActivity.Visible = !studentView;
            labelCount.Visible = !studentView;
            UpdateCount();
        }

        /// <summary>How many students take the test; -1 when that is not known.</summary>
        public int StudentCount
        {
            get
            {
                return studentCount;
            }
            set
            {
                studentCount = value;
                UpdateCount();
            }
        }

        /// <summary>
        /// Scores a result and shows it. A second result from the same student replaces the
        /// first.
        /// </summary>
        public void AddTestResult(IUser user, TestResult result)
        {
            ScoredTestResult scored = ScoreResult(user, result);

            int index = results.FindIndex(r => Object.Equals(r.IUser, user));
            if (index == -1)
            {
                results.Add(scored);
                index = listResults.Rows.Add();
            }
            else
                results[index] = scored;

            FillRow(index);
            UpdateCount();
        }

        /// <summary>Ends the test as the End test button does.</summary>
        public void EndTestPublic()
        {
            buttonEndTest_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// An answer is right when the teacher marked it so, or when it is one of the word's
        /// answers (compared exactly, after trimming). An empty answer is never right by itself.
        /// </summary>
        internal static bool IsCorrect(TestEntry entry)
        {
            if (entry.TeacherMarked)
                return true;
            if (entry.Answer == null || entry.Answers == null)
                return false;

            string answer = entry.Answer.Trim();
            if (answer == "")
                return false;
            foreach (string a in entry.Answers)
            {
                if (a != null && a.Trim() == answer)
                    return true;
            }
            return false;
        }

        internal static ScoredTestResult ScoreResult(IUser user, TestResult result)
        {
            ScoredTestResult scored = new ScoredTestResult();
            scored.Result = result;
            scored.IUser = user;
            if (result.Words != null)
            {
                scored.Total = result.Words.Count;
                foreach (TestEntry entry in result.Words)
                {
                    if (IsCorrect(entry))
                        scored.Correct++;
                }
            }
            return scored;
        }

        private TestEntry FindAnswer(TestResult result, object id)
        {
            if (result.Words == null || id == null)
                return null;
            return result.Words.Find(e => e.id == (int)id);
        }

        private void FillRow(int index)
        {
            ScoredTestResult scored = results[index];
            DataGridViewRow row = listResults.Rows[index];

            string name = scored.Result.StudentName;
            if (name == null && scored.IUser != null)
                name = scored.IUser.ToString();
            row.Cells[0].Value = name;
            row.Cells[1].Value = scored.Correct + "/" + scored.Total;

            for (int c = FirstWordColumn; c < listResults.Columns.Count; c++)
            {
                DataGridViewCell cell = row.Cells[c];
                TestEntry entry = FindAnswer(scored.Result, listResults.Columns[c].Tag);
                if (entry == null)
                {
                    cell.Value = null;
                    cell.Style.BackColor = listResults.DefaultCellStyle.BackColor;
                    continue;
                }
                cell.Value = entry.Answer;
                cell.Style.BackColor = IsCorrect(entry) ? Colors.LightGreen : Colors.LightRed;
            }
        }

        private void UpdateCount()
        {
            if (studentCount < 0)
                labelCount.Text = String.Format(Localization.GetString("VOCAB_RESULTCOUNT", "{0} results"), results.Count);
            else
                labelCount.Text = String.Format(Localization.GetString("VOCAB_RESULTOFCOUNT", "{0} of {1} students have handed in"), results.Count, studentCount);
        }

        private void listResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (studentView || e.RowIndex < 0 || e.RowIndex >= results.Count || e.ColumnIndex < FirstWordColumn)
                return;

            ScoredTestResult scored = results[e.RowIndex];
            TestEntry entry = FindAnswer(scored.Result, listResults.Columns[e.ColumnIndex].Tag);
            if (entry == null)
                return;

            // The mark is kept in the result itself, so Show to students sends it along.
            entry.TeacherMarked = !entry.TeacherMarked;
            results[e.RowIndex] = ScoreResult(scored.IUser, scored.Result);
            FillRow(e.RowIndex);
        }

        private void buttonEndTest_Click(object sender, EventArgs e)
        {
            buttonEndTest.Enabled = false;
            if (EndTest != null)
                EndTest.Invoke(test);
        }

        private void buttonShowToStudents_Click(object sender, EventArgs e)
        {
            if (ShowToStudents != null)
                ShowToStudents.Invoke(test);
        }

        private void buttonEndActivity_Click(object sender, EventArgs e)
        {
            if (EndActivity != null)
                EndActivity.Invoke(test);
        }

        private void ResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The teacher side keeps one form for the whole test and shows it again when the
            // next result comes in (it tests Visible), so closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}

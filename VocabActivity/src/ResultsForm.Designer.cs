using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace VocabActivity
{
    public partial class ResultsForm
    {
        private IContainer components = null;
        private System.Windows.Forms.GroupBox groupName;
        private System.Windows.Forms.DataGridView listResults;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Button buttonShowToStudents;
        private System.Windows.Forms.Button buttonEndTest;
        private System.Windows.Forms.Button buttonEndActivity;
        private DataGridViewTextBoxColumn Student;
        private DataGridViewTextBoxColumn Score;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupName = new System.Windows.Forms.GroupBox();
            this.listResults = new System.Windows.Forms.DataGridView();
            this.Student = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Score = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelCount = new System.Windows.Forms.Label();
            this.buttonShowToStudents = new System.Windows.Forms.Button();
            this.buttonEndTest = new System.Windows.Forms.Button();
            this.buttonEndActivity = new System.Windows.Forms.Button();
            this.groupName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).BeginInit();
            this.SuspendLayout();
            // 
            // groupName
            // 
            this.groupName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupName.BackColor = System.Drawing.Color.White;
            this.groupName.Controls.Add(this.listResults);
            this.groupName.ForeColor = System.Drawing.Color.Black;
            this.groupName.Location = new System.Drawing.Point(12, 12);
            this.groupName.Name = "groupName";
            this.groupName.Size = new System.Drawing.Size(591, 441);
            this.groupName.TabIndex = 0;
            this.groupName.TabStop = false;
            // 
            // listResults
            // 
            this.listResults.AllowUserToAddRows = false;
            this.listResults.AllowUserToDeleteRows = false;
            this.listResults.AllowUserToResizeRows = false;
            this.listResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listResults.BackgroundColor = System.Drawing.Color.White;
            this.listResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Student,
            this.Score});
            this.listResults.Location = new System.Drawing.Point(6, 19);
            this.listResults.MultiSelect = false;
            this.listResults.Name = "listResults";
            this.listResults.ReadOnly = true;
            this.listResults.RowHeadersVisible = false;
            this.listResults.ShowCellToolTips = true;
            this.listResults.Size = new System.Drawing.Size(579, 416);
            this.listResults.TabIndex = 0;
            this.listResults.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listResults_CellDoubleClick);
            // 
            // Student
            // 
            this.Student.Frozen = true;
            this.Student.HeaderText = "Student";
            this.Student.Name = "Student";
            this.Student.ReadOnly = true;
            this.Student.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Student.Width = 128;
            // 
            // Score
            // 
            this.Score.Frozen = true;
            this.Score.HeaderText = "Score";
            this.Score.Name = "Score";
            this.Score.ReadOnly = true;
            this.Score.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Score.Width = 50;
            // 
            // labelCount
            // 
            this.labelCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new System.Drawing.Point(12, 465);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(0, 13);
            this.labelCount.TabIndex = 1;
            // 
            // buttonShowToStudents
            // 
            this.buttonShowToStudents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowToStudents.BackColor = System.Drawing.Color.WhiteSmoke;
            this.buttonShowToStudents.Location = new System.Drawing.Point(268, 459);
            this.buttonShowToStudents.Name = "buttonShowToStudents";
            this.buttonShowToStudents.Size = new System.Drawing.Size(115, 23);
            this.buttonShowToStudents.TabIndex = 2;
            this.buttonShowToStudents.Text = "Show to students";
            this.buttonShowToStudents.UseVisualStyleBackColor = false;
            this.buttonShowToStudents.Click += new System.EventHandler(this.buttonShowToStudents_Click);
            // 
            // buttonEndTest
            // 
            this.buttonEndTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEndTest.BackColor = System.Drawing.Color.WhiteSmoke;
            this.buttonEndTest.Location = new System.Drawing.Point(389, 459);
            this.buttonEndTest.Name = "buttonEndTest";
            this.buttonEndTest.Size = new System.Drawing.Size(103, 23);
            this.buttonEndTest.TabIndex = 3;
            this.buttonEndTest.Text = "End test";
            this.buttonEndTest.UseVisualStyleBackColor = false;
            this.buttonEndTest.Click += new System.EventHandler(this.buttonEndTest_Click);
            // 
            // buttonEndActivity
            // 
            this.buttonEndActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEndActivity.BackColor = System.Drawing.Color.WhiteSmoke;
            this.buttonEndActivity.Location = new System.Drawing.Point(498, 459);
            this.buttonEndActivity.Name = "buttonEndActivity";
            this.buttonEndActivity.Size = new System.Drawing.Size(105, 23);
            this.buttonEndActivity.TabIndex = 4;
            this.buttonEndActivity.Text = "End activity";
            this.buttonEndActivity.UseVisualStyleBackColor = false;
            this.buttonEndActivity.Click += new System.EventHandler(this.buttonEndActivity_Click);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(615, 490);
            this.Controls.Add(this.buttonEndActivity);
            this.Controls.Add(this.buttonEndTest);
            this.Controls.Add(this.buttonShowToStudents);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.groupName);
            this.ForeColor = System.Drawing.Color.Black;
            this.MinimumSize = new System.Drawing.Size(468, 300);
            this.Name = "ResultsForm";
            this.ShowIcon = false;
            this.Text = "Vocabulary test results";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ResultsForm_FormClosing);
            this.groupName.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace VocabActivity
{
    public partial class TesterForm
    {
        private IContainer components = null;
        private System.Windows.Forms.GroupBox groupName;
        private System.Windows.Forms.TextBox textInstructions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelTime;
		private System.Windows.Forms.DataGridView listWords;
		private System.Windows.Forms.Button buttonDone;
		private System.Windows.Forms.Label labelTimer;
		private Button buttonCharacterMap;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Vocab;
		private DataGridViewTextBoxColumn Answers;        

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
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
			this.groupName = new System.Windows.Forms.GroupBox();
			this.buttonCharacterMap = new System.Windows.Forms.Button();
			this.listWords = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Vocab = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Answers = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.textInstructions = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panelTime = new System.Windows.Forms.Panel();
			this.buttonDone = new System.Windows.Forms.Button();
			this.labelTimer = new System.Windows.Forms.Label();
			this.groupName.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listWords)).BeginInit();
			this.SuspendLayout();
			// 
			// groupName
			// 
			this.groupName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupName.BackColor = System.Drawing.Color.White;
			this.groupName.Controls.Add(this.buttonCharacterMap);
			this.groupName.Controls.Add(this.listWords);
			this.groupName.Controls.Add(this.textInstructions);
			this.groupName.Controls.Add(this.label3);
			this.groupName.ForeColor = System.Drawing.Color.Black;
			this.groupName.Location = new System.Drawing.Point(12, 12);
			this.groupName.Name = "groupName";
			this.groupName.Size = new System.Drawing.Size(591, 471);
			this.groupName.TabIndex = 3;
			this.groupName.TabStop = false;
			// 
			// buttonCharacterMap
			// 
			this.buttonCharacterMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCharacterMap.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonCharacterMap.ForeColor = System.Drawing.Color.Black;
			this.buttonCharacterMap.Location = new System.Drawing.Point(329, 441);
			this.buttonCharacterMap.Name = "buttonCharacterMap";
			this.buttonCharacterMap.Size = new System.Drawing.Size(23, 23);
			this.buttonCharacterMap.TabIndex = 8;
			this.buttonCharacterMap.Text = "+";
			this.buttonCharacterMap.UseVisualStyleBackColor = false;
			this.buttonCharacterMap.Click += new System.EventHandler(this.buttonCharacterMap_Click);
			// 
			// listWords
			// 
			this.listWords.AllowUserToAddRows = false;
			this.listWords.AllowUserToDeleteRows = false;
			this.listWords.AllowUserToResizeRows = false;
			this.listWords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listWords.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.listWords.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.listWords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.listWords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Vocab,
            this.Answers});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(176, 216, 255);
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.listWords.DefaultCellStyle = dataGridViewCellStyle2;
			this.listWords.Location = new System.Drawing.Point(6, 19);
			this.listWords.MultiSelect = false;
			this.listWords.Name = "listWords";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.listWords.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.listWords.RowHeadersVisible = false;
			this.listWords.Size = new System.Drawing.Size(346, 419);
			this.listWords.TabIndex = 7;
			this.listWords.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.listWords_CellEndEdit);
			this.listWords.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.listWords_CellEnter);
			// 
			// Column1
			// 
			this.Column1.Frozen = true;
			this.Column1.HeaderText = "";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Column1.Width = 25;
			// 
			// Vocab
			// 
			this.Vocab.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
			this.Vocab.DefaultCellStyle = dataGridViewCellStyle4;
			this.Vocab.FillWeight = 60F;
			this.Vocab.HeaderText = "Vocab";
			this.Vocab.Name = "Vocab";
			this.Vocab.ReadOnly = true;
			this.Vocab.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Vocab.Width = 128;
			// 
			// Answers
			// 
			this.Answers.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
			this.Answers.DefaultCellStyle = dataGridViewCellStyle5;
			this.Answers.HeaderText = "Your answer";
			this.Answers.Name = "Answers";
			this.Answers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// textInstructions
			// 
			this.textInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textInstructions.BackColor = System.Drawing.Color.White;
			this.textInstructions.Enabled = false;
			this.textInstructions.Location = new System.Drawing.Point(358, 35);
			this.textInstructions.Multiline = true;
			this.textInstructions.Name = "textInstructions";
			this.textInstructions.ReadOnly = true;
			this.textInstructions.Size = new System.Drawing.Size(227, 403);
			this.textInstructions.TabIndex = 5;
			this.textInstructions.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textInstructions_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(355, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Instructions";
			// 
			// panelTime
			// 
			this.panelTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelTime.BackColor = System.Drawing.Color.FromArgb(192, 22, 15);
			this.panelTime.Location = new System.Drawing.Point(14, 486);
			this.panelTime.Name = "panelTime";
			this.panelTime.Size = new System.Drawing.Size(508, 10);
			this.panelTime.TabIndex = 4;
			// 
			// buttonDone
			// 
			this.buttonDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDone.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonDone.ForeColor = System.Drawing.Color.Black;
			this.buttonDone.Location = new System.Drawing.Point(528, 486);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 5;
			this.buttonDone.Text = "Done";
			this.buttonDone.UseVisualStyleBackColor = false;
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			// 
			// labelTimer
			// 
			this.labelTimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelTimer.AutoSize = true;
			this.labelTimer.Location = new System.Drawing.Point(12, 499);
			this.labelTimer.Name = "labelTimer";
			this.labelTimer.Size = new System.Drawing.Size(0, 13);
			this.labelTimer.TabIndex = 8;
			// 
			// TesterForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(615, 513);
			this.ControlBox = false;
			this.Controls.Add(this.labelTimer);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.panelTime);
			this.Controls.Add(this.groupName);
			this.ForeColor = System.Drawing.Color.Black;
			this.MaximumSize = new System.Drawing.Size(1476, 9984);
			this.MinimumSize = new System.Drawing.Size(468, 497);
			this.Name = "TesterForm";
			this.ShowIcon = false;
			this.Text = "Vocabulary testing2";
			this.Activated += new System.EventHandler(this.TesterForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TesterForm_FormClosing);
			this.Load += new System.EventHandler(this.TesterForm_Load);
			this.Shown += new System.EventHandler(this.TesterForm_Shown);
			this.groupName.ResumeLayout(false);
			this.groupName.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.listWords)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

    }
}

namespace PollQuery
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal partial class frmStudentView : Form
    {
        public frmStudentView()
        {
            this.Load += this.frmStudentView_Load;
            this.m_PollData = new SortedList();
            this.m_sSelectedItem = "";
            this.m_sCulture = "en";
            this.m_sUserName = "";
            this.btnSend = new CmdButton.CmdButton();
            this.LOCAL = new clsLocalization();           
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
     

        internal virtual Label lblQuestion
        { 
            get
            {
                return this._lblQuestion;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblQuestion = value;
            }
        }

        internal virtual Label lblTopLine
        { 
            get
            {
                return this._lblTopLine;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblTopLine = value;
            }
        }

        internal virtual Label lblBottomLine
        { 
            get
            {
                return this._lblBottomLine;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblBottomLine = value;
            }
        }

        internal virtual Label lblQuestionIcon
        { 
            get
            {
                return this._lblQuestionIcon;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblQuestionIcon = value;
            }
        }

        internal virtual Timer tmrUpdate
        { 
            get
            {
                return this._tmrUpdate;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.tmrUpdate_Tick);
                if (this._tmrUpdate != null)
                {
                    this._tmrUpdate.Tick -= handler;
                }
                this._tmrUpdate = value;
                if (this._tmrUpdate != null)
                {
                    this._tmrUpdate.Tick += handler;
                }
            }
        }
    

        internal virtual ImageList ilstButton75_20
        { 
            get
            {
                return this._ilstButton75_20;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._ilstButton75_20 = value;
            }
        }
        
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStudentView));
            this.lblQuestion = new System.Windows.Forms.Label();
            this.lblTopLine = new System.Windows.Forms.Label();
            this.lblBottomLine = new System.Windows.Forms.Label();
            this.lblQuestionIcon = new System.Windows.Forms.Label();
            this.ilstButton75_20 = new System.Windows.Forms.ImageList(this.components);
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.BackColor = System.Drawing.Color.Transparent;
            this.lblQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestion.Location = new System.Drawing.Point(104, 24);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(184, 18);
            this.lblQuestion.TabIndex = 9;
            this.lblQuestion.Text = "lblQuestion";
            // 
            // lblTopLine
            // 
            this.lblTopLine.BackColor = System.Drawing.Color.Blue;
            this.lblTopLine.Location = new System.Drawing.Point(24, 64);
            this.lblTopLine.Name = "lblTopLine";
            this.lblTopLine.Size = new System.Drawing.Size(496, 4);
            this.lblTopLine.TabIndex = 10;
            // 
            // lblBottomLine
            // 
            this.lblBottomLine.BackColor = System.Drawing.Color.Blue;
            this.lblBottomLine.Location = new System.Drawing.Point(24, 136);
            this.lblBottomLine.Name = "lblBottomLine";
            this.lblBottomLine.Size = new System.Drawing.Size(496, 4);
            this.lblBottomLine.TabIndex = 11;
            // 
            // lblQuestionIcon
            // 
            this.lblQuestionIcon.BackColor = System.Drawing.Color.Transparent;
            this.lblQuestionIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionIcon.Image = ((System.Drawing.Image)(resources.GetObject("lblQuestionIcon.Image")));
            this.lblQuestionIcon.Location = new System.Drawing.Point(32, 16);
            this.lblQuestionIcon.Name = "lblQuestionIcon";
            this.lblQuestionIcon.Size = new System.Drawing.Size(32, 32);
            this.lblQuestionIcon.TabIndex = 12;
            this.lblQuestionIcon.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ilstButton75_20
            // 
            this.ilstButton75_20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstButton75_20.ImageStream")));
            this.ilstButton75_20.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstButton75_20.Images.SetKeyName(0, "");
            this.ilstButton75_20.Images.SetKeyName(1, "");
            this.ilstButton75_20.Images.SetKeyName(2, "");
            this.ilstButton75_20.Images.SetKeyName(3, "");
            this.ilstButton75_20.Images.SetKeyName(4, "");
            this.ilstButton75_20.Images.SetKeyName(5, "");
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 1000;
            // 
            // frmStudentView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 286);
            this.ControlBox = false;
            this.Controls.Add(this.lblQuestionIcon);
            this.Controls.Add(this.lblBottomLine);
            this.Controls.Add(this.lblTopLine);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStudentView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmStudentView";
            this.ResumeLayout(false);

        }
        private CmdButton.CmdButton btnSend
        {
            get
            {
                return this._btnSend;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                CmdButton.CmdButton.ButtonMouseClickEventHandler handler = new CmdButton.CmdButton.ButtonMouseClickEventHandler(this.btnSend_ButtonMouseClick);
                if (this._btnSend != null)
                {
                    this._btnSend.ButtonMouseClick -= handler;
                }
                this._btnSend = value;
                if (this._btnSend != null)
                {
                    this._btnSend.ButtonMouseClick += handler;
                }
            }
        }       
        private System.ComponentModel.IContainer components;
        private Label _lblQuestion;
        private Label _lblTopLine;
        private Label _lblBottomLine;
        private Label _lblQuestionIcon;
        private Timer _tmrUpdate;
        private ImageList _ilstButton75_20;
        private CmdButton.CmdButton _btnSend;
        private SortedList m_PollData;
        private string m_sSelectedItem;
        private string m_sCulture;
    }
}

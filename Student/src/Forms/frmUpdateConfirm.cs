/*
 * Asks the user whether to update now or postpone, as a fixed-size, centered dialog with no
 * control box. The caller must assign Resman before the form loads, because the Load handler fills
 * the caption, title, info text and both button labels from that resource manager. Update closes
 * the form with DialogResult.OK and Postpone with DialogResult.Cancel, so a ShowDialog caller
 * reads the choice from the return value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace StudentApplication.Forms
{
    /// <summary>
    /// 자동 업데이트 확인 다이얼로그
    /// </summary>
    public class frmUpdateConfirm : System.Windows.Forms.Form
    {
        internal System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnPostpone;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblInfo;
        /// <summary>
        /// Set only through Resman, and it must be set before Load runs; if it is null, the first
        /// GetString call in Load throws.
        /// </summary>
        private System.Resources.ResourceManager resman;
        private System.ComponentModel.IContainer components;

        public frmUpdateConfirm()
        {
            InitializeComponent();
        }

        private void frmUpdateConfirm_Load(object sender, EventArgs e)
        {
            // 배경색 설정
            BackColor = Color.FromArgb(255, 240, 240, 240);
            pnlBottom.BackColor = Color.FromArgb(202, 224, 244);

            // 리소스에서 문자열 로드
            Text = resman.GetString("updwinFormText");
            btnPostpone.Text = resman.GetString("updwinBtnPostpone");
            btnUpdate.Text = resman.GetString("updwinBtnUpdate");
            lblTitle.Text = resman.GetString("updwinTitle");
            lblInfo.Text = resman.GetString("updwinInfo");

            // 방패 아이콘 설정
            picIcon.Image = Bitmap.FromHicon(SystemIcons.Shield.Handle);
        }

        public System.Resources.ResourceManager Resman
        {
            set { resman = value; }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // OK is the value a ShowDialog caller checks to go ahead with the update.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnPostpone_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 폼 디자이너 코드
        private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnPostpone = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnPostpone);
            this.pnlBottom.Controls.Add(this.btnUpdate);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 126);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(378, 54);
            this.pnlBottom.TabIndex = 0;
            // 
            // btnPostpone
            // 
            this.btnPostpone.Location = new System.Drawing.Point(60, 15);
            this.btnPostpone.Name = "btnPostpone";
            this.btnPostpone.Size = new System.Drawing.Size(136, 27);
            this.btnPostpone.TabIndex = 1;
            this.btnPostpone.Text = "btnPostpone";
            this.btnPostpone.UseVisualStyleBackColor = true;
            this.btnPostpone.Click += new System.EventHandler(this.btnPostpone_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(211, 15);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(136, 27);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(57, 21);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(309, 31);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "lblTitle";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(60, 52);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(306, 71);
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "lblInfo";
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(12, 21);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(48, 34);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 3;
            this.picIcon.TabStop = false;
            // 
            // frmUpdateConfirm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(378, 180);
            this.ControlBox = false;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdateConfirm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmUpdateConfirm";
            this.Load += new System.EventHandler(this.frmUpdateConfirm_Load);
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

/*
 * Modal dialog that asks the user to choose between two recorder variants, with texts from the
 * localization store in the given culture. After it closes, the caller reads DialogResult (OK from
 * Ok, Abort from Cancel, and Cancel by default), IsSoloSelected and RememberChoices. The
 * "remember" box can be ticked only while the Lite option is selected; choosing Solo clears and
 * disables it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using StudentLocalization;

namespace StudentApplication
{
    public class frmRecorderModeQueryWindow : Form
    {
        private StudentLocalization.Localization LOCAL;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.RadioButton radioButtonPro;
        private System.Windows.Forms.RadioButton radioButtonFree;
        private System.Windows.Forms.CheckBox checkBoxDoNotShow;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonExit;

        public frmRecorderModeQueryWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary, string a_Culture)
        {
            InitializeComponent();
            Application.EnableVisualStyles();

            // Centers the dialog on the primary screen by hand. This matches StartPosition being
            // Manual in the designer code.
            Location = new System.Drawing.Point((Screen.PrimaryScreen.Bounds.Width / 2) - (Width / 2), (Screen.PrimaryScreen.Bounds.Height / 2) - (Height / 2));
            // Result reported if the dialog is closed without either button, for example from the
            // title bar.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            LOCAL = new StudentLocalization.Localization();
            LOCAL.Init("StudyLocalization", Application.StartupPath);
            // The culture must be set before LoadTexts so the strings come in that language.
            LOCAL.Culture = a_Culture;
            LoadTexts();

            this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

        }

        public bool RememberChoices
        {
            get
            {
                // Can be true only after the Lite option was selected, because selecting Solo
                // unchecks the box.
                return checkBoxDoNotShow.Checked;
            }
        }

        public bool IsSoloSelected
        {
            get
            {
                return radioButtonPro.Checked;
            }

        }

        private void LoadTexts()
        {
            this.Text = LOCAL.GetString("SoloModeQueryTitle", "Study Recorder Selection");
            // Each lookup passes a key and an English default text. The paragraphs are joined with
            // blank lines into a single auto-sized label.
            labelText.Text = LOCAL.GetString("SoloModeQueryText1", "There are two versions of Study Recorder software.")
                                + "\n\n"
                                + LOCAL.GetString("SoloModeQueryText2", "Solo (Full set of features) – Requires license activation with a token.")
                                + "\n"
                                + LOCAL.GetString("SoloModeQueryText3", "Lite (Limited features) – Does not require an active license.")
                                + "\n\n"
                                + LOCAL.GetString("SoloModeQueryText4", "Please select your Study Recorder version.")
                                + "\n\n";
            radioButtonPro.Text = LOCAL.GetString("SoloModeQueryRadioProText", "&Solo Recorder");
            radioButtonFree.Text = LOCAL.GetString("SoloModeQueryRadioFreeText", "&Lite Recorder");
            checkBoxDoNotShow.Text = LOCAL.GetString("SoloModeQueryRememberChoice", "&Remember my choice");
            buttonOk.Text = LOCAL.GetString("SoloModeQueryButtonOk", "&Ok");
            buttonExit.Text = LOCAL.GetString("mwCancelButtonText", "&Cancel");
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Abort;
            Close();
        }

        private void radioButtonFree_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking Lite does not disable the box here; the Solo handler does that, since the
            // two options are a radio pair.
            if (this.radioButtonFree.Checked)
            {
                this.checkBoxDoNotShow.Enabled = true;
            }
        }

        private void radioButtonPro_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonPro.Checked)
            {
                // The box is cleared before it is disabled, so a hidden earlier tick cannot carry
                // over.
                this.checkBoxDoNotShow.Checked = false;
                this.checkBoxDoNotShow.Enabled = false;
            }
        }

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
            this.labelText = new System.Windows.Forms.Label();
            this.radioButtonPro = new System.Windows.Forms.RadioButton();
            this.radioButtonFree = new System.Windows.Forms.RadioButton();
            this.checkBoxDoNotShow = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // labelText
            //
            this.labelText.AutoSize = true;
            this.labelText.Location = new System.Drawing.Point(12, 9);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(28, 13);
            this.labelText.TabIndex = 0;
            this.labelText.Text = "Text";
            //
            // radioButtonPro
            //
            this.radioButtonPro.AutoSize = true;
            this.radioButtonPro.Checked = true;
            this.radioButtonPro.Location = new System.Drawing.Point(33, 93);
            this.radioButtonPro.Name = "radioButtonPro";
            this.radioButtonPro.Size = new System.Drawing.Size(72, 17);
            this.radioButtonPro.TabIndex = 1;
            this.radioButtonPro.TabStop = true;
            this.radioButtonPro.Text = "Radio Pro";
            this.radioButtonPro.UseVisualStyleBackColor = true;
            this.radioButtonPro.CheckedChanged += new System.EventHandler(this.radioButtonPro_CheckedChanged);
            //
            // radioButtonFree
            //
            this.radioButtonFree.AutoSize = true;
            this.radioButtonFree.Location = new System.Drawing.Point(33, 116);
            this.radioButtonFree.Name = "radioButtonFree";
            this.radioButtonFree.Size = new System.Drawing.Size(77, 17);
            this.radioButtonFree.TabIndex = 2;
            this.radioButtonFree.Text = "Radio Free";
            this.radioButtonFree.UseVisualStyleBackColor = true;
            this.radioButtonFree.CheckedChanged += new System.EventHandler(this.radioButtonFree_CheckedChanged);
            //
            // checkBoxDoNotShow
            //
            this.checkBoxDoNotShow.AutoSize = true;
            this.checkBoxDoNotShow.Enabled = false;
            this.checkBoxDoNotShow.Location = new System.Drawing.Point(15, 151);
            this.checkBoxDoNotShow.Name = "checkBoxDoNotShow";
            this.checkBoxDoNotShow.Size = new System.Drawing.Size(106, 17);
            this.checkBoxDoNotShow.TabIndex = 3;
            this.checkBoxDoNotShow.Text = "Check remember";
            this.checkBoxDoNotShow.UseVisualStyleBackColor = true;
            //
            // buttonOk
            //
            this.buttonOk.Location = new System.Drawing.Point(241, 174);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(103, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "butOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            //
            // buttonExit
            //
            this.buttonExit.Location = new System.Drawing.Point(350, 174);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(103, 23);
            this.buttonExit.TabIndex = 5;
            this.buttonExit.Text = "butExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            //
            // frmSoloModeQueryWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(465, 209);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxDoNotShow);
            this.Controls.Add(this.radioButtonFree);
            this.Controls.Add(this.radioButtonPro);
            this.Controls.Add(this.labelText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSoloModeQueryWindow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "title";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

using System.Windows.Forms;
using System.Drawing;

namespace ContentWindow
{
    partial class ExerciseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExerciseForm));
            this.htmlEditor = new System.Windows.Forms.WebBrowser();
            this.contentCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // htmlEditor
            // 
            this.htmlEditor.AllowNavigation = false;
            this.htmlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditor.Location = new System.Drawing.Point(0, 0);
            this.htmlEditor.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlEditor.Name = "htmlEditor";
            this.htmlEditor.Size = new System.Drawing.Size(673, 379);
            this.htmlEditor.TabIndex = 0;
            this.htmlEditor.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.htmlEditor_DocumentCompleted);
            // 
            // contentCheckTimer
            // 
            this.contentCheckTimer.Interval = 500;
            this.contentCheckTimer.Tick += new System.EventHandler(this.contentCheckTimer_Tick);
            // 
            // ExerciseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(673, 379);
            this.Controls.Add(this.htmlEditor);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExerciseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Exercise";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExerciseForm_FormClosing);
            this.LocationChanged += new System.EventHandler(this.ExerciseForm_LocationChanged);
            this.ResumeLayout(false);
        }


        #endregion

        private System.Windows.Forms.WebBrowser htmlEditor;
        private System.Windows.Forms.Timer contentCheckTimer;
    }
}

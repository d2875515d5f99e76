/*
 * A form holding a rich text box that fills its client area, docked to another form through a
 * FormDockHelper without aspect-ratio keeping. TextData replaces the box's plain text. A close
 * from the user or from code hides the form instead of destroying it, so the same instance can be
 * shown again.
 */
namespace VisualPlayer.Forms
{
    #region

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DockHelper;

    #endregion

    /// <summary>
    /// Summary description for TextControl.
    /// </summary>
    public class TextControl : Form
    {
        private RichTextBox richTextBox1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        private FormDockHelper docker;

        public FormDockHelper Docker
        {
            get
            {
                return this.docker;
            }
        }

        public TextControl(Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Add any constructor code after InitializeComponent call
            //
            this.docker = new FormDockHelper(this, dockForm, dockLoc, false);
            this.SizeChanged += new System.EventHandler(this.TextControl_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextControl_Closing);
            // The first size is set by hand because SizeChanged only fires on later changes. Until
            // TextData is set, the box shows its designer text.
            this.richTextBox1.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public string TextData
        {
            get
            {
                return this.richTextBox1.Text;
            }
            set
            {
                this.richTextBox1.Clear();
                // Assigning Text replaces the plain text, so any earlier formatting is not carried
                // over.
                this.richTextBox1.Text = value;
            }
        }

        private void TextControl_SizeChanged(object obj, EventArgs e)
        {
            this.richTextBox1.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        // Don't close, just hide form
        private void TextControl_Closing(object obj, FormClosingEventArgs e)
        {
            // Closes for other reasons, such as application exit or Windows shutdown, are let
            // through so the form does not block them.
            if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
            {
                return;
            }

            ((Form)obj).Hide();
            // A user or code close request becomes a hide, so the same form and its
            // text remain for the next Show.
            e.Cancel = true;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();

            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "richTextBox1";

            // 
            // TextControl
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.richTextBox1);
            this.Name = "TextControl";
            this.ShowInTaskbar = false;
            this.Text = "frmText";
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Shows RTF instructions in a read-only rich text box inside a window docked beside another form,
 * with a style-guide background and a localized title. The constructor builds the controls,
 * attaches the dock helper, loads localization, and then applies the colour, text and closable
 * flag. The Culture setter switches the thread's UI culture and reloads the title. The FormClosing
 * handler reads isClosable so that callers can stop the user from closing the window.
 */
using System; 
using System.ComponentModel;
using System.Drawing; 
using System.Data; 
using System.Windows.Forms; 
using System.Threading; 

namespace StudentApplication 
{ 
	public class InstructionsShow : System.Windows.Forms.Form 
	{ 
        #region Member variables
        private DockHelper.FormDockHelper docker;
		private StudentLocalization.Localization m_Localization = new StudentLocalization.Localization();  
        #endregion

		public InstructionsShow(ref StyleGuide a_StyleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl a_BmpLibrary, string a_Rtf,
									bool isClosable, System.Windows.Forms.Form dockForm, DockHelper.FormDockHelper.DockLocation dockLoc)
		{ 
			InitializeComponent(); 
            
            this.docker = new DockHelper.FormDockHelper(this, dockForm, dockLoc, false);
            // Must run before LoadLocalizationTexts, which reads the title string from this
            // object.
            m_Localization.Init("StudyLocalization", Application.StartupPath);
            
			LoadLocalizationTexts();

            this.BackColor = a_StyleGuide.GetPropertyColor( StyleGuideType.ActiveTextBackgroundColor );

            this.richTextBoxInstructionsShow.Rtf = a_Rtf;
            this.IsClosable = isClosable;
        } 
        public string Culture
        {
            set
            {
                // An invalid or null culture name raises an ArgumentException subtype, which is
                // swallowed; the previous UI culture then stays in effect and the title is still
                // reloaded.
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(value);
                }
                catch (ArgumentException)
                {
                    // mask exception
                }
                LoadLocalizationTexts();
            }
        }

        public DockHelper.FormDockHelper Docker
        {
            get { return this.docker; }
        }

		public string Rtf
		{
			set
			{
				this.richTextBoxInstructionsShow.Rtf = value;
			}
		}

        public bool IsClosable
        {
            set
            {
                this.isClosable = value;
            }
        }

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void LoadLocalizationTexts()
		{
			// Only the part after the fixed prefix comes from the localization table.
			this.Text = "Study Student - " + m_Localization.GetString("textInstructionsTitleText", "Instructions");
		}

        #region Locals
        private System.Windows.Forms.RichTextBox richTextBoxInstructionsShow;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts as true, so the window can be closed until the constructor or the IsClosable
        /// setter changes it.
        /// </summary>
        private bool isClosable = true;
        #endregion
        private void InstructionsShow_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Only closes with the UserClosing reason are cancelled. Windows shutdown, an owner
            // form closing or the application exiting still go through.
            if( ( e.CloseReason == CloseReason.UserClosing ) && ( !this.isClosable ) )
            {
                e.Cancel = true;
            }
        } 

        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        protected override void Dispose( bool disposing ) 
        { 
            if( disposing && ( components != null ) ) 
            { 
                components.Dispose(); 
            } 
            base.Dispose( disposing ); 
        } 

        #region Windows Form Designer generated code 

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor. 
        /// </summary> 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstructionsShow));
            this.richTextBoxInstructionsShow = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBoxInstructionsShow
            // 
            this.richTextBoxInstructionsShow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxInstructionsShow.BackColor = System.Drawing.Color.White;
            this.richTextBoxInstructionsShow.Location = new System.Drawing.Point(12, 12);
            this.richTextBoxInstructionsShow.Name = "richTextBoxInstructionsShow";
            this.richTextBoxInstructionsShow.ReadOnly = true;
            this.richTextBoxInstructionsShow.Size = new System.Drawing.Size(483, 318);
            this.richTextBoxInstructionsShow.TabIndex = 0;
            this.richTextBoxInstructionsShow.Text = "";
            // 
            // InstructionsShow
            // 
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(507, 342);
            this.Controls.Add(this.richTextBoxInstructionsShow);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InstructionsShow";
            this.Text = "Study Student - Instructions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstructionsShow_FormClosing);
            this.ResumeLayout(false);

        } 
        #endregion
    } 
}

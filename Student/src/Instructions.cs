/*
 * A resizable rich-text editor for writing instructions. The constructor applies style guide
 * colours, toolbar bitmaps, the given RTF and closable flag, localized texts, an installed-font
 * list and a cut/copy/paste/delete context menu. Toolbar buttons toggle bold, italic or underline
 * on the selection, and the font and size boxes replace the selection's font. Each selection
 * change pushes the selection's font back into the toolbar, under m_UpdatingToolbar so this does
 * not re-apply a font. Save raises eventSaveClicked with the current RTF and checkbox state
 * without closing, Cancel closes, and closing raises m_eClosed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Drawing = System.Drawing;
using Logger;
using Localization = StudentLocalization.Localization;

namespace StudentApplication
{
    public partial class Instructions : Form
    {
        /// <summary>
        /// Starts null and is set to null again in the constructor. Docker returns it as it is.
        /// </summary>
        private DockHelper.FormDockHelper docker = null;
        /// <summary>
        /// True while the selection handler writes into the font and size boxes. It makes their
        /// change handlers return instead of re-applying a font to the selection.
        /// </summary>
        private bool m_UpdatingToolbar = false;

        /// <summary>
        /// Save callback: the form, the editor's current RTF and the closable checkbox state.
        /// </summary>
        public delegate void delegateSaveClicked(object a_Sender, string a_Rtf, bool isClosable);
        public delegate void delegateFormClosed();
        public event delegateSaveClicked eventSaveClicked = null;
        /// <summary>
        /// Raised with no arguments from FormClosed, whether the window was closed by Cancel or by
        /// other means.
        /// </summary>
        public event delegateFormClosed m_eClosed = null;
        /// <summary>
        /// Lets LoadRtfFromFile re-post itself to the UI thread.
        /// </summary>
        public delegate void delegateLoadRtf(string filename);


        public DockHelper.FormDockHelper Docker
        {
            get
            {
                return docker;
            }
        }

        private Localization m_Localization = new Localization();
        public string Culture
        {
			// A new culture takes effect at once, because every localized text is reloaded right
			// after it is set.
			set
			{
				if (m_Localization != null)
				{
					m_Localization.Culture = value;
				}

				LoadLocalizationTexts();
			}
		}

		/// <summary>
		/// Write-only. The value comes back out only as the last argument of eventSaveClicked.
		/// </summary>
		public bool IsClosable
		{
			set
			{
				this.checkBoxIsClosable.Checked = value;
			}
		}


        

        /// <summary>
        /// The style guide and bitmap library are used without null checks, so both must be
        /// supplied.
        /// </summary>
        public Instructions(ref StyleGuide a_StyleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl a_BmpLibrary, string a_Rtf, bool a_Closable, string a_Culture)
        {     
            InitializeComponent();

            docker = null;

            // Localization is set up and given its culture before the texts are loaded, so the
            // first load already uses a_Culture.
            m_Localization.Init("StudyLocalization", System.Windows.Forms.Application.StartupPath);
            m_Localization.Culture = a_Culture;

            LoadLocalizationTexts();


            // Main background color
            // ---------------------
            this.BackColor = a_StyleGuide.GetPropertyColor(StyleGuideType.ActiveTextBackgroundColor);
            // The toolbar takes the form's colour so the editor area reads as one surface.
            this.toolStrip1.BackColor = this.BackColor;


            // Toolbar buttons
            // ---------------
            this.toolStripButtonBold.Image = new System.Drawing.Bitmap(a_BmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.BoldButton));
            this.toolStripButtonItalic.Image = new System.Drawing.Bitmap(a_BmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.ItalicButton));
            this.toolStripButtonUnderline.Image = new System.Drawing.Bitmap(a_BmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.UnderlineButton));
            // Starts the size box at 12, the third of the designer's sizes.
            this.toolStripComboBoxFontSize.SelectedItem = this.toolStripComboBoxFontSize.Items[2];
			// Instructions
			// ------------
			this.richTextBox1.Rtf = a_Rtf;

			// Checkbox
			// --------
			this.checkBoxIsClosable.Checked = a_Closable;

            // Keeps the anchored editor, toolbar and buttons from collapsing when the form is
            // resized small.
            this.MinimumSize = new Drawing.Size(300, 200);

            this.toolStripComboBoxFont.Items.Clear();
            int i = 0;
            // Stays 0 when no family is named Arial, so the first listed family is selected. With
            // families X, Arial, Y it ends at 1.
            int select = 0;
            foreach (System.Drawing.FontFamily fontFamily in System.Drawing.FontFamily.Families)
            {
                if (fontFamily.Name.Equals("Arial"))
                {
                    select = i;
                }
                this.toolStripComboBoxFont.Items.Add(fontFamily.Name);
                i++;
            }
            if (select > -1)
            {
                this.toolStripComboBoxFont.SelectedItem = this.toolStripComboBoxFont.Items[select];
            }
            
            // The ampersands mark the access-key letter of each menu entry.
            System.Windows.Forms.MenuItem menuCut = new System.Windows.Forms.MenuItem("&Cut");
            System.Windows.Forms.MenuItem menuCopy = new System.Windows.Forms.MenuItem("C&opy");
            System.Windows.Forms.MenuItem menuPaste = new System.Windows.Forms.MenuItem("&Paste");
            System.Windows.Forms.MenuItem menuDelete= new System.Windows.Forms.MenuItem("&Delete");
            // Add an event handler for Click.

            menuCut.Click += new System.EventHandler(this.menuItemCut_Click);
            menuCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            menuPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            menuDelete.Click += new System.EventHandler(this.menuItemDelete_Click);

            // Create a ContextMenu object.
            this.richTextBox1.ContextMenu = new System.Windows.Forms.ContextMenu();
            // Replaces the rich text box's default right-click behaviour with these four commands.
            this.richTextBox1.ContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { menuCut, menuCopy, menuPaste, menuDelete });
        }


        public void LoadRtfFromFile(string filename)
        {
            // Called off the UI thread, the method queues itself onto it and returns at once, so
            // the load happens later and asynchronously.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new delegateLoadRtf(LoadRtfFromFile), new object[] { filename });
            }
            else
            {
                try
                {
                    // A read failure or invalid RTF ends in the catch block below. There it is
                    // logged rather than passed on to the caller.
                    this.richTextBox1.Rtf = File.ReadAllText(filename);
                }
                catch (Exception e)
                {
                    LoggerClient.Log.LogError("Student_main", new string[] { "Instructions loafing RTF-content, exception occured: " + e.ToString() });
                }
            }
        }

        /// <summary>
        /// Delete menu event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemDelete_Click(object sender, System.EventArgs e)
        {
            // Replacing the selection with an empty string deletes it without touching the
            // clipboard, unlike Cut.
            this.richTextBox1.SelectedText = "";
        }

        /// <summary>
        /// Paste menu event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            // Clipboard operations act on the current selection or caret position in the editor.
            this.richTextBox1.Paste();
        }

        /// <summary>
        /// Copy menu event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            this.richTextBox1.Copy();
        }

        /// <summary>
        ///  Cut menu event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemCut_Click(object sender, System.EventArgs e)
        {
            this.richTextBox1.Cut();
        }


        #region Toolstrip event handlers


        
        /// <summary>
        /// Make bold
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonBold_Click(object sender, System.EventArgs e)
        {
            // Each style button toggles its own flag on the selection and leaves the other flags
            // as they are.
            this.UpdateRichTextFormatting(Drawing.FontStyle.Bold);
        }


        /// <summary>
        /// Make italic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonItalic_Click(object sender, System.EventArgs e)
        {
            this.UpdateRichTextFormatting(Drawing.FontStyle.Italic);
        }


        /// <summary>
        /// Make font underlined
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonUnderline_Click(object sender, System.EventArgs e)
        {
            this.UpdateRichTextFormatting(Drawing.FontStyle.Underline);
        }


        /// <summary>
        /// Update rich text style and font
        /// </summary>
        /// <param name="a_Style">FontStyle</param>
        private void UpdateRichTextFormatting(Drawing.FontStyle a_Style)
        {
            // SelectionFont is null when the selection spans different fonts, and then the style
            // click does nothing.
            if (this.richTextBox1.SelectionFont == null)
                return;

            Drawing.FontStyle l_Style = this.richTextBox1.SelectionFont.Style;
            // XOR flips only the clicked flag. Bold|Italic ^ Bold gives Italic, and Italic ^ Bold
            // gives Bold|Italic.
            l_Style ^= a_Style;

            // Font
            // ----
            this.richTextBox1.SelectionFont = new Drawing.Font(this.richTextBox1.SelectionFont, l_Style);
            // Refreshes the button check states immediately so they match the new style.
            this.richTextBox1_SelectionChanged(this, null);
        }


        

        /// <summary>
        /// Check toolbar button states when source text selection is changed
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void richTextBox1_SelectionChanged(object sender, EventArgs e)
        {
            // For a mixed-font selection the toolbar keeps its previous state.
            if (this.richTextBox1.SelectionFont == null)
                return;

            // Font style
            // ----------
            this.toolStripButtonBold.Checked = false;
            this.toolStripButtonItalic.Checked = false;
            this.toolStripButtonUnderline.Checked = false;    
            // Each button is checked only if its flag is present in the selection's style.
            if ((richTextBox1.SelectionFont.Style & Drawing.FontStyle.Bold) > 0)
            {
                this.toolStripButtonBold.Checked = true;
            }
            if ((richTextBox1.SelectionFont.Style & Drawing.FontStyle.Italic) > 0)
            {
                this.toolStripButtonItalic.Checked = true;
            }
            if ((richTextBox1.SelectionFont.Style & Drawing.FontStyle.Underline) > 0)
            {
                this.toolStripButtonUnderline.Checked = true;
            }

            // Font type
            // ---------
            m_UpdatingToolbar = true;
            // Only a family already in the list is shown. Writing Text changes the selected item
            // and raises SelectedIndexChanged, which the flag set just above suppresses.
            if (this.toolStripComboBoxFont.Items.IndexOf(richTextBox1.SelectionFont.FontFamily.Name) > -1)
            {
                this.toolStripComboBoxFont.Text = richTextBox1.SelectionFont.FontFamily.Name;
            }

            // Font size
            // ---------
            int fontsize = (int)this.richTextBox1.SelectionFont.Size;
            // The size is truncated before lookup: 10.5 matches "10". Sizes not in the list, such
            // as 9, leave the box unchanged.
            if (this.toolStripComboBoxFontSize.Items.IndexOf(fontsize.ToString()) > -1)
            {
                this.toolStripComboBoxFontSize.Text = ((int)this.richTextBox1.SelectionFont.Size).ToString();
            }
            // Re-enables the combo handlers for changes the user makes.
            m_UpdatingToolbar = false;
        }




        private void toolStripComboBoxFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_UpdatingToolbar)
                return;
            // Builds the font from the family and size boxes only, so the new font has regular
            // style. Any bold, italic or underline on the selection is dropped.
            richTextBox1.SelectionFont = new System.Drawing.Font(this.toolStripComboBoxFont.Text, float.Parse(this.toolStripComboBoxFontSize.Text));
            // Returns focus to the editor so typing continues at the selection.
            richTextBox1.Focus();
        }

        private void toolStripComboBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_UpdatingToolbar)
                return;
            // Same rebuild as the font handler: the family and size come from the two boxes, and
            // the style resets to regular.
            richTextBox1.SelectionFont = new System.Drawing.Font(this.toolStripComboBoxFont.Text, float.Parse(this.toolStripComboBoxFontSize.Text));
            richTextBox1.Focus();
        }
        #endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without raising eventSaveClicked, but FormClosed still raises m_eClosed.
            this.Close();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The form stays open after saving. With no subscriber, Save does nothing.
            if (eventSaveClicked != null)
                eventSaveClicked(this, this.richTextBox1.Rtf, this.checkBoxIsClosable.Checked);
        }

        private void richTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown runs before the key is handled, so the toolbar reflects the selection as it
            // was before the key took effect.
            this.richTextBox1_SelectionChanged(this, null);
        }

        #region --- localication methods ---

        private void LoadLocalizationTexts()
        {
            // Each lookup passes a key and an English fallback text.
            this.Text = m_Localization.GetString("textInstructionsTitle", "Add Instructions");
            toolStripButtonBold.ToolTipText = m_Localization.GetString("textInstructionsBoldButton", "Bold");
            toolStripButtonItalic.ToolTipText = m_Localization.GetString("textInstructionsItalicButton", "Italic");
            toolStripButtonUnderline.ToolTipText = m_Localization.GetString("textInstructionsUnderlineButton", "Underline");
            buttonSave.Text = m_Localization.GetString("saveText", "Save");
            buttonCancel.Text = m_Localization.GetString("buttonQueryCancel", "Cancel");
            checkBoxIsClosable.Text = m_Localization.GetString("textInstructionsCheckboxClosable", "Instruction is user closable");
        }

        #endregion


        private void richTextBox1_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void Instructions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Raised after the form has closed, whether by Cancel or by the window's close button.
            if (m_eClosed != null)
            {
                m_eClosed();
            }
        }
       

    }
}

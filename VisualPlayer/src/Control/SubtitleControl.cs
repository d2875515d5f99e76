/*
 * Shows subtitle RTF in a read-only, borderless rich text box inset by margins inside a full-size
 * panel, configured entirely through SetProperty keyed by SubtitlePropertyType. Margins are stored
 * in fields and applied on the next Size or Location call; top and left also move the box at once.
 * Callers therefore set margins before size. Text keeps the last RTF so a later Font call with a
 * size of 0 or less can restore its own formatting. A positive font size instead forces every
 * character to a pixel-sized font, white on black. When the content grows, the control raises its
 * parent's height to fit.
 */
namespace VisualPlayer.Control
{
    #region

    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    #endregion

    public enum SubtitlePropertyType
    {
        MarginTopTextBox,
        MarginBottomTextBox,
        MarginLeftTextBox,
        MarginRightTextBox,
        PanelColour,
        Size,
        Location,
        Text,
        Font
    }

    /// <summary>
    /// Summary description for SubtitleControl.
    /// </summary>
    public class SubtitleControl : System.Windows.Forms.UserControl
    {
        #region Private Variables

        private System.Windows.Forms.Panel basePanel;
        private System.Windows.Forms.RichTextBox textRichTextBox;
        

        /// <summary>
        /// Holds the last value passed as Text, kept unstyled so it can be reloaded when the font
        /// override is switched off.
        /// </summary>
        private string lastrtf;
        /// <summary>
        /// Pixel size for the forced font; only a value above 0 turns the override on.
        /// </summary>
        private float useDefaultFont; // set by user to override

        // Margins used in the text UI
        private int textTextboxTopMargin;
        /// <summary>
        /// Margins start at 0 in the constructor, so the text box fills the panel until margins are
        /// set.
        /// </summary>
        private int textTextboxLeftMargin;
        private int textTextboxRightMargin;
        private int textTextboxBottomMargin;

        public bool bVideoWindow; 
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        public SubtitleControl()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.textTextboxTopMargin = 0;
            this.textTextboxLeftMargin = 0;
            this.textTextboxRightMargin = 0;
            this.textTextboxBottomMargin = 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The text box's default foreground is RGB (1, 1, 1), the same value SubtitleWindow uses
        /// as its TransparencyKey. Text drawn in that exact colour shows through that window.
        /// </summary>
        private void InitializeComponent()
        {
            this.basePanel = new System.Windows.Forms.Panel();
            this.textRichTextBox = new System.Windows.Forms.RichTextBox();
            this.basePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // basePanel
            // 
            this.basePanel.BackColor = Color.White;
            this.basePanel.Controls.Add(this.textRichTextBox);
            this.basePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basePanel.Location = new System.Drawing.Point(0, 0);
            this.basePanel.Name = "basePanel";
            this.basePanel.Size = new System.Drawing.Size(356, 216);
            this.basePanel.TabIndex = 0;
            // 
            // textRichTextBox
            // 
            this.textRichTextBox.BackColor = Color.White;
            this.textRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textRichTextBox.Dock = System.Windows.Forms.DockStyle.None;
            this.textRichTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            this.textRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.textRichTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.textRichTextBox.Name = "textRichTextBox";
            this.textRichTextBox.ReadOnly = true;
            this.textRichTextBox.Size = new System.Drawing.Size(356, 216);
            this.textRichTextBox.TabIndex = 0;
            this.textRichTextBox.Text = "";
            this.textRichTextBox.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.textRichTextBox_ContentsResized);
            // 
            // SubtitleControl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.basePanel);
            this.Name = "SubtitleControl";
            this.Size = new System.Drawing.Size(356, 216);
            this.basePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        

        /// <summary>
        /// The main set property method.  Use property to decide how to
        /// set the property.
        /// </summary>
        /// <param name="property">
        /// The property.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        public void SetProperty(SubtitlePropertyType property, object item)
        {
            // item is unboxed with an exact-type cast in each case. Size needs a boxed Size,
            // Location a Point, PanelColour a Color, the margins an int, Text a string and Font a
            // float. For example, passing 12 (an int) for Font throws InvalidCastException. Keys
            // with no case do nothing.
            switch (property)
            {
                case SubtitlePropertyType.Size:
                    {
                        try
                        {
                            this.Size = (System.Drawing.Size)item;
                            this.basePanel.Size = (System.Drawing.Size)item;
                            // Example: a 296x80 size with 5-pixel margins on every side gives a
                            // 286x70 text box.
                            textRichTextBox.Size = new System.Drawing.Size(
                                        this.basePanel.Width - (this.textTextboxLeftMargin + this.textTextboxRightMargin),
                                        this.basePanel.Height - (this.textTextboxTopMargin + this.textTextboxBottomMargin));
                        }
                        catch
                        {
                            throw;
                        }
                        break;
                    }

                case SubtitlePropertyType.Location:
                    {
                        this.Location = (System.Drawing.Point)item;
                        // The text box is placed relative to the panel, at the left and top
                        // margins, not at the control's own location.
                        textRichTextBox.Location = new System.Drawing.Point(this.textTextboxLeftMargin, this.textTextboxTopMargin);
                        break;
                    }

                case SubtitlePropertyType.PanelColour:
                    {
                        // This colours the text box, not the panel. With margins set, the panel's
                        // white shows as a frame around the box.
                        this.textRichTextBox.BackColor = (System.Drawing.Color)item;
                        break;
                    }

                case SubtitlePropertyType.MarginTopTextBox:
                    {
                        this.textTextboxTopMargin = (int)item;
                        textRichTextBox.Location = new System.Drawing.Point(this.textTextboxLeftMargin, this.textTextboxTopMargin);
                        break;
                    }

                case SubtitlePropertyType.MarginBottomTextBox:
                    {
                        // Bottom and right margins are only stored; they take effect on the next
                        // Size call.
                        this.textTextboxBottomMargin = (int)item;
                        break;
                    }

                case SubtitlePropertyType.MarginLeftTextBox:
                    {
                        this.textTextboxLeftMargin = (int)item;
                        textRichTextBox.Location = new System.Drawing.Point(this.textTextboxLeftMargin, this.textTextboxTopMargin);
                        break;
                    }

                case SubtitlePropertyType.MarginRightTextBox:
                    {
                        this.textTextboxRightMargin = (int)item;
                        break;
                    }

                case SubtitlePropertyType.Text:
                    {
                        this.lastrtf = (string)item;

                        // With the override on, each new text is restyled right after it loads, so
                        // the forced font survives text changes.
                        if (this.useDefaultFont > 0)
                        {
                            this.BorderStyle = BorderStyle.None;
                            this.basePanel.BorderStyle = BorderStyle.None;
                            this.textRichTextBox.BorderStyle = BorderStyle.None;

                            string p = (string)item;
                            if (p != null && p.Length > 0)
                            {
                                this.textRichTextBox.Rtf = (string)item;
                            }
                            else
                            {
                                this.textRichTextBox.Clear();
                            }


                            // Selecting the first character makes SelectionFont report that
                            // character's font. Its family and style are kept while its size is
                            // replaced.
                            this.textRichTextBox.SelectionStart = 0;
                            this.textRichTextBox.SelectionLength = 1;
                            System.Drawing.Font currentFont = this.selectionFont();
                            this.textRichTextBox.SelectAll();
                            // Applies a black background, the given pixel size and white text to
                            // the whole content, then clears the selection.
                            this.textRichTextBox.SelectionBackColor = System.Drawing.Color.Black;
                            this.textRichTextBox.SelectionFont = new System.Drawing.Font(currentFont.FontFamily.Name, this.useDefaultFont, currentFont.Style, System.Drawing.GraphicsUnit.Pixel);
                            this.textRichTextBox.SelectionColor = System.Drawing.Color.White;
                            this.textRichTextBox.DeselectAll();
                        }
                        else
                        {
                            // A null text clears the box.
                            this.textRichTextBox.Rtf = (string)item ?? "";
                        }
                        
                        break;
                    }

                case SubtitlePropertyType.Font:
                    {
                        // The value must be a boxed float. A value of 0 or less reloads the plain
                        // RTF from lastrtf, which undoes any forced styling applied earlier.
                        this.useDefaultFont = (float)item;
                        if (this.useDefaultFont > 0)
                        {
                            this.BorderStyle = BorderStyle.None;
                            this.basePanel.BorderStyle = BorderStyle.None;
                            this.textRichTextBox.BorderStyle = BorderStyle.None;

                            this.textRichTextBox.SelectionStart = 0;
                            this.textRichTextBox.SelectionLength = 1;
                            // This restyles whatever text is already loaded, so Font and Text can
                            // be set in either order.
                            System.Drawing.Font currentFont = this.selectionFont();
                            this.textRichTextBox.SelectAll();
                            this.textRichTextBox.SelectionBackColor = System.Drawing.Color.Black;
                            this.textRichTextBox.SelectionFont = new System.Drawing.Font(currentFont.FontFamily.Name, this.useDefaultFont, currentFont.Style, System.Drawing.GraphicsUnit.Pixel);
                            this.textRichTextBox.SelectionColor = System.Drawing.Color.White;
                            this.textRichTextBox.DeselectAll();
                        }
                        else
                        {
                            this.textRichTextBox.Rtf = this.lastrtf ?? "";
                        }
                        
                        break;
                    }
            }
        }

        /// <summary>
        /// The font of the first character; an empty box has none and gives the box's own font.
        /// </summary>
        private System.Drawing.Font selectionFont()
        {
            return this.textRichTextBox.TextLength > 0 ? this.textRichTextBox.SelectionFont : this.textRichTextBox.Font;
        }

        private void textRichTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // grow the parent when the text needs more room
            if (e.NewRectangle.Height + 50 > this.Parent.Height)
            {
                // The parent only ever grows. For example, content 120 pixels high in a 150-pixel
                // parent needs 170, so the parent becomes 170; content 90 pixels high leaves it
                // unchanged. The control must have a parent when this event fires.
                this.Parent.Height = e.NewRectangle.Height + 50;
            }
        }
    }
}

/*
 * A fixed-size dialog that asks for a bookmark name and lays out a label and a textbox from style
 * guide margins, with an Apply/Cancel button area below them. The caller sets the captions and
 * tooltips through SetControlText and SetControlTooltip, subscribes to EventButton, and reads the
 * entered name with GetPropertyString. Apply, either the Apply button or Return in the textbox,
 * raises ApplyButtonClicked and then closes the window, so a handler can read the name while the
 * form is still open. Cancel closes the window without raising anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication 
{
	/// <summary>
	/// Summary description for BookmarkNameWindowControl.
	/// </summary>
	public class BookmarkNameWindowControl : System.Windows.Forms.Form
	{
        #region DECLARATIONS

        // Controls
        //-------------
		private System.Windows.Forms.TextBox bookmarkNameTextBox;
        /// <summary>
        /// Apply/Cancel button area created in the constructor. It stays null when the constructor
        /// returns early on a null style guide or bitmap library, so the button cases of
        /// SetControlText and SetControlTooltip need both arguments to have been supplied.
        /// </summary>
        private PopupWindowButtonAreaControl cpopwba;

        // Integer properties
        private int ctrlButtonDY;
        private int ctrlRightMargin;
        private int ctrlBottomMargin;
		private System.Windows.Forms.Label bookmarkNameLabel;
		/// <summary>
		/// Stays null because InitializeComponent creates no container here, so the null check in
		/// Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // Event handler
        public event BookmarkNameWindowEventHandler EventButton;
        #endregion DECLARATIONS


        #region PUBLIC METHODS

        //*************************************************************************
        // ONSTRUCTOR: CONTROL

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="styleGuide"></param>
        /// <param name="bmpLibrary"></param>
        public BookmarkNameWindowControl(StyleGuide styleGuide, BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
        {
            // All of the constructor, including the early return below, runs inside this using
            // block, so the helper's Dispose runs on every exit path.
            using ((SuspendReleaseHelper)this)
            {

                // Creates the label and textbox first so the style guide layout below can
                // reposition them.
                InitializeComponent();

                // Scales by screen DPI against the 96-DPI AutoScaleDimensions set in
                // InitializeComponent.
                AutoScaleMode = AutoScaleMode.Dpi;

                // With either argument missing, the form keeps its designer layout and fixed 340 x
                // 160 size and gets no button area.
                if (styleGuide == null || bmpLibrary == null)
                    return;



                // Set up initial properties
                this.ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);
                this.ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
                this.ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

                // Name textbox is always on the top left
                // ----------------------------------------
                this.bookmarkNameTextBox.Location = new Point(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight), styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
                // Replaces the location just set and puts the textbox under the label, at y = top
                // margin + label height + bottom margin (for example 16 + 23 + 8 = 47). The client
                // width then becomes right margin + textbox width + left margin. The client height
                // becomes textbox bottom + button area height + bottom margin + extra bottom
                // space. Setting both MinimumSize and MaximumSize to the resulting Size locks the
                // window at that size.
                this.bookmarkNameTextBox.Location = new Point(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight),
                    styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop) + this.bookmarkNameLabel.Height + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom));

                // Set client area
                // ---------------
                this.ClientSize = new Size(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight) + this.bookmarkNameTextBox.Width +
                    styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
                    this.bookmarkNameTextBox.Bottom +
                    styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) + +
                    styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom) +
                    styleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));

                // Set size constraints
                // --------------------         
                this.MinimumSize = this.MaximumSize = this.Size;



                // Background styles
                // -----------------
                BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

                // Create the button area
                // ----------------------
                this.cpopwba = new StudentApplication.PopupWindowButtonAreaControl(PopupControlButton.ApplyCancel, styleGuide, bmpLibrary);
                // Button-area clicks arrive in cpopwba_EventButton, which turns them into this
                // form's own EventButton notifications.
                this.cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);
                // Adding the button area to Controls makes it show with the form and be disposed
                // along with it.
                this.Controls.Add(cpopwba);

                // Focus to textbox
                // ----------------
                this.bookmarkNameTextBox.Focus();
                // Focus cannot take effect before the form is shown. Select records the textbox as
                // the active control, so typing starts there once the window appears.
                this.bookmarkNameTextBox.Select();
            }
        } // BookmarkNameWindowControl



        //----------------------------------------------------------------------------------
        // DIPOSE METHOD

        protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal; the base call runs in
			// both cases to release the window.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        } // Dispose

        //----------------------------------------------------------------------------------
        // INITIALIZE COMPONENT


        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BookmarkNameWindowControl));
            this.bookmarkNameTextBox = new System.Windows.Forms.TextBox();
            this.bookmarkNameLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bookmarkNameTextBox
            // 
            this.bookmarkNameTextBox.Location = new System.Drawing.Point(16, 56);
            this.bookmarkNameTextBox.MaxLength = 30;
            this.bookmarkNameTextBox.Name = "bookmarkNameTextBox";
            this.bookmarkNameTextBox.Size = new System.Drawing.Size(288, 20);
            this.bookmarkNameTextBox.TabIndex = 1;
            this.bookmarkNameTextBox.Text = "";
            this.bookmarkNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.bookmarkNameTextBox_KeyDown);
            // 
            // bookmarkNameLabel
            // 
            this.bookmarkNameLabel.Location = new System.Drawing.Point(16, 16);
            this.bookmarkNameLabel.Name = "bookmarkNameLabel";
            this.bookmarkNameLabel.Size = new System.Drawing.Size(304, 23);
            this.bookmarkNameLabel.TabIndex = 2;
            // 
            // BookmarkNameWindowControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(332, 126);
            this.Controls.Add(this.bookmarkNameLabel);
            this.Controls.Add(this.bookmarkNameTextBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(340, 160);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(340, 160);
            this.Name = "BookmarkNameWindowControl";
            this.ResumeLayout(false);

        }

        //*************************************************************************
        // SET PROPERTY: STRING

        /// <summary>
        /// Set String parameter
        /// </summary>
        /// <param name="control"></param>
        /// <param name="text">string: containing the text for the text property in the dialog</param>
        public void SetControlText(BookmarkNameWindowControlType control, string text)
        {
            // Routes the text to the button area, the title bar, the label or the textbox. Any
            // other control type is ignored.
            switch (control)
            {
                case BookmarkNameWindowControlType.ApplyButton:
                    // Both button cases write through the button area, so they need it to exist.
                    this.cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
                    break;
                   
                case BookmarkNameWindowControlType.CancelButton:
                    this.cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, text);
                    break;
                  
                case BookmarkNameWindowControlType.TitleText:
                    this.Text = text;
                    break;

                case BookmarkNameWindowControlType.BookmarkNameText:
                    // Sets the caption above the textbox, not the editable name.
                    this.bookmarkNameLabel.Text = text;
                    break;

                case BookmarkNameWindowControlType.BookmarkNameTextBox:
                    // Prefills the editable name. The textbox's MaxLength of 30 limits typing
                    // only, not text assigned in code.
                    this.bookmarkNameTextBox.Text = text;
                    break;
            } // switch

        } // SetControlText

        //*************************************************************************
        // SET PROPERTY: ToolTip

        /// <summary>
        /// Set ToolTip parameter
        /// </summary>
        /// <param name="control"></param>
        /// <param name="text">string: containing the tooltip for the text property in the dialog</param>
        public void SetControlTooltip(BookmarkNameWindowControlType control, string text)
        {
            // Only the two buttons take tooltips; the title, label and textbox types fall through
            // and are ignored.
            switch (control)
            {
                case BookmarkNameWindowControlType.ApplyButton:
                    this.cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText, text);
                    break;

                case BookmarkNameWindowControlType.CancelButton:
                    this.cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonTooltipText, text);
                    break;
            } // switch
        } // SetControlTooltip

        //*************************************************************************
        // GET PROPERTY: STRING

        /// <summary>
        /// Get values from dialog
        /// </summary>
        /// <param name="control">BookmarkNameWindowControlType: id of control which should be get</param>
        /// <returns>String: value of selected textbox</returns>
        public string GetPropertyString(BookmarkNameWindowControlType control)
        {
            // Only the textbox has a readable value. Every other control type yields null.
            if (control == BookmarkNameWindowControlType.BookmarkNameTextBox)
                return this.bookmarkNameTextBox.Text;

            return null;
        } // GetPropertyString

        #endregion PUBLIC METHODS

        #region NOTIFICATION METHODS

        //*************************************************************************
        // EVENT: BUTTON

        /// <summary>
        /// Click event from button area
        /// </summary>
        /// <param name="sender">System.Object</param>
        /// <param name="e">PopupWindowEventArgs</param>
        private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
        {
            // Cancel only closes. Apply first notifies subscribers and then closes, and any other
            // event type is ignored.
            switch (e.Event)
            {                
                case PopupControlEventType.CancelButtonClicked:
                    this.closeWindow(); 
                    break;

                case PopupControlEventType.ApplyButtonClicked:
                    // The event is raised before closing, so a handler can still call
                    // GetPropertyString on an open form.
                    OnMyEvent(new BookmarkNameWindowEventArgs(BookmarkNameWindowEventType.ApplyButtonClicked));
                    this.closeWindow();
                    break;
            }
        } // cpopwba_EventButton

        //*************************************************************************
        // EVENT: TEXTBOX

        /// <summary>
        /// Event: key down
        /// </summary>
        /// <param name="obj">System.Object</param>
        /// <param name="key">KeyEventArgs</param>
        private void bookmarkNameTextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
        {
            // Return in the name box acts exactly like the Apply button: it notifies and then
            // closes.
            if (key.KeyCode == System.Windows.Forms.Keys.Return)
            {
                OnMyEvent(new BookmarkNameWindowEventArgs(BookmarkNameWindowEventType.ApplyButtonClicked));
                this.closeWindow();
            }
        } // bookmarkNameTextBox_KeyDown

        //*************************************************************************
        // EVENT: ON BUTTON TYPE

        /// <summary>
        /// Called when button event occurs
        /// </summary>
        /// <param name="e">BookmarkNameWindowEventArgs</param>
        protected virtual void OnMyEvent(BookmarkNameWindowEventArgs e)
        {
            // With no subscribers the notification is dropped, but the callers still close the
            // window.
            if (EventButton != null)
                EventButton(this, e);
        } // OnMyEvent
     

        //*************************************************************************
        // EVENT: NONE

        /// <summary>
        /// Key down
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="key"></param>
        private void userNameTextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
        {
            // Return is turned into a simulated Apply click and passed through the button-area
            // handler, which notifies and closes.
            if (key.KeyCode == System.Windows.Forms.Keys.Return)
                cpopwba_EventButton(obj, new PopupWindowEventArgs(PopupControlEventType.ApplyButtonClicked));
        } // userNameTextBox_KeyDown

        #endregion NOTIFICATION METHODS

        #region GUI METHODS
        private void closeWindow()
        {
            // Closing ends the dialog. The window is never hidden and reused.
            this.Close();
        }

        #endregion GUI METHODS

    } // class BookmarkNameWindowControl
} // namespace StudentApplication

    // EOF

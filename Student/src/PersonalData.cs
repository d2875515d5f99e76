/*
 * Shows a small topmost dialog that collects a student's name, classroom seat or registration ID,
 * depending on the message type passed in. The constructor reads that type once and lays out only
 * the matching fields. It then builds the OK/Cancel button area beneath them, sizes the window to
 * fit and focuses the first field. Apply, or Enter in a field, raises EventButton with
 * ApplyButtonClicked and then closes the window, and the caller reads the entered values back
 * through GetPropertyString. In ID mode, APIDString.Parse checks the typed text on each change,
 * and the result gates both the Apply button and closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Logger;

using BitmapBmpLibraryControl;
using Message = GUIMessages.Message;


namespace StudentApplication
{
	/// <summary>
	/// Popup window asking the student for personal data.
	/// </summary>
	public class PersonalDataWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Raised with ApplyButtonClicked just before the window closes; Cancel closes the window
		/// without raising it.
		/// </summary>
		public event PersonalDataWindowEventHandler EventButton;

		System.Windows.Forms.TextBox userNameTextBox;
		System.Windows.Forms.Label userNameLabel;
		Message localMessage;
		StyleGuide localStyleGuide;
		BitmapBmpControl localBmpLibrary;
		System.Windows.Forms.Label userPositionLabel;
		System.Windows.Forms.TextBox userPositionTextBox;
		/// <summary>
		/// Copied from the message in the constructor; it decides which fields are laid out, which
		/// one gets focus, and whether closing is guarded.
		/// </summary>
		Message.MessageTypes messageBoxType;

		/// <summary>
		/// Created in userButtonPanel; it stays null when the constructor returns early, so members
		/// that use it rely on the full constructor path.
		/// </summary>
		PopupWindowButtonAreaControl cpopwba;

		const string maskAPExamID_pre2019 = "00000000";
		const string maskAPExamID = ">AAAAAAAA";
		const string maskAPCategoryID_pre2019 = ">L";

		private System.Windows.Forms.Label userAPTestIDlabel;
		private System.Windows.Forms.MaskedTextBox userAPTestIDtextBox;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Register the event ButtonClicked of this instance
		/// and performs init stuff.
		/// </summary>
		public PersonalDataWindow(StyleGuide styleGuide, BitmapBmpControl bmpLibrary, Message message)
		{
			using ((SuspendReleaseHelper)this)
			{
				this.localStyleGuide = styleGuide;
				this.localBmpLibrary = bmpLibrary;
				this.localMessage = message;
				this.messageBoxType = this.localMessage.Type;

				InitializeComponent();

				// MaskedTextBox runs type validation through the static Parse of this type, and
				// the result arrives in userAPTestIDtextBox_TypeValidationCompleted.
				this.userAPTestIDtextBox.ValidatingType = typeof(PersonalDataWindow.APIDString);

				// Without a style guide or bitmap library, no layout is done and cpopwba is never
				// created.
				if (styleGuide == null || bmpLibrary == null)
					return;

				//init variables

				EventButton = null;
				// Order matters: the button panel sizes the window from the Bottom of the fields
				// positioned here, and focus is set last, once every control exists.
				this.componentLocations();
				this.userButtonPanel();
				this.focusLocation();
			}
		}

		/// <summary>
		/// Cleanup all resources used by this instance.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Init stuff
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonalDataWindow));
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.userNameLabel = new System.Windows.Forms.Label();
			this.userPositionLabel = new System.Windows.Forms.Label();
			this.userPositionTextBox = new System.Windows.Forms.TextBox();
			this.userAPTestIDtextBox = new System.Windows.Forms.MaskedTextBox();
			this.userAPTestIDlabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// userNameTextBox
			// 
			this.userNameTextBox.Location = new System.Drawing.Point(8, 48);
			this.userNameTextBox.MaxLength = 30;
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.Size = new System.Drawing.Size(288, 20);
			this.userNameTextBox.TabIndex = 1;
			this.userNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userNameTextBox_KeyDown);
			// 
			// userNameLabel
			// 
			this.userNameLabel.Location = new System.Drawing.Point(8, 8);
			this.userNameLabel.Name = "userNameLabel";
			this.userNameLabel.Size = new System.Drawing.Size(288, 23);
			this.userNameLabel.TabIndex = 2;
			// 
			// userPositionLabel
			// 
			this.userPositionLabel.Location = new System.Drawing.Point(0, 88);
			this.userPositionLabel.Name = "userPositionLabel";
			this.userPositionLabel.Size = new System.Drawing.Size(296, 23);
			this.userPositionLabel.TabIndex = 3;
			// 
			// userPositionTextBox
			// 
			this.userPositionTextBox.Location = new System.Drawing.Point(8, 128);
			this.userPositionTextBox.MaxLength = 30;
			this.userPositionTextBox.Name = "userPositionTextBox";
			this.userPositionTextBox.Size = new System.Drawing.Size(288, 20);
			this.userPositionTextBox.TabIndex = 4;
			this.userPositionTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userPositionTextBox_KeyDown);
			// 
			// userAPTestIDtextBox
			// 
			this.userAPTestIDtextBox.Location = new System.Drawing.Point(8, 200);
			this.userAPTestIDtextBox.Mask = ">AAAAAAAA_A";
			this.userAPTestIDtextBox.Name = "userAPTestIDtextBox";
			this.userAPTestIDtextBox.Size = new System.Drawing.Size(100, 20);
			this.userAPTestIDtextBox.TabIndex = 5;
			this.userAPTestIDtextBox.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.userAPTestIDtextBox_MaskInputRejected);
			this.userAPTestIDtextBox.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.userAPTestIDtextBox_TypeValidationCompleted);
			this.userAPTestIDtextBox.TextChanged += new System.EventHandler(this.userAPTestIDtextBox_TextChanged);
			this.userAPTestIDtextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userAPTestIDtextBox_KeyDown);
			// 
			// userAPTestIDlabel
			// 
			this.userAPTestIDlabel.Location = new System.Drawing.Point(0, 168);
			this.userAPTestIDlabel.Name = "userAPTestIDlabel";
			this.userAPTestIDlabel.Size = new System.Drawing.Size(296, 23);
			this.userAPTestIDlabel.TabIndex = 6;
			// 
			// PersonalDataWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(324, 80);
			this.AutoSize = true;
			this.ControlBox = false;
			this.Controls.Add(this.userAPTestIDlabel);
			this.Controls.Add(this.userAPTestIDtextBox);
			this.Controls.Add(this.userPositionTextBox);
			this.Controls.Add(this.userPositionLabel);
			this.Controls.Add(this.userNameLabel);
			this.Controls.Add(this.userNameTextBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(200, 80);
			this.MinimizeBox = false;
			this.MaximumSize = new System.Drawing.Size(400, 400);
			this.Name = "PersonalDataWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		//----------------------- functions to be called publically (apart from constructor/constructors) ----------------------------

		/// <summary>
		///  Sets a property of one of the buttons/tasks of the popup
		///  window
		/// </summary>
		public void SetControlText(PersonalDataWindowControlType control, string text)
		{
			// Text for the OK and Cancel buttons goes to the button area; the other cases set the
			// title, a label, or prefill a text box. Control types not listed here, such as
			// UserAPTestID, are ignored.
			switch(control)
			{
				case PersonalDataWindowControlType.ApplyButton:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText,text);
					break;
				case PersonalDataWindowControlType.CancelButton:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText,text);
					break;
				case PersonalDataWindowControlType.TitleText:
					this.Text = text;
					break;
				case PersonalDataWindowControlType.UserNameText:
					this.userNameLabel.Text = text;
					break;
				case PersonalDataWindowControlType.UserNameTextBox:
					this.userNameTextBox.Text = text;
					break;
				case PersonalDataWindowControlType.UserClassroomPositionText:
					this.userPositionLabel.Text = text;
					break;
				case PersonalDataWindowControlType.UserClassroomPositionTextBox:
					this.userPositionTextBox.Text = text;
					break;
			}
			
		}

		/// <summary>
		/// Only the two buttons take tooltips; other control types are ignored.
		/// </summary>
		public void SetControlTooltip(PersonalDataWindowControlType control, string text)
		{
			switch(control)
			{
				case PersonalDataWindowControlType.ApplyButton:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText,text);
					break;
				case PersonalDataWindowControlType.CancelButton:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonTooltipText,text);
					break;
			}
		}

		/// <summary>
		///  Gets a property string
		/// </summary>
		public string GetPropertyString(PersonalDataWindowControlType control)
		{
			// Name and seat are trimmed, while the ID text is returned as is. For example, "  Ann
			// " gives "Ann", and "   " becomes null after the empty check below. Unlisted control
			// types also give null.
			string propertyString = null;
			switch(control)
			{
				case PersonalDataWindowControlType.UserNameTextBox:
					propertyString = this.userNameTextBox.Text.Trim();
					break;
				case PersonalDataWindowControlType.UserClassroomPositionTextBox:
					propertyString = this.userPositionTextBox.Text.Trim();
					break;
				case PersonalDataWindowControlType.UserAPTestID:
					propertyString = this.userAPTestIDtextBox.Text;
					break;
			}
			//no text entered - return null
			if (propertyString != null && propertyString.Length == 0)
				propertyString = null;

			return propertyString;
		}


		//---------------------------- private/scoped internal event handlers + functions ---------------------
		
		private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
		{
			// Shared by the button area and the Enter key handlers. Apply notifies subscribers
			// before closing, so handlers can still read the field values while the window is
			// open.
			switch(e.Event)
			{
				case PopupControlEventType.CancelButtonClicked:
				{
					this.closeWindow();
					break;
				}
				case PopupControlEventType.ApplyButtonClicked:
				{
					this.OnMyEvent(
						new PesonalDataEventArgs(PersonalDataWindowEventType.ApplyButtonClicked));
					this.closeWindow();
					break;
				}
			}
		}

		/// <summary>
		/// Call out event handler
		/// </summary>
		protected virtual void OnMyEvent(PesonalDataEventArgs e)
		{
			// Does nothing when no handler is subscribed.
			if (EventButton != null)
				EventButton(this, e);
		}

		private void userNameTextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
		{
			// Enter in the name box acts like Apply, with no check of the text.
			if (key.KeyCode == System.Windows.Forms.Keys.Return) 
				this.cpopwba_EventButton(obj, new PopupWindowEventArgs(PopupControlEventType.ApplyButtonClicked));
		}

		private void userPositionTextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
		{
			// Enter in the seat box acts like Apply, with no check of the text.
			if (key.KeyCode == System.Windows.Forms.Keys.Return) 
				this.cpopwba_EventButton(obj, new PopupWindowEventArgs(PopupControlEventType.ApplyButtonClicked));
		}

		private void userAPTestIDtextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
		{
			// Enter submits only when the ID passes APIDString.Parse, matching the state of the
			// Apply button. (The box's ValidatingType parse, called directly: Mono's
			// MaskedTextBox.ValidateText is not implemented.)
			if(key.KeyCode == System.Windows.Forms.Keys.Return && APIDString.Parse(this.userAPTestIDtextBox.Text) != null) this.cpopwba_EventButton(obj, new PopupWindowEventArgs(PopupControlEventType.ApplyButtonClicked));
		}

		/// <summary>
		/// Re-checks the ID on every change, so Apply is enabled only while the current text
		/// parses; whenever Parse returns null, Apply is disabled again.
		/// </summary>
		private void userAPTestIDtextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (APIDString.Parse(userAPTestIDtextBox.Text) != null) {
				cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonEnable);
			}
			else {
				cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonDisable);
			}
		}

		private void userAPTestIDtextBox_MaskInputRejected(object sender, System.Windows.Forms.MaskInputRejectedEventArgs e)
		{
		}
		/// <summary>
		/// Valid input enables Apply; invalid input cancels validation, so focus stays in the ID
		/// box.
		/// </summary>
		private void userAPTestIDtextBox_TypeValidationCompleted(object sender, System.Windows.Forms.TypeValidationEventArgs e)
		{
			if(e.IsValidInput)
			{
				cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonEnable);
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Close this window
		/// </summary>
		private void closeWindow()
		{
			this.Close();
		}

		/// <summary>
		/// Set component locations
		/// </summary>
		private void componentLocations()
		{
			// Everything starts disabled or hidden; each block below turns on only the fields its
			// message type needs.
			this.userNameLabel.Enabled = false;
			this.userNameTextBox.Enabled = false;
			this.userAPTestIDlabel.Visible = false;
			this.userAPTestIDtextBox.Visible = false;

			//Please Enter your name

			if (this.messageBoxType == Message.MessageTypes.UserName || 
				this.messageBoxType == Message.MessageTypes.ApUserNameAndTest)
			{
				this.userNameLabel.Enabled = true;
				this.userNameTextBox.Enabled = true;
				// The name label sits at the top-left margins, and its box sits directly under the
				// label's Bottom.
				this.userNameLabel.Location = 
					new Point(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
					this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
				this.userNameTextBox.Location = 
					new Point
					(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
					this.userNameLabel.Bottom);
			}
			else
			{
				this.userNameLabel.Visible = false;
				this.userNameTextBox.Visible = false;
			}


			//Please enter your classroom position(seat)

			this.userPositionLabel.Enabled = false;
			this.userPositionTextBox.Enabled = false;
			
			if (this.messageBoxType == Message.MessageTypes.Seat ||
				this.messageBoxType == Message.MessageTypes.ApUserNameAndTest)
			{
				// In the combined mode the seat fields follow the name box; for Seat alone they
				// start at the top margin. For example, a name box Bottom of 68 puts the seat
				// label at y 68.
				int y = 0;
				this.userPositionLabel.Enabled = true;
				this.userPositionTextBox.Enabled = true;

				if (this.messageBoxType == Message.MessageTypes.ApUserNameAndTest)
				{
					y = this.userNameTextBox.Bottom;
				}
				else
				{
					y = this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop);
				}

				this.userPositionLabel.Location = 
					new Point(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),y);
				this.userPositionTextBox.Location = 
					new Point(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
					this.userPositionLabel.Bottom);

			}
			else
			{
				this.userPositionLabel.Visible = false;
				this.userPositionTextBox.Visible = false;
			}


			//Please enter your AP Registration ID
			if (this.messageBoxType == Message.MessageTypes.ApTestRegistrationID)
			{   
				// The ID fields use PopupMarginRight as their x offset and the top margin as y;
				// the label text comes from the message itself.
				this.userAPTestIDlabel.Location = new Point(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight),this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
				this.userAPTestIDtextBox.Location = new Point(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight), this.userAPTestIDlabel.Bottom);
				
				//Set the label string
				this.userAPTestIDlabel.Text = localMessage.MessageString;
				this.userAPTestIDlabel.Visible = true;
				this.userAPTestIDtextBox.Visible = true;
				//set no controlbox
				this.ControlBox = false;
				// The close guard is hooked up only in ID mode.
				this.FormClosing += new FormClosingEventHandler(this.PersonalDataWindow_FormClosing);
			}



		}


		private void PersonalDataWindow_FormClosing(Object sender, FormClosingEventArgs e)
		{
			// In ID mode, a user-initiated close is refused while Apply is disabled, so the window
			// cannot be dismissed without a valid ID; other close reasons pass through.
			if (this.messageBoxType == Message.MessageTypes.ApTestRegistrationID &&
				e.CloseReason == CloseReason.UserClosing &&
				!this.cpopwba.GetPropertyButton(PopupControlPropertyType.ApplyButtonStatus))
			{
				e.Cancel = true;
			}
		}


		/// <summary>
		/// Window button panel
		/// </summary>
		private void userButtonPanel()
		{
			int i_height;
			int i_width;

			// The lowest enabled text box sets the window size. In ID mode neither box is enabled,
			// so the hidden name box's Bottom and Width are used.
			if (this.userPositionTextBox.Enabled)
			{
				i_height = this.userPositionTextBox.Bottom;
				i_width = this.userPositionTextBox.Width;
			}
			else
			{
				i_height = this.userNameTextBox.Bottom;
				i_width = this.userNameTextBox.Width;
			}
			// Width is left margin + right margin + box width; height is box Bottom + button area
			// + bottom margin + extra space. With margins of 10, a box width of 288, a Bottom of
			// 68, a button area of 40, a bottom margin of 10 and extra space of 5, the client area
			// is 308 by 123.
			this.ClientSize = 
				new Size
				(this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft) +
				this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight) +
				i_width,
				i_height + 
				this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) +
				this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom) +
				this.localStyleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));
			// Pins the outer size so the window cannot be resized.
			this.MinimumSize = this.MaximumSize = this.Size;

			//Set backcolor
			this.BackColor = this.localStyleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);
			this.cpopwba = 
				new PopupWindowButtonAreaControl(PopupControlButton.Visible_OK_Cancel,
				this.localStyleGuide,
				this.localBmpLibrary);
			// Routes the button area's OK and Cancel clicks into cpopwba_EventButton.
			this.cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

			this.Controls.Add(this.cpopwba);

			//APTest starts out ungranted
			if (this.messageBoxType == Message.MessageTypes.ApTestRegistrationID)
			{
				// In ID mode, Apply stays disabled until the TextChanged handler sees a valid ID.
				this.cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonDisable);
			}
		}

		/// <summary>
		/// Focus location
		/// </summary>
		private void focusLocation()
		{
			// Focus goes to the first field shown for the type; any type other than the name and
			// ID types falls through to the seat box.
			if (this.messageBoxType == Message.MessageTypes.UserName || 
				this.messageBoxType == Message.MessageTypes.ApUserNameAndTest)
			{
				this.userNameTextBox.Focus();
				this.userNameTextBox.Select();
			}
			else if (this.messageBoxType == Message.MessageTypes.ApTestRegistrationID)
			{
				this.userAPTestIDtextBox.Focus();
				this.userAPTestIDtextBox.Select();
			}
			else
			{
				this.userPositionTextBox.Focus();
				this.userPositionTextBox.Select();
			}
		}

        public class APIDString
        {
            /// <summary>
            /// Returns the input string itself when it looks like an ID, and null otherwise;
            /// callers only test the result for null.
            /// </summary>
            public static object Parse(string str)
            {
                return Parse(str, null);
            }
            public static object Parse(string str, System.IFormatProvider f)
            {   
                if (str == null) return null;
                // Rejects anything shorter than 10 characters before the pattern test.
                if (str.Length < 10) return null;
                // Requires eight word characters, an underscore and one of A, O or Z. The match is
                // not anchored, so it may sit anywhere in the string: "ABCD1234_A" passes, while
                // "ABCD1234_B" fails.
                if (! Regex.IsMatch(str, @"\w{8}_[AOZ]", RegexOptions.CultureInvariant)) return null;
                return str;
            }

            public APIDString() 
            {
            }

        }

		/// <summary>
		/// Changing this after construction does not redo layout, button state or focus; the close
		/// guard reads the current value.
		/// </summary>
		public Message.MessageTypes MessageBoxType
		{
			get
			{
				return this.messageBoxType;
			}
			set
			{
				this.messageBoxType = value;
			}
		}
	}



	/// <summary>
	/// Arguments for the Personal Data Window events
	/// </summary>
	public class PesonalDataEventArgs: System.EventArgs
	{
		/// <summary>
		/// Carries only the event type; the window above raises it only with ApplyButtonClicked.
		/// </summary>
		private PersonalDataWindowEventType type;

		public PesonalDataEventArgs(PersonalDataWindowEventType typeParameter)
		{
			this.type = typeParameter;
		}

		//--------------- fields ------------------
		public PersonalDataWindowEventType Event
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
	}
}

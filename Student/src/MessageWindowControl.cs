using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GUICommon;
using BitmapBmpLibraryControl;

namespace StudentApplication
{
	/// <summary> 
	/// Popup window for sending and receiving messages.
	/// </summary>
	public class MessageWindowControl : Form
	{
		private System.Windows.Forms.TextBox textBox1;
		private ToolTip toolTip1;

		private System.ComponentModel.IContainer components;

		private MessageWindowType windowType;

		/// <summary>
		/// Saved link after link clicked event
		/// </summary>
		private string savedLink;

		/// <summary>
		/// Popup window button area
		/// </summary>
		private PopupWindowButtonAreaControl cpopwba;

		/// <summary>
		/// Needed control measures
		/// </summary>
		private int ctrlButtonDY;
		private int ctrlRightMargin;
		private int ctrlBottomMargin;

		/// <summary>
		/// Standard event handler.
		/// </summary>
		public event MessageWindowEventHandler EventButton;
		private RichTextBox receiveMsgRichTextBox;

		/// <summary>
		/// One form serves both directions: Type picks which text box is shown and which button the
		/// area carries. Layout is decided once here, so setting Type later does not swap the
		/// boxes.
		/// </summary>
		public MessageWindowControl(ref StyleGuide styleGuide, ref BitmapBmpControl bmpLibrary, MessageWindowType type, int x, int y)
		{
			using ((SuspendReleaseHelper)this)
			{
			InitializeComponent();
      AutoScaleMode = AutoScaleMode.Dpi;

			Type = type;

			if (type == MessageWindowType.ReceiveMessage)
			{
				receiveMsgRichTextBox.Cursor = Cursors.Arrow;
			}
			else
			{
				receiveMsgRichTextBox.Cursor = Cursors.IBeam;
				
			}

			EventButton = null;

			// Without a style guide the constructor stops here. No margins or colors are applied,
			// and no button area is created or added.
			if (styleGuide == null) return;

			// Get needed control measures from the style guide
			ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);
			ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
			ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

			this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor); // BackColor of the Form

			switch (Type)
			{
				case MessageWindowType.SendMessage:

					textBox1.Visible = true;
					receiveMsgRichTextBox.Visible = false;

					// Set default test box size
					textBox1.Location = new Point(
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
					// Example: with the designer client size 364x261, margins of left 12, right
					// 12, top 8 and bottom 8, and a 40 px button area, the box is 340 wide and 261
					// - 56 = 205 high.
					textBox1.Size = new Size(ClientSize.Width - (styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft) +
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight)),
						ClientSize.Height - (ctrlButtonDY + 
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop)
						+ styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom)));

					// Create the popup window button area
					cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.Send, styleGuide, bmpLibrary);
					
					break;
				case MessageWindowType.ReceiveMessage:

					textBox1.Visible = false;
					receiveMsgRichTextBox.Visible = true;
	
					// Set default test box size
					receiveMsgRichTextBox.Location = new Point(
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft),
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
					receiveMsgRichTextBox.Size = new Size(ClientSize.Width - (styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft) +
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight)),
						ClientSize.Height - (ctrlButtonDY +
						styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop)
						+ styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom)));
					
					// Create the popup window button area
					cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.Reply, styleGuide, bmpLibrary);
					break;
			}

			// Register for button events
			cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

			// Add the button area into the controls
			this.Controls.Add(cpopwba);
			}

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Popup Window Button area processing

		private void cpopwba_EventButton(System.Object sender, PopupWindowEventArgs e)
		{
			switch (e.Event)
			{
					//all button clicked receive msgs will get called here 
				case PopupControlEventType.ApplyButtonClicked:		// Apply button pressed
				case PopupControlEventType.CancelButtonClicked:		// Cancel button pressed
					// Cancel raises its event and closes the window in both modes.
					if (e.Event == PopupControlEventType.CancelButtonClicked)
					{
						OnMyEvent(new MessageEventArgs(MessageWindowEventType.CancelButtonClicked));
						//need to close the form
						Close();
					}
					else
					{
						if (Type == MessageWindowType.SendMessage)
						{
							OnMyEvent(new MessageEventArgs(MessageWindowEventType.SendButtonClicked));
							//need to close the form
							Close();
						}
						else if (Type == MessageWindowType.ReceiveMessage)
						{
							// In receive mode, Reply passes the received text and leaves the
							// window open. In send mode the event is raised before Close, so the
							// handler can still read the typed text through GetProperty.
							OnMyEvent(new MessageEventArgs(MessageWindowEventType.ReplyButtonClicked, receiveMsgRichTextBox.Text));
						}
					}
					break;
			}
		}


		#endregion

		#region Event Handling

		protected virtual void OnMyEvent(MessageEventArgs e) 
		{
			if (EventButton != null) 
			{
				EventButton(this, e);
			}
		}

		#endregion

		private void textBox1_KeyDown(Object obj, System.Windows.Forms.KeyEventArgs key)
		{
			// Enter sends only when there is text and the send button is enabled. Otherwise, or
			// with Ctrl or Shift held, the key is left to the multiline box.
			if (key.KeyCode == Keys.Return
				&& textBox1.Text.Length > 0
				&& cpopwba.GetPropertyButton(PopupControlPropertyType.ApplyButtonStatus)) // Is send button enable?
			{
				if ((ModifierKeys & Keys.Control) == Keys.Control // IF Control is pressed
					|| (ModifierKeys & Keys.Shift) == Keys.Shift) // OR Shift is pressed
				{
					// A new line is created in the textbox
					return;
				}

				OnMyEvent(new MessageEventArgs(MessageWindowEventType.SendButtonClicked));
				//need to close the form
				Close();
			}
		}

    private void receiveMsgRichTextBox_LinkClicked(Object obj, System.Windows.Forms.LinkClickedEventArgs args)
    {
      // The link is saved before the event is raised so the handler can fetch it with
      // GetProperty(LinkClicked). It keeps the last link until another click.
      savedLink = args.LinkText;
      OnMyEvent(new MessageEventArgs(MessageWindowEventType.LinkClicked));
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageWindowControl));
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.receiveMsgRichTextBox = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // textBox1
      // 
      this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.textBox1.Location = new System.Drawing.Point(12, 8);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBox1.Size = new System.Drawing.Size(340, 241);
      this.textBox1.TabIndex = 0;
      this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
      // 
      // receiveMsgRichTextBox
      // 
      this.receiveMsgRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.receiveMsgRichTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.receiveMsgRichTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.receiveMsgRichTextBox.Location = new System.Drawing.Point(12, 8);
      this.receiveMsgRichTextBox.Name = "receiveMsgRichTextBox";
      this.receiveMsgRichTextBox.Size = new System.Drawing.Size(340, 241);
      this.receiveMsgRichTextBox.TabIndex = 6;
      this.receiveMsgRichTextBox.Text = "";
      this.receiveMsgRichTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.receiveMsgRichTextBox_LinkClicked);
      this.receiveMsgRichTextBox.SelectionChanged += new System.EventHandler(this.receiveMsgRichTextBox_SelectionChanged);
      this.receiveMsgRichTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.receiveMsgRichTextBox_MouseDown);
      // 
      // MessageWindowControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
      this.ClientSize = new System.Drawing.Size(364, 261);
      this.Controls.Add(this.receiveMsgRichTextBox);
      this.Controls.Add(this.textBox1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(380, 300);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(280, 200);
      this.Name = "MessageWindowControl";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region Properties

		public MessageWindowType Type
		{
			get
			{
				return this.windowType;
			}
			set
			{
				this.windowType = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Send and Reply both set the single Apply button's text. MessageText fills only the box
		/// that belongs to the current Type.
		/// </summary>
		public void SetControlText(MessageWindowControlType control, string text)
		{
			switch (control)
			{
				case MessageWindowControlType.SendButton:

					// Set the send button text
					cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
					break;

				case MessageWindowControlType.CancelButton:

					// Set the cancel button text
					cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, text);
					break;

				case MessageWindowControlType.ReplyButton:

					// Set the reply button text
					cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
					break;

				case MessageWindowControlType.TitleText:

					// Set the Form's text
					this.Text = text;
					break;
 
				case MessageWindowControlType.MessageText:

					if (this.Type == MessageWindowType.SendMessage)
					{
						// Set the Text area as it is a Type of "SendMessage"
						textBox1.Text = text;
					}
					if (this.Type == MessageWindowType.ReceiveMessage)
					{
						// Set the Text area as it is a Type of "ReceiveMessage"
						receiveMsgRichTextBox.Text = text;
					}
					break;

				default:
					break;
			}
		}

		public void SetControlTooltip(MessageWindowControlType control, string text)
		{
			switch (control)
			{
				case MessageWindowControlType.SendButton:

					// Set the send button tooltip text
					cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText, text);
					break;

				case MessageWindowControlType.CancelButton:

					// Set the cancel button tooltip text
					cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonTooltipText, text);
					break;

				case MessageWindowControlType.ReplyButton:

					// Set the reply button tooltip text = Apply Button 
					cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText, text);
					break;

				// Only the send box gets a tooltip, whatever the Type.
				case MessageWindowControlType.TextArea:

					// Set the TextArea's tooltip text
					toolTip1.SetToolTip(this.textBox1, text);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Each message ends with "\n", so consecutive calls land on separate lines. After
		/// appending, the caret moves to the end with nothing selected.
		/// </summary>
		public void AddMessage(string message)
		{	
			// Active when new message comes from tutor and is set on receiveMsgRichTextBox 
			receiveMsgRichTextBox.AppendText(message + "\n");
			receiveMsgRichTextBox.ReadOnly = true;
			receiveMsgRichTextBox.SelectionStart = receiveMsgRichTextBox.TextLength;
			receiveMsgRichTextBox.SelectionLength = 0; 
		
			textBox1.Select();
			textBox1.Focus();
			return;
		}

		/// <summary>
		/// Send and Reply act on the same Apply button, so enabling or disabling one affects the
		/// other.
		/// </summary>
		public void SetCommand(MessageWindowControlAction action)
		{
			switch (action)
			{
				case MessageWindowControlAction.EnableSendButton:

					// Enable button “Apply”
					cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonEnable);
					break;

				case MessageWindowControlAction.DisableSendButton:

					// Disable button “Apply”
					cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonDisable);
					break;
				
				case MessageWindowControlAction.EnableReplyButton:

					// ENable button “Apply”
					cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonEnable);
					break;

				case MessageWindowControlAction.DisableReplyButton:

					// Disable button “Apply”
					cpopwba.SetProperty(PopupControlPropertyType.ApplyButtonDisable);
					break;

				default:
					break;
			}
		}


		/// <summary>
		/// Text always reads the send box, even in receive mode. LinkClicked is null until a link
		/// has been clicked, and every other property gives null.
		/// </summary>
		public string GetProperty(MessageWindowProperty property)
		{
			switch (property)
			{
				case MessageWindowProperty.Text:
					return textBox1.Text;

				case MessageWindowProperty.LinkClicked:
					return savedLink;

				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Only the received text is cleared; the send box keeps its content.
		/// </summary>
		public void ClearContents()
		{
			receiveMsgRichTextBox.Clear();
		}

		//This function is to deselect all text that has been selected for drag and drop
		private void receiveMsgRichTextBox_SelectionChanged(object sender, EventArgs e)
		{
			// Any selection collapses immediately, so text in the received box cannot be selected
			// by mouse or keyboard.
			receiveMsgRichTextBox.SelectionLength = 0;
		}

		//this is to set the focus to textbox as soon as you click on receive message blank space.
		private void receiveMsgRichTextBox_MouseDown(object sender, MouseEventArgs e)
		{
			textBox1.Focus();
		}

		#endregion

	}
}

/*
 * A Windows Forms user control that shows a chat panel: an input box, a read-only output pane, a
 * rooms combo box, and lists for the participants and the chairman. User actions such as sending,
 * choosing a room, clicking a link or asking for the floor are not handled here; they are raised
 * through EventChat as an EventTypeChat value. The host then pulls data back with GetProperty or
 * SelectedRoom. The host configures the control through SetText, SetControlImage, SetTooltip and
 * the two SetCommand overloads. In round-table mode both lists are owner-drawn with microphone
 * icons, and a local chairman can grant or withdraw speaking rights through confirmation dialogs
 * and the conference object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using ButtonControl;
using RoundTableLogic;
using STM;
using STM.Objects;

namespace ChatControl
{
	public class Chat : System.Windows.Forms.UserControl
	{
		#region Private

		/// <summary>
		/// Holds the last link clicked in the output pane, so the host can read it with
		/// GetProperty(LinkClicked) after the LinkClicked event.
		/// </summary>
		private string savedLink;
		/// <summary>
		/// Keeps the enum default until SetCommand(ChatMode) sets it; painting and both DrawItem
		/// handlers act only in RoundTable.
		/// </summary>
		private ChatMode chatMode;
		/// <summary>
		/// The five icons are supplied through SetCommand and are drawn only by the owner-draw
		/// handlers and Chat_Paint.
		/// </summary>
		private Icon micIcon = null;
		private Icon micMuteIcon = null;
		private Icon requestMicIcon = null;
		private Icon ledOffImage = null;
		private Icon ledOnImage = null;
		/// <summary>
		/// Set by UpdateParticipantAudioMode while the local participant has FullAccess; Chat_Paint
		/// draws the LED icon only when it is true.
		/// </summary>
		private bool bOnAir = false;

		private System.Windows.Forms.ListBox participantsListBox;
		private System.Windows.Forms.Label roomsLabel;
		private System.Windows.Forms.Label participantsLabel;
		private System.Windows.Forms.Label inputLabel;
		private System.Windows.Forms.Label outputLabel;
		private System.Windows.Forms.ComboBox roomsComboBox;
		private ButtonControl.Button sendButton;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox inputTextBox;
		private ButtonControl.Button RequestMicButton;
		private ScrollableRichTextBox outputRichTextBox;
		private System.Windows.Forms.Label labelOnAir;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox chairmanListBox;
		private System.Windows.Forms.Label chairmanLabel;
		/// <summary>
		/// The participant whose User equals the user passed to AddChatParticipant; it stays null
		/// until then, and every mic-related handler returns early while it is null.
		/// </summary>
		private Participant m_MyParticipant;
		/// <summary>
		/// Set through SetCommand(SetConference); participantsListBox_MouseClick calls
		/// SetActiveSpeaker on it.
		/// </summary>
		private Conference m_MyConference;
		private IUser m_MyUser;
		private ButtonControl.Button charMapButton;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;

		/// <summary>
		/// Shown in place of null entries in AddChatParticipantList.
		/// </summary>
		private string userDefaultName = "?";
		private string textMuteMicText = "Mute Microphone?";
		private string textUnMuteMicText = "Unmute Microphone?";
		private string textMuteMicTitle = "Round-table activity - Study Student";
		/// <summary>
		/// The "#1" in this text and in the remove text is replaced by the participant's name
		/// before the dialog is shown.
		/// </summary>
		private string textParticipantGiveMicText = "Give student #1 right to speak";
		private string textParticipantGiveMicTitle = "Round-table activity - Study Student";
		private string textParticipantRemoveMicText = "Remove right to speak from student #1";
		private string textMyName = "Me";

        #endregion

        #region Properties

		/// <summary>
		/// Returns the combo box item, which is a string added by AddRoom, or null when nothing is
		/// selected; hosts read it after the RoomSelected event.
		/// </summary>
		public object SelectedRoom
		{
			get
			{
				return (roomsComboBox.SelectedItem);
			}
		}

		#endregion

        #region Constructors

		public Chat()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set default values
			inputTextBox.Text = null;
			outputRichTextBox.Text = null;
			// The combo box stays disabled until AddRoom adds the first room.
			roomsComboBox.Enabled = false;
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Both list boxes start as OwnerDrawFixed with no DrawItem handler attached;
		/// SetCommand(ChatMode) later attaches or removes the handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.roomsComboBox = new System.Windows.Forms.ComboBox();
			this.roomsLabel = new System.Windows.Forms.Label();
			this.participantsLabel = new System.Windows.Forms.Label();
			this.participantsListBox = new System.Windows.Forms.ListBox();
			this.inputTextBox = new System.Windows.Forms.TextBox();
			this.inputLabel = new System.Windows.Forms.Label();
			this.outputLabel = new System.Windows.Forms.Label();
			this.sendButton = new ButtonControl.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.RequestMicButton = new ButtonControl.Button();
			this.outputRichTextBox = new ScrollableRichTextBox();
			this.labelOnAir = new System.Windows.Forms.Label();
			this.chairmanListBox = new System.Windows.Forms.ListBox();
			this.chairmanLabel = new System.Windows.Forms.Label();
			this.charMapButton = new ButtonControl.Button();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// roomsComboBox
			// 
			this.roomsComboBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.roomsComboBox.Location = new System.Drawing.Point(10, 24);
			this.roomsComboBox.Name = "roomsComboBox";
			this.roomsComboBox.Size = new System.Drawing.Size(110, 21);
			this.roomsComboBox.TabIndex = 1;
			this.roomsComboBox.Visible = false;
			this.roomsComboBox.SelectedIndexChanged += new System.EventHandler(this.roomsComboBox_SelectedIndexChanged);
			// 
			// roomsLabel
			// 
			this.roomsLabel.BackColor = System.Drawing.Color.Transparent;
			this.roomsLabel.Location = new System.Drawing.Point(10, 8);
			this.roomsLabel.Name = "roomsLabel";
			this.roomsLabel.Size = new System.Drawing.Size(100, 16);
			this.roomsLabel.TabIndex = 2;
			this.roomsLabel.Visible = false;
			// 
			// participantsLabel
			// 
			this.participantsLabel.BackColor = System.Drawing.Color.Transparent;
			this.participantsLabel.Location = new System.Drawing.Point(10, 74);
			this.participantsLabel.Name = "participantsLabel";
			this.participantsLabel.Size = new System.Drawing.Size(110, 16);
			this.participantsLabel.TabIndex = 3;
			// 
			// participantsListBox
			// 
			this.participantsListBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.participantsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.participantsListBox.HorizontalScrollbar = true;
			this.participantsListBox.ItemHeight = 16;
			this.participantsListBox.Location = new System.Drawing.Point(10, 90);
			this.participantsListBox.Name = "participantsListBox";
			this.participantsListBox.Size = new System.Drawing.Size(110, 20);
			this.participantsListBox.Sorted = true;
			this.participantsListBox.TabIndex = 4;
			this.participantsListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.participantsListBox_MouseClick);
			this.participantsListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.participantsListBox_MouseDown);
			// 
			// inputTextBox
			// 
			this.inputTextBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.inputTextBox.Location = new System.Drawing.Point(10, 192);
			this.inputTextBox.Multiline = true;
			this.inputTextBox.Name = "inputTextBox";
			this.inputTextBox.Size = new System.Drawing.Size(256, 20);
			this.inputTextBox.TabIndex = 6;
			this.inputTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
			// 
			// inputLabel
			// 
			this.inputLabel.BackColor = System.Drawing.Color.Transparent;
			this.inputLabel.Location = new System.Drawing.Point(10, 176);
			this.inputLabel.Name = "inputLabel";
			this.inputLabel.Size = new System.Drawing.Size(202, 13);
			this.inputLabel.TabIndex = 7;
			// 
			// outputLabel
			// 
			this.outputLabel.BackColor = System.Drawing.Color.Transparent;
			this.outputLabel.Location = new System.Drawing.Point(128, 8);
			this.outputLabel.Name = "outputLabel";
			this.outputLabel.Size = new System.Drawing.Size(74, 16);
			this.outputLabel.TabIndex = 8;
			// 
			// sendButton
			// 
			this.sendButton.ButtonImage = null;
			this.sendButton.ButtonText = "";
			this.sendButton.Visible = true;
			this.sendButton.Location = new System.Drawing.Point(285, 198);
			this.sendButton.Name = "sendButton";
			this.sendButton.Size = new System.Drawing.Size(10, 10);
			this.sendButton.Enabled = true;
			this.sendButton.TabIndex = 9;
			this.sendButton.Tooltip = "";
			this.sendButton.EventButton += new ButtonControl.MyEventHandler(this.sendButton_EventButton);
			// 
			// RequestMicButton
			// 
			this.RequestMicButton.ButtonImage = null;
			this.RequestMicButton.ButtonText = "";
			this.RequestMicButton.Location = new System.Drawing.Point(330, 173);
			this.RequestMicButton.Name = "RequestMicButton";
			this.RequestMicButton.Size = new System.Drawing.Size(10, 10);
			this.RequestMicButton.Enabled = true;
			this.RequestMicButton.TabIndex = 11;
			this.RequestMicButton.Tooltip = "";
			this.RequestMicButton.Visible = true;
			this.RequestMicButton.EventButton += new ButtonControl.MyEventHandler(this.RequestMicButton_EventButton);
			// 
			// outputRichTextBox
			// 
			this.outputRichTextBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.outputRichTextBox.Location = new System.Drawing.Point(128, 24);
			this.outputRichTextBox.Name = "outputRichTextBox";
			this.outputRichTextBox.ReadOnly = true;
			this.outputRichTextBox.Size = new System.Drawing.Size(221, 147);
			this.outputRichTextBox.TabIndex = 10;
			this.outputRichTextBox.Text = "";
			this.outputRichTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.outputRichTextBox_LinkClicked);
			// 
			// labelOnAir
			// 
			this.labelOnAir.BackColor = System.Drawing.Color.Transparent;
			this.labelOnAir.Location = new System.Drawing.Point(259, 5);
			this.labelOnAir.Name = "labelOnAir";
			this.labelOnAir.Size = new System.Drawing.Size(46, 16);
			this.labelOnAir.TabIndex = 12;
			this.labelOnAir.Text = "On Air";
			this.labelOnAir.Visible = false;
			// 
			// chairmanListBox
			// 
			this.chairmanListBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.chairmanListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.chairmanListBox.HorizontalScrollbar = true;
			this.chairmanListBox.ItemHeight = 16;
			this.chairmanListBox.Location = new System.Drawing.Point(10, 27);
			this.chairmanListBox.Name = "chairmanListBox";
			this.chairmanListBox.Size = new System.Drawing.Size(110, 20);
			this.chairmanListBox.Sorted = true;
			this.chairmanListBox.TabIndex = 14;
			this.chairmanListBox.Visible = false;
			this.chairmanListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chairmanListBox_MouseClick);
			this.chairmanListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chairmanListBox_MouseDown);
			// 
			// chairmanLabel
			// 
			this.chairmanLabel.BackColor = System.Drawing.Color.Transparent;
			this.chairmanLabel.Location = new System.Drawing.Point(10, 11);
			this.chairmanLabel.Name = "chairmanLabel";
			this.chairmanLabel.Size = new System.Drawing.Size(110, 16);
			this.chairmanLabel.TabIndex = 13;
			this.chairmanLabel.Text = "Chairman:";
			this.chairmanLabel.Visible = false;
			// 
			// charMapButton
			// 
			this.charMapButton.ButtonImage = null;
			this.charMapButton.ButtonText = "+";
			this.charMapButton.Visible = true;
			this.charMapButton.Location = new System.Drawing.Point(13, 152);
			this.charMapButton.Name = "charMapButton";
			this.charMapButton.Size = new System.Drawing.Size(10, 10);
			this.charMapButton.Enabled = true;
			this.charMapButton.TabIndex = 15;
			this.charMapButton.Tooltip = "";
			this.charMapButton.EventButton += new ButtonControl.MyEventHandler(this.charMapButton_EventButton);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.pasteToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(153, 48);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// Chat
			// 
			this.Controls.Add(this.chairmanListBox);
			this.Controls.Add(this.chairmanLabel);
			this.Controls.Add(this.charMapButton);
			this.Controls.Add(this.labelOnAir);
			this.Controls.Add(this.RequestMicButton);
			this.Controls.Add(this.outputRichTextBox);
			this.Controls.Add(this.sendButton);
			this.Controls.Add(this.outputLabel);
			this.Controls.Add(this.inputLabel);
			this.Controls.Add(this.inputTextBox);
			this.Controls.Add(this.participantsListBox);
			this.Controls.Add(this.participantsLabel);
			this.Controls.Add(this.roomsLabel);
			this.Controls.Add(this.roomsComboBox);
			this.Name = "Chat";
			this.Size = new System.Drawing.Size(359, 220);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Chat_Paint);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

        #region Events

		/// <summary>
		/// The single outgoing event for all user actions; subscribers tell actions apart by the
		/// EventTypeChat in MyEventArgs.
		/// </summary>
		public event MyChatEventHandler EventChat;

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

		/// <summary>
		/// The null check makes raising the event with no subscribers a no-op.
		/// </summary>
		protected virtual void OnMyEvent(MyEventArgs e)
		{
			if (EventChat != null)
			{
				EventChat(this, e);
			}
		}

		private void roomsComboBox_SelectedIndexChanged(object obj, EventArgs args)
		{
			OnMyEvent(new MyEventArgs(EventTypeChat.RoomSelected));
		}

		/// <summary>
		/// Input that starts with a line break is wiped first, so a box holding only a leftover
		/// Return never counts as a message.
		/// </summary>
		private void sendButton_EventButton(object obj, ButtonControl.MyEventArgs e)
		{
			if (inputTextBox.Text.StartsWith("\r\n"))
			{
				inputTextBox.Text = null;
			}
			if (inputTextBox.Text != null && inputTextBox.Text.Length > 0)
			{
				OnMyEvent(new MyEventArgs(EventTypeChat.SendButtonClicked));
			}
		}

		/// <summary>
		/// KeyDown runs before the Return key's line break is inserted. Pressing Return in an empty
		/// box leaves "\r\n", and the next key press clears it at the first step. When sending is
		/// disabled, Return discards the typed text instead of raising the event.
		/// </summary>
		private void inputTextBox_KeyDown(object obj, KeyEventArgs key)
		{
			if (inputTextBox.Text.StartsWith("\r\n"))
			{
				inputTextBox.Text = null;
			}
			if (inputTextBox.Text != null && inputTextBox.Text.Length > 0 && key.KeyCode == Keys.Return)
			{
				if (sendButton.Enabled == true)
				{
					OnMyEvent(new MyEventArgs(EventTypeChat.SendButtonClicked));
				}
				else
				{
					inputTextBox.Text = null;
				}
			}
		}

		/// <summary>
		/// The link is stored before the event is raised, so a handler can already read it through
		/// GetProperty.
		/// </summary>
		private void outputRichTextBox_LinkClicked(object obj, LinkClickedEventArgs args)
		{
			savedLink = args.LinkText;
			OnMyEvent(new MyEventArgs(EventTypeChat.LinkClicked));
		}

		#endregion

		#region Public

		public void Show(Point point)
		{
			Location = point;
			Show();
		}

		/// <summary>
		/// The control is resized to the image's width and height; a null image is ignored and
		/// leaves the current background.
		/// </summary>
		public void SetBackgroundImage(Image image)
		{
			if (image != null)
			{
				BackgroundImage = image;
				Size = new Size(image.Width, image.Height);
			}
		}

		/// <summary>
		/// A null or empty text leaves the current value, and unlisted ControlType values are
		/// ignored. Some cases change captions at once; others store strings used later in dialogs
		/// and owner drawing.
		/// </summary>
		public void SetText(ControlType control, string text)
		{
			if (text != null && text != "")
			{
				switch (control)
				{
					case ControlType.LabelRooms:
						roomsLabel.Text = text;
						break;
					case ControlType.LabelParticipants:
						participantsLabel.Text = text;
						break;
					case ControlType.LabelChairman:
						chairmanLabel.Text = text;
						break;
					case ControlType.LabelInput:
						inputLabel.Text = text;
						break;
					case ControlType.LabelOutput:
						outputLabel.Text = text;
						break;
					case ControlType.ButtonSend:
						sendButton.ButtonText = text;
						break;
					case ControlType.DefaultUserName:
						userDefaultName = text;
						break;
					case ControlType.TextMuteMicText:
						textMuteMicText = text;
						break;
					case ControlType.TextUnMuteMicText:
						textUnMuteMicText = text;
						break;
					case ControlType.TextMuteMicTitle:
						textMuteMicTitle = text;
						break;
					case ControlType.TextParticipantGiveMicText:
						textParticipantGiveMicText = text;
						break;
					case ControlType.TextParticipantRemoveMicText:
						textParticipantRemoveMicText = text;
						break;
					case ControlType.TextParticipantGiveMicTitle:
						textParticipantGiveMicTitle = text;
						break;
					case ControlType.TextMe:
						textMyName = text;
						break;
				}
			}
		}

		/// <summary>
		/// The four images are handed to the button as one array in argument order. ButtonSend also
		/// gives charMapButton the same images and its "+" caption. Both target buttons end up
		/// disabled: send is re-enabled by SetCommand(Enable), and request-mic by
		/// UpdateParticipantAudioMode or RoundTable mode.
		/// </summary>
		public void SetControlImage(ControlType control, Image i1, Image i2, Image i3, Image i4)
		{
			Image[] images = new Image[] { i1, i2, i3, i4 };
			switch (control)
			{
				case ControlType.ButtonSend:
					sendButton.SetImages(images);
					sendButton.Enabled = false;
					sendButton.SetProperty(ButtonControl.ButtonProperty.Visible, true);
                    charMapButton.SetImages(images);
                    charMapButton.ButtonText = "+";
					charMapButton.ButtonText.Trim();
                    charMapButton.SetProperty(ButtonControl.ButtonProperty.Visible, true);
					break;
				case ControlType.ButtonRequestMic:
					RequestMicButton.SetImages(images);
					RequestMicButton.Enabled = false;
                    RequestMicButton.SetProperty(ButtonControl.ButtonProperty.Visible, true);
					break;
			}
		}

		/// <summary>
		/// Standard controls use the shared ToolTip component, while ButtonControl buttons keep
		/// their own Tooltip property.
		/// </summary>
		public void SetTooltip(ControlType control, string text)
		{
			switch (control)
			{
				case ControlType.ComboBoxRooms:
					toolTip1.SetToolTip(roomsComboBox, text);
					break;
				case ControlType.ListBoxParticipants:
					toolTip1.SetToolTip(participantsListBox, text);
					break;
				case ControlType.TextBoxInput:
					toolTip1.SetToolTip(inputTextBox, text);
					break;
				case ControlType.ListBoxOutput:
					toolTip1.SetToolTip(outputRichTextBox, text);
					break;
				case ControlType.ButtonSend:
					sendButton.Tooltip = text;
					break;
				case ControlType.ButtonRequestMic:
					RequestMicButton.Tooltip = text;
					break;
			}
		}

		public void ClearChatMessage()
		{
			inputTextBox.Text = null;
		}

		/// <summary>
		/// Null names and duplicates are ignored. Any successful call enables the combo box.
		/// </summary>
		public void AddRoom(string roomName)
		{
			if (roomName != null && roomsComboBox != null)
			{
				roomsComboBox.BeginUpdate();
				if (roomsComboBox.Items.Contains(roomName) == false)
				{
					roomsComboBox.Items.Add(roomName);
				}
				roomsComboBox.EndUpdate();
				roomsComboBox.Enabled = true;
			}
		}

		/// <summary>
		/// Adds a line break and asks the box to scroll to the end; the scroll is skipped while the
		/// user has scrolled away.
		/// </summary>
		public void AddChatMessage(string message)
		{
			outputRichTextBox.AppendText(message + "\n", true);
		}

		public void ClearChatWindow()
		{
			outputRichTextBox.Clear();
		}

		/// <summary>
		/// Clears only the participants list; the chairman list keeps its entry.
		/// </summary>
		public void ClearChatParticipants()
		{
			participantsListBox.Items.Clear();
		}

		/// <summary>
		/// Adds plain strings, whereas AddChatParticipant adds Participant objects. The round-table
		/// draw handler casts every item to Participant, so these string entries fit NormalChat
		/// mode, which uses DrawMode.Normal.
		/// </summary>
		public void AddChatParticipantList(string[] userNameList)
		{
			if (userNameList != null)
			{
				foreach (string t_UserName in userNameList)
				{
					if (t_UserName != null)
					{
						participantsListBox.Items.Add(t_UserName);
					}
					else
					{
						participantsListBox.Items.Add(userDefaultName);
					}
				}
			}
		}

		/// <summary>
		/// Moves the participant to the list that matches its role. The chairman list holds at most
		/// one entry because it is cleared before each add. The method returns false when the local
		/// participant is unknown, after the lists have already been updated. Otherwise it shows
		/// the request button only to a plain participant and repaints all child controls.
		/// </summary>
		public bool UpdateParticipantRole(Participant participant)
		{
			switch (participant.Role)
			{
				case Roles.Chairman:
					participantsListBox.Items.Remove(participant);
					chairmanListBox.Items.Clear();
					chairmanListBox.Items.Add(participant);
					break;
				case Roles.Participant:
					chairmanListBox.Items.Remove(participant);
					participantsListBox.Items.Add(participant);
					break;
			}

			if (m_MyParticipant == null)
			{
				return false;
			}

			switch (m_MyParticipant.Role)
			{
				case Roles.Chairman:
					RequestMicButton.Visible = false;
					break;
				case Roles.Participant:
					RequestMicButton.Visible = true;
					break;
			}

			Invalidate(true);

			return true;
		}

		/// <summary>
		/// For the local participant, Mute and AskingForFloor leave the user off air with the
		/// request button enabled, so the button can ask for the floor or cancel the request.
		/// FullAccess puts the user on air and disables the button. Any other mode leaves the state
		/// unchanged.
		/// </summary>
		public void UpdateParticipantAudioMode()
		{
			if (m_MyParticipant == null)
				return;

			switch (m_MyParticipant.AudioMode)
			{
				case AudioModes.Mute:
				case AudioModes.AskingForFloor:
					bOnAir = false;
					labelOnAir.Visible = false;
					RequestMicButton.Enabled = true;
					break;
				case AudioModes.FullAccess:
					bOnAir = true;
					labelOnAir.Visible = true;
					RequestMicButton.Enabled = false;
					break;
			}
			Invalidate(true);
		}

		/// <summary>
		/// The local participant is detected before the duplicate check, so adding it a second time
		/// still sets m_MyParticipant. Roles other than Chairman and Participant are not listed.
		/// The on-air state is refreshed at the end.
		/// </summary>
		public void AddChatParticipant(Participant participant, IUser myUser)
		{
			if (participant == null)
			{
				return;
			}

			if (participant.User.Equals(myUser))
			{
				m_MyParticipant = participant;
			}

			if (participantsListBox.Items.Contains(participant) == true || chairmanListBox.Items.Contains(participant) == true)
			{
				return;
			}

			if (participant.Role == Roles.Chairman)
			{
				chairmanListBox.Items.Clear();
				chairmanListBox.Items.Add(participant);
			}
			else if (participant.Role == Roles.Participant)
			{
				participantsListBox.Items.Add(participant);
			}

			UpdateParticipantAudioMode();
		}

		/// <summary>
		/// Removes the matching item from the participants list; nothing happens if it is not
		/// there.
		/// </summary>
		public void RemoveChatParticipant(object participant, IUser myUser)
		{
			if (participant == null)
			{
				return;
			}

			participantsListBox.Items.Remove(participant);
		}

		#endregion
        #region Command

		/// <summary>
		/// The type of obj depends on the command: a ChatMode value, an Icon, a Conference or an
		/// IUser. An object of the wrong type throws InvalidCastException at the cast.
		/// </summary>
		public void SetCommand(ChatCommandType command, object obj)
		{
			switch (command)
			{
				case ChatCommandType.ChatMode:
					chatMode = (ChatMode)obj;
					switch (chatMode)
					{
						// The chairman controls are hidden and the participants list grows into
						// their space: it starts at y=25 with height 132, ending at 157. Removing
						// a delegate that was never attached does nothing.
						case ChatMode.NormalChat:
							chairmanLabel.Visible = false;
							chairmanListBox.Visible = false;
							participantsLabel.Location = new Point(10, 8);
							participantsListBox.Location = new Point(10, 25);
							participantsListBox.Size = new Size(participantsListBox.Size.Width, 132);
							labelOnAir.Visible = false;
							participantsListBox.DrawMode = DrawMode.Normal;
							RequestMicButton.Visible = false;
							try
							{
								chairmanListBox.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(ChairmanListbox_DrawItemEventHandler);
							}
							catch (Exception) { }
							try
							{
								participantsListBox.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(ParticipantListbox_DrawItemEventHandler);
							}
							catch (Exception) { }
							break;
						// Stacks the controls as chairman label at y=8, chairman list at y=24,
						// participants label at y=44, and participants list at y=60 with height
						// 96, ending at 156.
						case (ChatMode.RoundTable):
							chairmanLabel.Location = new Point(10, 8);
							chairmanListBox.Location = new Point(10, 24);
							participantsLabel.Location = new Point(10, 44);
							participantsListBox.Location = new Point(10, 60);
							participantsListBox.Size = new Size(participantsListBox.Size.Width, 96);
							chairmanLabel.Visible = true;
							chairmanLabel.Show();
							chairmanListBox.Visible = true;
							chairmanListBox.Show();
							chairmanListBox.DrawMode = DrawMode.OwnerDrawFixed;
							chairmanListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(ChairmanListbox_DrawItemEventHandler);
							RequestMicButton.Enabled = true;
							participantsListBox.DrawMode = DrawMode.OwnerDrawFixed;
							participantsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(ParticipantListbox_DrawItemEventHandler);
							break;
					}
					break;
				case ChatCommandType.SetMicIcon:
					micIcon = (Icon)obj;
					break;
				case ChatCommandType.SetMuteMicIcon:
					micMuteIcon = (Icon)obj;
					break;
				case ChatCommandType.SetLED_OFF_Icon:
					ledOffImage = (Icon)obj;
					break;
				case ChatCommandType.SetLED_ON_Icon:
					ledOnImage = (Icon)obj;
					break;
				case ChatCommandType.SetRequestMicIcon:
					requestMicIcon = (Icon)obj;
					break;
				// Each conference participant is added with m_MyUser, so SetMyUser must be sent
				// first or the local participant is not recognized. A null conference is stored
				// and nothing is added.
				case ChatCommandType.SetConference:
					m_MyConference = (Conference)obj;
					if (m_MyConference != null)
					{
						for (int i = 0; i < m_MyConference.Participants.Count; i++)
						{
							AddChatParticipant(m_MyConference.Participants[i], m_MyUser);
						}
					}
					break;
				case ChatCommandType.SetMyUser:
					m_MyUser = (IUser)obj;
					break;
			}
		}

		/// <summary>
		/// RESET_PANEL clears the participants list, the output and the input. The chairman list
		/// and the stored participant and conference are kept.
		/// </summary>
		public void SetCommand(ChatCommandType command)
		{
			switch (command)
			{
				case ChatCommandType.Enable:
					sendButton.Enabled = true;
					break;
				case ChatCommandType.Disable:
					sendButton.Enabled = false;
					break;
				case ChatCommandType.FocusToInput:
					inputTextBox.Focus();
					break;
				case ChatCommandType.RESET_PANEL:
					ClearChatParticipants();
					ClearChatWindow();
					inputTextBox.Text = "";
					break;
			}
		}

        #endregion

        #region Get

		/// <summary>
		/// Reading Text also empties the input box, so a second read returns an empty string. Any
		/// property not listed returns null.
		/// </summary>
		public string GetProperty(ChatProperty property)
		{
			switch (property)
			{
				case (ChatProperty.Text):
					string txt = inputTextBox.Text;
					inputTextBox.Text = null;
					return txt;
				case (ChatProperty.LinkClicked):
					return savedLink;
			}
			return null;
		}

		#endregion

		#region Paint

		/// <summary>
		/// The LED icon is drawn 40 px right of the On Air label's left edge at the same top. With
		/// the label at (259, 5), the icon lands at x=299, y=5.
		/// </summary>
		private void Chat_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (chatMode == ChatMode.RoundTable)
			{
				if (bOnAir == true)
				{
					e.Graphics.DrawIcon(ledOnImage, labelOnAir.Location.X + 40, labelOnAir.Location.Y);
				}
			}
		}

		/// <summary>
		/// Acts only for a local plain participant. Mute sends a floor request, AskingForFloor
		/// cancels the request, and FullAccess does nothing.
		/// </summary>
		private void RequestMicButton_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			// The button reports the press and the click; one click is one request.
			if (e.Event != ButtonControl.EventTypeButton.Clicked)
				return;
			if (m_MyParticipant == null)
				return;

			if (m_MyParticipant.Role != Roles.Participant)
				return;

			switch (m_MyParticipant.AudioMode)
			{
				case AudioModes.AskingForFloor:
					OnMyEvent(new MyEventArgs(EventTypeChat.AskForFloorRequestCancelled));
					break;
				case AudioModes.Mute:
					OnMyEvent(new MyEventArgs(EventTypeChat.AskForFloorRequested));
					break;
				case AudioModes.FullAccess:
					break;
			}
		}

		/// <summary>
		/// Every item must be a Participant. Index -1 is reported when there is no item to draw and
		/// is skipped. Each row is filled white, and the name is centred, bold for a chairman. A
		/// mic or request icon is drawn at the row's top-left for FullAccess or AskingForFloor;
		/// muted rows show no icon.
		/// </summary>
		private void ParticipantListbox_DrawItemEventHandler(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (this.chatMode != ChatMode.RoundTable)
				return;

			if (e.Index < 0)
				return;

			Rectangle itemRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y,
			e.Bounds.Width, e.Bounds.Height);

			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;

			Participant role = (Participant)(((ListBox)sender).Items[e.Index]);

			string name = GetParticipantName(role);

			e.Graphics.FillRectangle(new SolidBrush(Color.White), itemRectangle);

			FontStyle fs = FontStyle.Regular;
			if (role.Role == Roles.Chairman)
				fs = FontStyle.Bold;

			e.Graphics.DrawString(name, new System.Drawing.Font("Ariel", 8, fs), new SolidBrush(Color.Black), itemRectangle, drawFormat);

			switch (role.AudioMode)
			{
				case AudioModes.Mute:
					break;
				case AudioModes.FullAccess:
					e.Graphics.DrawIcon(micIcon, e.Bounds.X, e.Bounds.Y);
					break;
				case AudioModes.AskingForFloor:
					e.Graphics.DrawIcon(requestMicIcon, e.Bounds.X, e.Bounds.Y);
					break;
			}
		}

		/// <summary>
		/// Unlike the participant handler, this one shows textMyName for the local participant and
		/// draws the muted-mic icon for Mute.
		/// </summary>
		private void ChairmanListbox_DrawItemEventHandler(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (this.chatMode != ChatMode.RoundTable)
				return;

			if (e.Index < 0)
				return;

			Rectangle itemRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y,
				e.Bounds.Width, e.Bounds.Height);

			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;

			Participant role = (Participant)(((ListBox)sender).Items[e.Index]);

            string name = null;

			if (m_MyParticipant != null && m_MyParticipant.Equals(role))
			    name = textMyName;
			else
				name = GetParticipantName(role);

			e.Graphics.FillRectangle(new SolidBrush(Color.White), itemRectangle);

			FontStyle fs = FontStyle.Regular;
			if (role.Role == Roles.Chairman)
				fs = FontStyle.Bold;

			e.Graphics.DrawString(name, new System.Drawing.Font("Ariel", 8, fs), new SolidBrush(Color.Black), itemRectangle, drawFormat);

			switch (role.AudioMode)
			{
				case AudioModes.AskingForFloor:
					e.Graphics.DrawIcon(requestMicIcon, e.Bounds.X, e.Bounds.Y);
					break;
				case AudioModes.FullAccess:
					e.Graphics.DrawIcon(micIcon, e.Bounds.X, e.Bounds.Y);
					break;
				case AudioModes.Mute:
					e.Graphics.DrawIcon(micMuteIcon, e.Bounds.X, e.Bounds.Y);
					break;
			}

		}
		/// <summary>
		/// The participant's User must implement IStateListOwner, and its "name" property is cast
		/// to string.
		/// </summary>
		private string GetParticipantName(Participant a_Participant)
		{
			return (string)((IStateListOwner)a_Participant.User).StateListInterface.GetProperty("name");
		}
		#endregion

		/// <summary>
		/// IndexFromPoint returns -1 when no item is under the pointer, which clears the selection.
		/// The MouseClick handler then sees SelectedIndex below 0 and returns.
		/// </summary>
		private void participantsListBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (participantsListBox.SelectionMode != System.Windows.Forms.SelectionMode.None)
			participantsListBox.SelectedIndex = participantsListBox.IndexFromPoint(e.Location);
		}

		private void chairmanListBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (chairmanListBox.SelectionMode != System.Windows.Forms.SelectionMode.None)
				chairmanListBox.SelectedIndex = chairmanListBox.IndexFromPoint(e.Location);
		}

		/// <summary>
		/// Only the local chairman acts here, toggling their own microphone after a Yes. The mode
		/// is set on the participant object directly rather than through the conference. Other
		/// audio modes are ignored.
		/// </summary>
		private void chairmanListBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (m_MyParticipant == null)
				return;
			if (m_MyParticipant.Role != Roles.Chairman)
				return;

			switch (m_MyParticipant.AudioMode)
			{
				case AudioModes.Mute:
					DialogResult dialogResult = MessageBox.Show(this, textUnMuteMicText, textMuteMicTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.Yes)
						m_MyParticipant.AudioMode = AudioModes.FullAccess;
					break;
				case AudioModes.FullAccess:
					dialogResult = MessageBox.Show(this, textMuteMicText, textMuteMicTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.Yes)
						m_MyParticipant.AudioMode = AudioModes.Mute;
					break;
			}
		}

		/// <summary>
		/// Chairman only. A participant asking for the floor is made active speaker at once. A
		/// muted participant is given the floor after a Yes. For one with full access, a Yes takes
		/// the floor away by making the chairman the active speaker.
		/// </summary>
		private void participantsListBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (m_MyParticipant == null)
				return;
			if (m_MyParticipant.Role != Roles.Chairman)
				return;
			if (participantsListBox.SelectedIndex < 0)
				return;

			Participant p = (Participant)participantsListBox.Items[participantsListBox.SelectedIndex];

			if (p == null)
				return;

			switch (p.AudioMode)
			{
				case AudioModes.AskingForFloor:
					m_MyConference.SetActiveSpeaker(p, true);
					break;
                case AudioModes.Mute:
                    DialogResult dialogResult = MessageBox.Show(this, textParticipantGiveMicText.Replace("#1", GetParticipantName(p)), textParticipantGiveMicTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
						m_MyConference.SetActiveSpeaker(p, true);
                    break;
                case AudioModes.FullAccess:
                    dialogResult = MessageBox.Show(this, textParticipantRemoveMicText.Replace("#1", GetParticipantName(p)), textParticipantGiveMicTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
						m_MyConference.SetActiveSpeaker(m_MyParticipant, true);
                    break;
			}
		}

		/// <summary>
		/// Only the Clicked report counts. The program runs through the shell from the system
		/// directory, with the current directory as its working directory.
		/// </summary>
		private void charMapButton_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			if (e.Event != ButtonControl.EventTypeButton.Clicked)
				return;
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.UseShellExecute = true;
			startInfo.WorkingDirectory = Environment.CurrentDirectory;
			startInfo.FileName = Environment.SystemDirectory + @"\charmap.exe";

			Process charmapProcess;

			charmapProcess = Process.Start(startInfo);
		}

		/// <summary>
		/// Inserts the clipboard contents into the input box at the caret.
		/// </summary>
		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			inputTextBox.Paste();
		}

		#region ScrollableRichTextBox

        /// <summary>
        /// A rich text box that stops auto-scrolling once the user clicks or scrolls, and that
        /// refuses focus while it is read-only.
        /// </summary>
        private class ScrollableRichTextBox : RichTextBox
        {

            #region Private

            /// <summary>
            /// Scroll-bar codes carried in the WParam of WM_VSCROLL.
            /// </summary>
            private readonly IntPtr SB_ENDSCROLL = new IntPtr(8);
            private readonly IntPtr SB_BOTTOM = new IntPtr(7);
            private const int WM_VSCROLL = 0x115;
            private const int WM_LBUTTONDOWN = 0x201;
            private const int WM_SETFOCUS = 0x0007;
            private const int WM_KILLFOCUS = 0x0008;
            /// <summary>
            /// Cleared by a left click or a manual scroll, and set again when the scroll ends.
            /// </summary>
            private bool _scrollable = true;
            private object _scrollLock = new object();

            #endregion

            #region Public

            /// <summary>
            /// When the new total length would reach MaxLength, the whole text is cleared before
            /// appending.
            /// </summary>
            public void AppendText(string text, bool scrollToEnd)
            {
                try
                {
                    lock (_scrollLock)
                    {
                        if (IntPtr.Zero == this.Handle) return;

                        
                        if ((this.Text.Length + text.Length) >= this.MaxLength)
                        {
                            Clear();
                        }

                        this.Text += text;
                        if (_scrollable && scrollToEnd && IntPtr.Zero != this.Handle)
                        {
                            // The caret moves to the end, then SB_BOTTOM is sent through this
                            // class's own WndProc, which does not clear _scrollable because WParam
                            // equals SB_BOTTOM.
                            SelectionStart = this.Text.Length;
                        
                            Message msg = Message.Create(
                             this.Handle,
                                WM_VSCROLL,
                                this.SB_BOTTOM,
                                IntPtr.Zero);
                            this.WndProc(ref msg);					
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }

            #endregion

            #region Protected

            protected override void WndProc(ref Message m)
            {
                // The && binds before the ||. An SB_ENDSCROLL message first clears the flag here
                // and then sets it again at the next check, so scrolling resumes once the user
                // stops.
                if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_VSCROLL && m.WParam != SB_BOTTOM)
                {
                    _scrollable = false;
                }

                if (m.Msg == WM_VSCROLL && m.WParam == SB_ENDSCROLL)
                {
                    _scrollable = true;
                }

                // While the box is read-only, a focus message is passed on as a loss of focus, so
                // the box does not take keyboard focus.
                if(m.Msg == WM_SETFOCUS && ReadOnly!=  false)
                {
                    m.Msg = WM_KILLFOCUS;
                }

                base.WndProc(ref m);
            }

            #endregion
        }

		#endregion
    }
}

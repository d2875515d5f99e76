/*
 * A composite control that groups three toggle buttons (player, chat, call), one plain message
 * button and three follow toggles used as a left, center or right choice. The host configures it
 * with SetTexts, SetImages and UpdateLocations, then drives enabled state, visibility, pressed
 * state and labels through SetCommand and SetText. Clicks on the child buttons reach the private
 * handlers, which turn them into a ButtonareaEventType and raise EventButtonarea through
 * OnMyEvent. The labels callText and callingText, stored by SetTexts, are shared by SetCommand and
 * the call button handler, so SetTexts should run before either changes the call label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for ButtonareaControl.
	/// </summary>
	public class ButtonAreaControl : System.Windows.Forms.UserControl
	{
		private					ButtonToggleControl.ToggleButton playerButton;
		private					ButtonToggleControl.ToggleButton chatButton;
		private					ButtonToggleControl.ToggleButton callButton;
		private					ButtonControl.Button messageButton;
		/// <summary>
		/// Label of the call button in its released state; copied in SetTexts and put back by the
		/// enable, disable and up commands and by a CLICK_DOWN on the call button.
		/// </summary>
		private					string	callText;
		/// <summary>
		/// Label of the call button while calling; shown by the DownCallButton command and by a
		/// CLICK_UP on the call button.
		/// </summary>
		private					string	callingText;

		/// <summary>
		/// The three follow toggles work as one group: followButton_EventButton and the
		/// ActivateFollow commands push the chosen one down and the other two up.
		/// </summary>
		private ButtonToggleControl.ToggleButton toggleFollowLeft;										//ToggleButton für Zustand Left
		private ButtonToggleControl.ToggleButton toggleFollowCenter;									//ToggleButton für Zustand Center
		private ButtonToggleControl.ToggleButton toggleFollowRight;										//ToggleButton für Zustand rRight

		private System.ComponentModel.Container components;

		//Events 
		public event ButtonareaEventHandler EventButtonarea;

		//erstellt das Buttonarea Control
		public ButtonAreaControl()
		{
			// Must come first, because it creates the child buttons that the Parent assignments
			// below dereference.
			InitializeComponent();						

			// Starts with no subscribers, so OnMyEvent raises nothing until a host attaches a
			// handler.
			EventButtonarea = null;	

			//Parent Control des Buttons ist das Buttonarea Control
			playerButton.Parent = this;								//Parent ist das Control 
			chatButton.Parent = this;								//Parent ist das Control 
			callButton.Parent = this;								//Parent ist das Control 
			messageButton.Parent = this;							//Parent ist das Control 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on explicit disposal; base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode
		/// darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.playerButton = new ButtonToggleControl.ToggleButton();
			this.chatButton = new ButtonToggleControl.ToggleButton();
			this.callButton = new ButtonToggleControl.ToggleButton();
			this.messageButton = new ButtonControl.Button();
			this.toggleFollowLeft = new ButtonToggleControl.ToggleButton();
			this.toggleFollowCenter = new ButtonToggleControl.ToggleButton();
			this.toggleFollowRight = new ButtonToggleControl.ToggleButton();
			this.SuspendLayout();
			// 
			// playerButton
			// 
			this.playerButton.ButtonText = "";
			this.playerButton.Location = new System.Drawing.Point(16, 16);
			this.playerButton.Name = "playerButton";
			this.playerButton.Size = new System.Drawing.Size(10, 10);
			this.playerButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.playerButton.Enabled = true;
			this.playerButton.TabIndex = 0;
			this.playerButton.Visible = true;
			this.playerButton.EventButton += new ButtonToggleControl.MyEventHandler(this.playerButton_EventButton);
			// 
			// chatButton
			// 
			this.chatButton.ButtonText = "";
			this.chatButton.Location = new System.Drawing.Point(16, 56);
			this.chatButton.Name = "chatButton";
			this.chatButton.Size = new System.Drawing.Size(10, 10);
			this.chatButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.chatButton.Enabled = true;
			this.chatButton.TabIndex = 1;
			this.chatButton.Visible = true;
			this.chatButton.EventButton += new ButtonToggleControl.MyEventHandler(this.chatButton_EventButton);
			// 
			// callButton
			// 
			this.callButton.ButtonText = "";
			this.callButton.Location = new System.Drawing.Point(24, 112);
			this.callButton.Name = "callButton";
			this.callButton.Size = new System.Drawing.Size(10, 10);
			this.callButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.callButton.Enabled = true;
			this.callButton.TabIndex = 2;
			this.callButton.Visible = true;
			this.callButton.EventButton += new ButtonToggleControl.MyEventHandler(this.callButton_EventButton);
			// 
			// messageButton
			// 
			this.messageButton.ButtonImage = null;
			this.messageButton.ButtonText = "";
			this.messageButton.Location = new System.Drawing.Point(112, 112);
			this.messageButton.Name = "messageButton";
			this.messageButton.Size = new System.Drawing.Size(10, 10);
			this.messageButton.Enabled = true;
			this.messageButton.TabIndex = 3;
			this.messageButton.Tooltip = "";
			this.messageButton.Visible = true;
			this.messageButton.EventButton += new ButtonControl.MyEventHandler(this.messageButton_EventButton);
			// 
			// toggleFollowLeft
			// 
			this.toggleFollowLeft.ButtonText = "";
			this.toggleFollowLeft.Location = new System.Drawing.Point(88, 64);
			this.toggleFollowLeft.Name = "toggleFollowLeft";
			this.toggleFollowLeft.Size = new System.Drawing.Size(10, 10);
			this.toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.toggleFollowLeft.Enabled = true;
			this.toggleFollowLeft.TabIndex = 4;
			this.toggleFollowLeft.Visible = false;
			this.toggleFollowLeft.EventButton += new ButtonToggleControl.MyEventHandler(this.followButton_EventButton);
			// 
			// toggleFollowCenter
			// 
			this.toggleFollowCenter.ButtonText = "";
			this.toggleFollowCenter.Location = new System.Drawing.Point(112, 64);
			this.toggleFollowCenter.Name = "toggleFollowCenter";
			this.toggleFollowCenter.Size = new System.Drawing.Size(10, 10);
			this.toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.toggleFollowCenter.Enabled = true;
			this.toggleFollowCenter.TabIndex = 5;
			this.toggleFollowCenter.Visible = false;
			this.toggleFollowCenter.EventButton += new ButtonToggleControl.MyEventHandler(this.followButton_EventButton);
			// 
			// toggleFollowRight
			// 
			this.toggleFollowRight.ButtonText = "";
			this.toggleFollowRight.Location = new System.Drawing.Point(136, 64);
			this.toggleFollowRight.Name = "toggleFollowRight";
			this.toggleFollowRight.Size = new System.Drawing.Size(10, 10);
			this.toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
			this.toggleFollowRight.Enabled = true;
			this.toggleFollowRight.TabIndex = 6;
			this.toggleFollowRight.Visible = false;
			this.toggleFollowRight.EventButton += new ButtonToggleControl.MyEventHandler(this.followButton_EventButton);
			// 
			// ButtonAreaControl
			// 
			this.Controls.Add(this.toggleFollowRight);
			this.Controls.Add(this.toggleFollowCenter);
			this.Controls.Add(this.toggleFollowLeft);
			this.Controls.Add(this.messageButton);
			this.Controls.Add(this.callButton);
			this.Controls.Add(this.chatButton);
			this.Controls.Add(this.playerButton);
			this.Name = "ButtonAreaControl";
			this.Size = new System.Drawing.Size(192, 176);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Applies labels and tooltips in one call. Each follow toggle gets the same text as both
		/// tooltip arguments, so its tooltip stays the same whichever way it is toggled.
		/// </summary>
		public void SetTexts(string  baPlayerExpandText,       string baChatText,					    string baCallText,						string  baCallingText, 
							 string  tooltipPlayerOpenButton,  string tooltipPlayerCloseButton,		string tooltipChatOpenButton,			string  tooltipChatCloseButton, 
							 string  tooltipCallOpenButton,    string tooltipCallCloseButton,		string tooltipMessageButton,
							 string  tooltipFollowStatusLeftButton,  string tooltipFollowStatusCenterButton,    string tooltipFollowStatusRightButton)
		{
			playerButton.ButtonText = baPlayerExpandText;
			playerButton.SetTooltipText( tooltipPlayerOpenButton,   tooltipPlayerCloseButton, null);

			chatButton.ButtonText = baChatText;
			chatButton.SetTooltipText( tooltipChatOpenButton,   tooltipChatCloseButton, null);

			toggleFollowLeft.SetTooltipText(tooltipFollowStatusLeftButton, tooltipFollowStatusLeftButton, null);
			toggleFollowCenter.SetTooltipText(tooltipFollowStatusCenterButton, tooltipFollowStatusCenterButton, null);
			toggleFollowRight.SetTooltipText(tooltipFollowStatusRightButton, tooltipFollowStatusRightButton, null);
				
			callButton.ButtonText = baCallText;
			callButton.SetTooltipText( tooltipCallOpenButton,   tooltipCallCloseButton, null);
			
			// Kept for later: SetCommand and callButton_EventButton swap the call button label
			// between these two values.
			callText = baCallText;
			callingText = baCallingText;

			messageButton.Tooltip = tooltipMessageButton;
		}

		/// <summary>
		/// SetStyle must run before BackColor is set, because Windows Forms rejects
		/// Color.Transparent unless UserPaint and SupportsTransparentBackColor are enabled.
		/// </summary>
		public void SetTransparent()
		{
			SetStyle(ControlStyles.UserPaint | 
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);
			BackColor = Color.Transparent; 
		}

		//Setzt die Images des angegebenen Symbols.
		//Die Symbole muessen immer aus zwei Symbolen bestehen, die in einem Image
		//untereinander liegen.
		public void SetImages(ButtonareaButton button, Image p1, Image p2, Image p3, Image p4, Image p5, Image p6, Image p7, Image p8)
		{
			// Each toggle button receives all eight images, is reset to the up state and made
			// transparent; a ButtonareaButton value not listed here changes nothing.
			switch(button)
			{
				case ButtonareaButton.PlayerButton:
					Image[] playerImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					playerButton.SetButtonImage(playerImages);
					playerButton.Enabled = true;
					playerButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					playerButton.SetTransparent();
				break;
				case ButtonareaButton.ChatButton:
					Image[] chatImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					chatButton.SetButtonImage(chatImages);
					chatButton.Enabled = true;
					chatButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					chatButton.SetTransparent();
				break;
				case ButtonareaButton.CallButton:
					Image[] callImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					callButton.SetButtonImage(callImages);
					// Unlike the other toggles, the call button ends up disabled here and becomes
					// clickable only through SetCommand(EnableCallButton).
					callButton.Enabled = false;
					callButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					callButton.SetTransparent();
				break;
				case ButtonareaButton.MessageButton:
					// The plain message button takes only p1 to p4; p5 to p8 are ignored for it.
					Image[] messageImages = {p1, p2, p3, p4};
					messageButton.SetImages(messageImages);
					messageButton.SetProperty(ButtonControl.ButtonProperty.SPATIALMODELESS, true);
				break;
				case ButtonareaButton.FollowLeft:
					Image[] followLeftImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					toggleFollowLeft.SetButtonImage(followLeftImages);
					toggleFollowLeft.Enabled = true;
					toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowLeft.SetTransparent();
				break;
				case ButtonareaButton.FollowCenter:
					Image[] followCenterImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					toggleFollowCenter.SetButtonImage(followCenterImages);
					toggleFollowCenter.Enabled = true;
					toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowCenter.SetTransparent();
				break;
				case ButtonareaButton.FollowRight:
					Image[] followRightImages = {p1, p2, p3, p4, p5, p6, p7, p8};
					toggleFollowRight.SetButtonImage(followRightImages);
					toggleFollowRight.Enabled = true;
					toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowRight.SetTransparent();
				break;
			}
		}

		//Setzt die einzelnen Buttons auf eine neue Koordinate.
		//Der x-Wert ist für alle Button gleich.
		public void UpdateLocations(int x, int playerY, int chatY, int callY, int followY)
		{
			playerButton.Location = new Point(x, playerY);
			chatButton.Location = new Point(x, chatY);
			callButton.Location = new Point(x, callY);
			// The message button sits directly right of the call button on the same row, so its x
			// depends on the call button's current width.
			messageButton.Location = new Point(x + callButton.Width, callY);
			toggleFollowLeft.Location = new Point(x, followY);
			// Follow toggles are laid side by side from their current widths: with x = 10 and each
			// toggle 24 wide, left is at 10, center at 34 and right at 58, all at followY. Sizes
			// should therefore be final before this runs.
			toggleFollowCenter.Location = new Point(x + toggleFollowLeft.Width, followY);
			toggleFollowRight.Location = new Point(x + toggleFollowLeft.Width + toggleFollowCenter.Width , followY);
		}

		//Setzt einen Text
		public void SetCommand(ControlAreaCommand command, object data)
		{
			// Only ChatButtonText is handled; data must then be a string or null, otherwise the
			// cast throws InvalidCastException. Other commands are ignored.
			if(command == ControlAreaCommand.ChatButtonText)
			{
				chatButton.ButtonText = (string)data;
			}
		}

		//Setzt einen Text
		public void SetText(ControlAreaCommand command, string text)
		{
			// Only PlayerButtonText changes anything; any other command is silently ignored.
			if(command == ControlAreaCommand.PlayerButtonText)
			{
				playerButton.ButtonText = text;
			}
		}

		//aktiviert/deaktiviert Buttons
		public void SetCommand(ControlAreaCommand command)
		{
			// Maps each command to changes on one button or group; a command without a case here,
			// such as the text commands, has no effect.
			switch(command)
			{
				//case Call Button
				case ControlAreaCommand.DisableCallButton:
					// Enable and disable both reset the label to callText, which drops a calling
					// label left from a pressed state.
					callButton.Enabled = false;
					callButton.ButtonText = callText;
				break;

				case ControlAreaCommand.EnableCallButton:
					callButton.Enabled = true;
					callButton.ButtonText = callText;
				break;

				case ControlAreaCommand.DownCallButton:
					// Down pairs the pressed state with callingText, and Up pairs the released
					// state with callText.
					callButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
					callButton.ButtonText = callingText;
				break;

				case ControlAreaCommand.UpCallButton:
					callButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					callButton.ButtonText = callText;
				break;


				//case Chat Button
				case ControlAreaCommand.EnableChatButton:
					chatButton.Enabled = true;
				break;

				case ControlAreaCommand.DisableChatButton:
					chatButton.Enabled = false;
				break;

				case ControlAreaCommand.DownChatButton:
					// A disabled chat button is not pushed down; the command is then dropped, not
					// queued.
					if(chatButton.Enabled)
					{
						chatButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
					}
				break;

				case ControlAreaCommand.UpChatButton:
					chatButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
				break;

				//case Player Button
				case ControlAreaCommand.EnablePlayerButton:
					playerButton.Enabled = true;
				break;

				case ControlAreaCommand.DisablePlayerButton:
					playerButton.Enabled = false;
				break;

				case ControlAreaCommand.DownPlayerButton:
					playerButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
				break;

				case ControlAreaCommand.UpPlayerButton:
					playerButton.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
				break;

				//case Follow Button
				case ControlAreaCommand.DisableFollowButtons:
					// Disable also hides all three follow toggles and Enable shows them; they
					// start hidden and only this Enable command makes them visible.
					toggleFollowLeft.Enabled = false;
					toggleFollowCenter.Enabled = false;
					toggleFollowRight.Enabled = false;
					toggleFollowLeft.Visible = false;
					toggleFollowCenter.Visible = false;
					toggleFollowRight.Visible = false;
				break;

				case ControlAreaCommand.EnableFollowButtons:
					toggleFollowLeft.Enabled = true;
					toggleFollowCenter.Enabled = true;
					toggleFollowRight.Enabled = true;
					toggleFollowLeft.Visible = true;
					toggleFollowCenter.Visible = true;
					toggleFollowRight.Visible = true;
				break;

				case ControlAreaCommand.ActivateFollowLeft:
					// These commands set the group from outside and do not call OnMyEvent
					// themselves, unlike a click, which sets the same states and then raises an
					// event.
					toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
					toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
				break;
				
				case ControlAreaCommand.ActivateFollowCenter:
					toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
					toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
				break;

				case ControlAreaCommand.ActivateFollowRight:
					toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
					toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
				break;

				//case ShowHide
				case ControlAreaCommand.HideChatButton:
					// Hide and Show change visibility only; Enabled state and toggle state stay as
					// they were.
					chatButton.Visible = false;
				break;

				case ControlAreaCommand.ShowChatButton:
					chatButton.Visible = true;
				break;

				case ControlAreaCommand.HideCallButton:
					callButton.Visible = false;
				break;

				case ControlAreaCommand.ShowCallButton:
					callButton.Visible = true;
				break;

				case ControlAreaCommand.HideMessageButton:
					messageButton.Visible = false;
				break;

				case ControlAreaCommand.ShowMessageButton:
					messageButton.Visible = true;
				break;
			}
		}

		//Event
		protected virtual void OnMyEvent(ButtonAreaEventArgs e)
		{
			// The null check skips raising when no handler is attached; handlers run synchronously
			// on the calling thread.
			if(EventButtonarea != null)
			{
				EventButtonarea(this, e);		
			}
		}
		
		private void playerButton_EventButton(Object obj, ButtonToggleControl.MyEventArgs e)
		{
			// CLICK_UP and CLICK_DOWN both raise the same PlayerButton event, so the args do not
			// say which way the button toggled; other event types are dropped.
			switch(e.Event) 
			{
				case ButtonToggleControl.EventTypeButton.CLICK_UP:
				case ButtonToggleControl.EventTypeButton.CLICK_DOWN:
					OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.PlayerButton));
				break;		
			}
		}

		private void chatButton_EventButton(Object obj, ButtonToggleControl.MyEventArgs e)
		{
			// Same as the player button: either click direction raises ChatButton.
			switch(e.Event) 
			{
				case ButtonToggleControl.EventTypeButton.CLICK_UP:
				case ButtonToggleControl.EventTypeButton.CLICK_DOWN:
					OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.ChatButton));
				break;		
			}
		}

		private void callButton_EventButton(Object obj, ButtonToggleControl.MyEventArgs e)
		{
			// CLICK_UP switches the label to callingText and CLICK_DOWN back to callText; the
			// label is set before OnMyEvent, so subscribers already see the new text.
			switch(e.Event) 
			{
				case ButtonToggleControl.EventTypeButton.CLICK_UP:
					callButton.ButtonText = callingText;													//Ändert den Text on/off (up)
					OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.CallButton));
				break;	
				 
				case ButtonToggleControl.EventTypeButton.CLICK_DOWN:
					callButton.ButtonText = callText;														//Ändert den Text on/off (down)
					OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.CallButton));
				break;		
			}
		}

		private void messageButton_EventButton(Object obj, ButtonControl.MyEventArgs e)
		{
			// Only CLICK_UP raises MessageButton; other event types from the plain button are
			// dropped.
			switch(e.Event) 
			{
				case ButtonControl.EventTypeButton.CLICK_UP:
					OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.MessageButton));
				break;	
			}
		}

		private void followButton_EventButton(Object obj, ButtonToggleControl.MyEventArgs e)
		{
			// Shared by all three follow toggles, with obj naming the clicked one. Whatever the
			// click direction, the clicked toggle ends down and the other two up before its event
			// is raised, so clicking the active one keeps it down and raises its event again.
			switch(e.Event) 
			{
				case ButtonToggleControl.EventTypeButton.CLICK_UP:
				case ButtonToggleControl.EventTypeButton.CLICK_DOWN:
					if(obj == toggleFollowLeft)
					{
						toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
						toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.FollowLeft));
					}

					if(obj == toggleFollowCenter)
					{
						toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
						toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.FollowCenter));
					}

					if(obj == toggleFollowRight)
					{
						toggleFollowLeft.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						toggleFollowCenter.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_UP;
						toggleFollowRight.State = ButtonToggleControl.ToggleButton.ToggleState.TOGGLE_DOWN;
						OnMyEvent(new ButtonAreaEventArgs(ButtonareaEventType.FollowRight));
					}
				break;	
			}
		}
	}
}

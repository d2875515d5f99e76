/*
 * Builds the bottom strip of a popup window with up to three buttons, turns their left clicks into
 * popup events, and keeps the buttons laid out as text and size change. The styled constructor
 * picks the visible buttons from a bit mask, colours and sizes the panels from the style guide,
 * then lays out the buttons. SetPropertyString changes a button's text or tooltip, has
 * selectBitmaps pick a texture set wide enough for the text, and lays out again. Later layout and
 * texture calls read the style guide and bitmap library stored by that constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace StudentApplication
{
	public class PopupWindowButtonAreaControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Panel separatorPanel;
		private ButtonControl.Button cancelButton;
		private ButtonControl.Button applyButton;
		private ButtonControl.Button helpButton;
		private BitmapBmpLibraryControl.BitmapBmpControl localBmpLibrary;
		private StyleGuide localStyleGuide;

		private System.ComponentModel.Container components = null;


		public PopupWindowButtonAreaControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public PopupWindowButtonAreaControl(PopupControlButton bitMask, StyleGuide styleGuide,
			BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary )
		{
			// All setup runs inside a using block on a SuspendReleaseHelper converted from this
			// control, which is disposed when the block ends, after the final layout.
			using( (SuspendReleaseHelper)this )
			{
				// Both references are stored before anything below, because selectBitmaps and
				// UpdateButtonLocations read them.
				localBmpLibrary = bmpLibrary;
				localStyleGuide = styleGuide;

				// This call is required by the Windows.Forms Designer.
				InitializeComponent();

				EventButton = null;

				// Width 0 falls in the narrowest band of selectBitmaps, so every button starts
				// with the small medium textures.
				selectBitmaps(cancelButton, 0);
				selectBitmaps(applyButton, 0);
				selectBitmaps(helpButton, 0);

				// A button shows only when its flag is set in the mask; for example, a mask of
				// Cancel and Apply leaves the help button hidden.
				cancelButton.Visible = ((bitMask & PopupControlButton.Cancel) == PopupControlButton.Cancel);
				applyButton.Visible = ((bitMask & PopupControlButton.Apply) == PopupControlButton.Apply);
				helpButton.Visible = ((bitMask & PopupControlButton.Help) == PopupControlButton.Help);

				this.BackColor  = localStyleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);
				separatorPanel.BackColor = localStyleGuide.GetPropertyColor(StyleGuideType.PopupSeparatorAreaBackgroundColor);
				buttonPanel.BackColor = localStyleGuide.GetPropertyColor(StyleGuideType.PopupButtonAreaBackgroundColor);

				separatorPanel.Size = new Size( 294,
					localStyleGuide.GetPropertyInt(StyleGuideType.PopupSeparatorAreaHeight));
	 
				separatorPanel.Location = new Point(0,0);
					
				buttonPanel.Size = new Size(294,
					localStyleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight));

				buttonPanel.Location = new Point (0,0);

				// Layout runs after visibility and panel heights are final, because it skips
				// hidden buttons and centres each button vertically in the button panel.
				UpdateButtonLocations();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.separatorPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new ButtonControl.Button();
			this.applyButton = new ButtonControl.Button();
			this.helpButton = new ButtonControl.Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			//
			this.buttonPanel.Controls.Add(this.separatorPanel);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.applyButton);
			this.buttonPanel.Controls.Add(this.helpButton);
			this.buttonPanel.Location = new System.Drawing.Point(0, 0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(294, 40);
			this.buttonPanel.TabIndex = 4;
			this.buttonPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)
				(System.Windows.Forms.AnchorStyles.Left 
				| System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right));
			this.buttonPanel.Dock = DockStyle.Fill;
			// 
			// separatorPanel
			// 
			this.separatorPanel.Location = new System.Drawing.Point(0, 0);
			this.separatorPanel.Name = "separatorPanel";
			this.separatorPanel.Size = new System.Drawing.Size(294, 1);
			this.separatorPanel.TabIndex = 3;
			this.separatorPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)
				(System.Windows.Forms.AnchorStyles.Left 
				| System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right));
			// 
			// cancelButton
			//
			this.cancelButton.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.cancelButton.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Visible = false;
			this.cancelButton.EventButton += new ButtonControl.MyEventHandler(this.cancelButton_EventButton);
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			// 
			// applyButton
			//
			this.applyButton.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.applyButton.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.applyButton.Name = "applyButton";
			this.applyButton.TabIndex = 2;
			this.applyButton.Visible = false;
			this.applyButton.EventButton += new ButtonControl.MyEventHandler(this.applyButton_EventButton);
			this.applyButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			// 
			// helpButton
			//
			this.helpButton.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.helpButton.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.helpButton.Name = "applyButton";
			this.helpButton.TabIndex = 3;
			this.helpButton.Visible = false;
			this.helpButton.EventButton += new ButtonControl.MyEventHandler(this.helpButton_EventButton);
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			// 
			// PopupWindowButtonAreaControl
			//
			this.Controls.Add(this.buttonPanel);

			this.Name = "PopupWindowButtonAreaControl";
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Size = new System.Drawing.Size(296, 40);
			this.Anchor = ( (System.Windows.Forms.AnchorStyles)
				(System.Windows.Forms.AnchorStyles.Left 
				| System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right));
			this.Dock = DockStyle.Bottom;
			this.SizeChanged += new System.EventHandler(this.PopupWindowButtonAreaControl_SizeChanged);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Any resize repeats the layout, so the right-side buttons follow the new width.
		/// </summary>
		private void PopupWindowButtonAreaControl_SizeChanged(object sender, System.EventArgs e)
		{
			UpdateButtonLocations();
		}

		public event PopupButtonControlEventHandler EventButton;

		/// <summary>
		/// Calls handlers one at a time from the invocation list. A handler whose target implements
		/// ISynchronizeInvoke and reports InvokeRequired is run through Invoke on that target's
		/// thread, and all other handlers are called directly. An exception from one handler is
		/// caught, so the remaining handlers still run. The sender passed on is this control, not
		/// the button in obj.
		/// </summary>
		private void OnMyEvent(object obj, PopupWindowEventArgs e) 
		{ 
			if (EventButton != null)
			{
				foreach ( PopupButtonControlEventHandler thisEvent in EventButton.GetInvocationList() ) 
				{
					// Calls each subscribed object’s event handler method
					System.ComponentModel.ISynchronizeInvoke Synchronizer = thisEvent.Target as System.ComponentModel.ISynchronizeInvoke;
					try
					{
						if (Synchronizer != null && Synchronizer.InvokeRequired)
							Synchronizer.Invoke( thisEvent, new object[] {this, e} );
						else
							thisEvent(this, e);
					}
					catch
					{
					}
				}
			}
		}
		/// <summary>
		/// Only left clicks are forwarded and other button event types are dropped; the apply and
		/// help handlers follow the same rule.
		/// </summary>
		private void cancelButton_EventButton(object obj, ButtonControl.MyEventArgs e)
		{
			if (e.Event == ButtonControl.EventTypeButton.LeftClick)
				OnMyEvent(obj, new PopupWindowEventArgs(PopupControlEventType.CancelButtonClicked));
		}
		private void applyButton_EventButton(object obj, ButtonControl.MyEventArgs e)
		{
			if (e.Event == ButtonControl.EventTypeButton.LeftClick)
				OnMyEvent(obj, new PopupWindowEventArgs(PopupControlEventType.ApplyButtonClicked));
		}
		private void helpButton_EventButton(object obj, ButtonControl.MyEventArgs e)
		{
			if (e.Event == ButtonControl.EventTypeButton.LeftClick)
				OnMyEvent(obj, new PopupWindowEventArgs(PopupControlEventType.HelpButtonClicked));
		}
		#region Button property setting

		/// <summary>
		/// Text cases measure the new text with TextRenderer and pick a texture set for that pixel
		/// width before setting the text; tooltip cases only set the tooltip. Every call, including
		/// one with an unmatched property, ends with a relayout and Refresh.
		/// </summary>
		public void SetPropertyString ( PopupControlPropertyType property ,
			string text ) 
		{
			switch (property) 
			{
				case PopupControlPropertyType.CancelButtonText :
					Size cancelTextSize = TextRenderer.MeasureText(text,applyButton.Font);
					selectBitmaps(cancelButton,cancelTextSize.Width);
					cancelButton.ButtonText = text;
					break;
				case PopupControlPropertyType.ApplyButtonText :
					Size applyTextSize = TextRenderer.MeasureText(text,helpButton.Font);
					selectBitmaps(applyButton,applyTextSize.Width);
					applyButton.ButtonText = text;
					break;
				case PopupControlPropertyType.HelpButtonText :
					Size helpTextSize = TextRenderer.MeasureText(text,helpButton.Font);
					selectBitmaps(helpButton,helpTextSize.Width);
					helpButton.ButtonText = text;
					break;
				case PopupControlPropertyType.CancelButtonTooltipText :
					cancelButton.Tooltip = text;
                    break;
				case PopupControlPropertyType.ApplyButtonTooltipText :
					applyButton.Tooltip = text  ;
					break;
				case PopupControlPropertyType.HelpButtonTooltipText :
					helpButton.Tooltip = text;
					break;
			}
			UpdateButtonLocations();
			this.Refresh();
		}

		/// <summary>
		/// Places buttons from the right edge of the button panel inward: cancel first, then apply
		/// to its left, while help is pinned to the left margin. A button narrower than 50 is
		/// placed as if it were 50 wide. Example: with a panel width of 294, a right margin of 10,
		/// a control margin of 5 and a 60-wide cancel button, cancel lands at x = 294 - 10 - 60 - 5
		/// = 219, and a 40-wide apply at 219 - 50 - 5 = 164.
		/// </summary>
		private void UpdateButtonLocations()
		{
			// Any exception during layout, including one from a null style guide after the
			// parameterless constructor, is caught and ignored, and the buttons are not moved any
			// further.
			try
			{
				int rightEdge = buttonPanel.Width - localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
				if ( cancelButton.Visible)
				{
					int width = Math.Max (50, cancelButton.Width);
					cancelButton.Location = new Point( rightEdge - width - localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginControl), 
						(buttonPanel.Height - cancelButton.Height)/2 );
					// Only the cancel branch moves rightEdge, so apply sits next to cancel when
					// cancel is visible and against the right margin when it is not.
					rightEdge = cancelButton.Left;
				}
				if ( applyButton.Visible)
				{
					int width = Math.Max (50, applyButton.Width);
					applyButton.Location = new Point( rightEdge - width - localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginControl), 
						(buttonPanel.Height - applyButton.Height)/2 );
				}
				if ( helpButton.Visible)
				{
					helpButton.Location = new Point (	localStyleGuide.GetPropertyInt(StyleGuideType.PopupMarginControl), 
						(buttonPanel.Height - helpButton.Height)/2 ); 
				}
				this.BringToFront();
			}
			catch(Exception )
			{
			}
		}
		/// <summary>
		/// ApplyButtonEnable also makes the apply button visible, whereas ApplyButtonDisable only
		/// disables it and leaves visibility unchanged. Other property values do nothing, and no
		/// relayout happens here.
		/// </summary>
		public void SetProperty ( PopupControlPropertyType property ) 
		{
			switch (property) 
			{
				case PopupControlPropertyType.ApplyButtonEnable:
					applyButton.Visible = true;
					applyButton.Enabled  = true;
					break;
				case PopupControlPropertyType.ApplyButtonDisable:
					applyButton.Enabled  = false;
					break;	
			}
		}
		/// <summary>
		/// Reports the Enabled state only for apply or cancel; any other property, including the
		/// help button, returns false.
		/// </summary>
		public bool GetPropertyButton(PopupControlPropertyType property)
		{
			switch (property)
			{
				case PopupControlPropertyType.ApplyButtonStatus:
					return applyButton.Enabled;
				case PopupControlPropertyType.CancelButtonStatus:
					return cancelButton.Enabled;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Picks one of four four-image texture sets by measured text width: under 45 pixels gives
		/// small medium, under 70 small wide, under 115 medium medium, and under 145 medium wide.
		/// For example, 80 pixels selects medium medium. A width of 145 or more matches no band and
		/// leaves the button's images unchanged.
		/// </summary>
		private void selectBitmaps(ButtonControl.Button button,int textLenInPixels)
		{
			if (textLenInPixels<45) 
			{
				Image[] buttonImages = new Image[4]{
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureMedium1),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureMedium2),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureMedium3),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureMedium4)
												   };
				button.SetImages(buttonImages);

					}
			else if (textLenInPixels<70) 
			{
				Image[] buttonImages = new Image[4]{
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureWide1),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureWide2),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureWide3),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupSmallButtonTextureWide4)
												   };
				button.SetImages(buttonImages);

					}
			else if (textLenInPixels<115) 
			{
				Image[] buttonImages = new Image[4]{
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureMedium1),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureMedium2),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureMedium3),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureMedium4)
												   };
				button.SetImages(buttonImages);
					}
			else if (textLenInPixels<145) 
			{
				Image[] buttonImages = new Image[4]{
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureWide1),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureWide2),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureWide3),
													   localBmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.PopupMediumButtonTextureWide4)
												   };
				button.SetImages(buttonImages);
			}
		}


	}

	/// <summary>
	/// Carries which popup button was clicked to EventButton subscribers.
	/// </summary>
	public class PopupWindowEventArgs : System.EventArgs 
	{
		private PopupControlEventType type;

		public PopupWindowEventArgs( PopupControlEventType typeParameter )
		{
			type = typeParameter;
		}

		public PopupControlEventType Event
		{
			get 
			{
				return( type );  
			}
			set
			{
				type = value; 
			}
		}
	}
}

/*
 * Shows a borderless, always-on-top wait popup: a label, an action picture and an animation
 * picture on a panel whose border is painted from style-guide settings. The constructor sizes the
 * form, centers it over the rectangle it is given and applies the style guide; SetLocation
 * re-centers it later. SetPropertyString and SetPropertyImage can be called from any thread,
 * because they re-post themselves to the form's thread. They place each image relative to the
 * panel and to each other. WaitEventWindowEventArgs carries the event type raised through
 * EventButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Recall after use: This class is used to draw a PleaseWaitWindow
	/// </summary>
	public class WaitEventWindow : System.Windows.Forms.Form
	{
		public delegate void delegateSetPropertyString(WaitEventWindowProperty property, string text);
		public delegate void delegateSetPropertyImage(WaitEventWindowProperty property, Image image);

		#region constructors & destructor
		/// <summary>
		/// A non-positive width or height keeps the designer size of 300 by 110 for that dimension.
		/// The label is widened to end one pixel short of the form's right edge.
		/// </summary>
		public WaitEventWindow(int locationX, int locationY, int width, int height, StyleGuide styleGuide, BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if(width > 0)
			{
				this.Width = width;
				this.basePanel.Width = width;
				this.textLabel.Width = width - this.textLabel.Left - 1;
			}
			if (height > 0)
			{
				this.Height = height;
				this.basePanel.Height = this.Height;
			}


			this.myType = WaitEventWindowType.None;
			this.AutoScaleMode = AutoScaleMode.Dpi;

			this.EventButton = null;
			this.StartPosition = FormStartPosition.Manual;

			// Centers on the given rectangle using the form's final size: for locationX 100, width
			// 400 and form width 400, the left edge is 100 + 200 - 200 = 100. A width of 0 centers
			// the default 300-wide form on locationX, putting its left edge 150 pixels to the
			// left.
			this.Location = new System.Drawing.Point(locationX + (width / 2) - (this.Size.Width / 2), locationY + (height / 2) - (this.Size.Height / 2));

			

			// Without a style guide, the panel color, margins and border settings keep their
			// defaults.
			if (styleGuide != null)
			{
				this.basePanel.BackColor = styleGuide.GetPropertyColor(StyleGuideType.SubtitlePanelColor);

				this.fweTextboxTopMargin = styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginTop);
				this.fweTextboxLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginLeft);
				this.fweTextboxRightMargin = styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginRight);
				this.fweTextboxBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginBottom);
				this.borderColor = styleGuide.GetPropertyColor(StyleGuideType.PleaseWaitBorderColor);
				this.borderWidth = styleGuide.GetPropertyInt(StyleGuideType.PleaseWaitBorderWidth);
				this.ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);

				// Aligns the label's left edge with the animation picture.
				textLabel.Location = new System.Drawing.Point(animationPictureBox.Location.X, textLabel.Location.Y);

				
				this.basePanel.Enabled = true;
				this.basePanel.Visible = true;

				this.textLabel.Enabled = true;
				this.textLabel.Visible = true;
			}
		}

		/// <param name="disposing"></param>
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
		#endregion

		#region Windows Form Controls

		#region InitializeComponent

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WaitEventWindow));
			this.basePanel = new System.Windows.Forms.Panel();
			this.animationPictureBox = new System.Windows.Forms.PictureBox();
			this.actionPictureBox = new System.Windows.Forms.PictureBox();
			this.textLabel = new System.Windows.Forms.Label();
			this.basePanel.SuspendLayout();
			this.SuspendLayout();
				// 
				// basePanel
				// 
			this.basePanel.Controls.Add(this.animationPictureBox);
			this.basePanel.Controls.Add(this.actionPictureBox);
			this.basePanel.Controls.Add(this.textLabel);
			this.basePanel.Location = new System.Drawing.Point(0, 0);
			this.basePanel.Name = "basePanel";
			this.basePanel.Size = new System.Drawing.Size(300, 110);
			this.basePanel.TabIndex = 0;
			this.basePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.basePanel_Paint);
			// 
			// animationPictureBox
			// 
			this.animationPictureBox.Location = new System.Drawing.Point(72, 40);
			this.animationPictureBox.Name = "animationPictureBox";
			this.animationPictureBox.Size = new System.Drawing.Size(200, 17);
			this.animationPictureBox.TabIndex = 2;
			this.animationPictureBox.TabStop = false;
			this.animationPictureBox.Visible = false;
			// 
			// actionPictureBox
			// 
			this.actionPictureBox.Location = new System.Drawing.Point(24, 24);
			this.actionPictureBox.Name = "actionPictureBox";
			this.actionPictureBox.Size = new System.Drawing.Size(32, 24);
			this.actionPictureBox.TabIndex = 1;
			this.actionPictureBox.TabStop = false;
			this.actionPictureBox.Visible = false;
			// 
			// textLabel
			// 
			this.textLabel.Location = new System.Drawing.Point(72, 8);
			this.textLabel.Name = "textLabel";
			this.textLabel.Size = new System.Drawing.Size(224, 16);
			this.textLabel.TabIndex = 0;
			this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// WaitEventWindow
				// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(300, 110);
			this.ControlBox = false;
			this.Controls.Add(this.basePanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WaitEventWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.basePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Control Event Handlers

		/// <param name="e"></param>
		protected virtual void OnMyEvent(WaitEventWindowEventArgs e)
		{
			if(EventButton != null)
				EventButton(this, e);
		}

		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void basePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Each DrawPath call draws every line added to the path so far, so earlier sides are
			// drawn again with each new one. The right and bottom lines sit at Width-1 and
			// Height-1 so they stay inside the panel.
			System.Drawing.Drawing2D.GraphicsPath myPath = new System.Drawing.Drawing2D.GraphicsPath();
        
			// left border
			myPath.AddLine(0, 0, 0, this.basePanel.Height);
			e.Graphics.DrawPath(new Pen(this.borderColor, this.borderWidth), myPath);

			// bottom border
			myPath.AddLine(0, this.basePanel.Height - 1, this.basePanel.Width, this.basePanel.Height - 1);
			e.Graphics.DrawPath(new Pen(this.borderColor, this.borderWidth), myPath);

			// right border
			myPath.AddLine(this.basePanel.Width - 1, this.basePanel.Height - 1, this.basePanel.Width - 1, 0);
			e.Graphics.DrawPath(new Pen(this.borderColor, this.borderWidth), myPath);

			// top border
			myPath.AddLine(this.basePanel.Width, 0, 0, 0);
			e.Graphics.DrawPath(new Pen(this.borderColor, this.borderWidth), myPath);
		}
		#endregion

		#endregion

		#region properties

		public event WaitEventWindowEventHandler EventButton;

		/// <summary>
		/// Control Windows Type
		/// </summary>
		public WaitEventWindowType Type
		{
			get {return this.myType;} 
			set {this.myType = value;}
		}
		#endregion

		#region methods

		/// <param name="property"></param>
		/// <param name="text"></param>
		public void SetPropertyString(WaitEventWindowProperty property, string text)
		{
			// Off the form's thread, the call is queued with BeginInvoke and returns at once, so
			// the text may not yet be set when this method returns.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new WaitEventWindow.delegateSetPropertyString(this.SetPropertyString), new object[]{property, text});
				return;
			}

			switch(property)
			{
				case WaitEventWindowProperty.MainText:
					this.textLabel.Text = text;
					break;

				// Setting CancelText throws NotImplementedException; any other property is
				// ignored.
				case WaitEventWindowProperty.CancelText:
					throw new NotImplementedException("Buttons removed from this dialog");
			}

		}

		/// <param name="property"></param>
		/// <param name="image"></param>
		public void SetPropertyImage(WaitEventWindowProperty property, Image image)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new WaitEventWindow.delegateSetPropertyImage(this.SetPropertyImage), new object[]{property, image});
				return;
			}

			// A null image leaves the current picture in place.
			if(image == null)
				return;

			switch(property)
			{
				case WaitEventWindowProperty.ActionImage:
					this.actionPictureBox.Image = image;
					// Centers the action picture vertically in the panel: with the panel 110 high
					// and a 24-pixel image, it goes to y = 43.
					this.actionPictureBox.Location = new Point(this.actionPictureBox.Location.X, (this.basePanel.Height - image.Height) / 2);
					this.actionPictureBox.Size = new Size(image.Width, image.Height);
					this.actionPictureBox.Visible = true;
					break;

				case WaitEventWindowProperty.Animation:
					this.animationPictureBox.Image = image;
					// Aligns the animation's bottom with the action picture's bottom, using the
					// action picture's position at the time of the call, so setting ActionImage
					// first gives the matching placement.
					this.animationPictureBox.Location = new Point(this.animationPictureBox.Location.X, this.actionPictureBox.Location.Y + (this.actionPictureBox.Height - image.Height));
					this.animationPictureBox.Size = new Size(image.Width, image.Height);
					this.animationPictureBox.Visible = true;
					break;
			}
		}

		/// <summary>
		/// Uses the same centering formula as the constructor, with the form's current size.
		/// </summary>
		public void SetLocation(int locationX, int locationY, int width, int height)
		{
			this.Location = new System.Drawing.Point(locationX + (width / 2) - (this.Size.Width / 2), locationY + (height / 2) - (this.Size.Height / 2));
		}
		#endregion

		#region private methods

		private void closeWindow()
		{
			this.Close();
		}

		#endregion

		#region variables

		private WaitEventWindowType myType;

		//Setting from styleGuide
		private int ctrlButtonDY;
		private int fweTextboxTopMargin;
		private int fweTextboxLeftMargin;
		private int fweTextboxRightMargin;
		private int fweTextboxBottomMargin;
		private Color borderColor;
		private int borderWidth;

		private System.Windows.Forms.Panel basePanel;
		private System.Windows.Forms.Label textLabel;
		private System.Windows.Forms.PictureBox actionPictureBox;
		private System.Windows.Forms.PictureBox animationPictureBox;
		private System.ComponentModel.Container components;
		#endregion
	}

	/// <summary>
	/// Carries only the event type.
	/// </summary>
	public class WaitEventWindowEventArgs : System.EventArgs
	{
		public WaitEventWindowEventArgs(WaitEventWindowEventType typeParameter)
		{
			type = typeParameter;
		}

		public WaitEventWindowEventType Event
		{
			get { return this.type; }
			set { this.type = value; }
		}

		private WaitEventWindowEventType type;
	}
}

/*
 * Shows a fixed-size popup that asks for a stream name, either typed into a text box or taken from
 * a file dropped on the window, and reports the user's choice through EventButton. The constructor
 * sizes the window from style-guide metrics and adds a button area. Clicks from that area arrive
 * in cpopwba_EventButton, which raises the event with an OpenStreamWindowEventArgs and then closes
 * the form. Titles, label and button texts are filled afterwards through SetProperty. Cancel
 * carries no name; Apply carries the current text box content.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication.Forms
{
	/// <summary>
	/// Summary description for OpenStreamWindow.
	/// </summary>
	public class OpenStreamWindow : System.Windows.Forms.Form
	{
		// control specific member variables
		private System.Windows.Forms.Label openTextLabel;
		private System.Windows.Forms.TextBox streamNameTextBox;
		private PopupWindowButtonAreaControl cpopwba;
		#region members
		private int ctrlButtonDY, ctrlLeftMargin, ctrlRightMargin, ctrlBottomMargin, ctrlTopMargin, ctrlBetweenMargin;
		/// <summary>
		/// Y coordinate just below the text box plus the between-margin, where the space for the
		/// button area begins.
		/// </summary>
		private int controlStartY;
		#endregion
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#region events
		public event OpenStreamWindowEventHandler EventButton;
		#endregion
	

		public OpenStreamWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
		{
			using (new SuspendReleaseHelper(this))
			{
				//
				// Required for Win Form Designer support
				//
				InitializeComponent();
				this.AutoScaleMode = AutoScaleMode.Dpi;


				// Without both objects the form keeps its designer size and gets no button area or
				// drag handlers; returning here still leaves the using block, so the helper is
				// disposed.
				if (styleGuide == null || bmpLibrary == null)
					return;

				ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);

				ctrlLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft);
				ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
				ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);
				ctrlTopMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop);			
				ctrlBetweenMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

				// Example with the designer values: a text box at Y 48 with height 20 and a margin
				// of 10 gives controlStartY 78.
				controlStartY = streamNameTextBox.Location.Y + streamNameTextBox.Size.Height + ctrlBetweenMargin;

				// Only the height changes. It is controlStartY plus button area, bottom margin and
				// extra bottom space; with 78, 40, 10 and 5 the client height becomes 133.
				this.ClientSize = new Size(this.ClientSize.Width
					, controlStartY + styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom) + styleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));

				// Pinning both limits to the current outer size stops the user from resizing the
				// window.
				this.MinimumSize = this.MaximumSize = this.Size;

				this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

				// create the button area control
				cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.OkCancelHelp, styleGuide, bmpLibrary);
				cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

				// register it in the controls collection
				this.Controls.Add(cpopwba);

				// enable drag and drop
				this.DragEnter += new DragEventHandler(this.frmOpenStream_DragEnter);
				this.DragDrop += new DragEventHandler(this.frmOpenStream_DragDrop);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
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
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.openTextLabel = new System.Windows.Forms.Label();
			this.streamNameTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// openTextLabel
			// 
			this.openTextLabel.Location = new System.Drawing.Point(12, 12);
			this.openTextLabel.Name = "openTextLabel";
			this.openTextLabel.Size = new System.Drawing.Size(516, 28);
			this.openTextLabel.TabIndex = 31;
			this.openTextLabel.Text = "label1";
			// 
			// streamNameTextBox
			// 
			this.streamNameTextBox.Location = new System.Drawing.Point(12, 48);
			this.streamNameTextBox.Name = "streamNameTextBox";
			this.streamNameTextBox.Size = new System.Drawing.Size(516, 20);
			this.streamNameTextBox.TabIndex = 32;
			this.streamNameTextBox.Text = "";
			// 
			// OpenStreamWindow
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(544, 166);
			this.Controls.Add(this.streamNameTextBox);
			this.Controls.Add(this.openTextLabel);
			this.Name = "OpenStreamWindow";
			this.Text = "frmOpenStream";
			this.ResumeLayout(false);

		}
		#endregion
		
		#region events
		/// <summary>
		/// Calls each subscriber separately. A subscriber whose target is a control that needs its
		/// own thread is invoked synchronously on that thread; all others are called directly.
		/// </summary>
		protected virtual void OnMyEvent(OpenStreamWindowEventArgs e)
		{
			if (EventButton != null)
				foreach (OpenStreamWindowEventHandler tmpHandler in EventButton.GetInvocationList())
		{
			System.ComponentModel.ISynchronizeInvoke syncInvoke = tmpHandler.Target as System.ComponentModel.ISynchronizeInvoke;
			// An exception from one handler is caught and discarded, so the remaining handlers
			// still run and the caller still closes the window.
			try
			{
				if (syncInvoke != null && syncInvoke.InvokeRequired)
					syncInvoke.Invoke(tmpHandler, new object[] { this, e });
				else
					tmpHandler(this, e);
			}
			catch {}
		}
		}
		#endregion


		#region control events
		private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
		{
			switch (e.Event)
			{
				case PopupControlEventType.CancelButtonClicked:
					// Send Button Clicked
					OnMyEvent(new OpenStreamWindowEventArgs(OpenStreamWindowEventType.CancelButtonClicked));
					// The event is raised before closing, so subscribers run while the form and
					// its text box still exist.
					this.closeWindow();
					break;
				case PopupControlEventType.ApplyButtonClicked:
					// Send Button Clicked
					OnMyEvent(new OpenStreamWindowEventArgs(OpenStreamWindowEventType.ApplyButtonClicked, streamNameTextBox.Text));
					this.closeWindow();
					break;
				// Help raises no event and leaves the window open.
				case PopupControlEventType.HelpButtonClicked:
					break;
				default:
					break;
			}
		}

		private void frmOpenStream_DragEnter(object obj, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}

		/// <summary>
		/// Only file drops are handled; with several files only the first path is kept.
		/// </summary>
		private void frmOpenStream_DragDrop(object obj, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				string[] fileNames = (string[]) e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
				this.streamNameTextBox.Text = fileNames[0];
			}
		}		
		#endregion
		#region private methods
		private void closeWindow()
		{
			this.Close();
		}
		#endregion

		#region implementation of specific control interface methods
		/// <summary>
		/// A null value is ignored, and any other value is cast to string. Button texts are
		/// forwarded only when the button area was created.
		/// </summary>
		public void SetProperty(OpenStreamWindowPropertyType type, object objectParameter)
		{
			if (objectParameter == null)
				return;

			switch (type)
			{
				case OpenStreamWindowPropertyType.TitleText:
					this.Text = (string)objectParameter;
					break;
				case OpenStreamWindowPropertyType.HelpText:
					openTextLabel.Text = (string)objectParameter;
					break;
				case OpenStreamWindowPropertyType.OkText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, (string)objectParameter);
					break;
				case OpenStreamWindowPropertyType.CancelText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, (string)objectParameter);
					break;
				default:
					break;
			}		
		}
		#endregion
	}

	/// <summary>
	/// Event payload: the click type plus, for Apply, the stream name as typed or dropped; it is
	/// null for Cancel.
	/// </summary>
	public class OpenStreamWindowEventArgs: EventArgs
	{
		private OpenStreamWindowEventType type;
		private string streamName;

		public OpenStreamWindowEventArgs(OpenStreamWindowEventType typeParameter)
		{
			this.type = typeParameter;
			this.streamName = null;
		}

		public OpenStreamWindowEventArgs(OpenStreamWindowEventType typeParameter, string sName)
		{
			this.type = typeParameter;
			this.streamName = sName;
		}

		public OpenStreamWindowEventType Event
		{
			get { return this.type;}
			set { this.type = value;}
		} // Event

		public string StreamName
		{
			get { return streamName; }
			set { streamName = value; }
		}
	}
}

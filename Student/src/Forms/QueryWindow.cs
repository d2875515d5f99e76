/*
 * Shows a fixed-size popup with a prompt, a help line and a text box. It reports the entered text
 * through EventButton together with the QueryWindowType given at construction, so one listener can
 * tell several kinds of query apart. Apply comes from the button area or from pressing Enter in a
 * non-empty text box, and Cancel comes from the button area. Either way the event fires first and
 * the form then closes. The text can be typed, prefilled through SetProperty or taken from a
 * dropped file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication.Forms
{
	/// <summary>
	/// Summary description for QueryWindow.
	/// </summary>
	public class QueryWindow : System.Windows.Forms.Form
	{
		// control specific member variables
		private System.Windows.Forms.Label openTextLabel;
		private System.Windows.Forms.TextBox streamNameTextBox;
		private PopupWindowButtonAreaControl cpopwba;    
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#region events
		public event QueryWindowEventHandler EventButton;
		#endregion
	
		/// <summary>
		/// Fixed at construction and copied into every QueryWindowEventArgs this form raises.
		/// </summary>
		private QueryWindowType windowType;
		private System.Windows.Forms.Label labelPrompt;

		public QueryWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary, QueryWindowType type)
		{
			using (new SuspendReleaseHelper(this))
			{
				this.windowType = type;

			//
			// Required for Win Form Designer support
			//
			this.InitializeComponent();


			// Without both objects the form keeps its designer size and gets no button area, no
			// drag handlers and no Enter-key handler.
			if (styleGuide == null || bmpLibrary == null)
				return;

			// The width repeats the text box's left offset on both sides: 11*2 + 516 = 538 with
			// the designer values. The height is the text box bottom (128 + 20 = 148) plus button
			// area, bottom margin and extra bottom space.
			this.ClientSize = new Size(this.streamNameTextBox.Left*2+this.streamNameTextBox.Width
				, this.streamNameTextBox.Bottom + styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) 
				+ styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom) + styleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));

			// Pinning minimum and maximum to the current size makes the window non-resizable.
			this.MinimumSize = this.MaximumSize = this.Size;

			this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

			// create the button area control
			this.cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.OkCancelHelp, styleGuide, bmpLibrary);
			this.cpopwba.EventButton += new PopupButtonControlEventHandler(this.cpopwba_EventButton);

			// register it in the controls collection
			this.Controls.Add(this.cpopwba);

			// enable drag and drop
			this.DragEnter += new DragEventHandler(this.frmOpenStream_DragEnter);
			this.DragDrop += new DragEventHandler(this.frmOpenStream_DragDrop);
			this.streamNameTextBox.KeyDown += new KeyEventHandler(this.streamNameTextBox_KeyDown);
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
			this.labelPrompt = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// openTextLabel
			// 
			this.openTextLabel.Location = new System.Drawing.Point(13, 109);
			this.openTextLabel.Name = "openTextLabel";
			this.openTextLabel.Size = new System.Drawing.Size(516, 14);
			this.openTextLabel.TabIndex = 31;
			this.openTextLabel.Text = "label1";
			// 
			// streamNameTextBox
			// 
			this.streamNameTextBox.Location = new System.Drawing.Point(11, 128);
			this.streamNameTextBox.Name = "streamNameTextBox";
			this.streamNameTextBox.Size = new System.Drawing.Size(516, 20);
			this.streamNameTextBox.TabIndex = 32;
			this.streamNameTextBox.Text = "";
			// 
			// labelPrompt
			// 
			this.labelPrompt.Location = new System.Drawing.Point(14, 13);
			this.labelPrompt.Name = "labelPrompt";
			this.labelPrompt.Size = new System.Drawing.Size(516, 86);
			this.labelPrompt.TabIndex = 33;
			this.labelPrompt.Text = "label1";
			// 
			// QueryWindow
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(542, 205);
			this.Controls.Add(this.labelPrompt);
			this.Controls.Add(this.streamNameTextBox);
			this.Controls.Add(this.openTextLabel);
			this.Name = "QueryWindow";
			this.Text = "frmOpenStream";
			this.ResumeLayout(false);

		}
		#endregion
		
		#region events
		/// <summary>
		/// Calls subscribers one at a time, invoking synchronously on a control's thread when its
		/// target requires that. An exception from any handler is swallowed so the rest still run.
		/// </summary>
		protected virtual void OnMyEvent(QueryWindowEventArgs e)
		{
			if (EventButton != null)
				foreach (QueryWindowEventHandler tmpHandler in EventButton.GetInvocationList())
		{
			System.ComponentModel.ISynchronizeInvoke syncInvoke = tmpHandler.Target as System.ComponentModel.ISynchronizeInvoke;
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
					OnMyEvent(new QueryWindowEventArgs(Type, QueryWindowEventType.CancelButtonClicked));
					this.closeWindow();
					break;
				case PopupControlEventType.ApplyButtonClicked:
					// Send Button Clicked
					OnMyEvent(new QueryWindowEventArgs(Type, QueryWindowEventType.ApplyButtonClicked, streamNameTextBox.Text));
					this.closeWindow();
					break;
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

		private void frmOpenStream_DragDrop(object obj, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				string[] fileNames = (string[]) e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
				this.streamNameTextBox.Text = fileNames[0];
			}
		}		

		/// <summary>
		/// KeyDown fires before the pressed key changes the text, so the checks below see the text
		/// as it was before this keystroke.
		/// </summary>
		private void streamNameTextBox_KeyDown(object obj, System.Windows.Forms.KeyEventArgs key)
		{
			// Text that begins with a line break is cleared, so it cannot count as an answer.
			if (streamNameTextBox.Text.StartsWith("\r\n"))
			{
				streamNameTextBox.Text = null;
			}

			// Enter submits only when the box already holds text; on an empty box the key does
			// nothing here.
			if ((streamNameTextBox.Text != null) && (streamNameTextBox.Text.Length > 0))
			{
				if ( key.KeyCode == Keys.Return)
				{
					// Same result as the Apply button: the event is raised first, then the window
					// closes.
					OnMyEvent(new QueryWindowEventArgs(Type, QueryWindowEventType.ApplyButtonClicked, streamNameTextBox.Text));
					this.closeWindow();
				}
			}
		}	

		public QueryWindowType Type
		{
			get { return this.windowType;}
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
		/// A null value is ignored and any other value is cast to string. TextBoxDefault prefills
		/// the answer box, and PromptText fills the large label at the top.
		/// </summary>
		public void SetProperty(QueryWindowPropertyType type, object objectParameter)
		{
			if (objectParameter == null)
				return;

			switch (type)
			{
				case QueryWindowPropertyType.TitleText:
					this.Text = (string)objectParameter;
					break;
				case QueryWindowPropertyType.HelpText:
					openTextLabel.Text = (string)objectParameter;
					break;
				case QueryWindowPropertyType.PromptText:
					labelPrompt.Text = (string)objectParameter;
					break;
				case QueryWindowPropertyType.OkText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, (string)objectParameter);
					break;
				case QueryWindowPropertyType.CancelText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, (string)objectParameter);
					break;
				case QueryWindowPropertyType.TextBoxDefault:
					this.streamNameTextBox.Text = (string)objectParameter;
					break;
				default:
					break;
			}		
		}
		#endregion
	}

	/// <summary>
	/// Event payload: the window kind, the click type and, for Apply, the entered text in
	/// Parameter; Parameter is null for Cancel.
	/// </summary>
	public class QueryWindowEventArgs: EventArgs
	{
		QueryWindowType windowType;
		private QueryWindowEventType eventType;

		private string parameterString;

		public QueryWindowEventArgs(QueryWindowType windowType, QueryWindowEventType eventTypeParameter)
		{
			this.windowType = windowType;
			this.eventType = eventTypeParameter;
			this.parameterString= null;
		}

		public QueryWindowEventArgs(QueryWindowType windowType, QueryWindowEventType typeParameter, string sName)
		{
			this.windowType = windowType;
			this.eventType = typeParameter;
			this.parameterString= sName;
		}

		public QueryWindowType Type
		{
			get { return this.windowType;}
		}

		public QueryWindowEventType Event
		{
			get { return this.eventType;}
			set { this.eventType = value;}
		} // Event

		public string Parameter
		{
			get { return parameterString; }
			set { parameterString = value; }
		}
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BitmapBmpLibraryControl;

using Logger;

namespace StudentApplication
{
	/// <summary>
	/// Popup window for selecting a profile.
	/// </summary>
	public class ProfileSelectionWindow : System.Windows.Forms.Form
	{
		// make event handlers

		public delegate void ProfileSelectionWindowEventHandler(object sender, ProfileSelectionWindowEventArgs e);

		/// <summary>
		/// Raised only for Apply, before the form closes. Cancel closes without raising it.
		/// </summary>
		public event ProfileSelectionWindowEventHandler EventButton;

		// structures

		public enum ProfileWindowProperty
		{
			None,
			TitleText,
			HelpText,
			OkButtonText,
			CancelButtonText,
			SelectionData,
			SelectedProfile
		}

		public enum ProfileWindowEventType
		{
			None,
			ApplyButtonClicked,
			CancelButtonClicked
		}

		public class ProfileSelectionWindowEventArgs: System.EventArgs
		{
			private ProfileWindowEventType type;
	
			public ProfileSelectionWindowEventArgs(ProfileWindowEventType typeParameter)
			{
				type = typeParameter;
			}
			//---------------- fields in this class -------------
			public ProfileWindowEventType Event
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


		private PopupWindowButtonAreaControl cpopwba;
		private int ctrlButtonDY, ctrlLeftMargin, ctrlRightMargin, ctrlBottomMargin;
		private System.Windows.Forms.Label helpTextLabel;
		private System.Windows.Forms.ComboBox profilesComboBox;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// constructor
		/// </summary>
		public ProfileSelectionWindow(ref StyleGuide styleGuide, ref BitmapBmpControl bmpLibrary)
		{
			
			using ((SuspendReleaseHelper)this)
			{
				InitializeComponent();

				// trick: force scalemode to Dpi, because otherwise each time a student logs in with another Windows DPI setting her
				// popup texts vanish
				this.AutoScaleMode = AutoScaleMode.Dpi;

				// With either argument null, the form keeps its designer layout and cpopwba is
				// never created.
				if (styleGuide == null || bmpLibrary == null) return;

				//init variables

				EventButton = null;
				this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

				// create button control instance for this window
				// initialize it
				this.cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.Visible_OK_Cancel,styleGuide,bmpLibrary);

				// add event handlers
				this.cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

				// add to controls
				this.Controls.Add(this.cpopwba);

				// init own constants
				this.ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);
				this.ctrlLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft);
				this.ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
				this.ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);


				// init controls
				this.helpTextLabel.Location = new Point(ctrlLeftMargin,styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
				// The combo box position is computed once here from the label height. Help text
				// set later through SetProperty does not move it.
				this.profilesComboBox.Location = new Point(ctrlLeftMargin,helpTextLabel.Location.Y + helpTextLabel.Size.Height + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom));
                

			}
			
		}


		/// <summary>
		/// Destructor
		/// </summary>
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

		/// <summary>
		/// Demands for Shared Method Apply
		/// a call of the event
		/// </summary>
		protected virtual void OnMyEvent(ProfileSelectionWindowEventArgs e)
		{
			if (EventButton != null)
				EventButton(this, e);
		}


		//---------------------- button event ----------------
		/// <summary>
		///           Demands for Shared Method Apply
		///           a call of the event
		///           <param name="sender">this instance</param>
		///           <param name="e">popup window button control event args</param>
		/// </summary>
		private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
		{
			switch(e.Event)
			{
				case PopupControlEventType.CancelButtonClicked:
				{
					this.closeWindow();
					break;
				}
				case PopupControlEventType.ApplyButtonClicked:
				{
					// Listeners run before Close, so GetProperty(SelectedProfile) still reads the
					// live combo box.
					this.OnMyEvent(new ProfileSelectionWindowEventArgs(ProfileWindowEventType.ApplyButtonClicked));
					this.closeWindow();
					break;
				}
			}
		}

        #region Designer generated code
        /// <summary>
        /// Set the control's properties
        /// </summary>
        private void InitializeComponent()
        {
            this.helpTextLabel = new System.Windows.Forms.Label();
            this.profilesComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // helpTextLabel
            // 
            this.helpTextLabel.AutoSize = true;
            this.helpTextLabel.Location = new System.Drawing.Point(24, 24);
            this.helpTextLabel.Name = "helpTextLabel";
            this.helpTextLabel.Size = new System.Drawing.Size(0, 16);
            this.helpTextLabel.TabIndex = 0;
            // 
            // profilesComboBox
            // 
            this.profilesComboBox.Location = new System.Drawing.Point(24, 48);
            this.profilesComboBox.Name = "profilesComboBox";
            this.profilesComboBox.Size = new System.Drawing.Size(121, 21);
            this.profilesComboBox.TabIndex = 1;
            this.profilesComboBox.Text = null;
            // 
            // ProfileSelectionWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(360, 110);
            this.Controls.Add(this.profilesComboBox);
            this.Controls.Add(this.helpTextLabel);
            this.Name = "ProfileSelectionWindow";
            this.Text = null;
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
		/// Interface function to access properties
		/// </summary>
		public void SetProperty(ProfileWindowProperty property, object objParameter)
		{
			switch(property)
			{
				case ProfileWindowProperty.TitleText:
					// Text properties need a string argument; any other type throws
					// InvalidCastException at the cast.
					this.Text = (string)objParameter;
					break;

				case ProfileWindowProperty.HelpText:		// Please accredit
					this.helpTextLabel.Text = (string)objParameter;
					break;
					
				case ProfileWindowProperty.OkButtonText:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText,(string)objParameter);
					break;
				case ProfileWindowProperty.CancelButtonText:
					this.cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText,(string)objParameter);
					break;
				case ProfileWindowProperty.SelectionData:		// Please select your typical class
					// The index returned for SelectedProfile refers to a position in this list.
					this.profilesComboBox.DataSource = objParameter;
					break;
			}


		}

		/// <summary>
		/// Interface function to get internal properties
		/// </summary>
		public object GetProperty(ProfileWindowProperty property)
		{
			object propertyReturn = null;
			// The result is the boxed SelectedIndex, -1 when nothing is selected. Every other
			// property returns null.
			if (property == ProfileWindowProperty.SelectedProfile)
				propertyReturn = this.profilesComboBox.SelectedIndex;

			return propertyReturn;

		}

		/// <summary>
		/// close window
		/// </summary>
		private void closeWindow()
		{
			this.Close();
		}

	}
}

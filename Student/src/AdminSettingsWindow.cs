/*
 * Shows a fixed-size settings dialog whose host fills every caption, tooltip and value through
 * SetProperty, reads the edited values back through GetProperty, and reacts to the EventButton
 * event. The constructor first builds the designer controls, then moves them using the style
 * guide's margins, sizes the window to fit them plus a bottom OK/Cancel/Help button area, and
 * locks that size. Apply raises SaveSettings and then closes; Cancel closes with no event.
 * Releasing a trackbar with the left mouse button raises a per-trackbar change event. The export
 * button raises SaveSettings, then ExportRegistry with the file name chosen in the save dialog.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;

#endregion

namespace StudentApplication
{
	public class AdminSettingsWindow : System.Windows.Forms.Form
	{
		public enum AdminSettingsWindowControlType 
		{ 
			None,
			ApplyButton, 
			CancelButton, 
			TitleText 
		}

		/// <summary>
		/// Keys understood by SetProperty; GetProperty answers only the value and checked keys and
		/// returns null for the rest.
		/// </summary>
		public enum AdminSettingsWindowPropertyType
		{ 
			None, 
			TextTitle,
			TextOk,
			TextCancel,
			TextTitleGroupBox,
			TextPlaybackVolume,
			TextRecordingMicrophone,
			TextRecordingWaveOutMix,
			ValuePlaybackVolumeControl,
			ValueRecordingMicrophone,
			ValueRecordingWaveOutMix,
			TextExportRegistryButton,
			TextSaveRegistryTitle,
			TextSaveRegistryFilter,
			TooltipPlaybackVolumeControlTrackbar,
			TooltipRecordingMicrophoneTrackbar,
			TooltipPlaybackVolumeControlLabel,
			TooltipRecordingMicrophoneLabel,
			TooltipRecordingWaveOutMixLabel,
			TooltipApplyButton,
			TooltipCancelButton,
			TooltipExportRegistryButton,
			TooltipRecordingWaveOutMixTrackbar,
			TextTitleGroupBoxStartup,
			TextAssociate,
			TooltipAssociateCheckBox,
			CheckedAssociate,
			TextTitleGroupBoxTutorSelection,
			TextTutorSelection,
			TooltipTutorSelectionCheckBox,
			CheckedTutorSelection,
			TextMyFiles,
			ValueMyFiles,
			TextMyFilesGroupBox,
			PrimaryContentVisible,
			PrimaryContentValue,
			PrimaryContentText,
			PrimaryContentGroupText
		}
		
		/// <summary>
		/// Raised through OnMyEvent for saving, trackbar changes and export; the host tells these
		/// apart by the event type in the arguments.
		/// </summary>
		public event AdminSettingsWindowEventHandler EventButton;

		/// <summary>
		/// Descriptive trackbar tooltips kept so the value setters can put them back after
		/// ValueChanged has replaced them with the bare number.
		/// </summary>
		private string tooltipPlaybackVolumeControlText;
		private string tooltipRecordingMicrophoneText;
		private string tooltipRecordingWaveOutMixText;

		/// <summary>
		/// Formats trackbar integers for labels and tooltips; stays null if the constructor returns
		/// early.
		/// </summary>
		private System.Globalization.NumberFormatInfo localProvider;

		/// <summary>
		/// Bottom button area with OK, Cancel and Help; its button events are routed to
		/// cpopwba_EventButton.
		/// </summary>
		private PopupWindowButtonAreaControl cpopwba;
		/// <summary>
		/// Last value given for PrimaryContentVisible; it decides whether controlStartY is measured
		/// below gbPrimaryContent or below groupBoxMyFiles.
		/// </summary>
		private bool primaryContentVisible;
		/// <summary>
		/// Layout metrics copied from the style guide in the constructor and reused by the layout
		/// code and SetProperty.
		/// </summary>
		private int ctrlButtonDY; 
		private int ctrlLeftMargin; 
		private int ctrlRightMargin; 
		private int ctrlBottomMargin; 
		private int ctrlTopMargin; 
		private int ctrlBetweenMargin; 
		/// <summary>
		/// Y coordinate just below the last visible settings group; the constructor uses it to
		/// compute the window height.
		/// </summary>
		private int controlStartY;
		private GroupBox groupBox1;
		private Label label1;
		private Label label2;
		private TrackBar trackBar1;
		private TrackBar trackBar2;
		private Label label3;
		private Label label4;

		private ToolTip toolTip1;
		private Button button1;
		private FolderBrowserDialog folderBrowserDialog1;
		private SaveFileDialog saveFileDialog1;
		private Label label5;
		private TrackBar trackBar3;
		private Label label6;
		private GroupBox groupBox2;
		private CheckBox associateCheckBox;
		private GroupBox groupBox3;
		private CheckBox tutorSelectionCheckBox;
		private GroupBox groupBoxMyFiles;
		private TextBox textBoxMyFiles;
		private Label labelMyFiles;
		private Button button2;
		private GroupBox gbPrimaryContent;
		private Button button3;
		private TextBox txtContentLocation;
		private Label lblContentLocation;
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Builds the controls, lays them out from style guide metrics and wires the handlers. If
		/// either argument is null it returns right after InitializeComponent, so the designer
		/// layout remains, cpopwba and localProvider stay null and no trackbar, export or
		/// save-dialog handlers are attached.
		/// </summary>
		public AdminSettingsWindow( ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary )
		{
			using (new SuspendReleaseHelper(this))
			{
				InitializeComponent();
				AutoScaleMode = AutoScaleMode.Dpi;
				if( styleGuide == null || bmpLibrary == null )
					return;

				this.ctrlButtonDY = styleGuide.GetPropertyInt( StyleGuideType.PopupButtonAreaHeight );
				ctrlLeftMargin = styleGuide.GetPropertyInt( StyleGuideType.PopupMarginLeft );
				ctrlRightMargin = styleGuide.GetPropertyInt( StyleGuideType.PopupMarginRight );
				ctrlBottomMargin = styleGuide.GetPropertyInt( StyleGuideType.PopupMarginBottom );
				ctrlTopMargin = styleGuide.GetPropertyInt( StyleGuideType.PopupMarginTop );
				// The gap between stacked controls takes the style guide's bottom margin value.
				ctrlBetweenMargin = styleGuide.GetPropertyInt( StyleGuideType.PopupMarginBottom );

				this.BackColor = styleGuide.GetPropertyColor( StyleGuideType.PopupMainBackgroundColor );

				this.cpopwba = new PopupWindowButtonAreaControl( PopupControlButton.Ok_Cancel_Help, styleGuide, bmpLibrary );
				this.cpopwba.EventButton += new PopupButtonControlEventHandler( this.cpopwba_EventButton );
				// The check box is placed inside groupBox2, so its coordinates are relative to the
				// group; 2 * top margin leaves room for the group's caption.
				associateCheckBox.Location = new Point(ctrlLeftMargin, 2 * ctrlTopMargin);
				label1.Location = new Point(ctrlLeftMargin, 2 * ctrlTopMargin);
				// Each trackbar goes one gap below its caption label, and each value label sits
				// one gap to the right of its trackbar while keeping its designer Y.
				trackBar1.Location = new Point(ctrlLeftMargin, label1.Location.Y + label1.Size.Height + ctrlBetweenMargin);
				label3.Location = new Point(trackBar1.Location.X + trackBar1.Size.Width + ctrlBetweenMargin, label3.Location.Y);
				label2.Location = new Point( ctrlLeftMargin, trackBar1.Location.Y + trackBar1.Size.Height + ctrlBetweenMargin );
				trackBar2.Location = new Point(ctrlLeftMargin, label2.Location.Y + label2.Size.Height + ctrlBetweenMargin);
				label4.Location = new Point(trackBar2.Location.X + trackBar2.Size.Width + ctrlBetweenMargin, label4.Location.Y);
				label6.Location = new Point(ctrlLeftMargin, trackBar2.Location.Y + trackBar2.Size.Height + ctrlBetweenMargin);
				trackBar3.Location = new Point(ctrlLeftMargin, label6.Location.Y + label6.Size.Height + ctrlBetweenMargin);
				label5.Location = new Point(trackBar3.Location.X + trackBar3.Size.Width + ctrlBetweenMargin, label5.Location.Y);
				button1.Location = new Point(ctrlLeftMargin, trackBar3.Location.Y + trackBar3.Size.Height + ctrlBetweenMargin);
				groupBox2.Location = new Point(ctrlLeftMargin, ctrlTopMargin);
				// The group heights follow their check boxes: a box at Y 20 (with a top margin of
				// 10) and 24 high, plus a bottom margin of 8, gives a group 52 high.
				groupBox2.Size = new Size(ClientSize.Width-ctrlLeftMargin-ctrlRightMargin, associateCheckBox.Location.Y + associateCheckBox.Size.Height + ctrlBottomMargin);
				groupBox3.Location = new Point(ctrlLeftMargin, groupBox2.Location.Y + groupBox2.Size.Height + ctrlBetweenMargin);
				groupBox3.Size = new Size(ClientSize.Width-ctrlLeftMargin-ctrlRightMargin, tutorSelectionCheckBox.Location.Y + tutorSelectionCheckBox.Size.Height + ctrlBottomMargin);
				// groupBoxMyFiles keeps its designer size; only its Y is moved below groupBox3.
				groupBoxMyFiles.Location = new Point(ctrlLeftMargin, groupBox3.Location.Y + groupBox3.Size.Height + ctrlBetweenMargin);
				gbPrimaryContent.Location = new Point(ctrlLeftMargin, groupBoxMyFiles.Location.Y + groupBoxMyFiles.Size.Height + ctrlBetweenMargin);
				// The content group sits directly under the My Files group and stays hidden until
				// SetProperty gets PrimaryContentVisible set to true.
				this.gbPrimaryContent.Size = new System.Drawing.Size(ClientSize.Width - ctrlLeftMargin - ctrlRightMargin, button3.Location.Y + button1.Size.Height + ctrlBottomMargin);
				gbPrimaryContent.Visible = false;
				// groupBox1 uses the same Y as gbPrimaryContent; the designer sets it hidden, so
				// it does not take up space in the height computed below.
				groupBox1.Location = new Point(ctrlLeftMargin, groupBoxMyFiles.Location.Y + groupBoxMyFiles.Size.Height + ctrlBetweenMargin);
				groupBox1.Size = new Size(ClientSize.Width-ctrlLeftMargin-ctrlRightMargin, button1.Location.Y + button1.Size.Height + ctrlBottomMargin);
				// The button width can only be set once groupBox1's width is known, so this runs
				// after groupBox1 is sized.
				button1.Size = new Size(groupBox1.Size.Width-ctrlLeftMargin-ctrlRightMargin, button1.Size.Height);
				//
				// Set button colors
				//
				if( styleGuide != null )
				{
					button1.BackColor = styleGuide.GetPropertyColor( StyleGuideType.ButtonYellowBackgroundColor );
				}

				// With the content group hidden, the settings end one gap below groupBoxMyFiles.
				controlStartY = groupBoxMyFiles.Location.Y + groupBoxMyFiles.Size.Height + ctrlBetweenMargin;
				// Height is the settings area plus the button area, bottom margin and extra space;
				// for example controlStartY 240, area 40, margin 8 and extra 4 give a client
				// height of 292.
				this.ClientSize = new Size(ClientSize.Width, controlStartY + styleGuide.GetPropertyInt( StyleGuideType.PopupButtonAreaHeight ) + 
					styleGuide.GetPropertyInt( StyleGuideType.PopupMarginBottom ) + styleGuide.GetPropertyInt( StyleGuideType.PopupExtraSpaceBottom ) );
				//
				// Windows is resizable ONLY in the Design mode
				//
				this.MaximumSize = this.MinimumSize = this.Size;
				// The button area is added after the size is fixed.
				this.Controls.Add(this.cpopwba);
				// ValueChanged only refreshes the tooltip; the label update and the change event
				// wait for MouseUp, so keyboard changes raise no event.
				trackBar1.ValueChanged += new EventHandler(this.trackBar1_ValueChanged);
				trackBar1.MouseUp += new MouseEventHandler(this.trackBar1_MouseUp);
				trackBar2.ValueChanged += new EventHandler(this.trackBar2_ValueChanged);
				trackBar2.MouseUp += new MouseEventHandler(this.trackBar2_MouseUp);
				trackBar3.ValueChanged += new EventHandler(this.trackBar3_ValueChanged);
				trackBar3.MouseUp += new MouseEventHandler(this.trackBar3_MouseUp);
				button1.Click += new EventHandler(this.button1_Click);
				saveFileDialog1.RestoreDirectory = true;
				// The export event is raised from FileOk, which fires only when the user confirms
				// a file name.
				saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler( saveFileDialog1_FileOk );
				//
				// Initialize localized provider
				// *This localized provider is used for converting float or integer types to string types with proper decimal separator
				//
				localProvider = new NumberFormatInfo();
				// Only integers are formatted here, so no decimal digits are shown.
				localProvider.NumberDecimalDigits = 0;
			}
		}

		/// <summary>
		/// toolTip1 is registered in components, so disposing components also releases the tooltip;
		/// child controls are disposed by the base Form.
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
		/// Designer layout. The constructor overrides most of these positions afterwards, and
		/// groupBox1 and button1 start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.trackBar3 = new System.Windows.Forms.TrackBar();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.trackBar2 = new System.Windows.Forms.TrackBar();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.associateCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tutorSelectionCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBoxMyFiles = new System.Windows.Forms.GroupBox();
			this.button2 = new System.Windows.Forms.Button();
			this.textBoxMyFiles = new System.Windows.Forms.TextBox();
			this.labelMyFiles = new System.Windows.Forms.Label();
			this.gbPrimaryContent = new System.Windows.Forms.GroupBox();
			this.button3 = new System.Windows.Forms.Button();
			this.txtContentLocation = new System.Windows.Forms.TextBox();
			this.lblContentLocation = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBoxMyFiles.SuspendLayout();
			this.gbPrimaryContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.trackBar3);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.trackBar2);
			this.groupBox1.Controls.Add(this.trackBar1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Location = new System.Drawing.Point(16, 325);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 289);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Visible = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(184, 192);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 23);
			this.label5.TabIndex = 8;
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// trackBar3
			// 
			this.trackBar3.LargeChange = 10;
			this.trackBar3.Location = new System.Drawing.Point(8, 192);
			this.trackBar3.Maximum = 65535;
			this.trackBar3.Name = "trackBar3";
			this.trackBar3.Size = new System.Drawing.Size(176, 45);
			this.trackBar3.TabIndex = 7;
			this.trackBar3.TabStop = false;
			this.trackBar3.TickFrequency = 6554;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 168);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(216, 23);
			this.label6.TabIndex = 6;
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(184, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 5;
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(192, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 23);
			this.label3.TabIndex = 4;
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// trackBar2
			// 
			this.trackBar2.LargeChange = 10;
			this.trackBar2.Location = new System.Drawing.Point(8, 120);
			this.trackBar2.Maximum = 65535;
			this.trackBar2.Name = "trackBar2";
			this.trackBar2.Size = new System.Drawing.Size(176, 45);
			this.trackBar2.TabIndex = 3;
			this.trackBar2.TabStop = false;
			this.trackBar2.TickFrequency = 6554;
			// 
			// trackBar1
			// 
			this.trackBar1.LargeChange = 10;
			this.trackBar1.Location = new System.Drawing.Point(16, 48);
			this.trackBar1.Maximum = 65535;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(176, 45);
			this.trackBar1.TabIndex = 1;
			this.trackBar1.TickFrequency = 6554;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(216, 23);
			this.label2.TabIndex = 1;
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 23);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(16, 256);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(200, 23);
			this.button1.TabIndex = 1;
			this.button1.Visible = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.associateCheckBox);
			this.groupBox2.Location = new System.Drawing.Point(16, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(240, 64);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			// 
			// associateCheckBox
			// 
			this.associateCheckBox.Location = new System.Drawing.Point(16, 20);
			this.associateCheckBox.Name = "associateCheckBox";
			this.associateCheckBox.Size = new System.Drawing.Size(216, 24);
			this.associateCheckBox.TabIndex = 1;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.tutorSelectionCheckBox);
			this.groupBox3.Location = new System.Drawing.Point(16, 80);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(240, 64);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			// 
			// tutorSelectionCheckBox
			// 
			this.tutorSelectionCheckBox.Location = new System.Drawing.Point(16, 20);
			this.tutorSelectionCheckBox.Name = "tutorSelectionCheckBox";
			this.tutorSelectionCheckBox.Size = new System.Drawing.Size(216, 24);
			this.tutorSelectionCheckBox.TabIndex = 1;
			// 
			// groupBoxMyFiles
			// 
			this.groupBoxMyFiles.Controls.Add(this.button2);
			this.groupBoxMyFiles.Controls.Add(this.textBoxMyFiles);
			this.groupBoxMyFiles.Controls.Add(this.labelMyFiles);
			this.groupBoxMyFiles.Location = new System.Drawing.Point(16, 150);
			this.groupBoxMyFiles.Name = "groupBoxMyFiles";
			this.groupBoxMyFiles.Size = new System.Drawing.Size(240, 72);
			this.groupBoxMyFiles.TabIndex = 3;
			this.groupBoxMyFiles.TabStop = false;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(198, 36);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(34, 20);
			this.button2.TabIndex = 2;
			this.button2.Text = "...";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// textBoxMyFiles
			// 
			this.textBoxMyFiles.Location = new System.Drawing.Point(10, 36);
			this.textBoxMyFiles.Name = "textBoxMyFiles";
			this.textBoxMyFiles.Size = new System.Drawing.Size(182, 20);
			this.textBoxMyFiles.TabIndex = 1;
			// 
			// labelMyFiles
			// 
			this.labelMyFiles.AutoSize = true;
			this.labelMyFiles.Location = new System.Drawing.Point(7, 20);
			this.labelMyFiles.Name = "labelMyFiles";
			this.labelMyFiles.Size = new System.Drawing.Size(77, 13);
			this.labelMyFiles.TabIndex = 0;
			this.labelMyFiles.Text = "My Files Folder";
			// 
			// gbPrimaryContent
			// 
			this.gbPrimaryContent.Controls.Add(this.button3);
			this.gbPrimaryContent.Controls.Add(this.txtContentLocation);
			this.gbPrimaryContent.Controls.Add(this.lblContentLocation);
			this.gbPrimaryContent.Location = new System.Drawing.Point(12, 247);
			this.gbPrimaryContent.Name = "gbPrimaryContent";
			this.gbPrimaryContent.Size = new System.Drawing.Size(240, 72);
			this.gbPrimaryContent.TabIndex = 4;
			this.gbPrimaryContent.TabStop = false;
			this.gbPrimaryContent.Text = "Content location";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(198, 36);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(34, 20);
			this.button3.TabIndex = 2;
			this.button3.Text = "...";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// txtContentLocation
			// 
			this.txtContentLocation.Location = new System.Drawing.Point(10, 36);
			this.txtContentLocation.Name = "txtContentLocation";
			this.txtContentLocation.Size = new System.Drawing.Size(182, 20);
			this.txtContentLocation.TabIndex = 1;
			// 
			// lblContentLocation
			// 
			this.lblContentLocation.AutoSize = true;
			this.lblContentLocation.Location = new System.Drawing.Point(7, 20);
			this.lblContentLocation.Name = "lblContentLocation";
			this.lblContentLocation.Size = new System.Drawing.Size(113, 13);
			this.lblContentLocation.TabIndex = 0;
			this.lblContentLocation.Text = "Folder or URL address";
			// 
			// AdminSettingsWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(264, 641);
			this.Controls.Add(this.gbPrimaryContent);
			this.Controls.Add(this.groupBoxMyFiles);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Name = "AdminSettingsWindow";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBoxMyFiles.ResumeLayout(false);
			this.groupBoxMyFiles.PerformLayout();
			this.gbPrimaryContent.ResumeLayout(false);
			this.gbPrimaryContent.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Raises EventButton only when a handler is attached, so raising with no subscribers does
		/// nothing.
		/// </summary>
		protected virtual void OnMyEvent( AdminSettingsWindowEventArgs e )
		{
			if( EventButton != null )
			{
				EventButton( this, e );
			}
		}
		//
		// PopupWindowButtonAreaControl
		//
		private void cpopwba_EventButton(object sender, PopupWindowEventArgs e )
		{
			switch( e.Event )
			{
				case PopupControlEventType.CancelButtonClicked:
					this.closeWindow();
					break;
				// The event is raised before the window closes, so handlers can still read values
				// through GetProperty while the form is open.
				case PopupControlEventType.ApplyButtonClicked:
					// Fire an event
					this.OnMyEvent( 
						new AdminSettingsWindowEventArgs( AdminSettingsWindowEventType.SaveSettings ) 
						);
					this.closeWindow();
					break;
				// Help is handled here with no action.
				case PopupControlEventType.HelpButtonClicked:
					break;
			}
		}

		/// <summary>
		/// While the thumb moves, the tooltip shows the raw value and replaces any descriptive text
		/// set through SetProperty.
		/// </summary>
		private void trackBar1_ValueChanged(object sender, EventArgs e)
		{
			toolTip1.SetToolTip((trackBar1), Convert.ToString(trackBar1.Value, localProvider));
		}

		/// <summary>
		/// The label is updated for any mouse button, but the change event is raised only for the
		/// left button.
		/// </summary>
		private void trackBar1_MouseUp(object obj, MouseEventArgs e)
		{
			label3.Text = Convert.ToString( trackBar1.Value, localProvider );
			if( e.Button == MouseButtons.Left )
			{
				// Fire an event
				this.OnMyEvent( 
					new AdminSettingsWindowEventArgs(AdminSettingsWindowEventType.PlaybackVolumeControlChanged) 
					);
			}
		}

		private void trackBar2_ValueChanged(object sender, EventArgs e)
		{
			toolTip1.SetToolTip((trackBar2), Convert.ToString(trackBar2.Value,localProvider ));
		}

		private void trackBar2_MouseUp(object obj, MouseEventArgs e)
		{
			label4.Text = Convert.ToString( trackBar2.Value, localProvider );

			if( e.Button == MouseButtons.Left )
			{
				// Fire an event
				this.OnMyEvent( 
					new AdminSettingsWindowEventArgs(AdminSettingsWindowEventType.RecordingMicrophoneChanged) 
					);
			}
		}

		private void trackBar3_ValueChanged(object sender, EventArgs e)
		{
			toolTip1.SetToolTip((trackBar3), Convert.ToString(trackBar3.Value, localProvider));
		}

		private void trackBar3_MouseUp(object obj, MouseEventArgs e)
		{
			label5.Text = Convert.ToString( trackBar3.Value, localProvider );
			if( e.Button == MouseButtons.Left )
			{
				// Fire an event
				this.OnMyEvent( 
					new AdminSettingsWindowEventArgs(AdminSettingsWindowEventType.RecordingWaveOutMixChanged) 
					);
			}
		}

		/// <summary>
		/// Settings are saved first, so the export that follows sees current values; the result of
		/// ShowDialog is ignored because FileOk raises the export.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			this.OnMyEvent( 
				new AdminSettingsWindowEventArgs(AdminSettingsWindowEventType.SaveSettings) 
				);
			this.saveFileDialog1.ShowDialog();

		}
		/// <summary>
		/// Carries the chosen path in the event arguments so the host can write the export there.
		/// </summary>
		private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.OnMyEvent( 
				new AdminSettingsWindowEventArgs
				( AdminSettingsWindowEventType.ExportRegistry, saveFileDialog1.FileName ) 
				);
		}

		private void closeWindow()
		{
			this.Close();
		}
		//===============================
		// Public interface
		//===============================

		public void SetProperty(AdminSettingsWindowPropertyType property, object objParameter)
		{
			if( objParameter == null )
				return;
			switch( property )
			{
				case AdminSettingsWindowPropertyType.TextTitle: 
					this.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextOk: 
					cpopwba.SetPropertyString( PopupControlPropertyType.ApplyButtonText, (string) objParameter ); 
					break;
				case AdminSettingsWindowPropertyType.TextCancel: 
					cpopwba.SetPropertyString( PopupControlPropertyType.CancelButtonText, (string) objParameter ); 
					break;
				case AdminSettingsWindowPropertyType.TextTitleGroupBox:
					this.groupBox1.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextPlaybackVolume: 
					label1.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextRecordingMicrophone: 
					label2.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextRecordingWaveOutMix: 
					label6.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextMyFilesGroupBox: 
					groupBoxMyFiles.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextMyFiles: 
					labelMyFiles.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.ValueMyFiles: 
					textBoxMyFiles.Text = (string) objParameter; 
					break;
				// Only controlStartY, the group's visibility and a repaint change here; the window
				// size is not recomputed.
				case AdminSettingsWindowPropertyType.PrimaryContentVisible: 
					primaryContentVisible = (bool)objParameter;
					if (primaryContentVisible)
					{
						this.controlStartY = this.gbPrimaryContent.Location.Y + this.gbPrimaryContent.Size.Height + ctrlBetweenMargin;
					}
					else
					{
						this.controlStartY = this.groupBoxMyFiles.Location.Y + this.groupBoxMyFiles.Size.Height + ctrlBetweenMargin;
					}
					gbPrimaryContent.Visible = primaryContentVisible;
					this.Invalidate();
					break;
				case AdminSettingsWindowPropertyType.PrimaryContentValue: 
					txtContentLocation.Text = (string)objParameter;
					break;
				case AdminSettingsWindowPropertyType.PrimaryContentText:
					lblContentLocation.Text = (string)objParameter;
					break;
				case AdminSettingsWindowPropertyType.PrimaryContentGroupText:
					gbPrimaryContent.Text = (string)objParameter;
					break;
				case AdminSettingsWindowPropertyType.ValuePlaybackVolumeControl:
					// Values outside the trackbar range are ignored, and the trackbar keeps its
					// old value; with a maximum of 65535, 70000 is dropped and 30000 is applied.
					int trackValue = Convert.ToInt32(objParameter, localProvider);
					if (trackValue >= trackBar1.Minimum && trackValue <= trackBar1.Maximum)
					{
						trackBar1.Value = (int)objParameter; label3.Text = Convert.ToString(trackBar1.Value, localProvider);
					}
					// Setting Value fires ValueChanged, which puts the number in the tooltip; this
					// line then restores the stored descriptive text.
					toolTip1.SetToolTip(trackBar1, tooltipPlaybackVolumeControlText);
					break;
				case AdminSettingsWindowPropertyType.ValueRecordingMicrophone:
					trackValue = Convert.ToInt32(objParameter, localProvider);
					if (trackValue >= trackBar2.Minimum && trackValue <= trackBar2.Maximum)
					{
						trackBar2.Value = (int)objParameter; label4.Text = Convert.ToString(trackBar2.Value, localProvider);
					}
					toolTip1.SetToolTip(trackBar2, tooltipRecordingMicrophoneText);
					break;
				case AdminSettingsWindowPropertyType.ValueRecordingWaveOutMix:
					trackValue = Convert.ToInt32(objParameter, localProvider);
					if (trackValue >= trackBar3.Minimum && trackValue <= trackBar2.Maximum)
					{
						trackBar3.Value = (int)objParameter; label5.Text = Convert.ToString(trackBar3.Value, localProvider);
					}
					toolTip1.SetToolTip(trackBar3, tooltipRecordingWaveOutMixText);
					break;

				// The text is stored so the value setter above can restore it after a value
				// change.
				case AdminSettingsWindowPropertyType.TooltipPlaybackVolumeControlTrackbar:
					tooltipPlaybackVolumeControlText = (string) objParameter;
					toolTip1.SetToolTip(trackBar1, tooltipPlaybackVolumeControlText); 
					break;
				case AdminSettingsWindowPropertyType.TooltipRecordingMicrophoneTrackbar: 
					tooltipRecordingMicrophoneText = (string) objParameter;
					toolTip1.SetToolTip(trackBar2, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TooltipRecordingWaveOutMixTrackbar: 
					tooltipRecordingWaveOutMixText = (string) objParameter;
					toolTip1.SetToolTip(trackBar3, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TooltipPlaybackVolumeControlLabel: 
					toolTip1.SetToolTip(label3, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TooltipRecordingMicrophoneLabel: 
					toolTip1.SetToolTip(label4, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TooltipRecordingWaveOutMixLabel: 
					toolTip1.SetToolTip(label5, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TooltipApplyButton: 
					cpopwba.SetPropertyString( PopupControlPropertyType.ApplyButtonTooltipText, (string) objParameter ); 
					break;
				case AdminSettingsWindowPropertyType.TooltipCancelButton: 
					cpopwba.SetPropertyString( PopupControlPropertyType.CancelButtonTooltipText, (string) objParameter ); 
					break;
				case AdminSettingsWindowPropertyType.TextExportRegistryButton: 
					button1.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TooltipExportRegistryButton: 
					toolTip1.SetToolTip(button1, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.TextSaveRegistryTitle: 
					saveFileDialog1.Title = (string) objParameter; 
					break;
				// FilterIndex is 1-based, so this selects the first description/pattern pair of
				// the filter string.
				case AdminSettingsWindowPropertyType.TextSaveRegistryFilter: 
					saveFileDialog1.Filter = (string) objParameter; 
					saveFileDialog1.FilterIndex = 1;
					break;
				case AdminSettingsWindowPropertyType.TextTitleGroupBoxStartup:
					groupBox2.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextAssociate: 
					associateCheckBox.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TooltipAssociateCheckBox: 
					toolTip1.SetToolTip(associateCheckBox, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.CheckedAssociate: 
					associateCheckBox.Checked = (bool) objParameter;
					break;
				case AdminSettingsWindowPropertyType.TextTitleGroupBoxTutorSelection:
					groupBox3.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TextTutorSelection: 
					tutorSelectionCheckBox.Text = (string) objParameter; 
					break;
				case AdminSettingsWindowPropertyType.TooltipTutorSelectionCheckBox: 
					toolTip1.SetToolTip(tutorSelectionCheckBox, (string) objParameter); 
					break;
				case AdminSettingsWindowPropertyType.CheckedTutorSelection: 
					tutorSelectionCheckBox.Checked = (bool) objParameter;
					break;
			}
		}
		/// <summary>
		/// Returns a boxed int for the trackbars, a boxed bool for the check boxes, and the text
		/// box contents for the two folder values; any other key gives null.
		/// </summary>
		public object GetProperty(AdminSettingsWindowPropertyType property)
		{
			object objReturn = null;
			switch( property )
			{
				case AdminSettingsWindowPropertyType.ValuePlaybackVolumeControl: 
					objReturn = trackBar1.Value; 
					break;
				case AdminSettingsWindowPropertyType.ValueRecordingMicrophone: 
					objReturn = trackBar2.Value; 
					break;
				case AdminSettingsWindowPropertyType.ValueRecordingWaveOutMix: 
					objReturn = trackBar3.Value; 
					break;
				case AdminSettingsWindowPropertyType.CheckedAssociate: 
					objReturn = associateCheckBox.Checked; 
					break;
				case AdminSettingsWindowPropertyType.CheckedTutorSelection: 
					objReturn = tutorSelectionCheckBox.Checked; 
					break;
				case AdminSettingsWindowPropertyType.ValueMyFiles: 
					objReturn = textBoxMyFiles.Text; 
					break;
				case AdminSettingsWindowPropertyType.PrimaryContentValue: 
					objReturn = txtContentLocation.Text; 
					break;
			}
			return objReturn;
		}

		/// <summary>
		/// Opens the folder picker at the current text when that is an existing directory, and
		/// otherwise at the dialog's default; the text changes only when the user clicks OK.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog fb = new FolderBrowserDialog();
			if (Directory.Exists(this.textBoxMyFiles.Text))
			{
				fb.SelectedPath = this.textBoxMyFiles.Text;
			}
			if (fb.ShowDialog(this) == DialogResult.OK)
			{
				this.textBoxMyFiles.Text = fb.SelectedPath;
			}
		}

		/// <summary>
		/// Same as the My Files picker, for the content location; text that is not an existing
		/// directory, such as a URL, does not set the starting folder.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog fb = new FolderBrowserDialog();
			if (Directory.Exists(this.txtContentLocation.Text))
			{
				fb.SelectedPath = this.txtContentLocation.Text;
			}
			if (fb.ShowDialog(this) == DialogResult.OK)
			{
				this.txtContentLocation.Text = fb.SelectedPath;
			}
		}
	}
}

/*
 * Shows a small status area with an activity or connection text, session and classroom position
 * labels, and three two-state icons, and raises an event when the activity text is left-clicked.
 * The owner fills it through SetImages, SetTexts and the SetProperty methods, and changes to the
 * control's ForeColor are copied to all four labels. The connected and activity labels share one
 * position and size, and SetPropertyBool keeps exactly one of them visible.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BitmapBmpLibraryControl;


namespace StudentApplication
{
	public class StatusAreaWindow : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label currentActivitylabel;
		private StateBitmapControl ctrl2stateBitmap1;
		private StateBitmapControl ctrl2stateBitmap2;
		private StateBitmapControl ctrl2stateBitmap3;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label sessionNameLabel;
		private System.Windows.Forms.Label classroomPositionLabel;
		private System.Windows.Forms.Label connectedLabel;
		private System.ComponentModel.IContainer components;

		public StatusAreaWindow()
		{
			InitializeComponent();

			this.ForeColorChanged+= new System.EventHandler(this.StatusAreaWindow_ForeColorChanged);
			this.BackColor = Color.Transparent;

			// The second icon starts hidden and disabled, and nothing here shows it again;
			// SetPropertyBool only changes its Status.
			ctrl2stateBitmap2.Enabled = false;
			ctrl2stateBitmap2.Visible = false;

			EventStatusArea = null;

			// A left mouse down raises GroupMembersShow, while hover switches the text to black
			// and leaving restores the control's ForeColor.
			currentActivitylabel.MouseDown +=new MouseEventHandler(currentActivitylabel_MouseDown);
			currentActivitylabel.MouseHover += new EventHandler(currentActivitylabel_MouseHover);
			currentActivitylabel.MouseLeave += new EventHandler(currentActivitylabel_MouseLeave);
		}

		private void StatusAreaWindow_ForeColorChanged(object sender, System.EventArgs e)
		{
			sessionNameLabel.ForeColor = this.ForeColor;
			classroomPositionLabel.ForeColor = this.ForeColor;
			connectedLabel.ForeColor = this.ForeColor;
			currentActivitylabel.ForeColor = this.ForeColor;
		}

		#region Setting methods
		/// <summary>
		/// Images are assigned in pairs in argument order: p1 and p2 go to the first icon, p3 and
		/// p4 to the second, p5 and p6 to the third, and each icon is then made transparent.
		/// </summary>
		public void SetImages (Image p1, Image p2, Image p3, Image p4, Image p5, Image p6)
		{	
			ctrl2stateBitmap1.SetImages(p1,p2);
			ctrl2stateBitmap1.SetTransparent();

			ctrl2stateBitmap2.SetImages(p3,p4);
			ctrl2stateBitmap2.SetTransparent();

			ctrl2stateBitmap3.SetImages(p5,p6);
			ctrl2stateBitmap3.SetTransparent();
		}
		public void SetTransparent() 
		{
			this.SetStyle( ControlStyles.UserPaint | 
				ControlStyles.SupportsTransparentBackColor | 
				ControlStyles.AllPaintingInWmPaint |  
				ControlStyles.DoubleBuffer,true);

			this.BackColor = Color.Transparent;
		}
		public void SetTexts(string tooltipConnected, string tooltipCurrentActivity, 
			string ttSessionName, string ttClassroomPosition, 
			string tooltipModelstudentInactive, string tooltipModelstudentActive,
			string tooltipIntercomInactive, string tooltipIntercomActive,
			string tooltipTeachercontrolInactive, string tooltipTeachercontrolActive)
		{
			toolTip1.SetToolTip(this.connectedLabel, tooltipConnected);
			toolTip1.SetToolTip(this.currentActivitylabel, tooltipCurrentActivity);
			toolTip1.SetToolTip(this.sessionNameLabel, ttSessionName);
			toolTip1.SetToolTip(this.classroomPositionLabel, ttClassroomPosition);
			ctrl2stateBitmap1.SetTooltip(tooltipModelstudentInactive, tooltipModelstudentActive);
			ctrl2stateBitmap2.SetTooltip(tooltipIntercomInactive, tooltipIntercomActive);
			ctrl2stateBitmap3.SetTooltip(tooltipTeachercontrolInactive, tooltipTeachercontrolActive);
		}
		/// <summary>
		/// For the two text properties, val chooses which of the overlapping labels shows and hides
		/// the other. True on ConnectedNameText shows connected, true on ActivityNameText shows
		/// activity, and false on either shows the opposite label. The logo properties set the
		/// matching icon's Status, and other values do nothing.
		/// </summary>
		public void SetPropertyBool (StatusAreaProperty property, bool val)
		{
			switch (property)
			{
				case StatusAreaProperty.ConnectedNameText :
					currentActivitylabel.Visible = !val;
					connectedLabel.Visible = val;
					break;
				case StatusAreaProperty.ActivityNameText :
					connectedLabel.Visible = !val;
					currentActivitylabel.Visible = val;
					break;
				case StatusAreaProperty.IntercomLogo :
					ctrl2stateBitmap2.Status = val ;
					break;
				case StatusAreaProperty.ModelStudentLogo :
					ctrl2stateBitmap1.Status = val ;
					break;
				case StatusAreaProperty.TeacherControlLogo :
					ctrl2stateBitmap3.Status = val ;
					break;
			}
		}
		/// <summary>
		/// Answers only for the two text labels, from their visibility; logo properties and any
		/// other value return false.
		/// </summary>
		public bool GetPropertyBool (StatusAreaProperty property)
		{
			switch (property)
			{
				case StatusAreaProperty.ConnectedNameText :
					return connectedLabel.Visible;
				case StatusAreaProperty.ActivityNameText :
					return currentActivitylabel.Visible;
			}
			return false;
		}
		/// <summary>
		/// Only the label text changes; visibility stays as SetPropertyBool left it, so text set on
		/// a hidden label appears only once that label is shown.
		/// </summary>
		public void SetPropertyString ( StatusAreaProperty property, string text ) 
		{
			switch (property) 
			{
				case StatusAreaProperty.ActivityNameText:
					currentActivitylabel.Text = text;
					break;
				case StatusAreaProperty.ConnectedNameText:
					connectedLabel.Text = text;
					break;
				case StatusAreaProperty.SessionNameText:
					sessionNameLabel.Text = text;
					break;
				case StatusAreaProperty.ClassroomPositionText:
					classroomPositionLabel.Text = text;
					break;
			}
		}
		#endregion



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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.currentActivitylabel = new System.Windows.Forms.Label();
			this.ctrl2stateBitmap1 = new StateBitmapControl();
			this.ctrl2stateBitmap2 = new StateBitmapControl();
			this.ctrl2stateBitmap3 = new StateBitmapControl();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.sessionNameLabel = new System.Windows.Forms.Label();
			this.classroomPositionLabel = new System.Windows.Forms.Label();
			this.connectedLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// currentActivitylabel
			//
			this.currentActivitylabel.Location = new System.Drawing.Point(4, 2);
			this.currentActivitylabel.Name = "currentActivitylabel";
			this.currentActivitylabel.Size = new System.Drawing.Size(160, 18);
			this.currentActivitylabel.TabIndex = 32;
			this.currentActivitylabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.currentActivitylabel.Visible = false;
			this.currentActivitylabel.Click += new System.EventHandler(this.currentActivitylabel_Click);

			// 
			// ctrl2stateBitmap1
			// 
			this.ctrl2stateBitmap1.Location = new System.Drawing.Point(52, 22);
			this.ctrl2stateBitmap1.Name = "ctrl2stateBitmap1";
			this.ctrl2stateBitmap1.Size = new System.Drawing.Size(28, 21);
			this.ctrl2stateBitmap1.Status = false;
			this.ctrl2stateBitmap1.TabIndex = 34;
			// 
			// ctrl2stateBitmap2
			// 
			this.ctrl2stateBitmap2.Location = new System.Drawing.Point(95, 22);
			this.ctrl2stateBitmap2.Name = "ctrl2stateBitmap2";
			this.ctrl2stateBitmap2.Size = new System.Drawing.Size(28, 21);
			this.ctrl2stateBitmap2.Status = false;
			this.ctrl2stateBitmap2.TabIndex = 35;
			// 
			// ctrl2stateBitmap3
			// 
			this.ctrl2stateBitmap3.Location = new System.Drawing.Point(140, 22);
			this.ctrl2stateBitmap3.Name = "ctrl2stateBitmap3";
			this.ctrl2stateBitmap3.Size = new System.Drawing.Size(20, 23);
			this.ctrl2stateBitmap3.Status = false;
			this.ctrl2stateBitmap3.TabIndex = 36;
			// 
			// sessionNameLabel
			//
			this.sessionNameLabel.Location = new System.Drawing.Point(0, 26);
			this.sessionNameLabel.Name = "sessionNameLabel";
			this.sessionNameLabel.Size = new System.Drawing.Size(20, 12);
			this.sessionNameLabel.TabIndex = 37;
			this.sessionNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// classroomPositionLabel
			//
			this.classroomPositionLabel.Location = new System.Drawing.Point(20, 26);
			this.classroomPositionLabel.Name = "classroomPositionLabel";
			this.classroomPositionLabel.Size = new System.Drawing.Size(30, 12);
			this.classroomPositionLabel.TabIndex = 38;
			this.classroomPositionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// connectedLabel
			//
			this.connectedLabel.Location = new System.Drawing.Point(4, 2);
			this.connectedLabel.Name = "connectedLabel";
			this.connectedLabel.Size = new System.Drawing.Size(160, 18);
			this.connectedLabel.TabIndex = 39;
			this.connectedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	
			// 
			// StatusAreaWindow
			//
			this.Controls.Add(this.connectedLabel);
			this.Controls.Add(this.classroomPositionLabel);
			this.Controls.Add(this.sessionNameLabel);
			this.Controls.Add(this.ctrl2stateBitmap3);
			this.Controls.Add(this.ctrl2stateBitmap2);
			this.Controls.Add(this.ctrl2stateBitmap1);
			this.Controls.Add(this.currentActivitylabel);

			this.Name = "StatusAreaWindow";
			this.Size = new System.Drawing.Size(170, 45);

			this.ResumeLayout(false);
		}
		#endregion


		#region Label Actions
		
		private void currentActivitylabel_MouseDown(object obj, System.Windows.Forms.MouseEventArgs args) 
		{
			if (args.Button == MouseButtons.Left)
			{
				OnMyEvent(new StatusAreaWindowEventArgs(StatusAreaEventType.GroupMembersShow));
			}	
		}
		private void currentActivitylabel_MouseHover(object obj, System.EventArgs args) 
		{
			currentActivitylabel.ForeColor = Color.Black;
		}
		private void currentActivitylabel_MouseLeave(object obj, System.EventArgs args) 
		{
			currentActivitylabel.ForeColor = this.ForeColor;
		}
		#endregion

		private void currentActivitylabel_Click(object sender, System.EventArgs e)
		{
	
		}

		#region Events

		public event StatusAreaEventHandler EventStatusArea;

		/// <summary>
		/// Calls subscribers synchronously with this control as sender; unlike the popup button
		/// area, an exception from a handler is not caught and propagates to the mouse handler that
		/// raised it.
		/// </summary>
		protected virtual void OnMyEvent(StatusAreaWindowEventArgs e) 
		{
			if (EventStatusArea != null) EventStatusArea( this, e );
		}

		#endregion
	
	}

	#region Statusarea event class
	/// <summary>
	/// Carries the status area event type, such as GroupMembersShow, to EventStatusArea
	/// subscribers.
	/// </summary>
	public class StatusAreaWindowEventArgs : System.EventArgs 
	{
		private StatusAreaEventType type;

		public StatusAreaWindowEventArgs( StatusAreaEventType typeParameter )
		{
			type = typeParameter;
		}

		public StatusAreaEventType Event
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

		#endregion
}

/*
 * Shows a fixed-size popup listing tutors with their classroom layout names, and reports which
 * entry, if any, the user picked. SetProperty with SelectionList stores the given ClassroomItem
 * array and rebuilds the list view. That rebuild skips the entry whose ClassName matches
 * CorridorName, so CorridorName has to be set before the list is passed in. Ok and Cancel from the
 * button area both raise EventButton with the selected entry's ClassName, or null when nothing is
 * selected, and then close the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication.Forms
{
	/// <summary>
	/// Summary description for TutorSelectionWindow.
	/// </summary>
	public class TutorSelectionWindow : System.Windows.Forms.Form
	{
		// control specific member variables
		private System.Windows.Forms.Label helpLabel;
		private PopupWindowButtonAreaControl cpopwba;
		#region members
		private int ctrlButtonDY, ctrlLeftMargin, ctrlRightMargin, ctrlBottomMargin, ctrlTopMargin, ctrlBetweenMargin;
		private int controlStartY;
		#endregion
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#region events
		public event TutorSelectionWindowEventHandler EventButton;
		#endregion
		#region master data members
		private string corridorName;
		/// <summary>
		/// Refers to the caller's array rather than a copy; updateSelectionList reads from it on
		/// every rebuild.
		/// </summary>
		private ClassroomItem []localTutorList;
		#endregion
		private System.Windows.Forms.ListView tutorListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
	

		public TutorSelectionWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
		{
			using (new SuspendReleaseHelper(this))
			{
				//
				// Required for Win Form Designer support
				//
				InitializeComponent();
				this.AutoScaleMode = AutoScaleMode.Dpi;


				// Without both objects the form keeps its designer size and gets no button area or
				// column fitting.
				if (styleGuide == null || bmpLibrary == null)
					return;

				ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);

				ctrlLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft);
				ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
				ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);
				ctrlTopMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop);			
				ctrlBetweenMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

				// Example with the designer values: a list view at Y 56 with height 192 and a
				// margin of 10 gives 258.
				controlStartY = tutorListView.Location.Y + tutorListView.Size.Height + ctrlBetweenMargin;

				// The height becomes controlStartY plus button area, bottom margin and extra
				// bottom space; the width keeps its designer value.
				this.ClientSize = new Size(this.ClientSize.Width
					, controlStartY + styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight) + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom) + styleGuide.GetPropertyInt(StyleGuideType.PopupExtraSpaceBottom));

				this.MinimumSize = this.MaximumSize = this.Size;

				this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

				// create the button area control
				cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.OkCancelHelp, styleGuide, bmpLibrary);
				cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);

				// register it in the controls collection
				this.Controls.Add(cpopwba);

				// Stretches the second column over whatever client width the first column leaves,
				// so the two columns span the view.
				this.columnHeader2.Width = tutorListView.ClientSize.Width - columnHeader1.Width;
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
		#region master properties
		public string CorridorName
		{
			get { return this.corridorName; }
			set { this.corridorName = value; }
		}
		#endregion
		#region implementation of specific control interface methods
		public void SetProperty(TutorSelectionWindowPropertyType type, object objectParameter)
		{
			if (objectParameter == null)
				return;

			switch (type)
			{
				case TutorSelectionWindowPropertyType.TitleText:
					this.Text = (string)objectParameter;
					break;
				case TutorSelectionWindowPropertyType.HelpText:
					helpLabel.Text = (string)objectParameter;
					break;
				case TutorSelectionWindowPropertyType.OkText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, (string)objectParameter);
					break;
				case TutorSelectionWindowPropertyType.CancelText:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, (string)objectParameter);
					break;
				case TutorSelectionWindowPropertyType.SelectionList :
					// A value that is not a ClassroomItem array throws on this cast.
					ClassroomItem [] selectionList = (ClassroomItem [])objectParameter;
					localTutorList = new ClassroomItem[selectionList.Length];
					localTutorList = selectionList;
					updateSelectionList();
					break;
				case TutorSelectionWindowPropertyType.TutorNameText:
					columnHeader1.Text = (string)objectParameter;
					break;
				case TutorSelectionWindowPropertyType.ClassroomNameText:
					columnHeader2.Text = (string)objectParameter;
					break;
				default:
					break;
			}		
		}

		private void updateSelectionList()
		{
			// The view starts empty and disabled and is enabled only once an entry is added, so a
			// null list, an empty list or one with every entry filtered out leaves it greyed out.
			tutorListView.Items.Clear();
			tutorListView.Enabled = false;
			if (null != localTutorList)
			{
				foreach (ClassroomItem ci in localTutorList)
				{
					// don't display my corridor
					if ((null != ci) && (CorridorName != null) && !CorridorName.Equals(ci.ClassName))
					{
						ListViewItem item = new ListViewItem(ci.TutorName);
						item.SubItems.Add(ci.LayoutName);
						// The ClassName is kept in Tag so getSelectedClassroom can return it
						// without searching the array.
						item.Tag = ci.ClassName;

						tutorListView.Items.Add(item);
						tutorListView.Enabled = true;

						// Columns only ever widen to the widest measured text, for example from
						// 300 to 340 for a 340-pixel name, and never shrink on a later rebuild.
						Size s = TextRenderer.MeasureText(ci.TutorName, item.Font);
						if (s.Width > columnHeader1.Width)
							columnHeader1.Width = s.Width;

						s = TextRenderer.MeasureText(ci.LayoutName, item.Font);
						if (s.Width > columnHeader2.Width)
							columnHeader2.Width = s.Width;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns the Tag of the selected row when exactly one row is selected, otherwise null;
		/// with MultiSelect off the loop runs at most once.
		/// </summary>
		private object getSelectedClassroom()
		{
			object retval = null;
			ListView.SelectedListViewItemCollection si = tutorListView.SelectedItems;

			if ((si != null) && (si.Count == 1))
			{
				foreach (object o in si)
				{
					retval = ((ListViewItem)o).Tag;
				}
			}
			return retval;
		}

		#region private methods
		private void closeWindow()
		{
			this.Close();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.helpLabel = new System.Windows.Forms.Label();
			this.tutorListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// helpLabel
			// 
			this.helpLabel.Location = new System.Drawing.Point(8, 8);
			this.helpLabel.Name = "helpLabel";
			this.helpLabel.Size = new System.Drawing.Size(424, 40);
			this.helpLabel.TabIndex = 31;
			this.helpLabel.Text = "label1";
			// 
			// tutorListView
			// 
			this.tutorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.tutorListView.Enabled = false;
			this.tutorListView.FullRowSelect = true;
			this.tutorListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.tutorListView.Location = new System.Drawing.Point(8, 56);
			this.tutorListView.MultiSelect = false;
			this.tutorListView.Name = "tutorListView";
			this.tutorListView.Size = new System.Drawing.Size(424, 192);
			this.tutorListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.tutorListView.TabIndex = 32;
			this.tutorListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Tutor";
			this.columnHeader1.Width = 300;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Classroom";
			this.columnHeader2.Width = 100;
			// 
			// TutorSelectionWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.ClientSize = new System.Drawing.Size(440, 406);
			this.Controls.Add(this.tutorListView);
			this.Controls.Add(this.helpLabel);
			this.Name = "TutorSelectionWindow";
			this.Text = "frmTutorSelection";
			this.ResumeLayout(false);

		}
		#endregion
		
		#region events
		/// <summary>
		/// Calls each subscriber separately, marshalling synchronously onto a control's thread when
		/// required. An exception from any handler is swallowed so the rest still run.
		/// </summary>
		protected virtual void OnMyEvent(TutorSelectionWindowEventArgs e)
		{
			if (EventButton != null)
				foreach (TutorSelectionWindowEventHandler tmpHandler in EventButton.GetInvocationList())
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
					OnMyEvent(new TutorSelectionWindowEventArgs(TutorSelectionWindowEventType.CancelButtonClicked, getSelectedClassroom()));
					this.closeWindow();
					break;
				case PopupControlEventType.ApplyButtonClicked:
					// Send Button Clicked
					OnMyEvent(new TutorSelectionWindowEventArgs(TutorSelectionWindowEventType.ApplyButtonClicked, getSelectedClassroom()));
					this.closeWindow();
					break;
				case PopupControlEventType.HelpButtonClicked:
					break;
				default:
					break;
			}
		}
		#endregion
	}
	

	public class TutorSelectionWindowEventArgs: EventArgs
	{
		private TutorSelectionWindowEventType type;
		private object className;

		public TutorSelectionWindowEventArgs(TutorSelectionWindowEventType typeParameter)
		{
			this.type = typeParameter;
		}

		public TutorSelectionWindowEventArgs(TutorSelectionWindowEventType typeParameter, object classname)
		{
			this.type = typeParameter;
			// Passing null leaves className at its default null, the same as the one-argument
			// constructor.
			if(classname != null)
			{
				this.className = classname;
			}
		}

		public TutorSelectionWindowEventType Event
		{
			get { return type; }
			set { type = value; }
		}

		public object SelectedClassName
		{
			get { return this.className;}
		}
	}
}

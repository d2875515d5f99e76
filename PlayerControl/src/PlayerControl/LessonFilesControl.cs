/*
 * Provides a WinForms user control with one list box whose contents follow whichever of three tabs
 * is current: my files, session files or handout files. Each tab is a panel holding a button and a
 * label. The host sets the labels, tooltips, images and colours through the SetProperty overloads,
 * and fills and drives the control through AddFileArea, SetCommand and the blinking calls; those
 * that touch the UI re-post themselves onto the UI thread when needed. User actions such as
 * clicks, double-clicks, Enter, Shift+Delete and file drops become LessonFilesEventArgs raised
 * through EventLessonFiles, and the host decides what happens next. Selected handout entries can
 * be copied to a chosen folder on thread-pool delegates, and an IOException is reported back on
 * the UI thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using NCommon;

namespace PlayerControl
{
	/// <summary>
	/// The control never changes ListType itself; tab clicks only raise events, and the host must
	/// set ListType and refill the list in response.
	/// </summary>
	public class LessonFilesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Used only by ChangeControlStyle, to choose between the selected and unselected look of
		/// the current tab.
		/// </summary>
		private enum LFListType
		{
			Active = 0,
			Inactive = 1
		}

		/// <summary>
		/// Defaults are set in the constructor and changed through SetProperty(LFPropertyType,
		/// object); a new value only shows once ChangeControlStyle runs again, except the inactive
		/// font colour, which is pushed to all three labels at once.
		/// </summary>
		private Color activeFontColor;
		private Color inactiveFontColor;
		private Color activeColor;
		private Color inactiveColor;

		/// <summary>
		/// The current tab; it decides the context menu, selection mode, double-click action and
		/// whether AddFileArea wraps items as DragDropFile.
		/// </summary>
		private LFFileListDirectory m_eListType;
	    
		/// <summary>
		/// Backing delegate for EventLessonFiles, invoked by OnMyEvent.
		/// </summary>
		private MyLessonFilesEventHandler MyLessonFilesEvent;

		private System.Windows.Forms.Label lblSessionFiles;
		private System.Windows.Forms.Label lblMyFiles;
		private ButtonControl.Button btnSessionFiles;
		private ButtonControl.Button btnMyFiles;
		private System.Windows.Forms.ListBox lstFileArea;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelMyFiles;
		private System.Windows.Forms.Panel panelSessionFiles;
		private System.Windows.Forms.Panel panelHandoutFiles;
		private ButtonControl.Button btnHandoutFiles;
		private System.Windows.Forms.Label lblHandoutFiles;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer m_Timer;

		/// <summary>
		/// Text supplied by the host: the replace-file string is appended to the path in the
		/// overwrite prompt, the save-folder string is the message box caption, and the error
		/// string prefixes the failure message.
		/// </summary>
		private String m_strReplaceFile;
		private String m_strSaveFolder;
		private String m_strErrorMsg;
		/// <summary>
		/// Folder picked in the last SaveTo dialog, used to seed the next one; empty until the
		/// first successful pick.
		/// </summary>
		private string lastFolder = string.Empty;
		/// <summary>
		/// Description shown in the folder browser; replaced through
		/// LessonFilesHandoutSaveDescription.
		/// </summary>
		private string desc = "Save To Folder";
		private MenuItem mnuHandoutsFileSaveAs;
		/// <summary>
		/// Gates only the double-click save path; toggled by the ShowSave and HideSave commands.
		/// </summary>
		private bool m_bSaveAllowed = true;

		/// <summary>
		/// Stays empty until the HandoutFilesSaveAs text is set, and is attached to the list only
		/// while the handout tab is current.
		/// </summary>
		private ContextMenu cntxtMenu = new System.Windows.Forms.ContextMenu();

		public LessonFilesControl()
		{
			// Must run first, because every later step touches the child controls it creates.
			InitializeComponent();

			// These colours must exist before ListType is assigned below, since its setter styles
			// the tabs with them.
			activeFontColor = Color.Black;
			inactiveFontColor = Color.Blue;
			activeColor = Color.Transparent;
			inactiveColor = Color.Transparent;

			// SupportsTransparentBackColor must be set before the Transparent BackColor below;
			// WinForms rejects a transparent back colour on a control without that style.
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.SupportsTransparentBackColor | 
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
			BackColor = System.Drawing.Color.Transparent;

			lblMyFiles.BackColor = System.Drawing.Color.Transparent;
			lblSessionFiles.BackColor = System.Drawing.Color.Transparent;
			lblHandoutFiles.BackColor = System.Drawing.Color.Transparent;

			// Set initial state of buttons, labels, and file list
			ListType = LFFileListDirectory.MyFiles;

			// Initialize drag-and-drop
			DragEnter += new DragEventHandler(LessonFilesControl_DragEnter);
			// Keys are handled on the list box, not on the user control, so they only arrive while
			// the list has focus.
			lstFileArea.KeyDown += new KeyEventHandler(LessonFilesControl_KeyDown);
			// Drops on the list are accepted by its DragEnter handler and turned into FileCopy
			// events by its DragDrop handler.
			lstFileArea.DragEnter += new DragEventHandler(lstFileArea_DragEnter);
			lstFileArea.DragDrop += new DragEventHandler(lstFileArea_DragDrop);

			// context menu
			mnuHandoutsFileSaveAs = new MenuItem();
			// The context menu item runs the same folder-save path as a double-click, but it does
			// not check m_bSaveAllowed.
			mnuHandoutsFileSaveAs.Click += new EventHandler(mnuHandoutsFileSaveAs_Click);
		}

		/// <summary>
		/// The explicit accessors combine handlers into MyLessonFilesEvent, so OnMyEvent calls
		/// every subscriber in turn.
		/// </summary>
		public event MyLessonFilesEventHandler EventLessonFiles
		{
			add { MyLessonFilesEvent = (MyLessonFilesEventHandler)Delegate.Combine(MyLessonFilesEvent, value); }
			remove { MyLessonFilesEvent = (MyLessonFilesEventHandler)Delegate.Remove(MyLessonFilesEvent, value); }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container owns the tooltip and the blink timer, which is created with
			// this.components, so both are disposed here.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblSessionFiles = new System.Windows.Forms.Label();
			this.lblMyFiles = new System.Windows.Forms.Label();
			this.btnSessionFiles = new ButtonControl.Button();
			this.btnMyFiles = new ButtonControl.Button();
			this.lstFileArea = new System.Windows.Forms.ListBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelMyFiles = new System.Windows.Forms.Panel();
			this.panelSessionFiles = new System.Windows.Forms.Panel();
			this.panelHandoutFiles = new System.Windows.Forms.Panel();
			this.btnHandoutFiles = new ButtonControl.Button();
			this.lblHandoutFiles = new System.Windows.Forms.Label();
			this.panelMyFiles.SuspendLayout();
			this.panelSessionFiles.SuspendLayout();
			this.panelHandoutFiles.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSessionFiles
			// 
			this.lblSessionFiles.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSessionFiles.ForeColor = System.Drawing.Color.Black;
			this.lblSessionFiles.Location = new System.Drawing.Point(20, 2);
			this.lblSessionFiles.Name = "lblSessionFiles";
			this.lblSessionFiles.Size = new System.Drawing.Size(64, 14);
			this.lblSessionFiles.TabIndex = 12;
			this.lblSessionFiles.Click += new System.EventHandler(this.lblSessionFiles_Click);
			// 
			// lblMyFiles
			// 
			this.lblMyFiles.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMyFiles.ForeColor = System.Drawing.Color.Black;
			this.lblMyFiles.Location = new System.Drawing.Point(20, 2);
			this.lblMyFiles.Name = "lblMyFiles";
			this.lblMyFiles.Size = new System.Drawing.Size(45, 14);
			this.lblMyFiles.TabIndex = 11;
			this.lblMyFiles.Click += new System.EventHandler(this.lblMyFiles_Click);
			// 
			// btnSessionFiles
			// 
			this.btnSessionFiles.ButtonImage = null;
			this.btnSessionFiles.ButtonText = "";
			this.btnSessionFiles.Location = new System.Drawing.Point(2, 2);
			this.btnSessionFiles.Name = "btnSessionFiles";
			this.btnSessionFiles.Size = new System.Drawing.Size(16, 14);
			this.btnSessionFiles.Enabled = true;
			this.btnSessionFiles.TabIndex = 9;
			this.btnSessionFiles.Tooltip = "";
			this.btnSessionFiles.Visible = true;
			this.btnSessionFiles.EventButton += new ButtonControl.MyEventHandler(this.btnSessionFiles_EventButton);
			// 
			// btnMyFiles
			// 
			this.btnMyFiles.ButtonImage = null;
			this.btnMyFiles.ButtonText = "";
			this.btnMyFiles.Location = new System.Drawing.Point(2, 2);
			this.btnMyFiles.Name = "btnMyFiles";
			this.btnMyFiles.Size = new System.Drawing.Size(16, 14);
			this.btnMyFiles.Enabled = true;
			this.btnMyFiles.TabIndex = 10;
			this.btnMyFiles.Tooltip = "";
			this.btnMyFiles.Visible = true;
			this.btnMyFiles.EventButton += new ButtonControl.MyEventHandler(this.btnMyFiles_EventButton);
			// 
			// lstFileArea
			// 
			this.lstFileArea.AllowDrop = true;
			this.lstFileArea.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
			this.lstFileArea.Location = new System.Drawing.Point(2, 0);
			this.lstFileArea.Name = "lstFileArea";
			this.lstFileArea.Size = new System.Drawing.Size(355, 69);
			this.lstFileArea.TabIndex = 13;
			this.lstFileArea.DoubleClick += new System.EventHandler(this.lstFileArea_DoubleClick);
			// 
			// panelMyFiles
			// 
			this.panelMyFiles.Controls.Add(this.btnMyFiles);
			this.panelMyFiles.Controls.Add(this.lblMyFiles);
			this.panelMyFiles.Location = new System.Drawing.Point(8, 71);
			this.panelMyFiles.Name = "panelMyFiles";
			this.panelMyFiles.Size = new System.Drawing.Size(64, 20);
			this.panelMyFiles.TabIndex = 14;
			// 
			// panelSessionFiles
			// 
			this.panelSessionFiles.Controls.Add(this.btnSessionFiles);
			this.panelSessionFiles.Controls.Add(this.lblSessionFiles);
			this.panelSessionFiles.Location = new System.Drawing.Point(79, 71);
			this.panelSessionFiles.Name = "panelSessionFiles";
			this.panelSessionFiles.Size = new System.Drawing.Size(84, 20);
			this.panelSessionFiles.TabIndex = 15;
			// 
			// panelHandoutFiles
			// 
			this.panelHandoutFiles.Controls.Add(this.btnHandoutFiles);
			this.panelHandoutFiles.Controls.Add(this.lblHandoutFiles);
			this.panelHandoutFiles.Location = new System.Drawing.Point(178, 71);
			this.panelHandoutFiles.Name = "panelHandoutFiles";
			this.panelHandoutFiles.Size = new System.Drawing.Size(84, 20);
			this.panelHandoutFiles.TabIndex = 15;
			// 
			// btnHandoutFiles
			// 
			this.btnHandoutFiles.ButtonImage = null;
			this.btnHandoutFiles.ButtonText = "";
			this.btnHandoutFiles.Location = new System.Drawing.Point(2, 2);
			this.btnHandoutFiles.Name = "btnHandoutFiles";
			this.btnHandoutFiles.Size = new System.Drawing.Size(16, 14);
			this.btnHandoutFiles.Enabled = true;
			this.btnHandoutFiles.TabIndex = 9;
			this.btnHandoutFiles.Tooltip = "";
			this.btnHandoutFiles.Visible = true;
			this.btnHandoutFiles.EventButton += new ButtonControl.MyEventHandler(this.btnHandoutFiles_EventButton);
			// 
			// lblHandoutFiles
			// 
			this.lblHandoutFiles.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHandoutFiles.ForeColor = System.Drawing.Color.Black;
			this.lblHandoutFiles.Location = new System.Drawing.Point(20, 2);
			this.lblHandoutFiles.Name = "lblHandoutFiles";
			this.lblHandoutFiles.Size = new System.Drawing.Size(64, 14);
			this.lblHandoutFiles.TabIndex = 12;
			this.lblHandoutFiles.Click += new System.EventHandler(this.lblHandoutFiles_Click);
			// 
			// LessonFilesControl
			// 
			this.Controls.Add(this.panelMyFiles);
			this.Controls.Add(this.lstFileArea);
			this.Controls.Add(this.panelHandoutFiles);
			this.Controls.Add(this.panelSessionFiles);
			this.Name = "LessonFilesControl";
			this.Size = new System.Drawing.Size(359, 91);
			this.panelMyFiles.ResumeLayout(false);
			this.panelSessionFiles.ResumeLayout(false);
			this.panelHandoutFiles.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set the type of files listed in the file control
		/// </summary>
		public LFFileListDirectory ListType
		{
			// Returns the current tab set by the setter.
			get { return m_eListType; }
			set
			{
				// The outgoing tab is restyled as unselected while m_eListType still names it.
				// Changing the field first would restyle the wrong panel and leave the old one
				// underlined.
				ChangeControlStyle(LFListType.Inactive);
				m_eListType = value;

				// Example: switching from MyFiles to HandoutFiles gives MyFiles a regular,
				// inactive-coloured label; the list then allows multi-select with the menu;
				// finally the handout label is underlined. The list items are not cleared here.
				switch (m_eListType)
				{
					case LFFileListDirectory.HandoutFiles:
						lstFileArea.ContextMenu = cntxtMenu;
						lstFileArea.SelectionMode = SelectionMode.MultiExtended;
						break;
					case LFFileListDirectory.MyFiles:                
					case LFFileListDirectory.SessionFiles:
						lstFileArea.ContextMenu = null;
						lstFileArea.SelectionMode = SelectionMode.One;
						// Leaving the handout tab also stops the blink and resets the handout
						// label background to transparent.
						StopBlinking();
						break;
				}

				ChangeControlStyle(LFListType.Active);
			}
		}

		/// <summary>
		/// Set the environment strings.  Each object has a tooltip and text.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="text"></param>
		public void SetProperty(LFControlType control, string text)
		{
			// Text cases auto-size the label and make the panel width 2 + button + 2 + label + 2.
			// For example, a 16 px button and a 45 px label give 67 px. The session panel is
			// placed 5 px after the my-files panel and the handout panel 5 px after the session
			// panel, so set MyFiles, Session and Handout text in that order or the positions use
			// stale widths.
			switch (control)
			{
                case LFControlType.HandoutFilesText:
                    lblHandoutFiles.AutoSize = true;
                    lblHandoutFiles.Text = text;
                    panelHandoutFiles.Location = new Point(panelSessionFiles.Location.X + panelSessionFiles.Size.Width + 5, panelHandoutFiles.Location.Y);
                    panelHandoutFiles.Size = new Size(2 + btnHandoutFiles.Size.Width + 2 + lblHandoutFiles.Size.Width + 2, panelHandoutFiles.Size.Height);
                    break;
				case LFControlType.MyFilesText:
                    lblMyFiles.AutoSize = true;
					lblMyFiles.Text = text;
					panelMyFiles.Size = new Size(2 + btnMyFiles.Size.Width + 2 + lblMyFiles.Size.Width + 2, panelMyFiles.Size.Height);
					break;
				case LFControlType.MyFilesTooltip:
					btnMyFiles.Tooltip = text;
					toolTip.SetToolTip(lblMyFiles, text);
					break;
				case LFControlType.SessionFilesText:
                    lblSessionFiles.AutoSize = true;
					lblSessionFiles.Text = text;
                    panelSessionFiles.Location = new Point(panelMyFiles.Location.X + panelMyFiles.Size.Width + 5, panelSessionFiles.Location.Y);
					panelSessionFiles.Size = new Size(2 + btnSessionFiles.Size.Width + 2 + lblSessionFiles.Size.Width + 2, panelSessionFiles.Size.Height);
					break;
				case LFControlType.SessionFilesTooltip:
					btnSessionFiles.Tooltip = text;
					toolTip.SetToolTip(lblSessionFiles, text);
					break;
				case LFControlType.HandoutFilesTooltip:
					btnHandoutFiles.Tooltip = text;
					toolTip.SetToolTip(lblHandoutFiles, text);
					break;
                // The same text serves as the menu caption and the message box caption. Clearing
                // first keeps repeated calls from adding the item twice.
                case LFControlType.HandoutFilesSaveAs:
                    mnuHandoutsFileSaveAs.Text = text;
                    cntxtMenu.MenuItems.Clear();
                    cntxtMenu.MenuItems.Add(mnuHandoutsFileSaveAs);
                    m_strSaveFolder = text;
					break;

				// Appended after the target path in the overwrite prompt of HandoutFile_SaveTo.
				case LFControlType.HandoutFilesReplaceFile:
					m_strReplaceFile = text;
					break;
				case LFControlType.HandoutFileSaveFailed:
					m_strErrorMsg = text;
					break;
                case LFControlType.LessonFilesHandoutSaveDescription:
                    desc = text;
                    break;
			}
		}

		/// <summary>
		/// Set the environment button images
		/// </summary>
		/// <param name="control"></param>
		public void SetProperty(LFControlType control, Image i1, Image i2, Image i3, Image i4)
		{
			// The four images go to the button in order. The my-files tab is left enabled, while
			// the session and handout button and label are disabled until EnableSessionFiles or
			// EnableHandoutFiles is sent.
			switch (control)
			{
				case LFControlType.MyFilesImages:
					Image[] images = { i1, i2, i3, i4 };
					btnMyFiles.SetImages(images);
					btnMyFiles.Enabled = true;
					btnMyFiles.SetProperty(ButtonControl.ButtonProperty.cbpTransparentImage, true);
					break;
				case LFControlType.SessionFilesImages:
					Image[] images2 = { i1, i2, i3, i4 };
					btnSessionFiles.SetImages(images2);
					btnSessionFiles.Enabled = false;
					btnSessionFiles.SetProperty(ButtonControl.ButtonProperty.cbpTransparentImage, true);
					lblSessionFiles.Enabled = false;
					break;
				case LFControlType.HandoutFilesImages:
					Image[] images3 = { i1, i2, i3, i4 };
					btnHandoutFiles.SetImages(images3);
					btnHandoutFiles.Enabled = false;
					btnHandoutFiles.SetProperty(ButtonControl.ButtonProperty.cbpTransparentImage, true);
					lblHandoutFiles.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Set the file control colors.
		/// </summary>
		/// <param name="property"></param>
		/// <param name="objParameter"></param>
		public void SetProperty(LFPropertyType property, object objParameter)
		{
			// Each case casts objParameter to Color, so any other type throws
			// InvalidCastException.
			switch (property)
			{
				case LFPropertyType.ActiveTextColor:
					activeFontColor = (System.Drawing.Color)objParameter;
					break;
				case LFPropertyType.InactiveTextColor:
					inactiveFontColor = (System.Drawing.Color)objParameter;
					lblMyFiles.ForeColor = inactiveFontColor;
					lblSessionFiles.ForeColor = inactiveFontColor;
                    lblHandoutFiles.ForeColor = inactiveFontColor;
					break;
				case LFPropertyType.ActiveBackgroundColor:
					activeColor = (System.Drawing.Color)objParameter;
					break;
				case LFPropertyType.InactiveBackgroundColor:
					inactiveColor = (System.Drawing.Color)objParameter;
					// This re-applies the selected style to the current tab only; unselected
					// panels keep their old background until they next lose selection.
					ChangeControlStyle(LFListType.Active);
					break;
			}
		}

		/// <summary>
		/// Get various environment properties
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public bool GetControlStatus(LFControlType control)
		{
			// Any control value other than the three buttons reports true.
			bool status = true;

			switch (control)
			{
				case LFControlType.ButtonMyFiles:
					status = btnMyFiles.Enabled;
					break;
				case LFControlType.ButtonSessionFiles:
					status = btnSessionFiles.Enabled;
					break;
				case LFControlType.ButtonHandoutFiles:
					status = btnHandoutFiles.Enabled;
					break;
			}

			return status;
		}


		// Miscellaneous


		/// <summary>
		/// Perform a command on the control
		/// </summary>
		/// <param name="command"></param>
		public void SetCommand(LFCommandType command)
		{
			// if need to invoke ...
			if (InvokeRequired)
			{
				// The call is posted with BeginInvoke, so a caller on another thread returns
				// before the command takes effect.
				BeginInvoke(new Action<LFCommandType>(SetCommand), new object[] { command });
			}
			else
			{
				switch (command)
				{
					case LFCommandType.ClearFileArea:
						try
						{
							if (lstFileArea.Items.Count !=0)
								lstFileArea.Items.Clear();
						}
						catch (Exception) { throw; }
						break;
					case LFCommandType.DisableSessionFiles:
						btnSessionFiles.Enabled = false;
						lblSessionFiles.Enabled = false;
						break;
					case LFCommandType.EnableSessionFiles:
						btnSessionFiles.Enabled = true;
						lblSessionFiles.Enabled = true;
						// Enabling session files also detaches the context menu, even while the
						// handout tab is current.
						lstFileArea.ContextMenu = null;
						break;
					case LFCommandType.HideSessionFiles:
						btnSessionFiles.Visible = false;
						lblSessionFiles.Visible = false;
						break;
					case LFCommandType.ShowSessionFiles:
						btnSessionFiles.Visible = true;
						lblSessionFiles.Visible = true;
						break;
					case LFCommandType.DisableMyFiles:
						btnMyFiles.Enabled = false;
						lblMyFiles.Enabled = false;
						break;
					case LFCommandType.EnableMyFiles:
						btnMyFiles.Enabled = true;
						lblMyFiles.Enabled = true;
						break;
					case LFCommandType.EnableHandoutFiles:
						btnHandoutFiles.Enabled = true;
						lblHandoutFiles.Enabled = true;
						break;
					case LFCommandType.DisableHandoutFiles:
						btnHandoutFiles.Enabled = false;
						lblHandoutFiles.Enabled = false;
						break;
					case LFCommandType.HideHandoutFiles:
						btnHandoutFiles.Visible = false;
						lblHandoutFiles.Visible = false;
						break;
					case LFCommandType.ShowHandoutFiles:
						btnHandoutFiles.Visible = true;
						lblHandoutFiles.Visible = true;
						break;
					case LFCommandType.DisableFileArea:
						lstFileArea.Enabled = false;
						break;
					case LFCommandType.EnableFileArea:
						lstFileArea.Enabled = true;
						break;
					case LFCommandType.DeleteSelectedMyFile:
						// Only raises FileDelete when an item is selected; the host performs the
						// delete, and the current tab is not checked.
						if (lstFileArea.Items.Count > 0 && lstFileArea.SelectedIndex >= 0)
						{
							OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileDelete));
						}                                
						break;
					case LFCommandType.RefreshMyFiles:
						lstFileArea.Refresh();
						break;
					case LFCommandType.Show:
						Visible = true;
						break;
					case LFCommandType.Hide:
						Visible = false;
						break;
					// These two commands only affect the double-click save; the context menu item
					// is controlled by ShowSaveAs and HideSaveAs.
					case LFCommandType.ShowSave:
						m_bSaveAllowed = true;
						break;
					case LFCommandType.HideSave:
						m_bSaveAllowed = false;
						break;
					case LFCommandType.ShowSaveAs:
						mnuHandoutsFileSaveAs.Visible = true;
						break;
					case LFCommandType.HideSaveAs:
						mnuHandoutsFileSaveAs.Visible = false;
						break;
				}
			}
		}

		/// <summary>
		/// Add item to file area list box
		/// </summary>
		/// <param name="item"></param>
		/// net can only add to ui thread
		public void AddFileArea(string item)
		{
			// Posted asynchronously when called off the UI thread, so items from several threads
			// appear in the order their posts are processed.
			if (InvokeRequired)
			{
				BeginInvoke(new Action<string>(AddFileArea), new object[] { item });
			}
			else
			{
				// In the handout tab, non-null strings are wrapped in DragDropFile, because the
				// save code casts every selected item to that type. Set ListType before adding
				// handout entries.
				if (item!=null && m_eListType == LFFileListDirectory.HandoutFiles)
				{
					DragDropFile obj = new DragDropFile(item);
					lstFileArea.Items.Add(obj);
				}
				else
					lstFileArea.Items.Add(item);
			}
		}

		/// <summary>
		/// Make label flicker transparent and pink
		/// </summary>
		public void StartBlinking()
		{
			// Any running blink is stopped first. The timer is created once, owned by components,
			// and reused after that.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(StartBlinking));
			}
			else
			{
				StopBlinking();
				if (m_Timer == null)
				{
					m_Timer = new System.Windows.Forms.Timer(this.components);
					m_Timer.Tick += new System.EventHandler(m_Timer_Tick);
				}
				Monitor.Enter(m_Timer);
				try
				{
					// With a 500 ms interval each tick flips the colour, so one
					// pink-to-transparent cycle takes one second.
					m_Timer.Interval = 500;
					m_Timer.Start();
					m_Timer.Enabled = true;
				}
				finally
				{
					Monitor.Exit(m_Timer);
				}
			}
		}

		/// <summary>
		/// Exceptions from blinkLabel are swallowed so none escape the timer's Tick event.
		/// </summary>
		private void m_Timer_Tick(object sender, EventArgs e)
		{
			try
			{
				blinkLabel();
			}
			catch (ThreadAbortException)
			{

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Make label stop flickering
		/// </summary>
		public void StopBlinking()
		{
			// The handout label background is reset to transparent even when no timer was ever
			// created.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(StopBlinking));
			}
			else
			{

				if (m_Timer != null)
				{
					Monitor.Enter(m_Timer);
					try
					{
						if (m_Timer.Enabled)
						{
							m_Timer.Stop();
							m_Timer.Enabled = false;
						}
					}
					finally
					{
						Monitor.Exit(m_Timer);
					}
				}
				setBackGroundColor(Color.Transparent);
			}
		}

		#region labelBlinkColor

		private void setBackGroundColor(Color c)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<Color>(setBackGroundColor), new object[] { c });
			}
			else
			{
				lblHandoutFiles.BackColor = c;
			}
		}

		/// <summary>
		/// Toggles between two colours: transparent becomes pink, and any other colour becomes
		/// transparent.
		/// </summary>
		private void blinkLabel()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(blinkLabel));
			}
			else
			{
				Color c = Color.Transparent;
				if (lblHandoutFiles.BackColor == c)
					c = Color.Pink;
				setBackGroundColor(c);
			}
		}

		#endregion

		/// <summary>
		/// Returns null when the list is empty or nothing is selected. Otherwise the result is
		/// always SelectedItem's text, which is the lowest-index selected entry, even when several
		/// are selected.
		/// </summary>
		public string SelectedFile
		{
			get
			{
				string strTmp = null;
				if (lstFileArea.Items.Count == 0)
					return strTmp;

				try
				{
					for (int iLoop = 0; iLoop < lstFileArea.Items.Count; iLoop++)
					{
						if (lstFileArea.GetSelected(iLoop))
						{
							strTmp = lstFileArea.SelectedItem.ToString();
						}
					}
				}
				catch (Exception) { throw; }

				return strTmp;
			}
		}

        /// <summary>
        /// Styles only the panel for m_eListType. Selected means the active font and background
        /// colours and an underlined label; unselected means the inactive colours and a regular
        /// font.
        /// </summary>
        private void ChangeControlStyle(LFListType eActive)
        {
            Color fontColor = ((eActive == LFListType.Inactive) ? inactiveFontColor : activeFontColor);
            Color background = ((eActive == LFListType.Active) ? activeColor : inactiveColor);

            switch (m_eListType)
            {
                case LFFileListDirectory.MyFiles:
                    lblMyFiles.ForeColor = fontColor;
                    panelMyFiles.BackColor = background;
                    lblMyFiles.Font = new Font("Verdana", 8.25f, ((eActive == LFListType.Active) ? FontStyle.Underline : FontStyle.Regular), GraphicsUnit.Point, ((byte)(0)));
                    break;
                case LFFileListDirectory.SessionFiles:
                    lblSessionFiles.ForeColor = fontColor;
                    panelSessionFiles.BackColor = background;
                    lblSessionFiles.Font = new Font("Verdana", 8.25f, ((eActive == LFListType.Active) ? FontStyle.Underline : FontStyle.Regular), GraphicsUnit.Point, ((byte)(0)));
                    break;
                case LFFileListDirectory.HandoutFiles:
                    lblHandoutFiles.ForeColor = fontColor;
                    panelHandoutFiles.BackColor = background;
                    lblHandoutFiles.Font = new Font("Verdana", 8.25f, ((eActive == LFListType.Active) ? FontStyle.Underline : FontStyle.Regular), GraphicsUnit.Point, ((byte)(0)));
                    break;
            }
        }

		// Event Raisers

		protected virtual void OnMyEvent(LessonFilesEventArgs e)
		{
			// Subscribers run synchronously on the calling thread; from doHandoutFilesSaveAs that
			// is a thread-pool thread, not the UI thread.
			if (MyLessonFilesEvent != null)
			{
				MyLessonFilesEvent(this, e);
			}
		}



        // Event Handlers

		private void lstFileArea_DoubleClick(object sender, System.EventArgs e)
		{
			// In my-files and session tabs the host is told about the double-click; in the handout
			// tab the selection is saved to a folder, if saving is allowed.
			switch (ListType)
			{
				case LFFileListDirectory.MyFiles:
				case LFFileListDirectory.SessionFiles:
					OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileListDoubleClicked));
					break;

				case LFFileListDirectory.HandoutFiles:
					if (m_bSaveAllowed)
						HandoutFile_SaveTo();
					break;
			}
		}

		/// <summary>
		/// Shows one save dialog per selected handout; the dialog already asks before overwriting,
		/// so the copy is queued with overwrite set to true.
		/// </summary>
		private void HandoutFile_SaveAs()
		{
			SaveFileDialog filedlg = new SaveFileDialog();

			filedlg.OverwritePrompt = true;

			filedlg.ValidateNames = true;

            filedlg.Filter = "All files (*.*)|*.*";
			filedlg.FilterIndex = 1;

			foreach (DragDropFile file in lstFileArea.SelectedItems)
			{
				filedlg.FileName = file.Filename;

				if (filedlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					new Action<string, string, bool>(doHandoutFilesSaveAs).BeginInvoke(file.FullFilename,
						filedlg.FileName, true, new AsyncCallback(doHandoutFilesSaveAsCallBack), this);
				}
			}
		}

		/// <summary>
		/// Shows the error text followed by the target path that failed.
		/// </summary>
		private void doHandoutFilesSaveAsCallBack(string strMessage)
		{
			MessageBox.Show(this, m_strErrorMsg + "  " + strMessage,
                m_strSaveFolder, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		/// <summary>
		/// Does nothing without a selection. Cancelling the folder dialog ends the save and leaves
		/// lastFolder unchanged.
		/// </summary>
		private void HandoutFile_SaveTo()
		{
			if (lstFileArea.Items.Count == 0 || lstFileArea.SelectedItems.Count == 0)
				return;

			System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.SelectedPath = lastFolder;
			dlg.Description = desc;
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
				return;
			lastFolder = dlg.SelectedPath;

			// The host is told about the chosen folder before any copy is queued.
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutCreateShare, new string[] { dlg.SelectedPath }));

			foreach (DragDropFile file in lstFileArea.SelectedItems)
			{
				// For example, folder C:\Out and file a.pdf give C:\Out\a.pdf.
				string strFile = dlg.SelectedPath + "\\" + file.Filename;
				if (File.Exists(strFile))
				{
					// Answering No ends the whole loop, so later selected files are not saved
					// either.
					if (MessageBox.Show(this, strFile + " " + m_strReplaceFile,
						m_strSaveFolder, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
						return;

					new Action<string, string, bool>(doHandoutFilesSaveAs).BeginInvoke(file.FullFilename, strFile,
						true, new AsyncCallback(doHandoutFilesSaveAsCallBack), this);
				}
				else
				{
					new Action<string, string, bool>(doHandoutFilesSaveAs).BeginInvoke(file.FullFilename, strFile,
						false, new AsyncCallback(doHandoutFilesSaveAsCallBack), this);
				}
			}
		}

		private void mnuHandoutsFileSaveAs_Click(object sender, EventArgs e)
		{
			HandoutFile_SaveTo();
		}

		/// <summary>
		/// True only when the path starts with this prefix exactly as written.
		/// </summary>
		private bool isSupershareFS(string strFileNamePath)
		{
            return strFileNamePath.StartsWith(@"\\.psf\");
		}

		/// <summary>
		/// Runs on a thread-pool thread. Paths with the prefix are copied directly; for any other
		/// path the host is asked for the file through HandoutRequestFile, which carries only the
		/// source path, so targetPath and overwrite are not used there.
		/// </summary>
		private void doHandoutFilesSaveAs(string sourcePath, string targetPath, bool overwrite)
		{
			try
			{
				if (isSupershareFS(sourcePath))
					File.Copy(sourcePath, targetPath, overwrite);
				else
					OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutRequestFile, new string[] { sourcePath }));
			}
			catch (UnauthorizedAccessException) { }
			catch (IOException)
			{
				// An IOException, including an existing target when overwrite is false, is posted
				// to the UI thread to show the message box. An UnauthorizedAccessException ends
				// the copy without any message.
				BeginInvoke(new Action<string>(doHandoutFilesSaveAsCallBack), new object[] { targetPath });
			}
		}

		/// <summary>
		/// Completes each BeginInvoke with its matching EndInvoke; any exception not caught inside
		/// doHandoutFilesSaveAs is rethrown here, on the pool thread.
		/// </summary>
		private void doHandoutFilesSaveAsCallBack(IAsyncResult iar)
		{
			((Action<string, string, bool>)((AsyncResult)iar).AsyncDelegate).EndInvoke(iar);
		}

		/// <summary>
		/// Enter raises FileListEnterPressed in all three tabs. Shift+Delete raises FileDelete only
		/// in the my-files tab, reading the current global modifier state.
		/// </summary>
		private void LessonFilesControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Detect and process Enter and Shift-Delete, and send event as appropriate
			if (e.KeyCode == Keys.Enter)
			{
				switch (ListType)
				{
					case LFFileListDirectory.MyFiles:
					case LFFileListDirectory.SessionFiles:
					case LFFileListDirectory.HandoutFiles:
						OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileListEnterPressed));
						break;
				}
			}
			if (((Control.ModifierKeys & Keys.Shift) == Keys.Shift) && (e.KeyCode == Keys.Delete))
			{
				switch (ListType)
				{
					case LFFileListDirectory.MyFiles:
						OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileDelete));
						break;
				}
			}
		}

		/// <summary>
		/// The button and the label of a tab raise the same event type, so the host handles both
		/// the same way.
		/// </summary>
		private void btnMyFiles_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.MyFiles));
		}

		private void btnSessionFiles_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.SessionFiles));
		}

		private void lblMyFiles_Click(object sender, System.EventArgs e)
		{
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.MyFiles));
		}

		private void lblSessionFiles_Click(object sender, System.EventArgs e)
		{
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.SessionFiles));
		}

		/// <summary>
		/// Only file-list data is accepted; anything else shows the no-drop cursor.
		/// </summary>
		private void LessonFilesControl_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			{
				e.Effect = DragDropEffects.All;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Passes the dropped paths to the host as a FileCopy event without copying anything
		/// itself.
		/// </summary>
		private void LessonFilesControl_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
			{
				string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
				OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileCopy, fileList));
			}
		}

		private void lstFileArea_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			{
				e.Effect = DragDropEffects.All;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Same behaviour as the control-level drop, for files dropped onto the list box.
		/// </summary>
		private void lstFileArea_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
			{
				string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
				OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileCopy, fileList));
			}
		}

		/// <summary>
		/// Enables the handout button and label before raising HandoutFiles.
		/// </summary>
		private void lblHandoutFiles_Click(object sender, EventArgs e)
		{
			SetCommand(LFCommandType.EnableHandoutFiles);
			OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutFiles));
		}

		/// <summary>
		/// Checks the label's enabled state, so a click on the button does nothing while the
		/// handout label is disabled.
		/// </summary>
		private void btnHandoutFiles_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			if (lblHandoutFiles.Enabled)
			{
				SetCommand(LFCommandType.EnableHandoutFiles);
				OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutFiles));
			}
		}

	}

	/// <summary>
	/// Carries the event type and, for copy, share and request events, the file paths.
	/// </summary>
	public class LessonFilesEventArgs : EventArgs
	{
		private EventTypeLessonFile m_eventType;
		private string[] fileNames;

		public LessonFilesEventArgs(EventTypeLessonFile type)
		{
			m_eventType = type;
		}

		/// <summary>
		/// The new array is replaced at once by the caller's array, so both share it. A null
		/// strTable throws at .Length.
		/// </summary>
		public LessonFilesEventArgs(EventTypeLessonFile type, string[] strTable)
		{
			m_eventType = type;
			fileNames = new String[strTable.Length];
			fileNames = strTable;
		}

		public EventTypeLessonFile Event
		{
			set
			{
				m_eventType = value;
			}
			get
			{
				return m_eventType;
			}
		}

		public string[] FileNames
		{
			get
			{
				return fileNames;
			}
			// As in the constructor, the caller's array is kept, and a null value throws.
			set
			{
				fileNames = new string[value.Length];
				fileNames = value;
			}
		}
	}

	/// <summary>
	/// The two constructors fill separate fields: the first sets the control, and the second sets
	/// the visible index, index and parameter. The rest keep their default values.
	/// </summary>
	public class MyBookmarkEventArgs : EventArgs
	{
		private EventTypeBookmark m_eventType;
		private ControlType m_LocalControl;
		private int m_iVisibleIndex;
		private int m_iIndex;
		private long m_lParameter;

		public MyBookmarkEventArgs(EventTypeBookmark type, ControlType localControl)
		{
			m_eventType = type;
			m_LocalControl = localControl;
		}

		public MyBookmarkEventArgs(EventTypeBookmark type, int localVisibleIndex, int localIndex, long localParameter)
		{
			m_eventType = type;
			m_iVisibleIndex = localVisibleIndex;
			m_iIndex = localIndex;
			m_lParameter = localParameter;
		}

		public EventTypeBookmark Event
		{
			set
			{
				m_eventType = value;
			}
			get
			{
				return m_eventType;
			}
		}
		public ControlType Control
		{
			set
			{
				m_LocalControl = value;
			}
			get
			{
				return m_LocalControl;
			}
		}
		public int VisibleIndex
		{
			set
			{
				m_iVisibleIndex = value;
			}
			get
			{
				return m_iVisibleIndex;
			}
		}
		public int Index
		{
			set
			{
				m_iIndex = value;
			}
			get
			{
				return m_iIndex;
			}
		}
		public long Parameter
		{
			set
			{
				m_lParameter = value;
			}
			get
			{
				return m_lParameter;
			}
		}
	}
}

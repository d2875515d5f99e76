using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ButtonToggleControl;

namespace PlayerControl
{
	/// <summary>
	/// The student's player panel: the position display (basic or audio graph), the bookmark
	/// list, the transport, file and mode buttons, the balance and the lesson-file lists. It plays
	/// nothing itself: user actions are raised through EventPlayer and EventPlayerBookmark, and
	/// the host tells it what to show through SetCommand, SetProperty, SetText, SetTooltip and
	/// SetControlImage.
	/// </summary>
	public class Player : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Which application hosts the player; read back as PropertyType.SystemTypeProperty.
		/// </summary>
		public enum MediaMode
		{
			Player,
			Student
		}

		private class Bookmark
		{
			public int Index;
			public long Position;
			public string Name;

			// The list shows the name, or the slot number when the bookmark has none.
			public override string ToString()
			{
				return string.IsNullOrEmpty(Name) ? (Index + 1).ToString() : Name;
			}
		}

		public LessonFilesControl lessonFiles;
		public BasicDisplayControl.CtrlDisplayBasic basicDisplay;
		public BalanceControl balance;
		private GraphDisplayControl.CtrlDisplayGraph graphDisplay;

		private Label labelCaption;
		private Label labelFileName;
		private Label labelFileLength;
		private ListBox listBookmarks;
		private Panel panelButtons;

		private ToggleButton buttonPlay;
		private ToggleButton buttonSpeak;
		private ToggleButton buttonRecord;
		private ToggleButton buttonRepeat;
		private ToggleButton buttonMarkToSpeak;
		private ButtonControl.Button buttonStop;
		private ButtonControl.Button buttonRecap;
		private ButtonControl.Button buttonBookmarkSet;
		private ButtonControl.Button buttonBookmarkClear;
		private ButtonControl.Button buttonBookmarkLeft;
		private ButtonControl.Button buttonBookmarkRight;
		private ButtonControl.Button buttonNewFile;
		private ButtonControl.Button buttonOpenFile;
		private ButtonControl.Button buttonSaveFile;
		private ButtonControl.Button buttonDisc;
		private ButtonControl.Button buttonPreviousTrack;
		private ButtonControl.Button buttonNextTrack;
		private ButtonControl.Button buttonMenu;
		private ButtonControl.Button buttonMode;

		private ContextMenuStrip menuMode;
		private ToolStripMenuItem menuAudioGraph;
		private ToolStripMenuItem menuInstructions;
		private ToolStripMenuItem menuSubtitles;
		private ToolStripMenuItem menuCDPlayer;
		private ToolStripMenuItem menuRecMode;
		private ToolStripMenuItem menuMicRec;
		private ToolStripMenuItem menuAuxRec;
		private ToolStripMenuItem menuWWWRec;
		private ToolStripMenuItem menuTTS;

		private IContainer components;
		private Dictionary<ControlType, Control> buttons = new Dictionary<ControlType, Control>();
		private Dictionary<ControlType, ToolStripMenuItem> menuItems = new Dictionary<ControlType, ToolStripMenuItem>();
		private SortedList<int, Bookmark> bookmarks = new SortedList<int, Bookmark>();
		private Dictionary<PropertyType, bool> flags = new Dictionary<PropertyType, bool>();
		private bool graphEnabled;
		private MediaMode mediaMode;

		public event MyEventHandler EventPlayer;
		public event BookmarkEventHandler EventPlayerBookmark;

		public Player()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A player that shows only the given buttons and lesson-file lists.
		/// </summary>
		public Player(ControlType[] buttonInfo, LFFileListDirectory[] lessonInfo) : this()
		{
			foreach (KeyValuePair<ControlType, Control> button in buttons)
				button.Value.Visible = Array.IndexOf(buttonInfo, button.Key) >= 0;
			if (Array.IndexOf(lessonInfo, LFFileListDirectory.SessionFiles) < 0)
				lessonFiles.SetCommand(LFCommandType.HideSessionFiles);
			if (Array.IndexOf(lessonInfo, LFFileListDirectory.HandoutFiles) < 0)
				lessonFiles.SetCommand(LFCommandType.HideHandoutFiles);
		}

		/// <summary>
		/// The buttons of the Primary edition: play, stop, speak, recap and the file buttons.
		/// </summary>
		public static ControlType[] GetPrimaryButtonInfo()
		{
			return new ControlType[] { ControlType.ButtonPlay, ControlType.ButtonStop, ControlType.ButtonSpeak, ControlType.ButtonRecap,
				ControlType.ButtonNewFile, ControlType.ButtonOpenFile, ControlType.ButtonSaveFile };
		}

		/// <summary>
		/// The lesson-file lists a player offers: my files, session files and handouts.
		/// </summary>
		public static LFFileListDirectory[] GetDefaultLessonInfo()
		{
			return new LFFileListDirectory[] { LFFileListDirectory.MyFiles, LFFileListDirectory.SessionFiles, LFFileListDirectory.HandoutFiles };
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Layout

		private void InitializeComponent()
		{
			this.components = new Container();
			this.SuspendLayout();

			labelCaption = addLabel("labelCaption", 0, 110);
			labelFileName = addLabel("labelFileName", 110, 180);
			labelFileLength = addLabel("labelFileLength", 290, 69);
			labelFileLength.TextAlign = ContentAlignment.MiddleRight;

			basicDisplay = new BasicDisplayControl.CtrlDisplayBasic();
			basicDisplay.Name = "basicDisplay";
			basicDisplay.Location = new Point(17, 16);
			basicDisplay.EventDisplayBasic += new BasicDisplayControl.DisplayBasicEventHandler(this.basicDisplay_EventDisplayBasic);
			this.Controls.Add(basicDisplay);

			graphDisplay = new GraphDisplayControl.CtrlDisplayGraph();
			graphDisplay.Name = "graphDisplay";
			graphDisplay.Location = new Point(17, 16);
			graphDisplay.Visible = false;
			graphDisplay.EventDisplayGraph += new GraphDisplayControl.DisplayGraphEventHandler(this.graphDisplay_EventDisplayGraph);
			this.Controls.Add(graphDisplay);

			listBookmarks = new ListBox();
			listBookmarks.Name = "listBookmarks";
			listBookmarks.IntegralHeight = false;
			listBookmarks.Location = new Point(17, 141);
			listBookmarks.Size = new Size(220, 30);
			listBookmarks.MouseUp += new MouseEventHandler(this.listBookmarks_MouseUp);
			this.Controls.Add(listBookmarks);
			buttonBookmarkSet = addButton(ControlType.BookmarkButtonSet, "buttonBookmarkSet", this, 242, 141);
			buttonBookmarkClear = addButton(ControlType.BookmarkButtonClear, "buttonBookmarkClear", this, 268, 141);
			buttonBookmarkLeft = addButton(ControlType.BookmarkButtonArrowLeft, "buttonBookmarkLeft", this, 294, 141);
			buttonBookmarkRight = addButton(ControlType.BookmarkButtonArrowRight, "buttonBookmarkRight", this, 320, 141);

			panelButtons = new Panel();
			panelButtons.Name = "panelButtons";
			panelButtons.Location = new Point(0, 173);
			panelButtons.Size = new Size(359, 46);
			panelButtons.BackColor = Color.Transparent;
			this.Controls.Add(panelButtons);
			buttonRecap = addButton(ControlType.ButtonRecap, "buttonRecap", panelButtons, 17, 2);
			buttonPlay = addToggle(ControlType.ButtonPlay, "buttonPlay", 45);
			buttonStop = addButton(ControlType.ButtonStop, "buttonStop", panelButtons, 73, 2);
			buttonSpeak = addToggle(ControlType.ButtonSpeak, "buttonSpeak", 101);
			buttonRecord = addToggle(ControlType.ButtonRecord, "buttonRecord", 129);
			buttonRepeat = addToggle(ControlType.ButtonRepeat, "buttonRepeat", 157);
			buttonMarkToSpeak = addToggle(ControlType.ButtonMarkToSpeak, "buttonMarkToSpeak", 185);
			buttonMode = addButton(ControlType.ButtonMode, "buttonMode", panelButtons, 213, 2);
			buttonNewFile = addButton(ControlType.ButtonNewFile, "buttonNewFile", panelButtons, 17, 24);
			buttonOpenFile = addButton(ControlType.ButtonOpenFile, "buttonOpenFile", panelButtons, 45, 24);
			buttonSaveFile = addButton(ControlType.ButtonSaveFile, "buttonSaveFile", panelButtons, 73, 24);
			buttonDisc = addButton(ControlType.ButtonDisc, "buttonDisc", panelButtons, 101, 24);
			buttonPreviousTrack = addButton(ControlType.ButtonPreviousTrack, "buttonPreviousTrack", panelButtons, 129, 24);
			buttonNextTrack = addButton(ControlType.ButtonNextTrack, "buttonNextTrack", panelButtons, 157, 24);
			buttonMenu = addButton(ControlType.ButtonMenu, "buttonMenu", panelButtons, 185, 24);
			// Track and disc-menu buttons appear with an audio CD or a video DVD.
			buttonPreviousTrack.Visible = buttonNextTrack.Visible = buttonMenu.Visible = false;

			balance = new BalanceControl();
			balance.Name = "balance";
			balance.Location = new Point(242, 13);
			balance.EventBalance += new MyEventHandler(this.balance_EventBalance);
			panelButtons.Controls.Add(balance);

			lessonFiles = new LessonFilesControl();
			lessonFiles.Name = "lessonFiles";
			lessonFiles.Location = new Point(0, 220);
			lessonFiles.EventLessonFiles += new MyLessonFilesEventHandler(this.lessonFiles_EventLessonFiles);
			this.Controls.Add(lessonFiles);

			menuMode = new ContextMenuStrip(this.components);
			menuMode.Name = "menuMode";
			menuAudioGraph = addMenuItem(ControlType.ModeAudioGraph, menuMode.Items, true);
			menuInstructions = addMenuItem(ControlType.ModeInstructions, menuMode.Items, true);
			menuSubtitles = addMenuItem(ControlType.ModeSubtitles, menuMode.Items, true);
			menuCDPlayer = addMenuItem(ControlType.ModeCDPlayer, menuMode.Items, false);
			menuRecMode = addMenuItem(ControlType.ModeRecMode, menuMode.Items, false);
			menuMicRec = addMenuItem(ControlType.ModeMicRec, menuRecMode.DropDownItems, false);
			menuAuxRec = addMenuItem(ControlType.ModeAuxRec, menuRecMode.DropDownItems, false);
			menuWWWRec = addMenuItem(ControlType.ModeWWWRec, menuRecMode.DropDownItems, false);
			menuTTS = addMenuItem(ControlType.ModeTTS, menuMode.Items, false);
			// Recording from the microphone is the starting mode, as in MyEventArgs.
			menuMicRec.Checked = true;

			this.Name = "Player";
			this.Size = new Size(359, 311);
			this.ResumeLayout(false);
		}

		private Label addLabel(string name, int x, int width)
		{
			Label label = new Label();
			label.Name = name;
			label.BackColor = Color.Transparent;
			label.Location = new Point(x, 0);
			label.Size = new Size(width, 16);
			this.Controls.Add(label);
			return label;
		}

		private ButtonControl.Button addButton(ControlType control, string name, Control parent, int x, int y)
		{
			ButtonControl.Button button = new ButtonControl.Button();
			button.Name = name;
			button.Tag = control;
			button.Location = new Point(x, y);
			button.Size = new Size(24, 20);
			button.EventButton += new ButtonControl.MyEventHandler(this.button_EventButton);
			parent.Controls.Add(button);
			buttons[control] = button;
			return button;
		}

		private ToggleButton addToggle(ControlType control, string name, int x)
		{
			ToggleButton button = new ToggleButton();
			button.Name = name;
			button.Tag = control;
			button.Location = new Point(x, 2);
			button.Size = new Size(24, 20);
			button.EventButton += new ButtonToggleControl.MyEventHandler(this.toggle_EventButton);
			panelButtons.Controls.Add(button);
			buttons[control] = button;
			return button;
		}

		private ToolStripMenuItem addMenuItem(ControlType control, ToolStripItemCollection parent, bool checkOnClick)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(control.ToString());
			item.Name = "menu" + control.ToString();
			item.Tag = control;
			item.CheckOnClick = checkOnClick;
			item.Click += new EventHandler(this.menuItem_Click);
			parent.Add(item);
			menuItems[control] = item;
			return item;
		}

		#endregion

		#region Properties

		public MediaMode CurrentMediaMode
		{
			get { return mediaMode; }
			set { mediaMode = value; }
		}

		/// <summary>
		/// The list the lesson-file area shows.
		/// </summary>
		public LFFileListDirectory ListType
		{
			get { return lessonFiles.ListType; }
		}

		/// <summary>
		/// Whether the audio graph can be chosen from the mode menu.
		/// </summary>
		public bool GraphEnabled
		{
			get { return graphEnabled; }
			set
			{
				graphEnabled = value;
				menuAudioGraph.Enabled = value;
			}
		}

		#endregion

		#region Commands from the host

		public void SetCommand(CommandType command)
		{
			switch (command)
			{
				case CommandType.Pause:
					// Playback is paused: the play button shows its up state.
					buttonPlay.State = ToggleButton.ToggleState.Up;
					break;
				case CommandType.Stop:
					// Student stops the file selection while a folder cannot be read.
					lessonFiles.SetCommand(LFCommandType.DisableFileArea);
					break;
				case CommandType.EnableTalk:
					buttonSpeak.Enabled = true;
					break;
				case CommandType.DisableTalk:
					buttonSpeak.Enabled = false;
					break;
				case CommandType.RecordFrontProgramTrack:
					// A file is open, so bookmarks can be set on it.
					buttonBookmarkSet.Enabled = true;
					break;
				case CommandType.UnloadProgram:
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.BothCurPos, BasicDisplayControl.DBControlProperty.ResetBothCurPos);
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.TabulatorLeft, BasicDisplayControl.DBControlProperty.ResetLeftTabulator);
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.TabulatorRight, BasicDisplayControl.DBControlProperty.ResetRightTabulator);
					break;
				case CommandType.AudioCDPlayModeOn:
					buttonPreviousTrack.Visible = buttonNextTrack.Visible = true;
					break;
				case CommandType.AudioCDPlayModeOff:
					buttonPreviousTrack.Visible = buttonNextTrack.Visible = false;
					break;
				case CommandType.VideoDvdPlayModeOn:
					buttonPreviousTrack.Visible = buttonNextTrack.Visible = buttonMenu.Visible = true;
					break;
				case CommandType.VideoDvdPlayModeOff:
					buttonPreviousTrack.Visible = buttonNextTrack.Visible = buttonMenu.Visible = false;
					break;
				case CommandType.LessonFilesClearFileArea:
				case CommandType.ListStart:
					lessonFiles.SetCommand(LFCommandType.ClearFileArea);
					break;
				case CommandType.LessonFilesRefresh:
				case CommandType.ListEnd:
					lessonFiles.SetCommand(LFCommandType.RefreshMyFiles);
					break;
				case CommandType.DeleteSelectedMyFile:
					lessonFiles.SetCommand(LFCommandType.DeleteSelectedMyFile);
					break;
				case CommandType.LessonFilesFileListBlinking:
				case CommandType.RefreshHandouts:
					lessonFiles.StartBlinking();
					break;
				case CommandType.LessonFilesDisableButton:
				case CommandType.ActiveFileStrings:
					lessonFiles.SetCommand(LFCommandType.DisableFileArea);
					break;
				case CommandType.LessonFilesEnableButton:
				case CommandType.ShowFileStrings:
					lessonFiles.SetCommand(LFCommandType.EnableFileArea);
					break;
				case CommandType.LessonFilesShowButton:
				case CommandType.ActiveCallFileListForm:
					lessonFiles.SetCommand(LFCommandType.ShowSessionFiles);
					break;
				case CommandType.LessonFilesHideButton:
				case CommandType.HideCallFileListForm:
				case CommandType.SessionFilesHide:
					lessonFiles.SetCommand(LFCommandType.HideSessionFiles);
					break;
				case CommandType.AddSessionFilesTabToFile:
					lessonFiles.SetCommand(LFCommandType.EnableSessionFiles);
					lessonFiles.SetCommand(LFCommandType.ShowSessionFiles);
					break;
				case CommandType.DisableSessionFilesTab:
					lessonFiles.SetCommand(LFCommandType.DisableSessionFiles);
					break;
				case CommandType.LocalFilesShow:
				case CommandType.OpenFilesDirectory:
					lessonFiles.ListType = LFFileListDirectory.MyFiles;
					break;
				// The player has no speed, view, speech or student-track piece for SetSpeed,
				// SwitchView, TextToSpeechStop, TextToSpeechVolumeChange and UnloadStudent.
			}
		}

		public void SetCommand(CommandType command, bool value)
		{
			switch (command)
			{
				case CommandType.Play:
				case CommandType.SetPlayButton:
				case CommandType.ActivePlay:
					buttonPlay.Enabled = value;
					break;
				case CommandType.SetStopButton:
				case CommandType.ActiveStop:
					buttonStop.Enabled = value;
					break;
				case CommandType.Speak:
				case CommandType.SetSpeakButton:
					buttonSpeak.Enabled = value;
					break;
				case CommandType.Record:
				case CommandType.ActiveRecord:
					buttonRecord.Enabled = value;
					break;
				case CommandType.Recap:
				case CommandType.SetRecapButton:
					buttonRecap.Enabled = value;
					break;
				case CommandType.SetRepeatButton:
				case CommandType.ActiveRepeat:
					buttonRepeat.Enabled = value;
					break;
				case CommandType.New:
				case CommandType.SetNewButton:
					buttonNewFile.Enabled = value;
					break;
				case CommandType.Open:
				case CommandType.SetOpenButton:
					buttonOpenFile.Enabled = value;
					break;
				case CommandType.Save:
				case CommandType.SetSaveButton:
					buttonSaveFile.Enabled = value;
					break;
				case CommandType.CdOpen:
				case CommandType.SetDiscButton:
					buttonDisc.Enabled = value;
					break;
				case CommandType.SeekEnabled:
					basicDisplay.SeekEnabled = value;
					break;
				case CommandType.LockVoiceInsert:
					buttonMarkToSpeak.Enabled = !value;
					break;
				case CommandType.ModeAudioGraphStatus:
				case CommandType.AudioGraphShowing:
					menuAudioGraph.Checked = value;
					break;
				case CommandType.ModeInstructionsStatus:
				case CommandType.FrmInstructionForm:
				case CommandType.InstructionsShow:
					menuInstructions.Checked = value;
					break;
				case CommandType.ModeSubtitlesStatus:
				case CommandType.FrmSubtitleForm:
					menuSubtitles.Checked = value;
					break;
				case CommandType.DisableSoundMenu:
					menuRecMode.Enabled = !value;
					break;
				case CommandType.Close:
					menuMode.Close();
					break;
				// AudioRecord, VideoRecord, Vocabtrainer, Whiteboard, Primary50DocumentMode,
				// SetDynamicWaveFormMode, SetPlayLoop, SetSeedButton, showAnnotationFile and the
				// SystemCommandEnabled_ commands name pieces this player does not hold.
			}
		}

		public void SetCommand(CommandType command, long value)
		{
			switch (command)
			{
				case CommandType.SetCurrentPosition:
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.BothCurPos, BasicDisplayControl.DBControlProperty.Position, value);
					break;
				case CommandType.SetCurrentPositionGraph:
					graphDisplay.SetControlProperty(GraphDisplayControl.DGControlProperty.CurrentPositionGraph, value);
					break;
				case CommandType.SetStartPosition:
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.TabulatorLeft, BasicDisplayControl.DBControlProperty.Position, value);
					break;
				case CommandType.SetEndPosition:
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.TabulatorRight, BasicDisplayControl.DBControlProperty.Position, value);
					break;
				case CommandType.SetBalanceValue:
					balance.SetValue(value);
					break;
				case CommandType.ClearBookmark:
					bookmarks.Remove((int)value);
					showBookmarks();
					break;
			}
		}

		public void SetCommand(CommandType command, string text)
		{
			switch (command)
			{
				case CommandType.CurrentTime:
				case CommandType.PositionValue:
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.CurrentTimeLabel, BasicDisplayControl.DBControlProperty.CurrentTime, text);
					break;
				case CommandType.AudioGraphCurrentPositionText:
					// The host's one position text while playing: both displays show it.
					graphDisplay.SetControlProperty(GraphDisplayControl.DGControlProperty.CurrentTime, text);
					basicDisplay.SetControlProperty(BasicDisplayControl.DBControlType.CurrentTimeLabel, BasicDisplayControl.DBControlProperty.CurrentTime, text);
					break;
				case CommandType.SetCaption:
					labelCaption.Text = text;
					break;
			}
		}

		/// <summary>
		/// SetBookmark (AddBookmark) puts a bookmark into slot index at position (milliseconds),
		/// replacing the slot's old one.
		/// </summary>
		public void SetCommand(CommandType command, int index, long position, string name)
		{
			if (command == CommandType.SetBookmark)
			{
				Bookmark bookmark = new Bookmark();
				bookmark.Index = index;
				bookmark.Position = position;
				bookmark.Name = name;
				bookmarks[index] = bookmark;
				showBookmarks();
			}
		}

		private void showBookmarks()
		{
			listBookmarks.BeginUpdate();
			listBookmarks.Items.Clear();
			foreach (Bookmark bookmark in bookmarks.Values)
				listBookmarks.Items.Add(bookmark);
			listBookmarks.EndUpdate();
		}

		public void SetProperty(PropertyType property, object value)
		{
			switch (property)
			{
				case PropertyType.TextActiveColor:
				case PropertyType.MaxFontColor:
					lessonFiles.SetProperty(LFPropertyType.ActiveTextColor, value);
					break;
				case PropertyType.TextInactiveColor:
				case PropertyType.MinFontColor:
					lessonFiles.SetProperty(LFPropertyType.InactiveTextColor, value);
					break;
				case PropertyType.BackgroundActiveColor:
					lessonFiles.SetProperty(LFPropertyType.ActiveBackgroundColor, value);
					break;
				case PropertyType.BackgroundInactiveColor:
					lessonFiles.SetProperty(LFPropertyType.InactiveBackgroundColor, value);
					break;
				case PropertyType.LessonFilesType:
					lessonFiles.ListType = (LFFileListDirectory)value;
					break;
				case PropertyType.LessonFilesFile:
					lessonFiles.AddFileArea((string)value);
					break;
				case PropertyType.GraphDataProgram:
					graphDisplay.SetControlProperty(GraphDisplayControl.DGControlProperty.GraphDataProgram, value);
					break;
				case PropertyType.GraphDataStudent:
					graphDisplay.SetControlProperty(GraphDisplayControl.DGControlProperty.GraphDataStudent, value);
					break;
				case PropertyType.TooltipBalance:
					balance.Tooltip = (string)value;
					break;
				case PropertyType.RecapEnable:
				case PropertyType.RecapVisible:
					buttonRecap.Visible = (bool)value;
					break;
				case PropertyType.SpeakVisible:
				case PropertyType.TalkEnabled:
					buttonSpeak.Visible = (bool)value;
					break;
				case PropertyType.BalanceVisible:
				case PropertyType.BalanceEnabled:
					balance.Visible = (bool)value;
					break;
				case PropertyType.SaveVisible:
				case PropertyType.SaveEnabled:
					buttonSaveFile.Visible = (bool)value;
					break;
				case PropertyType.BookmarksVisible:
				case PropertyType.ButtonNameBookmarkVisible:
					listBookmarks.Visible = buttonBookmarkSet.Visible = buttonBookmarkClear.Visible = (bool)value;
					buttonBookmarkLeft.Visible = buttonBookmarkRight.Visible = (bool)value;
					break;
				case PropertyType.MarkToSpeakVisible:
				case PropertyType.ModeMarkToSpeak:
					buttonMarkToSpeak.Visible = (bool)value;
					break;
				case PropertyType.ModeSubtitleVisible:
					menuSubtitles.Visible = (bool)value;
					break;
				case PropertyType.ModeTTSVisible:
				case PropertyType.ButtonSaveTTSVisible:
					menuTTS.Visible = (bool)value;
					break;
				case PropertyType.ModeRecSelectionVisible:
					menuRecMode.Visible = (bool)value;
					break;
				case PropertyType.ModeRecModeMicEnabled:
				case PropertyType.AudioDevicesStatus:
					menuMicRec.Enabled = (bool)value;
					break;
				case PropertyType.ModeRecModeAuxEnabled:
				case PropertyType.LineinStatus:
					menuAuxRec.Enabled = (bool)value;
					break;
				case PropertyType.ModeRecModeWWWEnabled:
				case PropertyType.LoopbackStatus:
					menuWWWRec.Enabled = (bool)value;
					break;
				// The PlayerControl properties press a button as the user would, so the host gets
				// the event it gets from a click; a button already in the wanted state stays.
				case PropertyType.ButtonPlayClick:
					if (buttonPlay.State == ToggleButton.ToggleState.Up)
						buttonPlay.PerformClick(false);
					break;
				case PropertyType.PlayerControlPausePlay:
					if (buttonPlay.State == ToggleButton.ToggleState.Down)
						buttonPlay.PerformClick(false);
					break;
				case PropertyType.ButtonSpeakClick:
					if (buttonSpeak.State == ToggleButton.ToggleState.Up)
						buttonSpeak.PerformClick(false);
					break;
				case PropertyType.PlayerControlStop:
					buttonStop.PerformClick(false);
					break;
				case PropertyType.MarkToSpeakActive:
				case PropertyType.PlayerControlVoiceInsert:
					if ((buttonMarkToSpeak.State == ToggleButton.ToggleState.Down) != (bool)value)
						buttonMarkToSpeak.PerformClick(false);
					break;
				case PropertyType.SpeechRecordToggle_Hooked:
					// Sets the speak button's state without raising an event.
					buttonSpeak.State = (bool)value ? ToggleButton.ToggleState.Down : ToggleButton.ToggleState.Up;
					break;
			}
			// Flags are kept for GetPropertyBool.
			if (value is bool)
				flags[property] = (bool)value;
		}

		public void SetProperty(DisplayType display)
		{
			bool graph = (display == DisplayType.AudioGraph);
			graphDisplay.Visible = graph;
			basicDisplay.Visible = !graph;
		}

		public void SetText(ControlType control, string text)
		{
			switch (control)
			{
				case ControlType.LessonFilesMyFilesText:
					lessonFiles.SetProperty(LFControlType.MyFilesText, text);
					return;
				case ControlType.LessonFilesSessionFilesText:
					lessonFiles.SetProperty(LFControlType.SessionFilesText, text);
					return;
				case ControlType.LessonFilesHandoutText:
					lessonFiles.SetProperty(LFControlType.HandoutFilesText, text);
					return;
				case ControlType.LessonFilesMyFilesTooltip:
					lessonFiles.SetProperty(LFControlType.MyFilesTooltip, text);
					return;
				case ControlType.LessonFilesSessionFilesTooltip:
					lessonFiles.SetProperty(LFControlType.SessionFilesTooltip, text);
					return;
				case ControlType.LessonFilesHandoutTooltip:
					lessonFiles.SetProperty(LFControlType.HandoutFilesTooltip, text);
					return;
				case ControlType.LessonFilesHandoutReplaceFile:
					lessonFiles.SetProperty(LFControlType.HandoutFilesReplaceFile, text);
					return;
				case ControlType.LessonFilesHandoutSaveAs:
					lessonFiles.SetProperty(LFControlType.HandoutFilesSaveAs, text);
					return;
				case ControlType.LessonFilesSaveFailed:
					lessonFiles.SetProperty(LFControlType.HandoutFileSaveFailed, text);
					return;
				case ControlType.LessonFilesHandoutSaveDescription:
					lessonFiles.SetProperty(LFControlType.LessonFilesHandoutSaveDescription, text);
					return;
				case ControlType.CurrentFileName:
					labelFileName.Text = text;
					return;
				case ControlType.CurrentFileLength:
					labelFileLength.Text = text;
					return;
				case ControlType.ButtonNewFile:
				case ControlType.ButtonOpenFile:
				case ControlType.ButtonSaveFile:
				case ControlType.ButtonDisc:
					// The file buttons are icons; their text is the tooltip the host picks for
					// the enabled or disabled button.
					((ButtonControl.Button)buttons[control]).SetTooltip(text, text);
					return;
			}
			ToolStripMenuItem item;
			Control button;
			if (menuItems.TryGetValue(control, out item))
				item.Text = text;
			else if (buttons.TryGetValue(control, out button))
			{
				if (button is ToggleButton)
					((ToggleButton)button).ButtonText = text;
				else
					((ButtonControl.Button)button).ButtonText = text;
			}
		}

		/// <summary>
		/// Tooltips for the normal, the down and the disabled state; a plain button has no down
		/// state.
		/// </summary>
		public void SetTooltip(ControlType control, string normal, string down, string disabled)
		{
			BasicDisplayControl.DBControlType part = displayPart(control);
			if (part != BasicDisplayControl.DBControlType.None)
			{
				basicDisplay.SetControlProperty(part, BasicDisplayControl.DBControlProperty.Tooltip, normal);
				return;
			}
			Control button;
			if (!buttons.TryGetValue(control, out button))
				return;
			if (button is ToggleButton)
				((ToggleButton)button).SetTooltipText(normal, down, disabled);
			else
				((ButtonControl.Button)button).SetTooltip(normal, disabled);
		}

		private static BasicDisplayControl.DBControlType displayPart(ControlType control)
		{
			switch (control)
			{
				case ControlType.DisplaySliderTabulatorLeft:
					return BasicDisplayControl.DBControlType.TabulatorLeft;
				case ControlType.DisplaySliderTabulatorRight:
					return BasicDisplayControl.DBControlType.TabulatorRight;
				case ControlType.DisplaySliderCurrentPositionUpper:
					return BasicDisplayControl.DBControlType.CurPosUpper;
				case ControlType.DisplaySliderCurrentPositionLower:
					return BasicDisplayControl.DBControlType.CurPosLower;
				case ControlType.LabelCurrentTime:
					return BasicDisplayControl.DBControlType.CurrentTimeLabel;
			}
			return BasicDisplayControl.DBControlType.None;
		}

		/// <summary>
		/// Images in button order: the four of the up state (normal, over, down, disabled), then
		/// the four of the down state, which only toggle buttons use. The display markers, the
		/// balance and the lesson-file tabs take the first four.
		/// </summary>
		public void SetControlImage(ControlType control, Image image1, Image image2, Image image3, Image image4,
			Image image5, Image image6, Image image7, Image image8)
		{
			BasicDisplayControl.DBControlType part = displayPart(control);
			if (part != BasicDisplayControl.DBControlType.None)
			{
				basicDisplay.SetControlImage(part, image1, image2, image3, image4);
				return;
			}
			switch (control)
			{
				case ControlType.DisplayDefaultBG:
					basicDisplay.SetControlImage(BasicDisplayControl.DBControlType.BackgroundImage, image1, image2, image3, image4);
					return;
				case ControlType.DisplayGraphBG:
					graphDisplay.SetControlProperty(GraphDisplayControl.DGControlProperty.BackgroundImage, (object)image1);
					return;
				case ControlType.BackgroundBalance:
				case ControlType.SliderBalance:
					balance.SetControlImage(control, image1, image2, image3, image4);
					return;
				case ControlType.LessonFilesMyFilesImage:
					lessonFiles.SetProperty(LFControlType.MyFilesImages, image1, image2, image3, image4);
					return;
				case ControlType.LessonFilesSessionFilesImage:
					lessonFiles.SetProperty(LFControlType.SessionFilesImages, image1, image2, image3, image4);
					return;
				case ControlType.LessonFilesHandoutImage:
					lessonFiles.SetProperty(LFControlType.HandoutFilesImages, image1, image2, image3, image4);
					return;
			}
			Control button;
			if (!buttons.TryGetValue(control, out button))
				return;
			if (button is ToggleButton)
				((ToggleButton)button).SetButtonImage(new Image[] { image1, image2, image3, image4, image5, image6, image7, image8 });
			else
				((ButtonControl.Button)button).SetImages(new Image[] { image1, image2, image3, image4 });
		}

		/// <summary>
		/// noFocusImage replaces the normal image of a toggle button's up state.
		/// </summary>
		public void SetControlImage(ControlType control, PropertyType property, Image image)
		{
			Control button;
			if (property == PropertyType.noFocusImage && buttons.TryGetValue(control, out button) && button is ToggleButton)
				((ToggleButton)button).SetButtonImage(ToggleButton.ImageStatusType.UpEnable, image);
		}

		public void SetButtonBackground(Image image)
		{
			panelButtons.BackgroundImage = image;
		}

		public void SetMainBackground(Image image)
		{
			this.BackgroundImage = image;
		}

		public void Show(Point location)
		{
			this.Location = location;
			this.Show();
			this.BringToFront();
		}

		#endregion

		#region Queries from the host

		/// <summary>
		/// Enabled state of a button, a mode-menu item or a lesson-file tab; any other control
		/// reports true.
		/// </summary>
		public bool GetControlStatus(ControlType control)
		{
			switch (control)
			{
				case ControlType.LessonFilesMyFilesButton:
					return lessonFiles.GetControlStatus(LFControlType.ButtonMyFiles);
				case ControlType.LessonFilesSessionFilesButton:
					return lessonFiles.GetControlStatus(LFControlType.ButtonSessionFiles);
				case ControlType.LessonFilesHandoutButton:
					return lessonFiles.GetControlStatus(LFControlType.ButtonHandoutFiles);
			}
			Control button;
			ToolStripMenuItem item;
			if (buttons.TryGetValue(control, out button))
				return button.Enabled;
			if (menuItems.TryGetValue(control, out item))
				return item.Enabled;
			return true;
		}

		public long GetPropertyLong(PropertyType property)
		{
			switch (property)
			{
				case PropertyType.DisplayWidth:
					return BasicDisplayControl.CtrlDisplayBasic.GetControlProperty(BasicDisplayControl.DBControlType.Display, BasicDisplayControl.DBControlProperty.Width);
				case PropertyType.SystemTypeProperty:
					return (long)mediaMode;
			}
			return 0;
		}

		/// <summary>
		/// BookmarkValue (BookmarkPosition) gives the position of the bookmark in slot index, 0 for
		/// an empty slot.
		/// </summary>
		public long GetPropertyLong(PropertyType property, int index)
		{
			Bookmark bookmark;
			if (property == PropertyType.BookmarkValue && bookmarks.TryGetValue(index, out bookmark))
				return bookmark.Position;
			return 0;
		}

		public string GetPropertyString(PropertyType property)
		{
			if (property == PropertyType.LessonFilesSelectedFile)
				return lessonFiles.SelectedFile;
			return null;
		}

		/// <summary>
		/// BookmarkName (CurrentBookmarkTitle) gives the name of the bookmark in slot index, null
		/// for an empty slot.
		/// </summary>
		public string GetPropertyString(PropertyType property, int index)
		{
			Bookmark bookmark;
			if (property == PropertyType.BookmarkName && bookmarks.TryGetValue(index, out bookmark))
				return bookmark.Name;
			return null;
		}

		/// <summary>
		/// The last value a bool property was set to, false before that.
		/// </summary>
		public bool GetPropertyBool(PropertyType property)
		{
			bool value;
			return flags.TryGetValue(property, out value) && value;
		}

		#endregion

		#region Events to the host

		protected virtual void OnMyEvent(MyEventArgs e)
		{
			if (EventPlayer != null)
				EventPlayer(this, e);
		}

		protected virtual void OnMyBookmarkEvent(MyBookmarkEventArgs e)
		{
			if (EventPlayerBookmark != null)
				EventPlayerBookmark(this, e);
		}

		private void raise(EventTypePlayer type, ControlType control, long parameter)
		{
			OnMyEvent(new MyEventArgs(type, control, parameter));
		}

		private void button_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			if (e.Event != ButtonControl.EventTypeButton.Clicked)
				return;
			ControlType control = (ControlType)((Control)sender).Tag;
			switch (control)
			{
				case ControlType.ButtonMode:
					menuMode.Show(buttonMode, new Point(0, buttonMode.Height));
					break;
				case ControlType.BookmarkButtonSet:
					// The new bookmark takes the first free slot.
					int slot = 0;
					while (bookmarks.ContainsKey(slot))
						slot++;
					OnMyBookmarkEvent(bookmarkArgs(EventTypeBookmark.SetBookmark, slot, slot, 0));
					break;
				case ControlType.BookmarkButtonClear:
					Bookmark selected = listBookmarks.SelectedItem as Bookmark;
					if (selected != null)
						OnMyBookmarkEvent(bookmarkArgs(EventTypeBookmark.RemoveBookmark, listBookmarks.SelectedIndex, selected.Index, selected.Position));
					break;
				case ControlType.BookmarkButtonArrowLeft:
					selectBookmark(listBookmarks.SelectedIndex - 1, false);
					break;
				case ControlType.BookmarkButtonArrowRight:
					selectBookmark(listBookmarks.SelectedIndex + 1, false);
					break;
				case ControlType.ButtonStop:
					// Whatever was running has stopped: the running buttons show their up state.
					buttonPlay.State = buttonSpeak.State = buttonRecord.State = ToggleButton.ToggleState.Up;
					raise(EventTypePlayer.Clicked, control, 0L);
					break;
				default:
					raise(EventTypePlayer.Clicked, control, 0L);
					break;
			}
		}

		/// <summary>
		/// Play, speak and record start when their button goes down and pause when it comes up;
		/// speak starts as mark-to-speak while that button is down. Repeat and mark-to-speak pass
		/// on the toggle's event.
		/// </summary>
		private void toggle_EventButton(object sender, ButtonToggleControl.MyEventArgs e)
		{
			ControlType control = (ControlType)((Control)sender).Tag;
			bool down = (e.Event == ButtonToggleControl.EventTypeButton.UpClicked);
			switch (control)
			{
				case ControlType.ButtonPlay:
					control = down ? ControlType.ButtonPlay : ControlType.ButtonPausePlay;
					break;
				case ControlType.ButtonSpeak:
					if (!down)
						control = ControlType.ButtonPauseSpeak;
					else if (buttonMarkToSpeak.State == ToggleButton.ToggleState.Down)
						control = ControlType.ButtonSpeakMarkToSpeak;
					break;
				case ControlType.ButtonRecord:
					control = down ? ControlType.ButtonRecord : ControlType.RecordPauseBtn;
					break;
			}
			OnMyEvent(new MyEventArgs(EventTypePlayer.Clicked, control, e.Event));
		}

		private MyBookmarkEventArgs bookmarkArgs(EventTypeBookmark type, int visibleIndex, int index, long position)
		{
			MyBookmarkEventArgs args = new MyBookmarkEventArgs(type, visibleIndex, index, position);
			args.Control = ControlType.BookmarkMark;
			return args;
		}

		/// <summary>
		/// Selects the bookmark at a list row and raises Clicked (Select) with its position, or
		/// NameBookmark when Alt is held.
		/// </summary>
		private void selectBookmark(int row, bool alt)
		{
			if (row < 0 || row >= listBookmarks.Items.Count)
				return;
			listBookmarks.SelectedIndex = row;
			Bookmark bookmark = (Bookmark)listBookmarks.Items[row];
			OnMyBookmarkEvent(bookmarkArgs(alt ? EventTypeBookmark.NameBookmark : EventTypeBookmark.Clicked, row, bookmark.Index, bookmark.Position));
		}

		private void listBookmarks_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				selectBookmark(listBookmarks.IndexFromPoint(e.Location), (Control.ModifierKeys & Keys.Alt) == Keys.Alt);
		}

		/// <summary>
		/// The mode menu's features report the checked state of all of them; a recording mode is
		/// chosen alone.
		/// </summary>
		private void menuItem_Click(object sender, EventArgs e)
		{
			ControlType control = (ControlType)((ToolStripMenuItem)sender).Tag;
			switch (control)
			{
				case ControlType.ModeMicRec:
				case ControlType.ModeAuxRec:
				case ControlType.ModeWWWRec:
					menuMicRec.Checked = (control == ControlType.ModeMicRec);
					menuAuxRec.Checked = (control == ControlType.ModeAuxRec);
					menuWWWRec.Checked = (control == ControlType.ModeWWWRec);
					break;
				case ControlType.ModeRecMode:
					// Opens the recording-mode submenu only.
					return;
			}
			MyEventArgs args = new MyEventArgs(EventTypePlayer.Clicked, control, 0L);
			args.AudioGraphEnabled = menuAudioGraph.Checked;
			args.InstructionsEnabled = menuInstructions.Checked;
			args.SubtitlesEnabled = menuSubtitles.Checked;
			args.MicRecEnabled = menuMicRec.Checked;
			args.AuxRecEnabled = menuAuxRec.Checked;
			args.WWWRecEnabled = menuWWWRec.Checked;
			OnMyEvent(args);
		}

		/// <summary>
		/// A position marker reports a seek as FromToStart, FromToCursor and FromToEnd, the upper
		/// (program) marker as CurrentPositionSlider, the lower (student) one as SeekSlider. While
		/// a marker moves, PositionValue carries the position for the time label.
		/// </summary>
		private void basicDisplay_EventDisplayBasic(object sender, BasicDisplayControl.MyEventArgs e)
		{
			ControlType slider = (e.Control == BasicDisplayControl.DBControlType.CurPosLower) ? ControlType.SeekSlider : ControlType.CurrentPositionSlider;
			switch (e.Event)
			{
				case BasicDisplayControl.EventTypeDisplayBasic.SeekStart:
					raise(EventTypePlayer.FromToStart, slider, e.Parameter);
					break;
				case BasicDisplayControl.EventTypeDisplayBasic.CurrentPositionMoving:
					raise(EventTypePlayer.FromToCursor, ControlType.PositionValue, e.Parameter);
					break;
				case BasicDisplayControl.EventTypeDisplayBasic.NewPosition:
					raise(EventTypePlayer.FromToCursor, slider, e.Parameter);
					raise(EventTypePlayer.FromToEnd, slider, e.Parameter);
					break;
				case BasicDisplayControl.EventTypeDisplayBasic.LeftTabMoved:
					raise(EventTypePlayer.FromToCursor, ControlType.DisplaySliderTabulatorLeft, e.Parameter);
					break;
				case BasicDisplayControl.EventTypeDisplayBasic.RightTabMoved:
					raise(EventTypePlayer.FromToCursor, ControlType.DisplaySliderTabulatorRight, e.Parameter);
					break;
				case BasicDisplayControl.EventTypeDisplayBasic.CurrentPositionUpperRightMouseUp:
				case BasicDisplayControl.EventTypeDisplayBasic.CurrentPositionLowerRightMouseUp:
					raise(EventTypePlayer.RightClicked, slider, e.Parameter);
					break;
			}
		}

		/// <summary>
		/// A click on the audio graph gives a position in milliseconds.
		/// </summary>
		private void graphDisplay_EventDisplayGraph(object sender, GraphDisplayControl.MyEventArgs e)
		{
			if (e.Event == GraphDisplayControl.EventTypeDisplayGraph.NewPosition)
				raise(EventTypePlayer.FromToCursor, ControlType.RecentPointValue, e.Parameter);
		}

		private void balance_EventBalance(object sender, MyEventArgs e)
		{
			OnMyEvent(e);
		}

		/// <summary>
		/// Choosing a list raises ItemSelected of its tab (the host then switches the list); the
		/// file list's own actions are raised for LessonFilesFilesArea.
		/// </summary>
		private void lessonFiles_EventLessonFiles(object sender, LessonFilesEventArgs e)
		{
			switch (e.Event)
			{
				case EventTypeLessonFile.MyFiles:
					raise(EventTypePlayer.ItemSelected, ControlType.LessonFilesMyFilesButton, 0L);
					break;
				case EventTypeLessonFile.SessionFiles:
					raise(EventTypePlayer.ItemSelected, ControlType.LessonFilesSessionFilesButton, 0L);
					break;
				case EventTypeLessonFile.HandoutFiles:
					raise(EventTypePlayer.ItemSelected, ControlType.LessonFilesHandoutButton, 0L);
					break;
				case EventTypeLessonFile.FileListDoubleClicked:
				case EventTypeLessonFile.FileListEnterPressed:
					raise(EventTypePlayer.FileSelectedToOpen, ControlType.LessonFilesFilesArea, 0L);
					break;
				case EventTypeLessonFile.FileDelete:
					raise(EventTypePlayer.FileDelete, ControlType.LessonFilesFilesArea, 0L);
					break;
				case EventTypeLessonFile.FileCopy:
					OnMyEvent(new MyEventArgs(EventTypePlayer.FileCopy, ControlType.LessonFilesFilesArea, e.FileNames));
					break;
				case EventTypeLessonFile.HandoutCreateShare:
					OnMyEvent(new MyEventArgs(EventTypePlayer.CreateShare, ControlType.LessonFilesFilesArea, e.FileNames));
					break;
				case EventTypeLessonFile.HandoutRequestFile:
					OnMyEvent(new MyEventArgs(EventTypePlayer.RequestFileFromShare, ControlType.LessonFilesFilesArea, e.FileNames));
					break;
			}
		}

		#endregion
	}
}

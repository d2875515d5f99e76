/*
 * Presents a dialog for editing text-to-speech settings and the text to be spoken, and for
 * previewing that text aloud. The Load handler copies a shared TTSSetting object into the
 * controls. Check Speech plays the text through a TextToSpeech instance held in _tts, which also
 * marks that playback is running. OK writes the controls back into the same settings object,
 * raises eSettingsChanged and then eSpeechGenerationRequest with the text, and closes the form.
 * CultureChanged sets the localized texts and then lays out the slider captions, which depend on
 * the new label widths.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
namespace TTSSettings
{
	/// <summary>
	/// A fixed dialog that starts collapsed to the text area and voice row; the button built as
	/// ApplyButton expands it to show the rate, option and pause controls.
	/// </summary>
	[DesignerGenerated()]
	public class frmTTSSettings : System.Windows.Forms.Form
	{
		
		
		// event delegate declarations
		public event eSpeechGenerationRequestEventHandler eSpeechGenerationRequest;
		/// <summary>
		/// Handlers receive the current text box contents when OK is clicked.
		/// </summary>
		public delegate void eSpeechGenerationRequestEventHandler(string text);
		public event eSettingsChangedEventHandler eSettingsChanged;
		/// <summary>
		/// The settings are passed by ref, so a handler may replace the object; the form keeps
		/// whatever the handler leaves in _settings.
		/// </summary>
		public delegate void eSettingsChangedEventHandler(ref Pridelio.Speech.TTSSetting settings);
		
		// Default constructor requiring Settings
		public frmTTSSettings(ref Pridelio.Speech.TTSSetting settings, bool mffOptionsEnabled, string fileOpenPath) : this()
		{
			// Stored for the Load handler, which unchecks and disables the bookmark and subtitle
			// options when this is false.
			_mffOptionsEnabled = mffOptionsEnabled;
			_fileOpenPath = fileOpenPath;
			// A null argument gets a fresh TTSSetting that is written back through the ref
			// parameter, so the caller and the form share one object either way.
			if (settings != null)
			{
				_settings = settings;
			}
			else
			{
				settings = new Pridelio.Speech.TTSSetting();
				_settings = settings;
			}
		}
		
		/// <summary>
		/// The settings constructor chains here. Load and FormClosing are wired before the controls
		/// are built, and _settings stays null if only this constructor is used, so Load would fail
		/// on its first use of _settings.
		/// </summary>
		public frmTTSSettings()
		{
			Load += new System.EventHandler(frmTTSSettings_Load);
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmTTSSettings_FormClosing);
			InitializeComponent();
		}
		
		// Invoke this event when frmTTSSetting generates a speech request.
		
		// Invoke this event when speech settings are changed.
		
		// Private speech objects
		private Pridelio.Speech.TextToSpeech _tts;
		/// <summary>
		/// Read by the Load handler and written by saveSettings; the same object the caller passed
		/// in.
		/// </summary>
		private Pridelio.Speech.TTSSetting _settings;
		
		// Added to disable MFF related Options
		private bool _mffOptionsEnabled;
		/// <summary>
		/// Used as the starting folder of the import dialog.
		/// </summary>
		private string _fileOpenPath;
		
		// Localization variables
		private StudentLocalization.Localization _loc = new StudentLocalization.Localization();
		
		// Designer components
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button ImportButton;
		private System.Windows.Forms.Button PasteButton;
		private System.Windows.Forms.Button PlayButton;
		private System.Windows.Forms.Label VoiceLabel;
		private System.Windows.Forms.ComboBox VoiceComboBox;
		private System.Windows.Forms.Label RateLabel;
		private System.Windows.Forms.TrackBar RateTrackBar;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.CheckBox BookmarksCheckBox;
		private System.Windows.Forms.CheckBox SubtitlesCheckBox;
		private System.Windows.Forms.Button ApplyButton;
		private System.Windows.Forms.RichTextBox TextBox;
		private System.Windows.Forms.ContextMenuStrip TextContextMenu;
		private System.Windows.Forms.ToolStripMenuItem PasteMenuItem;
		/// <summary>
		/// The new modifier hides Form.CancelButton, so inside this class the name refers to this
		/// button and not to the form's Escape-key button property.
		/// </summary>
		private new System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.CheckBox BeepCheckBox;
		private System.Windows.Forms.CheckBox SilenceCheckBox;
		/// <summary>
		/// Range 100 to 500 with a starting value of 150, set in InitializeComponent; its value is
		/// shown as a percentage beside the Speak checkbox.
		/// </summary>
		private System.Windows.Forms.TrackBar SilenceTrackBar;
		private System.Windows.Forms.Label RateTitleLabel;
		private System.Windows.Forms.Label RateMaxLabel;
		private System.Windows.Forms.Panel RateMarkerPanel;
		private System.Windows.Forms.Label RateMarkerLabel;
		private System.Windows.Forms.Panel SilenceMarkerPanel;
		private System.Windows.Forms.Label SilenceMaxLabel;
		private System.Windows.Forms.Label SilenceMinLabel;
		private System.Windows.Forms.Label SilenceMarkerLabel;
		
		// Form.Load event handler
		private void frmTTSSettings_Load(object sender, System.EventArgs e)
		{
			// Dark theme colors: the form background and one light gray that all the labels,
			// checkboxes and marker panels copy from RateLabel.
			BackColor = System.Drawing.Color.FromArgb(35, 39, 43);
			RateLabel.ForeColor = Color.FromArgb(204, 204, 204);
			VoiceLabel.ForeColor = RateLabel.ForeColor;
			BookmarksCheckBox.ForeColor = RateLabel.ForeColor;
			SubtitlesCheckBox.ForeColor = RateLabel.ForeColor;
			BeepCheckBox.ForeColor = RateLabel.ForeColor;
			SilenceCheckBox.ForeColor = RateLabel.ForeColor;
			RateMarkerPanel.BackColor = RateLabel.ForeColor;
			RateMaxLabel.ForeColor = RateLabel.ForeColor;
			RateTitleLabel.ForeColor = RateLabel.ForeColor;
			RateMarkerLabel.ForeColor = RateLabel.ForeColor;
			// The markers are drawn as narrow vertical bars; the designer width of 1 is widened to
			// 2.
			RateMarkerPanel.Width = 2;
			SilenceMarkerPanel.BackColor = RateLabel.ForeColor;
			SilenceMarkerLabel.ForeColor = RateLabel.ForeColor;
			SilenceMaxLabel.ForeColor = RateLabel.ForeColor;
			SilenceMinLabel.ForeColor = RateLabel.ForeColor;
			SilenceMarkerPanel.Width = 2;
			// Starts collapsed, with the bottom edge 35 pixels below ApplyButton. With the
			// designer values that is 260 + 23 + 35 = 318. OK and Close are moved up to the
			// ApplyButton row so they stay visible.
			this.Height = (ApplyButton.Location.Y + ApplyButton.Height) + 35;
			OkButton.Location = new Point(OkButton.Location.X, ApplyButton.Location.Y);
			CancelButton.Location = new Point(CancelButton.Location.X, ApplyButton.Location.Y);
			// Set up voice combo box
			DataTable dt = new DataTable();
			// Column 0 holds the voice name, shown, and column 1 the id, the selected value.
			dt.Columns.Add("Name", typeof(string));
			// Each row holds one voice, with the display name in the Name column and the id in the
			// Id column.
			dt.Columns.Add("Id", typeof(string));
			// Voices are queried here and again by PlayButton_Click, which looks the selection up
			// by id in a fresh list.
			Pridelio.Speech.Voice[] voices = new Pridelio.Speech.DefaultVoiceProvider().GetAvailableVoices();
			
			// a - get available voices and put them in combobox
			foreach (Pridelio.Speech.Voice v in voices)
				dt.Rows.Add(new object[] {v.Name, v.Id});
			// DataSource is bound first, then the display and value columns are named;
			// SelectedValue works only after ValueMember is set.
			VoiceComboBox.DataSource = dt;
			VoiceComboBox.DisplayMember = "Name";
			VoiceComboBox.ValueMember = "Id";
			
			// b - Select last used voice
			if (_settings.Voice != null)
				VoiceComboBox.SelectedValue = _settings.Voice;
			
			// c - Make it visible so that the screen gets formed right away
			VoiceComboBox.Visible = true;
			
			// 1 - Playback rate
			RateTrackBar.Value = _settings.PlaybackRate;
			
			// 2 - Silence factor
			SilenceTrackBar.Value = _settings.SilenceFactor;
			
			// 3 - Beep
			BeepCheckBox.Enabled = true;
			
			// 4 - Speak
			SilenceCheckBox.Enabled = true;
			
			// c - Checks for Speech settings
			BeepCheckBox.Checked = _settings.Beep;
			// Setting Checked raises SilenceCheckBox_CheckedChanged when the value changes, which
			// also sets the trackbar's enabled state and caption; the lines below repeat that
			// work.
			SilenceCheckBox.Checked = _settings.Silence;
			
			// d - Silence factor settings
			if (SilenceCheckBox.Checked)
				SilenceTrackBar.Enabled = true;
			else
				SilenceTrackBar.Enabled = false;
			
			// f - Checks trackbar properties
			SilenceTrackBar.SmallChange = 5;
			// These override the designer's LargeChange of 10. SmallChange 5 is also the step that
			// SilenceTrackBar_ValueChanged snaps to.
			SilenceTrackBar.LargeChange = 20;
			SilenceTrackBar.TickFrequency = 20;
			
			// Set Label
			if (SilenceCheckBox.Checked)
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak") + ": " + Conversions.ToString(SilenceTrackBar.Value) + "%";
			else
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak");
			
			// MFF related options are only available when enabled
			if (_mffOptionsEnabled)
			{
				// Stored bookmark and subtitle choices are shown only when the MFF options are
				// enabled.
				BookmarksCheckBox.Enabled = true;
				SubtitlesCheckBox.Enabled = true;
				BookmarksCheckBox.Checked = _settings.Bookmarks;
				SubtitlesCheckBox.Checked = _settings.Subtitles;
			}
			else
			{
				// Unchecked as well as disabled, so saveSettings writes false for both when the
				// options are off.
				BookmarksCheckBox.Enabled = false;
				SubtitlesCheckBox.Enabled = false;
				BookmarksCheckBox.Checked = false;
				SubtitlesCheckBox.Checked = false;
			}
			
			TextBox.Text = _settings.Text;
		}
		
		// Localization method
		private void frmTTSSettings_Localization()
		{
			// Each position is computed from the control placed just before it, so the order of
			// these lines matters. The rate caption comes first, then the trackbar to its right,
			// the marker and its label, and the max label past the trackbar's right end.
			RateTitleLabel.Location = new Point(RateLabel.Left + 20, RateTitleLabel.Top);
            RateTrackBar.Location = new Point(RateTitleLabel.Left + RateTitleLabel.Width + 5, RateTrackBar.Top);
            // The marker sits 8/20 of the trackbar width from its left edge. At the designer width
            // of 280 that is 280 / 20.0 * 8 = 112 pixels in.
            RateMarkerPanel.Location = new Point((int)Math.Round(RateTrackBar.Left + RateTrackBar.Width / 20.0 * 8), RateTrackBar.Top);
            // The label is centered over the marker by shifting it left by half its own width, and
            // it sits just above the marker.
            RateMarkerLabel.Location = new Point((int)Math.Round(RateMarkerPanel.Left - RateMarkerLabel.Width / 2.0), RateMarkerPanel.Top - RateMarkerLabel.Height);
            RateMaxLabel.Location = new Point(RateTrackBar.Left + RateTrackBar.Width + 5, RateMaxLabel.Top);
            // The pause trackbar takes the rate trackbar's left edge, so both sliders line up, and
            // its top is one trackbar height below the Speak checkbox's top.
            SilenceTrackBar.Location = new Point(RateTrackBar.Left, SilenceCheckBox.Top + SilenceTrackBar.Height);
            SilenceMinLabel.Location = new Point(RateTrackBar.Left - SilenceMinLabel.Width - 5, SilenceTrackBar.Top);
            SilenceMaxLabel.Location = new Point(RateTrackBar.Right + 5, SilenceTrackBar.Top);
            // The pause marker sits 62/400 of the trackbar width in. At the designer width of 283
            // that is 283 / 400.0 * 62 = 43.865, rounded to 44 pixels.
            SilenceMarkerPanel.Location = new Point(SilenceTrackBar.Left + (int)Math.Round(SilenceTrackBar.Width / 400.0 * 62), SilenceTrackBar.Top);
            SilenceMarkerLabel.Location = new Point(SilenceMarkerPanel.Left - (int)Math.Round(SilenceMarkerLabel.Width / 2.0), SilenceMarkerPanel.Top - SilenceMarkerLabel.Height);
		}
		
		// Public function for localization
		public void CultureChanged(string culture)
		{
			// The resource source is initialized and the culture set before any GetString call, so
			// every lookup below uses the new culture. Each lookup passes an English fallback as
			// its second argument.
			_loc.Init("Text", Application.StartupPath);
			_loc.Culture = culture;
			this.Text = _loc.GetString("lblTtsSettings", "TTS Settings");
			
            ImportButton.Text = _loc.GetString("btnImport", "Import");
			PasteButton.Text = _loc.GetString("lblPaste", "Paste");
            OkButton.Text = _loc.GetString("uniOK", "and start playing this file.");
            CancelButton.Text = _loc.GetString("btnClose", "Close");
            PlayButton.Text = _loc.GetString("btnCheckSpeech", "Check Speech");
			ApplyButton.Text = _loc.GetString("btnEditFile", "Edit File");
            RateLabel.Text = _loc.GetString("lblSpeechRate", "Speech rate");
			VoiceLabel.Text = _loc.GetString("uniSpeechVoice", "Speech Voice");
            BookmarksCheckBox.Text = _loc.GetString("lblGenerateAllContent", "Generate all content") + ": " + _loc.GetString("lblSynchronizedPictures", "Synchronized Pictures");
            SubtitlesCheckBox.Text = _loc.GetString("lblGenerateSubtitle", "Generate CC") + ": " + _loc.GetString("lblSynchronizedPictures", "Synchronized Pictures");
			// ImportButton auto-sizes to its localized text, so PasteButton is moved to stay 5
			// pixels to its right.
			PasteButton.Location = new Point(ImportButton.Location.X + ImportButton.Width + 5, PasteButton.Location.Y);
			PasteMenuItem.Text = _loc.GetString("lblPaste", "Paste");
			BeepCheckBox.Text = _loc.GetString("MstrPgBeep", "Beep");
			// Matches the Load handler's rule: the percentage is appended only while pausing is
			// switched on.
			if (SilenceCheckBox.Checked)
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak") + ": " + Conversions.ToString(SilenceTrackBar.Value) + "%";
			else
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak");
            RateMarkerLabel.Text = _loc.GetString("lblNormalSpeechRate", "Normal Speech Rate");
            RateMaxLabel.Text = _loc.GetString("lblFastSpeech", "Fast Speech");
            RateTitleLabel.Text = _loc.GetString("lblSlowSpeech", "Slow Speech");
            SilenceMarkerLabel.Text = _loc.GetString("lblNormalSpeechRate", "Normal Speech Rate");
            SilenceMaxLabel.Text = _loc.GetString("lblIncreasePause", "Increase Pause");
            SilenceMinLabel.Text = _loc.GetString("lblDecreasePause", "Decrease Pause");

            // Runs last because the auto-sized labels take their widths from the texts set above,
            // and the layout centers and places controls by those widths.
            this.frmTTSSettings_Localization();
		}
		
		// Button OK event handler
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// Saves first, so eSettingsChanged is raised before eSpeechGenerationRequest.
			this.saveSettings();
			
			// Invoke the generate speech request event
			if (eSpeechGenerationRequest != null)
			{
				this.eSpeechGenerationRequest(TextBox.Text);
			}
			
			// Close and Dispose the Form
			Close();
			// Disposing right after Close frees the form at once; the form cannot be shown again
			// afterwards.
			this.Dispose();
		}
		
		// Button cancel event handler
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
			this.Dispose();
		}
		
		// Toggles between the collapsed and the expanded form
		private void ApplyButton_Click(object sender, System.EventArgs e)
		{
            // The form counts as expanded when it is taller than the collapsed height used in the
            // Load handler.
            if (this.Height > (ApplyButton.Location.Y + ApplyButton.Height) + 35)
			{
				this.Height = (ApplyButton.Location.Y + ApplyButton.Height) + 35;
				OkButton.Location = new Point(OkButton.Location.X, ApplyButton.Location.Y);
                CancelButton.Location = new Point(CancelButton.Location.X, ApplyButton.Location.Y);

            }
			else
			{
                // Expands down to the pause trackbar and moves OK and Close to its top. With the
                // designer values that is 464 + 42 + 23 = 529 pixels.
                this.Height = SilenceTrackBar.Location.Y + SilenceTrackBar.Height + OkButton.Height;
                    OkButton.Location = new Point(OkButton.Location.X, SilenceTrackBar.Top);
                    CancelButton.Location = new Point(CancelButton.Location.X, SilenceTrackBar.Top);
			}
		}
		
		// Button check speech event handler
		// Toggles between playing text and stopping it
		private void PlayButton_Click(object sender, System.EventArgs e)
		{
			// A non-null _tts means a preview is playing, so this click stops it.
			if (_tts != null)
			{
				// a - If speech is running stop it
				PlayButton.Enabled = false;
                // The button stays disabled with this text until forceSpeechGenSettings runs,
                // which happens from the completion handler.
                PlayButton.Text = _loc.GetString("btnStopping", "Stopping...");
				_tts.StopAsyncPlayText();
				// Cleared at once, so the next click starts a new preview even if no completion
				// arrives.
				_tts = null;
			}
			else
			{
				// Disable the controls while the speech is playing
				this.disableAllCotrols();
				// b - If speech isn't running start it
				PlayButton.Enabled = true;
                PlayButton.Text = _loc.GetString("btnStopCheckSpeech", "Stop Check Speech");
				// A fresh voice list lets the chosen voice's Rate be changed below without
				// touching the combo box data.
				Pridelio.Speech.Voice[] voices = new Pridelio.Speech.DefaultVoiceProvider().GetAvailableVoices();
				Pridelio.Speech.Voice voice = null;
				
				// Find the voice with the id specified in the combo box
				foreach (Pridelio.Speech.Voice v in voices)
				{
					// The combo box value is the voice id from the Load handler's data table,
					// compared as a string.
					if (v.Id.Equals(Conversions.ToString(VoiceComboBox.SelectedValue)))
					{
						voice = v;
						break;
					}
				}
				
				// If the stored id matches none of the voices, the first voice is used when one
				// exists.
				if (voices.Length > 0 & voice == null)
				{
					// If we have voices, but do not find the one listed, use the first one in the list
					voice = voices[0];
				}
				// All controls were disabled above, so they must be re-enabled before returning
				// with no voice or empty text.
				if (voice == null | TextBox.Text == null | TextBox.Text.Equals(string.Empty))
				{
					// Stop if we have no voice or no text to read
					this.forceSpeechGenSettings();
                    PlayButton.Text = _loc.GetString("btnCheckSpeech", "Check Speech");
					return;
				}
				
				// set up the new TTS object
				_tts = new Pridelio.Speech.TextToSpeech();
				// The rate comes from the slider, whose range is -10 to the default maximum of 10.
				voice.Rate = RateTrackBar.Value;
				_tts.Voice = voice;
				_tts.bBeep = BeepCheckBox.Checked;
				_tts.bSilence = SilenceCheckBox.Checked;
				// The pause ratio is passed as the raw slider value, 100 to 500.
				_tts.iSilenceRatio = SilenceTrackBar.Value;
				// Play the text as speech
				_tts.PlayTextAsync(TextBox.Text, _tts_eProgress, _tts_eCompleted);
			}
		}
		
		// Text To Speech Progress Event Handler
		private void _tts_eProgress(Pridelio.Speech.TextToSpeech.SpeechProgressEventArgs e)
		{
		}
		
		/// <summary>
		/// Matches _tts_eCompleted so that handler can be queued to the UI thread through
		/// BeginInvoke.
		/// </summary>
		private delegate void SpeechCompletedCallback(Pridelio.Speech.TextToSpeech.SpeechCompletedEventArgs e);
		
		// Text To Speech Completion Event Handler
		private void _tts_eCompleted(Pridelio.Speech.TextToSpeech.SpeechCompletedEventArgs e)
		{
			// Because this is fired from a non-ui thread, use BeginInvoke to do
			// ui work
			if (this.InvokeRequired)
			{
				object[] args = {e};
				{
					// BeginInvoke queues the same handler on the UI thread and returns at once. On
					// that second call InvokeRequired is false, so the code below runs there.
					BeginInvoke(new SpeechCompletedCallback(_tts_eCompleted), args);
					return;
				}
			}
			
			// Enable all buttons and textbox
			_tts = null;
			this.forceSpeechGenSettings();
		}
		
		// Helper method to set Form settings back to normal
		private void forceSpeechGenSettings()
		{
            // Restores the idle state that disableAllCotrols and a stop request leave behind.
            PlayButton.Text = _loc.GetString("btnCheckSpeech", "Check Speech");
			PlayButton.Enabled = true;
			OkButton.Enabled = true;
			CancelButton.Enabled = true;
			ImportButton.Enabled = true;
			PasteButton.Enabled = true;
			VoiceComboBox.Enabled = true;
			RateTrackBar.Enabled = true;
			TextBox.Enabled = true;
			
			// Bookmarks and subtitles are re-enabled only when MFF options are on, keeping them as
			// the Load handler left them.
			if (_mffOptionsEnabled)
			{
				BookmarksCheckBox.Enabled = true;
				SubtitlesCheckBox.Enabled = true;
			}
			
			BeepCheckBox.Enabled = true;
			SilenceCheckBox.Enabled = true;
			SilenceTrackBar.Enabled = true;
		}
		
		// Helper method to disable all controls
		private void disableAllCotrols()
		{
			// Every input is locked during a preview except PlayButton, which the caller
			// re-enables so it can act as the stop button.
			PlayButton.Enabled = false;
			OkButton.Enabled = false;
			CancelButton.Enabled = false;
			ImportButton.Enabled = false;
			PasteButton.Enabled = false;
			VoiceComboBox.Enabled = false;
			RateTrackBar.Enabled = false;
			TextBox.Enabled = false;
			BookmarksCheckBox.Enabled = false;
			SubtitlesCheckBox.Enabled = false;
			BeepCheckBox.Enabled = false;
			SilenceCheckBox.Enabled = false;
			SilenceTrackBar.Enabled = false;
		}
		
		// Helper method to cancel the speech when the form closes
		private void frmTTSSettings_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// test for speech
			if (_tts != null)
			{
				// a - If speech is running stop it
				PlayButton.Enabled = false;
                // Stops a running preview so speech does not go on after the dialog closes.
                PlayButton.Text = _loc.GetString("btnStopping", "Stopping...");
				_tts.StopAsyncPlayText();
				_tts = null;
			}
		}
		
		// Helper method to update the settings
		private void saveSettings()
		{
			// Every control is copied back into the shared settings object, which the caller also
			// holds.
			_settings.Bookmarks = BookmarksCheckBox.Checked;
			_settings.Subtitles = SubtitlesCheckBox.Checked;
			_settings.Beep = BeepCheckBox.Checked;
			_settings.Silence = SilenceCheckBox.Checked;
			_settings.SilenceFactor = SilenceTrackBar.Value;
			_settings.Text = TextBox.Text;
			
			// The stored voice is overwritten only when the combo box has a selection, so a list
			// with no voices keeps the previous voice.
			if ((VoiceComboBox.SelectedValue != null) & (VoiceComboBox.SelectedValue != (object)string.Empty))
			{
				_settings.Voice = Conversions.ToString(VoiceComboBox.SelectedValue);
			}
			
			_settings.PlaybackRate = RateTrackBar.Value;

            // Raised with a reference to the field, so a handler that assigns a new object changes
            // _settings itself.
            if (eSettingsChanged != null)
            {
                eSettingsChanged(ref _settings);
            }
		}
		
		// Button import event handler
		private void ImportButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog od = new OpenFileDialog();
			
			// Null or empty leaves the folder choice to the dialog.
			string initialDir = _fileOpenPath;
			
			// Show the dialog
			od.Filter = _loc.GetString("flSupportedForImport", "Commonly Used Files") + " (*.txt;*.csv;*.html)|*.txt;*.csv;*.html";
			// With DereferenceLinks off, choosing a shortcut returns the shortcut file's own path
			// and not its target.
			od.DereferenceLinks = false;
			od.InitialDirectory = initialDir;
			od.Title = _loc.GetString("uniSelectItemsToImport", "Select The Document To Import");
			od.Multiselect = true;
			
			if (od.ShowDialog() == DialogResult.OK)
			{
				// Only the first selected file is read, even though Multiselect is on. When the
				// file has a byte order mark, it overrides the UTF-8 default.
				System.IO.StreamReader sr = new System.IO.StreamReader(od.FileName, System.Text.Encoding.UTF8, true);
				// The whole file replaces the text box contents; there is no prompt, unlike Paste.
				TextBox.Text = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
				sr = null;
			}
		}
		
		// Handler for the Paste from clipboard button
		private void PasteButton_Click(object sender, System.EventArgs e)
		{
			// You can paste text that's either in Text or UnicodeText format
			if (Clipboard.ContainsText(TextDataFormat.Text) | Clipboard.ContainsText(TextDataFormat.UnicodeText))
			{
				// An empty text box takes the clipboard text directly, with no prompt.
				if (TextBox.Text == null | Operators.CompareString(TextBox.Text, string.Empty, false) == 0)
				{
					// Reads as UnicodeText even when only the Text format was found.
					TextBox.Text = Clipboard.GetText(TextDataFormat.UnicodeText);
				}
				else
				{
					DialogResult dr = DialogResult.Cancel;
                    // Yes replaces the text, No inserts at the cursor, and Cancel matches no case
                    // below and leaves the text unchanged.
                    dr = MessageBox.Show(_loc.GetString("msgQueryClearPasteClipboardContent", "Do you want to clear the input field and use the clipboard contents? Clicking No pastes the clipboard contents at the cursor position."), _loc.GetString("msgInsertFromClipboard", "Insert From Clipboard"), MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
					
					switch (dr)
					{
						case DialogResult.Yes:
							TextBox.Text = Clipboard.GetText(TextDataFormat.UnicodeText);
							break;
						case DialogResult.No:
							// This is what you do to insert text where the cursor is.
							string clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
							// Assigning Text resets the cursor, so the position is saved first and
							// restored past the pasted text afterwards. A selection is not
							// replaced: the text goes in at its start. For example, "abc" with the
							// cursor at 1 and "XY" pasted gives "aXYbc" with the cursor at 3.
							int Pos = TextBox.SelectionStart;
							TextBox.Text = TextBox.Text.Insert(Pos, clipboardText);
							TextBox.SelectionStart = Pos + clipboardText.Length;
							break;
					}
				}
			}
		}
		
		// Handler for the Paste from clipboard menu item
		private void PasteMenuItem_Click(object sender, System.EventArgs e)
		{
			// The context menu item reuses the button's paste logic.
			PasteButton_Click(sender, e);
		}
		
		// Handler for the trackbar value changed event.
		private void SilenceTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Attempt to ensure that the slider "snaps" to increments of its SmallChange.
			if (SilenceTrackBar.Value % SilenceTrackBar.SmallChange != 0)
			{
				// If the snap would cause us to overflow MAX, then just use the max
				if (SilenceTrackBar.Value + (SilenceTrackBar.SmallChange - SilenceTrackBar.Value % SilenceTrackBar.SmallChange) > SilenceTrackBar.Maximum)
				{
                    // Used when rounding up would pass Maximum.
                    SilenceTrackBar.Value = SilenceTrackBar.Maximum;
				}
				else
				{
                    TrackBar tmpSlider = SilenceTrackBar;
                    // Rounds up to the next multiple of SmallChange: 152 % 5 = 2, so 152 + 5 - 2 =
                    // 155. Setting Value raises this handler again; the new value is a multiple,
                    // so that call only updates the caption.
                    tmpSlider.Value = tmpSlider.Value + SilenceTrackBar.SmallChange - SilenceTrackBar.Value % SilenceTrackBar.SmallChange;
				}
			}
			
			// Change Silence checkbox text
			SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak") + ": " + Conversions.ToString(SilenceTrackBar.Value) + "%";
		}
		
		// Handler for checkbox silence state changed events
		private void SilenceCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// The pause slider is usable only while pausing is checked.
			SilenceTrackBar.Enabled = SilenceCheckBox.Checked;
			
			if (SilenceTrackBar.Enabled)
			{
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak") + ": " + Conversions.ToString(SilenceTrackBar.Value) + "%";
			}
			else
			{
				SilenceCheckBox.Text = _loc.GetString("lblSpeak", "Speak");
			}
		}
		
		// Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// components owns the context menu. The controls are freed by the base Dispose
				// through the Controls collection.
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				// In finally, so the base form is always disposed even if disposing the components
				// throws.
				base.Dispose(disposing);
			}
		}
		
		/// <summary>
		/// Builds and wires every control with designer values. The Load handler later changes the
		/// colors, the pause trackbar steps and the collapsed height, and CultureChanged replaces
		/// the texts and slider-label positions.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ImportButton = new System.Windows.Forms.Button();
			this.PasteButton = new System.Windows.Forms.Button();
			this.PlayButton = new System.Windows.Forms.Button();
			this.VoiceLabel = new System.Windows.Forms.Label();
			this.VoiceComboBox = new System.Windows.Forms.ComboBox();
			this.RateLabel = new System.Windows.Forms.Label();
			this.RateTrackBar = new System.Windows.Forms.TrackBar();
			this.OkButton = new System.Windows.Forms.Button();
			this.BookmarksCheckBox = new System.Windows.Forms.CheckBox();
			this.SubtitlesCheckBox = new System.Windows.Forms.CheckBox();
			this.ApplyButton = new System.Windows.Forms.Button();
			this.TextBox = new System.Windows.Forms.RichTextBox();
			this.TextContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.PasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelButton = new System.Windows.Forms.Button();
			this.BeepCheckBox = new System.Windows.Forms.CheckBox();
			this.SilenceCheckBox = new System.Windows.Forms.CheckBox();
			this.SilenceTrackBar = new System.Windows.Forms.TrackBar();
			this.RateTitleLabel = new System.Windows.Forms.Label();
			this.RateMaxLabel = new System.Windows.Forms.Label();
			this.RateMarkerPanel = new System.Windows.Forms.Panel();
			this.RateMarkerLabel = new System.Windows.Forms.Label();
			this.SilenceMarkerPanel = new System.Windows.Forms.Panel();
			this.SilenceMaxLabel = new System.Windows.Forms.Label();
			this.SilenceMinLabel = new System.Windows.Forms.Label();
			this.SilenceMarkerLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.RateTrackBar).BeginInit();
			this.TextContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.SilenceTrackBar).BeginInit();
			this.SuspendLayout();
			// 
			// ImportButton
			// 
			this.ImportButton.AutoSize = true;
			this.ImportButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ImportButton.BackColor = System.Drawing.SystemColors.Control;
			this.ImportButton.Location = new System.Drawing.Point(13, 13);
			this.ImportButton.Name = "ImportButton";
			this.ImportButton.Size = new System.Drawing.Size(74, 23);
			this.ImportButton.TabIndex = 1;
			this.ImportButton.Text = "Import";
			this.ImportButton.UseVisualStyleBackColor = false;
			this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
			// 
			// PasteButton
			// 
			this.PasteButton.AutoSize = true;
			this.PasteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.PasteButton.BackColor = System.Drawing.SystemColors.Control;
			this.PasteButton.Location = new System.Drawing.Point(95, 13);
			this.PasteButton.Name = "PasteButton";
			this.PasteButton.Size = new System.Drawing.Size(59, 23);
			this.PasteButton.TabIndex = 2;
			this.PasteButton.Text = "PasteButton";
			this.PasteButton.UseVisualStyleBackColor = false;
			this.PasteButton.Click += new System.EventHandler(this.PasteButton_Click);
			// 
			// PlayButton
			// 
			this.PlayButton.BackColor = System.Drawing.SystemColors.Control;
			this.PlayButton.Location = new System.Drawing.Point(569, 12);
			this.PlayButton.Name = "PlayButton";
			this.PlayButton.Size = new System.Drawing.Size(99, 23);
			this.PlayButton.TabIndex = 3;
			this.PlayButton.Text = "PlayButton";
			this.PlayButton.UseVisualStyleBackColor = false;
			this.PlayButton.Click += new System.EventHandler(this.PlayButton_Click);
			// 
			// VoiceLabel
			// 
			this.VoiceLabel.AutoSize = true;
			this.VoiceLabel.Location = new System.Drawing.Point(12, 246);
			this.VoiceLabel.Name = "VoiceLabel";
			this.VoiceLabel.Size = new System.Drawing.Size(44, 13);
			this.VoiceLabel.TabIndex = 4;
			this.VoiceLabel.Text = "Voice";
			// 
			// VoiceComboBox
			// 
			this.VoiceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VoiceComboBox.FormattingEnabled = true;
			this.VoiceComboBox.Location = new System.Drawing.Point(12, 262);
			this.VoiceComboBox.Name = "VoiceComboBox";
			this.VoiceComboBox.Size = new System.Drawing.Size(257, 21);
			this.VoiceComboBox.TabIndex = 5;
			// 
			// RateLabel
			// 
			this.RateLabel.AutoSize = true;
			this.RateLabel.Location = new System.Drawing.Point(10, 300);
			this.RateLabel.Name = "RateLabel";
			this.RateLabel.Size = new System.Drawing.Size(40, 13);
			this.RateLabel.TabIndex = 6;
			this.RateLabel.Text = "RateLabel";
			// 
			// RateTrackBar
			// 
			this.RateTrackBar.Location = new System.Drawing.Point(95, 320);
			this.RateTrackBar.Minimum = -10;
			this.RateTrackBar.Name = "RateTrackBar";
			this.RateTrackBar.Size = new System.Drawing.Size(280, 42);
			this.RateTrackBar.TabIndex = 7;
			// 
			// OkButton
			// 
			this.OkButton.BackColor = System.Drawing.SystemColors.Control;
			this.OkButton.Location = new System.Drawing.Point(593, 458);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = "OkButton";
			this.OkButton.UseVisualStyleBackColor = false;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// BookmarksCheckBox
			// 
			this.BookmarksCheckBox.AutoSize = true;
			this.BookmarksCheckBox.Location = new System.Drawing.Point(15, 368);
			this.BookmarksCheckBox.Name = "BookmarksCheckBox";
			this.BookmarksCheckBox.Size = new System.Drawing.Size(144, 17);
			this.BookmarksCheckBox.TabIndex = 9;
			this.BookmarksCheckBox.Text = "BookmarksCheckBox";
			this.BookmarksCheckBox.UseVisualStyleBackColor = true;
			// 
			// SubtitlesCheckBox
			// 
			this.SubtitlesCheckBox.AutoSize = true;
			this.SubtitlesCheckBox.Location = new System.Drawing.Point(15, 391);
			this.SubtitlesCheckBox.Name = "SubtitlesCheckBox";
			this.SubtitlesCheckBox.Size = new System.Drawing.Size(131, 17);
			this.SubtitlesCheckBox.TabIndex = 10;
			this.SubtitlesCheckBox.Text = "SubtitlesCheckBox";
			this.SubtitlesCheckBox.UseVisualStyleBackColor = true;
			// 
			// ApplyButton
			// 
			this.ApplyButton.AutoSize = true;
			this.ApplyButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ApplyButton.BackColor = System.Drawing.SystemColors.Control;
			this.ApplyButton.Location = new System.Drawing.Point(286, 260);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(81, 23);
			this.ApplyButton.TabIndex = 11;
			this.ApplyButton.Text = "ApplyButton";
			this.ApplyButton.UseVisualStyleBackColor = false;
			this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
			// 
			// TextBox
			// 
			this.TextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TextBox.ContextMenuStrip = this.TextContextMenu;
			this.TextBox.Location = new System.Drawing.Point(13, 43);
			this.TextBox.Name = "TextBox";
			this.TextBox.Size = new System.Drawing.Size(655, 197);
			this.TextBox.TabIndex = 12;
			this.TextBox.Text = "";
			// 
			// TextContextMenu
			// 
			this.TextContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.PasteMenuItem});
			this.TextContextMenu.Name = "TextContextMenu";
			this.TextContextMenu.Size = new System.Drawing.Size(198, 26);
			// 
			// PasteMenuItem
			// 
			this.PasteMenuItem.Name = "PasteMenuItem";
			this.PasteMenuItem.Size = new System.Drawing.Size(197, 22);
			this.PasteMenuItem.Text = "Paste";
			this.PasteMenuItem.Click += new System.EventHandler(this.PasteMenuItem_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton.Location = new System.Drawing.Point(512, 458);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 13;
			this.CancelButton.Text = "CancelButton";
			this.CancelButton.UseVisualStyleBackColor = false;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// BeepCheckBox
			// 
			this.BeepCheckBox.AutoSize = true;
			this.BeepCheckBox.Location = new System.Drawing.Point(15, 414);
			this.BeepCheckBox.Name = "BeepCheckBox";
			this.BeepCheckBox.Size = new System.Drawing.Size(88, 17);
			this.BeepCheckBox.TabIndex = 14;
			this.BeepCheckBox.Text = "BeepCheckBox";
			this.BeepCheckBox.UseVisualStyleBackColor = true;
			// 
			// SilenceCheckBox
			// 
			this.SilenceCheckBox.AutoSize = true;
			this.SilenceCheckBox.Location = new System.Drawing.Point(13, 437);
			this.SilenceCheckBox.Name = "SilenceCheckBox";
			this.SilenceCheckBox.Size = new System.Drawing.Size(98, 17);
			this.SilenceCheckBox.TabIndex = 15;
			this.SilenceCheckBox.Text = "SilenceCheckBox";
			this.SilenceCheckBox.UseVisualStyleBackColor = true;
			this.SilenceCheckBox.CheckedChanged += new System.EventHandler(this.SilenceCheckBox_CheckedChanged);
			// 
			// SilenceTrackBar
			// 
			this.SilenceTrackBar.LargeChange = 10;
			this.SilenceTrackBar.Location = new System.Drawing.Point(95, 464);
			this.SilenceTrackBar.Maximum = 500;
			this.SilenceTrackBar.Minimum = 100;
			this.SilenceTrackBar.Name = "SilenceTrackBar";
			this.SilenceTrackBar.Size = new System.Drawing.Size(283, 42);
			this.SilenceTrackBar.TabIndex = 16;
			this.SilenceTrackBar.TickFrequency = 20;
			this.SilenceTrackBar.Value = 150;
			this.SilenceTrackBar.ValueChanged += new System.EventHandler(this.SilenceTrackBar_ValueChanged);
			// 
			// RateTitleLabel
			// 
			this.RateTitleLabel.AutoSize = true;
			this.RateTitleLabel.Location = new System.Drawing.Point(35, 323);
			this.RateTitleLabel.Name = "RateTitleLabel";
			this.RateTitleLabel.Size = new System.Drawing.Size(72, 13);
			this.RateTitleLabel.TabIndex = 17;
			this.RateTitleLabel.Text = "RateTitleLabel";
			// 
			// RateMaxLabel
			// 
			this.RateMaxLabel.AutoSize = true;
			this.RateMaxLabel.Location = new System.Drawing.Point(384, 323);
			this.RateMaxLabel.Name = "RateMaxLabel";
			this.RateMaxLabel.Size = new System.Drawing.Size(69, 13);
			this.RateMaxLabel.TabIndex = 18;
			this.RateMaxLabel.Text = "RateMaxLabel";
			// 
			// RateMarkerPanel
			// 
			this.RateMarkerPanel.BackColor = System.Drawing.SystemColors.HotTrack;
			this.RateMarkerPanel.Enabled = false;
			this.RateMarkerPanel.Location = new System.Drawing.Point(221, 323);
			this.RateMarkerPanel.Name = "RateMarkerPanel";
			this.RateMarkerPanel.Size = new System.Drawing.Size(1, 25);
			this.RateMarkerPanel.TabIndex = 19;
			// 
			// RateMarkerLabel
			// 
			this.RateMarkerLabel.AutoSize = true;
			this.RateMarkerLabel.Location = new System.Drawing.Point(206, 304);
			this.RateMarkerLabel.Name = "RateMarkerLabel";
			this.RateMarkerLabel.Size = new System.Drawing.Size(74, 13);
			this.RateMarkerLabel.TabIndex = 20;
			this.RateMarkerLabel.Text = "RateMarkerLabel";
			// 
			// SilenceMarkerPanel
			// 
			this.SilenceMarkerPanel.BackColor = System.Drawing.SystemColors.HotTrack;
			this.SilenceMarkerPanel.Enabled = false;
			this.SilenceMarkerPanel.Location = new System.Drawing.Point(209, 468);
			this.SilenceMarkerPanel.Name = "SilenceMarkerPanel";
			this.SilenceMarkerPanel.Size = new System.Drawing.Size(1, 25);
			this.SilenceMarkerPanel.TabIndex = 21;
			// 
			// SilenceMaxLabel
			// 
			this.SilenceMaxLabel.AutoSize = true;
			this.SilenceMaxLabel.Location = new System.Drawing.Point(384, 468);
			this.SilenceMaxLabel.Name = "SilenceMaxLabel";
			this.SilenceMaxLabel.Size = new System.Drawing.Size(72, 13);
			this.SilenceMaxLabel.TabIndex = 22;
			this.SilenceMaxLabel.Text = "SilenceMaxLabel";
			// 
			// SilenceMinLabel
			// 
			this.SilenceMinLabel.AutoSize = true;
			this.SilenceMinLabel.Location = new System.Drawing.Point(38, 468);
			this.SilenceMinLabel.Name = "SilenceMinLabel";
			this.SilenceMinLabel.Size = new System.Drawing.Size(69, 13);
			this.SilenceMinLabel.TabIndex = 23;
			this.SilenceMinLabel.Text = "SilenceMinLabel";
			// 
			// SilenceMarkerLabel
			// 
			this.SilenceMarkerLabel.AutoSize = true;
			this.SilenceMarkerLabel.Location = new System.Drawing.Point(213, 452);
			this.SilenceMarkerLabel.Name = "SilenceMarkerLabel";
			this.SilenceMarkerLabel.Size = new System.Drawing.Size(86, 13);
			this.SilenceMarkerLabel.TabIndex = 24;
			this.SilenceMarkerLabel.Text = "SilenceMarkerLabel";
			// 
			// frmTTSSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(684, 538);
			this.Controls.Add(this.SilenceMarkerLabel);
			this.Controls.Add(this.SilenceMinLabel);
			this.Controls.Add(this.SilenceMaxLabel);
			this.Controls.Add(this.SilenceMarkerPanel);
			this.Controls.Add(this.RateMarkerLabel);
			this.Controls.Add(this.RateMarkerPanel);
			this.Controls.Add(this.RateMaxLabel);
			this.Controls.Add(this.RateTitleLabel);
			this.Controls.Add(this.TextBox);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.ApplyButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.PlayButton);
			this.Controls.Add(this.BeepCheckBox);
			this.Controls.Add(this.SilenceCheckBox);
			this.Controls.Add(this.VoiceComboBox);
			this.Controls.Add(this.SubtitlesCheckBox);
			this.Controls.Add(this.VoiceLabel);
			this.Controls.Add(this.SilenceTrackBar);
			this.Controls.Add(this.BookmarksCheckBox);
			this.Controls.Add(this.PasteButton);
			this.Controls.Add(this.ImportButton);
			this.Controls.Add(this.RateLabel);
			this.Controls.Add(this.RateTrackBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmTTSSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmTTSSettings";
			((System.ComponentModel.ISupportInitialize)this.RateTrackBar).EndInit();
			this.TextContextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.SilenceTrackBar).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}

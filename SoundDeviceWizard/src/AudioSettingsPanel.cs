/*
 * Builds a scrollable panel of audio device rows (playback, recording, handset and base), each
 * with a device drop-down bound to a mixer role through the control's Tag and a 0..100 volume
 * slider that mirrors the mixer volume as a 0.0..1.0 fraction. Callers set the mixer, localization
 * and compact flag, then call Initialize. Initialize lays out the controls, fills the drop-downs,
 * hooks mixer events and starts a background thread that loads the stored configuration and
 * selects the saved devices. In mode 1 the playback and recording rows also get left and right
 * waveform views, -30..30 dB gain sliders and play buttons, and tester streams are opened whenever
 * a device is chosen; mode 0 shows a sidetone switch instead. Updates that arrive from the mixer,
 * the tester streams or the load thread are posted to the UI thread with BeginInvoke, and Dispose
 * waits for the loader, closes the streams, and disposes the controls and the mixer.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using D3DView;
using MixerControl;
using SYNEVELCommon;
using Logger;

/// <summary>
/// Owns the mixer passed to SetMixer: Dispose disposes it and sets the field to null, so the caller
/// must not use that mixer afterwards. Dispose also dereferences the controls that Initialize
/// builds, so it must follow Initialize.
/// </summary>
public sealed class AudioSettingsPanel : IDisposable
{
	/// <summary>
	/// Background loader started at the end of Initialize. LoadSettings and Dispose both set it to
	/// null under loadLock, so a non-null value means Dispose may still have to wait for it.
	/// </summary>
	Thread loadThread;
	/// <summary>
	/// Set only through SetMixer and read through GetMixer by every mixer call, so it must be set
	/// before Initialize runs.
	/// </summary>
	Mixer mixer;
	/// <summary>
	/// True when the OS major version is below 6. On such systems the base row lists loopback
	/// devices and its drop-down can be used; otherwise the row mirrors the playback device and
	/// stays disabled.
	/// </summary>
	bool isLegacyOs;
	/// <summary>
	/// Read only while Initialize builds the layout, so SetCompactLayout takes effect only when it
	/// is called before Initialize.
	/// </summary>
	bool compactLayout;
	Panel rootPanel;
	Panel playbackPanel;
	Panel handsetPanel;
	Panel recordingPanel;
	Panel basePanel;
	public ComboBox playbackDeviceCombo;
	public ComboBox baseDeviceCombo;
	public ComboBox handsetDeviceCombo;
	public ComboBox recordingDeviceCombo;
	public Label playbackLabel;
	public Label baseLabel;
	public Label handsetLabel;
	public Label recordingLabel;
	public TrackBar playbackVolumeTrack;
	public TrackBar baseVolumeTrack;
	public TrackBar handsetVolumeTrack;
	public TrackBar recordingVolumeTrack;
	/// <summary>
	/// Always created with a 0..100 range (sidetone volume times 100), but it is parented and shown
	/// only when showSidetone is true.
	/// </summary>
	public TrackBar sidetoneVolumeTrack;
	public WaveformView recordingWaveformLeft;
	public WaveformView recordingWaveformRight;
	public WaveformView playbackWaveformLeft;
	public WaveformView playbackWaveformRight;
	/// <summary>
	/// Each receiver wraps one waveform view and is handed to the tester when a stream opens, so
	/// that stream's samples reach the view; these stay null outside mode 1.
	/// </summary>
	WaveformStreamReceiver recordingReceiverLeft;
	WaveformStreamReceiver recordingReceiverRight;
	WaveformStreamReceiver playbackReceiverLeft;
	WaveformStreamReceiver playbackReceiverRight;
	/// <summary>
	/// Tester streams for the selected recording and playback devices in mode 1. They are replaced,
	/// with the old ones closed first, each time a device is selected, and they are closed in
	/// Dispose.
	/// </summary>
	ExternalInputControl leftInput;
	ExternalInputControl rightInput;
	ExternalOutputControl leftOutput;
	ExternalOutputControl rightOutput;
	CTesterInterface tester;
	Label recordingLeftCaption;
	Label recordingRightCaption;
	Label playbackLeftCaption;
	Label playbackRightCaption;
	Button playAllButton;
	Button playLeftButton;
	Button playRightButton;
	/// <summary>
	/// Localized button captions. A play button's Boolean Tag chooses between them, with true
	/// meaning the channel is playing.
	/// </summary>
	string playText;
	string stopText;
	Label recordingLeftGainLabel;
	Label recordingRightGainLabel;
	Label playbackLeftGainLabel;
	Label playbackRightGainLabel;
	TrackBar recordingLeftGainTrack;
	TrackBar recordingRightGainTrack;
	TrackBar playbackLeftGainTrack;
	TrackBar playbackRightGainTrack;
	public ToolTip toolTip;
	CheckBox sidetoneCheckBox;
	/// <summary>
	/// Must be set before Initialize, because ApplyLocalizedText, which Initialize calls, reads it
	/// through GetLocalization.
	/// </summary>
	StudentLocalization.Localization localization;
	string sidetoneEnableText;
	string sidetoneUnavailableText;
	/// <summary>
	/// True only for mode 0. In LoadSidetoneState it decides between showing the sidetone switch
	/// and forcing sidetone mute.
	/// </summary>
	bool showSidetone;
	/// <summary>
	/// The panelMode passed to Initialize. Mode 1 adds waveform views, gain sliders and play
	/// buttons and hides the handset and base rows, mode 0 adds the sidetone controls, and any
	/// nonzero mode turns on the gain handling in the event handlers.
	/// </summary>
	int mode;
	/// <summary>
	/// Guards only the loadThread field, so LoadSettings and Dispose never both take the same
	/// thread reference.
	/// </summary>
	object loadLock;
	
	/// <summary>
	/// Only the lock is created here; all controls are built by Initialize.
	/// </summary>
	public AudioSettingsPanel()
	{
		loadLock = new object();
	}

	/// <summary>
	/// Creates controls under parent, so it belongs on the thread that owns parent, after SetMixer,
	/// SetLocalization and any SetCompactLayout. The panel stays disabled and hidden until the load
	/// thread shows and enables it, so devices cannot be changed while the saved configuration is
	/// still being applied.
	/// </summary>
	public void Initialize( Control parent, CTesterInterface testerInterface, int panelMode )
	{
		mode = panelMode;
		if( panelMode == 0 )
		{
			this.showSidetone = true;
		}

		this.tester = testerInterface;

		this.recordingWaveformLeft = null;
		this.recordingWaveformRight = null;
		this.playbackWaveformLeft = null;
		this.playbackWaveformRight = null;

		List<AudioDevice> devices;
		Int32 panelIndex;
		AudioDevice emptyDevice;

		// do the layout
		int top = 0;
		// A major version below 6 counts as legacy: version 5.1 gives true and 6.1 gives false.
		isLegacyOs = (System.Environment.OSVersion.Version.Major < 6);
		this.rootPanel = new Panel();
		this.rootPanel.Parent = parent;
		this.rootPanel.Dock = DockStyle.Fill;
		this.rootPanel.AutoSize = true;
		this.rootPanel.AutoScroll = true;
		// Stays disabled and invisible until LoadSettings posts Visible and then Enabled.
		this.rootPanel.Enabled = false;
		this.rootPanel.Visible = false;
		this.toolTip = new ToolTip();
		this.toolTip.ShowAlways = true;
		this.toolTip.UseFading = false;
		
		System.Drawing.Color[] rowColors;
		Int32 labelWidth;
		Int32 waveformHeight;
		Int32 gainLabelWidth;

		System.Drawing.Color lightColor = System.Drawing.Color.FromArgb(242, 250, 253);
		System.Drawing.Color defaultColor = this.rootPanel.BackColor;
		
		// Row backgrounds alternate by panelIndex % 2: playback (0) is light, recording (1)
		// default, handset (2) light and base (3) default.
		rowColors = new System.Drawing.Color[] {
			lightColor, 
			defaultColor 
		};

		panelIndex = 0;
		this.playbackPanel = new Panel();
		this.playbackPanel.Parent = this.rootPanel;
		this.playbackPanel.BackColor = rowColors[(int)(panelIndex++%2)];
		this.playbackLabel = new Label();
		this.playbackLabel.Parent = this.playbackPanel;
		this.playbackLabel.Location = new Point( 20, 15 );
		this.playbackLabel.Font = new Font(("Microsoft Sans Serif"), 8.0F, FontStyle.Bold);
		this.playbackLabel.AutoSize = true;
		
		this.playbackDeviceCombo = new ComboBox();
		this.playbackDeviceCombo.Parent = this.playbackPanel;
		// Each control in a row is placed 3 pixels below the bottom of the one above it, so the
		// row grows downward from its label.
		this.playbackDeviceCombo.Location = new Point( this.playbackLabel.Left, this.playbackLabel.Top + this.playbackLabel.Height + 3 );
		this.playbackDeviceCombo.Size = new System.Drawing.Size(400, 30);
		this.playbackDeviceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
		this.playbackDeviceCombo.Text = String.Empty;
		// The Tag carries the mixer role. OnDeviceSelected and OnDeviceVolumeScrolled cast it
		// back, so any combo or slider sharing these handlers must carry a StudyAudioDevice Tag or
		// the cast throws.
		this.playbackDeviceCombo.SelectedValueChanged += new System.EventHandler(this.OnDeviceSelected);
		this.playbackDeviceCombo.Tag = (MixerControl.StudyAudioDevice.playback);		
		this.playbackDeviceCombo.TabStop = false;
		
		if( compactLayout )
		{
			this.playbackDeviceCombo.Visible = false;
			// In compact layout the hidden combo is moved up by its own height, so the slider
			// placed 3 pixels below it lands near the combo's old position. A combo at Top 31 with
			// Height 21 moves to 10, and the slider then sits at 10 + 21 + 3 = 34.
			this.playbackDeviceCombo.Top = this.playbackDeviceCombo.Top - this.playbackDeviceCombo.Height;
		}

		this.playbackVolumeTrack = new TrackBar();
		this.playbackVolumeTrack.Parent = this.playbackPanel;
		this.playbackVolumeTrack.Location = new Point( this.playbackDeviceCombo.Left, this.playbackDeviceCombo.Top + this.playbackDeviceCombo.Height + 3 );
		this.playbackVolumeTrack.Size = new System.Drawing.Size( this.playbackDeviceCombo.Width, 8 );
		this.playbackVolumeTrack.Minimum = 0;
		// Slider steps 0..100 stand for mixer volume 0.0..1.0. OnDeviceVolumeScrolled divides by
		// 100, and AssociateDevice and the mixer callbacks multiply by 100.
		this.playbackVolumeTrack.Maximum = 100;
		this.playbackVolumeTrack.TickFrequency = 10;
		this.playbackVolumeTrack.Scroll += new System.EventHandler( this.OnDeviceVolumeScrolled );
		this.playbackVolumeTrack.Tag = (MixerControl.StudyAudioDevice.playback);
		// Stays disabled until AssociateDevice associates a device with a FullName for this role.
		this.playbackVolumeTrack.Enabled = false;
		this.playbackVolumeTrack.TabStop = false;
		// The row height ends at the slider's bottom. The sidetone block and the mode 1 block
		// below each resize the row again after adding their controls.
		this.playbackPanel.Size = new System.Drawing.Size( this.rootPanel.Width, playbackVolumeTrack.Top + playbackVolumeTrack.Height );

		if( compactLayout )
		{
			this.playbackVolumeTrack.Width = 300;
		}
		
		this.sidetoneCheckBox = new CheckBox();
		this.sidetoneVolumeTrack = new TrackBar();
		this.sidetoneVolumeTrack.Minimum = 0;
		this.sidetoneVolumeTrack.Maximum = 100;
		// The checkbox and the sidetone slider always exist, but they are placed on the row only
		// when sidetone is shown.
		if( this.showSidetone )
		{
			this.sidetoneCheckBox.Parent = this.playbackPanel;
			this.sidetoneCheckBox.Location = new Point( this.playbackVolumeTrack.Left, this.playbackVolumeTrack.Top + this.playbackVolumeTrack.Height );
			this.sidetoneCheckBox.AutoSize = true;
			this.sidetoneCheckBox.Text = this.sidetoneEnableText;
			this.sidetoneCheckBox.CheckedChanged += new System.EventHandler( this.OnSidetoneCheckedChanged );
			this.sidetoneVolumeTrack.Parent = this.playbackPanel;
			this.sidetoneVolumeTrack.Location = new Point( this.playbackVolumeTrack.Left + 10, this.sidetoneCheckBox.Top + this.sidetoneCheckBox.Height + 3 );
			this.sidetoneVolumeTrack.Size = new System.Drawing.Size( this.playbackVolumeTrack.Width - 10, 10 );
			this.sidetoneVolumeTrack.TickFrequency = 10;
			this.sidetoneVolumeTrack.Scroll += new System.EventHandler( this.OnSidetoneVolumeScrolled );
			this.sidetoneVolumeTrack.TabStop = false;
			// Hidden until the checkbox is checked; OnSidetoneCheckedChanged ties its visibility
			// to Checked.
			this.sidetoneVolumeTrack.Visible = false;
			this.playbackPanel.Size = new System.Drawing.Size( this.rootPanel.Width, sidetoneVolumeTrack.Bottom );
		}

		// labelWidth and gainLabelWidth are the margins kept left and right of each waveform view.
		labelWidth = 40; //width of the track labels
		gainLabelWidth = 40; //width of Gain labels
		waveformHeight = 96; //Height of the Waveform Display

		// Mode 1 adds a play-all button and, for each channel, a waveform view, a caption, a dB
		// label, a gain slider and a play button.
		if( panelMode == 1 )
		{
			this.playAllButton = new Button();
			this.playAllButton.Parent = this.playbackPanel;
			this.playAllButton.AutoSize = true;
			this.playAllButton.Location = new System.Drawing.Point( this.playbackDeviceCombo.Left, this.playbackDeviceCombo.Bottom + 4 );
			this.playAllButton.Text = "Play";
			this.playAllButton.BackColor = this.rootPanel.BackColor;
			this.playAllButton.BringToFront();
			this.playAllButton.Click += new System.EventHandler( this.OnPlayAllClicked );
			// The Boolean Tag holds the playing state. The update methods and ApplyLocalizedText
			// unbox it, so it must stay a Boolean.
			this.playAllButton.Tag = false;
			
			// Moves the volume slider to the right of the play-all button and narrows it by the
			// same amount, so its right edge does not move.
			this.playbackVolumeTrack.Left = this.playAllButton.Right + 4;
			this.playbackVolumeTrack.Width = this.playbackVolumeTrack.Width - ( this.playAllButton.Width + 4 );

			this.playbackWaveformLeft = new WaveformView();
			// The waveform width is the row width minus both margins minus the combo's left
			// offset. A 600-pixel row gives 600 - 40 - 40 - 20 = 500; the view is placed at x =
			// 60, so its right edge sits at 560.
			this.playbackWaveformLeft.Size = new Size( this.playbackPanel.Width - labelWidth - gainLabelWidth - this.playbackDeviceCombo.Left, waveformHeight );
			this.playbackWaveformLeft.Parent = this.playbackPanel;
			this.playbackWaveformLeft.Location = new Point( this.playbackDeviceCombo.Left + labelWidth, this.playbackVolumeTrack.Bottom );
			this.playbackWaveformLeft.BackColor = Theme.PanelBackground;
			this.playbackWaveformLeft.ForeColor = Theme.SuccessColor;
			this.playbackWaveformLeft.BorderStyle= System.Windows.Forms.BorderStyle.FixedSingle;
			// The views are started here. The receivers that wrap them are passed to the tester
			// when OnDeviceSelected opens streams.
			this.playbackWaveformLeft.Start();
			playbackReceiverLeft = new WaveformStreamReceiver( this.playbackWaveformLeft );
			
			playbackLeftCaption = new Label();
			playbackLeftCaption.Parent = playbackPanel;
			playbackLeftCaption.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold );
			playbackLeftCaption.AutoSize = true;
			playbackLeftCaption.Location = new System.Drawing.Point( playbackWaveformLeft.Left, playbackWaveformLeft.Bottom + 4 );
			
			playbackLeftGainLabel = new Label();
			playbackLeftGainLabel.Parent = playbackPanel;
			playbackLeftGainLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular );
			playbackLeftGainLabel.AutoSize = true;
			playbackLeftGainLabel.Location = new System.Drawing.Point( playbackLeftCaption.Left, playbackLeftCaption.Bottom );
			playbackLeftGainLabel.Text = "0 dB";

			playbackLeftGainTrack = new TrackBar();
			playbackLeftGainTrack.Parent = playbackPanel;
			playbackLeftGainTrack.AutoSize = false;
			playbackLeftGainTrack.MinimumSize = new System.Drawing.Size( 0 , 0 );
			// The gain slider starts 50 pixels into the waveform's width and is 50 pixels
			// narrower, so both share a right edge. The dB label sits in that 50-pixel gap under
			// the caption.
			playbackLeftGainTrack.Size = new System.Drawing.Size( playbackWaveformLeft.Right - playbackWaveformLeft.Left - 50, 30 );
			playbackLeftGainTrack.Location = new System.Drawing.Point( playbackWaveformLeft.Left+50, playbackWaveformLeft.Bottom );
			// The range is -30..30 dB. The value goes as a Single to the output's setGain and to
			// mixer storage, and stored values written back to the slider must fall in this range.
			playbackLeftGainTrack.Minimum = -30;
			playbackLeftGainTrack.Maximum = 30;
			playbackLeftGainTrack.Value = 0;
			// ValueChanged fires for user drags and for programmatic sets alike, so loading a
			// stored gain also reapplies it to the stream and writes it back.
			playbackLeftGainTrack.ValueChanged += new EventHandler(this.OnPlaybackLeftGainChanged);
			
			playLeftButton = new System.Windows.Forms.Button();
			playLeftButton.Parent = playbackPanel;
			playLeftButton.AutoSize = true;
			// Each channel's play button sits over its view's top-left corner, and BringToFront
			// keeps it drawn above the view.
			playLeftButton.Location = new System.Drawing.Point( playbackWaveformLeft.Left + 2, playbackWaveformLeft.Top + 2 );
			playLeftButton.Text = "Play";
			playLeftButton.BackColor = rootPanel.BackColor;
			playLeftButton.BringToFront();
			playLeftButton.Click += new System.EventHandler( this.OnPlayLeftClicked );
			playLeftButton.Tag = false;

			this.playbackWaveformRight = new D3DView.WaveformView();
			this.playbackWaveformRight.Parent = this.playbackPanel;
			this.playbackWaveformRight.Size = new Size( playbackWaveformLeft.Width, waveformHeight );
			// The right-channel view sits 4 pixels below the left channel's gain slider and has
			// the same width as the left view.
			this.playbackWaveformRight.Location = new Point( playbackWaveformLeft.Left, playbackLeftGainTrack.Bottom + 4 );
			this.playbackWaveformRight.BackColor = Theme.PanelBackground;
			this.playbackWaveformRight.ForeColor = Theme.SuccessColor;
			this.playbackWaveformRight.BorderStyle= System.Windows.Forms.BorderStyle.FixedSingle;
			this.playbackWaveformRight.Start();
			playbackReceiverRight = new WaveformStreamReceiver( this.playbackWaveformRight );

			playbackRightCaption = new Label();
			playbackRightCaption.Parent = playbackPanel;
			playbackRightCaption.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold );
			playbackRightCaption.AutoSize = true;
			playbackRightCaption.Location = new System.Drawing.Point( playbackWaveformRight.Left, playbackWaveformRight.Bottom + 4 );

			playbackRightGainLabel = new Label();
			playbackRightGainLabel.Parent = playbackPanel;
			playbackRightGainLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular );
			playbackRightGainLabel.AutoSize = true;
			playbackRightGainLabel.Location = new System.Drawing.Point( playbackRightCaption.Left, playbackRightCaption.Bottom );
			playbackRightGainLabel.Text = "0 dB";

			playbackRightGainTrack = new TrackBar();
			playbackRightGainTrack.Parent = playbackPanel;
			playbackRightGainTrack.AutoSize = false;
			playbackRightGainTrack.MinimumSize = new System.Drawing.Size( 0 , 0 );
			playbackRightGainTrack.Size = new System.Drawing.Size( playbackWaveformRight.Right - playbackWaveformRight.Left - 50, 30 );
			playbackRightGainTrack.Location = new System.Drawing.Point( playbackWaveformRight.Left+50, playbackWaveformRight.Bottom );
			playbackRightGainTrack.Minimum = -30;
			playbackRightGainTrack.Maximum = 30;
			playbackRightGainTrack.Value = 0;
			playbackRightGainTrack.ValueChanged += new EventHandler(this.OnPlaybackRightGainChanged);

			playRightButton = new Button();
			playRightButton.Parent = playbackPanel;
			playRightButton.AutoSize = true;
			playRightButton.Location = new Point( this.playbackWaveformRight.Left + 2, this.playbackWaveformRight.Top + 2 );
			playRightButton.Text = "Play";
			playRightButton.BackColor = this.rootPanel.BackColor;
			playRightButton.BringToFront();
			playRightButton.Click += new System.EventHandler( this.OnPlayRightClicked );
			playRightButton.Tag = false;
			
			// The row height covers the last gain slider plus 4 pixels.
			playbackPanel.Size = new Size( rootPanel.Width, playbackRightGainTrack.Bottom + 4 );
		}

		top = this.playbackPanel.Bottom;
		this.recordingPanel = new Panel();
		this.recordingPanel.Parent = this.rootPanel;
		this.recordingPanel.BackColor = rowColors[(int)(panelIndex++%2)];
		// Each later row starts 5 pixels below the bottom of the previous row.
		this.recordingPanel.Location = new Point( 0, top + 5 );
		
		this.recordingLabel = new Label();
		this.recordingLabel.Parent = this.recordingPanel;
		this.recordingLabel.Location = new Point( 20, 15 );
		this.recordingLabel.Font = new Font(("Microsoft Sans Serif"), 8.0F, FontStyle.Bold);
		this.recordingLabel.AutoSize = true;

		this.recordingDeviceCombo = new ComboBox();
		this.recordingDeviceCombo.Parent = this.recordingPanel;
		this.recordingDeviceCombo.Location = new Point( this.recordingLabel.Left, this.recordingLabel.Bottom + 3  );
		this.recordingDeviceCombo.Size = new System.Drawing.Size(400, 30);
		this.recordingDeviceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
		this.recordingDeviceCombo.Text = String.Empty;
		this.recordingDeviceCombo.SelectedValueChanged += new System.EventHandler(this.OnDeviceSelected);
		// The recording row uses the handsetReceive role, the handset row base_Receive and the
		// base row loopback. AssociateDevice and OnMixerVolumeChanged follow this same mapping.
		this.recordingDeviceCombo.Tag = (MixerControl.StudyAudioDevice.handsetReceive);		
		this.recordingDeviceCombo.TabStop = false;
		// In compact layout this combo is also disabled, so the device can change only through the
		// mixer.
		this.recordingDeviceCombo.Enabled = !compactLayout;

		if( compactLayout )
		{
			this.recordingDeviceCombo.Visible = false;
			this.recordingDeviceCombo.Top = this.recordingDeviceCombo.Top - this.recordingDeviceCombo.Height;
		}
		
		this.recordingVolumeTrack = new TrackBar();
		this.recordingVolumeTrack.Parent = this.recordingPanel;
		this.recordingVolumeTrack.Location = new Point( this.recordingDeviceCombo.Left, this.recordingDeviceCombo.Bottom + 3 );
		this.recordingVolumeTrack.Size = this.playbackVolumeTrack.Size;
		this.recordingVolumeTrack.Minimum = 0;
		this.recordingVolumeTrack.Maximum = 100;
		this.recordingVolumeTrack.TickFrequency = 10;
		this.recordingVolumeTrack.Scroll += new System.EventHandler( this.OnDeviceVolumeScrolled );
		this.recordingVolumeTrack.Tag = (MixerControl.StudyAudioDevice.handsetReceive);
		this.recordingVolumeTrack.Enabled = false;
		this.recordingVolumeTrack.TabStop = false;
		
		this.recordingPanel.Size = new System.Drawing.Size( this.rootPanel.Width, this.recordingVolumeTrack.Bottom );
		if( panelMode == 1 )
		{
			this.recordingWaveformLeft = new D3DView.WaveformView();
			// Uses the same width formula as the playback views, measured from the recording
			// slider's left edge.
			this.recordingWaveformLeft.Size = new Size( this.recordingPanel.Width - labelWidth - gainLabelWidth - this.recordingVolumeTrack.Left, waveformHeight );
			this.recordingWaveformLeft.Parent = this.recordingPanel;
			this.recordingWaveformLeft.Location = new Point( this.recordingVolumeTrack.Left + labelWidth, this.recordingVolumeTrack.Bottom );
			this.recordingWaveformLeft.BackColor = Theme.PanelBackground;
			this.recordingWaveformLeft.ForeColor = Theme.FailureColor;
			this.recordingWaveformLeft.BorderStyle= System.Windows.Forms.BorderStyle.FixedSingle;
			this.recordingWaveformLeft.Start();
			this.recordingReceiverLeft = new WaveformStreamReceiver( this.recordingWaveformLeft );
			
			recordingLeftCaption = new Label();
			recordingLeftCaption.Parent = recordingPanel;
			recordingLeftCaption.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold );
			recordingLeftCaption.AutoSize = true;
			recordingLeftCaption.Location = new System.Drawing.Point( recordingWaveformLeft.Left, recordingWaveformLeft.Bottom + 4 );
			
			recordingLeftGainLabel = new Label();
			recordingLeftGainLabel.Parent = recordingPanel;
			recordingLeftGainLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular );
			recordingLeftGainLabel.AutoSize = true;
			recordingLeftGainLabel.Location = new System.Drawing.Point( recordingLeftCaption.Left, recordingLeftCaption.Bottom );
			recordingLeftGainLabel.Text = "0 dB";

			recordingLeftGainTrack = new TrackBar();
			recordingLeftGainTrack.Parent = recordingPanel;
			recordingLeftGainTrack.AutoSize = false;
			recordingLeftGainTrack.MinimumSize = new System.Drawing.Size( 0 , 0 );
			recordingLeftGainTrack.Size = new System.Drawing.Size( recordingWaveformLeft.Right - recordingWaveformLeft.Left - 50, 30 );
			recordingLeftGainTrack.Location = new System.Drawing.Point( recordingWaveformLeft.Left+50, recordingWaveformLeft.Bottom );
			recordingLeftGainTrack.Minimum = -30;
			recordingLeftGainTrack.Maximum = 30;
			recordingLeftGainTrack.Value = 0;
			recordingLeftGainTrack.ValueChanged += new EventHandler(this.OnRecordingLeftGainChanged);

			this.recordingWaveformRight = new WaveformView();
			this.recordingWaveformRight.Parent = this.recordingPanel;
			this.recordingWaveformRight.Size = new Size( recordingWaveformLeft.Width, waveformHeight );
			this.recordingWaveformRight.Location = new Point( recordingWaveformLeft.Left, recordingLeftGainTrack.Bottom + 4 );
			this.recordingWaveformRight.BackColor = Theme.PanelBackground;
			this.recordingWaveformRight.ForeColor = Theme.FailureColor;
			this.recordingWaveformRight.BorderStyle= System.Windows.Forms.BorderStyle.FixedSingle;
			this.recordingWaveformRight.Start();
			recordingReceiverRight = new WaveformStreamReceiver( this.recordingWaveformRight );
						
			recordingRightCaption = new Label();
			recordingRightCaption.Parent = recordingPanel;
			recordingRightCaption.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Bold );
			recordingRightCaption.AutoSize = true;
			recordingRightCaption.Location = new System.Drawing.Point( recordingWaveformRight.Left, recordingWaveformRight.Bottom + 4 );
			
			recordingRightGainLabel = new Label();
			recordingRightGainLabel.Parent = recordingPanel;
			recordingRightGainLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular );
			recordingRightGainLabel.AutoSize = true;
			recordingRightGainLabel.Location = new System.Drawing.Point( recordingRightCaption.Left, recordingRightCaption.Bottom );
			recordingRightGainLabel.Text = "0 dB";

			recordingRightGainTrack = new TrackBar();
			recordingRightGainTrack.Parent = recordingPanel;
			recordingRightGainTrack.AutoSize = false;
			recordingRightGainTrack.MinimumSize = new System.Drawing.Size( 0 , 0 );
			recordingRightGainTrack.Size = new System.Drawing.Size( recordingWaveformRight.Right - recordingWaveformRight.Left - 50, 30 );
			recordingRightGainTrack.Location = new System.Drawing.Point(recordingWaveformRight.Left+50, recordingWaveformRight.Bottom);
			recordingRightGainTrack.Minimum = -30;
			recordingRightGainTrack.Maximum = 30;
			recordingRightGainTrack.Value = 0;
			recordingRightGainTrack.ValueChanged += new EventHandler(this.OnRecordingRightGainChanged);

			this.recordingPanel.Size = new Size( this.rootPanel.Width, recordingRightGainTrack.Bottom + 4 );
		}
		
		top = this.recordingPanel.Bottom;
		this.handsetPanel = new System.Windows.Forms.Panel();
		this.handsetPanel.Parent = this.rootPanel;
		this.handsetPanel.BackColor = rowColors[(int)(panelIndex++%2)];
		this.handsetPanel.Location = new Point( 0, top + 5 );
		
		this.handsetLabel = new Label();
		this.handsetLabel.Parent = this.handsetPanel;
		this.handsetLabel.Location = new Point( 20, 10);
		this.handsetLabel.Font = new Font(("Microsoft Sans Serif"), 8.0F, FontStyle.Bold);
		this.handsetLabel.AutoSize = true;

		this.handsetDeviceCombo = new ComboBox();
		this.handsetDeviceCombo.Parent = this.handsetPanel;
		this.handsetDeviceCombo.Location = new Point( this.handsetLabel.Left, this.handsetLabel.Top + this.handsetLabel.Height + 3  );
		this.handsetDeviceCombo.Size = new System.Drawing.Size(400, 30);
		this.handsetDeviceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
		this.handsetDeviceCombo.Text = String.Empty;
		this.handsetDeviceCombo.SelectedValueChanged += new System.EventHandler(this.OnDeviceSelected);
		this.handsetDeviceCombo.Tag = (MixerControl.StudyAudioDevice.base_Receive);		
		this.handsetDeviceCombo.TabStop = false;
		this.handsetDeviceCombo.Enabled = !compactLayout;
		if( compactLayout )
		{
			this.handsetDeviceCombo.Visible = false;
			this.handsetDeviceCombo.Top = this.handsetDeviceCombo.Top - this.handsetDeviceCombo.Height;
		}
		
		this.handsetVolumeTrack = new TrackBar();
		this.handsetVolumeTrack.Parent = this.handsetPanel;
		this.handsetVolumeTrack.Location = new Point( this.handsetDeviceCombo.Left, this.handsetDeviceCombo.Top + this.handsetDeviceCombo.Height + 3 );
		this.handsetVolumeTrack.Size = this.playbackVolumeTrack.Size;
		this.handsetVolumeTrack.Minimum = 0;
		this.handsetVolumeTrack.Maximum = 100;
		this.handsetVolumeTrack.TickFrequency = 10;
		this.handsetVolumeTrack.Scroll += new System.EventHandler( this.OnDeviceVolumeScrolled );
		this.handsetVolumeTrack.Tag = (MixerControl.StudyAudioDevice.base_Receive);
		this.handsetVolumeTrack.Enabled = false;
		this.handsetVolumeTrack.TabStop = false;
		
		this.handsetPanel.Size = new System.Drawing.Size( this.rootPanel.Width, this.handsetVolumeTrack.Bottom + 10 );

		top = this.handsetPanel.Bottom;
		this.basePanel = new System.Windows.Forms.Panel();
		this.basePanel.Parent = this.rootPanel;
		this.basePanel.BackColor = rowColors[(int)(panelIndex++%2)];
		this.basePanel.Location = new Point( 0, top + 5 );
		
		this.baseLabel = new Label();
		this.baseLabel.Parent = this.basePanel;
		this.baseLabel.Location = new Point( 20, 10 );
		this.baseLabel.Font = this.playbackLabel.Font;
		this.baseLabel.AutoSize = this.playbackLabel.AutoSize;
		// The base label and combo can be used only on legacy systems; elsewhere they only show
		// the device mirrored from playback.
		this.baseLabel.Enabled = isLegacyOs;

		this.baseDeviceCombo = new ComboBox();
		this.baseDeviceCombo.Parent = this.basePanel;
		this.baseDeviceCombo.Location = new Point( this.baseLabel.Left, this.baseLabel.Bottom + 3 );
		this.baseDeviceCombo.Size = this.playbackDeviceCombo.Size;
		this.baseDeviceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
		this.baseDeviceCombo.SelectedValueChanged += new System.EventHandler(this.OnDeviceSelected);
		this.baseDeviceCombo.Tag = (MixerControl.StudyAudioDevice.loopback);
		this.baseDeviceCombo.Enabled = isLegacyOs;		
		this.baseDeviceCombo.TabStop = false;
		if( compactLayout )
		{
			this.baseDeviceCombo.Visible = false;
			this.baseDeviceCombo.Top = this.baseDeviceCombo.Top - this.baseDeviceCombo.Height;
		}
		
		this.baseVolumeTrack = new TrackBar();
		this.baseVolumeTrack.Parent = this.basePanel;
		this.baseVolumeTrack.Location = new Point( this.baseDeviceCombo.Left, this.baseDeviceCombo.Bottom + 3 );
		this.baseVolumeTrack.Size = this.playbackVolumeTrack.Size;
		this.baseVolumeTrack.Minimum = 0;
		this.baseVolumeTrack.Maximum = 100;
		this.baseVolumeTrack.TickFrequency = 10;
		this.baseVolumeTrack.Scroll += new System.EventHandler( this.OnDeviceVolumeScrolled );
		this.baseVolumeTrack.Tag = (MixerControl.StudyAudioDevice.loopback);
		this.baseVolumeTrack.Enabled = false;
		this.baseVolumeTrack.TabStop = false;
		if( compactLayout )
		{
			this.baseDeviceCombo.Visible = false;
			this.baseDeviceCombo.Top = this.baseDeviceCombo.Top - this.baseDeviceCombo.Height;
		}

		this.basePanel.Size = new System.Drawing.Size( this.rootPanel.Width, baseVolumeTrack.Bottom );

		//hide unused controls
		if( panelMode == 1 )
		{
			// In mode 1 only the playback and recording rows remain visible. The handset and base
			// rows are still created, filled and updated from the mixer.
			this.basePanel.Visible = false;
			this.handsetPanel.Visible = false;
		}

		//make sure we have a vertical scroll bar if we need it
		this.rootPanel.AutoScroll = false;
		this.rootPanel.HorizontalScroll.Enabled = false;
		this.rootPanel.AutoScroll = true;

		// When the recording row reaches below the visible area, it gets 40 extra pixels of space
		// below its last control.
		if( this.recordingPanel.Bottom > this.rootPanel.Height )
		{
			this.recordingPanel.Height += 40;
		}
		
		//setup device dropdowns
		try
		{
			// Each combo except the base one gets a placeholder first entry at index 0. Choosing
			// it goes through AssociateDevice, which clears the role and disables the slider for a
			// device whose FullName is null.
			emptyDevice = new AudioDevice();
			emptyDevice.Type = DeviceType.None;
			this.playbackDeviceCombo.Items.Add( emptyDevice );
			// Each role is queried in its own try block, so a failed query leaves only its own
			// combo with just the placeholder while the others still fill.
			devices = GetMixer().GetAudioDevices( MixerControl.StudyAudioDevice.playback );
			if( devices != null )
			{
				foreach( AudioDevice device in devices )
				{
					playbackDeviceCombo.Items.Add( device );
					// On non-legacy systems the base combo receives the same playback devices, so
					// OnDeviceSelected can mirror the playback selection into it with IndexOf.
					if( !isLegacyOs )
					{
						this.baseDeviceCombo.Items.Add( device );
					}
				}
			}
		}
		catch( Exception exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed to query for a playback device: " + exception.ToString() } );
		}
		try
		{
			emptyDevice = new AudioDevice();
			emptyDevice.Type = DeviceType.Unknown;
			this.recordingDeviceCombo.Items.Add( emptyDevice );
			devices = GetMixer().GetAudioDevices( MixerControl.StudyAudioDevice.handsetReceive );
			if( devices != null )
			{
				foreach( AudioDevice device in devices )
				{
					this.recordingDeviceCombo.Items.Add( device );
				}
			}
		}
		catch( Exception exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed to query for handset receive device: " + exception.ToString() } );
		}
		try
		{
			emptyDevice = new AudioDevice();
			emptyDevice.Type = DeviceType.Unknown;
			this.handsetDeviceCombo.Items.Add( emptyDevice );
			devices = GetMixer().GetAudioDevices( MixerControl.StudyAudioDevice.base_Receive );
			if( devices != null )
			{
				foreach( AudioDevice device in devices )
				{
					handsetDeviceCombo.Items.Add( device );
				}
			}
		}
		catch( Exception exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed to query for base receive device: " + exception.ToString() } );
		}
		// Real loopback devices are listed only on legacy systems, and the base combo then has no
		// placeholder entry.
		if( isLegacyOs )
		{
			try
			{
				devices = GetMixer().GetAudioDevices( MixerControl.StudyAudioDevice.loopback );
				if( devices != null )
				{
					foreach( AudioDevice device in devices )
					{
						baseDeviceCombo.Items.Add( device );
					}
				}
			}
			catch( Exception exception )
			{
				LoggerClient.Log.LogError("", new String[] { " Failed to query for loopback device: " + exception.ToString() } );
			}
		}

		try
		{
			//hook in to listen for changes in the mixer device settings
			GetMixer().StorageValueChanged += new Mixer.ValueChangedHandler( this.OnStorageValueChanged );
			mixer.VolumeChanged += new Mixer.VolumeChangedHandler(this.OnMixerVolumeChanged);
			mixer.SidetoneChanged += new Mixer.SidetoneChangedHandler(this.OnMixerSidetoneChanged);
		}
		catch( Exception exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed to hook mixer events: " + exception.ToString() } );
		}

		// Sets all texts now that the controls exist. It can be called again later to switch
		// language, and each play button keeps the Play or Stop text that matches its Tag.
		this.ApplyLocalizedText();

		// Loading runs on a background thread so LoadConfiguration does not block the UI.
		// IsBackground lets the process exit without waiting for this thread.
		this.loadThread = new Thread( new ThreadStart( this.LoadThreadProc ) );
		this.loadThread.IsBackground = true;
		this.loadThread.Start();
	}
	
	/// <summary>
	/// The order matters: the panel is shown, the configuration is loaded, and the saved devices
	/// and sidetone state are applied before Enabled is posted. BeginInvoke calls run in the order
	/// they were posted, so enabling comes after the posted selection and sidetone work.
	/// </summary>
	void LoadSettings()
	{
		// This runs on the background load thread, so every control access is marshalled to the UI
		// thread. BeginInvoke does not wait, so the UI thread is never needed for loading to go on.
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.rootPanel.Visible = true; } ) );
		}
		else
		{
			this.rootPanel.Visible = true;
		}
		
		// The mixer's Tag is cast to String as the configuration source, so Tag must hold a string
		// or null.
		GetMixer().LoadConfiguration( (String)this.GetMixer().Tag );
		
		// Setting each combo's SelectedIndex raises SelectedValueChanged. OnDeviceSelected then
		// re-associates the device and, in mode 1, opens the tester streams for it.
		this.SelectAssociatedDevices();
		this.LoadSidetoneState();
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.rootPanel.Enabled = true; } ) );
		}
		else
		{
			this.rootPanel.Enabled = true;
		}
		// Clearing the field under loadLock tells Dispose the load is over; if Dispose took the
		// reference first, it only joins this thread.
		lock( this.loadLock )
		{
			this.loadThread = null;
		}
	}
	
	/// <summary>
	/// In nonzero modes, applies a stored gain change to its slider. A posted call runs this method
	/// again on the UI thread with the same arguments. Handset input maps to recording right, base
	/// input to recording left, handset output to playback right and base output to playback left.
	/// </summary>
	private void OnStorageValueChanged( Object sender, ValueChangedEventArgs args )
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.OnStorageValueChanged( sender, args ); } ) );
		}
		else
		{
			if( mode != 0 )
			{
				if( args.Name.Equals( (String)SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_INPUT_GAIN ) )
				{
					// args.Value is converted to Int32 and must lie within -30..30, or the
					// assignment throws. Setting Value raises ValueChanged, which writes the gain
					// back to storage as a Single.
					this.recordingRightGainTrack.Value = Convert.ToInt32( args.Value );
				}
				if( args.Name.Equals( (String)SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_INPUT_GAIN ) )
				{
					this.recordingLeftGainTrack.Value = Convert.ToInt32( args.Value );
				}
				if( args.Name.Equals( (String)SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_OUTPUT_GAIN ) )
				{
					this.playbackRightGainTrack.Value = Convert.ToInt32( args.Value );
				}
				if( args.Name.Equals( (String)SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_OUTPUT_GAIN ) )
				{
					this.playbackLeftGainTrack.Value = Convert.ToInt32( args.Value );
				}
			}
		}
	}
	
	/// <summary>
	/// Play-all shows Stop, with Tag true, while either channel's Tag is true; otherwise it shows
	/// Play.
	/// </summary>
	private void UpdatePlayAllButton()
	{
		if( this.rootPanel.InvokeRequired )
		{
			// When called from a tester callback thread, this posts itself. The per-channel update
			// was posted first, so the channel Tags it reads are already updated.
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.UpdatePlayAllButton(); } ) );
		}
		else
		{
			if( (Boolean)this.playLeftButton.Tag || (Boolean)this.playRightButton.Tag )
			{
				this.playAllButton.Tag = true;
				this.playAllButton.Text = this.stopText;
			}
			else
			{
				this.playAllButton.Tag = false;
				this.playAllButton.Text = this.playText;
			}		
		}
	}
	
	/// <summary>
	/// Sets the Tag and the text together, so the Tag always matches the Play or Stop caption.
	/// </summary>
	private void UpdatePlayLeftButton( Boolean isPlaying )
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.UpdatePlayLeftButton( isPlaying ); } ) );
		}
		else
		{
			if( isPlaying )
			{
				this.playLeftButton.Tag = true;
				this.playLeftButton.Text = this.stopText;
			}
			else
			{
				this.playLeftButton.Tag = false;
				this.playLeftButton.Text = this.playText;
			}
		}
	}
	
	/// <summary>
	/// isPlaying is the state before the click. False opens the output at Theme.LookupKeyFirst and
	/// plays it; true pauses it. Nothing happens when no output is open.
	/// </summary>
	private void ToggleLeftPlayback( Boolean isPlaying )
	{
		if( this.leftOutput != null )
		{
			if( !isPlaying )
			{
				this.leftOutput.Open( Theme.LookupKeyFirst );
				this.leftOutput.Play();
			}
			else
			{
				this.leftOutput.Pause();
			}
		}
	}
	
	private void UpdatePlayRightButton( Boolean isPlaying )
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.UpdatePlayRightButton( isPlaying ); } ) );
		}
		else
		{
			if( isPlaying )
			{
				this.playRightButton.Tag = true;
				this.playRightButton.Text = this.stopText;
			}
			else
			{
				this.playRightButton.Tag = false;
				this.playRightButton.Text = this.playText;
			}
		}
	}
	
	/// <summary>
	/// The right-channel counterpart of ToggleLeftPlayback, using rightOutput.
	/// </summary>
	private void ToggleRightPlayback( Boolean isPlaying )
	{
		if( this.rightOutput != null )
		{
			if( !isPlaying )
			{
				this.rightOutput.Open( Theme.LookupKeyFirst );
				this.rightOutput.Play();
			}
			else
			{
				this.rightOutput.Pause();
			}
		}
	}

	/// <summary>
	/// If either channel is playing, both are paused; otherwise both are started. With left playing
	/// and right stopped, isPlaying is true, so both Pause calls run and all three buttons end up
	/// showing Play.
	/// </summary>
	private void OnPlayAllClicked( Object sender, EventArgs args )
	{
		Boolean isPlaying = (bool)this.playLeftButton.Tag || (bool)this.playRightButton.Tag;
		this.ToggleLeftPlayback( isPlaying );
		this.UpdatePlayLeftButton( !isPlaying );
		this.ToggleRightPlayback( isPlaying );
		this.UpdatePlayRightButton( !isPlaying );
		this.UpdatePlayAllButton();
	}

	/// <summary>
	/// Toggles only the left channel from its own Tag, then recomputes play-all from both Tags.
	/// </summary>
	private void OnPlayLeftClicked( Object sender, EventArgs args )
	{
		Boolean isPlaying = (bool)this.playLeftButton.Tag;
		this.ToggleLeftPlayback( isPlaying );
		this.UpdatePlayLeftButton( !isPlaying );
		this.UpdatePlayAllButton();
	}
	
	private void OnPlayRightClicked( Object sender, EventArgs args )
	{
		Boolean isPlaying = (bool)this.playRightButton.Tag;
		this.ToggleRightPlayback( isPlaying );
		this.UpdatePlayRightButton( !isPlaying );
		this.UpdatePlayAllButton();
	}
	
	/// <summary>
	/// Shows the value with a dB suffix (-12 becomes "-12 dB"), applies it to the open left output,
	/// and stores it as the base output gain, a Single.
	/// </summary>
	private void OnPlaybackLeftGainChanged( Object sender, EventArgs args )
	{
		this.playbackLeftGainLabel.Text = this.playbackLeftGainTrack.Value + " dB";
		if( this.leftOutput != null )
		{
			this.leftOutput.setGain( (Single)this.playbackLeftGainTrack.Value );
		}
		if( this.GetMixer() != null )
		{
			this.GetMixer().SetStorageValue( SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_OUTPUT_GAIN, (Single)this.playbackLeftGainTrack.Value );
		}
	}
	
	/// <summary>
	/// Same as the left handler, but stores the value as the handset output gain.
	/// </summary>
	private void OnPlaybackRightGainChanged( Object sender, EventArgs args )
	{
		this.playbackRightGainLabel.Text = this.playbackRightGainTrack.Value + " dB";
		if( this.rightOutput != null )
		{
			this.rightOutput.setGain( (Single)this.playbackRightGainTrack.Value );
		}
		if( this.GetMixer() != null )
		{
			this.GetMixer().SetStorageValue( SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_OUTPUT_GAIN, (Single)this.playbackRightGainTrack.Value );
		}
	}
	
	/// <summary>
	/// The recording left slider drives the left input and the stored base input gain; the right
	/// slider below drives the handset input gain.
	/// </summary>
	private void OnRecordingLeftGainChanged( Object sender, EventArgs args )
	{
		this.recordingLeftGainLabel.Text = this.recordingLeftGainTrack.Value + " dB";
		if( this.leftInput != null )
		{
			this.leftInput.setGain( (Single)this.recordingLeftGainTrack.Value );
		}
		if( this.GetMixer() != null )
		{
			this.GetMixer().SetStorageValue( SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_INPUT_GAIN, (Single)this.recordingLeftGainTrack.Value );
		}
	}
	
	private void OnRecordingRightGainChanged( Object sender, EventArgs args )
	{
		this.recordingRightGainLabel.Text = this.recordingRightGainTrack.Value + " dB";
		if( this.rightInput != null )
		{
			this.rightInput.setGain( (Single)this.recordingRightGainTrack.Value );
		}
		if( this.GetMixer() != null )
		{
			this.GetMixer().SetStorageValue( SYNEVELCommonDefs.SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_INPUT_GAIN, (Single)this.recordingRightGainTrack.Value );
		}
	}

	/// <summary>
	/// Selects each role's associated device. When the list holds no equal item, IndexOf returns
	/// -1, which clears the selection, and OnDeviceSelected then returns on the null SelectedItem.
	/// A role with no associated device keeps its current selection.
	/// </summary>
	private void SelectAssociatedDevices()
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.SelectAssociatedDevices(); } ) );
		}
		else
		{
			AudioDevice playbackDevice = this.GetMixer().GetAssociatedDevice( MixerControl.StudyAudioDevice.playback );
			AudioDevice recordingDevice = this.GetMixer().GetAssociatedDevice( MixerControl.StudyAudioDevice.handsetReceive );
			AudioDevice handsetDevice = this.GetMixer().GetAssociatedDevice( MixerControl.StudyAudioDevice.base_Receive );
			AudioDevice baseDevice = this.GetMixer().GetAssociatedDevice( MixerControl.StudyAudioDevice.loopback);

			if( playbackDevice != null )
			{
				this.playbackDeviceCombo.SelectedIndex = this.playbackDeviceCombo.Items.IndexOf( playbackDevice );
			}
			if( recordingDevice != null )
			{
				this.recordingDeviceCombo.SelectedIndex = this.recordingDeviceCombo.Items.IndexOf( recordingDevice );
			}
			if( handsetDevice != null )
			{
				this.handsetDeviceCombo.SelectedIndex = this.handsetDeviceCombo.Items.IndexOf( handsetDevice );
			}
			if( baseDevice != null )
			{
				this.baseDeviceCombo.SelectedIndex = this.baseDeviceCombo.Items.IndexOf( baseDevice );
			}
		}
	}
	
	/// <summary>
	/// Mode 0 reads the mute state into the checkbox, and an InvalidOperationException leaves it
	/// unchecked. Setting Checked raises CheckedChanged when the value changes, which writes mute
	/// back to the mixer and shows or hides the slider.
	/// </summary>
	private void LoadSidetoneState()
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.LoadSidetoneState(); } ) );
		}
		else
		{
			if( this.showSidetone )
			{
				try
				{
					Boolean isMuted = false;
					this.GetMixer().GetSidetoneMute( ref isMuted );
					this.sidetoneCheckBox.Checked = !isMuted;
				}
				catch( InvalidOperationException )
				{
					this.sidetoneCheckBox.Checked = false;
				}
			}
			else
			{
				try
				{
					this.GetMixer().SetSidetoneMute( true );
				}
				catch( Exception )
				{
					//if we fail it is ok, this is just a fail safe
				}
			}
		}
	}

	/// <summary>
	/// Maps the role to its slider. A device with a null FullName clears the association and leaves
	/// the slider disabled at 0; otherwise the device is associated and its volume copied into the
	/// slider. Any failure is logged and rethrown to the caller.
	/// </summary>
	private void AssociateDevice( AudioDevice device, MixerControl.StudyAudioDevice deviceRole )
	{
		try
		{
			TrackBar volumeTrack;
			Boolean canEnable = true;
			volumeTrack = null;
			switch( deviceRole )
			{
				case MixerControl.StudyAudioDevice.playback:
					volumeTrack = this.playbackVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.handsetReceive:
					volumeTrack = this.recordingVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.base_Receive:
					volumeTrack = this.handsetVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.loopback:
					volumeTrack = this.baseVolumeTrack;
					// The base slider is enabled only on legacy systems, even when a device is
					// associated.
					canEnable = isLegacyOs;
					break;
			}

			if( device.FullName == null )
			{
				volumeTrack.Enabled = false;
				volumeTrack.Value = 0;
				this.GetMixer().AssociateDevice( deviceRole, null );
			}
			else
			{
				volumeTrack.Enabled = canEnable;
				this.GetMixer().AssociateDevice( deviceRole, device );

				Single volume = this.GetMixer().GetVolume( deviceRole );
				// Volume is truncated into slider steps, so 0.456 becomes 45. A volume outside
				// 0.0..1.0 would make the slider assignment throw, which is logged and rethrown.
				volumeTrack.Value = (Int32)(volume * 100);
				toolTip.SetToolTip( (Control)volumeTrack, volumeTrack.Value.ToString() );
			}
		}
		catch( Exception exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed setting audio wizard device: " + exception.ToString() } );
			throw exception;
		}
	}

	/// <summary>
	/// Reads each text from localization with an English fallback and skips controls that the
	/// current mode does not create. The sidetone strings are only stored here;
	/// OnMixerSidetoneChanged puts them on the checkbox.
	/// </summary>
	public void ApplyLocalizedText()
	{
		this.sidetoneEnableText = this.GetLocalization().GetString( "Text.Sidetone.Enable", "Enable Sidetone" );
		this.sidetoneUnavailableText = this.GetLocalization().GetString( "Text.Sidetone.Unavailable", "Sidetone not available" );
		if( this.playbackLabel != null )
		{
			this.playbackLabel.Text = this.GetLocalization().GetString( "Text.Playback", "Speakerphone:" );
		}
		if( this.recordingLabel != null )
		{
			this.recordingLabel.Text = this.GetLocalization().GetString( "Text.HandsetMic", "Handset Mic" );
		}
		if( this.handsetLabel != null )
		{
			this.handsetLabel.Text = this.GetLocalization().GetString( "Text.BaseMic", "Base Mic" );
		}
		if( this.baseLabel != null )
		{
			this.baseLabel.Text = this.GetLocalization().GetString( "Text.Loopback", "Sidetone:" );
		}
		if( this.recordingLeftCaption != null )
		{
			this.recordingLeftCaption.Text = this.GetLocalization().GetString( "Text.Input", "Input" );
		}
		if( this.recordingRightCaption != null )
		{
			this.recordingRightCaption.Text = this.GetLocalization().GetString( "Text.InputGain", "Input Gain" );
		}
		if( this.playbackLeftCaption != null )
		{
			this.playbackLeftCaption.Text = this.GetLocalization().GetString( "Text.Input", "Input" );
		}
		if( this.playbackRightCaption != null )
		{
			this.playbackRightCaption.Text = this.GetLocalization().GetString( "Text.InputGain", "Input Gain" );
		}
		this.playText = this.GetLocalization().GetString( "Text.Play", "Play" );
		this.stopText = this.GetLocalization().GetString( "Text.Stop", "Stop" );
		if( this.playAllButton != null )
		{
			if( !(Boolean)this.playAllButton.Tag )
			{
				this.playAllButton.Text = this.playText;
			}
			else
			{
				this.playAllButton.Text = this.stopText;
			}
		}
		if( this.playLeftButton != null )
		{
			if( !(Boolean)this.playLeftButton.Tag )
			{
				this.playLeftButton.Text = this.playText;
			}
			else
			{
				this.playLeftButton.Text = this.stopText;
			}
		}
		if( this.playRightButton != null )
		{
			if( !(Boolean)this.playRightButton.Tag )
			{
				this.playRightButton.Text = this.playText;
			}
			else
			{
				this.playRightButton.Text = this.stopText;
			}
		}
	}

	/// <summary>
	/// Checking shows the sidetone slider and unmutes sidetone. The two caught exceptions are
	/// ignored, so the checkbox keeps the state it was given.
	/// </summary>
	private void OnSidetoneCheckedChanged( Object sender, EventArgs args )
	{
		this.sidetoneVolumeTrack.Visible = this.sidetoneCheckBox.Checked;

		try
		{
			this.GetMixer().SetSidetoneMute( !this.sidetoneCheckBox.Checked );
		}
		catch( InvalidOperationException )
		{
			//nothing to do, we cannot change the sidetone
		}
		catch( SetVolumeFailedException )
		{
			//we cannot set the sidetone
		}
	}
	
	/// <summary>
	/// Posts itself to the parent's thread with the same arguments. On the UI thread it converts
	/// 0.0..1.0 into slider steps (0.8 becomes 80) and updates the slider for the role. In nonzero
	/// modes it reapplies the output gains after a playback volume change.
	/// </summary>
	private void OnMixerVolumeChanged( Object sender, VolumeChangedEventArgs args )
	{
		if( rootPanel == null || rootPanel.Parent == null )
		{
			return; //we have been disposed of but we are somehow still getting a callback
		}

		if( rootPanel.Parent.InvokeRequired )
		{
			// BeginInvoke takes a Delegate, so the method is cast to the mixer's handler type and
			// the argument array matches its parameters.
			rootPanel.Parent.BeginInvoke( (Mixer.VolumeChangedHandler)this.OnMixerVolumeChanged, new Object[] { sender, args } );
		}
		else
		{
			Int32 volume = (Int32)(args.Volume * 100);
			TrackBar volumeTrack = null;
			switch( args.Device )
			{
				case MixerControl.StudyAudioDevice.playback:
					volumeTrack = playbackVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.handsetReceive:
					volumeTrack = recordingVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.base_Receive:
					volumeTrack = handsetVolumeTrack;
					break;
				case MixerControl.StudyAudioDevice.loopback:
					volumeTrack = baseVolumeTrack;
					break;
			}
			volumeTrack.Value = volume;
			toolTip.SetToolTip( (Control)volumeTrack, volume.ToString() );
			if( mode != 0 )
			{
				if( args.Device == MixerControl.StudyAudioDevice.playback )
				{
					ApplyOutputGains();
				}
			}
		}
	}
	
	private void OnMixerSidetoneChanged( Object sender, SidetoneChangedEventArgs args )
	{
		// Also returns when sidetone is hidden, so sidetone events are ignored outside mode 0.
		if( rootPanel == null || rootPanel.Parent == null || !this.showSidetone )
		{
			return; //we have been disposed of but we are somehow still getting a callback
		}

		if( rootPanel.Parent.InvokeRequired )
		{
			rootPanel.Parent.BeginInvoke( (Mixer.SidetoneChangedHandler)this.OnMixerSidetoneChanged, new Object[] { sender, args } );
		}
		else
		{
			// Unsupported sidetone unchecks the box, which also tries to mute, then disables it
			// and shows the unavailable text. Otherwise the enable text returns, the slider takes
			// the volume (0.25 becomes 25) and Checked is the inverse of IsMuted.
			if( !args.IsSidetoneSupported )
			{
				this.sidetoneCheckBox.Checked = false;
				this.sidetoneCheckBox.Enabled = false;
				this.sidetoneCheckBox.Text = sidetoneUnavailableText;
			}
			else
			{
				this.sidetoneCheckBox.Text = sidetoneEnableText;
				this.sidetoneCheckBox.Enabled = true;
				this.sidetoneVolumeTrack.Value =  (Int32)( args.Volume * 100 );
				this.sidetoneCheckBox.Checked = !args.IsMuted;
			}
		}
	}

	/// <summary>
	/// sender must be a TrackBar whose Tag is a StudyAudioDevice. The handler acts only when the
	/// role has an associated device, and a slider value of 45 is sent as 0.45. A failed SetVolume
	/// is logged and the tooltip is still updated.
	/// </summary>
	public void OnDeviceVolumeScrolled( Object sender, EventArgs args)
	{
		TrackBar volumeTrack = (TrackBar)sender;
		MixerControl.StudyAudioDevice deviceRole = (MixerControl.StudyAudioDevice)volumeTrack.Tag;
		if( this.GetMixer().GetAssociatedDevice( deviceRole ) != null )
		{
			Single volume = (Single)(volumeTrack.Value) / 100.0f;
			try
			{
				this.GetMixer().SetVolume( deviceRole, volume );
			}
			catch( Exception exception )
			{
				LoggerClient.Log.LogError("", new String[] { " Failed setting volume: " + exception.ToString() } );
			}
			this.toolTip.SetToolTip( (Control)volumeTrack, volumeTrack.Value.ToString() );
		}
	}
	
	/// <summary>
	/// A slider value of 30 sets sidetone volume 0.3. An InvalidOperationException skips the
	/// tooltip update, because it is thrown before that line.
	/// </summary>
	private void OnSidetoneVolumeScrolled( Object sender, EventArgs args )
	{
		try
		{
			this.GetMixer().SetSidetoneVolume( (Single)(this.sidetoneVolumeTrack.Value) / 100.0f );
			this.toolTip.SetToolTip( (Control)this.sidetoneVolumeTrack, this.sidetoneVolumeTrack.Value.ToString() );
		}
		catch( InvalidOperationException )
		{
			//do nothing, this means we cannot set the sidetone volume
		}
	}

	/// <summary>
	/// A null selected item, from a cleared selection, is ignored. Only InvalidOperationException
	/// is caught here; other exceptions rethrown by AssociateDevice leave this handler.
	/// </summary>
	private void OnDeviceSelected( Object sender, EventArgs args )
	{
		ComboBox combo = (ComboBox)sender;
		MixerControl.StudyAudioDevice deviceRole = (MixerControl.StudyAudioDevice)combo.Tag;
		AudioDevice device = (AudioDevice)combo.SelectedItem;
		if( device == null )
		{
			return;
		}
		try
		{
			this.AssociateDevice( device, deviceRole );
			if( mode != 0 )
			{
				if( deviceRole == MixerControl.StudyAudioDevice.handsetReceive )
				{
					if( this.leftInput != null )
					{
						this.tester.CloseInput( this.leftInput );
					}
					if( this.rightInput != null )
					{
						this.tester.CloseInput( this.rightInput );
					}
					// Both channels of the same device are opened: channelBase feeds the left
					// recording view and channelHandset the right. The current slider gains are
					// then applied to the new inputs.
					this.leftInput = this.tester.OpenPhoneInput( device.FullName, CTesterInterface.PhoneSystemChannel.channelBase, recordingReceiverLeft );
					this.rightInput = this.tester.OpenPhoneInput( device.FullName, CTesterInterface.PhoneSystemChannel.channelHandset, recordingReceiverRight );
					this.ApplyInputGains();
				}
				if( deviceRole == MixerControl.StudyAudioDevice.playback )
				{
					if( this.leftOutput != null )
					{
						this.tester.CloseOutput( this.leftOutput );
					}
					if( this.rightOutput != null )
					{
						this.tester.CloseOutput( this.rightOutput );
					}
					this.leftOutput = this.tester.OpenPhoneOutput( device.FullName, CTesterInterface.PhoneSystemChannel.channelBase, this.playbackReceiverLeft );
					this.rightOutput = this.tester.OpenPhoneOutput( device.FullName, CTesterInterface.PhoneSystemChannel.channelHandset, playbackReceiverRight );
					// The stopped events reset the button captions to Play when an output reports
					// that playback stopped; the callbacks post their updates to the UI thread.
					leftOutput.OnPlaybackStopped += new ExternalOutputControl.OnPlaybackStoppedHandler(OnLeftPlaybackStopped);
					rightOutput.OnPlaybackStopped += new ExternalOutputControl.OnPlaybackStoppedHandler(OnRightPlaybackStopped);
					this.ApplyOutputGains();
				}
			}
			// Mirrors the playback device into the base combo. This raises OnDeviceSelected for
			// the loopback role, which associates the same device with its slider disabled; if the
			// device is not listed, the cleared selection is ignored.
			if( !isLegacyOs )
			{
				if( deviceRole == MixerControl.StudyAudioDevice.playback )
				{
					AudioDevice playbackDevice = this.GetMixer().GetAssociatedDevice( MixerControl.StudyAudioDevice.playback);
					this.baseDeviceCombo.SelectedIndex = this.baseDeviceCombo.Items.IndexOf( playbackDevice );
				}
			}
		}
		catch( InvalidOperationException exception )
		{
			LoggerClient.Log.LogError("", new String[] { " Failed changing audio wizard device: " + exception.ToString() } );
		}
	}

	/// <summary>
	/// Pushes the current playback slider gains into the open outputs. It is called after outputs
	/// open and after a playback volume change.
	/// </summary>
	private void ApplyOutputGains()
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.ApplyOutputGains(); } ) );
		}
		else
		{
			if( mode != 0 )
			{
				if( this.leftOutput != null )
				{
					this.leftOutput.setGain( (Single)this.playbackLeftGainTrack.Value );
				}
				if( this.rightOutput != null )
				{
					this.rightOutput.setGain( (Single)this.playbackRightGainTrack.Value );
				}
			}
		}
	}

	/// <summary>
	/// The input-side counterpart: the recording slider gains go to the open inputs in nonzero
	/// modes.
	/// </summary>
	private void ApplyInputGains()
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.ApplyOutputGains(); } ) );
		}
		else
		{
			if( this.mode != 0 )
			{
				if( this.leftInput != null )
				{
					this.leftInput.setGain( (Single)this.recordingLeftGainTrack.Value );
				}
				if( this.rightInput != null )
				{
					this.rightInput.setGain( (Single)this.recordingRightGainTrack.Value );
				}
			}
		}
	}

	/// <summary>
	/// On the UI thread, applies the output gains first and then the input gains.
	/// </summary>
	private void ApplyAllGains()
	{
		if( this.rootPanel.InvokeRequired )
		{
			this.rootPanel.BeginInvoke( (MethodInvoker)( () => { this.ApplyAllGains(); } ) );
		}
		else
		{
			this.ApplyOutputGains();
			this.ApplyInputGains();
		}
	}

	/// <summary>
	/// Raised by the right output when playback stops. Both updates post themselves when called off
	/// the UI thread.
	/// </summary>
	private void OnRightPlaybackStopped()
	{
		this.UpdatePlayRightButton( false );
		this.UpdatePlayAllButton();
	}

	private void OnLeftPlaybackStopped()
	{
		this.UpdatePlayLeftButton( false );
		this.UpdatePlayAllButton();
	}

	public Mixer GetMixer()
	{
		return this.mixer;
	}
	
	public void SetMixer( Mixer value )
	{
		this.mixer = value;
	}

	public StudentLocalization.Localization GetLocalization()
	{
		return this.localization;
	}

	public void SetLocalization( StudentLocalization.Localization value )
	{
		this.localization = value;
	}

	public void SetCompactLayout( Boolean value )
	{
		this.compactLayout = value;
	}

	/// <summary>
	/// Hides the panel, waits for the loader, closes the streams through the tester, then disposes
	/// the views, controls and mixer, so tester and mixer must still be usable at this point.
	/// </summary>
	public void Dispose()
	{
		this.rootPanel.Visible = false;
		// Dispose waits up to 10 seconds for a load that is still running and aborts it after
		// that. loadLock is released before waiting, so LoadSettings can finish meanwhile.
		Thread pendingThread;
		lock( this.loadLock )
		{
			pendingThread = this.loadThread;
			this.loadThread = null;
		}
		if( pendingThread != null )
		{
			if( pendingThread.IsAlive )
			{
				if( !pendingThread.Join( 10000 ) )
				{
					pendingThread.Abort();
				}
			}
		}
		
		if( this.leftInput != null )
		{
			this.tester.CloseInput( this.leftInput );
		}
		if( this.rightInput != null )
		{
			this.tester.CloseInput( this.rightInput );
		}

		if( this.leftOutput != null )
		{
			this.tester.CloseOutput( this.leftOutput );
		}
		if( this.rightOutput != null )
		{
			this.tester.CloseOutput( this.rightOutput );
		}

		if( this.recordingWaveformLeft != null )
		{
			this.recordingWaveformLeft.Dispose();
		}
		if( this.recordingWaveformRight != null )
		{
			this.recordingWaveformRight.Dispose();
		}
		if( this.playbackWaveformLeft != null )
		{
			this.playbackWaveformLeft.Dispose();
		}
		if( this.playbackWaveformRight != null )
		{
			this.playbackWaveformRight.Dispose();
		}
		
		this.playbackDeviceCombo.Dispose();
		this.baseDeviceCombo.Dispose();
		this.handsetDeviceCombo.Dispose();
		this.recordingDeviceCombo.Dispose();
		
		this.playbackLabel.Dispose();
		this.baseLabel.Dispose();
		this.handsetLabel.Dispose();
		this.recordingLabel.Dispose();

		this.playbackVolumeTrack.Dispose();
		this.baseVolumeTrack.Dispose();
		this.handsetVolumeTrack.Dispose();
		this.recordingVolumeTrack.Dispose();
		
		this.toolTip.Dispose();
		// Disposing rootPanel also disposes its rows and their remaining children, including the
		// captions, gain sliders and buttons not disposed above.
		this.rootPanel.Dispose();
		
		this.localization = null;
		this.mixer.Dispose();
		this.mixer = null;
	}

	/// <summary>
	/// Thread entry point started by Initialize; all of the loading work happens in LoadSettings.
	/// </summary>
	private void LoadThreadProc()
	{
		this.LoadSettings();
	}
}

/*
 * A dialog that steps through the audio devices chosen in a host AudioSettingsPanel, one device
 * per step, where the user sets each device's volume and runs a timed test. On load it gathers the
 * host's non-empty device combos into wizardElements, lays out the controls, loads localized text
 * and shows the step that wizardPlaybackCounter points at. The Tag of the current combo holds a
 * StudyAudioDevice value, and every switch here branches on it. The test button starts playback or
 * capture on a Tester and enables BlinkingTimer. Each tick then widens indicator labels inside
 * pnlProgBar and moves deviceToolStatus from Recording to Playing and back to StartTest. form_Load
 * reads studentMain and resXMan, so SetHost and SetLocalization must be called before the form is
 * shown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using StudentLocalization;
using System.Threading;
using AudioTester;
using System.Diagnostics;

using mx = MixerControl;


/// <summary>
/// The Tester in testerClass is replaced each time the user moves to another device, so each device
/// step starts with a fresh tester.
/// </summary>
public sealed class AudioCheckForm : Form {


    /// <summary>
    /// StartTest is idle and allows navigation. Recording widens the capture indicator and Playing
    /// widens the playback indicator. The test button and the timer ticks set the phase, and
    /// UpdateButtons reads it.
    /// </summary>
    private enum AudioPhase { StartTest, Recording, Playing }

    // -------- BEGIN FORM CONTROLS -------------
    #region Form Controls

    private Panel Panel2;
    private PictureBox PictureBox3;
    private Label lbl3;
    private Label lbl4;
    private Panel Panel3;
    private Label Label1; private Button BtnNext; private Button BtnPrev;
    private Button BtnGo; private Label lblDevice; private Label lblDevice1;

    private Panel pnlProgBar; private Label lblProgBar; private Button BtnLogTest;
    private Label lblAcceptance; private Label lblVuMeter; private Label lblVuMeter1;
    /// <summary>
    /// These three labels sit inside pnlProgBar, and timer ticks widen the two indicators to draw
    /// the progress.
    /// </summary>
    private Label ProgressPanel; private Label VuMeterIndicator; private Label VuMeterCaptureIndicator;
    /// <summary>
    /// InitializeComponent sets Interval to 500 and form_Load overrides it to 110. Ticks only
    /// arrive while the test handler has the timer enabled.
    /// </summary>
    private System.Windows.Forms.Timer BlinkingTimer;
    private PictureBox RepModePictureBox; private PictureBox SimPictureBox;
    private System.ComponentModel.IContainer components;


    #endregion
    // --------- END OF CONTROLS ------------------


    // ---------- WORKING STATE ------------
    #region Working State

    private Localization resXMan;
    /// <summary>
    /// The track bar is built in form_Load rather than in InitializeComponent, with a range of 0 to
    /// 100. It mirrors the host track bar of whichever device is current.
    /// </summary>
    private TrackBar trkVolume;
    /// <summary>
    /// The host supplies the device combos, volume track bars, caption labels, mixer and tooltip.
    /// It is set only through SetHost.
    /// </summary>
    private AudioSettingsPanel studentMain;
    /// <summary>
    /// The index into wizardElements of the device being shown. It starts at 0 and only
    /// BrowseToNextDevice changes it.
    /// </summary>
    private int wizardPlaybackCounter;
    /// <summary>
    /// Starts at StartTest, the enum's first member and the default value of the field.
    /// </summary>
    private AudioPhase deviceToolStatus;
    private Tester testerClass;
    /// <summary>
    /// Holds the host's ComboBox objects in the order playback, recording, handset, base.
    /// BuildDevicesArray rebuilds it.
    /// </summary>
    private ArrayList wizardElements = new ArrayList();

    /// <summary>
    /// These strings stay empty until ApplyLocalizedText fills them during form_Load.
    /// </summary>
    private string BtnLogTest_LogTest = string.Empty;
    private string BtnLogTest_StopTest = string.Empty;
    private string playbackDoneText = string.Empty;
    private string captureHint = string.Empty;
    private string captureDoneText = string.Empty;
    private string progressBarTitle = string.Empty;
    private string captureInstruction = string.Empty;
    private string playbackInstruction = string.Empty;
    private string playbackHint = string.Empty;
    private string BtnLogTest_PlayPrompt = string.Empty;
    private string VUMeterLabel_1 = string.Empty;
    private string VUMeterPlayback = string.Empty;
    private string micTitle = string.Empty;
    private string VUMeterLabel = string.Empty;
    private string WizardAcceptanceString1 = string.Empty;
    private string WizardAcceptanceString = string.Empty;
    private string WizardAcceptanceString3 = string.Empty;
    private string WizardAcceptanceString2 = string.Empty;

    #endregion


    // ---------- CONSTRUCTOR ------------
    #region Constructor

    public AudioCheckForm() {

        testerClass = new AudioTester.Tester();
        InitializeComponent();
    }

    #endregion
    // ------------ END OF CONSTRUCTOR -------


    // ------------ BEGIN EVENT HANDLERS -----------------
    // Form Load event for the Sound Device Wizard

    #region Form Load

    void form_Load(object sender, EventArgs e) {


        // Proceed only if there are audio devices on the system.
        // Otherwise, disable this feature.
        if (!BuildDevicesArray()) {
            string strErrorMessage = GetLocalization().GetString("SoundWizardNoAudioDevices1", "There were no audio devices found on this system.");
            throw new Exception(strErrorMessage);
        }

        // Check if the device is Playback capable
        if (studentMain.playbackDeviceCombo.Text.Length == 0) {
            string strErrorMessage =
                GetLocalization().GetString("NoPlaybackDevices",
                "There were no audio Playback devices found on this system. Cannot proceed with Sound Wizard");
            throw new Exception(strErrorMessage);
        }


        // Set the Parent's working parameters
        BackColor = Theme.PanelBackground;


        // Header Panel
        Panel2.Height = 80;
        // The header takes its width from the client area at load time, and its anchors let it
        // stretch if the form is resized.
        Panel2.Width = ClientSize.Width;
        Panel2.Location = new Point(0, 0);
        Panel2.BackColor = Theme.SelectionColor;
        Panel2.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);


        // Header & SubHeader Text
        lbl4.Location = new Point(15, 15);
        // The subheader sits 11 px to the right of the header text and 10 px below it.
        lbl3.Location = new Point(lbl4.Left + 11, lbl4.Top + lbl4.Height + 10);


        // Logo
        PictureBox3.Location = new Point(ClientSize.Width - PictureBox3.Width - 20, 25);
        // All three logos share one spot, and only their visibility decides which one appears.
        RepModePictureBox.Location = PictureBox3.Location;
        SimPictureBox.Location = PictureBox3.Location;

        SimPictureBox.Visible = false;


        // If the HKLM key is missing, the default logo is shown. If the value is missing, GetValue
        // returns its second argument, which is then compared against the mode string.
        RegistryKey fetchMode = Registry.LocalMachine.OpenSubKey(RegistryPaths.GetSubKeyName() +
                            ResourceLookup.GetString(2017379533), false);
        if (fetchMode != null) {
            string htMode = (string)fetchMode.GetValue(ResourceLookup.GetString(2017379562),
                                ResourceLookup.GetString(2017379581));
            if (htMode == ResourceLookup.GetString(2017379608)) {
                PictureBox3.Visible = false;
                RepModePictureBox.Visible = true;
            }
            else {
                RepModePictureBox.Visible = false;
                PictureBox3.Visible = true;
            }
            // Close is only reached when OpenSubKey returned a key.
            fetchMode.Close();
        }
        else {
            RepModePictureBox.Visible = false;
            PictureBox3.Visible = true;
        }



        // Caption Label
        Label1.Location = new Point(lbl4.Left, Panel2.Height + 10);
        // The device name goes 15 px right of the caption. Wizard_Initialize computes this again
        // because Label1 autosizes when its text changes.
        lblDevice1.Location = new Point(Label1.Left + Label1.Width + 15,
                                Label1.Top + 3);


        // VOLUME
        trkVolume = new TrackBar();
        trkVolume.Parent = this;
        trkVolume.Location = new Point(Label1.Left, Label1.Top + Label1.Height + 8);
        trkVolume.Size = new Size(400, 10);
        trkVolume.Minimum = 0;
        trkVolume.Maximum = 100;
        trkVolume.TickFrequency = 10;
        // Moving this bar goes to ProcessDeviceVolume, which pushes the value into the host's own
        // track bar.
        trkVolume.Scroll += new EventHandler(ProcessDeviceVolume);


        // Progress Panel
        pnlProgBar.Location = new Point(Label1.Left, trkVolume.Top + trkVolume.Height + 5);
        // pnlProgBar gets the volume bar's width of 400 px, which gives the tick handler a step of
        // 400 / 100 = 4 px.
        pnlProgBar.Size = new Size(trkVolume.Width, BtnLogTest.Height);
        pnlProgBar.BackColor = Color.LightGreen;


        // Progress Label
        lblProgBar.Location = new Point(pnlProgBar.Left + pnlProgBar.Width + 40,
                                Label1.Top);
        lblVuMeter.Location = new Point(lblProgBar.Left, lblProgBar.Top + lblProgBar.Height);

        lblVuMeter.Width = 220;
        BtnLogTest.Width = 200;
        // The test button is aligned with the top of the progress bar.
        BtnLogTest.Location = new Point(lblProgBar.Left, pnlProgBar.Top);


        // Footer Panel
        Panel3.Height = 50;
        Panel3.Width = ClientSize.Width;
        Panel3.Location = new
            Point(0, (ClientSize.Height - Panel3.Height));
        Panel3.BackColor =
            Theme.SelectionColor;
        Panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;


        // Acceptance Label
        lblAcceptance.Location = new Point(trkVolume.Left, Panel3.Top - lblAcceptance.Height - 3);
        lblAcceptance.Width = trkVolume.Width;
        lblAcceptance.Text = String.Empty;


        // "Next" Button
        BtnNext.Location = new Point(
            BtnNext.Parent.Width - BtnNext.Width - 20,
            (BtnNext.Parent.Height - BtnNext.Height) / 2);
        BtnNext.Click += new EventHandler(Final_BtnExit_Click);


        // "Goto" Button
        BtnGo.Location = new Point(250, BtnNext.Top);


        // "Prev" Button
        BtnPrev.Location = new Point(BtnGo.Left - BtnPrev.Width - 5, BtnNext.Top);
        // Prev starts disabled because the first step is index 0. Go is enabled only when there is
        // a second device to move to.
        BtnPrev.Enabled = false;
        BtnGo.Enabled = wizardElements.Count > 1;


        // Status Message Label
        lblDevice.Location = new Point(10, (lblDevice.Parent.Height - lblDevice.Height) / 2);
        lblDevice.Visible = true;
        lblDevice.ForeColor = Theme.BorderColor;


        // Init Tick Timer
        BlinkingTimer.Interval = 110;

        // Localized text
        ApplyLocalizedText();

        // User Control Initialization
        Wizard_Initialize();
        this.Visible = true;

    }

    #endregion


    #region BuildDevices
    /// <summary>
    /// Clearing first keeps repeated calls from adding duplicates. The base combo counts only when
    /// it is also enabled, and the method returns false when no combo has text.
    /// </summary>
    bool BuildDevicesArray() {

        wizardElements.Clear();
        if (studentMain.playbackDeviceCombo.Text.Length > 0) {
            wizardElements.Add(studentMain.playbackDeviceCombo);
        }
        if (studentMain.recordingDeviceCombo.Text.Length > 0) {
            wizardElements.Add(studentMain.recordingDeviceCombo);
        }

        if (studentMain.handsetDeviceCombo.Text.Length > 0) {
            wizardElements.Add(studentMain.handsetDeviceCombo);
        }

        if (studentMain.baseDeviceCombo.Text.Length > 0 && studentMain.baseDeviceCombo.Enabled) {
            wizardElements.Add(studentMain.baseDeviceCombo);
        }

        return (wizardElements.Count > 0);

    }
    #endregion

    #region GoNext
    /// <summary>
    /// The step is +1 from Go, -1 from Prev, or 0 from UpdateButtons to redraw the current device.
    /// The Prev and Go enabled states keep the counter inside the list: with 3 devices and the
    /// counter at 2, Go is disabled.
    /// </summary>
    void BrowseToNextDevice(int step) {

        wizardPlaybackCounter += step;

        Wizard_Initialize();

        BtnPrev.Enabled = !wizardPlaybackCounter.Equals(0);
        BtnGo.Enabled = !wizardPlaybackCounter.Equals(wizardElements.Count - 1);
    }
    #endregion


    #region Wizard Init
    /// <summary>
    /// The first switch loads the current device's volume, caption, name and instructions from the
    /// host. The second switch splits the progress bar into two halves for the three capture-type
    /// devices. The method then activates the capture device, if any, and updates the step counter.
    /// </summary>
    void Wizard_Initialize() {


        // Get the Device that is the focus of this step
        mx.StudyAudioDevice deviceName =
            (mx.StudyAudioDevice)((ComboBox)wizardElements[wizardPlaybackCounter]).Tag;


        // Set the initial working parameters
        lblVuMeter1.Visible = false;
        VuMeterCaptureIndicator.Visible = false;
        VuMeterIndicator.Visible = false;


        // Check Audio Device
        switch (deviceName) {

            case mx.StudyAudioDevice.DefaultOut:
                // Populate the volume bar
                trkVolume.Value = studentMain.playbackVolumeTrack.Value;
                Label1.Text = studentMain.playbackLabel.Text + " :";
                lblDevice1.Text = studentMain.playbackDeviceCombo.Text;
                // For playback, one label fills the whole bar and VuMeterIndicator later grows
                // across all 400 px.
                ProgressPanel.Dock = DockStyle.Fill;
                ProgressPanel.Visible = true;
                ProgressPanel.Enabled = false;
                lblVuMeter.Text = playbackInstruction + " : " + playbackHint;
                ProgressPanel.Text = VUMeterLabel;
                break;

            case mx.StudyAudioDevice.DefaultIn:
                trkVolume.Value = studentMain.recordingVolumeTrack.Value;
                Label1.Text = studentMain.recordingLabel.Text + " :";
                lblDevice1.Text = studentMain.recordingDeviceCombo.Text;
                lblVuMeter.Text = captureInstruction + " : " + captureHint;
                break;

            case mx.StudyAudioDevice.GTalkOut:
                trkVolume.Value = studentMain.handsetVolumeTrack.Value;
                Label1.Text = studentMain.handsetLabel.Text + " :";
                lblDevice1.Text = studentMain.handsetDeviceCombo.Text;
                lblVuMeter.Text = VUMeterLabel_1 + " : " + captureHint;
                break;

            case mx.StudyAudioDevice.MicIn:
                trkVolume.Value = studentMain.baseVolumeTrack.Value;
                Label1.Text = studentMain.baseLabel.Text + " :";
                lblDevice1.Text = studentMain.baseDeviceCombo.Text;
                lblVuMeter.Text = VUMeterLabel_1 + " : " + captureHint;
                break;

        }

        // Check Audio Device again
        switch (deviceName) {
            case mx.StudyAudioDevice.GTalkOut:
            case mx.StudyAudioDevice.DefaultIn:
            case mx.StudyAudioDevice.MicIn:
                // For capture devices, ProgressPanel takes the right half and the pink lblVuMeter1
                // takes the left half. With a 400 px bar, each half is 200 px.
                ProgressPanel.Dock = DockStyle.Right;
                ProgressPanel.Width = pnlProgBar.Width / 2;
                ProgressPanel.Text = string.Empty;
                ProgressPanel.Visible = true;

                lblVuMeter1.Dock = DockStyle.Left;
                lblVuMeter1.Size = ProgressPanel.Size;
                lblVuMeter1.BackColor = Color.LightPink;
                lblVuMeter1.Text = VUMeterLabel;
                lblVuMeter1.Enabled = false;
                lblVuMeter1.Visible = true;
                break;
        }



        // Activate the system for the device under focus
        if (deviceName != mx.StudyAudioDevice.DefaultOut) {
            try {
                // This will activate the devices from the target and set the master mixer mute toggles
                studentMain.GetMixer().SelectActiveCaptureDevice(deviceName);
            }
            catch (Exception err) {
                Logger.LoggerClient.Log.LogError("Sound Device Manager", new string[] { "Capture Auto Activation Exception: " + err.Message + " : " +
                    err.StackTrace });
            }
        }


        // Set the progress caption
        lblProgBar.Text = progressBarTitle;


        // Move the device label
        lblDevice1.Location = new Point(Label1.Left + Label1.Width + 15, Label1.Top + 3);

        // Show the device step
        lblDevice.Text = micTitle + " : " + (wizardPlaybackCounter + 1).ToString() + " / " + wizardElements.Count.ToString();

        // Set Tooltip string
        studentMain.toolTip.SetToolTip(trkVolume, trkVolume.Value.ToString());

    }

    #endregion


    #region Localized Text
    /// <summary>
    /// The window title comes from localization. When the registry mode value matches the same
    /// string that picks the alternate logo in form_Load, part of the title is replaced.
    /// </summary>
    void ApplyLocalizedText() {

        // Window title depends on the runtime mode
        string formTitle = Localized(2017379823, 2017379839);
        RegistryKey fetchMode = Registry.LocalMachine.OpenSubKey(RegistryPaths.GetSubKeyName() +
                            ResourceLookup.GetString(2017379533), false);
        if (fetchMode != null) {
            string htMode = (string)fetchMode.GetValue(ResourceLookup.GetString(2017379562),
                                ResourceLookup.GetString(2017379581));
            if (htMode == ResourceLookup.GetString(2017379608)) {
                formTitle = formTitle.Replace(ResourceLookup.GetString(2017379869), ResourceLookup.GetString(2017379886));
            }
            fetchMode.Close();
        }
        Text = formTitle;

        // Controls
        lbl4.Text = Localized(2017380067, 2017380086);
        lbl3.Text = Localized(2017383645, 2017383675);
        BtnGo.Text = Localized(2017383831, 2017383846);
        BtnPrev.Text = Localized(2017383853, 2017383868);
        BtnNext.Text = Localized(2017381600, 2017381616);
        BtnLogTest.Text = Localized(2017383887, 2017383903);

        // Messages used while testing
        BtnLogTest_LogTest = Localized(2017383887, 2017383903);
        BtnLogTest_StopTest = Localized(2017383915, 2017379365);
        playbackDoneText = Localized(2017383930, 2017383955);
        captureHint = Localized(2017383982, 2017384011);
        captureDoneText = Localized(2017384045, 2017384061);
        progressBarTitle = Localized(2017384072, 2017384096);
        captureInstruction = Localized(2017384112, 2017384132);
        playbackInstruction = Localized(2017384195, 2017384222);
        playbackHint = Localized(2017384259, 2017384286);
        BtnLogTest_PlayPrompt = Localized(2017384322, 2017384337);
        VUMeterPlayback = Localized(2017384358, 2017384379);
        micTitle = Localized(2017384398, 2017384414);
        // VUMeterLabel uses the same resource ids as playbackDoneText, so both hold the same text.
        VUMeterLabel = Localized(2017383930, 2017383955);
        VUMeterLabel_1 = Localized(2017384421, 2017384450);
        WizardAcceptanceString1 = Localized(2017384509, 2017384533);
        WizardAcceptanceString = Localized(2017384556, 2017384581);
        WizardAcceptanceString3 = Localized(2017384605, 2017384627);
        WizardAcceptanceString2 = Localized(2017384654, 2017384678);
    }

    /// <summary>
    /// Both ids are resolved through ResourceLookup. The first gives the localization key and the
    /// second gives the fallback text, used the same way as the literal English text passed in
    /// form_Load.
    /// </summary>
    string Localized(int keyId, int defaultId) {
        return GetLocalization().GetString(ResourceLookup.GetString(keyId), ResourceLookup.GetString(defaultId));
    }
    #endregion


    #region Button State
    /// <summary>
    /// Runs after every state change and at the end of every tick.
    /// </summary>
    void UpdateButtons() {

        switch (deviceToolStatus) {

            case AudioPhase.StartTest:
                // BrowseToNextDevice(0) keeps the current index but re-runs Wizard_Initialize,
                // which hides the indicators and recomputes the Prev and Go states.
                BrowseToNextDevice(0);
                BtnNext.Enabled = true;
                BtnLogTest.Enabled = true;
                BtnLogTest.Text = BtnLogTest_LogTest;
                lblAcceptance.Text = String.Empty;
                break;

            case AudioPhase.Recording:
            case AudioPhase.Playing:
                // No navigation while a test is running
                BtnGo.Enabled = false;
                BtnPrev.Enabled = false;
                BtnNext.Enabled = false;
                BtnLogTest.Text = BtnLogTest_StopTest;
                break;
        }
    }
    #endregion


    #region Log Test Button
    /// <summary>
    /// In the idle phase a click starts a test, and in any other phase it stops one. The stop
    /// branch sets StartTest before calling UpdateButtons so that the step layout is restored.
    /// </summary>
    void Final_BtnLogTest_Click(object sender, EventArgs e) {

        if (deviceToolStatus == AudioPhase.StartTest) {
            // Button toggling
            BtnLogTest.Text = BtnLogTest_StopTest;
            // The timer is enabled before the device-specific start. The playback branch turns it
            // off again if the wave file does not load.
            BlinkingTimer.Enabled = true;

        } else {

            // Stop the wizard
            BlinkingTimer.Enabled = false;
            deviceToolStatus = AudioPhase.StartTest;
            UpdateButtons();
            StopCaptureTest();
            StopPlaybackTest();

            return;
        }


        // Check audio device being tested
        switch ((mx.StudyAudioDevice)((ComboBox)wizardElements[wizardPlaybackCounter]).Tag) {

            case mx.StudyAudioDevice.DefaultOut:

                // Any earlier recording or playback is stopped and ClearBuffer is called before
                // the wave file named by Theme.LookupKeySecond is read.
                StopCaptureTest();
                StopPlaybackTest();
                StopQuickTest();
                bool status = ReadWaveFile(Theme.LookupKeySecond);

                if (!status) {
                    BlinkingTimer.Enabled = false;
                    deviceToolStatus = AudioPhase.StartTest;
                    UpdateButtons();
                    return;
                }

                deviceToolStatus = AudioPhase.Playing;
                ProgressPanel.Text = BtnLogTest_PlayPrompt;
                // The playback indicator starts 1 px wide at the left edge, and ticks widen it
                // across the full bar.
                VuMeterIndicator.Size = new Size(1, pnlProgBar.Height);
                VuMeterIndicator.Location = new Point(0, 0);
                VuMeterIndicator.BackColor = Color.FromArgb(65, 226, 65);
                VuMeterIndicator.Text = String.Empty;
                VuMeterIndicator.Visible = true;


                StartPlaybackTest();
                break;


            case mx.StudyAudioDevice.DefaultIn:
            case mx.StudyAudioDevice.GTalkOut:
            case mx.StudyAudioDevice.MicIn:

                // The capture indicator starts at x = 0 and fills the left half. The playback
                // indicator starts at the midpoint, x = 200 for a 400 px bar, and fills the right
                // half once recording ends.
                deviceToolStatus = AudioPhase.Recording;
                lblVuMeter1.Text = VUMeterPlayback;
                VuMeterCaptureIndicator.Size = new Size(1, pnlProgBar.Height);
                VuMeterCaptureIndicator.Location = new Point(0, 0);
                VuMeterCaptureIndicator.BackColor = Color.FromArgb(255, 89, 114);
                VuMeterCaptureIndicator.Text = String.Empty;
                VuMeterCaptureIndicator.Visible = true;



                VuMeterIndicator.Size = new Size(1, pnlProgBar.Height);
                VuMeterIndicator.Location = new Point(pnlProgBar.Width / 2, 0);
                VuMeterIndicator.BackColor = Color.FromArgb(65, 226, 65);
                VuMeterIndicator.Text = String.Empty;
                VuMeterIndicator.Visible = true;



                ProgressPanel.Text = String.Empty;
                // Playback is stopped and ClearBuffer called before StartRecord, so capture begins
                // after any earlier audio is stopped.
                StopPlaybackTest();
                StopQuickTest();
                StartCaptureTest();
                break;
        }
    }
    #endregion

    #region Read Wave
    /// <summary>
    /// Loads the wave file into testerClass, ready for StartPlaybackTest.
    /// </summary>
    bool ReadWaveFile(string path) {
        testerClass.ReadWave(path);
        return true;
    }
    #endregion

    #region Start Playback
    void StartPlaybackTest() {
        // Playback always uses wizardElements[0], the playback combo, whatever the current step. A
        // capture test therefore plays back on the playback device.
        mx.StudyAudioDevice deviceTag = (mx.StudyAudioDevice)((ComboBox)wizardElements[0]).Tag;
        string deviceName = studentMain.GetMixer().GetAssociatedDevice(deviceTag).DeviceName;
        Logger.LoggerClient.Log.LogInformation("Sound Device Manager", new string[] { "Starting playback test on " + deviceName + " device" });
        testerClass.StartPlayback(deviceName);
    }

    #endregion Start Playback

    #region Stop Playback
    void StopPlaybackTest() {
        testerClass.StopPlayback();
    }

    #endregion Stop Playback

    #region Stop Capture
    void StopCaptureTest() {
        testerClass.StopRecord();
    }
    #endregion Stop Capture

    #region Start Capture
    /// <summary>
    /// Unlike playback, capture uses the device of the current step. The mixer maps its Tag to a
    /// device name.
    /// </summary>
    void StartCaptureTest() {
        mx.StudyAudioDevice deviceTag = (mx.StudyAudioDevice)((ComboBox)wizardElements[wizardPlaybackCounter]).Tag;
        string deviceName = studentMain.GetMixer().GetAssociatedDevice(deviceTag).DeviceName;
        Logger.LoggerClient.Log.LogInformation("Sound Device Manager", new string[] { "Starting capture test on " + deviceName });
        testerClass.StartRecord(deviceName);
    }
    #endregion


    #region Clear Buffer
    /// <summary>
    /// Despite its name, this only calls ClearBuffer on the tester.
    /// </summary>
    void StopQuickTest() {
        testerClass.ClearBuffer();
    }
    #endregion


    #region Accessors
    /// <summary>
    /// The host and localization must be set through these before the form loads.
    /// </summary>
    public AudioSettingsPanel GetHost() {
        return studentMain;
    }

    public void SetHost(AudioSettingsPanel host) {
        studentMain = host;
    }

    public Localization GetLocalization() {
        return resXMan;
    }

    public void SetLocalization(Localization localization) {
        resXMan = localization;
    }
    #endregion Accessors


    #region Sound Scroll


    /// <summary>
    /// The value is copied into the host's track bar for the current device. The host handler is
    /// then called with that track bar as sender, so the host applies the volume as if its own bar
    /// had moved.
    /// </summary>
    void ProcessDeviceVolume(object sender, EventArgs e) {

        TrackBar trkBar = (TrackBar)sender;
        switch ((mx.StudyAudioDevice)((ComboBox)wizardElements[wizardPlaybackCounter]).Tag) {

            case mx.StudyAudioDevice.DefaultOut:
                studentMain.playbackVolumeTrack.Value = trkBar.Value;
                studentMain.OnDeviceVolumeScrolled(studentMain.playbackVolumeTrack, e);
                break;

            case mx.StudyAudioDevice.DefaultIn:
                studentMain.recordingVolumeTrack.Value =
                            trkBar.Value;
                studentMain.OnDeviceVolumeScrolled(
                            studentMain.recordingVolumeTrack, e);
                break;

            case mx.StudyAudioDevice.MicIn:
                studentMain.baseVolumeTrack.Value =
                            trkBar.Value;
                studentMain.OnDeviceVolumeScrolled(
                            studentMain.baseVolumeTrack, e);
                break;

            case mx.StudyAudioDevice.GTalkOut:
                studentMain.handsetVolumeTrack.Value = trkBar.Value;
                studentMain.OnDeviceVolumeScrolled(studentMain.handsetVolumeTrack, e);
                break;
        }

        // Set Tooltip string
        studentMain.toolTip.SetToolTip(trkBar, trkBar.Value.ToString());
    }
    #endregion Sound Scroll

    #region Click
    void Final_BtnExit_Click(object sender, EventArgs e) {
        Close();
    }

    void Final_BtnNext_Click(object sender, EventArgs e) {
        BrowseToNextDevice(1);

        // Set up tester for the next device
        testerClass = new Tester();
    }

    void Final_BtnPrev_Click(object sender, EventArgs e) {
        BrowseToNextDevice(-1);
        // Set up tester for the next device
        testerClass = new Tester();
    }

    /// <summary>
    /// Each tick widens the active indicator by 1% of the bar width and checks whether the current
    /// phase has finished.
    /// </summary>
    void BlinkingTimer_Tick(object sender, EventArgs e) {


        // Do the progress and verify bar updates with the audio device selected
        mx.StudyAudioDevice audDeviceType =
            (mx.StudyAudioDevice)((ComboBox)wizardElements[wizardPlaybackCounter]).Tag;


        // Integer division: a 400 px bar gives a step of 4 px.
        int progBarStep = pnlProgBar.Width / 100;

        switch (audDeviceType) {

            case mx.StudyAudioDevice.DefaultOut:

                VuMeterIndicator.Width = VuMeterIndicator.Width + progBarStep;
                lblAcceptance.Text = WizardAcceptanceString;

                // The playback test ends once the indicator passes the full width, 401 px after
                // 100 ticks. It then stops both playback and capture.
                if (VuMeterIndicator.Width > pnlProgBar.Width) {
                    BlinkingTimer.Enabled = false;
                    VuMeterIndicator.Text = playbackDoneText;
                    lblAcceptance.Text = String.Empty;
                    deviceToolStatus = AudioPhase.StartTest;
                    StopPlaybackTest();
                    StopCaptureTest();
                }
                break;

            case mx.StudyAudioDevice.DefaultIn:
            case mx.StudyAudioDevice.GTalkOut:
            case mx.StudyAudioDevice.MicIn:

                if (deviceToolStatus == AudioPhase.Recording) {
                    VuMeterCaptureIndicator.Width = VuMeterCaptureIndicator.Width + progBarStep;
                    // BringToFront keeps the growing red bar drawn over the pink lblVuMeter1 in
                    // the left half.
                    VuMeterCaptureIndicator.BringToFront();

                    // Record Acceptance Statement
                    if (audDeviceType == mx.StudyAudioDevice.DefaultIn) {
                        lblAcceptance.Text = WizardAcceptanceString1;
                    }
                    else {
                        lblAcceptance.Text = WizardAcceptanceString2;
                    }

                    // Recording ends when the width passes half the bar, 201 px after 50 ticks.
                    // Playback of the capture then starts, and the early return skips
                    // UpdateButtons for this tick.
                    if (VuMeterCaptureIndicator.Width > pnlProgBar.Width / 2) {
                        VuMeterCaptureIndicator.Text = captureDoneText;
                        ProgressPanel.Text = BtnLogTest_PlayPrompt;
                        deviceToolStatus = AudioPhase.Playing;

                        StopCaptureTest();
                        // Start playback of the voice on speakers
                        StartPlaybackTest();
                        return;
                    }
                }

                // Check if we are playing back the recording
                if (deviceToolStatus == AudioPhase.Playing) {

                    VuMeterIndicator.Width = VuMeterIndicator.Width + progBarStep;

                    // Acceptance Statement
                    lblAcceptance.Text = WizardAcceptanceString3;


                    // The playback indicator starts at x = 200, so a width over 200 means it has
                    // reached the right edge of the bar.
                    if (VuMeterIndicator.Width > pnlProgBar.Width / 2) {
                        BlinkingTimer.Enabled = false;
                        VuMeterIndicator.Text = captureDoneText;
                        VuMeterIndicator.BringToFront();
                        deviceToolStatus = AudioPhase.StartTest;
                        lblAcceptance.Text = String.Empty;
                        StopCaptureTest();
                    }
                    else if (VuMeterIndicator.Width >= pnlProgBar.Width) {
                        // We finished playing sound from buffer; stop the 
                        // VU Meter, reset and set to start over
                        this.StopPlaybackTest();
                        deviceToolStatus = AudioPhase.StartTest;

                    }
                }
                break;
        }

        // While a test runs this only keeps navigation disabled. Once the phase is back to
        // StartTest, it redraws the step.
        UpdateButtons();
    }
    #endregion Click


    // ---------- FORM CONTROLS INITIALIZATION ------------
    #region Test Window Initialization


    protected override void Dispose(bool disposing) {

        // The components container owns BlinkingTimer, so disposing it also disposes the timer.
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls with placeholder text and positions that form_Load and
    /// ApplyLocalizedText later replace. It wires BtnGo to the next-device handler, BtnPrev to the
    /// previous-device handler, BtnLogTest to the test toggle, the timer to the tick handler and
    /// Load to form_Load.
    /// </summary>
    private void InitializeComponent() {


        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioCheckForm));
        this.Panel2 = new System.Windows.Forms.Panel();
        this.SimPictureBox = new System.Windows.Forms.PictureBox();
        this.RepModePictureBox = new System.Windows.Forms.PictureBox();
        this.PictureBox3 = new System.Windows.Forms.PictureBox();
        this.lbl3 = new System.Windows.Forms.Label();
        this.lbl4 = new System.Windows.Forms.Label();
        this.Panel3 = new System.Windows.Forms.Panel();
        this.BtnGo = new System.Windows.Forms.Button();
        this.lblDevice = new System.Windows.Forms.Label();
        this.BtnPrev = new System.Windows.Forms.Button();
        this.BtnNext = new System.Windows.Forms.Button();
        this.Label1 = new System.Windows.Forms.Label();
        this.lblDevice1 = new System.Windows.Forms.Label();
        this.pnlProgBar = new System.Windows.Forms.Panel();
        this.lblVuMeter1 = new System.Windows.Forms.Label();
        this.VuMeterIndicator = new System.Windows.Forms.Label();
        this.VuMeterCaptureIndicator = new System.Windows.Forms.Label();
        this.ProgressPanel = new System.Windows.Forms.Label();
        this.BtnLogTest = new System.Windows.Forms.Button();
        this.lblVuMeter = new System.Windows.Forms.Label();
        this.lblProgBar = new System.Windows.Forms.Label();
        this.BlinkingTimer = new System.Windows.Forms.Timer(this.components);
        this.lblAcceptance = new System.Windows.Forms.Label();
        this.Panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SimPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.RepModePictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox3)).BeginInit();
        this.Panel3.SuspendLayout();
        this.pnlProgBar.SuspendLayout();
        this.SuspendLayout();
        // 
        // Panel2
        // 
        this.Panel2.Controls.Add(this.SimPictureBox);
        this.Panel2.Controls.Add(this.RepModePictureBox);
        this.Panel2.Controls.Add(this.PictureBox3);
        this.Panel2.Controls.Add(this.lbl3);
        this.Panel2.Controls.Add(this.lbl4);
        this.Panel2.Location = new System.Drawing.Point(12, 12);
        this.Panel2.Name = "Panel2";
        this.Panel2.Size = new System.Drawing.Size(670, 51);
        this.Panel2.TabIndex = 4;
        // 
        // SimPictureBox
        // 
        this.SimPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("SimPictureBox.Image")));
        this.SimPictureBox.Location = new System.Drawing.Point(270, 38);
        this.SimPictureBox.Name = "SimPictureBox";
        this.SimPictureBox.Size = new System.Drawing.Size(120, 37);
        this.SimPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.SimPictureBox.TabIndex = 3;
        this.SimPictureBox.TabStop = false;
        // 
        // RepModePictureBox
        // 
        this.RepModePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("RepModePictureBox.Image")));
        this.RepModePictureBox.Location = new System.Drawing.Point(268, 0);
        this.RepModePictureBox.Name = "RepModePictureBox";
        this.RepModePictureBox.Size = new System.Drawing.Size(187, 37);
        this.RepModePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.RepModePictureBox.TabIndex = 2;
        this.RepModePictureBox.TabStop = false;
        // 
        // PictureBox3
        // 
        this.PictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox3.Image")));
        this.PictureBox3.Location = new System.Drawing.Point(480, 3);
        this.PictureBox3.Name = "PictureBox3";
        this.PictureBox3.Size = new System.Drawing.Size(187, 23);
        this.PictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.PictureBox3.TabIndex = 2;
        this.PictureBox3.TabStop = false;
        // 
        // lbl3
        // 
        this.lbl3.Location = new System.Drawing.Point(26, 23);
        this.lbl3.Name = "lbl3";
        this.lbl3.Size = new System.Drawing.Size(448, 28);
        this.lbl3.TabIndex = 1;
        this.lbl3.Text = "lbl3";
        // 
        // lbl4
        // 
        this.lbl4.AutoSize = true;
        this.lbl4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbl4.Location = new System.Drawing.Point(23, 0);
        this.lbl4.Name = "lbl4";
        this.lbl4.Size = new System.Drawing.Size(99, 15);
        this.lbl4.TabIndex = 0;
        this.lbl4.Text = "lbl4";
        // 
        // Panel3
        // 
        this.Panel3.Controls.Add(this.BtnGo);
        this.Panel3.Controls.Add(this.lblDevice);
        this.Panel3.Controls.Add(this.BtnPrev);
        this.Panel3.Controls.Add(this.BtnNext);
        this.Panel3.Location = new System.Drawing.Point(12, 188);
        this.Panel3.Name = "Panel3";
        this.Panel3.Size = new System.Drawing.Size(623, 60);
        this.Panel3.TabIndex = 5;
        // 
        // BtnGo
        // 
        this.BtnGo.Location = new System.Drawing.Point(312, 17);
        this.BtnGo.Name = "BtnGo";
        this.BtnGo.Size = new System.Drawing.Size(130, 26);
        this.BtnGo.TabIndex = 3;
        this.BtnGo.Text = "BtnGo";
        this.BtnGo.UseVisualStyleBackColor = true;
        this.BtnGo.Click += new System.EventHandler(this.Final_BtnNext_Click);
        // 
        // lblDevice
        // 
        this.lblDevice.AutoSize = true;
        this.lblDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblDevice.Location = new System.Drawing.Point(27, 17);
        this.lblDevice.Name = "lblDevice";
        this.lblDevice.Size = new System.Drawing.Size(56, 13);
        this.lblDevice.TabIndex = 2;
        this.lblDevice.Text = "lblDevice";
        this.lblDevice.Visible = false;
        // 
        // BtnPrev
        // 
        this.BtnPrev.Location = new System.Drawing.Point(176, 17);
        this.BtnPrev.Name = "BtnPrev";
        this.BtnPrev.Size = new System.Drawing.Size(130, 26);
        this.BtnPrev.TabIndex = 1;
        this.BtnPrev.Text = "BtnPrev";
        this.BtnPrev.UseVisualStyleBackColor = true;
        this.BtnPrev.Click += new System.EventHandler(this.Final_BtnPrev_Click);
        // 
        // BtnNext
        // 
        this.BtnNext.Location = new System.Drawing.Point(507, 17);
        this.BtnNext.Name = "BtnNext";
        this.BtnNext.Size = new System.Drawing.Size(102, 26);
        this.BtnNext.TabIndex = 0;
        this.BtnNext.Text = "BtnNext";
        this.BtnNext.UseVisualStyleBackColor = true;
        // 
        // Label1
        // 
        this.Label1.AutoSize = true;
        this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.Label1.Location = new System.Drawing.Point(35, 86);
        this.Label1.Name = "Label1";
        this.Label1.Size = new System.Drawing.Size(142, 15);
        this.Label1.TabIndex = 6;
        this.Label1.Text = "Label1";
        // 
        // lblDevice1
        // 
        this.lblDevice1.AutoSize = true;
        this.lblDevice1.Location = new System.Drawing.Point(238, 86);
        this.lblDevice1.Name = "lblDevice1";
        this.lblDevice1.Size = new System.Drawing.Size(100, 13);
        this.lblDevice1.TabIndex = 7;
        this.lblDevice1.Text = "lblDevice1";
        // 
        // pnlProgBar
        // 
        this.pnlProgBar.Controls.Add(this.VuMeterCaptureIndicator);
        this.pnlProgBar.Controls.Add(this.VuMeterIndicator);
        this.pnlProgBar.Controls.Add(this.lblVuMeter1);
        this.pnlProgBar.Controls.Add(this.ProgressPanel);
        this.pnlProgBar.Location = new System.Drawing.Point(38, 137);
        this.pnlProgBar.Name = "pnlProgBar";
        this.pnlProgBar.Size = new System.Drawing.Size(338, 32);
        this.pnlProgBar.TabIndex = 8;
        // 
        // lblVuMeter1
        // 
        this.lblVuMeter1.Enabled = false;
        this.lblVuMeter1.Location = new System.Drawing.Point(178, 6);
        this.lblVuMeter1.Name = "lblVuMeter1";
        this.lblVuMeter1.Size = new System.Drawing.Size(61, 21);
        this.lblVuMeter1.TabIndex = 1;
        this.lblVuMeter1.Text = "lblVuMeter1";
        this.lblVuMeter1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.lblVuMeter1.Visible = false;
        // 
        // VuMeterIndicator
        // 
        this.VuMeterIndicator.Enabled = false;
        this.VuMeterIndicator.Location = new System.Drawing.Point(71, 6);
        this.VuMeterIndicator.Name = "VuMeterIndicator";
        this.VuMeterIndicator.Size = new System.Drawing.Size(65, 21);
        this.VuMeterIndicator.TabIndex = 2;
        this.VuMeterIndicator.Text = "VuMeterIndicator";
        this.VuMeterIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.VuMeterIndicator.Visible = false;
        // 
        // VuMeterCaptureIndicator
        // 
        this.VuMeterCaptureIndicator.Enabled = false;
        this.VuMeterCaptureIndicator.Location = new System.Drawing.Point(274, 6);
        this.VuMeterCaptureIndicator.Name = "VuMeterCaptureIndicator";
        this.VuMeterCaptureIndicator.Size = new System.Drawing.Size(61, 21);
        this.VuMeterCaptureIndicator.TabIndex = 3;
        this.VuMeterCaptureIndicator.Text = "VuMeterCaptureIndicator";
        this.VuMeterCaptureIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.VuMeterCaptureIndicator.Visible = false;
        // 
        // ProgressPanel
        // 
        this.ProgressPanel.Dock = System.Windows.Forms.DockStyle.Left;
        this.ProgressPanel.Enabled = false;
        this.ProgressPanel.Location = new System.Drawing.Point(0, 0);
        this.ProgressPanel.Name = "ProgressPanel";
        this.ProgressPanel.Size = new System.Drawing.Size(65, 32);
        this.ProgressPanel.TabIndex = 0;
        this.ProgressPanel.Text = "ProgressPanel";
        this.ProgressPanel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.ProgressPanel.Visible = false;
        // 
        // BtnLogTest
        // 
        this.BtnLogTest.Location = new System.Drawing.Point(410, 137);
        this.BtnLogTest.Name = "BtnLogTest";
        this.BtnLogTest.Size = new System.Drawing.Size(130, 26);
        this.BtnLogTest.TabIndex = 9;
        this.BtnLogTest.Text = "BtnLogTest";
        this.BtnLogTest.UseVisualStyleBackColor = true;
        this.BtnLogTest.Click += new System.EventHandler(this.Final_BtnLogTest_Click);
        // 
        // lblVuMeter
        // 
        this.lblVuMeter.Location = new System.Drawing.Point(413, 88);
        this.lblVuMeter.Name = "lblVuMeter";
        this.lblVuMeter.Size = new System.Drawing.Size(209, 43);
        this.lblVuMeter.TabIndex = 11;
        this.lblVuMeter.Text = "lblVuMeter";
        // 
        // lblProgBar
        // 
        this.lblProgBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblProgBar.Location = new System.Drawing.Point(410, 68);
        this.lblProgBar.Name = "lblProgBar";
        this.lblProgBar.Size = new System.Drawing.Size(225, 21);
        this.lblProgBar.TabIndex = 10;
        this.lblProgBar.Text = "lblProgBar";
        // 
        // BlinkingTimer
        // 
        this.BlinkingTimer.Interval = 500;
        this.BlinkingTimer.Tick += new System.EventHandler(this.BlinkingTimer_Tick);
        // 
        // lblAcceptance
        // 
        this.lblAcceptance.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblAcceptance.ForeColor = System.Drawing.Color.OrangeRed;
        this.lblAcceptance.Location = new System.Drawing.Point(12, 162);
        this.lblAcceptance.Name = "lblAcceptance";
        this.lblAcceptance.Size = new System.Drawing.Size(623, 20);
        this.lblAcceptance.TabIndex = 12;
        this.lblAcceptance.Text = "lblAcceptance";
        this.lblAcceptance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // UserControl_SoundDevices
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(694, 260);
        this.Controls.Add(this.lblAcceptance);
        this.Controls.Add(this.lblVuMeter);
        this.Controls.Add(this.lblProgBar);
        this.Controls.Add(this.BtnLogTest);
        this.Controls.Add(this.pnlProgBar);
        this.Controls.Add(this.lblDevice1);
        this.Controls.Add(this.Label1);
        this.Controls.Add(this.Panel3);
        this.Controls.Add(this.Panel2);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "UserControl_SoundDevices";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "UserControl_SoundDevices";
        this.Load += new System.EventHandler(this.form_Load);
        this.Panel2.ResumeLayout(false);
        this.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SimPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.RepModePictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox3)).EndInit();
        this.Panel3.ResumeLayout(false);
        this.Panel3.PerformLayout();
        this.pnlProgBar.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion


}

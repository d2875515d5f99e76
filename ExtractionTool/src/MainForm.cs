/*
 * A Windows Forms wizard that either rips selected tracks from a disc drive through CdRipper into
 * temporary .cmca files and converts them, or records from the karaoke or VoIP capture device
 * through a Tester and converts that recording. The constructor reads the command line (mixer
 * configuration directory, culture and an optional flag), and ShowState swaps between three pages
 * while OnNextClick checks input and starts each job. Long work runs on a worker thread while a
 * modal ProgressForm or WaitDialog blocks the UI thread; the worker reports progress and calls
 * Complete on the dialog when it is done. In mp4 mode, CreateContainer builds a CTimeline of
 * annotations and has CXmlParser save a transcript, then waits for EventCall to receive kClose.
 * The form implements the player API interfaces, serving properties from a PropertyContainer and
 * forwarding events to the timeline, and exits the application after each finished job.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing;

using System.IO;
using Microsoft.Win32;

using NCommon;
using NTimeline;
using NXmlParser;
using NDxShHelper;
using MixerControl;
using SYNEVELCommon;
using StudentLocalization;
using ExtractionTool.Properties;
using AudioTester;
using NSubtitles;

/// <summary>
/// Implements the player API interfaces so that CTimeline, CXmlParser and CDxShHelper, which each
/// get this form in their constructors, can read properties from it and send events back to it.
/// </summary>
public sealed class MainForm : Form, IPlayerApi, IPropertyContainer<TProperty>, IPlayerApiTimeline, IPlayerApiXml
{
    [DllImport("Shell32.dll")]
    public static extern int ExtractIconEx(String fileName, Int32 iconIndex, IntPtr[] largeIcons, IntPtr[] smallIcons, Int32 iconCount);

    /// <summary>
    /// Current page; only ShowState writes it, and OnNextClick reads it through GetState to choose
    /// the next step.
    /// </summary>
    private FormState state;
    private SelectionPanel selectionPanel;
    private RecordPage recordPage;
    private FilePage filePage;
    /// <summary>
    /// Both delegates are kept in fields so they stay referenced for as long as the ripper may call
    /// them; note that this one holds OnTrackProgress and the next holds OnProgress.
    /// </summary>
    private CdRipper.ProgressCallback progressCallback;
    private CdRipper.ProgressCallback trackProgressCallback;
    private ProgressForm progressForm;
    /// <summary>
    /// Zero-based track indices captured in ExtractTracks and then read by RunExtraction, the
    /// progress handlers and EventCall; file names use index + 1.
    /// </summary>
    private List<Int32> selectedIndices;
    private Thread extractThread;
    /// <summary>
    /// Shared between the UI thread, which shows it modally, and the worker threads, which call
    /// SetProgress and Complete on it.
    /// </summary>
    private WaitDialog waitDialog;
    private CTimeline timeline;
    private CXmlParser xmlParser;
    private List<CAnnotation> annotations = new List<CAnnotation>();
    /// <summary>
    /// Counts bookmark annotations added by AddTrackAnnotations; CreateContainer resets it to zero
    /// before adding the media annotation.
    /// </summary>
    private Int32 annotationCount;
    private Mixer mixer = new Mixer();
    private Tester tester;
    private Thread convertThread;
    private Thread recordThread;
    /// <summary>
    /// Set by EventCall when kClose arrives, and polled by CreateContainer on the worker thread to
    /// know the transcript save has ended.
    /// </summary>
    private Boolean xmlDone;
    /// <summary>
    /// Backing store for every IPropertyContainer member, except the transcript file name, which
    /// GetProperty computes.
    /// </summary>
    private PropertyContainer<TProperty> properties;
    private IContainer components;
    private Button cancelButton;
    private Button extractButton;
    private Button backButton;

    private Localization localization = new Localization();

    #region Constructors

    /// <summary>
    /// InitializeComponent must run first because ShowState and the localization steps below use
    /// the three buttons it creates.
    /// </summary>
    public MainForm()
    {
        // UI
        InitializeComponent();

        // Created before any helper gets this form, since the interface members all read or write
        // this store.
        properties = new PropertyContainer<TProperty>();

        // get my executable file icon
        Icon = Resources.ApplicationIcon;

        // create panels
        selectionPanel = new SelectionPanel();
        // Both pages must exist before LoadDefaultLocation, which sets the output directory on
        // each of them.
        recordPage = new RecordPage();
        filePage = new FilePage();
        LoadDefaultLocation();
        Controls.Add(selectionPanel);
        Controls.Add(recordPage);
        Controls.Add(filePage);

        // set the first panel
        ShowState(FormState.file_selection_from_file);

        // parse arguments
        String[] args = Environment.GetCommandLineArgs();
        // The expected arguments are the executable, the application type whose mixer settings
        // are read (Student passes STUDY_STUDENT), a culture name and, optionally, a fourth flag.
        // Any other count stops the tool.
        if (args.Length > 4 || args.Length < 3)
        {
            // Any other argument count shows an error; the return skips localization and mixer
            // setup, so the form stays with its design-time texts.
            MessageBox.Show(localization.GetString(Resources.StringArgumentError, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
            return;
        }

        // Used below as a plain prefix of Resources.StringMonitorPath, so it must already end with
        // whatever separator that path needs.
        String dir = args[1];
        // Init must come before Culture is set, and both before the GetString calls below.
        localization.Init(Resources.StringBaseDirectory, Application.StartupPath);
        localization.Culture = args[2];

        // Each page localizes its own controls; the buttons and the title are set here.
        selectionPanel.ApplyLocalization(localization);
        recordPage.ApplyLocalization(localization);
        filePage.ApplyLocalization(localization);

        extractButton.Text = localization.GetString(Resources.StringExtract, Resources.StringUpper);
        backButton.Text = localization.GetString(Resources.StringBack, Resources.StringUpper);
        cancelButton.Text = localization.GetString(Resources.StringCancel, Resources.StringUpper);
        Text = localization.GetString(Resources.StringTitle, Resources.StringUpper);

        // The flag is on only with exactly four arguments and the fourth equal to --crypt-result;
        // for example "tool DIR en-US --crypt-result" turns it on, while "tool DIR en-US other"
        // leaves it off.
        if (args.Length == 4 && args[3] == "--crypt-result")
        {
            recordPage.SetCryptResult(true);
            filePage.SetCryptResult(true);
        }
        else
        {
            recordPage.SetCryptResult(false);
            filePage.SetCryptResult(false);
        }

        // read mixer configuration
        mixer.LoadConfiguration(dir + Resources.StringMonitorPath);

        // enable the capture options that are available
        selectionPanel.SetThirdOptionEnabled(IsVoipAvailable());

        // Each availability check calls mixer.GetVolume and treats an exception as a missing
        // device, so it has to follow LoadConfiguration.
        selectionPanel.SetSecondOptionEnabled(IsKaraokeAvailable());
    }


    #endregion

    #region Properties

    public RecordPage GetRecordPage()
    {
        return recordPage;
    }

    /// <summary>
    /// Null until ExtractTracks creates the progress window.
    /// </summary>
    public ProgressForm GetProgressForm()
    {
        return progressForm;
    }

    /// <summary>
    /// Null until ExtractTracks stores the selection.
    /// </summary>
    public List<Int32> GetSelectedIndices()
    {
        return selectedIndices;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Hides every page and disables Back, then shows the page for the new state, sizes the client
    /// area to the page plus the button row and moves the buttons below the page.
    /// </summary>
    public void ShowState(FormState newState)
    {
        // hide all panels
        selectionPanel.Visible = false;
        recordPage.Visible = false;
        filePage.Visible = false;

        // disable back button
        backButton.Enabled = false;

        state = newState;

        // A state not listed here leaves all pages hidden; both container states show the same
        // file page, karaoke and VoIP being told apart only by the state value.
        switch (state)
        {
            case FormState.file_selection_from_file:
                selectionPanel.Visible = true;
                selectionPanel.Location = new Point(0, 0);
                // Height is the page bottom plus a button and a 5 pixel margin; for example, a
                // page ending at 380 with 56 pixel buttons gives a client height of 441.
                ClientSize = new Size(selectionPanel.Width, selectionPanel.Bottom + backButton.Height + 5);
                // The button row sits at the page's client height, and Extract is aligned to the
                // same top as Back.
                backButton.Location = new Point(backButton.Location.X, selectionPanel.ClientSize.Height);
                extractButton.Location = new Point(extractButton.Location.X, backButton.Top);
                // Only the first page sets Enabled here; the other pages leave Extract as it was.
                extractButton.Enabled = true;
                break;
            case FormState.container_type:
            case FormState.container_type_1:
                filePage.Visible = true;
                filePage.Location = new Point(0, 0);
                ClientSize = new Size(filePage.Width, filePage.Bottom + backButton.Height + 5);
                backButton.Location = new Point(backButton.Location.X, filePage.ClientSize.Height);
                extractButton.Location = new Point(extractButton.Location.X, backButton.Top);
                backButton.Enabled = true;
                break;
            // The items are loaded again each time this page is shown, from the number and drive
            // letter chosen on the selection panel, so going Back and then forward reloads them.
            case FormState.file_selection:
                recordPage.LoadItems(selectionPanel.GetSelectedNumber(), selectionPanel.GetSelectedCharThreadSafe());
                recordPage.Visible = true;
                recordPage.Location = new Point(0, 0);
                ClientSize = new Size(recordPage.Width, recordPage.Bottom + backButton.Height + 5);
                backButton.Location = new Point(backButton.Location.X, recordPage.ClientSize.Height);
                extractButton.Location = new Point(extractButton.Location.X, backButton.Top);
                backButton.Enabled = true;
                break;
        }

        // always reposition cancel button to the right
        cancelButton.Location = new Point(Width - cancelButton.Width - 10, backButton.Top);
    }

    public FormState GetState()
    {
        return state;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Reads a default output folder from the current user's registry under the Student root and
    /// gives it to both pages, creating the folder when it is missing; any exception is swallowed
    /// and the pages keep their own defaults.
    /// </summary>
    private void LoadDefaultLocation()
    {
        try
        {
            RegistryKey key = null;

            // OpenSubKey opens read-only and returns null when the key does not exist, which skips
            // everything below.
            key = Registry.CurrentUser.OpenSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Config");
            if (key != null)
            {
                // A missing or empty value changes nothing; a value that is not a string makes the
                // cast throw, which the catch below absorbs.
                String dir = (String)key.GetValue("ExtractionDefaultLocation");
                if (dir != null && dir != String.Empty)
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // settings for all extraction from file panel
                    recordPage.SetOutputDirectory(dir);
                    // settings for all extraction from device panel
                    filePage.SetOutputDirectory(dir);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// A device counts as available when reading its volume does not throw; the volume itself is
    /// discarded.
    /// </summary>
    private Boolean IsKaraokeAvailable()
    {
        try
        {
            // Called at startup and again on Next, so a device lost between the two is reported
            // before recording starts.
            mixer.GetVolume(StudyAudioDevice.kKaraoke);
            return true;
        }
        catch { }

        return false;
    }

    private Boolean IsVoipAvailable()
    {
        try
        {
            mixer.GetVolume(StudyAudioDevice.kVoip);
            return true;
        }
        catch { }

        return false;
    }

    /// <summary>
    /// Handles Extract/Next; on the first page it checks the chosen mode and moves on, and on later
    /// pages it starts the job, which ends by exiting the application.
    /// </summary>
    private void OnNextClick(Object sender, EventArgs e)
    {
        switch (GetState())
        {
            case FormState.file_selection_from_file:
                // is there any error?
                switch (selectionPanel.SelectedMode())
                {
                    // Three checks run in order (a selection, at least one item, a supported
                    // selection); each failure shows its message and stays on this page.
                    case SelectionMode.from_file:

                        // make sure that something was selected
                        if (!selectionPanel.HasSelection())
                        {
                            MessageBox.Show(localization.GetString(Resources.StringSelectValidFile, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // This break leaves only the inner mode switch; the outer break then
                            // ends the handler.
                            break;
                        }

                        // make sure that there is at least one extraction item
                        if (!selectionPanel.HasItems())
                        {
                            MessageBox.Show(localization.GetString(Resources.StringAnyExtractionItem, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                        else
                        {
                            if (!selectionPanel.IsValidSelection())
                            {
                                MessageBox.Show(localization.GetString(Resources.StringOtexistsNotSupported, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                        }

                        // The button keeps reading Extract on the track list page because the next
                        // click starts the extraction.
                        ShowState(FormState.file_selection);
                        extractButton.Text = localization.GetString(Resources.StringExtract, Resources.StringUpper);
                        break;

                    // The device is checked again here, since its state may differ from when the
                    // option was enabled at startup.
                    case SelectionMode.from_karaoke:
                        if (!IsKaraokeAvailable())
                        {
                            MessageBox.Show(localization.GetString(Resources.StringCannotCaptureFromAudioDevice, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }

                        ShowState(FormState.container_type);
                        extractButton.Text = localization.GetString(Resources.StringNext, Resources.StringUpper);
                        break;

                    case SelectionMode.from_voip:
                        if (!IsVoipAvailable())
                        {
                            MessageBox.Show(localization.GetString(Resources.StringCannotCaptureFromAudioDevice, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }

                        ShowState(FormState.container_type_1);
                        extractButton.Text = localization.GetString(Resources.StringNext, Resources.StringUpper);
                        break;
                }
                break;
            // Requires at least one selected track; ExtractAndConvert then runs extraction and
            // conversion and exits the application.
            case FormState.file_selection:
                if (recordPage.GetSelectedItems().Count == 0)
                {
                    MessageBox.Show(localization.GetString(Resources.StringSelectAtLeastOneExtractionItem, Resources.StringError), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
                else
                {
                    ExtractAndConvert();
                }
                break;
            // Both recording states start the recording at once; their methods also end by exiting
            // the application.
            case FormState.container_type:
                RecordKaraoke();
                break;
            case FormState.container_type_1:
                RecordVoip();
                break;
        }
    }

    /// <summary>
    /// Saves the current capture device, selects the VoIP device, records until the InputDialog
    /// closes, converts on a worker thread behind a WaitDialog, restores the device, reports
    /// completion and exits.
    /// </summary>
    private void RecordVoip()
    {
        Int32 index = 0;

        // get current device (written into the boxed value)
        Enum dev_o = StudyAudioDevice.kVoice;
        mixer.GetActiveCaptureDevice(dev_o);

        // select VoIP device
        mixer.SelectActiveCaptureDevice(StudyAudioDevice.kVoip);

        // start record and register callback to pause
        index = Record(mixer.GetAssociatedDevice(StudyAudioDevice.kVoip).FullName, false);

        // invoke recording
        waitDialog = new WaitDialog(0, 1);
        waitDialog.SetProgress(1);
        // The thread is started before ShowDialog, which blocks here until the dialog closes; the
        // worker calls Complete when conversion ends.
        recordThread = new Thread(new ParameterizedThreadStart(ConvertRecording));
        recordThread.Start(index);
        waitDialog.ShowDialog(this);

        // restore device selecion
        mixer.SelectActiveCaptureDevice((StudyAudioDevice)dev_o);
        waitDialog.Dispose();

        MessageBox.Show(localization.GetString(Resources.StringFileExtractionCompleted, Resources.StringInformation), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

        // The tool handles one job per run.
        Application.Exit();
    }
    /// <summary>
    /// Same flow as RecordVoip, using the karaoke device and passing true to Record.
    /// </summary>
    private void RecordKaraoke()
    {
        Int32 index = 0;

        // get current device (written into the boxed value)
        Enum dev_o = StudyAudioDevice.kVoice;
        mixer.GetActiveCaptureDevice(dev_o);

        // select Karaoke microphone
        mixer.SelectActiveCaptureDevice(StudyAudioDevice.kKaraoke);

        // start record and register callback to pause
        index = Record(mixer.GetAssociatedDevice(StudyAudioDevice.kKaraoke).FullName, true);

        // invoke recording
        waitDialog = new WaitDialog(0, 1);
        waitDialog.SetProgress(1);
        recordThread = new Thread(new ParameterizedThreadStart(ConvertRecording));
        recordThread.Start(index);
        waitDialog.ShowDialog(this);

        // restore device selecion
        mixer.SelectActiveCaptureDevice((StudyAudioDevice)dev_o);
        waitDialog.Dispose();

        MessageBox.Show(localization.GetString(Resources.StringFileExtractionCompleted, Resources.StringInformation), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

        Application.Exit();
    }
    /// <summary>
    /// Runs on recordThread; the argument is the duration returned by Record, and the input is the
    /// temporary WAV that Record wrote.
    /// </summary>
    private void ConvertRecording(Object index)
    {
        Int32 duration = (Int32)index;

        String filein;
        String fileout;

        FileInfo file_info = new FileInfo(filePage.GetFileName());

        // The temporary name is the output name minus its last four characters plus .wav; for
        // example, talk.mp4 gives talk.wav in the temp folder. A name shorter than four characters
        // makes Substring throw.
        filein = Path.GetTempPath() + file_info.Name.Substring(0, file_info.Name.Length - 4) + ".wav";

        // mp4 encodes into a temporary file that CreateContainer wraps and then deletes; the raw
        // modes write straight to the chosen output, and wav moves the recording there.
        switch (filePage.GetConversionMode())
        {
            case ConversionMode.mp4:
                fileout = Path.GetTempPath() + file_info.Name.Substring(0, file_info.Name.Length - 4);

                // The mp3 choice yields an .m4a made by GenerateMp3; otherwise an .aac is made by
                // WmaConvert.
                if (filePage.IsMp3Audio())
                {
                    fileout += ".m4a";
                    GenerateMp3(filein, fileout);
                }
                else
                {
                    fileout += ".aac";
                    WmaConvert(filein, fileout);
                }

                // The dialog's duration is passed as is, whereas ConvertTracks multiplies its
                // summed track times by 1000.
                CreateContainer(fileout, duration);
                break;

            case ConversionMode.rawmp3:
                GenerateMp3(filein, filePage.GetFileName());
                break;

            case ConversionMode.wav:
                // File.Move does not replace an existing file, so any previous output is deleted
                // first.
                if (File.Exists(filePage.GetFileName()))
                {
                    File.Delete(filePage.GetFileName());
                }
                File.Move(filein, filePage.GetFileName());
                break;

            case ConversionMode.rawaac:
                WmaConvert(filein, filePage.GetFileName());
                break;
        }

        waitDialog.Complete();
    }

    /// <summary>
    /// Starts the Tester on the named capture device, writes to the temporary WAV, blocks on an
    /// InputDialog until the user ends recording, then stops recording before stopping the file
    /// write, and returns the dialog's duration.
    /// </summary>
    private Int32 Record(String file, Boolean Karaoke)
    {
        Int32 duration = 0;

        // ready to record
        tester = new Tester();

        if (Karaoke)
        {
            // The tester records one device, without a second one to mix: the karaoke device is
            // recorded as the VoIP one is, into the file that StartFileWrite names below.
            tester.StartRecord(file);
        }
        else
        {
            tester.StartRecord(file);
        }

        // This temp name must match the one ConvertRecording derives from the same output file,
        // since that method reads this WAV.
        FileInfo file_info = new FileInfo(filePage.GetFileName());

        tester.StartFileWrite(Path.GetTempPath() + file_info.Name.Substring(0, file_info.Name.Length - 4) + @".wav");

        // show time
        InputDialog dialog = new InputDialog();
        dialog.ApplyLocalization(localization);
        // The dialog's pause control reaches the Tester through OnPause.
        dialog.SetPauseCallback(OnPause);
        // Shown without an owner; this call blocks until the user closes the dialog.
        dialog.ShowDialog();

        // get the duration
        duration = dialog.GetDuration();

        // stop
        tester.StopRecord();
        tester.StopFileWrite();

        // The duration is read before the dialog is closed and disposed.
        dialog.Close();
        dialog.Dispose();

        return duration;
    }

    /// <summary>
    /// Called by the InputDialog to pause the current recording.
    /// </summary>
    private void OnPause()
    {
        tester.PauseRecord();
    }

    /// <summary>
    /// Runs on the UI thread: opens and locks the drive, registers progress callbacks, starts
    /// RunExtraction on extractThread and blocks on the progress window, then unlocks and closes
    /// the drive.
    /// </summary>
    private void ExtractTracks()
    {
        recordPage.GetConversionMode();

        // index list of selected items
        selectedIndices = recordPage.GetSelectedItems();

        // progress window
        if (recordPage.IsSingleFile())
        {
            // One file uses a 0 to 100 range; separate files give each track 100 units, so three
            // tracks give 0 to 300.
            progressForm = new ProgressForm(0, 100);
        }
        else
        {
            progressForm = new ProgressForm(0, selectedIndices.Count * 100);
        }
        progressForm.ApplyLocalization(localization);
        // Closing the progress window, for any reason, stops the extraction thread in
        // OnProgressFormClosed.
        progressForm.FormClosed += new FormClosedEventHandler(OnProgressFormClosed);

        // ripper callbacks
        CdRipper.RIP_Open(selectionPanel.GetSelectedCharThreadSafe());
        CdRipper.RIP_LockCD();
        // OnTrackProgress is the general progress callback; OnProgress is added as the per-track
        // callback only for single-file output.
        progressCallback = OnTrackProgress;
        CdRipper.RIP_SetProgressCallBack(progressCallback);
        if (recordPage.IsSingleFile())
        {
            trackProgressCallback = OnProgress;
            CdRipper.RIP_SetTrackProgressCallBack(trackProgressCallback);
        }

        extractThread = new Thread(new ThreadStart(RunExtraction));
        extractThread.Start();

        progressForm.ShowDialog(this);

        CdRipper.RIP_UnlockCD();
        CdRipper.RIP_Close();
    }

    /// <summary>
    /// Runs on convertThread after extraction; turns the temporary .cmca files from RunExtraction
    /// into outputs for the chosen mode, advances the WaitDialog once per track when writing
    /// separate files, and finally calls Complete.
    /// </summary>
    private void ConvertTracks()
    {
        String tempin;
        String fileout = String.Empty;

        tempin = String.Empty;

        switch (recordPage.GetConversionMode())
        {
            // The drive is opened again just to sum the selected track times; for example, tracks
            // of 180 and 240 give 420, passed on as 420000.
            case ConversionMode.mp4:
                CdRipper.RIP_Open(selectionPanel.GetSelectedCharThreadSafe());
                CdRipper.RIP_LockCD();
                Int32 duration = 0;
                foreach (Int32 index in recordPage.GetSelectedItems())
                    duration += CdRipper.RIP_GetTrackTime(index);
                CdRipper.RIP_UnlockCD();
                CdRipper.RIP_Close();

                // mp4 reads the combined _all temp file and writes a _bundle audio file that
                // CreateContainer wraps and then deletes.
                tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_all.cmca";
                fileout = Path.GetTempPath() + recordPage.GetBaseName() + @"_bundle";

                if (recordPage.IsMp3Audio())
                {
                    fileout += @".m4a";
                    GenerateMp3(tempin, fileout);
                }
                else
                {
                    fileout += @".aac";
                    WmaConvert(tempin, fileout);
                }

                CreateContainer(fileout, duration * 1000);
                break;
            // In wav mode the extracted files are moved into the output folder and keep their
            // .cmca names.
            case ConversionMode.wav:
                if (recordPage.IsSingleFile())
                {
                    tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_all.cmca";
                    fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_all.cmca";
                    if (File.Exists(fileout)) { File.Delete(fileout); }
                    File.Move(tempin, fileout);
                }
                else
                {
                    // The counter runs from 1 to match the dialog's 0 to N range, while file names
                    // use track index + 1; for example, selection [0, 2] moves _Unit1 and _Unit3
                    // and sets progress to 1 and then 2.
                    Int32 index = 1;
                    foreach (Int32 i in recordPage.GetSelectedItems())
                    {
                        tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".cmca";
                        fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".cmca";
                        if (File.Exists(fileout)) { File.Delete(fileout); }
                        File.Move(tempin, fileout);

                        waitDialog.SetProgress(index++);
                    }
                }
                break;
            // Same naming as wav mode, with each temp file encoded to .mp3 instead of moved; the
            // temp file is left in place.
            case ConversionMode.rawmp3:
                if (recordPage.IsSingleFile())
                {
                    tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_all.cmca";
                    fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_all.mp3";
                    GenerateMp3(tempin, fileout);
                }
                else
                {
                    Int32 index = 1;
                    foreach (Int32 i in recordPage.GetSelectedItems())
                    {
                        tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".cmca";
                        fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".mp3";
                        GenerateMp3(tempin, fileout);

                        waitDialog.SetProgress(index++);
                    }
                }
                break;

            // Same naming again, encoding each temp file to .aac.
            case ConversionMode.rawaac:
                if (recordPage.IsSingleFile())
                {
                    tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_all.cmca";
                    fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_all.aac";
                    WmaConvert(tempin, fileout);
                }
                else
                {
                    Int32 index = 1;
                    foreach (Int32 i in recordPage.GetSelectedItems())
                    {
                        tempin = Path.GetTempPath() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".cmca";
                        fileout = recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_Unit" + (i + 1).ToString() + @".aac";
                        WmaConvert(tempin, fileout);

                        waitDialog.SetProgress(index++);
                    }
                }
                break;
        }

        waitDialog.Complete();
    }

    /// <summary>
    /// Extraction and conversion run one after the other, each behind its own modal dialog, then
    /// completion is reported and the application exits.
    /// </summary>
    private void ExtractAndConvert()
    {
        ExtractTracks();

        // conversion window
        if (recordPage.IsSingleFile())
        {
            // A single output has no steps to count, so the bar starts full; separate files get
            // one step per track, advanced by ConvertTracks.
            waitDialog = new WaitDialog(0, 1);
            waitDialog.SetProgress(1);
        }
        else
        {
            waitDialog = new WaitDialog(0, selectedIndices.Count);
        }

        convertThread = new Thread(new ThreadStart(ConvertTracks));
        convertThread.Start();
        waitDialog.ShowDialog(this);
        waitDialog.Dispose();

        MessageBox.Show(localization.GetString(Resources.StringFileExtractionCompleted, Resources.StringInformation), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

        Application.Exit();
    }

    /// <summary>
    /// Adds one bookmark per selected track at the track's start within the combined audio; for
    /// tracks of 180 and 240, marks start at 0 and 180000 with ids 1 and 2 in slots 0 and 1.
    /// </summary>
    private void AddTrackAnnotations(CTimeline trackTimeline)
    {
        CdRipper.RIP_Open(selectionPanel.GetSelectedCharThreadSafe());
        CdRipper.RIP_LockCD();

        CAnnotation annotation;
        Int16 slot;
        Int32 position = 0;
        slot = 0;
        UInt32 container;

        // one mark for each selected item
        foreach (Int32 index in recordPage.GetSelectedItems())
        {
            annotationCount++;
            annotation = new CAnnotation();
            annotation.iAVQTrackType = TAVQTrackType.kAudio;
            annotation.iGuiSlot = slot;
            annotation.iId = (Int16)(slot + 1);
            // The position is taken before this track's time is added, so each mark starts at the
            // sum of the earlier tracks.
            annotation.iStartPos = (Int64)(position * 1000);
            annotation.iType = TAnnotationType.kBookmark;
            annotations.Add(annotation);

            // Each annotation goes into a new property container whose id is the UserData that
            // EventCall forwards to the timeline.
            container = GetPropertyContainer();
            SetProperty<CAnnotation>(TProperty.kAnnotation, annotation, container);
            EventCall(TEventCall.kAddAnnotation, container);

            slot++;
            position += CdRipper.RIP_GetTrackTime(index);
        }

        CdRipper.RIP_UnlockCD();
        CdRipper.RIP_Close();
    }

    /// <summary>
    /// Builds a new timeline from a media annotation for the encoded audio, plus bookmarks if
    /// asked, has the XML parser save the transcript, waits for that save to end and then deletes
    /// the encoded audio.
    /// </summary>
    private void CreateContainer(String file, Int32 duration)
    {
        // Must be set before the EventCall below, since EventCall forwards to the timeline only
        // when it is not null.
        timeline = new CTimeline(this);

        // media annotation
        CAnnotation annotation = new CAnnotation();
        annotation.iAVQTrackType = TAVQTrackType.kAudio;
        annotation.iData = String.Empty;
        annotation.iFilename = file;
        annotation.iGuiSlot = 0;
        annotation.iId = 0;
        annotation.iLabel = String.Empty;
        // Gives the media annotation the whole length passed in by the caller.
        annotation.iPeriod = duration;
        annotation.iSeekPosition = 0;
        annotation.iStartPos = 0;
        annotation.iState = TAnnotationState.kActive;
        annotation.iSubtitles = null;
        annotation.iType = TAnnotationType.kMedia;

        annotationCount = 0;
        annotations.Add(annotation);

        UInt32 container = GetPropertyContainer();
        SetProperty<CAnnotation>(TProperty.kAnnotation, annotation, container);
        EventCall(TEventCall.kAddAnnotation, container);

        // Bookmarks are only added for disc extraction and only when the track page asks for track
        // marks; recordings never get them.
        if (selectionPanel.SelectedMode() == SelectionMode.from_file && recordPage.HasTrackMarks())
        {
            AddTrackAnnotations(timeline);
        }

        // write the transcript; the flag is cleared first, as the save may finish before
        // EventCall returns
        xmlDone = false;
        xmlParser = new CXmlParser(this);
        xmlParser.SetEventCall(TEventCall.kSaveXml);
        xmlParser.EventCall();

        // wait until it finishes
        // The wait ends only when EventCall receives kClose and sets xmlDone. This runs on the
        // conversion or recording thread, not the UI thread, so polling here does not freeze the
        // form.
        while (!xmlDone)
            Thread.Sleep(100);

        try
        {
            // Deletion errors are ignored, so a file still in use is left behind.
            File.Delete(file);
        }
        catch { }
    }

    /// <summary>
    /// Each conversion creates a new helper that gets this form as its player API.
    /// </summary>
    private void WmaConvert(String source, String destination)
    {
        new CDxShHelper(this).wmaconv(source, destination);
    }

    private void GenerateMp3(String source, String destination)
    {
        new CDxShHelper(this).GenerateMp3(source, destination);
    }

    /// <summary>
    /// Runs on extractThread; each extraction call is followed by polling RIP_IsDone every 100 ms,
    /// so separate tracks are extracted one at a time in selection order.
    /// </summary>
    private void RunExtraction()
    {
        if (recordPage.IsSingleFile())
        {
            // all items in one file
            CdRipper.RIP_ExtractTracks(selectedIndices.ToArray(), selectedIndices.Count, Path.GetTempPath() + recordPage.GetBaseName() + @"_all.cmca");

            // wait until it finishes
            while (!CdRipper.RIP_IsDone())
                Thread.Sleep(100);
        }
        else
        {
            // individual item
            foreach (Int32 item_index in selectedIndices)
            {
                // The _UnitN name, with N = index + 1, must match the names ConvertTracks builds.
                CdRipper.RIP_ExtractTrack(item_index, Path.GetTempPath() + recordPage.GetBaseName() + @"_Unit" + (item_index + 1).ToString() + @".cmca");

                // wait until it finishes
                while (!CdRipper.RIP_IsDone())
                    Thread.Sleep(100);
            }

        }
    }

    /// <summary>
    /// Per-track callback for single-file output; since the ripper calls it from another thread, it
    /// re-posts itself to the UI thread with BeginInvoke and returns.
    /// </summary>
    private void OnProgress(Int32 index, Int32 ms)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new CdRipper.ProgressCallback(OnProgress), new Object[] { index, ms });
            return;
        }

        progressForm.SetItemProgress(ms);

        String msg = localization.GetString(Resources.StringExtractingCapitalized2, Resources.StringUpper);
        // <c> is the track number on the disc, <C> the position within the selection and <N> the
        // count; selection [1, 4, 6] with index 4 gives 5, 2 and 3. An index missing from the
        // selection gives <C> 0.
        msg = msg.Replace("<c>", (index + 1).ToString());
        msg = msg.Replace("<C>", (selectedIndices.IndexOf(index) + 1).ToString());
        msg = msg.Replace("<N>", selectedIndices.Count.ToString());
        progressForm.SetMessage(msg);
    }

    /// <summary>
    /// General progress callback; with one file the value is the overall percentage, and with
    /// separate files it is the current track's percentage, combined with the track's position in
    /// the selection.
    /// </summary>
    private void OnTrackProgress(Int32 index, Int32 ms)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new CdRipper.ProgressCallback(OnTrackProgress), new Object[] { index, ms });
            return;
        }

        if (recordPage.IsSingleFile())
        {
            progressForm.SetTotalProgress(ms);
            String msg = localization.GetString(Resources.StringStampingXXPercentCompleted, Resources.StringUpper);
            msg = msg.Replace("<X>", ms.ToString());
            progressForm.SetTitle(msg);
        }
        else
        {
            // start stamping next item
            progressForm.SetItemProgress(ms);
            String msg = localization.GetString(Resources.StringExtractingCapitalized2, Resources.StringUpper);
            msg = msg.Replace("<c>", (index + 1).ToString());
            msg = msg.Replace("<C>", (selectedIndices.IndexOf(index) + 1).ToString());
            msg = msg.Replace("<N>", selectedIndices.Count.ToString());
            progressForm.SetMessage(msg);

            // Total is position × 100 + value; with three tracks, the second at 50 gives 150 of
            // 300.
            progressForm.SetTotalProgress((ms + selectedIndices.IndexOf(index) * 100));

            String title = localization.GetString(Resources.StringStampingXXPercentCompleted, Resources.StringUpper);
            // Integer arithmetic truncates: with three tracks, the first at 33 gives 33 × 100 /
            // 300 = 11 percent.
            title = title.Replace("<X>", (((selectedIndices.IndexOf(index) * 100) + ms) * 100 / (selectedIndices.Count * 100)).ToString());
            progressForm.SetTitle(title);
        }
    }

    /// <summary>
    /// Runs whenever the progress window closes; when extraction is still running it first tells
    /// the ripper to stop, then aborts the worker and clears the field.
    /// </summary>
    private void OnProgressFormClosed(Object sender, FormClosedEventArgs e)
    {
        if (extractThread.IsAlive)
            CdRipper.RIP_StopExtractTrack();
        extractThread.Abort();
        extractThread = null;
    }

    /// <summary>
    /// Cancel leaves the application from any page.
    /// </summary>
    private void OnCancelClick(Object sender, EventArgs e)
    {
        Application.Exit();
    }

    /// <summary>
    /// Back always returns to the first page and restores the Extract label that the recording
    /// paths change to Next.
    /// </summary>
    private void OnBackClick(Object sender, EventArgs e)
    {
        extractButton.Text = localization.GetString(Resources.StringExtract, Resources.StringUpper);
        ShowState(FormState.file_selection_from_file);
    }

    #endregion

    #region Implement IPlayerApi

    /// <summary>
    /// The recording entry points of IPlayerApi do nothing here; recording goes through Tester in
    /// Record.
    /// </summary>
    public void StartMicRecord() { }

    public void StopMicRecord() { }

    public void StartVoipRecord() { }

    public void StopVoipRecord() { }

    /// <summary>
    /// Forwards with UserData 0.
    /// </summary>
    public void EventCall(TEventCall ev)
    {
        EventCall(ev, 0);
    }

    /// <summary>
    /// kClose marks the end of the transcript save: the temporary _xml.cmca files for the current
    /// mode are deleted, ignoring errors, and xmlDone releases the wait in CreateContainer. Every
    /// other event goes to the timeline, or is dropped when none exists yet.
    /// </summary>
    public void EventCall(TEventCall ev, UInt32 UserData)
    {
        if (ev == TEventCall.kClose)
        {
            switch (selectionPanel.SelectedMode())
            {
                case SelectionMode.from_file:
                    if (recordPage.IsSingleFile())
                    {
                        try
                        {
                            File.Delete(Path.GetTempPath() + recordPage.GetBaseName() + @"_xml.cmca");
                        }
                        catch { }
                    }
                    else
                    {
                        foreach (Int32 index in selectedIndices)
                        {
                            try
                            {
                                // One temporary transcript file per selected track, numbered index
                                // + 1 like the extracted units.
                                File.Delete(Path.GetTempPath() + recordPage.GetBaseName() + @"_xml_Unit" + (index + 1).ToString() + @".cmca");
                            }
                            catch { }
                        }
                    }
                    break;
                case SelectionMode.from_karaoke:
                case SelectionMode.from_voip:
                    try
                    {
                        FileInfo name = new FileInfo(filePage.GetFileName());
                        // Named from the output file minus its last four characters, as the
                        // temporary WAV is.
                        File.Delete(Path.GetTempPath() + name.Name.Substring(0, name.Name.Length - 4) + @"_xml.cmca");
                    }
                    catch { }
                    break;
            }

            // Set only after the cleanup, so the waiting thread resumes after the temporary files
            // are gone.
            xmlDone = true;
        }
        else
        {
            if (timeline != null)
            {
                timeline.EventCall(ev, UserData);
            }
        }
    }

    /// <summary>
    /// These callbacks are accepted and ignored.
    /// </summary>
    public void OnAnnotationCall(TAnnotationCallType type, IAnnotation Annotation) { }
    public void OnTimedAnnotationCall(TAnnotationCallType type, IAnnotation Annotation, UInt32 UserData) { }
    public void AsyncAnnotationCall(TAnnotationCallType type, IAnnotation Annotation, UInt32 UserData) { }
    public void AsyncEventCallback(TEventCallback EventCallback) { }
    public void TimelineInfoHandler(TimelineInfo TimelineInfo) { }
    public bool TryGetProperty<T>(TProperty prop, UInt32 PropertyID, ref T val)
    {
        return properties.TryGetProperty<T>(prop, PropertyID, ref val);
    }
    public T GetProperty<T>(TProperty prop)
    {
        return GetProperty<T>(prop, 0);
    }
    /// <summary>
    /// The transcript file name is computed from the mode: disc extraction gives output folder +
    /// base name + _xml.cmca (for example C:\out\lesson_xml.cmca), recordings give the chosen
    /// output file. T must be String or the cast throws. All other properties come from the store.
    /// </summary>
    public T GetProperty<T>(TProperty prop, UInt32 PropertyID)
    {
        if (prop == TProperty.kTransriptFileName)
        {
            switch (selectionPanel.SelectedMode())
            {
                case SelectionMode.from_file:
                    return (T)(Object)(recordPage.GetOutputDirectory() + recordPage.GetBaseName() + @"_xml.cmca");
                case SelectionMode.from_karaoke:
                case SelectionMode.from_voip:
                    return (T)(Object)(filePage.GetFileName());
            }
        }

        return properties.GetProperty<T>(prop, PropertyID);
    }

    /// <summary>
    /// The overload without an id stores under id 0, the same id that GetProperty(prop) reads.
    /// </summary>
    public void SetProperty<T>(TProperty prop, T val)
    {
        properties.SetProperty<T>(prop, val, 0);
    }
    public void SetProperty<T>(TProperty prop, T val, UInt32 PropertyID)
    {
        properties.SetProperty<T>(prop, val, PropertyID);
    }
    /// <summary>
    /// Hands out a new container id from the store; AddTrackAnnotations and CreateContainer use one
    /// per annotation.
    /// </summary>
    public UInt32 GetPropertyContainer()
    {
        return properties.GetPropertyContainer();
    }

    /// <summary>
    /// Parser readiness is ignored; completion is detected by kClose in EventCall.
    /// </summary>
    public void XmlParserReady(TError err, TEventCall ev) { }
    
    #endregion

    #region Fake methods

    /// <summary>
    /// Throws when called before CreateContainer has created a timeline.
    /// </summary>
    public List<IAnnotation> GetTimelineAnnotations()
    {
        return timeline.GetAnnotations();
    }

    #endregion

    #region Dispose method

    /// <summary>
    /// Disposes designer components only on explicit disposal, then lets the base form release its
    /// own resources.
    /// </summary>
    protected override void Dispose(Boolean Disposing)
    {
        if (Disposing)
            if (components != null)
                components.Dispose();

        base.Dispose(Disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Creates and wires the three buttons and sets the initial size; ShowState moves the buttons
    /// and resizes the form afterwards, and the constructor replaces the English texts with
    /// localized ones.
    /// </summary>
    private void InitializeComponent()
    {
        cancelButton = new Button();
        extractButton = new Button();
        backButton = new Button();
        this.SuspendLayout();
        // 
        // cancelButton
        // 
        cancelButton.BackColor = SystemColors.ButtonFace;
        cancelButton.ForeColor = SystemColors.ControlText;
        cancelButton.Location = new Point(512, 382);
        cancelButton.Margin = new System.Windows.Forms.Padding(6);
        cancelButton.Name = "cj";
        cancelButton.Size = new Size(158, 56);
        cancelButton.TabIndex = 11;
        cancelButton.Text = "CANCEL";
        cancelButton.UseVisualStyleBackColor = false;
        cancelButton.Click += new EventHandler(OnCancelClick);
        // 
        // extractButton
        // 
        extractButton.BackColor = SystemColors.ButtonFace;
        extractButton.ForeColor = SystemColors.ControlText;
        extractButton.Location = new Point(310, 382);
        extractButton.Margin = new System.Windows.Forms.Padding(6);
        extractButton.Name = "ck";
        extractButton.Size = new Size(158, 56);
        extractButton.TabIndex = 13;
        extractButton.Text = "EXTRACT";
        extractButton.UseVisualStyleBackColor = false;
        extractButton.Click += new EventHandler(this.OnNextClick);
        // 
        // backButton
        // 
        backButton.BackColor = SystemColors.ButtonFace;
        backButton.ForeColor = SystemColors.ControlText;
        backButton.Location = new Point(140, 382);
        backButton.Margin = new System.Windows.Forms.Padding(6);
        backButton.Name = "cl";
        backButton.Size = new Size(158, 56);
        backButton.TabIndex = 14;
        backButton.Text = "BACK";
        backButton.UseVisualStyleBackColor = false;
        backButton.Click += new EventHandler(OnBackClick);
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new SizeF(192F, 192F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = Color.White;
        this.ClientSize = new Size(698, 452);
        this.Controls.Add(backButton);
        this.Controls.Add(extractButton);
        this.Controls.Add(cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Margin = new System.Windows.Forms.Padding(6);
        this.MaximizeBox = false;
        this.Name = "cn";
        this.Text = Resources.ApplicationName;
        this.ResumeLayout(false);
    }

    #endregion
}

/*
 * Manages the on-screen windows of a media player. For each annotation event from the player it
 * creates, shows, hides or drops video forms and image windows, keyed by annotation id, and it
 * drives one subtitle window and one text window. Open must run before any event is handled,
 * because it stores the parent form and creates both dictionaries; Reset and Dispose tear the
 * windows down. An exercise content window, opened through SetProperty(Html), sends its play,
 * pause, bookmark and subtitle requests back to the player interface. Most form work is moved onto
 * the parent's UI thread with BeginInvoke, and visibility or size changes call
 * UpdateAllDockingLocations to reposition the subtitle and image windows.
 */
using NCommon;
using VisualPlayer.Control;
using VisualPlayer.Forms;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using STM.OperationInterfaces;
using VisualPlayer.Class;
using VisualPlayer;
using Logger;
using DockHelper;
using System.ComponentModel;
using System.IO;
using ContentWindow;
using ContentWindow2;

namespace VisualPlayer
{
    /// <summary>
    /// Holds the video and image window dictionaries plus single subtitle, text and exercise
    /// windows, and follows the dispose pattern so that explicit disposal runs Reset.
    /// </summary>
    public class CVisualPlayer : IDisposable
    {
        /// <summary>
        /// Player interface used for seeking, play, pause, stop, insert mode and pause-bookmark
        /// limits. It is null until PlayerInterface is set, and every exercise-window handler that
        /// forwards to the player dereferences it.
        /// </summary>
        private IPlayerOperations iPlayer;

        /// <summary>
        /// Filled by getWorkingAreaDimensions from the primary screen's working area. Both values
        /// stay 0 when no screen reports itself as primary.
        /// </summary>
        private int workingAreaWidth;
        private int workingAreaHeight;

        /// <summary>
        /// Form passed to Open. Created windows use it as owner, icon source and size reference,
        /// and BeginInvoke targets its thread. The two toggle methods return at once while it is
        /// null.
        /// </summary>
        private Form parent;

        /// <summary>
        /// Set only by Open. HandleAnnotations ignores every event while it is false.
        /// </summary>
        private bool opened;
        /// <summary>
        /// Video windows keyed by the annotation id cast to int. The dictionary is created in Open,
        /// so lookups before Open throw. annotationCreated throws when the id is already present.
        /// </summary>
        private Dictionary<int, VideoForm> videoList;
        /// <summary>
        /// Image windows keyed the same way. Dictionary.Add throws on a repeated id, and
        /// HandleAnnotations catches and logs that exception.
        /// </summary>
        private Dictionary<int, ImageControl> imageList;

        /// <summary>
        /// Centre point of the primary screen, set in the constructor. __subtitleLocation moves the
        /// subtitle window's top-left corner here when it leaves overlay mode.
        /// </summary>
        private Point textFormLocation;
        /// <summary>
        /// Height parsed from the HtmlHeight property. A value of 0 leaves the exercise window at
        /// its own default height.
        /// </summary>
        private int htmlHeight;

        /// <summary>
        /// Raised through programTrackVideoLocationChangedCallback, which delivers it to each
        /// subscriber on that subscriber's own thread.
        /// </summary>
        public event VisualPlayerCallbackEventHandler ProgramTrackVideoLocationChanged;

        public event VisualPlayerCallbackEventHandler VideoStreamLocationChanged;

        /// <summary>
        /// Display switches. showHtml gates SetProperty(Html); showVideo and showTeaser are read by
        /// showVideoBox. showSubtitle and showNote are changed through properties whose setters
        /// also create or dispose windows.
        /// </summary>
        private bool showHtml;
        private bool showVideo;
        private bool showTeaser;
        private bool showSubtitle;
        private bool showNote;

        /// <summary>
        /// Passed as a constructor argument to DynamicContentForm when ShowHtmlWindow builds one.
        /// </summary>
        private string htmlCloseText = "";
        
        /// <summary>
        /// One teaser label shared by all video forms. A WinForms control has only one parent, so
        /// showVideoBox moves it into whichever form it shows last.
        /// </summary>
        private Label teaserLabel;

        /// <summary>
        /// Created lazily by InitializeSubtitleWindow, and disposed and set to null by
        /// subtitleWindowToggle(false). Code that touches it mostly checks for null first.
        /// </summary>
        private SubtitleWindow subtitleWindow;

        /// <summary>
        /// Created by textWindowToggle(true) and disposed by textWindowToggle(false).
        /// textWindowVisibleToggle only shows or hides it when it exists.
        /// </summary>
        private TextControl textWindow;

        /// <summary>
        /// Titles stored by SetProperty. The video title is applied when a video form is created,
        /// the subtitle title when the subtitle window is shown while any video exists, and the
        /// image title on each image start.
        /// </summary>
        private string videoscreenTitle;
        private string subtitlescreenTitle;
        private string imagescreenTitle;
        private string textScreenTitle;

        /// <summary>
        /// Last path handed to the exercise window's OpenContent. It is left unchanged when
        /// ShowHtmlWindow finds no usable content.
        /// </summary>
        private string m_pathToHtmlFile = "";

        const string EMPTYSTRING = null;
        /// <summary>
        /// Initial teaser text. SetProperty(TeaserText) replaces it on the shared label.
        /// </summary>
        const string TEASERDEFAULTTEXT = "Video can be seen only if Video module is installed.";
        
        /// <summary>
        /// Passed by reference to the SubtitleWindow constructor each time a subtitle window is
        /// created.
        /// </summary>
        private StyleGuide localStyleGuide;

        /// <summary>
        /// Created in the constructor and disposed in Dispose(true).
        /// </summary>
        private Form dummyForm;
        private PictureBox dummyPictureBox;
        /// <summary>
        /// Guards Dispose so the managed cleanup runs at most once.
        /// </summary>
        private bool is_disposed = false;

        /// <summary>
        /// Current exercise or content window; there is at most one. ShowHtmlWindow closes the old
        /// one before creating another, and Reset closes it. While it is non-null,
        /// UpdateImageVideoSizes caps video sizes by the parent width.
        /// </summary>
        private ContentWindow.IStudyContentWindow frmExercise;

        /// <summary>
        /// When true, new windows dock to a side instead of CENTER: exercise LEFT; video, image and
        /// text RIGHT. The subtitle window then docks to the parent at full width, and image
        /// windows are re-parented on docking updates.
        /// </summary>
        private bool dockWindows = false;
        /// <summary>
        /// User-level subtitle switch, separate from showSubtitle. Detachable-signal starts and
        /// hides and visual-player starts check it before touching the subtitle window.
        /// </summary>
        private bool subtitlesEnabled = true;

        /// <summary>
        /// Subtitle size saved by __subtitleLocation on entering overlay mode; (0,0) means nothing
        /// is saved. Leaving overlay restores it if both sides are positive and then clears it.
        /// </summary>
        Size m_OldSubtitleSize = new Size(0,0);
        /// <summary>
        /// Last position recorded by localImageForm_LocationChanged.
        /// </summary>
        Point? localImageFormLocation = null;

        /// <summary>
        /// Read only when windows are created or docking is updated, so set it before the
        /// annotations that create windows arrive.
        /// </summary>
        public Boolean DockWindows
        {
            get { return dockWindows; }
            set { dockWindows = value; }
        }



        /// <summary>
        /// Sets defaults, caches the primary working area and builds the teaser label. Open must
        /// still be called before events are handled or windows are toggled.
        /// </summary>
        public CVisualPlayer()
        {
            iPlayer = null;

            ProgramTrackVideoLocationChanged = null;
            VideoStreamLocationChanged = null;
            localStyleGuide = new StyleGuide();

            parent = null;

            opened = false;

            dockWindows = false;
            getWorkingAreaDimensions();

            teaserLabel = new Label();

            teaserLabel.BackColor = Color.Black;
            teaserLabel.ForeColor = Color.White;
            teaserLabel.TextAlign = ContentAlignment.MiddleCenter;
            teaserLabel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Bold);
            teaserLabel.Text = TEASERDEFAULTTEXT;
            // Midpoint of the primary screen's full bounds; for a 1920x1080 screen this is
            // (960,540).
            textFormLocation = new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);

            DummyForm = new Form();
            DummyPictureBox = new PictureBox();
        }

        /// <summary>
        /// The finalizer only marks the object disposed, because Dispose(false) skips Reset and the
        /// dummy disposal.
        /// </summary>
        ~CVisualPlayer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose(true) runs Reset, which closes the exercise window, hides video and image
        /// windows, clears both dictionaries and drops the subtitle and text windows, then disposes
        /// the dummy form and picture box. Both paths set is_disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.is_disposed)
            {
                if (disposing)
                {
                    this.Reset();
                    this.DummyForm.Dispose();
                    this.DummyForm = null;
                    this.DummyPictureBox.Dispose();
                    this.DummyPictureBox = null;
                }
            }
            this.is_disposed = true;
        }

        /// <summary>
        /// Suppresses finalization because the managed cleanup has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Write-only. Bookmark, limit, insert-mode and transport handlers from the exercise window
        /// all call through this reference.
        /// </summary>
        public IPlayerOperations PlayerInterface
        {
            set
            {
                this.iPlayer = value;
            }
        }

        public bool ShowVideo
        {
            get
            {
                return showVideo;
            }
            set
            {
                showVideo = value;
            }
        }

        public bool ShowTeaser
        {
            get
            {
                return showTeaser;
            }
            set
            {
                showTeaser = value;
            }
        }

        /// <summary>
        /// The setter stores the flag and then runs subtitleWindowToggle, so false disposes the
        /// subtitle window and true creates and shows it.
        /// </summary>
        public bool ShowSubtitle
        {
            get
            {
                return showSubtitle;
            }
            set
            {
                showSubtitle = value;
                this.subtitleWindowToggle(showSubtitle);
            }
        }

        /// <summary>
        /// Shows an existing subtitle window and re-docks. It creates no window: creation waits for
        /// the next detachable-signal or visual-player start.
        /// </summary>
        public void EnableSubtitles()
        {
            subtitlesEnabled = true;
            if ((subtitleWindow != null) && !subtitleWindow.IsDisposed)
            {
                subtitleWindow.Visible=true;
            }
            UpdateAllDockingLocations();
        }

        /// <summary>
        /// Hides but keeps the subtitle window, so a later EnableSubtitles only has to make it
        /// visible again. Unlike EnableSubtitles, it does not re-dock.
        /// </summary>
        public void DisableSubtitles()
        {
            subtitlesEnabled = false;
            if ((subtitleWindow != null) && !subtitleWindow.IsDisposed)
            {
                subtitleWindow.Visible = false;
            }
        }

        /// <summary>
        /// The setter runs textWindowToggle, so true creates the text window (hidden) and false
        /// disposes it.
        /// </summary>
        public bool ShowNote
        {
            get
            {
                return showNote;
            }
            set
            {
                showNote = value;
                this.textWindowToggle(showNote);
            }
        }

        private Form DummyForm
        {
            get
            {
                return this.dummyForm;
            }
            set
            {
                this.dummyForm = value;
            }
        }

        private PictureBox DummyPictureBox
        {
            get
            {
                return this.dummyPictureBox;
            }
            set
            {
                this.dummyPictureBox = value;
            }
        }

        /// <summary>
        /// Stores the owning form, sets video shown and HTML, teaser, subtitle and note off, and
        /// replaces both dictionaries with empty ones. The flags are set directly, so no window is
        /// toggled here.
        /// </summary>
        public void Open(Form parentForm)
        {
            this.parent = parentForm;

            this.opened = true;
            this.showHtml = false;
            this.showVideo = true;
            this.showTeaser = false;
            this.showSubtitle = false;
            this.showNote = false;

            this.videoList = new Dictionary<int, VideoForm>();
            this.imageList = new Dictionary<int, ImageControl>();
        }


        /// <summary>
        /// Must run on the parent's thread. Called from another thread, it posts itself with
        /// BeginInvoke and returns, so the cleanup finishes later.
        /// </summary>
        public void Reset()
        {
            if (this.parent != null && this.parent.InvokeRequired)
            {
                this.parent.BeginInvoke(new Action(this.Reset));
                return;
            }

            // Closes the exercise window the same way ShowHtmlWindow does, setting bClosing before
            // Close.
            if (frmExercise != null)
            {
                frmExercise.bClosing = true;
                frmExercise.Close();
                frmExercise = null;
            }

            if (this.videoList != null)
            {
                // hideVideoBox tolerates null or disposed forms and logs its own exceptions, so
                // one failing form does not stop the loop.
                foreach (VideoForm vf in this.videoList.Values)
                {
                    this.hideVideoBox(vf);
                }
                this.videoList.Clear();
            }

            if (this.imageList != null)
            {
                foreach (VisualPlayer.Forms.ImageControl im in this.imageList.Values)
                {
                    im.Hide();
                }
                this.imageList.Clear();
            }

            // These setters go through the toggle methods, which dispose the subtitle and text
            // windows.
            this.ShowSubtitle = false;
            this.ShowNote = false;
        }

        /// <summary>
        /// Entry point for player annotation events. If the annotation's form has a handle and
        /// belongs to another thread, the whole call is re-posted to that thread. The event type
        /// then selects one of six handlers; other types are ignored. Handler exceptions are logged
        /// and not rethrown.
        /// </summary>
        public void HandleAnnotations(PlayerAnnotationEventArgs e)
        {
            if (opened == false)
                return;
            if (e == null)
                return;

            try
            {
                if (e.Annotation.iForm != null)
                {
                    // BeginInvoke needs a created window handle, so marshalling is tried only when
                    // one exists. Without a handle the call continues on the current thread.
                    if (e.Annotation.iForm.IsHandleCreated == true)
                    {
                        if (e.Annotation.iForm.InvokeRequired == true)
                        {
                            e.Annotation.iForm.BeginInvoke(new Action(() => { HandleAnnotations(e); }));
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while marshalling is logged and the event is dropped.
                LoggerClient.Log.LogError("VisualPlayer", "HandleAnnotation video form invoke exception:" + ex.ToString());
                return;
            }

            try
            {
                switch (e.Event)
                {
                    case TAnnotationCallType.AnnotationCreated:
                        this.annotationCreated(e.Annotation);
                        break;
                    case TAnnotationCallType.AnnotationShow:
                        this.annotationShow(e);
                        break;
                    case TAnnotationCallType.AnnotationHide:
                        this.annotationHide(e.Annotation);
                        break;
                    case TAnnotationCallType.AnnotationClose:
                        this.annotationClose(e.Annotation);
                        break;
                    case TAnnotationCallType.AnnotationStart:
                        this.annotationStart(e);
                        break;
                    case TAnnotationCallType.AnnotationStop:
                        this.annotationStop(e.Annotation);
                        break;
                }
            }
            catch (Exception excep)
            {
                LoggerClient.Log.LogError("VisualPlayer", "HandleAnnotation exception:" + excep.ToString());
            }
        }

        /// <summary>
        /// Stores text-valued settings. Only Html acts at once, and only when SetPropertyBool(Html,
        /// true) has already been called. HtmlHeight goes through Convert.ToInt32, which gives 0
        /// for null and throws FormatException for non-numeric text.
        /// </summary>
        public void SetProperty(VisualPlayerProperty property, string text)
        {
            switch (property)
            {
                case VisualPlayerProperty.TitleText:
                    this.videoscreenTitle = text;
                    break;

                case VisualPlayerProperty.SubtitleTitleText:
                    this.subtitlescreenTitle = text;
                    break;

                case VisualPlayerProperty.Image:
                    this.imagescreenTitle = text;
                    break;

                case VisualPlayerProperty.TeaserText:
                    // Writes straight to the shared label, so a teaser already shown inside a
                    // video form changes immediately.
                    this.teaserLabel.Text = text;
                    break;

                case VisualPlayerProperty.Html:
                    if (this.showHtml == true)
                        this.ShowHtmlWindow(text);
                    break;

                case VisualPlayerProperty.HtmlHeight:
                    this.htmlHeight = Convert.ToInt32(text);
                    break;

                case VisualPlayerProperty.HtmlCloseText:
                    this.htmlCloseText = text;
                    break;
            }
        }
        

        /// <summary>
        /// Closes any exercise window, then picks a window type from the path. If no rule matches
        /// it returns with no window. Otherwise it wires the events, applies the saved height,
        /// unlocks and enables the window and opens the content. The window only becomes visible in
        /// frmExercise_DocumentCompleted.
        /// </summary>
        private void ShowHtmlWindow(string pathToHtmlFile)
        {
            if (frmExercise != null)
            {
                if (!frmExercise.IsDisposed)
                {
                    frmExercise.bClosing = true;
                    frmExercise.Close();
                }
                frmExercise = null;
            }

            if (frmExercise == null || frmExercise.IsDisposed)
            {
                // Null, or a path ending in .xml in any case: for example "Lesson.XML" lowercases
                // to "lesson.xml" and gets a centred ExerciseForm.
                if (pathToHtmlFile == null || (pathToHtmlFile.ToLowerInvariant().EndsWith(".xml")))
                {
                    frmExercise = new ExerciseForm(false, this.parent, FormDockHelper.DockLocation.CENTER);
                }
                else if(Directory.Exists(pathToHtmlFile) && File.Exists(pathToHtmlFile + @"\Exercises.json"))
                {
                    FormDockHelper.DockLocation windowLocation = FormDockHelper.DockLocation.CENTER;

                    if (dockWindows)
                    {
                        windowLocation = FormDockHelper.DockLocation.LEFT;
                    }

                    frmExercise = new DynamicContentForm(pathToHtmlFile + @"\Exercises.json", "Tutor", "8.0", htmlCloseText, true, this.parent, windowLocation);
                }
                else
                {
                    // Neither rule matched, so frmExercise stays null and m_pathToHtmlFile keeps
                    // its old value.
                    return;
                }

                // Save and progress handlers are empty. The handlers that act forward bookmark,
                // limit, insert-mode and transport requests to iPlayer, and subtitle requests to
                // EnableSubtitles and DisableSubtitles.
                frmExercise.m_SaveRequest += new StudyContentWindowdelegateSaveRequest(StudyContentWindowdelegateSaveRequestHandler);
                frmExercise.FormClosed += new FormClosedEventHandler(StudyContentWindowdFormClosedEventHandler);
                frmExercise.m_SavingStarted += new StudyContentWindowdelegateSavingStarted(StudyContentWindowdelegateSavingStartedHandler);
                frmExercise.m_SavingInProgress += new StudyContentWindowdelegateSavingInProgress(StudyContentWindowdelegateSavingInProgressHandler);
                frmExercise.m_SavingFinished += new StudyContentWindowdelegateSavingFinished(StudyContentWindowdelegateSavingFinishedHandler);

               frmExercise.eSetVoiceInsert +=new StudyContentWindowdelegateSetVoiceInsert(StudyContentWindowdelegateSetVoiceInsertHandler);
                frmExercise.eGotoBookmark += new StudyContentWindowdelegateGotoBookmark(StudyContentWindowdelegateGotoBookmarkHandler);
                frmExercise.ePlayerSpeak += new StudyContentWindowdelegatePlayerSpeak(StudyContentWindowdelegatePlayerSpeakHandler);
                frmExercise.ePlayerStop += new StudyContentWindowdelegatePlayerStop(StudyContentWindowdelegatePlayerStopHandler);
                frmExercise.ePlayerPlay += new StudyContentWindowdelegatePlayerPlay(StudyContentWindowdelegatePlayerPlayHandler);
                frmExercise.ePlayerPause += new StudyContentWindowdelegatePlayerPause(StudyContentWindowdelegatePlayerPauseHandler);
                frmExercise.eSetBookmarkLimits += new StudyContentWindowdelegateSetBookmarkLimits(StudyContentWindowdelegateSetBookmarkLimitsHandler);
                frmExercise.eResetLimits += new StudyContentWindowdelegateResetLimits(StudyContentWindowdelegateResetLimitsHandler);
                frmExercise.eLessonProgressInfo += new StudyContentWindowdelegateLessonProgressInfo(StudyContentWindowdelegateLessonProgressInfoHandler);

                frmExercise.eEnableSubtitles += new StudyContentWindowdelegateEnableSubtitles(StudyContentWindowdelegateEnableSubtitlesHandler);
                frmExercise.eDisableSubtitles += new StudyContentWindowdelegateDisableSubtitles(StudyContentWindowdelegateDisableSubtitlesHandler);

                frmExercise.eExerciseChanged += new StudyContentWindowdelegateExerciseChanged(StudyContentWindowdelegateExerciseChangedHandler);
                
                // Set initial height for html form if different from default.
                if (this.htmlHeight != 0)
                    frmExercise.Height = this.htmlHeight;

                // DocumentCompleted is what finally shows the window; the content-changed handler
                // is empty.
                frmExercise.WebBrowserContentChanged += new EventHandler(frmExercise_WebBrowserContentChanged);
                frmExercise.DocumentCompleted += new EventHandler(frmExercise_DocumentCompleted);

                frmExercise.UnLock();
                
                frmExercise.FormEnabled = true;

                // The path is stored before OpenContent so it matches the content being loaded.
                m_pathToHtmlFile = pathToHtmlFile;
                frmExercise.OpenContent(m_pathToHtmlFile);
            }
        }

        /// <summary>
        /// Reads the bookmark's media position from the player, writes position plus offset as the
        /// media time in the player's property container, then fires a seek event. For example, a
        /// bookmark at 5000 with the default offset seeks to 5001.
        /// </summary>
        private void GotoBookmark(int bookmark, long offset=1)
        {
            long _pos = 0;
            iPlayer.GetBookmarkPosition(bookmark, ref _pos);
            uint container = this.iPlayer.GetPropertyContainer();
            this.iPlayer.SetPropertyInt(TProperty.EPropertyMediaTime, _pos + offset, container); //1 ms offset
            TError err = TError.EErrorOk;
            this.iPlayer.EventCall(TEventCall.EEventCallSeekToMediaTimeMS, ref err, container);
        }
        /// <summary>
        /// Runs once the content has loaded: it sets and applies the student name before making the
        /// window visible.
        /// </summary>
        private void frmExercise_DocumentCompleted(object sender, EventArgs e)
        {

            frmExercise.StudentName = "Tutor"; 
            frmExercise.ApplyStudentName();
            

            frmExercise.Show();
        }

        private void frmExercise_WebBrowserContentChanged(object sender, EventArgs e)
         {
         }

        private void StudyContentWindowdFormClosedEventHandler(object sender, FormClosedEventArgs e)
        {

        }

        private void StudyContentWindowdelegateSaveRequestHandler(string file)
        {
        }
        private void StudyContentWindowdelegateSavingStartedHandler()
        {
        }
        private void StudyContentWindowdelegateSavingInProgressHandler(int percentage)
        {
        }
        private void StudyContentWindowdelegateSavingFinishedHandler()
        {
        }
        /// <summary>
        /// Exercise bookmark ids start at 1 and player bookmarks at 0, so id 3 seeks to bookmark 2.
        /// </summary>
        private void StudyContentWindowdelegateGotoBookmarkHandler(int id)
        {
            this.GotoBookmark(id - 1, 1);
        }
        /// <summary>
        /// Jumps to the start bookmark and then enables pausing over the range. start=2 and end=4
        /// seek to bookmark 1 and pass bookmarks 1 to 3.
        /// </summary>
        private void StudyContentWindowdelegateSetBookmarkLimitsHandler(int start, int end)
        {
            GotoBookmark(start - 1, 1);
            this.iPlayer.EnablePauseBookmark(start - 1, end - 1);
        }
        private void StudyContentWindowdelegateResetLimitsHandler()
        {
            this.iPlayer.DisablePauseBookmarks();
        }
        /// <summary>
        /// Insert mode is passed as 1 or 0 with container 0, not the container from
        /// GetPropertyContainer that GotoBookmark uses.
        /// </summary>
        private void StudyContentWindowdelegateSetVoiceInsertHandler(bool enabled)
        {
            this.iPlayer.SetPropertyInt(TProperty.EPropertyInsertMode, (enabled ? 1 : 0), 0);
        }
        private void StudyContentWindowdelegatePlayerPlayHandler()
        {
            TError err = TError.EErrorOk;
            this.iPlayer.EventCall(TEventCall.EEventCallStartPlay, ref err, 0);
        }
        private void StudyContentWindowdelegatePlayerStopHandler()
        {
            TError err = TError.EErrorOk;
            this.iPlayer.EventCall(TEventCall.EEventCallStopPlay, ref err, 0);
        }
        /// <summary>
        /// The speak request maps to the player's resume event.
        /// </summary>
        private void StudyContentWindowdelegatePlayerSpeakHandler()
        {
            TError err = TError.EErrorOk;
            this.iPlayer.EventCall(TEventCall.EEventCallResumePlay, ref err, 0);
        }
        private void StudyContentWindowdelegatePlayerPauseHandler()
        {
            TError err = TError.EErrorOk;
            this.iPlayer.EventCall(TEventCall.EEventCallPausePlay, ref err, 0);
        }
        private void StudyContentWindowdelegateLessonProgressInfoHandler(string lessonInfoXml)
        {
        }
        private void StudyContentWindowdelegateEnableSubtitlesHandler()
        {
            this.EnableSubtitles();
        }
        private void StudyContentWindowdelegateDisableSubtitlesHandler()
        {
            this.DisableSubtitles();
        }
        private void StudyContentWindowdelegateExerciseChangedHandler()
        {
        }

        /// <summary>
        /// Subtitle and Text go through properties that create or dispose windows. Html only sets
        /// the flag that SetProperty(Html) reads later. Other properties are ignored.
        /// </summary>
        public void SetPropertyBool(VisualPlayerProperty property, bool val)
        {
            switch (property)
            {
                case VisualPlayerProperty.Subtitle: 
                    this.ShowSubtitle = val; break;
                case VisualPlayerProperty.Text: 
                    this.ShowNote = val; break;
                case VisualPlayerProperty.Html: 
                    this.showHtml = val; break;
            }
        }

        /// <summary>
        /// For annotations on a video track, it configures the player-supplied form, sizes it,
        /// wraps it in a VideoForm and stores it by id. Separately, image-type annotations get an
        /// ImageControl. The two checks are independent, so one annotation that meets both gets
        /// both windows.
        /// </summary>
        private void annotationCreated(IPlayerAnnotation aAnnotation)
        {
            if (this.isAnnotation(MyAnnotationType.Video, aAnnotation))
            {
                // Only video-type annotations get the null-form check and the taskbar and
                // window-box settings. Other video-track annotations go straight on to use iForm.
                if (aAnnotation.iType == TAnnotationType.EAnnotationTypeVideo)
                {
                    if (aAnnotation.iForm == null)
                    {
                        LoggerClient.Log.LogWarning("VisualPlayer", "VP: annotationCreated Video annotation has null form.");
                        return;
                    }

                    aAnnotation.iForm.ControlBox = true;
                    aAnnotation.iForm.ShowInTaskbar = true;
                    aAnnotation.iForm.MinimizeBox = true;
                }

                aAnnotation.iForm.Text = this.videoscreenTitle;
                aAnnotation.iForm.Icon = this.parent.Icon;
                aAnnotation.iForm.LocationChanged += new EventHandler(this.programTrackVideoForm_LocationChanged);
                aAnnotation.iForm.VisibleChanged+=new EventHandler(this.programTrackVideoForm_VisibleChanged);
                aAnnotation.iForm.MouseWheel += new MouseEventHandler(this.programTrackVideoForm_MouseWheel);
                aAnnotation.iForm.Activated += new EventHandler(this.iForm_Activated);
                aAnnotation.iForm.SizeChanged += new EventHandler(programTrackVideoForm_SizeChanged);

                int videoWidth = aAnnotation.VideoWidth;
                int videoHeight = aAnnotation.VideoHeight;
                // If the annotation reports a zero width or height, the 768x480 fallback is used.
                if (videoWidth == 0 || videoHeight == 0)
                {
                    videoWidth = 768;
                    videoHeight = 480;
                }

                FormDockHelper.DockLocation windowLocation = FormDockHelper.DockLocation.CENTER;

                if (dockWindows)
                {
                    windowLocation = FormDockHelper.DockLocation.RIGHT;
                }
                else
                {
                    // Undocked, each side is capped separately at half the working area. On a
                    // 1920x1040 working area, a 1280x720 video becomes 960x520, so the aspect
                    // ratio is not kept at this step.
                    var screen = Screen.FromControl(parent);

                    if (videoWidth > (screen.WorkingArea.Width / 2.0f))
                        videoWidth = (int)(screen.WorkingArea.Width / 2.0f);

                    if(videoHeight > (screen.WorkingArea.Height / 2.0f))
                        videoHeight = (int)(screen.WorkingArea.Height / 2.0f);
                }

                aAnnotation.iForm.ClientSize = new Size(videoWidth, videoHeight);

                // Picture-in-picture tracks drop aspect-ratio locking after the initial fit to the
                // screen.
                bool keepAspectRatio = aAnnotation.iAVQTrackType != TAVQTrackType.EAVQTPiP;

                VideoForm newForm = new VideoForm(this.parent, aAnnotation.iForm, aAnnotation.iOwner, windowLocation, true);
                // Initially have keep aspect ratio enabled when resizing forms, 
                // otherwise maximizing and minimizing with keep aspect ratio will
                // not work properly.
                newForm.Docker.SetKeepAspectRatio(true);
                newForm.Docker.ResizeToFitScreen();
                newForm.Docker.SetKeepAspectRatio(keepAspectRatio);
                
                // The exception is logged by HandleAnnotations, and the entry already in the
                // dictionary is kept.
                if (this.videoList.ContainsKey((int)aAnnotation.iId))
                {
                    throw (new Exception("Video annotation already exists!"));
                }

                this.videoList.Add((int)aAnnotation.iId, newForm);
            }
            
            if (aAnnotation.iType == TAnnotationType.EAnnotationTypeImage)
            {
                FormDockHelper.DockLocation windowLocation = FormDockHelper.DockLocation.CENTER;

                if (dockWindows)
                {
                    windowLocation = FormDockHelper.DockLocation.RIGHT;
                }
                
                ImageControl imageForm = new ImageControl(this.parent, windowLocation);
                
                // Caps the image window at half the parent's size; a 1200x800 parent gives
                // 600x400.
                imageForm.Docker.UpdateMaxSize(new Size(this.parent.Width / 2, this.parent.Height / 2));

                this.imageList.Add((int)aAnnotation.iId, imageForm);
            }
        }

        private void CVisualPlayer_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Acts only on video-track annotations. The form is shown only if its Video form is
        /// Enabled, and showVideoBox still applies ShowVideo; the size is logged either way.
        /// </summary>
        private void annotationShow(PlayerAnnotationEventArgs e)
        {
            IPlayerAnnotation aAnnotation = e.Annotation;

            if (this.isAnnotation(MyAnnotationType.Video, aAnnotation))
            {
                VideoForm videoForm = this.getVideoForm(aAnnotation);
                if ((videoForm != null) && (videoForm.Video.Enabled == true))
                    showVideoBox(videoForm);

                LoggerClient.Log.LogInformation("VisualPlayer", "VP: annotationShow width:" + aAnnotation.VideoWidth.ToString() + " height:" + aAnnotation.VideoHeight.ToString());
            }
        }

        /// <summary>
        /// Hides the video form first (hideVideoBox accepts null), then handles the annotation
        /// type. A detachable signal hides the subtitle window only while subtitles are enabled; a
        /// visual-player annotation hides it regardless. Image and text windows are hidden, not
        /// disposed.
        /// </summary>
        private void annotationHide(IPlayerAnnotation annotation)
        {
            if (this.isAnnotation(MyAnnotationType.Video, annotation))
            {
                VideoForm form = this.getVideoForm(annotation);
                this.hideVideoBox(form);
            }

            switch (annotation.iType)
            {
                case TAnnotationType.EAnnotationTypeDetachableSignal:
                {
                    if(subtitlesEnabled==true)
                        subtitleWindow.Visible = false;
                    break;
                }

                case TAnnotationType.EAnnotationTypeImage:
                {
                    ImageControl imageForm = this.getImageForm(annotation);
                    if (imageForm != null)
                    {
                        imageForm.Hide();
                    }
                    break;
                }

                case TAnnotationType.EAnnotationTypeText:
                {
                    this.textWindowVisibleToggle(false, null);
                    break;
                }

                case TAnnotationType.EAnnotationTypeVisualPlayer:
                {
                    subtitleWindow.Visible = false;
                    break;
                }
            }
        }

        private void annotationClose(IPlayerAnnotation annotation)
        {
           
            // Closing a video-type annotation also sets ShowSubtitle and ShowNote false, which
            // disposes the subtitle and text windows.
            switch (annotation.iType)
            {
                case TAnnotationType.EAnnotationTypeVideo:
                {
                    this.ShowSubtitle = false;
                    this.ShowNote = false;
                    break;
                }
            }

            // Removal only drops the dictionary entries; the forms themselves are neither hidden
            // nor disposed here.
            if (this.isAnnotation(MyAnnotationType.Video, annotation))
            {
                this.removeVideoForm(annotation);
            }

            if (this.isAnnotation(MyAnnotationType.Image, annotation))
            {
                this.removeImageForm(annotation);
            }
        }

        /// <summary>
        /// Starts the content for the annotation type, then shows any video-track annotation's form
        /// through showVideoBox, which respects ShowVideo.
        /// </summary>
        private void annotationStart(PlayerAnnotationEventArgs e)
        {
            IPlayerAnnotation aAnnotation = e.Annotation;

            switch (aAnnotation.iType)
            {
                case TAnnotationType.EAnnotationTypeDetachableSignal:
                {
                    if (subtitlesEnabled == true)
                    {
                        // On the parent's thread, the setter's toggle creates, titles, shows and
                        // re-docks the window before the text is set. Posted from another thread,
                        // the window may still be null, and the text is then skipped.
                        this.ShowSubtitle = true;
                        if (subtitleWindow != null && !subtitleWindow.Visible)
                            showSubtitleWindow();
                        if (subtitleWindow != null)
                        {
                            subtitleWindow.SetProperty(SubtitleWinProperty.Subtitle, aAnnotation.iData);
                        }
                        
                    }
                    break;
                }

                case TAnnotationType.EAnnotationTypeImage:
                {
                    ImageControl imageForm = this.getImageForm(aAnnotation);
                    
                    if (imageForm != null)
                    {
                        imageForm.Icon = this.parent.Icon;
                        imageForm.Text = this.imagescreenTitle;

                        // A load failure is logged and rethrown; HandleAnnotations logs it again,
                        // and the window is not shown.
                        try
                        {
                            imageForm.Picture = Image.FromFile(aAnnotation.iFilename);
                        }
                        catch (Exception exc)
                        {
                            LoggerClient.Log.LogError("VisualPlayer", "VP: annotationStart Image.FromFile exception:" + exc.ToString());
                            throw (exc);
                        }

                        // Owned by the parent, the image window stays above it and minimises with
                        // it.
                        imageForm.Owner = this.parent;
                        imageForm.Show();
                    }
                    else
                    {
                        LoggerClient.Log.LogWarning("VisualPlayer", "VP: annotationStart localImageForm is null.");
                    }

                    break;
                }

                case TAnnotationType.EAnnotationTypeText:
                {
                    this.textWindowVisibleToggle(true, aAnnotation.iData);
                    break;
                }

                case TAnnotationType.EAnnotationTypeVisualPlayer:
                {
                    // The toggle and then the setter, which toggles again, both use
                    // subtitlesEnabled. With subtitles disabled, this disposes any subtitle
                    // window.
                    this.subtitleWindowToggle(subtitlesEnabled);
                    this.ShowSubtitle = subtitlesEnabled;
                    break;
                }
            }

            if (this.isAnnotation(MyAnnotationType.Video, aAnnotation))
            {
                VideoForm videoForm = this.getVideoForm(aAnnotation);

                this.showVideoBox(videoForm);
            }
        }

        /// <summary>
        /// Records the location, then shrinks the form if it extends past the bottom of the primary
        /// working area. With working height 1000, Y=600 and height 500, the ratio is 0.8: height
        /// becomes 400 and width is scaled by the same ratio, keeping the aspect.
        /// </summary>
        private void localImageForm_LocationChanged(object sender, System.EventArgs e)
        {
            Form localImageForm = (Form)sender;

            localImageFormLocation = localImageForm.Location;

            if ((localImageForm.Location.Y + localImageForm.Height) > Screen.PrimaryScreen.WorkingArea.Height)
            {
                float heightRatio = ((float)Screen.PrimaryScreen.WorkingArea.Height - (float)localImageForm.Location.Y) / (float)localImageForm.Height;
                localImageForm.Height = (int)(localImageForm.Height * heightRatio);
                localImageForm.Width = (int)(localImageForm.Width * heightRatio);
            }
        }

        /// <summary>
        /// A detachable signal clears and hides the subtitle text. A video stop gives the subtitle
        /// window its control box back, logging a null reference. Image and text windows are hidden
        /// and kept. A visual-player stop disposes the subtitle window.
        /// </summary>
        private void annotationStop(IPlayerAnnotation anno)
        {
            switch (anno.iType)
            {
                case TAnnotationType.EAnnotationTypeDetachableSignal:
                {
                    if (subtitleWindow != null)
                    {
                        subtitleWindow.SetProperty(SubtitleWinProperty.Subtitle, null);
                        subtitleWindow.Visible = false;
                    }
                    break;
                }

                case TAnnotationType.EAnnotationTypeVideo:
                {
                    
                        try
                        {
                            if (getVideoForm(anno) != null)
                            {
                                if (subtitleWindow != null)
                                {
                                    subtitleWindow.ControlBox = true;
                                }
                            }
                        }
                        catch (System.NullReferenceException)
                        {
                            LoggerClient.Log.LogInformation("VisualPlayer", "NCommon.TAnnotationType.EAnnotationTypeVideo stopped with a bang");
                        }
                    
                    break;
                }
                case TAnnotationType.EAnnotationTypeImage:
                {
                    ImageControl imageForm = this.getImageForm(anno);
                    if (imageForm != null)
                    {
                        imageForm.Hide();
                    }
                    break;
                }

                case TAnnotationType.EAnnotationTypeText:
                {
                    this.textWindowVisibleToggle(false, null);
                    break;
                }

                case TAnnotationType.EAnnotationTypeVisualPlayer:
                {
                    this.subtitleWindowToggle(false);
                    this.ShowSubtitle = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Requires Open first, since it reads parent.InvokeRequired. It creates the subtitle
        /// window at most once, owned by the parent, with a Deactivate handler.
        /// </summary>
        public void InitializeSubtitleWindow()
        {
            if(this.parent.InvokeRequired)
            {
                // Posted calls create the window later, so a caller checking subtitleWindow right
                // afterwards can still find null.
                this.parent.BeginInvoke(new Action(this.InitializeSubtitleWindow));
                return;
            }
            
            if (subtitleWindow == null)
            {
                subtitleWindow = new SubtitleWindow(ref this.localStyleGuide);
                subtitleWindow.Owner = this.parent;
                subtitleWindow.Deactivate += new EventHandler(this.subtitleWindow_Deactivate);
            }
        }
        
        public delegate void ToggleSubtitleWindowCallback(Boolean status);

        /// <summary>
        /// false hides, disposes and nulls the subtitle window. true ensures it exists, sets the
        /// title only when any video exists, syncs visibility and re-docks. It does nothing without
        /// a parent and re-posts itself to the parent's thread when needed.
        /// </summary>
        private void subtitleWindowToggle(bool status)
        {
            if(this.parent==null)
                return;
            
            if (this.parent.InvokeRequired)
            {
                this.parent.BeginInvoke(new Action<Boolean>(this.subtitleWindowToggle),status);
                return;
            }
            
            if (status == false)
            {
                if (subtitleWindow != null)
                {
                    subtitleWindow.Hide();
                    subtitleWindow.Dispose();
                    subtitleWindow = null;
                    
                }
            }
            else
            {
                    if (subtitleWindow == null)
                {
                    InitializeSubtitleWindow();
                   
                }

                if (subtitleWindow != null)
                {
                    if (this.videoList.Count != 0)
                    {
                        subtitleWindow.SetProperty(SubtitleWinProperty.TitleText, this.subtitlescreenTitle);
                    }
                 
                    // Visibility follows the ShowSubtitle flag as it stands now, not the status
                    // argument.
                    showSubtitleWindow();
                    // The control box set here can be removed again by UpdateAllDockingLocations
                    // when a video is visible, which switches to the borderless overlay.
                    subtitleWindow.ControlBox = true;
                    UpdateAllDockingLocations();
                    
                    
                }
            }
        }

        /// <summary>
        /// Whenever the subtitle window loses activation while its owner is visible, it is
        /// activated again.
        /// </summary>
        private void subtitleWindow_Deactivate(object sender, EventArgs e)
        {
            if (this.subtitleWindow != null &&
                this.subtitleWindow.Owner != null &&
                this.subtitleWindow.Owner.Visible == true)
            {
                this.subtitleWindow.Activate();
            }
        }

        public delegate void ToggleTextWindowCallback(bool showing, string text);
        public delegate void CreationTextWindowCallback(bool status);
        /// <summary>
        /// false disposes the text window. true only creates it, hidden, docked RIGHT or centred,
        /// with the parent's icon and owner. Showing happens on a text annotation start. Off-thread
        /// calls are re-posted to the parent.
        /// </summary>
        private void textWindowToggle(bool status)
        {
            if (this.parent == null)
                return;
            
            if (this.parent.InvokeRequired)
            {
                this.parent.BeginInvoke(new Action<bool>(this.textWindowToggle), status);
                return;
            }
            
            if (status == false)
            {
                if (textWindow != null)
                {
                    textWindow.Dispose();
                    textWindow = null;
                }
            }
            else
            {
                if (textWindow == null)
                {
                    FormDockHelper.DockLocation windowLocation = FormDockHelper.DockLocation.CENTER;

                    if (dockWindows)
                    {
                        windowLocation = FormDockHelper.DockLocation.RIGHT;
                    }
                    
                    this.textWindow = new TextControl(this.parent, windowLocation);
                    this.textWindow.Icon = this.parent.Icon;
                    this.textWindow.Text = this.textScreenTitle;
                    this.textWindow.Owner = this.parent;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the text window exists, that is, unless ShowNote is true. The text
        /// is assigned before Show so the window never appears with stale content.
        /// </summary>
        private void textWindowVisibleToggle(bool showing, string text)
        {
            if (showing)
            {
                if (textWindow != null)
                {
                    textWindow.TextData = text;
                    textWindow.Show();
                }
            }
            else
            {
                if (textWindow != null)
                {
                    textWindow.Hide();
                }
            }
        }

        /// <summary>
        /// Returns the first video form, in dictionary order, whose Video form is visible, or null.
        /// The subtitle overlay and image docking are based on it.
        /// </summary>
        private VideoForm getActiveVideoForm()
        {
            foreach (VideoForm form in this.videoList.Values)
            {
                if (form.Video.Visible == true)
                {
                    return form;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an id with no entry.
        /// </summary>
        private VideoForm getVideoForm(IPlayerAnnotation aAnno)
        {
            if (this.videoList.ContainsKey((int)aAnno.iId))
            {
                return this.videoList[(int)aAnno.iId];
            }
            return null;
        }

        private void removeVideoForm(IPlayerAnnotation aAnno)
        {
            if (this.videoList.ContainsKey((int)aAnno.iId))
            {
                this.videoList.Remove((int)aAnno.iId);
            }
        }

        private ImageControl getImageForm(IPlayerAnnotation aAnno)
        {
            if (this.imageList.ContainsKey((int)aAnno.iId))
            {
                return this.imageList[(int)aAnno.iId];
            }
            return null;
        }

        private void removeImageForm(IPlayerAnnotation aAnno)
        {
            if (this.imageList.ContainsKey((int)aAnno.iId))
            {
                this.imageList.Remove((int)aAnno.iId);
            }
        }

        /// <summary>
        /// Categories tested by isAnnotation; None matches nothing.
        /// </summary>
        private enum MyAnnotationType
        {
            None = 0,
            Video = 1,
            Image = 2,
        }

        /// <summary>
        /// Video is decided by the AV track type (video A, video B, PiP or secondary video) and
        /// Image by the annotation type. Any other category returns false.
        /// </summary>
        private bool isAnnotation(MyAnnotationType type, IPlayerAnnotation aAnnotation)
        {
            bool retval = false;

            switch (type)
            {
                case MyAnnotationType.Video:
                    {
                        if (((aAnnotation.iAVQTrackType == TAVQTrackType.EAVQTVideoA) ||
                            (aAnnotation.iAVQTrackType == TAVQTrackType.EAVQTVideoB) ||
                            (aAnnotation.iAVQTrackType == TAVQTrackType.EAVQTPiP) ||
                            (aAnnotation.iAVQTrackType == TAVQTrackType.EAVQTSecondaryVideo)))
                        {
                            retval = true;
                        }
                        break;
                    }
                case MyAnnotationType.Image:
                    {
                        if ((aAnnotation.iType == TAnnotationType.EAnnotationTypeImage))
                        {
                            retval = true;
                        }
                        break;
                    }
            }

            return retval;
        }

        /// <summary>
        /// Logs and copies the point, then invalidates the form and its children so they repaint at
        /// the new position.
        /// </summary>
        private void setFormLocation(Form form, Point location)
        {
            LoggerClient.Log.LogInformation("VisualPlayer", "VP:  setFormLocation X:" + location.X.ToString() + " Y:" + location.Y.ToString());

            form.Location = new Point(location.X, location.Y);
            form.Invalidate(true);
        }

        /// <summary>
        /// Overlay mode makes the window borderless and topmost with a near-black background and a
        /// left text margin of 50; the first entry saves its size. Leaving overlay restores the
        /// saved size, makes the window sizable and white, resets the margin and font and moves it
        /// to textFormLocation.
        /// </summary>
        private void __subtitleLocation(bool a_bOverlay)
        {
            if (subtitleWindow == null)
            {
                return;
            }
            
            subtitleWindow.subtitleUI.bVideoWindow = a_bOverlay;

            if (a_bOverlay)
            {
                if((m_OldSubtitleSize.Height==0)&&(m_OldSubtitleSize.Width==0))
                    m_OldSubtitleSize=subtitleWindow.Size;

                subtitleWindow.TopMost = true;
                subtitleWindow.ControlBox = false;
                subtitleWindow.FormBorderStyle = FormBorderStyle.None;
                subtitleWindow.BackColor = Color.FromArgb(1, 1, 1);
                subtitleWindow.subtitleUI.BackColor = Color.FromArgb(1, 1, 1);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.MarginLeftTextBox, 50);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.PanelColour, Color.FromArgb(1, 1, 1));
                
                subtitleWindow.BringToFront();
                subtitleWindow.Invalidate(true);
               
            }
            else
            {
                 if((m_OldSubtitleSize.Height>0)&&(m_OldSubtitleSize.Width>0))
                     subtitleWindow.Size=m_OldSubtitleSize;
                     
                m_OldSubtitleSize=new Size(0,0);

                subtitleWindow.ControlBox = true;
                subtitleWindow.FormBorderStyle = FormBorderStyle.Sizable;
                subtitleWindow.BackColor = Color.White;
                subtitleWindow.subtitleUI.BackColor = Color.White;
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.MarginLeftTextBox, 0);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.PanelColour, Color.White);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.Font, 0f);

                this.setFormLocation(subtitleWindow, this.textFormLocation); 
                
            }
        }

        /// <summary>
        /// Matches the subtitle width to the active video's width and keeps its height. Because the
        /// whole sizes are compared, a height difference alone also triggers the width update.
        /// </summary>
        private void __subtitleSize()
        {
            VideoForm videoForm = this.getActiveVideoForm();

            if (subtitleWindow != null && videoForm != null)
            {
                if (subtitleWindow.Size.Equals(videoForm.Video.Size) == false)
                {
                    int videoWidth = videoForm.Video.Width;
                    subtitleWindow.Size = new Size(videoWidth, subtitleWindow.Size.Height);
                }
            }
        }

        private void programTrackVideoForm_LocationChanged(object obj, System.EventArgs args)
        {
        }

        /// <summary>
        /// Any video resize re-docks the subtitle and image windows to the new size.
        /// </summary>
        private void programTrackVideoForm_SizeChanged(object obj, System.EventArgs args)
        {
            LoggerClient.Log.LogInformation("VisualPlayer", "VP: CVisualPlayer programTrackVideoForm_SizeChanged");

            UpdateAllDockingLocations();
        }

        /// <summary>
        /// Logs the close. An exception from the cast is logged and rethrown.
        /// </summary>
        private void programTrackVideoForm_Closing(object obj, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LoggerClient.Log.LogInformation("VisualPlayer", "VP: CVisualPlayer programTrackVideoForm_Closing");

                Form form = (Form)obj;

                LoggerClient.Log.LogInformation("VisualPlayer", "VP:  Hide form and cancel close.");
            }
            catch (Exception exc)
            {
                LoggerClient.Log.LogError("VisualPlayer", "VP: programTrackVideoForm_Closing exception:" + exc.ToString());
                throw (exc);
            }
        }

        private void menuItem1_Click(object obj, System.EventArgs args)
        {
        }

        private void menuItem2_Click(object obj, System.EventArgs args)
        {
        }

        private void menuItem3_Click(object obj, System.EventArgs args)
        {
        }

        
        /// <summary>
        /// Order matters: it first finds the visible video, then caps video sizes by whether an
        /// exercise window is open, then places the subtitle window against that video, and finally
        /// re-parents image windows. It needs Open because it reads videoList.
        /// </summary>
        private void UpdateAllDockingLocations()
        {
            VideoForm displayedVideoForm = getActiveVideoForm();
            UpdateImageVideoSizes(this.frmExercise != null);
            UpdateSubtitlePosition(displayedVideoForm);
            UpdateImageMaxSizes(displayedVideoForm, subtitleWindow);
        }

        /// <summary>
        /// With an exercise window open, each video's maximum is a square of the parent's width, so
        /// a 1024-wide parent gives 1024x1024. Otherwise (0,0) is passed to the Docker.
        /// </summary>
        private void UpdateImageVideoSizes(Boolean exercise)
        {
            foreach (VideoForm videoForm in this.videoList.Values)
            {
                Size maximumSize;
                if (exercise)
                    maximumSize = new Size(parent.Width, parent.Width);
                else
                    maximumSize = new Size(0, 0);
                    
                videoForm.Docker.UpdateMaxSize(maximumSize);
            }
        }

        /// <summary>
        /// Used only when docking. Each image window docks to the visible video form, otherwise to
        /// the subtitle window, otherwise to the parent.
        /// </summary>
        private void UpdateImageMaxSizes(VideoForm vf, SubtitleWindow sw)
        {
            if (!dockWindows)
                return;

            foreach (ImageControl imageForm in this.imageList.Values)
            {
                Form parentForm = (vf == null ? (Form)sw ?? parent : vf.Video);
                imageForm.Docker.SwitchParentForm(parentForm);
            }
        }

        /// <summary>
        /// With a visible video, the subtitle window becomes a borderless overlay docked to it: an
        /// 800x450 video gives font 22.5, size 768x90 and offset (20,-90). Without one it becomes a
        /// white sizable window, docked to the parent only when docking is on, a quarter (or all)
        /// of the parent's width and a third of its height.
        /// </summary>
        private void UpdateSubtitlePosition(VideoForm vf)
        {
            if (subtitleWindow == null)
                return;
            
            subtitleWindow.subtitleUI.bVideoWindow = (vf != null);

            if (vf != null)
            {
                subtitleWindow.TopMost = true;
                subtitleWindow.ControlBox = false;
                subtitleWindow.FormBorderStyle = FormBorderStyle.None;
                subtitleWindow.BackColor = Color.FromArgb(1, 1, 1);
                subtitleWindow.subtitleUI.BackColor = Color.FromArgb(1, 1, 1);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.MarginLeftTextBox, 50);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.PanelColour, Color.FromArgb(1, 1, 1));
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.Font, vf.Video.Height * 0.05f);
                subtitleWindow.Width = (int)(vf.Video.Width * 0.96);
                subtitleWindow.Height = (int)(vf.Video.Height * 0.2);
                subtitleWindow.Docker.SwitchParentForm(vf.Video);
                subtitleWindow.Docker.SetDockOffset(new Point(20, (int)(-vf.Video.Height * 0.2)));
                
                subtitleWindow.BringToFront();
                subtitleWindow.Invalidate(true);
               
            }
            else
            {
                if((m_OldSubtitleSize.Height>0)&&(m_OldSubtitleSize.Width>0))
                     subtitleWindow.Size=m_OldSubtitleSize;
                     
                m_OldSubtitleSize=new Size(0,0);
            
                subtitleWindow.ControlBox = true;
                subtitleWindow.FormBorderStyle = FormBorderStyle.Sizable;
                subtitleWindow.BackColor = Color.White;
                subtitleWindow.subtitleUI.BackColor = Color.White;
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.MarginLeftTextBox, 0);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.PanelColour, Color.White);
                subtitleWindow.subtitleUI.SetProperty(Control.SubtitlePropertyType.Font, 0f);
                subtitleWindow.Docker.SwitchParentForm(dockWindows ? parent : null);
                subtitleWindow.Docker.SetDockOffset(new Point(0, 0));
                if (!dockWindows)
                    subtitleWindow.Width = parent.Width/4;
                else
                    subtitleWindow.Width = parent.Width;
                subtitleWindow.Height = parent.Height / 3;
                subtitleWindow.BringToFront();
                subtitleWindow.Invalidate(true);
            }
        }

        /// <summary>
        /// Hiding or showing a video switches the subtitle window between overlay and window mode
        /// through the docking update.
        /// </summary>
        private void programTrackVideoForm_VisibleChanged(object sender, System.EventArgs args)
        {
            Form vf = (Form)sender;
            LoggerClient.Log.LogInformation("VisualPlayer", "VP: CVisualPlayer programTrackVideoForm_VisibleChanged " + vf.Visible.ToString());

            UpdateAllDockingLocations();
        }

        /// <summary>
        /// Each 120-unit wheel notch is a 5 percent step, and scrolling up shrinks the form. Delta
        /// 120 turns 800x450 into 760x427; delta -240 gives 880x495. Integer division turns deltas
        /// under 120 into no change.
        /// </summary>
        private void programTrackVideoForm_MouseWheel(object obj, MouseEventArgs e)
        {
            LoggerClient.Log.LogInformation("VisualPlayer", "VP: CVisualPlayer programTrackVideoForm_MouseWheel");

            Form form = (Form)obj;
            int sizeChange = (e.Delta / 120) * 5;
            this.changeFormSize(form, (form.ClientSize.Width * (100 - sizeChange)) / 100, (form.ClientSize.Height * (100 - sizeChange)) / 100);
        }

        private void iForm_Activated(object sender, System.EventArgs args)
        {
            LoggerClient.Log.LogInformation("VisualPlayer", "VP: CVisualPlayer iForm_Activated");

            Form vf = (Form)sender;
        }

        /// <summary>
        /// Calls each subscriber separately, through Invoke on its own thread when its target needs
        /// that. An exception from one subscriber is swallowed so the rest still run. Handlers
        /// receive this player as sender, not the original sender.
        /// </summary>
        private void programTrackVideoLocationChangedCallback(object sender, System.EventArgs args)
        {
            if (this.ProgramTrackVideoLocationChanged != null)
            {
                foreach (VisualPlayerCallbackEventHandler del in ProgramTrackVideoLocationChanged.GetInvocationList())
                {
                    ISynchronizeInvoke sync = del.Target as ISynchronizeInvoke;
                    try
                    {
                        if (sync != null && sync.InvokeRequired)
                            sync.Invoke(del, new object[] { this, args });
                        else
                            del(this, args);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same delivery rules as the track-location callback, for VideoStreamLocationChanged
        /// subscribers.
        /// </summary>
        private void videoStreamLocationChangedCallback(object sender, System.EventArgs args)
        {
            if (this.VideoStreamLocationChanged != null)
            {
                foreach (VisualPlayerCallbackEventHandler del in VideoStreamLocationChanged.GetInvocationList())
                {
                    ISynchronizeInvoke sync = del.Target as ISynchronizeInvoke;
                    try
                    {
                        if (sync != null && sync.InvokeRequired)
                            sync.Invoke(del, new object[] { this, args });
                        else
                            del(this, args);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Scans every screen and keeps the working area of the one marked primary.
        /// </summary>
        private void getWorkingAreaDimensions()
        {
            this.workingAreaWidth = 0;
            this.workingAreaHeight = 0;
            Screen[] screens = Screen.AllScreens;
            int screen;
            int num;
            for (num = screens.GetUpperBound(0), screen = 0; screen <= num; screen++)
            {
                if (screens[screen].Primary)
                {
                    this.workingAreaWidth = screens[screen].WorkingArea.Width;
                    this.workingAreaHeight = screens[screen].WorkingArea.Height;
                }
            }
        }

        private enum PUHSceenSize
        {
            Half = 0,
            Normal = 1,
            Double = 2,
        }

        private void changeScreenSize(PUHSceenSize sizeType)
        {
        }

        /// <summary>
        /// Ignores a null form or a zero width or height; otherwise it sets the client size
        /// directly.
        /// </summary>
        private void changeFormSize(Form form, int width, int height)
        {
            if (form == null)
            {
                return;
            }

            if ((width == 0) || (height == 0))
            {
                return;
            }

            LoggerClient.Log.LogInformation("VisualPlayer", "VP:  changeFormSize, width:" + width.ToString() + ",height:" + height.ToString());

            form.ClientSize = new Size(width, height);
        }

        /// <summary>
        /// With ShowVideo off, it hides the form. Otherwise it updates the docking location, shows
        /// the form, brings it to the front, restores normal state and, when the teaser is on,
        /// moves the shared label in to cover it. Exceptions are logged and rethrown.
        /// </summary>
        private void showVideoBox(VideoForm form)
        {
            if (form == null)
                return;

            try
            {
                if (this.ShowVideo == false)
                {
                    if (form.Video.Visible == true)
                    {
                        form.Video.Hide();
                    }
                }
                else
                {
                    //Explicitly update location since hiding and 
                    //showing does not trigger UpdateLocation when
                    //dockadapter is hidden.
                    form.Docker.UpdateLocation();

                    if (form.Video.Visible == false)
                    {
                        form.Video.Show();
                        form.Video.BringToFront();
                    }

                    if (form.Video.WindowState != FormWindowState.Normal)
                    {
                        form.Video.WindowState = FormWindowState.Normal;
                    }

                    if (this.ShowTeaser == true)
                    {
                        if (form.Video.Controls.Contains(teaserLabel) == false)
                        {
                            form.Video.Controls.Add(teaserLabel);
                        }

                        // The label fills the whole video area and is raised above the video
                        // content.
                        teaserLabel.Parent = form.Video;
                        teaserLabel.Dock = DockStyle.Fill;

                        teaserLabel.BringToFront();
                    }
                }
            }
            catch (Exception exc)
            {
                LoggerClient.Log.LogError("VisualPlayer", "VP: showVideoBox exception:" + exc.ToString());
                throw (exc);
            }
        }

        /// <summary>
        /// Restores normal state, the maximize box and a sizable border before hiding, so the next
        /// show starts from a normal window. A null or disposed form is ignored, and exceptions are
        /// logged without rethrowing, which lets Reset go on through all forms.
        /// </summary>
        private void hideVideoBox(VideoForm form)
        {
            try
            {
                if ((form == null) || form.Video.IsDisposed)
                {
                    return;
                }

                form.Video.WindowState = FormWindowState.Normal;
                form.Video.MaximizeBox = true;
                form.Video.FormBorderStyle = FormBorderStyle.Sizable;

                form.Video.Focus();
                form.Video.Hide();
                
                if (subtitleWindow != null)
                {
                    subtitleWindow.IsDisposed.ToString();
                }
            }
            catch (Exception exc)
            {
                LoggerClient.Log.LogError("VisualPlayer", "VP: hideVideoBox exception:" + exc.ToString());
            }
        }

        /// <summary>
        /// Calls Show only when the form is hidden.
        /// </summary>
        private void showImageWindow(Form form)
        {
            if (form.Visible == false)
            {
                form.Show();
            }
        }

        /// <summary>
        /// Makes the window's visibility match ShowSubtitle, calling Show or Hide only when the two
        /// differ.
        /// </summary>
        private void showSubtitleWindow()
        {
            if (subtitleWindow == null)
            {
                return;
            }
            if (!ShowSubtitle)
            {
                if (subtitleWindow.Visible)
                    subtitleWindow.Hide();
            }
            else
            {
                if (!subtitleWindow.Visible)
                    subtitleWindow.Show();
            }
        }

        /// <summary>
        /// Handler type for the two location-changed events; handlers receive this player as
        /// sender.
        /// </summary>
        public delegate void VisualPlayerCallbackEventHandler(object sender, System.EventArgs args);
    }
}

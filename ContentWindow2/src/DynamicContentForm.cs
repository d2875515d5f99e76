/*
 * Hosts an HTML exercise engine in a WinForms WebBrowser that is docked to another form, and
 * relays requests from the page's script to the host application. On Load, a JavaScriptObject
 * becomes the browser's scripting object. Its events are wired to handlers that re-raise the
 * form's events of the same names, so the page reaches the host only through that object.
 * OpenContent points the browser at the engine's index.html and passes the exercise folder as a
 * query value. When the page completes, DoCompleteActions records the content size, raises
 * DocumentCompleted and runs any UnLock that arrived too early. JavaScriptObject also writes
 * answer files and opens links, and both are limited to paths inside the exercise folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ContentWindow;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using DockHelper;
using System.Threading;

namespace ContentWindow2
{
    /// <summary>
    /// A Form that satisfies IStudyContentWindow partly through explicit members near the end of
    /// the class, which forward to the inherited Form members.
    /// </summary>
    public class DynamicContentForm : Form, IStudyContentWindow      
    {
        /// <summary>
        /// Created in the Load handler rather than in the constructor, so it is null until the form
        /// has loaded. ContainsNonEmptyDocument returns false in that state instead of throwing.
        /// </summary>
        JavaScriptObject jsObject;
        /// <summary>
        /// When true, OpenContent appends "&amp;lock=1" after the folder path in the page's query
        /// string.
        /// </summary>
        private bool Locked = false;
        /// <summary>
        /// Cleared by the first LocationChanged event and set back to true when the form closes.
        /// </summary>
        private bool startUp = true;
        /// <summary>
        /// Written through bClosing. While it is true, FormClosing skips the confirmation prompt
        /// entirely.
        /// </summary>
        bool innerbClosing = false;
        /// <summary>
        /// Filled from the document body's scroll rectangle after each completed page and empty
        /// before the first one. It is exposed through ContentSize.
        /// </summary>
        private System.Drawing.Rectangle ContentRectangle;

        private string ProductName = "";
        private string ProductVersion = "";

        /// <summary>
        /// The default close prompt. The constructor replaces it only with a non-null, non-empty
        /// text.
        /// </summary>
        private string CloseQueryText = "Are you sure you want to close the Exercise?";

        /// <summary>
        /// JavaScriptObject receives this value once, at Load, and keeps its own copy. A later
        /// OpenContent changes only this field, which ContentPath then reports.
        /// </summary>
        string JSONFilePath;

        /// <summary>
        /// Read and written only under lock(this), together with doUnlock, so that UnLock and
        /// DoCompleteActions agree on whether the page can already take the call.
        /// </summary>
        private bool documentCompleted = false;
        /// <summary>
        /// Set when UnLock is called before any page has completed. DoCompleteActions then invokes
        /// the page's unLock for it.
        /// </summary>
        private bool doUnlock = false;

        private FormDockHelper docker;

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser;

        /// <summary>
        ///Reference to the Docking helper
        /// </summary>
        /// Docking
        public FormDockHelper Docker
        {
            get { return docker; }
        }

        // Contentpath
        /// <summary>
        /// The Path of the Exercise
        /// </summary>
        public string ContentPath
        {
            get { return JSONFilePath; }
        }

        /// <summary>
        /// Status of the control
        /// </summary>
        public bool FormEnabled
        {
            get
            {
               return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        private string _Name = "";

        /// <summary>
        /// Student Name
        /// </summary>
        public string StudentName
        {
            get { return _Name; }
            set
            {
                _Name = value;
            }
        }


        /// <summary>
        /// Builds the controls, attaches the dock helper to dockForm at dockLoc and stores the
        /// settings. No page is loaded until OpenContent is called.
        /// </summary>
        public DynamicContentForm(string jsonFilePath, string productName, string productVersion, string closeQueryText, bool locked, Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            InitializeComponent();
            docker = new FormDockHelper(this, dockForm, dockLoc, false);
            docker.FillToRight(true);

            Locked = locked;

            JSONFilePath = jsonFilePath;

            ProductName = productName;
            ProductVersion = productVersion;

            // A null or "" text keeps the default prompt.
            if (closeQueryText != null && closeQueryText != "")
            {
                CloseQueryText = closeQueryText;
            }
        }

        /// <summary>
        /// Runs on the form's Load event. The scripting object is created with the JSON path that
        /// is current at this moment.
        /// </summary>
        private void JSExample_Load(object sender, EventArgs e)
        {
            jsObject = new JavaScriptObject(JSONFilePath, ProductName, ProductVersion);
            // WebBrowser exposes this object to page script as window.external, so the page's
            // calls land on JavaScriptObject's public methods.
            webBrowser.ObjectForScripting = jsObject;
            // Each subscription connects one JavaScriptObject event to the handler that re-raises
            // the form's event of the same name. Requests the page makes before Load therefore
            // never reach the form's subscribers.
            jsObject.ePlayerPause += new StudyContentWindowdelegatePlayerPause(jsObject_ePlayerPause);
            jsObject.ePlayerPlay += new StudyContentWindowdelegatePlayerPlay(jsObject_ePlayerPlay);
            jsObject.ePlayerStop += new StudyContentWindowdelegatePlayerStop(jsObject_ePlayerStop);
            jsObject.ePlayerSpeak += new StudyContentWindowdelegatePlayerSpeak(jsObject_ePlayerSpeak);
            jsObject.eSetVoiceInsert += new StudyContentWindowdelegateSetVoiceInsert(jsObject_eSetVoiceInsert);
            jsObject.eGotoBookmark += new StudyContentWindowdelegateGotoBookmark(jsObject_eGotoBookmark);
            jsObject.eSetBookmarkLimits += new StudyContentWindowdelegateSetBookmarkLimits(jsObject_eSetBookmarkLimits);
            jsObject.eResetLimits += new StudyContentWindowdelegateResetLimits(jsObject_eResetLimits);
            jsObject.eLessonProgressInfo += new StudyContentWindowdelegateLessonProgressInfo(jsObject_eLessonProgressInfo);
            jsObject.eEnableSubtitles += new StudyContentWindowdelegateEnableSubtitles(jsObject_eEnableSubtitles);
            jsObject.eDisableSubtitles += new StudyContentWindowdelegateDisableSubtitles(jsObject_eDisableSubtitles);

            // The engine-ready event is subscribed, but jsObject_eventEngineReady takes no action.
            jsObject.eventEngineReady += new JavaScriptObject.EngineReady(jsObject_eventEngineReady);
            jsObject.eExerciseChanged += new StudyContentWindowdelegateExerciseChanged(jsObject_eventExerciseChanged);

        }

        /// <summary>
        /// Each relay handler follows the same pattern: when the form's event has subscribers, it
        /// raises that event with the unchanged arguments; with none attached, the page's request
        /// is dropped.
        /// </summary>
        void jsObject_eventExerciseChanged()
        {
            if (eExerciseChanged != null)
            {
                eExerciseChanged();
            }
        }

        void jsObject_eDisableSubtitles()
        {
            if (eDisableSubtitles != null)
            {
                eDisableSubtitles();
            }
        }

        void jsObject_eEnableSubtitles()
        {
            if (eEnableSubtitles != null)
            {
                eEnableSubtitles();
            }
        }

        void jsObject_eLessonProgressInfo(string lessonInfoXml)
        {
            if (eLessonProgressInfo != null)
            {
                eLessonProgressInfo(lessonInfoXml);
            }
        }

        void jsObject_eResetLimits()
        {
            if (eResetLimits != null)
            {
                eResetLimits();
            }
        }

        /// <summary>
        /// start and end pass through exactly as the script sent them; no range check is made on
        /// either side of the relay.
        /// </summary>
        void jsObject_eSetBookmarkLimits(int start, int end)
        {
            if (eSetBookmarkLimits != null)
            {
                eSetBookmarkLimits(start, end);
            }
        }

        void jsObject_eGotoBookmark(int id)
        {
            if (eGotoBookmark != null)
            {
                eGotoBookmark(id);
            }
        }

        void jsObject_eSetVoiceInsert(bool enabled)
        {
            if (eSetVoiceInsert != null)
            {
                eSetVoiceInsert(enabled);
            }
        }

        void jsObject_ePlayerSpeak()
        {
            if (ePlayerSpeak != null)
            {
                ePlayerSpeak();
            }
        }

        void jsObject_ePlayerStop()
        {
            if (ePlayerStop != null)
            {
                ePlayerStop();
            }
        }

        void jsObject_ePlayerPlay()
        {
            if (ePlayerPlay != null)
            {
                ePlayerPlay();
            }
        }

        void jsObject_ePlayerPause()
        {
            if (ePlayerPause != null)
            {
                ePlayerPause();
            }
        }

        /// <summary>
        /// Receives the page's JSEngineReady call and does nothing with it.
        /// </summary>
        void jsObject_eventEngineReady()
        {
            
        }
        
        /// <summary>
        /// Unlock the form
        /// </summary>
        public void UnLock()
        {
            // Shares the lock with DoCompleteActions, so a call racing the page's completion is
            // either invoked at once or recorded for it, and never lost between the two.
            lock (this)
            {
                if (documentCompleted)
                {
                    // Calls the page's global unLock function directly, because a page has already
                    // completed.
                    webBrowser.Document.InvokeScript("unLock");
                }
                else
                {
                    // Deferred: DoCompleteActions calls unLock once the page finishes loading.
                    doUnlock = true;
                }
            }
        }

        /// <summary>
        /// Capture the StudentName and apply this to the Form
        /// </summary>
        public void ApplyStudentName()
        {
            // Uses webBrowser.Document without a check, so a page has to be loaded. The current
            // StudentName is passed as the single argument to the page's setStudentName.
            webBrowser.Document.InvokeScript("setStudentName", new object[] { StudentName });
        }


        /// <summary>
        /// Save the content of the Form in the datafile that was used for opening the form
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// Rerurn true if something differs from the opening or last saving of the Exercise
        /// </summary>
        public bool ContainsNonEmptyDocument()
        {
            // HasBeenAnswered only becomes true once the page reports player state 3. When
            // jsObject does not exist yet, the catch makes this return false.
            try
            {
                return jsObject.HasBeenAnswered;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Open a file
        /// </summary>
        /// <param name="file">The file to open</param>
        public void OpenContent(string file)
        {
            // A folder is turned into the Exercises.json inside it, e.g. "C:\Ex\Unit1" becomes
            // "C:\Ex\Unit1\Exercises.json".
            if (Directory.Exists(file))
            {
                //its an folder, select the exercises.json in it
                file = file + @"\Exercises.json";
            }
            
            JSONFilePath = file;

            // DirectoryInfo is applied to a file path only to reach its Parent, which is the
            // exercise folder.
            DirectoryInfo psFileInfo = new DirectoryInfo(file);
            string path = new System.Uri(psFileInfo.Parent.FullName + "\\").ToString();

            

            // Appended after the path value, so the page sees lock as a separate query parameter.
            if (Locked) path += "&lock=1";
            

            Uri uri = new Uri(Path.GetDirectoryName(Application.ExecutablePath) + @"\ExerciseEngine\index.html");
            webBrowser.Navigate(uri.ToString() + "?path=" + path);
        }

        /// <summary>
        /// Rerurn the size of the Content
        /// </summary>
        public System.Drawing.Rectangle ContentSize
        {
            // Returns an empty rectangle until a page has completed with a body.
            get
            {
                return this.ContentRectangle;
            }
        }

        /// <summary>
        /// When closing is preview show a message that the form is busy closing
        /// </summary>
        public bool bClosing
        {
            // Write-only. The value takes effect at the next FormClosing.
            set { innerbClosing = value; }
        }

        /// <summary>
        /// Only the first location change after start-up or after a close clears startUp; later
        /// changes pass through.
        /// </summary>
        private void DynamicContentForm_LocationChanged(object sender, EventArgs e)
        {
            if (startUp)
            {
                startUp = false;
                return;
            }
        }

        /// <summary>
        /// BeginInvoke posts DoCompleteActions to the form's message queue, so it runs after this
        /// event handler has returned instead of inside it.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //This only happens after a new file has been loaded, or a page reload. In other words, before the page has been scrolled down.
            //A small delay might be a good idea
            this.BeginInvoke(new delegateDoCompleteActions(DoCompleteActions), sender, e);
        }

        private delegate void delegateDoCompleteActions(object sender, WebBrowserDocumentCompletedEventArgs e);

        /// <summary>
        /// Steps, in order: sleep one second on the calling thread, store the body size, raise
        /// DocumentCompleted, then set the flag and run a deferred unLock. A subscriber that calls
        /// UnLock inside DocumentCompleted still sees documentCompleted as false, so its call is
        /// deferred and runs a moment later in this same method.
        /// </summary>
        private void DoCompleteActions(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Thread.Sleep(1000);

            // Either Document or Body can be null; in that case the previous rectangle stays.
            if (webBrowser.Document != null && webBrowser.Document.Body != null)
            {
                ContentRectangle = webBrowser.Document.Body.ScrollRectangle;
            }

            // Forwarded with the browser's sender and arguments, not with this form as sender.
            if (null != DocumentCompleted)
            {
                DocumentCompleted(sender, e);
            }

            // Neither flag is reset here. After one deferred UnLock, every later page completion
            // calls unLock again.
            lock (this)
            {
                documentCompleted = true;

                if (doUnlock)
                {
                    webBrowser.Document.InvokeScript("unLock");
                }
            }
        }

        /// <summary>
        /// Raises eResetLimits, so subscribers hear a limits reset whenever the window closes.
        /// </summary>
        private void DynamicContentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            startUp = true;
            if (eResetLimits != null)
            {
                eResetLimits();
            }
        }

        /// <summary>
        /// Only closes the user starts are questioned. Closes from code, from Windows shutdown or
        /// from an owner form pass through. Answering No sets Cancel and keeps the form open.
        /// </summary>
        private void DynamicContentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (innerbClosing == false)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = (MessageBox.Show(CloseQueryText, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser fills the client area. Load, LocationChanged, FormClosing, FormClosed and
        /// the browser's DocumentCompleted are all wired here, so the handlers above only run after
        /// this has executed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicContentForm));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(754, 291);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // DynamicContentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(754, 291);
            this.Controls.Add(this.webBrowser);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DynamicContentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Unit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DynamicContentForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DynamicContentForm_FormClosed);
            this.Load += new System.EventHandler(this.JSExample_Load);
            this.LocationChanged += new System.EventHandler(this.DynamicContentForm_LocationChanged);
            this.ResumeLayout(false);
        }

        #region Events
        /// <summary>
        /// Event Geneneratingn if the content is ready with Creation
        /// </summary>
        public event EventHandler DocumentCompleted;

        /// <summary>
        /// Event Geneneratij if the content has changed
        /// </summary>
        public event EventHandler WebBrowserContentChanged;

        /// <summary>
        /// Saving is finished
        /// </summary>
        public event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        /// <summary>
        /// Save is in progress
        /// </summary>
        public event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        /// <summary>
        /// Save is started
        /// </summary>
        public event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        /// <summary>
        /// Save is requested
        /// </summary>
        public event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        /// <summary>
        /// Goto bookmark requested
        /// </summary>
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        /// <summary>
        /// Set bookmark limit requested
        /// </summary>
        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        /// <summary>
        /// Reset limits requested
        /// </summary>
        public event StudyContentWindowdelegateResetLimits eResetLimits;
        /// <summary>
        /// Set voice mode requested 
        /// </summary>
        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        /// <summary>
        /// Set player play
        /// </summary>
        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        /// <summary>
        /// Set player stop
        /// </summary>
        public event StudyContentWindowdelegatePlayerStop ePlayerStop;
        /// <summary>
        /// player speak
        /// </summary>
        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        /// <summary>
        /// Player Pause
        /// </summary>
        public event StudyContentWindowdelegatePlayerPause ePlayerPause;
        /// <summary>
        /// Progress recieved
        /// </summary>
        public event StudyContentWindowdelegateLessonProgressInfo  eLessonProgressInfo;
        /// <summary>
        /// Subtitles On
        /// </summary>
        public event StudyContentWindowdelegateEnableSubtitles  eEnableSubtitles;
        /// <summary>
        /// Subtitles off
        /// </summary>
        public event StudyContentWindowdelegateDisableSubtitles  eDisableSubtitles;
        /// <summary>
        /// Exercise Changed
        /// </summary>
        public event StudyContentWindowdelegateExerciseChanged  eExerciseChanged;

        #endregion

        #region IStudyContentWindow Members


        // Expose required properties from Form.
        FormWindowState IStudyContentWindow.WindowState
        {
            // The explicit interface members forward straight to the inherited Form members, so
            // callers that only hold IStudyContentWindow work on the same window state.
            get { return WindowState; }
            set { WindowState = value; }
        }

        bool IStudyContentWindow.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        Point IStudyContentWindow.Location
        {
            get { return Location; }
        }

        Size IStudyContentWindow.Size
        {
            get { return Size; }
        }

        Size IStudyContentWindow.ClientSize
        {
            get { return ClientSize; }
        }

        int IStudyContentWindow.Width
        {
            get { return Width; }
            set { Width = value; }
        }

        int IStudyContentWindow.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        // Expose required method from Form.

        void IStudyContentWindow.Show()
        {
            base.Show();
        }

        void IStudyContentWindow.BringToFront()
        {
            BringToFront();
        }

        void IStudyContentWindow.Close()
        {
            Close();
        }

        /// <summary>
        /// The accessors forward to Form.FormClosed, so a handler added through the interface is
        /// the same subscription as one added on the form.
        /// </summary>
        event FormClosedEventHandler IStudyContentWindow.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }

        #endregion
    }

    /// <summary>
    /// Must be COM-visible to be assigned to WebBrowser.ObjectForScripting. Every public method
    /// here can be called from the page's script.
    /// </summary>
    [ComVisibleAttribute(true)]
    public class JavaScriptObject
    {
        /// <summary>
        /// Set only by SetPlayerState(3) and never cleared for the lifetime of this object.
        /// </summary>
        private bool bContainsAnswers = false;
        /// <summary>
        /// The exercise JSON path captured at construction. Its parent folder bounds every answer
        /// file and link.
        /// </summary>
        private string filePath;

        public bool HasBeenAnswered
        {
            get { return bContainsAnswers; }
        }

        private string ProductName = "";
        private string ProductVersion = "";

        public JavaScriptObject(string filePath, string productName, string productVersion)
        {
            this.filePath = filePath;
            ProductName = productName;
            ProductVersion = productVersion;
        }

        #region Events

        /// <summary>
        /// The Jscript wants to goto a certain bookmark
        /// </summary>
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        /// <summary>
        /// The Jscript wants to set a bookmark limit
        /// </summary>
        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        /// <summary>
        /// The Jscript wants to reset the bookmark limits
        /// </summary>
        public event StudyContentWindowdelegateResetLimits eResetLimits;
        /// <summary>
        /// The Jcript wants to set the voice insert
        /// </summary>
        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;
        /// <summary>
        /// The Jscript wants to play
        /// </summary>
        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        /// <summary>
        /// The Jscript wants to stop playing
        /// </summary>
        public event StudyContentWindowdelegatePlayerStop ePlayerStop;
        /// <summary>
        /// The Jscript wants to speak
        /// </summary>
        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        /// <summary>
        /// The Jscript wants to pause
        /// </summary>
        public event StudyContentWindowdelegatePlayerPause ePlayerPause;
        /// <summary>
        /// The Jscript wants to tell the progress
        /// </summary>
        public event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        /// <summary>
        /// The Jscript wants to show the subtitles
        /// </summary>
        public event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        /// <summary>
        /// The Jscript wants to disable to subtitles
        /// </summary>
        public event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        /// <summary>
        /// The Jscript wants to tell that the exercise had been changed
        /// </summary>
        public event StudyContentWindowdelegateExerciseChanged eExerciseChanged;

        #endregion

        /// <summary>
        /// Goto the category with specifyed bookmark
        /// </summary>
        /// <param name="id">Id of the category</param>
        public void GotoBookmark(int id)
        {
            // The relay methods raise their event only when subscribers exist; otherwise the call
            // from the script has no effect.
            if (eGotoBookmark != null)
            {
                eGotoBookmark(id);
            }
        }

        /// <summary>
        /// Set the limit of the bookmarks
        /// </summary>
        /// <param name="start">Start</param>
        /// <param name="end">End</param>
        public void SetBookmarkLimits(int start, int end)
        {
            if (eSetBookmarkLimits != null)
            {
                eSetBookmarkLimits(start, end);
            }
        }

        /// <summary>
        /// Reset the limit of the bookmarks
        /// </summary>
        public void ResetLimits()
        {
            if (eResetLimits != null)
            {
                eResetLimits();
            }
        }

        /// <summary>
        /// Enables the voice insert
        /// </summary>
        /// <param name="enabled">Enabled</param>
        public void EnableVoiceInsert(bool enabled)
        {
            if (eSetVoiceInsert != null)
            {
                eSetVoiceInsert(enabled);
            }
        }
        /// <summary>
        /// Changes the player state
        /// </summary>
        /// <param name="id">Id of the state Play = 1, Speak = 2, Stop = 3, Pause = 4</param>
        public void SetPlayerState(int id)
        {
            // 1 plays, 2 speaks, 3 stops and marks the exercise as answered, 4 pauses, and any
            // other id is ignored. For example, SetPlayerState(3) sets HasBeenAnswered even when
            // nothing is subscribed to ePlayerStop.
            switch(id)
            {
                case 1:
                    if(ePlayerPlay != null) ePlayerPlay(); 
                    break;
                case 2:
                    if(ePlayerSpeak != null) ePlayerSpeak(); 
                    break;
                case 3:
                    bContainsAnswers = true;
                    if(ePlayerStop != null) ePlayerStop();
                    break;
                case 4:
                    if (ePlayerPause != null) ePlayerPause();
                    break;
                default: return;
            }
        }

        /// <summary>
        /// Save the file
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="filecontent">Filecontent</param>
        public void SaveAnswerFile(string filename, string filecontent)
        {
            // Always passes overwrite = 1, so an existing file is replaced.
            SaveAnswerFileOverwrite(filename, filecontent, 1); //by default it overwrites!
        }

        /// <summary>
        /// Save the file
        /// </summary>
        /// <param name="filename">Filename</param>
        /// <param name="filecontent">Filecontent</param>
        /// <param name="overwrite">Do not overwrite (if existend), if 0</param>
        public void SaveAnswerFileOverwrite(string filename, string filecontent, int overwrite)
        {
            // Every failure, including a name rejected by GetAnswerFilePath, is caught and logged,
            // and nothing is reported back to the script.
            try
            {
                string answerFilePath = GetAnswerFilePath(filename);

                // Only 0 keeps an existing file; any other value overwrites it.
                if (overwrite == 0)
                {
                    if (File.Exists(answerFilePath))
                    {
                        //dont overwrite
                        return;
                    }
                }
                
                // File.Delete does nothing for a missing file. File.CreateText then writes a fresh
                // UTF-8 file.
                File.Delete(answerFilePath);
                StreamWriter streamWriter = File.CreateText(answerFilePath);
                streamWriter.Write(filecontent);
                streamWriter.Flush();
                streamWriter.Close();
                streamWriter.Dispose();
            }
            catch (Exception ex)
            {
                try
                {
                    // The logged path is built from the exercise folder and the raw filename, not
                    // from the resolved path. Any error while logging is swallowed.
                    DirectoryInfo psFileInfo = new DirectoryInfo(filePath);
                    Logger.LoggerClient.Log.LogError("Exercise_engine", new string[] { "Exception occured while saving the answer file to disk (" + psFileInfo.Parent.FullName + "\\" + filename + "): " + ex.ToString() });
                }
                catch { }
            }
        }

        /// <summary>
        /// Resolves filename against the exercise folder and throws UnauthorizedAccessException
        /// when the result is outside it. With base "C:\Ex\Unit1", "a\b.json" gives
        /// "C:\Ex\Unit1\a\b.json", while "..\x.json" gives "C:\Ex\x.json" and throws. Because the
        /// prefix ends in a separator, "C:\Ex\Unit10\x" does not match "C:\Ex\Unit1\". The
        /// comparison ignores case.
        /// </summary>
        private string GetAnswerFilePath(string filename)
        {
            string baseDir = Path.GetFullPath(new DirectoryInfo(filePath).Parent.FullName);
            string basePrefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(baseDir + "\\" + filename);
            if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("The answer file must be inside the exercise folder: " + filename);
            }
            return fullPath;
        }

        /// <summary>
        /// Get the product name
        /// </summary>
        /// <returns>The product name</returns>
        public string GetProductName()
        {
            return ProductName;
        }
        /// <summary>
        /// Get the product version
        /// </summary>
        /// <returns>The product version</returns>
        public string GetProductVersion()
        {
            return ProductVersion;
        }

        /// <summary>
        /// Post progress information
        /// </summary>
        /// <param name="sLessonInfo">Progress as XML</param>
        public void LessonInfo(string sLessonInfo)
        {
            if (eLessonProgressInfo != null)
            {
                eLessonProgressInfo(sLessonInfo);
            }
        }

        /// <summary>
        /// Subtitles enabled
        /// </summary>
        public void EnableSubtitles()
        {
            if (eEnableSubtitles != null)
            {
                eEnableSubtitles();
            }
        }
        /// <summary>
        /// Subtitle disabled
        /// </summary>
        public void DisableSubtitles()
        {
            if (eDisableSubtitles != null)
            {
                eDisableSubtitles();
            }
        }

        public void OpenExternalLink(string url, int mode)
        {
            // Every call copies the engine's css folder into a css folder inside the exercise
            // folder before opening anything.
            string subPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\ExerciseEngine\css\";
            // The link goes through the same folder check as answer files. A rejected link throws
            // UnauthorizedAccessException to the calling script, and the copy below does not run.
            string url2 = GetAnswerFilePath(url);
            string copyTo = new FileInfo(this.filePath).DirectoryName + @"\css\";


            //hiddenly copy the css folder into the exercise, to enable the stylesheet in the website!
            DirectoryCopy(subPath, copyTo, true);
            
            // Mode 0 hands the path to Process.Start on its own. Mode 1 starts a named browser
            // executable with the path quoted and any quotes inside it removed. For other modes
            // the css copy still happens, but nothing is opened.
            switch (mode)
            {
                case 0:
                    System.Diagnostics.Process.Start(url2);
                    break;
                case 1:
                    System.Diagnostics.Process.Start("IExplore.exe", "\"" + url2.Replace("\"", "") + "\"");
                    break;
            }
        }

        /// <summary>
        /// Recursive copy that overwrites existing files. A missing source ends in
        /// DirectoryNotFoundException, and a missing destination is created.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            // A file that fails to copy is skipped silently, and the remaining files are still
            // copied.
            foreach (FileInfo file in files)
            {
                try
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, true);
                }
                catch { }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                // Walks the subfolder list read at the start of this call; each subfolder is
                // copied into a folder of the same name under the destination.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        public delegate void EngineReady();

        public event EngineReady eventEngineReady;

        /// <summary>
        /// Called by the page to announce that the engine is ready; the form's handler for this
        /// event is empty.
        /// </summary>
        public void JSEngineReady()
        {
            if (eventEngineReady != null)
            {
                eventEngineReady();
            }
        }

        /// <summary>
        /// Callable from the page, but takes no action.
        /// </summary>
        public void ExerciseWorkStarted()
        {
        }

        public void ExerciseChanged()
        {
            if (eExerciseChanged != null)
            {
                eExerciseChanged();
            }
        }
    }
}

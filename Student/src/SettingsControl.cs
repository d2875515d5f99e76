/*
 * Shows a fixed-size settings dialog for picking a UI language and toggling two options: staying
 * on top and showing the audio graph. The constructor finds translation files, reads each one's
 * language name through the shared ResourceManager, and lays out the controls from the style
 * guide. Callers then set texts, tooltips, visibility and check states, and read the check states
 * back. On Apply, the chosen culture becomes the current thread's UI culture before EventButton is
 * raised and the window closes; Cancel only closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Resources;
using Logger;
using NCommon;
using System.IO;
using System.Text.RegularExpressions;

namespace StudentApplication
{
    /// <summary>
    /// The window is used for the following settings :  
    /// 1. On top status of the main window
    /// 2. Language selection
    /// 3. Audio graph display
    /// </summary>
    public class SettingsControlWindow : System.Windows.Forms.Form
    {
        #region CONSTS

        private PopupWindowButtonAreaControl cpopwba;
        int ctrlButtonDY;
        int ctrlLeftMargin;
        int ctrlRightMargin;
        int ctrlBottomMargin;

        /// <summary>
        /// Sentinel (65535) meaning no listed culture matched the UI culture that was current when
        /// the window was built.
        /// </summary>
        const Int32 NOTSET = UInt16.MaxValue;

        private CultureInfo previousCulture = null;
        /// <summary>
        /// "a*" can match the empty string, so Regex.IsMatch with it accepts every culture name; it
        /// is used when the caller passes a null filter.
        /// </summary>
        const string default_regexp_languageFilter = "a*";

        #endregion


        #region VARIABLES
        private System.Windows.Forms.ListBox listBox1;
        /// <summary>
        /// Hidden list holding the culture names. Its indexes line up with listBox1's language
        /// names because initializeLanguages adds to both together.
        /// </summary>
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label languageLabel;

        private ResourceManager rm;
        private System.Windows.Forms.CheckBox OnTopCheckBox;
        private Label checkSettingsLabel;
        private string logIdPrefix = "";

        private string defaultTranslationFile;
        private string translationExtension;
        private int previousCultureIndex = NOTSET;

        private string resourcePath = ".";
        private System.ComponentModel.IContainer components;
        #endregion

        private CheckBox audioGraphCheckBox;
        private Label testLabel;

        public event SettingsWindowEventHandler EventButton;

        /// <summary>
        /// If styleGuide or bmpLibrary is null, the window keeps only its designer layout: no
        /// languages are loaded and no Apply/Cancel area is added.
        /// </summary>
        public SettingsControlWindow(string logPrefix, StyleGuide styleGuide, BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary, ResourceManager rms, string resPath, string langFileNameStart, string langFileNameExt, string regexp_cultureFilter)
        {
            using ((SuspendReleaseHelper)this)
            {
                logIdPrefix = logPrefix;
                this.defaultTranslationFile = langFileNameStart;
                this.translationExtension = langFileNameExt;
                InitializeComponent();

                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

                if (styleGuide == null || bmpLibrary == null)
                    return;

                this.testLabel = new Label();
                this.testLabel.AutoSize = true;

                this.resourcePath = resPath;
                this.rm = rms;
                // The UI culture is captured here because initializeLanguages switches it once for
                // each translation file.
                this.previousCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                if (regexp_cultureFilter != null)
                    initializeLanguages(regexp_cultureFilter);
                else
                    initializeLanguages(default_regexp_languageFilter);

                // Restores the UI culture that was in effect before the scan, so building this
                // window does not change the application's language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = previousCulture;
                this.EventButton = null;

                languageLabel.Location = new Point(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight), styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));
                listBox1.Location = new System.Drawing.Point(styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight), listBox1.Location.Y);

                this.checkSettingsLabel.Location = new Point(checkSettingsLabel.Location.X, styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop));

                // The two check boxes stack under the settings label, starting at the same height
                // as the language list.
                this.OnTopCheckBox.Location = new Point(checkSettingsLabel.Location.X, listBox1.Location.Y);
                this.audioGraphCheckBox.Location = new Point(OnTopCheckBox.Location.X, OnTopCheckBox.Location.Y + OnTopCheckBox.Height + styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom));


                BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

                cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.ApplyAndCancel, styleGuide, bmpLibrary);
                cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);
                Controls.Add(cpopwba);

                // These values are kept for SetControlText, which sizes the window from them.
                ctrlButtonDY = styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight);
                ctrlLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft);
                ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
                ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns toolTip1, so disposing it releases the tooltip.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        protected override void OnLoad(EventArgs e)
        {
            // Preselects the entry for the starting culture, so Apply without a new choice keeps
            // the current language.
            if (previousCultureIndex != NOTSET)
                listBox1.SetSelected(previousCultureIndex, true);

            base.OnLoad(e);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsControlWindow));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.languageLabel = new System.Windows.Forms.Label();
            this.OnTopCheckBox = new System.Windows.Forms.CheckBox();
            this.checkSettingsLabel = new System.Windows.Forms.Label();
            this.audioGraphCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            //
            // listBox1
            //
            this.listBox1.Location = new System.Drawing.Point(16, 32);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(144, 95);
            this.listBox1.TabIndex = 0;
            //
            // listBox2
            //
            this.listBox2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
            this.listBox2.Location = new System.Drawing.Point(16, 32);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(72, 95);
            this.listBox2.TabIndex = 3;
            this.listBox2.Visible = false;
            //
            // languageLabel
            //
            this.languageLabel.Location = new System.Drawing.Point(24, 8);
            this.languageLabel.Name = "languageLabel";
            this.languageLabel.Size = new System.Drawing.Size(100, 16);
            this.languageLabel.TabIndex = 4;
            this.languageLabel.Text = null;
            //
            // OnTopCheckBox
            //
            this.OnTopCheckBox.Location = new System.Drawing.Point(176, 40);
            this.OnTopCheckBox.Name = "OnTopCheckBox";
            this.OnTopCheckBox.Size = new System.Drawing.Size(8, 24);
            this.OnTopCheckBox.TabIndex = 0;
            //
            // checkSettingsLabel
            //
            this.checkSettingsLabel.Location = new System.Drawing.Point(176, 8);
            this.checkSettingsLabel.Name = "checkSettingsLabel";
            this.checkSettingsLabel.Size = new System.Drawing.Size(100, 16);
            this.checkSettingsLabel.TabIndex = 6;
            this.checkSettingsLabel.Text = null;
            //
            // audioGraphCheckBox
            //
            this.audioGraphCheckBox.Location = new System.Drawing.Point(176, 72);
            this.audioGraphCheckBox.Name = "audioGraphCheckBox";
            this.audioGraphCheckBox.Size = new System.Drawing.Size(8, 24);
            this.audioGraphCheckBox.TabIndex = 7;
            //
            // SettingsControlWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
            this.ClientSize = new System.Drawing.Size(322, 182);
            this.Controls.Add(this.audioGraphCheckBox);
            this.Controls.Add(this.checkSettingsLabel);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.OnTopCheckBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(330, 216);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 216);
            this.Name = "SettingsControlWindow";
            this.ShowInTaskbar = false;
            this.Text = null;
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// For the check-box captions, the hidden testLabel measures the text, and the window is
        /// then fixed at a width that fits the widest box.
        /// </summary>
        public void SetControlText(SettingsWindowControlType control, string text)
        {
            switch (control)
            {
                case SettingsWindowControlType.ApplyButton:
                    cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
                    break;
                case SettingsWindowControlType.CancelButton:
                    cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonText, text);
                    break;
                case SettingsWindowControlType.TitleText:
                    this.Text = text;
                    break;
                case SettingsWindowControlType.LanguageText:
                    languageLabel.Text = text;
                    break;
                case SettingsWindowControlType.SettingsText:
                    this.checkSettingsLabel.Text = text;
                    break;
                case SettingsWindowControlType.AlwaysOnTopText:
                    testLabel.Text = text;
                    // The box grows by the text width plus 15. For example, the designer width of
                    // 8 with a 100-pixel text gives 123; at X 176 its right edge is 299, and a
                    // right margin of 10 gives a client width of 309.
                    OnTopCheckBox.Size = new Size(OnTopCheckBox.Size.Width + testLabel.Width + 15, OnTopCheckBox.Size.Height);
                    OnTopCheckBox.Text = text;
                    // Setting MinimumSize and MaximumSize to the same value stops resizing. The
                    // height covers the language list, the bottom margin and the button area.
                    this.MaximumSize = this.MinimumSize = SizeFromClientSize(new Size(this.OnTopCheckBox.Right + ctrlRightMargin, this.listBox1.Bottom + ctrlBottomMargin + ctrlButtonDY));
                    SizeGripStyle = SizeGripStyle.Hide;
                    break;
                case SettingsWindowControlType.AudioGraphText:
                    testLabel.Text = text;
                    audioGraphCheckBox.Size = new Size(audioGraphCheckBox.Size.Width + testLabel.Width + 15, audioGraphCheckBox.Size.Height);
                    audioGraphCheckBox.Text = text;
                    // Both boxes share the same X, so comparing widths compares right edges. This
                    // result is only meaningful if the on-top caption was set first.
                    if (audioGraphCheckBox.Width > OnTopCheckBox.Size.Width)
                    {
                        this.MaximumSize = this.MinimumSize = SizeFromClientSize(new Size(this.audioGraphCheckBox.Right + ctrlRightMargin, this.listBox1.Bottom + ctrlBottomMargin + ctrlButtonDY));
                        SizeGripStyle = SizeGripStyle.Hide;
                    }
                    break;
            }
        }

        // Used here for :
        //                 1. Set controls as visible/invisible 
        public void SetProperty(SettingsWindowPropertyType property, object objParameter)
        {
            // Null is ignored. Any property other than audio-graph visibility is ignored, and a
            // non-bool value makes the cast throw.
            if (objParameter == null)
                return;

            if (property == SettingsWindowPropertyType.AudioGraphSelectionVisible)
            {
                this.audioGraphCheckBox.Visible = (bool)objParameter;
            }
        }

        // Used here for checking the status of OnTopCheckBox and audioGraphCheckBox
        public bool GetPropertyBool(SettingsWindowControlType control)
        {
            switch (control)
            {
                case SettingsWindowControlType.AlwaysOnTopCheck:
                    return OnTopCheckBox.Checked;
                case SettingsWindowControlType.AudioGraphCheck:
                    return audioGraphCheckBox.Checked;
                default:
                    // Control types that have no check box report false.
                    return false;
            }
        }

        // Used here for checking or unchecking the OnTopCheckBox and audioGraphCheckBox
        public void SetPropertyBool(SettingsWindowControlType control, bool status)
        {
            switch (control)
            {
                case SettingsWindowControlType.AlwaysOnTopCheck:
                    OnTopCheckBox.Checked = status;
                    break;
                case SettingsWindowControlType.AudioGraphCheck:
                    audioGraphCheckBox.Checked = status;
                    break;
            }
        }

        #region Control tooltip

        // Used here for setting the tooltips of the Apply and Cancel buttons
        public void SetControlTooltip(SettingsWindowControlType control, string text)
        {
            switch (control)
            {
                case SettingsWindowControlType.ApplyButton:
                    cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonTooltipText, text);
                    break;
                case SettingsWindowControlType.CancelButton:
                    cpopwba.SetPropertyString(PopupControlPropertyType.CancelButtonTooltipText, text);
                    break;
            }
        }
        #endregion Control tooltip


        #region Languages

        // Used here for language initialization                
        private void initializeLanguages(string regexp_languageFilter)
        {
            int foundIndex = 0;
            DirectoryInfo dldir = new DirectoryInfo(this.resourcePath);
            foreach (FileInfo dls in dldir.GetFiles(this.defaultTranslationFile + "*" + this.translationExtension))
            {
                string currentCulture = ripCulture(dls.Name);
                if (currentCulture != null && Regex.IsMatch(currentCulture, regexp_languageFilter) && currentCulture != "en-test")
                {
                    try
                    {
                        // The thread's UI culture is switched so that rm.GetString below returns
                        // the LANGUAGE text of this culture.
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentCulture);
                    }
                    catch (System.ArgumentException)
                    {
                        // Invalid culture names throw ArgumentException (CultureNotFoundException
                        // derives from it); the file is skipped.
                        continue;
                    }


                    if (Thread.CurrentThread.CurrentUICulture.Equals(previousCulture))
                        previousCultureIndex = foundIndex;


                    string language = null;
                    // Errors from the resource lookup propagate out of the constructor.
                    try { language = rm.GetString("LANGUAGE"); }
                    catch { throw; }

                    // Cultures without a LANGUAGE string are not listed.
                    if (language != null)
                    {
                        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new String[] { "File:" + dls.Name.ToString() + " Language:" + language.ToString() + " Culture:" + currentCulture.ToString() });
                        listBox1.Items.Add(language);
                        listBox2.Items.Add(currentCulture.ToString());
                        ++foundIndex;
                    }
                }
            }

        }


        // Used here for ripping the culture part, e.g. "en-US", between the first and the last dot of a file name
        private string ripCulture(string item)
        {
            string s = item;

            // For example, "lang.de-DE.txt" has its first dot at 4 and its last at 10, so
            // Substring(5, 5) gives "de-DE". With one dot or no dot, start equals end and null is
            // returned.
            int start = s.IndexOf('.');
            int end = s.LastIndexOf('.');
            if (start != end)
            {
                return s.Substring(start + 1, end - start - 1);
            }
            return null;
        }


        // Used here for ripping Country information e.g. "US" part from culture name  e.g. en-US
        private string ripCountry(string item)
        {
            string s = item;
            // ignore "en-" prefix
            int start = s.IndexOf('-');
            // For example, in "en-US" the dash is at index 2, giving "US". A name with no dash, or
            // a name that starts with a dash, gives null.
            if (start > 0)
            {
                return s.Substring(start + 1, s.Length - start - 1);
            }
            return null;
        }

        #endregion Languages

        #region EventHandling
        /// <summary>
        /// Each subscriber is called on its own. A target that implements ISynchronizeInvoke and
        /// needs invoking is called through Invoke, which waits, on its own thread. An exception
        /// from one handler is swallowed, so the other handlers still run and the window still
        /// closes.
        /// </summary>
        protected virtual void OnMyEvent(SettingsWindowEventArgs e)
        {
            SettingsWindowEventHandler handler = EventButton;
            if (handler != null)
            {
                foreach (SettingsWindowEventHandler d in handler.GetInvocationList())
                {
                    ISynchronizeInvoke syncer = d.Target as ISynchronizeInvoke;
                    try
                    {
                        if (syncer != null && syncer.InvokeRequired)
                            syncer.Invoke(d, new object[] { this, e });
                        else
                            d(this, e);
                    }
                    catch { }
                }
            }
        }

        // Event listeners
        #region clientcontroller
        private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
        {
            switch (e.Event)
            {
                case PopupControlEventType.CancelButtonClicked:
                    closeWindow();
                    break;
                case PopupControlEventType.ApplyButtonClicked:
                    // The language is changed before the event is raised, so handlers already see
                    // the new CurrentUICulture.
                    changeLanguage();
                    OnMyEvent(new SettingsWindowEventArgs(SettingsWindowEventType.ApplyButtonClicked));
                    closeWindow();
                    break;
                // Help is not offered by the ApplyAndCancel button area and is ignored.
                case PopupControlEventType.HelpButtonClicked:
                    break;
            }
        }
        #endregion clientcontroller
        #endregion EventHandling

        #region Actions

        private void changeLanguage()
        {
            // Copies the visible selection to the hidden culture list by index.
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (listBox1.GetSelected(i))
                    listBox2.SetSelected(i, true);
            }

            //traverse selected languages and culture
            for (int i = 0; i < listBox2.Items.Count; i++)
            {
                // If nothing is selected, the UI culture stays unchanged. Only the calling
                // thread's UI culture is set.
                if (listBox2.GetSelected(i))
                {
                    System.String selectedLang = listBox2.SelectedItem.ToString();
                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new String[] { "Set current culture: " + selectedLang.ToString() });
                    try
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(selectedLang);
                    }
                    catch (System.ArgumentException)
                    {
                        continue;
                    }
                }
            }

        }


        private void closeWindow()
        {
            this.Close();
        }
        #endregion Actions
    }


    #region EVENTS
    /// <summary>
    /// Event arguments for settings window event
    /// </summary>
    public class SettingsWindowEventArgs : EventArgs
    {

        public SettingsWindowEventArgs(SettingsWindowEventType typeParameter)
        {
            type = typeParameter;
        }

        /// <summary>
        /// The event type is settable, so one args object can be re-tagged before it is raised
        /// again.
        /// </summary>
        public SettingsWindowEventType Event
        {
            set { type = value; }
            get { return type; }
        }

        private SettingsWindowEventType type;
    }
    #endregion EVENTS
}

/*
 * Provides the tutor's window for building a multiple-choice poll, sending it, and charting the
 * answers as they arrive. The form starts in an editing mode. There the tutor sets the question,
 * the number of choices (two, three, or two to ten with the spinner), the text of each choice and
 * one correct answer, and can save or load the question as XML. Send copies the question and
 * choices into m_oPollData, raises PollQueryCreated and shows a bar chart over the editor.
 * UpdateAnswers can be called from any thread and then resizes the bars. Create new or closing the
 * form raises PollQueryRemoved, and Create new also resets the editor for the next question
 * number.
 */
namespace PollQuery;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// A fixed-size form whose two modes share one group box. The editor controls sit in gbInput, and
/// pnlGraph is laid over them while results are displayed. The CmdButton controls are created with
/// the fields, but they are placed and configured only in the Load handler.
/// </summary>
internal class frmTutorView : Form
{
    /// <summary>
    /// Container that owns the timer, the image lists and the tooltip, so that Dispose releases
    /// them together.
    /// </summary>
    private IContainer components;

    internal GroupBox gbInput;
    internal ColumnHeader ColumnHeader1;
    internal Label lblQuestion;
    internal TextBox txtQuestion;
    internal Label lblAmount;
    internal RadioButton rb2;
    internal RadioButton rb3;
    internal RadioButton rb4;
    internal NumericUpDown nUpDown;
    internal Label lblListCaption;
    internal ListView lstChoises;
    internal System.Windows.Forms.Timer tmrUpdate;
    internal ColumnHeader Choises;
    internal Panel pnlItemInput;
    internal TextBox txtItemInput;
    internal Label lblItemLabel;
    internal ImageList ilstButton75_20;
    internal Panel pnlGraph;
    internal Panel pnlGraphBG;
    internal Panel pnlLabelBG;
    internal ToolTip ToolTip1;
    internal ImageList ilstButton150_20;

    /// <summary>
    /// Serves only as a type probe in ColumnDoubleClick: its GetType() picks out the Panel bars
    /// among the children of the graph.
    /// </summary>
    private Panel pnlColumn;
    /// <summary>
    /// Reassigned for each choice caption that ShowResultGraph creates; after the loop it refers
    /// only to the last caption created.
    /// </summary>
    private Label lblItemCaption;
    /// <summary>
    /// Reassigned for each percent caption that ShowResultGraph creates, in the same way as
    /// lblItemCaption.
    /// </summary>
    private Label lblColumnPercent;
    private CmdButton.CmdButton btnCreate = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnSend = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnCharMap = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnSendCorrectAnswer = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnClose = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnApply = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnApplyNext = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnInputClose = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnLoad = new CmdButton.CmdButton();
    private CmdButton.CmdButton btnSave = new CmdButton.CmdButton();

    /// <summary>
    /// Set while btnLoad_ButtonMouseClick changes the radio buttons, so that rb_CheckedChanged
    /// neither resizes nor prompts about a list that was just loaded.
    /// </summary>
    private bool bDisableHandlers = false;
    /// <summary>
    /// Number used in the default question text. It starts at 1 and rises by one each time
    /// ShowResultGraph(false) resets the editor.
    /// </summary>
    private int m_iQuestionNr = 1;
    /// <summary>
    /// Mouse position inside pnlItemInput when the left button was pressed. MouseMove subtracts it,
    /// so the grabbed point stays under the cursor.
    /// </summary>
    private Point m_pMoveOffset;
    /// <summary>
    /// True between a left-button press and its release on pnlItemInput; MouseMove moves the panel
    /// only while it is set.
    /// </summary>
    private bool m_bMoving = false;
    /// <summary>
    /// Stays false until the end of the Load handler. Until then rb_CheckedChanged and
    /// nUpDown_ValueChanged do nothing, so the designer's starting values never resize the list.
    /// </summary>
    private bool m_bFormLoaded = false;
    /// <summary>
    /// Culture code passed to LOCAL. It is "en" unless the constructor supplies one, and a null
    /// value also falls back to "en".
    /// </summary>
    private string m_sCulture = "en";
    /// <summary>
    /// Passed to every MessageBox.Show in the form; the first timer tick sets it to 0, which
    /// selects no extra options.
    /// </summary>
    private MessageBoxOptions msgOptions;
    private string m_sUserName = "";
    private Point m_pLocation;
    /// <summary>
    /// Data of the poll that was sent: key "Q" holds the question, and each choice label maps to
    /// its text. As a SortedList it returns keys in sorted order, which fixes the left-to-right
    /// order of the bars, and Add throws on a key that is already present.
    /// </summary>
    private SortedList m_oPollData = new SortedList();
    /// <summary>
    /// Label of the choice marked correct, or empty when none is set. It colours the matching bar
    /// green, and it is the value that CorrectAnswerSetToStudents carries.
    /// </summary>
    private string m_sCorrectAnswer = "";
    /// <summary>
    /// Tallest a bar may grow, in pixels: the graph panel height minus 80. Bars grow up from the
    /// bottom of pnlGraphBG, which is 20 px shorter than pnlGraph, so a full bar stops 60 px below
    /// its top edge, under the 35 px question label.
    /// </summary>
    private int COLUMN_MAX_HEIGHT;

    /// <summary>
    /// Radio button whose choice count was applied last. It is used to restore that choice when the
    /// user cancels a removal, and to skip further events raised by that same button.
    /// </summary>
    private RadioButton m_rbPrevious;
    /// <summary>
    /// True while rb_CheckedChanged re-checks m_rbPrevious, so that the CheckedChanged events this
    /// causes are not handled a second time.
    /// </summary>
    private bool m_bRestoringChoise;


    internal event CorrectAnswerSetToStudentsEventHandler CorrectAnswerSetToStudents;
    //This event is raised when the correct answer has been sent to the students
    internal delegate void CorrectAnswerSetToStudentsEventHandler(string sCorrectAnswer);


    /// <summary>
    /// Raised after Send with m_oPollData itself, the same SortedList that the form clears and
    /// refills on the next Send.
    /// </summary>
    internal event PollQueryCreatedEventHandler PollQueryCreated;
    internal delegate void PollQueryCreatedEventHandler(SortedList oPollData);

    /// <summary>
    /// Raised when the form is closing and when Create new discards the current poll.
    /// </summary>
    internal event PollQueryRemovedEventHandler PollQueryRemoved;
    internal delegate void PollQueryRemovedEventHandler();

    //Culture has been changed. Change user interface texts
    private delegate void CultureChanged_Delegate(string sNewCulture);

    /// <summary>
    /// Lets SetLocation re-queue itself on the UI thread through BeginInvoke.
    /// </summary>
    private delegate void SetLocation_Delegate(Point pLocation);

    /// <summary>
    /// Raised from the first timer tick after Load, once the choice list has been filled.
    /// </summary>
    internal event ViewCreatedEventHandler ViewCreated;
    //This event is raised when the view's handle has been created
    internal delegate void ViewCreatedEventHandler();

    /// <summary>
    /// Looks up the user-interface strings by key. Every call here passes a default text along with
    /// the key.
    /// </summary>
    private clsLocalization LOCAL = new clsLocalization();

    /// <summary>
    /// The CmdButton click handlers can be attached before InitializeComponent because the buttons
    /// already exist from the field initialisers. Their layout waits for the Load handler.
    /// </summary>
    public frmTutorView()
    {
        Load += frmSourceView_Load;
        Closing += frmTutorView_Closing;

        btnCreate.ButtonMouseClick += btnCreate_ButtonMouseClick;
        btnSend.ButtonMouseClick += btnSend_ButtonMouseClick;
        btnCharMap.ButtonMouseClick += btnCharMap_ButtonMouseClick;
        btnSendCorrectAnswer.ButtonMouseClick += btnSendCorrectAnswer_ButtonMouseClick;
        btnClose.ButtonMouseClick += btnClose_ButtonMouseClick;
        btnApply.ButtonMouseClick += btnApply_ButtonMouseClick;
        btnApplyNext.ButtonMouseClick += btnApplyNext_ButtonMouseClick;
        btnInputClose.ButtonMouseClick += btnInputClose_ButtonMouseClick;
        btnLoad.ButtonMouseClick += btnLoad_ButtonMouseClick;
        btnSave.ButtonMouseClick += btnSave_ButtonMouseClick;

        InitializeComponent();
    }

    /// <summary>
    /// The disposing flag is true when Dispose is called directly and false when the finalizer
    /// runs; components is released only in the first case.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-built layout. Load overwrites the three sample list items, the placeholder texts
    /// and the timer interval set here. pnlGraph and pnlItemInput start hidden, rb3 starts checked,
    /// and nUpDown is limited to 2..10 with 4 as its first value, which caps the list at ten
    /// choices.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("A");
        System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("B");
        System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("C");
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTutorView));
        this.gbInput = new System.Windows.Forms.GroupBox();
        this.pnlGraph = new System.Windows.Forms.Panel();
        this.pnlLabelBG = new System.Windows.Forms.Panel();
        this.pnlGraphBG = new System.Windows.Forms.Panel();
        this.pnlItemInput = new System.Windows.Forms.Panel();
        this.lblItemLabel = new System.Windows.Forms.Label();
        this.txtItemInput = new System.Windows.Forms.TextBox();
        this.lblListCaption = new System.Windows.Forms.Label();
        this.txtQuestion = new System.Windows.Forms.TextBox();
        this.lblQuestion = new System.Windows.Forms.Label();
        this.lstChoises = new System.Windows.Forms.ListView();
        this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.Choises = new System.Windows.Forms.ColumnHeader();
        this.nUpDown = new System.Windows.Forms.NumericUpDown();
        this.rb4 = new System.Windows.Forms.RadioButton();
        this.rb3 = new System.Windows.Forms.RadioButton();
        this.lblAmount = new System.Windows.Forms.Label();
        this.rb2 = new System.Windows.Forms.RadioButton();
        this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
        this.ilstButton75_20 = new System.Windows.Forms.ImageList(this.components);
        this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.ilstButton150_20 = new System.Windows.Forms.ImageList(this.components);

        this.pnlItemInput.MouseDown += pnlItemInput_MouseDown;
        this.pnlItemInput.MouseMove += pnlItemInput_MouseMove;
        this.pnlItemInput.MouseUp += pnlItemInput_MouseUp;
        this.txtItemInput.KeyDown += txtItemInput_KeyDown;
        this.lstChoises.Click += lstChoises_Click;
        this.lstChoises.SelectedIndexChanged += lstChoises_SelectedIndexChanged;
        this.lstChoises.SizeChanged += lstChoises_SizeChanged;
        this.lstChoises.ItemCheck += lstChoises_ItemCheck;
        this.nUpDown.ValueChanged += nUpDown_ValueChanged;
        this.rb4.CheckedChanged += rb_CheckedChanged;
        this.rb3.CheckedChanged += rb_CheckedChanged;
        this.rb2.CheckedChanged += rb_CheckedChanged;
        this.tmrUpdate.Tick += tmrUpdate_Tick;

        this.gbInput.SuspendLayout();
        this.pnlGraph.SuspendLayout();
        this.pnlItemInput.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.nUpDown).BeginInit();
        this.SuspendLayout();
        //
        // gbInput
        //
        this.gbInput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.gbInput.Controls.Add(this.pnlGraph);
        this.gbInput.Controls.Add(this.pnlItemInput);
        this.gbInput.Controls.Add(this.lblListCaption);
        this.gbInput.Controls.Add(this.txtQuestion);
        this.gbInput.Controls.Add(this.lblQuestion);
        this.gbInput.Controls.Add(this.lstChoises);
        this.gbInput.Controls.Add(this.nUpDown);
        this.gbInput.Controls.Add(this.rb4);
        this.gbInput.Controls.Add(this.rb3);
        this.gbInput.Controls.Add(this.lblAmount);
        this.gbInput.Controls.Add(this.rb2);
        this.gbInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.gbInput.Location = new System.Drawing.Point(16, 19);
        this.gbInput.Name = "gbInput";
        this.gbInput.Size = new System.Drawing.Size(915, 601);
        this.gbInput.TabIndex = 1;
        this.gbInput.TabStop = false;
        this.gbInput.Text = "Create and Send a poll query";
        //
        // pnlGraph
        //
        this.pnlGraph.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.pnlGraph.Controls.Add(this.pnlLabelBG);
        this.pnlGraph.Controls.Add(this.pnlGraphBG);
        this.pnlGraph.Location = new System.Drawing.Point(24, 220);
        this.pnlGraph.Name = "pnlGraph";
        this.pnlGraph.Size = new System.Drawing.Size(811, 512);
        this.pnlGraph.TabIndex = 20;
        this.pnlGraph.Visible = false;
        //
        // pnlLabelBG
        //
        this.pnlLabelBG.Location = new System.Drawing.Point(32, 232);
        this.pnlLabelBG.Name = "pnlLabelBG";
        this.pnlLabelBG.Size = new System.Drawing.Size(256, 24);
        this.pnlLabelBG.TabIndex = 1;
        //
        // pnlGraphBG
        //
        this.pnlGraphBG.BackColor = System.Drawing.Color.White;
        this.pnlGraphBG.Location = new System.Drawing.Point(24, 40);
        this.pnlGraphBG.Name = "pnlGraphBG";
        this.pnlGraphBG.Size = new System.Drawing.Size(288, 168);
        this.pnlGraphBG.TabIndex = 0;
        //
        // pnlItemInput
        //
        this.pnlItemInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlItemInput.Controls.Add(this.lblItemLabel);
        this.pnlItemInput.Controls.Add(this.txtItemInput);
        this.pnlItemInput.Location = new System.Drawing.Point(312, 88);
        this.pnlItemInput.Name = "pnlItemInput";
        this.pnlItemInput.Size = new System.Drawing.Size(288, 88);
        this.pnlItemInput.TabIndex = 19;
        this.pnlItemInput.Visible = false;
        //
        // lblItemLabel
        //
        this.lblItemLabel.AutoSize = true;
        this.lblItemLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.lblItemLabel.ForeColor = System.Drawing.Color.White;
        this.lblItemLabel.Location = new System.Drawing.Point(8, 8);
        this.lblItemLabel.Name = "lblItemLabel";
        this.lblItemLabel.Size = new System.Drawing.Size(75, 13);
        this.lblItemLabel.TabIndex = 20;
        this.lblItemLabel.Text = "lblItemLabel";
        //
        // txtItemInput
        //
        this.txtItemInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtItemInput.Location = new System.Drawing.Point(8, 24);
        this.txtItemInput.Name = "txtItemInput";
        this.txtItemInput.Size = new System.Drawing.Size(240, 20);
        this.txtItemInput.TabIndex = 19;
        this.txtItemInput.Text = "txtItemInput";
        this.txtItemInput.Visible = false;
        //
        // lblListCaption
        //
        this.lblListCaption.AutoSize = true;
        this.lblListCaption.Location = new System.Drawing.Point(16, 168);
        this.lblListCaption.Name = "lblListCaption";
        this.lblListCaption.Size = new System.Drawing.Size(83, 13);
        this.lblListCaption.TabIndex = 8;
        this.lblListCaption.Text = "lblListCaption";
        //
        // txtQuestion
        //
        this.txtQuestion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.txtQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.txtQuestion.Location = new System.Drawing.Point(24, 48);
        this.txtQuestion.Name = "txtQuestion";
        this.txtQuestion.Size = new System.Drawing.Size(875, 20);
        this.txtQuestion.TabIndex = 7;
        this.txtQuestion.Text = "txtQuestion";
        //
        // lblQuestion
        //
        this.lblQuestion.AutoSize = true;
        this.lblQuestion.Location = new System.Drawing.Point(16, 24);
        this.lblQuestion.Name = "lblQuestion";
        this.lblQuestion.Size = new System.Drawing.Size(70, 13);
        this.lblQuestion.TabIndex = 6;
        this.lblQuestion.Text = "lblQuestion";
        //
        // lstChoises
        //
        this.lstChoises.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.lstChoises.CheckBoxes = true;
        this.lstChoises.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ColumnHeader1, this.Choises });
        this.lstChoises.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.lstChoises.FullRowSelect = true;
        this.lstChoises.GridLines = true;
        this.lstChoises.HideSelection = false;
        listViewItem1.StateImageIndex = 0;
        listViewItem2.StateImageIndex = 0;
        listViewItem3.StateImageIndex = 0;
        this.lstChoises.Items.AddRange(new System.Windows.Forms.ListViewItem[] { listViewItem1, listViewItem2, listViewItem3 });
        this.lstChoises.Location = new System.Drawing.Point(19, 191);
        this.lstChoises.MultiSelect = false;
        this.lstChoises.Name = "lstChoises";
        this.lstChoises.Size = new System.Drawing.Size(875, 339);
        this.lstChoises.TabIndex = 5;
        this.lstChoises.UseCompatibleStateImageBehavior = false;
        this.lstChoises.View = System.Windows.Forms.View.Details;
        //
        // ColumnHeader1
        //
        this.ColumnHeader1.Text = "Correct answer";
        this.ColumnHeader1.Width = 100;
        //
        // Choises
        //
        this.Choises.Text = "Choises";
        this.Choises.Width = 490;
        //
        // nUpDown
        //
        this.nUpDown.Enabled = false;
        this.nUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.nUpDown.Location = new System.Drawing.Point(224, 112);
        this.nUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        this.nUpDown.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
        this.nUpDown.Name = "nUpDown";
        this.nUpDown.Size = new System.Drawing.Size(48, 20);
        this.nUpDown.TabIndex = 4;
        this.nUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.nUpDown.Value = new decimal(new int[] { 4, 0, 0, 0 });
        //
        // rb4
        //
        this.rb4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.rb4.Location = new System.Drawing.Point(168, 112);
        this.rb4.Name = "rb4";
        this.rb4.Size = new System.Drawing.Size(56, 24);
        this.rb4.TabIndex = 3;
        this.rb4.Text = "rb4";
        //
        // rb3
        //
        this.rb3.Checked = true;
        this.rb3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.rb3.Location = new System.Drawing.Point(96, 112);
        this.rb3.Name = "rb3";
        this.rb3.Size = new System.Drawing.Size(56, 24);
        this.rb3.TabIndex = 2;
        this.rb3.TabStop = true;
        this.rb3.Text = "rb3";
        //
        // lblAmount
        //
        this.lblAmount.AutoSize = true;
        this.lblAmount.Location = new System.Drawing.Point(16, 88);
        this.lblAmount.Name = "lblAmount";
        this.lblAmount.Size = new System.Drawing.Size(62, 13);
        this.lblAmount.TabIndex = 1;
        this.lblAmount.Text = "lblAmount";
        //
        // rb2
        //
        this.rb2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
        this.rb2.Location = new System.Drawing.Point(24, 112);
        this.rb2.Name = "rb2";
        this.rb2.Size = new System.Drawing.Size(56, 24);
        this.rb2.TabIndex = 0;
        this.rb2.Text = "rb2 ";
        //
        // tmrUpdate
        //
        this.tmrUpdate.Interval = 1000;
        //
        // ilstButton75_20
        //
        this.ilstButton75_20.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilstButton75_20.ImageStream");
        this.ilstButton75_20.TransparentColor = System.Drawing.Color.Transparent;
        this.ilstButton75_20.Images.SetKeyName(0, "");
        this.ilstButton75_20.Images.SetKeyName(1, "");
        this.ilstButton75_20.Images.SetKeyName(2, "");
        this.ilstButton75_20.Images.SetKeyName(3, "");
        this.ilstButton75_20.Images.SetKeyName(4, "");
        this.ilstButton75_20.Images.SetKeyName(5, "");
        //
        // ilstButton150_20
        //
        this.ilstButton150_20.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ilstButton150_20.ImageStream");
        this.ilstButton150_20.TransparentColor = System.Drawing.Color.White;
        this.ilstButton150_20.Images.SetKeyName(0, "");
        this.ilstButton150_20.Images.SetKeyName(1, "");
        this.ilstButton150_20.Images.SetKeyName(2, "");
        this.ilstButton150_20.Images.SetKeyName(3, "");
        this.ilstButton150_20.Images.SetKeyName(4, "");
        this.ilstButton150_20.Images.SetKeyName(5, "");
        //
        // frmTutorView
        //
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(947, 663);
        this.Controls.Add(this.gbInput);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.Name = "frmTutorView";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "frmSourceView";
        this.gbInput.ResumeLayout(false);
        this.gbInput.PerformLayout();
        this.pnlGraph.ResumeLayout(false);
        this.pnlItemInput.ResumeLayout(false);
        this.pnlItemInput.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.nUpDown).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Setting the name reapplies every culture-dependent text, so the form caption switches to the
    /// "name - caption" form at once.
    /// </summary>
    public string UserName
    {
        get { return m_sUserName; }
        set
        {
            m_sUserName = value;
            CultureChanged(m_sCulture);
        }
    }

    /// <summary>
    /// Only stores the location here; the Load handler applies it, which works because the designer
    /// sets a Manual start position.
    /// </summary>
    public frmTutorView(string Culture, Point pLocation) : this()
    {
        m_sCulture = Culture;
        if (m_sCulture == null)
        {
            m_sCulture = "en";
        }
        //-->POSITION
        //DESCRIPTION: -This sub was modified so tutor view locates in coordinates given by STM.
        m_pLocation = pLocation;
        //<--POSITION
        BringToFront();
    }

    /// <summary>
    /// Builds and places everything the designer does not, in order of dependency. Each editor
    /// control is placed relative to the one above it, and the buttons relative to gbInput. The
    /// graph panels are sized from the final position of the list, so reordering these steps would
    /// read positions that are not set yet. The handler ends by marking the form loaded and
    /// starting a one-shot timer.
    /// </summary>
    private void frmSourceView_Load(System.Object sender, System.EventArgs e)
    {
        LOCAL.Initialize(m_sCulture, Application.StartupPath);

        //-->SKIN
        this.BackColor = Constants.oBGColor;
        //<--SKIN

        //-->POSITION
        this.Location = m_pLocation;
        //<--POSITION


        //-->SKIN
        gbInput.ForeColor = Constants.oFGColor;
        //<--SKIN

        //--->BUGFIXING#9
        //Added missing captions 'Load' and 'Save'
        this.Controls.Add(this.btnLoad);
        // Open and Save sit at (32, 48) on the form, inside the top of gbInput. lblQuestion is
        // moved down to y 64 below, which leaves this row free.
        btnLoad.ButtonImageList = ilstButton75_20;
				btnLoad.Location = new System.Drawing.Point(32, 48);
				btnLoad.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				btnLoad.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryMouseUpToBeClicked;
				btnLoad.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
				btnLoad.Enabled = true;
				btnLoad.Visible = true;
        btnLoad.Text = LOCAL.Text("TUT_POLLQUERY_LOAD", "Open");
				btnLoad.BringToFront();

				this.Controls.Add(this.btnSave);
				btnSave.ButtonImageList = ilstButton75_20;
				btnSave.Location = new System.Drawing.Point(btnLoad.Right + 16, btnLoad.Top);
				btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				btnSave.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryMouseUpToBeClicked;
				btnSave.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
				btnSave.Enabled = true;
				btnSave.Text = LOCAL.Text("TUT_POLLQUERY_SAVE", "Save");
				btnSave.BringToFront();
        //<---BUGFIXING#9


        //-->SKIN
        lblQuestion.ForeColor = Color.Black;

        // Placed below the Open/Save row; every editor control further down is stacked from this
        // position.
        lblQuestion.Location = new System.Drawing.Point(16, 64);
        txtQuestion.Location = new System.Drawing.Point(lblQuestion.Left, lblQuestion.Top + lblQuestion.Height + 2);
        // The default text reads, for example, "Question number 1". Selecting all of it lets the
        // first keystroke replace it.
        txtQuestion.Text = LOCAL.Text("TUT_DEFAULT_QUESTION_INPUT", "Question number") + " " + Conversions.ToString(m_iQuestionNr);
        txtQuestion.SelectionLength = txtQuestion.Text.Length;
        lblAmount.Left = lblQuestion.Left;
        lblAmount.Top = txtQuestion.Top + txtQuestion.Height + 10;

        lblAmount.ForeColor = Color.Black;
        rb2.Left = lblQuestion.Left;
        rb2.Top = lblAmount.Top + lblAmount.Height + 2;
        rb2.Width = 60;
        // The Tag holds the number of choices the button stands for, and rb_CheckedChanged reads
        // it with Convert.ToInt32. For rb4, the value 4 only routes the handler to the spinner
        // branch.
        rb2.Tag = 2;
        rb2.ForeColor = Color.Black;

        rb3.Left = rb2.Left + rb2.Width;
        rb3.Top = rb2.Top;
        rb3.Width = rb2.Width;
        rb3.Tag = 3;
        rb3.ForeColor = Color.Black;

        rb4.Left = rb3.Left + rb3.Width;
        rb4.Top = rb3.Top;
        rb4.Width = rb2.Width;
        rb4.Tag = 4;
        rb4.ForeColor = Color.Black;

        nUpDown.Left = rb4.Left + rb4.Width;
        nUpDown.Top = rb4.Top;
        nUpDown.ForeColor = Color.Black;

        lblListCaption.Left = lblQuestion.Left;
        lblListCaption.Top = rb2.Top + rb2.Height + 10;
        lblListCaption.ForeColor = Color.Black;
        lstChoises.Left = lblQuestion.Left;
        lstChoises.Top = lblListCaption.Top + lblListCaption.Height + 2;
        // The designer's sample items are removed here. tmrUpdate_Tick adds the three starting
        // choices through UpdateChoiseList.
        lstChoises.Items.Clear();
        //<--SKIN


        //Create -button
        //-->SKIN
        this.Controls.Add(this.btnCreate);
        btnCreate.ButtonImageList = ilstButton75_20;
        // The action buttons form a row 10 px below gbInput and start at gbInput's left edge plus
        // 10.
        btnCreate.Location = new Point(gbInput.Left + 10, gbInput.Top + gbInput.Height + 10);
        btnCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnCreate.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryPreMouseDownToBeClicked;
        // Create new starts disabled in ButtonStateClick; btnSend's handler enables it once a poll
        // has been sent.
        btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateClick;
        btnCreate.Enabled = false;
        btnCreate.ButtonRefresh();
        //<--SKIN


        //Send -button
        //-->SKIN
        this.Controls.Add(this.btnSend);
        btnSend.ButtonImageList = ilstButton75_20;
        btnSend.Location = new Point(btnCreate.Left + btnCreate.Width + 5,btnCreate.Top);
        btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnSend.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryPreMouseDownToBeClicked;
        //<--SKIN

        // Charmap-button
        this.Controls.Add(this.btnCharMap);
        btnCharMap.ButtonImageList = ilstButton75_20;
        btnCharMap.Location = new Point(btnSend.Left + btnCharMap.Width + 5,btnCreate.Top);
        btnCharMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnCharMap.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryPreMouseDownToBeClicked;

        //Correct answer -button
        this.Controls.Add(this.btnSendCorrectAnswer);
        btnSendCorrectAnswer.ButtonImageList = ilstButton150_20;
        btnSendCorrectAnswer.Location = new Point(btnCharMap.Left + btnCharMap.Width+10, btnCharMap.Top);
        btnSendCorrectAnswer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnSendCorrectAnswer.ButtonClickBehavior = CmdButton.CmdButton.ButtonClickBehaveType.QueryPreMouseDownToBeClicked;
        // Stays hidden until a poll is sent, and hidden again by Create new.
        btnSendCorrectAnswer.Visible = false;

        // Close/Cancel-button
        this.Controls.Add(this.btnClose);       
        btnClose.ButtonImageList = this.ilstButton75_20;
        // Mirrors Create's left margin on the right side: the form width minus Create's left
        // position minus this button's width.
        btnClose.Location = new Point(this.Width - btnCreate.Left - btnClose.Width, btnSend.Top);
        btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;


        // Input item text -panel -buttons
        this.pnlItemInput.Controls.Add(this.btnApplyNext);
        // The three editor buttons are children of pnlItemInput. They are placed under
        // txtItemInput, so they move with the panel when it is dragged.
        this.btnApplyNext.Parent = this.pnlItemInput;
        btnApplyNext.ButtonImageList = ilstButton150_20;
        btnApplyNext.Location = new Point(txtItemInput.Left + 5, txtItemInput.Top + txtItemInput.Height + 10);

        // Input item text -panel/Apply-button
        this.pnlItemInput.Controls.Add(this.btnApply);
        this.btnApply.Parent = this.pnlItemInput;
        btnApply.ButtonImageList = ilstButton75_20;
        btnApply.Location = new Point(btnApplyNext.Left + btnApplyNext.Width + 5, btnApplyNext.Top);

        // Input item text -panel/Close-button
        this.pnlItemInput.Controls.Add(this.btnInputClose);
        this.btnInputClose.Parent = this.pnlItemInput;
        btnInputClose.ButtonImageList = ilstButton75_20;
        btnInputClose.Location = new Point(txtItemInput.Left + txtItemInput.Width - btnInputClose.Width, btnApplyNext.Top);
        //<--SKIN


        this.MinimumSize = this.Size;


        //Graph panel
        Panel oGraphPanel;
        oGraphPanel = pnlGraph;
        oGraphPanel.Left = lblQuestion.Left;
        oGraphPanel.Top = lblQuestion.Top;
        oGraphPanel.Width = lstChoises.Width;
        // The graph panel runs from the question label down to the bottom of the list, so when
        // shown it covers every editor control.
        oGraphPanel.Height = lstChoises.Height + lstChoises.Top - oGraphPanel.Top;
        // For example, a graph panel 500 px tall allows bars up to 420 px.
        this.COLUMN_MAX_HEIGHT = oGraphPanel.Height - 80;
        oGraphPanel = null;

        ////Label panel
        Panel oLabelPanel;
        // Caption strip: a 20 px band along the bottom of pnlGraph, where the choice labels sit
        // under their bars.
        oLabelPanel = this.pnlLabelBG;
        oLabelPanel.Left = 0;
        oLabelPanel.Height = 20;
        oLabelPanel.Width = oLabelPanel.Parent.Width;
        oLabelPanel.Top = oLabelPanel.Parent.Height - oLabelPanel.Height;
        oLabelPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
        oLabelPanel = null;

        //Graph background panel
        Panel oGraphBGPanel;
        // The bar area fills pnlGraph above the caption strip. Bars stand on its bottom edge
        // because their Top is set to its Height minus the bar height.
        oGraphBGPanel = this.pnlGraphBG;
        oGraphBGPanel.Left = 0;
        oGraphBGPanel.Top = 0;
        oGraphBGPanel.Width = oGraphBGPanel.Parent.Width;
        oGraphBGPanel.Height = oGraphBGPanel.Parent.Height - this.pnlLabelBG.Height;
        oGraphBGPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;


        // Applied only after LOCAL.Initialize above, so every text comes from the chosen culture.
        ChangeCultureDependentTexts();

        m_bFormLoaded = true;

        //-->BUGFIXING#34
        //List wasn't initialized when view was opened
        tmrUpdate.Interval = 50;
        // The first tick disables the timer again, so the list fill and the ViewCreated event run
        // once, after this handler has returned.
        tmrUpdate.Enabled = true;
        //<--BUGFIXING#34
    }

    /// <summary>
    /// Tells the owner the current poll is gone whenever the window closes, whether or not a poll
    /// was sent.
    /// </summary>
    private void frmTutorView_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (PollQueryRemoved is not null)
        {
            PollQueryRemoved();
        }
    }


    //This function is called when the UI text will be updated AFTER the culture has been changed.
    public void CultureChanged(string sNewCulture)
    {
        // When called from another thread, BeginInvoke queues the same call on the UI thread and
        // returns at once without waiting.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new CultureChanged_Delegate(this.CultureChanged), new object[] { sNewCulture });
        }
        else
        {
            // The culture is switched before the texts are rebuilt, so every LOCAL.Text call below
            // uses the new culture.
            LOCAL.SetCurrentCulture(sNewCulture);
            ChangeCultureDependentTexts();
            BringToFront();
        }
    }


    //Changes the texts of the interface to correct language
    private void ChangeCultureDependentTexts()
    {
        //Set form title
        if (UserName.Length == 0)
            Text = LOCAL.Text("TUT_FORM_CAPTION", "Poll query");
        else
            Text = UserName + " - " + LOCAL.Text("TUT_FORM_CAPTION", "Poll query");

        // The group box title follows the current mode, so a culture change while results are
        // shown keeps the results title.
        if (pnlGraph.Visible == true)
            //GB text
            gbInput.Text = LOCAL.Text("TUT_GB_RESULT", "Results of the query") + "   ";
        else
        //GB text
        gbInput.Text = LOCAL.Text("TUT_GB_CREATE", "Create and Send a poll query") + "   ";
        //Labels
        lblQuestion.Text = LOCAL.Text("TUT_LBL_QUESTION", "Question");
        lblAmount.Text = LOCAL.Text("TUT_LBL_AMOUNT", "Amount of choises");
        // The range labels are fixed strings and are not looked up through LOCAL.
        rb2.Text = "A...B";
        rb3.Text = "A...C";
        rb4.Text = "A...n";
        lblListCaption.Text = LOCAL.Text("TUT_LIST_TEXT", "Click an list item to edit answer text and set the correct answer tick");

        //List
        lstChoises.Columns[0].Text = LOCAL.Text("TUT_COL_CORRECT", "Correct answer");
        lstChoises.Columns[1].Text = LOCAL.Text("TUT_COL_CHOISES", "Choises");

        //Buttons
        btnCreate.ButtonText = LOCAL.Text("TUT_BTN_CREATE", "Create new");
        btnCreate.ButtonToolTip = LOCAL.Text("TUT_TTIP_CREATE", "End answering time and create a new query");
        btnSend.ButtonText = LOCAL.Text("TUT_BTN_SEND", "Send");
        this.btnCharMap.ButtonText = "+";
        btnSend.ButtonToolTip = LOCAL.Text("TUT_TTIP_SEND", "Send query to the students");
        btnClose.ButtonText = LOCAL.Text("TUT_BTN_CLOSE", "Close");
        btnApply.ButtonText = LOCAL.Text("TUT_BTN_APPLY", "Apply");
        btnApplyNext.ButtonText = LOCAL.Text("TUT_BTN_APPLYNEXT", "Apply + Next");
        btnInputClose.ButtonText = LOCAL.Text("TUT_BTN_CLOSE", "Close");
        btnSendCorrectAnswer.ButtonText = LOCAL.Text("TUT_BTN_SEND_CA", "Send correct answer");
        btnSendCorrectAnswer.ButtonToolTip = LOCAL.Text("TUT_TTIP_SEND_CA", "End answering time and send correct answer to the students");
    }


    private delegate void UpdateAnswers_Delegate(SortedList AnswerList);
    /// <summary>
    /// Resizes the bars and percent captions from a tally of answers. The tally holds "Count" with
    /// the total, plus a count keyed by each bar's Tag (the choice labels and "NA"). The call is
    /// moved to the UI thread, and it does nothing while the chart is hidden. A null tally, or one
    /// without "Count", collapses every bar through ShowNoAnswersGraph.
    /// </summary>
    public void UpdateAnswers(SortedList AnswerList)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new UpdateAnswers_Delegate(this.UpdateAnswers), new object[] { AnswerList });
        }
        else
        {
            if (pnlGraph.Visible == true)
            {
                int iTotalAnswers;
                int iAnswers = 0;

                if (AnswerList == null)
                {
                    ShowNoAnswersGraph();
                    return;
                }
                else if (AnswerList.ContainsKey("Count"))
                    iTotalAnswers = Conversions.ToInteger(AnswerList["Count"]);
                else
                {
                    ShowNoAnswersGraph();
                    return;
                }
                System.Windows.Forms.Control oChild = new Control();

                // These two temporary controls only supply the exact types Panel and Label for the
                // type checks below; controls of derived types would not match.
                System.Windows.Forms.Panel oChildBar = new Panel();
                System.Windows.Forms.Label oChildBarCaption = new Label();

                string sAnswersToolTip;
                string sNotAnsweredToolTip;
                string sChoiseToolTip;

                sAnswersToolTip = LOCAL.Text("TUT_TTIP_ANSWERS", "Answers:");
                sNotAnsweredToolTip = LOCAL.Text("TUT_TTIP_NOTANSWERED", "Not answered");
                sChoiseToolTip = LOCAL.Text("TUT_TTIP_CHOISE", "Choise:");

                //Update columns
                IEnumerator enumerationChildrenCol = this.pnlGraphBG.Controls.GetEnumerator();
                try
                {
                    while (enumerationChildrenCol.MoveNext())
                    {
                        oChild = (Control)enumerationChildrenCol.Current;
                        // Bars are the Panels that carry a Tag. The question label has no Tag, so
                        // both branches skip it.
                        if (ReferenceEquals(oChild.GetType(), oChildBar.GetType()) && oChild.Tag != null)
                        {
                            // --- Column updates ---
                            double dPercentage;

                            if (AnswerList.ContainsKey(oChild.Tag))
                            {
                                iAnswers = Conversions.ToInteger(AnswerList[oChild.Tag]);
                                // The expression reduces to iAnswers / iTotalAnswers, and a total
                                // of zero gives 0 instead of a division by zero. For example, 5 of
                                // 20 gives 0.25; with a COLUMN_MAX_HEIGHT of 420 the bar becomes
                                // 105 px tall, its top 105 px above the bottom edge.
                                dPercentage = iTotalAnswers == 0 ? 0 : (iTotalAnswers - (iTotalAnswers - iAnswers)) / (double)iTotalAnswers;
                                dPercentage = System.Math.Round(dPercentage, 3);
                                oChild.Height = (int)System.Math.Round(COLUMN_MAX_HEIGHT * dPercentage);
                                oChild.Top = oChild.Parent.Height - oChild.Height;
                            }
                            else
                            {
                                // A Tag missing from the tally counts as no answers, so the bar
                                // collapses onto the bottom edge.
                                oChild.Height = 0;
                                oChild.Top = oChild.Parent.Height;
                            }
                            // Choice bars get the answer count and the choice text, the "NA" bar
                            // gets the not-answered count, and any other tagged panel gets only
                            // the count.
                            if (m_oPollData.ContainsKey(oChild.Tag))
                                ToolTip1.SetToolTip(oChild, sAnswersToolTip + " " + iAnswers.ToString(CultureInfo.InvariantCulture) + "/" + iTotalAnswers.ToString(CultureInfo.InvariantCulture) + "\r\n" + sChoiseToolTip + " " + Conversions.ToString(m_oPollData[oChild.Tag]));
                            else if ("NA".Equals(oChild.Tag))
                                ToolTip1.SetToolTip(oChild, sNotAnsweredToolTip + ": " + iAnswers.ToString(CultureInfo.InvariantCulture) + "/" + iTotalAnswers.ToString(CultureInfo.InvariantCulture));
                            else
                                ToolTip1.SetToolTip(oChild, sAnswersToolTip + " " + iAnswers.ToString(CultureInfo.InvariantCulture) + "/" + iTotalAnswers.ToString(CultureInfo.InvariantCulture));
                        }
                        if (ReferenceEquals(oChild.GetType(), oChildBarCaption.GetType()) && oChild.Tag != null)
                        {
                            // --- Column caption updates ---
                            double dPercentage;
                            if (AnswerList.ContainsKey(oChild.Tag))
                            {
                                iAnswers = Conversions.ToInteger(AnswerList[oChild.Tag]);
                                dPercentage = iTotalAnswers == 0 ? 0 : (iTotalAnswers - (iTotalAnswers - iAnswers)) / (double)iTotalAnswers;
                                // "P02" formats with two decimals in the current culture's percent
                                // style, so 0.25 is shown as 25 percent with two decimals.
                                oChild.Text = dPercentage.ToString("P02");
                                // Places the caption just above the bar top with the same height
                                // formula, using the unrounded percentage.
                                oChild.Top = (int)System.Math.Round(oChild.Parent.Height - COLUMN_MAX_HEIGHT * dPercentage - oChild.Height);
                            }
                            else
                            {
                                oChild.Text = "0%";
                                oChild.Top = oChild.Parent.Height - oChild.Height;
                            }
                            // Keeps the caption above any bar it overlaps.
                            oChild.BringToFront();
                        }
                        // Forces every child, tagged or not, to repaint immediately instead of
                        // waiting for the next paint cycle.
                        oChild.Refresh();
                    }
                }
                finally
                {
                    if (enumerationChildrenCol is IDisposable)
                    {
                        (enumerationChildrenCol as IDisposable).Dispose();
                    }
                }

                oChildBar.Dispose();
                oChildBar = null;

                BringToFront();
            }
        }
    }

    /// <summary>
    /// Collapses every tagged bar, "NA" included, to zero height on the bottom edge. Percent
    /// captions and tooltips keep their previous values.
    /// </summary>
    private void ShowNoAnswersGraph()
    {
        System.Windows.Forms.Control oChild = new Control();

        System.Windows.Forms.Panel oChildBar = new Panel();
        IEnumerator enumerationChildrenCol = this.pnlGraphBG.Controls.GetEnumerator();
        try
        {
            while (enumerationChildrenCol.MoveNext())
            {
                oChild = (Control)enumerationChildrenCol.Current;
                if (ReferenceEquals(oChild.GetType(), oChildBar.GetType()) && oChild.Tag != null)
                {
                    oChild.Height = 0;
                    oChild.Top = oChild.Parent.Height;
                }
            }
        }
        finally
        {
            if (enumerationChildrenCol is IDisposable)
            {
                (enumerationChildrenCol as IDisposable).Dispose();
            }
        }
    }

    /// <summary>
    /// Resizes the list without clearing it, asking before dropping any choice that already has
    /// text.
    /// </summary>
    private bool UpdateChoiseList(int iCount)
    {
        return UpdateChoiseList(iCount, false);
    }

    /// <summary>
    /// Grows or shrinks the list to iCount, working at the end of the list. It returns false only
    /// when the user cancels a removal prompt; the spinner is first set back to the current count,
    /// and choices already removed stay removed. With bClearItems set there is no prompt, and
    /// afterwards every choice text is blanked and every tick cleared.
    /// </summary>
    private bool UpdateChoiseList(int iCount, bool bClearItems)
    {
        IEnumerator enumeratorCol = null;
        ListViewItem oItem;
        int iListItemCount = lstChoises.Items.Count;

        //Add items to list
        if (iCount > iListItemCount)
        {
            while (iCount > iListItemCount)
            {
                iListItemCount += 1;
                oItem = new ListViewItem();
                // New labels come from Constants.ChoiseLabels by position. For example, growing
                // from 3 to 5 items adds the labels at indexes 3 and 4; the spinner's maximum of
                // 10 keeps the index at 9 or below.
                oItem.Text = Constants.ChoiseLabels[iListItemCount - 1];
                oItem.SubItems.Add("");
                lstChoises.Items.Add(oItem);
            }
        }

        //Remove items to list
        if (iCount < iListItemCount)
        {
            // Removes the last item on each pass and recounts the list, until the count reaches
            // iCount.
            for (; iCount < iListItemCount; iListItemCount = lstChoises.Items.Count)
            {
                if (!bClearItems)
                {
                    oItem = lstChoises.Items[lstChoises.Items.Count - 1];
                    if (oItem.SubItems[1].Text.Length > 0)
                    {
                        if (MessageBox.Show(LOCAL.Text("TUT_DLG_CLEAR_CHOISE", "Remove choise") + " " + oItem.Text + ": " + oItem.SubItems[1].Text, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, msgOptions) == DialogResult.Cancel)
                        {
                            // Puts the spinner back to the current item count before giving up, so
                            // it matches the list that remains.
                            nUpDown.Value = iListItemCount;
                            return false;
                        }
                    }
                }
                lstChoises.Items.Remove(lstChoises.Items[lstChoises.Items.Count - 1]);
            }
        }

        if (bClearItems)
        {
            try
            {
                enumeratorCol = lstChoises.Items.GetEnumerator();
                while (enumeratorCol.MoveNext())
                {
                    oItem = (ListViewItem)enumeratorCol.Current;
                    oItem.SubItems[1].Text = "";
                    oItem.Checked = false;
                }
            }
            finally
            {
                if (enumeratorCol is IDisposable)
                {
                    (enumeratorCol as IDisposable).Dispose();
                }
            }
        }
        return true;
    }



    /// <summary>
    /// The spinner is enabled only when enabling is requested and rb4, the "A...n" choice, is
    /// checked.
    /// </summary>
    private void EnableChoiseCountControls(bool bEnable)
    {
        rb2.Enabled = bEnable;
        rb3.Enabled = bEnable;
        rb4.Enabled = bEnable;
        nUpDown.Enabled = bEnable & rb4.Checked;
    }

    /// <summary>
    /// With true, builds the chart from m_oPollData: a question banner, a grey "NA" bar and one bar
    /// per choice, each with a percent caption and a label under it. With false, it removes the
    /// chart and resets the editor to three blank choices and the next question number.
    /// </summary>
    private void ShowResultGraph(bool bShow)
    {
        Label oLabel;
        int iIndex;
        int iBarWidth;
        int iBarLeft;
        int iBarMargin;
        Panel oBar;

        if (bShow == true)
        { //show the poll result graph 
            //-->SKIN
            gbInput.Text = LOCAL.Text("TUT_GB_RESULT", "Results of the query") + "   ";
            //<--SKIN
            //Ad question label to the panel
            oLabel = new System.Windows.Forms.Label();
            pnlGraphBG.Controls.Add(oLabel);
            oLabel.Text = Conversions.ToString(m_oPollData["Q"]);
            oLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            oLabel.Font = new Font("Microsoft Sans Serif", 10.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("0"));
            oLabel.Parent = this.pnlGraphBG;
            oLabel.Top = -1;
            oLabel.Left = -1;
            oLabel.Height = 35;
            oLabel.Width = oLabel.Parent.Width + 1;
            oLabel.BackColor = Color.LightGray;
            oLabel.ForeColor = Color.Black;
            oLabel.BorderStyle = BorderStyle.FixedSingle;

            //-->CALCULATIONS
            iIndex = 0;
            iBarMargin = 10; //Space between bars (pixels)
            // Count includes the "Q" entry, so it equals the number of bars: one per choice plus
            // "NA". For example, three choices give a Count of 4; with a width of 875 that is (875
            // - 6 * 10) / 4 = 203.75, rounded to 204 px per bar.
            iBarWidth = (int)System.Math.Round((double)(pnlGraph.Width - (m_oPollData.Count + 2) * iBarMargin) / (double)m_oPollData.Count); //Width of the one bar
            iBarLeft = iBarMargin;
            var sLabel = "N/A";
            //<--CALCULATIONS

            //Add a not answered column to the panel
            oBar = new System.Windows.Forms.Panel();
            pnlGraphBG.Controls.Add(oBar);
            oBar.Parent = this.pnlGraphBG;
            oBar.Height = 0;
            oBar.Width = iBarWidth;
            oBar.Top = oBar.Parent.Height;
            // The "NA" bar is offset a further 5 px. The next bar starts after it plus the margin:
            // 15 + 204 + 10 = 229.
            oBar.Left = iBarLeft + 5;
            oBar.BackColor = Color.LightGray;
            oBar.BorderStyle = BorderStyle.FixedSingle;
            // The Tag "NA" matches the "NA" key in the answer tally and the "NA" percent caption;
            // ColumnDoubleClick refuses it as a correct answer.
            oBar.Tag = "NA";
            oBar.Text = "";
            iBarLeft = oBar.Left + oBar.Width + iBarMargin;

            //Add a label (percent caption) for the not answered column
            lblColumnPercent = new System.Windows.Forms.Label();
            pnlGraphBG.Controls.Add(lblColumnPercent);
            lblColumnPercent.AutoSize = true;
            lblColumnPercent.Text = "0%";
            lblColumnPercent.Font = new Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            lblColumnPercent.Parent = this.pnlGraphBG;
            lblColumnPercent.Top = oBar.Top - lblColumnPercent.Height;
            // The percent caption starts on the bottom edge, centred over the bar and shifted 2 px
            // left; UpdateAnswers then moves it up with the bar.
            lblColumnPercent.Left = (int)System.Math.Round(oBar.Left + (oBar.Width - lblColumnPercent.Width) / 2d - 2);
            lblColumnPercent.BackColor = Color.Transparent;
            lblColumnPercent.BorderStyle = BorderStyle.None;
            lblColumnPercent.Tag = "NA";

            //Add a label (choise label) for the not answered column
            lblItemCaption = new System.Windows.Forms.Label();
            pnlLabelBG.Controls.Add(lblItemCaption);
            lblItemCaption.AutoSize = true;
            lblItemCaption.Text = sLabel;
            lblItemCaption.Parent = this.pnlLabelBG;
            lblItemCaption.Top = lblItemCaption.Parent.Height - lblItemCaption.Height;
            lblItemCaption.Left = (int)System.Math.Round(oBar.Left + (oBar.Width - lblItemCaption.Width) / 2d);
            lblItemCaption.BackColor = Color.Transparent;
            lblItemCaption.ForeColor = Color.Black;
            lblItemCaption.BorderStyle = BorderStyle.None;
            ToolTip1.SetToolTip(lblItemCaption, LOCAL.Text("TUT_TTIP_NOTANSWERED", "Not answered"));

            // Walks the keys in SortedList order and skips "Q", so bars appear in sorted label
            // order, not in list order.
            int loopTo = m_oPollData.Count - 1;
            for (iIndex = 0; iIndex <= loopTo; iIndex++)
            {
                sLabel = Conversions.ToString(m_oPollData.GetKey(iIndex));
                if (!sLabel.Equals("Q"))
                {
                    //Ad column to the graph panel
                    oBar = new System.Windows.Forms.Panel();
                    pnlGraphBG.Controls.Add(oBar);
                    oBar.Parent = this.pnlGraphBG;
                    oBar.Height = 0;
                    oBar.Width = iBarWidth;
                    oBar.Top = oBar.Parent.Height;
                    oBar.Left = iBarLeft;
                    // The bar of the correct answer is green and the others are salmon;
                    // ColumnDoubleClick recolours them later.
                    if (m_sCorrectAnswer.Equals(sLabel))
                    {
                        oBar.BackColor = Color.LightGreen;
                    }
                    else
                    {
                        oBar.BackColor = Color.Salmon;
                    }

                    oBar.BorderStyle = BorderStyle.FixedSingle;
                    // The Tag is the choice label. UpdateAnswers, the tooltips and
                    // ColumnDoubleClick all find a choice's bar and captions through it.
                    oBar.Tag = sLabel;
                    oBar.Text = "";
                    iBarLeft = iBarLeft + oBar.Width + iBarMargin;
                    // Double-clicking a bar or its label under the chart picks the correct answer;
                    // percent captions have no such handler.
                    oBar.DoubleClick += ColumnDoubleClick;

                    //Add a label (percent caption) for the column
                    lblColumnPercent = new System.Windows.Forms.Label();
                    pnlGraphBG.Controls.Add(lblColumnPercent);
                    lblColumnPercent.AutoSize = true;
                    lblColumnPercent.Text = "0%";
                    lblColumnPercent.Font = new Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
                    lblColumnPercent.Parent = this.pnlGraphBG;
                    lblColumnPercent.Top = oBar.Top - lblColumnPercent.Height;
                    lblColumnPercent.Left = (int)System.Math.Round(oBar.Left + (oBar.Width - lblColumnPercent.Width) / 2d - 2);
                    lblColumnPercent.BackColor = Color.Transparent;
                    lblColumnPercent.BorderStyle = BorderStyle.None;
                    lblColumnPercent.Tag = sLabel;


                    //Add a label (choise label) for the column
                    lblItemCaption = new System.Windows.Forms.Label();
                    pnlLabelBG.Controls.Add(lblItemCaption);
                    lblItemCaption.AutoSize = true;
                    lblItemCaption.Parent = this.pnlLabelBG;
                    lblItemCaption.Text = sLabel;
                    lblItemCaption.Top = lblItemCaption.Parent.Height - lblItemCaption.Height;
                    lblItemCaption.Left = (int)System.Math.Round(oBar.Left + (oBar.Width - lblItemCaption.Width) / 2d);
                    lblItemCaption.BackColor = Color.Transparent;
                    lblItemCaption.ForeColor = Color.Black;
                    lblItemCaption.BorderStyle = BorderStyle.None;
                    lblItemCaption.Tag = sLabel;
                    if (m_oPollData.ContainsKey(sLabel))
                        ToolTip1.SetToolTip(lblItemCaption, LOCAL.Text("TUT_TTIP_CHOISE", "Choise:") + " " + Conversions.ToString(m_oPollData[sLabel]));
                    lblItemCaption.DoubleClick += ColumnDoubleClick;
                }
            }

            // close button focus
            btnClose.Focus();
        }
        else
        { //show poll input controls
            //GB text
            //-->SKIN
            gbInput.Text = LOCAL.Text("TUT_GB_CREATE", "Create and Send a poll query") + "   ";
            //<--SKIN

            //Clear panel
            pnlGraphBG.Controls.Clear();
            // Removes every bar and label added by the previous call with true, so the next chart
            // starts empty.
            pnlLabelBG.Controls.Clear();
            // Returns to three blank, unchecked choices. bClearItems skips the removal prompts for
            // choices that still hold text.
            UpdateChoiseList(3, true);

            m_sCorrectAnswer = "";
            m_iQuestionNr += 1;
            // Checks rb3 so the radio buttons match the three choices now in the list.
            rb3.Checked = true;
            txtQuestion.Text = LOCAL.Text("TUT_DEFAULT_QUESTION_INPUT", "Question number") + " " + Conversions.ToString(m_iQuestionNr);
            txtQuestion.Focus();
        }
        // UpdateAnswers and ChangeCultureDependentTexts read this flag to tell which mode the form
        // is in.
        pnlGraph.Visible = bShow;
    }

    /// <summary>
    /// Moves the form, switching to the UI thread first when called from another thread.
    /// </summary>
    public void SetLocation(Point pLocation)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new SetLocation_Delegate(this.SetLocation), new object[] { pLocation });
        }
        else
        {
            this.Location = pLocation;
        }
    }

    //######### SELF MADE EVENT HANDLERS ############################################################

    private void pnlItemInput_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            m_pMoveOffset.X = e.X;
            m_pMoveOffset.Y = e.Y;
            m_bMoving = true;
        }
    }

    private void pnlItemInput_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
    {
        Point pPoint = new Point();
        // For example, a press at (20, 5) inside the panel followed by a move to (30, 5) shifts
        // the panel 10 px to the right.
        pPoint.X = this.pnlItemInput.Left + e.X - this.m_pMoveOffset.X;
        pPoint.Y = pnlItemInput.Top + e.Y - this.m_pMoveOffset.Y;
        if (e.Button == System.Windows.Forms.MouseButtons.Left & m_bMoving == true)
        {
            this.pnlItemInput.Location = pPoint;
        }
    }

    private void pnlItemInput_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            m_bMoving = false;
        }
    }

    /// <summary>
    /// Opens the floating editor for the selected choice, preloaded with its current text.
    /// </summary>
    private void lstChoises_Click(object sender, EventArgs e)
    {
        if (lstChoises.SelectedItems.Count > 0)
        {
            // The count controls are disabled while a choice is open in the editor. ItemCheck, the
            // editor's Close button and Send enable them again.
            EnableChoiseCountControls(false);

            // Input panel label
            //-->SKIN
            lblItemLabel.Location = new System.Drawing.Point(10, 10);
            lblItemLabel.Text = LOCAL.Text("TUT_LBL_ENTER_TEXT", "Enter text for choice:") + "    " + lstChoises.SelectedItems[0].Text;

            // Input panel textbox
            this.txtItemInput.Location = new System.Drawing.Point(lblItemLabel.Left, lblItemLabel.Top + lblItemLabel.Height + 2);
            this.txtItemInput.Text = this.lstChoises.SelectedItems[0].SubItems[1].Text;
            this.txtItemInput.Visible = true;
            this.txtItemInput.BringToFront();
            this.txtItemInput.Focus();

            //Input panel
            this.pnlItemInput.BackColor = Constants.oFGColor;
            // Anchors the editor 35 px inside the list's left edge and 10 px above its bottom.
            this.pnlItemInput.Location = new System.Drawing.Point(this.lstChoises.Left + 35, this.lstChoises.Top + this.lstChoises.Height - this.pnlItemInput.Height - 10);
            this.pnlItemInput.Width = this.lstChoises.Width - 45;
            this.pnlItemInput.Visible = true;
            this.pnlItemInput.BringToFront();
            this.pnlItemInput.Focus();
            //<--SKIN

            //Input TextBox width based on panel size
            txtItemInput.Width = txtItemInput.Parent.Width - txtItemInput.Left - 10;
            txtItemInput.SelectionLength = txtItemInput.Text.Length;
            txtItemInput.Focus();

            // Realigned to the right end of the resized text box.
            this.btnInputClose.Location = new System.Drawing.Point(txtItemInput.Left + txtItemInput.Width - btnInputClose.Width, btnApplyNext.Top);
        }
    }


    /// <summary>
    /// Keeps the editor caption showing the selected label; Apply + Next is disabled while nothing
    /// is selected.
    /// </summary>
    private void lstChoises_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (lstChoises.SelectedItems.Count == 0)
        {
            lblItemLabel.Text = LOCAL.Text("TUT_LBL_ENTER_TEXT", "Enter text for choice:");
            btnApplyNext.Enabled = false;
        }
        else
        {
            lblItemLabel.Text = LOCAL.Text("TUT_LBL_ENTER_TEXT", "Enter text for choice:") + "    " + this.lstChoises.SelectedItems[0].Text;
            btnApplyNext.Enabled = true;
        }
    }



    private void lstChoises_SizeChanged(object sender, EventArgs e)
    {
        // The choice-text column takes the rest of the list width, minus 5 px. The graph panel
        // follows the list width, which ShowResultGraph uses to size the bars.
        lstChoises.Columns[1].Width = lstChoises.Width - lstChoises.Columns[0].Width - 5;
        this.pnlGraph.Width = lstChoises.Width;
    }



    /// <summary>
    /// Checking a choice hides the editor, re-enables the count controls and leaves only that
    /// choice ticked.
    /// </summary>
    private void lstChoises_ItemCheck(object sender, ItemCheckEventArgs e)
    {
        //-->SKIN
        pnlItemInput.Visible = false;
        //<--SKIN

        //-->DESCRIPTION
        EnableChoiseCountControls(true);

        //Only one correct answer
        foreach (ListViewItem oItem in lstChoises.Items)
        {
            // e.Index is the item whose state is changing; every other item is unchecked, so one
            // choice stays marked as the correct answer.
            if (oItem.Index != e.Index)
                oItem.Checked = false;
        }
        //<--DESCRIPTION
    }

    /// <summary>
    /// Writes the editor text into the selected choice and leaves the editor open.
    /// </summary>
    private void btnApply_ButtonMouseClick(object sender)
    {
        if (lstChoises.SelectedItems.Count > 0)
        {
            this.lstChoises.SelectedItems[0].SubItems[1].Text = this.txtItemInput.Text;
        }
    }
    /// <summary>
    /// Stores the text, then moves the selection to the next choice and wraps after the last one.
    /// With four choices, index 3 moves to index 0.
    /// </summary>
    private void btnApplyNext_ButtonMouseClick(object sender)
    {
        if (lstChoises.SelectedItems.Count > 0)
        {
            ListViewItem oItem = lstChoises.SelectedItems[0];

            //Apply
            oItem.SubItems[1].Text = txtItemInput.Text;

            //Select next
            if (oItem.Index == lstChoises.Items.Count - 1)
            {
                lstChoises.Items[0].Selected = true;
            }
            else
            {
                lstChoises.Items[oItem.Index + 1].Selected = true;
            }
            txtItemInput.Text = lstChoises.SelectedItems[0].SubItems[1].Text;
            this.txtItemInput.SelectionLength = txtItemInput.Text.Length;
            this.txtItemInput.Focus();
        }
    }

    /// <summary>
    /// In ButtonStateNormal a click only switches the button to ButtonStateClick. In any other
    /// state it ends the current poll: Send is re-enabled, Open and Save come back, the editor is
    /// reset, and PollQueryRemoved is raised.
    /// </summary>
    private void btnCreate_ButtonMouseClick(object sender)
    {
        if (btnCreate.ButtonState == CmdButton.CmdButton.ButtonStateType.ButtonStateNormal)
        {
            //User cancels the poll
            btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateClick;
            btnCreate.Focus();
        }
        else
        {
            //All done, Send-button is now active along Create-button
            btnSend.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
            btnSend.Enabled = true;
            btnCreate.Enabled = false;

            btnSave.Visible = true;
            btnLoad.Visible = true;

            btnSendCorrectAnswer.Visible = false;
            ShowResultGraph(false);
            if (PollQueryRemoved is not null)
                PollQueryRemoved();
        }
    }

    private void btnClose_ButtonMouseClick(object sender)
    {
        this.Close();
    }

    /// <summary>
    /// Sets the button back to ButtonStateNormal and starts charmap.exe from the system directory
    /// through the shell.
    /// </summary>
    private void btnCharMap_ButtonMouseClick(object sender)
    {
        this.btnCharMap.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
        System.Diagnostics.ProcessStartInfo info = new ProcessStartInfo();
        info.UseShellExecute = true;
        info.WorkingDirectory = System.Environment.CurrentDirectory;
        info.FileName = System.Environment.SystemDirectory + "\\" + "charmap.exe";
        Process.Start(info);
    }

    /// <summary>
    /// In ButtonStateNormal a click only switches the button to ButtonStateClick. In any other
    /// state it checks the question and the correct-answer tick, asking before it goes on without
    /// either. It then switches the form to result mode and raises PollQueryCreated.
    /// </summary>
    private void btnSend_ButtonMouseClick(object sender)
    {
        int iIndex;

        if (btnSend.ButtonState == CmdButton.CmdButton.ButtonStateType.ButtonStateNormal)
        {
            //User cancels the poll
            btnSend.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateClick;
            btnSend.Focus();
        }
        else
        {
            //User confirms sending
            //--->BUGFIXING
            if (this.txtQuestion.Text.Length == 0)
            {
                // Cancelling puts Create back in ButtonStateClick and Send in ButtonStateNormal,
                // and stops without sending.
                btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
                if (MessageBox.Show(LOCAL.Text("TUT_DLG_NOQUESTION", "Question is empty. Continue anyway?"), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, msgOptions) == DialogResult.Cancel)
                {
                    btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateClick;
                    btnSend.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
                    return;
                }
            }
            //<---BUGFIXING

            //--->BUGFIXING
            if (this.lstChoises.CheckedItems.Count == 0)
            {
                btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
                if (MessageBox.Show(LOCAL.Text("TUT_DLG_NOANSWER", "Correct answer is not set. Continue anyway?"), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, msgOptions) == DialogResult.Cancel)
                {
                    btnSend.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
                    btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateClick;
                    return;
                }
            }
            //<---BUGFIXING

            //-->SKIN
            pnlItemInput.Visible = false;
            //<--SKIN

            EnableChoiseCountControls(true);

            // Send stays disabled until Create new is pressed.
            this.btnSend.Enabled = false;

            btnCreate.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
            btnCreate.Enabled = true;

            //Show correct answer button and label
            btnSendCorrectAnswer.Visible = true;
            btnSendCorrectAnswer.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
            btnSendCorrectAnswer.Enabled = true;

            btnSave.Visible = false;
            btnLoad.Visible = false;

            // Rebuilt from scratch on each send, so choices from an earlier poll never remain.
            m_oPollData.Clear();
            //Gather data
            m_oPollData.Add("Q", this.txtQuestion.Text);
            for (iIndex = 0; iIndex <= lstChoises.Items.Count - 1; iIndex++)
            {
                // Add throws on a repeated key, so every choice label must be distinct and none
                // may be "Q".
                m_oPollData.Add(lstChoises.Items[iIndex].Text, lstChoises.Items[iIndex].SubItems[1].Text);
                //Set correct answer
                if (lstChoises.Items[iIndex].Checked)
                {
                    m_sCorrectAnswer = lstChoises.Items[iIndex].Text;
                }
            }
            //--->BUGFIXING
            if (this.lstChoises.CheckedItems.Count == 0)
            {
                m_sCorrectAnswer = "";
            }
            //<---BUGFIXING

            ShowResultGraph(true);

            // Raised after the chart exists, passing the live m_oPollData.
            if (PollQueryCreated is not null) PollQueryCreated(m_oPollData);
        }
    }

    /// <summary>
    /// Hides the editor without applying the text in its box.
    /// </summary>
    private void btnInputClose_ButtonMouseClick(object sender)
    {
        pnlItemInput.Visible = false;
        EnableChoiseCountControls(true);
    }

    /// <summary>
    /// Without a chosen answer it only explains how to pick one and sets the button back to normal.
    /// Otherwise it disables the button and raises CorrectAnswerSetToStudents with the label.
    /// </summary>
    private void btnSendCorrectAnswer_ButtonMouseClick(object sender)
    {
        if (m_sCorrectAnswer.Length == 0)
        {
            MessageBox.Show(LOCAL.Text("TUT_DLG_SET_INFO", "Correct answer is not set. Double-Click on the correct answer column or label to set the correct answer. "), Text, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, msgOptions);
            btnSendCorrectAnswer.ButtonState = CmdButton.CmdButton.ButtonStateType.ButtonStateNormal;
        }
        else
        {
            // Disabling the button also ends answer changes by double-click, because
            // ColumnDoubleClick checks whether it is enabled.
            this.btnSendCorrectAnswer.Enabled = false;

            if (CorrectAnswerSetToStudents is not null)
                CorrectAnswerSetToStudents(m_sCorrectAnswer);
        }
    }

    /// <summary>
    /// Replaces the question and choices with those from an XML file that uses the layout
    /// btnSave_ButtonMouseClick writes. Any structural mismatch shows the same error and leaves the
    /// form unchanged up to that point.
    /// </summary>
    private void btnLoad_ButtonMouseClick(object sender)
    {
        OpenFileDialog oFile = new OpenFileDialog();
        XmlReader readerSource;

        oFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        oFile.Title = LOCAL.Text("TUT_DLG_LOAD_FROM_FILE", "Load question from a file");
        oFile.AddExtension = true;
        oFile.DefaultExt = "SVQX";
        oFile.Filter = LOCAL.Text("TUT_DLG_SVQX_FILEINFO", "Pridelio Voting Question Xml") + " (*.SVQX)|*.SVQX";

        if (oFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            try
            {
                // A file that cannot be opened is reported with the same message as a malformed
                // one.
                readerSource = XmlReader.Create(oFile.FileName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception oErr = ex;
                MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Not a valid Pridelio Voting Question Xml file."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ProjectData.ClearProjectError();
                return;
            }

            try
            {
                //Check if file is valid stm question xml
                if (!readerSource.ReadToDescendant("VotingQuestion"))
                {
                    MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Not a valid Pridelio Voting Question Xml file."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    readerSource.Close();
                    return;
                }

                //Get Name element
                if (!readerSource.ReadToDescendant("Name"))
                {
                    MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Not a valid Pridelio Voting Question Xml file."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    readerSource.Close();
                    return;
                }
                // ReadString returns the element's text, CDATA included, and leaves the reader at
                // Name's end tag, from which ReadToNextSibling can reach Choises.
                txtQuestion.Text = readerSource.ReadString();

                //Get to Choises element
                if (!readerSource.ReadToNextSibling("Choises"))
                {
                    MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Not a valid Pridelio Voting Question Xml file."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    readerSource.Close();
                    return;
                }

                //Move to the first choise
                if (!readerSource.ReadToDescendant("Choise"))
                {
                    MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Not a valid Pridelio Voting Question Xml file."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    readerSource.Close();
                    return;
                }

                // The list is replaced only after the structure has been confirmed down to the
                // first Choise.
                lstChoises.Items.Clear();
                ListViewItem lstItem;
                do
                {
                    lstItem = new ListViewItem();
                    // Only an isCorrect value of "1" ticks the choice; a missing attribute
                    // compares as an empty string, so the choice stays unticked.
                    lstItem.Checked = Conversions.ToBoolean(Interaction.IIf(Operators.CompareString(readerSource.GetAttribute("isCorrect"), "1", false) == 0, true, false));
                    // Both attributes are read before ReadString, because ReadString moves the
                    // reader off the element's start tag.
                    lstItem.Text = readerSource.GetAttribute("Letter");
                    lstItem.SubItems.Add(readerSource.ReadString());

                    lstChoises.Items.Add(lstItem);
                } while (readerSource.ReadToNextSibling("Choise"));

                bDisableHandlers = true;
                // Value must lie within the spinner's range of 2..10; otherwise the setter throws
                // and the catch below reports the failure, with the loaded items already in the
                // list. nUpDown_ValueChanged is not blocked by bDisableHandlers, but it resizes
                // only while rb4 is checked, and then to the same count.
                nUpDown.Value = lstChoises.Items.Count;
                // Two or three choices select the fixed radio buttons; any other count selects rb4
                // and enables the spinner.
                switch (lstChoises.Items.Count)
                {
                    case 2:
                        nUpDown.Enabled = false;
                        rb2.Checked = true;
                        break;
                    case 3:
                        nUpDown.Enabled = false;
                        rb3.Checked = true;
                        break;
                    default:
                        nUpDown.Enabled = true;
                        rb4.Checked = true;
                        break;
                }
                bDisableHandlers = false;

                readerSource.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception oErr = ex;
                MessageBox.Show(LOCAL.Text("TUT_DLG_INVALID_SVQX", "Pridelio Voting Question Xml file open failed."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                readerSource.Close();

                ProjectData.ClearProjectError();
            }
        }
    }


    /// <summary>
    /// Writes the current question, the choices and the correct-answer tick as XML in the layout
    /// that btnLoad_ButtonMouseClick reads.
    /// </summary>
    private void btnSave_ButtonMouseClick(object sender)
    {
        SaveFileDialog oFile = new SaveFileDialog();
        XmlWriterSettings settings;
        XmlWriter writer;

        oFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        oFile.Title = LOCAL.Text("TUT_DLG_SAVE_TO_FILE", "Save question to a file");
        oFile.AddExtension = true;
        oFile.DefaultExt = "SVQX";
        oFile.Filter = LOCAL.Text("TUT_DLG_SVQX_FILEINFO", "Pridelio Voting Question Xml") + " (*.SVQX)|*.SVQX";
        // Suggested name: the question text plus a timestamp, with characters that are not allowed
        // in file names removed.
        oFile.FileName = RemoveInvalidFilenameCharacters(txtQuestion.Text + "_" + GetTimeStamp());

        if (oFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = System.Text.Encoding.UTF8;

            // XmlWriter.Create replaces a file that already exists at that path.
            writer = XmlWriter.Create(oFile.FileName, settings);
            writer.WriteStartElement("VotingQuestion");

            writer.WriteStartElement("Name");
            // CDATA keeps markup characters in the question as typed; WriteCData throws
            // ArgumentException if the text contains "]]>".
            writer.WriteCData(txtQuestion.Text);
            writer.WriteEndElement();

            writer.WriteStartElement("Choises");
            foreach (ListViewItem item in lstChoises.Items)
            {
                writer.WriteStartElement("Choise");
                writer.WriteAttributeString("Letter", item.Text);
                if (item.Checked)
                {
                    // The attribute is written only for the ticked choice, and loading treats a
                    // missing attribute as not correct.
                    writer.WriteAttributeString("isCorrect", "1");
                }
                writer.WriteCData(item.SubItems[1].Text);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.Flush();
            writer.Close();

            // The confirmation appears only if the file is present after the writer has closed.
            if (File.Exists(oFile.FileName))
            {
                MessageBox.Show(LOCAL.Text("TUT_DLG_QUESTIONSAVED", "Question saved."), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>
    /// Applies a new choice count when a radio button changes, but only after Load and outside file
    /// loading. Events from the button stored in m_rbPrevious, and the events caused while
    /// restoring it, are ignored.
    /// </summary>
    private void rb_CheckedChanged(object sender, EventArgs e)
    {
        if (m_bFormLoaded && !bDisableHandlers)
        {
            RadioButton oThis = (RadioButton)sender;
            if (sender != m_rbPrevious && !m_bRestoringChoise)
            {
                int iItems = Convert.ToInt32(oThis.Tag, CultureInfo.InvariantCulture);
                // rb2 and rb3 fix the count at 2 or 3. If the user cancels a removal, the previous
                // button is re-checked, so the radio buttons keep matching the list.
                if (iItems <= 3)
                {
                    if (UpdateChoiseList(iItems))
                    {
                        nUpDown.Enabled = false;
                    }
                    else
                    {
                        m_bRestoringChoise = true;
                        m_rbPrevious.Checked = true;
                        m_bRestoringChoise = false;
                    }
                }
                else
                {
                    // rb4 takes its count from the spinner, and the result of the resize is not
                    // checked.
                    nUpDown.Enabled = true;
                    UpdateChoiseList(Convert.ToInt32(nUpDown.Value));
                }
                m_rbPrevious = oThis;
            }
        }
    }

    /// <summary>
    /// The spinner drives the list size only while rb4 is checked.
    /// </summary>
    private void nUpDown_ValueChanged(object sender, EventArgs e)
    {
        if (m_bFormLoaded)
        {
            if (rb4.Checked == true)
            {
                UpdateChoiseList(Convert.ToInt32(nUpDown.Value));
            }
        }
    }

    /// <summary>
    /// Runs once, because the tick disables the timer. It fills the list with three choices,
    /// focuses the question box and raises ViewCreated.
    /// </summary>
    private void tmrUpdate_Tick(object sender, EventArgs e)
    {
        tmrUpdate.Enabled = false;
        UpdateChoiseList(3);
        txtQuestion.Focus();
        msgOptions = 0;

        if (ViewCreated is not null)
            ViewCreated();
    }

    /// <summary>
    /// Enter applies the text and moves to the next choice; Escape closes the editor.
    /// </summary>
    private void txtItemInput_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Return:
                //Apply and go to next item
                btnApplyNext_ButtonMouseClick(btnApplyNext);
                break;
            case Keys.Escape:
                btnInputClose_ButtonMouseClick(btnInputClose);
                break;
        }
    }

    /// <summary>
    /// Lets the tutor change the correct answer after sending, by double-clicking a bar or its
    /// label, as long as the correct answer has not yet been sent.
    /// </summary>
    private void ColumnDoubleClick(object sender, EventArgs e)
    {
        //--->BUGFIXING
        //Set correct answer column even if "Send correct answer" was not pressed
        if (this.btnSendCorrectAnswer.Enabled)
        {
            Control oControl = new Control();
            oControl = (Control)sender;
            // The "NA" bar, the current answer and a cancelled confirmation all leave everything
            // unchanged.
            if (oControl.Tag != null && !"NA".Equals(Conversions.ToString(oControl.Tag)) && !m_sCorrectAnswer.Equals(Conversions.ToString(oControl.Tag)) && MessageBox.Show(LOCAL.Text("TUT_DLG_SET_CA_Q", "Set correct answer to the choise:") + " " + Conversions.ToString(oControl.Tag), this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, this.msgOptions) != DialogResult.Cancel)
            {
                pnlColumn = new System.Windows.Forms.Panel();

                System.Windows.Forms.Control oColumn = new Control();
                //Clear all correct answer labels
                IEnumerator enumColumnsCol = this.pnlGraphBG.Controls.GetEnumerator();
                try
                {
                    while (enumColumnsCol.MoveNext())
                    {
                        oColumn = (Control)enumColumnsCol.Current;
                        // Resets every choice bar to salmon first, leaving the grey "NA" bar
                        // alone, so only the new answer ends up green.
                        if (ReferenceEquals(oColumn.GetType(), pnlColumn.GetType()) && !"NA".Equals(oColumn.Tag))
                        {
                            //Column color
                            oColumn.BackColor = Color.Salmon;
                        }
                        oColumn.Refresh();
                    }
                }
                finally
                {
                    if (enumColumnsCol is IDisposable)
                    {
                        (enumColumnsCol as IDisposable).Dispose();
                    }
                }
                // A bar that was double-clicked is recoloured directly. For a label, the bar with
                // the same Tag is looked up in pnlGraphBG.
                if (ReferenceEquals(sender.GetType(), pnlColumn.GetType()))
                {
                    oControl.BackColor = Color.LightGreen;
                    m_sCorrectAnswer = Conversions.ToString(oControl.Tag);
                }
                else
                {
                    IEnumerator enumLabelCol = pnlGraphBG.Controls.GetEnumerator();
                    try
                    {
                        while (enumLabelCol.MoveNext())
                        {
                            oColumn = (Control)enumLabelCol.Current;
                            if (!(oColumn.Tag == null))
                            {
                                // Matches on the Tag string; percent captions share the Tag, so
                                // the Panel type check picks out the bar.
                                if (Conversions.ToString(oColumn.Tag).Equals(Conversions.ToString(oControl.Tag)))
                                {
                                    if (ReferenceEquals(oColumn.GetType(), pnlColumn.GetType()))
                                    {
                                        oColumn.BackColor = Color.LightGreen;
                                        oColumn.Refresh();
                                        m_sCorrectAnswer = Conversions.ToString(oControl.Tag);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (enumLabelCol is IDisposable)
                        {
                            (enumLabelCol as IDisposable).Dispose();
                        }
                    }
                }
                Trace.WriteLine("PollQuery: Correct answer set to -> " + m_sCorrectAnswer);
            }
        }
    }


    /// <summary>
    /// Current date and time with the culture's date and time separators replaced by '-' and spaces
    /// by '_'. For example, the pattern d/M/yyyy H:mm:ss becomes d-M-yyyy_H-mm-ss.
    /// </summary>
    private string GetTimeStamp()
    {
        return DateAndTime.Now.ToString().Replace(CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, "-").Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, "-").Replace(" ", "_");
    }

    /// <summary>
    /// Removes every character that .NET lists as invalid in file names or paths. For example, on
    /// Windows "Why?/How" becomes "WhyHow".
    /// </summary>
    private string RemoveInvalidFilenameCharacters(string filename)
    {
        var invalidFileNameChars = Path.GetInvalidFileNameChars();
        var invalidFileChars = Path.GetInvalidPathChars();
        foreach (char chrInvalid in invalidFileNameChars)
        {
            filename = filename.Replace(Conversions.ToString(chrInvalid), "");
        }
        foreach (char chrInvalid in invalidFileChars)
        {
            filename = filename.Replace(Conversions.ToString(chrInvalid), "");
        }
        return filename;
    }
}

/*
 * Shows the participant's side of a TEM oral test step as a fixed dialog whose content depends on
 * the test state found in the injected message. In the user-information state it collects name,
 * ID, institution, gender and attendance, re-validates them on every edit and closes with OK. In
 * the other states it shows a status panel and uses a one-second timer to count reading, preparing
 * or recording time down. The caller sets Message before the form loads, and may later put a new
 * state in the message data and call UpdateTestState; a recording phase closes the form with OK
 * once its time runs out. Beep builds a sine tone in memory and plays it synchronously.
 */
namespace StudentApplication
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Media;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using GUICommon;
    using StudentLocalization;

    public class frmTEMStudentView : Form
    {
        /// <summary>
        /// Read from the message's "TestState" entry in Load and again in UpdateTestState; it
        /// selects the branch taken by btnOK_Click, LoadLocalizationTexts and every timer tick.
        /// </summary>
        private GUICommon.TEMActivity.TestState m_CurrentState;
          /// <summary>
          /// Set only through the Message property; Load and UpdateTestState read typed values from
          /// its Data by key, so it must be assigned before the form is shown.
          /// </summary>
          private GUICustomMessage.Message m_Message;
        /// <summary>
        /// Turns true only at the very end of Load, after the message has been read and all texts
        /// filled.
        /// </summary>
        private bool m_bFormLoaded;
        private IContainer components;
        internal Button btnOK;
        private GroupBox gbAttendance;
        private GroupBox gbGender;
         internal Label lblInstNameCaption;
        internal Label lblInfoText;
        private Label lblStateInfo;
        internal Label lblStatus;
        internal Label lblStudIDCaption;
        internal Label lblStudNameCaption;
        internal Label lblTitle;
        private Label lblUserRole;
        private Localization m_Localization = new Localization();
        private const string regExp_IllegalChars = @"\D{1,}";
        /// <summary>
        /// Filled in Load with the pattern \d{14}; the match is not anchored, so it is the
        /// 14-character MaxLength on the ID box that makes it mean exactly fourteen digits.
        /// </summary>
        private string regExp_MatchExamID = "";
        /// <summary>
        /// Background that flags a required field still empty or incomplete; it is set in Load
        /// before any input handler is attached.
        /// </summary>
        private Color m_NoInputColor;
        /// <summary>
        /// Elapsed-second counters, one per phase, starting at 0 and raised once per tmrAction
        /// tick; none is ever reset, so each phase is counted down only once per form instance.
        /// </summary>
        private int m_iRetellRecordTime;
        /// <summary>
        /// Phase lengths in seconds, read from the message in Load; a total that Load never read
        /// stays 0, and its recording phase then closes the form on the first tick, because 1 &gt;
        /// 0.
        /// </summary>
        private int m_iRetellRecordTimeTotal;
        private int m_iImpromptuRecordTime;
        private int m_iImpromptuReadTime;
        private int m_iImpromptuRecordTimeTotal;
        private int m_iImpromptuReadTimeTotal;
        private int m_iDialogRecordTime;
        private int m_iDialogReadTime;
        private int m_iDialogRecordTimeTotal;
        private int m_iDialogReadTimeTotal;
        private int m_iCommentPrepareTime;
        private int m_iCommentRecordTime;
        private int m_iCommentPrepareTimeTotal;
        private int m_iCommentRecordTimeTotal;
         private GUICommon.TEMActivity.ActivityType m_TEMType;
        internal Panel pnlBottom;
        internal Panel pnlStudentInfo;
        private Panel pnlStateInfo;
        internal Panel pnlTop;
        private RadioButton rbAttendanceFalse;
        private RadioButton rbAttendanceTrue;
        private RadioButton rbGenderFemale;
        private RadioButton rbGenderMale;
       internal TextBox txtInstName;
        internal TextBox txtStudID;
        internal TextBox txtStudName;
         internal ToolTip ttip;
        internal System.Windows.Forms.Timer tmrAction;
        internal System.Windows.Forms.Timer tmrStatus;

        public frmTEMStudentView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only the user-information state ends the dialog here; in every other state a click is
        /// ignored, and Load hides the button in most of them, though not in Comment_Preparing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.m_CurrentState == GUICommon.TEMActivity.TestState.State_Entering_UserInfo)
            {
                this.DialogResult = DialogResult.OK;
                base.Close();
            }
        }

        /// <summary>
        /// Colors, handlers and the ID pattern come first; then the activity type and state are
        /// taken from the message, and one branch picks the visible panel, the totals to store and
        /// whether the timer starts. Texts load last so they match the chosen state.
        /// </summary>
        private void frmTEMStudentView_Load(object sender, EventArgs e)
        {
            base.BackColor = Color.FromArgb(0xe5, 240, 250);
            this.pnlBottom.BackColor = Color.FromArgb(0xca, 0xe0, 0xf4);
            this.pnlTop.BackColor = this.pnlBottom.BackColor;
            this.m_NoInputColor = Color.FromArgb(0xff, 0xd9, 0xde);
            // Handlers are attached here rather than in InitializeComponent, so none of them can
            // fire before the form has loaded.
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.tmrAction.Tick += new EventHandler(this.tmrAction_Tick);
            this.regExp_MatchExamID = String.Concat(new object[] { @"\d{", 14, "}" });
            this.lblStateInfo.Text = "";
            // These casts need the message to already hold ActivityType and TestState values of
            // the matching enum types.
            this.m_TEMType = (GUICommon.TEMActivity.ActivityType)this.m_Message.Data["ActivityType"];
            this.m_CurrentState = (GUICommon.TEMActivity.TestState)this.m_Message.Data["TestState"];
            switch (this.m_CurrentState)
            {
                // Fields start empty and flagged, and the change handlers are attached only in
                // this state, so validation never runs in the timed states; OK starts disabled,
                // and the timer runs only to focus the name box one second later.
                case GUICommon.TEMActivity.TestState.State_Entering_UserInfo:
                    this.txtStudName.Text = "";
                    this.txtStudName.BackColor = this.m_NoInputColor;
                    this.txtStudName.TextChanged += new EventHandler(this.Input_TextChanged);
                    this.txtStudID.Text = "";
                    this.txtStudID.TextChanged += new EventHandler(this.txtStudID_TextChanged);
                    this.txtStudID.MaxLength = 14;
                    this.txtStudID.BackColor = this.m_NoInputColor;
                    this.txtInstName.Text = "";
                    this.txtInstName.BackColor = this.m_NoInputColor;
                    this.txtInstName.TextChanged += new EventHandler(this.Input_TextChanged);
                    this.rbGenderFemale.CheckedChanged += new EventHandler(this.Input_TextChanged);
                    this.rbGenderFemale.BackColor = this.m_NoInputColor;
                    this.rbGenderMale.CheckedChanged += new EventHandler(this.Input_TextChanged);
                    this.rbGenderMale.BackColor = this.m_NoInputColor;
                    this.pnlStudentInfo.Visible = true;
                    this.btnOK.Enabled = false;
                    this.tmrAction.Enabled = true;
                    break;

                // Only the retell recording length is stored; the timer stays off until
                // UpdateTestState reports Retell_Recording, and meanwhile the label shows the
                // listening text.
                case GUICommon.TEMActivity.TestState.Retell_Listening_TestFile:
                    this.m_iRetellRecordTimeTotal = (int)this.m_Message.Data["RetellRecordTime"];
                    this.pnlStudentInfo.Visible = false;
                    this.pnlStateInfo.Visible = true;
                    this.btnOK.Visible = false;
                    break;

                // Both impromptu lengths are read now so the later recording phase knows its
                // total; the timer starts the reading countdown at once.
                case GUICommon.TEMActivity.TestState.Impromptu_Reading_Start:
                    this.m_iImpromptuReadTimeTotal = (int)this.m_Message.Data["ImpromptuReadTime"];
                    this.m_iImpromptuRecordTimeTotal = (int)this.m_Message.Data["ImpromptuRecordTime"];
                    this.pnlStudentInfo.Visible = false;
                    this.pnlStateInfo.Visible = true;
                    this.btnOK.Visible = false;
                    this.tmrAction.Enabled = true;
                    break;

                // The role from the message is shown above the status line, and the status is
                // left-aligned only in this state.
                case GUICommon.TEMActivity.TestState.Dialog_Reading_Start:
                    {
                        this.m_iDialogReadTimeTotal = (int)this.m_Message.Data["DialogReadTime"];
                        this.m_iDialogRecordTimeTotal = (int)this.m_Message.Data["DialogRecordTime"];
                        string str = (string)this.m_Message.Data["UserRole"];
                        this.lblUserRole.Text = this.m_Localization.GetString("TEM_ROLE", "Role:") + "  " + str;
                        this.lblUserRole.Visible = true;
                        this.pnlStudentInfo.Visible = false;
                        this.pnlStateInfo.Visible = true;
                        this.btnOK.Visible = false;
                        this.lblStateInfo.TextAlign = ContentAlignment.MiddleLeft;
                        this.tmrAction.Enabled = true;
                        break;
                    }
                // Both translation states share one layout and start no timer; their status text
                // comes from LoadLocalizationTexts and later from UpdateTestState.
                case GUICommon.TEMActivity.TestState.EC_Translation_PlayFile:
                case GUICommon.TEMActivity.TestState.CE_Translation_PlayFile:
                    this.pnlStudentInfo.Visible = false;
                    this.pnlStateInfo.Visible = true;
                    this.btnOK.Visible = false;
                    break;

                // The student panel stays hidden from its designer default and the OK button stays
                // visible; the status is blue until UpdateTestState enters recording and turns it
                // red.
                case GUICommon.TEMActivity.TestState.Comment_Preparing:
                    this.m_iCommentPrepareTimeTotal = (int)this.m_Message.Data["CommentPrepareTime"];
                    this.m_iCommentRecordTimeTotal = (int)this.m_Message.Data["CommentRecordTime"];
                    this.lblStateInfo.ForeColor = Color.RoyalBlue;
                    this.pnlStateInfo.Visible = true;
                    this.tmrAction.Enabled = true;
                    break;
            }
            this.lblStatus.Text = "";
            this.LoadLocalizationTexts();
            this.BringToFront();
            this.m_bFormLoaded = true;
        }

        /// <summary>
        /// Builds an in-memory sound image, a header then 16-bit samples at 44100 per second, and
        /// plays it, blocking the caller until it ends. Amplitude is in thousandths of full scale,
        /// Frequency in hertz, Duration in milliseconds. For Beep(100, 600, 600) the peak is 100 *
        /// 32768 / 1000 - 1 = 3275.8, the phase step is 2π * 600 / 44100, and 44100 * 600 / 1000 =
        /// 26460 steps give 105840 data bytes.
        /// </summary>
        public static void Beep(int Amplitude, int Frequency, int Duration)
        {
            // Amplitude 1000 gives 32768 - 1 = 32767, the largest short; larger amplitudes push
            // samples past the 16-bit range before the cast.
            double peak = ((double)Amplitude) * 32768.0;
            peak /= 1000.0;
            peak -= 1.0;
            double phaseStep = 6.2831853071795862 * Frequency;
            phaseStep /= 44100.0;
            // The product is taken in int before dividing by 1000, so it stays exact only while
            // 44100 * Duration fits in an int, up to about 48.7 seconds.
            int sampleCount = 0xac44 * Duration / 0x3e8;
            Console.WriteLine(sampleCount);
            int dataLength = sampleCount * 4;
            // Each entry is written in this order as a 4-byte integer. Only the two entries built
            // from dataLength depend on the tone length.
            int[] header = new int[] { 
                0x46464952, 0x24 + dataLength, 0x45564157, 0x20746d66, 0x10, 0x20001, 0xac44, 0x2b110, 0x100004, 0x61746164, 
                dataLength
             };
            using (MemoryStream stream = new MemoryStream(0x24 + dataLength))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // BinaryWriter writes each int as four little-endian bytes, so the eleven
                    // entries form a 44-byte header ahead of the samples.
                    int i = 0;
                    while (i <= header.Length - 1)
                    {
                        writer.Write(header[i]);
                        i++;
                    }
                    int sampleIndex = 0;
                    // The same value is written twice per step, which makes every step 4 bytes
                    // wide and matches dataLength = sampleCount * 4.
                    while (sampleIndex <= sampleCount - 1)
                    {
                        // Step n holds peak * sin(n * phaseStep), rounded; with the example step
                        // the wave repeats every 44100 / 600 = 73.5 steps.
                        short sample = (short)Math.Round(peak * Math.Sin(phaseStep * sampleIndex));
                        writer.Write(sample);
                        writer.Write(sample);
                        sampleIndex++;
                    }
                    writer.Flush();
                    // Writing leaves the position after the last sample; rewinding lets
                    // SoundPlayer read the image from its header.
                    stream.Seek(0L, SeekOrigin.Begin);
                    using (SoundPlayer player = new SoundPlayer(stream))
                    {
                        // PlaySync returns only after the whole tone has played, and the player is
                        // disposed before the writer and stream.
                        player.PlaySync();
                    }
                }
            }
        }

        /// <summary>
        /// Formats seconds as minutes and zero-padded seconds, so 75 gives "1:15" and 5 gives
        /// "0:05"; only the Minutes component is used, so 3700 seconds shows "1:40" and the hour is
        /// dropped.
        /// </summary>
        private string GetTimeLeftString(int iSeconds)
        {
            TimeSpan span = TimeSpan.FromSeconds((double)iSeconds);
            return (span.Minutes.ToString() + ":" + span.Seconds.ToString().PadLeft(2, Convert.ToChar("0")));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. Both the student panel and the state panel start hidden so Load
        /// can reveal one, the "attendance true" button starts checked, and tmrAction ticks every
        /// 1000 ms, which makes every counter in tmrAction_Tick count seconds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ttip = new ToolTip(this.components);
            this.pnlTop = new Panel();
            this.pnlStudentInfo = new Panel();
            this.gbAttendance = new GroupBox();
            this.rbAttendanceFalse = new RadioButton();
            this.rbAttendanceTrue = new RadioButton();
            this.gbGender = new GroupBox();
            this.rbGenderFemale = new RadioButton();
            this.rbGenderMale = new RadioButton();
            this.txtStudName = new TextBox();
            this.lblStudNameCaption = new Label();
            this.lblStatus = new Label();
            this.btnOK = new Button();
            this.pnlBottom = new Panel();
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.pnlStateInfo = new Panel();
            this.lblUserRole = new Label();
            this.lblStateInfo = new Label();
            this.tmrAction = new System.Windows.Forms.Timer(this.components);
            this.lblTitle = new Label();
            this.lblInfoText = new Label();
            this.txtStudID = new TextBox();
            this.txtInstName = new TextBox();
            this.lblStudIDCaption = new Label();
            this.lblInstNameCaption = new Label();
            this.pnlTop.SuspendLayout();
            this.pnlStudentInfo.SuspendLayout();
            this.gbAttendance.SuspendLayout();
            this.gbGender.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlStateInfo.SuspendLayout();
            this.SuspendLayout();
            this.pnlTop.Controls.Add(this.lblInfoText);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(0x20e, 0x5c);
            this.pnlTop.TabIndex = 0x10;
            this.lblInfoText.Location = new Point(0x25, 0x28);
            this.lblInfoText.Name = "lblInfoText";
            this.lblInfoText.Size = new Size(0x1d9, 0x32);
            this.lblInfoText.TabIndex = 13;
            this.lblInfoText.Text = "lblInfoText";
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.Location = new Point(0x15, 0x13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0x2d, 13);
            this.lblTitle.TabIndex = 12;
            this.lblTitle.Text = "lblTitle";
            this.pnlStudentInfo.Controls.Add(this.gbAttendance);
            this.pnlStudentInfo.Controls.Add(this.gbGender);
            this.pnlStudentInfo.Controls.Add(this.txtStudName);
            this.pnlStudentInfo.Controls.Add(this.lblStudNameCaption);
            this.pnlStudentInfo.Controls.Add(this.txtStudID);
            this.pnlStudentInfo.Controls.Add(this.txtInstName);
            this.pnlStudentInfo.Controls.Add(this.lblStudIDCaption);
            this.pnlStudentInfo.Controls.Add(this.lblInstNameCaption);
            this.pnlStudentInfo.Location = new Point(0x17, 0x62);
            this.pnlStudentInfo.Name = "pnlStudentInfo";
            this.pnlStudentInfo.Size = new Size(0x1e7, 0x15d);
            this.pnlStudentInfo.TabIndex = 0x11;
            this.pnlStudentInfo.Visible = false;
            this.gbAttendance.BackColor = Color.White;
            this.gbAttendance.Controls.Add(this.rbAttendanceFalse);
            this.gbAttendance.Controls.Add(this.rbAttendanceTrue);
            this.gbAttendance.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbAttendance.Location = new Point(0x11, 0xf8);
            this.gbAttendance.Name = "gbAttendance";
            this.gbAttendance.Size = new Size(0x1bb, 0x48);
            this.gbAttendance.TabIndex = 7;
            this.gbAttendance.TabStop = false;
            this.gbAttendance.Text = "gbAttendance";
            this.rbAttendanceFalse.AutoSize = true;
            this.rbAttendanceFalse.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.rbAttendanceFalse.Location = new Point(10, 0x29);
            this.rbAttendanceFalse.Name = "rbAttendanceFalse";
            this.rbAttendanceFalse.Size = new Size(0x72, 0x11);
            this.rbAttendanceFalse.TabIndex = 7;
            this.rbAttendanceFalse.Text = "rbAttendanceFalse";
            this.rbAttendanceFalse.UseVisualStyleBackColor = true;
            this.rbAttendanceTrue.AutoSize = true;
            this.rbAttendanceTrue.Checked = true;
            this.rbAttendanceTrue.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.rbAttendanceTrue.Location = new Point(11, 0x12);
            this.rbAttendanceTrue.Name = "rbAttendanceTrue";
            this.rbAttendanceTrue.Size = new Size(0x6f, 0x11);
            this.rbAttendanceTrue.TabIndex = 6;
            this.rbAttendanceTrue.TabStop = true;
            this.rbAttendanceTrue.Text = "rbAttendanceTrue";
            this.rbAttendanceTrue.UseVisualStyleBackColor = true;
            this.gbGender.BackColor = Color.White;
            this.gbGender.Controls.Add(this.rbGenderFemale);
            this.gbGender.Controls.Add(this.rbGenderMale);
            this.gbGender.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.gbGender.Location = new Point(0x10, 0xa1);
            this.gbGender.Name = "gbGender";
            this.gbGender.Size = new Size(0x1bb, 0x48);
            this.gbGender.TabIndex = 6;
            this.gbGender.TabStop = false;
            this.gbGender.Text = "gbGender";
            this.rbGenderFemale.AutoSize = true;
            this.rbGenderFemale.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.rbGenderFemale.Location = new Point(10, 0x29);
            this.rbGenderFemale.Name = "rbGenderFemale";
            this.rbGenderFemale.Size = new Size(0x67, 0x11);
            this.rbGenderFemale.TabIndex = 5;
            this.rbGenderFemale.TabStop = true;
            this.rbGenderFemale.Text = "rbGenderFemale";
            this.rbGenderFemale.UseVisualStyleBackColor = true;
            this.rbGenderMale.AutoSize = true;
            this.rbGenderMale.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.rbGenderMale.Location = new Point(11, 0x12);
            this.rbGenderMale.Name = "rbGenderMale";
            this.rbGenderMale.Size = new Size(0x5c, 0x11);
            this.rbGenderMale.TabIndex = 4;
            this.rbGenderMale.TabStop = true;
            this.rbGenderMale.Text = "rbGenderMale";
            this.rbGenderMale.UseVisualStyleBackColor = true;
            this.txtStudName.BackColor = Color.LightPink;
            this.txtStudName.Location = new Point(0x11, 0x21);
            this.txtStudName.Name = "txtStudName";
            this.txtStudName.Size = new Size(0x1ba, 20);
            this.txtStudName.TabIndex = 1;
            this.txtStudName.Text = "txtStudName";
            this.lblStudNameCaption.AutoSize = true;
            this.lblStudNameCaption.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblStudNameCaption.Location = new Point(14, 0x11);
            this.lblStudNameCaption.Name = "lblStudNameCaption";
            this.lblStudNameCaption.Size = new Size(0x79, 13);
            this.lblStudNameCaption.TabIndex = 5;
            this.lblStudNameCaption.Text = "lblStudNameCaption";
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblStatus.Location = new Point(12, 0x11);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(0x38, 13);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "lblStatus";
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.BackColor = SystemColors.ButtonFace;
            this.btnOK.Location = new Point(0x1a7, 11);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 0x18);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.pnlBottom.Controls.Add(this.lblStatus);
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 0x1d8);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(0x20e, 0x2d);
            this.pnlBottom.TabIndex = 15;
            this.tmrStatus.Interval = 0xbb8;
            this.pnlStateInfo.Controls.Add(this.lblUserRole);
            this.pnlStateInfo.Controls.Add(this.lblStateInfo);
            this.pnlStateInfo.Location = new Point(20, 0x8f);
            this.pnlStateInfo.Name = "pnlStateInfo";
            this.pnlStateInfo.Size = new Size(0x1ed, 0x105);
            this.pnlStateInfo.TabIndex = 0x12;
            this.pnlStateInfo.Visible = false;
            this.lblUserRole.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblUserRole.ForeColor = Color.RoyalBlue;
            this.lblUserRole.Location = new Point(15, 11);
            this.lblUserRole.Name = "lblUserRole";
            this.lblUserRole.Size = new Size(0x1ca, 0x26);
            this.lblUserRole.TabIndex = 1;
            this.lblUserRole.Text = "lblUserRole";
            this.lblUserRole.TextAlign = ContentAlignment.MiddleLeft;
            this.lblUserRole.Visible = false;
            this.lblStateInfo.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblStateInfo.ForeColor = Color.RoyalBlue;
            this.lblStateInfo.Location = new Point(15, 0x38);
            this.lblStateInfo.Name = "lblStateInfo";
            this.lblStateInfo.Size = new Size(0x1ca, 120);
            this.lblStateInfo.TabIndex = 0;
            this.lblStateInfo.Text = "lblStateInfo";
            this.lblStateInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.tmrAction.Interval = 0x3e8;
            this.txtStudID.BackColor = Color.LightPink;
            this.txtStudID.Location = new Point(0x10, 0x52);
            this.txtStudID.Name = "txtStudID";
            this.txtStudID.Size = new Size(0x1ba, 20);
            this.txtStudID.TabIndex = 2;
            this.txtStudID.Text = "txtStudID";
            this.txtInstName.BackColor = Color.LightPink;
            this.txtInstName.Location = new Point(0x10, 0x83);
            this.txtInstName.Name = "txtInstName";
            this.txtInstName.Size = new Size(0x1ba, 20);
            this.txtInstName.TabIndex = 3;
            this.txtInstName.Text = "txtInstName";
            this.lblStudIDCaption.AutoSize = true;
            this.lblStudIDCaption.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblStudIDCaption.Location = new Point(13, 0x42);
            this.lblStudIDCaption.Name = "lblStudIDCaption";
            this.lblStudIDCaption.Size = new Size(0x66, 13);
            this.lblStudIDCaption.TabIndex = 3;
            this.lblStudIDCaption.Text = "lblStudIDCaption";
            this.lblInstNameCaption.AutoSize = true;
            this.lblInstNameCaption.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblInstNameCaption.Location = new Point(13, 0x73);
            this.lblInstNameCaption.Name = "lblInstNameCaption";
            this.lblInstNameCaption.Size = new Size(0x74, 13);
            this.lblInstNameCaption.TabIndex = 1;
            this.lblInstNameCaption.Text = "lblInstNameCaption";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(0x20e, 0x205);
            base.ControlBox = false;
            base.Controls.Add(this.pnlStateInfo);
            base.Controls.Add(this.pnlTop);
            base.Controls.Add(this.pnlStudentInfo);
            base.Controls.Add(this.pnlBottom);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmTEMStudentView";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "frmTEMStudentView";
            base.Load += new EventHandler(this.frmTEMStudentView_Load);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlStudentInfo.ResumeLayout(false);
            this.pnlStudentInfo.PerformLayout();
            this.gbAttendance.ResumeLayout(false);
            this.gbAttendance.PerformLayout();
            this.gbGender.ResumeLayout(false);
            this.gbGender.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlStateInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true only when the ID holds fourteen digits, the institution and name are
        /// non-blank after trimming, and a gender is chosen. It also recolors the name and
        /// institution boxes; the ID box is colored by its own handler.
        /// </summary>
        private bool IsInputsOK()
        {
            bool flag = true;
            // Because the match is unanchored, the 14-character box limit does the length work:
            // "12345678901234" passes and "1234567890123a" fails.
            if (!Regex.IsMatch(this.txtStudID.Text, this.regExp_MatchExamID))
            {
                flag = false;
            }
            if (this.txtInstName.Text.Trim().Length == 0)
            {
                this.txtInstName.BackColor = this.m_NoInputColor;
                flag = false;
            }
            else
            {
                this.txtInstName.BackColor = SystemColors.Window;
            }
            if (this.txtStudName.Text.Trim().Length == 0)
            {
                this.txtStudName.BackColor = this.m_NoInputColor;
                flag = false;
            }
            else
            {
                this.txtStudName.BackColor = SystemColors.Window;
            }
            // Returning early leaves both gender buttons in the flag color until one is picked;
            // attendance is not checked at all, since one of its buttons starts selected.
            if (!this.rbGenderFemale.Checked && !this.rbGenderMale.Checked)
            {
                flag = false;
                return flag;
            }
            this.rbGenderFemale.BackColor = SystemColors.Window;
            this.rbGenderMale.BackColor = SystemColors.Window;
            return flag;
        }

        /// <summary>
        /// Shared by the name and institution boxes and both gender buttons; each edit or selection
        /// change re-evaluates all inputs and sets the OK button to match.
        /// </summary>
        private void Input_TextChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.IsInputsOK();
        }

        /// <summary>
        /// Sets the window title from the activity type, where any type other than TEM_4 gets the
        /// TEM8 title, then the captions for the current state. States without a case keep their
        /// earlier texts, and the OK caption is always refreshed.
        /// </summary>
        private void LoadLocalizationTexts()
        {
            if (this.m_TEMType == GUICommon.TEMActivity.ActivityType.TEM_4)
            {
                this.Text = this.m_Localization.GetString("TEM4_TITLE", "TEM4 Oral test");
            }
            else
            {
                this.Text = this.m_Localization.GetString("TEM8_TITLE", "TEM8 Oral test");
            }
            switch (this.m_CurrentState)
            {
                case GUICommon.TEMActivity.TestState.State_Entering_UserInfo:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_ID_TITLE", "Entering participant information");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_ID_INFO", "Enter required information and click OK button to continue.");
                    this.lblStudNameCaption.Text = this.m_Localization.GetString("TEM_USERNAME", "Partcipant name");
                    this.lblInstNameCaption.Text = this.m_Localization.GetString("TEM_UNINAME", "University name");
                    this.lblStudIDCaption.Text = this.m_Localization.GetString("TEM_USERID", "Participant ID number");
                    this.gbGender.Text = this.m_Localization.GetString("TEM_GB_USERGENDER", "Participant gender");
                    this.rbGenderFemale.Text = this.m_Localization.GetString("TEM_RB_FEMALE", "Female");
                    this.rbGenderMale.Text = this.m_Localization.GetString("TEM_RB_MALE", "Male");
                    this.gbAttendance.Text = this.m_Localization.GetString("TEM_GB_ATTENDANCE", "Attendance");
                    this.rbAttendanceFalse.Text = this.m_Localization.GetString("TEM_RB_ATTENDACEFALSE", "False");
                    this.rbAttendanceTrue.Text = this.m_Localization.GetString("TEM_RB_ATTENDACETRUE", "True");
                    this.ttip.SetToolTip(this.rbAttendanceFalse, this.m_Localization.GetString("TEM_TTIP_ASSIST", "Assistance for odd participant"));
                    this.ttip.SetToolTip(this.rbAttendanceTrue, this.m_Localization.GetString("TEM_TTIP_NORMAL", "Normal exam participant"));
                    break;

                case GUICommon.TEMActivity.TestState.Retell_Listening_TestFile:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_RETELL_LISTEN_TITLE", "Listening the test file");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_RETELL_LISTEN_INFO", "Listen to the test guidelines and the test material. Recording starts after the listening.");
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_LISTEN", "Listen to the audio!");
                    break;

                // Reached through UpdateTestState, which reloads texts on entering a recording
                // phase and writes the status line right after this call.
                case GUICommon.TEMActivity.TestState.Retell_Recording:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_RETELLREC_TITLE", "Recording the partcipants retelling");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_RETELLREC_INFO", "Retell the story with your own words");
                    break;

                case GUICommon.TEMActivity.TestState.Impromptu_Reading_Start:
                case GUICommon.TEMActivity.TestState.Dialog_Reading_Start:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_READING_DOC", "Reading the document");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_READING_INFO", "Read the distributed document. Recording starts after the reading time ends.");
                    break;

                case GUICommon.TEMActivity.TestState.EC_Translation_PlayFile:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_ENCH_TITLE", "Interpretation from English to Chinese");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_INTERPRET_LISTEN_INFO", "Listen to the audio and interpret it when you here a peeb sound.");
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_PREPARE", "Time to prepare");
                    break;

                case GUICommon.TEMActivity.TestState.CE_Translation_PlayFile:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_CHEN_TITLE", "Interpretation from Chinese to English");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_INTERPRET_INFO", "Listen to the audio and interpret it when you here a peeb sound.");
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_PREPARE", "Time to prepare");
                    break;

                case GUICommon.TEMActivity.TestState.Comment_Preparing:
                    this.lblTitle.Text = this.m_Localization.GetString("TEM_COMMENT_TITLE", " Making comments of a topic");
                    this.lblInfoText.Text = this.m_Localization.GetString("TEM_COMMENT_PREPARE_INFO", "Prepare to give a comment about the given topic. Recording starts when the preparing time ends");
                    // Cleared so that the first tick's countdown is the first status the
                    // participant sees.
                    this.lblStateInfo.Text = "";
                    break;

                case GUICommon.TEMActivity.TestState.Comment_Recording:
                    break;
            }
            this.btnOK.Text = this.m_Localization.GetString("TEM_BTN_OK", "OK");
        }

        /// <summary>
        /// Runs the full validation first, then colors the ID box: any non-digit, including a
        /// space, turns it pink, a digit string of the wrong length gets the flag color, and
        /// fourteen digits get the normal window color.
        /// </summary>
        private void txtStudID_TextChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.IsInputsOK();
            if (Regex.IsMatch(this.txtStudID.Text, @"\D{1,}"))
            {
                this.txtStudID.BackColor = Color.Pink;
            }
            else if (this.txtStudID.Text.Trim().Length != 14)
            {
                this.txtStudID.BackColor = this.m_NoInputColor;
            }
            else
            {
                this.txtStudID.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Each tick is one second, and the current state picks which counter advances. Recording
        /// states close the form with OK once their counter passes the total; reading and preparing
        /// states only stop the timer and wait for UpdateTestState to start recording.
        /// </summary>
        private void tmrAction_Tick(object sender, EventArgs e)
        {
            switch (this.m_CurrentState)
            {
                // In this state the first tick only brings the form forward and focuses the name
                // box, then stops the timer for good.
                case GUICommon.TEMActivity.TestState.State_Entering_UserInfo:
                    this.tmrAction.Enabled = false;
                    this.BringToFront();
                    this.txtStudName.Focus();
                    return;

                case GUICommon.TEMActivity.TestState.Retell_Recording:
                    this.m_iRetellRecordTime++;
                    // With a 60-second total, ticks 1 to 60 show 0:59 down to 0:00, and tick 61
                    // closes the form, so the display reaches zero before closing.
                    if (this.m_iRetellRecordTime > this.m_iRetellRecordTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                        this.DialogResult = DialogResult.OK;
                        base.Close();
                        return;
                    }
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING_LEFT", "Recording...  Time left:") + "   " + this.GetTimeLeftString(this.m_iRetellRecordTimeTotal - this.m_iRetellRecordTime);
                    return;

                // After the count passes the total, the last shown value, 0:00, stays on screen
                // until UpdateTestState switches to recording.
                case GUICommon.TEMActivity.TestState.Impromptu_Reading_Start:
                    this.m_iImpromptuReadTime++;
                    if (this.m_iImpromptuReadTime > this.m_iImpromptuReadTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                    }
                    else
                    {
                        this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_READING_LEFT", "Reading time left:") + "   " + this.GetTimeLeftString(this.m_iImpromptuReadTimeTotal - this.m_iImpromptuReadTime);
                    }
                    return;

                case GUICommon.TEMActivity.TestState.Impromptu_Recording:
                    this.m_iImpromptuRecordTime++;
                    if (this.m_iImpromptuRecordTime > this.m_iImpromptuRecordTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                        this.DialogResult = DialogResult.OK;
                        base.Close();
                        return;
                    }
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING_LEFT", "Recording...  Time left:") + "   " + this.GetTimeLeftString(this.m_iImpromptuRecordTimeTotal - this.m_iImpromptuRecordTime);
                    return;

                case GUICommon.TEMActivity.TestState.Dialog_Reading_Start:
                    this.m_iDialogReadTime++;
                    if (this.m_iDialogReadTime > this.m_iDialogReadTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                    }
                    else
                    {
                        this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_READING_LEFT", "Reading time left:") + "   " + this.GetTimeLeftString(this.m_iDialogReadTimeTotal - this.m_iDialogReadTime);
                    }
                    return;

                case GUICommon.TEMActivity.TestState.Dialog_Recording:
                    this.m_iDialogRecordTime++;
                    if (this.m_iDialogRecordTime > this.m_iDialogRecordTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                        this.DialogResult = DialogResult.OK;
                        base.Close();
                        return;
                    }
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING_LEFT", "Recording...  Time left:") + "   " + this.GetTimeLeftString(this.m_iDialogRecordTimeTotal - this.m_iDialogRecordTime);
                    return;

                case GUICommon.TEMActivity.TestState.Comment_Preparing:
                    this.m_iCommentPrepareTime++;
                    if (this.m_iCommentPrepareTime > this.m_iCommentPrepareTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                    }
                    else
                    {
                        this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_PREPARING_LEFT", "Preparing time left:") + "   " + this.GetTimeLeftString(this.m_iCommentPrepareTimeTotal - this.m_iCommentPrepareTime);
                    }
                    return;

                case GUICommon.TEMActivity.TestState.Comment_Recording:
                    this.m_iCommentRecordTime++;
                    if (this.m_iCommentRecordTime > this.m_iCommentRecordTimeTotal)
                    {
                        this.tmrAction.Enabled = false;
                        this.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                    else
                    {
                        this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING_LEFT", "Recording...  Time left:") + "   " + this.GetTimeLeftString(this.m_iCommentRecordTimeTotal - this.m_iCommentRecordTime);
                    }
                    break;

                // States without a countdown, such as the listening and translation states, do
                // nothing on a tick.
                default:
                    return;
            }
        }

        /// <summary>
        /// Re-reads TestState from the message, so the new state must be in the message data before
        /// the call. The four recording states reload texts, show their full time in red and start
        /// the countdown; the listening states only change the status line.
        /// </summary>
        public void UpdateTestState()
        {
            int iSeconds = 0;
            this.m_CurrentState = (GUICommon.TEMActivity.TestState)this.m_Message.Data["TestState"];
            switch (this.m_CurrentState)
            {
                // Each recording state uses the total that Load read for its matching earlier
                // state; no counter is reset here.
                case GUICommon.TEMActivity.TestState.Retell_Recording:
                    iSeconds = this.m_iRetellRecordTimeTotal;
                    break;

                case GUICommon.TEMActivity.TestState.Impromptu_Recording:
                    iSeconds = this.m_iImpromptuRecordTimeTotal;
                    break;

                case GUICommon.TEMActivity.TestState.Dialog_Recording:
                    iSeconds = this.m_iDialogRecordTimeTotal;
                    break;

                case GUICommon.TEMActivity.TestState.Translation_Listening:
                    this.lblStateInfo.ForeColor = Color.RoyalBlue;
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_LISTEN", "Listen to the audio!");
                    break;

                case GUICommon.TEMActivity.TestState.Retell_Listining_RecordStart:
                    // The tone blocks the calling thread for 600 ms before the label turns red.
                    Beep(100, 600, 600);
                    this.lblStateInfo.ForeColor = Color.Red;
                    this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING", "Recording...");
                    break;

                case GUICommon.TEMActivity.TestState.Comment_Recording:
                    iSeconds = this.m_iCommentRecordTimeTotal;
                    break;
            }
            if ((this.m_CurrentState == GUICommon.TEMActivity.TestState.Retell_Recording) || (this.m_CurrentState == GUICommon.TEMActivity.TestState.Impromptu_Recording) || (this.m_CurrentState == GUICommon.TEMActivity.TestState.Dialog_Recording) || (this.m_CurrentState == GUICommon.TEMActivity.TestState.Comment_Recording))
            {
                this.LoadLocalizationTexts();
                // The label shows the full total first, so 90 seconds reads "1:30" until the next
                // tick shows "1:29".
                this.lblStateInfo.Text = this.m_Localization.GetString("TEM_STATUS_RECORDING_LEFT", "Recording...   Time left:") + " " + this.GetTimeLeftString(iSeconds);
                this.lblStateInfo.ForeColor = Color.Red;
                this.BringToFront();
                // If the timer is still running from a reading phase, enabling it again keeps its
                // schedule, and the recording counter starts advancing on the next tick.
                this.tmrAction.Enabled = true;
            }
        }

        /// <summary>
        /// Write-only; Load and UpdateTestState read the stored message.
        /// </summary>
        public GUICustomMessage.Message Message
        {
            set
            {
                this.m_Message = value;
            }
        }

        /// <summary>
        /// Changes the UI culture of the calling thread, not just of this form. A null or unknown
        /// name raises an ArgumentException-derived exception that is swallowed, leaving the
        /// previous culture, and texts are reloaded either way; Load reloads them again for the
        /// state it reads.
        /// </summary>
        public string Culture
        {
            set
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(value);
                }
                catch (ArgumentException)
                {
                }
                this.LoadLocalizationTexts();
            }
        }

        /// <summary>
        /// True when the "attendance true" button is checked, which is also the initial choice.
        /// </summary>
        public bool Attendance
        {
            get
            {
                return this.rbAttendanceTrue.Checked;
            }
        }

        /// <summary>
        /// Returns the displayed, localized caption of the chosen button rather than a fixed code;
        /// with neither checked it returns the female caption, though OK stays disabled then.
        /// </summary>
        public string Gender
        {
            get
            {
                if (this.rbGenderMale.Checked)
                {
                    return this.rbGenderMale.Text;
                }
                return this.rbGenderFemale.Text;
            }
        }

        /// <summary>
        /// Raw box text, untrimmed, even though validation trims; the institution and ID properties
        /// below return their text the same way.
        /// </summary>
        public string ParticipantName
        {
            get
            {
                return this.txtStudName.Text;
            }
        }

        public string InstituteName
        {
            get
            {
                return this.txtInstName.Text;
            }
        }

        public string ParticipantID
        {
            get
            {
                return this.txtStudID.Text;
            }
        }

        public bool FormLoaded
        {
            get
            {
                return this.m_bFormLoaded;
            }
        }
        
    }
}

/*
 * A Windows Forms user control that draws a push or toggle button from an image list of canvas
 * frames, with a label for text and an optional icon laid over the canvas. Mouse events from the
 * control and from its label, canvas and icon all reach the same handlers. These pick a frame from
 * the logical up/down state, whether the left button is held, and Enabled, and shift text and icon
 * down while pressed. ButtonMouseClick is raised on a left release inside the canvas or on Return
 * in the focus text box. The control sizes itself to the canvas, and after a resize the next paint
 * clips it to a rounded or square region. Most frame changes are skipped until ButtonImageList is
 * set.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CmdButton
{
    public class CmdButton : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised with the control itself as sender after a left release whose point passes the
        /// bounds test in control_MouseUp, and on every Return key press in the focus text box,
        /// whatever the state.
        /// </summary>
        public event ButtonMouseClickEventHandler ButtonMouseClick;

        /// <summary>
        /// Default icon position in canvas pixels; it seeds ButtonIconLocation in the constructor.
        /// </summary>
        private const int DEFAULT_ICON_LEFT = 6;
        private const int DEFAULT_ICON_TOP = 4;
        /// <summary>
        /// Pixels the label and icon move down while the down frame is shown; in the MiddleCenter
        /// example in GetTextLocation, the text top goes from 4 to 5.
        /// </summary>
        private const int TEXT_DOWN_OFFSET = 1;

        /// <summary>
        /// Positions of frames inside ButtonImageList, read by SetCanvasImage. While the control is
        /// disabled, SetCanvasImage shows the UpDisabled frame whatever index is asked for.
        /// </summary>
        public enum ButtonImageIndex : int
        {
            UpEnabled = 0,
            UpHighlighted = 1,
            UpDisabled = 2,
            DownEnabled = 3,
            DownHighlighted = 4,
            DownDisabled = 5
        }

        /// <summary>
        /// Normal shows the down frame while pressed and returns to up on release. Toggle flips the
        /// state on each press and leaves it on release.
        /// </summary>
        public enum ButtonClickBehaveType : int
        {
            Normal = 0,
            Toggle = 1,
            // Names of the same two behaviours used by PollQuery: a click on release, and a press
            // that holds the button in until it is pressed again.
            QueryMouseUpToBeClicked = Normal,
            QueryPreMouseDownToBeClicked = Toggle
        }


        /// <summary>
        /// Serves both as the logical button state and as the record of whether the left mouse
        /// button is held; the aliases share the values 0 and 1.
        /// </summary>
        public enum ButtonStateType : int
        {
            ButtonUp,
            ButtonDown,
            ButtonStateNormal = ButtonUp,
            ButtonStateClick = ButtonDown
        }


        /// <summary>
        /// Selects which corners control_Paint rounds when it builds the clipping region.
        /// </summary>
        public enum ButtonCornersRoundingStyle : int
        {
            AllCornersRounded = 0,
            LeftCornersRounded = 1,
            RightCornersRounded = 2,
            NoCornersRounded = 3
        }

        /// <summary>
        /// When true the canvas picture box takes its image's size and ButtonWidth is not applied;
        /// when false the canvas keeps the width stored in m_iWidth.
        /// </summary>
        private bool m_bAutowidth;
        /// <summary>
        /// Set by the corner setters and by Resize; control_Paint rebuilds Region only while it is
        /// true and then clears it.
        /// </summary>
        private bool m_bRepaint;
        /// <summary>
        /// Each border flag records the last value set; a matching one-pixel panel exists only
        /// while the flag is true.
        /// </summary>
        private bool m_bButtonBorderLeft;
        private bool m_bButtonBorderRight;
        private bool m_bButtonBorderTop;
        private bool m_bButtonBorderBottom;

        /// <summary>
        /// Last accepted icon index; ButtonIconIndex keeps the old value when a new one is out of
        /// range.
        /// </summary>
        private int m_iIconIndex;
        /// <summary>
        /// Canvas width used when auto width is off; the default 15 * 5 + 8 = 83 equals the canvas
        /// width set in InitializeComponent.
        /// </summary>
        private int m_iWidth;
        /// <summary>
        /// Corner radius in pixels; control_Paint treats any value below 1 as 1.
        /// </summary>
        private int m_iButtonCornerRadius;

        /// <summary>
        /// Backs both Text and ButtonText, so either property reads what the other wrote.
        /// </summary>
        private string m_sText;
        private string m_sToolTip;

        /// <summary>
        /// Canvas frames indexed by ButtonImageIndex; a null list disables the frame switching in
        /// the mouse handlers.
        /// </summary>
        private ImageList m_oImageList;
        /// <summary>
        /// Icon images; when set, GetTextLocation keeps text clear of the icon and presses move the
        /// icon down.
        /// </summary>
        private ImageList m_oIconList;

        /// <summary>
        /// Icon position in canvas coordinates; its Y is the base that the pressed offset is added
        /// to.
        /// </summary>
        private Point m_pIconLocation;


        /// <summary>
        /// Normal or Toggle; chooses how presses, releases, Return and the ButtonState setter
        /// change m_lButtonState.
        /// </summary>
        private ButtonClickBehaveType m_lBehaveType;
        /// <summary>
        /// Logical state seen through ButtonState; it picks the up or down family of frames.
        /// </summary>
        private ButtonStateType m_lButtonState;
        /// <summary>
        /// ButtonDown only between a left press and its release; while it is down, MouseMove shows
        /// no hover frame.
        /// </summary>
        private ButtonStateType m_lMouseState;
        private ButtonCornersRoundingStyle m_oButtonCornerStyle;

        /// <summary>
        /// Created on the first ButtonToolTip assignment and reused afterward.
        /// </summary>
        private System.Windows.Forms.ToolTip m_oToolTip;
        private BorderStyle m_oBorderStyle;
        /// <summary>
        /// Alignment used by GetTextLocation, and restored on the label when focus is lost.
        /// </summary>
        private ContentAlignment m_oTextAlignment;

        /// <summary>
        /// State captured at a left press, put back when the release falls outside the button.
        /// </summary>
        private ButtonStateType m_iRestoreButtonState;

        /// <summary>
        /// One-pixel edge panels, created on demand inside the canvas and disposed and nulled when
        /// their edge is turned off.
        /// </summary>
        private System.Windows.Forms.Panel pnlBorderLeft;
        private System.Windows.Forms.Panel pnlBorderRight;
        private System.Windows.Forms.Panel pnlBorderTop;
        private System.Windows.Forms.Panel pnlBorderBottom;

        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Handlers are attached to the control before InitializeComponent, whose child property
        /// setters attach the same handlers to the label, canvas, icon and focus box.
        /// EnabledChanged has two handlers, which run in the order subscribed.
        /// </summary>
        public CmdButton()
        {
            Load += usrCtrl_Load;
            MouseDown += control_MouseDown;
            MouseUp += control_MouseUp;
            MouseMove += control_MouseMove;
            MouseLeave += control_MouseLeave;
            EnabledChanged += control_EnabledChanged;
            Resize += control_Resize;
            Paint += control_Paint;
            GotFocus += txtFocus_GotFocus;
            LostFocus += txtFocus_LostFocus;
            KeyDown += txtFocus_KeyDown;
            EnabledChanged += ButtonEnabledChanged;
            m_bAutowidth = true;
            m_iWidth = 15 * 5 + 8;
            m_iButtonCornerRadius = 1;
            m_sText = "cmdButton";
            m_sToolTip = "";
            m_oBorderStyle = BorderStyle.None;
            m_oTextAlignment = ContentAlignment.MiddleCenter;

            // Must run before the property assignments below, which read lblText and picCanvas.
            InitializeComponent();

            Enabled = true;
            ButtonClickBehavior = ButtonClickBehaveType.Normal;
            // With the behavior just set to Normal, this setter leaves the state at its default
            // ButtonUp.
            ButtonState = ButtonStateType.ButtonUp;
            // Reads the designer color from the label and writes it back through the property.
            ButtonTextForeColor = lblText.ForeColor;
            m_pIconLocation = new Point(DEFAULT_ICON_LEFT, DEFAULT_ICON_TOP);
        }

        private PictureBox _picCanvas;

        /// <summary>
        /// Swapping the canvas moves the four mouse handlers from the old box to the new one. The
        /// removal finds them because delegates compare equal by target and method. The
        /// Synchronized attribute makes the setter lock on this instance.
        /// </summary>
        internal virtual PictureBox picCanvas
        {
            get
            {
                return _picCanvas;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler eventDelegate = new MouseEventHandler(control_MouseDown);
                MouseEventHandler eventDelegate1 = new MouseEventHandler(control_MouseUp);
                MouseEventHandler eventDelegate2 = new MouseEventHandler(control_MouseMove);
                EventHandler eventDelegate3 = new EventHandler(control_MouseLeave);
                PictureBox pictureBox = _picCanvas;
                if (pictureBox != null)
                {
                    pictureBox.MouseDown -= eventDelegate;
                    pictureBox.MouseUp -= eventDelegate1;
                    pictureBox.MouseMove -= eventDelegate2;
                    pictureBox.MouseLeave -= eventDelegate3;
                }

                _picCanvas = value;
                pictureBox = _picCanvas;
                if (pictureBox != null)
                {
                    pictureBox.MouseDown += eventDelegate;
                    pictureBox.MouseUp += eventDelegate1;
                    pictureBox.MouseMove += eventDelegate2;
                    pictureBox.MouseLeave += eventDelegate3;
                }
            }
        }

        private Label _lblText;

        /// <summary>
        /// Same rewiring as picCanvas: the label forwards its mouse events to the button's
        /// handlers, so clicks on the text act like clicks on the button.
        /// </summary>
        internal virtual Label lblText
        {
            get
            {
                return _lblText;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler eventDelegate = new MouseEventHandler(control_MouseDown);
                MouseEventHandler eventDelegate1 = new MouseEventHandler(control_MouseUp);
                MouseEventHandler eventDelegate2 = new MouseEventHandler(control_MouseMove);
                EventHandler eventDelegate3 = new EventHandler(control_MouseLeave);
                Label label = _lblText;
                if (label != null)
                {
                    label.MouseDown -= eventDelegate;
                    label.MouseUp -= eventDelegate1;
                    label.MouseMove -= eventDelegate2;
                    label.MouseLeave -= eventDelegate3;
                }

                _lblText = value;
                label = _lblText;
                if (label != null)
                {
                    label.MouseDown += eventDelegate;
                    label.MouseUp += eventDelegate1;
                    label.MouseMove += eventDelegate2;
                    label.MouseLeave += eventDelegate3;
                }
            }
        }

        private TextBox _txtFocus;

        /// <summary>
        /// The text box carries keyboard focus: its focus events drive the underline in SetFocus,
        /// and its Return key clicks the button. It sits at 320,224, outside the area the control
        /// shrinks to at Load.
        /// </summary>
        internal virtual TextBox txtFocus
        {
            get
            {
                return _txtFocus;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventDelegate = new EventHandler(txtFocus_GotFocus);
                EventHandler eventDelegate1 = new EventHandler(txtFocus_LostFocus);
                KeyEventHandler eventDelegate2 = new KeyEventHandler(txtFocus_KeyDown);
                TextBox textBox = _txtFocus;
                if (textBox != null)
                {
                    textBox.GotFocus -= eventDelegate;
                    textBox.LostFocus -= eventDelegate1;
                    textBox.KeyDown -= eventDelegate2;
                }

                _txtFocus = value;
                textBox = _txtFocus;
                if (textBox != null)
                {
                    textBox.GotFocus += eventDelegate;
                    textBox.LostFocus += eventDelegate1;
                    textBox.KeyDown += eventDelegate2;
                }
            }
        }

        private PictureBox _picIcon;

        /// <summary>
        /// Same rewiring as picCanvas, so presses on the icon reach the button handlers.
        /// </summary>
        internal virtual PictureBox picIcon
        {
            get
            {
                return _picIcon;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler eventDelegate = new MouseEventHandler(control_MouseDown);
                MouseEventHandler eventDelegate1 = new MouseEventHandler(control_MouseUp);
                MouseEventHandler eventDelegate2 = new MouseEventHandler(control_MouseMove);
                EventHandler eventDelegate3 = new EventHandler(control_MouseLeave);
                PictureBox pictureBox = _picIcon;
                if (pictureBox != null)
                {
                    pictureBox.MouseDown -= eventDelegate;
                    pictureBox.MouseUp -= eventDelegate1;
                    pictureBox.MouseMove -= eventDelegate2;
                    pictureBox.MouseLeave -= eventDelegate3;
                }

                _picIcon = value;
                pictureBox = _picIcon;
                if (pictureBox != null)
                {
                    pictureBox.MouseDown += eventDelegate;
                    pictureBox.MouseUp += eventDelegate1;
                    pictureBox.MouseMove += eventDelegate2;
                    pictureBox.MouseLeave += eventDelegate3;
                }
            }
        }

        /// <summary>
        /// Designer layout. The label and icon positions and the 672x416 size are later replaced:
        /// Load sizes the control to the canvas and moves the label into the canvas, and
        /// ButtonIconList moves the icon into it.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CmdButton));
            picCanvas = new PictureBox();
            lblText = new Label();
            txtFocus = new TextBox();
            picIcon = new PictureBox();
            ((ISupportInitialize)picCanvas).BeginInit();
            ((ISupportInitialize)picIcon).BeginInit();
            SuspendLayout();
            // 
            // picCanvas
            // 
            picCanvas.BackColor = System.Drawing.Color.WhiteSmoke;
            picCanvas.Image = (Image)resources.GetObject("picCanvas.Image");
            picCanvas.Location = new System.Drawing.Point(0, 0);
            picCanvas.Name = "picCanvas";
            picCanvas.Size = new System.Drawing.Size(83, 21);
            picCanvas.SizeMode = PictureBoxSizeMode.AutoSize;
            picCanvas.TabIndex = 0;
            picCanvas.TabStop = false;
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.BackColor = System.Drawing.Color.Transparent;
            lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblText.ForeColor = System.Drawing.Color.Black;
            lblText.Location = new System.Drawing.Point(152, 80);
            lblText.Name = "lblText";
            lblText.Size = new System.Drawing.Size(59, 13);
            lblText.TabIndex = 1;
            lblText.Text = "ButtonText";
            lblText.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtFocus
            // 
            txtFocus.BorderStyle = BorderStyle.None;
            txtFocus.Location = new System.Drawing.Point(320, 224);
            txtFocus.Name = "txtFocus";
            txtFocus.Size = new System.Drawing.Size(24, 13);
            txtFocus.TabIndex = 0;
            txtFocus.Text = "TextBox1";
            // 
            // picIcon
            // 
            picIcon.BackColor = System.Drawing.Color.Transparent;
            picIcon.Location = new System.Drawing.Point(200, 208);
            picIcon.Name = "picIcon";
            picIcon.Size = new System.Drawing.Size(48, 40);
            picIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            picIcon.TabIndex = 2;
            picIcon.TabStop = false;
            // 
            // CmdButton
            // 
            BackColor = System.Drawing.Color.White;
            Controls.Add(picIcon);
            Controls.Add(txtFocus);
            Controls.Add(lblText);
            Controls.Add(picCanvas);
            Name = "CmdButton";
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Size = new System.Drawing.Size(672, 416);
            ((ISupportInitialize)picCanvas).EndInit();
            ((ISupportInitialize)picIcon).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// AutoSize lets the canvas take its image's size; Normal keeps the width set by
        /// ButtonWidth. The control's own size follows only when UpdateSize runs or at Load.
        /// </summary>
        public bool ButtonAutoWidth
        {
            get
            {
                return m_bAutowidth;
            }
            set
            {
                m_bAutowidth = value;
                if (m_bAutowidth)
                {
                    picCanvas.SizeMode = PictureBoxSizeMode.AutoSize;
                }
                else
                {
                    picCanvas.SizeMode = PictureBoxSizeMode.Normal;
                }
            }
        }


        /// <summary>
        /// Only records the style and marks the region for rebuilding; the new shape applies at the
        /// next Paint.
        /// </summary>
        public ButtonCornersRoundingStyle ButtonCornerStyle
        {
            get
            {
                return m_oButtonCornerStyle;
            }
            set
            {
                m_oButtonCornerStyle = value;
                m_bRepaint = true;
            }
        }

        /// <summary>
        /// Same deferred rebuild as ButtonCornerStyle; the value is clamped to at least 1 when the
        /// region is built.
        /// </summary>
        public int ButtonCornerRadius
        {
            get
            {
                return m_iButtonCornerRadius;
            }
            set
            {
                m_iButtonCornerRadius = value;
                m_bRepaint = true;
            }
        }

        /// <summary>
        /// Applied to the canvas picture box, which covers the visible button area.
        /// </summary>
        public BorderStyle ButtonBorderStyle
        {
            get
            {
                return m_oBorderStyle;
            }
            set
            {
                m_oBorderStyle = value;
                picCanvas.BorderStyle = m_oBorderStyle;
            }
        }

        /// <summary>
        /// Turning the edge on creates a panel one pixel wide, as tall as the canvas is at that
        /// moment, at the canvas's left edge. Turning it on again while it exists does nothing, and
        /// turning it off disposes the panel.
        /// </summary>
        public bool ButtonBorderLeft
        {
            get
            {
                return m_bButtonBorderLeft;
            }
            set
            {
                m_bButtonBorderLeft = value;
                if (value)
                {
                    if (pnlBorderLeft == null)
                    {
                        pnlBorderLeft = new System.Windows.Forms.Panel();
                        {
                            var withBlock = pnlBorderLeft;
                            withBlock.Width = 1;
                            withBlock.Height = picCanvas.Height;
                            withBlock.BorderStyle = BorderStyle.FixedSingle;
                            withBlock.Location = new Point(0, 0);
                            // Adding to the canvas's Controls already makes it the parent;
                            // BringToFront keeps the line above the label and icon.
                            picCanvas.Controls.Add(pnlBorderLeft);
                            withBlock.Parent = picCanvas;
                            withBlock.BringToFront();
                        }

                    }
                }
                else if (pnlBorderLeft != null)
                {
                    pnlBorderLeft.Dispose();
                    pnlBorderLeft = null;
                }
            }
        }

        /// <summary>
        /// The panel's X is the canvas width minus one, so a canvas 83 pixels wide puts it at X 82.
        /// </summary>
        public bool ButtonBorderRight
        {
            get
            {
                return m_bButtonBorderRight;
            }
            set
            {
                m_bButtonBorderRight = value;
                if (value)
                {
                    if (pnlBorderRight == null)
                    {
                        pnlBorderRight = new System.Windows.Forms.Panel();
                        {
                            var withBlock = pnlBorderRight;
                            withBlock.Width = 1;
                            withBlock.Height = picCanvas.Height;
                            withBlock.BorderStyle = BorderStyle.FixedSingle;
                            // Uses the width of 1 just assigned, so Width must be set before
                            // Location.
                            withBlock.Location = new Point(picCanvas.Width - withBlock.Width, 0);
                            picCanvas.Controls.Add(pnlBorderRight);
                            withBlock.Parent = picCanvas;
                            withBlock.BringToFront();
                        }

                    }
                }
                else if (pnlBorderRight != null)
                {
                    pnlBorderRight.Dispose();
                    pnlBorderRight = null;
                }
            }
        }

        /// <summary>
        /// Spans the canvas width as it is when the panel is created.
        /// </summary>
        public bool ButtonBorderTop
        {
            get
            {
                return m_bButtonBorderTop;
            }
            set
            {
                m_bButtonBorderTop = value;
                if (value)
                {
                    if (pnlBorderTop == null)
                    {
                        pnlBorderTop = new System.Windows.Forms.Panel();
                        {
                            var withBlock = pnlBorderTop;
                            withBlock.Width = picCanvas.Width;
                            withBlock.Height = 1;
                            withBlock.BorderStyle = BorderStyle.FixedSingle;
                            withBlock.Location = new Point(0, 0);
                            picCanvas.Controls.Add(pnlBorderTop);
                            withBlock.Parent = picCanvas;
                            withBlock.BringToFront();
                        }

                    }
                }
                else if (pnlBorderTop != null)
                {
                    pnlBorderTop.Dispose();
                    pnlBorderTop = null;
                }
            }
        }

        /// <summary>
        /// Y is the canvas height minus one; a canvas 21 pixels high puts the line at Y 20.
        /// </summary>
        public bool ButtonBorderBottom
        {
            get
            {
                return m_bButtonBorderBottom;
            }
            set
            {
                m_bButtonBorderBottom = value;
                if (value)
                {
                    if (pnlBorderBottom == null)
                    {
                        pnlBorderBottom = new System.Windows.Forms.Panel();
                        {
                            var withBlock = pnlBorderBottom;
                            withBlock.Width = picCanvas.Width;
                            withBlock.Height = 1;
                            withBlock.BorderStyle = BorderStyle.FixedSingle;
                            withBlock.Location = new Point(0, picCanvas.Height - withBlock.Height);
                            picCanvas.Controls.Add(pnlBorderBottom);
                            withBlock.Parent = picCanvas;
                            withBlock.BringToFront();
                        }

                    }
                }
                else if (pnlBorderBottom != null)
                {
                    pnlBorderBottom.Dispose();
                    pnlBorderBottom = null;
                }
            }
        }

        /// <summary>
        /// Out-of-range values are ignored and the old index and image stay.
        /// </summary>
        public int ButtonIconIndex
        {
            get
            {
                return m_iIconIndex;
            }
            set
            {
                // The & binds tighter than &&, so the list is checked for null before Count is
                // read. With three icons only 0, 1 and 2 pass; 3 or -1 leave everything unchanged.
                if (m_oIconList != null && value <= m_oIconList.Images.Count - 1 & value >= 0)
                {
                    m_iIconIndex = value;
                    picIcon.Image = m_oIconList.Images[m_iIconIndex];
                    picIcon.Refresh();
                }
            }
        }

        /// <summary>
        /// Stores the position in every case but moves the icon only while an icon list is set;
        /// ButtonIconList applies the stored value when a list arrives.
        /// </summary>
        public Point ButtonIconLocation
        {
            get
            {
                return m_pIconLocation;
            }
            set
            {
                m_pIconLocation = value;
                if (m_oIconList != null)
                {
                    picIcon.Location = m_pIconLocation;
                }
            }
        }

        /// <summary>
        /// Lives on the label itself, so there is no separate field to keep in step.
        /// </summary>
        public Color ButtonTextForeColor
        {
            get
            {
                return lblText.ForeColor;
            }
            set
            {
                lblText.ForeColor = value;
            }
        }

        public Font ButtonTextFont
        {
            get
            {
                return lblText.Font;
            }
            set
            {
                lblText.Font = value;
            }
        }

        /// <summary>
        /// Writes the shared text field, then recomputes the position, because the auto-sized label
        /// changes width with its text and GetTextLocation centers on that width.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return m_sText;
            }
            set
            {
                m_sText = value;
                {
                    var withBlock = lblText;
                    withBlock.Text = m_sText;
                    withBlock.Location = GetTextLocation();
                    withBlock.Refresh();
                }
            }
        }

        /// <summary>
        /// Only stores the alignment; the label moves the next time GetTextLocation runs, for
        /// example on a text change, UpdateSize, press or release.
        /// </summary>
        public ContentAlignment ButtonTextAlign
        {
            get
            {
                return m_oTextAlignment;
            }
            set
            {
                m_oTextAlignment = value;
            }
        }

        /// <summary>
        /// A null value becomes empty. The text is set on the control and on each child, because
        /// the mouse hovers over whichever child is on top.
        /// </summary>
        public string ButtonToolTip
        {
            get
            {
                return m_sToolTip;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (m_oToolTip == null)
                {
                    m_oToolTip = new ToolTip();
                    m_oToolTip.ShowAlways = true;
                }

                m_sToolTip = value;
                {
                    var withBlock = m_oToolTip;
                    withBlock.SetToolTip(this, m_sToolTip);
                    withBlock.SetToolTip(picIcon, m_sToolTip);
                    withBlock.SetToolTip(picCanvas, m_sToolTip);
                    withBlock.SetToolTip(lblText, m_sToolTip);
                }
            }
        }

        /// <summary>
        /// Takes effect at the next press, release, Return key or ButtonState assignment.
        /// </summary>
        public ButtonClickBehaveType ButtonClickBehavior
        {
            get
            {
                return m_lBehaveType;
            }
            set
            {
                m_lBehaveType = value;
            }
        }

        /// <summary>
        /// The setter acts only in Toggle mode, where it shows the frame for the given state and
        /// stores it; in Normal mode the assigned value is dropped.
        /// </summary>
        public ButtonStateType ButtonState
        {
            get
            {
                return m_lButtonState;
            }
            set
            {
                if (m_lBehaveType == ButtonClickBehaveType.Toggle)
                {
                    control_MouseDown(value);
                }
            }
        }

        /// <summary>
        /// Moves the icon into the canvas at the stored location before storing the list.
        /// Reapplying the stored index then loads its image. If the new list is null or too short
        /// for that index, the icon keeps its previous image.
        /// </summary>
        public ImageList ButtonIconList
        {
            get
            {
                return m_oIconList;
            }
            set
            {
                picIcon.Parent = picCanvas;
                picIcon.Location = ButtonIconLocation;
                picIcon.BringToFront();
                m_oIconList = value;
                ButtonIconIndex = m_iIconIndex;
            }
        }

        /// <summary>
        /// The width is applied before UpdateSize so the control takes it. With auto width on, the
        /// canvas takes the size of the UpEnabled frame once it is shown.
        /// </summary>
        public ImageList ButtonImageList
        {
            get
            {
                return m_oImageList;
            }
            set
            {
                // SetCanvasImage below indexes this list directly, so it is only called for a set list.
                m_oImageList = value;
                if (!ButtonAutoWidth)
                {
                    picCanvas.Width = ButtonWidth;
                }

                if (m_oImageList != null)
                {
                    SetCanvasImage(ButtonImageIndex.UpEnabled);
                }
                UpdateSize();
            }
        }

        /// <summary>
        /// Callers must check that m_oImageList is set.
        /// </summary>
        private void SetCanvasImage(ButtonImageIndex imageIndex)
        {
            if (Enabled)
            {
                picCanvas.Image = m_oImageList.Images[(int)imageIndex];
            }
            else
            {
                picCanvas.Image = m_oImageList.Images[(int)ButtonImageIndex.UpDisabled];
            }
        }

        /// <summary>
        /// Negative values are stored as their absolute value, so -90 becomes 90. With auto width
        /// on, the width is only stored until auto width is turned off and ButtonImageList applies
        /// it.
        /// </summary>
        public int ButtonWidth
        {
            get
            {
                return m_iWidth;
            }
            set
            {
                m_iWidth = System.Math.Abs(value);
                if (!ButtonAutoWidth)
                {
                    picCanvas.Width = ButtonWidth;
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// Keeps the text in m_sText and on the label, like ButtonText; base.Text is left
        /// unchanged.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_sText;
            }
            set
            {
                m_sText = value;
                {
                    var withBlock = lblText;
                    withBlock.Text = m_sText;
                    withBlock.Location = GetTextLocation();
                    withBlock.Refresh();
                }
            }
        }

        /// <summary>
        /// Shrinks the control to the canvas. It then moves the transparent label into the canvas
        /// so the text draws over the frame. The position is computed after the reparent, since it
        /// is relative to the canvas.
        /// </summary>
        private void usrCtrl_Load(object sender, EventArgs e)
        {
            Size = picCanvas.Size;
            {
                var withBlock = lblText;
                withBlock.Text = m_sText;
                withBlock.Parent = picCanvas;
                withBlock.Location = GetTextLocation();
                withBlock.Refresh();
            }

        }

        /// <summary>
        /// Only the left button presses. The state before the press is saved so an outside release
        /// can undo it.
        /// </summary>
        private void control_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_iRestoreButtonState = m_lButtonState;
                control_MouseDown();
            }
        }

        /// <summary>
        /// Shared press logic, also used by Return in Toggle mode. In Toggle mode it flips the
        /// state; in Normal mode it always goes down. Marking the mouse as held stops MouseMove
        /// from overwriting the pressed frame with a hover frame.
        /// </summary>
        private void control_MouseDown()
        {
            if (m_oImageList != null)
            {
                m_lMouseState = ButtonStateType.ButtonDown;
                short yOffset;
                if (m_lBehaveType == ButtonClickBehaveType.Toggle)
                {
                    if (m_lButtonState == ButtonStateType.ButtonUp)
                    {
                        m_lButtonState = ButtonStateType.ButtonDown;
                        SetCanvasImage(ButtonImageIndex.DownEnabled);
                        yOffset = TEXT_DOWN_OFFSET;
                    }
                    else
                    {
                        m_lButtonState = ButtonStateType.ButtonUp;
                        SetCanvasImage(ButtonImageIndex.UpEnabled);
                        yOffset = 0;
                    }
                }
                else
                {
                    m_lButtonState = ButtonStateType.ButtonDown;
                    SetCanvasImage(ButtonImageIndex.DownEnabled);
                    yOffset = TEXT_DOWN_OFFSET;
                }

                {
                    var withBlock = lblText;
                    var loc = GetTextLocation();
                    // The offset is added to a freshly computed position, not to the label's
                    // current one, so repeated presses never move it down more than
                    // TEXT_DOWN_OFFSET.
                    withBlock.Location = new Point(loc.X, loc.Y + yOffset);
                    withBlock.Refresh();
                }

                if (m_oIconList != null)
                {
                    picIcon.Top = m_pIconLocation.Y + yOffset;
                }

                picCanvas.Refresh();
            }
        }

        /// <summary>
        /// Shows the frame for a given state instead of flipping it; used by the ButtonState setter
        /// and by ButtonEnabledChanged. With no image list it only stores the state.
        /// </summary>
        private void control_MouseDown(ButtonStateType State)
        {
            if (m_oImageList == null)
            {
                m_lButtonState = State;
                return;
            }

            short yOffset;
            if (State == ButtonStateType.ButtonDown)
            {
                SetCanvasImage(ButtonImageIndex.DownEnabled);
                yOffset = TEXT_DOWN_OFFSET;
            }
            else
            {
                SetCanvasImage(ButtonImageIndex.UpEnabled);
                yOffset = 0;
            }

            {
                var withBlock = lblText;
                var loc = GetTextLocation();
                withBlock.Location = new Point(loc.X, loc.Y + yOffset);
                withBlock.Refresh();
            }

            if (m_oIconList != null)
            {
                picIcon.Top = m_pIconLocation.Y + yOffset;
            }

            m_lButtonState = State;
            m_lMouseState = ButtonStateType.ButtonUp;
            // Clearing the mouse state and calling ButtonRefresh lets HighLightRemove redraw the
            // same non-hover frame, or the disabled frame.
            ButtonRefresh();
        }

        /// <summary>
        /// Runs the release logic first, then decides whether the release counts as a click by
        /// testing the point against the canvas.
        /// </summary>
        private void control_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                control_MouseUp();
                // For a sender other than the canvas or label, this stays a new Control at Left
                // and Top 0, so the sender's own coordinates are tested.
                Control sourceControl = new Control();
                if (ReferenceEquals(sender, picCanvas))
                {
                    sourceControl = (PictureBox)sender;
                }

                if (ReferenceEquals(sender, lblText))
                {
                    sourceControl = (Label)sender;
                }

                if (sourceControl == null)
                {
                    sourceControl = this;
                }

                // e.X is relative to the sender, and the lower bounds are shifted by the sender's
                // offset in the canvas. For a label at X 12, a point at e.X -5 lies at canvas X 7
                // and passes the left test.
                if (e.X > 0 - sourceControl.Left & e.X <= picCanvas.Width & e.Y > 0 - sourceControl.Top & e.Y <= picCanvas.Height)
                {
                    if (ButtonMouseClick is object)
                    {
                        ButtonMouseClick(this);
                    }
                }
                else
                {
                    // Outside release: the state saved at the press is put back. In Toggle mode
                    // this undoes the flip, so dragging off the button cancels the press.
                    if (m_iRestoreButtonState == ButtonStateType.ButtonDown)
                    {
                        SetCanvasImage(ButtonImageIndex.DownEnabled);
                    }
                    else
                    {
                        SetCanvasImage(ButtonImageIndex.UpEnabled);
                    }

                    picCanvas.Refresh();
                    picIcon.Refresh();
                    m_lButtonState = m_iRestoreButtonState;
                    m_lMouseState = ButtonStateType.ButtonUp;
                    if (m_oIconList != null)
                    {
                        picIcon.Top = m_pIconLocation.Y;
                    }
                }
            }
        }

        /// <summary>
        /// In Normal mode the button returns to up with the label and icon unshifted. In Toggle
        /// mode the state set at the press stays. Either way the mouse is no longer held.
        /// </summary>
        private void control_MouseUp()
        {
            if (m_oImageList != null)
            {
                if (m_lBehaveType == ButtonClickBehaveType.Normal)
                {
                    m_lButtonState = ButtonStateType.ButtonUp;
                    SetCanvasImage(ButtonImageIndex.UpEnabled);
                    {
                        var withBlock = lblText;
                        withBlock.Location = GetTextLocation();
                        withBlock.Refresh();
                    }

                    picCanvas.Refresh();
                    if (m_oIconList != null)
                    {
                        picIcon.Top = m_pIconLocation.Y;
                    }
                }

                m_lMouseState = ButtonStateType.ButtonUp;
            }
        }

        /// <summary>
        /// Hover frames apply only while no mouse button is held over the control; the highlighted
        /// frame follows the current logical state.
        /// </summary>
        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_oImageList != null && m_lMouseState != ButtonStateType.ButtonDown)
            {
                if (m_lButtonState == ButtonStateType.ButtonUp)
                {
                    SetCanvasImage(ButtonImageIndex.UpHighlighted);
                }
                else
                {
                    SetCanvasImage(ButtonImageIndex.DownHighlighted);
                }

                picCanvas.Refresh();
                lblText.Refresh();
                picIcon.Refresh();
            }
        }

        /// <summary>
        /// Hands the frame back to HighLightRemove, which picks the plain frame for the current
        /// state.
        /// </summary>
        private void control_MouseLeave(object sender, EventArgs e)
        {
            HighLightRemove();
        }

        /// <summary>
        /// Passes the control's Enabled to the canvas and label so the label draws in its disabled
        /// style.
        /// </summary>
        private void control_EnabledChanged(object sender, EventArgs e)
        {
            picCanvas.Enabled = Enabled;
            lblText.Enabled = Enabled;
            lblText.Refresh();
        }

        private void control_Resize(object sender, EventArgs e)
        {
            // control_Paint rebuilds the region only after a resize; it clears this flag once the
            // region is set.
            m_bRepaint = true;
        }

        /// <summary>
        /// Builds an outline of the control's full size from lines and quarter arcs of diameter
        /// radius * 2, then clips the control to it. With w 83, h 21 and radius 3, the top edge of
        /// AllCornersRounded runs from X 3 to 77 and the top-right arc fills the 6x6 box at X 77.
        /// Consecutive segments of one figure are joined by GraphicsPath, and CloseFigure closes
        /// the last gap.
        /// </summary>
        private void control_Paint(object sender, PaintEventArgs e)
        {
            if (m_bRepaint)
            {
                float X = 0f;
                float Y = 0f;
                int w = Size.Width;
                int h = Size.Height;
                int radius = m_iButtonCornerRadius;
                // Radius is an int, so this turns 0 and negative values into 1.
                if (radius < 0.1d)
                {
                    radius = 1;
                }

                var path = new GraphicsPath();
                switch (m_oButtonCornerStyle)
                {
                    case ButtonCornersRoundingStyle.AllCornersRounded:
                        path.AddLine(X + radius, Y, X + w - radius * 2, Y);
                        path.AddArc(X + w - radius * 2, Y, radius * 2, radius * 2, 270f, 90f);
                        path.AddLine(X + w, Y + radius, X + w, Y + h - radius * 2);
                        path.AddArc(X + w - radius * 2, Y + h - radius * 2, radius * 2, radius * 2, 0f, 90f);
                        path.AddLine(X + w - radius * 2, Y + h, X + radius, Y + h);
                        path.AddArc(X, Y + h - radius * 2, radius * 2, radius * 2, 90f, 90f);
                        path.AddLine(X, Y + h - radius * 2, X, Y + radius);
                        path.AddArc(X, Y, radius * 2, radius * 2, 180f, 90f);
                        path.CloseFigure();
                        break;
                    case ButtonCornersRoundingStyle.LeftCornersRounded:
                        path.AddLine(X + radius, Y, X + w - radius, Y);
                        path.AddLine(X + w, Y, X + w, Y + h);
                        path.AddLine(X + radius, Y + h, X + w, Y + h);
                        path.AddArc(X, Y + h - radius * 2, radius * 2, radius * 2, 90f, 90f);
                        path.AddLine(X, Y + h - radius * 2, X, Y + radius);
                        path.AddArc(X, Y, radius * 2, radius * 2, 180f, 90f);
                        path.CloseFigure();
                        break;
                    case ButtonCornersRoundingStyle.RightCornersRounded:
                        path.AddLine(X, Y, X + w - radius, Y);
                        path.AddArc(X + w - radius * 2, Y, radius * 2, radius * 2, 270f, 90f);
                        path.AddLine(X + w, Y + radius, X + w, Y + h - radius * 2);
                        path.AddArc(X + w - radius * 2, Y + h - radius * 2, radius * 2, radius * 2, 0f, 90f);
                        path.AddLine(X + w - radius, Y + h, X, Y + h);
                        path.AddLine(X, Y, X, Y + h);
                        path.CloseFigure();
                        break;
                    case ButtonCornersRoundingStyle.NoCornersRounded:
                        path.AddLine(X, Y, X + w, Y);
                        path.AddLine(X + w, Y, X + w, Y + h);
                        path.AddLine(X + w, Y + h, X, Y + h);
                        path.AddLine(X, Y, X, Y + h);
                        path.CloseFigure();
                        break;
                }

                // Cleared before Region is set; the region stays until a resize or corner change
                // sets the flag again.
                m_bRepaint = false;
                Region = new Region(path);
            }
        }

        /// <summary>
        /// Puts back the up or down enabled frame for the current logical state. While disabled it
        /// does nothing, leaving the disabled frame.
        /// </summary>
        private void HighLightRemove()
        {
            if (m_oImageList != null)
            {
                if (Enabled)
                {
                    if (m_lButtonState == ButtonStateType.ButtonUp)
                    {
                        SetCanvasImage(ButtonImageIndex.UpEnabled);
                    }
                    else
                    {
                        SetCanvasImage(ButtonImageIndex.DownEnabled);
                    }

                    picCanvas.Refresh();
                    lblText.Refresh();
                }
            }
        }

        /// <summary>
        /// Focus underlines the text and moves it to the top center of the label; losing focus
        /// restores Regular and the chosen alignment. The new style replaces the font's whole style
        /// rather than adding to it.
        /// </summary>
        private void SetFocus(bool bSet)
        {
            if (bSet)
            {
                lblText.Font = new Font(lblText.Font, FontStyle.Underline);
                lblText.TextAlign = ContentAlignment.TopCenter;
            }
            else
            {
                lblText.Font = new Font(lblText.Font, FontStyle.Regular);
                lblText.TextAlign = m_oTextAlignment;
            }
        }

        /// <summary>
        /// Also clears any hover frame through HighLightRemove.
        /// </summary>
        public void ButtonRefresh()
        {
            picCanvas.Refresh();
            picIcon.Refresh();
            HighLightRemove();
        }

        /// <summary>
        /// Recomputes the label position for the current canvas size, then sizes the control to the
        /// canvas.
        /// </summary>
        public void UpdateSize()
        {
            {
                var withBlock = lblText;
                withBlock.Location = GetTextLocation();
                withBlock.Refresh();
            }

            picCanvas.Refresh();
            this.Size = picCanvas.Size;
        }

        /// <summary>
        /// Places the label inside the canvas by alignment. With a canvas 83x21 and a label 59x13,
        /// MiddleCenter gives X 41 - 29 = 12 and Y 10 - 6 = 4.
        /// </summary>
        private Point GetTextLocation()
        {
            Point tmpPoint = default;
            bool rightAllign = default;
            switch (m_oTextAlignment)
            {
                case ContentAlignment.MiddleCenter:
                    tmpPoint = new Point(picCanvas.Width / 2 - lblText.Width / 2, picCanvas.Height / 2 - lblText.Height / 2);
                    break;
                case ContentAlignment.MiddleLeft:
                    tmpPoint = new Point(0, picCanvas.Height / 2 - lblText.Height / 2);
                    break;
                case ContentAlignment.MiddleRight:
                    tmpPoint = new Point(picCanvas.Width - lblText.Width, picCanvas.Height / 2 - lblText.Height / 2);
                    rightAllign = true;
                    break;
                case ContentAlignment.BottomCenter:
                    tmpPoint = new Point(picCanvas.Width / 2 - lblText.Width / 2, picCanvas.Height - lblText.Height);
                    break;
                case ContentAlignment.BottomLeft:
                    tmpPoint = new Point(0, picCanvas.Height - lblText.Height);
                    break;
                case ContentAlignment.BottomRight:
                    tmpPoint = new Point(picCanvas.Width - lblText.Width, picCanvas.Height - lblText.Height);
                    rightAllign = true;
                    break;
                case ContentAlignment.TopCenter:
                    tmpPoint = new Point(picCanvas.Width / 2 - lblText.Width / 2, 0);
                    break;
                case ContentAlignment.TopLeft:
                    tmpPoint = new Point(0, 0);
                    break;
                case ContentAlignment.TopRight:
                    tmpPoint = new Point(picCanvas.Width - lblText.Width, 0);
                    rightAllign = true;
                    break;
            }

            // With icons, text that is not right-aligned is kept clear of the icon. In the example
            // above, an icon at X 6 that is 16 wide ends at 22, so X 12 becomes 22; text already
            // past 22 is moved right by half the icon width instead.
            if (m_oIconList != null && !rightAllign)
            {
                if (tmpPoint.X < picIcon.Left + picIcon.Width)
                {
                    tmpPoint.X = picIcon.Left + picIcon.Width;
                }
                else
                {
                    tmpPoint.X += picIcon.Width / 2;
                }
            }

            return new Point(tmpPoint.X, tmpPoint.Y);
        }

        /// <summary>
        /// Runs when either the control or the focus text box gains focus.
        /// </summary>
        private void txtFocus_GotFocus(object sender, EventArgs e)
        {
            SetFocus(true);
        }

        /// <summary>
        /// Mirror of GotFocus: restores the font style and alignment.
        /// </summary>
        private void txtFocus_LostFocus(object sender, EventArgs e)
        {
            SetFocus(false);
        }

        /// <summary>
        /// Return acts as a click. Toggle mode flips through the press logic; Normal mode runs only
        /// the release logic, so no down frame is shown. The event is raised in both modes.
        /// </summary>
        private void txtFocus_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (m_lBehaveType == ButtonClickBehaveType.Toggle)
                {
                    control_MouseDown();
                }
                else
                {
                    control_MouseUp();
                }

                if (ButtonMouseClick is object)
                {
                    ButtonMouseClick(this);
                }
            }
        }

        /// <summary>
        /// Reapplies the current state after Enabled changes, so SetCanvasImage swaps between the
        /// disabled frame and the matching enabled one. The object parameter fits the EventHandler
        /// signature through delegate contravariance.
        /// </summary>
        private void ButtonEnabledChanged(object sender, object e)
        {
            if (picCanvas != null & m_oImageList is object)
            {
                control_MouseDown(m_lButtonState);
                ButtonRefresh();
            }
        }

        /// <summary>
        /// The sender passed is always the CmdButton raising the event.
        /// </summary>
        public delegate void ButtonMouseClickEventHandler(object sender);
    }
}

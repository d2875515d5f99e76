using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ButtonControl.Base;

namespace ButtonControl
{
    /// <summary>
    /// Image button. It draws the image of its state (normal, mouse over, pressed, disabled) with
    /// its text centred on top, and raises EventButton when the left mouse button goes down on it
    /// (MouseDown) and when a left click is released on it (Clicked).
    /// </summary>
    public class Button : System.Windows.Forms.UserControl
    {
        #region Events
        public event MyEventHandler EventButton;
        #endregion

        #region member variables
        private Image[] images = new Image[4];
        private string buttonText = "";
        private string tooltipText = "";
        private string tooltipTextDisabled;
        private Color colorizeWith = Color.Empty;
        private bool stretchImage;
        private bool mouseOver;
        private bool mouseDown;

        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.Container components;
        #endregion

        #region Constructor and destructor
        public Button()
        {
            components = new System.ComponentModel.Container();
            toolTip = new System.Windows.Forms.ToolTip(components);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
            Name = "Button";
            Size = new Size(10, 10);
            EnabledChanged += new EventHandler(Button_EnabledChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The image shown in the normal state. The other state images stay as they are.
        /// </summary>
        public Image ButtonImage
        {
            get { return images[(int)ButtonImageIndex.Normal]; }
            set
            {
                images[(int)ButtonImageIndex.Normal] = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Same as ButtonImage.
        /// </summary>
        public Image Image
        {
            get { return ButtonImage; }
            set { ButtonImage = value; }
        }

        public string ButtonText
        {
            get { return buttonText; }
            set
            {
                buttonText = value ?? "";
                Invalidate();
            }
        }

        /// <summary>
        /// Tooltip shown while the button is enabled.
        /// </summary>
        public string Tooltip
        {
            get { return tooltipText; }
            set
            {
                tooltipText = value;
                updateTooltip();
            }
        }

        /// <summary>
        /// The images are drawn tinted with this colour; Color.Empty draws them as they are.
        /// </summary>
        public Color ColorizeWith
        {
            get { return colorizeWith; }
            set
            {
                colorizeWith = value;
                Invalidate();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the state images in ButtonImageIndex order (normal, over, down, disabled); a
        /// missing one falls back to the normal image. The button takes the size of the first.
        /// </summary>
        public void SetImages(Image[] imageTable)
        {
            ChangeImages(imageTable);
            if (imageTable != null && imageTable.Length > 0 && imageTable[0] != null)
                Size = imageTable[0].Size;
        }

        /// <summary>
        /// As SetImages, but the button keeps its size.
        /// </summary>
        public void ChangeImages(Image[] imageTable)
        {
            images = new Image[4];
            if (imageTable != null)
                Array.Copy(imageTable, images, Math.Min(imageTable.Length, images.Length));
            Invalidate();
        }

        /// <summary>
        /// Tooltips for the enabled and the disabled button.
        /// </summary>
        public void SetTooltip(string textNormal, string textDisabled)
        {
            tooltipText = textNormal;
            tooltipTextDisabled = textDisabled;
            updateTooltip();
        }

        public void SetProperty(ButtonProperty property, object objParameter)
        {
            bool on = (bool)objParameter;
            switch (property)
            {
                case ButtonProperty.TransparentBKG:
                    SetStyle(ControlStyles.SupportsTransparentBackColor, on);
                    BackColor = on ? Color.Transparent : DefaultBackColor;
                    break;
                case ButtonProperty.Visible:
                    Visible = on;
                    break;
                case ButtonProperty.ImageMode:
                    stretchImage = on;
                    break;
                case ButtonProperty.SPATIALMODELESS:
                    stretchImage = !on;
                    break;
            }
            Invalidate();
        }

        /// <summary>
        /// Raises Clicked as a click would. Unless forced, a disabled button does nothing.
        /// </summary>
        public void PerformClick(bool forced)
        {
            if (!forced && !Enabled)
                return;
            OnMyEvent(new MyEventArgs(EventTypeButton.Clicked));
        }

        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (EventButton != null)
                EventButton(this, e);
        }

        private void updateTooltip()
        {
            toolTip.SetToolTip(this, Enabled ? tooltipText : tooltipTextDisabled);
        }

        private void Button_EnabledChanged(object sender, EventArgs e)
        {
            if (!Enabled)
                mouseDown = mouseOver = false;
            updateTooltip();
            Invalidate();
        }

        private Image currentImage()
        {
            Image image = null;
            if (!Enabled)
                image = images[(int)ButtonImageIndex.Disabled];
            else if (mouseDown && mouseOver)
                image = images[(int)ButtonImageIndex.Down];
            else if (mouseOver)
                image = images[(int)ButtonImageIndex.Over];
            return image ?? images[(int)ButtonImageIndex.Normal];
        }
        #endregion

        #region Mouse and paint handlers
        protected override void OnMouseEnter(EventArgs e)
        {
            mouseOver = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While the button is held, the pressed image shows only while the pointer is on it.
            bool over = ClientRectangle.Contains(e.Location);
            if (over != mouseOver)
            {
                mouseOver = over;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            mouseDown = mouseOver = true;
            Invalidate();
            OnMyEvent(new MyEventArgs(EventTypeButton.MouseDown));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool clicked = mouseDown && e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location);
            mouseDown = false;
            Invalidate();
            base.OnMouseUp(e);
            if (clicked)
                OnMyEvent(new MyEventArgs(EventTypeButton.Clicked));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = currentImage();
            if (image != null)
            {
                Rectangle dest = stretchImage ? ClientRectangle : new Rectangle(Point.Empty, image.Size);
                if (colorizeWith.IsEmpty)
                {
                    e.Graphics.DrawImage(image, dest);
                }
                else
                {
                    // Multiplies each channel by the colour, so white takes the colour and black
                    // stays black.
                    ColorMatrix matrix = new ColorMatrix();
                    matrix.Matrix00 = colorizeWith.R / 255f;
                    matrix.Matrix11 = colorizeWith.G / 255f;
                    matrix.Matrix22 = colorizeWith.B / 255f;
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(matrix);
                        e.Graphics.DrawImage(image, dest, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
            }

            if (buttonText.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, buttonText, Font, ClientRectangle,
                    Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            base.OnPaint(e);
        }
        #endregion
    }
}

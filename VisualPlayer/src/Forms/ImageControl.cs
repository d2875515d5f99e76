/*
 * A form that shows one image stretched over its whole client area, docked to another form through
 * a FormDockHelper that keeps its aspect ratio. Assigning Picture resizes the client area to the
 * image's pixel size and then asks the docker to update its aspect ratio, so the ratio follows the
 * latest image. On load the form removes the last two entries of its system menu.
 */
namespace VisualPlayer.Forms
{
    #region

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using DockHelper;

    #endregion

    /// <summary>
    /// Summary description for ImageControl.
    /// </summary>
    public class ImageControl : Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        private FormDockHelper docker;        
        /// <summary>
        /// These default to 640x480. In this class the working area values are only stored and
        /// returned through their properties.
        /// </summary>
        private int workingAreaWidth = 640;
        private int workingAreaHeight = 480;

        public FormDockHelper Docker
        {
            get
            {
                return this.docker;
            }
        }

        #region imports

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, int revert);

        [DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hmenu);

        [DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hmenu, int npos, int wflags);

        [DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hwnd);

        #endregion

        private const int MF_BYPOSITION = 0x400;
        private const int MF_DISABLED = 0x2;
        
        /// <summary>
        /// The docker is created after InitializeComponent so that the form's controls and size
        /// already exist. The true argument turns aspect-ratio keeping on.
        /// </summary>
        public ImageControl(Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Add any constructor code after InitializeComponent call
            //
            docker = new FormDockHelper(this, dockForm, dockLoc, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageControl));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ImageControl
            // 
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(176, 126);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageControl";
            this.Load += new System.EventHandler(this.ImageControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void ImageControl_Load(object sender, EventArgs e)
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, 0);
            int menuItemCount = GetMenuItemCount(hMenu);

            // Removes the last position before the one above it, so the second index is still
            // valid when it is used.
            RemoveMenu(hMenu, menuItemCount - 1, MF_DISABLED | MF_BYPOSITION);
            RemoveMenu(hMenu, menuItemCount - 2, MF_DISABLED | MF_BYPOSITION);

            DrawMenuBar(this.Handle);

            // Fits the picture box to the client area as it is at load time. Later size changes
            // are followed through the box's anchors on all four sides.
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
        }

        public Image Picture
        {
            set
            {
                // The image must not be null, because imageChanged reads its Width and Height.
                this.pictureBox1.Image = value;
                this.imageChanged();
            }

            get
            {
                return this.pictureBox1.Image;
            }
        }

        public int WorkingAreaWidth
        {
            set
            {
                this.workingAreaWidth = value;
            }

            get
            {
                return this.workingAreaWidth;
            }
        }

        public int WorkingAreaHeight
        {
            set
            {
                this.workingAreaHeight = value;
            }

            get
            {
                return this.workingAreaHeight;
            }
        }

        private void imageChanged()
        {
            int imageWidth = this.pictureBox1.Image.Width;
            int imageHeight = this.pictureBox1.Image.Height;
            // Example: a 320x240 image gives a 320x240 client area; the outer window is larger by
            // its borders and title bar.
            this.ClientSize = new System.Drawing.Size(imageWidth, imageHeight);
            this.pictureBox1.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            // This runs last so the docker sees the new client size.
            docker.UpdateAspectRatio();
        }
    }
}

/*
 * A top-most window that hosts a SubtitleControl, stays out of the taskbar and keeps the control
 * sized to its client area. The constructor styles the control from a StyleGuide, setting all
 * margins before location and size so the size step subtracts them, then adds it to the window.
 * Outside code sets the window title and subtitle RTF through SetProperty and reads visibility
 * through GetPropertyBool. A user close request is cancelled, and the last two system menu entries
 * are removed on load.
 */
namespace VisualPlayer.Forms
{
    #region

    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using DockHelper;
    using VisualPlayer.Class;
    using VisualPlayer.Control;

    #endregion

    /// <summary>
    /// The properties controllable by the publicly accessable
    /// interface
    /// </summary>
    public enum SubtitleWinProperty
    {
        TitleText,
        Subtitle,
        /// <summary>
        /// Visible can only be read here: SetProperty ignores it and GetPropertyBool reports
        /// Form.Visible.
        /// </summary>
        Visible
    }

    /// <summary>
    /// Summary description for SubtitleWindow.
    /// </summary>
    public class SubtitleWindow : Form
    {
        public SubtitleControl subtitleUI;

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

        #region Definitions

        private const int MF_BYPOSITION = 0x400;

        private const int MF_DISABLED = 0x2;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        private FormDockHelper docker;

        /// <summary>
        /// Gets Docker.
        /// </summary>
        public FormDockHelper Docker
        {
            get
            {
                return this.docker;
            }
        }

        public SubtitleWindow(ref StyleGuide styleGuide)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.AutoScaleMode = AutoScaleMode.Dpi;

            // The window is docked to no other form (null) and does not keep an aspect ratio.
            this.docker = new FormDockHelper(this, null, FormDockHelper.DockLocation.Center, false);
            this.subtitleUI = new SubtitleControl();
            // A newly built form has no Owner yet, so Parent is normally null here until
            // Controls.Add below makes the window the parent.
            this.subtitleUI.Parent = this.Owner;

            // Configure UI values
            if (styleGuide == null)
            {
                // With no style guide, the control is created but never added to the window, so
                // nothing is shown.
                return;
            }

            this.subtitleUI.SetProperty(
                SubtitlePropertyType.PanelColour,
                styleGuide.GetPropertyColor(StyleGuideType.SubtitlePanelColor));

            this.subtitleUI.SetProperty(
                SubtitlePropertyType.MarginTopTextBox,
                styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginTop));

            this.subtitleUI.SetProperty(
                SubtitlePropertyType.MarginLeftTextBox,
                styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginLeft));

            this.subtitleUI.SetProperty(
                SubtitlePropertyType.MarginRightTextBox,
                styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginRight));

            this.subtitleUI.SetProperty(
                SubtitlePropertyType.MarginBottomTextBox,
                styleGuide.GetPropertyInt(StyleGuideType.SubtitleMarginBottom));

            // Location and Size come after all four margins, so the text box lands at (left, top)
            // and shrinks by both margin pairs. For example, a 296x80 client area with 5-pixel
            // margins gives a 286x70 box at (5, 5).
            this.subtitleUI.SetProperty(SubtitlePropertyType.Location, new System.Drawing.Point(0, 0));
            this.subtitleUI.SetProperty(
                SubtitlePropertyType.Size,
                new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height));

            this.Controls.Add(this.subtitleUI);
            this.subtitleUI.Enabled = true;
            this.subtitleUI.Visible = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SubtitleWindow));

            this.SuspendLayout();

            // 
            // SubtitleWindow
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(296, 80);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubtitleWindow";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(1, 1, 1);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SubtitleWindow_FormClosing);
            this.Load += new System.EventHandler(this.SubtitleWindow_Load);
            this.Resize += new System.EventHandler(this.VideoscreenWindow_Resize);
            this.ResumeLayout(false);
        }
        #endregion

        public void SetProperty(SubtitleWinProperty property, string text)
        {
            switch (property)
            {
                case SubtitleWinProperty.TitleText:
                    this.Text = text;
                    break;

                case SubtitleWinProperty.Subtitle:
                    // The string is passed on as RTF, and a null or empty string clears the box.
                    this.subtitleUI.SetProperty(SubtitlePropertyType.Text, text);
                    break;
            }
        }

        /// <summary>
        /// Method to call if the property is a boolean, will return false
        /// if the property is not a boolean one
        /// </summary>
        /// <param name="property">
        /// The property.
        /// </param>
        public bool GetPropertyBool(SubtitleWinProperty property)
        {
            var value = false;

            // Any other property falls through to false.
            if (property == SubtitleWinProperty.Visible)
            {
                value = this.Visible;
            }

            return value;
        }

        private void SubtitleWindow_Load(object sender, EventArgs e)
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, 0);
            int menuItemCount = GetMenuItemCount(hMenu);

            // Removes the last position before the one above it, so the second index is still
            // valid.
            RemoveMenu(hMenu, menuItemCount - 1, MF_DISABLED | MF_BYPOSITION);
            RemoveMenu(hMenu, menuItemCount - 2, MF_DISABLED | MF_BYPOSITION);
            DrawMenuBar(this.Handle);
        }

        private void VideoscreenWindow_Resize(object obj, EventArgs args)
        {
            // Keeps the control, its panel and the inset text box matching the new client size.
            this.subtitleUI.SetProperty(
                SubtitlePropertyType.Size,
                new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height));
        }

        /// <summary>
        /// Handle the window close event
        /// </summary>
        private void SubtitleWindow_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only a user close is cancelled. Closes for other reasons, such as application exit
            // or Windows shutdown, go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }
    }
}

/*
 * Wraps an existing form and its picture control for video display. It creates a FormDockHelper
 * from that form, the dock form and a dock location, passing keepAspect through. At construction
 * it also strips the last two entries from the form's system menu through user32 calls. The Video
 * and PictureBox properties only swap the stored references; the docker is not rebuilt when they
 * change.
 */
namespace VisualPlayer.Class
{
    #region

    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using DockHelper;

    #endregion

    public class VideoForm
    {
        #region Imports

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

        /// <summary>
        /// These are the flags passed to RemoveMenu. MF_BYPOSITION makes npos a zero-based position
        /// in the menu rather than a command ID.
        /// </summary>
        private const int MF_BYPOSITION = 0x400;

        private const int MF_DISABLED = 0x2;

        #endregion

        private Form videoForm;
        private Control videoPictureBox;

        private FormDockHelper docker;

        public FormDockHelper Docker
        {
            get
            {
                return this.docker;
            }
        }

        /**
         * Create a VideoForm and optionally disable keepAspect when you don't want the docker to manage the formsize for aspectratio. 
         */
        public VideoForm(Form dockForm, Form form, Control picturebox, FormDockHelper.DockLocation dockLoc, bool keepAspect = true)
        {
            docker = new FormDockHelper(form, dockForm, dockLoc, keepAspect);
            this.videoForm = form;
            this.videoPictureBox = picturebox;
            // Reading form.Handle inside this call creates the window handle if the form has none
            // yet, so the menu edit can run before the form is shown.
            this.disbleCloseOnWindow(form);
        }

        /// <summary>
        /// VideoForm destructor
        /// </summary>
        ~VideoForm()
        {
            this.videoForm = null;
            this.videoPictureBox = null;
        }

        public Form Video
        {
            set
            {
                this.videoForm = value;
            }

            get
            {
                return this.videoForm;
            }
        }

        public Control PictureBox
        {
            set
            {
                this.videoPictureBox = value;
            }
            get
            {
                return this.videoPictureBox;
            }
        }

        /// <summary>
        /// Disables the program level close window if and when
        /// an external application window has focus and a user
        /// attempts to close it.
        /// </summary>
        private void disbleCloseOnWindow(Form form)
        {
            try
            {
                // Passing 0 for revert returns the window's own copy of the system menu, which can
                // be edited.
                var hMenu = GetSystemMenu(form.Handle, 0);
                var menuItemCount = GetMenuItemCount(hMenu);

                // disable the close button

                RemoveMenu(hMenu, menuItemCount - 1, MF_DISABLED | MF_BYPOSITION);

                // The last entry is removed first so that position menuItemCount - 2 still points
                // at the entry before it. In the other order, the second call would name a
                // position past the end. For example, with 7 entries, positions 6 and then 5 are
                // removed.
                RemoveMenu(hMenu, menuItemCount - 2, MF_DISABLED | MF_BYPOSITION);

                // Redraws the non-client area so the title bar reflects the shortened menu.
                DrawMenuBar(form.Handle);
            }
            catch
            {
                throw;
            }
        }
    }
}

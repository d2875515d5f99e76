using System;
using System.Drawing;
using System.Windows.Forms;

namespace DockHelper
{
    /// <summary>
    /// Docks a form beside its parent form: LEFT puts it against the parent's left edge, RIGHT
    /// against its right edge (both top-aligned), CENTER centred under the parent. The form follows
    /// the parent when the parent moves or resizes. With no parent form the form is free.
    /// </summary>
    public class FormDockHelper
    {
        /// <summary>
        /// CENTER/Center and LEFT/Left are one value each.
        /// </summary>
        public enum DockLocation
        {
            CENTER = 0,
            Center = CENTER,
            LEFT = 1,
            Left = LEFT,
            RIGHT = 2
        }

        #region member variables
        private Form form;
        private Form parentForm;
        private DockLocation dockLocation;
        private Point dockOffset = Point.Empty;
        private bool keepAspectRatio;
        private float aspectRatio;          // client width / client height
        private bool fillToRight;
        private Size maxSize = Size.Empty;  // outer size; empty means no cap
        private Size lastClientSize;
        private bool resizing;
        #endregion

        public FormDockHelper(Form form, Form parentForm, DockLocation dockLocation, bool keepAspectRatio)
        {
            this.form = form;
            this.dockLocation = dockLocation;
            this.keepAspectRatio = keepAspectRatio;
            UpdateAspectRatio();
            lastClientSize = form.ClientSize;
            form.Resize += new EventHandler(form_Resize);
            form.Disposed += new EventHandler(form_Disposed);
            SwitchParentForm(parentForm);
        }

        #region Methods
        /// <summary>
        /// Docks the form to another parent form, or frees it with null.
        /// </summary>
        public void SwitchParentForm(Form newParent)
        {
            if (parentForm != null)
            {
                parentForm.LocationChanged -= new EventHandler(parent_Changed);
                parentForm.SizeChanged -= new EventHandler(parent_Changed);
            }
            parentForm = newParent;
            if (parentForm != null)
            {
                parentForm.LocationChanged += new EventHandler(parent_Changed);
                parentForm.SizeChanged += new EventHandler(parent_Changed);
                // The docked place must not be replaced by a default position when the form is shown.
                form.StartPosition = FormStartPosition.Manual;
                UpdateLocation();
            }
        }

        /// <summary>
        /// Shifts the docked place by offset.
        /// </summary>
        public void SetDockOffset(Point offset)
        {
            dockOffset = offset;
            UpdateLocation();
        }

        /// <summary>
        /// With fill on, the docked form is widened to take the room to its right: a LEFT form
        /// runs from the screen's left edge to the parent, a RIGHT or CENTER form from its left
        /// edge to the screen's right edge. It is never made narrower.
        /// </summary>
        public void FillToRight(bool fill)
        {
            fillToRight = fill;
            UpdateLocation();
        }

        /// <summary>
        /// Turning it on takes the form's present client shape as the ratio to keep.
        /// </summary>
        public void SetKeepAspectRatio(bool keep)
        {
            keepAspectRatio = keep;
            if (keep)
                UpdateAspectRatio();
        }

        /// <summary>
        /// Takes the form's present client shape as the ratio to keep.
        /// </summary>
        public void UpdateAspectRatio()
        {
            Size client = form.ClientSize;
            if (client.Width > 0 && client.Height > 0)
                aspectRatio = client.Width / (float)client.Height;
        }

        /// <summary>
        /// Caps the form's outer size (Size.Empty or 0,0: no cap) and shrinks it to fit.
        /// </summary>
        public void UpdateMaxSize(Size size)
        {
            maxSize = size;
            fitInto(limit());
            form.MaximumSize = maxSize;
            UpdateLocation();
        }

        /// <summary>
        /// Shrinks the form to fit the working area of its screen and the cap, then docks it.
        /// </summary>
        public void ResizeToFitScreen()
        {
            fitInto(limit());
            UpdateLocation();
        }

        /// <summary>
        /// Moves the form to its docked place. Does nothing while it has no parent form.
        /// </summary>
        public void UpdateLocation()
        {
            if (parentForm == null || form.IsDisposed)
                return;

            Rectangle parent = parentForm.Bounds;
            Rectangle area = Screen.FromControl(parentForm).WorkingArea;
            Size size = form.Size;
            Point location;
            switch (dockLocation)
            {
                case DockLocation.LEFT:
                    if (fillToRight)
                        size.Width = Math.Max(size.Width, parent.Left - area.Left);
                    location = new Point(parent.Left - size.Width, parent.Top);
                    break;
                case DockLocation.RIGHT:
                    if (fillToRight)
                        size.Width = Math.Max(size.Width, area.Right - parent.Right);
                    location = new Point(parent.Right, parent.Top);
                    break;
                default:
                    location = new Point(parent.Left + (parent.Width - size.Width) / 2, parent.Bottom);
                    if (fillToRight)
                        size.Width = Math.Max(size.Width, area.Right - location.X);
                    break;
            }
            location.Offset(dockOffset);
            form.Bounds = new Rectangle(location, size);
        }

        private Size limit()
        {
            Rectangle area = Screen.FromControl(parentForm ?? form).WorkingArea;
            Size size = area.Size;
            if (maxSize.Width > 0)
                size.Width = Math.Min(size.Width, maxSize.Width);
            if (maxSize.Height > 0)
                size.Height = Math.Min(size.Height, maxSize.Height);
            return size;
        }

        /// <summary>
        /// Shrinks the form to an outer size within limit, keeping the client shape when the aspect
        /// ratio is kept.
        /// </summary>
        private void fitInto(Size limit)
        {
            Size border = form.Size - form.ClientSize;
            Size client = form.ClientSize;
            int maxWidth = limit.Width - border.Width;
            int maxHeight = limit.Height - border.Height;
            if (client.Width <= maxWidth && client.Height <= maxHeight)
                return;

            if (keepAspectRatio && aspectRatio > 0)
            {
                int width = Math.Min(maxWidth, (int)(maxHeight * aspectRatio));
                client = new Size(width, (int)Math.Round(width / aspectRatio));
            }
            else
            {
                client = new Size(Math.Min(client.Width, maxWidth), Math.Min(client.Height, maxHeight));
            }
            setClientSize(client);
        }

        private void setClientSize(Size client)
        {
            resizing = true;
            try
            {
                form.ClientSize = client;
            }
            finally
            {
                resizing = false;
                lastClientSize = form.ClientSize;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// A hidden form is not moved; UpdateLocation moves it when called directly.
        /// </summary>
        private void parent_Changed(object sender, EventArgs e)
        {
            if (form.Visible)
                UpdateLocation();
        }

        /// <summary>
        /// While the aspect ratio is kept, a resize that changes only the width or only the height
        /// takes the other along. A change of both (a new picture, a corner drag) is taken as it is.
        /// </summary>
        private void form_Resize(object sender, EventArgs e)
        {
            if (resizing || form.WindowState != FormWindowState.Normal)
                return;

            Size client = form.ClientSize;
            bool widthChanged = client.Width != lastClientSize.Width;
            bool heightChanged = client.Height != lastClientSize.Height;
            lastClientSize = client;
            if (keepAspectRatio && aspectRatio > 0 && widthChanged != heightChanged)
            {
                if (widthChanged)
                    client.Height = (int)Math.Round(client.Width / aspectRatio);
                else
                    client.Width = (int)Math.Round(client.Height * aspectRatio);
                setClientSize(client);
            }

            // A form docked on the left keeps its right edge against the parent.
            if (form.Visible)
                UpdateLocation();
        }

        private void form_Disposed(object sender, EventArgs e)
        {
            SwitchParentForm(null);
        }
        #endregion
    }
}

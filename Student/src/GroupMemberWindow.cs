/*
 * A fixed-size tool window that shows group member names in a list box styled from the style
 * guide. On load it removes the last two system-menu entries, so the user cannot close it from
 * there. Callers set the title, the placeholder name and the tooltip through the string overload
 * of SetProperty, then fill the list through the string-array overload. Null names are shown as
 * the current placeholder, so DefaultUserName must be set before the list to affect it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace StudentApplication
{
	/// <summary>
	/// Summary description for GroupMemberWindow.
	/// </summary>
	public class GroupMemberWindow : System.Windows.Forms.Form
	{
        #region DECLARATIONS

        // Integer properties
        private int ctrlTopMargin;
        private int ctrlLeftMargin;
        private int ctrlRightMargin;
        private System.Windows.Forms.ListBox groupMembersListBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private int ctrlBottomMargin;
        /// <summary>
        /// Placeholder shown for null entries in the member list. Changing it affects only lists
        /// set afterwards, not names already in the box.
        /// </summary>
        private string userDefaultName = "?";

		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tells RemoveMenu to treat its position argument as a zero-based item index rather than a
        /// command id.
        /// </summary>
        const int MF_BYPOSITION = 0x400;
        const int MF_DISABLED = 0x2;


        //GetSystemMenu Api function
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, int revert);
        /// <summary>
        /// The item count is used to address the last two system-menu entries by position.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetMenuItemCount(IntPtr hmenu);
        /// <summary>
        /// Removes a menu item from the window's system menu.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int RemoveMenu(IntPtr hmenu, int npos, int wflags);
        /// <summary>
        /// Redraws the window frame so the system-menu change is shown.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hwnd);

        #endregion DECLARATIONS

        #region PUBLIC METHODS

        public GroupMemberWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)  
		{
			// Creates the list box and tooltip at designer positions before the style guide
			// adjusts them.
			InitializeComponent();

            AutoScaleMode = AutoScaleMode.Dpi;

            // Without a style guide the designer layout and colours stay. The bitmap library is
            // not used by this window.
            if (styleGuide == null)
                return;



			// Set up initial properties
			this.ctrlTopMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginTop);
			this.ctrlLeftMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginLeft);
			this.ctrlRightMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginRight);
            this.ctrlBottomMargin = styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom);

            // List box
            // --------
            this.groupMembersListBox.Location = new Point(this.ctrlTopMargin, this.ctrlLeftMargin);
            // The list fills the client area minus the margins. For example, a 182 x 166 client
            // area with 8-pixel margins gives a 166 x 150 list.
            this.groupMembersListBox.Size = new Size(this.ClientSize.Width - this.ctrlLeftMargin - this.ctrlRightMargin, this.ClientSize.Height  - this.ctrlTopMargin - this.ctrlBottomMargin);
            // The list keeps its own background colour, separate from the popup colour applied to
            // the form below.
            this.groupMembersListBox.BackColor = styleGuide.GetPropertyColor(StyleGuideType.ListBoxBackgroundColor);

			this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

        } // GroupMemberWindow



        //----------------------------------------------------------------------------------
        // DIPOSE METHOD

		protected override void Dispose( bool disposing )
		{
			// The components container owns toolTip1, so disposing it also releases the tooltip.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        } // Dispose

       
        //----------------------------------------------------------------------------------
        // INITIALIZE COMPONENT
		
		private void InitializeComponent()
		{  
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupMemberWindow));
            this.groupMembersListBox = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // groupMembersListBox
            // 
            this.groupMembersListBox.Location = new System.Drawing.Point(8, 8);
            this.groupMembersListBox.Name = "groupMembersListBox";
            this.groupMembersListBox.Size = new System.Drawing.Size(150, 147);
            this.groupMembersListBox.TabIndex = 0;
            // 
            // GroupMemberWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(182, 166);
            this.Controls.Add(this.groupMembersListBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(190, 200);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(190, 200);
            this.Name = "GroupMemberWindow";
            this.Load += new System.EventHandler(this.GroupMemberWindow_Load);
            this.ResumeLayout(false);

        }

        #endregion PUBLIC METHODS

        #region NOTIFICATION METHODS

        //----------------------------------------------------------------------------------
        // WIDOW LOAD EVENT

        /// <summary>
        /// Called when window is loaded. 
        /// </summary>
        /// <param name="sender">System.Object</param>
        /// <param name="e">EventArgs</param>
        private void GroupMemberWindow_Load(object sender, EventArgs e)
        {    
            // Remove close button
            IntPtr hmenu = GetSystemMenu(this.Handle, 0);
            // Uses the window handle, which exists by the time Load runs, to read the system
            // menu's current item count.
            int menuItemCount = GetMenuItemCount(hmenu);
            // Removes the last item first. The second-to-last item then keeps its index of count -
            // 2. In the reverse order, the last item would shift down and count - 1 would no
            // longer name an item.
            RemoveMenu(hmenu, menuItemCount -1, MF_BYPOSITION|MF_DISABLED);
            RemoveMenu(hmenu, menuItemCount -2, MF_BYPOSITION|MF_DISABLED);
            // Without this redraw the title bar could keep showing the removed entries until its
            // next repaint.
            DrawMenuBar(this.Handle); 

            // Keep on top
            this.BringToFront();

        } // GroupMemberWindow_Load
       

        //----------------------------------------------------------------------------------
        // SET PROPERTY: STRING

        /// <summary>
        /// Set value to forms textbox
        /// </summary>
        /// <param name="property">GMessageWindowProperty: id of component where string is set</param>
        /// <param name="text">String: string value what is set</param>
        public void SetProperty(GMessageWindowProperty property, string text)
        {
            // Each case updates one part of the window. Any other property value is ignored.
            switch (property)
            {  
                case GMessageWindowProperty.TitleText:
                    this.Text = text;
                    break;

                case GMessageWindowProperty.DefaultUserName:
                    // Only stored here. It appears only when a later list update meets a null
                    // name.
                    this.userDefaultName = text;
                    break;

                case GMessageWindowProperty.GroupMembersTooltip:
                    // The tooltip is attached to the list box rather than the form, so it shows
                    // only while hovering over the list.
                    this.toolTip1.SetToolTip(this.groupMembersListBox, text);
                    break;
            } // switch
        } // SetProperty


        //----------------------------------------------------------------------------------
        // SET PROPERTY: STRING ARRAY
       
        /// <summary>
        /// Set a string array to listbox
        /// </summary>
        /// <param name="property">GMessageWindowProperty: Component id</param>
        /// <param name="userNameList">String[]: Values that are shown in list box</param>
        public void SetProperty(GMessageWindowProperty property, string[] userNameList)
        {
            // Only GroupMemberNames is handled. Every other property leaves the list unchanged.
            if (property == GMessageWindowProperty.GroupMemberNames)
            {
                // The list is cleared before the null check, so passing a null array empties the
                // list.
                this.groupMembersListBox.Items.Clear();

                if (userNameList != null)
                {
                    // Add to list box
                    foreach(string name in userNameList)
                    {
                        // Keeps one row per array entry. For example, {"a", null, "b"} with the
                        // default placeholder shows a, ?, b.
                        if (name != null)
                            this.groupMembersListBox.Items.Add(name);
                        else
                            this.groupMembersListBox.Items.Add(this.userDefaultName);
                    } // foreach
                }
            }
        } // SetProperty

        #endregion NOTIFICATION METHODS

    } // class GroupMemberWindow
} // namespace StudentApplication

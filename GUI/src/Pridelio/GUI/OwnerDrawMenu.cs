using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Pridelio.GUI
{
    /// <summary>
    /// Owner draws menu items with icons, check icons and separators.
    /// </summary>
    public class OwnerDrawMenu : IDisposable
    {
        /// <summary>
        /// List of menu items that are owner draw.
        /// </summary>
        private ArrayList Data;

        /// <summary>
        /// Struct representing a menu item.
        /// </summary>
        private struct MenuItemData
        {
            /// <summary>
            /// Menu number.
            /// </summary>
            public int ItemNumber;

            /// <summary>
            /// Menu item.
            /// </summary>
            public MenuItem MenuItem;

            /// <summary>
            /// Menu icon.
            /// </summary>
            public Icon Icon;

            /// <summary>
            /// Icon drawing rectangle.
            /// </summary>
            public Rectangle IconBounds;

            /// <summary>
            /// Menu text X position.
            /// </summary>
            public int TextX;

            /// <summary>
            /// Menu text Y position.
            /// </summary>
            public int TextY;

            /// <summary>
            /// Menu font face.
            /// </summary>
            public Font Font;

            /// <summary>
            /// Menu font color.
            /// </summary>
            public Color TextColor;

            /// <summary>
            /// Menu item width.
            /// </summary>
            public int ItemWidth;

            /// <summary>
            /// Menu item height.
            /// </summary>
            public int ItemHeight;

            /// <summary>
            /// Indicates if the current menu item is a seperator.
            /// </summary>
            public bool IsSeparator;

            /// <summary>
            /// Check icon.
            /// </summary>
            public Icon CheckIcon;
        }

        /// <summary>
        /// Font use to draw text.
        /// </summary>
        private Font TextFontFace;

        /// <summary>
        /// Color used to draw text.
        /// </summary>
        private Color TextFontColor;

        /// <summary>
        /// X position for drawing / measuring.
        /// </summary>
        private int ItemX;

        /// <summary>
        /// Y position for drawing / measuring.
        /// </summary>
        private int ItemY;

        /// <summary>
        /// Constructor for OwnerdrawMenu.
        /// </summary>
        public OwnerDrawMenu()
        {
            Data = new ArrayList();
            TextFontFace = SystemInformation.MenuFont;
            TextFontColor = SystemColors.MenuText;
        }

        /// <summary>
        /// Initializes the OwnerDrawMenu class with a custom font.
        /// </summary>
        /// <param name="Font">Font used for menu items.</param>
        public OwnerDrawMenu(Font Font)
        {
            // Defaults are set before the null check so a null font still leaves a usable system
            // font and colour.
            Data = new ArrayList();
            TextFontFace = SystemInformation.MenuFont;
            TextFontColor = SystemColors.MenuText;
            if ((Font is null))
                return;
            TextFontFace = Font;
            // Fonts larger than 12 points are cut down to 12 so text fits the fixed 20-pixel item
            // height.
            if (TextFontFace.Size > 12.0f)
                TextFontFace = new Font(TextFontFace.Name, 12.0f, TextFontFace.Style);
        }

        /// <summary>
        /// Initializes the OwnerDrawMenu class.
        /// </summary>
        /// <param name="TextColor">Color to use for menu items.</param>

        public OwnerDrawMenu(Color TextColor)
        {
            Data = new ArrayList();
            TextFontFace = SystemInformation.MenuFont;
            TextFontColor = SystemColors.MenuText;
            TextFontColor = TextColor;
        }

        /// <summary>
        /// Initializes the OwnerDrawMenu class with a custom font and color.
        /// </summary>
        /// <param name="Font">Font to use for menu items.</param>
        /// <param name="TextColor">Color to use for menu items.</param>
        public OwnerDrawMenu(Font Font, Color TextColor)
        {
            // With a null font the colour is ignored too, because the early return comes before
            // the colour is stored.
            Data = new ArrayList();
            TextFontFace = SystemInformation.MenuFont;
            TextFontColor = SystemColors.MenuText;
            if ((Font is null))
                return;
            TextFontColor = TextColor;
            TextFontFace = Font;
            if (TextFontFace.Size > 12.0f)
                TextFontFace = new Font(TextFontFace.Name, 12.0f, TextFontFace.Style);
        }

        /// <summary>
        /// Dispose of draw objects.
        /// </summary>
        public void Dispose()
        {
            // The font is disposed even when it is the shared system menu font, so this object
            // must not be used after Dispose.
            Data.Clear();
            if (!(TextFontFace is null))
                TextFontFace.Dispose();
        }

        /// <summary>
        /// Owner draws the menu item specified.
        /// </summary>
        /// <param name="MenuItem">Menu item to draw.</param>
        /// <param name="Icon">Menu item icon.</param>
        /// <param name="MenuItemNumber">Menu item number.</param>
        /// <param name="IsSeperator">Indicates if the item is a seperator.</param>
        /// <param name="CheckIcon">Icon to display when IsChecked = true.</param>
        public void Add(MenuItem MenuItem, Icon Icon, int MenuItemNumber, bool IsSeperator, Icon CheckIcon)
        {
            Add(MenuItem, Icon, MenuItemNumber, IsSeperator, TextFontFace, TextFontColor, CheckIcon);
        }

        /// <summary>
        /// Owner draws the menu item specified.
        /// </summary>
        /// <param name="MenuItem">Menu item to draw.</param>
        /// <param name="Icon">Menu item icon.</param>
        /// <param name="MenuItemNumber">Menu item number.</param>
        /// <param name="IsSeperator">Indicates if the item is a seperator.</param>
        public void Add(MenuItem MenuItem, Icon Icon, int MenuItemNumber, bool IsSeperator)
        {
            Add(MenuItem, Icon, MenuItemNumber, IsSeperator, TextFontFace, TextFontColor, null);
        }

        /// <summary>
        /// Owner draws the menu item specified.
        /// </summary>
        /// <param name="MenuItem">Menu item to draw.</param>
        /// <param name="Icon">Menu item icon.</param>
        /// <param name="MenuItemNumber">Menu item number.</param>
        /// <param name="IsSeperator">Indicates if the item is a seperator.</param>
        /// <param name="Font">Font used to draw the menu item.</param>
        public void Add(MenuItem MenuItem, Icon Icon, int MenuItemNumber, bool IsSeperator, Font Font)
        {
            Add(MenuItem, Icon, MenuItemNumber, IsSeperator, Font, TextFontColor, null);
        }

        /// <summary>
        /// Owner draws the menu item specified.
        /// </summary>
        /// <param name="MenuItem">Menu item to draw.</param>
        /// <param name="Icon">Menu item icon.</param>
        /// <param name="MenuItemNumber">Menu item number.</param>
        /// <param name="IsSeperator">Indicates if the item is a seperator.</param>
        /// <param name="Font">Font used to draw the menu item.</param>
        /// <param name="TextColor">Color of draw text.</param>
        /// <param name="CheckIcon">Icon to display when the item is checked.</param>
        public void Add(MenuItem MenuItem, Icon Icon, int MenuItemNumber, bool IsSeperator, Font Font, Color TextColor, Icon CheckIcon)
        {
            // A null item is skipped quietly and never registered.
            if (MenuItem is null)
                return;
            Rectangle rec;
            MenuItemData d = default(MenuItemData);
            // Layout is kept as a running Y offset: item number 0 starts a new menu at Y 0, and
            // every later call moves down from the previous one. Items must therefore be added in
            // display order, numbering from 0 for each menu.
            if (MenuItemNumber == 0)
            {
                ItemX = 2;
                ItemY = 0;
            }
            else
            {
                // The step depends on the kind of the new item, not the previous one: 12 pixels
                // for a separator, 20 for a normal item. Example: item, item, separator gives Y =
                // 0, 20, 32.
                ItemY = Conversions.ToInteger(Operators.AddObject(ItemY, Interaction.IIf(IsSeperator, 12, 20)));
                ItemX = 2;
            }

            // Normal icons sit 2 pixels lower so a 16-pixel icon is centred in a 20-pixel row.
            if (IsSeperator)
                rec = new Rectangle(ItemX, ItemY, 16, 16);
            else
                rec = new Rectangle(ItemX, ItemY + 2, 16, 16);

            // OwnerDraw must be set, or Windows raises neither DrawItem nor MeasureItem for this
            // item.
            MenuItem.OwnerDraw = true;
            // build info struct to put in arraylist
            d.ItemNumber = MenuItemNumber;
            d.Font = Font;
            d.MenuItem = MenuItem;
            d.Icon = Icon;
            // Text starts after the 16-pixel icon plus a 2-pixel gap: X = 2 + 16 + 2 = 20.
            d.TextX = ItemX + 16 + 2;
            d.TextY = ItemY;
            d.IconBounds = rec;
            d.TextColor = TextColor;
            d.IsSeparator = IsSeperator;
            d.CheckIcon = CheckIcon;
            // add to holding array for our menu items - shared by all menus using this ownerdrawmenu object
            Data.Add(d); // add our menu info for programcontrol purpose
                         // assign events to our procedures for drawing and sizing
            MenuItem.DrawItem += new DrawItemEventHandler(MenuDraw);
            // Handlers are attached on every call, so adding the same item twice makes it draw and
            // measure twice.
            MenuItem.MeasureItem += new MeasureItemEventHandler(MenuMeasure);
        }

        /// <summary>
        /// Draws the menu item.
        /// </summary>
        /// <param name="itemInfo">Menu item specific info for drawing.</param>
        /// <param name="e">Event data passed by windows.</param>
        private void MenuDraw(MenuItemData itemInfo, ref DrawItemEventArgs e)
        {
            bool IsSeperatorDraw = default;
            var GrResult = e.Graphics;
            // measure the text so we can work out text position
            var Size = e.Graphics.MeasureString(itemInfo.MenuItem.Text, TextFontFace);
            // Centres the text in a 20-pixel row; with a 14-pixel text height Y is TextY + 3.
            var Position = new PointF(itemInfo.TextX, itemInfo.TextY + (20 - Size.Height) / 2.0f);
            Rectangle rec; // used to create a custom rectangle if required
            SolidBrush br; // simple - used just to pass colors etc do brushes
                           // draw background color depending on draw state
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                rec = new Rectangle(0, (int)Math.Round(Position.Y), e.Bounds.Width, (int)Math.Round(Size.Height));
                br = new SolidBrush(SystemColors.Highlight);
                // The copy passed in is changed here, so highlight text colour lasts only for this
                // paint.
                itemInfo.TextColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(br, rec);
                br.Dispose();
            }
            else if (itemInfo.IsSeparator == false)
            {
                rec = new Rectangle(0, (int)Math.Round(Position.Y), e.Bounds.Width, (int)Math.Round(Size.Height));
                br = new SolidBrush(SystemColors.Menu);
                e.Graphics.FillRectangle(br, rec);
                br.Dispose();
            }

            if (itemInfo.IsSeparator) // draw our seperator
            {
                // The line length uses ItemWidth from the last measure; the 11-pixel offset puts
                // it near the middle of a 12-pixel separator.
                GrResult.DrawLine(new Pen(itemInfo.TextColor, 1), Position.X, Position.Y + 11,
                                  Position.X + itemInfo.ItemWidth + 30, Position.Y + 11);
                IsSeperatorDraw = true;
            }

            if (IsSeperatorDraw == false) // draw our icon and or text
            {
                // A checked item shows only its check icon, and no icon at all when the check icon
                // is null.
                if ((e.State & DrawItemState.Checked) == DrawItemState.Checked)
                {
                    if (!(itemInfo.CheckIcon is null))
                        GrResult.DrawIcon(new Icon(itemInfo.CheckIcon, 16, 16), itemInfo.IconBounds);
                }
                else if (!(itemInfo.Icon is null))
                {
                    GrResult.DrawIcon(new Icon(itemInfo.Icon, 16, 16), itemInfo.IconBounds);
                }

                if (itemInfo.MenuItem.Enabled)
                    GrResult.DrawString(Strings.Replace(itemInfo.MenuItem.Text, "&", string.Empty, 1, -1,
                                                Microsoft.VisualBasic.CompareMethod.Binary), itemInfo.Font,
                                        new SolidBrush(itemInfo.TextColor), Position);
                else
                    GrResult.DrawString(Strings.Replace(itemInfo.MenuItem.Text, "&", string.Empty, 1, -1,
                                                Microsoft.VisualBasic.CompareMethod.Binary), itemInfo.Font,
                                        new SolidBrush(SystemColors.GrayText), Position);
            }
        }

        /// <summary>
        /// Measures the size of the menu item.
        /// </summary>
        /// <param name="itemInfo">Menu item specific info used in sizing.</param>
        /// <param name="e">Windows supplied procedure paramaters.</param>
        private void MenuMeasure(ref MenuItemData itemInfo, ref MeasureItemEventArgs e)
        {
            string ItemText = itemInfo.MenuItem.Text;
            SizeF sizeText;
            // Only the text before the first comma is measured; 30 pixels are added for icon room
            // and padding.
            var textParts = ItemText.Split(',');
            sizeText = e.Graphics.MeasureString(textParts[0].Replace("&", string.Empty), itemInfo.Font);
            e.ItemWidth = (int)Math.Round(sizeText.Width + 30f);
            // Only text equal to "-" gets the 12-pixel separator height; the IsSeparator flag is
            // not used here.
            if (Operators.CompareString(itemInfo.MenuItem.Text, "-", false) == 0)
                e.ItemHeight = 12;
            else
                e.ItemHeight = 20;
            // Saved so MenuDraw can size the separator line.
            itemInfo.ItemHeight = e.ItemHeight;
            itemInfo.ItemWidth = e.ItemWidth;
        }

        /// <summary>
        /// Event used when owner drawing menu items.
        /// </summary>
        private void MenuDraw(object sender, DrawItemEventArgs e)
        {
            // One instance serves many items, so the sender is matched against each stored entry;
            // items not registered are not painted.
            foreach (MenuItemData i in Data)
            {
                var d = i;
                if (d.MenuItem == sender) // check if this object has just since our global object is shared
                {
                    MenuDraw(d, ref e);
                    return;
                }
            }
        }

        /// <summary>
        /// Event used when sizing the menu item.
        /// </summary>
        private void MenuMeasure(object sender, MeasureItemEventArgs e)
        {
            foreach (MenuItemData i in Data)
            {
                var d = i;
                if (d.MenuItem == sender) // check if this object has just since our global object is shared
                {
                    MenuMeasure(ref d, ref e);
                    // The entries are structs held by value, so the changed copy has to be written
                    // back into the list to keep the measured size.
                    Data[Data.IndexOf(i)] = d;
                    return;
                }
            }
        }
    }
}

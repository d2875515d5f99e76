/*
 * Holds the application's fixed look: colours and pixel sizes for popups, the subtitle panel, list
 * boxes, menu labels, text and the main window, each looked up by a StyleGuideType key. Callers
 * use GetPropertyColor for colour keys and GetPropertyInt for size keys. Each method is a switch
 * that maps a key to one private value. A key the method has no case for gets a fallback:
 * DEFAULT_COLOR for colours and 0 for integers. Several keys map to the same value, so changing
 * one constant or field can change more than one key. Nothing in this class changes the values
 * after construction, so calls can come in any order.
 */
namespace VisualPlayer.Class
{
    #region

    using System.Drawing;

    #endregion

    /// <summary>
    /// The style guide type.  Allows referencing of many
    /// colour and my other properties through a single enum
    /// </summary>
    public enum StyleGuideType
    {
        // RGB Colours
        PopupMainBackgroundColor,
        PopupSeparatorAreaBackgroundColor,
        PopupButtonAreaBackgroundColor,
        SubtitlePanelColor,
        ListBoxBackgroundColor,
        /// <summary>
        /// FileLabel, ToolsLabel and HelpLabel background keys all resolve to the single
        /// MENU_LABEL_BACKGROUND_COLOUR field, so they cannot differ.
        /// </summary>
        FileLabelBackgroundColor,
        ToolsLabelBackgroundColor,
        HelpLabelBackgroundColor,
        TextBlueForegroundColor,
        TextBlackForegroundColor,
        TextGreenForegroundColor,
        ActiveTextBackgroundColor,
        InactiveTextBackgroundColor,
        ButtonYellowBackgroundColor,

        // Integers
        PopupSeparatorAreaHeight,
        PopupButtonAreaHeight,
        /// <summary>
        /// PopupSeparatorAreaDY and PopupButtonAreaDY both resolve to the same value as
        /// PopupButtonAreaHeight (40) in GetPropertyInt.
        /// </summary>
        PopupSeparatorAreaDY,
        PopupButtonAreaDY,
        PopupButtonCancelDX,
        PopupButtonCancelDY,
        PopupButtonApplyDX,
        PopupButtonApplyDY,
        PopupButtonHelpDX,
        PopupButtonHelpDY,
        PopupMarginTop,
        PopupMarginBottom,
        PopupMarginRight,
        PopupMarginLeft,
        PopupMarginControl,
        SubtitleMarginTop,
        SubtitleMarginBottom,
        SubtitleMarginRight,
        SubtitleMarginLeft,
        SubtitleMarginBetween,
        /// <summary>
        /// Although it is listed among the integers, this key is answered by GetPropertyColor.
        /// GetPropertyInt has no case for it and returns 0.
        /// </summary>
        PleaseWaitBorderColor,
        PleaseWaitBorderWidth,
        PopupExtraSpaceBottom,

        // Colours of the main window
        MainTitleBackgroundColor,
        MainBackgroundColor,
        MainPlayerBackgroundColor,
        MainBorderColor
    }

    /// <summary>
    /// Summary description for StyleGuide.
    /// </summary>
    public class StyleGuide
    {
        #region Private Variables

        // Popup Dialog Box Constansts
        private const int PopupSeparatorAreaHeight = 1;
        /// <summary>
        /// Returned for PopupButtonAreaHeight and also for PopupSeparatorAreaDY, PopupButtonAreaDY
        /// and PopupExtraSpaceBottom, so changing it moves all four.
        /// </summary>
        private const int PopupButtonAreaHeight = 40;
        /// <summary>
        /// The four popup margins are separate constants with equal values, so each side can be
        /// changed alone.
        /// </summary>
        private const int POPUP_TOP_SPACE = 8;
        private const int POPUP_LEFT_SPACE = 8;
        private const int POPUP_RIGHT_SPACE = 8;
        private const int POPUP_BOTTOM_SPACE = 8;

        /// <summary>
        /// These are read by SubtitleWindow's constructor and passed to SubtitleControl as text box
        /// margins. With 5 pixels on every side, the text box is 10 pixels narrower and 10 pixels
        /// shorter than its panel.
        /// </summary>
        private const int SUBTITLE_TOP_SPACE = 5;
        private const int SUBTITLE_LEFT_SPACE = 5;
        private const int SUBTITLE_RIGHT_SPACE = 5;
        private const int SUBTITLE_BOTTOM_SPACE = 5;
        private const int SUBTITLE_SEPARATOR_SPACE = 5;

        private const int POPUP_CONTROL_SPACE = 8;
        /// <summary>
        /// This is the base step for button positions. PopupButtonCancelDX and PopupButtonHelpDX
        /// return it as is (8), and PopupButtonApplyDX returns it doubled (16).
        /// </summary>
        private const int POPUP_BUTTON_SPACES = 8;
        /// <summary>
        /// Returned for all three button DY keys, so the Cancel, Apply and Help buttons share one
        /// vertical value.
        /// </summary>
        private const int POPUP_BUTTON_HEIGHT_START = 10;

        private const int POPUP_BUTTONCANCEL_RIGHT_SPACES = 8;
        private const int POPUP_BUTTONHELP_LEFT_SPACES = 8;

        // Please wait box dialog, colours and width are already in the lists above
        private const int PLEASE_WAIT_BORDER_WIDTH = 1;

        /// <summary>
        /// Colours are instance fields built with Color.FromArgb(r, g, b), which gives a fully
        /// opaque colour.
        /// </summary>
        private Color POPUP_BG_MAINAREA = Color.FromArgb(229, 240, 250);
        private Color POPUP_BG_SEPARATORAREA = Color.FromArgb(157, 157, 161);
        private Color POPUP_BG_BUTTONAREA = Color.FromArgb(255, 255, 255);

        private Color SUBTITLE_BG_BUTTONAREA = Color.FromArgb(229, 240, 250);

        /// <summary>
        /// GetPropertyColor returns this fallback for any key it has no case for, including every
        /// integer key. It has the same RGB value as the popup main area, subtitle panel, menu
        /// label and active text colours, so a wrong key is hard to spot on screen.
        /// </summary>
        private Color DEFAULT_COLOR = Color.FromArgb(229, 240, 250);

        private Color LISTBOX_BG_COLOR = Color.FromArgb(242, 242, 242);

        /// <summary>
        /// Shared by FileLabelBackgroundColor, ToolsLabelBackgroundColor and
        /// HelpLabelBackgroundColor.
        /// </summary>
        private Color MENU_LABEL_BACKGROUND_COLOUR = Color.FromArgb(229, 240, 250);

        private Color ActiveTextBackgroundColor = Color.FromArgb(229, 240, 250);
        /// <summary>
        /// The inactive text background is the only text background that differs from
        /// DEFAULT_COLOR.
        /// </summary>
        private Color InactiveTextBackgroundColor = Color.FromArgb(179, 210, 239);

        private Color TextBlueForegroundColor = Color.FromArgb(16, 76, 172);
        private Color TextBlackForegroundColor = Color.Black;

        private Color ButtonYellowBackgroundColor = Color.FromArgb(245, 224, 147);

        private Color PLEASE_WAIT_BORDER_COLOUR = Color.FromArgb(121, 121, 121);

        private Color TextGreenForegroundColor = Color.FromArgb(3, 170, 109);

        // Main window: title bar, background, player area and border
        private Color WindowTitleBackgroundColor = Color.FromArgb(255, 255, 255);
        private Color WindowMainBackgroundColor = Color.FromArgb(243, 245, 246);
        private Color PlayerBackgroundColor = Color.FromArgb(246, 248, 249);
        /// <summary>
        /// This has the same RGB value as PlayerBackgroundColor, so with these values the border
        /// and the player area draw in the same colour.
        /// </summary>
        private Color MainBorderColor = Color.FromArgb(246, 248, 249);
        
        #endregion

        /// <summary>
        /// StyleGuide constructor
        /// </summary>
        public StyleGuide()
        {
        }

        #region PubGetAccessors

        /// <summary>
        /// The get property color.
        /// </summary>
        /// <param name="property">
        /// The property.
        /// </param>
        public Color GetPropertyColor(StyleGuideType property)
        {
            // Each case returns a field directly. Color is a struct, so callers get their own copy
            // and cannot change the stored colour through the result.
            switch (property)
            {
                case StyleGuideType.PopupMainBackgroundColor:
                    {
                        return this.POPUP_BG_MAINAREA;
                    }

                case StyleGuideType.PopupSeparatorAreaBackgroundColor:
                    {
                        return this.POPUP_BG_SEPARATORAREA;
                    }

                case StyleGuideType.PopupButtonAreaBackgroundColor:
                    {
                        return this.POPUP_BG_BUTTONAREA;
                    }

                case StyleGuideType.SubtitlePanelColor:
                    {
                        return this.SUBTITLE_BG_BUTTONAREA;
                    }

                case StyleGuideType.ListBoxBackgroundColor:
                    {
                        return this.LISTBOX_BG_COLOR;
                    }

                // PleaseWaitBorderColor is answered here even though the enum lists it with the
                // integer keys.
                case StyleGuideType.PleaseWaitBorderColor:
                    {
                        return this.PLEASE_WAIT_BORDER_COLOUR;
                    }

                case StyleGuideType.FileLabelBackgroundColor:
                    {
                        return this.MENU_LABEL_BACKGROUND_COLOUR;
                    }

                case StyleGuideType.ToolsLabelBackgroundColor:
                    {
                        return this.MENU_LABEL_BACKGROUND_COLOUR;
                    }

                case StyleGuideType.HelpLabelBackgroundColor:
                    {
                        return this.MENU_LABEL_BACKGROUND_COLOUR;
                    }

                case StyleGuideType.ActiveTextBackgroundColor:
                    {
                        return this.ActiveTextBackgroundColor;
                    }

                case StyleGuideType.InactiveTextBackgroundColor:
                    {
                        return this.InactiveTextBackgroundColor;
                    }

                case StyleGuideType.TextBlueForegroundColor:
                    {
                        return this.TextBlueForegroundColor;
                    }

                case StyleGuideType.TextBlackForegroundColor:
                    {
                        return this.TextBlackForegroundColor;
                    }

                case StyleGuideType.ButtonYellowBackgroundColor:
                    {
                        return this.ButtonYellowBackgroundColor;
                    }

                case StyleGuideType.TextGreenForegroundColor:
                    {
                        return this.TextGreenForegroundColor;
                    }

                case StyleGuideType.MainTitleBackgroundColor:
                    {
                        return this.WindowTitleBackgroundColor;
                    }

                case StyleGuideType.MainBackgroundColor:
                    {
                        return this.WindowMainBackgroundColor;
                    }

                case StyleGuideType.MainPlayerBackgroundColor:
                    {
                        return this.PlayerBackgroundColor;
                    }

                case StyleGuideType.MainBorderColor:
                    {
                        return this.MainBorderColor;
                    }

                // Reached by every integer key and by any cast value outside the enum. For
                // example, (StyleGuideType)999 gets DEFAULT_COLOR rather than an exception.
                default:
                    {
                        return this.DEFAULT_COLOR;
                    }

            }
        }

        /// <summary>
        /// The get property int.
        /// </summary>
        /// <param name="property">
        /// The property.
        /// </param>
        public int GetPropertyInt(StyleGuideType property)
        {
            switch (property)
            {
                // Returns the button area height (40), the same value as PopupButtonAreaDY.
                case StyleGuideType.PopupSeparatorAreaDY:
                    {
                        return PopupButtonAreaHeight;
                    }

                case StyleGuideType.PopupButtonAreaDY:
                    {
                        return PopupButtonAreaHeight;
                    }

                case StyleGuideType.PopupButtonCancelDX:
                    {
                        return POPUP_BUTTON_SPACES;
                    }

                case StyleGuideType.PopupButtonCancelDY:
                    {
                        return POPUP_BUTTON_HEIGHT_START;
                    }

                case StyleGuideType.PopupButtonApplyDX:
                    {
                        // Twice the button step: 8 * 2 = 16.
                        return POPUP_BUTTON_SPACES * 2;
                    }

                case StyleGuideType.PopupButtonApplyDY:
                    {
                        return POPUP_BUTTON_HEIGHT_START;
                    }

                case StyleGuideType.PopupButtonHelpDX:
                    {
                        return POPUP_BUTTON_SPACES;
                    }

                case StyleGuideType.PopupButtonHelpDY:
                    {
                        return POPUP_BUTTON_HEIGHT_START;
                    }

                case StyleGuideType.PopupSeparatorAreaHeight:
                    {
                        return PopupSeparatorAreaHeight;
                    }

                case StyleGuideType.PopupButtonAreaHeight:
                    {
                        return PopupButtonAreaHeight;
                    }

                case StyleGuideType.PopupExtraSpaceBottom:
                    {
                        // The extra room under a popup is one button area high.
                        return PopupButtonAreaHeight;
                    }

                case StyleGuideType.PopupMarginTop:
                    {
                        return POPUP_TOP_SPACE;
                    }

                case StyleGuideType.PopupMarginBottom:
                    {
                        return POPUP_BOTTOM_SPACE;
                    }

                case StyleGuideType.PopupMarginRight:
                    {
                        return POPUP_RIGHT_SPACE;
                    }

                case StyleGuideType.PopupMarginLeft:
                    {
                        return POPUP_LEFT_SPACE;
                    }

                case StyleGuideType.SubtitleMarginTop:
                    {
                        return SUBTITLE_TOP_SPACE;
                    }

                case StyleGuideType.SubtitleMarginBottom:
                    {
                        return SUBTITLE_BOTTOM_SPACE;
                    }

                case StyleGuideType.SubtitleMarginRight:
                    {
                        return SUBTITLE_RIGHT_SPACE;
                    }

                case StyleGuideType.SubtitleMarginLeft:
                    {
                        return SUBTITLE_LEFT_SPACE;
                    }

                case StyleGuideType.SubtitleMarginBetween:
                    {
                        return SUBTITLE_SEPARATOR_SPACE;
                    }

                case StyleGuideType.PopupMarginControl:
                    {
                        return POPUP_CONTROL_SPACE;
                    }

                case StyleGuideType.PleaseWaitBorderWidth:
                    {
                        return PLEASE_WAIT_BORDER_WIDTH;
                    }

                // Colour keys (PleaseWaitBorderColor included) and unknown values all return 0. A
                // caller using the wrong method therefore gets a zero size with no error.
                default:
                    {
                        return 0;
                    }
            }
        }

        #endregion PubGetAccessors
    }
}

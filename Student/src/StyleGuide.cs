using System.Drawing;

using BitmapBmpLibraryControl;


namespace StudentApplication {
    /// <summary>
    /// Maps StyleGuideType keys to shared colours and sizes. Keys without a case fall back to a
    /// default rather than failing.
    /// </summary>
    public class StyleGuide {
        // Separator height between main area and button area in the popup window
        private const int PopupSeparatorAreaHeight = 1;

        // Button area height in the popup window
        private const int PopupButtonAreaHeight = 40;  //40=MFI-92

        // Space between the parent and something else in popup window - top
        private const int POPUP_TOP_SPACE = 8;

        // Space between the parent and something else in popup window - left
        private const int POPUP_LEFT_SPACE = 8;

        // Space between the parent and something else in popup window - right
        private const int POPUP_RIGHT_SPACE = 8;

        // Space between the parent and something else in popup window - bottom
        private const int POPUP_BOTTOM_SPACE = 8;


        // Space between the parent and something else in subtitle window - separator
        private const int SUBTITLE_SEPARATOR_SPACE = 5;

        // Space between the parent and something else in subtitle window - top
        private const int SUBTITLE_TOP_SPACE = 5;

        // Space between the parent and something else in subtitle window - left
        private const int SUBTITLE_LEFT_SPACE = 5;

        // Space between the parent and something else in subtitle window - right
        private const int SUBTITLE_RIGHT_SPACE = 5;

        // Space between the parent and something else in subtitle window - bottom
        private const int SUBTITLE_BOTTOM_SPACE = 5;

        // Space between controls in popup window
        private const int POPUP_CONTROL_SPACE = 8;

        // Space between buttons
        private const int POPUP_BUTTON_SPACES = 8;

        // Button height between control area and button area
        private const int POPUP_BUTTON_HEIGHT_START = 10;  //10 = MFI-265

        // Space between cancel button and right
        private const int POPUP_BUTTONCANCEL_RIGHT_SPACES = 8;

        // Space between help button and left
        private const int POPUP_BUTTONHELP_LEFT_SPACES = 8;

        private const int PLEASE_WAIT_BORDER_WIDTH = 1;


        /// <summary>
        /// Parsed from hex strings once per StyleGuide instance. Both forms, with and without a
        /// leading '#', are accepted.
        /// </summary>
        private Color POPUP_BG_MAINAREA = ColorHelper.FromHtml("F3F5F6");
        private Color POPUP_BG_SEPARATORAREA = ColorHelper.FromHtml("F3F5F6");
        private Color POPUP_BG_BUTTONAREA = ColorHelper.FromHtml("FFFFFF");
        private Color SUBTITLE_BG_BUTTONAREA = ColorHelper.FromHtml("FFFFFF");

        private Color DEFAULT_COLOR = ColorHelper.FromHtml("FFFFFF");

        private Color LISTBOX_BG_COLOR = ColorHelper.FromHtml("FFFFFF");
        /// <summary>
        /// Shared by the File, Tools and Help label backgrounds. One change alters all three.
        /// </summary>
        private Color MENU_LABEL_BACKGROUND_COLOUR = ColorHelper.FromHtml("00FFFFFF");
        private Color ActiveTextBackgroundColor = ColorHelper.FromHtml("00FFFFFF");
        private Color InactiveTextBackgroundColor = ColorHelper.FromHtml("00FFFFFF");

        // Foreword text color
        private Color TextBlueForegroundColor = ColorHelper.FromHtml("000000");

        // Foreword text color
        private Color TextBlackForegroundColor = ColorHelper.FromHtml("000000");

        // Button background color
        private Color ButtonYellowBackgroundColor = ColorHelper.FromHtml("#f5e093"); 

        private Color WindowTitleBackgroundColor = ColorHelper.FromHtml("FFFFFF");

        private Color WindowMainBackgroundColor = ColorHelper.FromHtml("F3F5F6");

        private Color PlayerBackgroundColor = ColorHelper.FromHtml("F6F8F9");

        private Color TextGreenForegroundColor = ColorHelper.FromHtml("03AA6D");

        private Color PLEASE_WAIT_BORDER_COLOUR = ColorHelper.FromHtml("#101010");

        #region Constructor/destructor - StyleGuide
        public StyleGuide() {
        }//StyleGuide
        #endregion  Constructor/destructor - StyleGuide



        #region Function - GetPropertyColor
        public Color GetPropertyColor(StyleGuideType property) {
            switch (property) {
                case StyleGuideType.MainBorderColor:
                    // Parsed on every call instead of being held in a field like the other
                    // colours.
                    return ColorHelper.FromHtml("F6F8F9");
                case StyleGuideType.MainTitleBackgroundColor:
                    return WindowTitleBackgroundColor;
                case StyleGuideType.MainBackgroundColor:
                    return WindowMainBackgroundColor;
                case StyleGuideType.MainPlayerBackgroundColor:
                    return PlayerBackgroundColor;

                case StyleGuideType.TextGreenForegroundColor:
                    return TextGreenForegroundColor;

                case StyleGuideType.PopupMainBackgroundColor:
                    return POPUP_BG_MAINAREA;
                case StyleGuideType.PopupSeparatorAreaBackgroundColor:
                    return POPUP_BG_SEPARATORAREA;
                case StyleGuideType.PopupButtonAreaBackgroundColor:
                    return POPUP_BG_BUTTONAREA;
                case StyleGuideType.SubtitlePanelColor:
                    return SUBTITLE_BG_BUTTONAREA;
                case StyleGuideType.ListBoxBackgroundColor:
                    return LISTBOX_BG_COLOR;
                case StyleGuideType.PleaseWaitBorderColor:
                    return PLEASE_WAIT_BORDER_COLOUR;
                case StyleGuideType.FileLabelBackgroundColor:
                    return MENU_LABEL_BACKGROUND_COLOUR;
                case StyleGuideType.ToolsLabelBackgroundColor:
                    return MENU_LABEL_BACKGROUND_COLOUR;
                case StyleGuideType.HelpLabelBackgroundColor:
                    return MENU_LABEL_BACKGROUND_COLOUR;
                case StyleGuideType.ActiveTextBackgroundColor:
                    return ActiveTextBackgroundColor;
                case StyleGuideType.InactiveTextBackgroundColor:
                    return InactiveTextBackgroundColor;
                case StyleGuideType.TextBlueForegroundColor:
                    return TextBlueForegroundColor;

                case StyleGuideType.TextBlackForegroundColor:
                    return TextBlackForegroundColor;

                case StyleGuideType.ButtonYellowBackgroundColor:
                    return ButtonYellowBackgroundColor;

                
                // Any key with no case here, including size keys, gets DEFAULT_COLOR.
                default:
                    return DEFAULT_COLOR;
            }//switch
        }//GetPropertyColor
        #endregion  Function - GetPropertyColor



        #region Function - GetPropertyInt
        /// <summary>
        /// Get the number value from this class
        /// </summary>
        /// <param name="property">Value type you need</param>
        /// <returns></returns>
        public int GetPropertyInt(StyleGuideType property) {
            switch (property) {
                case StyleGuideType.PopupSeparatorAreaHeight:
                    return PopupSeparatorAreaHeight;
                case StyleGuideType.PopupButtonAreaHeight:
                    return PopupButtonAreaHeight;
                case StyleGuideType.PopupMarginTop:
                    return POPUP_TOP_SPACE;
                case StyleGuideType.PopupMarginBottom:
                    return POPUP_BOTTOM_SPACE;
                case StyleGuideType.PopupMarginRight:
                    return POPUP_RIGHT_SPACE;
                case StyleGuideType.PopupMarginLeft:
                    return POPUP_LEFT_SPACE;
                case StyleGuideType.PopupExtraSpaceBottom:
                    return PopupButtonAreaHeight;
                case StyleGuideType.SubtitleMarginTop:
                    return SUBTITLE_TOP_SPACE;
                case StyleGuideType.SubtitleMarginBottom:
                    return SUBTITLE_BOTTOM_SPACE;
                case StyleGuideType.SubtitleMarginRight:
                    return SUBTITLE_RIGHT_SPACE;
                case StyleGuideType.SubtitleMarginLeft:
                    return SUBTITLE_LEFT_SPACE;
                case StyleGuideType.SubtitleMarginBetween:
                    return SUBTITLE_SEPARATOR_SPACE;
                case StyleGuideType.PopupMarginControl:
                    return POPUP_CONTROL_SPACE;
                case StyleGuideType.PleaseWaitBorderWidth:
                    return PLEASE_WAIT_BORDER_WIDTH;
            }//switch
            // Any key with no case returns 0, including colour keys. A missing case therefore
            // yields a zero size with no error.
            return 0;

        }//GetPropertyInt
        #endregion  Function - GetPropertyInt
    }
}

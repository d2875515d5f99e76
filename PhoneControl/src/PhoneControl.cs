/*
 * Shared definitions for the phone control: the command set, two state key strings, and colors for
 * user selection, an active call and call setup.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PhoneControl
{
    /// <summary>
    /// Members are 0 to 10 in order; reordering alters serialized commands.
    /// </summary>
    public enum PhoneCommand { MakeCall, HangUp, HoldCall, AnswerCall, UnHoldCall, ShowFullCallScreen, ShowNormalCallScreen, CallMe, CallingYou, OurSessionIs, Decline }

    public class STMStates
    {
        public const string PhoneState = "Phone/State";
        public const string PhoneSessionName = "Phone/Session";
    }

    class GuiColors
    {
        /// <summary>
        /// Color.FromArgb with three arguments takes red, green and blue from 0 to 255 and gives a
        /// fully opaque color.
        /// </summary>
        public static Color UserSelected = Color.FromArgb(179, 211, 235);
        public static Color CallActive = Color.FromArgb(84, 234, 101);
        public static Color SetupCall = Color.FromArgb(150, 234, 87);
    }

}

using System;
using System.Windows.Forms;
using RegistryReader;
using GUICommon;

namespace StudentApplication
{
    /// <summary>
    /// Identifies a button in the buttonArea component
    /// </summary>
    public enum ButtonareaButton
    {
        /// <summary>
        /// None means no button.
        /// </summary>
        None,
        PlayerButton,		// Player Toggle Button
        ChatButton,			// Chat Button
        CallButton,			// Call Button
        MessageButton,		// Message (Send) Button

        /// <summary>
        /// The three follow buttons act as a group: Repeat, Follow and Independent.
        /// </summary>
        FollowLeft,			// Left Follow synonym aka Repeat
        FollowCenter,		// Center Follow synonym aka Follow
        FollowRight			// Right Follow synonym aka Independent
    }
    /// <summary>
    /// Buttonarea type identifications
    /// </summary>
    public enum ButtonareaEventType
    {
        /// <summary>
        /// Must stay parallel to ButtonareaButton, name for name and in the same order, if values
        /// are converted by number.
        /// </summary>
        None,
        PlayerButton,
        ChatButton,
        CallButton,
        MessageButton,
        FollowLeft,
        FollowCenter,
        FollowRight
    }

    /// <summary>
    /// Delegate for ButtonArea events
    /// </summary>
    public delegate void ButtonareaEventHandler(object sender, ButtonAreaEventArgs e);

}

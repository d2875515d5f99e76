/*
 * Declares the shared vocabulary a chat control and its host use to talk to each other: enums
 * naming commands, chat modes, text properties, on-screen pieces and raised events, plus an
 * event-argument class and a delegate that carry an event kind to a handler. Many enum members are
 * aliases that reuse another member's number, so the two names compare equal and a switch cannot
 * list both as separate cases. A handler of the delegate reads the event kind from the Event
 * property of the MyEventArgs it receives.
 */
namespace ChatControl
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Holds exactly one EventTypeChat value; because Event has a setter, any code holding the
    /// instance can change the kind after construction.
    /// </summary>
    public class MyEventArgs : EventArgs
    {
        private EventTypeChat eventType;
        public MyEventArgs(EventTypeChat type)
        {
            eventType = type;
        }
        public EventTypeChat Event
        {
            get
            {
                return eventType;
            }
            set
            {
                eventType = value;
            }
        }
    }

    /// <summary>
    /// Commands 12 to 15 continue after SetMuteMicIcon (11) so they never collide with an existing
    /// value, while every alias above them reuses a number from 1 to 11.
    /// </summary>
    public enum ChatCommandType
    {
        None = 0,
        Enable = 1,
        Disable = 2,
        FocusToInput = 3,
        ChatMode = 4,
        SetMicIcon = 5,
        SetLED_OFF_Icon = 6,
        SetLED_ON_Icon = 7,
        SetRequestMicIcon = 8,
        SetConference = 9,
        SetMyUser = 10,
        SetMuteMicIcon = 11,
        // The names the student window (019) gives the same commands.
        EnableChat = Enable,
        DisableChat = Disable,
        SetChatMode = ChatMode,
        /// <summary>
        /// OpenTab and SetChatMode both equal ChatMode (4), so receiving code cannot tell which of
        /// the three names a caller used.
        /// </summary>
        OpenTab = ChatMode,
        OpenChatWindow = FocusToInput,
        SetSpeakerIcon = SetMicIcon,
        SetRequestIcon = SetRequestMicIcon,
        SetRequestOnIcon = SetLED_ON_Icon,
        SetRequestOffIcon = SetLED_OFF_Icon,
        SetUser = SetMyUser,
        // Commands of the student window this control has no piece for (flashing, a local text
        // colour, a separate mode view): they are accepted and change nothing.
        Flash_stop = 12,
        SetEditTextLocalColor = 13,
        VisibleChatMode = 14,
        /// <summary>Empties the participants, the messages and the input.</summary>
        RESET_PANEL = 15
    }

    /// <summary>
    /// None is 0, the value of an unset field, and Chat and Roundtable differ from NormalChat and
    /// RoundTable only in spelling, sharing 1 and 2.
    /// </summary>
    public enum ChatMode 
    {
        None = 0,
        NormalChat = 1,
        RoundTable = 2,
        Chat = NormalChat,
        Roundtable = RoundTable
    }
   
    public enum ChatProperty
    {
        None = 0,
        Text = 1,
        LinkClicked = 2,  
        InputText = Text,
        Link = LinkClicked
    }

    public enum ControlType
    {
        None = 0,
        LabelRooms = 1,
        LabelParticipants = 2,
        LabelInput = 3,
        LabelOutput = 4,
        ButtonSend = 5,
        ListBoxParticipants = 6,
        ListBoxOutput = 7,
        ComboBoxRooms = 8,
        TextBoxInput = 9,
        DefaultUserName = 10,
        ButtonRequestMic = 11,
        ButtonShareScreen = 12,
        ImageMic = 13,
        ImageRequestMic = 14,
        LabelChairman = 15,
        TextMuteMicTitle = 16,
        TextMuteMicText = 17,
        TextParticipantGiveMicTitle = 18,
        TextParticipantGiveMicText = 19,
        TextUnMuteMicText = 20,
        TextParticipantRemoveMicText = 21,
        TextMe = 22,
        // The names the student window (019) gives the same pieces.
        Label_RoomList = LabelRooms,
        Label_NameList = LabelParticipants,
        Chat_SpeakerLabel = LabelChairman,
        /// <summary>
        /// Input equals LabelInput (3), not TextBoxInput (9), and Output equals LabelOutput (4);
        /// the boxes themselves are InputBox and OutputBox.
        /// </summary>
        Input = LabelInput,
        Output = LabelOutput,
        SendButton = ButtonSend,
        ParticipantTalking = DefaultUserName,
        MicMuteText = TextMuteMicText,
        MicUnMuteText = TextUnMuteMicText,
        Chairman_MicMuteText = TextMuteMicTitle,
        MicAssignText = TextParticipantGiveMicText,
        Participant_MicMuteText = TextParticipantGiveMicTitle,
        MicRemoveText = TextParticipantRemoveMicText,
        RoomList = ComboBoxRooms,
        NameList = ListBoxParticipants,
        InputBox = TextBoxInput,
        OutputBox = ListBoxOutput,
        Mic = ButtonRequestMic,
        // Pieces of the student window's chat this control does not have: the chair's name in
        // the room list and a close button.
        Room_Chair = 23,
        closeButton = 24,
    }

    public enum EventTypeChat
    {
        None = 0,
        SendButtonClicked = 1,
        RoomSelected = 2,
        LinkClicked = 3,
        AskForFloorRequested = 4,
        AskForFloorRequestCancelled = 5,
        ChatOk = SendButtonClicked,
        Link = LinkClicked,
        /// <summary>
        /// A floor button press maps to requesting the floor (4) and its release to cancelling that
        /// request (5).
        /// </summary>
        FloorButtonPressed = AskForFloorRequested,
        FloorButtonReleased = AskForFloorRequestCancelled,
    }

    /// <summary>
    /// Handlers learn the event kind only through e.Event, since sender is typed as object.
    /// </summary>
    public delegate void MyChatEventHandler(object sender, MyEventArgs e);
}

namespace ChatControl
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Carries only which chat event occurred; the payload (text, room, link) is not part of these
    /// args, and Event is settable after construction.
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
    /// Numeric values are explicit so host and control agree on each command; keep existing numbers
    /// fixed when adding members.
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
        SetMuteMicIcon = 11
    }

    public enum ChatMode 
    {
        None = 0,
        NormalChat = 1,
        RoundTable = 2
    }
   
    public enum ChatProperty
    {
        None = 0,
        Text = 1,
        LinkClicked = 2,  
    }

    /// <summary>
    /// Selects which label, button, image or text the host is adjusting; values 16 to 22 name texts
    /// rather than controls.
    /// </summary>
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
    }

    public enum EventTypeChat
    {
        None = 0,
        SendButtonClicked = 1,
        RoomSelected = 2,
        LinkClicked = 3,
        AskForFloorRequested = 4,
        AskForFloorRequestCancelled = 5,
    }

    /// <summary>
    /// Handlers receive the raising control as sender and read the event kind from e.Event.
    /// </summary>
    public delegate void MyChatEventHandler(object sender, MyEventArgs e);
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ChatControl;
using RoundTableLogic;
using STM.Enums;
using Xunit;

public class ChatTests
{
    const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

    // A left click on a control's window, as the windowing system delivers it.
    static void Click(Control c)
    {
        foreach (int msg in new[] { WM_LBUTTONDOWN, WM_LBUTTONUP })
        {
            var m = Message.Create(c.Handle, msg, (IntPtr)(msg == WM_LBUTTONDOWN ? 1 : 0), (IntPtr)((2 << 16) | 2));
            c.WindowTarget.OnMessage(ref m);
        }
    }

    // The student's microphone button asks for the floor when muted and withdraws the request while
    // asking, one request a click; with the floor, or as chairman, it asks nothing.
    [Fact]
    public void MicButtonAsksForTheFloorAndWithdrawsTheRequest()
    {
        var conference = new Conference(new Item(), "Table");
        var me = RoundTableTests.Join(conference, UserType.Student, Roles.Participant, AudioModes.Silent);
        var chat = new Chat();
        var events = new List<EventTypeChat>();
        // As Student does through the round table: a request or its withdrawal changes my mode.
        chat.EventChat += (s, e) =>
        {
            events.Add(e.Event);
            me.AudioMode = e.Event == EventTypeChat.AskForFloorRequested ? AudioModes.AskingForFloor : AudioModes.Silent;
        };
        using (var form = new Form())
        {
            form.Controls.Add(chat);
            form.Show();
            chat.AddChatParticipant(me, me.User);
            Control button = chat.Controls["RequestMicButton"];

            Click(button);
            Assert.Equal(new[] { EventTypeChat.AskForFloorRequested }, events.ToArray());
            Click(button);
            Assert.Equal(AudioModes.Mute, me.AudioMode);

            conference.SetActiveSpeaker(me, true);
            Click(button);
            me.Role = Roles.Chairman;
            Click(button);
            Assert.Equal(new[] { EventTypeChat.AskForFloorRequested, EventTypeChat.AskForFloorRequestCancelled }, events.ToArray());
        }
    }

    // Given the floor by the round table, the student is shown on air and the request button is off;
    // a new chairman takes the single chairman place and the old one returns to the participants.
    [Fact]
    public void ChatShowsTheFloorAndTheChairman()
    {
        var conference = new Conference(new Item(), "Table");
        var me = RoundTableTests.Join(conference, UserType.Student, Roles.Participant, AudioModes.Silent);
        var first = RoundTableTests.Join(conference, UserType.Student, Roles.Chairman, AudioModes.Speaking);
        var chat = new Chat();
        using (var form = new Form())
        {
            form.Controls.Add(chat);
            form.Show();
            chat.SetCommand(ChatCommandType.SetMyUser, me.User);
            chat.SetCommand(ChatCommandType.SetConference, conference);

            conference.SetActiveSpeaker(me, true);
            chat.UpdateParticipantAudioMode();
            Assert.True(chat.Controls["labelOnAir"].Visible);
            Assert.False(chat.Controls["RequestMicButton"].Enabled);

            me.Role = Roles.Chairman;
            chat.UpdateParticipantRole(me);
            first.Role = Roles.Participant;
            chat.UpdateParticipantRole(first);
            var chairman = ((ListBox)chat.Controls["chairmanListBox"]).Items;
            var participants = ((ListBox)chat.Controls["participantsListBox"]).Items;
            Assert.Equal(new object[] { me }, chairman.Cast<object>().ToArray());
            Assert.True(participants.Contains(first) && !participants.Contains(me));
            Assert.False(chat.Controls["RequestMicButton"].Visible);
        }
    }
}

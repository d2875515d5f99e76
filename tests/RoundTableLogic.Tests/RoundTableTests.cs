using System;
using System.Collections.Generic;
using RoundTableLogic;
using STM.Enums;
using STM.Objects;
using Xunit;

// A user or classroom as the state manager hands them out; the round table reads only the user's
// type and tells users apart by identity.
class Item : IUser, IClassRoom
{
    public Item(UserType type = UserType.Student) { Type = type; }
    public UserType Type { get; set; }
    public string Domain => "lab";
    public int WsId => 0;
    public string Name => "Class";
    public IUserInfo Info { get; set; }
    public IUser Parent { get; set; }
    public IUserUpdates UpdateInfo => null;
    IUser IUser.Simple => this;
    IClassRoom IClassRoom.Simple => this;
    public IUser GetAsCopyWithStates(IUserUpdates a_pUpdateInfo) => this;
    public object SimpleItem => this;
    public bool FromDatabase { get; set; }
    public IStateList StateListInterface => null;
    public IUserList UserListInterface => null;
    public ISessionList SessionListInterface => null;
    public object Clone() => this;
}

public class RoundTableTests
{
    internal static Participant Join(Conference c, UserType type, Roles role, AudioModes mode)
    {
        var p = new Participant(new Item(type));
        c.Participants.Add(p);
        p.Role = role;
        p.AudioMode = mode;
        return p;
    }

    // The chairman gives one student the floor: the other students go silent unless they are asking
    // for it; the tutor and the chairman keep their microphones.
    [Fact]
    public void ActiveSpeakerSilencesOnlyStudentsNotAskingForTheFloor()
    {
        var c = new Conference(new Item(), "Table");
        var tutor = Join(c, UserType.Master, Roles.Master, AudioModes.Speaking);
        var chairman = Join(c, UserType.Student, Roles.Chairman, AudioModes.Speaking);
        var speaking = Join(c, UserType.Student, Roles.Participant, AudioModes.Speaking);
        var asking = Join(c, UserType.Student, Roles.Participant, AudioModes.AskingForFloor);
        var next = Join(c, UserType.Student, Roles.Participant, AudioModes.Silent);
        var changed = new List<Participant>();
        c.OnParticipantAudioModeChanged += (s, e) => changed.Add(e.Participant);

        c.SetActiveSpeaker(next, false);
        Assert.Equal(AudioModes.Speaking, speaking.AudioMode);

        c.SetActiveSpeaker(speaking, true);
        Assert.Equal(AudioModes.FullAccess, speaking.AudioMode);
        Assert.Equal(AudioModes.Mute, next.AudioMode);
        Assert.Equal(AudioModes.AskingForFloor, asking.AudioMode);
        Assert.Equal(AudioModes.Speaking, chairman.AudioMode);
        Assert.Equal(AudioModes.Speaking, tutor.AudioMode);
        Assert.Equal(new[] { next, next }, changed.ToArray());
    }

    // The tutor joins as master; a chairman put back among the students loses the floor, and the
    // conference reports the role change before the audio change.
    [Fact]
    public void ChairmanMadeParticipantLosesTheFloor()
    {
        var c = new Conference(new Item(), "Table");
        Assert.Equal(Roles.Master, new Participant(new Item(UserType.Master)).Role);
        var chairman = Join(c, UserType.Student, Roles.Chairman, AudioModes.Speaking);
        var seen = new List<string>();
        c.OnParticipantRoleChanged += (s, e) => seen.Add("role " + e.Role);
        c.OnParticipantAudioModeChanged += (s, e) => seen.Add("audio " + e.AudioMode);

        chairman.Role = Roles.Participant;

        Assert.Equal(AudioModes.Silent, chairman.AudioMode);
        Assert.Equal(new[] { "role Participant", "audio Silent" }, seen.ToArray());
    }

    // Chat lines reach the conference's listeners with their sender; the chat switch reports only
    // real changes; a conference that no owner has taken up cannot send yet.
    [Fact]
    public void ChatLinesAndTheChatSwitchReachListeners()
    {
        var c = new Conference(new Item(), "Table");
        var me = Join(c, UserType.Student, Roles.Participant, AudioModes.Silent);
        Assert.Same(me, c.Participants.Get(me.User));
        Assert.Null(c.Participants.Get(new Item()));
        var lines = new List<string>();
        var switches = new List<bool>();
        c.OnChatMessageReceived += (s, e) => lines.Add((e.Participant == me) + " " + e.Message);
        c.OnChatEnabledChanged += (s, e) => switches.Add(e.Enabled);

        c.ChatItems.AddItem(new ChatItem { Participant = me, Message = "Hello" });
        c.ChatEnabled = true;
        c.ChatEnabled = true;
        c.ChatEnabled = false;

        Assert.Equal(new[] { "True Hello" }, lines.ToArray());
        Assert.Equal(new[] { true, false }, switches.ToArray());
        Assert.Throws<InvalidOperationException>(() => c.SendMessage("Hi"));
    }
}

/*
 * A Windows Forms control lets the user pick a participant from a group session and place, answer,
 * decline or hang up a two-party voice call, exchanging PhoneCommandObject messages with the other
 * party through the state manager. The caller sends CallMe and goes to Calling; the callee goes to
 * Ringing, and on answering it creates a point-to-point session with a random id, sends
 * OurSessionIs and goes to SetupCall, while the caller goes to WaitSetupCall. When the session ADD
 * event arrives, both sides join the session, the answerer starts audio and both go to InACall.
 * The State setter is the hub for every transition: it plays or stops tones, deletes the session
 * on hangup, publishes "Phone/State" for the local user, raises OnCallStateChanged and refreshes
 * the buttons and indicator pictures. SetSTMInterface must run before SetGroup or any call, since
 * most paths use stm. Handlers that touch controls marshal state manager events to the UI thread
 * with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;
using ButtonControl;
using SYNEVELCommon;
using System.Windows.Forms;
using System.Reflection;


namespace PhoneControl
{
    /// <summary>
    /// Summary description for PhoneView.
    /// </summary>
    public class PhoneView : System.Windows.Forms.UserControl
    {
        // The phone view has two jobs locally.
        // When started, it needs to allow the user to select who to call and initiate
        // the actual call.  Once selected, it will send commands to the called user
        // to setup the session for the call and actually manage the call.

        #region Fields

        /// <summary>
        /// current state of the local activity
        /// </summary>
        private MainState mainstate;

        /// <summary>
        /// current state of the phone
        /// </summary>
        private PhoneState state;

        /// <summary>
        /// The class room object to which I have aggreed
        /// </summary>
        private IClassRoom myclassroom;
        /// <summary>
        /// User on the other side of the current phone operation
        /// </summary>
        private IUser destination;

        /// <summary>
        /// Name of the output device the tone player is currently open on. SetAudioPlaybackDevice
        /// compares against it to avoid reopening the same device.
        /// </summary>
        private string audiodevice = "";
        /// <summary>
        /// Folder of the executing assembly with no trailing backslash. Tone paths are built from
        /// it as workingdir + "\\Tones\\&lt;name&gt;.wav".
        /// </summary>
        private string workingdir = "";

        /// <summary>
        /// session associated with this phone operation
        /// </summary>
        private ISession mysession;
        /// <summary>
        /// session string associated with the phone operation
        /// </summary>
        private string mysessionstr;
        /// <summary>
        /// Drawn at the top-left of a participant row whose phone state is Calling, Ringing,
        /// SetupCall or WaitSetupCall. When it is null, no icon is drawn.
        /// </summary>
        private Icon ringingIcon;
        /// <summary>
        /// Drawn on a participant row whose phone state is InACall. When it is null, no icon is
        /// drawn.
        /// </summary>
        private Icon inacallIcon;
        /// <summary>
        /// Created once in the constructor. It is only used to open output players for tones.
        /// </summary>
        private CTesterInterface audioplayer;
        /// <summary>
        /// Output player for ring, answer and hangup tones. It is replaced, and the old one
        /// disposed, whenever the playback device changes.
        /// </summary>
        private ExternalOutputControl toneplayer;
        /// <summary>
        /// When true, the playback-stopped handler reopens looptonename and plays it again, so the
        /// ring repeats until StopTone or another tone clears the flag.
        /// </summary>
        private bool looptone;
        private string looptonename;
        /// <summary>
        /// Read by PlayRingTone each time a ring starts. When set, the ring plays once and is then
        /// followed by Answer instead of looping.
        /// </summary>
        private bool autoanswer;
        /// <summary>
        /// One-shot flag set by PlayRingTone under auto-answer. The playback-stopped handler clears
        /// it and calls Answer.
        /// </summary>
        private bool answerafterringtone;

        /// <summary>
        /// Interface to the client
        /// </summary>
        private IStateManager stm;
        /// <summary>
        /// Session displaying users
        /// </summary>
        private ISession group;
        private System.ComponentModel.IContainer components;

        #endregion Fields

        /// <summary>
        /// Items are IUser objects rather than strings. listParticipants_DrawItem renders each one
        /// from its "name" and "Phone/State" properties.
        /// </summary>
        private ListBox listParticipants;
        private ButtonControl.Button btnCall;
        private ButtonControl.Button btnHangup;
        /// <summary>
        /// Two left/right picture pairs share the same positions. UpdateButtons toggles their
        /// visibility to show the call phase.
        /// </summary>
        private PictureBox pictureLeftNormal;
        private PictureBox pictureRightNormal;
        private PictureBox pictureLeftActive;
        private PictureBox pictureRightActive;

        /// <summary>
        /// Whenever we create the Phone view we're going to need to keep track of audio information.  We priovide
        /// a way to determin audio device information through this constructor.
        /// </summary>
        public PhoneView()
        {
            // With stm null, the handlers and SetMyState return early until SetSTMInterface
            // supplies a manager.
            stm = null;
            group = null;
            myclassroom = null;
            destination = null;
            looptone = false;
            autoanswer = false;
            answerafterringtone = false;

            audioplayer = new CTesterInterface();
            audioplayer.SetDataInterval(20);
            toneplayer = null;
            // toneplayer is still null here, so the same-device shortcut in SetAudioPlaybackDevice
            // cannot apply and an output player is opened.
            SetAudioPlaybackDevice("");
            workingdir = Assembly.GetExecutingAssembly().Location;
            workingdir = Path.GetDirectoryName(workingdir);
            // The trailing backslash is trimmed so the "\\Tones\\" suffix added later does not
            // produce a doubled separator.
            workingdir = workingdir.TrimEnd('\\');
            // The controls must exist before State and ActivityState are assigned, because both
            // setters end in UpdateButtons, which reads and writes the controls.
            InitializeComponent();
            // Assigning through the property runs the transition logic. Any SetMyState call it
            // makes returns at once because stm is still null.
            State = PhoneState.None;
            // Disabled runs DisablePhone, which calls Decline only if a call is pending. It then
            // leaves both buttons disabled.
            ActivityState = MainState.Disabled;

            // Load and create the images.
            SetControlImage(ControlType.ButtonCall, new Bitmap(GetEmbeddedResource("Images.CallUP.png")), new Bitmap(GetEmbeddedResource("Images.CallHOVER.png")), new Bitmap(GetEmbeddedResource("Images.CallDOWN.png")), new Bitmap(GetEmbeddedResource("Images.CallDISABLED.png")));
            // The four images are passed in the order UP, HOVER, DOWN, DISABLED. SetControlImage
            // resizes each button to its first image, so the layout below uses the resized
            // buttons. A resource name that matches nothing yields a null stream, which the Bitmap
            // constructor does not accept.
            SetControlImage(ControlType.ButtonDecline, new Bitmap(GetEmbeddedResource("Images.HangupUP.png")), new Bitmap(GetEmbeddedResource("Images.HangupHOVER.png")), new Bitmap(GetEmbeddedResource("Images.HangupDOWN.png")), new Bitmap(GetEmbeddedResource("Images.HangupDISABLED.png")));
            pictureLeftNormal.Image = new Bitmap(GetEmbeddedResource("Images.LeftNormal.png"));
            pictureLeftActive.Image = new Bitmap(GetEmbeddedResource("Images.LeftActive.png"));
            pictureRightNormal.Image = new Bitmap(GetEmbeddedResource("Images.RightNormal.png"));
            pictureRightActive.Image = new Bitmap(GetEmbeddedResource("Images.RightActive.png"));

            // The picture boxes use AutoSize mode, so once the images are assigned, their Width
            // and Height are the image sizes. The width total covers one left and one right
            // picture side by side.
            int in_use_images_width_total = pictureLeftNormal.Width + pictureRightNormal.Width;
            int in_use_images_height_total = pictureLeftNormal.Height;
            // Calculate where we lay things out...
            // This is the x, y within the control
            int hangup_right_loc = btnHangup.Right;
            // The pictures are centred in the box spanning from the call button's left edge to the
            // hangup button's right edge, and from the list's top down to the call button's top.
            int call_left_loc = btnCall.Left;
            int total_between_call_hangup = hangup_right_loc - call_left_loc;

            int call_top_loc = btnCall.Top;
            int top_loc = listParticipants.Top;
            int total_between_top_bottom = call_top_loc - top_loc;

            // Example with the designer bounds and 48x39 images: span = (254+84) - 155 = 183, so
            // left = 155 + (183-96)/2 = 198. Height span = 180 - 3 = 177, so top = 3 + (177-39)/2
            // = 72.
            int left_loc = call_left_loc + (total_between_call_hangup - in_use_images_width_total) / 2;
            int top_height = top_loc + (total_between_top_bottom - in_use_images_height_total) / 2;

            System.Drawing.Point location_normal = new Point(left_loc, top_height);
            // The right picture sits directly beside the left one. The normal and active versions
            // share a location, so only their visibility decides which one shows.
            System.Drawing.Point location_active = new Point(left_loc + pictureLeftNormal.Width, top_height);

            pictureLeftNormal.Location = location_normal;
            pictureLeftActive.Location = location_normal;

            pictureRightNormal.Location = location_active;
            pictureRightActive.Location = location_active;

            // All four pictures start hidden. UpdateButtons later shows the pair that matches the
            // call state.
            pictureLeftNormal.Visible = false;
            pictureLeftActive.Visible = false;

            pictureRightNormal.Visible = false;
            pictureRightActive.Visible = false;
        }

        /// <summary>
        /// Attach to the state manager, find the classroom I am in and hook the phone events.
        /// </summary>
        /// <param name="istm"></param>
        public void SetSTMInterface(IStateManager istm)
        {
            // A non-null manager is attached and the room is looked up. A null argument detaches
            // the events from the previously stored manager.
            if (istm != null)
            {
                IUser me = null;
                // WhoAmI fills the local user through the ref parameter. This pattern is repeated
                // wherever the local user is needed.
                istm.WhoAmI(ref me);

                //When we set up we're going to "assume" we're in the one room and only.
                //If the stm changed then we're going to add/remove events to our interface.
                myclassroom = null;
                // Rooms whose name contains "CORRIDOR" are skipped, and the first remaining room
                // that lists the local user is taken. If none matches, myclassroom stays null.
                for (int i = 0; i < istm.ClassRoomListInterface.Count; i++)
                {
                    IClassRoom l_clsRoom = istm.ClassRoomListInterface.GetClassRoomInterface(i);
                    if (l_clsRoom.Name.Contains("CORRIDOR")) continue;
                    if (l_clsRoom.UserListInterface != null && l_clsRoom.UserListInterface.Contains(me))
                    {
                        myclassroom = istm.ClassRoomListInterface.GetClassRoomInterface(i);
                        break;
                    }
                }

                // Events are added only when the manager instance differs from the stored one, so
                // calling again with the same manager does not subscribe twice.
                if (stm != istm)
                {
                    istm.CommonOperationsInterface.Events.eventUserObjectReceived +=
                        new STMUserObjectReceived(Events_eventUserObjectReceived);
                    istm.Events.eventClassRoomUserChanged +=
                        new STMClassRoomUserChanged(Events_eventClassRoomUserChanged);
                    istm.Events.eventClassRoomSessionChanged += new STMClassRoomSessionChanged(Events_eventClassRoomSessionChanged);
                    // "Phone/State" is the key SetMyState publishes, so every user's phone state
                    // change redraws the list and re-evaluates the buttons.
                    istm.Events.HookProperty("Phone/State", new STMUserPropertyChanged(UserPhoneStateChanged));
                }
            }
            else if (stm != null)
            {
                // Removing a freshly created delegate works because C# events match delegates by
                // target and method, not by instance.
                stm.CommonOperationsInterface.Events.eventUserObjectReceived -=
                       new STMUserObjectReceived(Events_eventUserObjectReceived);
                stm.Events.eventClassRoomUserChanged -=
                    new STMClassRoomUserChanged(Events_eventClassRoomUserChanged);
                stm.Events.eventClassRoomSessionChanged -= new STMClassRoomSessionChanged(Events_eventClassRoomSessionChanged);
                stm.Events.UnhookProperty("Phone/State", new STMUserPropertyChanged(UserPhoneStateChanged));
            }
            // stm is stored last, so the stm != istm test above compares against the previous
            // manager.
            stm = istm;
        }
        /// <summary>
        /// Set the audio output device for this particular view.
        /// </summary>
        /// <param name="devicename"></param>
        public void SetAudioPlaybackDevice(string devicename)
        {
            // Returns early only if a player is already open on the same device name.
            if (toneplayer != null && audiodevice != null && audiodevice.Equals(devicename))
                return;

            audiodevice = devicename;
            // The old player is disposed before it is replaced, so only one output stays open.
            if (toneplayer != null)
                toneplayer.Dispose();
            toneplayer = audioplayer.OpenOutput(audiodevice, null);
            // The stopped handler is attached to each new player, so looping and auto-answer keep
            // working after a device change.
            toneplayer.OnPlaybackStopped += new ExternalOutputControl.OnPlaybackStoppedHandler(toneplayer_OnPlaybackStopped);
        }

        private void Events_eventClassRoomSessionChanged(IClassRoom classroom, ISession session, StateOperation oper)
        {
            if (stm == null) return;
            // Only the session whose id matches mysessionstr is handled. That id comes from Answer
            // on the answering side and from OurSessionIs on the calling side.
            if (!session.SessionId.Equals(mysessionstr)) return;
            if (oper == StateOperation.ADD)
            {
                // The answerer is in SetupCall and the caller in WaitSetupCall when the session
                // appears. Each adds itself to the session and publishes its "Phone/Session"
                // property.
                if ((State == PhoneState.SetupCall) || (State == PhoneState.WaitSetupCall))
                {
                    mysession = session;
                    IUser me = null;
                    stm.WhoAmI(ref me);
                    stm.CommonOperationsInterface.AddUserToSession(myclassroom, mysession, me);
                    SetMySessionState(mysessionstr);
                    // Only the answerer starts the audio stream, with the capture device and
                    // loopback properties shown.
                    if (State == PhoneState.SetupCall)
                    {
                        PropertyBag pbag = new PropertyBag();
                        pbag.SetProperty(SYNEVELCommonDefs.SYNEVEL_AUDIO_STREAM_CAPTURE_DEVICE, 1);
                        pbag.SetProperty(SYNEVELCommonDefs.SYNEVEL_AUDIO_STREAM_LOOPBACK, 0);
                        stm.AudioOperationsInterface.StartAudio(myclassroom, mysession, pbag);
                    }
                    // Both sides finish in InACall. Through the setter, this stops the ring and
                    // plays the answer tone once.
                    State = PhoneState.InACall;
                }
                else
                    if ((State != PhoneState.InACall) && (stm != null))
                    {
                        // A matching session that appears while no setup is pending and no call is
                        // active is deleted.
                        stm.CommonOperationsInterface.DeleteSession(myclassroom, session);
                    }
            }
            else
            {
                // Any operation other than ADD or UPDATE, such as REMOVE, ends the call. mysession
                // is cleared before State is set, so the None transition does not try to delete
                // the session again, and listeners see the session data already cleared.
                if (oper != StateOperation.UPDATE)
                {
                    if (mysession != null)
                    {
                        SetMySessionState(null);
                        mysession = null;
                        mysessionstr = null;
                        State = PhoneState.None;
                    }
                }
            }
        }

        /// <summary>
        /// If I join or leave a classroom, or the user on the other side of my call leaves,
        /// the phone state is reset.
        /// </summary>
        /// <param name="classroom"></param>
        /// <param name="user"></param>
        /// <param name="oper"></param>
        private void Events_eventClassRoomUserChanged(IClassRoom classroom, IUser user, StateOperation oper)
        {
            // The handler does nothing until a manager is attached.
            if (stm == null)
                return;
            // Ignore any corridors for the phone view
            if (classroom.Name.Contains("CORRIDOR")) return;
            IUser me = null;
            stm.WhoAmI(ref me);
            // The local user joining or leaving a room resets the phone state locally. No Decline
            // is sent to the other party.
            if (user.Equals(me))
            {
                if (oper == StateOperation.ADD)
                {
                    myclassroom = classroom;
                    State = PhoneState.None;
                    destination = null;
                }
                if (oper == StateOperation.REMOVE)
                {
                    myclassroom = null;
                    State = PhoneState.None;
                    destination = null;
                }
            }
            // The other party leaving the room ends the call locally. The None transition also
            // deletes mysession if one is still held.
            if ((destination != null) && user.Equals(destination))
            {
                if (oper == StateOperation.REMOVE)
                {
                    State = PhoneState.None;
                    destination = null;
                }
            }

        }
        /// <summary>
        /// Whenever a user's state (property) changes we get this event.
        /// </summary>
        /// <param name="classroom"></param>
        /// <param name="user"></param>
        /// <param name="name"></param>
        /// <param name="states"></param>
        /// <param name="operation"></param>
		private void UserPhoneStateChanged(IClassRoom classroom, IUser user, string name, IStateList states, StateOperation operation)
        {
            // State manager events may arrive off the UI thread. BeginInvoke re-enters this method
            // on the UI thread with the same arguments.
            if (listParticipants.InvokeRequired)
            {
                listParticipants.BeginInvoke(new STMUserPropertyChanged(UserPhoneStateChanged), new object[] { classroom, user, name, states, operation });
            }
            else
            {
                //
                // Just refresh is sufficient, never any need to change participants or anything.
                //
                listParticipants.Refresh();
                // The call button depends on the selected participant's published phone state, so
                // the buttons are re-evaluated after each redraw.
                UpdateButtons();
            }
        }
        /// <summary>
        /// Basically just a little helper, once you know the user you want most all commands are done this way
        /// so we'll centralize the logic
        /// </summary>
        /// <param name="user"></param>
        /// <param name="classroom"></param>
        /// <param name="cmd"></param>
        private void SendCommand(IUser user, IClassRoom classroom, PhoneCommandObject cmd)
        {
            // The local peer-to-peer path for the call protocol: the other side handles these
            // objects in its Events_eventUserObjectReceived.
            stm.CommonOperationsInterface.SendObject(classroom, user, cmd);
        }

        public void SetCommand(CommandType cmd)
        {
            // Command values not listed leave the activity state unchanged. Repeating the current
            // value still reruns the Enable, Disable or Pause handling.
            switch (cmd)
            {
                case CommandType.Enable:
                    ActivityState = MainState.Enabled;
                    break;
                case CommandType.Disable:
                    ActivityState = MainState.Disabled;
                    break;
                case CommandType.Pause:
                    ActivityState = MainState.Paused;
                    break;
            }
        }

        public void SetControlIcon(ControlType control, Icon icon)
        {
            // Other control types are ignored. The stored icons take effect on the next list
            // redraw.
            switch (control)
            {
                case ControlType.RingingIcon:
                    ringingIcon = icon;
                    break;
                case ControlType.InACallIcon:
                    inacallIcon = icon;
                    break;
            }
        }

        public void SetControlImage(ControlType control, Image i1, Image i2, Image i3, Image i4)
        {
            ButtonControl.Button bctrl;
            // Only the two buttons take images. For any other control type the images are ignored.
            switch (control)
            {
                case ControlType.ButtonCall:
                    bctrl = btnCall;
                    break;
                case ControlType.ButtonDecline:
                    bctrl = btnHangup;
                    break;
                default:
                    bctrl = null;
                    break;
            }
            Image[] images = new Image[] { i1, i2, i3, i4 };
            if (bctrl != null)
            {
                bctrl.SetImages(images);
                // The button is sized to the first image, which is why the constructor lays out
                // the pictures only after these calls.
                bctrl.Size = new Size(i1.Width, i1.Height);
                bctrl.SetProperty(ButtonProperty.ImageMode, true);
            }
        }

        /// <summary>
        /// Public method to show the control on the form
        /// </summary>
        /// <param name="point"></param>
        public void Show(Point point)
        {
            // Sets the location first so the control appears where requested.
            this.Location = point;
            this.Show();
        }
        /// <summary>
        /// Set the background image for the view and size the view to it.
        /// </summary>
        /// <param name="image">Image to use for the background</param>
        public void SetBackgroundImage(Image image)
        {
            // A null image leaves both the background and the size unchanged.
            if (image == null) return;

            this.BackgroundImage = image;
            this.Size = new Size(image.Width, image.Height);
        }

        public void SetGroup(ISession grp)
        {
            // The same group returns early. A null argument always goes through and empties the
            // list.
            if (grp != null && (grp).Equals(group))
                return;

            // Session user events are subscribed only while a group is set. This needs stm to be
            // attached already.
            if (group != null) stm.Events.eventSessionUserChanged -= new STM.Events.STMSessionUserChanged(Events_eventSessionUserChanged);
            group = grp;
            if (group != null) stm.Events.eventSessionUserChanged += new STM.Events.STMSessionUserChanged(Events_eventSessionUserChanged);
            UpdateParticipants(group);
        }

        private void Events_eventSessionUserChanged(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation)
        {
            // This marshals to the UI thread because the handler changes the list items.
            if (listParticipants.InvokeRequired)
            {
                listParticipants.BeginInvoke(new STM.Events.STMSessionUserChanged(Events_eventSessionUserChanged), new object[] { a_pClassRoom, a_pSession, a_pUser, a_StateOperation });
                return;
            }
            // Membership changes in the displayed group update the list. Changes in the call
            // session are checked separately below.
            if ((a_pSession).Equals(group))
            {
                if (a_StateOperation == StateOperation.ADD) AddParticipant(a_pUser);
                if (a_StateOperation == StateOperation.REMOVE) RemoveParticipant(a_pUser);
            }
            else if(mysession != null && ((a_pSession).Equals(mysession)))
            {
                //This is the case of the other person involved in my call left the session but nobody sent any commands so
                //I'm left in a dangling call.  Let's end it up...
                if (a_StateOperation == StateOperation.REMOVE)
                {
                    // The other party leaving the call session without sending a command ends the
                    // call locally.
                    if ((destination != null) && (a_pUser.Equals(destination)))
                    {
                        State = PhoneState.None;
                    }
                }
            }
        }

        private void UpdateParticipants(ISession grp)
        {
            // The list is cleared before the null check, so a null group leaves an empty list.
            listParticipants.Items.Clear();

            if (grp == null) return;

            for (int i = 0; i < grp.UserListInterface.Count; i++)
            {
                AddParticipant(grp.UserListInterface.GetUserInterface(i));
            }
        }

        private void AddParticipant(IUser usr)
        {
            if (usr == null) return;

            IUser me = null;
            stm.WhoAmI(ref me);

            //We're not going to support talking to ourselves for now
            if ((usr).Equals(me)) return;
            // The local user and any entry whose type is not UserType.User are left out of the
            // list.
            if (usr.Type != UserType.User) return;

            listParticipants.Items.Add(usr);
        }

        private void RemoveParticipant(IUser usr)
        {
            if (usr == null) return;

            // The list matches the user by Equals. A user who is not in the list is ignored.
            listParticipants.Items.Remove((usr));
        }

        private string GetParticipantName(IUser usr)
        {
            // A missing "name" property gives a null name.
            return (string)(usr).StateListInterface.GetProperty("name");
        }

        private PhoneState GetParticipantState(IUser usr)
        {
            object state;

            // A missing property means the user has never published a state, which is treated as
            // None. Otherwise the int stored by SetMyState is unboxed back to the enum.
            state = (usr).StateListInterface.GetProperty("Phone/State");
            if (state == null) return PhoneState.None;
            return (PhoneState)state;

        }

        private void SetMyState(PhoneState pstate)
        {
            if (stm == null) return;

            IUser me = null;
            stm.WhoAmI(ref me);

            PropertyBag bag = new PropertyBag();
            // The state is stored as an int and marked visible to all. Other users' views then
            // receive it through their "Phone/State" hook.
            bag.Add("Phone/State", (int)pstate);
            bag.VisibleToAll = true;
            stm.CommonOperationsInterface.SetState((myclassroom), me, bag);
        }

        private void SetMySessionState(string session)
        {
            if (stm == null)
                return;

            IUser me = null;
            stm.WhoAmI(ref me);

            PropertyBag bag = new PropertyBag();
            bag.Add("Phone/Session", session);
            bag.VisibleToAll = true;
            // A null session removes the "Phone/Session" property rather than storing a null
            // value.
            if (session != null)
            {
                stm.CommonOperationsInterface.SetState((myclassroom), me, bag);
            }
            else
            {
                stm.CommonOperationsInterface.RemoveState((myclassroom), me, (IPropertyBag)bag);
            }
        }

        private void listParticipants_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // The index is -1 when there is nothing to draw, so the handler returns without
                // painting.
                if ((e.Index < 0) || (listParticipants.Items.Count == 0)) return;

                e.DrawBackground();

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;

                IUser participant;
                participant = (IUser)((ListBox)sender).Items[e.Index];
                string name = GetParticipantName(participant);
                PhoneState state = GetParticipantState(participant);

                bool ishighlighted = false;
                Color c = Color.White;
                FontStyle style = FontStyle.Regular;

                // Only the participant on the other side of the current operation is drawn bold
                // and coloured by call phase. Other rows keep a white background but still show
                // their state icon.
                if (participant.Equals(destination))
                {
                    ishighlighted = true;
                    style = FontStyle.Bold;
                }

                Icon i = null;

                // Calling and Ringing use the ring icon with the active colour. SetupCall and
                // WaitSetupCall use the ring icon with the setup colour. InACall uses the in-call
                // icon.
                switch (state)
                {
                    case PhoneState.Calling:
                    case PhoneState.Ringing:
                        if (ishighlighted)
                        {
                            c = GuiColors.CallActive;
                        }
                        i = ringingIcon;
                        break;
                    case PhoneState.InACall:
                        if (ishighlighted)
                        {
                            c = GuiColors.CallActive;
                        }
                        i = inacallIcon;
                        break;
                    case PhoneState.SetupCall:
                    case PhoneState.WaitSetupCall:
                        if (ishighlighted)
                        {
                            c = GuiColors.SetupCall;
                        }
                        i = ringingIcon;
                        break;
                    case PhoneState.None:
                        //Out default is actually QUITE appropriate for this state
                        break;
                }

                // A selected plain row takes the selection colour. A selected highlighted row
                // keeps its hue but is darkened by 45 per channel, clamped at 0, with full alpha;
                // for example (200, 255, 30) becomes (155, 210, 0).
                if (listParticipants.SelectedIndex == e.Index)
                {
                    if (!ishighlighted)
                    {
                        c = GuiColors.UserSelected;
                    }
                    else
                    {
                        c = Color.FromArgb(Math.Max(0, c.R - 45), //subtract 45ish from the transparent rgb value
                                Math.Max(0, c.G - 45),
                                Math.Max(0, c.B - 45));
                    }
                }
               
                // Fills the background, then draws the name centred, then draws the icon over the
                // top-left corner.
                e.Graphics.FillRectangle(new SolidBrush(c), e.Bounds);
                e.Graphics.DrawString(name, new Font("Ariel", 9, style), new SolidBrush(Color.Black), e.Bounds, sf);
                if (i != null)
                {
                    e.Graphics.DrawIcon(i, e.Bounds.X, e.Bounds.Y);
                }
            }
            catch (Exception)
            {
            }
        }

        private void listParticipants_SelectedIndexChanged(object sender, EventArgs e)
        {
            //
            // Simple CYA
            //
            try
            {
                // The list is refreshed so the selection colour moves to the new row.
                UpdateButtons();
                ((ListBox)sender).Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void btnCall_EventButton(object sender, MyEventArgs e)
        {
            // Only mouse-down acts. Other button events are ignored.
            if(e.Event == EventTypeButton.MouseDown)
            {
                // When idle, this calls the selected participant. With no selection, nothing
                // happens.
                if (state == PhoneState.None)
                {
                    int index = listParticipants.SelectedIndex;
                    if (index < 0) return;
                    IUser user = (IUser)(listParticipants.Items[index]);
                    Call(user);
                }
                // This is a separate check, not an else. After Call, the state is Calling, so
                // Answer is not reached on the same press.
                if (state == PhoneState.Ringing)
                {
                    Answer();
                }
            }
           
          
        }

        private void btnHangup_EventButton(object sender, MyEventArgs e)
        {
            if (e.Event == EventTypeButton.MouseDown)
            {
              
                // Decline does nothing when there is no destination or the phone is idle.
                Decline(destination);
            }
        }

        /// <summary>
        /// Place a call...
        /// </summary>
        /// <param name="user"></param>
        public void Call(IUser user)
        {
            // Calls are only placed from idle. destination is set before State, so
            // OnCallStateChanged reports the called user.
            if (State != PhoneState.None) return;
            destination = user;
            State = PhoneState.Calling;
            // CallMe puts the other side into Ringing, or brings back a Decline if it is busy.
            SendCommand(user, myclassroom, new PhoneCommandObject(PhoneCommand.CallMe, ""));
        }

        /// <summary>
        /// I took a call so answer it...
        /// </summary>
        private void Answer()
        {
            if (stm == null) return;

            if (destination == null) return;

            //We got rung (maybe), so I'm going to answer

            if (State != PhoneState.Ringing) return;
            // Moving to SetupCall stops the ring before the session is created.
            State = PhoneState.SetupCall;

            IUser me = null;
            stm.WhoAmI(ref me);


            // The session id is the user's hash code followed by a random number. For example,
            // hash 12345 and draw 987654321 give "12345987654321".
            Random r = new Random((int)DateTime.Now.Ticks);
            mysessionstr = (me).GetHashCode().ToString() +r.Next().ToString();

            // The id is sent before the session is created, giving the caller the value it needs
            // to match the session ADD event. Both sides then join through
            // Events_eventClassRoomSessionChanged.
            SendCommand(destination, myclassroom, new PhoneCommandObject(PhoneCommand.OurSessionIs, mysessionstr));
            stm.CommonOperationsInterface.CreateSession(myclassroom, mysessionstr, SessionType.Point2Point);
        }

        /// <summary>
        /// Decline a call or send a hangup command to end a call...
        /// </summary>
        /// <param name="user"></param>
        public void Decline(IUser user)
        {
            // Without a manager or a target user, nothing is sent and the local state stays as it
            // is.
            if (stm == null) return;

            if (user == null) return;

            //Ignore no interest.
            if (State == PhoneState.None) return;

            // The local state is reset first, which plays the hangup tone and deletes any held
            // session. destination is cleared only after the setter, so OnCallStateChanged still
            // reports who was declined.
            State = PhoneState.None;
            destination = null;
            SendCommand(user, myclassroom, new PhoneCommandObject(PhoneCommand.Decline, ""));
        }

        private void Events_eventUserObjectReceived(IUser user, IClassRoom classroom, Object obj)
        {
            // ignore anything I did

            PhoneCommandObject temp_pObject = obj as PhoneCommandObject;

            // Objects that are not phone commands are ignored.
            if (temp_pObject == null) return;

            IUser me = null;
            stm.WhoAmI(ref me);

            // Commands sent by the local user are ignored.
            if ((user).Equals(me)) return;

            switch (temp_pObject.command)
            {
                case PhoneCommand.CallMe:
                    // When busy, the caller is told Decline and the local call state is left
                    // untouched.
                    if (State != PhoneState.None) //Don't have idle on
                    {
                        SendCommand(user, classroom, new PhoneCommandObject(PhoneCommand.Decline, ""));
                        break;
                    }
                    destination = user;
                    State = PhoneState.Ringing;
                    break;
                // CallingYou moves straight to InACall without any session setup.
                case PhoneCommand.CallingYou:
                    destination = user;
                    State = PhoneState.InACall;
                    break;
                // The caller stores the session id chosen by the answerer and waits for the
                // session ADD event.
                case PhoneCommand.OurSessionIs:
                    destination = user;
                    mysessionstr = temp_pObject.arg;
                    State = PhoneState.WaitSetupCall;
                    break;
                case PhoneCommand.Decline:
                    // A Decline counts only from the current destination. From anyone else, it
                    // leaves the current call alone.
                    if (user.Equals(destination))
                    {
                        State = PhoneState.None;
                        destination = null;
                    }
                    break;
            }
        }

        private void SetMyAudioProperties(string prop, object val)
        {
            // Nothing is sent unless a call session exists.
            if (mysession == null) return;

            IUser me = null;
            stm.WhoAmI(ref me);

            PropertyBag p = new PropertyBag();
            p.SetProperty(prop, val);

            stm.AudioOperationsInterface.SetProperties(myclassroom, me, mysession, (p), UtilPropertySetType.Set);
        }

        /// <summary>
        /// Applies to the next ring. With it on, the ring plays once without looping and Answer
        /// follows, but Answer proceeds only in Ringing, so an outgoing ring is unaffected.
        /// </summary>
        public bool AutoAnswer
        {
            get { return autoanswer; }
            set { autoanswer = value; }
        }

        private void EnablePhone()
        {
            // Enabling during a call unmutes the microphone. In other states, nothing changes.
            switch (state)
            {
                case PhoneState.InACall:
                    SetMyAudioProperties(SYNEVELCommonDefs.SYNEVEL_AUDIO_MIC_MUTE, false);
                    break;
                case PhoneState.None:
                    break;

            }
        }

        private void DisablePhone()
        {
            // Decline notifies the other party. The state and destination are then reset here too,
            // for the cases where Decline returns early.
            if (state != PhoneState.None)
            {
                Decline(destination);
            }
            State = PhoneState.None;
            destination = null;
        }

        private void PausePhone()
        {
            // Pausing mutes the microphone during a call and declines any call still being set up.
            switch (state)
            {
                case PhoneState.InACall:
                    SetMyAudioProperties(SYNEVELCommonDefs.SYNEVEL_AUDIO_MIC_MUTE, true);
                    break;
                case PhoneState.Calling:
                case PhoneState.Ringing:
                case PhoneState.SetupCall:
                case PhoneState.WaitSetupCall:
                    Decline(destination);
                    break;
                case PhoneState.None:
                    break;

            }
        }

        /// <summary>
        /// Access to me local state management
        /// </summary>
        public MainState ActivityState
        {
            get { return mainstate; }
            private set
            {
                //Manage the states and state change events
                MainState old = mainstate;
                mainstate = value;
                bool changed = (old != mainstate);
                // The mode's handling runs on every assignment, but OnActivityStateChanged fires
                // only on an actual change.
                switch (mainstate)
                {
                    case MainState.Enabled:
                        EnablePhone();
                        break;
                    case MainState.Disabled:
                        DisablePhone();
                        break;
                    case MainState.Paused:
                        PausePhone();
                        break;
                }
                if (changed)
                {
                    if (OnActivityStateChanged != null)
                    {
                        OnActivityStateChanged(mainstate);
                    }
                }
                //Let anyone needing to know about this state change know so they can respond accordingly
                UpdateButtons();
            }
        }

        public PhoneState State
        {
            get { return state; }
            private set
            {
                //Manage the states and state change events
                PhoneState old = state;
                // The tone logic below runs on every assignment. Assigning Calling or Ringing
                // again restarts the ring tone.
                state = value;
                bool changed = (old != state);
                switch (state)
                {
                    case PhoneState.Calling:
                        PlayRingTone();
                        break;
                    case PhoneState.Ringing:
                        PlayRingTone();
                        break;
                    case PhoneState.SetupCall:
                        StopTone();
                        break;
                    case PhoneState.WaitSetupCall:
                        StopTone();
                        break;
                    // The answer tone plays only when InACall is newly entered.
                    case PhoneState.InACall:
                        StopTone();
                        if (changed)
                        {
                            PlayAnswerTone();
                        }
                        break;
                    case PhoneState.None:
                        // Only a real change to None plays the hangup tone and deletes a held
                        // session, so repeated resets stay silent.
                        if (changed)
                        {
                            StopTone();
                            PlayHangupTone();
                            if ((mysession != null) && (stm != null))
                            {
                                stm.CommonOperationsInterface.DeleteSession(myclassroom, mysession);
                            }
                        }
                        break;
                }

                //mysession and mysessionstr will be managed elsewhere, but
                //they are part of the composite state that a listener would
                //need to know about so we MUST send out the state change after
                //the session pointers are properly set to null...
                if (changed)
                {
                    // The new state is published to the classroom so the other party's list shows
                    // it.
                    SetMyState(state);

                    if (OnCallStateChanged != null)
                    {
                        OnCallStateChanged(state, destination);
                    }
                }

                //Let anyone needing to know about this state change know so they can respond accordingly
                UpdateButtons();

            }
        }

        private void UpdateButtons()
        {
            // Marshals to the UI thread, because the setters that call this can run on state
            // manager threads.
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new MethodInvoker(UpdateButtons));
                return;
            }
            bool left_active = false;
            bool right_active = false;
            bool left_normal = false;
            bool right_normal = false;
            bool normal_active = false;
            switch (ActivityState)
            {
                case MainState.Enabled:
                    // Call is enabled to answer while ringing, or to dial when idle with a
                    // selected participant who is also idle.
                    if ( (state == PhoneState.Ringing) || ((state == PhoneState.None) && (listParticipants.SelectedIndex != -1) && (GetParticipantState((IUser)listParticipants.SelectedItem)== PhoneState.None)))
                    {
                        btnCall.Enabled = true;
                    }
                    else
                    {
                        btnCall.Enabled = false;
                    }
                    if (state != PhoneState.None)
                    {
                        btnHangup.Enabled = true;
                    }
                    else
                    {
                        btnHangup.Enabled = false;
                    }
                    break;
                case MainState.Disabled:
                case MainState.Paused:
                    btnCall.Enabled = false;
                    btnHangup.Enabled = false;
                    break;
            }
            // InACall lights both active pictures. Ringing shows the left normal and right active
            // pictures, Calling the left active and right normal, and None hides all four.
            switch ( state )
            {
                case PhoneState.InACall:
                    left_active = true;
                    right_active = true;
                    normal_active = true;
                    break;
                case PhoneState.Ringing:
                    left_normal = true;
                    right_active = true;
                    normal_active = true;
                    break;
                case PhoneState.Calling:
                    left_active = true;
                    right_normal = true;
                    normal_active = true;
                    break;
                case PhoneState.None:
                    normal_active = true;
                    break;
            }
            // For SetupCall and WaitSetupCall the flag stays false, so the pictures keep whatever
            // they showed before.
            if( normal_active )
            {
                pictureLeftActive.Visible = left_active;
                pictureRightActive.Visible = right_active;

                pictureLeftNormal.Visible = left_normal;
                pictureRightNormal.Visible = right_normal;
            }
        }


        #region Events (2)

        // Delegates (2) 
        public delegate void ActivityStateChangedHandler(MainState state);
        /// <summary>
        /// Raised from the ActivityState setter only when the mode actually changes.
        /// </summary>
        public event ActivityStateChangedHandler OnActivityStateChanged;

        /// <summary>
        /// Receives the new state and the user on the other side, which may be null.
        /// </summary>
        public delegate void CallStateChangedHandler(PhoneState state, IUser destination);

        /// <summary>
        /// Event triggered when my local phone state changes
        /// </summary>
        public event CallStateChangedHandler OnCallStateChanged;

        #endregion Events


        /// <summary>
        /// If our toneplayer stops (end of stream) then we want to either restart the ring tone
        /// if we're ringing or indicate an answer when we have.
        /// </summary>
        private void toneplayer_OnPlaybackStopped()
        {
            // The player reports the end of playback, which may arrive off the UI thread, so the
            // handler re-runs on the UI thread.
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new MethodInvoker(toneplayer_OnPlaybackStopped));
                return;
            }
            // Returns after Dispose has cleared the player.
            if (toneplayer == null) return;
            // Auto-answer fires once, after the single ring ends.
            if (answerafterringtone)
            {
                answerafterringtone = false;
                Answer();
            }
            // Looping reopens the same file, because playback has reached its end.
            if (looptone)
            {
                toneplayer.Open(looptonename);
                toneplayer.Play();
            }
        }

        /// <summary>
        /// Stop playing a tone (turn off)
        /// </summary>
        private void StopTone()
        {
            if (toneplayer == null) return;
            // Both flags are cleared before pausing, so any later stopped callback neither
            // restarts the ring nor answers.
            looptone = false;
            answerafterringtone = false;
            toneplayer.Pause();
        }

        /// <summary>
        /// Play a ring tone (will loop or answer after a ring)
        /// </summary>
        private void PlayRingTone()
        {
            if (toneplayer == null) return;
            // The ring file name is kept in looptonename so the stopped handler can reopen it for
            // looping.
            looptonename = workingdir + "\\Tones\\ring.wav";
            toneplayer.Open(looptonename);
            toneplayer.Play();
            // Under auto-answer, the ring plays once and then answers. Otherwise it loops.
            answerafterringtone = false;
            if (autoanswer)
            {
                answerafterringtone = true;
                looptone = false;
                return;
            }
            looptone = true;
        }

        /// <summary>
        /// Play an answer (connect) tone
        /// </summary>            
        private void PlayAnswerTone()
        {
            if (toneplayer == null) return;
            toneplayer.Open(workingdir + "\\Tones\\answer.wav");
            toneplayer.Play();
            // Clearing looptone ensures the ring does not restart when this tone ends.
            looptone = false;
        }

        /// <summary>
        /// Play the hangup tone
        /// </summary>
        private void PlayHangupTone()
        {
            if (toneplayer == null) return;
            toneplayer.Open(workingdir + "\\Tones\\hangup.wav");
            toneplayer.Play();
            // Clearing looptone ensures the ring does not restart when this tone ends.
            looptone = false;
        }

        /// <summary>
        /// Because we need to pull LOTS of embedded resources, this method centralizes the logic.
        /// </summary>
        /// <param name="resname"></param>
        /// <returns></returns>
        private Stream GetEmbeddedResource(string resname)
        {
            // Names are matched by suffix because manifest names carry a namespace prefix. The
            // first match wins, and null means no resource matched.
            string[] manifest_resource_names = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            for (int i = 0; i < manifest_resource_names.Length; i++)
            {
                if (manifest_resource_names[i].EndsWith(resname))
                {
                    return Assembly.GetExecutingAssembly().GetManifestResourceStream(manifest_resource_names[i]);
                }
            }
            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The tone player is disposed whatever the disposing flag. Setting it to null makes a
            // late stopped callback return early.
            if (toneplayer != null)
                toneplayer.Dispose();
            toneplayer = null;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            listParticipants = new ListBox();
            btnCall = new ButtonControl.Button();
            btnHangup = new ButtonControl.Button();
            pictureLeftNormal = new PictureBox();
            pictureRightNormal = new PictureBox();
            pictureLeftActive = new PictureBox();
            pictureRightActive = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)pictureLeftNormal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureRightNormal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureLeftActive).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureRightActive).BeginInit();
            SuspendLayout();
            // 
            // listParticipants
            // 
            listParticipants.DrawMode = DrawMode.OwnerDrawFixed;
            listParticipants.FormattingEnabled = true;
            listParticipants.ItemHeight = 16;
            listParticipants.Location = new Point(3, 3);
            listParticipants.Name = "listParticipants";
            listParticipants.Size = new Size(136, 212);
            listParticipants.TabIndex = 0;
            listParticipants.DrawItem += listParticipants_DrawItem;
            listParticipants.SelectedIndexChanged += listParticipants_SelectedIndexChanged;
            // 
            // btnCall
            // 
            btnCall.BackColor = SystemColors.ActiveCaption;
            btnCall.ButtonImage = null;
            btnCall.ButtonText = "";
            btnCall.ColorizeWith = Color.Empty;
            btnCall.Enabled = true;
            btnCall.Location = new Point(155, 180);
            btnCall.Name = "btnCall";
            btnCall.Size = new Size(84, 35);
            btnCall.TabIndex = 1;
            btnCall.Tooltip = "";
            btnCall.Visible = true;
            btnCall.EventButton += btnCall_EventButton;
            // 
            // btnHangup
            // 
            btnHangup.BackColor = Color.FromArgb(192, 0, 0);
            btnHangup.ButtonImage = null;
            btnHangup.ButtonText = "";
            btnHangup.ColorizeWith = Color.Empty;
            btnHangup.Enabled = true;
            btnHangup.Location = new Point(254, 180);
            btnHangup.Name = "btnHangup";
            btnHangup.Size = new Size(84, 35);
            btnHangup.TabIndex = 2;
            btnHangup.Tooltip = "";
            btnHangup.Visible = true;
            btnHangup.EventButton += btnHangup_EventButton;
            // 
            // pictureLeftNormal
            // 
            pictureLeftNormal.BackColor = SystemColors.ButtonShadow;
            pictureLeftNormal.Location = new Point(155, 3);
            pictureLeftNormal.Name = "pictureLeftNormal";
            pictureLeftNormal.Size = new Size(48, 39);
            pictureLeftNormal.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureLeftNormal.TabIndex = 3;
            pictureLeftNormal.TabStop = false;
            // 
            // pictureRightNormal
            // 
            pictureRightNormal.BackColor = SystemColors.ButtonShadow;
            pictureRightNormal.Location = new Point(209, 3);
            pictureRightNormal.Name = "pictureRightNormal";
            pictureRightNormal.Size = new Size(48, 39);
            pictureRightNormal.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureRightNormal.TabIndex = 4;
            pictureRightNormal.TabStop = false;
            // 
            // pictureLeftActive
            // 
            pictureLeftActive.BackColor = SystemColors.ButtonShadow;
            pictureLeftActive.Location = new Point(155, 48);
            pictureLeftActive.Name = "pictureLeftActive";
            pictureLeftActive.Size = new Size(48, 39);
            pictureLeftActive.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureLeftActive.TabIndex = 5;
            pictureLeftActive.TabStop = false;
            // 
            // pictureRightActive
            // 
            pictureRightActive.BackColor = SystemColors.ButtonShadow;
            pictureRightActive.Location = new Point(209, 48);
            pictureRightActive.Name = "pictureRightActive";
            pictureRightActive.Size = new Size(48, 39);
            pictureRightActive.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureRightActive.TabIndex = 6;
            pictureRightActive.TabStop = false;
            // 
            // PhoneView
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(pictureRightActive);
            Controls.Add(pictureLeftActive);
            Controls.Add(pictureRightNormal);
            Controls.Add(pictureLeftNormal);
            Controls.Add(btnHangup);
            Controls.Add(btnCall);
            Controls.Add(listParticipants);
            Name = "PhoneView";
            Size = new Size(359, 220);
            ((System.ComponentModel.ISupportInitialize)pictureLeftNormal).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureRightNormal).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureLeftActive).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureRightActive).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}

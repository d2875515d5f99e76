/*
 * Keeps the local conference model in step with the shared state manager, in both directions.
 * Local changes arrive through the IConferenceOwner callbacks and are published as state
 * properties, session objects or audio settings. Remote changes arrive through hooked
 * state-manager events and are applied to the matching Conference or Participant. Applying a
 * remote change raises the same local events that would publish it again. To stop that, the thread
 * applying it registers its id in a per-topic suppression list, and the callbacks skip publishing
 * while it is listed. The creator instance creates and deletes sessions and pushes participant
 * state. A non-creator builds its conferences and participants from what the creator published.
 */
namespace RoundTableLogic
{
	using System;
	using STM;
	using STM.Enums;
	using STM.Objects;
	using STM.Events;
	using System.Collections.Generic;

	public class ConferenceOwner : IConferenceOwner
	{
		/// <summary>
		/// Thread ids currently applying a change, one list per topic. A listed thread's callback
		/// skips publishing.
		/// </summary>
		private List<int>	m_DontSendChatMessage;
		private List<int>	m_DontUpdateRole;
		private List<int>	m_DontUpdateAudio;
		private List<int>	m_DontUpdateChatEnabled;

		private IStateManager m_STM;

		/// <summary>
		/// Filled by WhoAmI. It marks the local user's own participant and filters out state this
		/// instance created.
		/// </summary>
		private IUser		m_Me;

		private ConferenceList m_Conferences;

		/// <summary>
		/// True for the instance that creates sessions and publishes participant state. Others
		/// mirror that state.
		/// </summary>
		private bool m_Creator;

		public ConferenceOwner(IStateManager a_STM)
		{
			m_Creator = false;
			Initialize(a_STM);
		}

		public ConferenceOwner(IStateManager a_STM, bool a_Creator)
		{
			m_Creator = a_Creator;
			Initialize(a_STM);
		}

		private void Initialize(IStateManager a_STM)
		{
			if(a_STM == null)
				throw new ArgumentNullException("STM");

			m_DontSendChatMessage = new List<int>();
			m_DontUpdateAudio = new List<int>();
			m_DontUpdateRole = new List<int>();
			m_DontUpdateChatEnabled = new List<int>();

			m_STM = a_STM;
			// m_Me must be set before any handler below can fire, since they compare against it.
			m_STM.WhoAmI(ref m_Me);

			m_Conferences = new ConferenceList();
			m_Conferences.OnConferenceChanged += new ConferenceChanged(this.Conferences_OnConferenceChanged);

			m_STM.Events.eventClassRoomSessionChanged += new STMClassRoomSessionChanged(this.STM_eventClassRoomSessionChanged);
			m_STM.Events.eventSessionUserChanged += new STMSessionUserChanged(this.STM_eventSessionUserChanged);
			m_STM.CommonOperationsInterface.Events.eventSessionObjectReceived += new STMSessionObjectReceived(this.STM_eventSessionObjectReceived);

			// Conferences are matched to sessions by name, so a conference's name is expected to
			// equal its session id.
			m_STM.Events.HookProperty("Conference/Name", new STMSessionPropertyChanged(this.STM_ConferenceNameChanged));
			m_STM.Events.HookProperty("Conference/Chat", new STMSessionPropertyChanged(this.STM_ConferenceChatEnableChanged));
			
			m_STM.Events.HookProperty("ConferenceParticipant/Role", new STMUserPropertyChanged(this.STM_UserRoleChanged));
			m_STM.Events.HookProperty("ConferenceParticipant/AudioMode", new STMUserPropertyChanged(this.STM_AudioModeChanged));
			m_STM.Events.HookProperty("Audio/*", new STMUserPropertyChanged(this.STM_AudiosChanged));
		}

		//
		// Properties
		//
		public ConferenceList Conferences
		{
			get
			{
				return m_Conferences;
			}
		}

		//
		// Methods
		//
		public void AskForFloor()
		{
			for(int i=0; i<this.Conferences.Count; i++)
			{
				for(int k=0; k<this.Conferences[i].Participants.Count; k++)
				{
					if(this.Conferences[i].Participants[k].User != null)
					{
						if(this.Conferences[i].Participants[k].User.Equals(m_Me))
						{
							this.Conferences[i].Participants[k].AudioMode = AudioModes.AskingForFloor;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reverts to Silent only when currently AskingForFloor, so a Speaking user is left
		/// unchanged.
		/// </summary>
		public void CancelAskForFloor()
		{
			for(int i=0; i<this.Conferences.Count; i++)
			{
				for(int k=0; k<this.Conferences[i].Participants.Count; k++)
				{
					if(this.Conferences[i].Participants[k].User != null)
					{
						if(this.Conferences[i].Participants[k].User.Equals(m_Me))
						{
							if(this.Conferences[i].Participants[k].AudioMode != AudioModes.AskingForFloor)
								break;

							this.Conferences[i].Participants[k].AudioMode = AudioModes.Silent;
							break;
						}
					}
				}
			}
		}
        
		/// <summary>
		/// Only the creator creates a permanent session named after the conference, or deletes it
		/// on removal. The Session can still be null at deletion, and NullReferenceException is
		/// swallowed.
		/// </summary>
		private void Conferences_OnConferenceChanged(object sender, ConferenceChangedEventArgs e)
		{
			try
			{
				if(e.Added)
				{
					if(m_Creator)
						m_STM.CommonOperationsInterface.CreateSession(e.Conference.Classroom, e.Conference.Name, SessionType.Permanent);
				}
				else
				{
					if(m_Creator)
						m_STM.CommonOperationsInterface.DeleteSession(e.Conference.Classroom, e.Conference.Session);
				}
			}
			catch(NullReferenceException)
			{
			}
		}

		/// <summary>
		/// Sends a chat packet on the session, then records it locally as the sender's own item.
		/// While that item is added, any nested call on the same thread returns at once. If the
		/// local user isn't a participant, the message is sent but not recorded.
		/// </summary>
		public void SendChatMessage(Conference c, string m)
		{
			if(m_DontSendChatMessage.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId))
				return;

			ChatPacket p = new ChatPacket();
			p.Type = ChatPacketType.Message;
			p.Message = m;

			m_STM.CommonOperationsInterface.SendObject(c.Classroom, c.Session, p);

			Participant	pp = new Participant(m_Me);
			int i = c.Participants.IndexOf(pp);
			if(i == -1)
				return;
			pp = c.Participants[i];
			ChatItem ci = new ChatItem();
			ci.Message = m;
			ci.Participant = pp;
			try
			{
				m_DontSendChatMessage.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
				c.ChatItems.AddItem(ci);
			}
			finally
			{
				m_DontSendChatMessage.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
			}
		}

		public void SendChatEnabled(Conference c, bool b)
		{
			// Only the creator publishes the chat flag. Suppression skips the echo of a change
			// that just arrived from the state manager.
			if(!m_Creator)
				return;

			if(!m_DontUpdateChatEnabled.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId))
			{
				PropertyBag bag = new PropertyBag();
				bag.Add(States.ChatEnabled, b);
				bag.VisibleToAll = true;
				bag.Inherit = false;
				m_STM.CommonOperationsInterface.SetState(c.Classroom, c.Session, bag);
			}
		}

		/// <summary>
		/// Creator only. On add it publishes role, audio mode and conference name as one inherited
		/// user state, then adds the user to the session. On removal it takes the user out of the
		/// session. Before a session is bound these calls hit a null Session, so the exception is
		/// swallowed. STM_eventClassRoomSessionChanged later replays the adds.
		/// </summary>
		public void ParticipantChanged(Conference c, Participant p, bool b)
		{
			try
			{
				Conference tc = c;
				if(m_Creator)
				{
					if(b)
					{
						//
						// We just added a participant to our conference
						// if they are us, we have to make us the master
						// of the conference
						//
						if(m_Creator)
							if(p.User.Equals(m_Me))
							{
								// Suppression keeps the promotion from sending a separate role
								// state, because the bag below already carries the new role.
								m_DontUpdateRole.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
								try
								{
									p.Role = Roles.Master;
								}
								finally
								{
									m_DontUpdateRole.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
								}
							}

						PropertyBag bag = new PropertyBag();
						bag.Add(States.UserRole, (int)p.Role);
						bag.Add(States.AudioMode, (int)p.AudioMode);
						bag.Add(States.InConference, tc.Name);
						bag.VisibleToAll = true;
						bag.Inherit = true;
						
						m_STM.CommonOperationsInterface.SetState(tc.Classroom, p.User, bag);
						
						m_STM.CommonOperationsInterface.AddUserToSession(tc.Classroom, tc.Session, p.User);
					}
					else
					{
						m_STM.CommonOperationsInterface.RemoveUserFromSession(tc.Classroom, tc.Session, p.User);
					}
				}
			}
			catch(NullReferenceException)
			{
			}
		}

		/// <summary>
		/// Speaking lifts the user's audio send block and every other mode sets it, then the mode
		/// itself is published. Both steps are skipped while applying a remote audio change.
		/// </summary>
		public void AudioModeChanged(Conference c, Participant p)
		{
			try
			{
				if(!m_DontUpdateAudio.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId))
				{
					if(p.AudioMode == AudioModes.Speaking)
					{
						PropertyBag b = new PropertyBag();
						b.Add("Block_Sending", false);
						b.Inherit = true;
						m_STM.AudioOperationsInterface.SetProperties(c.Classroom, p.User, c.Session, b, UtilPropertySetType.Set);
					}
					else
					{	
						PropertyBag b = new PropertyBag();
						b.Add("Block_Sending", true);
						b.Inherit = true;
						m_STM.AudioOperationsInterface.SetProperties(c.Classroom, p.User, c.Session, b, UtilPropertySetType.Set);
					}

					PropertyBag bb = new PropertyBag();
					bb.Add(States.AudioMode, (int)p.AudioMode);
					bb.VisibleToAll = true;
					bb.Inherit = true;
					m_STM.CommonOperationsInterface.SetState(c.Classroom, p.User, bb);
				}
			}
			catch(NullReferenceException)
			{
			}
		}

		/// <summary>
		/// Publishes the new role as an inherited, visible user state unless this thread is
		/// applying a remote role change.
		/// </summary>
		public void RoleChanged(Conference c, Participant p)
		{
			if(!m_DontUpdateRole.Contains(System.Threading.Thread.CurrentThread.ManagedThreadId))
			{
				PropertyBag b = new PropertyBag();
				b.Add(States.UserRole, (int)p.Role);
				b.VisibleToAll = true;
				b.Inherit = true;
				try
				{
					m_STM.CommonOperationsInterface.SetState(c.Classroom, p.User, b);
				}
				catch(NullReferenceException)
				{
				}
			}
		}

		/// <summary>
		/// Takes chat packets sent on a session. Other objects are ignored, and so are packets for
		/// unknown conferences or from non-participants. A Message packet is appended to the
		/// history. An Enable packet goes through the ChatEnabled setter, so it raises the usual
		/// callback and event. Clear packets are ignored.
		/// </summary>
		private void STM_eventSessionObjectReceived(IUser a_pFrom,
			IClassRoom a_pClassRoom,
			ISession a_pSession,
			object a_pObject)
		{
			ChatPacket p;

			try
			{
				p = (ChatPacket)a_pObject;
			}
			catch(InvalidCastException)
			{
				return;
			}

			Conference c = new Conference(a_pSession.SessionId);
			int i = this.Conferences.IndexOf(c);
			if(i == -1)
				return;
			c = this.Conferences[i];
			Participant pp = new Participant(a_pFrom);
			i = c.Participants.IndexOf(pp);
			if(i == -1)
				return;
			pp = c.Participants[i];

			switch(p.Type)
			{
				case ChatPacketType.Message:
					ChatItem ci = new ChatItem();
					ci.Participant = pp;
					ci.Message = p.Message;
					c.ChatItems.AddItem(ci);
					break;
				case ChatPacketType.Clear:
					break;
				case ChatPacketType.Enable:
					c.ChatEnabled = p.Enable;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Non-creators add a participant when a user gets state in a known session, taking role
		/// and audio mode from that user's state. Audio mode defaults to 0 when absent. Users with
		/// no role state are ignored. A Clear removes the participant for every instance.
		/// </summary>
		private void STM_eventSessionUserChanged(IClassRoom a_pClassRoom,
			ISession a_pSession,
			IUser a_pUser,
			StateOperation a_StateOperation)
		{
			int i = this.Conferences.IndexOf(new Conference(a_pClassRoom, a_pSession.SessionId));
			if(i == -1)
				return;

			object role = a_pUser.StateListInterface.GetProperty(States.UserRole);
			if(role == null)
				return;
			object audioMode = a_pUser.StateListInterface.GetProperty(States.AudioMode);

			if(!m_Creator)
			{
				Roles r = (Roles)Convert.ToInt32(role);
				AudioModes am = (AudioModes)(audioMode!=null?Convert.ToInt32(audioMode):0);

				if(a_StateOperation == StateOperation.Set)
				{
					Participant p = new Participant(a_pUser);
					p.Role = r;
					p.AudioMode = am;
					this.Conferences[i].Participants.Add(p);
				}
			}

			if(a_StateOperation == StateOperation.Clear)
			{
				Participant p = new Participant(a_pUser);
				this.Conferences[i].Participants.Remove(p);
			}
		}

		/// <summary>
		/// On the first SetRemote for a known conference, binds the session and owner, which lets
		/// SendMessage work. The creator then publishes the conference name on the session and
		/// replays ParticipantChanged for everyone added earlier. Any operation other than Set or
		/// SetRemote removes the conference, and for the creator that deletes the session.
		/// </summary>
		private void STM_eventClassRoomSessionChanged(IClassRoom a_pClassRoom,
			ISession a_pSession,
			StateOperation a_StateOperation)
		{
			int i = this.Conferences.IndexOf(new Conference(a_pClassRoom, a_pSession.SessionId));
			if(i == -1)
				return;

			if(a_StateOperation == StateOperation.SetRemote)
			{
				// A later SetRemote for an already bound conference is ignored.
				if(this.Conferences[i].Session != null)
					return;

				this.Conferences[i].Session = a_pSession;
				this.Conferences[i].Owner = this;
				
				if(m_Creator)
				{
					PropertyBag bag = new PropertyBag();
					bag.Add("Conference/Name",this.Conferences[i].Name);
					bag.VisibleToAll = true;
					bag.Inherit = false;
					try
					{
						m_STM.CommonOperationsInterface.SetState(this.Conferences[i].Classroom, this.Conferences[i].Session, bag);
					}
					catch(NullReferenceException)
					{
					}

					for(int pp = 0; pp < this.Conferences[i].Participants.Count; pp++)
						this.ParticipantChanged(this.Conferences[i], this.Conferences[i].Participants[pp], true);
				}
			}
			else if(a_StateOperation != StateOperation.Set)
			{
				this.Conferences.Remove(this.Conferences[i]);
			}
		}

		/// <summary>
		/// Applies a chat flag set by another user under suppression, so SendChatEnabled won't
		/// publish it back. A cleared property disables chat.
		/// </summary>
		private void STM_ConferenceChatEnableChanged(IClassRoom a_pClassRoom, ISession a_pSession, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
		{
			if(a_pStateList.Creator.Equals(m_Me))
				return;

			Conference c = new Conference(a_pSession.SessionId);
			int i = this.Conferences.IndexOf(c);
			if(i == -1)
				return;
			c = this.Conferences[i];

			try
			{
				m_DontUpdateChatEnabled.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
				if(a_StateOperation == StateOperation.Set)
					c.ChatEnabled = Convert.ToBoolean(a_pStateList.Value);
				else
					c.ChatEnabled = false;
			}
			finally
			{
				m_DontUpdateChatEnabled.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
			}
		}

		/// <summary>
		/// Only non-creators mirror conferences. A Set creates a conference named after the
		/// property value, binds it to the session, and adds every session user who has
		/// InConference state. Any other operation removes the conference with that name.
		/// </summary>
		private void STM_ConferenceNameChanged(IClassRoom a_pClassRoom,
			ISession a_pSession,
			string a_strName,
			IStateList a_pStateList,
			StateOperation a_StateOperation)
		{
			Conference c;

			if(a_StateOperation == StateOperation.Set)
			{
				if(!m_Creator)
				{
					c = new Conference(a_pClassRoom, (string)a_pStateList.Value);
					c.Session = a_pSession;
					c.Owner = this;
					this.Conferences.Add(c);

					for(int j=0; j<a_pSession.UserListInterface.Count; j++)
					{
						Participant p = new Participant(a_pSession.UserListInterface.GetUserInterface(j));

						if(p.User.StateListInterface.GetProperty(States.InConference) != null)
							c.Participants.Add(p);
					}
				}
			}
			else
			{
				if(!m_Creator)
				{
					c = new Conference(a_pClassRoom, (string)a_pStateList.Value);
					this.Conferences.Remove(c);
				}
			}
		}

		/// <summary>
		/// Applies another user's role to that user's participant in every conference, under
		/// suppression so RoleChanged won't publish it back.
		/// </summary>
		private void STM_UserRoleChanged(IClassRoom a_pClassRoom,
			IUser a_pUser,
			string a_strName,
			IStateList a_pStateList,
			StateOperation a_StateOperation)
		{
			if(a_pStateList.Creator.Equals(m_Me))
				return;

			try
			{
				m_DontUpdateRole.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);

				if(a_StateOperation == StateOperation.Set)
				{
					for(int i=0; i<this.Conferences.Count; i++)
					{
						for(int k=0; k<this.Conferences[i].Participants.Count; k++)
						{
							if(this.Conferences[i].Participants[k].User != null)
								if(this.Conferences[i].Participants[k].User.Equals(a_pUser))
								{
									this.Conferences[i].Participants[k].Role = (Roles)Convert.ToInt32(a_pStateList.Value);
									break;
								}
						}
					}
				}
			}
			finally
			{
				m_DontUpdateRole.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
			}
		}

		/// <summary>
		/// Same pattern for audio mode: applied under suppression, so AudioModeChanged won't
		/// publish it back.
		/// </summary>
		private void STM_AudioModeChanged(IClassRoom a_pClassRoom,
			IUser a_pUser,
			string a_strName,
			IStateList a_pStateList,
			StateOperation a_StateOperation)
		{
			if(a_pStateList.Creator.Equals(m_Me))
				return;

			try
			{
				m_DontUpdateAudio.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);

				if(a_StateOperation == StateOperation.Set)
				{
					for(int i=0; i<this.Conferences.Count; i++)
					{
						for(int k=0; k<this.Conferences[i].Participants.Count; k++)
						{
							if(this.Conferences[i].Participants[k].User != null)
								if(this.Conferences[i].Participants[k].User.Equals(a_pUser))
								{
									this.Conferences[i].Participants[k].AudioMode = (AudioModes)Convert.ToInt32(a_pStateList.Value);
									break;
								}
						}
					}
				}
			}
			finally
			{
				m_DontUpdateAudio.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
			}
		}

		/// <summary>
		/// Reacts only to the local user's audio properties, in the first conference where they
		/// count. If already Speaking, the send-block setting is re-applied. If Chairman, they
		/// become Speaking. Setting i to Count ends both loops. Otherwise the search goes on to
		/// later conferences.
		/// </summary>
		private void STM_AudiosChanged(IClassRoom a_pClassRoom,
			IUser a_pUser,
			string a_strName,
			IStateList a_pStateList,
			StateOperation a_StateOperation)
		{
			if(!a_pUser.Equals(m_Me))
				return;

			try
			{
				if(a_StateOperation == StateOperation.Set)
				{
					for(int i=0; i<this.Conferences.Count; i++)
					{
						for(int k=0; k<this.Conferences[i].Participants.Count; k++)
						{
							if(this.Conferences[i].Participants[k].User != null)
								if(this.Conferences[i].Participants[k].User.Equals(a_pUser))
								{
									if(this.Conferences[i].Participants[k].AudioMode == AudioModes.Speaking)
									{
										this.AudioModeChanged(this.Conferences[i], this.Conferences[i].Participants[k]);
										i = this.Conferences.Count;
										break;
									}
									else if(this.Conferences[i].Participants[k].Role == Roles.Chairman)
									{
										this.Conferences[i].Participants[k].AudioMode = AudioModes.Speaking;
										i = this.Conferences.Count;
										break;
									}

								}
						}
					}
				}
			}
			catch(NullReferenceException)
			{
			}
		}
	}
}

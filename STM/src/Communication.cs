/*
 * Sends STM packets over the Camelot connection and keeps the local user, the state manager, the
 * login status and an optional relay user. Each send takes the next value of one shared id
 * counter, stamps it on the packet, turns the target (a user, a user list, a session, a classroom,
 * an item or the all group) into an address bag, sends the data and times the send with
 * PerformanceTimer. The update methods run only when the local user is the MASTER. They build
 * DATABASE packets and choose recipients from the users' visibility and state settings, then pass
 * the packets to the send methods. StartRelayUserOperation and EndRelayUserOperation mark a period
 * in which packets to the state manager carry a relay user. The constructor registers the instance
 * with Utils, and Dispose removes it again.
 */
using System;
using System.Collections;
using SYNEVEL;
using SYNEVELCommon;
using Logger;
using static RawPacket;
using STM;
using STM.Enums;
using STM.Objects;
using Roundabout;

namespace STM
{
    internal partial class Communication : ICommunication, IDisposable
    {
        #region private members

        /// <summary>
        /// StateManager of the session
        /// </summary>
        private User m_pStateManager;

        /// <summary>
        /// This user
        /// </summary>
        private User m_pMe;

        /// <summary>
        /// Set by StartRelayUserOperation and cleared by EndRelayUserOperation; while it is set,
        /// SendToStateManager copies it into each packet's FromRelayUser.
        /// </summary>
        private User m_pRelayUser;

        private bool m_bConnected;

        /// <summary>
        /// Local login status
        /// </summary>
        private LoginStatus m_LoginStatus;

        private ArrayList m_pDataBuffer;
        /// <summary>
        /// Maps an address hash code to a reference count; ModifyAddressTable keeps it up to date
        /// and AddressTableContains reads it.
        /// </summary>
        private Hashtable m_pAddressTable;

        /// <summary>
        /// Shared packet id counter for every send path. It starts at -1 so the first stamped id is
        /// 0, then 1, 2 and so on; each send method and GetNextId increments it before use.
        /// </summary>
        private int m_iCurrentId;

        #endregion private members

        #region construction / destruction

        public Communication()
        {
            // Registers this instance with Utils; ReleaseResource removes it again when
            // Dispose(true) runs.
            Utils.AddResource(this);

            m_pStateManager = null;
            m_pMe = null;
            m_pRelayUser = null;
            m_bConnected = false;
            m_LoginStatus = LoginStatus.NOT_LOGGED_IN;
            m_pDataBuffer = new ArrayList();
            m_pAddressTable = new Hashtable();

            m_iCurrentId = -1;
        }

        /// <summary>
        /// Releases the registered resource
        /// </summary>
        private void ReleaseResource()
        {
            Utils.RemoveResource(this);
        }

        #endregion construction / destruction

        #region property implementations

        /// <summary>
        /// Get / Set Me property
        /// </summary>
        public virtual User Me
        {
            get { return m_pMe; }
            set { m_pMe = value; }
        }

        /// <summary>
        /// Get Me as relay
        /// </summary>
        public virtual Relay MeAsRelay
        {
            // Yields null when Me is unset or is not a Relay.
            get { return Me as Relay; }
        }

        public virtual bool IAmServer
        {
            get
            {
                // True only when a local user has been set and its type is MASTER; a null Me gives
                // false rather than throwing.
                bool bValue =
                    Me != null &&
                    Me.Type == UserType.MASTER;

                // Keeps this instance reachable until the result has been computed; the other
                // methods use the same call before returning.
                GC.KeepAlive(this);
                return bValue;
            }
        }

        /// <summary>
        /// Get / Set Statemanager property
        /// </summary>
        public virtual User StateManager
        {
            get { return m_pStateManager; }
            set { m_pStateManager = value; }
        }

        /// <summary>
        /// Get / Set the Connected property
        /// </summary>
        public virtual bool Connected
        {
            get { return m_bConnected; }
            set { m_bConnected = value; }
        }

        /// <summary>
        /// Get / Set Login status property
        /// </summary>
        public virtual LoginStatus LoginStatus
        {
            get { return m_LoginStatus; }
            set
            {
                // Every assignment is logged, including one that leaves the status unchanged.
                Logger.LoggerClient.Log.LogInformation("STM", $"Set login status to{value}");

                try
                {
                    // The event fires only on a real change, so assigning the same value twice
                    // raises it once.
                    if (value != m_LoginStatus)
                    {
                        // The field is written before the event is raised, so handlers that read
                        // LoginStatus see the new value, and the value stays set even if a handler
                        // throws.
                        m_LoginStatus = value;
                        // Send the event
                        Utils.Events.RaiseLoginStatusChanged(value);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the event handlers are logged and not rethrown, so the
                    // setter does not fail.
                    Logger.LoggerClient.Log.LogError("STM", $"Login status error: {e.ToString()}");
                }

                GC.KeepAlive(this);
            }
        }

        #endregion property implementations

        #region method implementations

        public virtual void StartRelayUserOperation(IUser a_User)
        {
            // On success the monitor on the user stays held after this method returns and is
            // released by EndRelayUserOperation; Monitor ownership is per thread, so both calls
            // must come from the same thread.
            System.Threading.Monitor.Enter(a_User);

            User pRelayUser = a_User as User;

            // A user with no parent is rejected before it is stored, and the lock taken above is
            // released again before the call throws.
            if (pRelayUser == null || pRelayUser.Parent == null)
            {
                System.Threading.Monitor.Exit(a_User);
                throw new Exception("Not a relay user");
            }

            // From here until EndRelayUserOperation, packets sent to the state manager carry this
            // user as FromRelayUser.
            m_pRelayUser = pRelayUser;

            GC.KeepAlive(this);
        }

        public virtual void EndRelayUserOperation(IUser a_User)
        {
            // Enters a second time on top of the lock held since StartRelayUserOperation; the
            // finally block undoes this entry and the exit below releases the earlier one.
            System.Threading.Monitor.Enter(a_User);
            try
            {
                // Only the user given to StartRelayUserOperation may end the operation; any other
                // user throws, and the stored relay user stays in place.
                if (!m_pRelayUser.Equals(a_User as User))
                {
                    throw new Exception("Not the same user");
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(a_User);
            }

            m_pRelayUser = null;

            System.Threading.Monitor.Exit(a_User);
            GC.KeepAlive(this);
        }

        public virtual bool SendToStateManager(Packet a_pPacket)
        {
			bool isMaster = Utils.Communication.IAmServer;

            // On the master the state manager is local: the packet goes straight to
            // ServerInterface with id 0 and the local user as sender, without using the shared
            // counter or the network.
            if (true == isMaster)
            {
                a_pPacket.PacketId = 0; // STM always starts from 0
                a_pPacket.Sender = Utils.Communication.Me;
                Utils.ServerInterface.ProcessPacket(a_pPacket);

                GC.KeepAlive(this);
                
                return true;
            }

            // A client that does not yet know its state manager cannot send; it returns false and
            // the id counter does not advance.
            if (m_pStateManager == null)
            {
                return false;
            }

            // Incremented only after the null check, so a rejected packet uses no id.
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            User pRelayUser = m_pRelayUser;

            if (pRelayUser != null)
            {
                a_pPacket.FromRelayUser = pRelayUser;
            }

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to state manager{a_pPacket}");

			// This will be one of the most used functions in the whole thing
			// Measure the performance of it
			PerformanceTimer pPerfTimer = PerformanceTimer.StartSend();

            // The state manager's address bag is built from the stored user on every call; DataLen
            // is cast to int for the connection call.
            Utils.Camelot.Connection.SendDataTo(Converting.UserToAddressBag(m_pStateManager), a_pPacket.Data, (int)a_pPacket.DataLen);
			PerformanceTimer.SendEnded(this, pPerfTimer);

			return true;
        }

        /// <summary>
        /// Send packet to all users in the class room
        /// </summary>
        public virtual bool SendToClassRoom(IClassRoom a_pClassRoom, Packet a_pPacket)
        {
            // Takes the next shared id. The method returns true once the data has been handed to
            // the connection, whatever the connection does with it.
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to classroom{a_pClassRoom}{a_pPacket}");

            // This will be one of the most used functions in the whole thing
            // Measure the performance of it
            PerformanceTimer pPerfTimer = PerformanceTimer.StartSend();

            // Converting.ClassRoomToAddressBag turns the classroom into the set of addresses that
            // receive the packet.
            Utils.Camelot.Connection.SendDataTo(Converting.ClassRoomToAddressBag(a_pClassRoom, false), a_pPacket.Data, (int)a_pPacket.DataLen);
            PerformanceTimer.SendEnded(this, pPerfTimer);
            return true;
        }

        public virtual bool SendToSession(IClassRoom a_pClassRoom, ISession a_pSession, Packet a_pPacket)
        {
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to session{a_pClassRoom}{a_pSession}{a_pPacket}");

			PerformanceTimer pPerfTimer= PerformanceTimer.StartSend( );

			// The address bag is built from the session within its classroom, so only that
			// session's addresses are used.
			Utils.Camelot.Connection.SendDataTo(Converting.SessionToAddressBag(a_pClassRoom,a_pSession,false),a_pPacket.Data,(int)a_pPacket.DataLen);
			PerformanceTimer.SendEnded(this, pPerfTimer);

			return true;
		}

        public virtual bool SendToUser(IUser a_pUser, RawPacketSTM a_pRawPacket)
        {
            int iCurrentId = ++m_iCurrentId;
            a_pRawPacket.PacketId = iCurrentId;

            // Builds one "Type=Value " pair per property for the log line; a packet with two
            // properties gives text such as "A=1 B=2 ", with a trailing space.
            var strData = "";
            for (int i = 0; i < a_pRawPacket.Count; ++i)
            {
                Property pData = a_pRawPacket.GetAt(i);
                strData = strData + Convert.ToString(pData.Type) + "=" + Convert.ToString(pData.Value) + " ";
            }

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending raw packet to user{a_pUser}{a_pRawPacket.PacketId}{strData}");

			PerformanceTimer pPerfTimer= PerformanceTimer.StartSend( );
            // The raw packet's own data and length are sent; nothing is converted into a Packet
            // first.
            Utils.Camelot.Connection.SendDataTo(Converting.UserToAddressBag(a_pUser), a_pRawPacket.Data, (int)a_pRawPacket.DataLen);
            PerformanceTimer.SendEnded(this, pPerfTimer);

            return true;
        }

        public virtual bool SendToUser(IUser a_pUser, Packet a_pPacket)
        {
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to user{a_pUser}{a_pPacket}");

			PerformanceTimer pPerfTimer= PerformanceTimer.StartSend( );
			// Same path as the raw overload, but the log line prints the whole packet instead of
			// listing its properties.
			Utils.Camelot.Connection.SendDataTo(Converting.UserToAddressBag(a_pUser),a_pPacket.Data, (int)a_pPacket.DataLen);
            PerformanceTimer.SendEnded(this, pPerfTimer);

            return true;
        }

        public virtual bool SendToAll (Packet a_pPacket)
        {
            // A new bag whose only address is the all group, so the packet goes to the whole group
            // rather than to listed users.
            SYNEVELAddressBag pAddressBag = new SYNEVELAddressBag ();

            // The group constant is passed in its string form.
            pAddressBag.CCMAddGroup( $"{SYNEVELCommonDefs.SYNEVEL_GROUP_ALL}");

            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to everyone{a_pPacket}");

			PerformanceTimer pPerfTimer = PerformanceTimer.StartSend();
            Utils.Camelot.Connection.SendDataTo(pAddressBag, a_pPacket.Data,(int)a_pPacket.DataLen);
			PerformanceTimer.SendEnded(this, pPerfTimer);

			return true;
        }

        public bool SendToAll(RawPacketSTM a_pRawPacket)
        {
            SYNEVELAddressBag pAddressBag = new SYNEVELAddressBag();

            pAddressBag.CCMAddGroup($"{SYNEVELCommonDefs.SYNEVEL_GROUP_ALL}");

            int iCurrentId = ++m_iCurrentId;
            a_pRawPacket.PacketId = iCurrentId;

            // Unlike the Packet overload, this log line does not include the packet contents.
            Logger.LoggerClient.Log.LogInformation("STM", "Sending raw packet to all");

			PerformanceTimer pPerfTimer = PerformanceTimer.StartSend();
            Utils.Camelot.Connection.SendDataTo(pAddressBag, a_pRawPacket.Data, (int)a_pRawPacket.DataLen);
			PerformanceTimer.SendEnded(this, pPerfTimer);

			return true;
        }

        public virtual bool Send( IClassRoom a_pClassRoom, IItem a_pDestination, Packet a_pPacket)
        {
            // The destination can be any item; Converting.ItemToAddressBag resolves it to
            // addresses within the given classroom.
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to multiple destination{a_pClassRoom}{a_pPacket}");

			PerformanceTimer pPerfTimer= PerformanceTimer.StartSend( );
            Utils.Camelot.Connection.SendDataTo(Converting.ItemToAddressBag(a_pClassRoom, a_pDestination, false), a_pPacket.Data, (int)a_pPacket.DataLen);
			PerformanceTimer.SendEnded(this, pPerfTimer);

			return true;
        }

        public virtual bool SendToList(IUserList a_pUsers, Packet a_pPacket)
        {
            int iCurrentId = ++m_iCurrentId;
            a_pPacket.PacketId = iCurrentId;

            Logger.LoggerClient.Log.LogInformation("STM", $"Sending packet to multiple destination{a_pUsers}{a_pPacket}");

			PerformanceTimer pPerfTimer = PerformanceTimer.StartSend();
            // Used by the update methods below, which choose the users first and then send one
            // packet to the whole list.
            Utils.Camelot.Connection.SendDataTo( Converting.UserListToAddressBag( a_pUsers, false ), a_pPacket.Data, (int)a_pPacket.DataLen);
            PerformanceTimer.SendEnded(this, pPerfTimer);

            return true;
        }

        /// <summary>
        /// Send classroom update
        /// </summary>
        public virtual bool SendClassRoomUpdate(IClassRoom a_pClassRoom, StateOperation a_StateOperation)
        {
            // Only the MASTER sends database updates; any other user gets false and nothing is
            // sent. Me must already be set, because Me.Type is read directly.
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet
            {
                Class = PacketClass.CLIENT,
                Type = PacketType.DATABASE,
                Command = PacketCommand.CLASSROOM,
                Operation = a_StateOperation
            };

            // The classroom goes out in its Simple form and reaches every address of that
            // classroom through SendToClassRoom.
            pDBPacket.AddData(a_pClassRoom.Simple);

            GC.KeepAlive(this);
            return SendToClassRoom(a_pClassRoom, pDBPacket);
        }

        /// <summary>
        /// Send classroom session update
        /// </summary>
        public virtual bool SendClassRoomSessionUpdate(IClassRoom a_pClassRoom, ISession a_pSession, StateOperation a_StateOperation)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet
            {
                Class = PacketClass.CLIENT,
                Type = PacketType.DATABASE,
                Command = PacketCommand.CLASSROOM_SESSION,
                Operation = a_StateOperation
            };

            // Classroom first, then session, so the packet's data holds them in that order.
            pDBPacket.AddData(a_pClassRoom.Simple);
            pDBPacket.AddData(a_pSession.Simple);

            GC.KeepAlive(this);
            return SendToClassRoom(a_pClassRoom, pDBPacket);
        }

        /// <summary>
        /// Send classroom user update
        /// </summary>
        public virtual bool SendClassRoomUserUpdate(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            // Hidden means the user's UpdateInfo reports it as not visible; only the hidden user
            // itself is told about the change.
            bool bIsHidden = false;
            if (a_pUser.UpdateInfo.IsVisible)
            {
                bIsHidden = false;
            }
            else
            {
                bIsHidden = true;
            }

            // pClass room will be null when user is added to classroom
            // If user is going be visible then send it only to persons with the NoStates set
            IClassRoom pClassRoom = Utils.Database.GetItem(a_pClassRoom, a_pClassRoom) as IClassRoom;
            // If the database has no such classroom, nothing is sent and the method returns false.
            if (pClassRoom != null)
            {
                IUserList pUsers = null;
                IUserList pSubstrationUsers = null;
                if (bIsHidden == false)
                {
                    pUsers = ((IUserListOwner)pClassRoom).UserListInterface;
                    // Users matched by NoUserStates form the first audience and get a copy of the
                    // user without states.
                    pSubstrationUsers = pUsers.GetListWithState(new NoUserStates(), true);
                    if (pSubstrationUsers.Count != 0)
                    {
                        Packet pStateUpdate = new Packet
                        {
                            Class = PacketClass.CLIENT,
                            Type = PacketType.DATABASE,
                            Command = PacketCommand.CLASSROOM_USER,
                            Operation = a_StateOperation
                        };

                        pStateUpdate.AddData(a_pClassRoom.Simple);
                        pStateUpdate.AddData(a_pUser.GetAsCopyWithStates(new NoUserStates()));
                        // This is here because the sender is included in the list
                        // It can not be sent to self either
                        pSubstrationUsers = pSubstrationUsers.Subtract(a_pUser);
                        SendToList(pSubstrationUsers, pStateUpdate);
                    }
                }

                // Classroom has to be sent to this user like this whether or not the user is included in the user list
                // If it is not included it will only receive userlist without state
                Packet pPacket = new Packet
                {
                    Class = PacketClass.CLIENT,
                    Type = PacketType.DATABASE,
                    Command = PacketCommand.CLASSROOM_USER,
                    Operation = a_StateOperation
                };

                // The second packet carries the user as given, with its full data.
                pPacket.AddData(a_pClassRoom.Simple);
                pPacket.AddData(a_pUser);

                if (bIsHidden == false)
                {
                    // Because the user was taken out of the NoUserStates group above, the user
                    // itself, if it is in the list, is part of this set and gets the full packet.
                    // When that group was empty, the whole list is used.
                    bool bResult = SendToList(pUsers.Subtract(pSubstrationUsers), pPacket);
                    GC.KeepAlive(this);
                    return bResult;
                }
                GC.KeepAlive(this);
                // Hidden case: only the user hears about the change.
                return SendToUser(a_pUser, pPacket);
            }

            return false;
        }

        public virtual bool SendClassRoomStateUpdate(IClassRoom a_pClassRoom, IStateList a_pStateList, IItem a_pRequester)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            // State packets set no Operation, unlike the classroom and session updates.
            Packet pDBPacket = new Packet
            {
                Class = PacketClass.CLIENT,
                Type = PacketType.DATABASE,
                Command = PacketCommand.CLASSROOM_STATE
            };

            pDBPacket.AddData(a_pClassRoom.Simple);
            pDBPacket.AddData(a_pStateList);

            // The requester is added only when one is given, so the packet holds two or three data
            // items.
            if (a_pRequester != null)
            {
                pDBPacket.AddData(a_pRequester.SimpleItem);
            }

            GC.KeepAlive(this);
            return SendToClassRoom(a_pClassRoom, pDBPacket);
        }

        public virtual bool SendSessionUserUpdate(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            bool bIsHidden = false;
            if (a_pUser.UpdateInfo.IsVisible)
            {
                bIsHidden = false;
            }
            else
            {
                bIsHidden = true;
            }

            Packet pDBPacket = new Packet
            {
                Class = PacketClass.CLIENT,
                Type = PacketType.DATABASE,
                Command = PacketCommand.SESSION_USER,
                Operation = a_StateOperation
            };

            pDBPacket.AddData(a_pClassRoom.Simple);
            pDBPacket.AddData(a_pSession.Simple);
            pDBPacket.AddData(a_pUser.Simple);

            // A visible user's change goes to the whole session; a hidden user's change goes to
            // that user alone.
            if (bIsHidden == false)
            {
                GC.KeepAlive(this);
                return SendToSession(a_pClassRoom, a_pSession, pDBPacket);
            }
            return SendToUser(a_pUser, pDBPacket);
        }

        /// <summary>
        /// Sends session state update
        /// </summary>
        public virtual bool SendSessionStateUpdate(IClassRoom a_pClassRoom, ISession a_pSession, IStateList a_pStateList, IItem a_pRequester)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet
            {
                Class = PacketClass.CLIENT,
                Type = PacketType.DATABASE,
                Command = PacketCommand.SESSION_STATE
            };

            pDBPacket.AddData(a_pClassRoom.Simple);
            pDBPacket.AddData(a_pSession.Simple);
            pDBPacket.AddData(a_pStateList);

            if (a_pRequester != null)
            {
                pDBPacket.AddData(a_pRequester.SimpleItem);
            }

            GC.KeepAlive(this);
            return SendToSession(a_pClassRoom, a_pSession, pDBPacket);
        }

        /// <summary>
        /// Sends user state update
        /// </summary>
        public virtual bool SendUserStateUpdate(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList, IItem a_pRequester)
        {
            // Always true here; the visibility checks below compare IsVisible with it.
            bool bIsVisible = true;
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet();
            pDBPacket.Class = PacketClass.CLIENT;
            pDBPacket.Type = PacketType.DATABASE;
            pDBPacket.Command = PacketCommand.USER_STATE;

            pDBPacket.AddData(a_pClassRoom.Simple);
            pDBPacket.AddData(a_pUser.Simple);
            pDBPacket.AddData(a_pStateList);

            if (a_pRequester != null)
            {
                pDBPacket.AddData(a_pRequester.SimpleItem);
            }

            // Send update to everyone in the classroom
            // First filter out those who should not see it
            UserList pTargetList = new UserList();

            int iCurrentId = ++m_iCurrentId;
            pDBPacket.PacketId = iCurrentId;
            Logger.LoggerClient.Log.LogInformation("STM", $"Sending full state update to those who are allowed{a_pClassRoom}{pDBPacket}");

            // Only a visible user's states go to others. The full list goes to users that have a
            // Parent and to users whose UpdateInfo.UserStates is set.
            if (a_pUser.UpdateInfo.IsVisible == bIsVisible)
            {
                int iUsers = ((IUserListOwner)a_pClassRoom).UserListInterface.Count;
                for (int i = 0; i < iUsers; ++i)
                {
                    IUser pUser = ((IUserListOwner)a_pClassRoom).UserListInterface.GetUserInterface(i);
                    if (pUser.Parent != null)
                    {
                        pTargetList.AddUser(pUser as User);
                    }
                    else if (pUser.UpdateInfo.UserStates)
                    {
                        pTargetList.AddUser(pUser as User);
                    }
                }
            }

            // If user has to see self
            if (a_pUser.UpdateInfo.OwnStates)
            {
                // This runs whether or not the user is visible, so a hidden user with OwnStates
                // still receives its own full states.
                pTargetList.AddUser(a_pUser as User);
            }

            // The full state list goes to the target list first; the partial send below is worked
            // out from the same list.
            SendToList(pTargetList, pDBPacket);

            // Send state update to those that see the state
            // Use the new packet because the list might be modified
            if (a_pUser.UpdateInfo.IsVisible == bIsVisible)
            {
                pDBPacket = new Packet();
                pDBPacket.Class = PacketClass.CLIENT;
                pDBPacket.Type = PacketType.DATABASE;
                pDBPacket.Command = PacketCommand.USER_STATE;

                // StateModify.GetOnlyVisible builds a new list holding only the visible entries of
                // the given states.
                StateList pStateList = StateModify.GetOnlyVisible(a_pStateList);

                // If no states are modified do not send it
                if (pStateList.Count == 0)
                {
                    GC.KeepAlive(this);
                    return true;
                }

                pDBPacket.AddData(a_pClassRoom.Simple);
                pDBPacket.AddData(a_pUser.Simple);
                pDBPacket.AddData(pStateList);

                if (a_pRequester != null)
                {
                    pDBPacket.AddData(a_pRequester.SimpleItem);
                }

                iCurrentId = ++m_iCurrentId;
                pDBPacket.PacketId = iCurrentId;

                // Subtract users from the whole lists
                IUserList pAllowedUsers = ((IUserListOwner)a_pClassRoom).UserListInterface.Subtract( pTargetList);
                // Everyone in the target list already got the full states, so the rest get only
                // the visible part; if no one is left, the method returns true.
                if (pAllowedUsers.Count == 0)
                {
                    GC.KeepAlive(this);
                    return true;
                }

                Logger.LoggerClient.Log.LogInformation("STM", $"Sending partial state update to rest{a_pClassRoom}{pDBPacket}");
                SendToList(pAllowedUsers, pDBPacket);
            }

            return true;
        }

        /// <summary>
        /// Send classroom update to one user, used to send updates to hidden users
        /// Does not work with anything but delete operations for now
        /// </summary>
        public virtual bool SendClassRoomUpdateToUser(IClassRoom a_pClassRoom, IUser a_pUser, StateOperation a_StateOperation)
        {
            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            // Only DELETE is accepted; any other operation is logged as an error and returns false
            // without sending.
            if (a_StateOperation != StateOperation.DELETE)
            {
                Logger.LoggerClient.Log.LogError("STM", "SendClassRoomUpdateToUser is not intended to be for anything but DELETE");
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet
            {
                Type = PacketType.DATABASE,
                Command = PacketCommand.CLASSROOM,
                Class = PacketClass.CLIENT,
                Operation = StateOperation.DELETE
            };

            pDBPacket.AddData(a_pClassRoom.Simple);

            GC.KeepAlive(this);
            // The classroom goes to this one user only, in its Simple form.
            return SendToUser(a_pUser, pDBPacket);
        }

        /// <summary>
        /// Send classroom session update to one user
        /// Used with hidden users
        /// </summary>
        public virtual bool SendClassRoomSessionUpdateToUser(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_StateOperation)
        {
            bool bIsVisible = true;

            if (Me.Type != UserType.MASTER)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pDBPacket = new Packet();
            User pUser = null;

            pDBPacket.Type = PacketType.DATABASE;
            pDBPacket.Command = PacketCommand.CLASSROOM_SESSION;
            pDBPacket.Class = PacketClass.CLIENT;
            pDBPacket.Operation = a_StateOperation;

            pDBPacket.AddData(a_pClassRoom.Simple);

            // New session operation not suitable, create own user list data
            if (a_StateOperation == StateOperation.NEW)
            {
                Session pSession = a_pSession as Session;
                // A new session with the same id and type gets a copy of all states and a filtered
                // user list, so the stored session is not changed.
                Session pNewSeesion = new Session(pSession.SessionId, pSession.SessionType);

                pNewSeesion.States = StateModify.GetCopyAll(pSession.States);

                // Add users that are NOT hidden
                // Add the user as is it not to have a state
                int iUsers = pSession.m_pUserList.Count;
                for (int i = 0; i < iUsers; ++i)
                {
                    pSession.m_pUserList.GetUser(i, ref pUser);
                    // Other users are kept only if visible, each in simple form, and the recipient
                    // is left out of its own list. Example: users A (visible), B (hidden) and
                    // recipient C give a list holding only A.
                    if (pUser.Equals(a_pUser) == false && pUser.UpdateInfo.IsVisible == bIsVisible)
                    {
                        pNewSeesion.m_pUserList.AddUser(pUser.ToSimple());
                    }
                }

                // GetData shapes the session data by the recipient's UpdateInfo.
                pDBPacket.AddData(pNewSeesion.GetData(a_pUser.UpdateInfo, null));
            }
            else
            {
                // Other operations send the session in its Simple form.
                pDBPacket.AddData(a_pSession.Simple);
            }

            GC.KeepAlive(this);
            return SendToUser(a_pUser, pDBPacket);
        }

        private void ModifyAddressTable(SYNEVELClientAddress a_Address, int a_Value)
        {
            // Wraps one address in a bag so that the single address and bag overloads share the
            // counting code.
            SYNEVELAddressBag pAddressBag = new SYNEVELAddressBag();

            pAddressBag.CCMAdd(a_Address);
            ModifyAddressTable(pAddressBag, a_Value);
        }

        /// <summary>
        /// Counts the addresses of the bag in the table up (or down, with a negative value); an
        /// address whose count reaches zero leaves the table. Group entries are not counted.
        /// </summary>
        private void ModifyAddressTable(SYNEVELAddressBag a_Addresses, int a_Value)
        {
            foreach (object pEntry in a_Addresses)
            {
                SYNEVELClientAddress pAddress = pEntry as SYNEVELClientAddress;
                if (pAddress == null)
                {
                    continue;
                }

                // The key is the address hash code; AddressTableContains looks addresses up with
                // the same key.
                object pKey = pAddress.GetHashCode();
                // Example: a missing key with +1 stores 1; a stored 2 with -1 becomes 1; a stored
                // 1 with -1 reaches 0 and is removed; a missing key with a negative value stores
                // nothing.
                int iCount = (m_pAddressTable.ContainsKey(pKey) ? (int)m_pAddressTable[pKey] : 0) + a_Value;
                if (iCount > 0)
                {
                    m_pAddressTable[pKey] = iCount;
                }
                else
                {
                    m_pAddressTable.Remove(pKey);
                }
            }
            GC.KeepAlive(this);
        }

        private bool AddressTableContains(SYNEVELClientAddress a_Address)
        {
            bool bContains;
            object pKey = a_Address.GetHashCode();
            // True while the address's count is above zero, since a count that reaches zero is
            // removed.
            bContains = m_pAddressTable.ContainsKey(pKey);

            GC.KeepAlive(this);
            return bContains;
        }

        private int GetNextId()
        {
            int iResult;

            // Uses the same counter as the send methods, so ids from here and from sends come from
            // one sequence.
            ++m_iCurrentId;
            iResult = m_iCurrentId;

            return iResult;
        }

        #endregion method implementations

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path unregisters from Utils; a false argument does
            // nothing.
            if (disposing)
            {
                ReleaseResource();
            }
        }

        public void Dispose()
        {
            // Cleanup goes through the virtual overload so that a derived class can add its own.
            Dispose(true);
            GC.SuppressFinalize(this);

            GC.KeepAlive(this);
        }

        #endregion IDisposable Members
    }
}

/*
 * Builds request packets for a state manager and hands each one to
 * Utils.Communication.SendToStateManager. Every public operation follows the same path: it checks
 * the required arguments and returns false if one is null, sets the packet's class, type (COMMON
 * or SERVICE), command and operation, attaches arguments with AddData in a fixed order, and
 * returns the send result. That result only says whether the packet was handed off, not what the
 * server answered. The instance owns a user property bag: JoinClassRoom copies its visible entries
 * into the join request, and its change event is relayed to every known classroom as a state
 * change on Utils.Communication.Me. Dispose unsubscribes from the bag and drops it, so the
 * bag-based members must be used before Dispose.
 */
using System;
using SYNEVELCommon;
using STM.Enums;
using STM.Events;
using STM.Objects;
using STM.OperationInterfaces;

namespace STM
{
    /// <summary>
    /// There is no finalizer, so cleanup only happens when Dispose is called explicitly; the
    /// protected Dispose(bool) overload is the hook for subclasses.
    /// </summary>
    internal class CommonOperations : ICommonOperations, IDisposable
    {
        /// <summary>
        /// Owned by this instance. It is created in the constructor and released in
        /// ReleaseUserProperties; every change to it is forwarded to the server through
        /// PropertyChanged.
        /// </summary>
        private UserPropertyBag m_pUserProperties;

        public CommonOperations()
        {
            m_pUserProperties = new UserPropertyBag();
            // Links bag changes to PropertyChanged. The bag then holds a reference to this object
            // until ReleaseUserProperties removes the handler.
            m_pUserProperties.eventPropertyChanged += new STMOwnPropertyChanged(this.PropertyChanged);

            // GC.KeepAlive(this) keeps the instance reachable up to this point. The same call ends
            // almost every method here, so the object is not collected while one of its calls is
            // still running.
            GC.KeepAlive(this);
        }

        private void ReleaseUserProperties()
        {
            // A new delegate removes the earlier handler because delegate equality compares target
            // and method, so it matches the one added in the constructor.
            m_pUserProperties.eventPropertyChanged -= new STMOwnPropertyChanged(this.PropertyChanged);

            // The bag is disposed only if its runtime type implements IDisposable; otherwise it is
            // simply dropped.
            if (m_pUserProperties is IDisposable)
            {
                ((IDisposable)m_pUserProperties).Dispose();
            }

            // After this, UserPropertyBag returns null, and JoinClassRoom would throw when it
            // reads Count.
            m_pUserProperties = null;
        }

        public virtual ICommonEvents Events
        {
            get
            {
                // The events object is shared through Utils rather than held per instance, so
                // every CommonOperations returns the same one.
                ICommonEvents pRet = Utils.Events;

                GC.KeepAlive(this);

                return pRet;
            }
        }

        public virtual ISTMUserPropertyBag UserPropertyBag
        {
            get
            {
                // Returns the owned bag itself, not a copy, so callers' changes raise the change
                // event and reach the server through PropertyChanged.
                return m_pUserProperties;
            }
        }

        /// <summary>
        /// Sends CLASSROOM/GET with the room name as the only data item. The name is not checked
        /// for null.
        /// </summary>
        public virtual bool GetClassRoom(string a_strClassRoom)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CLASSROOM;
            pPacket.Operation = StateOperation.GET;

            pPacket.AddData(a_strClassRoom);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Data order is the classroom filter and then the user filter; neither is checked for
        /// null.
        /// </summary>
        public virtual bool GetClassRoomList(IPropertyBag a_pClassRoomFilter, IPropertyBag a_pUserFilter)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CLASSROOM_LIST;
            pPacket.Operation = StateOperation.GET;
            pPacket.AddData(a_pClassRoomFilter);
            pPacket.AddData(a_pUserFilter);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Uses the same USER_LIST/GET command as GetClassRoomUserList. It adds the session's
        /// Simple form as a third item after the filter, so the two requests differ only by that
        /// trailing item.
        /// </summary>
        public virtual bool GetSessionUserList(IClassRoom a_pClassRoom, ISession a_pSession, IPropertyBag a_pUserFilter)
        {
            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pSession == null)
            {
                return false;
            }

            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.USER_LIST;
            pPacket.Operation = StateOperation.GET;
            // The classroom's Simple form goes first and the filter second, the same order
            // GetClassRoomUserList uses.
            pPacket.AddData(a_pClassRoom.Simple);
            pPacket.AddData(a_pUserFilter);
            pPacket.AddData(a_pSession.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Same packet as GetSessionUserList but with only two data items: the classroom and the
        /// filter.
        /// </summary>
        public virtual bool GetClassRoomUserList(IClassRoom a_pClassRoom, IPropertyBag a_pUserFilter)
        {
            if (a_pClassRoom == null)
            {
                return false;
            }

            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.USER_LIST;
            pPacket.Operation = StateOperation.GET;
            pPacket.AddData(a_pClassRoom.Simple);
            pPacket.AddData(a_pUserFilter);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends CLASSROOM_SESSION/GET with the classroom and session Simple forms, in that order.
        /// </summary>
        public virtual bool GetSession(IClassRoom a_pClassRoom, ISession a_pSession)
        {
            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pSession == null)
            {
                return false;
            }

            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CLASSROOM_SESSION;
            pPacket.Operation = StateOperation.GET;

            pPacket.AddData(a_pClassRoom.Simple);
            pPacket.AddData(a_pSession.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends the room name and then the user's properties as a state list. The caller's bag, or
        /// a new one if null, receives the visible entries of the owned bag and four version
        /// values. For example, if the owned bag holds A=1 (visible) and B=2 (hidden) and the
        /// caller passes null, the sent list holds A plus the major, minor, build and runtime
        /// version entries; B is skipped.
        /// </summary>
        public virtual bool JoinClassRoom(string a_strClassRoom, IPropertyBag a_pUserProperties)
        {
            Packet pPacket;
            int iPos;
            string strName = null;
            int iCount;
            object oValue = null;
            pPacket = new Packet();
            strName = null;
            oValue = null;

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.JOIN_CLASSROOM;
            pPacket.Operation = StateOperation.ADD;

            pPacket.AddData(a_strClassRoom);

            // When the caller passes a bag, that bag itself is extended and keeps the added
            // entries afterwards. A null argument is replaced by a fresh bag that the caller never
            // sees.
            if (a_pUserProperties == null)
            {
                a_pUserProperties = new PropertyBag();
            }

            iCount = m_pUserProperties.Count;
            if (0 < iCount)
            {
                bool bHidden = false;
                // Walks the owned bag by index. If Get or GetHidden returns false for an entry,
                // that entry is skipped without error.
                for (iPos = 0; iPos < iCount; iPos = iPos + 1)
                {
                    if (m_pUserProperties.Get(iPos, ref strName, ref oValue))
                    {
                        if (m_pUserProperties.GetHidden(strName, ref bHidden))
                        {
                            if (!bHidden)
                            {
                                // Visible entries from the owned bag are added after whatever the
                                // caller's bag already contains.
                                a_pUserProperties.Add(strName, oValue);
                            }
                        }
                    }
                }
            }

            // Inherit is set and the version properties are written after the merge, so they are
            // part of every join request whatever either bag held.
            a_pUserProperties.Inherit = true;
            a_pUserProperties.SetProperty(Names.STM.Version._Major, Utils.Version.Major);
            a_pUserProperties.SetProperty(Names.STM.Version._Minor, Utils.Version.Minor);
            a_pUserProperties.SetProperty(Names.STM.Version._Build, Utils.Version.Build);
            // Environment.Version is the version of the runtime the process is running on.
            a_pUserProperties.SetProperty(Names.STM.Version._dotNetFramework, Environment.Version);


            // Every property is converted with the ADD operation, so the server receives them all
            // as additions.
            pPacket.AddData(Converting.PropertyBagToStateList(a_pUserProperties, StateOperation.ADD));

            bool retVal = Utils.Communication.SendToStateManager(pPacket);
            
            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Reuses the JOIN_CLASSROOM command with REMOVE as the counterpart of JoinClassRoom. The
        /// room travels in the FromClassRoom header, not as a data item. The packet is created
        /// before the null check and is discarded when false is returned.
        /// </summary>
        public virtual bool LeaveClassRoom(IClassRoom a_pClassRoom)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.JOIN_CLASSROOM;
            pPacket.Operation = StateOperation.REMOVE;


            pPacket.FromClassRoom = a_pClassRoom;

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// CLASSROOM with REMOVE, the counterpart of GetClassRoom's CLASSROOM/GET. The room is
        /// identified only through FromClassRoom.
        /// </summary>
        public virtual bool DeleteClassRoom(IClassRoom a_pClassRoom)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CLASSROOM;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = a_pClassRoom;

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends CREATE_SESSION/ADD with the session name and the SessionType as data. Only the
        /// classroom is null-checked; the name is passed as given.
        /// </summary>
        public virtual bool CreateSession(IClassRoom a_pClassRoom, string a_strSession, SessionType a_Type)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CREATE_SESSION;
            pPacket.Operation = StateOperation.ADD;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_strSession);
            pPacket.AddData(a_Type);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Uses the same CREATE_SESSION command as CreateSession, but with REMOVE, and identifies
        /// the session by its Simple form.
        /// </summary>
        public virtual bool DeleteSession(IClassRoom a_pClassRoom, ISession a_pSession)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pSession == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.CREATE_SESSION;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pSession.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends SESSION_USER/ADD with data in the order session, user, flag; the classroom goes in
        /// FromClassRoom. All three object arguments must be non-null, or false is returned before
        /// anything is sent.
        /// </summary>
        public virtual bool AddUserToSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, bool a_bForceInitialInherit)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pSession == null)
            {
                return false;
            }

            if (a_pUser == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.SESSION_USER;
            pPacket.Operation = StateOperation.ADD;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pSession.Simple);
            pPacket.AddData(a_pUser.Simple);
            pPacket.AddData(a_bForceInitialInherit);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Defaults the forced initial inherit flag to false.
        /// </summary>
        public virtual bool AddUserToSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser)
        {
            return this.AddUserToSession(a_pClassRoom, a_pSession, a_pUser, false);
        }

        /// <summary>
        /// Mirror of AddUserToSession: the same SESSION_USER command and data order, with the
        /// REMOVE operation.
        /// </summary>
        public virtual bool RemoveUserFromSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, bool a_bForcceInherit)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pSession == null)
            {
                return false;
            }

            if (a_pUser == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.SESSION_USER;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pSession.Simple);
            pPacket.AddData(a_pUser.Simple);
            pPacket.AddData(a_bForcceInherit);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Defaults the inherit flag to false.
        /// </summary>
        public virtual bool RemoveUserFromSession(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser)
        {
            return this.RemoveUserFromSession(a_pClassRoom, a_pSession, a_pUser, false);
        }

        /// <summary>
        /// Sends REMOVE_USER with the UPDATE operation (not REMOVE) and the destination's
        /// SimpleItem as the only data item.
        /// </summary>
        public virtual bool RemoveUser(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }


            if (a_pDestination == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.REMOVE_USER;
            pPacket.Operation = StateOperation.UPDATE;

            pPacket.FromClassRoom = a_pClassRoom;
            pPacket.AddData(a_pDestination.SimpleItem);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends an object addressed to a named id. When both classroom and destination are null,
        /// it routes to SendObjectToService instead, which does its own null checks on object and
        /// id. If only the classroom is null, it continues with a null FromClassRoom. The object is
        /// serialized to bytes with Misc.Serialize; the length output is not used afterwards.
        /// </summary>
        public virtual bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject, string a_Id, bool a_bRemoveMeFromDest)
        {
            Packet pPacket = new Packet();
            byte[] byObject = null;
            Int32 iLen = 0;

            if ((a_pClassRoom == null) && (a_pDestination == null))
            {
                return this.SendObjectToService(a_pObject, a_Id);
            }

            if (a_pDestination == null)
            {
                return false;
            }

            if (a_pObject == null)
            {
                return false;
            }

            if (a_Id == null)
            {
                return false;
            }

            Misc.Serialize(a_pObject, ref byObject, ref iLen);

            // No Operation is set here, so the packet keeps whatever default Packet gives it.
            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.DELIVER_SERVICE_OBJECT;

            pPacket.FromClassRoom = a_pClassRoom;

            // Data order is id, bytes, destination, flag. The id-less overload puts the
            // destination before the bytes instead.
            pPacket.AddData(a_Id);
            pPacket.AddData(byObject);
            pPacket.AddData(a_pDestination.SimpleItem);

            pPacket.AddData(a_bRemoveMeFromDest);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// The flag defaults to true, so the sender is removed from the destination unless told
        /// otherwise.
        /// </summary>
        public virtual bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject, string a_Id)
        {
            return this.SendObject(a_pClassRoom, a_pDestination, a_pObject, a_Id, true);
        }

        /// <summary>
        /// Sends DELIVER_OBJECT without an id. Unlike the id overload, a null classroom is rejected
        /// here instead of falling back to the service route. Data order is destination, bytes,
        /// flag.
        /// </summary>
        public virtual bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject, bool a_bRemoveMeFromDest)
        {
            Packet pPacket = new Packet();
            byte[] byObject = null;
            Int32 iLen = 0;

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pDestination == null)
            {
                return false;
            }

            if (a_pObject == null)
            {
                return false;
            }

            Misc.Serialize(a_pObject, ref byObject, ref iLen);

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.DELIVER_OBJECT;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pDestination.SimpleItem);
            pPacket.AddData(byObject);
            pPacket.AddData(a_bRemoveMeFromDest);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// The flag defaults to true.
        /// </summary>
        public virtual bool SendObject(IClassRoom a_pClassRoom, IItem a_pDestination, object a_pObject)
        {
            return this.SendObject(a_pClassRoom, a_pDestination, a_pObject, true);
        }

        /// <summary>
        /// Sends a serialized object to a service under the given id, using type SERVICE and
        /// command OBJECT. No Operation is set.
        /// </summary>
        public virtual bool SendObjectToService(object a_Object, string a_Id)
        {
            Packet pPacket = new Packet();
            byte[] byObject = null;
            Int32 iLen=0;

            if (a_Object == null)
            {
                return false;
            }

            if (a_Id == null)
            {
                return false;
            }

            Misc.Serialize(a_Object, ref byObject, ref iLen);

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.OBJECT;

            // The sender's classroom is always taken as the first entry (index 0) in the
            // database's classroom list, whatever room the caller is working in.
            IClassRoom pClassRoom = Utils.Database.ClassRoomListInterface.GetClassRoomInterface(0);

            pPacket.FromClassRoom = pClassRoom;

            pPacket.AddData(a_Id);
            pPacket.AddData(byObject);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends REGISTER_RECEIVER/ADD under the given id; UnRegisterService sends the same command
        /// with REMOVE.
        /// </summary>
        public virtual bool RegisterService(string a_Id)
        {
            Packet pPacket = new Packet();

            if (a_Id == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.REGISTER_RECEIVER;
            pPacket.Operation = StateOperation.ADD;
            pPacket.AddData(a_Id);

            bool retVal = Utils.Communication.SendToStateManager(pPacket); ;

            GC.KeepAlive(this);

            return retVal;            
        }

        /// <summary>
        /// Counterpart of RegisterService: REGISTER_RECEIVER with REMOVE and the same id.
        /// </summary>
        public virtual bool UnRegisterService(string a_Id)
        {
            Packet pPacket = new Packet();

            if (a_Id == null)
            {
                return false;
            }

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.REGISTER_RECEIVER;
            pPacket.Operation = StateOperation.REMOVE;
            pPacket.AddData(a_Id);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;            
        }

        /// <summary>
        /// Converts the property bag into a state list marked ADD. It then sends MODIFYSTATE/ADD
        /// with the destination's SimpleItem first and the list second.
        /// </summary>
        public virtual bool SetState(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties)
        {
            Packet pPacket = new Packet();
            
            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pDestination == null)
            {
                return false;
            }

            if(a_pProperties==null)
            {
                return false;
            }

            IStateList pList = Converting.PropertyBagToStateList(a_pProperties, StateOperation.ADD);

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.MODIFYSTATE;
            pPacket.Operation = StateOperation.ADD;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pDestination.SimpleItem);
            pPacket.AddData(pList);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends a state list as a removal. The list is marked REMOVE before sending, so the same
        /// list can carry either adds or removes.
        /// </summary>
        public virtual bool RemoveState(IClassRoom a_pClassRoom, IItem a_pDestination, IStateList a_pStateList)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pDestination == null)
            {
                return false;
            }

            if (a_pStateList == null)
            {
                return false;
            }

            StateList pNew;
            // Checks the exact runtime type, so only a plain StateList is used directly. Any other
            // implementation, including a subclass, is copied with GetCopyAll first.
            if (a_pStateList.GetType().Equals(typeof(StateList)))
            {
                // In this branch the caller's own list is changed by SetOperation below and keeps
                // REMOVE marks after the call.
                pNew = (StateList)a_pStateList;
            }
            else
            {
                pNew = StateModify.GetCopyAll(a_pStateList);
            }

            // Marks every entry as REMOVE so that the list agrees with the packet's REMOVE
            // operation.
            StateModify.SetOperation(pNew, StateOperation.REMOVE, true);            
            
            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.MODIFYSTATE;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pDestination.SimpleItem);
            pPacket.AddData(pNew);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Same packet as SetState, except that the bag is converted with REMOVE and the packet
        /// operation is REMOVE.
        /// </summary>
        public virtual bool RemoveState(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties)
        {
            Packet pPacket = new Packet();

            if (a_pClassRoom == null)
            {
                return false;
            }

            if (a_pDestination == null)
            {
                return false;
            }

            if (a_pProperties == null)
            {
                return false;
            }

            IStateList pList = Converting.PropertyBagToStateList(a_pProperties, StateOperation.REMOVE);

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.MODIFYSTATE;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = a_pClassRoom;

            pPacket.AddData(a_pDestination.SimpleItem);
            pPacket.AddData(pList);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends MOVE_SERVICE/ADD with the service, target room and target session as data and a
        /// null FromClassRoom. There are no null checks, so all three arguments must be non-null,
        /// or reading Simple throws.
        /// </summary>
        public virtual bool MoveService(IUser a_Service, IClassRoom a_ToClassRoom, ISession a_ToSession)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.MOVE_SERVICE;
            pPacket.Operation = StateOperation.ADD;

            pPacket.FromClassRoom = null;

            pPacket.AddData(a_Service.Simple);
            pPacket.AddData(a_ToClassRoom.Simple);
            pPacket.AddData(a_ToSession.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Same as the three-argument MoveService but without the session item; both arguments must
        /// be non-null.
        /// </summary>
        public virtual bool MoveService(IUser a_Service, IClassRoom a_ToClassRoom)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.MOVE_SERVICE;
            pPacket.Operation = StateOperation.ADD;

            pPacket.FromClassRoom = null;

            pPacket.AddData(a_Service.Simple);
            pPacket.AddData(a_ToClassRoom.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Uses the MOVE_SERVICE command with REMOVE and the same data order as MoveService. All
        /// arguments must be non-null.
        /// </summary>
        public virtual bool RemoveService(IUser a_Service, IClassRoom a_ToClassRoom, ISession a_ToSession)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.MOVE_SERVICE;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = null;

            pPacket.AddData(a_Service.Simple);
            pPacket.AddData(a_ToClassRoom.Simple);
            pPacket.AddData(a_ToSession.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Two-item REMOVE form; both arguments must be non-null.
        /// </summary>
        public virtual bool RemoveService(IUser a_Service, IClassRoom a_ToClassRoom)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.MOVE_SERVICE;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = null;

            pPacket.AddData(a_Service.Simple);
            pPacket.AddData(a_ToClassRoom.Simple);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends LIST_SERVICES with UPDATE and no data items.
        /// </summary>
        public virtual bool ListServices()
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.SERVICE;
            pPacket.Command = PacketCommand.LIST_SERVICES;
            pPacket.Operation = StateOperation.UPDATE;

            pPacket.FromClassRoom = null;

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends LICENSE/GET with the product id. A null id returns false before any packet is
        /// built.
        /// </summary>
        public virtual bool GetLicense(string a_ProductId)
        {
            if (a_ProductId == null)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.LICENSE;
            pPacket.Operation = StateOperation.GET;

            pPacket.FromClassRoom = null;

            // Add id of the product
            pPacket.AddData(a_ProductId);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Counterpart of GetLicense: the same LICENSE command and product id, with REMOVE.
        /// </summary>
        public virtual bool ReleaseLicense(string a_ProductId)
        {
            if (a_ProductId == null)
            {
                GC.KeepAlive(this);
                return false;
            }

            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.LICENSE;
            pPacket.Operation = StateOperation.REMOVE;

            pPacket.FromClassRoom = null;

            // Add id of the product
            pPacket.AddData(a_ProductId);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Sends LICENSESINDB/GET with no data items.
        /// </summary>
        public virtual bool LicensesInDB()
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.LICENSESINDB;
            pPacket.Operation = StateOperation.GET;

            pPacket.FromClassRoom = null;

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Unlike GetLicense and ReleaseLicense, the product id is not null-checked; a null value
        /// is passed to AddData as is.
        /// </summary>
        public virtual bool QueryLicenseCount(string a_ProductId)
        {
            Packet pPacket = new Packet();

            pPacket.Class = PacketClass.SERVER;
            pPacket.Type = PacketType.COMMON;
            pPacket.Command = PacketCommand.LICENSECOUNTQUERY;
            pPacket.Operation = StateOperation.GET;

            pPacket.FromClassRoom = null;
            
            //Add productid
            pPacket.AddData(a_ProductId);

            bool retVal = Utils.Communication.SendToStateManager(pPacket);

            GC.KeepAlive(this);

            return retVal;
        }

        /// <summary>
        /// Handler for changes in the owned bag. It wraps the one changed property in an inheriting
        /// bag and sends it to every classroom in the database list, with Utils.Communication.Me as
        /// the destination. For example, with 3 classrooms a visible update of X sends three
        /// SetState packets, while a hidden or removed X sends three RemoveState packets. The
        /// results of these calls are ignored.
        /// </summary>
        private void PropertyChanged(string a_strName, object a_oValue, bool a_bHidden, bool a_bRemoved)
        {
            bool bTrue = true;
            
            // The classroom count is read once, before the loop; the loop uses this value even if
            // the list changes while it runs.
            int iClassRoomCount = Utils.Database.ClassRoomListInterface.Count;
            int iPos;
            
            IPropertyBag pBag = new PropertyBag();
            pBag.Add(a_strName, a_oValue);
            pBag.Inherit = true;

            for (iPos = 0; iPos < iClassRoomCount; iPos = iPos + 1)
            {
                // True only when the property is neither hidden nor removed. Hiding a property
                // therefore removes it from the server state in the same way as deleting it.
                if ((a_bHidden != bTrue) && (a_bRemoved != bTrue))
                {
                    this.SetState(Utils.Database.ClassRoomListInterface.GetClassRoomInterface(iPos), Utils.Communication.Me, pBag);
                }
                else
                {
                    this.RemoveState(Utils.Database.ClassRoomListInterface.GetClassRoomInterface(iPos), Utils.Communication.Me, pBag);
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// With false, nothing happens; only an explicit Dispose releases the bag and unhooks the
        /// handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseUserProperties();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize matches the usual dispose pattern, so a subclass that adds a
            // finalizer does not run it after an explicit Dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

    }
}

/*
 * Builds workstation control requests for a classroom and sends them out, or applies them on this
 * machine. Most targeted calls return false for a null classroom, destination or name. They then
 * fill a SERVER WORKSTATION Packet whose command is paired with CREATE for the action and DELETE
 * for its undo. The destination's SimpleItem and any further payload are added, and the packet
 * goes to SendToStateManager. Shutdown, LogOff and Reboot instead build an exit property bag and
 * route it through ExecuteShutdownCommand as a CLIENT packet sent directly to the destination.
 * GetOpenApplications sends a CLIENT APPLIST request to a user list. OpenFile and CloseFile
 * dispatch on FileOpenType to the document or program methods.
 */
using System;
using System.Runtime.InteropServices;

using NCommon;
using SYNEVELCommon;
using STM.Objects;
using STM.Events;
using STM.OperationInterfaces;
using STM.Enums;

namespace STM
{
    /// <summary>
    /// Sends workstation commands for a classroom. Targeted calls build a Packet and hand it to the
    /// communication layer, returning whether the send succeeded. The parameterless lock and unlock
    /// overloads instead set a property locally through ExecuteLockCommand.
    /// </summary>
    class WorkstationOperations : IWorkstationOperations, IDisposable
    {
        #region Constructors

        /// <summary>
        /// The class holds no fields, so there is nothing to initialise. All sending goes through
        /// the static Utils members.
        /// </summary>
        public WorkstationOperations()
        {
        }
        #endregion

        #region Events

        /// <summary>
        /// Every operations class returns the same shared Utils.Events object, typed as this
        /// interface.
        /// </summary>
        public new virtual IWorkstationEvents Events
        {
            get
            {
                // This is the same shared object that PlayerOperations returns, typed here as
                // IWorkstationEvents.
                AllEvents Result = Utils.Events;

                // KeepAlive keeps this instance reachable until the result has been read. The same
                // pattern follows each send below.
                GC.KeepAlive(this);
                return Result;
            }
        }
        #endregion

        #region Properties


        #endregion
        #region IWorkstationOperations Members

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ExecuteProgram(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties)
        {
            bool Result;
            // The packet is created before the null checks and is simply dropped when an early
            // return happens.
            Packet LPacket = new STM.Packet();

            // Only null is rejected. An empty name passes these checks and is sent as is.
            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            // The started state is filled in only when no bag is given. A caller-supplied bag is
            // sent as it is, so it must carry its own state property.
            if( a_pProperties == null)
            {
                a_pProperties = new PropertyBag();
                a_pProperties.SetProperty(SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGSTATE, SYNEVELCommonDefs.RROBJ_PRGSTATE_NAME_STARTED);
            }

            // A SERVER packet goes to the state manager rather than straight to the destination.
            // The destination travels inside the payload instead.
            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.PROGRAM;
            // CREATE starts the program. EndProgram sends the same PROGRAM command with DELETE.
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            // Payload order is destination item, then name, then properties. EndProgram and the
            // document calls use the same order.
            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);
            LPacket.AddData(a_pProperties);

            // The method returns the state manager send result as is, with no retry.
            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndProgram(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            // Unlike ExecuteProgram, the CLOSED state is written on every call, even into a
            // caller-supplied bag. The caller's bag object itself is therefore changed.
            if( a_pProperties == null)
            {
                a_pProperties = new PropertyBag();
            }
            a_pProperties.SetProperty(SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGSTATE, SYNEVELCommonDefs.RROBJ_PRGSTATE_NAME_CLOSED);

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.PROGRAM;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);
            LPacket.AddData(a_pProperties);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OpenDocument(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            // As in ExecuteProgram, the OPENED document state is added only when the method
            // creates the bag itself.
            if( a_pProperties == null)
            {
                a_pProperties = new PropertyBag();
                a_pProperties.SetProperty(SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_OPENED);
            }

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.DOCUMENT;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);
            LPacket.AddData(a_pProperties);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CloseDocument(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, IPropertyBag a_pProperties)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            // No state property is set here, and no bag is created. A null bag, as CloseFile
            // passes, is added to the payload unchanged.
            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.DOCUMENT;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);
            LPacket.AddData(a_pProperties);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool OpenFile(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, FileOpenType a_OpenType)
        {
            // Both dispatched calls pass a null bag, so OpenDocument and ExecuteProgram fill in
            // their default opened or started state.
            switch (a_OpenType)
            {
                case FileOpenType.DOCUMENT:
                    return OpenDocument(a_pClassRoom, a_pDestination, a_strName, null);
                case FileOpenType.PROGRAM:
                    return ExecuteProgram(a_pClassRoom, a_pDestination, a_strName, null);
                // STREAM returns false without sending. SMARTLOADER throws, so callers passing it
                // must expect NotSupportedException.
                case FileOpenType.STREAM:
                    return false;
                case FileOpenType.SMARTLOADER:
                    throw new NotSupportedException("Streaming is not yet supported");
                // Any other value returns true even though nothing is sent. CloseFile returns
                // false in the same case.
                default:
                    return true;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CloseFile(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName, FileOpenType a_OpenType)
        {
            // For PROGRAM, the bag is created inside EndProgram with CLOSED set. For DOCUMENT,
            // CloseDocument receives null and sends it as given.
            switch (a_OpenType)
            {
                case FileOpenType.DOCUMENT:
                    return CloseDocument(a_pClassRoom, a_pDestination, a_strName, null);
                case FileOpenType.PROGRAM:
                    return EndProgram(a_pClassRoom, a_pDestination, a_strName, null);
                case FileOpenType.STREAM:
                    return false;
                case FileOpenType.SMARTLOADER:
                    throw new NotSupportedException("Streaming is not yet supported");
                default:
                    return false;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Handout(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            // A handout carries only the destination item and the name, with no property bag.
            // RemoveHandout sends the same command with DELETE.
            LPacket.Command = PacketCommand.HANDOUT;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool RemoveHandout(IClassRoom a_pClassRoom, IItem a_pDestination, string a_strName)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if( a_pClassRoom == null) return false;
            if( a_pDestination == null) return false;
            if( a_strName == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.HANDOUT;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);
            LPacket.AddData(a_strName);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockScreen()
        {
            // The parameterless overloads send nothing over the network. They build a one-entry
            // bag and apply it on this machine through ExecuteLockCommand.
            PropertyBag LProperties = new PropertyBag();

            // Setting true marks the screen as locked. UnlockScreen sets false on the same key.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_LOCKED, true);
            return ExecuteLockCommand(LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockScreen(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            // LOCK_SCREEN with CREATE locks and with DELETE unlocks. The only payload is the
            // destination item.
            LPacket.Command = PacketCommand.LOCK_SCREEN;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockScreen()
        {
            PropertyBag LProperties = new PropertyBag();

            // This sets the same key as LockScreen, but with false, so the locked flag is cleared.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_LOCKED, false);
            return ExecuteLockCommand(LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockScreen(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.LOCK_SCREEN;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockKeyboard()
        {
            PropertyBag LProperties = new PropertyBag();

            // This overload applies locally, like LockScreen, using the keyboard-locked key.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_KEYBOARDLOCKED, true);
            return ExecuteLockCommand(LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockKeyboard(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            // The keyboard lock uses its own LOCK_KEYBOARD command, with CREATE and DELETE paired
            // the same way as the screen lock.
            LPacket.Command = PacketCommand.LOCK_KEYBOARD;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockKeyboard()
        {
            PropertyBag LProperties = new PropertyBag();

            // This sets the keyboard-locked key to false and applies it through the same local
            // path.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_KEYBOARDLOCKED, false);
            return ExecuteLockCommand( LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockKeyboard(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.LOCK_KEYBOARD;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockMouse(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            // The mouse lock follows the same CREATE and DELETE pairing, on the LOCK_MOUSE
            // command.
            LPacket.Command = PacketCommand.LOCK_MOUSE;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LockMouse()
        {
            PropertyBag LProperties = new PropertyBag();

            // This is the local mouse lock, setting the mouse-locked key to true.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_MOUSELOCKED, true);
            return ExecuteLockCommand(LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockMouse(IClassRoom a_pClassRoom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassRoom == null) return false;
            if(a_pDestination == null) return false;

            LPacket.Class = PacketClass.SERVER;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.LOCK_MOUSE;
            LPacket.Operation = StateOperation.DELETE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pDestination.SimpleItem);

            Result = Utils.Communication.SendToStateManager(LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UnlockMouse()
        {
            PropertyBag LProperties = new PropertyBag();

            // This clears the mouse-locked key locally by setting it to false.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_MOUSELOCKED, false);
            return ExecuteLockCommand(LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Shutdown(IClassRoom a_pClassRoom, IItem a_pDestination, [MarshalAs(UnmanagedType.U1)] bool a_bAllowSave) 
        {
            // The nulls are checked here because ExecuteShutdownCommand passes the classroom and
            // destination on without checking them itself.
            if (a_pClassRoom == null) return false;
            if (a_pDestination == null) return false;

            PropertyBag LProperties = new PropertyBag();

            // Two properties are sent: the exit method and the exit type. For example, Shutdown
            // with a_bAllowSave set to false sends the SHUTDOWN method together with the NOSAVE
            // type.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITMETHOD, SYNEVELCommonDefs.RROBJ_WKSEXITMETHOD_NAME_SHUTDOWN);
            if (a_bAllowSave)
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_ALLOWSAVE);
            }
            else
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_NOSAVE);
            }
            return ExecuteShutdownCommand(a_pClassRoom, a_pDestination, LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LogOff(IClassRoom a_pClassRoom, IItem a_pDestination, [MarshalAs(UnmanagedType.U1)] bool a_bAllowSave) 
        {
            if (a_pClassRoom == null) return false;
            if (a_pDestination == null) return false;

            PropertyBag LProperties = new PropertyBag();
            // LogOff with a_bAllowSave set to true sends the LOGOFF method and the ALLOWSAVE type.
            // Nothing else differs from Shutdown.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITMETHOD, SYNEVELCommonDefs.RROBJ_WKSEXITMETHOD_NAME_LOGOFF);
            if (a_bAllowSave)
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_ALLOWSAVE);
            }
            else
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_NOSAVE);
            }
            return ExecuteShutdownCommand(a_pClassRoom, a_pDestination, LProperties);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Reboot(IClassRoom a_pClassRoom, IItem a_pDestination, [MarshalAs(UnmanagedType.U1)] bool a_bAllowSave) 
        {
            if (a_pClassRoom == null) return false;
            if (a_pDestination == null) return false;

            PropertyBag LProperties = new PropertyBag();

            // Reboot differs from Shutdown and LogOff only in the exit method value. The save
            // choice is handled the same way.
            LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITMETHOD, SYNEVELCommonDefs.RROBJ_WKSEXITMETHOD_NAME_REBOOT);
            if (a_bAllowSave)
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_ALLOWSAVE);
            }
            else
            {
                LProperties.SetProperty(SYNEVELCommonDefs.RROBJ_WKSCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_WKSEXITTYPE_NAME_NOSAVE);
            }
            return ExecuteShutdownCommand(a_pClassRoom, a_pDestination, LProperties);
        }

        #region Helper Methods
        /// <summary>
        /// This is the shared sender for Shutdown, LogOff and Reboot. It is public, so a direct
        /// caller must supply a non-null classroom and destination, because they are not checked
        /// here.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ExecuteShutdownCommand(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties) 
        {
            bool Result;
            Packet LPacket = new Packet();

            // This is a CLIENT packet sent with Send straight to the destination, unlike the
            // SERVER packets above. The payload holds only the property bag, not the destination
            // item.
            LPacket.Class = PacketClass.CLIENT; 
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.SHUTDOWNCOMMAND;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;
            
            LPacket.AddData(a_pProperties);


            Result = Utils.Communication.Send(a_pClassRoom, a_pDestination, LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ExecuteLockCommand(IPropertyBag a_pProperties)
        {
            // The bag is converted into the native property bag type before the native call is
            // made.
            SYNEVELPropertyBag LProperties = Converting.PropertyBagToSYNEVEL(a_pProperties);
            // A native return of 0 maps to true. Any other return value gives false.
            return (Utils.Camelot.Workstation.SYNEVELProcessUtilPropertySet(LProperties, 3) == 0);
        }
        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetOpenApplications(IClassRoom a_pClassroom, IItem a_pDestination)
        {
            bool Result;
            Packet LPacket = new STM.Packet();

            if(a_pClassroom == null) return false;
            if(a_pDestination == null) return false;

            // This is a CLIENT APPLIST request with the LOAD operation. Only the header fields are
            // set, and no payload data is added.
            LPacket.Class = PacketClass.CLIENT;
            LPacket.Type = PacketType.WORKSTATION;
            LPacket.Command = PacketCommand.APPLIST;
            LPacket.Operation = StateOperation.LOAD;
            LPacket.FromClassRoom = a_pClassroom;

            // The classroom and destination are turned into a user list, and the packet is sent to
            // every entry through SendToList. That send result is returned.
            Result = Utils.Communication.SendToList(Converting.ItemToUserList(a_pClassroom, a_pDestination), LPacket);
            GC.KeepAlive(this);
            return Result;
        }
        #endregion
        #region IDisposable members

        /// <summary>
        /// Nothing is held, so there is nothing to release. The override hook exists for the
        /// standard dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            // This runs the virtual overload with true and then suppresses finalization, matching
            // the pattern in PlayerOperations.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}

/*
 * Forwards player requests either onto the network or to the native player reached through
 * Utils.Camelot.Player. The two networked calls each fill a Packet with class, type, command and a
 * CREATE operation, attach a single payload, and return whatever Utils.Communication.Send reports.
 * Every other member is a thin pass-through whose results come back as return values or through
 * ref parameters. The property getters and setters also pass their props argument on unchanged.
 * The class has no fields, and Dispose only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using NCommon;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;
using STM.Enums;
using SYNEVELCommon;

namespace STM
{
    /// <summary>
    /// Player operations. EventCall with a classroom and SetProperties send CLIENT PLAYER packets.
    /// The other members call the Camelot player directly on this machine.
    /// </summary>
    class PlayerOperations : IPlayerOperations, IDisposable
    {
        #region Constructors

        /// <summary>
        /// The class holds no fields, so construction does no setup. Every collaborator is reached
        /// through the static Utils members at the moment of each call.
        /// </summary>
        public PlayerOperations()
        {
        }
        #endregion

        #region Events

        public new virtual IPlayerEvents Events
        {
            get
            {
                // The player events are the single shared Utils.Events object, handed back through
                // the IPlayerEvents interface type.
                AllEvents Result = Utils.Events;

                // This keeps the instance reachable until the shared events object has been read.
                GC.KeepAlive(this);
                return Result;
            }
        }
        #endregion

        #region Properties


        #endregion
        #region IPlayerOperations Members

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EventCall(IClassRoom a_pClassRoom, IItem a_pDestination, TEventCall a_EventCall)
        {
            bool Result;
            // A new packet is built for every call and is never reused between sends.
            Packet LPacket = new Packet();

            LPacket.Class = PacketClass.CLIENT;
            LPacket.Type = PacketType.PLAYER;
            LPacket.Command = PacketCommand.EVENTCALL;
            // The event call is sent as a CREATE on the EVENTCALL command. SetProperties uses the
            // same operation on the PROPERTIES command.
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;
            // The event call value is the only payload item. The destination is not added to the
            // payload; it goes to Send as its own argument.
            LPacket.AddData(a_EventCall);

            // The bool from Send is returned unchanged, so true or false reflects only the
            // communication layer's outcome.
            Result = Utils.Communication.Send(a_pClassRoom, a_pDestination, LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        /// <summary>
        /// The error is written back only after the native call returns, through a local copy that
        /// starts at its default value.
        /// </summary>
        public virtual void EventCall(TEventCall a_EventCall, ref TError a_Error, uint props)
        {
            TError LError = default(TError);

            Utils.Camelot.Player.SYNEVELPlayerEventCall(a_EventCall, ref LError, props);
            // If the native call throws, this assignment is never reached and the caller's a_Error
            // keeps the value it had before the call.
            a_Error = LError;
        }

        public virtual List<IPlayerAnnotation> GetAnnotations()
        {
            List<IPlayerAnnotation> Result;

            // The list is returned exactly as the player wrapper hands it back, with no filtering
            // or checks here.
            Result = Utils.Camelot.Player.SYNEVELPlayerGetAnnotations();
            
            GC.KeepAlive(this);
            return Result;
        }

        public virtual UInt32 GetPropertyContainer()
        {
            // The container handle is passed through as an unsigned 32-bit value.
            uint Result = Utils.Camelot.Player.SYNEVELPlayerGetPropertyContainer(); 

            GC.KeepAlive(this);
            return Result;
        }

        public virtual void PropertyInit()
        {
            Utils.Camelot.Player.SYNEVELPlayerPropertyInit();
        }

        public virtual void GetPropertyInt(TProperty a_Type, ref long a_iValue, uint props)
        {
            // Unlike EventCall and GetBookmarkPosition, the caller's ref is passed straight
            // through, so the native call writes directly into the caller's variable.
            Utils.Camelot.Player.SYNEVELPlayerGetPropertyInt(a_Type, ref a_iValue, props);
        }

        public virtual void SetPropertyInt(TProperty a_Type, long a_iValue, uint props)
        {
            Utils.Camelot.Player.SYNEVELPlayerSetPropertyInt(a_Type, a_iValue, props);
        }

        public virtual void GetPropertyString(TProperty a_Type, ref string a_strValue, uint props)
        {
            // The string ref also goes straight through. Whatever the native side assigns replaces
            // the caller's string reference.
            Utils.Camelot.Player.SYNEVELPlayerGetPropertyString(a_Type, ref a_strValue, props);
        }

        public virtual void SetPropertyAnnotation(TProperty a_Type, IPlayerAnnotation a_Annotation, uint props)
        {
            // The annotation object is handed over as given, together with the property type and
            // props.
            Utils.Camelot.Player.SYNEVELPlayerSetPropertyAnnotation(a_Type, a_Annotation, props);
        }

        public virtual void SetPropertyString(TProperty a_Type, string a_strValue, uint props)
        {
            Utils.Camelot.Player.SYNEVELPlayerSetPropertyString(a_Type, a_strValue, props);
        }


        public virtual void GetGraphData(ref TGraphData a_GraphData)
        {
            // The graph data is filled in place through the caller's ref, with no local copy in
            // between.
            Utils.Camelot.Player.SYNEVELPlayerGetGraphData(ref a_GraphData);
        }

        public virtual void GetStudentTrackGraphData(ref TGraphData a_GraphData)
        {
            // This works like GetGraphData but reads the student-track data through its own native
            // entry point.
            Utils.Camelot.Player.SYNEVELPlayerGetStudenTrackGraphData(ref a_GraphData);
        }

        /// <summary>
        /// The content keys for the file set in the container. The player engine (010) opens no
        /// protected content, so no key is asked for and they go no further.
        /// </summary>
        public virtual void SetContentKeys(string[] keys, uint props)
        {
        }

        /// <summary>
        /// Reads into a local that starts at 0, then copies it into the caller's ref.
        /// </summary>
        public virtual void GetBookmarkPosition(int bookmark, ref long position)
        {
            long result = 0;
            Utils.Camelot.Player.SYNEVELGetBookmarkPosition(bookmark, ref result); 
            // If the native call throws, this assignment is skipped and the caller's position
            // stays unchanged.
            position = result;
        }

        public virtual void EnablePauseBookmark(long start, long end)
        {
            // Both ends of the pause range are passed through as given, with no ordering or range
            // check here.
            Utils.Camelot.Player.SYNEVELEnablePauseBookmark(start, end);
        }

        public virtual void DisablePauseBookmarks()
        {
            Utils.Camelot.Player.SYNEVELDisablePauseBookmarks();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SetProperties(IClassRoom a_pClassRoom, IItem a_pDestination, IPropertyBag a_pProperties)
        {
            bool Result;
            // This mirrors the classroom EventCall overload, except the command is PROPERTIES and
            // the payload is the property bag.
            Packet LPacket = new Packet();

            LPacket.Class = PacketClass.CLIENT;
            LPacket.Type = PacketType.PLAYER;
            LPacket.Command = PacketCommand.PROPERTIES;
            LPacket.Operation = StateOperation.CREATE;
            LPacket.FromClassRoom = a_pClassRoom;

            LPacket.AddData(a_pProperties);
 
            // The result of the targeted send is returned as is.
            Result = Utils.Communication.Send( a_pClassRoom, a_pDestination ,LPacket);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetSYNEVELObject(ref IExternalAudioSource synevel)
        {
            // The output is assigned from the shared interface object, and true is returned on
            // every path after the assignment.
            synevel = Utils.SYNEVELInterface.SYNEVELObject;
            return true;
        }

   
        #endregion
        #region IDisposable members

        /// <summary>
        /// No resources are held, so this override hook does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            // This calls the virtual overload with true so a subclass can release its own
            // resources, then tells the garbage collector not to finalize this instance.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}

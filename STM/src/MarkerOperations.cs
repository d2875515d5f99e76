/*
 * Forwards marker start and end requests for a user to Utils.Camelot.Marker, turning a native
 * nonzero result into true. SetProperty hands each name/value pair from a property bag to the same
 * marker object along with the classroom. Events come from the shared Utils.Events object, and
 * disposal only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

using STM.Objects;
using STM.Events;
using STM.OperationInterfaces;


namespace STM
{
    class MarkerOperations : IMarkerOperations, IDisposable
    {
        #region Constructors

        public MarkerOperations()
        {
        }
        #endregion

        #region Events

        public new virtual IMarkerEvents Events
        {
            get
            {
                AllEvents Result = Utils.Events;

                // Keeps this instance reachable until the shared event object has been read.
                GC.KeepAlive(this);
                return Result;
            }
        }
        #endregion

        #region Properties


        #endregion
        #region IMarkerOperations Members

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartMarker(IClassRoom a_pClassRoom, IUser a_pUser, IItem a_pDestination)
        {
            bool Result;

            // Only the user is passed on; the classroom and destination arguments are ignored.
            Result = (Utils.Camelot.Marker.ActivateMarker(Converting.UserToSYNEVELClient(a_pUser)) != 0);
            GC.KeepAlive(this);
            return Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndMarker(IClassRoom a_pClassRoom, IUser a_pUser, IItem a_pDestination)
        {
            bool Result;

            Result = (Utils.Camelot.Marker.InactivateMarker(Converting.UserToSYNEVELClient(a_pUser)) != 0);
            GC.KeepAlive(this);
            return Result;
        }

        public virtual void SetProperty(IClassRoom a_pClassRoom, IUser a_pUser, IItem a_pDestination, IPropertyBag a_pProperties)
        {
            String LName = null;
            Object LValue = null;
            // The count is read once, so pairs are read by index from 0 to Count minus 1.
            int LPropertyCount = a_pProperties.Count;

            for (int i = 0; i < LPropertyCount; i++)
            {
                // LName and LValue are overwritten on each pass, so each pair is passed on before
                // the next is read.
                a_pProperties.Get(i, ref LName, ref LValue);
                Utils.Camelot.Marker.MarkerSetProperty(a_pClassRoom, LName, LValue);
            }
        }

        #endregion
        #region IDisposable members

        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}

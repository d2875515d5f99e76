/*
 * Applies marker state lists through Utils.Camelot.Marker. ProcessCommand skips everything when
 * Utils.DuplicateInstance is true; otherwise it reads each child's Type as a destination item and
 * converts it to a user list. When that conversion gives a list, the marker is switched on or off
 * for every user in it and the child's own sub-entries are applied as marker properties. When it
 * does not, the child itself is treated as a single property. SetProperty maps SET to setting a
 * property from Type and Value, and EXIT to removing it.
 */
using SYNEVEL;
using SYNEVELCommon;
using Logger;
using STM.Enums;
using STM.Objects;
using System;

namespace STM
{
    internal class SYNEVELMarker : IDisposable
    {
        private object m_oLogger;

        public SYNEVELMarker(object a_oLogger)
        {
            m_oLogger = a_oLogger;
        }

        /// <summary>
        /// applies an existing marker state
        /// </summary>
        /// <param name="a_pClassRoom"></param>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        public bool ProcessCommand(IClassRoom a_pClassRoom, IStateList a_pStateList)
        {
            bool bRunClient = true;

            // When Utils.DuplicateInstance is true, nothing is applied and false is returned.
            if (Utils.DuplicateInstance == bRunClient)
                return false;

            int i, iC, iT;
            IStateList pState;
            IUser pUser;
            IUserList pU;
            IItem pDest;

            iC = a_pStateList.Count;
            for (i = 0; i < iC; ++i)
            {
                pState = a_pStateList.GetStateListInterface(i);

                // A Type that is not an IItem gives null here, and the result of the conversion
                // decides the branch below.
                pDest = pState.Type as IItem;
                pU = Converting.ItemToUserList(a_pClassRoom, pDest);

                if (pU != null) //Destination is user dispatcher or user list
                {
                    iT = pU.Count;
                    for (iT = 0; iT < pU.Count; ++iT)
                    {
                        pUser = pU.GetUserInterface(iT);

                        // Only SET activates; every other operation, not just EXIT, deactivates
                        // the marker for that user.
                        if (pState.Operation == StateOperation.SO_SET)
                        {
                            string[] strArgs = { "Start marker" + pUser.ToString() };
                            LoggerClient.Log.LogInformation("STM", strArgs);

                            Utils.Camelot.Marker.ActivateMarker(Converting.UserToSYNEVELClient(pUser));
                        }
                        else
                        {
                            string[] strArgs = { "End marker" + pUser.ToString() };
                            LoggerClient.Log.LogInformation("STM", strArgs);

                            Utils.Camelot.Marker.InactivateMarker(Converting.UserToSYNEVELClient(pUser));
                        }
                    }
                    // Properties under a user destination are applied only after all users have
                    // been switched.
                    if (pState.Count > 0)
                        SetProperties(a_pClassRoom, pState);
                }
                else
                {
                    // Without a user list, the child is itself one property entry.
                    SetProperty(a_pClassRoom, pState);
                }
            }
            return false;
        }

        private void SetProperties(IClassRoom a_ClassRoom, IStateList a_StateList)
        {
            IStateList pState;
            int i, iC;

            iC = a_StateList.Count;
            for (i = 0; i < iC; ++i)
            {
                pState = a_StateList.GetStateListInterface(i);
                SetProperty(a_ClassRoom, pState);
            }
        }

        private void SetProperty(IClassRoom a_ClassRoom, IStateList a_StateList)
        {
            // Operations other than SET and EXIT leave the property untouched.
            switch (a_StateList.Operation)
            {
                case StateOperation.SO_SET:
                    {
                        Utils.Camelot.Marker.MarkerSetProperty(a_ClassRoom,
                            a_StateList.Type,
                            a_StateList.Value);
                        break;
                    }
                case StateOperation.SO_EXIT:
                    {
                        Utils.Camelot.Marker.MarkerRemoveProperty(a_ClassRoom,
                            a_StateList.Type);
                        break;
                    }
            }
        }

        protected virtual void Dispose(bool a_bDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

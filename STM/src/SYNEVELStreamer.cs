/*
 * Shows, hides and stops video streams from streamer state lists. ProcessCommand passes each child
 * to ApplyStreamerState, which finds the SDP address among the child's inherited sub-entries. It
 * then shows the stream on SET or hides it on EXIT. Separately, the constructor subscribes
 * StreamHandler to streamer property changes. When a stream state is removed, the handler checks
 * who may stop it and resolves the server data from the server address. It then asks the streamer
 * to stop the stream when the database no longer holds the state.
 */
using SYNEVEL;
using Logger;
using STM.Enums;
using STM.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace STM
{
    internal class SYNEVELStreamer : IDisposable
    {
        private object m_oLogger;

        public SYNEVELStreamer(object a_oLogger)
        {
            m_oLogger = a_oLogger;

            // The hook is registered in the constructor, so every instance receives streamer
            // change events from the moment it is created.
            Utils.Events.HookProperty(Names._Streamer + "/*",
                new Events.STMItemPropertyChanged(StreamHandler));
        }

        /// <summary>
        /// applies an existing streamer state
        /// </summary>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        public bool ProcessCommand(IStateList a_pStateList)
        {
            int i, iC = a_pStateList.Count;
            IStateList pState;

            for (i = 0; i < iC; ++i)
            {
                pState = a_pStateList.GetStateListInterface(i);
                ApplyStreamerState(pState);
            }
            return false;
        }

        /// <summary>
        /// applies an existing streamer state
        /// </summary>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        private bool ApplyStreamerState(IStateList a_pStateList)
        {
            string strSDP = null;
            int i, iC;

            IStateList pState;

            iC = a_pStateList.Count;
            for (i = 0; i < iC; ++i)
            {
                pState = a_pStateList.GetStateListInterface(i);
                // Only inherited sub-entries are read; when several carry the SDP type, the last
                // one wins.
                if (pState.Inherit)
                {
                    if ((pState.Type as string).Equals(Names.Streamer.SDPAddress._This))
                    {
                        strSDP = pState.Value as string;
                    }
                }
            }
            // Without an SDP address neither branch runs, and operations other than SET and EXIT
            // do nothing.
            if (a_pStateList.Operation == StateOperation.SO_SET && strSDP != null)
            {
                string[] strArgs = { "Show videostream" + strSDP };
                LoggerClient.Log.LogInformation("STM", strArgs);

                Utils.Camelot.Streamer.ShowStream(strSDP);
            }
            if (a_pStateList.Operation == StateOperation.SO_EXIT && strSDP != null)
            {
                string[] strArgs = { "Hide videostream" + strSDP };
                LoggerClient.Log.LogInformation("STM", strArgs);

                Utils.Camelot.Streamer.HideStream(strSDP);
            }

            return false;
        }

        private void StreamHandler(IClassRoom a_pClassRoom, IItem a_pItem, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
        {
            bool bIamMCServer = true;
            string strSDP, strAddress;
            System.Collections.Hashtable hData = null;

            // Only removals are handled; sets and other operations return at once.
            if (a_StateOperation != StateOperation.SO_EXIT)
                return;

            // On the server, states whose creator is in the classroom's user list are skipped. On
            // a client, only states this participant created are handled.
            if (Utils.Communication.IAmServer == bIamMCServer)
            {
                if (a_pClassRoom.UserListInterface.Contains(a_pStateList.Creator) == bIamMCServer)
                    return;
            }
            else if (!Utils.Communication.Me.Equals(a_pStateList.Creator))
            {
                return;
            }

            // A state with fewer than two sub-entries is not treated as a stream to close.
            if (a_pStateList.Count < 2)
            {
                return;
            }

            // This copy of the removed state, wrapped under the streamer name, is what the
            // database is asked about below.
            StateList oNew = new StateList(Names._Streamer);
            oNew.List.Add(StateModify.GetCopy(a_pStateList));

            strSDP = a_pStateList.GetProperty(Names.Streamer.SDPAddress._This) as string;
            strAddress = a_pStateList.GetProperty(Names.Streamer.ServerAddress._This) as string;

            if (strSDP == null || strAddress == null)
            {
                string[] strArgs = { "Could not close videostream due to missing parameters (SDP / address)" + strSDP + strAddress };
                LoggerClient.Log.LogWarning("STM", strArgs);

                return;
            }

            hData = null;
            // GetServer fills hData by reference. Because hData starts as null, a lookup that
            // fills nothing leaves null and ends the handler.
            Utils.Camelot.Streamer.GetServer(strAddress, ref hData);

            if (hData == null)
                return;

            if (Utils.Database.HasState(oNew) == 0)//<!-- only if not modified time will be updated at state - so multiple events occur -->
            {
                string[] strArgs = { "Close videostream" + strSDP };
                LoggerClient.Log.LogInformation("STM", strArgs);

                System.Collections.Hashtable hProperties = new System.Collections.Hashtable();
                // The stop request carries only the removed state's Type.
                hProperties.Add(Streamer.Properties.Type, a_pStateList.Type);//<!-- error possible when vidoefile path -->

                Utils.Camelot.Streamer.StopStream(hData, hProperties);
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

using SYNEVELCommon;
using STM.Enums;
using STM.Objects;
using System;
using System.Collections.Generic;

namespace STM
{
    /// <summary>
    /// Applies audio state lists to the audio subsystem and resolves the addresses an audio link
    /// between two items uses.
    /// </summary>
    internal class SYNEVELAudio : IDisposable
    {
        private object m_oLogger;

        public SYNEVELAudio(object a_oLogger)
        {
            #region Definition of variables.
            #endregion

            #region Initializing variables.
            this.m_oLogger = a_oLogger;
            #endregion

            #region Constructing subcomponents.
            #endregion

            #region Registering callbacks.
            #endregion

            #region Starting subcomponents.
            #endregion
        }

        /// <summary>
        /// Every child list except the one typed "SoundCard" is applied as one audio stream. The
        /// result is always false, so callers cannot use it to detect success.
        /// </summary>
        public bool ProcessCommand(STM.Objects.IStateList a_pStateList)
        {
            #region Process function body.
            IStateList pStateList;
            int iCnt_i = a_pStateList.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                pStateList = a_pStateList.GetStateListInterface(i_i);
                // Type is compared by value with a string, so a child whose Type is not a string
                // is applied, not skipped.
                if (!(pStateList.Type).Equals("SoundCard"))
                {
                    this.ApplyAudioState(pStateList);
                }
            }

            return false;
            #endregion
        }

        /// <summary>
        /// KeepAlive keeps the instance reachable until both calls above have run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool a_bDisposing)
        {
            if (a_bDisposing)
            {
                this.ReleaseResources();
            }
        }

        void ReleaseResources()
        {
        }

        /// <summary>
        /// Returns false, leaving both ref strings unchanged, when any list on the path is missing
        /// or has a null Type. In Unicast, a failure in the second half still leaves a_strAddressTo
        /// already written.
        /// </summary>
        static public bool GetAddress(IItem a_pFrom, IItem a_pTo, ref string a_strAddressFrom, ref string a_strAddressTo, StateOperation a_Operation, AudioMode a_AudioMode)
        {
            #region Process function body.
            // The cast throws if a_pFrom does not implement IStateListOwner; a null a_pFrom yields
            // a null owner and fails on the next line.
            IStateListOwner pOwner = (IStateListOwner)a_pFrom;
            if (pOwner.StateListInterface == null)
            {
                return false;
            }

            IStateList pStateListFrom = pOwner.StateListInterface.GetStateListInterface(Names._Audio);
            if (pStateListFrom == null)
            {
                return false;
            }

            pStateListFrom = pStateListFrom.GetStateListInterfaceByValue(a_pTo);
            if (pStateListFrom == null)
            {
                return false;
            }

            object oValue = pStateListFrom.Type;
            if (oValue == null)
            {
                return false;
            }

            // Multicast and SIP use one shared address for both ends. Unicast reads each end's own
            // address, so the lookup runs in both directions. Any other mode leaves both strings
            // untouched but still returns true.
            switch (a_AudioMode)
            {
                case AudioMode.Multicast:
                    {
                        // "as string" turns a non-string Type into null rather than throwing.
                        String strValue = oValue as string;
                        a_strAddressFrom = strValue;
                        a_strAddressTo = strValue;
                    }
                    break;
                case AudioMode.Unicast:
                    {
                        a_strAddressTo = oValue as string;

                        // The receiving item is checked for a null StateListInterface here,
                        // like the sender above.
                        pOwner = (IStateListOwner)a_pTo;
                        if (pOwner.StateListInterface == null)
                        {
                            return false;
                        }

                        pStateListFrom = pOwner.StateListInterface.GetStateListInterface(Names._Audio);
                        if (pStateListFrom == null)
                        {
                            return false;
                        }

                        pStateListFrom = pStateListFrom.GetStateListInterfaceByValue(a_pFrom);
                        if (pStateListFrom == null)
                        {
                            return false;
                        }

                        oValue = pStateListFrom.Type;
                        if (oValue == null)
                        {
                            return false;
                        }

                        a_strAddressFrom = oValue as string;
                    }
                    break;
                case AudioMode.SIP:
                    {
                        String strValue = oValue as string;
                        a_strAddressFrom = strValue;
                        a_strAddressTo = strValue;
                    }
                    break;
            }

            return true;
            #endregion
        }

        /// <summary>
        /// Lists the Type of every audio child of a_pFrom whose text contains a dot. Returns null
        /// when a_pFrom has no state or no audio list, and an empty list when nothing matches.
        /// a_pTo is not read.
        /// </summary>
        static public List<string> GetAddresses(IItem a_pFrom, IItem a_pTo)
        {
            #region Definition of variables.
            bool Process_as_normal = true;
            #endregion

            #region Initializing variables.
            #endregion

            #region Process function body.
            IStateListOwner pOwner = (IStateListOwner)a_pFrom;
            if (pOwner.StateListInterface == null)
            {
                return null;
            }

            IStateList pStateListFrom = pOwner.StateListInterface.GetStateListInterface(Names._Audio);
            if (pStateListFrom == null)
            {
                return null;
            }

            String strValue;
            List<string> listStrList = new List<string>();

            int iCnt_i = pStateListFrom.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                strValue = (pStateListFrom.GetStateListInterface(i_i).Type).ToString();
                // The flag is always true, so this keeps only values containing "."; a child with
                // a null Type throws on ToString above.
                if (strValue.Contains(".") == Process_as_normal)
                {
                    listStrList.Add(strValue);
                }
            }

            return listStrList;
        }
        #endregion

        #region Private methods.
        /// <summary>
        /// Applies one stream's state: inherited properties first, then start, update or stop on
        /// the address held in the list's Type.
        /// </summary>
        bool ApplyAudioState(STM.Objects.IStateList a_pStateList)
        {
            #region Process function body.
            IStateList pState;
            String m_pAddress = a_pStateList.Type as string;

            int iCntII_i = a_pStateList.Count;
            for (int iII_i = 0; iII_i < iCntII_i; iII_i++)
            {
                pState = a_pStateList.GetStateListInterface(iII_i);
                StateOperation stateOperationType = pState.Operation;
            }

            // Properties are set before StartAudio so the stream starts with them. Properties of a
            // child that is ending are not reapplied.
            int iCnt_i = a_pStateList.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                pState = a_pStateList.GetStateListInterface(i_i);
                if ((pState.Inherit) && (pState.Operation != StateOperation.soEnd))
                {
                    if (pState.Value != null)
                    {
                        Logger.LoggerClient.Log.LogInformation("STM", "SetAudioProperty " + pState.Type.ToString() + pState.Value.ToString());
                    }
                    else
                    {
                        Logger.LoggerClient.Log.LogInformation("STM", "SetAudioProperty " + pState.Type.ToString());
                    }

                    // Properties are only pushed here and take effect on a running stream through
                    // ApplyAudioProperties in the update branch.
                    Utils.Camelot.Audio.SetAudioProperty(m_pAddress, pState.Type, pState.Value);
                }
            }

            if (a_pStateList.Operation == StateOperation.soStart)
            {
                Logger.LoggerClient.Log.LogInformation("STM", "Start audio" + m_pAddress);

                Utils.Camelot.Audio.StartAudio(m_pAddress);
            }
            else
            {
                if (a_pStateList.Operation == StateOperation.soUpdate)
                {
                    Utils.Camelot.Audio.ApplyAudioProperties();
                }
            }

            // soEnd is checked separately but is exclusive with soStart, so at most one of start
            // or stop runs per call.
            if (a_pStateList.Operation == StateOperation.soEnd)
            {
                Logger.LoggerClient.Log.LogInformation("STM", "End audio" + m_pAddress);

                Utils.Camelot.Audio.StopAudio(m_pAddress);
            }

            System.GC.KeepAlive(this);
            return false;
            #endregion
        }
        #endregion
    }
}

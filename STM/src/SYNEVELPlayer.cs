using SYNEVEL;
using SYNEVELCommon;
using NCommon;
using STM.Enums;
using STM.Objects;
using System;

namespace STM
{
    internal partial class SYNEVELPlayer : IDisposable
    {
        private object m_oLogger;

        private Packet m_pReceivedPacket;

        public SYNEVELPlayer(object a_oLogger)
        {
            m_oLogger = a_oLogger;
        }

        /// <summary>
        /// applies an existing player state
        /// </summary>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        public bool ProcessCommand(IStateList a_pStateList)
        {
            int i, iC;
            IStateList pState;

            IStateList pEvent = null;

            iC = a_pStateList.Count;
            for (i = 0; i < iC; ++i)
            {
                pState = a_pStateList.GetStateListInterface(i);


                if (pState.Type.Equals(Names.Player._EventCall))
                {
                    pEvent = pState;
                    continue;
                }
                ApplyPlayerState(pState);
            }

            ApplyEventCall(pEvent);

            return false;
        }

        /// <summary>
        /// applies a player state
        /// </summary>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        private bool ApplyPlayerState(IStateList a_pStateList)
        {
            object pValue;
            TProperty kProp;
            // The value must not be null, because its type is read even for an exit.
            Type pType = a_pStateList.Value.GetType();

            // The state type must convert to an integer property id. Unknown ids are skipped.
            kProp = (TProperty)Convert.ToInt32(a_pStateList.Type);
            if (kProp == TProperty.cxPROPERTY_UNKOWN)
                return false;

            // On exit null is sent in place of the value. For integer properties that
            // conversion becomes zero, while for string properties it stays null.
            pValue = null;
            if (a_pStateList.Operation != StateOperation.SO_EXIT)
                pValue = a_pStateList.Value;

            if (pType == typeof(string))
            {
                Utils.Camelot.Player.SYNEVELPlayerSetPropertyString(kProp,
                    pValue as string, 0);
            }
            else
            {
                Utils.Camelot.Player.SYNEVELPlayerSetPropertyInt(kProp,
                    Convert.ToInt64(pValue), 0);
            }
            return false;
        }

        /// <summary>
        /// applies the player event call of a player state (none when there is no such state or
        /// it is removed)
        /// </summary>
        /// <param name="a_pEvent"></param>
        /// <returns></returns>
        private bool ApplyEventCall(IStateList a_pEvent)
        {
            if (a_pEvent == null || a_pEvent.Operation == StateOperation.SO_EXIT || a_pEvent.Value == null)
                return false;

            TError kError = default(TError);
            Utils.Camelot.Player.SYNEVELPlayerEventCall((TEventCall)Convert.ToInt32(a_pEvent.Value), ref kError);
            return false;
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

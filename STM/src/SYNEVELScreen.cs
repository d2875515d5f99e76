using SYNEVELCommon;
using ScreenTransfer;
using STM.Enums;
using STM.Objects;
using System;

namespace STM
{
    /// <summary>
    /// Applies screen-sharing state lists: sending or receiving a screen and sending thumbnails. It
    /// also holds the remote viewer launch helpers.
    /// </summary>
    internal class SYNEVELScreen : IDisposable
    {
        private object m_oLogger;

        public SYNEVELScreen(object a_oLogger)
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
        /// A child list may match more than one Type check. Each match is handled in order:
        /// transfer, receive, thumbnail. Always returns false.
        /// </summary>
        public bool ProcessCommand(IClassRoom a_pClassRoom, STM.Objects.IStateList a_pStateList)
        {
            #region Definition of variables.
            int i_i;
            #endregion

            #region Process function body.
            IStateList pStateList, pStateListI, pStateListJ;

            int iCnt_i = a_pStateList.Count;
            for (i_i = 0; i_i < iCnt_i; i_i++)
            {
                pStateList = a_pStateList.GetStateListInterface(i_i);

                if ((pStateList.Type).Equals(Names.Screen.Transfer._This))
                {
                    int iCnt_j = pStateList.Count;
                    for (int j_j = 0; j_j < iCnt_j; j_j++)
                    {
                        pStateListJ = pStateList.GetStateListInterface(j_j);
                        // An ending child is sent on only when the whole transfer list is ending
                        // too; a null child is passed through and fails inside ScreenTransfer.
                        if ((pStateListJ == null) || (pStateListJ.Operation != StateOperation.soEnd) || (pStateList.Operation == StateOperation.soEnd))
                        {
                            ScreenTransfer(pStateListJ);
                        }
                    }
                }

                if ((pStateList.Type).Equals(Names.Screen.Receive._This))
                {
                    int iCnt_j = pStateList.Count;
                    for (int j_j = 0; j_j < iCnt_j; j_j++)
                    {
                        pStateListI = pStateList.GetStateListInterface(j_j);
                        ScreenTransferReceive(pStateListI);
                    }
                }

                if ((pStateList.Type).Equals(Names.Screen.Thumbnail._This))
                {
                    // Only the Send sub-state is processed; each of its children names one client
                    // to send thumbnails to.
                    pStateListJ = pStateList.GetStateInterface(Names.Screen.Thumbnail.Send._This);
                    if (pStateListJ != null)
                    {
                        int iCnt_k = pStateListJ.Count;
                        for (int k_k = 0; k_k < iCnt_k; k_k++)
                        {
                            pStateListI = pStateListJ.GetStateListInterface(k_k);
                            ThumbnailSend(a_pClassRoom, pStateListI);
                        }
                    }
                }
            }

            return false;
            #endregion
        }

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
        /// Returns the first non-null IP value found under any transfer entry of a_pFrom;
        /// a_strAddress stays unchanged when none is found.
        /// </summary>
        static public bool GetAddress(IItem a_pFrom, ref string a_strAddress)
        {
            #region Process function body.
            if (a_pFrom == null)
            {
                return false;
            }

            IStateListOwner pOwner = (IStateListOwner)a_pFrom;
            if (pOwner.StateListInterface == null)
            {
                return false;
            }

            // The cast assumes the concrete StateList type; any other implementation yields null
            // and throws here.
            IStateList pState = (pOwner.StateListInterface as StateList).GetState(Names.Screen._Transfer);
            if (pState == null)
            {
                return false;
            }

            IStateList pStateList;
            int iCnt_i = pState.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                pStateList = pState.GetStateListInterface(i_i).GetStateListInterface(Names.Screen.Transfer.IP._This);
                if ((pStateList != null) && (pStateList.Value != null))
                {
                    a_strAddress = (pStateList.Value as string);
                    return true;
                }
            }

            return false;
            #endregion
        }

        /// <summary>
        /// Builds a typed property per inherited child and pushes it to the thumbnail server only
        /// when a_bServer is set. A value whose type matches its Type's type is sent as text; any
        /// other value is sent as a 32-bit integer.
        /// </summary>
        bool SetProperties(IUser a_pFrom, IStateList a_pStateList, bool a_bServer)
        {
            #region Definition of variables.
            IStateList pStateList;
            SYNEVELPropertyValue pSYNEVELPropertyValue;
            #endregion

            #region Process function body.
            SYNEVELClientAddress pSYNEVELClientAddress = Converting.UserToSYNEVELClient(a_pFrom);

            int iCnt_i = a_pStateList.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                pStateList = a_pStateList.GetStateListInterface(i_i);
                if (pStateList.Inherit)
                {
                    if ((pStateList.Value).GetType().Equals((pStateList.Type).GetType()))
                    {
                        pSYNEVELPropertyValue = new SYNEVELPropertyValue(etPropValueType.etpvtSTRING, (pStateList.Value).ToString());
                    }
                    else
                    {
                        // Convert.ToInt32 throws for values that are out of range or not numeric;
                        // a null Value already throws in the type test above.
                        pSYNEVELPropertyValue = new SYNEVELPropertyValue(etPropValueType.etpvtLONG, Convert.ToInt32(pStateList.Value));
                    }

                    if (a_bServer)
                    {
                        Utils.Camelot.Screen.SetThumbServerProperty(pSYNEVELClientAddress, new SYNEVELProperty(
                            (pStateList.Type) as string,
                            pSYNEVELPropertyValue)
                            );
                    }
                }
            }

            System.GC.KeepAlive(this);
            return false;
            #endregion
        }

        /// <summary>
        /// Same conversion as the instance overload, driven by a property bag. Only etpsetRegServer
        /// sends anything; other set types convert and discard.
        /// </summary>
        static public bool SetProperties(IUser a_pFrom, IPropertyBag a_pProperties, UtilPropertySetType a_SetType)
        {
            #region Definition of variables.
            IStateList pStateList;
            SYNEVELPropertyValue pSYNEVELPropertyValue;
            #endregion

            #region Process function body.
            SYNEVELClientAddress pSYNEVELClientAddress = Converting.UserToSYNEVELClient(a_pFrom);

            IStateList pStateListA = Converting.PropertyBagToStateList(a_pProperties);

            // Counts over the bag while indexing the converted list, which assumes both hold the
            // same number of entries.
            int iCnt_i = a_pProperties.Count;
            for (int i_i = 0; i_i < iCnt_i; i_i++)
            {
                pStateList = pStateListA.GetStateListInterface(i_i);
                if (pStateList.Inherit)
                {
                    if ((pStateList.Value).GetType().Equals((pStateList.Type).GetType()))
                    {
                        pSYNEVELPropertyValue = new SYNEVELPropertyValue(etPropValueType.etpvtSTRING, (pStateList.Value).ToString());
                    }
                    else
                    {
                        pSYNEVELPropertyValue = new SYNEVELPropertyValue(etPropValueType.etpvtLONG, Convert.ToInt32(pStateList.Value));
                    }

                    switch (a_SetType)
                    {
                        case UtilPropertySetType.etpsetRegServer:
                            Utils.Camelot.Screen.SetThumbServerProperty(pSYNEVELClientAddress, new SYNEVELProperty(
                                (pStateList.Type) as string,
                                pSYNEVELPropertyValue)
                                );
                            break;
                    }
                }
            }

            return false;
            #endregion
        }

        static public bool GetProperties(IUser a_pFrom, IPropertyBag a_pProperties, UtilPropertySetType a_SetType)
        {
            #region Process function body.
            return false;
            #endregion
        }

        /// <summary>
        /// Sends this workstation's screen. The server flag is always forced to "True", replacing
        /// any existing entry, so the bag never holds two.
        /// </summary>
        bool ScreenTransfer(IStateList a_pStateList)
        {
            SYNEVELPropertyBag pSYNEVELPropertyBag = Converting.PropertyBagToSYNEVEL(a_pStateList.GetPropertyBag());

            SYNEVELProperty property = new SYNEVELProperty();
            // -80 is treated as the "property absent" result; any other result means an entry
            // exists and is removed first.
            if (pSYNEVELPropertyBag.CCMGetProperty(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, ref property) != -80)
            {
                pSYNEVELPropertyBag.CCMRemove(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER);
            }

            pSYNEVELPropertyBag.CCMAdd(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, new SYNEVELPropertyValue(etPropValueType.etpvtSTRING, "True"));

            // An update restarts the transfer with the new bag rather than modifying it in place.
            if ((a_pStateList.Operation == StateOperation.soStart) || (a_pStateList.Operation == StateOperation.soUpdate))
            {
                Logger.LoggerClient.Log.LogInformation("STM", "Start screen transfer");

				
					Utils.Camelot.Screen.StartScreenTransfer(pSYNEVELPropertyBag, null);
				
            }

            if (a_pStateList.Operation == StateOperation.soEnd)
            {
                Logger.LoggerClient.Log.LogInformation("STM", "Stop screen transfer");

                Utils.Camelot.Screen.StopScreenTransfer(pSYNEVELPropertyBag);
            }

            System.GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Receives a remote user's screen, with the server flag forced to "False". A duplicate
        /// application instance skips the whole command.
        /// </summary>
        bool ScreenTransferReceive(IStateList a_pStateList)
        {
            #region Definition of variables.
            bool Process_as_normal = true;
            #endregion

            #region Initializing variables.
            #endregion

            #region Process function body.
            SYNEVELPropertyBag pSYNEVELPropertyBag;
            User pUser = a_pStateList.Value as User;
            ScreenView View = null;

            if (Utils.DuplicateInstance == Process_as_normal)
            {
                System.GC.KeepAlive(this);
                return false;
            }

            // Reading pUser.Info throws when Value is not a User, before any transfer starts.
            _ = pUser.Info.MAC.Equals(Utils.Communication.Me.Info.MAC);

            pSYNEVELPropertyBag = Converting.PropertyBagToSYNEVEL(a_pStateList.GetPropertyBag());

            SYNEVELProperty property = new SYNEVELProperty();
            if (pSYNEVELPropertyBag.CCMGetProperty(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, ref property) != -80)
            {
                pSYNEVELPropertyBag.CCMRemove(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER);
            }

            pSYNEVELPropertyBag.CCMAdd(SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER, new SYNEVELPropertyValue(etPropValueType.etpvtSTRING, "False"));

            if (a_pStateList.Operation == StateOperation.soStart)
            {
                // The start event supplies the view that receives the picture. Updates pass no
                // view, so the view chosen at start stays in use.
                Utils.Events.RaiseRemoteControlStart(pUser, ref View);
                Utils.Camelot.Screen.StartScreenTransfer(pSYNEVELPropertyBag, View);
            }

            if (a_pStateList.Operation == StateOperation.soUpdate)
            {
                Utils.Camelot.Screen.StartScreenTransfer(pSYNEVELPropertyBag, null);
            }

            if (a_pStateList.Operation == StateOperation.soEnd)
            {
                Utils.Camelot.Screen.StopScreenTransfer(pSYNEVELPropertyBag);
                // Stop is signalled after the transfer ends, so listeners see it closed.
                Utils.Events.RaiseScreenTransferStop(pUser);
            }

            System.GC.KeepAlive(this);
            return false;
            #endregion
        }

        /// <summary>
        /// The client is taken from the list's Type. Properties are applied for start and update
        /// only, so an ending list does not reconfigure the server.
        /// </summary>
        bool ThumbnailSend(IClassRoom a_pClassRoom, IStateList a_pStateList)
        {
            User pClient = a_pStateList.Type as User;
            SYNEVELClientAddress pSYNEVELClientAddress = Converting.UserToSYNEVELClient(pClient);

            if (a_pStateList.Operation != StateOperation.soEnd)
            {
                this.SetProperties(pClient, a_pStateList, true);
            }

            if ((a_pStateList.Operation == StateOperation.soStart))
            {
                Logger.LoggerClient.Log.LogInformation("STM", "Start thumbnail send" + (pClient as IItem).ToString());

                Utils.Camelot.Screen.StartThumbnailSend(a_pClassRoom, pClient);
            }

            if (a_pStateList.Operation == StateOperation.soEnd)
            {
                Logger.LoggerClient.Log.LogInformation("STM", "Stop thumbnail send" + (pClient as IItem).ToString());

                // Stop takes no client, so it ends thumbnail sending as a whole, not for this
                // client only.
                Utils.Camelot.Screen.StopThumbnailSend();
            }

            System.GC.KeepAlive(this);
            return false;
        }

        void ThumbnailSendHandler(IClassRoom a_pClassRoom, IUser a_pUser, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
        {
            #region Process function body.
            return;
            #endregion
        }

        /// <summary>
        /// Asks the workstation utility to start vncviewer.exe with the IP as its only argument.
        /// </summary>
        void StartRealVNC(string a_IP)
        {
            SYNEVELPropertyBag pPropertyBag = new SYNEVELPropertyBag();

            Logger.LoggerClient.Log.LogInformation("STM", "Start Real VNC" + a_IP);

            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGNAME,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, "vncviewer.exe")
            );
            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_ARGUMENTS,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, a_IP)
            );
            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGSTATE,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, SYNEVELCommonDefs.RROBJ_PRGSTATE_NAME_STARTED)
            );
            Utils.Camelot.Workstation.SYNEVELProcessUtilPropertySet(pPropertyBag, 2);

            System.GC.KeepAlive(this);
            return;
        }

        /// <summary>
        /// Mirrors StartRealVNC with the closed state; name and arguments must match those used at
        /// start.
        /// </summary>
        void StopRealVNC(string a_IP)
        {
            SYNEVELPropertyBag pPropertyBag = new SYNEVELPropertyBag();

            Logger.LoggerClient.Log.LogInformation("STM", "Stop Real VNC" + a_IP);

            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGNAME,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, "vncviewer.exe")
            );
            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_ARGUMENTS,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, a_IP)
            );
            pPropertyBag.CCMAdd(
            SYNEVELCommonDefs.RROBJ_PRGCTRL_PROP_PROGSTATE,
            new SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.etpvtSTRING, SYNEVELCommonDefs.RROBJ_PRGSTATE_NAME_CLOSED)
            );
            Utils.Camelot.Workstation.SYNEVELProcessUtilPropertySet(pPropertyBag, 2);

            System.GC.KeepAlive(this);
            return;
        }
    }
}

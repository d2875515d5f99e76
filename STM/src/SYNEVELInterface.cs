/*
 * Connects to the network layer held in Utils.m_pSYNEVEL and keeps the STM session state in step
 * with it: connection, login as state manager or client, membership, applications, files and media
 * callbacks, which it turns into Utils.Events raises or UserPropertyBag changes. Incoming buffers
 * are classified by header in SYNEVELDataReceived, parsed into a Packet or RawPacketSTM, checked
 * for sender, appended to m_pDataList, and handed to the Controller by the "STM Main" worker
 * thread in FIFO order. The monitor on m_pMainThread guards that list and keeps login and logout
 * from interleaving with packet processing. HookEvents must run before any callback arrives, and
 * Shutdown sets m_bQuit, after which every entry point returns early.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

using SYNEVELCommon;
using SYNEVEL;
using SYNEVEL.FileUtility;

using static RawPacket;
using NCommon;

using ScreenTransfer;
using Roundabout.Util;
using System.Drawing;

using STM.Enums;
using STM.Events;
using STM.Objects;
//--- Logger - Start
using Logger;
//--- Logger - End

namespace STM
{
    /// <summary>
    /// Summary description for SYNEVELInterface.
    /// </summary>
    internal class SYNEVELInterface : ICMCInterface, IWhiteboardOwner, IDisposable
    {
        /// <summary>
        /// Utility descriptors passed to InitUtility and ReleaseUtility. InitUtilities either adds
        /// a default entry to this bag or replaces it with the caller's bag, and ReleaseUtilities
        /// empties its list.
        /// </summary>
        private SYNEVELUtilityInfoBag m_pUtilities;

        private string m_strAddress;
        private string m_strClassRoom;

        /// <summary>
        /// Role chosen in Connect. It decides whether Login and SYNEVELConnected take the state
        /// manager path or the client path, and it becomes the Type of Utils.Communication.Me.
        /// </summary>
        private UserType m_UserType;
        private string m_strDomainPostfix;

        /// <summary>
        /// Exposed through SYNEVELControllerInterface. Shutdown disposes it and sets it to null.
        /// </summary>
        private SYNEVELController m_pSYNEVELController;

        /// <summary>
        /// Holds the Server and Client roles. Connect opens one role and closes the other. The
        /// worker thread passes every queued packet to ProcessPacket on this object.
        /// </summary>
        private Controller m_pController;
        /// <summary>
        /// Set to true once, by Shutdown, and never reset. After that the public calls return false
        /// and the callbacks return 0 without touching state.
        /// </summary>
        private bool m_bQuit;

        private bool m_blConnect;

        /// <summary>
        /// FIFO queue of Packet and RawPacketSTM objects. The receive callbacks append to it and
        /// MainThread drains it; both do so only while holding the monitor on m_pMainThread.
        /// </summary>
        private ArrayList m_pDataList;
        /// <summary>
        /// The worker thread. This object also serves as the lock for the queue and for login and
        /// logout.
        /// </summary>
        private Thread m_pMainThread;
        /// <summary>
        /// Set once for each enqueued item and once by Shutdown. Because it is auto-reset, several
        /// Sets that happen before the worker waits produce only one wake-up, so each pass must
        /// drain the whole queue.
        /// </summary>
        private AutoResetEvent m_pDataReceived;

        /// <summary>
        /// Creates the controllers, subscribes to login status changes and starts the worker thread
        /// right away. The SYNEVEL callbacks are not attached here; HookEvents does that.
        /// </summary>
        public SYNEVELInterface()
        {
            // Registration with Utils. Destroy undoes it with RemoveResource.
            Utils.AddResource(this);
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "LOG_INIT");
            //--- Logger - End

            m_pSYNEVELController = new SYNEVELController(this);

            m_pController = new Controller();
            // Stays None until Connect. Connect refuses None, so no role is opened before a real
            // user type is given.
            m_UserType = UserType.UserType_None;

            m_pUtilities = new SYNEVELUtilityInfoBag();

            // LoginStatusChanged reacts to Logout and LoginTimeout by clearing the database and
            // the role state.
            Utils.Events.eventLoginStatusChanged += new STM.Events.STMLoginStatusChanged(LoginStatusChanged);

            m_bQuit = false;

            m_pDataList = new ArrayList();
            // Created unsignaled, so the worker blocks until the first packet is queued or
            // Shutdown signals it.
            m_pDataReceived = new AutoResetEvent(false);

            // A Thread is a foreground thread by default. This one keeps running until Shutdown
            // sets m_bQuit and signals the event.
            m_pMainThread = new Thread(MainThread);
            m_pMainThread.Name = "STM Main";
            m_pMainThread.Start();

            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "LOG_INIT_OK");
            //--- Logger - End
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Called only from Dispose(true). It shuts everything down and then removes the
        /// registration made in the constructor.
        /// </summary>
        private void Destroy()
        {
            Shutdown();
            Utils.RemoveResource(this);
        }

        /// <summary>
        /// Returns null once Shutdown has run.
        /// </summary>
        public ICMCController SYNEVELControllerInterface
        {
            get { return m_pSYNEVELController; }
        }

        /// <summary>
        /// Returns the shared Utils.m_pSYNEVEL instance seen as an IExternalAudioSource.
        /// </summary>
        public IExternalAudioSource SYNEVELObject
        {
            get { return Utils.m_pSYNEVEL; }
        }

        /// <summary>
        /// The steps run in a fixed order: notify both roles of logout, set the quit flag, wake the
        /// worker, disconnect, release utilities and dispose the controllers. All of them sit in
        /// one try with an empty catch, so an exception ends the remaining steps without being
        /// reported. The closing log line is always written.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "LOG_EXIT");
                //--- Logger - End

                if (m_pController != null)
                {
                    // Each role is notified only if it exists. Connect opens just one of them.
                    if (m_pController.Client != null)
                    {
                        m_pController.Client.OnLogout();
                    }

                    if (m_pController.Server != null)
                    {
                        m_pController.Server.OnLogout();
                    }
                }

                //
                // Unhook events
                //
                UnhookEvents();

                // The flag is set before the event is signaled, so the worker sees it when it
                // wakes, finishes that pass and leaves its loop. The flag is also set before
                // DisConnect, so SYNEVELDisconnected returns at once instead of clearing state.
                m_bQuit = true;
                m_pDataReceived.Set();
                Utils.m_pSYNEVEL.DisConnect();
                // Releases m_pUtilities and empties its list.
                ReleaseUtilities();

                //
                // (Object cleaning, should not need to be called, but is)
                //
                if (m_pSYNEVELController != null)
                {
                    // The controllers are disposed last, after the worker has been told to stop.
                    m_pSYNEVELController.Dispose();
                }
                m_pSYNEVELController = null;

                if (m_pController != null)
                {
                    m_pController.Dispose();
                }
                m_pController = null;
            }
            catch (Exception) { }

            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "All communication stopped, STM is closed.");
            //--- Logger - End
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Returns false after shutdown or for UserType_None. Returns true with no new connection
        /// when already connected. Otherwise it opens the matching role and asks SYNEVEL to
        /// connect. The Connected flag and the login are set later, by the SYNEVELConnected
        /// callback.
        /// </summary>
        public bool Connect(UserType a_UserType, string a_strAddress, string a_strDomainPostfix, AddressType a_AddressType)
        {
            if (m_bQuit == true)
            {
                return false;
            }

            if (Utils.Communication.Connected == true)
            {
                // GC.KeepAlive(this), which recurs throughout this class, only keeps the instance
                // reachable up to that point in the method.
                GC.KeepAlive(this);
                return true;
            }

            if (a_UserType == UserType.UserType_None)
            {
                return false;
            }

            // A state manager acts as the server, so the server role is opened and the client role
            // closed. Every other user type gets the reverse.
            if (a_UserType == UserType.UserType_StateManager)
            {
                m_pController.OpenServer();
                m_pController.CloseClient();
            }
            else
            {
                m_pController.OpenClient();
                m_pController.CloseServer();
            }

            m_strAddress = a_strAddress;
            m_UserType = a_UserType;

            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Connecting..." + a_UserType + a_strAddress);
            //--- Logger - End

            m_strDomainPostfix = a_strDomainPostfix;

            // An hr of 0 counts as success. Any other code makes Connect return false, though the
            // role chosen above stays open.
            int hr = Utils.m_pSYNEVEL.Connect(a_strAddress, a_strDomainPostfix, a_AddressType);
            GC.KeepAlive(this);
            return (hr == 0);
        }

        /// <summary>
        /// Logs out first, while the link is still up, so a server can still send its logout. Then
        /// it disconnects, and SYNEVELDisconnected clears the session state. Returns true unless
        /// Shutdown has already run.
        /// </summary>
        public bool Disconnect()
        {
            if (m_bQuit == true)
            {
                return false;
            }

            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Disconnecting...");
            //--- Logger - End

            Logout();

            Utils.m_pSYNEVEL.DisConnect();

            GC.KeepAlive(this);

            return true;
        }

        /// <summary>
        /// Runs under the main-thread monitor, so no packet is processed while the status changes.
        /// Returns false only when shut down or not connected. Every other path returns true,
        /// including "already logged in", "login started" and a caught exception, which leaves the
        /// status at Logout after a status of Error.
        /// </summary>
        public bool Login()
        {
            System.Threading.Monitor.Enter(m_pMainThread);
            try
            {
                if (m_bQuit == true)
                {
                    GC.KeepAlive(this);
                    return false;
                }

                if (Utils.Communication.Connected == false)
                {
                    GC.KeepAlive(this);
                    return false;
                }

                // Any status other than Logout, including an error or a login in progress, counts
                // as already logged in. No second request is sent.
                if (Utils.Communication.LoginStatus != LoginStatus.LoginStatus_Logout)
                {
                    GC.KeepAlive(this);
                    return true;
                }

                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Logging in...");
                //--- Logger - End

                if (m_UserType == UserType.UserType_StateManager)
                {
                    // A state manager needs no handshake. It marks itself logged in and sends its
                    // state manager info.
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Login;
                    m_pController.Server.SendStateManagerInfo(true);
                }
                else
                {
                    //
                    // Just set the status for now. Server will see our login request and
                    // do the rest.
                    //
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Login_NotProcessed;
                    // For client not connected to SM : the client knows StateManager, ask for ServerInfo.
                    if (Utils.Communication.StateManager == null)
                    {
                        // With no known state manager, the client only asks who it is. The Login
                        // request below is sent only when the state manager is already known.
                        m_pController.Client.WhoisStateManager();
                    }
                    else
                    {
                        m_pController.Client.Login(Utils.Communication.StateManager, m_UserType);
                    }
                }
            }
            catch (Exception er)
            {
                try
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogInformation("STM", "Error during login" + er.ToString());
                    //--- Logger - End
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Error;
                    // Logout takes the same monitor again. Monitor locks are reentrant for the
                    // owning thread, so this call does not deadlock.
                    Logout();
                }
                catch (Exception) { }
            }
            finally
            {
                // The monitor is released in finally, so every early return and every exception
                // still frees the lock.
                System.Threading.Monitor.Exit(m_pMainThread);
            }

            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Returns false when shut down or not connected, and true with no action when already
        /// logged out. Otherwise the status passes through LogoutProgress, the server role logs out
        /// if this node is the server, and the status always ends as Logout, even after an
        /// exception.
        /// </summary>
        public bool Logout()
        {
            System.Threading.Monitor.Enter(m_pMainThread);
            try
            {
                if (m_bQuit == true)
                {
                    GC.KeepAlive(this);
                    return false;
                }

                if (Utils.Communication.Connected == false)
                {
                    GC.KeepAlive(this);
                    return false;
                }

                // Makes repeated Logout calls harmless. Disconnect and the timeout retry in
                // LoginStatusChanged can both reach this method.
                if (Utils.Communication.LoginStatus == LoginStatus.LoginStatus_Logout)
                {
                    GC.KeepAlive(this);
                    return true;
                }

                //--- Logger - Start
                if (Utils.Communication.LoginStatus != LoginStatus.LoginStatus_LoginTimeout)
                {
                    // A LoginTimeout status is not replaced by LogoutProgress; it is only logged.
                    // The status still ends as Logout below.
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_LogoutProgress;
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation("STM", "Login timeout!");
                }

                Logger.LoggerClient.Log.LogInformation("STM", "Logging out...");
                //--- Logger - End

                if (Utils.Communication.IAmServer == true && m_pController.Server != null)
                {
                    // Only a node that is the server and has a server role sends a server-side
                    // logout. Clients only change their local status.
                    m_pController.Server.Logout();
                }

                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Logged out!");
                //--- Logger - End
                Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Logout;
            }
            catch (Exception er)
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Error during logout" + er.ToString());
                //--- Logger - End
                Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Logout;
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pMainThread);
            }

            GC.KeepAlive(this);
            return true;
        }


        /// <summary>
        /// Attaches a handler to every SYNEVEL event. Delegate subscription adds a new entry on
        /// each call, so calling this twice would deliver each callback twice. The handlers check
        /// m_bQuit themselves instead of being detached. Always returns true.
        /// </summary>
        public bool HookEvents()
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Hooking events...");
            //--- Logger - End

            Utils.m_pSYNEVEL.m_eConnected += new SYNEVEL.SYNEVELConnected(SYNEVELConnected);
            Utils.m_pSYNEVEL.m_eDisConnected += new SYNEVEL.SYNEVELOnDisConnected(SYNEVELDisconnected);
            Utils.m_pSYNEVEL.m_eConnectionProblem += new SYNEVEL.SYNEVELOnConnectionProblem(SYNEVELOnConnectionProblem);
            Utils.m_pSYNEVEL.m_eConnectionStatusChanged += new SYNEVEL.SYNEVELConnectionStatusChanged(SYNEVELConnectionStatusChanged);
            // The single entry point for network data. Everything that reaches the worker queue
            // comes through SYNEVELDataReceived.
            Utils.m_pSYNEVEL.m_eDataReceived += new SYNEVEL.SYNEVELOnDataReceived(SYNEVELDataReceived);
            Utils.m_pSYNEVEL.m_eError += new SYNEVEL.SYNEVELOnError(SYNEVELError);
            // Send requests raised by SYNEVEL are forwarded to the string overload of SendData.
            Utils.m_pSYNEVEL.m_eSendObject += new SYNEVEL.SYNEVELOnSendObject(SYNEVELSendObject);
            Utils.m_pSYNEVEL.m_eMemberChanged += new SYNEVEL.SYNEVELOnMembersChanged(SYNEVELMemberChanged);
            Utils.m_pSYNEVEL.m_eAudioLevel += new SYNEVEL.SYNEVELOnAudioLevel(SYNEVELAudioLevelChanged);
            Utils.m_pSYNEVEL.m_eScreenTransferStop += new SYNEVEL.SYNEVELOnScreenTransferStop(SYNEVELScreenTransferStop);
            Utils.m_pSYNEVEL.m_eScreenTransferStart += new SYNEVEL.SYNEVELOnScreenTransferStart(SYNEVELScreenTransferStart);
            Utils.m_pSYNEVEL.m_eThumbnailReceive += new SYNEVEL.SYNEVELOnThumbnailReceiveStart(SYNEVELThumbnailReceiveStart);
            Utils.m_pSYNEVEL.m_eThumbnailStop += new SYNEVEL.SYNEVELOnThumbnailReceiveStop(SYNEVELThumbnailReceiveStop);
            Utils.m_pSYNEVEL.m_eThumbnailReceived += new SYNEVEL.SYNEVELOnThumbnailReceived(SYNEVELThumbnailReceived);
			Utils.m_pSYNEVEL.m_eSnapsReceived += new SYNEVEL.SYNEVELOnSnapsReceived(SYNEVELSnapsReceived);
            Utils.m_pSYNEVEL.m_eScreenRecordingStarted += new SYNEVEL.SYNEVELOnScreenRecordingStarted(SYNEVELScreenRecordStart);
            Utils.m_pSYNEVEL.m_eScreenRecordingEnded += new SYNEVEL.SYNEVELOnScreenRecordingEnded(SYNEVELScreenRecordStop);
            Utils.m_pSYNEVEL.m_ePlayerAnnotationCallback += new SYNEVEL.SYNEVELOnPlayerAnnotationCallback(SYNEVELPlayerAnnotationCallback);
            Utils.m_pSYNEVEL.m_ePlayerEventCallback += new SYNEVEL.SYNEVELOnPlayerEventCallback(SYNEVELPlayerEventCallback);
            Utils.m_pSYNEVEL.m_ePlayerTimelineInfo += new SYNEVEL.SYNEVELOnPlayerTimelineInfo(SYNEVELPlayerTimelineInfo);

            Utils.m_pSYNEVEL.m_eMixerVolumeChanged += new SYNEVEL.SYNEVELOnMixerVolumeChanged(SYNEVELMixerVolumeChanged);
            Utils.m_pSYNEVEL.m_eMixerSidetoneChanged += new SYNEVEL.SYNEVELOnMixerSidetoneChanged(SYNEVELMixerSidetoneChanged);
            Utils.m_pSYNEVEL.m_eMixerAudioDeviceEventOccured += new SYNEVEL.SYNEVELOnMixerAudioDeviceEventOccured(SYNEVELMixerAudioDeviceEventOccured);

            Utils.m_pSYNEVEL.m_eFileUtilFolderShare += new SYNEVEL.SYNEVELOnFileUtilFolderShare(SYNEVELFileUtilFolderShare);
            Utils.m_pSYNEVEL.m_eFileUtilFileListReceived += new SYNEVEL.SYNEVELOnFileUtilFileListReceived(SYNEVELFileUtilFileListReceived);
            Utils.m_pSYNEVEL.m_eFileUtilShareListReceived += new SYNEVEL.SYNEVELOnFileUtilShareListReceived(SYNEVELFileUtilShareListReceived);
            Utils.m_pSYNEVEL.m_eFileUtilStartTransfer += new SYNEVEL.SYNEVELOnFileUtilStartTransfer(SYNEVELFileUtilStartTransfer);
            Utils.m_pSYNEVEL.m_eFileUtilFolderUpdated += new SYNEVEL.SYNEVELOnFileUtilFolderUpdated(SYNEVELFileUtilFolderUpdated);

            Utils.m_pSYNEVEL.m_eApplicationBlocked += new SYNEVEL.SYNEVELOnApplicationBlocked(SYNEVELApplicationBlocked);
            Utils.m_pSYNEVEL.m_eApplicationClosed += new SYNEVEL.SYNEVELOnApplicationClosed(SYNEVELApplicationClosed);
            Utils.m_pSYNEVEL.m_eDocumentClosed += new SYNEVEL.SYNEVELOnDocumentClosed(SYNEVELDocumentClosed);
            Utils.m_pSYNEVEL.m_eMarkerClosed += new SYNEVEL.SYNEVELOnMarkerClosed(SYNEVELMarkerClosed);
            Utils.m_pSYNEVEL.m_eWhiteboardClosed += new SYNEVEL.SYNEVELOnWhiteboardClosed(SYNEVELWhiteboardClosed);
            Utils.m_pSYNEVEL.m_eLicenseEvent += new SYNEVEL.LicenseEventHandler(SYNEVELLicenseEvent);
            Utils.m_pSYNEVEL.m_eApplicationListArrived += new SYNEVEL.SYNEVELOnApplicationListArrived(SYNEVELApplicationListArrived);
            Utils.m_pSYNEVEL.m_eLockWindowCreating += new SYNEVEL.SYNEVELOnLockWindowCreating(SYNEVELLockWindowCreating);

            Utils.m_pSYNEVEL.m_eUpdateTransferStarted += new SYNEVEL.DelegateUpdateFileTransferStarted(SYNEVELUpdateTransferStarted);
            Utils.m_pSYNEVEL.m_eUpdateTransferFinished += new SYNEVEL.DelegateUpdateFileTransferFinished(SYNEVELUpdateTransferFinished);
            Utils.m_pSYNEVEL.m_eUpdateTransferError += new SYNEVEL.DelegateUpdateFileTransferError(SYNEVELUpdateTransferError);

            Utils.m_pSYNEVEL.m_eKeyboardDriverError += new SYNEVEL.DelegateKeyboardBlockerDriverError(SYNEVELKeyboardDriverError);
            return true;
        }

        /// <summary>
        /// Initialize SYNEVEL utilities to use them.
        /// This function should be called once, when UI is ready.
        /// </summary>
        public void InitUtilities(Form a_Form, SYNEVELUtilityInfoBag a_pUtilities)
        {
            // Use default utilities if param a_pUtilities is NULL.
            if (a_pUtilities == null)
            {
                // With no bag given, one default entry built with argument 0 is added to the bag
                // created in the constructor.
                SYNEVELUtilityInfo a_pUtil = new SYNEVELUtilityInfo(0);
                m_pUtilities.CMMAdd(a_pUtil);
            }
            // Otherwise use the specified one.
            else
            {
                // The caller's bag replaces the field. ReleaseUtilities will later release it and
                // clear its list.
                m_pUtilities = a_pUtilities;
            }

            // Do the initialization
            Utils.m_pSYNEVEL.InitUtility(a_Form, m_pUtilities);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Reinitialize SYNEVEL utilities.
        /// This function should be called after client has joined a classroom.
        /// </summary>
        public void ResetUtilities(SYNEVELUtilityInfoBag a_pUtilities)
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Reseting SYNEVEL utilitie");
            //--- Logger - End

            Utils.m_pSYNEVEL.ResetUtility(a_pUtilities);
            // The bag passed here is not stored, so m_pUtilities still holds the bag from
            // InitUtilities when ReleaseUtilities runs.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Send data to the specified client
        /// </summary>
        public virtual int SendData(object a_pClassRoom, object a_pTo, object a_pData, Enums.PacketClass a_PacketClass)
        {
            return 0;
        }

        /// <summary>
        /// Each target may be an interface object or its string form. A non-null value that is not
        /// the interface is cast to string and parsed by Types.ItemFromString, and null is passed
        /// on as null. A non-null value that is neither type makes the string cast throw
        /// InvalidCastException. Returns 0 whenever it completes.
        /// </summary>
        public virtual int SendData(object a_pClassRoom, object a_pTo, object a_pData, string a_strPacketClass)
        {
            IClassRoom a_classRoom = null;
            IItem a_item = null;

            if (a_pClassRoom != null)
            {
                a_classRoom = a_pClassRoom as IClassRoom;
                if (a_classRoom == null)
                {
                    // If the string does not parse to an IClassRoom, the "as" cast yields null,
                    // and null is what gets sent.
                    a_classRoom = Types.ItemFromString((string)a_pClassRoom) as IClassRoom;
                }
            }

            if (a_pTo != null)
            {
                a_item = a_pTo as IItem;
                if (a_item == null)
                {
                    a_item = Types.ItemFromString((string)a_pTo);
                }
            }

            // The actual send goes through the state manager's common operations with the packet
            // class given as a string.
            STM.StateManager.CommonOperationsX.SendObject(a_classRoom, a_item, a_pData, a_strPacketClass);

            GC.KeepAlive(this);
            return 0;
        }
        public virtual int OnClosed(object a_pClassRoom, object a_pSession)
        {
            return 0;
        }

        /// <summary>
        /// Each pass waits for the signal, takes the monitor, and removes exactly as many items as
        /// the queue held at the start. Packets go through ProcessData, which drops them while
        /// logged out. RawPacketSTM items go straight to the controller in any login state. Errors
        /// are logged per item, so one bad packet does not stop the rest. The loop ends after the
        /// pass in which m_bQuit is seen, so items still queued then are processed once more.
        /// </summary>
        private void MainThread()
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Main thread started");
            //--- Logger - End

            bool quit = false;
            while (quit == false)
            {
                // One wake-up may stand for several Sets, because the event is auto-reset. The
                // drain below makes up for that.
                m_pDataReceived.WaitOne();

                // The lock is held for the whole pass. Callbacks on other threads that try to
                // enqueue block until the pass ends.
                System.Threading.Monitor.Enter(m_pMainThread);
                try
                {
                    if (m_bQuit == true)
                    {
                        quit = true;
                    }

                    // The count is read once. Other threads cannot add items while this thread
                    // holds the lock.
                    int count = m_pDataList.Count;

                    for (int i = 0; i < count; ++i)
                    {
                        //
                        // Process data in FIFO order
                        //
                        Object data = m_pDataList[0];
                        // Removing from index 0 gives FIFO order. For example, a queue [A, B, C]
                        // with count 3 is processed as A, then B, then C.
                        m_pDataList.RemoveAt(0);

                        //--- Logger - Start
                        PerformanceTimer pTimer = PerformanceTimer.StartProcessPacket();
                        Packet pPacket = null;
                        try
                        {
                            // The test is an exact type match, so an item of any other runtime
                            // type, subclasses included, matches neither branch and is dequeued
                            // without being processed.
                            if (data.GetType().Equals(typeof(Packet)))
                            {
                                pPacket = (Packet)data;
                                ProcessData(pPacket);
                            }
                            else if (data.GetType().Equals(typeof(RawPacketSTM)))
                            {
                                // Non-STM packet.
                                RawPacketSTM pRaw = (RawPacketSTM)data;
                                m_pController.ProcessPacket(pRaw);

                            }
                        }
                        catch (Exception er)
                        {
                            //--- Logger - Start
                            Logger.LoggerClient.Log.LogError("STM", string.Format("Error in main thread (ProcessData): {0}", er));
                            //--- Logger - End
                        }

                        // The timer is stopped even after an exception. For raw packets pPacket is
                        // still null.
                        PerformanceTimer.StopProcessPacket(this, pTimer, pPacket);
                        //--- Logger - End
                    }



                }
                catch (Exception er)
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogError("STM", string.Format("Error in main thread: {0}", er));
                    //--- Logger - End
                }
                finally
                {
                    System.Threading.Monitor.Exit(m_pMainThread);
                }
            }

            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Main thread closed");
            //--- Logger - End
            GC.KeepAlive(this);
        }

        private bool UnhookEvents()
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Unhooking events...");
            //--- Logger - End

            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Releases through SYNEVEL, then empties the bag's list, so m_pUtilities is left with no
        /// entries.
        /// </summary>
        private void ReleaseUtilities()
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Releasing SYNEVEL utilitie");
            //--- Logger - End
            Utils.m_pSYNEVEL.ReleaseUtility(m_pUtilities);
            m_pUtilities.m_ListOfUtilInfos.Clear();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only called from the worker thread, under its lock.
        /// </summary>
        private void ProcessData(Packet a_pPacket)
        {
            //
            // Process the packet and object STM created
            //
            if (Utils.Communication.LoginStatus == LoginStatus.LoginStatus_Logout)
            {
                // Object packets queued before a logout are dropped here instead of reaching the
                // controller.
                GC.KeepAlive(this);
                return;
            }

            m_pController.ProcessPacket(a_pPacket);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Called from SYNEVELDataReceived, which already holds the monitor; taking it again is
        /// reentrant. The buffer is deserialized, the sender resolved and the packet filtered, then
        /// queued for the worker and signaled. A packet that will not deserialize is answered by a
        /// server with ERROR_VERSION and is not queued.
        /// </summary>
        private void ProcessObjectPacket(SYNEVELClientAddress a_synevelFromAddress, byte[] a_Data)
        {
            Packet pPacket = null;

            //
            // Process the data
            //
            System.Threading.Monitor.Enter(m_pMainThread);
            try
            {
                try
                {
                    PerformanceTimer timer = null;
                    // Timing is only done for buffers larger than 100000 bytes. For example, a
                    // 204800-byte buffer logs "200KB", since 204800 / 1024 = 200 with integer
                    // division.
                    if (a_Data.Length > 100000)
                    {
                        timer = new PerformanceTimer();
                        timer.Start();
                    }
                    pPacket = Packet.GetDeserializedPacket(a_Data);

                    if (a_Data.Length > 100000)
                    {
                        timer.Stop();
                        Trace.WriteLine(string.Format("Packet: {0}", pPacket.ToString()));
                        Trace.WriteLine(string.Format("Packet {0}KB deserialized in {1} m", a_Data.Length / 1024, timer.Duration(TimeFormat.ms)));
                    }
                }
                catch (Exception)
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogError("STM", string.Format("Uncombatible data from client {0}", a_synevelFromAddress.ToString()));
                    //--- Logger - End

                    if (Utils.Communication.IAmServer == true)
                    {
                        // Only a server replies to a packet it cannot deserialize. A client logs
                        // it and drops it.
                        SendRawMessage(Converting.SYNEVELClientToUser(a_synevelFromAddress), RawTypes.ERROR_VERSION, null, false);
                    }

                    GC.KeepAlive(this);
                    return;
                }

                // A packet forwarded by a relay names its original user in FromRelayUser.
                // Otherwise the sender is taken from the transport address.
                if (pPacket.FromRelayUser != null)
                {
                    pPacket.Sender = pPacket.FromRelayUser;
                }
                else
                {
                    pPacket.Sender = Converting.SYNEVELClientToUser(a_synevelFromAddress);
                }

                // Without a database no sender can be resolved, so the packet is dropped.
                if (Utils.Database == null)
                {
                    GC.KeepAlive(this);
                    return;
                }

                // When the database knows the sender, its stored User instance replaces the
                // converted one, so the controller works with the database's own object.
                User user = Utils.Database.GetUser(pPacket.Sender);
                if (user != null)
                {
                    pPacket.Sender = user;
                }
                else
                {
                    // this is for setting up a state manager IP address based upon
                    // the packet originating from her
                    if (Utils.Communication.StateManager != null && pPacket.Sender.Equals(Utils.Communication.StateManager))
                    {
                        // A sender unknown to the database that equals the known state manager is
                        // replaced by the StateManager object itself.
                        pPacket.Sender = Utils.Communication.StateManager;
                    }
                }

                // The sender user could be null
                if (pPacket.Sender == null)
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogError("STM", "Can't find sender object");
                    //--- Logger - End

                    GC.KeepAlive(this);
                    return;
                }

                // Avoid notification from myself, except for GUI packets which are
                // also sent to myself.
                if (pPacket.Sender.Equals(Utils.Communication.Me) && 
                    pPacket.Class != Enums.PacketClass.GUI)
                {
                    GC.KeepAlive(this);
                    return;
                }

                // Appending and signaling happen under the monitor, so the worker cannot be midway
                // through a pass when the item arrives.
                m_pDataList.Add(pPacket);
                m_pDataReceived.Set();
            }
            catch (Exception er)
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogError("STM", er.ToString());
                //--- Logger - End
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pMainThread);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same flow as ProcessObjectPacket with fewer steps. The sender comes only from the
        /// transport address, with no relay or database lookup. A parse failure is logged without
        /// any ERROR_VERSION reply, and only packets from this node are dropped.
        /// </summary>
        private void ProcessRawPacket(SYNEVELClientAddress a_synevelFromAddress, byte[] a_Data)
        {
            byte[] data = a_Data;
            RawPacketSTM pRaw = null;

            //
            // Process the data
            //
            System.Threading.Monitor.Enter(m_pMainThread);
            try
            {
                try
                {
                    pRaw = new RawPacketSTM(data);
                }
                catch (Exception er)
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogError("STM", er.ToString());
                    //--- Logger - End
                    GC.KeepAlive(this);
                    return;
                }

                //
                // Add source client address to packet
                //
                pRaw.Sender = Converting.SYNEVELClientToUser(a_synevelFromAddress);

                // A sender that converts to null is not filtered and is queued as it is.
                if (pRaw.Sender != null && pRaw.Sender.Equals(Utils.Communication.Me))
                {
                    GC.KeepAlive(this);
                    return;
                }

                // Add packet for processing in main thread
                m_pDataList.Add(pRaw);
                m_pDataReceived.Set();
            }
            catch (Exception er)
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogError("STM", er.ToString());
                //--- Logger - End
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pMainThread);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Logout and LoginTimeout both clear the database, send OnLogout to whichever roles exist
        /// and forget the state manager. Timeout then also logs out and logs in again. All other
        /// statuses are ignored.
        /// </summary>
        private void LoginStatusChanged(LoginStatus a_Status)
        {
            if (a_Status == LoginStatus.LoginStatus_Logout)
            {
                // Reset database
                Utils.Database.Clear();

                if (m_pController.Server != null)
                {
                    m_pController.Server.OnLogout();
                }
                if (m_pController.Client != null)
                {
                    m_pController.Client.OnLogout();
                }
                Utils.Communication.StateManager = null;
                
            }
            else if (a_Status == LoginStatus.LoginStatus_LoginTimeout)
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Login timeout! Clearing database and buffers.");
                //--- Logger - End
                Utils.Database.Clear();

                if (m_pController.Server != null)
                {
                    m_pController.Server.OnLogout();
                }
                if (m_pController.Client != null)
                {
                    m_pController.Client.OnLogout();
                }
                Utils.Communication.StateManager = null;

                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Relogging...");
                //--- Logger - End
                Logout();
                Login();
            }
        }

        /// <summary>
        /// Builds a RawPacketSTM with constructor argument 6 and a single property, keyed by the
        /// integer value of the raw type and holding the string argument (null for ERROR_VERSION).
        /// Returns the result of Utils.Communication.SendToUser.
        /// </summary>
        private bool SendRawMessage(IUser a_pUser, RawTypes a_eType, string a_strArgument, bool a_BufferMessage)
        {
            RawPacketSTM pPacket = new RawPacketSTM(6);
            pPacket.Add(new global::RawPacket.Property((int)a_eType, a_strArgument));

            bool status = Utils.Communication.SendToUser(a_pUser, pPacket);
            GC.KeepAlive(this);
            return status;
        }


        //
        // SYNEVELCallback functions
        //

        private int SYNEVELError()
        {
            return 0;
        }

        /// <summary>
        /// Only departures have an effect; joins are ignored. On a server, the leaver's license is
        /// freed and the leaver is removed from the database. On a client, losing the state manager
        /// resets the login status to Login_NotProcessed. Always returns 0.
        /// </summary>
        private int SYNEVELMemberChanged(SYNEVELClientAddress a_Client, bool a_Left)
        {
            // The address is converted before the quit check, so the conversion runs even after
            // shutdown.
            User pUser = Converting.SYNEVELClientToUser(a_Client);
            if (m_bQuit == true)
            {
                return 0;
            }

            if (a_Left == true)
            {
                if (Utils.Communication.IAmServer)
                {
                    // Free possible license
                    m_pController.Server.FreeLicense(pUser);
                    // remove him/her from database
                    Utils.Database.RemoveUser(pUser);
                }
                else if (Utils.Communication.StateManager != null && Utils.Communication.StateManager.Equals(pUser))
                {
                    // if client is diconnected from SM, reset the login status.
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Login_NotProcessed;
                }
            }

            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Builds Utils.Communication.Me from WhoAmI and publishes the phone system flag. On a
        /// fresh connection it resets the session and then logs in: a state manager marks itself
        /// logged in directly, and everyone else calls Login. A reconnection only raises Connected
        /// with true and keeps the current login state.
        /// </summary>
        private int SYNEVELConnected(bool bReconnected)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            MySYNEVELClientAddress me = null;
            // "me" starts as null and WhoAmI fills it by reference. Its fields are read below
            // without a null check.
            Utils.m_pSYNEVEL.WhoAmI(ref me);

            // TEMPORARY HACK: If user is running as a relay then create one instead
            User relay = Converting.SYNEVELClientToUser(me);

            //
            // We should have type but for now lets make sure (with a proxy client this is necessary)
            //
            if (m_UserType == UserType.UserType_Relay)
            {
                // based on UI list information, 'relay' doesn't be classified with Host or Guest.  
                // We make it as guest relay user.
                relay = new Relay(relay.Domain, relay.WsId);
            }

            relay.Type = m_UserType;
            Utils.Communication.Me = relay;

            //
            // Notify client
            //
            int PhoneSystem = (me.m_bPhoneSystemEnabled == true ? 1 : 0);
            SYNEVELPropertyChanged(Names.STM._PhoneSystem, PhoneSystem, false, false);

            if (bReconnected == false)
            {
                // Set login status
                Utils.Communication.StateManager = null;
                Utils.Database.Clear();
                if (Utils.Communication.LoginStatus != LoginStatus.LoginStatus_Logout)
                {
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Logout;
                }

                // Reaching a fresh connection while still marked as connected raises
                // ConnectionTimeout before the flag is set again.
                if (Utils.Communication.Connected == true)
                {
                    Utils.Events.RaiseConnectionTimeout();
                }

                Utils.Communication.Connected = true;
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Connected!" + Utils.Communication.Me);
                //--- Logger - End
                Utils.Events.RaiseConnected(Utils.Communication.Me, false);

                // if I am a server, I will send serverinfo without logging in
                if (m_UserType == UserType.UserType_StateManager)
                {
                    Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Login;
                    // Same steps as the state manager branch of Login, without its connection and
                    // status checks.
                    m_pController.Server.SendStateManagerInfo(true);
                }
                else
                {
                    // Login takes the main-thread monitor, so a packet pass in progress finishes
                    // before login starts.
                    Login();
                }
            }
            else
            {
                Utils.Events.RaiseConnected(Utils.Communication.Me, true);
            }
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Clears the whole session whether or not SYNEVEL is reconnecting; the flag only changes
        /// the log text. Login status, licenses, database, Connected, Me and StateManager are reset
        /// before Disconnected is raised, so handlers see the cleared state.
        /// </summary>
        private int SYNEVELDisconnected(bool a_blReconnecting)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            if (a_blReconnecting == false)
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Disconnected!");
                //--- Logger - End
            }
            else
            {
                //--- Logger - Start
                Logger.LoggerClient.Log.LogInformation("STM", "Disconnected! SYNEVEL is trying to reconnect");
                //--- Logger - End
            }

            //
            // Clear data
            //
            m_strAddress = null;
            Utils.Communication.LoginStatus = LoginStatus.LoginStatus_Logout;
            if (m_pController != null && m_pController.Server != null)
            {
                // Licenses are freed only when a server role exists. A client has nothing to
                // release.
                m_pController.Server.FreeAllLicenses();
            }
            Utils.Database.Clear();
            Utils.Communication.Connected = false;
            Utils.Communication.Me = null;
            Utils.Communication.StateManager = null;

            Utils.Events.RaiseDisconnected();
            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELOnConnectionProblem()
        {
            //--- Logger - Start
            Logger.LoggerClient.Log.LogInformation("STM", "Connection problem!");
            //--- Logger - End

            //
            // Raise ConnectionProblem event for application
            //
            Utils.Events.RaiseConnectionProblem();

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELConnectionStatusChanged(ConnectionEventArgs a_Args)
        {
            return 0;
        }

        /// <summary>
        /// Reads the packet type from the header. Type 3 is an STM object packet, type 4 a raw
        /// packet, and anything else gets an ERROR_VERSION reply when this node is the server. The
        /// monitor is held through classification, parsing and enqueueing. Errors are logged and
        /// the callback always returns 0.
        /// </summary>
        private int SYNEVELDataReceived(SYNEVELClientAddress a_synevelFromAddress, byte[] a_Data)
        {
            if (m_bQuit == true)
            {
                return 0;
            }
            System.Threading.Monitor.Enter(m_pMainThread);
            try
            {

                //
                // Check packet header to decide what to do with the packet
                //
                try
                {
                    switch (Packet.GetPacketType(a_Data))
                    {
                        case 3: // STM object packet
                            {
                                ProcessObjectPacket(a_synevelFromAddress, a_Data);
                                break;
                            }
                        case 4: // raw packet
                            {
                                ProcessRawPacket(a_synevelFromAddress, a_Data);
                                break;
                            }
                        default:
                            {
                                if (Utils.Communication.IAmServer == true)
                                {
                                    SendRawMessage(Converting.SYNEVELClientToUser(a_synevelFromAddress), RawTypes.ERROR_VERSION, null, false);
                                }
                                break;
                            }
                    }
                }
                catch (Exception er)
                {
                    //--- Logger - Start
                    Logger.LoggerClient.Log.LogError("STM", er.ToString());
                    //--- Logger - End
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pMainThread);
            }

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELSendObject(object a_pClassRoom, object a_pSession, object a_pData, string a_strId)
        {
            SendData(a_pClassRoom, a_pSession, a_pData, a_strId);
            return 0;
        }

        /// <summary>
        /// a_Count is -1 when the item is not in the database, the size of its user list when the
        /// item owns a user list, and 1 for any other single item. The return value is always 0.
        /// </summary>
        private int SYNEVELGetClientCount(object a_pClassRoom, object a_pDestination, ref int a_Count)
        {
            a_Count = -1;

            // Get item type and cast count to it's user list
            IItem pItem = Utils.Database.GetItem(a_pClassRoom as IClassRoom, a_pDestination as IItem);
            if (pItem == null)
            {
                GC.KeepAlive(this);
                return 0;
            }
            IUserListOwner itemOwner = pItem as IUserListOwner;
            if (itemOwner != null)
            {
                a_Count = itemOwner.UserListInterface.Count;
            }
            else
            {
                a_Count = 1;
            }

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELAudioLevelChanged(int a_iSpeakerLevel, int a_iMicLevel)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            // The arguments are passed on in the order mic level, then speaker level, which is the
            // reverse of how they arrive.
            Utils.Events.RaiseAudioLevelChanged(a_iMicLevel, a_iSpeakerLevel);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELScreenTransferStart(SYNEVELClientAddress a_Client, ref ScreenTransfer.ScreenView a_View)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            User pUser = null;
            if (a_Client != null)
            {
                pUser = Converting.SYNEVELClientToUser(a_Client);
            }
            // A null client gives a null user. The view is passed by reference, so a handler that
            // replaces it hands the new view back to SYNEVEL.
            Utils.Events.RaiseScreenTransferStart(pUser, ref a_View);
            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELScreenTransferStop(SYNEVELClientAddress a_Client)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            User pUser = Converting.SYNEVELClientToUser(a_Client);
            Utils.Events.RaiseScreenTransferStop(pUser);
            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELThumbnailReceiveStart(SYNEVELClientAddress a_Client, ref int ar_rhvndWindow)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            User pUser = Converting.SYNEVELClientToUser(a_Client);
            // The window handle is passed by reference, so the value a handler sets goes back to
            // the caller.
            Utils.Events.RaiseThumbnailReceiveStart(pUser, ref ar_rhvndWindow);
            GC.KeepAlive(this);

            return 0;
        }

        private int SYNEVELThumbnailReceiveStop(SYNEVELClientAddress a_Client)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            User pUser = Converting.SYNEVELClientToUser(a_Client);
            Utils.Events.RaiseThumbnailReceiveStop(pUser);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELThumbnailReceived(object a_Classroom, object a_Sender, Bitmap a_Bitmap)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            // The "as" casts turn arguments of another type into null, and null is passed on to
            // the event. The same holds for snapshots below.
            IClassRoom pClassroom = a_Classroom as IClassRoom;
            IUser pUser = a_Sender as IUser;

            Utils.Events.RaiseThumbnailReceived(pClassroom, pUser, a_Bitmap);

            GC.KeepAlive(this);
            return 0;
        }
		
		private int SYNEVELSnapsReceived(object a_Classroom, object a_Sender, Bitmap a_Bitmap)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            IClassRoom pClassroom = a_Classroom as IClassRoom;
            IUser pUser = a_Sender as IUser;

            Utils.Events.RaiseSnapshotReceived(pClassroom, pUser, a_Bitmap);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELScreenRecordStart(string filename)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseScreenRecordStart(filename);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELScreenRecordStop(string filename)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseScreenRecordStop(filename);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELPlayerAnnotationCallback(TAnnotationCallType a_Type, IPlayerAnnotation a_Annotation)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaisePlayerAnnotationCallback(a_Type, a_Annotation);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELPlayerEventCallback(TEventCallback a_PlayerEvent)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaisePlayerEventCallback(a_PlayerEvent);

            GC.KeepAlive(this);
            return 0;
        }

        private void SYNEVELPlayerTimelineInfo(TimelineInfo info)
        {
            if (m_bQuit == true)
            {
                return;
            }

            Utils.Events.RaisePlayerTimelineInfo(info);
            GC.KeepAlive(this);
        }

        /*--------------
         * 
         * 
         * Mixer events
         * 
         * 
         ---------------*/

        private int SYNEVELMixerVolumeChanged(object sender, object args)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseMixerVolumeChanged(sender, args);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELMixerSidetoneChanged(object sender, object args)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseMixerSidetoneChanged(sender, args);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELMixerAudioDeviceEventOccured(object sender, object args)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseMixerAudioDeviceEventOccured(sender, args);

            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Entries named exactly "IExplore.exe" are skipped; the comparison is case-sensitive.
        /// Entries named "TeacherBrowser.exe" close the master browser of the classroom under
        /// utility processing. Any other application has its entry removed from the property named
        /// by joining the applications key with its PID.
        /// </summary>
        private int SYNEVELApplicationClosed(SYNEVELClientAddress a_Client, SYNEVELApplicationInfo a_ApplicationInfo)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            IUser pSource = null;

            // The classroom comes from the shared utility processing data, not from the callback.
            IClassRoom pClassRoom = Database.UtilityProcessingData.m_pClassRoom;
            pSource = Converting.SYNEVELClientToUser(a_Client);

            if (a_ApplicationInfo.m_strApplicationName.Equals("IExplore.exe") == false)
            {
                if (a_ApplicationInfo.m_strApplicationName.Equals("TeacherBrowser.exe") == true)
                {
                    STM.StateManager.BrowserOperationsX.CloseMasterBrowser(pClassRoom, null, pSource);
                }
                else
                {
                    SYNEVELPropertyChanged(Names.Concat(Names.Workstation._Applications, Convert.ToString(a_ApplicationInfo.m_iPID)), a_ApplicationInfo, false, true);
                }
            }

            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// A PID of 0 is looked up among running processes with the same name, minus its extension,
        /// by comparing each main window handle with the parsed handle string. If no process
        /// matches, the PID stays 0 and the property is keyed by "0". Because the PID is written
        /// into the given info object, the caller sees it too.
        /// </summary>
        private int SYNEVELApplicationStarted(SYNEVELClientAddress a_Client, SYNEVELApplicationInfo a_ApplicationInfo)
        {
            // if the event happened from connected client, the ApplicationInfo struct doesn't include pid value.
            // in that case, get pid through Process class.
            if (a_ApplicationInfo.m_iPID == 0)
            {
                Process[] procs = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(a_ApplicationInfo.m_strApplicationName));
                for (int i = 0; i < procs.Length; ++i)
                {
                    // int.Parse throws if the window handle string is not a plain integer.
                    if (procs[i].MainWindowHandle == new IntPtr(int.Parse(a_ApplicationInfo.m_strWindowHandle)))
                    {
                        a_ApplicationInfo.m_iPID = procs[i].Id;
                        break;
                    }
                }
            }

            // This is the most important part
            SYNEVELPropertyChanged(Names.Concat(Names.Workstation._Applications, Convert.ToString(a_ApplicationInfo.m_iPID)), a_ApplicationInfo, false, false);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELDocumentClosed(SYNEVELClientAddress a_Client, string a_DocumentName)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            // A closed document has its property, named by joining the documents key with the
            // document name, removed.
            SYNEVELPropertyChanged(Names.Concat(Names.Workstation._Documents, a_DocumentName), null, false, true);
            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELApplicationBlocked(string a_AppName)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            Utils.Events.RaiseApplicationBlocked(a_AppName);

            GC.KeepAlive(this);
            return 0;
        }
        private int SYNEVELFileUtilFolderShare(IShareItem a_Share, bool a_Removed)
        {
            return 0;
        }
        /// <summary>
        /// Calls with any null argument, or with arguments that are not an IUser or IClassRoom, are
        /// ignored. Otherwise a FileListReceivedEventArgs carries the path, the files and the share
        /// flag.
        /// </summary>
        private int SYNEVELFileUtilFileListReceived(object a_Classroom, object a_Client, string a_Path, System.IO.FileInfo[] a_Files, bool a_IsShare)
        {
            if (m_bQuit == true)
            {
                return 0;
            }
            if (a_Classroom == null || a_Client == null || a_Path == null || a_Files == null)
            {
                GC.KeepAlive(this);
                return 0;
            }
            IUser user = a_Client as IUser;
            if (user == null)
            {
                return 0;
            }
            IClassRoom classRoom = a_Classroom as IClassRoom;
            if (classRoom == null)
            {
                return 0;
            }

            Utils.Events.RaiseFileFileListReceived(new global::STM.Events.FileListReceivedEventArgs(classRoom, user, a_Path, a_Files, a_IsShare));
            GC.KeepAlive(this);
            return 0;
        }
        private int SYNEVELFileUtilShareListReceived(object a_Classroom, object a_Client, IShareItem[] a_Shares)
        {
            if (m_bQuit == true)
            {
                return 0;
            }
            // Unlike the file list handler, a classroom or client of the wrong type is not
            // rejected; it is passed on as null.
            if (a_Classroom == null || a_Client == null || a_Shares == null)
            {
                return 0;
            }
            IClassRoom pClassroom = a_Classroom as IClassRoom;
            IUser pUser = a_Client as IUser;

            int nShares = a_Shares.Length;
            IFileShareItem[] shares = new IFileShareItem[nShares];
            // Each share's Path, Name and AccessRights are copied into a new IFileShareItem. An
            // empty array gives an empty array in the event.
            for (int i = 0; i < a_Shares.Length; ++i)
            {
                shares[i] = new IFileShareItem();
                shares[i].Path = a_Shares[i].Path;
                shares[i].Name = a_Shares[i].Name;
                shares[i].AccessRights = a_Shares[i].AccessRights;
            }

            Utils.Events.RaiseFileShareListReceived(new global::STM.Events.ShareListReceivedEventArgs(pClassroom, pUser, shares));
            GC.KeepAlive(this);
            return 0;
        }
        /// <summary>
        /// Subscribes to the end of each transfer, then raises a send-start event for Send
        /// transfers and a receive-start event for every other type.
        /// </summary>
        private int SYNEVELFileUtilStartTransfer(IFileTransfer a_Transfer)
        {
            if (m_bQuit == true || a_Transfer == null)
            {
                return 0;
            }

            ((IFileTransferEvents)a_Transfer).eventTransferEnded +=
                new FileTransferEnded(SYNEVELFileUtilTransferEnded);

            IClassRoom classRoom = a_Transfer.Classroom as IClassRoom;
            IItem item = a_Transfer.Destination as IItem;


            if (a_Transfer.Type == FileTransferType.Send)
            {
                Utils.Events.RaiseFileStartSend(new FileStartEventArgs(classRoom, item, new StartTransferEventArgs(a_Transfer)));
            }
            else
            {
                Utils.Events.RaiseFileStartReceive(new FileStartEventArgs(classRoom, item, new StartTransferEventArgs(a_Transfer)));
            }
            GC.KeepAlive(this);
            return 0;
        }
        private void SYNEVELFileUtilTransferEnded(TransferEndedEventArgs a_Args)
        {
            if (m_bQuit == true)
            {
                return;
            }

            IClassRoom classroom = a_Args.Transfer.Classroom as IClassRoom;
            // The state removed is the file entry named by joining the file key with the
            // transfer's IP. It is removed from this node's own state in the transfer's classroom.
            StateList list = StateModify.BuildFromString(Names.Concat(Names._File, a_Args.Transfer.IP));
            STM.StateManager.CommonOperationsX.RemoveState(classroom, Utils.Communication.Me, list);

            GC.KeepAlive(this);
        }
        /// <summary>
        /// Same checks as the file list handler: null arguments or wrong types are ignored, and
        /// everything else raises FolderUpdated.
        /// </summary>
        private int SYNEVELFileUtilFolderUpdated(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare)
        {
            if (m_bQuit == true)
            {
                return 0;
            }
            if (a_Classroom == null || a_Sender == null || a_Path == null)
            {
                GC.KeepAlive(this);
                return 0;
            }
            IUser user = a_Sender as IUser;
            if (user == null)
            {
                return 0;
            }
            IClassRoom classRoom = a_Classroom as IClassRoom;
            if (classRoom == null)
            {
                return 0;
            }

            Utils.Events.RaiseFolderUpdated(new global::STM.Events.FolderUpdatedEventArgs(classRoom, user, a_Path, a_IsShare));
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// The single writer to UserPropertyBag for these callbacks. It either sets a value with
        /// its hidden flag or removes the name, and the value is ignored on removal.
        /// </summary>
        private int SYNEVELPropertyChanged(string a_Name, object a_Value, bool a_Hidden, bool a_Remove)
        {
            if (m_bQuit == true)
            {
                return 0;
            }

            if (a_Remove == false)
            {
                STM.StateManager.CommonOperationsX.UserPropertyBag.Set(a_Name, a_Value, a_Hidden);
            }
            else
            {
                STM.StateManager.CommonOperationsX.UserPropertyBag.Remove(a_Name);
            }
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Applies the PID lookup of SYNEVELApplicationStarted to each entry and then sets its
        /// property. This handler has no quit check. Assigning m_iPID on the foreach variable only
        /// compiles for a class type, so the PID is written into the list's own objects.
        /// </summary>
        private int SYNEVELApplicationListArrived(SYNEVELClientAddress a_synevelFromAddress, SYNEVELApplicationInfoBag a_sApplicationList)
        {
            foreach (SYNEVELApplicationInfo a_ApplicationInfo in a_sApplicationList.m_list)
            {
                // if the event happened from connected client, the ApplicationInfo struct doesn't include pid value.
                // in that case, get pid through Process class.
                if (a_ApplicationInfo.m_iPID == 0)
                {
                    Process[] procs = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(a_ApplicationInfo.m_strApplicationName));
                    for (int i = 0; i < procs.Length; ++i)
                    {
                        if (procs[i].MainWindowHandle == new IntPtr(int.Parse(a_ApplicationInfo.m_strWindowHandle)))
                        {
                            a_ApplicationInfo.m_iPID = procs[i].Id;
                            break;
                        }
                    }
                }
                SYNEVELPropertyChanged(Names.Concat(Names.Workstation._Applications, Convert.ToString(a_ApplicationInfo.m_iPID)), a_ApplicationInfo, false, false);
            }
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// The control is passed by reference, so a handler can supply the main window control that
        /// SYNEVEL gets back.
        /// </summary>
        private int SYNEVELLockWindowCreating(ref object a_MainWindowControl)
        {
            Utils.Events.RaiseLockWindowCreating(ref a_MainWindowControl);

            GC.KeepAlive(this);
            return 0;
        }

        private int SYNEVELWhiteboardClosed(object a_pClassRoom, object a_pSession)
        {
            if (m_bQuit == true)
            {
                return 0;
            }
            // Builds a state list that nests the session under the whiteboard key, marks it as
            // inherited and as a Remove operation, then removes it from this node's state in the
            // given classroom.
            StateList whiteboardClosedList = new StateList(Names._Whiteboard);
            whiteboardClosedList.List.Add(new StateList(a_pSession));
            StateModify.SetInherit(whiteboardClosedList, true);
            StateModify.SetOperation(whiteboardClosedList, StateOperation.StateOperation_Remove, true);
            STM.StateManager.CommonOperationsX.RemoveState(
                a_pClassRoom as IClassRoom,
                Utils.Communication.Me,
                whiteboardClosedList);
            GC.KeepAlive(this);
            return 0;
        }
        private int SYNEVELMarkerClosed()
        {
            Utils.Events.RaiseMarkerClosed();
            GC.KeepAlive(this);
            return 0;
        }

        private void SYNEVELLicenseEvent(System.EventArgs e)
        { }
        private void SYNEVELUpdateTransferStarted(string src, string dst)
        {
            Utils.Events.RaiseUpdateFileTransferStarted(src, dst);
            GC.KeepAlive(this);
        }
        private void SYNEVELUpdateTransferFinished(string src, string dst)
        {
            Utils.Events.RaiseUpdateFileTransferFinished(src, dst);
            GC.KeepAlive(this);
        }
        private void SYNEVELUpdateTransferError(string src, string dst, string error)
        {
            Utils.Events.RaiseUpdateFileTransferError(src, dst, error);
            GC.KeepAlive(this);
        }
        private void SYNEVELKeyboardDriverError()
        {
            Utils.Events.RaiseKeyboardDriverError();
            GC.KeepAlive(this);
        }

        // Implement IDisposable.
        public void Dispose()
        {
            // Dispose(true) leads through Destroy to Shutdown, then finalization is suppressed.
            Dispose(true);
            // Finalize is almost always unnecessary.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // This is called by user-code directly or indirectly.
                // we will dispose everything here
                Destroy();
            }
        }
    }
}

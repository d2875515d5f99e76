/*
 * Hosts a whiteboard window on a dedicated STA thread and connects it to an owner object that
 * moves data for one classroom and session. Start records the classroom and session, creates the
 * LZO codec, the per-user chunk merger and the receive buffer, then starts the thread. That thread
 * builds FrmMain, sends the "_|_SENDALL" marker, hooks the form's events and shows the form
 * modally. Objects coming out of the form are binary-serialized, LZO-compressed and handed to the
 * owner's SendData. Incoming strings are control markers, and incoming byte arrays are either
 * header-tagged chunks to reassemble or whole compressed payloads that are decoded and marshalled
 * onto the GUI thread. Start must run before DataReceived or any send, because lzo, m_DataMerger
 * and m_ReceiveBuffer are only created there.
 */
namespace Whiteboard
{
    using SYNEVELCommon;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using System.Windows.Forms;
    using Whiteboard.Common;

    public class Client : IDisposable
    {
        /// <summary>
        /// Last auto-paste value given through SetProperty. It is pushed to the form again whenever
        /// the form raises ClientSendAutoPaste.
        /// </summary>
        private bool m_AutoPaste;
        /// <summary>
        /// Transport for every outgoing payload, tagged with the UTIL_WB utility name. Stop also
        /// reports the closed classroom and session to it through OnClosed.
        /// </summary>
        private SYNEVELCommon.IWhiteboardOwner m_WbOwner;
        /// <summary>
        /// Created on guiWorker, so calls from any other thread must go through InvokeRequired and
        /// BeginInvoke/Invoke. It stays null until ShowGUI runs, and DataReceived waits for it
        /// while m_StartStatus is set.
        /// </summary>
        private FrmMain m_Gui;
        /// <summary>
        /// Toggled by the OBJECTSAVAILABLE/OBJECTSUNAVAILABLE and PROP_*_GUI markers. ReleaseGUI
        /// receives it as its release argument and sets LockForm to its inverse.
        /// </summary>
        private bool m_EnableGUI = true;
        /// <summary>
        /// Makes the first byte payload after each Start pause 500 ms once before it is processed.
        /// </summary>
        private bool m_FirstReceive = true;
        private object m_CurrentClassRoom;
        private object m_CurrentSession;
        /// <summary>
        /// Opaque user value stored through Property.User and returned by GetProperty.
        /// </summary>
        private object m_Me;
        /// <summary>
        /// Starts as "en". It is overwritten by the registry "Culture" value in ShowGUI or by
        /// Property.Language, and applied when the form raises ClientSendCurrentCulture.
        /// </summary>
        private string m_CurrentCulture = "en";
        /// <summary>
        /// True from "_|_OBJECTSAVAILABLE" until a graph list is decoded or "_|_OBJECTSUNAVAILABLE"
        /// arrives. While it is set, header-tagged byte arrays go into startObjects and decoded
        /// lists that are not graph lists wait in m_ReceiveBuffer.
        /// </summary>
        private bool m_WaitingObjects;
        /// <summary>
        /// When true, SendData returns 0 without calling the owner. It is set through
        /// Property.BlockSend or the PROP_BLOCK_SEND/PROP_ALLOW_SEND markers.
        /// </summary>
        private bool m_BlockSend;
        /// <summary>
        /// Set as soon as the GUI thread starts and cleared by Stop. It keeps Stop from running its
        /// shutdown twice and bounds the wait loop in DataReceived.
        /// </summary>
        private bool m_StartStatus;
        private bool m_FitScreen;
        /// <summary>
        /// Decoded lists that arrive while waiting for the graph list. They are replayed to the
        /// form in arrival order right after it, then cleared.
        /// </summary>
        private System.Collections.ArrayList m_ReceiveBuffer;
        /// <summary>
        /// Byte count parsed from the OBJECTSAVAILABLE marker. ReleaseGUI copies it to the form's
        /// UpComingBytSize on every call.
        /// </summary>
        private int upcomingBytes;
        /// <summary>
        /// A single codec instance compresses outgoing payloads and decompresses incoming ones.
        /// </summary>
        private LZO lzo;
        /// <summary>
        /// A Thread object can only be started once, so Stop replaces this with a fresh unstarted
        /// thread for the next Start.
        /// </summary>
        private System.Threading.Thread guiWorker;
        /// <summary>
        /// Buffer for startup chunks, sized by the number in the SENDALL_START marker. It is filled
        /// from startInd onward and decoded as a whole on SENDALL_END.
        /// </summary>
        private byte[] startObjects;
        private int startInd;
        /// <summary>
        /// Reassembles CLIENTSEND chunks separately for each sending user. It is created in Start,
        /// and cleared and dropped in Stop.
        /// </summary>
        private UserDataMerger m_DataMerger;

        public Client(SYNEVELCommon.IWhiteboardOwner owner)
        {
            this.m_WbOwner = owner;
            // The thread is only prepared here and is started by Start. STA is set because Windows
            // Forms dialogs and clipboard use need a single-threaded apartment.
            this.guiWorker = new System.Threading.Thread(new ThreadStart(ShowGUI));
            this.guiWorker.SetApartmentState(System.Threading.ApartmentState.STA);
            guiWorker.Name = "WhiteboardGUI_thread";
        }

        ~Client()
        {
            // Runs the normal shutdown if a form was ever created, then interrupts a GUI thread
            // that is still alive.
            if(this.m_Gui!=null)
                Stop();
            if(this.guiWorker!=null && this.guiWorker.IsAlive)
            {
                this.guiWorker.Interrupt();
                this.guiWorker = null;
            }
        }

        void ShowGUI()
        {
            // Set before the form exists, so a DataReceived call arriving meanwhile on another
            // thread waits for m_Gui instead of dropping data at once.
            m_StartStatus = true;
            this.m_Gui = new Whiteboard.FrmMain();
            if (m_CurrentClassRoom != null && m_CurrentSession != null)
                this.SendData(m_CurrentClassRoom, m_CurrentSession, "_|_SENDALL");
            this.m_Gui.ClientSendDataEvent += new ClientSendData(m_Gui_ClientSendDataEvent);
            this.m_Gui.ClientSendObjectEvent += new ClientSendObject(m_Gui_ClientSendObjectEvent);
            this.m_Gui.ClientSendMsgEvent += new ClientSendMessageString(m_Gui_ClientSendMsgEvent);
            this.m_Gui.ClientSendCurrentCulture += new ClientSendCurrentCulture(m_Gui_ClientSendCurrentCulture);
            this.m_Gui.Closing += new System.ComponentModel.CancelEventHandler(m_Gui_Closing);
            this.m_Gui.ClientSendCloseEvent += new ClientSendClose(m_Gui_ClientSendCloseEvent);
            this.m_Gui.Load += new System.EventHandler(m_Gui_Load);
            this.m_Gui.Text = "Whiteboard";
            this.m_Gui.ClientSendFitToScreen += new ClientSendFitToScreen(m_Gui_ClientSendFitScreen);
            this.m_Gui.ClientSendAutoPaste += new ClientSendAutoPaste(m_Gui_ClientSendAutoPaste);
            // InvokeRequired is false for a form created on the calling thread, so this thread
            // normally takes the else branch.
            if(this.m_Gui.InvokeRequired == true)
                new MethodInvoker(this.ShowGUIDialog).BeginInvoke(null, null);
            else
            {
                // Looks under Constants.REG_REGISTRYPATH in the current user hive and yields null
                // when the key or value is absent. The culture is only stored here; the form
                // receives it when it raises ClientSendCurrentCulture.
                object culture = this.ReadSetting("Culture", Microsoft.Win32.Registry.CurrentUser);
                if(culture != null)
                {
                    this.m_CurrentCulture = (string)culture;
                }
                this.m_Gui.Focus();
                // ShowDialog runs the form's message loop and blocks this thread until the form
                // closes; the thread ends when it returns.
                this.m_Gui.ShowDialog();
            }
        }

        void ShowGUIDialog()
        {
            this.m_Gui.ShowDialog();
            // Runs only after the dialog has returned.
            this.m_Gui.Language = m_CurrentCulture;
        }

        public int SendData(object a_pClassRoom, object a_pSession, object a_pData)
        {
            // A blocked send reports 0, the same value as a successful no-op, so callers cannot
            // tell the two apart.
            if(m_BlockSend)
                return 0;
            return this.m_WbOwner.SendData(a_pClassRoom, a_pSession, a_pData, etUtilType.UTIL_WB.ToString());
        }

        /// <summary>
        /// Each Start replaces the merger, the receive buffer and the codec, so partial chunks from
        /// an earlier session are dropped. Any exception, such as a ThreadStateException from
        /// starting a thread that already ran, makes it return -1.
        /// </summary>
        public long Start(object a_pClassRoom, object a_pSession)
        {
            // Re-arms the one-time 500 ms pause taken by the first byte payload.
            this.m_FirstReceive = true;
            long result = 0;
            try
            {
                this.m_DataMerger = new UserDataMerger();
                this.m_ReceiveBuffer = new ArrayList();
                this.m_CurrentClassRoom = a_pClassRoom;
                this.m_CurrentSession = a_pSession;
                this.m_EnableGUI = true;
                lzo = new LZO();

                // A second Start while the window is open keeps the running thread. After Stop,
                // guiWorker is a new unstarted thread, so it starts here.
                if(!this.guiWorker.IsAlive)
                    this.guiWorker.Start();
            }
            catch(Exception)
            {
                result = -1;
            }
            return result;
        }

        public long Stop()
        {
            long res = 0;
            try
            {
                // Guards the whole shutdown. Closing the form raises Closing, which calls Stop
                // again, and by then the flag is already false, so the nested call only returns 0.
                if(this.m_StartStatus)
                {
                    this.m_StartStatus = false;
                    if(this.m_Gui != null)
                    {
                        if(this.m_Gui.InvokeRequired)
                        {
                            // Bounds are saved before Close while the window handle is still
                            // valid. From another thread the save is queued with BeginInvoke ahead
                            // of the Invoke calls below, so it runs first on the GUI thread.
                            this.m_Gui.BeginInvoke(new UpdateGUIBoundsToRegisterHandler(this.UpdateGUIBoundsToRegister));
                        }
                        else
                        {
                            this.UpdateGUIBoundsToRegister();
                        }

                        if(this.m_Gui.InvokeRequired)
                        {
                            // IsRequestingClose tells whether the form is already closing itself,
                            // so CloseGUI is not called a second time in that case.
                            if(!this.m_Gui.IsRequestingClose)
                                this.m_Gui.Invoke(new MethodInvoker(this.m_Gui.CloseGUI));
                            this.m_Gui.Invoke(new MethodInvoker(this.m_Gui.Close));
                        }
                        else
                        {
                            if(!this.m_Gui.IsRequestingClose)
                                this.m_Gui.CloseGUI();
                            this.m_Gui.Close();
                        }
                    }
                    // The old thread finishes once ShowDialog returns. This unstarted replacement
                    // is what a later Start launches.
                    guiWorker = new System.Threading.Thread(new ThreadStart(ShowGUI));
                    guiWorker.Name = "WhiteboardGUI_thread";
                    guiWorker.SetApartmentState(System.Threading.ApartmentState.STA);
                    // The owner is notified even if no form was ever created, as long as a start
                    // had begun.
                    this.m_WbOwner.OnClosed(this.m_CurrentClassRoom, this.m_CurrentSession);
                    if(this.m_DataMerger != null)
                    {
                        this.m_DataMerger.Clear();
                        this.m_DataMerger = null;
                    }
                }
            }
            catch(Exception)
            {
                res = -1;
            }
            // Cleared again so that even a shutdown that threw leaves the client marked as
            // stopped.
            this.m_StartStatus = false;
            return res;
        }

        /// <summary>
        /// Classroom and Session have no case here, so they are accepted and ignored with result 0.
        /// A value of the wrong type throws InvalidCastException at its cast, which is caught,
        /// traced and returned as -1.
        /// </summary>
        public long SetProperty(object a_pClassRoom, object a_pSession, Property a_Property, object a_PropertyValue)
        {
            long result = 0;
            try
            {
                switch(a_Property)
                {
                    case Property.User:
                        {
                            this.m_Me = a_PropertyValue;
                            break;
                        }
                    case Property.Language:
                        {
                            // Stored even without a form, so ShowGUI's later
                            // ClientSendCurrentCulture request picks it up. An empty string is
                            // stored but not pushed to an open form.
                            this.m_CurrentCulture = (string)a_PropertyValue;
                            if(this.m_Gui != null && m_CurrentCulture.Length > 0)
                            {
                                if(this.m_Gui.InvokeRequired)
                                {
                                    object[] arrayvalues = new object[1] { this.m_CurrentCulture };
                                    this.m_Gui.BeginInvoke(new SetGuiLanguageHandler(SetGuiLanguage), arrayvalues);
                                }
                                else
                                    SetGuiLanguage(this.m_CurrentCulture);
                            }
                            break;
                        }
                    case Property.EnableGUI:
                        {
                            // Only updates the flag; the form's lock state changes only through
                            // ReleaseGUI calls made in DataReceived.
                            this.m_EnableGUI = (bool)a_PropertyValue;
                            break;
                        }
                    case Property.BlockSend:
                        {
                            this.m_BlockSend = (bool)a_PropertyValue;
                            break;
                        }
                    case Property.FitImageToScreen:
                        {
                            // The value is kept, so a form created later gets it when it raises
                            // ClientSendFitToScreen.
                            this.m_FitScreen = (bool)a_PropertyValue;

                            if(this.m_Gui != null)
                            {
                                if(this.m_Gui.InvokeRequired)
                                {
                                    object[] arrayvalues = new object[1] { this.m_FitScreen };
                                    this.m_Gui.BeginInvoke(new SetFitScreenHandler(SetFitScreen), arrayvalues);
                                }
                                else
                                    SetFitScreen(this.m_FitScreen);
                            }
                            break;
                        }
                    case Property.AutoPaste:
                        {
                            this.m_AutoPaste = (bool)a_PropertyValue;
                            if(this.m_Gui != null)
                            {
                                if(this.m_Gui.InvokeRequired == true)
                                {
                                    object[] arrayvalues = new object[1] { this.m_AutoPaste };
                                    this.m_Gui.BeginInvoke(new SetAutoPasteHandler(SetAutoPaste), arrayvalues);
                                }
                                else
                                    SetAutoPaste(this.m_AutoPaste);
                            }
                        }
                        break;
                    // Unlike the other GUI properties, Save is not stored, so the request is
                    // dropped when no form exists. On the BeginInvoke path the boxed value is cast
                    // to bool by the delegate call rather than here.
                    case Property.Save:
                        {
                            if(this.m_Gui != null)
                            {
                                if(this.m_Gui.InvokeRequired == true)
                                {
                                    object[] arrayvalues = new object[1] { a_PropertyValue };
                                    this.m_Gui.BeginInvoke(new SetSaveHandler(SetSave), arrayvalues);
                                }
                                else
                                    this.SetSave((bool)a_PropertyValue);
                            }
                        }
                        break;
                }
            }
            catch(Exception)
            {
                Trace.WriteLine("Whiteboard: SetProperty failed!");
                result = -1;
            }
            return result;
        }
        void SetGuiLanguage(string cult)
        {
            this.m_Gui.Language = cult;
        }
        void SetFitScreen(bool fit)
        {
            this.m_Gui.FitBackgroundImageToScreen = fit;
        }
        void SetAutoPaste(bool AutoPaste)
        {
            this.m_Gui.AutoPaste = AutoPaste;
        }
        void SetSave(bool Save)
        {
            this.m_Gui.Save(Save);
        }

        /// <summary>
        /// Only User and Language produce a value and every other property returns null. Language
        /// is read from the form, so it is null until a form exists.
        /// </summary>
        public object GetProperty(object a_pClassRoom, object a_pSession, Property a_Property, object a_PropertyValue)
        {
            object result = null;
            switch(a_Property)
            {
                case Property.User:
                    {
                        result = this.m_Me;
                        break;
                    }
                case Property.Language:
                    {
                        if(this.m_Gui != null)
                        {
                            result = this.m_Gui.Language;
                        }
                        break;
                    }
            }
            return result;
        }

        public long DataReceived(object a_pClassRoom, object a_pSession, object user, object a_pData)
        {
            long res;
            // Covers the window between Start and ShowGUI creating the form, and waits only while
            // a start is in progress.
            if(this.m_Gui == null && m_StartStatus)
            {
                Trace.WriteLine("Whiteboard: Waiting for GUI");
                int i = 0;
                // The counter adds 50 per sleep, so the loop sleeps at most 50 times (about 2.5
                // s). It stops early once the form appears or Stop clears m_StartStatus.
                while(i < 2500 && m_Gui == null && m_StartStatus)
                {
                    int waitTime = 50;
                    Thread.Sleep(waitTime);
                    i += waitTime;
                }
                if(this.m_Gui == null)
                {
                    Trace.WriteLine("Whiteboard: GUI still null");
                    // The payload is discarded with result 0 if the form still does not exist.
                    return 0;
                }
            }
            res = 0;
            if(this.m_Gui != null)
            {
                if(a_pData is string)
                {
                    if(((string)a_pData).StartsWith("_|_OBJECTSAVAILABLE"))
                    {
                        // Locks the form (ReleaseGUI(false) sets LockForm true) and records the
                        // expected size. Byte arrays are then handled as startup data until a
                        // graph list arrives.
                        this.upcomingBytes = Utility.ParseUpcomingByteSize((string)a_pData);
                        this.m_EnableGUI = false;
                        if(this.m_Gui.InvokeRequired == true)
                        {
                            object[] arrayvalues = new object[1] { this.m_EnableGUI };
                            this.m_Gui.BeginInvoke(new ReleaseGUIHandler(ReleaseGUI), arrayvalues);
                        }
                        else
                        {
                            this.ReleaseGUI(this.m_EnableGUI);
                        }
                        this.m_WaitingObjects = true;
                    }
                    else if(((string)a_pData).Equals("_|_OBJECTSUNAVAILABLE"))
                    {
                        this.m_EnableGUI = true;
                        if(this.m_Gui.InvokeRequired == true)
                        {
                            object[] arrayvalues = new object[1] { this.m_EnableGUI };
                            this.m_Gui.BeginInvoke(new ReleaseGUIHandler(ReleaseGUI), arrayvalues);
                        }
                        else
                        {
                            this.ReleaseGUI(this.m_EnableGUI);
                        }
                        this.m_WaitingObjects = false;
                    }
                    else if(((string)a_pData).StartsWith("_|_SENDALL_START"))
                    {
                        // Resets the write offset so a new SENDALL transfer overwrites from the
                        // start of a freshly sized buffer.
                        startInd = 0;
                        int length = Utility.ParseUpcomingByteSize((string)a_pData);
                        startObjects = new byte[length];
                    }
                    else if(((string)a_pData).Equals("_|_SENDALL_END"))
                    {
                        // The whole assembled buffer is decoded in one step, including any tail
                        // that chunks never reached.
                        PrepareDataObjectWhenReceived(startObjects);
                    }
                    else if(((string)a_pData).StartsWith("_|_CLIENTSEND_START"))
                    {
                        int length = Utility.ParseUpcomingByteSize((string)a_pData);
                        // The merger keeps one buffer per sender, so transfers from different
                        // users can interleave.
                        m_DataMerger.CreateUserDataArray(user, length);
                    }
                    else if(((string)a_pData).Equals("_|_CLIENTSEND_END"))
                    {
                        // Decodes the sender's assembled buffer and then removes it, so a repeated
                        // END for the same user finds nothing kept.
                        this.PrepareDataObjectWhenReceived(m_DataMerger.GetUserDataArray(user));
                        m_DataMerger.RemoveUserData(user);
                    }
                }
                else if(a_pData is byte[])       //we got objects
                {
                    // The pause is taken only while a start is active, and m_FirstReceive is only
                    // cleared then.
                    if(m_FirstReceive)
                    {
                        if(this.m_StartStatus)
                        {
                            this.m_FirstReceive = false;
                            Thread.Sleep(500);
                        }
                    }
                    if(this.m_WaitingObjects)
                    {
                        Array dataobj = (Array)a_pData;
                        // Only arrays starting with the WBDAT + WBDELIM header count as startup
                        // chunks; an untagged array is decoded directly as a complete payload.
                        if(this.IsStartupDataSplit(dataobj))
                        {
                            long dataLen = dataobj.LongLength;
                            try
                            {
                                // The header is stripped before copying. For example, with a
                                // header length of h, a chunk of n bytes copies n - h bytes to
                                // startObjects[startInd] and advances startInd by n - h. A chunk
                                // that does not fit makes Array.Copy throw, which is ignored, so
                                // that chunk is dropped.
                                Array.Copy(dataobj, Utility.GetHeaderLength(Constants.WBDAT), startObjects, startInd, dataLen - Utility.GetHeaderLength(Constants.WBDAT));
                                startInd += (int)dataLen - Utility.GetHeaderLength(Constants.WBDAT);
                            }
                            catch(Exception)
                            {
                            }
                        }
                        else
                            res = this.PrepareDataObjectWhenReceived(a_pData);
                    }
                    else if(m_DataMerger.IsUserDataSplit((Array)a_pData))
                    {
                        // Chunks are accepted only when the merger reports a buffer for this user,
                        // which CLIENTSEND_START creates.
                        if(m_DataMerger.CheckUserData(user))
                        {
                            try
                            {
                                // AddChunk returns true once the user's buffer is complete, and
                                // only then is it decoded.
                                if(m_DataMerger.AddChunk(user, (Array)a_pData))
                                {
                                    PrepareDataObjectWhenReceived(m_DataMerger.GetUserDataArray(user));
                                }
                            }
                            catch(OutOfMemoryException)
                            {
                                // On memory exhaustion the user's partial buffer is discarded and
                                // later chunks from that user are no longer accepted.
                                this.m_DataMerger.RemoveUserData(user);
                            }
                        }
                    }
                    else
                        res = this.PrepareDataObjectWhenReceived(a_pData);
                }
            }
            else
            {
                // Reached only when no form exists and no start is pending. No payload is decoded
                // here, and only the lock and send flags change. The PROP_* markers are recognised
                // only in this branch.
                if(a_pData is string)
                {
                    if(((string)a_pData).StartsWith("_|_OBJECTSAVAILABLE"))
                    {
                        this.upcomingBytes = Utility.ParseUpcomingByteSize((string)a_pData);
                        this.m_EnableGUI = false;
                        this.m_WaitingObjects = true;
                    }
                    else if(((string)a_pData).Equals("_|_OBJECTSUNAVAILABLE"))
                    {
                        this.m_EnableGUI = true;
                        this.m_WaitingObjects = false;
                    }
                    else if(((string)a_pData).Equals("_|_PROP_BLOCK_SEND"))
                    {
                        m_BlockSend = true;
                    }
                    else if(((string)a_pData).Equals("_|_PROP_ALLOW_SEND"))
                    {
                        m_BlockSend = false;
                    }
                    else if(((string)a_pData).Equals("_|_PROP_DISABLE_GUI"))
                    {
                        this.m_EnableGUI = false;
                    }
                    else if(((string)a_pData).Equals("_|_PROP_ENABLE_GUI"))
                    {
                        this.m_EnableGUI = true;
                    }
                }
            }
            // Only payloads decoded directly report the decoder's result; markers and reassembled
            // data return 0.
            return res;
        }

        private bool NotFromMe(object user)
        {
            if(m_Me == null || m_Me.ToString() != user.ToString())
                return true;
            return false;
        }

        /// <summary>
        /// Checks whether an array begins with the startup header: Constants.WBDAT followed by
        /// Constants.WBDELIM, up to Utility's header length. It stops at the first mismatch, and an
        /// array shorter than the header returns false.
        /// </summary>
        private bool IsStartupDataSplit(Array dataobj)
        {
            bool result = false;
            int len = Utility.GetHeaderLength(Constants.WBDAT);
            if(dataobj.Length > len - 1)
            {
                for(int i = 0; i < len; ++i)
                {
                    if(i < Constants.WBDAT.Length)
                    {
                        // object.Equals compares boxed values, so an element only matches when its
                        // type matches the constant's element type.
                        result = object.Equals(dataobj.GetValue(i), Constants.WBDAT[i]);
                    }
                    else
                    {
                        result = object.Equals(dataobj.GetValue(i), Constants.WBDELIM[i - Constants.WBDAT.Length]);
                    }
                    if(result == false)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Whether the close comes from the user or from Stop, the GUI is told to close and the
        /// client shuts down. Cancel stays false so the form really closes.
        /// </summary>
        void m_Gui_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.m_Gui.CloseGUI();
            this.Stop();
            e.Cancel = false;
        }

        /// <summary>
        /// Restores the saved window placement when the form loads. On the form's own thread
        /// InvokeRequired is false, so the restore runs directly.
        /// </summary>
        void m_Gui_Load(object sender, EventArgs e)
        {
            if(this.m_Gui.InvokeRequired == true)
            {
                new MethodInvoker(this.UpdateGUIBoundsFromRegister).BeginInvoke(null, null);
            }
            else
            {
                this.UpdateGUIBoundsFromRegister();
            }
        }
        /// <summary>
        /// Lists and single objects produced by the form both go through the same serialize,
        /// compress and send path.
        /// </summary>
        void m_Gui_ClientSendDataEvent(System.Collections.ArrayList message)
        {
            this.SendData(message);
        }
        void m_Gui_ClientSendObjectEvent(object graph)
        {
            this.SendByteDataObject(graph);
        }
        void m_Gui_ClientSendMsgEvent(string msg)
        {
        }

        /// <summary>
        /// Decodes a received payload by LZO decompression followed by binary deserialization,
        /// resolving types through MessageTypeBinder. Exceptions from decompression or from the
        /// byte[] cast occur before the try and reach the caller of DataReceived.
        /// SerializationException, InvalidCastException and NullReferenceException are traced and
        /// return -1.
        /// </summary>
        private long PrepareDataObjectWhenReceived(object bData)
        {
            long result = 0;
            MemoryStream ms = new MemoryStream(this.lzo.Decompress((byte[])bData));
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SYNEVELCommon.MessageTypeBinder();
                object data = formatter.Deserialize(ms);

                if(ms != null)
                {
                    ms.Flush();
                    ms.Close();
                }

                // While waiting for startup data, an ArrayList whose element [1] has a type name
                // ending in "GraphList" is the initial graph. Any other list is buffered with
                // result 0 until that graph arrives.
                if(this.m_WaitingObjects && data is System.Collections.ArrayList)
                {
                    System.Collections.ArrayList arrayData = (System.Collections.ArrayList)data;
                    if(arrayData[1].GetType().Name.EndsWith("GraphList"))
                    {
                        if(this.m_Gui.InvokeRequired == true)
                        {
                            // BeginInvoke calls to one form run in the order queued, so the form
                            // is unlocked first, then gets the graph, then each buffered list.
                            object[] arrayvalues = new object[1] { true };
                            this.m_Gui.BeginInvoke(new ReleaseGUIHandler(ReleaseGUI), arrayvalues);
                            arrayvalues = new object[1] { data };
                            this.m_Gui.BeginInvoke(new ForwarDataToGUIHandler(ForwardDataToGUI), arrayvalues);
                            foreach(System.Collections.ArrayList obj in m_ReceiveBuffer)
                            {
                                if(this.m_Gui.InvokeRequired == true)
                                {
                                    arrayvalues = new object[1] { obj };
                                    this.m_Gui.BeginInvoke(new ForwarDataToGUIHandler(ForwardDataToGUI), arrayvalues);
                                }
                                else
                                {
                                    this.m_Gui.DataReceived(obj);
                                }
                            }
                        }
                        else
                        {
                            ReleaseGUI(true);
                            this.m_Gui.DataReceived(data);
                            foreach(System.Collections.ArrayList obj in m_ReceiveBuffer)
                            {
                                this.m_Gui.DataReceived(obj);
                            }
                        }
                        // Clearing the buffer and the flag lets later payloads go straight to the
                        // form.
                        m_ReceiveBuffer.Clear();
                        this.m_WaitingObjects = false;
                        return result;
                    }
                    else
                    {
                        m_ReceiveBuffer.Add(data);
                        return result;
                    }

                }
                // Data that is not a list, or that arrives when not waiting, is forwarded
                // directly, on the GUI thread when required.
                if(this.m_Gui.InvokeRequired == true)
                {
                    object[] arrayvalues = new object[1] { data };
                    this.m_Gui.BeginInvoke(new ForwarDataToGUIHandler(ForwardDataToGUI), arrayvalues);
                }
                else
                {
                    this.m_Gui.DataReceived(data);
                }
            }
            catch(System.Runtime.Serialization.SerializationException e)
            {
                System.Diagnostics.Trace.WriteLine("Whiteboard: Received antiserialized stuff..." + e.Message);
                result = -1;
            }
            catch(InvalidCastException)
            {
                System.Diagnostics.Trace.WriteLine("Whiteboard made illegal type cast!!! Check eventhandler implementation!");
                result = -1;
            }
            catch(NullReferenceException e)
            {
                System.Diagnostics.Trace.WriteLine("Whiteboard Receive failed -->\n" + e.Message);
                result = -1;
            }
            finally
            {
                // Every failure path above sets -1 and adds this second trace line.
                if(result == -1)
                    System.Diagnostics.Trace.WriteLine("Whiteboard: Serializin was failed. This is propably command string...");
                if(ms != null)
                {
                    ms.Flush();
                    ms.Close();
                }
            }
            return result;
        }

        private delegate void ForwarDataToGUIHandler(object data);
        /// <summary>
        /// Target of the BeginInvoke calls, so the form's DataReceived runs on the GUI thread.
        /// </summary>
        private void ForwardDataToGUI(object data)
        {
            this.m_Gui.DataReceived(data);
        }

        private delegate void ReleaseGUIHandler(bool isLocked);
        private delegate void SetGuiLanguageHandler(string cult);
        private delegate void SetFitScreenHandler(bool fit);
        private delegate void SetAutoPasteHandler(bool AutoPaste);
        private delegate void SetSaveHandler(bool Save);
        private delegate int UpdateGUIBoundsToRegisterHandler();
        /// <summary>
        /// For example, OBJECTSAVAILABLE calls it with false, which sets LockForm to true, and a
        /// decoded graph list calls it with true, which unlocks the form. The current upcomingBytes
        /// is copied each time.
        /// </summary>
        private void ReleaseGUI(bool release)
        {
            this.m_Gui.UpComingBytSize = upcomingBytes;
            this.m_Gui.LockForm = !release;
        }

        public void SendData(System.Collections.ArrayList array)
        {
            SendByteDataObject(array);
        }

        /// <summary>
        /// Serializes the object, compresses the stream's buffer and sends it through SendData, so
        /// m_BlockSend applies. Null sends nothing, and any exception is swallowed, in which case
        /// nothing is sent.
        /// </summary>
        void SendByteDataObject(object data)
        {
            if(data != null)
            {
                MemoryStream ms = new MemoryStream();
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(ms, data);
                    byte[] b = ms.GetBuffer();
                    byte[] compres = lzo.Compress(b);
                    this.SendData(m_CurrentClassRoom, m_CurrentSession, compres);
                }
                catch(Exception)
                {
                }
                finally
                {
                    if(ms != null)
                    {
                        ms.Flush();
                        ms.Close();
                    }
                }

            }
        }

        /// <summary>
        /// Tries the saved placement from the current user hive, then from the local machine hive,
        /// then with no key, moving on only when the previous try returned -1 or threw.
        /// FitsToScreen runs afterwards in every case to pull the window into the visible area.
        /// </summary>
        private void UpdateGUIBoundsFromRegister()
        {
            int result = 0;
            WindowPlacer placer = new WindowPlacer();
            try
            {
                result = placer.LoadSettings(m_Gui.Handle, Microsoft.Win32.Registry.CurrentUser);
            }
            catch(Exception)
            {
                Trace.WriteLine("Whiteboard: UpdateGUIBoundsFromRegister with CurrentUser failed/not found!");
                result = -1;
            }

            if(result == -1)
            {
                try
                {
                    result = placer.LoadSettings(m_Gui.Handle, Microsoft.Win32.Registry.LocalMachine);
                    if(result == -1)
                    {
                        result = placer.LoadSettings(m_Gui.Handle, null);
                    }
                }
                catch(Exception)
                {
                    Trace.WriteLine("Whiteboard: UpdateGUIBoundsFromRegister with LocalMachine failed/not found!");
                    result = -1;
                }
            }

            FitsToScreen();
        }

        private int LoadGUIBoundsFromRegister(Microsoft.Win32.RegistryKey RegKey)
        {
            WindowPlacer placer = new WindowPlacer();
            return placer.LoadSettings(m_Gui.Handle, RegKey);
        }

        /// <summary>
        /// Opens the subkey read-only and returns the named value, or null when either the subkey
        /// or the value is missing. Any exception yields a boxed -1 instead. The finally block
        /// closes both the subkey and the key passed in.
        /// </summary>
        public object ReadSetting(string ValueName, Microsoft.Win32.RegistryKey RegKey)
        {
            object result = null;
            Microsoft.Win32.RegistryKey BranchKey = null;
            try
            {
                if(RegKey != null)
                {
                    BranchKey = RegKey.OpenSubKey(Constants.REG_REGISTRYPATH, false);  // OpenSubKey opens recursive...

                    if(BranchKey != null)
                        result = BranchKey.GetValue(ValueName, null);
                }
            }
            catch(Exception)
            {
                result = -1;
            }
            finally
            {
                if(BranchKey != null)
                    BranchKey.Close();
                if(RegKey != null)
                    RegKey.Close();
            }
            return result;
        }

        /// <summary>
        /// Saves placement only under the current user hive. It returns -1 if WindowPlacer throws,
        /// and the caller in Stop ignores the result.
        /// </summary>
        private int UpdateGUIBoundsToRegister()
        {
            int result = 0;
            WindowPlacer placer = new WindowPlacer();
            try
            {
                result = placer.SaveSettings(m_Gui.Handle, Microsoft.Win32.Registry.CurrentUser);
            }
            catch(Exception)
            {
                Trace.WriteLine("Whiteboard: UpdateGUIBoundsToRegister with current user failed!");
                result = -1;
            }
            placer = null;
            return result;
        }
        private int SaveGUIBoundsToRegister(Microsoft.Win32.RegistryKey RegKey)
        {
            int result = 0;
            Microsoft.Win32.RegistryKey MyWbKey = null;
            bool bExists = false;
            try
            {
                MyWbKey = RegKey.OpenSubKey(Constants.REG_REGISTRYPATH, true);
                if(MyWbKey != null)
                    bExists = true;
                else
                    MyWbKey = RegKey.CreateSubKey(Constants.REG_REGISTRYPATH);

                if(bExists == true || MyWbKey != null)
                {
                    MyWbKey.SetValue("Location", this.m_Gui.Location.X.ToString() + "," + this.m_Gui.Location.Y.ToString());
                    MyWbKey.SetValue("Size", this.m_Gui.Size.Width.ToString() + "," + this.m_Gui.Size.Height.ToString());
                }
                else
                    result = -1;
            }
            catch(Exception)
            {
                result = -1;
            }
            finally
            {
                if(MyWbKey != null)
                    MyWbKey.Close();
                if(RegKey != null)
                    RegKey.Close();
            }
            return result;
        }

        /// <summary>
        /// Builds a combined rectangle from the primary working area, widened by the other screens,
        /// and picks a reference screen. If the form is not fully inside either one, it first moves
        /// and trims the form vertically, then horizontally. The form is shifted inward, and its
        /// height or width is reduced only when shifting alone cannot make it fit.
        /// </summary>
        private bool FitsToScreen()
        {
            System.Drawing.Rectangle workarea = Screen.GetWorkingArea(Screen.PrimaryScreen.Bounds);
            int MinLeft = workarea.Left;
            int MaxRight = workarea.Right;
            int MinTop = workarea.Top;
            int MaxBottom = workarea.Bottom;
            Screen[] screen = Screen.AllScreens;
            Screen PrimaryScreen = Screen.PrimaryScreen;
            if(screen.Length > 1)
            {
                foreach(Screen s in screen)
                {
                    if(s.WorkingArea.Left < MinLeft)
                        MinLeft = s.Bounds.Left;
                    if(s.WorkingArea.Right > MaxRight)
                        MaxRight = s.Bounds.Right;
                    if(s.WorkingArea.Bottom < MaxBottom)
                    {
                        MaxBottom = s.Bounds.Bottom;
                    }
                    else
                        PrimaryScreen = s;
                    if(s.WorkingArea.Top < MinTop)
                        MinTop = s.Bounds.Top;
                }
            }
            System.Drawing.Rectangle WindowRect = new System.Drawing.Rectangle(MinLeft, MinTop, MaxRight - MinLeft, MaxBottom - MinTop);
            bool FormOverPrimary = false;
            // The form counts as over the reference screen only if it overlaps that screen and its
            // centre point lies inside it; in that case that screen's working-area bottom is the
            // lower limit.
            if(PrimaryScreen.Bounds.IntersectsWith(this.m_Gui.Bounds))        //félig vagy egészben rajta van, a screenen a form
            {
                System.Drawing.Point centerpoint = new System.Drawing.Point(this.m_Gui.Left + this.m_Gui.Width / 2, this.m_Gui.Top + this.m_Gui.Height / 2);
                FormOverPrimary = PrimaryScreen.Bounds.Contains(centerpoint);
            }
            bool result = WindowRect.Contains(this.m_Gui.Bounds) || PrimaryScreen.Bounds.Contains(this.m_Gui.Bounds);
            int diff;
            if(result == false)
            {
                // A form above the top edge is pushed down to MinTop, and then trimmed if its
                // bottom now passes the applicable lower limit.
                if(this.m_Gui.Top < MinTop)
                {
                    diff = MinTop - this.m_Gui.Top;
                    this.m_Gui.Top = this.m_Gui.Top + diff;
                    if(FormOverPrimary)
                    {
                        if(this.m_Gui.Bottom > PrimaryScreen.WorkingArea.Bottom)
                        {
                            diff = this.m_Gui.Bottom - PrimaryScreen.WorkingArea.Bottom;
                            this.m_Gui.Height = this.m_Gui.Height - diff;
                        }
                    }
                    else if(this.m_Gui.Bottom > MaxBottom)
                    {
                        diff = this.m_Gui.Bottom - MaxBottom;
                        this.m_Gui.Height = this.m_Gui.Height - diff;
                    }
                }
                if(FormOverPrimary)
                {
                    if(this.m_Gui.Bottom > PrimaryScreen.WorkingArea.Bottom)
                    {
                        diff = this.m_Gui.Bottom - PrimaryScreen.WorkingArea.Bottom;
                        this.m_Gui.Top = this.m_Gui.Top - diff;
                        if(this.m_Gui.Top < MinTop)
                        {
                            diff = MinTop - this.m_Gui.Top;
                            this.m_Gui.Top = this.m_Gui.Top + diff;
                            this.m_Gui.Height = this.m_Gui.Height - diff;
                        }
                    }
                }
                else if(this.m_Gui.Bottom > MaxBottom)
                {
                    diff = this.m_Gui.Bottom - MaxBottom;
                    this.m_Gui.Top = this.m_Gui.Top - diff;
                    if(this.m_Gui.Top < MinTop)
                    {
                        diff = MinTop - this.m_Gui.Top;
                        this.m_Gui.Top = this.m_Gui.Top + diff;
                        this.m_Gui.Height = this.m_Gui.Height - diff;
                    }
                }

                // For example, with MinLeft 0, MaxRight 1920 and a form with Left -100 and Width
                // 2200, the form moves to Left 0 (Right 2200) and its width then shrinks by 280 to
                // 1920.
                if(this.m_Gui.Left < MinLeft)
                {
                    diff = MinLeft - this.m_Gui.Left;
                    this.m_Gui.Left = this.m_Gui.Left + diff;
                    if(this.m_Gui.Right > MaxRight)
                    {
                        diff = this.m_Gui.Right - MaxRight;
                        this.m_Gui.Width = this.m_Gui.Width - diff;
                    }
                }
                if(this.m_Gui.Right > MaxRight)
                {
                    diff = this.m_Gui.Right - MaxRight;
                    this.m_Gui.Left = this.m_Gui.Left - diff;
                    if(this.m_Gui.Left < MinLeft)
                    {
                        diff = MinLeft - this.m_Gui.Left;
                        this.m_Gui.Left = this.m_Gui.Left + diff;
                        this.m_Gui.Width = this.m_Gui.Width - diff;
                    }
                }
            }
            Trace.WriteLine("Trying to resize GUI!");
            this.m_Gui.Update();
            return result;
        }
        private bool SplitDataSend(byte[] compressedData)
        {
            string startMsg = "_|_CLIENTSEND_START=";
            bool sendStatus = true;
            bool quitLoop = false;
            int maxSize = 1024000;
            int dataLenght = compressedData.Length;
            int numChunks = dataLenght / maxSize;
            int cntChunks = 0;
            int startP = 0;
            if(dataLenght < maxSize)
                numChunks = 1;

            startMsg += dataLenght.ToString();
            this.SendData(m_CurrentClassRoom, m_CurrentSession, startMsg);
            while(!quitLoop)
            {
                int bSize = maxSize;
                if(cntChunks == numChunks - 1)
                {
                    bSize = dataLenght - maxSize * cntChunks;
                    quitLoop = true;
                }
                if(bSize < numChunks)
                    quitLoop = true;
                byte[] newByteArray = new byte[bSize + Utility.GetHeaderLength(Constants.CLDAT)];
                try
                {
                    Array.Copy(Constants.CLDAT, 0, newByteArray, 0, Constants.CLDAT.Length);
                    Array.Copy(Constants.WBDELIM, 0, newByteArray, Constants.CLDAT.Length, Constants.WBDELIM.Length);
                    Array.Copy(compressedData, startP, newByteArray, Utility.GetHeaderLength(Constants.CLDAT), newByteArray.Length - Utility.GetHeaderLength(Constants.CLDAT));
                }
                catch(ArgumentException)
                {
                    Trace.WriteLine("Whiteboard: Splitting failed!");
                    sendStatus = false;
                }

                startP += bSize;
                this.SendData(m_CurrentClassRoom, m_CurrentSession, newByteArray);

                cntChunks++;
            }
            return sendStatus;
        }


        /// <summary>
        /// The form asks for the stored culture and gets it back on its own thread. This is how a
        /// culture set before the form existed reaches it.
        /// </summary>
        private void m_Gui_ClientSendCurrentCulture()
        {
            if(this.m_Gui != null)
            {
                if(this.m_Gui.InvokeRequired)
                {
                    object[] arrayvalues = new object[1] { this.m_CurrentCulture };
                    this.m_Gui.BeginInvoke(new SetGuiLanguageHandler(SetGuiLanguage), arrayvalues);
                }
                else
                    SetGuiLanguage(this.m_CurrentCulture);
            }
        }

        /// <summary>
        /// Reapplies the stored fit-to-screen value when the form requests it.
        /// </summary>
        private void m_Gui_ClientSendFitScreen()
        {
            if(this.m_Gui != null)
            {
                if(this.m_Gui.InvokeRequired)
                {
                    object[] arrayvalues = new object[1] { this.m_FitScreen };
                    this.m_Gui.BeginInvoke(new SetFitScreenHandler(SetFitScreen), arrayvalues);
                }
                else
                    SetFitScreen(this.m_FitScreen);
            }
        }

        /// <summary>
        /// Reapplies the stored auto-paste value when the form requests it.
        /// </summary>
        private void m_Gui_ClientSendAutoPaste()
        {
            if(this.m_Gui != null)
            {
                if(this.m_Gui.InvokeRequired == true)
                {
                    object[] arrayvalues = new object[1] { this.m_AutoPaste };
                    this.m_Gui.BeginInvoke(new SetAutoPasteHandler(SetAutoPaste), arrayvalues);
                }
                else
                    SetAutoPaste(this.m_AutoPaste);
            }
        }
        private void m_Gui_ClientSendCloseEvent()
        {
            // A close request from the form goes through the same guarded shutdown as an external
            // Stop.
            this.Stop();
        }

        /// <summary>
        /// Only drops the thread reference. The window, the owner notification and the merger are
        /// handled by Stop, not here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.guiWorker = null;
            }
            catch(Exception)
            {
            }
        }




        /// <summary>
        /// Keys for SetProperty and GetProperty, with explicit numbers. SetProperty acts on every
        /// key except Classroom and Session, and GetProperty answers only User and Language.
        /// </summary>
        public enum Property
        {
            User = 0,
            Classroom = 1,
            Session = 2,
            Language = 3,
            BlockSend = 4,
            EnableGUI = 5,
            FitImageToScreen = 6,
            AutoPaste = 7,
            Save = 8
        }
    }
}

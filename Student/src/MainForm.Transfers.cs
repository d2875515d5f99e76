/*
 * Handles the student form's server connection, its embedded content browser and its file
 * transfers. A legacy product id is mapped to a product code. A content browser panel is shown in
 * place of the player; a file it downloads is handed back to the player. Connect and disconnect
 * switch the menus, and disconnect returns the form to the lite UI for the starting product.
 * Transfer start events add each transfer to FileTransfersActive, attach update and end handlers
 * and show the wait popup. End events remove the transfer, close any save stream, hide the popup
 * and run the follow-up for the current file utility user.
 */
namespace StudentApplication
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Security;
    using System.Threading;
    using System.Windows.Forms;
    using ButtonControl;
    using SYNEVEL.FileUtility;
    using SYNEVELCommon;
    using global::ButtonToggleControl;
    using GUICommon;
    using PlayerControl;
    using STM;
    using STM.Events;
    using StudentApplication.Class;

    public partial class MainForm : Forms.LockNotificationForm, Subtitle.PlayerInterface
    {
        #region GetProductCode
        /// <summary>
        /// For VOICENET, ProductId enums is 97.
        /// </summary>
        private string GetProductCode(GUICommon.Enums.ProductID oldProductId)
        {
            // Study50 and VersionSTUDY map to the same code. Any id not listed returns an empty
            // string, so callers must accept "" as a result.
            switch (oldProductId)
            {
                case GUICommon.Enums.ProductID.Study1200:
                    return ProductCodes.STUDY_1200;
                case GUICommon.Enums.ProductID.Study700:
                    return ProductCodes.STUDY_700;
                case GUICommon.Enums.ProductID.Study50:
                case GUICommon.Enums.ProductID.VersionSTUDY:
                    return ProductCodes.STUDY_500;
                case GUICommon.Enums.ProductID.Primary50:
                    return ProductCodes.STUDY_PRIMARY;
                case GUICommon.Enums.ProductID.VoiceNetStudy:
                    return ProductCodes.SINCLAIR_VOICENET;
                default:
                    return "";
            }
        }
        #endregion GetProductCode

        #region licenses
        private void licLockLicense(int sofwareID)
        {
        }

        private void licUnlockLicense(int sofwareID)
        {
        }
        #endregion

        #region connectionManagement

        #region eventhandlers

        /// <summary>
        /// The delete itself is done by the player control through a command; this handler touches
        /// no files.
        /// </summary>
        private void buttonTrashFile_Click(object sender, EventArgs e)
        {
            playerUI.SetCommand(PlayerControl.CommandType.DeleteFile);
        }

        #endregion eventhandlers

        #region methods
        /// <summary>
        /// Lets the parameterless browser methods below re-run themselves on the form's UI thread
        /// through Invoke.
        /// </summary>
        private delegate void FunctionNoParametersCallback();
        private void ContentBrowserCreate()
        {
            // Invoke blocks the calling thread until the UI thread has run this method again, so
            // the panel and browser controls are always created on the thread that owns the form.
            if (this.InvokeRequired)
            {
                this.Invoke(new FunctionNoParametersCallback(ContentBrowserCreate));
                return;
            }

            // The browser is built only when none exists; a later call only swaps visibility. The
            // panel can outlive the browser, because ContentBrowserDestroy keeps it, so lAdd
            // records whether the panel is new and still has to be added to the form.
            if (this.mPrimaryBrowser == null)
            {
                bool lAdd = false;
                if (this.mPrimaryBrowserPanel == null)
                {
                    lAdd = true;
                    // The panel copies the player's location and size, so it covers the player
                    // area exactly once the player is hidden at the end of this method.
                    this.mPrimaryBrowserPanel = new Panel
                    {
                        Location = playerUI.Location,
                        Size = playerUI.Size,
                        Visible = true,
                        BackgroundImage = new Bitmap(GetBrandData(Brand.BrandPropertyType.BackgroundImage))
                    };
                }

                string contentHtml = GetObfuscatedResourceString("Documents.PrimaryContentTemplate.html");
                string css = GetObfuscatedResourceString("Documents.studystyle.css");
                Point pos = new Point(2, 6);
                // The browser sits 2 px from the left and 6 px from the top; its width loses 4 (2
                // per side) and its height 26. Example: a 600x400 panel gives a 596x374 browser at
                // (2,6).
                Size size = new Size(this.mPrimaryBrowserPanel.Size.Width - 4, this.mPrimaryBrowserPanel.Size.Height - 26);

                this.mPrimaryBrowser = new PrimaryContentBrowser(contentHtml, css, pos, size, uiData.Postfix);
                // These three subscriptions route download start, progress and completion back to
                // this form, which drives the progress window and opens the finished file in the
                // player.
                this.mPrimaryBrowser.eFileDownloadComplete += new PrimaryContentBrowser.delegateFileDownloadComplete(this.mPrimaryBrowser_eFileDownloadComplete);
                this.mPrimaryBrowser.eFileDownloadStarted += new PrimaryContentBrowser.delegateFileDownloadStarted(this.mPrimaryBrowser_eFileDownloadStarted);
                this.mPrimaryBrowser.eFileDownloadProgress += new PrimaryContentBrowser.delegateFileDownloadProgress(this.mPrimaryBrowser_eFileDownloadProgress);
                this.mPrimaryBrowser.SetRootLocation = uiData.ContentLocation;

                this.mPrimaryBrowserPanel.Controls.Add(this.mPrimaryBrowser.Browser);
                this.mPrimaryBrowser.Browser.Visible = true;

                if (lAdd)
                {
                    this.Controls.Add(this.mPrimaryBrowserPanel);
                }
            }

            // Runs on both the create and the reuse path, so the panel and the player always swap:
            // the panel is shown and the player is hidden.
            this.mPrimaryBrowserPanel.Visible = true;
            this.playerUI.Visible = false;
        }
        private void ContentBrowserDestroy()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new FunctionNoParametersCallback(ContentBrowserDestroy));
                return;
            }

            // The browser is disposed and its control is taken off the panel, but the panel stays
            // on the form, hidden, so ContentBrowserCreate can reuse it without adding it again.
            if (this.mPrimaryBrowser != null)
            {
                this.mPrimaryBrowser.Dispose();
                this.mPrimaryBrowserPanel.Controls.Remove(this.mPrimaryBrowser.Browser);
            }
            this.mPrimaryBrowser = null;

            // Gives the player area back, which ContentBrowserCreate had hidden.
            if (this.playerUI != null)
            {
                this.playerUI.Visible = true;
            }
            if (this.mPrimaryBrowserPanel != null)
            {
                this.mPrimaryBrowserPanel.Visible = false;
            }

        }

        private void PrimaryContentBrowserHide()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new FunctionNoParametersCallback(PrimaryContentBrowserHide));
                return;
            }

            // Moves the tab selection back to the player tab, but only when it is not already
            // selected, before the browser is torn down.
            if (this.playerTabPlayer != null && !this.playerTabPlayer.Checked)
            {
                this.playerTabPlayer.Checked = true;
            }

            ContentBrowserDestroy();
        }

        private void PrimaryContentBrowserShow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new FunctionNoParametersCallback(PrimaryContentBrowserShow));
                return;
            }

            // An existing browser is torn down first, so each show builds a new browser from the
            // HTML template and stylesheet.
            if (this.mPrimaryBrowser != null)
            {
                ContentBrowserDestroy();
            }

            // The content tab is selected only when it is not already checked.
            if (!this.playerTabContent.Checked)
            {
                this.playerTabContent.Checked = true;
            }

            ContentBrowserCreate();
        }

        void mPrimaryBrowser_eFileDownloadProgress(int aCurrent)
        {
            if (this.InvokeRequired)
            {
                // Progress events from the browser's thread are marshalled with a blocking Invoke,
                // carrying the byte count as the single argument.
                this.Invoke(new PrimaryContentBrowser.delegateFileDownloadProgress(this.mPrimaryBrowser_eFileDownloadProgress), new object[] { aCurrent });
                return;
            }

            // Progress that arrives when no progress window exists, or after it has been closed,
            // is dropped.
            if (frmProgressForm == null || frmProgressForm.IsDisposed)
            {
                return;
            }

            frmProgressForm.Value = aCurrent;
        }

        void mPrimaryBrowser_eFileDownloadStarted(string aFile, int aSize)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new PrimaryContentBrowser.delegateFileDownloadStarted(this.mPrimaryBrowser_eFileDownloadStarted), new object[] { aFile, aSize });
                return;
            }

            // A new progress window is made for each download. Its range runs from 0 to the size
            // the browser reports, and progress events later set its Value inside that range.
            frmProgressForm = new Forms.frmContentDownloadProgress();
            frmProgressForm.Max = aSize;
            frmProgressForm.Min = 0;
            frmProgressForm.Filename = aFile;
            frmProgressForm.Show();

            // The window is placed after Show, 125 px right of and 150 px below the main form's
            // top-left corner.
            frmProgressForm.Location = new Point(this.Location.X + 125, this.Location.Y + 150);
        }

        void mPrimaryBrowser_eFileDownloadComplete(string aFile)
        {
            if (this.InvokeRequired)
            {
                // Unlike the other browser handlers, completion is posted with BeginInvoke, so the
                // browser's thread does not wait for the file to open.
                this.BeginInvoke(new PrimaryContentBrowser.delegateFileDownloadComplete(this.mPrimaryBrowser_eFileDownloadComplete), new object[] { aFile });
                return;
            }

            // The progress window is closed and set to null first, so any late progress event hits
            // the null check in the progress handler.
            if (frmProgressForm != null)
            {
                frmProgressForm.Close();
                frmProgressForm.Dispose();
                frmProgressForm = null;
            }

            // If the downloaded file does not exist, the browser is left open and nothing is
            // loaded.
            if (!System.IO.File.Exists(aFile))
            {
                return;
            }
            // On success the browser is closed and the player leaves Primary50 document mode.
            // sM.FileChanged is cleared before action_SetPlayerFile loads the downloaded file.
            PrimaryContentBrowserHide();
            playerUI.SetCommand(PlayerControl.CommandType.Primary50DocumentMode, false);
            sM.FileChanged = false;
            action_SetPlayerFile(aFile);
        }

        #endregion methods

        #region Connectivity

        private void menuConnectTo_Click(object sender, EventArgs e)
        {
            // In lite mode the server is asked for in a small window and connected at once on this
            // thread. Otherwise the menu item is disabled and the full server query window handles
            // the choice.
            if (uiData.LiteConnectionModeEnabled)
            {
                string server = "";
                if (liteConnectionQueryWindowShow(ref server))
                {
                    Connect(server);
                    saTextChange(saTextType.ActivityName, "Connecting...");
                }
            }
            else
            {
                menuConnectTo.Enabled = false;
                queryWindowShow(Forms.QueryWindowType.ServerConnect);
            }
        }

        private void ReConnect(string server)
        {
            // The old connection is closed before the new one starts. The thread only calls
            // Connect, which posts itself back to the UI thread, so the actual connect runs there.
            Disconnect();
            Thread connectThread = new Thread(new ParameterizedThreadStart(Connect));
            saTextChange(saTextType.ActivityName, "Connecting...");
            connectThread.Start(server);
        }

        /// <summary>
        /// The parameter is an object so the method fits ParameterizedThreadStart and
        /// FunctionCallback. It must hold a string, or the casts below throw.
        /// </summary>
        public void Connect(object server)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(Connect), new object[] { server });
                return;
            }

            // The menus are flipped before connecting, and the server is stored with writeServer
            // before openConnectivity uses it.
            menuConnectTo.Enabled = false;
            menuDisconnect.Enabled = true;
            writeServer((string)server);
            openConnectivity((string)server, null, null);
            saTextChange(saTextType.ActivityName, "Connecting...");
        }

        private void menuDisconnect_Click(object sender, EventArgs e)
        {
            // Nothing happens unless the user answers Yes. In lite mode the status text is then
            // reset to the lite status.
            if (MessageBox.Show(rm.GetString("doYouWantToDisconnect"), Brand.Brand.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Disconnect();
                if (uiData.LiteConnectionModeEnabled)
                {
                    saTextChange(saTextType.ActivityName, GetLiteTypeStatusText());
                }
            }
        }

        private void Disconnect()
        {
            // The parameterless form always updates the GUI.
            Disconnect(true);
        }

        /// <summary>
        /// oUpdateGUI must be a boxed bool; the object type lets it be posted through
        /// FunctionCallback with BeginInvoke.
        /// </summary>
        private void Disconnect(object oUpdateGUI)
        {
            Logger.LoggerClient.Log.LogWarning("Student_main", "Disconnect() called");

            // This check runs before the thread check, so with no API object nothing is marshalled
            // and nothing changes.
            if (cApi == null)
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FunctionCallback(Disconnect), new object[] { oUpdateGUI });
                return;
            }

            bool updateGui = (bool)oUpdateGUI;

            // A license taken for a classroom change is released before the connection is turned
            // off.
            if (classroomChange_LicenseRequired)
            {
                licReleaseLicense();
            }

            cApi.Connect(ConnectivityApi.ConnectType.Off);
            cApi.Connect(ConnectivityApi.ConnectType.Off);

            // With a GUI update the form returns to the lite UI, and the Connect and Disconnect
            // menu items swap their enabled states.
            if (updateGui)
            {
                switchToLiteUI();
                saTextChange(saTextType.ActivityName, GetLiteTypeStatusText());
                menuDisconnect.Enabled = false;
                menuConnectTo.Enabled = true;
            }
        }

        private void switchToLiteUI()
        {
            // Uses the product identity recorded at start-up, cast to the product id enum.
            switchToLiteUI((GUICommon.Enums.ProductID)initialProgramIdentity);
        }

        private void switchToLiteUI(GUICommon.Enums.ProductID prodID)
        {
            // VoiceNetStudy maps to the VoiceNetLite module; every other product maps to
            // StudyLite.
            if (prodID == GUICommon.Enums.ProductID.VoiceNetStudy)
            {
                uiData.ModuleType = GUICommon.Enums.ModuleTypes.VoiceNetLite;
            }
            else
            {
                uiData.ModuleType = GUICommon.Enums.ModuleTypes.StudyLite;
            }

            // The call, message and chat buttons are hidden in the lite UI.
            ButtonAreaControl1.SetCommand(ControlAreaCommand.HideCallButton);
            ButtonAreaControl1.SetCommand(ControlAreaCommand.HideMessageButton);
            ButtonAreaControl1.SetCommand(ControlAreaCommand.HideChatButton);

            menuChangeServer.Visible = false;
            // The connect and disconnect menu items are shown only when uiData allows connecting
            // and disconnecting.
            menuConnectTo.Visible = uiData.ConnectDisconnectAllowed;
            menuDisconnect.Visible = uiData.ConnectDisconnectAllowed;

            // The player switches from the session file list to the local file list before it is
            // opened.
            playerUI.SetCommand(PlayerControl.CommandType.SessionFilesHide);
            playerUI.SetCommand(PlayerControl.CommandType.LocalFilesShow);
            menuItem10.Visible = false;
            openPlayer(true);

            // The product id is stored first, then the about-dialog program name and the notify
            // icon text are refreshed.
            uiData.ProductID = prodID;
            updateProductNameIn(PNProperty.AboutDialogProgramNameText);
            updateProductNameIn(PNProperty.NotifyIconText);

            if (aboutWindowControl != null)
            {
                aboutWindowControl.SetPropertyText(AboutWindowControlType.LicenseText, aboutLicenseText);
            }

            saTextChange(saTextType.ActivityName, GetLiteTypeStatusText());
            // The audio graph is enabled only when the current module has that feature.
            playerUI.GraphEnabled = InThisModule(moduleFeatureTypes.audioGraph);

            // For a tutor player the tutor files path is read and checked when a data reader
            // exists. The culture and translation texts are then reloaded, and the trash button is
            // shown.
            if (IsTutorPlayer())
            {
                if (myDataReader != null)
                {
                    m_sTutorFilesPath = Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.TutorFilesPath, null));
                    testSessionFolderParameterOk(m_sTutorFilesPath);
                    playerUI.SetText(PlayerControl.ControlType.TutorFilesText, rm.GetString("tutorFilesText"));
                }

                readCulture();
                exportCulture();
                loadTranslationTexts();
                buttonTrashFile.Visible = true;
            }
        }

        private bool isStmFilePath(string pathname)
        {
            // A path is an STM path when it starts with "Share_" or with the STM share prefix. The
            // pathname must not be null here, because StartsWith would throw.
            return pathname.StartsWith("Share_") || pathname.StartsWith(STM.Names.File._SharePrefix);
        }

        private bool isUncFilePath(string pathname)
        {
            // A null path returns false. Any path that starts with two backslashes counts as a UNC
            // path.
            return pathname != null && pathname.StartsWith(@"\\");
        }

        private void createStmFileShare(string shareName, DestinationItem destination)
        {
            // A null share name is logged and ignored: no folder is made and nothing is shared.
            if (shareName == null)
            {
                Logger.LoggerClient.Log.LogWarning("Student_main", "Student: createStmFileShare received NULL");
                return;
            }

            string folder = null;
            // The parts are joined by plain concatenation, so m_FileTransferFolder must end with a
            // separator. Example: "C:\T\" + "Share_A" + postfix gives "C:\T\Share_A" followed by
            // the postfix.
            folder = m_FileTransferFolder + shareName + uiData.Postfix;
            try
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
            catch (Exception oFolderCreateException)
            {
                // A folder that cannot be created is logged and the exception is rethrown, so the
                // share calls below are skipped and the caller sees the failure.
                Logger.LoggerClient.Log.LogError("Student_main", "Creation of STM file share fails: " + folder);
                Logger.LoggerClient.Log.LogError("Student_main", oFolderCreateException.Message.ToString());
                throw oFolderCreateException;
            }

            // Session and any unlisted destination both share the folder to the session.
            switch (destination)
            {
                case DestinationItem.Classroom:
                    cApi.ShareToClassroom(folder, shareName);
                    break;
                case DestinationItem.MySelf:
                    cApi.ShareToMyself(folder, shareName);
                    break;
                case DestinationItem.Session:
                default:
                    cApi.ShareToSession(folder, shareName);
                    break;
            }
        }

        #endregion connectivity

        #endregion connectionManagement

        #region File transfer
        /// <summary>
        /// Start file receive init
        /// </summary>
        private void cApi_ConnectivityEventFileStartReceive(FileStartEventArgs e)
        {
            // Locking on the form keeps this handler, the receive update handler and the receive
            // end handler from running at the same time. This handler is not marshalled to the UI
            // thread.
            lock (this)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: FileStartReceive " + e.TransferArgs.Transfer.Filename);

                // Only the first start event for a transfer adds it to the list and opens a save
                // file; a repeated start goes straight to handler registration.
                if (FileTransfersActive.Contains(e.TransferArgs.Transfer) == false)
                {
                    FileTransfersActive.Add(e.TransferArgs.Transfer);

                    // A save stream is opened only for transfers tagged GetFromShare.
                    if (e.TransferArgs.Transfer.Tag.Equals(FileTransferType.GetFromShare.ToString()))
                    {
                        try
                        {
                            // Received files go into the MyTransfers folder under the transfer
                            // folder, with the postfix appended. The folder is created when it is
                            // missing.
                            string tf = m_FileTransferFolder + TRANSFER_MYTRANSFERS + uiData.Postfix;
                            if (!Directory.Exists(tf))
                            {
                                Directory.CreateDirectory(tf);
                            }
                            // The folder path is normalised and given exactly one trailing
                            // separator (the one GetFullPath gives) so that the prefix test below
                            // cannot match a sibling folder whose name merely starts with the same
                            // text, for example "MyTransfers2" against "MyTransfers".
                            string tfFull = System.IO.Path.GetFullPath(tf).TrimEnd('\\', System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                            // The folder and the sender's file name are normalised together, so
                            // ".." segments are resolved before the containment check below.
                            string target = System.IO.Path.GetFullPath(tf + @"\" + e.TransferArgs.Transfer.Filename);
                            if (!target.StartsWith(tfFull, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new System.IO.IOException("Received file name points outside the transfer folder: " + e.TransferArgs.Transfer.Filename);
                            }
                            // The stream is handed to the transfer through SaveTo.
                            // Transfer_eventTransferEnded closes and disposes it and sets SaveTo
                            // back to null.
                            FileStream fs = System.IO.File.Open(target,
                                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                            e.TransferArgs.Transfer.SaveTo = fs;
                        }
                        catch (Exception oFileCreateException)
                        {
                            // A failure is only logged; the transfer still continues, with no
                            // SaveTo set.
                            Logger.LoggerClient.Log.LogError("Student_main", "Cannot create save file for received file " + e.TransferArgs.Transfer.Filename);
                            Logger.LoggerClient.Log.LogError("Student_main", oFileCreateException.Message);
                        }
                    }
                }

                e.TransferArgs.Transfer.eventTransferUpdated += Transfer_eventTransferUpdated;
                e.TransferArgs.Transfer.eventTransferEnded += Transfer_eventTransferEnded;

                // The wait popup is shown, and only after the stream and both handlers are in
                // place is the transfer allowed to proceed.
                showWaitPopup(waitPopupType.Transfer);

                e.TransferArgs.Transfer.Continue();
            }
        }

        /// <summary>
        /// Start file send init
        /// </summary>
        private void cApi_ConnectivityEventFileStartSend(FileStartEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Send starts are posted to the UI thread with BeginInvoke, rather than taking the
                // lock as the receive path does.
                this.BeginInvoke(new StmFileTransferCallback(cApi_ConnectivityEventFileStartSend), new object[] { e });
                return;
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", "Student: FileStartSend " + e.TransferArgs.Transfer.Filename);

            if (FileTransfersActive.Contains(e.TransferArgs.Transfer) == false)
            {
                FileTransfersActive.Add(e.TransferArgs.Transfer);
            }

            // Send transfers use their own handler pair. Its end handler routes the follow-up by
            // currentFileUtilUser.
            e.TransferArgs.Transfer.eventTransferUpdated += TransferSend_eventTransferUpdated;
            e.TransferArgs.Transfer.eventTransferEnded += TransferSend_eventTransferEnded;
            showWaitPopup(waitPopupType.Transfer);
        }

        /// <summary>
        /// file list event hander
        /// </summary>
        private void cApi_ConnectivityEventsFileListReceived(STM.Events.FileListReceivedEventArgs e)
        {
            Logger.LoggerClient.Log.LogInformation("Student_main", "Student: FileListReceived");

            // The player list is rebuilt between ListStart and ListEnd, with one item per file
            // name. A null file list still sends both commands, so the list ends up empty.
            playerUI.SetCommand(PlayerControl.CommandType.ListStart);

            if (e.Files != null)
            {
                foreach (FileInfo fi in e.Files)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   " + fi.Name);
                    playerUI.SetProperty(PlayerControl.PropertyType.Item, fi.Name);
                }
            }
            else
            {
                Logger.LoggerClient.Log.LogWarning("Student_main", "Student: e.Files is NULL");
            }

            playerUI.SetCommand(PlayerControl.CommandType.ListEnd);
        }

        private void cApi_ConnectivityEventsFileFolderUpdated(STM.Events.FolderUpdatedEventArgs e)
        {
            // The paths are compared case-sensitively, with trailing backslashes ignored. Example:
            // "X:\Session\" matches "X:\Session". Only a change to the current session folder asks
            // for a new listing.
            if (e.Path != null && uiData.SessionFolder != null
                && e.Path.TrimEnd('\\').Equals(uiData.SessionFolder.TrimEnd('\\')))
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: FileFolderUpdated --> listing files current session ");
                cApi.ListShareFiles(uiData.SessionFolder);
            }
        }

        /// <summary>
        /// File share list event hander
        /// </summary>
        private void cApi_ConnectivityEventsFileShareListReceived(STM.Events.ShareListReceivedEventArgs e)
        {
            // The share list is only logged here.
            Logger.LoggerClient.Log.LogInformation("Student_main", "Student: FileShareListReceived");
        }

        /// <summary>
        /// transfer update event hander (for file save receive)
        /// </summary>
        private void Transfer_eventTransferUpdated(TransferUpdatedEventArgs a_Args)
        {
            // Shares the form lock with the receive start and end handlers.
            lock (this)
            {
                if (a_Args == null)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferUpdated, a_Args == NULL");
                    return;
                }

                if (a_Args.Transfer == null)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferUpdated, a_Args.Transfer == NULL");
                    return;
                }

                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferUpdated " + a_Args.Transfer.Filename);

                FileTransferStatus status = a_Args.Transfer.Status;

                float fDone;

                switch (status)
                {
                    case FileTransferStatus.Receiving:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   receiving " + a_Args.Transfer.ProcessedBytes.ToString());
                        // The percentage is ProcessedBytes / Length × 100 in float. Example: 512
                        // of 2048 bytes gives 25, shown as " 25%" by the F0 format. A zero Length
                        // gives NaN or Infinity, not an exception.
                        fDone = ((float)100) * ((float)a_Args.Transfer.ProcessedBytes / (float)a_Args.Transfer.Length);
                        frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepReceiving") + string.Format(" {0:F0}%", fDone));
                        break;
                    case FileTransferStatus.Repairing:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   repairing " + a_Args.Transfer.ProcessedBytes.ToString());
                        float fProcent = ((float)100) * ((float)a_Args.Transfer.ProcessedBytes / (float)a_Args.Transfer.Length);
                        frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepRepairing") + string.Format(" {0:F0}%", fProcent));
                        break;
                    // Aborted and Done are only logged here; cleanup happens in
                    // Transfer_eventTransferEnded.
                    case FileTransferStatus.Aborted:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   transfer aborted " + a_Args.Transfer.Filename);
                        break;
                    case FileTransferStatus.Done:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   transfer completed " + a_Args.Transfer.Filename);
                        break;
                    case FileTransferStatus.Sending:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   sending " + a_Args.Transfer.ProcessedBytes.ToString());
                        break;
                    default:
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   " + a_Args.Transfer.Status.ToString() + " " + a_Args.Transfer.Filename);
                        break;
                }
            }
        }
        /// <summary>
        /// transfer end event hander (for file save receive)
        /// </summary>
        private void Transfer_eventTransferEnded(TransferEndedEventArgs a_Args)
        {
            // Shares the form lock, so the list and the save stream are not changed while a
            // receive is starting or updating.
            lock (this)
            {
                if (a_Args == null)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferEnded, a_Args == NULL");
                    return;
                }

                if (a_Args.Transfer == null)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferEnded, a_Args.Transfer == NULL");
                    return;
                }

                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: eventTransferEnded on file \"" + a_Args.Transfer.FullFilename + "\"");
                string fullfilename = a_Args.Transfer.FullFilename;

                try
                {
                    try
                    {
                        // If the transfer has no full name, the same transfer is looked up in
                        // FileTransfersActive. When it is not there, IndexOf returns -1, the
                        // indexer throws, and the empty catch swallows it.
                        if (fullfilename == null)
                        {
                            fullfilename = ((IFileTransfer)FileTransfersActive[FileTransfersActive.IndexOf(a_Args.Transfer)]).FullFilename;
                        }
                    }
                    catch (Exception) { }

                    // The last fallback is the bare transfer file name.
                    if (fullfilename == null)
                    {
                        fullfilename = a_Args.Transfer.Filename;
                    }

                    FileInfo oFileInfo = new FileInfo(fullfilename);

                    // A pending handout request property for this file name is removed when it
                    // exists. Any exception here, including a bad path in FileInfo, is logged so
                    // the cleanup below still runs.
                    if (cApi.GetMyStmProperty("Workstation/Reguested_HandoutFiles/" + oFileInfo.Name.ToString()) != null)
                    {
                        cApi.RemoveMyStmProperty("Workstation/Reguested_HandoutFiles/" + oFileInfo.Name.ToString());
                    }
                }
                catch (Exception oException)
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student Transfer_eventTransferEnded exception when reading FileInfo: " + oException.ToString());
                }


                // Only transfers this form tracks are cleaned up: each is removed from the list
                // and its save stream is closed. The wait popup goes away once the last active
                // transfer has ended.
                if (FileTransfersActive.Count > 0 && FileTransfersActive.Contains(a_Args.Transfer))
                {
                    FileTransfersActive.Remove(a_Args.Transfer);

                    if (a_Args.Transfer.SaveTo != null)
                    {
                        a_Args.Transfer.SaveTo.Close();
                        a_Args.Transfer.SaveTo.Dispose();
                        a_Args.Transfer.SaveTo = null;
                    }

                    if (FileTransfersActive.Count == 0)
                    {
                        removeWaitPopup();
                    }

                    // Only a Done GetFromShare transfer is opened. Supported files open through
                    // the player's session file list; any other file type goes to
                    // notSupportedFileType.
                    if (a_Args.Transfer.Status == FileTransferStatus.Done)
                    {
                        if (a_Args.Transfer.Tag.Equals(FileTransferType.GetFromShare.ToString()))
                        {
                            if (fileSupport.IsSupported(fullfilename))
                            {
                                playerFileChange(FileChangeActionType.SessionFilesOpen);
                            }
                            else
                            {
                                // unknown file type is to be passed over to OS
                                Logger.LoggerClient.Log.LogInformation("Student_main", "!! File not Not supported by Player, passing to OS: " + fullfilename);
                                notSupportedFileType(fullfilename,true);
                            }
                        }
                    }
                    else
                    {
                        Logger.LoggerClient.Log.LogInformation("Student_main", "Student: transfer NOT complete, file NOT launched");
                    }
                }
                else if (FileTransfersActive.Count == 0)
                {
                    // An untracked transfer ending while no transfers are active still clears a
                    // leftover wait popup.
                    removeWaitPopup();
                }
            }
        }

        /// <summary>
        /// transfer update event hander (for file send)
        /// </summary>
        private void TransferSend_eventTransferUpdated(TransferUpdatedEventArgs a_Args)
        {
            // Unlike the receive handlers, this one takes no lock and touches frmWaitPopup
            // directly.
            if (a_Args == null)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferUpdated, a_Args == NULL");
                return;
            }

            if (a_Args.Transfer == null)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferUpdated, a_Args.Transfer == NULL");
                return;
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferUpdated " + a_Args.Transfer.Filename);

            FileTransferStatus status = a_Args.Transfer.Status;

            float fDone;

            switch (status)
            {
                case FileTransferStatus.Receiving:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   receiving " + a_Args.Transfer.ProcessedBytes.ToString());
                    break;

                case FileTransferStatus.Aborted:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   transfer aborted " + a_Args.Transfer.Filename);
                    // An aborted send clears the temporary save and collect share fields.
                    m_FileTransferTempSave = null;
                    m_FileTransferCollectShare = null;
                    break;

                case FileTransferStatus.Done:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   transfer completed " + a_Args.Transfer.Filename);
                    break;

                case FileTransferStatus.Sending:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   sending " + a_Args.Transfer.ProcessedBytes.ToString());
                    // Same percentage as the receive path, based on bytes sent so far.
                    fDone = ((float)100) * ((float)a_Args.Transfer.ProcessedBytes / (float)a_Args.Transfer.Length);

                    // The popup is shown again when it is not visible, before its text is updated.
                    if (!frmWaitPopup.Visible)
                        showWaitPopup(waitPopupType.Transfer);

                    frmWaitPopup.SetPropertyString(WaitEventWindowProperty.MainText, rm.GetString("wepSending") + string.Format(" {0:F0}%", fDone));

                    break;

                default:
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student:   " + a_Args.Transfer.Status.ToString() + " " + a_Args.Transfer.Filename);

                    break;
            }
        }

        /// <summary>
        /// transfer end event hander (for file send)
        /// </summary>
        private void TransferSend_eventTransferEnded(TransferEndedEventArgs a_Args)
        {
            if (a_Args == null)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferEnded, a_Args == NULL");
                return;
            }

            if (a_Args.Transfer == null)
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferEnded, a_Args.Transfer == NULL");
                return;
            }

            Logger.LoggerClient.Log.LogInformation("Student_main", "Student: TransferSend_eventTransferEnded " + a_Args.Transfer.Filename);
            // The popup is removed at every send end, even when other transfers are still active.
            // The receive end handler waits until the list is empty.
            removeWaitPopup();

            if (FileTransfersActive.Contains(a_Args.Transfer))
            {
                Logger.LoggerClient.Log.LogInformation("Student_main", "  REMOVING file from FileTransfersActive collection: " + a_Args.Transfer.Filename);
                FileTransfersActive.Remove(a_Args.Transfer);
            }

            // The follow-up depends on which feature started the send. None, and any value not
            // listed, does nothing more.
            switch (currentFileUtilUser)
            {
                case CurrentFileUtilUser.TutorCollect:
                    TransferSend_eventTransferEndedForCollect(a_Args);
                    break;

                case CurrentFileUtilUser.TutorLogCollect:
                    TransferSend_eventTransferEndedForLogCollect(a_Args);
                    break;

                case CurrentFileUtilUser.Homework:
                    TransferSend_eventTransferEndedForHomework(a_Args);
                    break;
                case CurrentFileUtilUser.None:
                default:
                    break;
            }
        }

        private void TransferSend_eventTransferEndedForLogCollect(TransferEndedEventArgs a_Args)
        {
            // Done sets the collect state to Collected. Aborted writes the error text before
            // setting the Exception state. Any other status leaves both properties unchanged.
            FileTransferStatus status = a_Args.Transfer.Status;

            switch (status)
            {
                // Specific condition that the transfer has been finalized without error!
                case FileTransferStatus.Done:
                    {
                        cApi.SetStmProperty(StateManagerApi.StmProperty.LogFilesCollectState,
                                            (int)LogCollectState.Collected);
                        break;
                    }
                // Edge condition that the transfer has been aborted or in any way is considered an error
                case FileTransferStatus.Aborted:
                    {
                        cApi.SetStmProperty(StateManagerApi.StmProperty.LogFilesCollectException, "Transfer aborted");
                        cApi.SetStmProperty(StateManagerApi.StmProperty.LogFilesCollectState,
                                            (int)LogCollectState.Exception);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void TransferSend_eventTransferEndedForHomework(TransferEndedEventArgs a_Args)
        {
            // Without an open homework return window the result is not reported.
            if (frmHomeworkReturnWindow == null || frmHomeworkReturnWindow.IsDisposed)
            {
                return;
            }

            FileTransferStatus status = a_Args.Transfer.Status;

            // The window gets a file record built from the transfer's file name: Delivered for
            // Done, Error for Aborted. Other statuses send nothing.
            switch (status)
            {
                // Specific condition that the transfer has been finalized without error!
                case FileTransferStatus.Done:
                    {
                        Forms.HomeworkFile oFile = new Forms.HomeworkFile(a_Args.Transfer.Filename);
                        oFile.Status = Forms.HRFileStatus.Delivered;

                        frmHomeworkReturnWindow.SetCommand(Forms.HRControlType.UpdateFileTransferStatus, oFile);
                        break;
                    }
                // Edge condition that the transfer has been aborted or in any way is considered an error
                case FileTransferStatus.Aborted:
                    {
                        Forms.HomeworkFile oFile = new Forms.HomeworkFile(a_Args.Transfer.Filename);
                        oFile.Status = Forms.HRFileStatus.Error;

                        frmHomeworkReturnWindow.SetCommand(Forms.HRControlType.UpdateFileTransferStatus, oFile);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #endregion File transfer
    }
}

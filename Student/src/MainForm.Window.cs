/*
 * Handles the main window's low-level behaviour: WndProc reacts to custom and system window
 * messages, such as a file name handed over by another instance, show, replace and exit requests,
 * tutor requests and end-of-session notices. Session lock, logon and console events switch
 * connectivity off or on. Painting first carries out the deferred start-up visibility choice once,
 * then lays out the child panels from the state object sM and clips the window to a rounded
 * region. A five-second WinForms timer rotates the title label through the titleTexts dictionary,
 * giving high-priority texts turns before regular ones. All of this shares uiData and sM with the
 * rest of the form.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.XPath;
using System.ServiceModel;
using System.Collections.Generic;
using StudentApplication.Class;
using Logger;
using Subtitle;
using VisualPlayer;
using System.Linq;
using StudentApplication.Forms;
using Microsoft.VisualBasic;
using System.Resources;
using DRM;
using System.Media;

namespace StudentApplication
{
    public partial class MainForm : LockNotificationForm, PlayerInterface
    {
        protected override void WndProc(ref Message message)
        {
            // WM_COPYDATA carries a block of memory from another process that is only valid while
            // the message is being handled, so each branch copies what it needs out of lpData
            // before returning.
            if (message.Msg == WM_COPYDATA)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_COPYDATA");

                COPYDATASTRUCT dataStruct = new COPYDATASTRUCT();
                dataStruct = (COPYDATASTRUCT)Marshal.PtrToStructure(message.LParam, typeof(COPYDATASTRUCT));

                // Any copy-data message clears this flag before the case is chosen, whatever kind
                // of request it carries.
                uiData.OpenFileDialogShowing = false;

                switch (dataStruct.dwData)
                {
                    // The payload is a UTF-16 file name and cbData is its length in bytes, so a
                    // 5-character name arrives as 10 bytes; an empty payload skips saving.
                    case ControlKeyInterrupt.Save01Enabled:    /* Save -button is enabled -> save causes save as name and file -dialog to be showed */
                        if (dataStruct.cbData > 0)
                        {
                            byte[] buffer = new byte[dataStruct.cbData];
                            Marshal.Copy(dataStruct.lpData, buffer, 0, dataStruct.cbData);

                            uiData.CurrentFileName = Encoding.Unicode.GetString(buffer);

                            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_COPYDATA Save file:" + uiData.CurrentFileName);

                            // The name is stored in uiData first so that doSaving works with the
                            // name just received.
                            this.doSaving();
                        }

                        break;
                    case ControlKeyInterrupt.Save02Enabled:    /* Save type selection */
                        // Here cbData is not a length but a 1-based position in SaveFilterTable: 1
                        // selects entry 0 and 3 selects entry 2, so the sender must send a value
                        // from 1 to the table's length.
                        int index = dataStruct.cbData;

                        uiData.CurrentFileSaveType = UserInterfaceData.SaveFilterTable[index - 1];

                        Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_COPYDATA Save type:" + uiData.CurrentFileSaveType.ToString());

                        break;
                    case ControlKeyInterrupt.OpenEnabled:   /* Open file choice */
                    // Any dwData value not listed above falls through to the open-file handling.
                    default:
                        if (dataStruct.cbData > 0)
                        {
                            byte[] buffer = new byte[dataStruct.cbData];
                            Marshal.Copy(dataStruct.lpData, buffer, 0, dataStruct.cbData);

                            string file = Encoding.Unicode.GetString(buffer);

                            FileInfo fi = new FileInfo(file);

                            // A name that does not point to an existing file is dropped without
                            // logging; break leaves the switch and base.WndProc still runs.
                            if (!fi.Exists)
                            {
                                break;
                            }

                            // FullName turns a relative name into an absolute path before it is
                            // logged and stored.
                            file = fi.FullName;

                            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_COPYDATA Open file:" + file);

                            // The file is opened only while SessionActivityLock is 0; otherwise it
                            // is logged and discarded, not queued.
                            if (myActivity.SessionActivityLock == 0)
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", "Got file from another instance, opening " + file);

                                uiData.StartUpFile = file;
                                // StartUpFile must be set before this call because StartupFile is
                                // handed no argument; WndProc already runs on the UI thread, so
                                // Invoke runs it at once.
                                Invoke(new StartupFileCallback(this.StartupFile));
                                this.toggleHidden(false, true);
                            }
                            else
                            {
                                Logger.LoggerClient.Log.LogInformation("Student_main", "Session lock is ON, skipping the file from another instance: " + file);
                            }
                        }

                        break;
                }
            }
            else if (message.Msg == WM_MY_SHOWAPPMESSAGE)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_MY_SHOWAPPMESSAGE");

                Logger.LoggerClient.Log.LogInformation("Student_main", "Got message to unhide myself, showing GUI ");

                // The window stays hidden while a screen-transfer window is visible, so a show
                // request cannot cover a transfer in progress.
                if ((screenTransferWin == null) || (!screenTransferWin.Visible))
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Student: Bringing this instance up...");
                    toggleHidden(false, true);
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation("Student_main", "Not showing myself, because screen transfer receive is ON ");
                }
            }
            else if (message.Msg == WM_MY_REPLACEAPPMESSAGE)
            {
                Logger.LoggerClient.Log.LogWarning("Student_main", "Another instance is going to replace this one, stepping aside.");
                // Windows are closed before Application.Exit so the replacing instance takes over
                // once this one has shut down.
                actionCloseWindows();
                Application.Exit();
            }
            else if ((message.Msg == WM_TUTOR_REQ) && (IsTutorPlayer()))
            {
                // The tutor check is part of the else-if condition, so a WM_TUTOR_REQ reaching a
                // non-tutor player matches no branch and goes straight to base.WndProc.
                Logger.LoggerClient.Log.LogInformation("Student_main", "Tutor player: received request from Tutor: WM_TUTOR_REQ");
                switchToLiteUI();
            }
            else if (message.Msg == WM_MY_REMOTEEXIT)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_MY_REMOTEEXIT");

                Logger.LoggerClient.Log.LogWarning("Student_main", "Got message from tutor to kill myself, exiting application");

                // exitApproved is set before exiting only on this remote-exit path; the kill
                // message below calls the same exit without setting it.
                exitApproved = true;
                actionApplicationExit();
            }
            else if (message.Msg == WM_MY_KILLAPPMESSAGE)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_MY_KILLAPPMESSAGE");

                Logger.LoggerClient.Log.LogWarning("Student_main", "Got message to kill myself, exiting application");
                actionApplicationExit();
            }
            else if (message.Msg == WM_QUERYENDSESSION)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_QUERYENDSESSION LParam:" + message.LParam.ToString());

                // On XP the save prompt runs while the session end is still being queried and the
                // message answers 1 to let it proceed; on later systems bit 0 of LParam
                // (ENDSESSION_CLOSEAPP) gets the same answer with no prompt here.
                if (uiData.OperatingSystem == SupportedOSVersionType.XP)
                {
                    xpQueryendsession();
                    message.Result = (IntPtr)1;
                }
                else if ((message.LParam.ToInt64() & 1) == 1)
                {
                    message.Result = (IntPtr)1;
                }
            }
            else if (message.Msg == WM_ENDSESSION)
            {
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc WM_ENDSESSION WParam:" + message.WParam.ToString());

                // On XP the result is simply 0. Later systems prompt only when ENDSESSION_CLOSEAPP
                // is set and WParam is 1, meaning the session really ends.
                if (uiData.OperatingSystem == SupportedOSVersionType.XP)
                {
                    message.Result = (IntPtr)0;

                }
                else if (((message.LParam.ToInt64() & 1) == 1) &&
                         ((int)message.WParam == 1))                // Application is closing
                {
                    vistaEndsession();
                }
            }

            base.WndProc(ref message);
        }

        private void xpQueryendsession()
        {
            // The flag is raised before any prompt, so it is already set while the dialog and the
            // save wait are in progress.
            weAreLoggingOff = true;

            // Don't let the player get any new stuff
            if (playerHandler != null)
                playerHandler.Reset();

            // The question is shown only when needSaveYesNoDialog reports something to save;
            // answering No ends the method without saving.
            if (needSaveYesNoDialog())
            {
                DialogResult result = MessageBox.Show(rm.GetString("doYouWantToSaveLoggingOffText"), Brand.Brand.ApplicationName, MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {
                    uiData.LogOffSave = true;

                    // The save is started through the player's file-change path, and LogOffSave
                    // tells it that the request comes from the session ending.
                    playerFileChange(FileChangeActionType.SaveQueryEndSession);
                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc xpQueryendsession WaitOne");

                    // The UI thread blocks for at most 20000 ms (20 s) until saving signals the
                    // event; on timeout WaitOne returns false and shutdown goes ahead anyway.
                    waitSavingDoneAutoEvent.WaitOne(20000, false);

                    Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", "MainForm WndProc xpQueryendsession WaitOne Done");
                }
            }
        }

        /// <summary>
        /// Both OS paths share one prompt-and-save routine; on later systems it runs from
        /// WM_ENDSESSION instead of the query message.
        /// </summary>
        private void vistaEndsession()
        {
            xpQueryendsession();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The renamer thread is aborted before the designer components are released, and
                // only when called with disposing true.
                if (windowsRenamerThread != null)
                    windowsRenamerThread.Abort();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Background bitmap aka PNG-image operations

        protected override void OnPaint(PaintEventArgs e)
        {
            // StartMinimizedDone makes this block run on the first paint only; a start-up file
            // skips both the hiding and the automatic player opening.
            if (!uiData.StartMinimizedDone)
            {
                uiData.StartMinimizedDone = true;

                if (uiData.StartUpFile == null)
                {
                    // Toggle mainwindow hidden or not when window is painted first time, after start command file is checked
                    if (startMinimized)
                        HideStudentMain();

                    if (startPlayerVisible)
                        openPlayer(true);
                }
            }

            // The background image chosen by sM defines the window size, so the layout is rebuilt
            // from its size before the rounded region is cut.
            if (sM.NeedRedraw)
            {
                // The offset from SelectBackgroundImage is added to the base property type: an
                // offset of 2 picks the entry two places after PropertyTypeMainBackground.
                Image image = GetBrandData(Brand.BrandPropertyType.PropertyTypeMainBackground + sM.SelectBackgroundImage());

                RepositionUIElements(image.Size);

                System.Drawing.Drawing2D.GraphicsPath path = DrawTransparentCorners(e, uiData.ApplicationCornerRoundingRadius);
                // Setting Region removes the corners outside the rounded path from drawing and
                // mouse hit-testing.
                Region = new Region(path);
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Builds a rounded rectangle over the whole window size (Size, not ClientSize) and strokes
        /// it with a transparent pen, so the stroke adds nothing visible; the returned path is what
        /// shapes the window.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath DrawTransparentCorners(PaintEventArgs e, float radius)
        {
            float x = 0.0F;
            float y = 0.0F;
            // Window size
            float width = Size.Width;
            float height = Size.Height;

            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            System.Drawing.Drawing2D.GraphicsPath path = BitmapBmpLibraryControl.DrawHelper.GetPathRoundedCorners(x, y, width, height, radius);
            Pen pen = new Pen(Color.Transparent, 1);

            graphics.DrawPath(pen, path);

            return path;
        }

        /// <summary>
        /// The rectangle starts 10 px before each edge and is 20 px wider and taller, so for a
        /// 400x300 window the path spans -10..410 by -10..310 and is stroked with a 10 px black
        /// pen.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath DrawBorder(PaintEventArgs e, float radius)
        {
            float x = -10.0F;
            float y = -10.0F;
            // Window size
            float width = Size.Width + 20;
            float height = Size.Height + 20;

            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            System.Drawing.Drawing2D.GraphicsPath path = BitmapBmpLibraryControl.DrawHelper.GetPathRoundedCorners(x, y, width, height, radius);
            Pen pen = new Pen(Color.Black, 10);

            graphics.DrawPath(pen, path);
            return path;
        }
        #endregion

        /// <summary>
        /// A null or empty text removes the entry for that type. A new type gets ShownOn one minute
        /// in the past, so it counts as overdue and can be picked at once. An existing type keeps
        /// its ShownOn and Priority, so the priority argument only counts when the type is first
        /// added.
        /// </summary>
        private void SetTitleWindowText(string type, string text, bool priority = false)
        {
            if (String.IsNullOrEmpty(text))
            {
                if (titleTexts.ContainsKey(type))
                {
                    titleTexts.Remove(type);
                }
            }
            else
            {
                TitleTextInfo item;
                if (titleTexts.ContainsKey(type))
                {
                    item = titleTexts[type];
                }
                else
                {
                    item = new TitleTextInfo()
                    {
                        ShownOn = DateTime.Now - TimeSpan.FromMinutes(1),
                        Priority = priority
                    };
                }

                item.Text = text;
                titleTexts[type] = item;
            }

            InitTitleTimer();
            // The immediate refresh uses the same 4500 ms window (5000 minus 500) as the timer
            // ticks.
            UpdateTitleText(TimeSpan.FromMilliseconds(titleTimer.Interval - 500));
        }

        private void InitTitleTimer()
        {
            // The early return keeps the timer from being created twice; it is created on the UI
            // thread so that its Tick events run there.
            if (titleTimer != null)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new Action(InitTitleTimer));
                return;
            }

            if (titleTimer == null)
            {
                titleTimer = new System.Windows.Forms.Timer()
                {
                    Interval = 5 * 1000
                };
                titleTimer.Tick += TitleTimer_Tick;
                titleTimer.Start();
            }
        }

        private void UpdateTitleText(TimeSpan showPriorityFor)
        {
            if (InvokeRequired)
            {
                // Off the UI thread the update is queued asynchronously, so the caller does not
                // wait for the label to change.
                BeginInvoke(new Action<TimeSpan>(UpdateTitleText), showPriorityFor);
                return;
            }

            // High-priority texts are ordered with the one shown longest ago first, and regular
            // texts with the one shown most recently first.
            var highPrio = titleTexts
                .Where(t => t.Value.Priority)
                .OrderBy(t => t.Value.ShownOn);
            var regularPrio = titleTexts
                .Where(t => !t.Value.Priority)
                .OrderByDescending(t => t.Value.ShownOn);

            var now = DateTime.Now;

            KeyValuePair<string, TitleTextInfo> chosenTitle;
            // The oldest high-priority text not shown within showPriorityFor wins. For example,
            // with A shown 10 s ago, B 2 s ago and a 4.5 s window, A is chosen; five seconds later
            // B (7 s) is older than A (5 s), so the two alternate.
            if (highPrio.Any(t => t.Value.ShownOn <= now - showPriorityFor))
            {
                chosenTitle = highPrio.First(t => t.Value.ShownOn <= now - showPriorityFor);
            }
            else if (highPrio.Any())
            {
                chosenTitle = highPrio.First();
            }
            else if (regularPrio.Any())
            {
                // Among regular texts the most recently shown one wins and its time is renewed, so
                // once one is on display it keeps the label while it exists.
                chosenTitle = regularPrio.First();
            }
            else
            {
                nameLabel.Text = "";
                return;
            }

            var type = chosenTitle.Key;
            var info = chosenTitle.Value;

            nameLabel.Text = info.Text;
            // The new ShownOn moves this text to the back of the high-priority order, or keeps it
            // at the front of the regular order.
            info.ShownOn = now;

            // The entry with the new ShownOn is stored back under its key.
            titleTexts[type] = info;
        }

        private void TitleTimer_Tick(object sender, EventArgs e)
        {
            // Ticks come every 5000 ms and the window is 4500 ms, so a high-priority text shown on
            // the previous tick counts as due again even if the timer fires a little early.
            UpdateTitleText(TimeSpan.FromMilliseconds(titleTimer.Interval - 500));
        }

        private void RepositionUIElements(Size appSize)
        {
            // sM converts the background image size into the client size; every later position is
            // queried from sM, so the size must be set first.
            applicationClientSize(sM.SetWidth(appSize.Width), sM.SetHeight(appSize.Height));

            ButtonAreaControl1.Size = new Size(sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.Width), sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.Height));
            ButtonAreaControl1.UpdateLocations(sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.ButtonareaPlayerButtonX),
                                               sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.ButtonareaPlayerButtonY),
                                               sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.ButtonareaChatButtonY),
                                               sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.ButtonareaCallButtonY),
                                               sM.ComponentQuery(ComponentId.ButtonareaId, PropertyId.ButtonareaFollowLeftY));

            volumebar1.Location = new Point(sM.ComponentQuery(ComponentId.VolumebarId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.VolumebarId, PropertyId.LocationY));
            StatusAreaWindow1.Location = new Point(sM.ComponentQuery(ComponentId.StatusareaId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.StatusareaId, PropertyId.LocationY));
            StatusAreaWindow1.BackgroundImage = GetBrandData(Brand.BrandPropertyType.PropertyTypeStatusAreaBackground);

            // Walks the states from None up to, but not including, the one whose integer value is
            // 4; only Player and Chat lead to any action.
            for (MainStateUI mainWindowState = MainStateUI.None; (int)mainWindowState < 4; mainWindowState++)
            {
                // All window updates are handled here, no need for common bitmap.
                if (sM.GetState(mainWindowState))
                {
                    switch (mainWindowState)
                    {
                        case MainStateUI.Player:
                            playerUI.SetButtonBackground(GetBrandData(Brand.BrandPropertyType.PropertyTypeNavigateAreaBackground));
                            playerUI.SetMainBackground(GetBrandData(Brand.BrandPropertyType.PropertyTypePlayerBackground));
                            ((Control)playerUI.lessonFiles).BackgroundImage = GetBrandData(Brand.BrandPropertyType.PropertyTypeCaptionBackground);

                            playerUI.Show(new Point(sM.ComponentQuery(ComponentId.PlayerId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.PlayerId, PropertyId.LocationY)));
                            break;
                        case MainStateUI.Chat:
                            // Chat and Roundtable share chatUI, while Phone and STS have their own
                            // panels; exactly one of the three is shown at the chat position, and
                            // a mode matching none of them leaves all three unchanged.
                            if ((uiData.ActiveChatMode == UserInterfaceData.ChatMode.Chat) || (uiData.ActiveChatMode == UserInterfaceData.ChatMode.Roundtable))
                            {
                                ((Control)phoneUI).Hide();
                                ((Control)stsUI).Hide();
                                chatUI.Show(new Point(sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationY)));
                            }
                            else if (uiData.ActiveChatMode == UserInterfaceData.ChatMode.Phone)
                            {
                                ((Control)chatUI).Hide();
                                ((Control)stsUI).Hide();
                                phoneUI.Show(new Point(sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationY)));
                            }
                            else if (uiData.ActiveChatMode == UserInterfaceData.ChatMode.STS)
                            {
                                ((Control)phoneUI).Hide();
                                ((Control)chatUI).Hide();
                                stsUI.Show(new Point(sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationX), sM.ComponentQuery(ComponentId.ChatId, PropertyId.LocationY)));
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // An inactive state hides its panels; for Chat all three panels are hidden
                    // whatever the chat mode is.
                    switch (mainWindowState)
                    {
                        case MainStateUI.Player:
                            ((Control)playerUI).Hide();
                            break;
                        case MainStateUI.Chat:
                            ((Control)stsUI).Hide();
                            ((Control)phoneUI).Hide();
                            ((Control)chatUI).Hide();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        protected override void OnSessionLock()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnSessionLock");
            // Lock, logoff and console disconnect all lead to mainLogOff, and unlock, logon and
            // console connect to mainLogOn; remote control is only logged.
            mainLogOff();
        }
        protected override void OnSessionUnlock()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnSessionUnlock");
            mainLogOn();
        }
        protected override void OnSessionLogon()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnSessionLogon");
            mainLogOn();
        }
        protected override void OnSessionLogoff()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnSessionLogoff");
            mainLogOff();
        }
        protected override void OnSessionRemoteControl()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnSessionRemoteControl");
        }
        protected override void OnConsoleConnect()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnConsoleConnect");
            mainLogOn();
        }
        protected override void OnConsoleDisconnect()
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_event", "OnConsoleDisconnect");
            mainLogOff();
        }

        private void mainLogOn()
        {
            cApi.Connect(ConnectivityApi.ConnectType.On);
            // After connectivity is switched back on, the corridor connection is rebuilt from the
            // name GetCorridorName returns.
            reConnectToCorridor(GetCorridorName());
        }
        private void mainLogOff()
        {
            // Speech playback is stopped before connectivity is switched off.
            playerStop(playerActionType.playSpeak);
            cApi.Connect(ConnectivityApi.ConnectType.Off);
        }

        private void applicationStartMinimized()
        {
            // Without a data reader showMain stays true, so the window is hidden unless a start-up
            // file is pending.
            bool showMain = true;

            if (myDataReader != null)
                showMain = stringToBoolean(Convert.ToString(myDataReader.Get(DataReader.ReaderDataType.StartMinimized)));

            if (showMain && (uiData.StartUpFile == null))
            {
                // A pending start-up file prevents the hiding, so a window opened to handle a file
                // is not hidden.
                toggleHidden(true, true);
            }
        }

        /// <summary>
        /// ClientSize sets the inner area without borders, while the rounded region is built from
        /// the outer Size.
        /// </summary>
        private void applicationClientSize(int width, int height)
        {
            // Set client size for window area
            ClientSize = new System.Drawing.Size(width, height);
        }
    }
}

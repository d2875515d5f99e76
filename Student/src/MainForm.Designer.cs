using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using System.ServiceModel;

using StudentApplication.Properties;
using System.DirectoryServices;
using ButtonControl;
using ButtonControl.Base;
using GUICommon;
using System.Diagnostics;
using System.Threading;

using NCommon;

using Subtitle;


using InterpretingControl;
using StudentApplication.Forms;

using VisualPlayer;
using static StudentApplication.ConnectivityApi;

namespace StudentApplication
{	
	public partial class MainForm : StudentApplication.Forms.LockNotificationForm, Subtitle.PlayerInterface
	{
		private void menuItemImportContent_Click(object sender, System.EventArgs e) {
            OpenFileDialog fileDlg = new OpenFileDialog();
		    fileDlg.Filter = "Content Package ZIP|*.zip";
            // Nothing happens if the dialog is cancelled or cApi is null.
            if(fileDlg.ShowDialog()== DialogResult.OK && cApi != null)
            {
                // Each import gets a fresh folder under %TMP% named Exercise_ plus a random file
                // name, so repeated imports never unzip over each other.
                string tempStudyDir = System.Environment.GetEnvironmentVariable("TMP") +
                    "\\Exercise_" + System.IO.Path.GetRandomFileName() + "\\";
                try
                {
                    // Creation errors are swallowed, so the unzip below still runs when the folder
                    // already exists or cannot be made.
                    System.IO.Directory.CreateDirectory(tempStudyDir);
                    System.IO.Directory.CreateDirectory(tempStudyDir + "\\images");

                }
                catch (Exception)
                {
                }
                NZip.CZip.UnZip(fileDlg.FileName, tempStudyDir);
                List<TAnnotationType> types = new List<TAnnotationType>();
                types.Add(TAnnotationType.AnnotationHtml);
                // Existing HTML annotations are deleted before the new package is added, so at
                // most one HTML annotation set is requested at a time. Both calls go out back to
                // back without waiting for the delete callback.
                cApi.DeleteAnnotations(deleteHtmlAnnotationsCallback, types);
               cApi.AddHtmlAnnotation(addHtmlAnnotationCallback, tempStudyDir);
            }
        }
        

        private void menuItemRippingTool_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Parameters settings, to help ExtractionTool to identify the running mode, feature type.
            string parameter = "STUDY_STUDENT " + System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            
            if ((InThisModule(moduleFeatureTypes.saveAsMP3)))
            {
                parameter += " MP3";
            }
            
            // The tool is started from the application's own folder and with that folder as
            // working directory.
            ProcessStartInfo processInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "ExtractionTool.exe");
            processInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            processInfo.Arguments = parameter;
		    Process.Start(processInfo);
            }
            catch (Exception exception)
            {
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Exception: " + exception.ToString()});
            }
           
        }

        private void menuItemOpenMMS_Click(object sender, System.EventArgs e)
        {
			// The session culture is passed to the stream dialog; its address is read before the
			// dialog is disposed.
			using (frmQueryMMS dialog = new frmQueryMMS((string)myDataReader.Get (StudentApplication.Class.DataReader.ReaderDataType.Culture, null))) {
				DialogResult callingDialogResult = dialog.ShowDialog (this);
				string returnValue = dialog.Address;
				// Disposing inside the using block is harmless because Dispose may be called more
				// than once.
				dialog.Dispose ();
				if (callingDialogResult == DialogResult.OK) {
					action_SetPlayerFile (returnValue);
				}
			}
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            if (SubtitleClient == null || SubtitleClient.View == null || SubtitleClient.View.IsDisposed)
            {
                return;
            }

            // The subtitle window sits flush against the right edge of the main window,
            // top-aligned; with the main form at X 200 and width 448 it goes to X 648.
            SubtitleClient.View.Location = new Point(this.Location.X + this.Width, this.Location.Y);
        }

        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            // The window may not move lower than 100 pixels above the bottom of the primary
            // screen; for a 1080-pixel-high screen Top is capped at 980.
            if (this.Top > Screen.PrimaryScreen.Bounds.Height-100)
            {
                this.Top = Screen.PrimaryScreen.Bounds.Height-100;
            }

            // The subtitle window may have been closed and disposed by the user, in which case
            // there is nothing to reposition.
            if (SubtitleClient == null || SubtitleClient.View == null || SubtitleClient.View.IsDisposed)
            {
                return;
            }

            SubtitleClient.View.Location = new Point(this.Location.X + this.Width, this.Location.Y);
        }
        private void menuItemInstructions_Click(object sender, EventArgs e)
        {
            CreateNewInstructionsWindow(ref styleGuide, ref bmpLibrary, "", true);

            LoadInstructionFromAnnotations();
            playerUI.SetCommand(PlayerControl.CommandType.FrmInstructionForm, true);
        }

        private void frmInstructions_eventSaveClicked(object a_Sender, string a_Rtf, bool isClosable) {
            // The random part keeps concurrent saves from sharing one RTF file; the file is
            // written and closed before its path is handed to AddTextAnnotation.
            string tempFilePath = System.IO.Path.GetTempPath()+ System.IO.Path.GetRandomFileName() +"instructions.rtf";
            System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFilePath);
            sw.Write(a_Rtf);
            sw.Close();

            List<TAnnotationType> types = new List<TAnnotationType>();
            types.Add(TAnnotationType.AnnotationText);
            // Old text annotations are dropped first so the saved instructions replace them
            // instead of adding a second set.
            cApi.DeleteAnnotations(deleteTextAnnotationsCallback, types);

            cApi.AddTextAnnotation(addTextAnnotationCallback,tempFilePath,isClosable);
            
            // The form is closed, disposed and its field nulled so the next menu click builds a
            // new instructions window.
            frmInstructions.Close();
            frmInstructions.Dispose();
            frmInstructions = null;
			sM.FileChanged = true;

            playerStop(playerActionType.playSpeak);
        }

        private void deleteHtmlAnnotationsCallback(object returnValue){
            // Annotation callbacks may arrive on a worker thread; BeginInvoke replays the call on
            // the UI thread with the same argument and returns at once.
            if (this.InvokeRequired) {
                    this.BeginInvoke(new FunctionCallback(deleteHtmlAnnotationsCallback), new object[] { returnValue });
                    return;
            }
			
            if (((AnnotationOperationEventArgs)returnValue).Error != TError.NONE)
            {
                Logger.LoggerClient.Log.LogError(this.logIdPrefix + "_error", new string[] {"Error deleteAllAnnotationsCallback this.cApi.DeleteAnnotations"});
				return;
			}

        }
        private void deleteTextAnnotationsCallback(object returnValue){
            if (this.InvokeRequired) {
                    this.BeginInvoke(new FunctionCallback(deleteTextAnnotationsCallback), new object[] { returnValue });
                    return;
            }
            
            if (((AnnotationOperationEventArgs)returnValue).Error != TError.NONE)
            {
                Logger.LoggerClient.Log.LogError(this.logIdPrefix + "_error", new string[] {"Error deleteAllAnnotationsCallback this.cApi.DeleteAnnotations"});
				return;
			}

        }

        
        private void menuItemTTS_Click(object sender, System.EventArgs e)
        {
            ShowTTSWindow("");
        }

        private void menuItemSubtitles_Click(object sender, EventArgs e)
        {
            // A subtitle client whose view is gone is replaced; a live one is only raised and
            // restored from minimized.
            if (SubtitleClient != null)
            {
                if (SubtitleClient.View != null && !SubtitleClient.View.IsDisposed)
                {
                    SubtitleClient.View.BringToFront();

                    if (SubtitleClient.View.WindowState == FormWindowState.Minimized)
                    {
                        SubtitleClient.View.WindowState = FormWindowState.Normal;
                    }
                }
                else
                {
                    CreateNewSubtitleClient();
                }
            }
            else
            {
                CreateNewSubtitleClient();
            }
        }

        private void CreateNewSubtitleClient()
        {
            string session_culture = (string)this.myDataReader.Get(StudentApplication.Class.DataReader.ReaderDataType.Culture, null);

            // The client is given this form as its player and the main window's location; its view
            // is then moved to the right of the main form.
            SubtitleClient = new Subtitle.Client(this, this.Location, session_culture);
            SubtitleClient.m_eSubtitlesReady += new Subtitle.Client.delegateSubtitlesReady(SubtitleClient_m_eSubtitlesReady);
            SubtitleClient.m_eDisposed += new Subtitle.Client.delegateDispose(SubtitleClient_m_eDisposed);

            SubtitleClient.View.Location = new Point(this.Location.X + this.Width, this.Location.Y);

            this.playerUI.SetCommand(PlayerControl.CommandType.FrmSubtitleForm, true);
        }

        void SubtitleClient_m_eDisposed()
        {
            this.playerUI.SetCommand(PlayerControl.CommandType.FrmSubtitleForm, false);
        }

        void SubtitleClient_m_eSubtitlesReady(List<IPlayerAnnotation> a_Annotations)
        {
            // Subtitles are only applied and the file marked as changed when the client reports an
            // edit.
            if (SubtitleClient.HasChanged)
            {
                showWaitPopup(waitPopupType.LoadSubtitle);
                sM.FileChanged = true;

                this.SetSubtitleAnnotations(a_Annotations);
            }
        }

private void menuItemSoundSet_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
{
	// Set the size of the menu item.  
	e.ItemHeight = 20;
	e.ItemWidth = 100;
}

private void menuItemSoundSet_DrawItem(object sender, 
	System.Windows.Forms.DrawItemEventArgs e)
{
	// Draw the background using the appropriate color.   
	e.DrawBackground();

	// Draw a rectangle around the item if it is selected.  
	if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
	{
		e.DrawFocusRectangle();
	}
	else
		e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
	// Draw the text associated with the item.  
	MenuItem mi = (MenuItem)sender;

	// The text is offset to the right of the item bounds to leave room for the shield icon drawn
	// at the left edge.
	e.Graphics.DrawString(
		mi.Text,
		SystemFonts.MenuFont,
		SystemBrushes.MenuText,
		e.Bounds.X + WM_QUERYENDSESSION, e.Bounds.Y);

	try
	{
		// Drawing the shield icon can fail on older systems; the failure is logged and the menu
		// text still shows.
		e.Graphics.DrawIcon(SystemIcons.Shield, new Rectangle(e.Bounds.X, e.Bounds.Y, 16, 16));
	}
	catch
	{
        Logger.LoggerClient.Log.LogError("Student_main", new string[] { "SoundSet MenuItem Exception: Windows XP SP2 and Framework 2.0 SP1 is required for displaying the shield icon"});
	}
   
}

private void SoundDeviceWizard_Exited(object sender, System.EventArgs e)
{	
	// The Exited event of a process is raised off the UI thread, so the handler re-posts itself to
	// the form's thread before touching any control.
	if(this.InvokeRequired)
	{
		this.BeginInvoke(new EventHandler(SoundDeviceWizard_Exited),
			new object[]{sender, e});
		return;
	}
	// DeviceWizard.exe signals a successful recording with exit code 100, not 0; any other code
	// leaves the sound settings unchanged.
	int OK = 100;

	try
	{
		// At this point 'DeviceWizard.exe' will return
		// 100 instead of 0 if the user made a successful recording.
		if(((System.Diagnostics.Process)(sender)).ExitCode != OK)
		{
			// Signal that no saving of settings are done.
            Logger.LoggerClient.Log.LogInformation("Student_main", new string[] { "Sound settings were not modified."});
			return;
		}
	}
	catch(InvalidCastException ex)
	{
        // A sender that is not a Process falls through to the update below instead of returning.
        Logger.LoggerClient.Log.LogError(this.logIdPrefix + "_error", new string[] {ex.ToString()});
	}

	UpdateSoundDeviceWithSaveNotification();
}
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.fileMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.toolsMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuChangeServer = new System.Windows.Forms.MenuItem();
            this.menuConnectTo = new System.Windows.Forms.MenuItem();
            this.menuDisconnect = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.fileLabel = new System.Windows.Forms.Label();
            this.toolsLabel = new System.Windows.Forms.Label();
            this.helpLabel = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.StatusAreaWindow1 = new StudentApplication.StatusAreaWindow();
            this.panelWindowTitle = new System.Windows.Forms.Panel();
            this.nameLabel = new System.Windows.Forms.Label();
            this.closeButton = new ButtonControl.Button();
            this.minimizeButton = new ButtonControl.Button();
            this.pictureTitleLogo = new System.Windows.Forms.PictureBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconContextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.errorTimer = new System.Windows.Forms.Timer(this.components);
            this.timerStartup = new System.Windows.Forms.Timer(this.components);
            this.timerTest = new System.Windows.Forms.Timer(this.components);
            this.buttonTrashFile = new ButtonControl.Button();
            this.menuItemSoundSet = new System.Windows.Forms.MenuItem();
            this.menuItemSubtitles = new System.Windows.Forms.MenuItem();
            this.menuItemTTS = new System.Windows.Forms.MenuItem();
            this.menuItemInstructions = new System.Windows.Forms.MenuItem();
            this.menuItemRippingTool = new System.Windows.Forms.MenuItem();
            this.menuItemOpenMMS = new System.Windows.Forms.MenuItem();
            this.menuItemImportContent = new System.Windows.Forms.MenuItem();
            this.panelWindowTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileMenu
            // 
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItemOpenMMS,
            this.menuItem25,
            this.menuItem3,
            this.menuItem9,
            this.menuItem8,
            this.menuItem10,
            this.menuItem11,
            this.menuItem6});
            this.fileMenu.Popup += new System.EventHandler(this.fileMenu_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Menuitem";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "Menuitem";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItemOpenMMS
            // 
            this.menuItemOpenMMS.Index = 2;
            this.menuItemOpenMMS.Text = "Open MMS Stream...";
            this.menuItemOpenMMS.Visible = true;
            this.menuItemOpenMMS.Click += new System.EventHandler(this.menuItemOpenMMS_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Index = 3;
            this.menuItem25.Text = "Menuitem";
            this.menuItem25.Click += new System.EventHandler(this.menuItem25_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.Text = "Menuitem";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 5;
            this.menuItem9.Text = "Menuitem";
            this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 6;
            this.menuItem8.Text = "Menuitem";
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Enabled = false;
            this.menuItem10.Index = 7;
            this.menuItem10.Text = "Menuitem";
            this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 8;
            this.menuItem11.Text = "-";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 9;
            this.menuItem6.Text = "Menuitem";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // toolsMenu
            // 
            this.toolsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem26,
            this.menuItem4,
            this.menuItem12,
            this.menuItem15,
            this.menuItem23,
            this.menuItem21,
            this.menuChangeServer,
            this.menuConnectTo,
            this.menuDisconnect,
            this.menuItemSoundSet,
            this.menuItemSubtitles,
            this.menuItemInstructions,
            this.menuItemTTS,
            this.menuItemRippingTool,
            this.menuItemImportContent});
            this.toolsMenu.Popup += new System.EventHandler(this.settingsMenu_Popup);
            // 
            // menuItem26
            // 
            this.menuItem26.Enabled = false;
            this.menuItem26.Index = 0;
            this.menuItem26.Text = "Tutor selection...";
            this.menuItem26.Click += new System.EventHandler(this.menuItem26_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "Audio Wizard";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 2;
            this.menuItem12.Text = "Settings";
            this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 3;
            this.menuItem15.Text = "Personal data";
            this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 5;
            this.menuItem18.Text = "Audio (Line in)";
            this.menuItem18.Click += new System.EventHandler(this.menuItem18_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 6;
            this.menuItem23.Text = "WhiteBoard";
            this.menuItem23.Click += new System.EventHandler(this.menuItem23_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 8;
            this.menuItem21.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem22,
            this.menuItem24});
            this.menuItem21.Text = "Admin";
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 0;
            this.menuItem22.Text = "Settings";
            // 
            // menuItem24
            // 
            this.menuItem24.Index = 1;
            this.menuItem24.Text = "License";
            // 
            // menuChangeServer
            // 
            this.menuChangeServer.Index = 2;
            this.menuChangeServer.Text = "Change classroom server...";
            this.menuChangeServer.Visible = false;
            this.menuChangeServer.Click += new System.EventHandler(this.menuChangeServer_Click);
            // 
            // menuConnectTo
            // 
            this.menuConnectTo.Index = 3;
            this.menuConnectTo.Text = "Connect to...";
            this.menuConnectTo.Visible = false;
            this.menuConnectTo.Click += new System.EventHandler(this.menuConnectTo_Click);
            // 
            // menuDisconnect
            // 
            this.menuDisconnect.Index = 4;
            this.menuDisconnect.Text = "Disconnect";
            this.menuDisconnect.Visible = false;
            this.menuDisconnect.Click += new System.EventHandler(this.menuDisconnect_Click);
            // 
            // menuItemSoundSet
            // 
            this.menuItemSoundSet.Index = 5;
            this.menuItemSoundSet.Text = "Sound Settings";
            this.menuItemSoundSet.Visible = true;
            this.menuItemSoundSet.Click += new System.EventHandler(this.menuItemSoundSet_Click);
            this.menuItemSoundSet.OwnerDraw = true;
            this.menuItemSoundSet.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItemSoundSet_DrawItem);
            this.menuItemSoundSet.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItemSoundSet_MeasureItem);
            // 
            // menuItemSubtitles
            // 
            this.menuItemSubtitles.Index = 7;
            this.menuItemSubtitles.Text = "Add Subtitles...";
            this.menuItemSubtitles.Visible = true;
            this.menuItemSubtitles.Click += new System.EventHandler(this.menuItemSubtitles_Click);
            // 
            // menuItemInstructions
            // 
            this.menuItemInstructions.Index = 8;
            this.menuItemInstructions.Text = "Add Instructions...";
            this.menuItemInstructions.Visible = true;
            this.menuItemInstructions.Click += new System.EventHandler(this.menuItemInstructions_Click);
            // 
            // menuItemRippingTool
            // 
            this.menuItemRippingTool.Index = 10;
            this.menuItemRippingTool.Text = "Ripping Tool...";
            this.menuItemRippingTool.Visible = true;
            this.menuItemRippingTool.Click += new System.EventHandler(this.menuItemRippingTool_Click);
            // 
            // menuItemTTS
            // 
            this.menuItemTTS.Index = 11;
            this.menuItemTTS.Text = "Create TTS Audio...";
            this.menuItemTTS.Visible = true;
            this.menuItemTTS.Click += new System.EventHandler(this.menuItemTTS_Click);
            // 
            // menuItemImportContent
            // 
            this.menuItemImportContent.Index = 12;
            this.menuItemImportContent.Text = "Import Content Package...";
            this.menuItemImportContent.Visible = false;
            this.menuItemImportContent.Click += new System.EventHandler(this.menuItemImportContent_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5,
            this.menuItem7});
            this.helpMenu.Popup += new System.EventHandler(this.helpMenu_Popup);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "Help";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 1;
            this.menuItem7.Text = "About";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.ContextMenu = this.fileMenu;
            this.fileLabel.Location = new System.Drawing.Point(125, 7);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(0, 30);
            this.fileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.fileLabel.TabIndex = 5;
            this.fileLabel.Font = new Font("Roboto", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileLabel.MouseEnter += new System.EventHandler(menuLabel_MouseEnter);
            this.fileLabel.MouseLeave += new System.EventHandler(menuLabel_MouseLeave);
            this.fileLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fileLabel_MouseDown);
            this.pictureTitleLogo.SizeChanged += (s, p) =>
            {
                this.fileLabel.Location = new Point(this.pictureTitleLogo.Right+5, this.fileLabel.Top);
            };
            // 
            // toolsLabel
            // 
            this.toolsLabel.AutoSize = true;
            this.toolsLabel.ContextMenu = this.toolsMenu;
            this.toolsLabel.Location = new System.Drawing.Point(149, 7);
            this.toolsLabel.Name = "toolsLabel";
            this.toolsLabel.Size = new System.Drawing.Size(0, 30);
            this.toolsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolsLabel.TabIndex = 6;
            this.toolsLabel.Font = new Font("Roboto", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolsLabel.MouseEnter += new System.EventHandler(menuLabel_MouseEnter);
            this.toolsLabel.MouseLeave += new System.EventHandler(menuLabel_MouseLeave);
            this.toolsLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolsLabel_MouseDown);
            this.fileLabel.LocationChanged += (s, p) =>
            {
                this.toolsLabel.Location = new Point(this.fileLabel.Right, this.fileLabel.Top);
            };
            // 
            // helpLabel
            // 
            this.helpLabel.AutoSize = true;
            this.helpLabel.ContextMenu = this.helpMenu;
            this.helpLabel.Location = new System.Drawing.Point(181, 7);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new System.Drawing.Size(0, 30);
            this.helpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.helpLabel.TabIndex = 7;
            this.helpLabel.Font = new Font("Roboto", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLabel.MouseEnter += new System.EventHandler(menuLabel_MouseEnter);
            this.helpLabel.MouseLeave += new System.EventHandler(menuLabel_MouseLeave);
            this.helpLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.helpLabel_MouseDown);
            this.toolsLabel.LocationChanged += (s, p) =>
            {
                this.helpLabel.Location = new Point(this.toolsLabel.Right, this.fileLabel.Top);
            };
            // 
            // StatusAreaWindow1
            // 
            this.StatusAreaWindow1.BackColor = System.Drawing.Color.Transparent;
            this.StatusAreaWindow1.Location = new System.Drawing.Point(10, 235);
            this.StatusAreaWindow1.Name = "StatusAreaWindow1";
            this.StatusAreaWindow1.Size = new System.Drawing.Size(170, 44);
            this.StatusAreaWindow1.TabIndex = 37;
            this.StatusAreaWindow1.ForeColor = BitmapBmpLibraryControl.ColorHelper.FromHtml("03AA6D");
            // 
            // panelWindowTitle
            // 
            this.panelWindowTitle.Controls.Add(this.closeButton);
            this.panelWindowTitle.Controls.Add(this.minimizeButton);
            this.panelWindowTitle.Controls.Add(this.pictureTitleLogo);
            this.panelWindowTitle.Controls.Add(this.nameLabel);
            this.panelWindowTitle.Location = new System.Drawing.Point(0, 0);
            this.panelWindowTitle.Name = "panelWindowTitle";
            this.panelWindowTitle.Size = new System.Drawing.Size(555, 30);
            this.panelWindowTitle.TabIndex = 41;
            this.panelWindowTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.form_MouseUp);
            this.panelWindowTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.form_MoveForm);
            this.panelWindowTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);

            this.nameLabel.Visible = true;
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "";
            this.nameLabel.Location = new System.Drawing.Point(190, 0);
            this.nameLabel.Size = new System.Drawing.Size(300, 30);
            this.nameLabel.BackColor = Color.Transparent;
            this.nameLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.form_MouseUp);
            this.nameLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.form_MoveForm);
            this.nameLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nameLabel.Parent = this.panelWindowTitle;
            this.nameLabel.Font = new System.Drawing.Font("Roboto", 11F, FontStyle.Bold);

            this.helpLabel.LocationChanged += (o, p) =>
            {
                var padding = 10;
                var left = Math.Max(192, this.helpLabel.Right + padding);
                this.nameLabel.Location = new Point(left, this.nameLabel.Location.Y);
                this.nameLabel.Size = new Size(this.minimizeButton.Left - left - padding, this.nameLabel.Height);
            };

            // 
            // closeButton
            // 
            this.closeButton.ButtonImage = null;
            this.closeButton.ButtonText = "";
            this.closeButton.Location = new System.Drawing.Point(530, 8);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(11, 10);
            this.closeButton.Enabled = true;
            this.closeButton.TabIndex = 39;
            this.closeButton.Tooltip = "";
            this.closeButton.Visible = true;
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.EventButton += new ButtonControl.MyEventHandler(closeButton_EventButton);
            // 
            // minimizeButton
            // 
            this.minimizeButton.ButtonImage = null;
            this.minimizeButton.ButtonText = "";
            this.minimizeButton.Location = new System.Drawing.Point(515, 8);
            this.minimizeButton.Name = "minimizeButton";
            this.minimizeButton.Size = new System.Drawing.Size(11, 10);
            this.minimizeButton.Enabled = true;
            this.minimizeButton.TabIndex = 38;
            this.minimizeButton.Tooltip = "";
            this.minimizeButton.Visible = true;
            this.minimizeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.minimizeButton.EventButton += new ButtonControl.MyEventHandler(minimizeButton_EventButton);
            // 
            // pictureTitleLogo
            // 
            this.pictureTitleLogo.Location = new System.Drawing.Point(10, 3);
            this.pictureTitleLogo.Name = "pictureBox3";
            this.pictureTitleLogo.Size = new System.Drawing.Size(1, 1);
            this.pictureTitleLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureTitleLogo.TabIndex = 37;
            this.pictureTitleLogo.TabStop = false;
            this.pictureTitleLogo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.form_MouseUp);
            this.pictureTitleLogo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.form_MoveForm);
            this.pictureTitleLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            this.pictureTitleLogo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.hiddenMenu_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenu = this.notifyIconContextMenu;
            this.notifyIcon1.Text = "Microsoft Campus Manager - Student";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
            // 
            // notifyIconContextMenu
            // 
            this.notifyIconContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem13,
            this.menuItem14});
            this.notifyIconContextMenu.Popup += new System.EventHandler(this.notifyIconContextMenu_Popup);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 0;
            this.menuItem13.Text = "Menuitem";
            this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 1;
            this.menuItem14.Text = "Menuitem";
            this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
            // 
            // errorTimer
            // 
            this.errorTimer.Interval = 1000;
            this.errorTimer.Tick += new System.EventHandler(this.errorTimer_Tick);
            // 
            // timerStartup
            // 
            this.timerStartup.Interval = 1000;
            this.timerStartup.Tick += new System.EventHandler(this.timerStartup_Tick);
            // 
            // timerTest
            // 
            this.timerTest.Interval = 1000;
            this.timerTest.Tick += new System.EventHandler(this.timerTest_Tick);
            // 
            // buttonTrashFile
            // 
            
            this.buttonTrashFile.Location = new System.Drawing.Point(8, 48);
            this.buttonTrashFile.Name = "buttonTrashFile";
            this.buttonTrashFile.Size = new System.Drawing.Size(18, 18);
            this.buttonTrashFile.TabIndex = 42;
            this.buttonTrashFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonTrashFile.Image")));
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(448, 266);
            this.ControlBox = false;

            this.Controls.Add(this.buttonTrashFile);
            this.Controls.Add(this.panelWindowTitle);
            this.Controls.Add(this.StatusAreaWindow1);

            this.panelWindowTitle.Controls.Add(this.helpLabel);
            this.panelWindowTitle.Controls.Add(this.toolsLabel);
            this.panelWindowTitle.Controls.Add(this.fileLabel);

            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(-190, -290);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.panelWindowTitle.ResumeLayout(false);
            this.ResumeLayout(false);


        }

	}
}

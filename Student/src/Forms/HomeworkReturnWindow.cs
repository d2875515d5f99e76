/*
 * Lets the user collect homework files by browsing or by drag and drop, lists them with size, date
 * and status, and queues them for a background sender. Every added file goes through ProcessFile,
 * which refuses to replace a same-named entry that is Sending or Delivered and asks before
 * replacing one that is Undelivered or Error. The send button copies eligible entries into
 * homeworkFilesForSend, and SendThread polls every 50 ms. It waits while any listed file is
 * Sending, then marks one queued file Sending and raises homeworkNewFile for it. The host reports
 * the outcome through SetCommand with UpdateFileTransferStatus, which lets the send thread pick
 * its next file. Both lists are read by the send thread and the UI thread under their SyncRoot
 * locks.
 */
namespace StudentApplication.Forms
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;

  public class HomeworkReturnWindow : System.Windows.Forms.Form
  {
    /// <summary>
    /// Signature of homeworkNewFile; the send thread always passes a list holding exactly one file,
    /// whose status it has just set to Sending.
    /// </summary>
    public delegate void HomeworkNewFile(ArrayList files);

    /// <summary>
    /// Parameterless delegate used only to re-queue UpdateFileareaListView onto the UI thread
    /// through BeginInvoke.
    /// </summary>
    private delegate void updateListBoxColor();

    //Class members for thread safe filelist operation.
    private ArrayList homeworkFiles = new ArrayList();
    /// <summary>
    /// Filled by the send button. Entries are removed only when their file is deleted, so the send
    /// thread skips those no longer Undelivered or Error.
    /// </summary>
    private ArrayList homeworkFilesForSend = new ArrayList();
    /// <summary>
    /// The menu holds only deleteMenuItem and is attached to the list view by the styled
    /// constructor, and only when both of its arguments are non-null.
    /// </summary>
    private ContextMenu deleteContextMenu = new ContextMenu();
    private MenuItem deleteMenuItem = new MenuItem();
    /// <summary>
    /// Raised on the send thread, not the UI thread, while that thread holds the
    /// homeworkFilesForSend lock.
    /// </summary>
    public event HomeworkNewFile homeworkNewFile;

    /// <summary>
    /// Set only by CloseWindow; while false, FormClosing cancels every close whose reason is
    /// UserClosing.
    /// </summary>
    private bool validClose;

    /// <summary>
    /// Localized texts supplied through SetProperty; replaceMessageBoxTitleText also serves as the
    /// title of the cannot-replace and could-not-delete boxes.
    /// </summary>
    private string replaceMessageBoxText;
    private string replaceMessageBoxTitleText;
    private string cannotReplaceText;
    private string couldNotDeleteText;

    /// <summary>
    /// SendThread reads m_Running on each pass, and FormClosing clears it to end the loop.
    /// </summary>
    private Thread m_SendThread;
    private bool m_Running;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListView fileareaListView;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.ColumnHeader columnName;
    private System.Windows.Forms.ColumnHeader columnSize;
    private System.Windows.Forms.ColumnHeader columnModified;
    private System.Windows.Forms.GroupBox groupBox;
    private System.Windows.Forms.ColumnHeader columnStatus;
    private System.Windows.Forms.Button sendButton;

    #region Ctor and initialisation
    /// <summary>
    /// Builds the controls only. No send thread is started, so files queued by the send button are
    /// never handed to homeworkNewFile.
    /// </summary>
    public HomeworkReturnWindow()
    {
      InitializeComponent();
    }
    /// <summary>
    /// The send thread starts before the null check, so it runs even when styling, the context menu
    /// and activation are skipped by the early return.
    /// </summary>
    public HomeworkReturnWindow(ref StyleGuide styleGuide, ref BitmapBmpLibraryControl.BitmapBmpControl bmpLibrary)
    {
      //Building GUI
      this.InitializeComponent();

      //Start send thread
      m_SendThread = new Thread(new ThreadStart(SendThread));
      // Set before Start so the loop's first test in SendThread sees true.
      m_Running = true;
      m_SendThread.Start();

      //Image size fix
      if (styleGuide == null || bmpLibrary == null)
        return;


      this.BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);

      // Fetched only for its dimensions, which are used to size both buttons to match their image.
      Image tempIm = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.ButtonControl_VistaStandard_L);

      this.browseButton.Image = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.ButtonControl_VistaStandard_L);
      this.browseButton.Width = tempIm.Width;
      this.browseButton.Height = tempIm.Height;

      this.sendButton.Image = bmpLibrary.GetImage(BitmapBmpLibraryControl.BitmapLibrary.ButtonControl_VistaStandard_L);
      this.sendButton.Width = tempIm.Width;
      this.sendButton.Height = tempIm.Height;

      //Event linking and adding context menu
      this.deleteContextMenu.MenuItems.Add(this.deleteMenuItem);
      // Right-click delete and the Delete key both lead to ProcessSelectedFileDelete.
      this.fileareaListView.ContextMenu = this.deleteContextMenu;
      this.deleteMenuItem.Click += new EventHandler(deleteMenuItem_Click);

      //Activating window and making it visible
      this.Activate();		//Bring the window to the front of other windows
      BringToFront();			//Bring the window to the front of its own windows

    }
    #endregion

    #region GUI manipulation and controlling.
    /// <summary>
    /// Only UpdateFileareaListView is handled, and any other value is ignored. It may be called
    /// from any thread because the refresh marshals itself onto the UI thread.
    /// </summary>
    public void SetCommand(HRControlType control)
    {
      switch (control)
      {
        case HRControlType.UpdateFileareaListView:
          UpdateFileareaListView();
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// Entry point for transfer results. The listed file is matched by full path without regard to
    /// case, and only its Status is copied before the list is redrawn.
    /// </summary>
    public void SetCommand(HRControlType control, HomeworkFile file)
    {
      switch (control)
      {
        case HRControlType.UpdateFileTransferStatus:
          ChangeFileTransferStatus(file);
          UpdateFileareaListView();
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// Routes localized texts to controls, message boxes and the status table. Unlike
    /// UpdateFileareaListView, it does not check InvokeRequired.
    /// </summary>
    public void SetProperty(HRControlType control, string text)
    {
      switch (control)
      {
        case HRControlType.WindowTitleText:
          this.Text = text;
          break;
        case HRControlType.BrowseButtonText:
          browseButton.Text = text;
          break;
        case HRControlType.SendButtonText:
          sendButton.Text = text;
          break;
        case HRControlType.columnNameText:
          // Indexes 0 to 3 follow the column order set in InitializeComponent: name, size,
          // modified, status.
          fileareaListView.Columns[0].Text = text;
          break;
        case HRControlType.columnSizeText:
          fileareaListView.Columns[1].Text = text;
          break;
        case HRControlType.columnModifiedText:
          fileareaListView.Columns[2].Text = text;
          break;
        case HRControlType.columnStatusText:
          fileareaListView.Columns[3].Text = text;
          break;
        case HRControlType.groupBoxText:
          groupBox.Text = text;
          break;
        case HRControlType.StatusUndelivered:
          // These four cases write HomeworkFile's static status table, which all instances share;
          // until a status's text is set, StatusString returns null for it.
          HomeworkFile.SetProperty(HRFileStatus.Undelivered, text);
          break;
        case HRControlType.StatusSending:
          HomeworkFile.SetProperty(HRFileStatus.Sending, text);
          break;
        case HRControlType.StatusDelivered:
          HomeworkFile.SetProperty(HRFileStatus.Delivered, text);
          break;
        case HRControlType.StatusError:
          HomeworkFile.SetProperty(HRFileStatus.Error, text);
          break;
        case HRControlType.ReplaceMessageBoxText:
          this.replaceMessageBoxText = text;
          break;
        case HRControlType.ReplaceMessageBoxTitleText:
          this.replaceMessageBoxTitleText = text;
          break;
        case HRControlType.CannotReplaceText:
          this.cannotReplaceText = text;
          break;
        case HRControlType.CouldNotDeleteText:
          this.couldNotDeleteText = text;
          break;
        case HRControlType.ContextMenuDeleteText:
          deleteMenuItem.Text = text;
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// Close raises FormClosing with reason UserClosing, which is cancelled unless validClose is
    /// already true, so the flag must be set first.
    /// </summary>
    public void CloseWindow()
    {
      this.validClose = true;
      Close();
    }
    #endregion

    /// <summary>
    /// The close button and Alt+F4 are blocked until CloseWindow runs. Other reasons proceed, clear
    /// m_Running so the send loop stops at its next check, and wait up to 100 ms on the thread.
    /// </summary>
    private void HomeworkReturnWindow_FormClosing(object sender, FormClosingEventArgs e)
    {
      //Cancel window closing, if window close event is user by user.
      if (e.CloseReason == CloseReason.UserClosing && !this.validClose)
      {//Disable close button and alt+f4
        e.Cancel = true;
        return;
      }

      //Stop thread if app is closing.
      m_Running = false;
      if (m_SendThread != null && m_SendThread.Join(100) == true)
      {
        m_SendThread.Abort();
        m_SendThread = null;
      }

    }

    #region Listview click event methods
    /// <summary>
    /// Each chosen path goes through ProcessFile, and the list is redrawn once after all of them;
    /// Cancel leaves the list untouched.
    /// </summary>
    private void browseButton_Click(object sender, System.EventArgs e)
    {
      OpenFileDialog browseFileDialog = new OpenFileDialog();
      browseFileDialog.Multiselect = true;

      if (browseFileDialog.ShowDialog() == DialogResult.OK)
      {
        foreach (string file in browseFileDialog.FileNames)
          ProcessFile(new HomeworkFile(file));

        UpdateFileareaListView();
      }
    }
    #endregion

    #region DragDrop methods
    /// <summary>
    /// Paths that are not existing files, such as dropped folders, fail File.Exists and are
    /// skipped.
    /// </summary>
    private void fileareaListView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
        foreach (string file in files)
        {
          if (System.IO.File.Exists(file))
            ProcessFile(new HomeworkFile(file));
        }
        UpdateFileareaListView();
        this.Activate();		//Bring the window to the front of other windows
        BringToFront();			//Bring the window to the front of its own windows
      }
    }
    #endregion

    #region File management methods
    /// <summary>
    /// Check if file allready exists in list and take appropriate action.
    /// </summary>
    /// <param name="homeworkFile"></param>
    private void ProcessFile(HomeworkFile homeworkFile)
    {
      HomeworkFile foundFile;
      // Duplicates are matched by file name alone, case-sensitively, so C:\A\report.pdf and
      // D:\B\report.pdf count as the same entry.
      if (AlreadyContainsFile(homeworkFile.Name, out foundFile))
      {
        switch (foundFile.Status)
        {
          case HRFileStatus.Sending:
          case HRFileStatus.Delivered:
            //Already delivering -> cant do anything
            ShowCannotReplaceError(homeworkFile.Name);
            break;
          case HRFileStatus.Undelivered:
          case HRFileStatus.Error:
            //Can be replaced. Show messagebox
            if (ShowReplaceMessageBox(homeworkFile.Name))
              ReplaceHomeworkFile(foundFile, homeworkFile);
            break;
          default:
            break;
        }
      }
      else
      {
        // Locked because the send thread scans homeworkFiles through IsSending.
        lock (this.homeworkFiles.SyncRoot)
        {
          this.homeworkFiles.Add(homeworkFile);
        }
      }
    }
    private void ShowCannotReplaceError(string filename)
    {
      MessageBox.Show(this, filename + " " + this.cannotReplaceText, this.replaceMessageBoxTitleText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	  Activate();
	  BringToFront();
    }
    /// <summary>
    /// ArrayList.IndexOf compares by reference here, as HomeworkFile does not override Equals. The
    /// replacement keeps the old entry's position, and nothing happens if the old entry is no
    /// longer listed.
    /// </summary>
    private void ReplaceHomeworkFile(object fileToReplace, HomeworkFile replacingFile)
    {
      lock (this.homeworkFiles.SyncRoot)
      {
        int foundIndex = this.homeworkFiles.IndexOf(fileToReplace);
        if (foundIndex > -1)
        {
          this.homeworkFiles[foundIndex] = replacingFile;
        }
      }
    }
    /// <summary>
    /// Only Yes returns true; No or dismissing the box returns false.
    /// </summary>
    private bool ShowReplaceMessageBox(string filename)
    {
      DialogResult ret = MessageBox.Show(this, filename + " " + this.replaceMessageBoxText, this.replaceMessageBoxTitleText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
	  Activate();
	  BringToFront();

      if (ret == DialogResult.Yes)
        return true;

      return false;
    }
    /// <summary>
    /// Returns the first entry whose name equals the given one exactly. The lock is released before
    /// the caller acts on the result.
    /// </summary>
    private bool AlreadyContainsFile(string file, out HomeworkFile outFile)
    {
      lock (this.homeworkFiles.SyncRoot)
      {
        foreach (HomeworkFile homeworkFile in this.homeworkFiles)
        {
          if (homeworkFile.Name == file)
          {
            outFile = homeworkFile;
            return true;
          }
        }
      }
      outFile = null;
      return false;
    }
    /// <summary>
    /// Case-insensitive full-path match: "c:\hw\a.pdf" matches "C:\HW\A.PDF". Only the first match
    /// is updated, and an unknown path is ignored.
    /// </summary>
    private void ChangeFileTransferStatus(HomeworkFile ofile)
    {
      lock (this.homeworkFiles.SyncRoot)
      {
        foreach (HomeworkFile homeworkFile in this.homeworkFiles)
        {
          if (homeworkFile.FullName.ToUpperInvariant().Equals(ofile.FullName.ToUpperInvariant()) == true)
          {
            homeworkFile.Status = ofile.Status;
            return;
          }
        }
      }
    }
    /// <summary>
    /// Off the UI thread, it re-queues itself with BeginInvoke and returns before the redraw
    /// happens. On the UI thread, it rebuilds every row from homeworkFiles, so the current
    /// selection is lost.
    /// </summary>
    private void UpdateFileareaListView()
    {
      if (this.InvokeRequired == true)
      {
        if (this.InvokeRequired == true)
        {
          this.BeginInvoke(new updateListBoxColor(UpdateFileareaListView));
          return;
        }
      }

      this.fileareaListView.BeginUpdate();
      this.fileareaListView.Items.Clear();
      lock (this.homeworkFiles.SyncRoot)
      {
        foreach (HomeworkFile homeworkFile in this.homeworkFiles)
        {
          ListViewItem listItem = new ListViewItem(homeworkFile.Name);
          // HomeworkFile.Size uses integer division: 1536 bytes shows as "1 kB" and 1023 as "1023
          // bytes".
          listItem.SubItems.Add(homeworkFile.Size);
          listItem.SubItems.Add(homeworkFile.LastModified);
          listItem.SubItems.Add(homeworkFile.StatusString);
          this.fileareaListView.Items.Add(listItem);
        }
      }
      this.fileareaListView.EndUpdate();
      fileareaListView.Invalidate();
      fileareaListView.Update();
    }
    #endregion

    #region Homework return files sending
    /// <summary>
    /// Only file-drop data is accepted; with None, DragDrop is not raised.
    /// </summary>
    private void fileareaListView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
        e.Effect = DragDropEffects.All;
      else
        e.Effect = DragDropEffects.None;
    }
    /// <summary>
    /// Queues every listed Undelivered or Error file not already queued, with Contains comparing by
    /// reference. Locks are taken homeworkFiles first, then homeworkFilesForSend.
    /// </summary>
    private void sendButton_Click(object sender, System.EventArgs e)
    {
      lock (this.homeworkFiles.SyncRoot)
      {
        foreach (HomeworkFile homeworkFile in this.homeworkFiles)
        {
          if (homeworkFilesForSend.Contains(homeworkFile) == false)
          {
            if (homeworkFile.Status == HRFileStatus.Undelivered || homeworkFile.Status == HRFileStatus.Error)
            {
              lock (this.homeworkFilesForSend.SyncRoot)
              {
                this.homeworkFilesForSend.Add(homeworkFile);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// A single Sending entry anywhere in the list blocks the send loop, which keeps transfers to
    /// one file at a time.
    /// </summary>
    private bool IsSending()
    {
      lock (this.homeworkFiles.SyncRoot)
      {
        foreach (HomeworkFile homeworkFile in this.homeworkFiles)
        {
          if (homeworkFile.Status == HRFileStatus.Sending)
            return true;
        }
      }
      return false;
    }
    private void SendThread()
    {
      try
      {
        while (m_Running == true)
        {
          if (IsSending() == true)
          {//Currently 1 file is sending. Wait 50ms and continue.
            Thread.Sleep(50);
            continue;
          }
          // The queue lock is held through the sleeps below and through the homeworkNewFile call.
          lock (this.homeworkFilesForSend.SyncRoot)
          {
            if (this.homeworkFilesForSend.Count == 0)
            {//Nothing to send, wait 50ms and continue
              Thread.Sleep(50);
              continue;
            }

            // Scans the queue in order and takes the first Undelivered or Error entry. Each other
            // entry costs 50 ms first, so three Delivered entries ahead delay it by 150 ms.
            foreach (HomeworkFile homeworkFile in this.homeworkFilesForSend)
            {
              if (homeworkFile.Status != HRFileStatus.Undelivered && homeworkFile.Status != HRFileStatus.Error)
              {
                Thread.Sleep(50);
              }
              else
              {
                // Set before the refresh and the event so that IsSending holds the next pass until
                // the host reports a new status.
                homeworkFile.Status = HRFileStatus.Sending;
                ArrayList files = new ArrayList();
                files.Add(homeworkFile);
                UpdateFileareaListView();
                // Invoked synchronously on this thread; break limits each pass to one file.
                this.homeworkNewFile(files);
                break;
              }
            }
          }//END lock
        }
      }
      catch (ThreadAbortException)
      {
      }
    }
    #endregion


    #region File management keyboard operations
    /// <summary>
    /// Same path as the context menu's delete item.
    /// </summary>
    private void fileareaListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        ProcessSelectedFileDelete();
      }
    }
    #endregion

    /// <summary>
    /// Builds one message from couldNotDeleteText followed by each refused name on its own line.
    /// </summary>
    private void ProcessSelectedFileDelete()
    {
      ArrayList undeletableFiles;
      if (DeleteSelectedFiles(out undeletableFiles) == false)
      {
        string errorText = "";
        foreach (string f in undeletableFiles)
        {
          errorText += "\n" + f;
        }
        MessageBox.Show(this, this.couldNotDeleteText + errorText, this.replaceMessageBoxTitleText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		Activate();
		BringToFront();
        //Display error messages.
      }
    }

    /// <summary>
    /// Rows are looked up by their text, which is the file name. Undelivered and Error files leave
    /// the send queue first and then the list. Sending and Delivered files are refused. Returns
    /// true, with undeletableFiles left null, when nothing was refused.
    /// </summary>
    private bool DeleteSelectedFiles(out ArrayList undeletableFiles)
    {
      undeletableFiles = null;
      foreach (ListViewItem item in fileareaListView.SelectedItems)
      {
        HomeworkFile foundFile;
        if (AlreadyContainsFile(item.Text, out foundFile))
        {
          switch (foundFile.Status)
          {
            case HRFileStatus.Undelivered:
            case HRFileStatus.Error:
              lock (this.homeworkFilesForSend.SyncRoot)
              {
                this.homeworkFilesForSend.Remove(foundFile);
              }
              lock (this.homeworkFiles.SyncRoot)
              {
                this.homeworkFiles.Remove(foundFile);
              }
              break;
            case HRFileStatus.Sending:
            case HRFileStatus.Delivered:
              if (undeletableFiles == null)
              {
                undeletableFiles = new ArrayList();
              }
              undeletableFiles.Add(foundFile.Name);
              break;
            default:
              break;
          }
        }
      }
      // Runs on the UI thread here, so the rows are rebuilt before this method returns.
      UpdateFileareaListView();
      if (undeletableFiles == null)
        return true;

      return false;
    }

    /// <summary>
    /// Same path as the Delete key.
    /// </summary>
    private void deleteMenuItem_Click(object sender, EventArgs e)
    {
      ProcessSelectedFileDelete();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls and attaches the drag, key, click and closing handlers;
    /// the delete context menu is attached elsewhere.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeworkReturnWindow));
      this.fileareaListView = new System.Windows.Forms.ListView();
      this.columnName = new System.Windows.Forms.ColumnHeader();
      this.columnSize = new System.Windows.Forms.ColumnHeader();
      this.columnModified = new System.Windows.Forms.ColumnHeader();
      this.columnStatus = new System.Windows.Forms.ColumnHeader();
      this.browseButton = new System.Windows.Forms.Button();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.sendButton = new System.Windows.Forms.Button();
      this.groupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // fileareaListView
      // 
      this.fileareaListView.AllowDrop = true;
      this.fileareaListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.fileareaListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnSize,
            this.columnModified,
            this.columnStatus});
      this.fileareaListView.FullRowSelect = true;
      this.fileareaListView.Location = new System.Drawing.Point(6, 19);
      this.fileareaListView.Name = "fileareaListView";
      this.fileareaListView.Size = new System.Drawing.Size(580, 347);
      this.fileareaListView.TabIndex = 0;
      this.fileareaListView.UseCompatibleStateImageBehavior = false;
      this.fileareaListView.View = System.Windows.Forms.View.Details;
      this.fileareaListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.fileareaListView_DragDrop);
      this.fileareaListView.DragEnter += new System.Windows.Forms.DragEventHandler(this.fileareaListView_DragEnter);
      this.fileareaListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.fileareaListView_KeyUp);
      // 
      // columnName
      // 
      this.columnName.Text = "columnName";
      this.columnName.Width = 221;
      // 
      // columnSize
      // 
      this.columnSize.Text = "columnSize";
      this.columnSize.Width = 100;
      // 
      // columnModified
      // 
      this.columnModified.Text = "columnModified";
      this.columnModified.Width = 145;
      // 
      // columnStatus
      // 
      this.columnStatus.Text = "columnStatus";
      this.columnStatus.Width = 92;
      // 
      // browseButton
      // 
      this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.browseButton.Location = new System.Drawing.Point(6, 372);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 1;
      this.browseButton.Text = "browseButton";
      this.browseButton.UseVisualStyleBackColor = false;
      this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
      // 
      // groupBox
      // 
      this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox.Controls.Add(this.sendButton);
      this.groupBox.Controls.Add(this.browseButton);
      this.groupBox.Controls.Add(this.fileareaListView);
      this.groupBox.Location = new System.Drawing.Point(12, 12);
      this.groupBox.Name = "groupBox";
      this.groupBox.Size = new System.Drawing.Size(592, 401);
      this.groupBox.TabIndex = 2;
      this.groupBox.TabStop = false;
      this.groupBox.Text = "groupBox1";
      // 
      // sendButton
      // 
      this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.sendButton.Location = new System.Drawing.Point(511, 372);
      this.sendButton.Name = "sendButton";
      this.sendButton.Size = new System.Drawing.Size(75, 23);
      this.sendButton.TabIndex = 1;
      this.sendButton.Text = "sendButton";
      this.sendButton.UseVisualStyleBackColor = true;
      this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
      // 
      // HomeworkReturnWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(616, 425);
      this.Controls.Add(this.groupBox);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "HomeworkReturnWindow";
      this.Text = "frmHomeworkReturn";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HomeworkReturnWindow_FormClosing);
      this.groupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}

namespace Whiteboard
{
    using DrawControl;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using Whiteboard.Common;

    /// <summary>
    /// The whiteboard window that Client runs: a DrawControl Canvas (OwnerType.Whiteboard) with its
    /// tools. A shape drawn here goes out through ClientSendObjectEvent, any other change of the
    /// board through ClientSendDataEvent; what the others send comes in through DataReceived.
    /// </summary>
    public class FrmMain : Form
    {
        public event ClientSendData ClientSendDataEvent;
        public event ClientSendObject ClientSendObjectEvent;
        public event ClientSendMessageString ClientSendMsgEvent;
        public event ClientSendCurrentCulture ClientSendCurrentCulture;
        public event ClientSendClose ClientSendCloseEvent;
        public event ClientSendFitToScreen ClientSendFitToScreen;
        public event ClientSendAutoPaste ClientSendAutoPaste;

        private Canvas m_Canvas;
        private ToolStrip m_ToolStrip;
        private ToolStripButton m_BtnUndo;
        private StatusStrip m_StatusStrip;
        private ToolStripStatusLabel m_StatusLabel;
        private ContextMenuStrip m_ContextMenu;
        private ToolStripMenuItem m_MenuPaste;
        private ToolStripMenuItem m_MenuColor;
        private ToolStripMenuItem m_MenuWidth;
        private string m_Language = "en";
        private bool m_IsRequestingClose;
        private int m_UpComingBytes;

        public FrmMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_Canvas = new Canvas();
            this.m_Canvas.Initialize();
            this.m_Canvas.Type = Canvas.OwnerType.Whiteboard;
            this.m_Canvas.Connected = true;
            this.m_Canvas.GraphAdded += new GraphAddedHandler(m_Canvas_GraphAdded);
            this.m_Canvas.GraphChanged += new GraphChangedHandler(m_Canvas_GraphChanged);
            this.m_Canvas.UndoEnabled += new UndoEnabledHandler(m_Canvas_UndoEnabled);
            this.m_Canvas.PasteEnabled += new PasteEnabledHandler(m_Canvas_PasteEnabled);
            this.m_Canvas.ShowContextMenu += new ContextMenuColorAndWidthHandler(m_Canvas_ShowContextMenu);

            this.m_ToolStrip = new ToolStrip();
            AddTool("Select", Canvas.UtilType.Selection);
            AddTool("Pointer", Canvas.UtilType.Pointer);
            AddTool("Line", Canvas.UtilType.Line);
            AddTool("Arrow", Canvas.UtilType.Arrow);
            AddTool("Rectangle", Canvas.UtilType.Rectangle);
            AddTool("Ellipse", Canvas.UtilType.Ellipse);
            AddTool("Free hand", Canvas.UtilType.FreeHand);
            AddTool("Text", Canvas.UtilType.Text);
            this.m_ToolStrip.Items.Add(new ToolStripSeparator());
            this.m_ToolStrip.Items.Add("Colour...", null, new EventHandler(Color_Click));
            this.m_BtnUndo = new ToolStripButton("Undo", null, new EventHandler(Undo_Click));
            this.m_BtnUndo.Enabled = false;
            this.m_ToolStrip.Items.Add(this.m_BtnUndo);
            this.m_ToolStrip.Items.Add("Save...", null, new EventHandler(Save_Click));
            this.m_ToolStrip.Items.Add("Close", null, new EventHandler(Close_Click));
            CheckTool(Canvas.UtilType.FreeHand);

            this.m_ContextMenu = new ContextMenuStrip();
            this.m_ContextMenu.Items.Add("Cut", null, delegate { this.m_Canvas.CutToClipboard(); });
            this.m_ContextMenu.Items.Add("Copy", null, delegate { this.m_Canvas.CopyToClipboard(); });
            this.m_MenuPaste = new ToolStripMenuItem("Paste", null, delegate { this.m_Canvas.PasteFromClipboard(); });
            this.m_MenuPaste.Enabled = false;
            this.m_ContextMenu.Items.Add(this.m_MenuPaste);
            this.m_ContextMenu.Items.Add("Delete", null, delegate { this.m_Canvas.DeleteSelected(); });
            this.m_MenuColor = new ToolStripMenuItem("Colour...", null, new EventHandler(Color_Click));
            this.m_ContextMenu.Items.Add(this.m_MenuColor);
            this.m_MenuWidth = new ToolStripMenuItem("Width");
            foreach(int width in new int[] { 1, 2, 4, 8 })
            {
                int penWidth = width;
                this.m_MenuWidth.DropDownItems.Add(width.ToString(), null, delegate { this.m_Canvas.SetPenWidth(penWidth, true); });
            }
            this.m_ContextMenu.Items.Add(this.m_MenuWidth);
            this.m_ContextMenu.Items.Add("Bring to front", null, delegate { this.m_Canvas.SetBringToFront(); });
            this.m_ContextMenu.Items.Add("Send to back", null, delegate { this.m_Canvas.SetSendToBack(); });

            this.m_StatusStrip = new StatusStrip();
            this.m_StatusLabel = new ToolStripStatusLabel();
            this.m_StatusStrip.Items.Add(this.m_StatusLabel);

            this.Controls.Add(this.m_Canvas);
            this.Controls.Add(this.m_ToolStrip);
            this.Controls.Add(this.m_StatusStrip);
            this.ClientSize = new Size(926, 681);
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(180, 44);
            this.Name = "FrmMain";
            this.Text = "Whiteboard";
        }

        private void AddTool(string text, Canvas.UtilType util)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.Tag = util;
            button.Click += delegate
            {
                this.m_Canvas.SetActiveUtil(util);
                CheckTool(util);
            };
            this.m_ToolStrip.Items.Add(button);
        }

        private void CheckTool(Canvas.UtilType util)
        {
            foreach(ToolStripItem item in this.m_ToolStrip.Items)
            {
                if(item is ToolStripButton && item.Tag is Canvas.UtilType)
                    ((ToolStripButton)item).Checked = (Canvas.UtilType)item.Tag == util;
            }
        }

        /// <summary>
        /// Culture of the window (set by the Client from its Language property).
        /// </summary>
        public string Language
        {
            get { return m_Language; }
            set
            {
                m_Language = value;
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(value);
                }
                catch(ArgumentException)
                {
                }
            }
        }

        public bool FitBackgroundImageToScreen
        {
            get { return this.m_Canvas.FitBackgroundImageToScreen; }
            set { this.m_Canvas.FitBackgroundImageToScreen = value; }
        }

        /// <summary>
        /// A picture put on the clipboard becomes the background at once.
        /// </summary>
        public bool AutoPaste
        {
            set { this.m_Canvas.IsAutoPaste = value; }
        }

        /// <summary>
        /// True once the window has begun to close (CloseGUI has run).
        /// </summary>
        public bool IsRequestingClose
        {
            get { return m_IsRequestingClose; }
        }

        /// <summary>
        /// Size of the board that is on its way while the form is locked.
        /// </summary>
        public int UpComingBytSize
        {
            set { m_UpComingBytes = value; }
        }

        /// <summary>
        /// Locks the board while the whole board is being received, unlocks it after.
        /// </summary>
        public bool LockForm
        {
            set
            {
                this.m_Canvas.Enabled = !value;
                this.m_ToolStrip.Enabled = !value;
                this.m_StatusLabel.Text = value ? "Receiving the whiteboard (" + m_UpComingBytes + " bytes)..." : string.Empty;
            }
        }

        /// <summary>
        /// Ends the window's part in the session: nothing drawn from now on is sent.
        /// </summary>
        public void CloseGUI()
        {
            m_IsRequestingClose = true;
            this.m_Canvas.Connected = false;
        }

        /// <summary>
        /// A change of the board sent by another participant.
        /// </summary>
        public void DataReceived(object data)
        {
            this.m_Canvas.Received(data);
        }

        /// <summary>
        /// Saves the board (background and shapes) as a picture. With ask the user picks the file;
        /// without it the picture goes to a new file "Whiteboard date time.png" in the documents folder.
        /// </summary>
        public void Save(bool ask)
        {
            string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "Whiteboard " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".png");
            if(ask)
            {
                using(SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp";
                    dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                    dialog.FileName = Path.GetFileName(fileName);
                    if(dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    fileName = dialog.FileName;
                }
            }
            ImageFormat format = ImageFormat.Png;
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if(extension == ".jpg" || extension == ".jpeg")
                format = ImageFormat.Jpeg;
            else if(extension == ".bmp")
                format = ImageFormat.Bmp;

            // The canvas copies its background and shapes into Drawing on its next paint.
            this.m_Canvas.DrawBitmap = true;
            this.m_Canvas.Refresh();
            try
            {
                this.m_Canvas.Drawing.Save(fileName, format);
            }
            catch(Exception e)
            {
                MessageBox.Show(this, e.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if(this.m_Canvas.Drawing != null)
                    this.m_Canvas.Drawing.Dispose();
                this.m_Canvas.Drawing = null;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The Client answers by setting these properties.
            if(ClientSendCurrentCulture != null)
                ClientSendCurrentCulture();
            if(ClientSendFitToScreen != null)
                ClientSendFitToScreen();
            if(ClientSendAutoPaste != null)
                ClientSendAutoPaste();
        }

        private void m_Canvas_GraphAdded(GraphBase graph)
        {
            if(ClientSendObjectEvent != null)
                ClientSendObjectEvent(graph);
        }

        private void m_Canvas_GraphChanged(ArrayList message)
        {
            if(ClientSendDataEvent != null)
                ClientSendDataEvent(message);
        }

        private void m_Canvas_UndoEnabled(bool undoEnabled)
        {
            this.m_BtnUndo.Enabled = undoEnabled;
        }

        private void m_Canvas_PasteEnabled(bool pasteEnabled)
        {
            this.m_MenuPaste.Enabled = pasteEnabled;
        }

        /// <summary>
        /// whichMenu: 0 empty space, 1 mixed or pictures, 2 pointers, 3 text, 4 drawings.
        /// </summary>
        private void m_Canvas_ShowContextMenu(int whichMenu, Point point)
        {
            foreach(ToolStripItem item in this.m_ContextMenu.Items)
                item.Visible = whichMenu != 0 || item == this.m_MenuPaste;
            this.m_MenuColor.Visible = whichMenu == 3 || whichMenu == 4;
            this.m_MenuWidth.Visible = whichMenu == 4;
            this.m_ContextMenu.Show(this.m_Canvas, point);
        }

        private void Color_Click(object sender, EventArgs e)
        {
            using(ColorDialog dialog = new ColorDialog())
            {
                if(dialog.ShowDialog(this) == DialogResult.OK)
                    this.m_Canvas.SetPenColor(dialog.Color, true);
            }
        }

        private void Undo_Click(object sender, EventArgs e)
        {
            this.m_Canvas.Undo();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            Save(true);
        }

        private void Close_Click(object sender, EventArgs e)
        {
            if(ClientSendCloseEvent != null)
                ClientSendCloseEvent();
            else
                this.Close();
        }
    }
}

/*
 * Hosts a single screen view that fills the borderless window and shows a transferred screen. A
 * one-second timer raises the window to the front a few times after creation and then stops.
 * Callers get the view through GetPictureBoxHandle and can switch its docking. They tear it down
 * with StopDrawing and DestroyPicturebox, and DestroyPicturebox marshals itself onto the view's
 * thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Logger;

namespace StudentApplication
{
	/// <summary>
	/// Window showing a transferred screen.
	/// </summary>
	public  class ScreenTransferWindow : System.Windows.Forms.Form
	{
		private ScreenTransfer.ScreenView pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Timer bringToFrontTimer;
		private int bringToFrontCount;

		private delegate void delegasteDestroyPictureBox();

		/// <summary>
		/// Initializes a new instance of the ScreenTransferWindow class.
		/// 
		/// </summary>
		public ScreenTransferWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// A count of 5 with a 1000 ms interval gives five raises over about five seconds; the
			// tick handler stops the timer when the count reaches zero.
			this.bringToFrontCount = 5;
			bringToFrontTimer = new System.Windows.Forms.Timer();
            bringToFrontTimer.Interval = 1000;
            bringToFrontTimer.Tick += new System.EventHandler(this.bringToFrontTimer_Tick);
			bringToFrontTimer.Start();

			Load += new System.EventHandler(this.ScreenTransferWindow_Load);
		}

		/// <summary>
		/// Handles the tick event of the bringToFrontTimer component.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e"></param>
		private void bringToFrontTimer_Tick(Object obj, System.EventArgs e)
		{
			// A failed raise is swallowed. The count drops only after BringToFront succeeds, so
			// failed ticks do not use up the five raises.
			try
			{
				this.BringToFront();
				if (--this.bringToFrontCount == 0)
				{
					this.bringToFrontTimer.Stop();
				}
			}
			catch (Exception)
			{
				// No desktop.
			}

		}

		~ScreenTransferWindow()
		{
			this.bringToFrontTimer.Stop();
			this.bringToFrontTimer = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					Logger.LoggerClient.Log.LogInformation("Student_main", "START Destroying picturebox");
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void StopDrawing()
		{
			// Does nothing when the view is already gone.
			if ((pictureBox1 == null) || (this.pictureBox1.IsDisposed))
			{
				return;
			}
			pictureBox1.GetOut();
		}

		public void DestroyPicturebox()
		{	
			if ((pictureBox1 == null) || (this.pictureBox1.IsDisposed))
			{
				this.pictureBox1 = null;
				return;
			}
			
			// When called from another thread, the method re-runs itself on the view's thread
			// through Invoke, which waits for it to finish.
			if(this.pictureBox1.InvokeRequired)
			{
				Logger.LoggerClient.Log.LogInformation("Student_main", "INVOKE Destroying picturebox");
				this.pictureBox1.Invoke(new delegasteDestroyPictureBox(this.DestroyPicturebox));
			}
			else
			{
				Logger.LoggerClient.Log.LogInformation("Student_main", "COMMENCING Destroying picturebox");
				if(components != null)
				{
					components.Remove(this.pictureBox1);
				}

				this.pictureBox1.Dispose();
				
				// Clearing the field makes later calls to StopDrawing and DestroyPicturebox return
				// early.
				this.pictureBox1 = null;
				
				Logger.LoggerClient.Log.LogInformation("Student_main", "FINISHED Destroying picturebox");
			}
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new ScreenTransfer.ScreenView();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(632, 472);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// ScreenTransferWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.WindowFrame;
			this.ClientSize = new System.Drawing.Size(632, 472);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Name = "ScreenTransferWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}

		private void ScreenTransferWindow_Load(System.Object obj, System.EventArgs e)
		{
			
			// Sizes the view to the window's outer Width and Height, not to its client area.
			this.pictureBox1.Size = new System.Drawing.Size(this.Width,this.Height);
			this.pictureBox1.Parent = this;

		}
		
		public ScreenTransfer.ScreenView GetPictureBoxHandle()
		{
			return this.pictureBox1;
		}

		public void SetPictureBoxDocking(Boolean docked)
		{
			// Fill keeps the view sized to the window; None leaves it at its current size and
			// position.
			if (docked)
				this.pictureBox1.Dock = DockStyle.Fill;
			else
				this.pictureBox1.Dock = DockStyle.None;
			return;
		}

	}
}

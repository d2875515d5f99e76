using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for StateBitmapControl.
	/// </summary>
	public class StateBitmapControl : System.Windows.Forms.UserControl
	{
		private int width;																		//Breite des Controls
		private int height;																		//Höhe des Controls
		private bool	   active;																		//Status (aktive oder deaktiviert)
		private string	   textTooltip1;															//Tooltiptext Status 1
		private string	   textTooltip2;															//Tooltiptext Status 2

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public StateBitmapControl()
		{
			InitializeComponent();
			active = false;
		}

		//Setzt die Tooltiptexte für die beiden Zustände
		public void SetTooltip(string textDeactive, string textActive)
		{
			// Both texts are kept so a later Status change can switch the tooltip; the current
			// state's text is applied at once.
			textTooltip1 = textDeactive;
			textTooltip2 = textActive;
			SetTooltipText();
		}

		//Setzt die Bitmaps für die beiden Zustände
		//Die Bitmaps muessen 2 Felder besitzen und in gleicher Groesse vorliegen
		public void SetImages(Image image1, Image image2)
		{
			// Without a first image nothing changes. Size comes from image1 only, so image2 must
			// have the same dimensions.
			if(image1 == null)
				return;

			width = image1.Width;
			height = image1.Height;

			// Only pictureBox1 is ever shown; the other two boxes just hold the images that Status
			// copies from.
			pictureBox1.Visible = true;
			pictureBox2.Visible = false;
			pictureBox3.Visible = false;

			// pictureBox2 holds the active image and pictureBox3 the deactivated one.
			pictureBox2.Image = image1;
			pictureBox3.Image = image2;
			// Shows the deactivated image first, matching the state the constructor sets.
			pictureBox1.Image = pictureBox3.Image;

			// The control and all three boxes take image1's size, e.g. a 32x64 image gives a 32x64
			// control.
			this.Size = new Size(width, height);
			pictureBox1.Size = new Size(width, height);
			pictureBox2.Size = new Size(width, height);
			pictureBox3.Size = new Size(width, height);
		}

		//Mach das Control transarent
		public void SetTransparent()
		{
			// BackColor accepts Transparent only after SupportsTransparentBackColor is set, so the
			// style must come before the colour.
			SetStyle(ControlStyles.UserPaint | 
					 ControlStyles.SupportsTransparentBackColor |
					 ControlStyles.AllPaintingInWmPaint |
					 ControlStyles.DoubleBuffer,
				true);
			BackColor = Color.Transparent; 
		}

		//Setzt den Status 
		public bool Status
		{
			get
			{
				return active;
			}
			set
			{
				// Image and tooltip always follow the flag; setting the same value again just
				// reapplies them.
				active = value;

				if(active)
				{
					pictureBox1.Image = pictureBox2.Image;
				}
				else
				{
					pictureBox1.Image = pictureBox3.Image;
				}
				SetTooltipText();
			}
		}

		//Setzt den Tooltip des aktuellen Zustandes (active) neu
		private void SetTooltipText()
		{
			// The tooltip is bound to pictureBox1 only, because that is the only visible box.
			if(active)
			{
				toolTip1.SetToolTip(pictureBox1, textTooltip2);
			}
			else
			{
				toolTip1.SetToolTip(pictureBox1, textTooltip1);
			}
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
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(0, 32);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.TabIndex = 1;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.Location = new System.Drawing.Point(32, 32);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.TabIndex = 2;
			this.pictureBox3.TabStop = false;
			// 
			// StateBitmapControl
			// 
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Name = "StateBitmapControl";
			this.Size = new System.Drawing.Size(136, 72);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

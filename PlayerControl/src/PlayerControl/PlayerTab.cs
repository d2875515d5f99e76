using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PlayerControl
{
	/// <summary>
	/// Radio button drawn as a tab: the checked tab shows the front image, the others the back
	/// image, with the text centred on top.
	/// </summary>
	public class PlayerTab : RadioButton
	{
		private IContainer components = null;
		private Image imagefront = null;
		private Image imageback = null;

		public PlayerTab()
		{
			imagefront = null;
			imageback = null;
			InitializeComponent();
		}

		public Image ImageFront
		{
			get{return this.imagefront;}
			set{this.imagefront = value;}
		}
		
		public Image ImageBack
		{
			get{return this.imageback;}
			set{this.imageback = value;}
		}

		/// <summary>
		/// Event-Handling: 'OnPaint'
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Without both images the stock button is painted and nothing more. With both images
			// but outside a PlayerTabContainer, the stock button is painted first and the images
			// and text are drawn over it.
			if(!(this.Container is PlayerTabContainer) || this.imagefront == null || this.imageback == null)
			{
				base.OnPaint(pevent);
				if(this.imagefront == null || this.imageback == null)
				{
					return;
				}
			}
			
			Graphics g = pevent.Graphics;

			if(this.Checked)
			{
				// Images are drawn at their own size from the top-left corner, so they should
				// match the 120 by 28 control size.
				g.DrawImage(this.imagefront, 0, 0);
			}
			else
			{
				g.DrawImage(this.imageback, 0, 0);
			}

			SizeF textsize = g.MeasureString(this.Text, this.Font);

			// Text is centred on the measured string and raised 1.5 pixels above the exact
			// vertical centre.
			g.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), (this.Width - textsize.Width) / 2, (this.Height - textsize.Height) / 2 - 1.5f);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PlayerTab
			// 
			this.Appearance = System.Windows.Forms.Appearance.Button;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Size = new System.Drawing.Size(120, 28);
			this.ResumeLayout(false);

		}
	}
}

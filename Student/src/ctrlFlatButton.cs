/*
 * A Windows Forms button drawn in flat style with user painting and double buffering enabled.
 * After the base paint, when DrawFocusRectangle is true, two one-pixel rings at the edge of the
 * client area are drawn in BackColor; when the button has focus, a focus rectangle in ForeColor is
 * drawn first.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for ctrlFlatButton.
	/// </summary>
	public class ctrlFlatButton : System.Windows.Forms.Button
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// When false, OnPaint leaves the base painting untouched.
		/// </summary>
		public bool DrawFocusRectangle = true;

		public ctrlFlatButton()
		{
			InitializeComponent();
			FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			// UserPaint must be on together with SupportsTransparentBackColor for BackColor to
			// accept Color.Transparent.
			this.SetStyle(ControlStyles.UserPaint | 
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode
		/// darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (DrawFocusRectangle)
			{
				Rectangle ClientRectangle = this.ClientRectangle;

				if(this.Focused)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle, this.ForeColor, this.ForeColor);
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, this.BackColor, ButtonBorderStyle.Solid);
					// Inflate(-1, -1) shrinks the rectangle by one pixel on every side, for
					// example a 75x23 client area becomes 73x21 at (1, 1), so the second border is
					// the next ring inward.
					ClientRectangle.Inflate(-1, -1);
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, this.BackColor, ButtonBorderStyle.Solid);
				}
				else
				{
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, this.BackColor, ButtonBorderStyle.Solid);
					ClientRectangle.Inflate(-1, -1);
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, this.BackColor, ButtonBorderStyle.Solid);

				}
			}
		}
	} //end class
}

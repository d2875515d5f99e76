using System.Drawing;
using System.Windows.Forms;

namespace PlayerControl
{
	/// <summary>
	/// Holds the PlayerTabs side by side, left to right in the order they are added, whatever
	/// Location they carry. Being one parent, the tabs act as one radio group.
	/// </summary>
	public class PlayerTabContainer : FlowLayoutPanel
	{
		public PlayerTabContainer()
		{
			this.FlowDirection = FlowDirection.LeftToRight;
			this.WrapContents = false;
			this.Margin = new Padding(0);
			this.Padding = new Padding(0);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
		}
	}
}

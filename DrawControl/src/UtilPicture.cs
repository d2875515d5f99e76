using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphRectangle on the Canvas and editing GraphRectangles on it (not in use at the moment).
	/// </summary>
	public class UtilPicture : UtilRectangle
	{
		/// <summary>
		/// Instantiates a UtilPicture object.
		/// </summary>
		internal UtilPicture()
		{
		}

		/// <summary>
		/// Empty override, so a press with this tool adds no shape.
		/// </summary>
		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
		}
	}
}

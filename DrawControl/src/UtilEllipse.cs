using System.Drawing;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphEllipse on the Canvas and editing GraphEllipses on it.
	/// </summary>
	public class UtilEllipse : UtilRectangle
	{
		/// <summary>
		/// Instantiates a UtilEllipse object.
		/// </summary>
		internal UtilEllipse()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		/// <summary>
		/// Only mouse down differs from UtilRectangle. Dragging still moves handle 5 of the new
		/// ellipse through the inherited OnMouseMove.
		/// </summary>
		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// reset the cursor to a cross
			canvas.Cursor = Cursors.Cross;

			// create a new ellipse
			AddGraph(canvas, new GraphEllipse(e.X, e.Y, 1, 1));

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(0, 0);
		}
	}
}

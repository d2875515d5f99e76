using System.Drawing;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphRectangle on the Canvas and editing GraphRectangles on it.
	/// </summary>
	public class UtilRectangle : UtilObject
	{
		/// <summary>
		/// Instantiates a UtilRectangle object.
		/// </summary>
		internal UtilRectangle()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		/// <summary>
		/// The shape starts at 1 by 1. startPoint lets UtilObject.OnMouseUp tell a click from a
		/// drag.
		/// </summary>
		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// reset the cursor to a cross
			canvas.Cursor = Cursors.Cross;

			// create a new rectangle
			AddGraph(canvas, new GraphRectangle(e.X, e.Y, 1, 1));

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(0, 0);
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Relies on the new shape being at index 0 of GraphList. Handle 5 is the lower
				// right corner, so the press point stays fixed as the upper left. The old area is
				// invalidated before the resize and the new one after.
				Point newPoint = new Point(e.X, e.Y);

				// redraw the selected location
				canvas.Invalidate(canvas.GraphList[0].GetInflatedGraphArea(canvas));

				// move the canvas' added graph to the new Position
				canvas.GraphList[0].MoveHandleTo(newPoint, 5);

				// redraw the current location
				canvas.Invalidate(canvas.GraphList[0].GetInflatedGraphArea(canvas));
			}
		}
	}
}

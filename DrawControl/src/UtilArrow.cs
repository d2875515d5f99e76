using System.Drawing;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new Arrow on the Canvas and editing Arrows on it.
	/// </summary>
	public class UtilArrow : UtilObject
	{
		/// <summary>
		/// Instantiates a UtilArrow object.
		/// </summary>
		internal UtilArrow()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		/// <summary>
		/// Adds the arrow starting 5 pixels right of and below the press point. startPoint lets
		/// UtilObject.OnMouseUp tell a click from a drag.
		/// </summary>
		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// reset the cursor to a cross
			canvas.Cursor = Cursors.Cross;

			// create a new Arrow
			AddGraph(canvas, new GraphArrow(e.X, e.Y, e.X+5, e.Y+5));

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(0, 0);
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Relies on the new arrow being at index 0 of GraphList.
				Point newPoint = new Point(e.X, e.Y);

				// move the canvas' added graph to the new Position
				canvas.GraphList[0].MoveHandleTo(newPoint, 2);
				// Refresh repaints the whole control at once, not only the changed area.
				canvas.Refresh();
			}
		}
	}
}

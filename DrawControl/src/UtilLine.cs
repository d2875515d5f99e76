using System.Drawing;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphLine on the Canvas and editing GraphLines on it.
	/// </summary>
	public class UtilLine : UtilObject
	{
		/// <summary>
		/// Instantiates a UtilLine object.
		/// </summary>
		internal UtilLine()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		/// <summary>
		/// The line starts one pixel off the press point. startPoint lets UtilObject.OnMouseUp tell
		/// a click from a drag.
		/// </summary>
		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// reset the cursor to a cross
			canvas.Cursor = Cursors.Cross;

			// create a new line
			AddGraph(canvas, new GraphLine(e.X, e.Y, e.X + 1, e.Y + 1));

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(0, 0);
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Relies on the new line being at index 0 of GraphList. Handle 2 follows the
				// cursor.
				Point newPoint = new Point(e.X, e.Y);

				// move the canvas' added graph to the new Position
				canvas.GraphList[0].MoveHandleTo(newPoint, 2);
				canvas.Refresh();
			}
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphFreeHand on the Canvas and editing GraphFreeHands on it.
	/// </summary>
	public class UtilFreeHand : UtilObject
	{
		// observer deklaration
		private GraphFreeHand newFreeHand;

		/// <summary>
		/// Instantiates a UtilFreeHand object.
		/// </summary>
		internal UtilFreeHand()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// reset the cursor to a cross
			canvas.Cursor = Cursors.Cross;

			// create a new free hand object
			newFreeHand = new GraphFreeHand(e.X, e.Y, e.X, e.Y);

			// add it to the canvas
			AddGraph(canvas, newFreeHand);

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(e.X, e.Y);
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Ignores moves when this tool started no stroke, or after mouse up has cleared
				// it.
				if(newFreeHand == null)
					return;
				
				mouseMoved = true;
				
				Point newPoint = new Point(e.X, e.Y);
			
				// Skips a repeated position, so the stroke gets no duplicate points.
				if (!((Point) newFreeHand.PointArray[newFreeHand.PointArray.Count - 1]).Equals(newPoint))
				{
					Point lastPoint;

					lastPoint = (Point) newFreeHand.PointArray[newFreeHand.PointArray.Count - 1];
						
					newFreeHand.AddPoint(newPoint);

					int x, y, width, height;

					x = lastPoint.X < newPoint.X ? lastPoint.X : newPoint.X;
					y = lastPoint.Y < newPoint.Y ? lastPoint.Y : newPoint.Y;
					width = Math.Abs(lastPoint.X - newPoint.X);
					height = Math.Abs(lastPoint.Y - newPoint.Y);
						
					// Repaints only the box of the new segment, plus 20 pixels each way. Example:
					// last point (10,10) and new point (15,30) give (-10,-10) with size 45 by 60.
					Rectangle newInflatedGraphArea = new Rectangle(x - 20, y - 20, width + 40, height + 40);

					canvas.Invalidate(newInflatedGraphArea);
				}
			}
		}

		/// <summary>
		/// Clears the stroke before the shared end-of-drag handling runs.
		/// </summary>
		internal override void OnMouseUp(Canvas canvas, MouseEventArgs e)
		{
			// clear the observer field of the current FreeHand object
			newFreeHand = null;
			
			// run the mouseup method of UtilObject: resets the selected handle and various useful things...
			base.OnMouseUp(canvas, e);
		}
	}
}

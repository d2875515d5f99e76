using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps drawing
	/// a new GraphPointer on the Canvas and moving GraphPointers on it.
	/// </summary>
	public class UtilPointer : UtilRectangle
	{
		// observer deklaration
		private Point lastPoint = new Point(0, 0);
		private bool isMovable;
		private GraphBase selectedPointer;
		private GraphBase undoSelectedPointer;

		/// <summary>
		/// Instantiates a UtilPointer object.
		/// </summary>
		internal UtilPointer()
		{
			// set the cursor...
			cursor = Cursors.Cross;
		}

		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			// is there a pointer object selected?
			for (int i = 0; i < canvas.GraphList.Count; i++)
			{
				// Only a hit on the body of a pointer counts, and the first match in list order
				// wins.
				if (canvas.GraphList[i].HitTest(new Point(e.X, e.Y)) == 0 && canvas.GraphList[i] is GraphPointer)
				{	
					selectedPointer = canvas.GraphList[i];
					
					break;
				}
			}

			// if there is a pointer object selected...
			if (selectedPointer != null)
			{
				// The clone is taken before any movement and becomes the undo state for the move.
				isMovable = true;

				// unselect others
				canvas.GraphList.UnselectAll(canvas);

				// select object
				selectedPointer.Selected = true;
					
				// remember object
				undoSelectedPointer = selectedPointer.Clone();

				// redraw the control
				canvas.Refresh();
			}

			// if not, then create a new pointer object
			if (selectedPointer == null)
			{
				// reset the cursor to a cross
				canvas.Cursor = Cursors.Cross;

				// create a new pointer
				AddGraph(canvas, new GraphPointer(e.X, e.Y, 32, 32));
			}

			// remember the current position in the scheme of information about undo functionality
			startPoint = new Point(e.X, e.Y);
			endPoint = new Point(0, 0);

			// Movement is applied as the change since lastPoint, so lastPoint must start at the
			// press point.
			lastPoint = startPoint;
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{	
			Point newPoint = new Point(e.X, e.Y);

			// this is for visually recognition of pointer objects
			if (e.Button == MouseButtons.None)
			{
				// reset the variables
				isMovable = false;
				// With no button pressed, only the cursor shows whether a pointer is under the
				// mouse. Both fields are reset first, so a stale pointer cannot be dragged.
				selectedPointer = null;
				
				// is there a pointer object selected?
				for (int i = 0; i < canvas.GraphList.Count; i++)
				{

					if (canvas.GraphList[i].HitTest(newPoint) == 0 && canvas.GraphList[i] is GraphPointer)
					{	
						selectedPointer = canvas.GraphList[i];
					
						break;
					}
				}

				// if there is one -> visually recognizate it by the cursor
				if (selectedPointer != null)
				{
					canvas.Cursor = Cursors.SizeAll;
				}
				else	// if not -> change the cursor type for more survey
					canvas.Cursor = Cursors.Cross;
				
				return;
			}
				
			// now lets move the pointer!
			if (e.Button == MouseButtons.Left && isMovable && selectedPointer != null)
			{
				// compute the shift distance since the last position
				int moveX, moveY;
				// Example: lastPoint (100,100) with the mouse at (104,97) moves the pointer by 4
				// and -3.
				moveX = e.X - lastPoint.X;
				moveY = e.Y - lastPoint.Y;
				
				// The old area is invalidated before Move and the new one after it, so both get
				// repainted.
				lastPoint.X = e.X;
				lastPoint.Y = e.Y;

					
				// redraw the selected location
				canvas.Invalidate(selectedPointer.GetInflatedGraphArea(canvas));

				// move the selected pointer to the new Position
				selectedPointer.Move(moveX, moveY);

				// redraw the current location
				canvas.Invalidate(selectedPointer.GetInflatedGraphArea(canvas));
			}
		}

		internal override void OnMouseUp(Canvas canvas, MouseEventArgs e)
		{
			// reset the bool var
			isMovable = false;
			
			// if no pointer was selected -> remember the latest drawn pointer (in undo functionality)
			if (selectedPointer == null)
			{
				// A new pointer goes through the shared handling, which keeps it even on a plain
				// click.
				base.OnMouseUp(canvas, e);
			}
			else
			{
				// A moved pointer is recorded twice: its clone from before the move and the live
				// object after it.
				canvas.setUndoMembersNull();
				ArrayList arL = new ArrayList();
				arL.Add(undoSelectedPointer);
				canvas.UndoMovedObjects = arL;
				canvas.SetUndoStatus(true);
				arL = new ArrayList();
				arL.Add(selectedPointer);
				canvas.MovedObjects = arL;
			}

			// reset the variables
			selectedPointer = null;
		}
	}
}

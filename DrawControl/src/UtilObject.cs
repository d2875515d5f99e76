using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace DrawControl
{
	/// <summary>
	/// Provides a utility for the Canvas that helps dragging and 
	/// sweeping the selected object of the Canvas.
	/// </summary>
	public class UtilObject : Util
	{
		/// <summary>
		/// Reacts on left-MouseButton up and does necessary operations (usually the object resets its selection).
		/// </summary>
		/// <param name="canvas">The canvas with the life object.</param>
		/// <param name="e">A MouseEventArgs the contains event data.</param>
		internal override void OnMouseUp(Canvas canvas, MouseEventArgs e)
		{
			// A NullReferenceException from any step is only written to the trace, and the
			// remaining steps are skipped.
			try
			{
				// remember the end position of the added object
				endPoint = new Point(e.X, e.Y);

				// Press and release at the same point. A free-hand stroke or a pointer is kept and
				// recorded for undo. Any other new shape is removed without an undo record.
				if (startPoint == endPoint)
				{
					// Relies on ToString returning the full type name.
					if (canvas.GraphList.GetSelectedObject(0).ToString().Equals("DrawControl.GraphFreeHand") || canvas.GraphList.GetSelectedObject(0).ToString().Equals("DrawControl.GraphPointer"))
					{
						mouseMoved = false;
						
						canvas.setUndoMembersNull();
						canvas.UndoAddedObject = canvas.GraphList.GetSelectedObject(0);
						canvas.SetUndoStatus(true);
						canvas.AddedObject = canvas.GraphList.GetSelectedObject(0);
						
						canvas.GraphList.UnselectAll(canvas);
					}
					else 
						// delete the object because no handle changed
						canvas.GraphList.DeleteByStampIgnoringUndo(canvas.GraphList.GetSelectedObject(0).Stamp);
				}
				else
				{
					// remember the latest drawn object (in undo functionality)
					canvas.setUndoMembersNull();
					canvas.UndoAddedObject = canvas.GraphList.GetSelectedObject(0);
					canvas.SetUndoStatus(true);
					canvas.AddedObject = canvas.GraphList.GetSelectedObject(0);

					// Text objects stay selected after drawing, and all other shapes are
					// unselected.
					if(!(canvas.GraphList.GetSelectedObject(0) is GraphText))
						canvas.GraphList.UnselectAll(canvas);

					// normalize the object
					canvas.GraphList[0].Normalize();
				}
			

				// release the mouse
				canvas.Capture = false;
	
				canvas.Invalidate(canvas.GraphList[0].GetInflatedGraphArea(canvas));
			}
			catch(NullReferenceException)
			{
				Trace.WriteLine("DrawControl.UtilObject mouseup failed!");
			}
		}

		/// <summary>
		/// Adds a graph on the canvas.
		/// </summary>
		/// <param name="canvas">The canvas.</param>
		/// <param name="o">The graph that shall be added.</param>
		protected void AddGraph(Canvas canvas, GraphBase o)
		{
			// Unselects everything first, so the new shape is the only selected one, which
			// OnMouseUp reads back with GetSelectedObject(0). Capture keeps mouse events coming
			// while dragging outside the control.
			canvas.GraphList.UnselectAll(canvas);
			o.Selected = true;
			canvas.GraphList.Add(o);
			canvas.Capture = true;
		}
		
		// observer deklaration ---------------------------------------
		/// <summary>
		/// A boolean that states if the mouse was moved since the last MouseDown action.
		/// </summary>
		protected bool mouseMoved = false;
		/// <summary>
		/// The starting point of the dragging or sweeping operation.
		/// </summary>
		protected Point startPoint = new Point(0, 0);
		/// <summary>
		/// The ending point of the dragging or sweeping operation.
		/// </summary>
		protected Point endPoint = new Point(0, 0);
		// ------------------------------------------------------------
	}
}

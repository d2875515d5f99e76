using System;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// Represents a tool that enhances the user to draw graphical objects
	/// and select them and provides some useful methods for it.
	/// </summary>
	public abstract class Util
	{	
		// observer deklaration
		protected Cursor cursor;

		/// <summary>
		/// Activates the Util and sets the cursor of the specified Canvas to the cursor
		/// that is suitable for the Util.
		/// </summary>
		/// <param name="canvas">The canvas that is referenced by the Util.</param>
		internal void Activate(Canvas canvas)
		{
			// Applies the cursor chosen in the subclass constructor. Mouse down, move and
			// double-click do nothing by default; every tool must implement OnMouseUp.
			canvas.Cursor = cursor;
		}

		/// <summary>
		/// Reacts on left-MouseButton down and does necessary operations (usually a new object is drawn).
		/// </summary>
		/// <param name="canvas">The canvas with the life object.</param>
		/// <param name="e">A MouseEventArgs the contains event data.</param>
		internal virtual void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
		}
	
		/// <summary>
		/// Reacts on mouse move action and does necessary operations (usually a movement or a resize operation is done).
		/// </summary>
		/// <param name="canvas">The canvas with the life object.</param>
		/// <param name="e">A MouseEventArgs the contains event data.</param>
		internal virtual void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
		}
		
		/// <summary>
		/// Reacts on left-MouseButton up and does necessary operations (usually the object resets its selection).
		/// </summary>
		/// <param name="canvas">The canvas with the life object.</param>
		/// <param name="e">A MouseEventArgs the contains event data.</param>
		internal abstract void OnMouseUp(Canvas canvas, MouseEventArgs e);

		/// <summary>
		/// Reacts on dblClick action and does necessary operations (usually a new object is drawn).
		/// </summary>
		/// <param name="canvas">The canvas with the life object.</param>
		/// <param name="e">A EventArgs the contains event data.</param>
		internal virtual void OnDoubleClick(Canvas canvas, EventArgs e)
		{
		}
	}
}

/*
 * Implements the text tool. A press on an existing text graph opens it for editing, while a press
 * elsewhere adds a new text graph that a left drag sizes through handle 5. On release, a press
 * with no drag removes the graph without undo. Otherwise the graph is made editable and
 * normalized, and a newly created one is reported to the canvas as added.
 */
namespace DrawControl
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;


	/// <summary>
	/// Summary description for UtilText.
	/// </summary>
	public class UtilText : UtilRectangle
	{
		/// <summary>
		/// Set on each press. OnMouseUp reports the graph as added only when this is false.
		/// </summary>
		bool onGraphText;
		bool mouseMovable = true;

		internal UtilText() : base()
		{
			cursor=Cursors.Cross;
		}

		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			onGraphText = false;
			canvas.Cursor=Cursors.Cross;
			Point p = new Point(e.X,e.Y);
			GraphBase a=null;
			for(int i=0;i<canvas.GraphList.Count;i++)
			{
				if(canvas.GraphList[i].HitTest(p)==0)
				{ 
					a=canvas.GraphList[i];
					break;
				} //return smallest box
			}
			if(a!=null && a is GraphText) //onGraphText
			{
				GraphText gb=(GraphText)a;

				gb.JustCreated = false;
				canvas.GraphList.UnselectAll(canvas);
				// The edit box is laid over the graph's current area.
				gb.TextBox.Location = new Point(gb.GetGraphArea().X, gb.GetGraphArea().Y);
				gb.TextBox.Size = new Size(gb.GetGraphArea().Width, gb.GetGraphArea().Height);
				onGraphText = true;
				gb.Selected = true;
				gb.Editable = true;
				// Keeps the following drag from resizing the first graph, and is reset on release.
				mouseMovable = false;
			}
			if(!onGraphText)
			{
				new GraphText(e.X,e.Y,1,1);
				AddGraph(canvas,new GraphText(e.X,e.Y,1,1));
				startPoint = new Point(e.X,e.Y);
				endPoint=new Point(0,0);
			}	
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			// set the cursor
			if(e.Button==MouseButtons.None)
			{
				Point p = new Point(e.X,e.Y);
				GraphBase a = null;
				for(int i=0;i<canvas.GraphList.Count;i++)
				{
					if(canvas.GraphList[i].HitTest(p)==0)
					{ 
						a=canvas.GraphList[i];
						break;
					} //return smallest box
				}
				if(a!=null)
				{
					if(a is GraphText)
						canvas.Cursor=Cursors.IBeam;
					else
						canvas.Cursor=Cursors.Cross;
				}
				else
					canvas.Cursor=Cursors.Cross;
			}

			// while drawing...
			if(e.Button==MouseButtons.Left && mouseMovable)
			{
				Point p=new Point(e.X,e.Y);
				// Drags handle 5 of the graph at index 0 to the cursor.
				canvas.GraphList[0].MoveHandleTo(p,5);
				canvas.Invalidate(canvas.GraphList[0].GetInflatedGraphArea(canvas));
			}
		}

		internal override void OnMouseUp(Canvas canvas, MouseEventArgs e)
		{
			mouseMovable = true;
			canvas.Cursor=Cursors.Default;
			endPoint=new Point(e.X,e.Y);
			// A release at startPoint means no area was dragged, so the first selected graph is
			// deleted without an undo record.
			if(startPoint==endPoint)
			{
				canvas.GraphList.DeleteByStampIgnoringUndo(canvas.GraphList.GetSelectedObject(0).Stamp);
			}
			else
			{
				GraphText tempGraph=(GraphText)canvas.GraphList.GetSelectedObject(0);
				tempGraph.Editable=true;
				canvas.GraphList[0].Normalize();
				if(!onGraphText)
				{
					canvas.AddedObject=tempGraph;
					tempGraph.TextCanvas = canvas;
				}
			}
			canvas.Capture=false;
			canvas.Refresh();
		}
    }
}

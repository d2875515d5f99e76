/*
 * Implements the pointer tool that selects, moves and resizes graphs on a Canvas through its mouse
 * handlers. OnMouseDown picks a mode from what lies under the press: a handle of a selected graph,
 * the body of any graph, or empty space for a rubber-band selection. OnMouseMove applies that mode
 * on left-button drags. With no button pressed, it sets the cursor from hit tests. OnMouseUp
 * finishes the rubber band and hands the canvas the undo snapshots taken at mouse down, plus the
 * moved or resized graphs. HitTest results are read as -1 for a miss, 0 for the body and 1 to 8
 * for handles.
 */
namespace DrawControl
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;


	/// <summary>
	/// Summary description for UtilSelect.
	/// </summary>
	public class UtilSelect : Util
	{
		// Store the inital points
	    private Point downPoint = new Point(0,0);
		/// <summary>
		/// Position of the previous mouse event. Each drag step moves graphs by the offset from it,
		/// so it is updated even when a move is blocked.
		/// </summary>
		private Point lastPoint = new Point(0,0);
		/// <summary>
		/// Anchor corner of the rubber-band rectangle, fixed at mouse down.
		/// </summary>
		private Point startPoint = new Point(0,0);

		// Which mode is the tool in?
		enum SelectionMode
		{
			None,
			MultiSelection,
			Move,
			Size
		};
		/// <summary>
		/// Set on every mouse down and read by the move and up handlers. Only MultiSelection is
		/// reset to None on mouse up.
		/// </summary>
		private SelectionMode selectMode;

		// Used for undo
		private GraphBase undoResize;
		/// <summary>
		/// Non-null from a handle press until mouse up. OnMouseUp takes it as the sign that a
		/// resize happened, even if the mouse never moved.
		/// </summary>
		private GraphBase resizedObject;
		/// <summary>
		/// Handle number returned by HitTest, passed to MoveHandleTo on each drag step.
		/// </summary>
		private int resizedObjectHandle;
		/// <summary>
		/// Clones of the selection, taken at mouse down before anything moves, so the canvas can
		/// restore the earlier positions.
		/// </summary>
		private ArrayList undoMove;

		// Moved objects
		private ArrayList movedObjects;

		internal UtilSelect() : base()
		{
			cursor = Cursors.Default;
		}

		internal override void OnMouseDown(Canvas canvas, MouseEventArgs e)
		{
			selectMode = SelectionMode.None;
			downPoint=new Point(e.X,e.Y);
			
			// Undo move
			undoMove=new ArrayList();
			// First pass looks for a handle of an already selected graph. Freehand and pointer
			// graphs are dragged whole from a handle. Any other graph enters Size mode and becomes
			// the only selection.
			for(int i=0;i<canvas.GraphList.SelectionCount;i++)
			{
				GraphBase gb=canvas.GraphList.GetSelectedObject(i);
				undoMove.Add(gb.Clone());
				int Ret=gb.HitTest(downPoint);
				if(Ret>0)
				{
					if(gb is GraphFreeHand||gb is GraphPointer)
					{
						selectMode=SelectionMode.Move;
						break;
					}
					else
					{
						selectMode=SelectionMode.Size;
						// Undo resize
						undoResize=gb.Clone();
						resizedObject=gb;
						resizedObjectHandle=Ret;
						
						// Resizing acts on one graph, so the rest of the selection is dropped.
						canvas.GraphList.UnselectAll(canvas);
						gb.Selected=true;
						break;
					}
				}
			}
			if(selectMode==SelectionMode.None)
			{
				GraphBase a = null;
				// Second pass takes the first graph, in list order, whose body is under the press.
				for(int j=0;j<canvas.GraphList.Count;j++)
				{
					//return smallest box
					if(canvas.GraphList[j].HitTest(downPoint)==0)
					{ 
						a = canvas.GraphList[j];
						break;
					}
				}
				if(a != null)
				{

					//board object is hitted
					canvas.Cursor = Cursors.SizeAll;
					selectMode = SelectionMode.Move;
                    // Without Ctrl, pressing an unselected graph replaces the selection. Pressing
                    // a selected one keeps the whole selection so it can be dragged together.
                    if((Control.ModifierKeys&Keys.Control)==0)
                    {
						if(!a.Selected)
						{
							canvas.GraphList.UnselectAll(canvas);
							a.Selected = true;
						}
					}
                    else if((Control.ModifierKeys&Keys.Control) !=0)
					{
						// With Ctrl the press toggles that graph. A graph toggled off still leaves
						// Move mode set, so the rest of the selection follows the drag.
						if(!a.Selected)
							a.Selected = true;
						else
							a.Selected = false;
					}
					// The selection may have changed above, so the undo snapshot is taken again.
					undoMove=new ArrayList();
					for(int k=0;k<canvas.GraphList.SelectionCount;k++)
						undoMove.Add(canvas.GraphList.GetSelectedObject(k).Clone());
					
				}
			}
			// Third pass: empty space starts a rubber band, and Ctrl keeps the current selection.
			if(selectMode==SelectionMode.None)
			{
				if((Control.ModifierKeys&Keys.Control)==0)
				{
					canvas.GraphList.UnselectAll(canvas);
					canvas.Refresh();
				}
				selectMode=SelectionMode.MultiSelection;
				canvas.DrawSelectionRectangle=true;
			}
			lastPoint.X=e.X;
			lastPoint.Y=e.Y;
			startPoint.X=e.X;
			startPoint.Y=e.Y;
			// Capturing the mouse keeps move and up events arriving while the cursor is outside
			// the canvas.
			canvas.Capture=true;
			// Starts as a zero-size rectangle at the press point and is grown by OnMouseMove.
			canvas.SelectionRectangle=GraphRectangle.GetNormalizedRectangle(startPoint,lastPoint);
		}

		internal override void OnMouseMove(Canvas canvas, MouseEventArgs e)
		{
			Point currPoint=new Point(e.X,e.Y);
			int dx,dy;
			bool outOfBounds;
			
			// set the cursor
			if(e.Button==MouseButtons.None)
			{
				// Hover only. The first selected graph whose handle or body is under the cursor
				// sets it. A miss sets Default but lets later graphs override.
				int graphCount=canvas.GraphList.SelectionCount;
				bool onHandle=false;
				GraphBase gb;

				// For each selected object,
				for(int i = 0; i < graphCount; i++)
				{
					gb=canvas.GraphList.GetSelectedObject(i);
					// Boxed shapes react to all eight handles, while lines and arrows react only
					// to handles 1 and 2.
					bool inObject=(gb is GraphRectangle||gb is GraphEllipse||gb is GraphPicture||gb is GraphText);
					bool inLine = gb is GraphLine;
					bool inArrow=(gb is GraphArrow);
					switch(gb.HitTest(currPoint))
					{
						case -1:
							// none
							canvas.Cursor=Cursors.Default;
							break;
						case 0:
							// body
							canvas.Cursor=Cursors.SizeAll;
							onHandle=true;
							break;
						case 1:
							// upper-left
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNWSE;
							}
							else if(inLine)
							{
								GraphLine tempLine = (GraphLine)gb;
								// The diagonal follows the line's direction, e.g. start (10,10)
								// and end (50,40) gives NWSE. A horizontal or vertical line
								// matches no branch and keeps the current cursor.
								if((tempLine.StartPoint.Y<tempLine.EndPoint.Y)&&(tempLine.StartPoint.X<tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
								else if((tempLine.StartPoint.Y>tempLine.EndPoint.Y)&&(tempLine.StartPoint.X<tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempLine.StartPoint.Y<tempLine.EndPoint.Y)&&(tempLine.StartPoint.X>tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempLine.StartPoint.Y>tempLine.EndPoint.Y)&&(tempLine.StartPoint.X>tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
							}
							else if (inArrow)
							{
								GraphArrow tempArrow = (GraphArrow)gb;
								// Same direction rule as for lines.
								if((tempArrow.StartPoint.Y<tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X<tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
								else if((tempArrow.StartPoint.Y>tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X<tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempArrow.StartPoint.Y<tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X>tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempArrow.StartPoint.Y>tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X>tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
							}
							else
							{
								canvas.Cursor=Cursors.SizeAll;
							}
							onHandle=true;
							break;
						case 2:
							// top
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNS;
							}
							else if(inLine)
							{
								GraphLine tempLine = (GraphLine)gb;
								if((tempLine.StartPoint.Y<tempLine.EndPoint.Y)&&(tempLine.StartPoint.X<tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
								else if((tempLine.StartPoint.Y>tempLine.EndPoint.Y)&&(tempLine.StartPoint.X<tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempLine.StartPoint.Y<tempLine.EndPoint.Y)&&(tempLine.StartPoint.X>tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempLine.StartPoint.Y>tempLine.EndPoint.Y)&&(tempLine.StartPoint.X>tempLine.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
							}
							else if (inArrow)
							{
								GraphArrow tempArrow = (GraphArrow)gb;
								if((tempArrow.StartPoint.Y<tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X<tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
								else if((tempArrow.StartPoint.Y>tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X<tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempArrow.StartPoint.Y<tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X>tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNESW;
								else if((tempArrow.StartPoint.Y>tempArrow.EndPoint.Y)&&(tempArrow.StartPoint.X>tempArrow.EndPoint.X))
									canvas.Cursor=Cursors.SizeNWSE;
							}
							else{
								canvas.Cursor=Cursors.SizeAll;
							}
							onHandle=true;
							break;
						case 3:
							// upper-right
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNESW;
								onHandle=true;
							}
							break;
						case 4:
							// right
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeWE;
								onHandle=true;
							}
							break;
						case 5:
							// lower-right
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNWSE;
								onHandle=true;
							}
							break;
						case 6:
							// bottom
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNS;
								onHandle=true;
							}
							break;
						case 7:
							// lowwer-left
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeNESW;
								onHandle=true;
							}
							break;
						case 8:
							// left
							if(inObject)
							{
								canvas.Cursor=Cursors.SizeWE;
								onHandle=true;
							}
							break;
						
					}
					if(onHandle) // exit from for
						break;
				}

				// No selected graph claimed the cursor, so any graph body under it still shows the
				// move cursor.
				if(!onHandle)
				{
					int graphCount2 = canvas.GraphList.Count;
					gb = null;
					for(int j=0; j < graphCount2; j++)
					{
						//return smallest box
						if(canvas.GraphList[j].HitTest(currPoint) == 0)
						{ 
							gb = canvas.GraphList[j];
							break;
						}
					}
					if(gb != null)
					{
						canvas.Cursor=Cursors.SizeAll;
					}
					else
					{
						canvas.Cursor=Cursors.Default;
					}
				}
			}
			// Everything below runs only on left-button drags.
			if(e.Button!=MouseButtons.Left)
				return;

			// Offset since the previous event, e.g. last (100,50) to current (104,48) gives dx 4,
			// dy -2.
			dx=e.X-lastPoint.X;
			dy=e.Y-lastPoint.Y;
			lastPoint.X=e.X;
			lastPoint.Y=e.Y;
			
			outOfBounds=false;

			if(selectMode==SelectionMode.Size)
			{
				if(resizedObject!=null)
				{
					// Invalidating before and after the handle move repaints both the old and the
					// new extent.
					canvas.Invalidate(resizedObject.GetInflatedGraphArea(canvas));
					resizedObject.MoveHandleTo(currPoint,resizedObjectHandle);
					canvas.Invalidate(resizedObject.GetInflatedGraphArea(canvas));
				}
			}

			

            if(selectMode==SelectionMode.Move)
			{
				int N=canvas.GraphList.SelectionCount;
				for(int i=0;i<N;i++)
				{
					GraphBase gb=canvas.GraphList.GetSelectedObject(i);
					// If any selected graph's left or top would reach 0 or less, the whole step is
					// cancelled, e.g. X 3 with dx -3. lastPoint has already advanced, so that
					// offset is dropped rather than deferred.
					if(gb.GetGraphArea().X+dx<=0||gb.GetGraphArea().Y+dy<=0)
					{
						outOfBounds=true;
						break;
					}
                    // Marker-tool canvases also bound the right and bottom edges by the parent
                    // control's size.
                    if(canvas.Type==Canvas.OwnerType.MarkerTool) 
					{
						if(gb.GetGraphArea().Right+dx>=canvas.Parent.Width)
						{
							outOfBounds=true;
						}
						else if(gb.GetGraphArea().Bottom+dy>=canvas.Parent.Height)
						{
							outOfBounds=true;
						}
					}
				}

                if(!outOfBounds)	
				{
					for(int i=0;i<N;i++)
					{
						canvas.GraphList.GetSelectedObject(i).Move(dx,dy);

						// Each moved graph is recorded once. A non-null list tells OnMouseUp to
						// register a move undo.
						if(movedObjects==null) 
						{
							movedObjects=new ArrayList();
							movedObjects.Add(canvas.GraphList.GetSelectedObject(i));
						}
						else if(movedObjects.IndexOf(canvas.GraphList.GetSelectedObject(i))==-1) 
						{
							movedObjects.Add(canvas.GraphList.GetSelectedObject(i));
						}
					}
					canvas.Refresh();
				}
			}

			if(selectMode==SelectionMode.MultiSelection)
			{
				// Invalidate the old band, rebuild it from the anchor and the current point, then
				// invalidate the new one.
				canvas.Invalidate(canvas.SelectionRectangle);
				canvas.SelectionRectangle=GraphRectangle.GetNormalizedRectangle(startPoint,lastPoint);
				canvas.Invalidate(canvas.SelectionRectangle);
				return;
			}
		}

		/// <summary>
		/// Commits the gesture: a rubber band selects graphs, and a move or resize hands undo state
		/// to the canvas.
		/// </summary>
		internal override void OnMouseUp(Canvas canvas, MouseEventArgs e)
		{
			if(selectMode==SelectionMode.MultiSelection)
			{
				canvas.GraphList.SelectInRectangle(canvas,canvas.SelectionRectangle);
				selectMode=SelectionMode.None;
				canvas.DrawSelectionRectangle=false;
			}

            if(movedObjects != null)
			{
				// A move undo is registered only if something actually moved. The clones taken at
				// mouse down become the restore data.
				canvas.setUndoMembersNull(); 
				canvas.UndoMovedObjects = undoMove;
				canvas.SetUndoStatus(true);
				undoMove = null;

				canvas.MovedObjects = movedObjects;
				movedObjects = null;
			}

			if(resizedObject!=null)
			{
				canvas.setUndoMembersNull();
				canvas.UndoResizedObject=undoResize;
				canvas.SetUndoStatus(true);
				undoResize = null;

				canvas.ResizedObject=resizedObject;
				// The graph is normalized once, when the drag ends, not on each step.
				resizedObject.Normalize();
				resizedObject=null;
			}
			
			canvas.Cursor=Cursors.Default;
			canvas.Capture=false;
			canvas.Refresh();
		}

		/// <summary>
		/// Hit-tests at the last mouse-down point, because EventArgs carries no position.
		/// </summary>
		internal override void OnDoubleClick(Canvas canvas, EventArgs e)
		{
			Point p = downPoint;
			GraphBase a=null;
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
				// Only text graphs react, and the edited one becomes the sole selection.
				if(a is GraphText)
				{
					GraphText gb=(GraphText)a;
					canvas.GraphList.UnselectAll(canvas);
					gb.Selected=true;
					gb.Editable=true;
				}
			}
		}
	}
}

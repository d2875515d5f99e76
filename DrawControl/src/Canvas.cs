using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Runtime.InteropServices;

namespace DrawControl
{
	/// <summary>
	/// Canvas is the main component of this solution. It can be used on its own for drawing on a 
	/// white-board. It is also used as the drawing area for the marker tool. To use the drawing 
	/// functions of Canvas, create it and initialize. Add the Canvas object to your form. Call 
	/// the "SetActiveUtil" function passing the desired tool. The mouse events will work directly
	/// over the Canvas. It will implement the coded tool. We have coded every thing from selection, pointer,
	/// text, picture, rectangle, ellipse, lines, arrows and free hand drawing. Though 
	/// they are quite easy to understand, its a rare use case therefore its not worth explaining
	/// the internals of every tool. 
	/// </summary>
	public class Canvas : System.Windows.Forms.UserControl
	{
		#region - Variables-
		//Cursor clip saved while drawing and the thread used to update the scrollers.
		private Rectangle cursorClipScreen;
		private Thread scrollingThread;

		//Image variables used to paint.
		private Bitmap drawing;
		private bool drawBitmap;

		//Drawing variable used to hold the drawings on the canvas.
		private GraphList graphList;

		//Tool variables used to hold different drawing tools. 
		private UtilType activeUtil;
		private Util[] Utils;

		//Variables to hold references of the last drawn objects.
		private GraphBase addedObject;
		private GraphBase resizedObject;
		private ArrayList movedObjects;
		private ArrayList selectedObjects;

		//Status of the messages sent to from here and received here.
		private bool receivedStatus;
		//Status of the undo list.
		private bool undoStatus;

		//Variables holding the undo lists.
		private GraphBase undoAddedObject;
		private ArrayList undoAddedObjects;
		private GraphBase undoResizedObject;
		private ArrayList undoMovedObjects;
		private ArrayList undoDeleteObjects;
		private ArrayList undoColor;
		private ArrayList undoWidth;
		private ArrayList undoFontFamily;
		private ArrayList undoFontSize;
		private ArrayList undoFontStyle;
		private ArrayList undoText;
		private ArrayList undoBackground;
		private ArrayList undoPointerImage;
		private ArrayList undoBringToFront;
		private ArrayList undoSendToBack;

		//Rectangle holding the multiple selection area.
		private Rectangle selectionRectangle;
		//Status of the selection rectangle.
		private bool drawSelectionRectangle;

		//Holds the type of Canvas.
		private OwnerType ownerType;
		private Rectangle ownerBounds;

		//Holds the network status.
		private bool connected;

		//True if the clipboard data is to be pasted automatically everytime is changed.
		private bool autoPaste;
		//True if the background image is to be fit in the Canvas' bounds.
		private bool m_FitToScreen;
		//True if the Canvas is sutable to be pasted into.
		private bool pasteEnabled;
		//True if the right button was clicked on the on the Canvas.
		private bool rightMouseDown;
		//Holds the point where the right button was clicked.
		private Point rightMouseDownOnPoint = new Point(0, 0);

		//Holds the original background image of this Canvas.
		System.Drawing.Image originalBackroundImage;

		private Boolean initializationCompleted = false;

		//Size of the scroll area and the objects defining its right and bottom edges.
		private int scrollerWidth;
		private int scrollerHeight;
		private Guid rightMostObjectStamp;
		private Guid bottomMostObjectStamp;

		#endregion

		#region - Canvas Events -
		//The events all have almost the same functionality. As we want a receiver to respond to another senders
		//event we have to attach more receivers with the same sender. That is directly not possible in C#. We have
		//to create custom events. We create a dele of the type of the function we are going to call on this event.
		//The rest is quite direct and simple. We also add and remove the events, only to make sure that we remove
		//and add them only once. Add and Remove can be called more than once.
		public event GraphAddedHandler GraphAdded;
		public event GraphChangedHandler GraphChanged;
		public event PasteEnabledHandler PasteEnabled;
		public event UndoEnabledHandler UndoEnabled;
		public event ContextMenuColorAndWidthHandler ShowContextMenu;
		#endregion

		#region - Properties -
		/// <summary>
		/// True if to paint from the drawing variable not to draw normally.
		/// </summary>
		public bool DrawBitmap
		{
			get { return drawBitmap; }
			set { drawBitmap = value; }
		}

		/// <summary>
		/// Bitmap holding a copy of the drawing of this Canvas. It is created on the
		/// next paint after DrawBitmap has been set.
		/// </summary>
		public Bitmap Drawing
		{
			get { return drawing; }
			set { drawing = value; }
		}

		/// <summary>
		/// Specifies the bounds of the parent of this Canvas. This property is
		/// meant to be set only when this Canvas is a MarkerTool.
		/// </summary>
		public Rectangle OwnerBounds
		{
			set { ownerBounds = value; }
		}

		/// <summary>
		/// Sets the usage of this Canvas.
		/// </summary>
		public OwnerType Type
		{
			get { return ownerType; }
			set { ownerType = value; }
		}

		/// <summary>
		/// Sets the network status.
		/// </summary>
		public bool Connected
		{
			get { return connected; }
			set { connected = value; }
		}

		/// <summary>
		/// Current state of the draw functions slidebar.
		/// </summary>
		public UtilType ActiveUtil
		{
			get { return activeUtil; }
			set { activeUtil = value; }
		}
		
		/// <summary>
		/// Gives the reference to objects(graphs) that have been draw on this Canvas.
		/// </summary>
		public GraphList GraphList
		{
			get { return graphList; }
			set { graphList = value; }
		}

		/// <summary>
		/// Returns the background image of this canvas.
		/// </summary>
		internal System.Drawing.Image BackgroundImageOfCanvas
		{
			get{ return originalBackroundImage; }
		}

		/// <summary>
		///  The context menu is only considered to be shown if this is true.
		/// </summary>
		public bool IsRightMouseDown
		{
			get { return rightMouseDown; }
			// Only the whiteboard tracks right-button state. The setter ignores changes on other
			// canvas types.
			set { if (ownerType == OwnerType.Whiteboard) rightMouseDown = value; }
		}

		/// <summary>
		/// Automatic pasting of the clipboard data in the library needs to be continously checked if this is set.
		/// </summary>
		public bool IsAutoPaste
		{
			set { autoPaste = value; }
		}

		/// <summary>
		/// If set, the background image will be resized to fit the size of the Canvas.
		/// </summary>
		public bool FitBackgroundImageToScreen
		{
			get { return m_FitToScreen; }
			set { m_FitToScreen = value; }
		}

		/// <summary>
		/// Status of the network messages received by Canvas.
		/// </summary>
		public bool ReceivedStatus
		{
			get{ return receivedStatus; }
			set{ receivedStatus = value; }
		}

		/// <summary>
		/// True if the undo operation should be performed.
		/// </summary>
		public bool UndoStatus
		{
			get{ return undoStatus; }
			set{ undoStatus = value; }
		}

		/// <summary>
		/// Ssiginifies that an object is added.
		/// </summary>
		internal GraphBase AddedObject
		{
			set { addedObject = value; }
		}

		/// <summary>
		/// Ssiginifies that an object was resized.
		/// </summary>
		internal GraphBase ResizedObject
		{
			set { resizedObject = value; }
		}
		/// <summary>
		/// Ssiginifies a set of object were moved.
		/// </summary>
		internal ArrayList MovedObjects
		{
			set { movedObjects = value; }
		}
		/// <summary>
		/// Ssiginifies a set of object were selected.
		/// </summary>
		internal ArrayList SelectedObjects
		{
			set { selectedObjects = value; }
		}

		/// <summary>
		/// Sets the UndoAddedObjects property.
		/// </summary>
		internal GraphBase UndoAddedObject
		{
			set { undoAddedObject = value; }
		}
		/// <summary>
		/// Sets the UndoResizedObject property.
		/// </summary>
		internal GraphBase UndoResizedObject
		{
			set { undoResizedObject = value; }
		}
		/// <summary>
		/// Sets the UndoMovedObjects property.
		/// </summary>
		internal ArrayList UndoMovedObjects
		{
			set { undoMovedObjects = value; }
		}
		/// <summary>
		/// Sets the UndoDeletedObjects property.
		/// </summary>
		internal ArrayList UndoDeleteObjects
		{
			set { undoDeleteObjects = value; }
		}
		/// <summary>
		/// Sets the UndoColor property.
		/// </summary>
		internal ArrayList UndoColor
		{
			set { undoColor = value; }
		}
		/// <summary>
		/// Sets the UndoWidth property.
		/// </summary>
		internal ArrayList UndoWidth
		{
			set { undoWidth = value; }
		}
		internal ArrayList UndoFontFamily
		{
			set { undoFontFamily = value; }
		}
		internal ArrayList UndoFontSize
		{
			set { undoFontSize = value; }
		}
        internal ArrayList UndoFontStyle
		{
			set { undoFontStyle = value; }
		}
		internal ArrayList UndoText
		{
			set { undoText = value; }
		}
		internal ArrayList UndoPointerImage
		{
			set { undoPointerImage = value; }
		}
		internal ArrayList UndoBringToFront
		{
			set { undoBringToFront = value; }
		}
		internal ArrayList UndoSendToBack
		{
			set { undoSendToBack = value; }
		}

		/// <summary>
		/// Gets the rectangle as constructed by the mouse for area selection.
		/// </summary>
		internal Rectangle SelectionRectangle
		{
			get{ return selectionRectangle;}
			set{ selectionRectangle = value;}
		}
		/// <summary>
		/// Sets the property if selecting the area from the mouse is actve.
		/// </summary>
		internal bool DrawSelectionRectangle
		{
			set{ drawSelectionRectangle = value;}		
		}
		#endregion

		/// <summary>
		/// Does the inital setup of the Canvas generated by VS designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "Canvas";
		}

		/// <summary>
		/// Clean up any resources being used and dispose them.
		/// </summary>
		/// <param name="disposing">Indicates that the objects are being disposed.</param>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Initialized the mouse events and other stuff, which doesnt need the visib-
		/// ility of the control.
		/// </summary>
		public Canvas()
		{
			//Add our paint method to the paint event.
			this.Paint +=new PaintEventHandler(Canvas_Paint);
			//Add our mouse down event method to the MouseDown event.
			this.MouseDown +=new MouseEventHandler(Canvas_MouseDown);
			//Add our mouse move method to the mouse move event.
			this.MouseMove +=new MouseEventHandler(Canvas_MouseMove);
			//Add our follow method to the mouse up event.
			this.MouseUp +=new MouseEventHandler(Canvas_MouseUp);
			//Add our double click event.
			this.DoubleClick +=new EventHandler(Canvas_DoubleClick);
			//Add our keydown event.
			this.KeyDown +=new KeyEventHandler(Canvas_KeyDown);
			this.Resize +=new EventHandler(Canvas_Resize);
		}

		/// <summary>
		/// Initializes the Canvas. Draw mouse events are not initialized.
		/// </summary>
		public void Initialize()
		{
			// Double buffering along with painting only in WM_PAINT avoids flicker from the
			// full-list redraw on each Refresh.
			this.SetStyle	
				(
					ControlStyles.UserPaint |
					ControlStyles.AllPaintingInWmPaint |
					ControlStyles.DoubleBuffer, true
				);
			graphList = new GraphList();
			// The array is indexed by UtilType. NumberOfDrawUtils must stay one past the last
			// tool, or the tool lookups will go out of range.
			Utils = new Util[(int)UtilType.NumberOfDrawUtils];
			Utils[(int)UtilType.Selection] = new UtilSelect();
			Utils[(int)UtilType.Pointer] = new UtilPointer();
			Utils[(int)UtilType.Line] = new UtilLine();
			Utils[(int)UtilType.Arrow] = new UtilArrow();
			Utils[(int)UtilType.Rectangle] = new UtilRectangle();
			Utils[(int)UtilType.Ellipse] = new UtilEllipse();
			Utils[(int)UtilType.FreeHand] = new UtilFreeHand();
			Utils[(int)UtilType.Text] = new UtilText();
			Utils[(int)UtilType.Picture] = new UtilPicture();
			// Freehand is the default tool until SetActiveUtil is called.
			activeUtil = UtilType.FreeHand;
			
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BackColor = System.Drawing.Color.White;

			initializationCompleted = true;
		}

		/// <summary>
		/// Gets called when the clipboard changed event is fired.
		/// </summary>
		public void ClipboardChanged()
		{
			ProcessClipboardChanged(true);
		}

		private delegate void ClipboardChange();
		/// <summary>
		/// Handles the event fired for the clipboard changes. Decided if the content is pasteable.
		/// </summary>
		public void ProcessClipboardChanged(bool invoked)
		{
			Monitor.Enter(this);
			try
			{
				// When called with false, the work is posted back through BeginInvoke with true.
				// Clipboard access then happens on the control's own thread.
				if(!invoked)
				{
					object[] para = new object[]{true};
					this.BeginInvoke(new delegateClipboardAccess(this.ProcessClipboardChanged), para);
					return;
				}
				if (autoPaste)
				{
					// With auto-paste on, any bitmap on the clipboard becomes the background. No
					// undo entry is recorded, and the bitmap is sent to peers.
					if(System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(DataFormats.Bitmap))
						SetBackgroundImage((Image)System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Bitmap), false, true);
				}

				DataFormats.Format format = DataFormats.GetFormat("myFormat");

				// GetData returns null when the clipboard holds no GraphList in the custom format.
				// In that case paste is disabled and listeners are told.
				GraphList mylist = (GraphList)System.Windows.Forms.Clipboard.GetDataObject().GetData(format.Name);
				if (mylist == null)
				{
					pasteEnabled = false;
					PasteEnabled(false);
				}
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.ToString(),"Exception while accessing clipboard!", MessageBoxButtons.OK);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Draws the selection rectangle if the area selection is active.
		/// </summary>
		/// <param name="g"></param>
		private void DrawSelection(Graphics g)
		{
			//Indicates whether selection rectangle must be drawn. Set to true on mouse down.
			//set to false on mouse up.
			if (drawSelectionRectangle == false )
				return;
			//Draws the selection rectangle on the screen
			ControlPaint.DrawFocusRectangle(g
											, selectionRectangle
											, Color.White
											, Color.Transparent);
		}
		#region - Event Handlers -

		/// <summary>
		/// Canvas_Resize method is called when the size of the canvas is modified
		/// and it refereshes the canvas.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_Resize(object sender, EventArgs e)
		{
			// Reload the drawing area
			this.Refresh();
		}
		
		/// <summary>
		/// Canvas_Paint method is caled when the control is painted or repainted
		/// and it draws the shape in specific panel.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The service canvas is never painted. It only holds state for send-all messages.
			if(ownerType != OwnerType.WhiteboardService)
			{
				// The background image is drawn only over the clip rectangle, in pixel units, so
				// partial invalidations stay cheap.
				SolidBrush tb = new SolidBrush(Color.Transparent);
				e.Graphics.FillRectangle(tb, this.ClientRectangle);
				if(originalBackroundImage != null)
					e.Graphics.DrawImage(originalBackroundImage, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				if(graphList != null)
					graphList.Draw(this, e.Graphics);
				DrawSelection(e.Graphics);
				tb.Dispose();
				//Draw a Border to round off the corners of the color panel
				if(ownerType == OwnerType.Whiteboard)
				{
					// The region is built from the control size with an 8-pixel corner radius.
					// Areas outside the rounded bottom corners are clipped out of the control.
					float leftEdge, topEdge, bottomEdge, rightEdge, radius = 8;
					leftEdge	= 0;
					topEdge		= 0;
					rightEdge	= this.Size.Width;
					bottomEdge  = this.Size.Height;
					Graphics g	= e.Graphics;
					g.SmoothingMode = SmoothingMode.HighSpeed;
					//Create a border
					GraphicsPath gp = new GraphicsPath();

					gp.AddLine(leftEdge, topEdge, leftEdge + rightEdge, topEdge);
					gp.AddLine(leftEdge + rightEdge, topEdge + radius,
						leftEdge + rightEdge, topEdge + bottomEdge - radius * 2);
					gp.AddArc(leftEdge + rightEdge - radius * 2, topEdge + bottomEdge - radius * 2,
						radius * 2, radius * 2, 0, 90);
					gp.AddLine(leftEdge + rightEdge - radius * 2, topEdge + bottomEdge,
						leftEdge + radius, topEdge + bottomEdge);
					gp.AddArc(leftEdge, topEdge + bottomEdge - radius * 2, radius * 2,
						radius * 2, 90, 90);
					gp.AddLine(leftEdge, topEdge + bottomEdge, leftEdge, topEdge);
					gp.CloseFigure();
					Pen p = new Pen(Color.Transparent, 1);
					g.DrawPath(p, gp);
					// Setting Region makes the rounded shape the control's visible and clickable
					// area, and it is reset on every whiteboard paint.
					this.Region = new Region(gp);

				}
				
				// A request for a snapshot is served on the next paint and then cleared. Drawing
				// holds a full-size copy of the background plus all graphs.
				if(drawBitmap)
				{
					drawing = new Bitmap(this.Width, this.Height);
					Graphics g = Graphics.FromImage(drawing);
					g.FillRectangle( new SolidBrush(this.BackColor), this.ClientRectangle);

					if(originalBackroundImage != null)
						g.DrawImage(originalBackroundImage, 0, 0, originalBackroundImage.Width, originalBackroundImage.Height);
					if(graphList != null)
						graphList.Draw(this, g);
					g.Dispose();
					drawBitmap = false;
				}
			}
		}
      
		/// <summary>
		/// Canvas_MouseDown method is called when the user press any mouse button
		/// in the specific panel and it call MouseDown method of the class Util,
		/// considering the state of the button pressed.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// The cursor is confined to ownerBounds while the left button is held, and MouseUp
				// restores the saved clip.
				cursorClipScreen = Cursor.Clip;// save cursor
				Cursor.Clip = ownerBounds;// set the cursor

				Utils[(int)activeUtil].OnMouseDown(this, e);
			}
			else if(e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Only the whiteboard shows context menus. A right-click on any other canvas type
				// is ignored.
				if (ownerType == OwnerType.Whiteboard)
				{
					Point location = new Point(e.X, e.Y);

					rightMouseDownOnPoint = location;
					rightMouseDown = true;
					//Let the owner show the context menu
					ShowContextMenu(WhichContextMenusToShow(location), location);
				}
			}
		}

		/// <summary>
		/// Determines wich contextmenus to show based on the objects selection / mouse position.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		private int WhichContextMenusToShow(Point point)
		{
			bool rightClickOnItem = false;
			GraphBase clickedObject = null;
			GraphList selectedGraphs = new GraphList();

			// HitTest returning 0 is taken as a hit. The first graph hit is remembered as the
			// click target.
			for(int i = 0; i < graphList.Count; i++)
			{
				if(graphList[i].HitTest(point) == 0)
				{
					rightClickOnItem = true;

					//Get a reference of the first graph under the mouse
					if(clickedObject == null)
						clickedObject = graphList[i];
					
					//Find if the item under the cursor is selected
					if(graphList[i].Selected)
						selectedGraphs.Add(graphList[i]);
				}

				//If there are no selected objects, select the item under the 
				//cursor and continue
				if(rightClickOnItem && selectedGraphs.Count == 0)
				{				
					graphList.UnselectAll(this);
					clickedObject.Selected = true;
					this.Refresh();

					selectedGraphs.Add(clickedObject);
				}
			}
			
			//Show the menus based on the type of objects that are selected
			if(selectedGraphs.Count > 0 && rightClickOnItem)
			{
				//Determine the type of graphs in the selected objects list
				Boolean gotPointer = false;
				Boolean gotText = false;
				Boolean gotDrawing = false;
				Boolean gotPicture = false;
				for(int i = 0; i < selectedGraphs.Count; i++)
				{
					if (selectedGraphs[i] is GraphPointer)
						gotPointer = true;
					else if (selectedGraphs[i] is GraphPicture)
						gotPicture = true;
					else if (selectedGraphs[i] is GraphText)
						gotText = true;
					else if ((selectedGraphs[i] is GraphLine) || (selectedGraphs[i] is GraphArrow) || (selectedGraphs[i] is GraphRectangle) || (selectedGraphs[i] is GraphEllipse) || (selectedGraphs[i] is GraphFreeHand))
						gotDrawing = true;
				}

				if (gotPicture)
					return 1;
				else
				{
					if (gotPointer)
					{
						if (gotText || gotDrawing)
							return 1;
						else
							return 2;
					}
					else
					{
						if (gotText)
						{
							if (gotDrawing)
								return 1;
							else
								return 3;
						}
						else
							return 4;
					}
				}
			}
			else
			{
				// A right-click on empty space clears the selection before menu 0 is shown.
				graphList.UnselectAll(this);
				this.Refresh();

 				return 0;
			}
		}

		/// <summary>
		/// Canvas_MouseMove method is called when the user move the mouse in the
		/// specific panel and it call MouseMove method of the class Util, considering
		/// the state of the left button of the mouse.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_MouseMove(object sender, MouseEventArgs e)
		{
			// Moves with no button pressed are also forwarded, so tools can react to hovering.
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
				Utils[(int)activeUtil].OnMouseMove(this, e);
			else if(e.Button == System.Windows.Forms.MouseButtons.None)
				Utils[(int)activeUtil].OnMouseMove(this, e);
		}

		/// <summary>
		/// Canvas_MouseUp method is called when the user release the mouse button)
		/// in the specific panel and it call MouseUp method of the class Util,
		/// considering the state of the button released.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// restore the cursor
				Cursor.Clip = cursorClipScreen; 
				// tell the utility
				Utils[(int)activeUtil].OnMouseUp(this, e);
				// if the above call to mouseUp finished up some action that cause change in the drawing
				// send it and update the scrollers
				if(movedObjects != null)
				{
					if(connected)
						SendMoveMessage();
					for(int i = 0; i < movedObjects.Count; i++)
					{
						GraphBase graph = (GraphBase)movedObjects[i];
						UpdateScrollers(graph);
					}
					movedObjects = null;
				}
				if(resizedObject != null)
				{
					// SendResizeMessage checks connected itself, so no guard is needed here.
					SendResizeMessage();
					UpdateScrollers(resizedObject);
					resizedObject = null;
				}
				if(addedObject != null)
				{
					if(connected)
					{
						this.GraphAdded(addedObject);
						Console.WriteLine("Sended " + addedObject.ToString());
					}
					UpdateScrollers(addedObject);
					addedObject = null;
				}
			}
		}

		/// <summary>
		/// Canvas_DoubleClick method is called when the user double-click in the specific panel
		/// and it calls DoubleClick method of the class Util.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_DoubleClick(object sender, EventArgs e)
		{
			Utils[(int)activeUtil].OnDoubleClick(this, e);
		}

		/// <summary>
		/// Canvas_KeyDown method is called when the user press a key while the specific
		/// panel has focus and it perform actions considering the key pressed.
		/// </summary>
		/// <param name="sender">Object that raise the event.</param>
		/// <param name="e">Event parameters.</param>
		private void Canvas_KeyDown(object sender, KeyEventArgs e)
		{
			// delete all the shapes with the delete key
			if(e.KeyCode == Keys.Delete)
			{
				DeleteSelected();
				this.Refresh();
				e.Handled = true;
			}
			else if(e.Control == true && e.KeyCode == Keys.A)
			{
				graphList.SelectAll();
				this.Refresh();
				e.Handled = true;
			}
			else if(e.Control == true && e.KeyCode == Keys.X)
			{
				CutToClipboard();
				e.Handled = true;
			}
			else if(e.Control == true && e.KeyCode == Keys.C)
			{
				CopyToClipboard();
				e.Handled = true;
			}
			else if(e.Control == true && e.KeyCode == Keys.V)
			{
				PasteFromClipboard();
				e.Handled = true;
			}
			else if(e.Control == true && e.KeyCode == Keys.Z) // undo
			{
				// Undo through the keyboard is only allowed on the whiteboard, and only while an
				// undo is pending.
				if(undoStatus == true && ownerType == OwnerType.Whiteboard)
				{
					Undo();
				}
			}
		}

		/// <summary>
		/// Same as the above, except uses the system trigger key inside
		/// the whiteboard.
		/// </summary>
		public void OnKeyDown(System.Object sender, KeyEventArgs e)
		{
			Canvas_KeyDown(sender, e);
		}
		#endregion

		/// <summary>
		/// SetActiveUtil method establish the draw function which the user wants
		/// when pressing a specific button in the buttons group, the Util value
		/// of active variable select the associate tool in array "Utils".
		/// </summary>
		/// <param name="active">Current state of the draw toolbar.</param>
		public void SetActiveUtil(UtilType active)
		{
			// The selection is cleared before the new tool activates, so no tool starts with
			// another tool's selection.
			graphList.UnselectAll(this);
			activeUtil = active;
			Utils[(int)activeUtil].Activate(this);

			// Tools can add child controls to the canvas. Clearing them on every tool switch
			// removes those left behind by the previous tool.
			this.Controls.Clear(); // dont delete this line
			this.Refresh();
		}

		/// <summary>
		/// SelectAll method select all the elements in the drawing.
		/// </summary>
		public void SelectAll()
		{
			graphList.SelectAll();
		}

		/// <summary>
		/// Unselects all the elements selected in the drawing.
		/// </summary>
		public void UnSelectAll()
		{
			graphList.UnselectAll(this);
		}

		/// <summary>
		/// DeleteSelected method removes the selected shapes in specific
		/// panel.
		/// </summary>
		public void DeleteSelected()
		{
			graphList.DeleteSelected(this);	
			// A delete can remove the edge-defining object, so the scroll area is fully
			// recomputed.
			startNewThread();
		}
		/// <summary>
		/// Clears the current graphlist. (Doesnt send out any messages)
		/// </summary>
		public void ClearGraphList()
		{
			graphList.Clear();
		}

		/// <summary>
		/// This restores the undo member variables to null, so that any subsequent actions
		/// wont happen. It is called from here and from the parent if the undo operation was
		/// sent by message from a remote source.
		/// </summary>
		public void setUndoMembersNull()
		{
			undoAddedObject = null;
			undoAddedObjects = null;
			undoResizedObject = null;
			undoMovedObjects = null;
			undoDeleteObjects = null;
			undoColor = null;
			undoWidth = null;
			undoFontFamily = null;
			undoFontSize = null;
			undoFontStyle = null;
			undoText = null;
			undoBackground = null;
			undoPointerImage = null;
			undoBringToFront = null;
			undoSendToBack = null;
		}
		/// <summary>
		/// Sets the undo event.
		/// </summary>
		/// <param name="status"></param>
		public void SetUndoStatus(bool status)
		{
			// Listeners are told before the flag changes.
			UndoEnabled(status);
			undoStatus = status;
		}

		/// <summary>
		/// Undo method undoes the last modification in the screen and refreshes the
		/// canvas. If the undo is to be done by a remote method. the calling code should
		/// call setUndoMembersNull method after executing the undo.
		/// </summary>
		public void Undo()
		{
			// Only one kind of undo is ever pending. Each setter calls setUndoMembersNull before
			// filling its own slot, so the first non-null field in this chain is the last action.
			if(undoAddedObject != null)
			{
				// The undo removes the object without recording a new undo. Peers receive a delete
				// by stamp.
				graphList.DeleteByStampIgnoringUndo(undoAddedObject.Stamp);

				ArrayList stamps = new ArrayList();
				stamps.Add(undoAddedObject.Stamp);
				SendDeleteMessage(stamps);
			}
			else if(undoResizedObject != null)
			{
				// The undo slot holds a snapshot with the old geometry. Applying it by stamp puts
				// the live object back, and the snapshot's parameters are then sent so peers
				// match.
				ArrayList parameters = BuildResizeParameters(undoResizedObject);
				ResizeObject(parameters);

				resizedObject = undoResizedObject;
				SendResizeMessage();
			}
			else if(undoMovedObjects != null)
			{
				// The same approach is used for moves: the saved snapshots give stamp and
				// coordinates, and both the local list and peers are set to them.
				ArrayList parameters = BuildMoveParameters(undoMovedObjects);
				MoveObjects(parameters);

				movedObjects = undoMovedObjects;
				SendMoveMessage();
			}
			else if(undoDeleteObjects != null)
			{
				// Each entry is a pair of the removed graph and its former index. Cut stores them
				// in reverse order, so they are reinserted from the lowest index up and each
				// object lands back at its old position.
				for(int i = 0; i < undoDeleteObjects.Count; i++)
				{
					ArrayList item = (ArrayList)undoDeleteObjects[i];
					GraphBase g = (GraphBase)item[0];
					int index = int.Parse(item[1].ToString());
					if(g is GraphText)
					{
						GraphText gt = (GraphText)g;
						// A text graph's edit box and owning canvas are rebuilt before the graph
						// rejoins the list. AddGraph does the same thing.
						gt.TextBox.Text = gt.Text;
						gt.TextCanvas = this;
						this.GraphList.AddWithIndex(gt, index); 
						SendAddedObjectWithIndex(gt, index);
					}
					else
					{
						graphList.AddWithIndex(g, index); 
						SendAddedObjectWithIndex(g, index);
					}
				}
			}
			else if(undoAddedObjects != null)
			{
				DeleteObjects(undoAddedObjects);
				SendDeleteMessage(undoAddedObjects);
			}
			else if(undoColor != null)
			{
				// Element 0 is the list of stamps and element 1 is the old values, matched by
				// position. Each object is restored and sent on its own, because its old value may
				// differ from the others'.
				ArrayList undoStamps = (ArrayList)undoColor[0];
				ArrayList undoColors = (ArrayList)undoColor[1];

				for(int i = 0; i < undoColors.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);

					SetPenColorOfObjects(stampsArray, (Color)undoColors[i]);
					SendGraphColorChanged(stampsArray, (Color)undoColors[i]);
				}
			}
			else if(undoWidth != null)
			{
				ArrayList undoStamps = (ArrayList)undoWidth[0];
				ArrayList undoWidths = (ArrayList)undoWidth[1];

				for(int i = 0; i < undoWidths.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);

					SetPenWidthOfObjects(stampsArray, int.Parse(undoWidths[i].ToString()));
					SendGraphWidthChanged(stampsArray, int.Parse(undoWidths[i].ToString()));
				}
			}
			else if(undoFontFamily != null)
			{
				ArrayList undoStamps = (ArrayList)undoFontFamily[0];
				ArrayList undoFontFamilies = (ArrayList)undoFontFamily[1];

				for(int i = 0; i < undoFontFamilies.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);

					// If the stored family name no longer resolves, the FontFamily constructor
					// throws. The undo then falls back to the generic sans-serif family instead of
					// failing.
					FontFamily family = FontFamily.GenericSansSerif;
					try
					{
						family = new FontFamily(undoFontFamilies[i].ToString()); 
					}
					catch
					{
					}
					SetFontFamilyOfObjects(stampsArray, family);
					SendGraphFontFamilyChanged(stampsArray, family);
				}
			}
			else if(undoFontSize != null)
			{
				ArrayList undoStamps = (ArrayList)undoFontSize[0];
				ArrayList undoFontSizes = (ArrayList)undoFontSize[1];

				for(int i = 0; i < undoFontSizes.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);

					SetFontSizeOfObjects(stampsArray, float.Parse(undoFontSizes[i].ToString()));
					SendGraphFontSizeChanged(stampsArray, float.Parse(undoFontSizes[i].ToString()));
				}
			}
			else if(undoFontStyle != null)
			{
				ArrayList undoStamps = (ArrayList)undoFontStyle[0];
				ArrayList undoFontStyles = (ArrayList)undoFontStyle[1];

				for(int i = 0; i < undoFontStyles.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);
					// Styles are stored by name. Anything not listed in FontStyleByName, including
					// combined styles, comes back as Regular.
					FontStyle style = FontStyleByName(undoFontStyles[i].ToString());
					SetFontStyleOfObjects(stampsArray, style);
					SendGraphFontStyleChanged(stampsArray, style);
				}
			}
			else if(undoText != null)
			{
				Guid stamp = new Guid(undoText[0].ToString());
				string theText = undoText[1].ToString();

				SetTextOfObject(stamp, theText);
				SendGraphTextChanged(stamp, theText);
			}
			else if(undoBackground != null)
			{
				// The command tag is read here, but restoring always goes through
				// SetBackgroundImage. A null image takes its clear branch, so undoing onto an
				// empty background removes the image.
				BackgroundCommandType backgroundCommand = (BackgroundCommandType)undoBackground[0];
				Image image = (Image)undoBackground[1];

				SetBackgroundImage(image, false, true);
			}
			else if(undoPointerImage != null)
			{
				ArrayList undoStamps = (ArrayList)undoPointerImage[0];
				ArrayList undoImages = (ArrayList)undoPointerImage[1];

				for(int i = 0; i < undoImages.Count; i++)
				{
					ArrayList stampsArray = new ArrayList();
					stampsArray.Add(undoStamps[i]);

					Image img = (Image)undoImages[i];

					SetPointerImageOfObjects(stampsArray, img);
					SendPointerImageChanged(stampsArray, img);
				}
			}
			else if(undoBringToFront != null)
			{
				for(int i = 0; i < undoBringToFront.Count; i++)
				{
					ArrayList stampAndIndex = (ArrayList)undoBringToFront[i];
				
					// Each entry pairs a stamp with the index the object had before the reorder.
					// The object is taken out and reinserted at that index.
					Guid stamp = new Guid(stampAndIndex[0].ToString());
					int index = int.Parse(stampAndIndex[1].ToString());

					// The object is cloned before the delete, so the original instance leaves the
					// list and the clone goes in its place.
					GraphBase clonedGraph = (GraphBase)graphList.GetGraphByStamp(stamp).Clone();

					//Delete graph without firing a undo event
					graphList.DeleteByStampIgnoringUndo(stamp);

					ArrayList deleteStamps = new ArrayList();
					deleteStamps.Add(stamp);

					//Add graph without delting the object and without adding it to undo list
					graphList.AddWithIndex(clonedGraph, index);
				}

				// Peers get the whole stamp/index list in one ChangeIndex message, and
				// ChangeIndexOfObjects replays it there.
				if(undoBringToFront.Count > 0)
					SendChangeIndex(undoBringToFront);
			}
			else if(undoSendToBack != null)
			{
				for(int i = 0; i < undoSendToBack.Count; i++)
				{
					ArrayList stampAndIndex = (ArrayList)undoSendToBack[i];
					
					Guid stamp = new Guid(stampAndIndex[0].ToString());
					int index = int.Parse(stampAndIndex[1].ToString());

					GraphBase clonedGraph = (GraphBase)graphList.GetGraphByStamp(stamp).Clone();

					//Delete graph without firing a undo event
					graphList.DeleteByStampIgnoringUndo(stamp);
					
					ArrayList deleteStamps = new ArrayList();
					deleteStamps.Add(stamp);
					
					//Add graph without delting the object and without adding it to undo list
					graphList.AddWithIndex(clonedGraph, index);
				}

				if(undoSendToBack.Count > 0)
					SendChangeIndex(undoSendToBack);
			}

			// After any undo the slots are cleared and undo is disabled. A second Ctrl+Z does
			// nothing until a new undoable action happens.
			startNewThread();
			setUndoMembersNull();
			SetUndoStatus(false);
			this.Refresh();
		}

		/// <summary>
		/// If a callback is specified when calling GetThumbnailImage, it never gets called.
		/// This method is provided just for the parameter.
		/// </summary>
		/// <returns></returns>
		public bool ThumbnailCallback()
		{
			return false;
		}

		/// <summary>
		/// Set the background image form the external world. The boolean specifies whether the
		/// entry of this operation should be added to the undo list.
		/// </summary>
		/// <param name="image"></param>
		public void SetBackgroundImage(Image image, bool considerUndo, bool send)
		{
			Image.GetThumbnailImageAbort myCallBack = new Image.GetThumbnailImageAbort(ThumbnailCallback);

			if(image != null)
			{
				// Undo keeps the previous background, which may be null, with a tag of Change or
				// Clear. Any other pending undo is dropped first, because only one undo step is
				// held at a time.
				if(considerUndo)
				{
					setUndoMembersNull();
					undoBackground = new ArrayList();
					if(originalBackroundImage != null)
						undoBackground.Add(BackgroundCommandType.Change);
					else
						undoBackground.Add(BackgroundCommandType.Clear);
					
					undoBackground.Add(originalBackroundImage);

					SetUndoStatus(true);
				}
				else
				{
					// Changes made without undo, such as remote or automatic ones, still clear the
					// single undo slot. This stops an older local undo from being applied over the
					// new state.
					setUndoMembersNull();

					SetUndoStatus(false);
				}

				// With fit-to-screen on, the stored background is a thumbnail scaled to the client
				// size. The aspect ratio is not kept, and this scaled copy is what gets sent to
				// peers.
				if(m_FitToScreen)
					originalBackroundImage = image.GetThumbnailImage(this.ClientRectangle.Width, this.ClientRectangle.Height, myCallBack, new IntPtr());
				else
					originalBackroundImage = image;

				// The bitmap is built with height and width in that order, from the stored
				// background.
				Bitmap temp = new Bitmap(originalBackroundImage, new Size(image.Height, image.Width));
				if(send)
					SendBackroundMessage(BackgroundCommandType.Change, originalBackroundImage);
				
				this.Refresh();
			}
			else
			{
				if(considerUndo)
				{
					setUndoMembersNull();
					undoBackground = new ArrayList();
					if(originalBackroundImage != null)
						undoBackground.Add(BackgroundCommandType.Change);
					else
						undoBackground.Add(BackgroundCommandType.Clear);
					
					undoBackground.Add(originalBackroundImage);						

					SetUndoStatus(true);
				}
				else
				{
					setUndoMembersNull();

					SetUndoStatus(false);
				}
				originalBackroundImage = null;
				if(send)
					SendBackroundMessage(BackgroundCommandType.Clear, null);
				this.Refresh();
			}
		}

		/// <summary>
		/// SetPenColor method establishes the color of the selected elements
		/// in specific panel.
		/// </summary>
		/// <param name="color">New color of the selected graphics.</param>
		public void SetPenColor(Color color, bool setCurrent)
		{
			graphList.SetPenColor(this, color);

			if(setCurrent)
				GraphBase.LatestPenColor = color;
			
			this.Refresh();
		}

		/// <summary>
		/// SetPenWidth method establishes the width of the selected elements in
		/// specific panel.
		/// </summary>
		/// <param name="width">New width of the selected graphics.</param>
		public void SetPenWidth(int width, bool setCurrent)
		{
			graphList.SetPenWidth(this, width);
			if(setCurrent)
				GraphBase.LatestPenWidth = width;

			this.Refresh();
		}

		public void SetFontFamily(FontFamily fFamily, bool setCurrent)
		{
			graphList.SetFontFamily(this, fFamily);
			if(setCurrent)
				GraphText.LatestFontFamily = fFamily;

			this.Refresh();
		}

		public void SetFontSize(float size, bool setCurrent)
		{
			graphList.SetFontSize(this, size);
			if(setCurrent)
				GraphText.LatestFontSize = size;

			this.Refresh();
		}

		public void SetFontStyle(FontStyle fStyle, bool setCurrent)
		{
			graphList.SetFontStyle(this, fStyle);
			if(setCurrent)
				GraphText.LatestFontStyle = fStyle;

			this.Refresh();
		}

		public void SetPointerImage(Image img, bool setCurrent)
		{
			graphList.SetPointerImage(this, img);
			if(setCurrent)
				GraphPointer.LatestPointerImage = img;

			this.Refresh();
		}

		/// <summary>
		/// SetPictureImage method establishes the image of the selected pictures in
		/// specific panel.
		/// </summary>
		/// <param name="img">Image to set.</param>
		public void SetPictureImage(Image img, int x, int y)
		{
			GraphPicture graph = new GraphPicture(img, x, y, img.Width, img.Height);
			
			graphList.Add(graph);
			graphList.SelectByStamp(graph.Stamp);
			UpdateScrollers(graph);
			if(this.connected == true)
			{
				// The message sends GraphList[0], not the new graph, so what peers receive depends
				// on where Add places the new item.
				this.GraphAdded(this.GraphList[0]);
				Console.WriteLine("Sended " + this.GraphList[0].ToString());
			}
			// Only the new picture's inflated area is repainted.
			this.Invalidate(graph.GetInflatedGraphArea(this));
		}

		private delegate void PasteClipboard();
		/// <summary>
		/// CutToClipboard method removes the selected elements in user canvas and send
		/// them to clipboard.
		/// </summary>
		public void CutToClipboard()
		{			
			ProcessCutToClipboard(true);
		}

		public void ProcessCutToClipboard(bool invoked)
		{
			if(!invoked)
			{
				object[] para = new object[]{true};
				this.BeginInvoke(new delegateClipboardAccess(this.ProcessCutToClipboard), para);
				return;
			}
			ArrayList deleteStamps = new ArrayList();
			ArrayList undoDelete = new ArrayList();

			// choose some format for the custom strcuture
			DataFormats.Format format = DataFormats.GetFormat("myFormat");

			// the mylis will carry all the data about the selected objects
			GraphList mylist = new GraphList();
			// The list is walked backwards so deleting item i does not shift the indexes still to
			// be visited. The index saved with each item is its position before any deletion.
			for (int i = graphList.Count - 1; i >= 0 ; i--)
			{
				if (graphList[i].Selected)
				{
					deleteStamps.Add(graphList[i].Stamp);
					ArrayList undo = new ArrayList();
					undo.Add(graphList[i]);
					undo.Add(i);
					undoDelete.Add(undo);
					// The clipboard gets clones, so later edits to the live objects do not change
					// what gets pasted.
					mylist.Add(graphList[i].Clone());
					graphList.DeleteByStampIgnoringUndo(graphList[i].Stamp);
				}
			}

			// set the data in the clipboard
			System.Windows.Forms.Clipboard.SetDataObject(new DataObject(format.Name, mylist));
			if(undoDelete.Count > 0)
			{
				setUndoMembersNull();
				// Reversing puts the saved pairs in ascending index order for Undo's reinsertion.
				undoDelete.Reverse();
				undoDeleteObjects = undoDelete;
				SetUndoStatus(true);
				SendDeleteMessage(deleteStamps);
			}
			startNewThread();
			this.PasteEnabled(true);
			pasteEnabled = true;
		
			this.Refresh();
		}

		public void CopyToClipboard()
		{
			ProcessCopyToClipboard(true);
		}
		/// <summary>
		/// CopyToLclipboard method copies the selected elements in specific panel
		/// to clipboard.
		/// </summary>
		public void ProcessCopyToClipboard(bool invoked)
		{
			if(!invoked)
			{
				object[] para = new object[]{true};
				this.BeginInvoke(new delegateClipboardAccess(this.ProcessCopyToClipboard), para);
				return;
			}
			// create a new custom structure for sending to clipboard
			// choose some format for the custom strcuture
			DataFormats.Format format = DataFormats.GetFormat("myFormat");

			// save all the objects in the GraphList and set it to the clipboard
			GraphList mylist = new GraphList();
			// copy all the selected objects
			for(int i = 0; i < graphList.SelectionCount; i++)
			{
				GraphBase g = graphList.GetSelectedObject(i);
				mylist.Add(g.Clone());
			}
			// set the data in the clipboard
			System.Windows.Forms.Clipboard.SetDataObject(new DataObject(format.Name, mylist));
			startNewThread();
			this.PasteEnabled(true);
			pasteEnabled = true;
		}

		public void PasteFromClipboard()
		{
			ProcessPasteFromClipboard(true);
		}
		/// <summary>
		/// PasteFromClipboard method is called when the user press Control-V to paste
		/// some elements in specific panel.
		/// </summary>
		public void ProcessPasteFromClipboard(bool invoked)
		{
			if(!invoked)
			{
				object[] para = new object[]{true};
				this.BeginInvoke(new delegateClipboardAccess(this.ProcessPasteFromClipboard), para);
				return;
			}
			// pasteEnabled is only set by cut and copy here, and ProcessClipboardChanged clears it
			// when the clipboard lacks the custom format.
			if (pasteEnabled)
			{
				//choose some format for the custom strcuture
				DataFormats.Format format = DataFormats.GetFormat("myFormat");
				GraphList mylist = (GraphList)System.Windows.Forms.Clipboard.GetDataObject().GetData(format.Name);
				if(mylist != null)
				{
					// The pending undo becomes the list of stamps added by this paste, so one undo
					// removes the whole pasted set.
					if(mylist.Count >= 0)
					{
						graphList.UnselectAll(this);

						setUndoMembersNull();
						undoAddedObjects = new ArrayList();
						SetUndoStatus(true);
					}
					
					ArrayList temp = new ArrayList();
					// The starting left and top are the client's right and bottom edges, so any
					// object inside the client lowers them. Together with right and bottom these
					// give the bounding box of the pasted set.
					int left	= this.ClientRectangle.Right;
					int top		= this.ClientRectangle.Bottom;
					int right	= 0;
					int bottom	= 0;

					for (int i = 0; i < mylist.Count; i++)
					{
						// Every paste gets fresh stamps. Pasting the same clipboard twice never
						// yields duplicates that peers would ignore as already present.
						GraphBase g = mylist[i].Clone();
						g.Stamp = Guid.NewGuid();
						temp.Add(g);

						if(g.GetGraphArea().X < left)
							left = g.GetGraphArea().X;

						if(g.GetGraphArea().Y < top)
							top = g.GetGraphArea().Y;

						if(g.GetGraphArea().Right > right)
							right = g.GetGraphArea().Right;

						if(g.GetGraphArea().Bottom > bottom)
							bottom = g.GetGraphArea().Bottom;
					}

					for(int i = 0; i < temp.Count; i++)
					{
						GraphBase g = (GraphBase)temp[i];
						if(rightMouseDown)
						{
							// After a right-click paste, the set's top-left corner moves to the
							// click point. For example, a box starting at (50, 40) pasted at (200,
							// 100) moves every object by (150, 60).
							int moveX = rightMouseDownOnPoint.X - left;
							int moveY = rightMouseDownOnPoint.Y - top;
							g.Move(moveX, moveY);
						}
						else
						{
							// A keyboard paste on the whiteboard offsets the copies by 10 pixels,
							// so they do not sit exactly over the source.
							if(ownerType == OwnerType.Whiteboard)
								g.Move(10, 10);
							if(ownerType == OwnerType.MarkerTool)
							{
								// On the marker tool, a set that would extend past the canvas
								// bounds is moved to the origin instead of being offset.
								if(!(right > this.Bounds.Right || bottom > this.Bounds.Bottom))
									g.Move(10, 10);
								else
									g.Move(-left, -top);
							}		
						}
						AddGraph(g);
						undoAddedObjects.Add(g.Stamp);

						g.Selected = true;
						if(connected)
						{
							this.GraphAdded(g);
							Console.WriteLine("Sended " + g.ToString());
						}
					}
					
					startNewThread();

					// The pasted, already shifted objects are copied back to the clipboard. The
					// next paste then lands a further 10 pixels along instead of on top of this
					// one.
					if((mylist.Count >= 0) && !rightMouseDown)
						CopyToClipboard();	// A new paste operation is possible

					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Brings the currently selected element to back. That is it will be sent towards the end of the
		/// vector list meaning that it will be overlapped by all following items and therefore be most in the
		/// background.
		/// </summary>
		public void SetSendToBack()
		{
			graphList.MoveSelectionToBack(this);
		}

		/// <summary>
		/// Brings the currently selected element to front. That is it will be sent towards the 
		/// beginning of the vector listm effectively displacing all items behind it and so being
		/// most visible to the user.
		/// </summary>
		public void SetBringToFront()
		{
			graphList.MoveSelectionToFront(this);
		}

		#region - Send messages -

		private void SendSelectMessage()
		{
		}

		/// <summary>
		/// Send the index of the current graph to the peer, so that it can be updated.
		/// </summary>
		/// <param name="o"></param>
		private void SendAddedObjectWithIndex(GraphBase o, int index)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.AddWithIndex);
				command.Add(o);
				command.Add(index);

				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.AddWithIndex.ToString());
			}
		}

		private void SendChangeIndex(ArrayList stampsWithIndexes)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.ChangeIndex);
				command.Add(stampsWithIndexes);

				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.ChangeIndex.ToString());
			}
		}

		/// <summary>
		/// Sends the move message to the peer WhiteBoardService.
		/// </summary>
		private void SendMoveMessage()
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Move);

				ArrayList parameters = BuildMoveParameters(movedObjects);

				command.Add(parameters);
				GraphChanged(command);

				Console.WriteLine("Sended " + CommandType.Move.ToString());
			}
		}

		// Stamp - 0, moveLeft - 1(Left), moveTop - 2(Top), moveRight - 3(Left + Width), moveBottom - 4(Top + Height)
		private ArrayList BuildMoveParameters(ArrayList graphs)
		{
			ArrayList parameters = new ArrayList();
			for(int i = 0; i < graphs.Count; i++)
			{
				ArrayList item = new ArrayList();
				item.Add(((GraphBase)graphs[i]).Stamp.ToString());

				// A freehand stroke is described by its first and last points instead of its
				// bounding box. The receiver passes these four values on to MoveByStamp.
				if((GraphBase)graphs[i] is GraphFreeHand)//Construct Parameters for GraphFreeHand (Custom for it)
				{
					ArrayList pointArray = ((GraphFreeHand)graphs[i]).PointArray;
					// This assumes the stroke has at least one point. An empty point array would
					// throw here.
					Point firstPoint = (Point)pointArray[0];
					item.Add(firstPoint.X.ToString());
					item.Add(firstPoint.Y.ToString());
					Point lastPoint = (Point)pointArray[(pointArray.Count - 1)];
					item.Add(lastPoint.X.ToString());
					item.Add(lastPoint.Y.ToString());
				}
				else if((GraphBase)graphs[i] is GraphLine)//Construct Parameters for GraphLine (Custom for it)
				{
					GraphLine line = (GraphLine)graphs[i];
					item.Add(line.StartPoint.X.ToString());
					item.Add(line.StartPoint.Y.ToString());
					item.Add(line.EndPoint.X.ToString());
					item.Add(line.EndPoint.Y.ToString());
				}
				else if((GraphBase)graphs[i] is GraphArrow)//Construct Parameters for GraphArrow (Custom for it)
				{
					GraphArrow arrow = (GraphArrow)graphs[i];
					item.Add(arrow.StartPoint.X.ToString());
					item.Add(arrow.StartPoint.Y.ToString());
					item.Add(arrow.EndPoint.X.ToString());
					item.Add(arrow.EndPoint.Y.ToString());
				}
				else//Construct Parameters for all other shapes
				{
					// Other shapes send X, Y, Width and Height, not right and bottom, in the same
					// four slots.
					item.Add(((GraphBase)graphs[i]).GetGraphArea().X.ToString());
					item.Add(((GraphBase)graphs[i]).GetGraphArea().Y.ToString());
					item.Add(((GraphBase)graphs[i]).GetGraphArea().Width.ToString());
					item.Add(((GraphBase)graphs[i]).GetGraphArea().Height.ToString());
				}

				parameters.Add(item);
			}

			return parameters;
		}

		/// <summary>
		/// Sends the resize message to the peer WhiteBoardService.
		/// </summary>
		private void SendResizeMessage()
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Resize);

				ArrayList parameters = BuildResizeParameters(resizedObject);

				command.Add(parameters);
				GraphChanged(command);

				Console.WriteLine("Sended " + CommandType.Resize.ToString());
			}
		}

		// Stamp - 0, newLeft - 1(Left), newTop - 2(Top), newRight - 3(Left + Width), newBottom - 4(Top + Height)
		private ArrayList BuildResizeParameters(GraphBase graph)
		{
			ArrayList parameters = new ArrayList();
			parameters.Add(graph.Stamp.ToString());
			
			// Lines and arrows send their two end points, so their direction survives a resize.
			// Other shapes send their area.
			if(graph is GraphLine)//Construct Parameters for GraphLine (Custom for it)
			{
				GraphLine line = (GraphLine)graph;
				parameters.Add(line.StartPoint.X.ToString());
				parameters.Add(line.StartPoint.Y.ToString());
				parameters.Add(line.EndPoint.X.ToString());
				parameters.Add(line.EndPoint.Y.ToString());
			}
			else if(graph is GraphArrow)//Construct Parameters for GraphArrow (Custom for it)
			{
				GraphArrow arrow = (GraphArrow)graph;
				parameters.Add(arrow.StartPoint.X.ToString());
				parameters.Add(arrow.StartPoint.Y.ToString());
				parameters.Add(arrow.EndPoint.X.ToString());
				parameters.Add(arrow.EndPoint.Y.ToString());
			}
			else //Construct Parameters for all other shapes
			{
				parameters.Add(graph.GetGraphArea().X.ToString());
				parameters.Add(graph.GetGraphArea().Y.ToString());
				parameters.Add(graph.GetGraphArea().Width.ToString());
				parameters.Add(graph.GetGraphArea().Height.ToString());
			}

			return parameters;
		}
		
		/// <summary>
		/// Sends the delete message to the peer WhiteBoardService.
		/// </summary>
		public void SendDeleteMessage(ArrayList stamps)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Delete);
				command.Add(stamps);
				GraphChanged(command);
	
				Console.WriteLine("Sended " + CommandType.Delete.ToString());
			}
		}
		/// <summary>
		/// Sends all the content of the graph list to the peer whiteboard service.
		/// </summary>
		public void SendAll()
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.All);
				command.Add(graphList);
				command.Add(originalBackroundImage);
				GraphChanged(command);

				Console.WriteLine("Sended " + CommandType.All.ToString());
			}
		}
				
		/// <summary>
		/// Sends the command for add the background image in the peer WhiteBoardService.
		/// </summary>
		/// <param name="backgroundCommand">Background to add or delete.</param>
		/// <param name="image">Image in case is added.</param>
		private void SendBackroundMessage(BackgroundCommandType backgroundCommand, Image image)
		{
			// No background message goes out before Initialize has finished, even if connected is
			// already set.
			if(connected && initializationCompleted)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Background);
				command.Add(backgroundCommand);
				// A clear message carries only the command and its tag, without an image slot.
				if(backgroundCommand == BackgroundCommandType.Change)
					command.Add(image);
				GraphChanged(command);

				Console.WriteLine("Sended " + CommandType.Background.ToString() + " - " + backgroundCommand.ToString());
			}
		}
		
		internal void SendPointerImageChanged(ArrayList stamps, Image image)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Pointer);
				command.Add(stamps);
				command.Add(image);
				GraphChanged(command);

				Console.WriteLine("Sended " + CommandType.Pointer.ToString());
			}
		}

		/// <summary>
		/// Sends a graph color changed message.
		/// </summary>
		/// <param name="stamps"></param>
		/// <param name="color"></param>
		internal void SendGraphColorChanged(ArrayList stamps, Color color)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.GraphColor);
				command.Add(stamps);
				command.Add(color);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.GraphColor.ToString());
			}
		}

		/// <summary>
		/// Sends a graph width change message.
		/// </summary>
		/// <param name="stamps"></param>
		/// <param name="width"></param>
		internal void SendGraphWidthChanged(ArrayList stamps, int width)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.GraphWidth);
				command.Add(stamps);
				command.Add(width);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.GraphWidth.ToString());
			}
		}

		internal void SendGraphTextChanged(Guid stamp, string text)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.Text);
				command.Add(stamp);
				command.Add(text);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.Text.ToString());
			}
		}

		internal void SendGraphFontFamilyChanged(ArrayList stamps, FontFamily family)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.FontFamily);
				command.Add(stamps);
				// Only the family name is sent. The receiver rebuilds the FontFamily from that
				// name.
				command.Add(family.Name);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.FontFamily.ToString());
			}
		}

		internal void SendGraphFontSizeChanged(ArrayList stamps, float size)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.FontSize);
				command.Add(stamps);
				command.Add(size);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.FontSize.ToString());
			}
		}

		internal void SendGraphFontStyleChanged(ArrayList stamps, FontStyle style)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.FontStyle);
				command.Add(stamps);
				command.Add(style);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.FontStyle.ToString());
			}
		}

		/// <summary>
		/// Sends change in image material ordering message.
		/// </summary>
		/// <param name="stamps"></param>
		internal void SendBringToFront(ArrayList stamps)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.BringToFront);
				command.Add(stamps);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.BringToFront.ToString());
			}
		}

		/// <summary>
		/// Sends change in image material ordering message.
		/// </summary>
		/// <param name="stamps"></param>
		internal void SendSendToBack(ArrayList stamps)
		{
			if(connected)
			{
				ArrayList command = new ArrayList();
				command.Add(CommandType.SendToBack);
				command.Add(stamps);
				GraphChanged(command);
				Console.WriteLine("Sended " + CommandType.SendToBack.ToString());
			}
		}
		#endregion

		#region - Received messages -
		/// <summary>
		/// Switches the contents of the passed object to find and carry out the change passed. This is
		/// called for all messages sent to this underlying whiteboard.
		/// </summary>
		/// <param name="received"></param>
		public void Received(object received)
		{
			if(received is ArrayList)
			{
				ReceivedChange((ArrayList)received);
				// Any list-shaped message marks the canvas as having received a change and
				// repaints everything. A single object repaints only its inflated area.
				this.receivedStatus = true;
				this.Refresh();
			}
			else if(received is GraphBase)
			{
				ReceivedObject((GraphBase)received);
				this.Invalidate(((GraphBase)received).GetInflatedGraphArea(this));
			}
		}
		
		/// <summary>
		/// Adds a remote object to the underlying vector list of graph items.
		/// </summary>
		/// <param name="o"></param>
		private void ReceivedObject(GraphBase o)
		{
			// A graph whose stamp is already present is dropped. An object echoed back, or
			// received twice, is added only once.
			bool itemExists = false;
			for(int i = 0; i < graphList.Count; i++)
			{
				if(graphList[i].Stamp == o.Stamp)
				{
					itemExists = true;
					break;
				}
			}

			if(!itemExists)
			{
				AddGraph(o);
				receivedStatus = true;
				Console.WriteLine("Received " + o.ToString());
			}
		}


		/// <summary>
		/// Adds a graph to theunderlying vector list of graphs and does the scroller updating.
		/// </summary>
		/// <param name="graph"></param>
		internal void AddGraph(GraphBase graph)
		{
			// Text graphs need their edit box text and owning canvas set before they are listed.
			// They get no explicit invalidate here, unlike other shapes.
			if(graph is GraphText)
			{
				GraphText t = (GraphText)graph;
				t.TextBox.Text = t.Text;
				t.TextCanvas = this;
				this.GraphList.Add(t);
			}
			else
			{
				this.GraphList.Add(graph);
				Rectangle area = graph.GetInflatedGraphArea(this);
				this.Invalidate(area);
			}
			UpdateScrollers(graph);
		}

		/// <summary>
		/// Given the command type on how the underlying whiteboard should be changed,
		/// find that out and carry out that action in the given graph. 
		/// Possibilits are
		/// 1. All
		/// 2. Background
		/// .. etc.
		/// </summary>
		/// <param name="commandWithParams"></param>
		private void ReceivedChange(ArrayList commandWithParams)
		{
			try
			{
			// Element 0 is always the command. The meaning of the later elements depends on it,
			// and they match what the Send methods above put in.
			CommandType commandType = (CommandType)commandWithParams[0];
			switch(commandType)
			{
				case CommandType.All:
					// The whole list is replaced by the received one. The background follows, with
					// no undo entry and no re-send, so peers are not echoed.
					graphList = (GraphList)commandWithParams[1];
					SetBackgroundImage((Image)commandWithParams[2], false, false);
					Console.WriteLine("Received " + CommandType.All.ToString());
					break;
				case CommandType.Background:
					BackgroundCommandType backgroundCommand = (BackgroundCommandType)commandWithParams[1];
					switch(backgroundCommand)
					{
						case BackgroundCommandType.Change:
							originalBackroundImage = (Image)commandWithParams[2];
							SetBackgroundImage(originalBackroundImage, false, false);
							Console.WriteLine("Received " + BackgroundCommandType.Change.ToString());
							break;
						case BackgroundCommandType.Clear:
							SetBackgroundImage(null, false, false);
							Console.WriteLine("Received " + BackgroundCommandType.Clear.ToString());
							break;
					}
					break;
				case CommandType.AddWithIndex:
					GraphBase graph = (GraphBase)commandWithParams[1];
					int index = int.Parse(commandWithParams[2].ToString());

					graphList.AddWithIndex(graph, index);
					break;
				case CommandType.ChangeIndex:
					ArrayList stampsWithIndexes = (ArrayList)commandWithParams[1];
					ChangeIndexOfObjects(stampsWithIndexes);
					Console.WriteLine("Received " + CommandType.ChangeIndex.ToString());
					break;
				case CommandType.Delete:
					ArrayList deleteStamps = (ArrayList)commandWithParams[1];
					DeleteObjects(deleteStamps);
					Console.WriteLine("Received " + CommandType.Delete.ToString());
					break;
				case CommandType.Select:
					graphList.UnselectAll(this);
					ArrayList selectStamps = (ArrayList)commandWithParams[1];
					SelectObjects(selectStamps);
					Console.WriteLine("Received " + CommandType.Select.ToString());
					break;
				case CommandType.Resize:
					ArrayList resizeParameters = (ArrayList)commandWithParams[1];
					ResizeObject(resizeParameters);
					Console.WriteLine("Received " + CommandType.Resize.ToString());
					break;
				case CommandType.Move:
					ArrayList moveParameters = (ArrayList)commandWithParams[1];
					MoveObjects(moveParameters);
					Console.WriteLine("Received " + CommandType.Move.ToString());
					break;
				case CommandType.GraphColor:
					ArrayList colorParameters = (ArrayList)commandWithParams[1];
					Color color = (Color)commandWithParams[2];
					SetPenColorOfObjects(colorParameters, color);
					Console.WriteLine("Received " + CommandType.GraphColor.ToString());
					break;
				case CommandType.GraphWidth:
					ArrayList widthParameters = (ArrayList)commandWithParams[1];
					int width = int.Parse(commandWithParams[2].ToString());
					SetPenWidthOfObjects(widthParameters, width);
					Console.WriteLine("Received " + CommandType.GraphWidth.ToString());
					break;
				case CommandType.Text:
					Guid textStamp = new Guid(commandWithParams[1].ToString());
					string theText = commandWithParams[2].ToString();
					SetTextOfObject(textStamp, theText);
					Console.WriteLine("Received " + CommandType.Text.ToString());
					break;
				case CommandType.FontFamily:
					ArrayList fontFamilyParameters = (ArrayList)commandWithParams[1];
					FontFamily family = new FontFamily(commandWithParams[2].ToString());
					SetFontFamilyOfObjects(fontFamilyParameters, family);
					Console.WriteLine("Received " + CommandType.FontFamily.ToString());
					break;
				case CommandType.FontSize:
					ArrayList fontSizeParameters = (ArrayList)commandWithParams[1];
					float size = float.Parse(commandWithParams[2].ToString());
					SetFontSizeOfObjects(fontSizeParameters, size);
					Console.WriteLine("Received " + CommandType.FontSize.ToString());
					break;
				case CommandType.FontStyle:
					ArrayList fontStyleParameters = (ArrayList)commandWithParams[1];
					FontStyle fontStyle = (FontStyle)commandWithParams[2];
					SetFontStyleOfObjects(fontStyleParameters, fontStyle);
					Console.WriteLine("Received " + CommandType.FontStyle.ToString());
					break;
				case CommandType.Pointer:
					ArrayList pointerParameters = (ArrayList)commandWithParams[1];
					Image pointerImage = (Image)commandWithParams[2];
					SetPointerImageOfObjects(pointerParameters, pointerImage);
					Console.WriteLine("Received " + CommandType.Pointer.ToString());
					break;
				case CommandType.BringToFront:
					ArrayList bringToFrontParameters = (ArrayList)commandWithParams[1];
					BringToFrontObjects(bringToFrontParameters);
					Console.WriteLine("Received " + CommandType.BringToFront.ToString());
					break;
				case CommandType.SendToBack:
					ArrayList sendToBackParameters = (ArrayList)commandWithParams[1];
					SendToBackObjects(sendToBackParameters);
					Console.WriteLine("Received " + CommandType.SendToBack.ToString());
					break;
			}
			// Every handled command triggers a full scroll-area recalculation.
			startNewThread();
			}
			catch(Exception e)
			{
				// A malformed message is logged as a flattened list of its parts and otherwise
				// ignored. The canvas keeps whatever was applied before the failure.
				string message = null;
				for(int i = 0; i < commandWithParams.Count; i++)
				{
					if(commandWithParams[i] is ArrayList)
					{
						ArrayList ar = (ArrayList)commandWithParams[i];
						for(int j = 0; j < ar.Count; j++)
						{
							message += " - " + ar[j].ToString();
						}
					}
					else
					{
						message += " - " + commandWithParams[i].ToString();
					}
				}

				Console.WriteLine("Failed Unpacking: " + message + " The cause was: " + e.Message);
			}
		}

		private FontStyle FontStyleByName(string fontStyleName)
		{
			// Unknown names fall back to Regular.
			FontStyle result = FontStyle.Regular;

			switch(fontStyleName)
			{
				case "Regular":
					result = FontStyle.Regular;
					break;
				case "Bold":
					result = FontStyle.Bold;
					break;
				case "Italic":
					result = FontStyle.Italic;
					break;
				case "Underline":
					result = FontStyle.Underline;
					break;
				case "Strikeout":
					result = FontStyle.Strikeout;
					break;
				default:
					result = FontStyle.Regular;
					break;
			}

			return result;
		}

		/// <summary>
		/// Sets the index of graphs with the passed stamps.
		/// </summary>
		/// <param name="objectsWithIndexes"></param>
		private void ChangeIndexOfObjects(ArrayList objectsWithIndexes)
		{
			for(int i = 0; i < objectsWithIndexes.Count; i++)
			{
				ArrayList stampIndex = (ArrayList)objectsWithIndexes[i];
				Guid temp = new Guid(stampIndex[0].ToString());
				int index = int.Parse(stampIndex[1].ToString());
				
				// The object is cloned, removed and reinserted at the new index. The stamp must
				// already exist here, because GetGraphByStamp's result is used without a check.
				GraphBase tempGraph = graphList.GetGraphByStamp(temp).Clone();
				
				graphList.DeleteByStampIgnoringUndo(temp);
			
				graphList.AddWithIndex(tempGraph, index); 
			}
		}

		/// <summary>
		/// Delete objects of the passed stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void DeleteObjects(ArrayList stamps)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				graphList.DeleteByStampIgnoringUndo(temp);
			}
		}

		/// <summary>
		/// Select objects of the passed stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void SelectObjects(ArrayList stamps)
		{
			this.GraphList.UnselectAll(this);
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				this.GraphList.SelectByStamp(temp);
			}
		}

		/// <summary>
		/// Resizes objects of the passed stamps.
		/// </summary>
		/// <param name="parameters"></param>
		private void ResizeObject(ArrayList parameters)
		{
			Guid temp = new Guid(parameters[0].ToString());
			int moveLeft = int.Parse(parameters[1].ToString());
			int moveTop = int.Parse(parameters[2].ToString());
			int moveRight = int.Parse(parameters[3].ToString());
			int moveBottom = int.Parse(parameters[4].ToString());

			// One resize uses the same four values as one move. MoveByStamp interprets them
			// according to the graph's type.
			this.GraphList.MoveByStamp(temp, moveLeft, moveTop, moveRight, moveBottom);
		}
		/// <summary>
		/// Moves objects of the saved stamps.
		/// Stamp - 0, moveLeft - 1, moveTop - 2, moveRight - 3, moveBottom - 4
		/// </summary>
		/// <param name="parameters"></param>
		private void MoveObjects(ArrayList parameters)
		{
			for(int i = 0; i < parameters.Count; i++)
			{
				ArrayList moveParameters = (ArrayList)parameters[i];

				Guid temp = new Guid(moveParameters[0].ToString());
				int moveLeft = int.Parse(moveParameters[1].ToString());
				int moveTop = int.Parse(moveParameters[2].ToString());
				int moveRight = int.Parse(moveParameters[3].ToString());
				int moveBottom = int.Parse(moveParameters[4].ToString());

				this.GraphList.MoveByStamp(temp, moveLeft, moveTop, moveRight, moveBottom);
			}
		}

		/// <summary>
		/// Sets the pen color of objects of the passed stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void SetPenColorOfObjects(ArrayList stamps, Color color)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				// Stamps may arrive as Guid or as string. Both are normalised through ToString
				// before comparing.
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						this.GraphList[j].PenColor = color;
					}
				}
			}
		}

		/// <summary>
		/// Sets the pen width of objects of the passed stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void SetPenWidthOfObjects(ArrayList stamps, int width)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						this.GraphList[j].PenWidth = width;
					}
				}
			}
		}

		/// <summary>
		/// Sets the text of the object with the passed stamp.
		/// </summary>
		/// <param name="stamp"></param>
		internal void SetTextOfObject(Guid stamp, string text)
		{
			for(int i = 0; i < this.GraphList.Count; i++)
			{
				if(this.GraphList[i].Stamp == stamp)
				{
					GraphBase g = this.GraphList[i];
					// Only text graphs take text. A stamp belonging to another kind is ignored.
					if(g is GraphText)
					{
						GraphText t = (GraphText)g;
						t.Text = text;
						t.TextBox.Text = text;
						t.TextCanvas = this;
					}
				}
			}
		}

		private void SetFontFamilyOfObjects(ArrayList stamps, FontFamily family)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						GraphBase g = this.GraphList[j];
						if(g is GraphText)
						{
							((GraphText)g).FontFamily = family;
						}
					}
				}
			}
		}

		private void SetFontSizeOfObjects(ArrayList stamps, float size)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						GraphBase g = this.GraphList[j];
						if(g is GraphText)
						{
							((GraphText)g).FontSize = size;
						}
					}
				}
			}
		}

		private void SetFontStyleOfObjects(ArrayList stamps, FontStyle style)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						GraphBase g = this.GraphList[j];
						if(g is GraphText)
						{
							((GraphText)g).FontStyle = style;
						}
					}
				}
			}
		}

		private void SetPointerImageOfObjects(ArrayList stamps, Image img)
		{
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						GraphBase g = this.GraphList[j];
						if(g is GraphPointer)
						{
							((GraphPointer)g).PointerImage = img;
						}
					}
				}
			}
		}

		/// <summary>
		/// Send the given objects to front. The enclosing method copies the properties of the 
		/// already existing image in the remote peer and therefore simply passes the stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void BringToFrontObjects(ArrayList stamps)
		{
			ArrayList pulledObjects = new ArrayList();

			//Find all the objects
			for(int i = 0; i < stamps.Count; i++)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						// The delete inside the inner loop shortens the list. The loop still
						// compares against the updated Count.
						pulledObjects.Add(this.graphList[j]);
						graphList.DeleteByStampIgnoringUndo(this.GraphList[j].Stamp);
					}
				}
			}

			for(int i = 0; i < pulledObjects.Count; i++)
				graphList.Add((GraphBase)pulledObjects[i]);
		}

		/// <summary>
		/// Send the given objects to back. The enclosing method copies the properties of the 
		/// already existing image in the remote peer and therefore simply passes the stamps.
		/// </summary>
		/// <param name="stamps"></param>
		private void SendToBackObjects(ArrayList stamps)
		{
			ArrayList pulledObjects = new ArrayList();

			//Find all the objects
			for(int i = stamps.Count - 1; i >= 0 ; i--)
			{
				Guid temp = new Guid(stamps[i].ToString());
				for(int j = 0; j < this.GraphList.Count; j++)
				{
					if(this.GraphList[j].Stamp == temp)
					{
						pulledObjects.Add(this.graphList[j]);
						graphList.DeleteByStampIgnoringUndo(this.GraphList[j].Stamp);
					}
				}
			}

			for(int i = 0; i < pulledObjects.Count; i++)
				graphList.AddToEnd((GraphBase)pulledObjects[i]);	
		}
		#endregion

		/// <summary>
		/// Check if the addition of this object has caused the existing scroll area to expand, and then
		/// update the scroll bars. 
		/// </summary>
		/// <param name="graph"></param>
		private void UpdateScrollers(GraphBase graph)
		{
			// Only the "real" Whiteboard has scrollers
			if(ownerType == OwnerType.Whiteboard)
			{
				if(graph != null)
				{
					// Unlike UpdateAll, this path adds no margin. Right after an add the area can
					// therefore be 5 pixels tighter, until the next full recalculation widens it
					// again.
					int extraSpace = 0;
					Point testPoint = new Point(graph.GetGraphArea().Right + extraSpace, graph.GetGraphArea().Bottom + extraSpace);
					// If the object that used to define the right edge has moved back inside, the
					// current width may be too large. A full rescan then replaces the incremental
					// update.
					if(graph.Stamp == rightMostObjectStamp)
					{
						if(graph.GetGraphArea().Right < scrollerWidth) 
						{
							startNewThread();
							return;
						}
					}
					// The bottom edge follows the same rule: if the bottom-most object has moved
					// up, the whole list is rescanned.
					if(graph.Stamp == bottomMostObjectStamp)
					{
						if(graph.GetGraphArea().Bottom < scrollerHeight)  
						{
							startNewThread();
							return;
						}
					}
					
					//Otherwise the position of this graph can be part of the scroll area
					GraphBase g = graph.Clone();
					
					if(testPoint.X > scrollerWidth)
					{
						scrollerWidth = testPoint.X;
						rightMostObjectStamp = g.Stamp;
					}
					if(testPoint.Y > scrollerHeight)
					{
						scrollerHeight = testPoint.Y;
						bottomMostObjectStamp = g.Stamp;
					}
					// When the parent is not a ScrollableControl the cast throws, and the scroll
					// size simply stays unset.
					try
					{
						((ScrollableControl)this.Parent).AutoScrollMinSize = new Size(scrollerWidth, scrollerHeight);
					}
					catch(Exception)
					{
						// This exception happens when the parent of the canvas isnt a scrollable control.
					}
				}
			}
		}

		/// <summary>
		/// Start the thread that will calculate scrollbars and scrolls into view etc. 
		/// </summary>
		private void startNewThread()
		{
			// Only the whiteboard has scrollers. The marker tool and the service canvas never
			// start the scroll thread.
			if(ownerType == OwnerType.Whiteboard)
			{
				scrollingThread = new Thread(new ThreadStart(UpdateAll));
				// The worker is set to STA and given below-normal priority. All it does is post
				// UpdateAll back to the UI thread.
				scrollingThread.SetApartmentState(ApartmentState.STA);
				scrollingThread.Priority = ThreadPriority.BelowNormal;
				scrollingThread.Start();	
			}
		}

		private delegate void delegate_UpdateAll();
		/// <summary>
		/// Calculates the bounds of the scroll area. And then updates the scroll bars.
		/// Has invoke again set up in the begining.
		/// </summary>
		private void UpdateAll()
		{
			// This method is started on a background thread by startNewThread. The scan and the
			// AutoScrollMinSize update touch the control, so they are posted back to the thread
			// that owns the control.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new delegate_UpdateAll(this.UpdateAll));
				return;
			}

			// Both extents are rebuilt from zero on every pass, so the scroll area can shrink
			// after objects are deleted or moved inward. UpdateScrollers, by contrast, only ever
			// grows it.
			scrollerHeight = 0;
			scrollerWidth = 0;

			// An empty Guid means no object currently defines the right or bottom edge.
			// UpdateScrollers compares stamps against these values, so a reset object is never
			// treated as the edge-defining one.
			rightMostObjectStamp = new Guid();
			bottomMostObjectStamp = new Guid();

			for(int i = 0; i < graphList.Count; i++)
			{
				GraphBase graph = graphList[i];
				// A 5-pixel margin keeps the edge object clear of the scroll boundary. For
				// example, an object whose area ends at Right 300 and Bottom 200 sets the minimum
				// scroll size to 305 by 205.
				int extraSpace = 5;
				Point testPoint = new Point(graph.GetGraphArea().Right + extraSpace, graph.GetGraphArea().Bottom + extraSpace);

				if(testPoint.X > scrollerWidth)
				{
					scrollerWidth = testPoint.X;
					rightMostObjectStamp = graph.Stamp;
				}
				if(testPoint.Y > scrollerHeight)
				{
					scrollerHeight = testPoint.Y;
					bottomMostObjectStamp = graph.Stamp;
				}		
			}
			((ScrollableControl)this.Parent).AutoScrollMinSize = new Size(scrollerWidth, scrollerHeight);
			// The thread started in startNewThread only forwards this call to the UI thread
			// through BeginInvoke, so by the time this line runs that thread has already returned
			// or is about to return.
			scrollingThread.Abort();
		}

		#region - API Calls -

        /// <summary>
        /// Confines the cursor to part or all of the screen. The system restricts the cursor to a window or the 
        /// screen. The user cannot move the mouse outside the window or screen when it is clipped.
        /// </summary>
        /// <param name="lpRect"></param>
        /// <returns></returns>
		[DllImport("User32.dll",CharSet=CharSet.Auto)]
		private static extern bool ClipCursor(ref System.Drawing.Rectangle lpRect);

		#endregion


		#region - Types -

		/// <summary>
		/// Enumerates the different types of purposes a Canvas can have.
		/// </summary>
		public enum OwnerType
		{
			/// <summary>
			/// The Canvas is being used as a stand alone whiteboard.
			/// </summary>
			Whiteboard = 0,
			/// <summary>
			/// The Canvas is being used as an empty drawing area for the marker tool. Where it
			/// must take into account the concept of off screen drawing and relative coordinates.
			/// </summary>
			MarkerTool = 1,
			/// <summary>
			/// The Canvas is being used as behind the scenes place holder for send all messages.
			/// It will not be initialised and will not be drawn on.
			/// </summary>
			WhiteboardService = 2
		}

		/// <summary>
		/// Enumerates all the types of drawing functions that can be set.
		/// </summary>
		public enum UtilType
		{
			Selection = 0,
			Pointer = 1,
			Line = 2,
			Arrow = 3,
			Rectangle = 4,
			Ellipse = 5,
			FreeHand = 6,
			Text = 7,
			Picture = 8,
			NumberOfDrawUtils = 9
		}

		/// <summary>
		/// Enumeration fir referring to the different font style names.
		/// </summary>
		private enum FontStyleNames
		{
			Regular		=	0,
			Bold		=	1,
			Italic		=	2,
			Underline	=	3,
			Strikeout	=	4
		}

		/// <summary>
		/// CommandType enum tells whick command has been sent amongst participants.
		/// </summary>
		public enum CommandType
		{
			Select = 0,
			AddWithIndex = 1,
			ChangeIndex = 2,
			Resize = 3,
			Move = 4,
			Delete = 5,
			All = 6,
			Background = 7,
			Pointer = 8,
			GraphColor = 9,
			GraphWidth = 10,
			Text = 11,
			FontFamily = 12,
			FontSize = 13,
			FontStyle = 14,
			BringToFront = 15,
			SendToBack = 16
		}
		/// <summary>
		/// BackgroundCommandType enums tells which action has been applied to the background.
		/// </summary>
		private enum BackgroundCommandType
		{
			Change = 0,
			Clear = 1
		}
        private delegate void delegateClipboardAccess(bool invoked);
		#endregion
	}
}

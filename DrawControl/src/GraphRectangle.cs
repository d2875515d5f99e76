using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Globalization;

namespace DrawControl
{
	/// <summary>
	/// Represents a rectangular GraphRectangle and provides methods to maintain it.
	/// </summary>
	[Serializable]
	public class GraphRectangle : GraphBase
	{
		// variables
		protected Rectangle rectangle;

		// constructors
		/// <summary>
		/// Initializes a new instance of the GraphRectangle class 
		/// with default settings to start drawing an object.
		/// </summary>
		public GraphRectangle()
		{
			// Starts at 0,0 with size 1 by 1. Reflection in the serialization constructors creates
			// shapes through this parameterless constructor, so it must stay public.
			rectangle.X = 0;
			rectangle.Y = 0;
			rectangle.Width = 1;
			rectangle.Height = 1;
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the GraphRectangle class 
		/// with the specified x, y, width and height coordinates.
		/// </summary>
		/// <param name="x">The x coordinate of the left upper point the GraphRectangle.</param>
		/// <param name="y">The y coordinate of the left upper point the GraphRectangle.</param>
		/// <param name="width">The width size of the GraphRectangle.</param>
		/// <param name="height">The height size of the GraphRectangle.</param>
		internal GraphRectangle(int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;
			Initialize();
		}

		/// <summary>
		/// Eight handles, numbered 1 to 8 clockwise from the upper left corner. GetHandle,
		/// MoveHandleTo and HitTest all use this numbering.
		/// </summary>
		internal override int HandleCount
		{
			get
			{
				return 8;
			}
		}

		/// <summary>
		/// Initializes a new instance of the GraphRectangle class 
		/// with serialized data.
		/// </summary>
		/// <param name="info">A SerializationInfo object containing the information.</param>
		/// <param name="context">A StreamingContext object containing the source and destination of the serialized stream.</param>
		protected GraphRectangle(SerializationInfo info, StreamingContext context)
		{	
			// Reads the type name written under "Type0" by GetObjectData and creates a default
			// instance of that type from this assembly. That instance reads the fields with order
			// number 0, and only its rectangle is copied here. The saved type must derive from
			// GraphRectangle, or the cast fails.
			String tempString = info.GetString(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Type", 0));
			object obj = System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(tempString);
			((GraphRectangle)obj).LoadFromStream(info, 0);
			rectangle.X = ((GraphRectangle)obj).rectangle.X;
			rectangle.Y = ((GraphRectangle)obj).rectangle.Y;
			rectangle.Width = ((GraphRectangle)obj).rectangle.Width;
			rectangle.Height = ((GraphRectangle)obj).rectangle.Height;

			InitSerialized(info);
		}

		/// <summary>
		/// Sets the new size of the GraphRectangle.
		/// </summary>
		/// <param name="x">The x coordinate of the left upper point.</param>
		/// <param name="y">The y coordinate of the left upper point.</param>
		/// <param name="width">The new width size.</param>
		/// <param name="height">The new height size.</param>
		protected void SetRectangle(int x, int y, int width, int height)
		{
			rectangle.X = x;
			rectangle.Y = y;
			rectangle.Width = width;
			rectangle.Height = height;
		}

		/// <summary>
		/// Returns a normalized rectangle containing the GraphRectangle.
		/// That means that the values will be correct even if you hand over the points backwards.
		/// </summary>
		/// <param name="x1">The x coordinate of the first point.</param>
		/// <param name="y1">The y coordinate of the first point.</param>
		/// <param name="x2">The x coordinate of the second point.</param>
		/// <param name="y2">The y coordinate of the second point.</param>
		/// <returns>
		/// A Rectangle that contains the GraphRectangle.
		/// </returns>
		internal static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
		{
			// correct the values
			if(x2 < x1)
			{
				// Swaps the values so that x1 is the smaller one. Example: x1 30 and x2 10 give X
				// 10 and Width 20.
				int temp = x2;
				x2 = x1;
				x1 = temp;
			}
			
			if(y2 < y1)
			{
				int temp = y2;
				y2 = y1;
				y1 = temp;
			}

			// and return an nice normalized rectangle
			return new Rectangle(x1, y1, x2-x1, y2-y1);
		}

		/// <summary>
		/// Returns a normalized rectangle containing the GraphRectangle.
		/// That means that the values will be correct even if you hand over the points backwards.
		/// </summary>
		/// <param name="p1">The first point.</param>
		/// <param name="p2">The second point.</param>
		/// <returns>
		/// A Rectangle that contains the GraphRectangle.
		/// </returns>
		internal static Rectangle GetNormalizedRectangle(Point p1, Point p2)
		{
			return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// Returns a normalized rectangle containing the rectangle.
		/// That means that the values will be correct even if you hand over negative width and height arguments.
		/// </summary>
		/// <param name="r">The rectangle.</param>
		/// <returns>
		/// A Rectangle that contains the GraphRectangle.
		/// </returns>
		internal static Rectangle GetNormalizedRectangle(Rectangle r)
		{
			// Turns width and height back into corner points, so a negative size moves the origin.
			// Example: X 40 and Width -10 give X 30 and Width 10.
			return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
		}

		/// <summary>
		/// Draws the shape of the GraphRectangle on the specified Canvas.
		/// </summary>
		/// <param name="canvas">The canvas to draw the shape on.</param>
		/// <param name="g">The specified graphic to draw the shape on.</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			Pen pen = new Pen(penColor, penWidth);

			// Normalized so that a rectangle dragged up or to the left still draws at its true
			// bounds. The stored rectangle is left as it is.
			g.DrawRectangle(pen, GetNormalizedRectangle(rectangle));

			pen.Dispose();
		}

		/// <summary>
		/// Moves the GraphRectangle.
		/// </summary>
		/// <param name="shiftX">The x coordinate shift distance.</param>
		/// <param name="shiftY">The y coordinate shift distance.</param>
		internal override void Move(int shiftX, int shiftY)
		{
			rectangle.X += shiftX;
			rectangle.Y += shiftY;
		}

		/// <summary>
		/// Moves the GraphRectangle to the specified coordinates and resizes it.
		/// </summary>
		/// <param name="x1">The new x coordinate of the left upper point.</param>
		/// <param name="y1">The new y coordinate of the left upper point.</param>
		/// <param name="width">The new width size.</param>
		/// <param name="height">The new height size</param>
		internal override void MoveAndResize(int x1, int y1, int width, int height)
		{
			rectangle.X = x1;
			rectangle.Y = y1;
			rectangle.Width = width;
			rectangle.Height = height;
		}

		/// <summary>
		/// Gets the position of the specified handle.
		/// </summary>
		/// <param name="handleNumber">The number of the handle.</param>
		/// <returns>
		/// The position of the specified handle.
		/// </returns>
		internal override Point GetHandle(int handleNumber)
		{
			// get the coordinates of the GraphRectangle
			int x, y, xCenter, yCenter;
			// Integer division rounds the middle handles down. Example: X 10 and Width 7 give
			// xCenter 13.
			xCenter = rectangle.X + rectangle.Width/2;
			yCenter = rectangle.Y + rectangle.Height/2;
			// Defaults to the upper left corner, so a handle number outside 1 to 8 returns that
			// point.
			x = rectangle.X;
			y = rectangle.Y;

			// find out the position
			switch(handleNumber)
			{
				case 1:
					// left up
					x = rectangle.X;
					y = rectangle.Y;
					break;
				case 2:
					// upper middle
					x = xCenter;
					y = rectangle.Y;
					break;
				case 3:
					// right up
					x = rectangle.Right;
					y = rectangle.Y;
					break;
				case 4:
					// right middle
					x = rectangle.Right;
					y = yCenter;
					break;
				case 5:
					// right down
					x = rectangle.Right;
					y = rectangle.Bottom;
					break;
				case 6:
					// middle down
					x = xCenter;
					y = rectangle.Bottom;
					break;
				case 7:
					// left down
					x = rectangle.X;
					y = rectangle.Bottom;
					break;
				case 8:
					// left middle
					x = rectangle.X;
					y = yCenter;
					break;
			}

			// and return the specified position
			return new Point(x, y);
		}

		/// <summary>
		/// Moves the specified handle to the specified position.
		/// </summary>
		/// <param name="point">The point where the handle should be).</param>
		/// <param name="handleNumber">The handle that shall be moved.</param>
		internal override void MoveHandleTo(Point point, int handleNumber)
		{
			// Each handle moves only its own edges, and the opposite edges stay put. Dragging past
			// the opposite edge gives a negative width or height, which Normalize corrects later.
			// Example: Left 10 and Right 30, with handle 8 moved to x 40, give X 40 and Width -10.
			// An unknown handle number leaves the rectangle unchanged.
			int left = rectangle.Left;
			int top = rectangle.Top;
			int right = rectangle.Right;
			int bottom = rectangle.Bottom;

			// what handle shall be modified...
			switch(handleNumber)
			{
				case 1:
					// ...upper left
					left = point.X;
					top = point.Y;
					break;
				case 2:
					// ...upper middle
					top = point.Y;
					break;
				case 3:
					// ...upper right
					right = point.X;
					top = point.Y;
					break;
				case 4:
					// ...middle right
					right = point.X;
					break;
				case 5:
					// ...bottom right
					right = point.X;
					bottom = point.Y;
					break;
				case 6:
					// ...bottom middle
					bottom = point.Y;
					break;
				case 7:
					// ...bottom left
					left = point.X;
					bottom = point.Y;
					break;
				case 8:
					// ...middle left
					left = point.X;
					break;
			}
			SetRectangle(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Gets the area that the GraphRectangle uses.
		/// </summary>
		/// <returns>
		/// The area that is used by the GraphRectangle.
		/// </returns>
		internal override Rectangle GetGraphArea()
		{
			// Returned as stored, so width or height may be negative until Normalize runs.
			return rectangle;
		}

		/// <summary>
		/// Gets the area that the GraphRectangle uses (in a safe interface).
		/// </summary>
		/// <param name="canvas">The canvas that the GraphRectangle is drawn on.</param>
		/// <returns>
		/// A rectangle that contains the GraphRectangle and some place around it.
		/// </returns>
		internal override Rectangle GetInflatedGraphArea(Canvas canvas)
		{
			// Flips negative sizes by hand, then adds a 10 pixel margin on every side. Example: X
			// 50 and Width -20 become X 30 and Width 20, then X 20 and Width 40.
			int tempx = rectangle.X;
			int tempy = rectangle.Y;
			int tempwidth = rectangle.Width;
			int tempheight = rectangle.Height;

			// first: set correct position of rectangle
			if (tempwidth < 0)
			{	
				tempx += tempwidth;
				tempwidth = Math.Abs(tempwidth);
			}
			if (tempheight < 0)
			{	
				tempy += tempheight;
				tempheight = Math.Abs(tempheight);
			}

			// now set the wanted rectangle
			Rectangle temprectangle = new Rectangle(tempx, tempy, tempwidth, tempheight);
			
			// second: safe interface possibility
			temprectangle.Width += 20;
			temprectangle.Height += 20;
			temprectangle.X -= 10;
			temprectangle.Y -= 10;

			// and return this rectangle
			return temprectangle;
		}

		/// <summary>
		/// Finds out if the specified point is on the GraphRectangle.
		/// </summary>
		/// <param name="point">The specified point.</param>
		/// <returns>
		/// -1 if the point isn't on the GraphRectangle, 0 if the point is on the GraphRectangle,
		/// 1, if the point is on the left upper handle, 2, if the point is on the upper middle handle, 3
		/// if the point is on the right upper handle, 4 if the point is on the middle right handle, 5
		/// if the point is on the right bottom handle, 6 if the point is on the bottom middle handle, 7
		/// if the point is on the left bottom handle and 8 if the point is on the middle left handle
		/// of the selected Rectangle.
		/// </returns>
		internal override int HitTest(Point point)
		{
			// is this GraphRectangle selected?
			if (Selected)
			{
				// find out if point is on one of the handles
				for (int i = 1; i <= HandleCount; i ++)
						if (GetHandleRectangle(i).Contains(point))
							return i;
			}

			// find out if point is on the GraphRectangle
			if (PointInObject(point))
				return 0;

			// point is not on the GraphRectangle
			return -1;
		}

		/// <summary>
		/// Determines if the specified point is on the GraphRectangle.
		/// </summary>
		/// <param name="point">The specified point.</param>
		/// <returns>
		/// True if the point is on the GraphRectangle, else false.
		/// </returns>
		internal override bool PointInObject(Point point)
		{
			// Rectangle.Contains never matches while Width or Height is negative, so the body of
			// an unnormalized rectangle cannot be hit.
			return rectangle.Contains(point);
		}

		/// <summary>
		/// Determines if the specified rectangle intersects with the GraphRectangle.
		/// </summary>
		/// <param name="rect">The specified rectangle.</param>
		/// <returns>
		/// True if the rectangle intersects with the GraphRectangle, else false.
		/// </returns>
		internal override bool IntersectsWith(Rectangle rect)
		{
			// Uses the stored rectangle without normalizing it.
			return rectangle.IntersectsWith(rect);
		}

		internal override void Normalize()
		{
			// Makes width and height non-negative. UtilObject.OnMouseUp calls this when a drawing
			// drag ends.
			rectangle = GetNormalizedRectangle(rectangle);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{	
			// The "Type0" entry lets the serialization constructor recreate the exact subclass.
			info.AddValue(String.Format("{0}{1}", "Type", 0), GetType().FullName);

			SaveToStream(info, 0);
		}

		protected override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// Keys are the field name plus the order number, for example "X0". They must match
			// LoadFromStream exactly, and the base values are written after these.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "X", orderNumber), rectangle.X);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Y", orderNumber), rectangle.Y);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Width", orderNumber), rectangle.Width);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Height", orderNumber), rectangle.Height);

			SaveBaseObjectsToStream(info, orderNumber);
		}

		protected override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			// GetValue throws a SerializationException when a key is missing, so every key written
			// by SaveToStream must be present.
			rectangle.X = (int) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "X", orderNumber), typeof(int));
			rectangle.Y = (int) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Y", orderNumber), typeof(int));
			rectangle.Width = (int) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Width", orderNumber), typeof(int));
			rectangle.Height = (int) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Height", orderNumber), typeof(int));

			LoadBaseObjectsFromStream(info, orderNumber);
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Reflection;
using System.Globalization;

namespace DrawControl
{
	//-------------------------------------------------------------------

	/// <summary>
	/// <para>A straight LINE graph object; the base of FREEHAND.</para>
	/// </summary>
	[Serializable]
	public class GraphLine : GraphBase
	{
		// Start of the line
		private Point			startPoint;
		// End of the line
		private Point			endPoint;
		// Path describing the object (built by CreateObjects)
		protected GraphicsPath	areaPath;
		// Pen that widens the path for hit testing (used by FREEHAND)
		protected Pen			areaPen;
		// Region describing the object
		protected Region		areaRegion;

		/// <summary>
		/// <para>Gives the start point of the line.</para>
		/// </summary>
		internal Point StartPoint
		{
			get { return startPoint; }
		}

		/// <summary>
		/// <para>Gives the end point of the line.</para>
		/// </summary>
		internal Point EndPoint
		{
			get { return endPoint; }
		}

		/// <summary>
		/// <para>Gives the number of handles: start and end.</para>
		/// </summary>
		internal override int HandleCount
		{
			get { return 2; }
		}

		/// <summary>
		/// <para>Initializes a new LINE from (0, 0) to (1, 1).</para>
		/// </summary>
		public GraphLine()
		{
			startPoint.X = 0;
			startPoint.Y = 0;
			endPoint.X = 1;
			endPoint.Y = 1;

			Initialize();
		}

		/// <summary>
		/// <para>Initializes a new LINE with the given coordinates.</para>
		/// </summary>
		/// <param name="x1">X of the start</param>
		/// <param name="y1">Y of the start</param>
		/// <param name="x2">X of the end</param>
		/// <param name="y2">Y of the end</param>
		internal GraphLine(int x1, int y1, int x2, int y2)
		{
			startPoint.X = x1;
			startPoint.Y = y1;
			endPoint.X = x2;
			endPoint.Y = y2;

			Initialize();
		}

		/// <summary>
		/// <para>Deserializes a LINE.</para>
		/// </summary>
		/// <param name="info">SerializationInfo holding the data</param>
		/// <param name="context">Serialization context</param>
		protected GraphLine(SerializationInfo info, StreamingContext context)
		{
			// Same scheme as the other shapes: a scratch instance of the stored type reads the
			// stream, and its points are copied here.
			string strPath = info.GetString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Type, 0));
			Object desHelper = Assembly.GetExecutingAssembly().CreateInstance(strPath);

			((GraphLine) desHelper).LoadFromStream(info, 0);
			startPoint = ((GraphLine) desHelper).startPoint;
			endPoint = ((GraphLine) desHelper).endPoint;

			InitSerialized(info);
		}

		/// <summary>
		/// <para>Builds the path and region used by the hit test.</para>
		/// </summary>
		protected virtual void CreateObjects()
		{
			// Built lazily and cached; a change of the points calls Invalidate.
			if (areaPath != null)
			{
				return;
			}

			// The line as a band 7 pixels wide, so points a few pixels off it still hit. The band
			// is built by hand: GraphicsPath.Widen does nothing under Mono's libgdiplus.
			float dx = endPoint.X - startPoint.X;
			float dy = endPoint.Y - startPoint.Y;
			float length = (float)Math.Sqrt(dx * dx + dy * dy);

			areaPath = new GraphicsPath();
			if (length == 0)
			{
				// A line of no length is a 7x7 square on its point.
				areaPath.AddRectangle(new RectangleF(startPoint.X - 3.5f, startPoint.Y - 3.5f, 7, 7));
			}
			else
			{
				// Half the band's width, across the line.
				float nx = -dy / length * 3.5f;
				float ny = dx / length * 3.5f;
				areaPath.AddPolygon(new PointF[]
				{
					new PointF(startPoint.X + nx, startPoint.Y + ny),
					new PointF(endPoint.X + nx, endPoint.Y + ny),
					new PointF(endPoint.X - nx, endPoint.Y - ny),
					new PointF(startPoint.X - nx, startPoint.Y - ny)
				});
			}
			areaRegion = new Region(areaPath);
		}

		/// <summary>
		/// <para>Frees the objects used by the hit test.</para>
		/// </summary>
		protected void Invalidate()
		{
			if (areaPath != null)
			{
				areaPath.Dispose();
				areaPath = null;
			}

			if (areaPen != null)
			{
				areaPen.Dispose();
				areaPen = null;
			}

			if (areaRegion != null)
			{
				areaRegion.Dispose();
				areaRegion = null;
			}
		}

		#region GraphBase implementation

		/// <summary>
		/// <para>Draws the line.</para>
		/// </summary>
		/// <param name="g">The drawing buffer</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Pen pen = new Pen(penColor, penWidth);
			g.DrawLine(pen, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
			pen.Dispose();
		}

		/// <summary>
		/// <para>Moves the line by the given distance.</para>
		/// </summary>
		internal override void Move(int shiftX, int shiftY)
		{
			startPoint.X += shiftX;
			startPoint.Y += shiftY;
			endPoint.X += shiftX;
			endPoint.Y += shiftY;

			Invalidate();
		}

		/// <summary>
		/// <para>Sets both points: (x1, y1) is the start, (x2, y2) the end.</para>
		/// </summary>
		internal override void MoveAndResize(int x1, int y1, int x2, int y2)
		{
			startPoint.X = x1;
			startPoint.Y = y1;
			endPoint.X = x2;
			endPoint.Y = y2;

			Invalidate();
		}

		/// <summary>
		/// <para>Gives a handle: 1 is the start point, any other number the end point.</para>
		/// </summary>
		internal override Point GetHandle(int handleNumber)
		{
			return handleNumber == 1 ? startPoint : endPoint;
		}

		/// <summary>
		/// <para>Moves a handle: 1 moves the start point, any other number the end point.</para>
		/// </summary>
		internal override void MoveHandleTo(Point point, int handleNumber)
		{
			if (handleNumber == 1)
			{
				startPoint = point;
			}
			else
			{
				endPoint = point;
			}

			Invalidate();
		}

		/// <summary>
		/// Gives the smallest rectangle holding the line.
		/// </summary>
		internal override Rectangle GetGraphArea()
		{
			// The points can be in any order.
			Point p = new Point(Math.Min(startPoint.X, endPoint.X), Math.Min(startPoint.Y, endPoint.Y));
			Size s = new Size(Math.Abs(endPoint.X - startPoint.X), Math.Abs(endPoint.Y - startPoint.Y));

			return new Rectangle(p, s);
		}

		/// <summary>
		/// Gives the line's rectangle grown to cover the pen width and the handles.
		/// </summary>
		internal override Rectangle GetInflatedGraphArea(Canvas canvas)
		{
			Rectangle area = GetGraphArea();
			area.Inflate(10 + penWidth, 10 + penWidth);

			return area;
		}

		/// <summary>
		/// <para>Tests a point against the line and its handles.</para>
		/// </summary>
		/// <returns>-1 off the object, 0 on the object, or the number of the handle under the point.</returns>
		internal override int HitTest(Point point)
		{
			// Handles count only while selected, and win over the body.
			if (selected)
			{
				for (int nCount = 1; nCount <= HandleCount; nCount++)
				{
					if (GetHandleRectangle(nCount).Contains(point))
					{
						return nCount;
					}
				}
			}

			if (PointInObject(point))
			{
				return 0;
			}

			return -1;
		}

		/// <summary>
		/// <para>Whether the point is on the object.</para>
		/// </summary>
		internal override bool PointInObject(Point point)
		{
			CreateObjects();

			return areaRegion.IsVisible(point);
		}

		/// <summary>
		/// <para>Whether the rectangle meets the object.</para>
		/// </summary>
		internal override bool IntersectsWith(Rectangle rectangle)
		{
			CreateObjects();

			return areaRegion.IsVisible(rectangle);
		}

		#endregion GraphBase implementation


		#region ISerializable implementation

		/// <summary>
		/// <para>Serializes the LINE.</para>
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Class name under "Type0", read back by the deserializing constructor.
			info.AddValue(string.Format("{0}{1}", GraphConsts.Type, 0), GetType().FullName);
			SaveToStream(info, 0);
		}

		/// <summary>
		/// <para>Writes the LINE.</para>
		/// </summary>
		protected override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), startPoint);
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), endPoint);
			SaveBaseObjectsToStream(info, orderNumber);
		}

		/// <summary>
		/// <para>Reads the LINE.</para>
		/// </summary>
		protected override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			startPoint = (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), typeof(Point));
			endPoint = (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), typeof(Point));
			LoadBaseObjectsFromStream(info, orderNumber);
		}

		#endregion

	}

	// GraphLine
	//-------------------------------------------------------------------
}

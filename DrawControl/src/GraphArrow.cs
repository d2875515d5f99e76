using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Reflection;
using System.Globalization;

namespace DrawControl
{
	//-------------------------------------------------------------------

	/// <summary>
	/// <para>Определя графичен обект ARROW.</para>
	/// </summary>
	[Serializable]
	public class GraphArrow : GraphBase
	{
		// Начало на линията
		private Point			startPoint;
		// Край на линията
		private Point			endPoint;
		// Път, описващ обекта
		private GraphicsPath	areaPath;
		// Писалката за начертаване на формата в буфера
		private Pen				areaPen;
		// Регион, описващ обекта
		private Region			areaRegion;

		/// <summary>
		/// <para>Дава началната точка на графичния обект.</para>
		/// </summary>
		/// <value>X и Y координатите на началото на обекта</value>
		internal Point StartPoint
		{
			get { return startPoint; }
		}

		/// <summary>
		/// <para>Дава крайната точка на графичния обект.</para>
		/// </summary>
		/// <value>X и Y координатите на края на обекта</value>
		internal Point EndPoint
		{
			get { return endPoint; }
		}

		/// <summary>
		/// <para>Дава броя на дръжките на графичния обект.</para>
		/// </summary>
		/// <value>Броя на дръжките</value>
		internal override int HandleCount
		{
			get { return 2; }
		}

		/// <summary>
		/// <para>Инициализира нова ARROW с координати (0, 0), (1, 1).</para>
		/// </summary>
		public GraphArrow()
		{
			startPoint.X = 0;
			startPoint.Y = 0;
			endPoint.X = 1;
			endPoint.Y = 1;
			
			Initialize();
		}

		/// <summary>
		/// <para>Инициализира нова ARROW по зададени координати.</para>
		/// </summary>
		/// <param name="x1">X-координата на началото на обекта</param>
		/// <param name="y1">Y-координата на началото на обекта</param>
		/// <param name="x2">X-координата на края на обекта</param>
		/// <param name="y2">Y-координата на края на обекта</param>
		internal GraphArrow(int x1, int y1, int x2, int y2)
		{
			startPoint.X = x1;
			startPoint.Y = y1;
			endPoint.X = x2;
			endPoint.Y = y2;
			
			Initialize();
		}

		/// <summary>
		/// <para>Десериализира ARROW.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, който съдържа информацията</param>
		/// <param name="context">Контекста на сериализацията</param>
		protected GraphArrow(SerializationInfo info, StreamingContext context)
		{
			// The type name is stored under key "Type0" by GetObjectData; a scratch instance of
			// that type is built by reflection in this assembly and filled from the stream, then
			// its fields are copied here.
			string strPath = info.GetString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Type, 0));
			// CreateInstance needs a public parameterless constructor on the stored type, and the
			// cast below fails if the stored name is not a GraphArrow or one of its subclasses.
			Object desHelper = Assembly.GetExecutingAssembly().CreateInstance(strPath);

			((GraphArrow) desHelper).LoadFromStream(info, 0);
			startPoint.X = ((GraphArrow) desHelper).startPoint.X;
			startPoint.Y = ((GraphArrow) desHelper).startPoint.Y;
			endPoint.X = ((GraphArrow) desHelper).endPoint.X;
			endPoint.Y = ((GraphArrow) desHelper).endPoint.Y;

			// InitSerialized reads the stream a second time to restore colour, width and stamp;
			// the points are already set above.
			InitSerialized(info);
		}


		/// <summary>
		/// <para>Създава обекти използвани от метода Hittest.</para>
		/// </summary>
		protected void CreateObjects()
		{
			// The path and region are built lazily and cached; any change to the points must call
			// Invalidate so they are built again.
			if (areaPath != null)
			{
				return;
			}

			// Път върз който се построява регионът
			areaPath = new GraphicsPath();
			// Писалката за чертаене на формата в буфера
			areaPen = new Pen(Color.Black, 7);
			// създава път
			areaPath.AddLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
			// The head grows with the pen width: a pen of 3 gives a head 13 pixels long and 6.5
			// pixels wide on each side.
			int nArrowSize = 10 + penWidth;
			// The angle points from end back toward start, so the head lies along the line behind
			// the end point.
			double dAngle = Math.Atan2((double)(startPoint.Y - endPoint.Y), (startPoint.X - endPoint.X));
			// The names are swapped: dSin holds the cosine and dCos the sine. The point formulas
			// below rely on that swap, so keep them in step if either is renamed.
			double dSin = Math.Cos(dAngle);
			double dCos = Math.Sin(dAngle);
			Point[] _points = new Point[3];
			_points[0] = new Point(endPoint.X, endPoint.Y);
			// These head points must match the ones in Draw, or hit testing and painting cover
			// different shapes.
			_points[1] = new Point(endPoint.X - (int)(-nArrowSize * dSin - nArrowSize/2d * dCos), endPoint.Y - (int)(-nArrowSize * dCos + nArrowSize/2d * dSin));
			_points[2] = new Point(endPoint.X - (int)(-nArrowSize * dSin + nArrowSize/2d * dCos), endPoint.Y + (int)(nArrowSize/2d * dSin + nArrowSize * dCos));
			areaPath.AddPolygon(_points);
			
			// оразмеряване на формата в буфера
			areaPath.Widen(areaPen);
			// Region, описващ графичния обект.
			areaRegion = new Region(areaPath);
		}

		/// <summary>
		/// Освобождава обектите използвани от метода HitTest.
		/// </summary>
		protected void Invalidate()
		{
			// Disposes and clears the cached GDI+ objects. After this, the next hit test rebuilds
			// them from the current points.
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
		/// <para>Рисува графичния обект.</para>
		/// </summary>
		/// <param name="g">Референция към буфера за начертаване</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;

			try
			{
				// If start and end are the same point, dDistance is zero, the step becomes
				// infinite or NaN, and the conversion throws. The empty catch below then skips
				// drawing for that frame.
				double dDistance = Math.Sqrt (Math.Pow(startPoint.X -endPoint.X, 2) + Math.Pow(startPoint.Y -endPoint.Y, 2));
				// The shaft is pulled back from the end by about one pen width along the line, so
				// its square cap does not poke through the tip of the head. For a 3-4-5 line with
				// pen 5, dStep is 1, so cX is 3 and cY is 4.
				double dStep = this.penWidth / dDistance;
				// Convert.ToInt16 throws for values outside the short range, and the catch below
				// swallows that as well.
				int cX	=  System.Convert.ToInt16 (dStep * Math.Sqrt(Math.Pow(System.Math.Abs(this.startPoint.X -this.endPoint.X), 2)));
				int cY	=  System.Convert.ToInt16 (dStep * Math.Sqrt(Math.Pow(System.Math.Abs(this.startPoint.Y -this.endPoint.Y), 2)));
				int endX = endPoint.X; 
				int endY = endPoint.Y;
				// The pull-back goes toward the start point on each axis. An axis where both
				// points share the same coordinate is left unchanged.
				if (startPoint.X < endPoint.X)
					endX -= cX;
				else if (startPoint.X > endPoint.X) 
					endX += cX;
				if (startPoint.Y < endPoint.Y)
					endY -= cY;
				else if (startPoint.Y > endPoint.Y)
					endY += cY;

				Pen pen = new Pen(penColor, this.penWidth);
				// Линия
				g.DrawLine(pen, startPoint.X, startPoint.Y, endX, endY);
				pen.Dispose();

				// Връх
				int nArrowSize = 10 + penWidth;
				double dAngle = Math.Atan2((double)(startPoint.Y - endPoint.Y), (startPoint.X - endPoint.X));
				double dSin = Math.Cos(dAngle);
				double dCos = Math.Sin(dAngle);
				Point[] _points = new Point[3];
				_points[0] = new Point(endPoint.X, endPoint.Y);
				_points[1] = new Point(endPoint.X - (int)(-nArrowSize * dSin - nArrowSize/2d * dCos), endPoint.Y - (int)(-nArrowSize * dCos + nArrowSize/2d * dSin));
				_points[2] = new Point(endPoint.X - (int)(-nArrowSize * dSin + nArrowSize/2d * dCos), endPoint.Y + (int)(nArrowSize/2d * dSin + nArrowSize * dCos));
				SolidBrush sb = new SolidBrush(penColor);
				g.FillPolygon(sb, _points);
				sb.Dispose();
			}
			catch {}
		}
		
		/// <summary>
		/// <para>Мести графичния обект на определено разстояние.</para>
		/// </summary>
		/// <param name="shiftX">distance to shift in X-coordinates</param>
		/// <param name="shiftY">distance to shift in Y-coordinates</param>
		internal override void Move(int shiftX, int shiftY)
		{
			// Both points are shifted, so the cached hit-test path no longer matches and must be
			// dropped.
			startPoint.X += shiftX;
			startPoint.Y += shiftY;
			endPoint.X += shiftX;
			endPoint.Y += shiftY;

			Invalidate();
		}

		/// <summary>
		/// <para>Мести и променя размерите на обекта.</para>
		/// </summary>
		/// <param name="x1">X-координата на началото</param>
		/// <param name="y1">Y-координата на началото</param>
		/// <param name="x2">X-координата на края</param>
		/// <param name="y2">Y-координата на края</param>
		internal override void MoveAndResize(int x1, int y1, int x2, int y2)
		{
			startPoint.X = x1;
			startPoint.Y = y1;
			endPoint.X = x2;
			endPoint.Y = y2;

			Invalidate();
		}


		/// <summary>
		/// <para>Дава графичния обект като точка с координати началото на графичния обект.</para>
		/// </summary>
		/// <param name="handleNumber">Точката, която да се върне</param>
		/// <returns>Избраната точка</returns>
		internal override Point GetHandle(int handleNumber)
		{
			// Handle 1 is the start point; any other number, including 0 or out-of-range values,
			// returns the end point.
			return handleNumber == 1 ? startPoint : endPoint;
		}

		/// <summary>
		/// <para>Мести точка на графичния обект.</para>
		/// </summary>
		/// <param name="point">Координатите на точката, кято трябва да бъде преместена</param>
		/// <param name="handleNumber">Точката, която трябва да бъде преместена</param>
		internal override void MoveHandleTo(Point point, int handleNumber)
		{
			// Any handle number other than 1 moves the end point.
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
		/// Дава най-малкия правоъгълник, съдържащ обекта.
		/// </summary>
		/// <returns></returns>
		internal override Rectangle GetGraphArea()
		{
			int left	= this.startPoint.X;
			int top		= this.startPoint.Y;
			int right	= this.endPoint.X;
			int bottom	= this.endPoint.Y;

			// The points can be in any order, so the corner is the smaller coordinate on each axis
			// and the size is the absolute difference.
			Point p		= new Point(left < right ? left : right, top < bottom ? top : bottom);
			Size s		= new Size(Math.Abs(right - left), Math.Abs(bottom - top));

			return new Rectangle(p, s);
		}

		/// <summary>
		/// Дава уголемения най-малък правоъгълник, съдържащ обекта.
		/// </summary>
		/// <returns></returns>
		internal override Rectangle GetInflatedGraphArea(Canvas canvas)
		{
			// The whole canvas is returned instead of a padded box, so every redraw of an arrow
			// repaints the full canvas.
			return canvas.Bounds;
		}

		/// <summary>
		/// <para>Проверява дали точка е в графичния обект или дръжките му.</para>
		/// </summary>
		/// <param name="point">Координатите на точката</param>
		/// <returns>-1, ако точката е отвън обекта.<br>
		/// 0, ако точката е върз обекта.<br>
		/// Номер на дръжна, ако точката върз дръжна.</br></br></returns>
		internal override int HitTest(Point point)
		{
			// Handles are tested only while the arrow is selected, and before the body, so a click
			// on a handle that overlaps the line counts as the handle.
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
		/// <para>Проверява дали точка е в графичния обект.</para>
		/// </summary>
		/// <param name="point">Координатите на точката, която трябва да бъде проверена</param>
		/// <returns>Връща истина, ако точката е върз графичния обект.<br>Връща лъжа - ако не е.</br></returns>
		internal override bool PointInObject(Point point)
		{
			CreateObjects();
	
			// The region is the line and head widened by the 7-pixel area pen, so points within a
			// few pixels of the stroke also count as a hit.
			return areaRegion.IsVisible(point);
		}

		/// <summary>
		/// <para>Дали правоъгълникът се пресича с графичния обект.</para>
		/// </summary>
		/// <param name="rectangle">Правоъгълника, който да се проверява</param>
		/// <returns>Връща истина, ако правоъгълникът се пресича с графичния обект. Връща лъжа - ако не се пересича.</returns>
		internal override bool IntersectsWith(Rectangle rectangle)
		{
			CreateObjects();

			return areaRegion.IsVisible(rectangle);
		}

		#endregion GraphBase implementation


		#region ISerializable implementation

		/// <summary>
		/// <para>Сериализира ARROW.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, който съдържа сериализираната информация</param>
		/// <param name="context">Контекста на сериализацията</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Получава името(пътя) на класа
			info.AddValue(string.Format("{0}{1}", GraphConsts.Type, 0), GetType().FullName);
			// Index 0 is always used, so one SerializationInfo holds exactly one shape under keys
			// such as "Start0" and "End0".
			SaveToStream(info, 0);
		}

		/// <summary>
		/// <para>Записва ARROW</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа сериализираната информация</param>
		/// <param name="orderNumber">Номера на ARROW в масива</param>
		protected override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// Keys are built with the invariant culture so the number suffix reads the same in
			// every locale; LoadFromStream must use the same keys.
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), startPoint);
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), endPoint);
			SaveBaseObjectsToStream(info, orderNumber);
		}

		/// <summary>
		/// <para>Списва обекта от поток.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа сериализираната информация</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			startPoint = (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), typeof(Point));
			endPoint = (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), typeof(Point));
			LoadBaseObjectsFromStream(info, orderNumber);
		}

		#endregion

	}

	// GraphArrow
	//-------------------------------------------------------------------
}

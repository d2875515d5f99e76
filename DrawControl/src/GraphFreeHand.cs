using System;
using System.Collections;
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
	/// <para>Определя графичен обект FREEHAND.</para>
	/// </summary>
	[Serializable]
	public class GraphFreeHand : GraphLine
	{
		/// <summary>МАСИВ от точки</summary>
		private ArrayList pointArray;
		/// <summary>Горно лявата точка на обекта</summary>
		private Point leftTop = Point.Empty;
		/// <summary>Долно дясната точка на обекта</summary>
		private Point rightBottom = Point.Empty;
		/// <summary>
		/// <para>Свойство, което коригира горно лявата точка на обекта.</para>
		/// </summary>
		/// <value>
		/// Координатите на добавената точка
		/// </value>
		private Point LeftTop
		{
			set
			{
				// The setter widens the box rather than replacing it: each value only pulls the
				// corner further up and to the left.
				leftTop.X = leftTop.X < value.X ? leftTop.X: value.X;
				leftTop.Y = leftTop.Y < value.Y ? leftTop.Y: value.Y;
			}
		}

		/// <summary>
		/// <para>Свойство, което коригира долно дясната точка на обекта.</para>
		/// </summary>
		/// <value>
		/// Координатите на добавената точка.
		/// </value>
		private Point RightBottom
		{
			set
			{
				rightBottom.X = rightBottom.X > value.X ? rightBottom.X: value.X;
				rightBottom.Y = rightBottom.Y > value.Y ? rightBottom.Y: value.Y;
			}
		}

		/// <summary>
		/// <para>Дава броя на дръжките на графичния обект..</para>
		/// </summary>
		/// <value>Броя на дръжките</value>
		internal override int HandleCount
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// <para>Дава масива от точки на графичния обект.</para>
		/// </summary>
		/// <value>лист с точки</value>
		internal ArrayList PointArray
		{
			get{ return 	pointArray; }
		}

		/// <summary>
		/// <para>Инициализира FREEHAND.</para>
		/// </summary>
		public GraphFreeHand()
		{
			pointArray		= new ArrayList();
			leftTop			= Point.Empty;
			rightBottom		= Point.Empty;
			Initialize();
		}

		/// <summary>
		/// <para>Инициализира нов FREEHAND по зададени координати.</para>
		/// </summary>
		/// <param name="x1">X-координата на първата точка</param>
		/// <param name="y1">Y-координата на първата точка</param>
		/// <param name="x2">X-координата на втората точка</param>
		/// <param name="y2">Y-координата на втората точка</param>
		internal GraphFreeHand(int x1, int y1, int x2, int y2)
		{
			pointArray = new ArrayList();
			pointArray.Add(new Point(x1, y1));
			pointArray.Add(new Point(x2, y2));
			// The field is seeded with the first point, then the setter widens the box with the
			// second. Assigning through the setter first would widen from Point.Empty, which is
			// (0,0).
			leftTop		= (Point)pointArray[0];
			LeftTop		= (Point)pointArray[1];
			rightBottom = (Point)pointArray[0];
			RightBottom	= (Point)pointArray[1];

			Initialize();
		}

		/// <summary>
		/// <para>Десериализира FREEHAND.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа информацията</param>
		/// <param name="context">Конекста на сериализация</param>
		protected GraphFreeHand(SerializationInfo info, StreamingContext context)
		{
			string strPath = info.GetString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Type, 0));
			Object	desHelper = Assembly.GetExecutingAssembly().CreateInstance(strPath);
			    
			// извлича позицията и формата на десериализирания обект
			((GraphFreeHand)desHelper).LoadFromStream(info, 0);
			// The point list is taken over by reference from the scratch instance, not copied.
			this.pointArray = ((GraphFreeHand)desHelper).pointArray;
			this.leftTop = ((GraphFreeHand)desHelper).leftTop;
			this.rightBottom = ((GraphFreeHand)desHelper).rightBottom;

			InitSerialized(info);
		}


		/// <summary>
		/// <para>Добавя точка в лист с точките.</para>
		/// </summary>
		/// <param name="point">От тип Point</param>
		internal void AddPoint(Point point)
		{
			pointArray.Add(point);
			// сетва долно дясна и горно лява точки
			LeftTop		= point;
			RightBottom	= point;
		}

		/// <summary>
		/// <para>Създава път и регион, чрез които обекта се текупва с мишката.</para>
		/// </summary>
		protected override void CreateObjects()
		{
			if (areaPath != null)
			{
				return;
			}

			// Път върз който се построява регионът
			areaPath = new GraphicsPath();
			// Край на линията 
			int x2 = 0;
			// Край на линията
			int y2 = 0;
			// Писалката за чертаене на формата в буфера
			areaPen = new Pen(Color.Black, 7);
			// A list of exactly two points counts as a single click and is hit-tested as a small
			// square at the first point. The constructor with coordinates always starts with two
			// points.
			if (pointArray.Count == 2)
			{
				IEnumerator enumerator = pointArray.GetEnumerator();
				enumerator.MoveNext();
				Point p = (Point)enumerator.Current;
				// Both X and Y come from the same Current point; the enumerator is not advanced
				// between the two reads.
				int x = p.X; p = (Point)enumerator.Current;
				int y = p.Y;
				Point point = new Point(x, y);
				areaPath.AddRectangle(new Rectangle(point.X, point.Y, penWidth, penWidth));
				areaPath.Widen(areaPen);
			}
			else
			{
				Point[] arrPoints = new Point[pointArray.Count];
				IEnumerator enumerator = pointArray.GetEnumerator();
				if (enumerator.MoveNext())
				{
					Point p = (Point)enumerator.Current;
					x2 = p.X; p = (Point)enumerator.Current;
					y2 = p.Y;
					arrPoints[0] = new Point(x2, y2);
				}
				int i = 1;
				while (enumerator.MoveNext())
				{
					Point p = (Point)enumerator.Current;
					int x1 = p.X;
					p = (Point)enumerator.Current;
					int y1 = p.Y;
					arrPoints[i] = new Point(x1, y1);
					i++;
					x2 = x1; y2 = y1;
				}
				// With one point, or none, AddCurve receives fewer points than it needs and
				// throws.
				areaPath.AddCurve(arrPoints, 0f);
				// Flatten turns the curve into line segments before Widen, so the region follows
				// the drawn stroke.
				areaPath.Flatten();
				areaPath.Widen(areaPen);
			}
			areaPath.CloseFigure();
			// Регион описващ графичния обект
			areaRegion = new Region(areaPath);
		}

		#region GraphBase implementation

		/// <summary>
		/// <para>Рисува графичния обект.</para>
		/// </summary>
		/// <param name="g">Референция към буфера за начертаване</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			// Край на линията
			int x2 = 0;
			// Край на линията
			int y2 = 0;
			// Промяна режима за изглаждане
			g.SmoothingMode = SmoothingMode.HighQuality;

			// This two-point test must match the one in CreateObjects, or the dot that is drawn
			// and the area that is hit-tested differ.
			if (pointArray.Count == 2)
			{
				SolidBrush sb = new SolidBrush(penColor);
				IEnumerator enumerator = pointArray.GetEnumerator();
				enumerator.MoveNext();
				Point p = (Point)enumerator.Current;
				int x = p.X; p = (Point)enumerator.Current;
				int y = p.Y;
				Point point = new Point(x, y);
				g.FillRectangle(sb, point.X, point.Y, penWidth, penWidth);
				sb.Dispose();
			}
			else
			{
				Pen pen = new Pen(penColor, this.penWidth);
				Point[] arrPoints	= new Point[pointArray.Count];
				IEnumerator enumerator = pointArray.GetEnumerator();
				if (enumerator.MoveNext())
				{
					Point p = (Point)enumerator.Current;
					x2 = p.X; p = (Point)enumerator.Current;
					y2 = p.Y;
					arrPoints[0] = new Point(x2, y2);
				}
				int i = 1;
				while (enumerator.MoveNext())
				{
					Point p = (Point)enumerator.Current;
					int x1 = p.X;
					p = (Point)enumerator.Current;
					int y1 = p.Y;
					arrPoints[i] = new Point(x1, y1);
					i++;
					x2 = x1; y2 = y1;
				}
				// A tension of 0 joins the points with straight segments, matching the flattened
				// hit-test path.
				g.DrawCurve(pen, arrPoints, 0f);
				pen.Dispose();
			}
		}

		/// <summary>
		/// <para>Мести графичния обект на определено разстояние.</para>
		/// </summary>
		/// <param name="shiftX">Разстоянието, на което да бъде мести по X-coordinates</param>
		/// <param name="shiftY">Разстоянието, на което да бъде мести по Y-coordinates</param>
		internal override void Move(int shiftX, int shiftY)
		{
			if (pointArray.Count > 0)
			{
				// The box is rebuilt from the shifted points. Both corners start at the shifted
				// first point.
				leftTop = new Point(((Point)pointArray[0]).X + shiftX, ((Point)pointArray[0]).Y + shiftY);
				rightBottom = leftTop;
			}

			for (int i = 0; i < pointArray.Count; i++)
			{
				pointArray[i] = new Point(((Point)pointArray[i]).X + shiftX, ((Point)pointArray[i]).Y + shiftY);
				LeftTop = (Point)pointArray[i];
				RightBottom = (Point)pointArray[i];
			}
			Invalidate();
		}

		/// <summary>
		/// <para>Мести и променя размерите на графичния обект.</para>
		/// </summary>
		/// <param name="x1">X-координата на началото</param>
		/// <param name="y1">Y-координата на началото</param>
		/// <param name="x2">X-координата на края</param>
		/// <param name="y2">Y-координата на края</param>
		internal override void MoveAndResize(int x1, int y1, int x2, int y2)
		{
			// взема първата точка преди да се премести за да се повдигне вектора
			Point p = (Point)pointArray[0];
			// Only the first point is placed at (x1, y1); x2 and y2 are ignored, so a freehand
			// stroke is moved but never resized.
			this.Move(x1 - p.X, y1 - p.Y);
		}


		/// <summary>
		/// <para>Дава точка от графичния обект.</para>
		/// </summary>
		/// <param name="handleNumber">Number of handle tah is need to be given</param>
		/// <returns>Искана точка</returns>
		internal override Point GetHandle(int handleNumber)
		{
			// Handle 1 is the first point; every other number gives the last point. An empty list
			// throws here.
			return handleNumber == 1 ? (Point)pointArray[0] : (Point)pointArray[pointArray.Count - 1];
		}

		/// <summary>
		/// <para>Мести точка от графичния обект. В случая не мести нищо</para>
		/// </summary>
		/// <param name="point">Точка с координати</param>
		/// <param name="handleNumber">Точката, която трябва да бъде преместена</param>
		internal override void MoveHandleTo(Point point, int handleNumber){}

		/// <summary>
		/// <para>Дава минималният правоъгълник, съдържащ обекта.</para>
		/// </summary>
		/// <returns>Минималният правоъгълник, съдържащ обекта</returns>
		internal override Rectangle GetGraphArea()
		{
			Size size = new Size(Math.Abs(rightBottom.X - leftTop.X), Math.Abs(rightBottom.Y - leftTop.Y));

			return new Rectangle(leftTop, size);
		}

		/// <summary>
		/// <para>Дава уголемения минимален правоъгълник, съдържащ обекта.</para>
		/// </summary>
		/// <returns>Уголемения минимален правоъгълник, съдържащ обекта</returns>
		internal override Rectangle GetInflatedGraphArea(Canvas canvas)
		{
			// The box is padded by 10 pixels on every side, so the stroke width and handles are
			// included in repaints.
			Size size = new Size(Math.Abs(rightBottom.X - leftTop.X) + 20, Math.Abs(rightBottom.Y - leftTop.Y) + 20);
			Point p   = leftTop;
			p.X -= 10;
			p.Y -= 10;

			return new Rectangle(p, size);
		}

		#endregion GraphBase implementation


		#region ISerializable implementation

		/// <summary>
		/// <para>Сериализира FREEHAND.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа информацията</param>
		/// <param name="context">Контекста на сериализацията</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Get class name
			info.AddValue(string.Format("{0}{1}", GraphConsts.Type, 0), GetType().FullName);
			SaveToStream(info, 0);
		}
    
		/// <summary>
		/// <para>Записва FREEHAND.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа информацията</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			// The ArrayList is serialized as an object graph holding boxed Points. The bounding
			// corners are saved with it, so they are not recomputed on load.
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Arr, orderNumber), pointArray);
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), leftTop);
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), rightBottom);
			SaveBaseObjectsToStream(info, orderNumber);
		}

		/// <summary>
		/// <para>Списва FREEHAND.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа информацията</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			pointArray	= (ArrayList) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Arr, orderNumber), typeof(ArrayList));
			leftTop		= (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Start, orderNumber), typeof(Point));
			rightBottom	= (Point) info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.End, orderNumber), typeof(Point));
			LoadBaseObjectsFromStream(info, orderNumber);
		}

		#endregion
	}	//GraphFreeHand
}

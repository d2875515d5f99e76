using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Reflection;
using System.Globalization;

namespace DrawControl
{
	//------------------------------------------------------------------

	/// <summary>
	/// <para>Определя графичен обект ELLIPSE.</para>
	/// </summary>
	[Serializable]
	public class GraphEllipse : GraphRectangle
	{
		/// <summary>
		/// <para>Инициализира нов ELLIPSE с координати (0, 0), (1,1 )</para>
		/// </summary>
		public GraphEllipse()
		{
			// Default size is 1 by 1 so the shape is never empty before the user drags it out.
			rectangle		= new Rectangle(0, 0, 1, 1);
			
			Initialize();
		}

		/// <summary>
		/// <para>Инициализира нов ELLIPSE по зададени координати.</para>
		/// </summary>
		/// <param name="x">X-координата</param>
		/// <param name="y">Y-координата</param>
		/// <param name="width">Ширина на обекта</param>
		/// <param name="height">Височина на обекта</param>
		internal GraphEllipse(int x, int y, int width, int height)
		{
			rectangle = new Rectangle(x, y, width, height);

			Initialize();
		}

		/// <summary>
		/// <para>Десериализира ELLIPSE.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, която съдържа информацията</param>
		/// <param name="context">Контекста на сериализацията</param>
		protected GraphEllipse(SerializationInfo info, StreamingContext context)
		{
			string strPath = info.GetString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Type, 0));
			// As in the other shapes, the stored type name must name a GraphEllipse or a subclass,
			// or the cast below throws.
			Object	desHelper = Assembly.GetExecutingAssembly().CreateInstance(strPath);
			    
			// извлича позицията и формата на десериализирания обект
			((GraphEllipse)desHelper).LoadFromStream(info, 0);
			// The rectangle is set through SetRectangle, not by assigning the field, so any extra
			// bookkeeping done by the base class also runs here.
			SetRectangle(((GraphEllipse)desHelper).rectangle.X, ((GraphEllipse)desHelper).rectangle.Y, ((GraphEllipse)desHelper).rectangle.Width, ((GraphEllipse)desHelper).rectangle.Height);

			InitSerialized(info);
		}
		

		#region GraphBase implementation

		/// <summary>
		/// <para>Рисува графичния обект.</para>
		/// </summary>
		/// <param name="g">Референция към буфера за рисуване</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			Pen pen = new Pen(penColor, this.penWidth);
			// The rectangle may have negative width or height after a drag, so it is normalized
			// before drawing.
			g.DrawEllipse(pen, GetNormalizedRectangle(rectangle));
			pen.Dispose();
		}

		#endregion GraphBase implementation
	}
	//-------------------------------------------------------------------
}

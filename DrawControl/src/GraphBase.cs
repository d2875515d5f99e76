using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Globalization;

namespace DrawControl
{
	//-------------------------------------------------------------------

	/// <summary>
	/// <para>Определя графичен обект.</para>
	/// </summary>
	public abstract class GraphBase : ISerializable
	{
		#region Fields

		/// <summary>Цвета</summary>
		protected Color penColor;
		/// <summary>Дебелина на обекта</summary>
		protected int penWidth;
		/// <summary>Guid на обекта</summary>
		protected Guid stamp;
		/// <summary>Показва дали обекта е избран</summary>
		protected bool selected;
		/// <summary>Последния цвета</summary>
		protected static Color latestPenColor = Color.Black;
		/// <summary>Последната дебелина</summary>
		protected static int latestPenWidth = 1;

		#endregion

		#region Implementation

		/// <summary>
		/// <para>Рисува конкретния графичен обект.</para>
		/// </summary>
		/// <param name="g">Референция към буфера за начертаване</param>
		internal abstract void Draw(Canvas canvas, Graphics g);

		/// <summary>
		/// <para>Мести графичния обект на определено разстояние.</para>
		/// </summary>
		/// <param name="shiftX">Разстоянието, на което се мести по X-osta</param>
		/// <param name="shiftY">Разстоянието, на което се мести по Y-osta</param>
		internal abstract void Move(int shiftX, int shiftY);

		/// <summary>
		/// <para>Мести и оразмерява обекта.</para>
		/// </summary>
		/// <param name="x1">X-координата на началото</param>
		/// <param name="y1">Y-координата на началото</param>
		/// <param name="x2">X-координата на края</param>
		/// <param name="y2">Y-координата на края</param>
		internal abstract void MoveAndResize(int x1, int y1, int x2, int y2);

		/// <summary>
		/// <para>Дава дръжката на обекта като точка, зададена от параметъра.</para>
		/// </summary>
		/// <param name="handleNumber">Точката, която трябва да бъде върната</param>
		/// <returns>Избраната точка</returns>
		internal abstract Point GetHandle(int handleNumber);

		/// <summary>
		/// <para>Мести дръжка на обекта.</para>
		/// </summary>
		/// <param name="point">Параметри на точката на чието местене</param>
		/// <param name="handleNumber">Точката, която трябва да бъде преместена</param>
		internal abstract void MoveHandleTo(Point point, int handleNumber);

		/// <summary>
		/// Дава минималния прав ъгъл, съдържащ обекта.
		/// </summary>
		/// <returns></returns>
		internal abstract Rectangle GetGraphArea();

		/// <summary>
		/// Дава минималния уголемен прав ъгъл, съдържащ обекта.
		/// </summary>
		/// <returns></returns>
		internal abstract Rectangle GetInflatedGraphArea(Canvas canvas);

		/// <summary>
		/// <para>Проверява дали точка е в графичния обект или върз манипулаторите на обекта.</para>
		/// </summary>
		/// <param name="point">Координатите на точката, който трябва да бъде проверена</param>
		/// <returns>-1, ако точката е отвън обекта.<br>0, ако точката е върз обекта.</br><br>Номер на манипулатор, ако точката е върз манипулатор.</br></returns>
		internal abstract int HitTest(Point point);

		/// <summary>
		/// <para>Проверява дали точка е в обекта.</para>
		/// </summary>
		/// <param name="point">Координатите на точката, която трябва да бъде проверена</param>
		/// <returns>Връща истина, ако тази точка е върз обекта. Връща лъжа - ако не е.</returns>
		internal abstract bool PointInObject(Point point);

		/// <summary>
		/// <para>Дали правоъгълникът се пресича с графичния обект.</para>
		/// </summary>
		/// <param name="rectangle">Правоъгълникът, който трябва да бъде проверен</param>
		/// <returns>Връща истина, ако правоъгълникът се пресича с графичния обект.<br>Връща лъжа - ако не се пересича.</br></returns>
		internal abstract bool IntersectsWith(Rectangle rectangle);

		#endregion

		#region Properties

		/// <summary>
		/// <para>Дава и присвоява цвета на графичния обект.</para>
		/// </summary>
		/// <value>Цветът на графичния обект</value>
		internal Color PenColor
		{
			get { return penColor; }
			set { penColor = value; }
		}
		
		/// <summary>
		/// <para>Дава и присвоява дебелината на линията на графичния обект.</para>
		/// </summary>
		/// <value>Дебелината на линията</value>
		internal int PenWidth
		{
			get { return penWidth; }
			set {penWidth = value; }
		}

		/// <summary>
		/// <para>Дава и присвоява Guid на обекта, който го идентифицира.</para>
		/// </summary>
		/// <value>Guid на обекта</value>
		internal Guid Stamp
		{
			get { return stamp; }
			set { stamp = value; }
		}

		/// <summary>
		/// <para>Дава и присвоява дали обекта е селектиран.</para>
		/// </summary>
		/// <value>Истина, ако обекта е селектиран<br>Лъжа, ако не е</br></value>
		internal bool Selected
		{ 
			get { return selected; }
			set { selected = value; }
		}

		/// <summary>
		/// <para>Дава броя на дръжките</para>
		/// </summary>
		/// <value>Брой на дръжките</value>
		internal virtual int HandleCount
		{
			get { return 0; }
		}

		/// <summary>
		/// Only setters are provided; the values are read back only by Initialize, when new shapes
		/// are created.
		/// </summary>
		internal static Color LatestPenColor
		{
			set {latestPenColor = value; }
		}

		internal static int LatestPenWidth
		{
			set {latestPenWidth = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// <para>Инициализира нов графичен обект.</para>
		/// </summary>
		protected GraphBase()
		{
		}
		
		#endregion

		#region Helpers


		/// <summary>
		/// <para>Инициализира графичен обект</para>
		/// </summary>
		protected void Initialize()
		{
			// New shapes take the last colour and width set through the static setters, shared
			// across all shapes, and each gets a fresh Guid.
			this.penColor	= latestPenColor;
			this.penWidth	= latestPenWidth;
			this.stamp		= Guid.NewGuid();
		}

		/// <summary>
		/// <para>Клонира графичния обект.</para>
		/// </summary>
		/// <returns></returns>
		internal GraphBase Clone()
		{
			// MemberwiseClone is shallow: reference fields such as a subclass's cached path or
			// point list end up shared between the clone and the original.
			return (GraphBase)this.MemberwiseClone();
		}

		/// <summary>
		/// <para>Десериализира графичен обект.</para>
		/// </summary>
		/// <param name="info">Desialization info</param>
		protected void InitSerialized(SerializationInfo info)
		{
			// Получава името на класа(пътя)
			string strPath = info.GetString(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Type, 0));
			// Създава празен обект за десериализация
			Object	desHelper = Assembly.GetExecutingAssembly().CreateInstance(strPath);
			    
			// извлича цвета, дебелината и идентификатора на десериализирания обект
			((GraphBase) desHelper).LoadFromStream(info, 0);
			// The scratch instance's own Initialize gave it a new Guid, but LoadFromStream
			// overwrote it, so the stored stamp is what gets restored here.
			this.penColor = ((GraphBase) desHelper).PenColor;
			this.penWidth = ((GraphBase) desHelper).PenWidth;
			this.stamp    = ((GraphBase) desHelper).Stamp;
		}

			
		/// <summary>
		/// <para>Чертае дръжките на избрания графичен обект.</para>
		/// </summary>
		/// <param name="g">Референция към буфера за начертаване</param>
		internal void DrawSelectionRectangle(Graphics g)
		{
			if (!selected)
			{
				return;
			}

			// Handles are drawn as black squares with a white outline so they show on both light
			// and dark shapes.
			Pen		pen	  = new Pen(Color.White, 1);
			SolidBrush sb = new SolidBrush(Color.Black);
			for (int i = 1; i <= HandleCount; i++)
			{
				// Each handle rectangle is computed twice per handle; GetHandle must therefore be
				// cheap and free of side effects.
				g.FillRectangle(sb, GetHandleRectangle(i));
				g.DrawRectangle(pen, GetHandleRectangle(i));
			}
			pen.Dispose();
			sb.Dispose();
		}

		/// <summary>
		/// <para>Дава правоъгълник с център зададена дръжка.</para>
		/// </summary>
		/// <param name="handleNumber">Number of handle which rectangle need</param>
		/// <returns>Правоъгълникът на дръжката</returns>
		protected Rectangle GetHandleRectangle(int handleNumber)
		{
			Point point = GetHandle(handleNumber);
			
			// The rectangle is 6 by 6 pixels centred on the handle point. This size also sets the
			// hit area used in HitTest.
			return new Rectangle(point.X - 3, point.Y - 3, 6, 6);
		}

		/// <summary>
		/// <para>Нормализира графичния обект</para>
		/// </summary>
		internal virtual void Normalize()
		{
		}

		#endregion


		#region ISerializable implementation

		/// <summary>
		/// <para>Сериализира го.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, което съдържа информацията</param>
		/// <param name="context">Контекста на сериализацията</param>
		public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

		/// <summary>
		/// <para>Записва обекта върз поток.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, която съдържа информацията</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected abstract void SaveToStream(SerializationInfo info, int orderNumber);


		/// <summary>
		/// <para>Списва обекта от поток.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, която съдържа информацията</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected abstract void LoadFromStream(SerializationInfo info, int orderNumber);
		
		/// <summary>
		/// <para>Записва основните характеристики на графичния обект.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, която съдържа информацията</param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected void SaveBaseObjectsToStream(SerializationInfo info, int orderNumber)
		{
			// The colour is stored as a 32-bit ARGB integer so alpha round-trips;
			// LoadBaseObjectsFromStream reads it back with FromArgb.
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Color, orderNumber), penColor.ToArgb());
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.PenW, orderNumber), penWidth);
			info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Id, orderNumber), Stamp);
		}

		/// <summary>
		/// <para>Списва основните характерисктики на обекта.</para>
		/// </summary>
		/// <param name="info">SerializationInfo, която съдържа информацията </param>
		/// <param name="orderNumber">Номера на обекта в масива</param>
		protected void LoadBaseObjectsFromStream(SerializationInfo info, int orderNumber)
		{
			// GetInt32 throws if the key is missing, so a stream written without the base values
			// cannot be loaded.
			int color = info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Color, orderNumber));
			penColor = Color.FromArgb(color);
			penWidth = info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.PenW, orderNumber));
			stamp = (Guid)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", GraphConsts.Id, orderNumber), typeof(Guid));
		}



		#endregion

	}	// GraphBase class

	//-------------------------------------------------------------------
}

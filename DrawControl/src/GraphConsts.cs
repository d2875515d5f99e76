using System;

namespace DrawControl
{
	//-------------------------------------------------------------------

	/// <summary>Статични константи използвани от класовете в графичната библиотека</summary>
	public class GraphConsts
	{
		//-----------------
		// РАБОТА С БУФЕРА
		/// <summary>Брой на обектите</summary>
		public const string Count = "Count";
		/// <summary>Тип - клас на графичния обект.</summary>
		public const string Type = "Type";
		/// <summary>Начало</summary>
		public const string Start = "Start";
		/// <summary>Край</summary>
		public const string End = "End";
		/// <summary>Правоъгълник</summary>
		public const string Rect = "Rect";
		/// <summary>X-coordinates</summary>
		public const string X = "X";
		/// <summary>Y-coordinates</summary>
		public const string Y = "Y";
		/// <summary>Ширина</summary>
		public const string Width = "Width";
		/// <summary>Височина</summary>
		public const string Height = "Height";
		/// <summary>Масив</summary>
		public const string Arr = "Array";
		/// <summary>Цвят</summary>
		public const string Color = "Color";
		/// <summary>Дебелина</summary>
		public const string PenW = "PenWidth";
		/// <summary>Идентификатор</summary>
		public const string Id = "Id";
		/// <summary>Текст</summary>
		public const string Text = "Text";
		/// <summary>Колекция от графични обекти</summary>
		public const string GraphArray = "GArray";
		/// <summary>Шрифт</summary>
		public const string FontFamily = "FontFamily";
		/// <summary>Размер на шрифта</summary>
		public const string FontSize   = "FontSize";
		/// <summary>Стил на шрифта</summary>
		public const string FontStyle  = "FontStyle";
		/// <summary>Изображение</summary>
		public const string Bitmap = "Bitmap";

		//----------------
		// Команди и празна стойност
		/// <summary>Раздел между команди</summary>
		public const string CMD_CMDDELIM	= "_|_";
		/// <summary>Празна стойност за команда</summary>
		public const string CMD_EMPTYVAL	= "";
		/// <summary>Раздел за разделяне на параметрите на комадна</summary>
		public const char   CMD_PARAMDELIM	= '|';
		/// <summary>Раздел между име на команда и параметри</summary>
		public const char   CMD_CMDPARAMDELIM = '=';

		//-----------------
		// ФУНКЦИИ
		private GraphConsts(){}

		//-----------------
	}	// GraphConsts class
}

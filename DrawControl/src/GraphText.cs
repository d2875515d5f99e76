using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Collections;

namespace DrawControl
{
	/// <summary>
	/// Represents a text and provides methods to create new text objects and to maintain them.
	/// </summary>
	[Serializable]
	public class GraphText : GraphRectangle
	{
		/// <summary>
		/// Set only by the positioned constructor or through JustCreated. textBox_LostFocus uses it
		/// to decide whether an edit is undone as removing the whole object or as a text change.
		/// </summary>
		private bool justCreated = false;
		// the text value
		private string text;
		private ArrayList undoText;

		// observer deklaration
		private static FontFamily latestFontFamily = FontFamily.GenericSansSerif;
		/// <summary>
		/// These are shared by all instances. Each new GraphText copies the most recently set font,
		/// and later changes do not affect existing objects.
		/// </summary>
		private static float latestFontSize = 12;
		private static FontStyle latestFontStyle = FontStyle.Regular;

		private FontFamily fontFamily;
		private float fontSize;
		private FontStyle fontStyle;

		private TextBox textBox;
		private bool editable = false;
		private Canvas textCanvas;
		
		/// <summary>
		/// Initializes a new instance of the GraphText class with default settings.
		/// </summary>
		public GraphText()
		{
			// set the Font of the text
			fontFamily = latestFontFamily;
			fontSize = latestFontSize;
			fontStyle = latestFontStyle;

			// set text box (and its options)
			textBox = new TextBox();
			// The base constructor has already set the rectangle to 0,0 with size 1 by 1, so the
			// text box starts at that size.
			textBox.Location = new Point(GetGraphArea().X, GetGraphArea().Y);
			textBox.Size = new Size(GetGraphArea().Width, GetGraphArea().Height);
			textBox.Multiline = true;
			textBox.LostFocus += new EventHandler(textBox_LostFocus);

			// set the rectangle that containts the text
			rectangle = new Rectangle(GetGraphArea().X, GetGraphArea().Y, GetGraphArea().Width, GetGraphArea().Height);

			// start initialization
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the GraphText class with the specified 
		/// position, width and height.
		/// </summary>
		/// <param name="x">The x coordinate of the left upper point of the text.</param>
		/// <param name="y">The y coordinate of the left upper point of the text.</param>
		/// <param name="aWidth">The width of GraphText.</param>
		/// <param name="aHeight">The height of GraphText.</param>
		internal GraphText(int x, int y, int aWidth, int aHeight)
		{
			// set the Font of the text
			fontFamily = latestFontFamily;
			fontSize = latestFontSize;
			fontStyle = latestFontStyle;

			// set text box (and its options)
			if (textBox == null) {
				textBox = new TextBox ();
			}
			textBox.Location = new Point (x, y);
			textBox.Size = new Size (aWidth, aHeight);
			textBox.Multiline = true;
			textBox.LostFocus += new EventHandler(textBox_LostFocus);

			// set the rectangle that containts the text
			rectangle = new Rectangle(x, y, aWidth, aHeight);

			// start initialization
			Initialize();

			// store the information that the GraphText just was created
			justCreated = true;
		}

		/// <summary>
		/// Initializes a new instance of the GraphText class with serialized data.
		/// </summary>
		/// <param name="info">A SerializationInfo object containing the information.</param>
		/// <param name="context">A StreamingContext object containing the source and destination of the serialized stream.</param>
		protected GraphText(SerializationInfo info, StreamingContext context)
		{		
			String tempString = info.GetString(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Type", 0));
			object obj = System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(tempString);
			((GraphText)obj).LoadFromStream(info, 0);
			SetRectangle(((GraphText)obj).rectangle.X, ((GraphText)obj).rectangle.Y, ((GraphText)obj).rectangle.Width, ((GraphText)obj).rectangle.Height);
			// Text and font come from the temporary instance that read the stream.
			text = ((GraphText)obj).Text;
			fontFamily = ((GraphText)obj).FontFamily;
			fontSize = ((GraphText)obj).FontSize;
			fontStyle = ((GraphText)obj).FontStyle;

			// A loaded text never starts in edit mode, so Draw does not add its text box to the
			// canvas.
			editable = false;

			// set text box (and its options)
			if (textBox == null) {
				textBox = new TextBox ();
			}
			textBox.Location = new Point(GetGraphArea().X, GetGraphArea().Y);
			textBox.Size = new Size(GetGraphArea().Width, GetGraphArea().Height);
			textBox.Multiline = true;
			textBox.LostFocus += new EventHandler(textBox_LostFocus);
			textBox.Text = text;

			InitSerialized(info);

		}

		/// <summary>
		/// Sets a boolean that states if the GraphText just was created.
		/// </summary>
		/// <value>
		/// The JustCreated Value.
		/// </value>
		internal bool JustCreated
		{
			set
			{
				this.justCreated = value;
			}
		}

		/// <summary>
		/// Gets the textbox that is drawn by the GraphText object's method Draw().
		/// </summary>
		/// <value>
		/// The textbox.
		/// </value>
		internal TextBox TextBox
		{
			get
			{
				return textBox;
			}
		}

		/// <summary>
		/// Gets or sets the text value.
		/// </summary>
		/// <value>
		/// The text value.
		/// </value>
		internal string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// Sets the canvas that the GraphText is written on.
		/// </summary>
		/// <value>
		/// The text canvas.
		/// </value>
		internal Canvas TextCanvas
		{
			set
			{
				this.textCanvas = value;
			}
		}

		/// <summary>
		/// Sets the editable state of the GraphText
		/// </summary>
		/// <value>
		/// The editable state.
		/// </value>
		internal bool Editable
		{
			set
			{
				this.editable = value;
			}
		}

		internal FontFamily FontFamily
		{
			get
			{
				return this.fontFamily;
			}
			set
			{
				this.fontFamily = value;
			}
		}
		internal float FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}
		internal FontStyle FontStyle
		{
			get
			{
				return this.fontStyle;
			}
			set
			{
				this.fontStyle = value;
			}
		}

		internal static FontFamily LatestFontFamily
		{
			set
			{
				latestFontFamily = value;
			}
		}
		internal static float LatestFontSize
		{
			set
			{
				latestFontSize = value;
			}
		}
		internal static FontStyle LatestFontStyle
		{
			set
			{
				latestFontStyle = value;
			}
		}

		/// <summary>
		/// Draws the shape of the GraphText on the specified Canvas.
		/// </summary>
		/// <param name="canvas">The Canvas to draw the shape on.</param>
		/// <param name="g">The specified Graphic to draw the shape on.</param>
		internal override void Draw(Canvas canvas, Graphics g)
		{
			// create font and brush
			Font font = new Font(fontFamily, fontSize, fontStyle);
			SolidBrush brush = new SolidBrush(penColor);

			// The box is matched to the shape on every draw, so it opens with the current font,
			// color and bounds.
			textBox.Font = font;
			textBox.ForeColor = penColor;
			textBox.Location = new Point(GetGraphArea().X, GetGraphArea().Y);
			textBox.Size = new Size(GetGraphArea().Width, GetGraphArea().Height);

			if(editable)
			{
				// While editable is set, every draw adds the box and gives it focus. Losing focus
				// clears editable again.
				canvas.Controls.Add(textBox);
				textBox.Focus();
			}

			// draw string
			g.DrawString(text, font, brush, GetNormalizedRectangle(rectangle));
		}

		private void textBox_LostFocus(object sender, EventArgs e)
		{
			// A fresh object has a null text, so any entry, even an empty one, counts as a change.
			if (!((TextBox) sender).Text.Equals(text))
			{
				// here we remember the editing for the undo function
				if(!justCreated)
				{
					// The undo record holds the stamp and the old text, so it must be built before
					// SetTextOfObject replaces the text.
					textCanvas.setUndoMembersNull();
					undoText = new ArrayList();
					undoText.Add(Stamp);
					undoText.Add(text);
					textCanvas.UndoText = undoText;
					textCanvas.SetUndoStatus(true);
				}
				else
				{
					// For a just-created text, the edit is undone by removing the whole object.
					textCanvas.setUndoMembersNull();
					textCanvas.UndoAddedObject = this;
					textCanvas.SetUndoStatus(true);
				}

				// set text of the object to the new value that the user entered in the textbox
				textCanvas.SetTextOfObject(Stamp, textBox.Text);

				// finally fire an event
				textCanvas.SendGraphTextChanged(Stamp, text);
			}
			
			// Runs even when nothing changed, so the box is not added again on the next draw.
			editable = false;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{	
			info.AddValue(String.Format("{0}{1}", "Type", 0), GetType().FullName);									 

			SaveToStream(info, 0);
		}

		protected override void SaveToStream(SerializationInfo info, int orderNumber)
		{
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Text", orderNumber), Text);
			// Only the family name is stored. Loading builds a new FontFamily from it, which
			// throws ArgumentException when that font is not installed.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontFamily", orderNumber), FontFamily.Name);
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontSize", orderNumber), FontSize);
			// Stored as an int and cast back on load, so the type passed to GetValue must stay
			// int.
			info.AddValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontStyle", orderNumber), (int) FontStyle);

			base.SaveToStream(info, orderNumber);
		}

		protected override void LoadFromStream(SerializationInfo info, int orderNumber)
		{
			text = (string) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "Text", orderNumber), typeof(string));
			this.FontFamily = new FontFamily ((string)info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontFamily", orderNumber), typeof(string))); 
			this.FontSize = (float) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontSize", orderNumber), typeof(float));
			this.FontStyle = (FontStyle) info.GetValue(String.Format(CultureInfo.InvariantCulture, 
				"{0}{1}", "FontStyle", orderNumber), typeof(int));

			base.LoadFromStream(info, orderNumber);
		}
	}
}

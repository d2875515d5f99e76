/*
 * Draws an image scaled into a rectangle, reusing GraphRectangle's bounds and serialization. Both
 * regular constructors set the image and rectangle before calling Initialize. The serialization
 * constructor checks the saved type name, loads the image and rectangle into a temporary instance,
 * copies them over, then runs InitSerialized.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using System.Reflection;
using System.Globalization;


namespace DrawControl
{
    /// <summary>
    /// Summary description for GraphPicture.
    /// </summary>
    /// 
    [Serializable]
    public class GraphPicture : GraphRectangle
    {
        // attributes

        Image pictureImage = null;


        // methods
                
        public GraphPicture() 
            : base() 
        { 

            // creates a 1x1 empty placeholder
            pictureImage = null;
            // The rectangle is assigned before Initialize runs.
            rectangle = new Rectangle(
                0, 0, 1, 1);

            Initialize();
        }

        /// <summary>
        /// Width and height are stored as given. Draw passes the rectangle through
        /// GraphRectangle.GetNormalizedRectangle when painting.
        /// </summary>
        internal GraphPicture(Image image, int x, int y, int width, int height) 
            : base() 
        { 
            pictureImage = image;
            rectangle = new Rectangle(
                x, y, width, height);

            Initialize();
        }

        protected GraphPicture(SerializationInfo info, StreamingContext context) 
        {
            // retrieve type
            string gType = (string)info.GetString(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Type", 0));
            Type graphType = Assembly.GetExecutingAssembly().GetType(gType);
            // Only GraphPicture or a type derived from it in this assembly is accepted; anything
            // else throws before any instance is created.
            if (graphType == null || !typeof(GraphPicture).IsAssignableFrom(graphType))
            {
                throw new SerializationException("Unexpected graph type.");
            }
            object newObject = Assembly.GetExecutingAssembly().CreateInstance(gType);

            // load info
            ((GraphPicture)newObject).LoadFromStream(info, 0);

            // set my values
            SetRectangle(
                ((GraphPicture)newObject).rectangle.X,
                ((GraphPicture)newObject).rectangle.Y,
                ((GraphPicture)newObject).rectangle.Width,
                ((GraphPicture)newObject).rectangle.Height); 
            // The image is copied after the rectangle, and InitSerialized then reads the rest from
            // the same info.
            pictureImage = ((GraphPicture)newObject).pictureImage;
            InitSerialized(info);
        }

        internal override void Draw(Canvas canvas, Graphics g)
        {
            // DrawImage with a Rectangle scales the image to fill the normalized bounds.
            g.DrawImage(pictureImage, GraphRectangle.GetNormalizedRectangle(rectangle));
        }

        #region Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(String.Format("{0}{1}", "Type",0), GetType().FullName);
            SaveToStream(info, 0);
        }

        /// <summary>
        /// The image goes under "Bitmap" plus orderNumber before the base class writes its own
        /// values under the same number.
        /// </summary>
        protected override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // save info
            info.AddValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Bitmap", orderNumber),
                pictureImage);

            base.SaveToStream(info, orderNumber);
        }

        /// <summary>
        /// The stored value is read back as a Bitmap, then the base class restores its values.
        /// </summary>
        protected override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            // retrieve info
            pictureImage = (Bitmap)info.GetValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Bitmap", orderNumber),
                typeof(Bitmap));

            base.LoadFromStream(info, orderNumber);
        }

        #endregion
    }
}

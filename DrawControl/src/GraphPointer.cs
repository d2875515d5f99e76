/*
 * Draws a pointer image inside a rectangle. Each new pointer takes its image from a static slot
 * shared by every instance, so the image last put into LatestPointerImage is used by pointers
 * created afterwards, while existing pointers keep their own. Serialization stores each pointer's
 * own image under "Bitmap" and restores it through a temporary instance, the same way GraphPicture
 * does.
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
    /// Summary description for GraphPointer.
    /// </summary>
    /// 
    [Serializable]
    public class GraphPointer : GraphRectangle
    {
        // attributes
        private Image pointerImage = null;
        /// <summary>
        /// This slot is shared by every GraphPointer and can only be written from outside, through
        /// LatestPointerImage.
        /// </summary>
        private static Image latestPointerImage = null;


        //properties
        internal Image PointerImage
        {
            get { return pointerImage; }
            set { pointerImage = value; }
        }

        internal static Image LatestPointerImage
        {
            set { GraphPointer.latestPointerImage = value; }
        }

        // methods

        public GraphPointer() 
            : base() 
        {
            // The default pointer is 32x32 at the origin, with the image current at construction
            // time.
            pointerImage = latestPointerImage;
            rectangle = new Rectangle(0, 0, 32, 32);

            Initialize();
        }

        internal GraphPointer(int x, int y, int width, int height) 
            : base() 
        {
            pointerImage = latestPointerImage;

            // Shifts the start 16 pixels up and left of the given point, clamping to 1: x=100
            // gives 84, while x=16 or less gives 1. Width and height are used as given.
            int xPos = x > 16 ? (x - 16) : 1;
            int yPos = y > 16 ? (y - 16) : 1;

            rectangle = new Rectangle(xPos, yPos, width, height);

            Initialize();
        }

        protected GraphPointer(SerializationInfo info, StreamingContext context) 
        {
            // retrieve type
            string gType = (string)info.GetString(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Type", 0));
            Type graphType = Assembly.GetExecutingAssembly().GetType(gType);
            // Only GraphPointer or a type derived from it in this assembly is accepted; anything
            // else throws SerializationException.
            if (graphType == null || !typeof(GraphPointer).IsAssignableFrom(graphType))
            {
                throw new SerializationException("Unexpected graph type.");
            }
            object newObject = Assembly.GetExecutingAssembly().CreateInstance(gType);

            // load info
            ((GraphPointer)newObject).LoadFromStream(info, 0);

            // set my values
            SetRectangle(
                ((GraphPointer)newObject).rectangle.X,
                ((GraphPointer)newObject).rectangle.Y,
                ((GraphPointer)newObject).rectangle.Width,
                ((GraphPointer)newObject).rectangle.Height); 
            // The image comes from the loaded instance, not the static slot, so a restored pointer
            // keeps its saved image. InitSerialized then reads the rest from the same info.
            PointerImage = ((GraphPointer)newObject).PointerImage;
            InitSerialized(info);
        }

        internal override void Draw(Canvas canvas, Graphics g)
        {
            // Paints the pointer's own image, scaled to the normalized rectangle.
            g.DrawImage(pointerImage, GraphRectangle.GetNormalizedRectangle(rectangle));
        }
        

        #region Serialization

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(String.Format("{0}{1}", "Type",0), GetType().FullName);
            SaveToStream(info, 0);
        }

        /// <summary>
        /// The image goes under "Bitmap" plus orderNumber before the base class writes its own
        /// values.
        /// </summary>
        protected override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // save info
            info.AddValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Bitmap", orderNumber),
                PointerImage);

            base.SaveToStream(info, orderNumber);
        }

        /// <summary>
        /// The stored value is read back as a Bitmap into this pointer's own image, leaving the
        /// static slot unchanged.
        /// </summary>
        protected override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            // retrieve info
            PointerImage = (Bitmap)info.GetValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Bitmap", orderNumber), 
                typeof(Bitmap));
            
            base.LoadFromStream(info, orderNumber);
        }

        #endregion



    }
}

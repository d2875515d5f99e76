/*
 * Converts points between pixels and a resolution-independent 0..Int32.MaxValue scale, and
 * converts between kilobits and bytes using 1024 bits per kilobit. For example, X 960 on width
 * 1920 maps to 1073741823, and 1024 kilobits gives 131072 bytes.
 */
using System;
using System.Drawing;

namespace ScreenTransfer
{
    class Units
    {
        internal static Point PixelsToNormalized(Point pt, Size sz)
        {
            return new Point((int)(((double)pt.X / sz.Width) * Int32.MaxValue), (int)(((double)pt.Y / sz.Height) * Int32.MaxValue));
        }

        internal static Point NormalizedToPixels(Point pt, Size sz)
        {
            return new Point((int)((pt.X / (double)Int32.MaxValue) * sz.Width), (int)((pt.Y / (double)Int32.MaxValue) * sz.Height));
        }

        public static int KiloBitsToBytes(int aKiloBits)
        {
            return (aKiloBits * 1024) / 8;
        }

        public static int BytesToKiloBits(int aBytes)
        {
            return (aBytes * 8) / 1024;
        }
    }
}

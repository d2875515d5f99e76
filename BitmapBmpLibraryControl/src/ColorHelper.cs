using System;
using System.Drawing;

namespace BitmapBmpLibraryControl
{
    public static class ColorHelper
    {
        /// <summary>
        /// Takes "RRGGBB" or "AARRGGBB", with optional '#'. "#80FF0000" has length 9, above 7, so
        /// alpha is 0x80 (128) and red 255.
        /// </summary>
        public static Color FromHtml(string hex)
        {
            int a, r, g, b;
            int start = 0;
            //make the start index at 1 if it starts with #
            if (hex.StartsWith("#"))
            {
                start = 1;
            }
            //check if a valid alpha is present
            if (hex.Length > 6 + start)
            {
                //get the alpha - first two characters
                a = Convert.ToByte(hex.Substring(start, 2), 16);
                //increase the starting location of the r,g,b characters
                start += 2;
            }
            else
            {
                // No alpha digits means fully opaque.
                a = 255;
            }
            //grab r,g,b based on the starting location determined above
            r = Convert.ToByte(hex.Substring(start, 2), 16);
            // Too few digits make Substring throw; non-hex digits make Convert throw.
            g = Convert.ToByte(hex.Substring(2 + start, 2), 16);
            b = Convert.ToByte(hex.Substring(4 + start, 2), 16);
            return Color.FromArgb(a, r, g, b);
        }
    }
}

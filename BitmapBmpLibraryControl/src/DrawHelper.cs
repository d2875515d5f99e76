/*
 * Builds a closed rounded-rectangle outline as a GraphicsPath, going clockwise from the top edge
 * and alternating straight edges with quarter-circle corner arcs.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace BitmapBmpLibraryControl
{
    public class DrawHelper
    {
        public static GraphicsPath GetPathRoundedCorners(float x, float y, float width, float height, float radius)
        {

            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(x + radius, y, x + width - (radius * 2), y);

            // Each corner arc sweeps 90 degrees inside a square twice the radius wide; start
            // angles 270, 0, 90 and 180 give top-right, bottom-right, bottom-left and top-left.
            gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);

            gp.AddLine(x + width, y + radius, x + width, y + height - (radius * 2));

            gp.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);

            gp.AddLine(x + width - (radius * 2), y + height, x + radius, y + height);

            gp.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);

            gp.AddLine(x, y + height - (radius * 2), x, y + radius);

            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);

            // Closing joins the top-left arc's end back to the top edge's start.
            gp.CloseFigure();
            return gp;
        }
    }
}

/*
 * Builds rounded-rectangle paths with a 5-pixel corner radius. It uses them either to stroke a
 * two-tone border on a Graphics or to create a Region shaped like a rounded window. All
 * coordinates are in pixels from the top-left corner.
 */
using System.Drawing.Drawing2D;
using System.Drawing;

namespace AlsaLia.Controls
{
    /// <summary>
    /// Code to draw rounded rectangle corners originally borrowed from:
    /// http://www.codeproject.com/KB/GDI-plus/RoundedCornerFormDotNet.aspx
    /// </summary>
    public class RoundedBorderHelper
    {
        private const int cornerRadius = 5;

        /// <summary>
        /// Draws a 2-pixel dark outline at the origin, then a lighter one shifted one pixel right
        /// and down. Sizes are reduced by one so the first outline's right and bottom edges land on
        /// the last pixel column and row.
        /// </summary>
        public static void PaintBorders( Graphics g, Color BackColor, int Width, int Height)
        {

            GraphicsPath path = CreateRoundedRectanglePath(0, 0, Width - 1, Height - 1, cornerRadius);

            using (Pen p = new Pen(Color.FromArgb(3, 36, 58), 2F))
            {
                g.DrawPath(p, path);
            }
            path.Dispose();

            using (GraphicsPath path2 = CreateRoundedRectanglePath(1, 1, Width - 1,
              Height - 1, cornerRadius))
            {
                using (Pen p = new Pen(Color.FromArgb(6, 68, 108), 2F))
                {
                    g.DrawPath(p, path2);
                }
            }
        }

        /// <summary>
        /// Uses the full Width and Height, unlike PaintBorders. The caller owns the returned Region
        /// and must dispose it.
        /// </summary>
        public static Region GetRegion(int Width, int Height)
        {
            using (GraphicsPath path = CreateRoundedRectanglePath(0, 0, Width, Height, cornerRadius))
                return new Region(path);
        }

        private static GraphicsPath CreateRoundedRectanglePath(int x, int y, int width, int height, int radius)
        {
            // Example: x=0, width=100, radius=5 gives right=100, diameter=10 and xRightArc=90. The
            // top-right arc then fills 90..100, and the top line runs from 5 to 95 between the two
            // arcs.
            int right = x + width, bottom = y + height,
                    xRight = right - radius, yBottom = bottom - radius,
                    xLeft = x + radius, yTop = y + radius,
                    diameter = radius * 2,
                    xRightArc = right - diameter, yBottomArc = bottom - diameter;

            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();

            // top left arc
            gp.AddArc(x, y, diameter, diameter, 180, 90);

            // top line
            gp.AddLine(xLeft, y, xRight, y);

            // top right arc
            gp.AddArc(xRightArc, y, diameter, diameter, 270, 90);

            // right line
            gp.AddLine(right, yTop, right, yBottom);

            // bottom right arc
            gp.AddArc(xRightArc, yBottomArc, diameter, diameter, 0, 90);

            // bottom line
            gp.AddLine(xRight, bottom, xLeft, bottom);

            // bottom left arc
            gp.AddArc(x, yBottomArc, diameter, diameter, 90, 90);

            // left line
            gp.AddLine(x, yBottom, x, yTop); gp.CloseFigure();

            return gp;
        } 

    }
}

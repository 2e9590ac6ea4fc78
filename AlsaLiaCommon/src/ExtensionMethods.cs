/*
 * Adds Center to Rectangle; halves use integer division, so width 5 from left 10 gives x 12.
 */
using System.Drawing;

namespace AlsaLia.Common
{
    public static class ExtensionMethods
    {
        public static Point Center(this Rectangle bounds)
        {
            return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
        }
    }
}

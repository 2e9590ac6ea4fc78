/*
 * Event data carrying an icon's bounds rectangle, set by the constructor and exposed as a public
 * field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaLia.Controls
{
    public class StylusTriggeredIconEventArgs : EventArgs
    {
        public Rectangle IconBounds;

        public StylusTriggeredIconEventArgs(Rectangle r)
        {
            IconBounds = r;
        }
    }
}

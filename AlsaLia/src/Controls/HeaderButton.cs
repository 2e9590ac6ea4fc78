using System;
using System.Drawing;

namespace AlsaLia.Controls
{
    /// <summary>
    /// A clickable area drawn in a header, positioned relative to the bounds it is given.
    /// </summary>
    public class HeaderButton
    {
        /// <summary>
        /// Event called when button is clicked
        /// </summary>
        public event EventHandler Click;

        // Location of the button before absolute offset calculated in the GetAbsoluteLocation..
        Rectangle _Location = new Rectangle(10, 10, 10, 10);
        public Rectangle Location { set { _Location = value; } }
        bool _AlignRight;
        public bool AlignRight { get { return _AlignRight; } set { _AlignRight = value; } }

        public void OnMouseDown()
        {
        }
        public void OnDoubleClick()
        {
        }

        /// <summary>
        /// Click fires on mouse up only; mouse down and double click do nothing.
        /// </summary>
        public void OnMouseUp()
        {
            if (Click != null) Click(this, new EventArgs());
        }

        // Returns the absolute location for the button based on the offset passed
        // and a few internal members of the button.
        public Rectangle GetAbsoluteLocation(Rectangle bounds)
        {
            Rectangle location = _Location;
            // With right alignment, X in _Location counts as a margin from the right edge, so a
            // 10-wide button with X 10 in bounds reaching 300 lands at 280.
            if (AlignRight)
            {
                location.X = bounds.Right - location.Width - location.Left;
                location.Y += bounds.Top;
                return location;
            }
            else
            {
                // With left alignment, X is an offset from the left edge of the bounds.
                location.X = bounds.Left + location.Left;
                location.Y += bounds.Top;
                return location;
            }
        }

        Image _Image;
        public Image Image { get { return _Image; } set { _Image = value; } }
    }
}

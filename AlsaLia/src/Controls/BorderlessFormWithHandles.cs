/*
 * Turns a WinForms form into a window the user can move and resize by dragging small corner
 * squares. A mouse press is hit-tested by OverHandle, and HandleMouseDown then releases the mouse
 * capture and sends WM_NCLBUTTONDOWN with a hit-test code, so Windows runs its own move or size
 * loop. A press away from every handle sets a tracking flag, and the next mouse move starts a
 * whole-window drag between two overridable hooks. AllowResizing gates SizeHandles, so a subclass
 * that turns resizing off hides the size corners from painting, hit-testing and cursor selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AlsaLia.Controls
{
    public class BorderlessFormWithHandles : System.Windows.Forms.Form
    {
        /// <summary>
        /// Native calls used to drop the form's mouse capture and to post a fake non-client press
        /// to the form's own window handle.
        /// </summary>
        [DllImport("user32.dll")] public static extern bool ReleaseCapture();
        [DllImport("user32.dll")] public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HTCAPTION = 0x02;
        /// <summary>
        /// These values are the Windows hit-test codes that tell the system which edges a size loop
        /// moves; HTCAPTION means a move.
        /// </summary>
        const int HTLEFT = 10;
        const int HTRIGHT = 11;
        const int HTTOP = 12;
        const int HTTOPLEFT = 13;
        const int HTTOPRIGHT = 14;
        const int HTBOTTOM = 15;
        const int HTBOTTOMLEFT = 16;
        const int HTBOTTOMRIGHT = 17;
       
        public bool ShowHandles;
        /// <summary>
        /// The setter always stores the value, but the getter reports None while AllowResizing is
        /// false. If a subclass makes AllowResizing true again, the stored corners come back
        /// unchanged.
        /// </summary>
        public HandleLocation SizeHandles {
            get
            {
                if (AllowResizing)
                {
                    return _SizeHandles;
                }
                else
                {
                    return HandleLocation.None;
                }
            }
            set
            {
                _SizeHandles = value;
            }
        }
        private HandleLocation _SizeHandles = HandleLocation.BottomRight;
        protected Cursor DefaultCursor = Cursors.Default;
        public HandleLocation MoveHandles = AlsaLia.Controls.HandleLocation.TopLeft;
        public int HandleSize = 10;

        private bool _trackingMouse = false;

        private delegate HandleLocation delOverHandle(PointF loc);
        /// <summary>
        /// Callable from any thread: off the UI thread it re-enters itself through Invoke. loc is
        /// in client coordinates, and the corners are tested in a fixed order, so the first match
        /// wins. Each bound is strict. With HandleSize 10 and Width 300, X must be below 10 or
        /// above 290. A point at X 10 or X 290 therefore falls outside both corners.
        /// </summary>
        public HandleLocation OverHandle(PointF loc)
        {
            if (this.InvokeRequired)
            {
                return (HandleLocation)this.Invoke(new delOverHandle(OverHandle), new object[] { loc });
            }
            // A corner counts if it is either a move or a size handle. With the defaults this is
            // TopLeft combined with BottomRight.
            HandleLocation all = MoveHandles | SizeHandles;
            if ((all & HandleLocation.TopLeft) != 0 && loc.X < HandleSize && loc.Y < HandleSize)
            {
                return AlsaLia.Controls.HandleLocation.TopLeft;
            }
            if ((all & HandleLocation.TopRight) != 0 && loc.X > Width - HandleSize && loc.Y < HandleSize)
            {
                return AlsaLia.Controls.HandleLocation.TopRight;
            }
            if ((all & HandleLocation.BottomLeft) != 0 && loc.X < HandleSize && loc.Y > Height - HandleSize)
            {
                return AlsaLia.Controls.HandleLocation.BottomLeft;
            }
            if ((all & HandleLocation.BottomRight) != 0 && loc.X > Width - HandleSize && loc.Y > Height - HandleSize)
            {
                return AlsaLia.Controls.HandleLocation.BottomRight;
            }
            return AlsaLia.Controls.HandleLocation.None;
        }

        private delegate void delSetHandleCursor(HandleLocation hl);
        /// <summary>
        /// Move takes precedence over size for a corner that is in both sets. Each size test
        /// compares the masked value to a single corner. A value that masks to two or more size
        /// corners matches none of them and gets DefaultCursor.
        /// </summary>
        public void SetHandleCursor(HandleLocation hl)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new delSetHandleCursor(SetHandleCursor), new object[] { hl });
                return;
            }
            if ((hl & MoveHandles) != 0)
            {
                Cursor = Cursors.SizeAll;
            }
            else if ((hl & SizeHandles) == HandleLocation.TopLeft)
            {
                Cursor = Cursors.SizeNWSE;
            }
            else if ((hl & SizeHandles) == HandleLocation.TopRight)
            {
                Cursor = Cursors.SizeNESW;
            }
            else if ((hl & SizeHandles) == HandleLocation.BottomLeft)
            {
                Cursor = Cursors.SizeNESW;
            }
            else if ((hl & SizeHandles) == HandleLocation.BottomRight)
            {
                Cursor = Cursors.SizeNWSE;
            }
            else
            {
                Cursor = DefaultCursor;
            }

        }

        private void PaintMoveHandle(Graphics g, Rectangle r, int opacity)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(opacity, Color.Black)))
            {
                g.FillRectangle(brush, r);
            }
        }

        private void PaintSizeHandle(Graphics g, Rectangle r, int opacity)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(opacity, Color.Black)))
            {
                g.FillRectangle(brush, r);
            }
        }

        /// <summary>
        /// Draws a square for every corner in MoveHandles and then every corner in SizeHandles. A
        /// corner in both sets is filled twice, with the size square last.
        /// </summary>
        public void PaintHandles(Graphics g)
        {
            // Hidden handles are still drawn, at alpha 1 of 255, rather than skipped.
            int opacity = ShowHandles ? 255 : 1;

            if ((MoveHandles & AlsaLia.Controls.HandleLocation.TopLeft) != 0)
            {
                PaintMoveHandle(g, new Rectangle(0, 0, HandleSize, HandleSize), opacity);
            }
            if ((MoveHandles & AlsaLia.Controls.HandleLocation.TopRight) != 0)
            {
                PaintMoveHandle(g, new Rectangle(Width - HandleSize, 0, HandleSize, HandleSize), opacity);
            }
            if ((MoveHandles & AlsaLia.Controls.HandleLocation.BottomLeft) != 0)
            {
                PaintMoveHandle(g, new Rectangle(0, Height - HandleSize, HandleSize, HandleSize), opacity);
            }
            if ((MoveHandles & AlsaLia.Controls.HandleLocation.BottomRight) != 0)
            {
                PaintMoveHandle(g, new Rectangle(Width - HandleSize, Height - HandleSize, HandleSize, HandleSize), opacity);
            }

            if ((SizeHandles & AlsaLia.Controls.HandleLocation.TopLeft) != 0)
            {
                PaintSizeHandle(g, new Rectangle(0, 0, HandleSize, HandleSize), opacity);
            }
            if ((SizeHandles & AlsaLia.Controls.HandleLocation.TopRight) != 0)
            {
                PaintSizeHandle(g, new Rectangle(Width - HandleSize, 0, HandleSize, HandleSize), opacity);
            }
            if ((SizeHandles & AlsaLia.Controls.HandleLocation.BottomLeft) != 0)
            {
                PaintSizeHandle(g, new Rectangle(0, Height - HandleSize, HandleSize, HandleSize), opacity);
            }
            if ((SizeHandles & AlsaLia.Controls.HandleLocation.BottomRight) != 0)
            {
                PaintSizeHandle(g, new Rectangle(Width - HandleSize, Height - HandleSize, HandleSize, HandleSize), opacity);
            }
        }


        /// <summary>
        /// A location outside every handle returns at once, leaving the mouse capture in place.
        /// Otherwise the capture is released first, so the system's move or size loop can take over
        /// the mouse. As in SetHandleCursor, move wins over size for a shared corner.
        /// </summary>
        public void HandleMouseDown(HandleLocation hl)
        {
            HandleLocation all = MoveHandles | SizeHandles;
            if ((hl & all) != 0)
            {
                ReleaseCapture();
            }
            else
            {
                return;
            }

            if ((hl & MoveHandles) != 0)
            {
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
            else if ((hl & SizeHandles) == HandleLocation.TopLeft)
            {
                // The hit-test code picks which two edges follow the cursor. TopLeft, for example,
                // moves the top and left edges while the others stay fixed.
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTTOPLEFT, 0);
            }
            else if ((hl & SizeHandles) == HandleLocation.TopRight)
            {
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTTOPRIGHT, 0);
            }
            else if ((hl & SizeHandles) == HandleLocation.BottomLeft)
            {
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTBOTTOMLEFT, 0);
            }
            else if ((hl & SizeHandles) == HandleLocation.BottomRight)
            {
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTBOTTOMRIGHT, 0);
            }
        }


        private bool TrackingMouse
        {
            get { return _trackingMouse; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The MouseEventArgs location is a Point and converts implicitly to the PointF that
            // OverHandle takes.
            HandleLocation handle = OverHandle(e.Location);
            HandleMouseDown(handle);
            // Tracking is set only for a press off the handles: a handle's system drag or size
            // loop has already taken the button release when HandleMouseDown returns. It is
            // cleared on mouse up or leave, so only a press inside the form starts a whole-window
            // drag.
            _trackingMouse = handle == HandleLocation.None;
            base.OnMouseDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the form drops tracking, so a press that drifts out and back without a
            // release does not start a drag.
            _trackingMouse = false;
            base.OnMouseLeave(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _trackingMouse = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (TrackingMouse)
            {
                // BeforeSimulatedDrag runs before the capture is released. AfterSimulatedDrag runs
                // after the blocking drag loop has returned, so it sees the window at its new
                // position.
                BeforeSimulatedDrag();
                ReleaseCapture();
                // Sending WM_NCLBUTTONDOWN with HTCAPTION makes the system treat the press as a
                // title-bar drag and move the window. SendMessage returns only after that drag
                // ends. This runs whenever tracking is on.
                SendMessage(Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
                // The drag loop has taken the button release, so no mouse up clears tracking.
                _trackingMouse = false;
                AfterSimulatedDrag();
            }
            else
            {
                // The base handler, and so the MouseMove event, is skipped on the move that starts
                // a drag.
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Empty by default; subclasses override these hooks to act around a whole-window drag.
        /// </summary>
        protected virtual void BeforeSimulatedDrag()
        {
        }
        protected virtual void AfterSimulatedDrag()
        {
        }

        /// <summary>
        /// Defaults to true. When overridden to return false, SizeHandles reads as None, and with
        /// it every size square, resize cursor and resize loop goes away.
        /// </summary>
        protected virtual bool AllowResizing
        {
            get
            {
                return true;
            }
        }

    }
}

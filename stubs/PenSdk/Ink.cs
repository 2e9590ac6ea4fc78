// Stand-in for the Windows Tablet PC pen SDK (namespace Microsoft.Ink): ink, strokes and their
// rendering, written from what AlsaLia calls. Ink space is HIMETRIC (0.01 mm).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Ink
{
    public enum ApplicationGesture
    {
        AllGestures,
        NoGesture,
        Tap,
        DoubleTap,
    }

    public enum SystemGesture
    {
        Tap,
        RightTap,
        DoubleTap,
        Drag,
        RightDrag,
    }

    public enum PacketProperty
    {
        X,
        Y,
        NormalPressure,
        PacketStatus,
    }

    /// <summary>
    /// The packet layout of a tablet context: which property each int of a packet holds.
    /// </summary>
    public class TabletPropertyDescriptionCollection : List<PacketProperty>
    {
        public TabletPropertyDescriptionCollection(IEnumerable<PacketProperty> properties) : base(properties)
        {
        }
    }

    public class DrawingAttributes
    {
        public Color Color = Color.Black;
        /// <summary>Pen width in ink units.</summary>
        public float Width = 53;
        /// <summary>0 is opaque, 255 invisible.</summary>
        public byte Transparency;

        public DrawingAttributes Clone()
        {
            return (DrawingAttributes)MemberwiseClone();
        }
    }

    public class Stroke
    {
        internal Point[] Points;

        internal Stroke(int id, Point[] points)
        {
            Id = id;
            Points = points;
        }

        public int Id { get; private set; }

        public DrawingAttributes DrawingAttributes = new DrawingAttributes();

        public Rectangle GetBoundingBox()
        {
            // Only the points are measured, so the box ends one unit past the last point; the
            // SDK's default bounding box also takes in the pen width.
            int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
            foreach (Point p in Points)
            {
                left = Math.Min(left, p.X);
                top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X);
                bottom = Math.Max(bottom, p.Y);
            }
            return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        public void Transform(Matrix m)
        {
            m.TransformPoints(Points);
        }

        internal double DistanceTo(Point p)
        {
            double best = double.MaxValue;
            for (int i = 0; i < Points.Length; i++)
            {
                Point a = Points[i], b = Points[Math.Min(i + 1, Points.Length - 1)];
                double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
                double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
                double ex = a.X + t * dx - p.X, ey = a.Y + t * dy - p.Y;
                best = Math.Min(best, Math.Sqrt(ex * ex + ey * ey));
            }
            return best;
        }
    }

    public class Strokes : IEnumerable<Stroke>, IDisposable
    {
        internal readonly List<Stroke> List;

        internal Strokes(List<Stroke> list)
        {
            List = list;
        }

        public int Count { get { return List.Count; } }

        public Stroke this[int index] { get { return List[index]; } }

        public IEnumerator<Stroke> GetEnumerator() { return List.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }

        public void Dispose()
        {
        }
    }

    public class StrokesEventArgs : EventArgs
    {
        public StrokesEventArgs(int[] strokeIds)
        {
            StrokeIds = strokeIds;
        }

        public int[] StrokeIds { get; private set; }
    }

    public delegate void StrokesEventHandler(object sender, StrokesEventArgs e);

    public class Ink
    {
        readonly List<Stroke> strokes = new List<Stroke>();
        int nextId = 1;

        public event StrokesEventHandler InkAdded;
        public event StrokesEventHandler InkDeleted;

        /// <summary>The live collection of this ink's strokes.</summary>
        public Strokes Strokes { get { return new Strokes(strokes); } }

        /// <summary>
        /// Reads X and Y of each packet at the places the description gives them.
        /// </summary>
        public Stroke CreateStroke(int[] packets, TabletPropertyDescriptionCollection description)
        {
            int count = description.Count, x = description.IndexOf(PacketProperty.X), y = description.IndexOf(PacketProperty.Y);
            var points = new Point[packets.Length / count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new Point(packets[i * count + x], packets[i * count + y]);
            }
            var stroke = new Stroke(nextId++, points);
            strokes.Add(stroke);
            if (InkAdded != null) InkAdded(this, new StrokesEventArgs(new[] { stroke.Id }));
            return stroke;
        }

        public void DeleteStroke(Stroke stroke)
        {
            if (strokes.Remove(stroke) && InkDeleted != null) InkDeleted(this, new StrokesEventArgs(new[] { stroke.Id }));
        }

        /// <summary>
        /// Strokes with at least percentIntersect percent of their length inside the rectangle,
        /// measured on points sampled along each segment.
        /// </summary>
        public Strokes HitTest(Rectangle rect, float percentIntersect)
        {
            return new Strokes(strokes.FindAll(s =>
            {
                int inside = 0, total = 0;
                for (int i = 0; i < s.Points.Length; i++)
                {
                    Point a = s.Points[i], b = s.Points[Math.Min(i + 1, s.Points.Length - 1)];
                    int steps = Math.Max(1, (int)(Math.Sqrt((double)(b.X - a.X) * (b.X - a.X) + (double)(b.Y - a.Y) * (b.Y - a.Y)) / 10));
                    for (int k = 0; k < steps; k++, total++)
                    {
                        if (rect.Contains(a.X + (b.X - a.X) * k / steps, a.Y + (b.Y - a.Y) * k / steps)) inside++;
                    }
                }
                return inside > 0 && inside * 100f / total >= percentIntersect;
            }));
        }

        /// <summary>
        /// Strokes that pass within radius of the point.
        /// </summary>
        public Strokes HitTest(Point point, float radius)
        {
            return new Strokes(strokes.FindAll(s => s.DistanceTo(point) <= radius));
        }
    }

    public class Recognizers
    {
        /// <summary>No handwriting recognizer is installed here.</summary>
        public int Count { get { return 0; } }
    }

    public class Renderer
    {
        /// <summary>
        /// Both matrices stay identity because this stub has no way to set them, whereas the SDK's
        /// Renderer can set, scale and move them.
        /// </summary>
        readonly Matrix objectTransform = new Matrix();
        readonly Matrix viewTransform = new Matrix();

        public void GetObjectTransform(ref Matrix m)
        {
            m.Reset();
            m.Multiply(objectTransform);
        }

        public void GetViewTransform(ref Matrix m)
        {
            m.Reset();
            m.Multiply(viewTransform);
        }

        Matrix InkToPixel(Graphics g)
        {
            var m = new Matrix();
            m.Scale(g.DpiX / 2540f, g.DpiY / 2540f);
            m.Multiply(viewTransform);
            m.Multiply(objectTransform);
            return m;
        }

        public void InkSpaceToPixel(Graphics g, ref Point[] pts)
        {
            InkToPixel(g).TransformPoints(pts);
        }

        public void PixelToInkSpace(Graphics g, ref Point[] pts)
        {
            Matrix m = InkToPixel(g);
            m.Invert();
            m.TransformPoints(pts);
        }

        internal static Pen CreatePen(Graphics g, DrawingAttributes attributes)
        {
            return new Pen(Color.FromArgb(255 - attributes.Transparency, attributes.Color), Math.Max(1f, attributes.Width * g.DpiX / 2540f))
            {
                StartCap = LineCap.Round,
                EndCap = LineCap.Round,
                LineJoin = LineJoin.Round
            };
        }

        internal static void DrawPoints(Graphics g, Pen pen, Point[] pts)
        {
            if (pts.Length == 1)
            {
                g.FillEllipse(new SolidBrush(pen.Color), pts[0].X - pen.Width / 2, pts[0].Y - pen.Width / 2, pen.Width, pen.Width);
            }
            else
            {
                g.DrawLines(pen, pts);
            }
        }

        public void Draw(Graphics g, Strokes strokes)
        {
            foreach (Stroke stroke in strokes)
            {
                var pts = (Point[])stroke.Points.Clone();
                InkSpaceToPixel(g, ref pts);
                using (Pen pen = CreatePen(g, stroke.DrawingAttributes))
                {
                    DrawPoints(g, pen, pts);
                }
            }
        }
    }
}

// Stand-in for the Windows Tablet PC pen SDK (namespace Microsoft.StylusInput): the real-time
// stylus and its plugins, written from what AlsaLia calls. There is no pen here: a RealTimeStylus made
// with useMouseForInput turns the control's mouse into a stylus named "Mouse"; otherwise it
// delivers nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Ink;
using Microsoft.StylusInput.PluginData;

namespace Microsoft.StylusInput
{
    [Flags]
    public enum DataInterestMask
    {
        StylusDown = 1,
        Packets = 2,
        StylusUp = 4,
        InAirPackets = 8,
        StylusInRange = 16,
        StylusOutOfRange = 32,
        StylusButtonDown = 64,
        StylusButtonUp = 128,
        SystemGesture = 256,
        CustomStylusDataAdded = 512,
        Error = 1024,
    }

    public class StylusButtons
    {
        readonly string[] names;

        public StylusButtons(string[] names)
        {
            this.names = names;
        }

        public string GetName(int index)
        {
            return names[index];
        }
    }

    public class Stylus
    {
        public Stylus(int id, string name, bool inverted, int tabletContextId, string[] buttonNames)
        {
            Id = id;
            Name = name;
            Inverted = inverted;
            TabletContextId = tabletContextId;
            Buttons = new StylusButtons(buttonNames);
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>True when the eraser end is used.</summary>
        public bool Inverted { get; private set; }
        public int TabletContextId { get; private set; }
        public StylusButtons Buttons { get; private set; }
    }

    public interface IStylusSyncPlugin
    {
        DataInterestMask DataInterest { get; }
        void StylusDown(RealTimeStylus sender, StylusDownData data);
        void Packets(RealTimeStylus sender, PacketsData data);
        void StylusUp(RealTimeStylus sender, StylusUpData data);
        void InAirPackets(RealTimeStylus sender, InAirPacketsData data);
        void StylusInRange(RealTimeStylus sender, StylusInRangeData data);
        void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data);
        void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data);
        void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data);
        void SystemGesture(RealTimeStylus sender, SystemGestureData data);
        void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data);
        void Error(RealTimeStylus sender, ErrorData data);
        void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data);
        void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data);
        void TabletAdded(RealTimeStylus sender, TabletAddedData data);
        void TabletRemoved(RealTimeStylus sender, TabletRemovedData data);
    }

    /// <summary>A plugin that can be switched off; the stylus then skips it.</summary>
    internal interface ISwitchable
    {
        bool Enabled { get; }
    }

    public class StylusSyncPluginCollection : Collection<IStylusSyncPlugin>
    {
    }

    public class RealTimeStylus
    {
        readonly Control control;
        readonly Stylus mouse = new Stylus(1, "Mouse", false, 0, new[] { "Tip Switch", "Barrel Switch" });
        PacketProperty[] description = { PacketProperty.X, PacketProperty.Y };
        Point downAt;
        bool moved;

        public RealTimeStylus(Control control) : this(control, false)
        {
        }

        public RealTimeStylus(Control control, bool useMouseForInput)
        {
            this.control = control;
            SyncPluginCollection = new StylusSyncPluginCollection();
            if (!useMouseForInput) return;
            control.MouseEnter += (s, e) => Send(DataInterestMask.StylusInRange, p => p.StylusInRange(this, new StylusInRangeData(mouse)));
            control.MouseLeave += (s, e) => Send(DataInterestMask.StylusOutOfRange, p => p.StylusOutOfRange(this, new StylusOutOfRangeData(mouse)));
            control.MouseDown += OnMouseDown;
            control.MouseMove += OnMouseMove;
            control.MouseUp += OnMouseUp;
            control.MouseDoubleClick += (s, e) => Send(DataInterestMask.SystemGesture, p => p.SystemGesture(this, new SystemGestureData(mouse, Ink.SystemGesture.DoubleTap, InkPoint(e.Location))));
        }

        public StylusSyncPluginCollection SyncPluginCollection { get; private set; }

        /// <summary>Nothing is delivered while false.</summary>
        public bool Enabled { get; set; }

        public void SetDesiredPacketDescription(PacketProperty[] properties)
        {
            description = (PacketProperty[])properties.Clone();
        }

        /// <summary>
        /// The context id is ignored and the desired description comes back as it is; the SDK gives
        /// what the tablet really reports, which can lack requested properties.
        /// </summary>
        public TabletPropertyDescriptionCollection GetTabletPropertyDescriptionCollection(int tabletContextId)
        {
            return new TabletPropertyDescriptionCollection(description);
        }

        /// <summary>
        /// Hands the data to every enabled plugin from position start on whose DataInterest asks
        /// for it, in collection order.
        /// </summary>
        void Send(DataInterestMask interest, Action<IStylusSyncPlugin> call, int start = 0)
        {
            if (!Enabled) return;
            // Plugins run here on the UI thread, inside the control's mouse handlers, whereas the
            // SDK calls synchronous plugins on its own pen thread.
            foreach (IStylusSyncPlugin plugin in SyncPluginCollection.Skip(start).ToList())
            {
                var switchable = plugin as ISwitchable;
                if ((switchable == null || switchable.Enabled) && (plugin.DataInterest & interest) != 0)
                {
                    call(plugin);
                }
            }
        }

        /// <summary>Custom data from a plugin goes to the plugins after it.</summary>
        internal void AddCustomStylusData(IStylusSyncPlugin from, CustomStylusData data)
        {
            // The data reaches the later plugins at once, in the middle of the current
            // notification, whereas the SDK queues custom data instead of calling plugins straight
            // away.
            Send(DataInterestMask.CustomStylusDataAdded, p => p.CustomStylusDataAdded(this, data), SyncPluginCollection.IndexOf(from) + 1);
        }

        Point InkPoint(Point pixel)
        {
            Point[] pts = { pixel };
            using (Graphics g = control.CreateGraphics())
            {
                new Renderer().PixelToInkSpace(g, ref pts);
            }
            return pts[0];
        }

        int[] Packet(Point pixel, bool touching)
        {
            Point ink = InkPoint(pixel);
            var packet = new int[description.Length];
            for (int i = 0; i < packet.Length; i++)
            {
                switch (description[i])
                {
                    case PacketProperty.X: packet[i] = ink.X; break;
                    case PacketProperty.Y: packet[i] = ink.Y; break;
                    // Pressure is a fixed 512 while a button is down, whereas a real pen reports
                    // changing pressure within its tablet's range.
                    case PacketProperty.NormalPressure: packet[i] = touching ? 512 : 0; break;
                    case PacketProperty.PacketStatus: packet[i] = touching ? 1 : 0; break;
                }
            }
            return packet;
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            downAt = e.Location;
            moved = false;
            if (e.Button == MouseButtons.Left)
            {
                Send(DataInterestMask.StylusDown, p => p.StylusDown(this, new StylusDownData(mouse, description.Length, Packet(e.Location, true))));
            }
        }

        /// <summary>
        /// A pressed button that first moves away from where it went down is a drag, as a pen
        /// reports it, sent before that move's packets.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                Send(DataInterestMask.InAirPackets, p => p.InAirPackets(this, new InAirPacketsData(mouse, description.Length, Packet(e.Location, false))));
                return;
            }
            if (!moved && e.Location != downAt)
            {
                moved = true;
                SendGesture(e, Ink.SystemGesture.Drag, Ink.SystemGesture.RightDrag);
            }
            if (e.Button == MouseButtons.Left)
            {
                Send(DataInterestMask.Packets, p => p.Packets(this, new PacketsData(mouse, description.Length, Packet(e.Location, true))));
            }
        }

        void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Send(DataInterestMask.StylusUp, p => p.StylusUp(this, new StylusUpData(mouse, description.Length, Packet(e.Location, false))));
            }
            if (!moved)
            {
                SendGesture(e, Ink.SystemGesture.Tap, Ink.SystemGesture.RightTap);
            }
        }

        /// <summary>Sends the left button's gesture or the right button's; other buttons send none.</summary>
        void SendGesture(MouseEventArgs e, Ink.SystemGesture left, Ink.SystemGesture right)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                var gesture = e.Button == MouseButtons.Left ? left : right;
                Send(DataInterestMask.SystemGesture, p => p.SystemGesture(this, new SystemGestureData(mouse, gesture, InkPoint(e.Location))));
            }
        }
    }

    /// <summary>
    /// Draws the stroke being written on the control while the stylus is down.
    /// </summary>
    public class DynamicRenderer : IStylusSyncPlugin, ISwitchable, IDisposable
    {
        readonly Control control;
        readonly Dictionary<int, Point> last = new Dictionary<int, Point>();

        public DynamicRenderer(Control control)
        {
            this.control = control;
            DrawingAttributes = new DrawingAttributes();
        }

        public DrawingAttributes DrawingAttributes { get; set; }
        public bool Enabled { get; set; }

        public DataInterestMask DataInterest
        {
            get { return DataInterestMask.StylusDown | DataInterestMask.Packets | DataInterestMask.StylusUp; }
        }

        /// <summary>
        /// Draws each packet as a line from the stylus's last point, or as a dot when it has none.
        /// </summary>
        void Draw(StylusDataBase data)
        {
            if (!control.IsHandleCreated) return;
            using (Graphics g = control.CreateGraphics())
            using (Pen pen = Renderer.CreatePen(g, DrawingAttributes))
            {
                var renderer = new Renderer();
                // The first two values of each packet are taken as X and Y whatever the packet
                // description says, unlike the SDK's renderer.
                for (int i = 0; i + 1 < data.Count; i += data.PacketPropertyCount)
                {
                    Point[] pts = { new Point(data[i], data[i + 1]) };
                    renderer.InkSpaceToPixel(g, ref pts);
                    Point from;
                    Renderer.DrawPoints(g, pen, last.TryGetValue(data.Stylus.Id, out from) ? new[] { from, pts[0] } : pts);
                    last[data.Stylus.Id] = pts[0];
                }
            }
        }

        public void StylusDown(RealTimeStylus sender, StylusDownData data)
        {
            last.Remove(data.Stylus.Id);
            Draw(data);
        }

        public void Packets(RealTimeStylus sender, PacketsData data) { Draw(data); }
        public void StylusUp(RealTimeStylus sender, StylusUpData data) { last.Remove(data.Stylus.Id); }
        public void InAirPackets(RealTimeStylus sender, InAirPacketsData data) { }
        public void StylusInRange(RealTimeStylus sender, StylusInRangeData data) { }
        public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data) { }
        public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data) { }
        public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data) { }
        public void SystemGesture(RealTimeStylus sender, SystemGestureData data) { }
        public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data) { }
        public void Error(RealTimeStylus sender, ErrorData data) { }
        public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data) { }
        public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data) { }
        public void TabletAdded(RealTimeStylus sender, TabletAddedData data) { }
        public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data) { }

        public void Dispose()
        {
            Enabled = false;
        }
    }

    /// <summary>
    /// Recognizes a tap (a stroke whose bounds stay within a few pixels) and nothing else: no
    /// gesture recognizer is installed here. The result goes as custom data to the plugins after it.
    /// </summary>
    public class GestureRecognizer : IStylusSyncPlugin, ISwitchable
    {
        public static readonly Guid GestureRecognitionDataGuid = new Guid("a429b8f1-455b-46b1-8a7d-24fa7a914490");
        // Four pixels at 96 dpi, in ink units.
        const int TapSize = 106;
        readonly Dictionary<int, Rectangle> bounds = new Dictionary<int, Rectangle>();
        bool tapEnabled;

        public bool Enabled { get; set; }

        public void EnableGestures(ApplicationGesture[] gestures)
        {
            tapEnabled = Array.Exists(gestures, g => g == ApplicationGesture.AllGestures || g == ApplicationGesture.Tap);
        }

        public DataInterestMask DataInterest
        {
            get { return DataInterestMask.StylusDown | DataInterestMask.Packets | DataInterestMask.StylusUp; }
        }

        void Grow(StylusDataBase data)
        {
            Rectangle r;
            bool known = bounds.TryGetValue(data.Stylus.Id, out r);
            // As in the renderer, the first two values of each packet are read as X and Y.
            for (int i = 0; i + 1 < data.Count; i += data.PacketPropertyCount)
            {
                var point = new Rectangle(data[i], data[i + 1], 0, 0);
                r = known ? Rectangle.Union(r, point) : point;
                known = true;
            }
            bounds[data.Stylus.Id] = r;
        }

        public void StylusDown(RealTimeStylus sender, StylusDownData data)
        {
            bounds.Remove(data.Stylus.Id);
            Grow(data);
        }

        public void Packets(RealTimeStylus sender, PacketsData data)
        {
            if (bounds.ContainsKey(data.Stylus.Id)) Grow(data);
        }

        public void StylusUp(RealTimeStylus sender, StylusUpData data)
        {
            if (!bounds.ContainsKey(data.Stylus.Id)) return;
            Grow(data);
            Rectangle r = bounds[data.Stylus.Id];
            bounds.Remove(data.Stylus.Id);
            bool tap = tapEnabled && r.Width <= TapSize && r.Height <= TapSize;
            var result = new GestureRecognitionData { new GestureAlternate(tap ? ApplicationGesture.Tap : ApplicationGesture.NoGesture) };
            sender.AddCustomStylusData(this, new CustomStylusData(GestureRecognitionDataGuid, result));
        }

        public void InAirPackets(RealTimeStylus sender, InAirPacketsData data) { }
        public void StylusInRange(RealTimeStylus sender, StylusInRangeData data) { }
        public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data) { }
        public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data) { }
        public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data) { }
        public void SystemGesture(RealTimeStylus sender, SystemGestureData data) { }
        public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data) { }
        public void Error(RealTimeStylus sender, ErrorData data) { }
        public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data) { }
        public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data) { }
        public void TabletAdded(RealTimeStylus sender, TabletAddedData data) { }
        public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data) { }
    }
}

/*
 * Exercises the ink panel on a real, shown form. TestPanel feeds synthetic mouse events to the
 * panel's protected handlers and lets a test choose its context menu. Tests drive strokes through
 * those handlers, or hand stylus packet data to the real-time stylus plugins. They then check the
 * kept strokes in ink coordinates, the pen mode, and what is drawn or shown. Each test gets a
 * fresh form and panel. Dispose hides the shared modeless menu root so a menu opened by one test
 * is not left visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Common.Menus;
using AlsaLia.Controls;
using Microsoft.Ink;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using Xunit;
using Action = AlsaLia.Common.Menus.Action;

namespace AlsaLia.Tests
{
    public class TestPanel : InkablePanel
    {
        /// <summary>
        /// When set, this list replaces the base class's menu; when null, the base menu is used.
        /// </summary>
        public List<Action> Menu;

        public override List<Action> GetContextMenu()
        {
            return Menu ?? base.GetContextMenu();
        }

        public void Mouse(string what, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            var e = new MouseEventArgs(button, 1, x, y, 0);
            if (what == "down") OnMouseDown(e);
            else if (what == "move") OnMouseMove(e);
            else OnMouseUp(e);
        }

        /// <summary>
        /// Presses at the first point, moves through every point including the first, and releases
        /// at the last; it needs at least one point.
        /// </summary>
        public void Drag(params Point[] points)
        {
            Mouse("down", points[0].X, points[0].Y);
            foreach (Point p in points) Mouse("move", p.X, p.Y);
            Mouse("up", points[points.Length - 1].X, points[points.Length - 1].Y);
        }

        /// <summary>
        /// A press and release at one spot with no move in between.
        /// </summary>
        public void Click(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Mouse("down", x, y, button);
            Mouse("up", x, y, button);
        }
    }

    public class InkablePanelTests : IDisposable
    {
        /// <summary>
        /// A fixed client size and location keep the pixel positions used by the tests on the form.
        /// </summary>
        readonly Form form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(50, 50) };
        /// <summary>
        /// The white background lets the drawing test tell ink from empty space by brightness.
        /// </summary>
        readonly TestPanel panel = new TestPanel { Dock = DockStyle.Fill, BackColor = Color.White, Ink = new Ink() };

        /// <summary>
        /// The form is shown and messages are pumped once so the panel has a window before any test
        /// drives it.
        /// </summary>
        public InkablePanelTests()
        {
            form.Controls.Add(panel);
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            ModelessMenu.Root.Hide();
            form.Dispose();
        }

        /// <summary>
        /// Converts pixels to ink units at 96 dpi and 2540 units per inch; for example, 20 px gives
        /// 20*2540/96 = 529.17, truncated to 529.
        /// </summary>
        static Point Ink(int x, int y)
        {
            return new Point((int)(x * 2540 / 96.0), (int)(y * 2540 / 96.0));
        }

        /// <summary>
        /// The bounding box edges must lie within 30 ink units of the dragged start and end x
        /// values. The pixel at the middle point must be dark, and one well below the stroke must
        /// be light.
        /// </summary>
        [Fact]
        public void DragWritesAStrokeThatIsKeptAndDrawn()
        {
            panel.Drag(new Point(20, 20), new Point(60, 40), new Point(100, 60));

            Assert.Equal(1, panel.Ink.Strokes.Count);
            Assert.Same(panel.Ink.Strokes[0], panel.LastStroke);
            Rectangle box = panel.Ink.Strokes[0].GetBoundingBox();
            Assert.InRange(box.Left, Ink(20, 0).X - 30, Ink(20, 0).X + 30);
            Assert.InRange(box.Right, Ink(100, 0).X - 30, Ink(100, 0).X + 30);
            using (var bitmap = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
                Assert.True(bitmap.GetPixel(60, 40).GetBrightness() < 0.5f);
                Assert.True(bitmap.GetPixel(60, 100).GetBrightness() > 0.5f);
            }
        }

        /// <summary>
        /// A drag of one pixel each way makes a dot. It is expected to be kept when it lands 10 px
        /// below the first stroke, and dropped far from any stroke with LastStroke cleared.
        /// </summary>
        [Fact]
        public void DotIsKeptOnlyNearAnotherStroke()
        {
            panel.Drag(new Point(20, 20), new Point(100, 20));

            panel.Drag(new Point(60, 30), new Point(61, 31));
            Assert.Equal(2, panel.Ink.Strokes.Count);

            panel.Drag(new Point(200, 150), new Point(201, 151));
            Assert.Equal(2, panel.Ink.Strokes.Count);
            Assert.Null(panel.LastStroke);
        }

        /// <summary>
        /// The highlighting drag adds no stroke but must set LastDeletionBounds.
        /// </summary>
        [Fact]
        public void HighlightingStrokeIsNotKept()
        {
            panel.PenMode = PenModes.Highlighting;

            panel.Drag(new Point(20, 20), new Point(100, 60));

            Assert.Equal(0, panel.Ink.Strokes.Count);
            Assert.NotEqual(Rectangle.Empty, panel.LastDeletionBounds);
        }

        /// <summary>
        /// This stylus differs from the pen in the next test only by its third constructor
        /// argument. An in-air packet from it must switch the mode to Erasing. A down, packet and
        /// up at the first stroke's midpoint must then remove that stroke and keep the one at y
        /// 150.
        /// </summary>
        [Fact]
        public void InvertedStylusErasesTheStrokesItCrosses()
        {
            panel.Drag(new Point(20, 20), new Point(100, 20));
            panel.Drag(new Point(20, 150), new Point(100, 150));
            var eraser = new Stylus(7, "Stylus", true, 0, new[] { "Tip Switch", "Barrel Switch" });
            Point at = Ink(60, 20);
            // Four values per packet, matching the packet size of 4 passed with it; x and y are in
            // ink units.
            int[] packet = { at.X, at.Y, 0, 0 };

            panel.InAirPackets(panel.RealTimeStylus, new InAirPacketsData(eraser, 4, packet));
            Assert.Equal(PenModes.Erasing, panel.PenMode);
            panel.InkUpdater.StylusDown(panel.RealTimeStylus, new StylusDownData(eraser, 4, packet));
            panel.InkUpdater.Packets(panel.RealTimeStylus, new PacketsData(eraser, 4, packet));
            panel.InkUpdater.StylusUp(panel.RealTimeStylus, new StylusUpData(eraser, 4, packet));

            Assert.Equal(1, panel.Ink.Strokes.Count);
            Assert.True(panel.Ink.Strokes[0].GetBoundingBox().Top > Ink(0, 100).Y);
        }

        [Fact]
        public void BarrelFlagInTheAirHighlightsOnlyWhileItIsThere()
        {
            // Only the fourth packet value changes between the calls: 8 switches the mode to
            // Highlighting and 0 switches it back to Writing.
            var pen = new Stylus(7, "Stylus", false, 0, new[] { "Tip Switch", "Barrel Switch" });

            panel.InAirPackets(panel.RealTimeStylus, new InAirPacketsData(pen, 4, new[] { 10, 10, 0, 8 }));
            Assert.Equal(PenModes.Highlighting, panel.PenMode);
            panel.InAirPackets(panel.RealTimeStylus, new InAirPacketsData(pen, 4, new[] { 10, 10, 0, 0 }));
            Assert.Equal(PenModes.Writing, panel.PenMode);
        }

        /// <summary>
        /// A right tap followed by a left tap is expected to delete the stroke written last,
        /// leaving only the one at y 20.
        /// </summary>
        [Fact]
        public void RightTapThenTapRemovesTheLastStroke()
        {
            panel.Drag(new Point(20, 20), new Point(100, 20));
            panel.Drag(new Point(20, 80), new Point(100, 80));

            panel.Click(150, 150, MouseButtons.Right);
            panel.Click(150, 150);

            Assert.Equal(1, panel.Ink.Strokes.Count);
            Assert.True(panel.Ink.Strokes[0].GetBoundingBox().Top < Ink(0, 50).Y);

            // A stroke written after a right tap is a drag, so a tap that follows dots it.
            panel.Click(150, 150, MouseButtons.Right);
            panel.PenMode = PenModes.Writing;
            panel.Drag(new Point(20, 120), new Point(100, 120));
            panel.Click(60, 125);

            // The one kept stroke, plus the new stroke, plus the dot from the tap gives three, so
            // the tap added a dot instead of deleting a stroke.
            Assert.Equal(3, panel.Ink.Strokes.Count);
        }

        /// <summary>
        /// With Menu unset, the right tap is expected to show nothing. With two actions set, the
        /// root menu appears with one control per action.
        /// </summary>
        [Fact]
        public void RightTapOpensTheSubclassContextMenuOnly()
        {
            panel.Click(150, 150, MouseButtons.Right);
            Assert.False(ModelessMenu.Root.Visible);

            panel.Menu = new List<Action> { new Action("One", null), new Action("Two", null) };
            panel.Click(150, 150, MouseButtons.Right);

            Assert.True(ModelessMenu.Root.Visible);
            Assert.Equal(2, ModelessMenu.Root.Controls.Count);
        }
    }
}

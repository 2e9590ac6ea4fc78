/*
 * Exercises the menu and form controls through their event paths, using real input only where
 * needed. The shared ModelessMenu.Root is shown with lists of Action, and the Click and Row
 * helpers raise clicks on its buttons in on-screen order. BorderlessFormWithHandles is checked for
 * corner hit-testing, cursors, painting, drags, and moving and sizing; moving and sizing are
 * driven by a real pointer script from WindowManager.PressAndThen while IconHost.Pump runs the
 * message loop. DockLocationSelector, HeaderButton and BaseSettingsPage get smaller mapping and
 * event checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlsaLia.Common.Menus;
using AlsaLia.Controls;
using Xunit;
using Action = AlsaLia.Common.Menus.Action;

namespace AlsaLia.Tests
{
    public class MenuAndFormTests : IDisposable
    {
        /// <summary>
        /// ModelessMenu.Root is static and shared by every test. xUnit builds a new instance and
        /// calls Dispose after each test, so hiding the menu here keeps one test's menu from
        /// staying open into the next.
        /// </summary>
        public void Dispose()
        {
            ModelessMenu.Root.Hide();
        }

        static void Click(Control control)
        {
            // OnClick is protected, so it is invoked through reflection; this raises Click
            // directly without moving a real pointer.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        static MenuButton Row(ModelessMenu menu, int index)
        {
            // Buttons are ordered by Top, so index 0 is the highest row on screen whatever order
            // the controls were added in.
            return menu.Controls.OfType<MenuButton>().OrderBy(b => b.Top).ElementAt(index);
        }

        [Fact]
        public void ClickingAnItemRunsItsActionAndClosesTheMenu()
        {
            int ran = 0;
            // The first item adds 1 and the second adds 10, so the total shows which actions ran.
            var keep = new Action("Keep open", (s, e) => ran += 10) { CloseOnClick = false };
            ModelessMenu.Root.Show(new List<Action> { new Action("Run", (s, e) => ran++), keep }, 100, 100);

            // Row 1 has CloseOnClick false: its action runs and the menu stays visible. The click
            // on row 0 afterwards runs its action and closes the menu.
            Click(Row(ModelessMenu.Root, 1));
            Assert.Equal(10, ran);
            Assert.True(ModelessMenu.Root.Visible);

            Click(Row(ModelessMenu.Root, 0));
            Assert.Equal(11, ran);
            Assert.False(ModelessMenu.Root.Visible);
        }

        [Fact]
        public void ItemWithChildrenOpensChildMenuAtTheRightEdge()
        {
            // CloseOnClick is false, so the click opens the child menu instead of closing the
            // root.
            var parent = new Action("Parent", null) { CloseOnClick = false };
            parent.ChildItems.Add(new Action("Child", null));
            var items = new List<Action> { new Action("First", null), parent };
            ModelessMenu.Root.Show(items, 100, 100);

            Click(Row(ModelessMenu.Root, 1));

            ModelessMenu child = ModelessMenu.Root.Child;
            Assert.True(child.Visible);
            // The child opens with its top-left corner at the parent's right edge, level with the
            // clicked row. The row's Top is relative to the parent's client area, so the parent's
            // Top is added to it.
            Assert.Equal(new Point(ModelessMenu.Root.Right, ModelessMenu.Root.Top + Row(ModelessMenu.Root, 1).Top), child.Location);
            ModelessMenu.Root.Hide();
            // Hiding the root hides its child with it.
            Assert.False(child.Visible);

            // Showing the same list again must not add a second copy of the child item.
            ModelessMenu.Root.Show(items, 100, 100);
            Assert.Single(parent.ChildItems);
        }

        [Fact]
        public void DisabledItemDoesNothing()
        {
            int ran = 0;
            // A disabled item neither runs its action nor closes the menu.
            ModelessMenu.Root.Show(new List<Action> { new Action("Off", (s, e) => ran++) { Enabled = false } }, 100, 100);

            Click(Row(ModelessMenu.Root, 0));

            Assert.Equal(0, ran);
            Assert.True(ModelessMenu.Root.Visible);
        }

        [Fact]
        public void EmptyTitleIsSeparatorAndAmpersandIsStripped()
        {
            var open = new Action("&Open", null);
            ModelessMenu.Root.Show(new List<Action> { new Action("", null), open }, 100, 100);

            // An empty title gives a 10-pixel separator row and a normal item is 20 pixels high,
            // so the client height is 10 + 20 = 30.
            Assert.Equal(10, Row(ModelessMenu.Root, 0).Height);
            Assert.Equal(20, Row(ModelessMenu.Root, 1).Height);
            // Show is expected to remove the ampersand from the Action's own Title, not only from
            // the drawn label.
            Assert.Equal("Open", open.Title);
            Assert.Equal(30, ModelessMenu.Root.ClientSize.Height);
        }

        /// <summary>
        /// With AllowResizing off, the bottom-right resize handle is expected to disappear, so
        /// OverHandle reports None there.
        /// </summary>
        class NoResizeForm : BorderlessFormWithHandles
        {
            protected override bool AllowResizing { get { return false; } }
        }

        [Fact]
        public void HandlesAreFoundAtTheirCornersWithTheirCursors()
        {
            using (var form = new BorderlessFormWithHandles { Size = new Size(200, 100) })
            using (var fixedSize = new NoResizeForm { Size = new Size(200, 100) })
            {
                // In a 200×100 form the handles sit only at the top-left and bottom-right corners.
                // (5,5) and (195,95) hit a handle. (195,5) is the top-right corner, which has
                // none, and (10,5) lies beyond the handle's width.
                Assert.Equal(HandleLocation.TopLeft, form.OverHandle(new PointF(5, 5)));
                Assert.Equal(HandleLocation.BottomRight, form.OverHandle(new PointF(195, 95)));
                Assert.Equal(HandleLocation.None, form.OverHandle(new PointF(195, 5)));
                Assert.Equal(HandleLocation.None, form.OverHandle(new PointF(10, 5)));
                Assert.Equal(HandleLocation.None, fixedSize.OverHandle(new PointF(195, 95)));

                // The top-left handle moves the form (SizeAll), the bottom-right handle resizes it
                // (SizeNWSE), and None restores the default cursor.
                form.SetHandleCursor(HandleLocation.TopLeft);
                Assert.Equal(Cursors.SizeAll, form.Cursor);
                form.SetHandleCursor(HandleLocation.BottomRight);
                Assert.Equal(Cursors.SizeNWSE, form.Cursor);
                form.SetHandleCursor(HandleLocation.None);
                Assert.Equal(Cursors.Default, form.Cursor);
            }
        }

        /// <summary>
        /// Drags counts the calls to BeforeSimulatedDrag, which shows when the form begins a
        /// simulated drag.
        /// </summary>
        class DragCountingForm : BorderlessFormWithHandles
        {
            public int Drags;

            protected override void BeforeSimulatedDrag()
            {
                Drags++;
            }

            public void Mouse(bool down, int x, int y)
            {
                // Only presses and moves are raised here; no mouse up is ever sent.
                if (down) OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                else OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            }
        }

        [Fact]
        public void MovesAfterADragLoopStartNoDrag()
        {
            // No mouse up follows a press: the drag loop takes the release, as Windows' does.
            using (var form = new DragCountingForm { Size = new Size(200, 100) })
            {
                // (5,5) lies on the top-left handle, so the press and move there start no
                // simulated drag.
                form.Mouse(true, 5, 5);
                form.Mouse(false, 50, 50);
                Assert.Equal(0, form.Drags);

                // A press at (100,50) is in the body of the form. The first move after it starts
                // one drag; the second move starts none, because the drag loop already owns the
                // button.
                form.Mouse(true, 100, 50);
                form.Mouse(false, 110, 50);
                form.Mouse(false, 120, 50);
                Assert.Equal(1, form.Drags);
            }
        }

        [Fact]
        public void HandlesMoveAndSizeTheFormWithThePointer()
        {
            using (var form = new BorderlessFormWithHandles { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 100, 200, 100) })
            {
                form.Show();
                // Pumping lets the form be shown and placed before the pointer script starts.
                IconHost.Pump(200);

                // The script runs in a separate process that presses at (400,400) and then moves
                // and releases, so the pointer keeps acting while HandleMouseDown runs on this
                // thread.
                using (Process release = WindowManager.PressAndThen(new Point(400, 400), "mousemove 430 410 sleep 0.3 mouseup 1"))
                {
                    form.HandleMouseDown(HandleLocation.TopLeft);
                    release.WaitForExit();
                }
                IconHost.Pump(200);
                // The pointer moved by (30,10), so the top-left handle moves the form from
                // (100,100) to (130,110) and leaves its size unchanged.
                Assert.Equal(new Rectangle(130, 110, 200, 100), form.Bounds);

                using (Process release = WindowManager.PressAndThen(new Point(400, 400), "mousemove 440 420 sleep 0.3 mouseup 1"))
                {
                    form.HandleMouseDown(HandleLocation.BottomRight);
                    release.WaitForExit();
                }
                IconHost.Pump(200);
                // This time the pointer moves by (40,20), so the bottom-right handle grows 200×100
                // to 240×120 and keeps the corner at (130,110).
                Assert.Equal(new Rectangle(130, 110, 240, 120), form.Bounds);
            }
        }

        [Fact]
        public void HandlesArePaintedOnlyWhenShown()
        {
            using (var form = new BorderlessFormWithHandles { Size = new Size(200, 100) })
            using (var bitmap = new Bitmap(200, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                form.PaintHandles(g);
                // With ShowHandles off nothing is drawn, so the corner stays near white.
                Assert.True(bitmap.GetPixel(2, 2).R > 250);

                form.ShowHandles = true;
                form.PaintHandles(g);
                // With ShowHandles on, both handle corners are painted black while the top-right
                // corner stays white.
                Assert.Equal(Color.FromArgb(255, 0, 0, 0), bitmap.GetPixel(2, 2));
                Assert.Equal(Color.FromArgb(255, 0, 0, 0), bitmap.GetPixel(195, 95));
                Assert.True(bitmap.GetPixel(195, 5).R > 250);
            }
        }

        [Fact]
        public void DockLocationSelectorMapsButtonsBothWays()
        {
            using (var selector = new DockLocationSelector())
            {
                RadioButton Button(string name) => (RadioButton)selector.Controls.Find(name, true)[0];

                // Top has no button of its own and is expected to check the floating button.
                selector.DockLocation = StiDockLocation.Right;
                Assert.True(Button("rbRight").Checked);
                selector.DockLocation = StiDockLocation.Top;
                Assert.True(Button("rbFloating").Checked);

                Button("rbLeft").Checked = true;
                Assert.Equal(StiDockLocation.Left, selector.DockLocation);
                // Checking the taskbar button reads back as Floating, not as a location of its
                // own.
                Button("rbTaskbar").Checked = true;
                Assert.Equal(StiDockLocation.Floating, selector.DockLocation);
            }
        }

        [Fact]
        public void HeaderButtonPlacesItselfAndClicksOnMouseUp()
        {
            // Location is relative to the header bounds: (100,50) plus (10,5) gives (110,55).
            var button = new HeaderButton { Location = new Rectangle(10, 5, 10, 10) };
            var bounds = new Rectangle(100, 50, 200, 30);
            Assert.Equal(new Rectangle(110, 55, 10, 10), button.GetAbsoluteLocation(bounds));
            button.AlignRight = true;
            // With AlignRight the X offset counts from the right edge: 300 − 10 − 10 = 280.
            Assert.Equal(new Rectangle(280, 55, 10, 10), button.GetAbsoluteLocation(bounds));

            int clicks = 0;
            button.Click += (s, e) => clicks++;
            // Click is raised only on the mouse up that follows a mouse down; a double click in
            // between adds no click.
            button.OnMouseDown();
            button.OnDoubleClick();
            Assert.Equal(0, clicks);
            button.OnMouseUp();
            Assert.Equal(1, clicks);
        }

        /// <summary>
        /// The attribute sits on a derived class, so the page has to find it on its runtime type.
        /// </summary>
        [SettingsForm]
        class MarkedPage : BaseSettingsPage
        {
        }

        [Fact]
        public void SettingsPageFindsItsOwnAttribute()
        {
            using (var page = new MarkedPage())
            {
                Assert.NotNull(page.SettingsFormAttribute);
            }
        }
    }
}

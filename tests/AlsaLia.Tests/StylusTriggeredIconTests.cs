/*
 * Tests StylusTriggeredIcon hosted in IconHost by feeding it simulated input. Pen taps go through
 * its SystemGesture callback, mouse events through Mouse, window messages through Send, SendRect
 * and SendCopyData, and real pointer and key events through WindowManager. IconHost.Pump runs the
 * message loop for a while so timers, marshalled calls and placement can finish before asserting.
 * Settings come from the constructor callback or from files written by prepareUserFolder, and
 * several results are statics on StylusTriggeredIcon that every test shares. The last test drives
 * SettingsManager directly to check which property writes count as changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Controls;
using AlsaLia.Input;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using Xunit;
using SystemGesture = Microsoft.Ink.SystemGesture;

namespace AlsaLia.Tests
{
    public class StylusTriggeredIconTests
    {
        /// <summary>
        /// Private message ids, each an offset from the base 0x8080. Send has an effect only if the
        /// icon handles the same numbers.
        /// </summary>
        const int WM_APP_ACTIONPAD_SHOW = 0x8080 + 0x43;
        const int WM_APP_ACTIONPAD_HIDE = 0x8080 + 0x44;
        const int WM_APP_IS_ACTIONPAD_OPEN = 0x8080 + 0x45;
        const int WM_APP_POPUP_MENU_CLOSE = 0x8080 + 0xC1;
        const int WM_APP_SETTINGCHANGE = 0x8080 + 0x9C;
        /// <summary>
        /// WM_SIZING and WM_MOVING carry a proposed window rectangle, which SendRect supplies.
        /// WM_POWERBROADCAST carries its event code in wParam.
        /// </summary>
        const int WM_SIZING = 0x0214;
        const int WM_MOVING = 0x0216;
        const int WM_POWERBROADCAST = 0x0218;

        /// <summary>
        /// A single pen with two buttons, shared by every simulated gesture.
        /// </summary>
        static readonly Stylus Pen = new Stylus(3, "Stylus", false, 0, new[] { "Tip Switch", "Barrel Switch" });

        static void Tap(StylusTriggeredIcon icon)
        {
            // Calls the icon's stylus gesture callback directly with a tap at the origin; no real
            // stylus is involved and the sender is null.
            icon.SystemGesture(null, new SystemGestureData(Pen, SystemGesture.Tap, Point.Empty));
        }

        static MouseEventArgs LeftClick
        {
            // A new left click at (5,5), inside the icon, each time the property is read.
            get { return new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0); }
        }

        [Fact]
        public void DockingPlacesContractsAndExpandsAgainstEachEdge()
        {
            using (var host = new IconHost())
            {
                var icon = host.Icon;
                host.Show();
                Rectangle area = Screen.GetWorkingArea(icon);
                foreach (StiDockLocation side in new[] { StiDockLocation.Left, StiDockLocation.Right, StiDockLocation.Top, StiDockLocation.Bottom })
                {
                    // Each side starts from floating at (300,200), so the position remembered
                    // along the edge is known.
                    icon.CurrentDockLocation = StiDockLocation.Floating;
                    icon.Location = new Point(300, 200);
                    icon.CurrentDockLocation = side;

                    Assert.Equal(side, icon.Settings.DockLocation);
                    bool vertical = side == StiDockLocation.Left || side == StiDockLocation.Right;
                    // IconPosition is the coordinate along the edge: Y = 200 on the left and right
                    // edges, X = 300 on the top and bottom.
                    Assert.Equal(vertical ? 200 : 300, icon.Settings.IconPosition);
                    Rectangle expanded = icon.Bounds;
                    // Leaving contracts the icon toward the edge, and entering must restore
                    // exactly the expanded bounds.
                    icon.Mouse("leave");
                    Rectangle contracted = icon.Bounds;
                    icon.Mouse("enter");
                    Assert.Equal(expanded, icon.Bounds);

                    // The expanded icon touches the edge of the working area, and the contracted
                    // one shows only a 15-pixel strip; for the left side, contracted.Right =
                    // area.Left + 15.
                    switch (side)
                    {
                        case StiDockLocation.Left:
                            Assert.Equal(area.Left, expanded.Left);
                            Assert.Equal(area.Left + 15, contracted.Right);
                            break;
                        case StiDockLocation.Right:
                            Assert.Equal(area.Right, expanded.Right);
                            Assert.Equal(area.Right - 15, contracted.Left);
                            break;
                        case StiDockLocation.Top:
                            Assert.Equal(area.Top, expanded.Top);
                            Assert.Equal(area.Top + 15, contracted.Bottom);
                            break;
                        case StiDockLocation.Bottom:
                            Assert.Equal(area.Bottom, expanded.Bottom);
                            Assert.Equal(area.Bottom - 15, contracted.Top);
                            break;
                    }
                }

                // With the ink pad turned off, entering leaves the icon contracted.
                icon.Settings.EnableInkPad = false;
                icon.Mouse("leave");
                Rectangle stillContracted = icon.Bounds;
                icon.Mouse("enter");
                Assert.Equal(stillContracted, icon.Bounds);
            }
        }

        [Fact]
        public void MovingToAnEdgeDocksAndBackInTheMiddleFloats()
        {
            using (var host = new IconHost())
            {
                var icon = host.Icon;
                host.Show();
                Rectangle area = Screen.GetWorkingArea(icon);
                var moves = 0;
                // OnWMMoved is counted over the whole test, and only one event is expected by the
                // end.
                icon.OnWMMoved += (s, e) => moves++;

                // Dragged with the pointer from its place to the left edge of the working area.
                using (Process release = WindowManager.PressAndThen(new Point(icon.Left, area.Bottom - 10), "mousemove " + area.Left + " " + (area.Bottom - 10) + " sleep 0.3 mouseup 1"))
                {
                    // The pointer script presses at the icon's left near the bottom of the working
                    // area, moves to the working area's left edge and releases after 0.3 s.
                    // Meanwhile, the simulated press and one-pixel move at (21,21)→(22,21) start
                    // dragging the icon.
                    icon.Mouse("down", new MouseEventArgs(MouseButtons.Left, 1, 21, 21, 0));
                    icon.Mouse("move", new MouseEventArgs(MouseButtons.Left, 0, 22, 21, 0));
                    release.WaitForExit();
                }
                // Pumping lets the drag end and the docking run before the asserts.
                IconHost.Pump(200);
                Assert.Equal(StiDockLocation.Left, icon.CurrentDockLocation);
                Assert.Equal(StiDockLocation.Left, icon.Settings.DockLocation);

                // Placing the icon in the middle of the screen undocks it and restores the
                // floating size from the settings.
                icon.Location = new Point(300, 250);
                Assert.Equal(StiDockLocation.Floating, icon.CurrentDockLocation);
                Assert.Equal(icon.Settings.IconSize, icon.Size);

                // WM_SIZING applies the proposed rectangle's size and WM_MOVING its location;
                // after the move, the settings record the new FloatingLocation.
                icon.SendRect(WM_SIZING, new Rectangle(300, 250, 60, 50));
                Assert.Equal(new Size(60, 50), icon.Size);
                icon.SendRect(WM_MOVING, new Rectangle(320, 260, 60, 50));
                Assert.Equal(new Point(320, 260), icon.Location);
                // Across the drag, the Location set and both messages, OnWMMoved fires once in
                // total.
                Assert.Equal(1, moves);
                Assert.Equal(new Point(320, 260), icon.Settings.FloatingLocation);
            }
        }

        [Fact]
        public void PenTapTriggersByTriggerMode()
        {
            using (var host = new IconHost(s => s.TriggerMode = TriggerMode.Hover))
            {
                var icon = host.Icon;
                host.Show();
                // Moving the real pointer to the screen origin keeps it off the icon, so only the
                // simulated enter counts as hovering.
                Cursor.Position = Point.Empty;
                var bounds = new List<Rectangle>();
                icon.Triggered += (s, e) => bounds.Add(e.IconBounds);

                // In Hover mode a tap triggers nothing.
                Tap(icon);
                Assert.Empty(bounds);

                icon.Settings.TriggerMode = TriggerMode.HoverAndTap;
                Tap(icon);
                // In HoverAndTap mode a tap needs a completed hover first.
                Assert.Empty(bounds);
                icon.Mouse("enter");
                // 600 ms of pumping lets any hover timer run before the tap.
                IconHost.Pump(600);
                Tap(icon);
                Assert.Single(bounds);

                icon.Settings.TriggerMode = TriggerMode.Tap;
                Tap(icon);
                Assert.Equal(2, bounds.Count);
                // The second trigger reports the icon's desktop bounds.
                Assert.Equal(icon.DesktopBounds, bounds[1]);

                // With input disabled, taps are ignored.
                icon.EnableInput = false;
                Tap(icon);
                Assert.Equal(2, bounds.Count);
            }
        }

        [Fact]
        public void PenTapOnTheStylusThreadTriggersOnTheUiThread()
        {
            using (var host = new IconHost(s => s.TriggerMode = TriggerMode.Tap))
            {
                var icon = host.Icon;
                host.Show();
                // Docked right, the icon can contract; after the trigger its left edge is expected
                // 15 pixels inside the working area's right edge.
                icon.CurrentDockLocation = StiDockLocation.Right;
                int uiThread = Thread.CurrentThread.ManagedThreadId, triggeredOn = 0;
                icon.Triggered += (s, e) => triggeredOn = Thread.CurrentThread.ManagedThreadId;
                bool checking = Control.CheckForIllegalCrossThreadCalls;
                // With this check on, any direct control access from the worker thread throws, so
                // the tap must be passed over to the UI thread.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    // The tap runs on a pool thread, as a stylus callback would. This thread keeps
                    // pumping messages so that a call marshalled to it can run instead of waiting
                    // on a UI thread that is blocked.
                    Task tap = Task.Run(() => Tap(icon));
                    while (!tap.IsCompleted) IconHost.Pump(10);
                    tap.Wait();
                }
                finally
                {
                    // The check is a process-wide static, so its earlier value is restored.
                    Control.CheckForIllegalCrossThreadCalls = checking;
                }

                Assert.Equal(uiThread, triggeredOn);
                Assert.Equal(Screen.GetWorkingArea(icon).Right - 15, icon.Left);
            }
        }

        [Fact]
        public void StylusOnlyMouseClickAsksForCommand43AndShiftClickTriggers()
        {
            using (var host = new IconHost())
            {
                var icon = host.Icon;
                host.Show();
                int triggered = 0;
                var commands = new List<int>();
                icon.Triggered += (s, e) => triggered++;
                icon.OnRunMenuCommand += (s, e) => commands.Add(e.CmdId);

                // With the host's default settings, a mouse click does not trigger; it asks the
                // host to run command 43 instead.
                icon.Mouse("click", LeftClick);

                Assert.Equal(0, triggered);
                Assert.Equal(new[] { 43 }, commands);

                using (var windowManager = new WindowManager())
                {
                    // The icon's window must be active for the Shift key-down to reach it.
                    Assert.True(windowManager.Activate(icon));
                    windowManager.Key("keydown", "shift");
                    try
                    {
                        icon.Mouse("click", LeftClick);
                    }
                    finally
                    {
                        // Shift is released in finally so it cannot stay held for later tests.
                        windowManager.Key("keyup", "shift");
                    }
                }
                Assert.Equal(1, triggered);
                // A Shift-click triggers directly and sends no further command.
                Assert.Equal(new[] { 43 }, commands);
            }
        }

        [Fact]
        public void MouseClickAndHoverTriggerWithoutStylusOnly()
        {
            using (var host = new IconHost(s => { s.StylusOnly = false; s.TriggerMode = TriggerMode.Hover; }))
            {
                var icon = host.Icon;
                host.Show();
                Cursor.Position = Point.Empty;
                int triggered = 0;
                icon.Triggered += (s, e) => triggered++;

                // Without StylusOnly, a plain click triggers.
                icon.Mouse("click", LeftClick);
                Assert.Equal(1, triggered);

                // Entering alone does not trigger. After 600 ms, a mouse move over the icon does.
                icon.Mouse("enter");
                Assert.Equal(1, triggered);
                IconHost.Pump(600);
                // OnMouseMove is protected, so it is invoked through reflection.
                typeof(Control).GetMethod("OnMouseMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0) });
                Assert.Equal(2, triggered);

                icon.EnableInput = false;
                icon.Mouse("click", LeftClick);
                Assert.Equal(2, triggered);
            }
        }

        static ToolStripItem Item(StylusTriggeredIcon icon, string name)
        {
            Func<ToolStripItemCollection, IEnumerable<ToolStripItem>> all = null;
            // Walks the menu tree depth-first, each item followed by its drop-down children; the
            // lambda is declared first so it can call itself.
            all = items => items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? all(((ToolStripDropDownItem)i).DropDownItems) : new ToolStripItem[0]));
            // Single throws if no item, or more than one, has the name.
            return all(icon.ContextMenuStrip.Items).Single(i => i.Name == name);
        }

        [Fact]
        public void MenuShowsItemsByFlagsAndSendsTheirTags()
        {
            using (var host = new IconHost())
            {
                var icon = host.Icon;
                host.Show();
                // With no OnGetMenuFlags handler attached, the menu is expected not to open.
                icon.ContextMenuStrip.Show(icon, new Point(5, 5));
                Assert.False(icon.ContextMenuStrip.Visible);

                int flags = 0x800 | 0x40000000 | 0x2000000 | 0x1000000;
                // The handler reads flags each time the menu is shown, so reassigning flags later
                // changes the next opening.
                icon.OnGetMenuFlags += (s, e) => e.MenuFlags = flags;
                var commands = new List<int>();
                icon.OnRunMenuCommand += (s, e) => commands.Add(e.CmdId);

                icon.ContextMenuStrip.Show(icon, new Point(5, 5));
                Assert.True(icon.ContextMenuStrip.Visible);
                Assert.True(Item(icon, "findActiveWordsToolStripMenuItem").Available);
                Assert.False(Item(icon, "findActiveWordsToolStripMenuItem").Enabled);
                Assert.False(Item(icon, "addnewActiveWordsToolStripMenuItem").Available);
                Assert.True(Item(icon, "hideAWMonitorToolStripMenuItem").Available);
                Assert.False(Item(icon, "showAWMonitorToolStripMenuItem").Available);
                Assert.True(Item(icon, "dockOnTopToolStripMenuItem").Available);
                Assert.True(Item(icon, "backupToolStripMenuItem").Available);
                Assert.False(Item(icon, "insertApplicationToolStripMenuItem").Available);

                // A click on a top-level item reaches the menu as ItemClicked (Mono's PerformClick
                // raises only the item's Click).
                typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(icon.ContextMenuStrip, new object[] { new ToolStripItemClickedEventArgs(Item(icon, "optionsToolStripMenuItem")) });
                // The options item sends 46 through ItemClicked, and the backup item sends 48
                // through its own Click, in that order.
                Item(icon, "backupToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { 46, 48 }, commands);

                // The popup-close message closes the open menu.
                icon.Send(WM_APP_POPUP_MENU_CLOSE, IntPtr.Zero, IntPtr.Zero);
                Assert.False(icon.ContextMenuStrip.Visible);

                flags = 0x2000000 | 0x80000 | 0x20000000;
                icon.ContextMenuStrip.Show(icon, new Point(5, 5));
                Assert.True(Item(icon, "findActiveWordsToolStripMenuItem").Enabled);
                Assert.False(Item(icon, "findActiveWordsToolStripMenuItem").Available);
                Assert.True(Item(icon, "addnewActiveWordsToolStripMenuItem").Available);
                Assert.True(Item(icon, "showAWMonitorToolStripMenuItem").Available);
                Assert.False(Item(icon, "dockOnTopToolStripMenuItem").Available);
                Assert.True(Item(icon, "insertApplicationToolStripMenuItem").Available);
                Assert.False(Item(icon, "backupToolStripMenuItem").Available);
                // The menu is closed so it does not stay open past the test.
                icon.ContextMenuStrip.Close();
            }
        }

        static TextMonitor Monitor()
        {
            // Application.OpenForms is process-wide. SingleOrDefault gives null when no monitor is
            // open and throws when there are two.
            return Application.OpenForms.OfType<TextMonitor>().SingleOrDefault();
        }

        static string MonitorText(TextMonitor monitor)
        {
            // The shown text lives in a private field, which is read through reflection.
            return (string)typeof(TextMonitor).GetField("m_CurrentText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(monitor);
        }

        [Fact]
        public void CopyDataShowsTextBesideTheIcon()
        {
            using (var host = new IconHost())
            {
                var icon = host.Icon;
                host.Show();

                // A B: payload shows its text beside the icon and returns 1; the monitor's left
                // edge sits 2 pixels right of the icon.
                Assert.Equal(new IntPtr(1), icon.SendCopyData("B:hello"));
                TextMonitor monitor = Monitor();
                Assert.Equal("hello", MonitorText(monitor));
                Assert.Equal(icon.DesktopBounds.Right + 2, monitor.Left);

                // An empty B: payload closes the monitor.
                icon.SendCopyData("B:");
                Assert.Null(Monitor());

                icon.CurrentDockLocation = StiDockLocation.Right;
                icon.SendCopyData("B:right");
                // Docked right, the monitor is placed on the icon's left side instead.
                Assert.True(Monitor().Right < icon.Left);
                // Closing the monitor here keeps it out of later tests' Monitor() lookups.
                icon.SendCopyData("B:");
            }
        }

        [Fact]
        public void CopyDataObeysTheMonitorSettings()
        {
            using (var host = new IconHost(s => s.MonitorTextEntry = MonitorTextEntry.Never))
            {
                var icon = host.Icon;
                host.Show();

                // With MonitorTextEntry set to Never, B: text shows nothing, but an F: description
                // still shows.
                icon.SendCopyData("B:typed");
                Assert.Null(Monitor());

                icon.SendCopyData("F:description");
                Assert.Equal("description", MonitorText(Monitor()));
                icon.SendCopyData("X:");
            }

            // The ini is written in a sibling folder of the user folder and turns descriptions
            // off, so F: shows nothing.
            using (var host = new IconHost(prepareUserFolder: user =>
            {
                string ini = Path.Combine(Path.GetDirectoryName(user), "ActiveWords 2.0", "AWSettings.ini");
                Directory.CreateDirectory(Path.GetDirectoryName(ini));
                File.WriteAllText(ini, "[Config]\nShowItemDescription=0\n");
            }))
            {
                host.Show();
                host.Icon.SendCopyData("F:description");
                Assert.Null(Monitor());
            }
        }

        [Fact]
        public void ActionPadMessagesReachTheHost()
        {
            // ShowIcon 0 leaves the icon hidden once the host is shown.
            using (var host = new IconHost(s => s.ShowIcon = 0))
            {
                var icon = host.Icon;
                host.Show();
                Assert.False(icon.Visible);
                // Before any handler is attached, the open query answers zero.
                Assert.Equal(IntPtr.Zero, icon.Send(WM_APP_IS_ACTIONPAD_OPEN, IntPtr.Zero, IntPtr.Zero));
                var events = new List<string>();
                bool open = false;
                icon.OnShowActionPad += (s, e) => { events.Add("show"); open = true; };
                icon.OnHideActionPad += (s, e) => { events.Add("hide"); open = false; };
                icon.OnIsActionPadOpen += (s, e) => e.Visible = open;

                // The show message makes the icon visible and raises OnShowActionPad. The open
                // query then answers 1 from the Visible value the handler sets.
                icon.Send(WM_APP_ACTIONPAD_SHOW, IntPtr.Zero, IntPtr.Zero);
                Assert.True(icon.Visible);
                Assert.Equal(new IntPtr(1), icon.Send(WM_APP_IS_ACTIONPAD_OPEN, IntPtr.Zero, IntPtr.Zero));

                icon.Send(WM_APP_ACTIONPAD_HIDE, IntPtr.Zero, IntPtr.Zero);
                // The hide message and ActionPadHiding both run before the checks; each event is
                // expected exactly once, show before hide.
                icon.ActionPadHiding();
                Assert.False(icon.Visible);
                Assert.Equal(IntPtr.Zero, icon.Send(WM_APP_IS_ACTIONPAD_OPEN, IntPtr.Zero, IntPtr.Zero));
                Assert.Equal(new[] { "show", "hide" }, events);
            }
        }

        [Fact]
        public void SettingChangeReloadsSettingsAndIniAndResumeShowsTheIcon()
        {
            using (var host = new IconHost(prepareUserFolder: user => File.WriteAllText(Path.Combine(user, "AWMonitor.ini"), "Char1=space\nChar2=,\n")))
            {
                var icon = host.Icon;
                host.Show();
                Assert.Equal(StiDockLocation.Floating, icon.CurrentDockLocation);
                // The settings file and the monitor ini are edited on disk, and the static is
                // reset to false. Each assert after the message can therefore pass only if the
                // message made the icon reread them.
                File.WriteAllText(host.SettingsFile, File.ReadAllText(host.SettingsFile).Replace("<DockLocation>Floating<", "<DockLocation>Top<"));
                File.WriteAllText(Path.Combine(StylusTriggeredIcon.GetUserPath(), "AWMonitor.ini"), "Char1=space\nChar2=.\nIgnoreSubstitutions=1\n");
                StylusTriggeredIcon.IgnoreTextSubstitutions = false;

                icon.Send(WM_APP_SETTINGCHANGE, IntPtr.Zero, IntPtr.Zero);

                Assert.Equal(StiDockLocation.Top, icon.CurrentDockLocation);
                Assert.Equal(StiDockLocation.Top, icon.Settings.DockLocation);
                Assert.True(StylusTriggeredIcon.IgnoreTextSubstitutions);
                // Char1=space and Char2=. give the delimiters ' ' and '.'.
                Assert.Equal(new[] { ' ', '.' }, StylusTriggeredIcon.DelimiterChars);

                icon.Hide();
                // 0x0012 as wParam is PBT_APMRESUMEAUTOMATIC. On resume, the hidden icon shows
                // again, docked at the top and contracted, so its bottom is 15 pixels below the
                // working area's top.
                icon.Send(WM_POWERBROADCAST, new IntPtr(0x0012), IntPtr.Zero);
                Assert.True(icon.Visible);
                Assert.Equal(Screen.GetWorkingArea(icon).Top + 15, icon.Bottom);
            }
        }

        [Fact]
        public void MonitorIniSetsDelimitersAndOptions()
        {
            using (var host = new IconHost(prepareUserFolder: user => File.WriteAllLines(Path.Combine(user, "AWMonitor.ini"), new[]
            {
                "Char1=space", "Char2=tab", "Char3=enter", "Char4=;x",
                "AutomaticCompletion=0", "Fx key to act=3", "Use Space For Words=1", "IgnoreSubstitutions=0",
            })))
            {
                // The host is never shown, so these statics must be read while the host is built.
                // 'space', 'tab' and 'enter' name ' ', '\t' and '\n', and ';x' gives ';', its
                // first character.
                Assert.Equal(new[] { ' ', '\t', '\n', ';' }, StylusTriggeredIcon.DelimiterChars);
                Assert.False(StylusTriggeredIcon.ActionPadAutoComplete);
                // 'Fx key to act=3' selects F3.
                Assert.Equal(Keys.F3, StylusTriggeredIcon.ActiveWordsTriggerKey);
                Assert.True(StylusTriggeredIcon.UseSpaceForWords);
                Assert.False(StylusTriggeredIcon.IgnoreTextSubstitutions);
            }
        }

        [Fact]
        public void SettingsRaiseAndSaveOnlyRealChanges()
        {
            string dir = Path.Combine(Path.GetTempPath(), "icon-settings-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(dir, "Settings.xml");
            try
            {
                // The file does not exist yet, and nothing creates it until a real change is
                // saved.
                SettingsManager.LoadXml(file);
                var icon = (StylusTriggeredIconSettings)SettingsManager.GetSettings(typeof(StylusTriggeredIconSettings), Guid.NewGuid());
                var keys = (InkableKeysSharedSettings)SettingsManager.GetSettings(typeof(InkableKeysSharedSettings), Guid.NewGuid());
                int changes = 0;
                icon.SettingsChanged += (s, e) => changes++;
                keys.SettingsChanged += (s, e) => changes++;

                // Assigning a property its current value raises nothing and saves nothing.
                icon.FontSize = icon.FontSize;
                icon.StylusOnly = icon.StylusOnly;
                Assert.Equal(0, changes);
                Assert.False(File.Exists(file));

                icon.FontSize = 80;
                // 80 is above the allowed range, so 64 is stored.
                Assert.Equal(64, icon.FontSize);
                keys.RecoMode = RecoModes.Timed;
                keys.RecoTimeout = 500;
                // FontSize, RecoMode and RecoTimeout each changed once, giving 3 events, and the
                // file now holds the clamped and new values.
                Assert.Equal(3, changes);
                string saved = File.ReadAllText(file);
                Assert.Contains("<FontSize>64</FontSize>", saved);
                Assert.Contains("<RecoTimeout>500</RecoTimeout>", saved);
            }
            finally
            {
                // The folder may never have been created, so it is deleted only if it exists.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}

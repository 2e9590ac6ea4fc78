using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace AlsaLia.Tests
{
    /// <summary>
    /// A window manager for the test's display while it lives: under X only a window manager makes
    /// a form active, and only the active form gets keys.
    /// </summary>
    public sealed class WindowManager : IDisposable
    {
        readonly Process openbox = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false });

        public bool Activate(Form form)
        {
            for (int i = 0; i < 100 && Form.ActiveForm != form; i++)
            {
                Thread.Sleep(50);
                form.Activate();
                Application.DoEvents();
            }
            return Form.ActiveForm == form;
        }

        /// <summary>Presses or releases a key on the display, as xdotool names it.</summary>
        public void Key(string action, string key)
        {
            Process.Start("xdotool", action + " " + key).WaitForExit();
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Holds the left button down at a point of the display, then runs the xdotool commands
        /// (moves, then "mouseup 1") in the background while the test's own thread drags.
        /// </summary>
        public static Process PressAndThen(Point at, string commands)
        {
            Process.Start("xdotool", "mousemove " + at.X + " " + at.Y + " mousedown 1").WaitForExit();
            return Process.Start("sh", "-c \"sleep 0.3; xdotool " + commands + "\"");
        }

        public void Dispose()
        {
            openbox.Kill();
            openbox.WaitForExit();
        }
    }
}

using System;
using System.Diagnostics;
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

        public void Dispose()
        {
            openbox.Kill();
            openbox.WaitForExit();
        }
    }
}

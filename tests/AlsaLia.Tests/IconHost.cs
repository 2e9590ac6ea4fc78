using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Controls;

namespace AlsaLia.Tests
{
    /// <summary>
    /// The launcher icon as the host application drives it: messages go straight to its WndProc.
    /// </summary>
    public class TestIcon : StylusTriggeredIcon
    {
        public IntPtr Send(int msg, IntPtr wParam, IntPtr lParam)
        {
            Message m = Message.Create(Handle, msg, wParam, lParam);
            WndProc(ref m);
            return m.Result;
        }

        public void Mouse(string what, MouseEventArgs e = null)
        {
            if (what == "enter") OnMouseEnter(EventArgs.Empty);
            else if (what == "leave") OnMouseLeave(EventArgs.Empty);
            else if (what == "click") OnMouseClick(e);
            else if (what == "moved") OnLocationChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// A user folder in a temporary place, the settings store loaded from a file there, and an
    /// icon with plain images.
    /// </summary>
    public sealed class IconHost : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "icon-" + Guid.NewGuid().ToString("N"));
        public readonly string SettingsFile;
        public TestIcon Icon;
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public IconHost(Action<string> prepareUserFolder = null)
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            Directory.CreateDirectory(StylusTriggeredIcon.GetUserPath());
            if (prepareUserFolder != null) prepareUserFolder(StylusTriggeredIcon.GetUserPath());
            SettingsFile = Path.Combine(Dir, "Settings.xml");
            SettingsManager.LoadXml(SettingsFile);
            SettingsManager.ReloadXml();
            Icon = new TestIcon
            {
                FloatingImage = Image(42, 42),
                TaskbarImage = Image(42, 42),
                LeftDockedImage = Image(42, 42),
                RightDockedImage = Image(42, 42),
                TopDockedImage = Image(42, 42),
                BottomDockedImage = Image(42, 42),
            };
        }

        static Bitmap Image(int width, int height)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.SteelBlue);
            return bitmap;
        }

        public void Dispose()
        {
            Icon.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(Dir, true);
        }
    }
}

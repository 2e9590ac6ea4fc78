/*
 * Test helpers that drive the launcher icon without a real host. TestIcon feeds window messages
 * and mouse events straight to the icon's protected handlers. IconHost builds an isolated setup:
 * it points XDG_CONFIG_HOME at a fresh temporary folder, writes a settings file holding serialized
 * icon settings under a fixed guid, and loads it into SettingsManager. Only then does it create
 * the icon. Dispose restores the variable and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using AlsaLia.Common;
using AlsaLia.Controls;

namespace AlsaLia.Tests
{
    /// <summary>
    /// The launcher icon as the host application drives it: messages go straight to its WndProc.
    /// </summary>
    public class TestIcon : StylusTriggeredIcon
    {
        /// <summary>
        /// Builds a Message for this control's handle and runs WndProc on it directly, skipping the
        /// message queue, then returns whatever result WndProc set.
        /// </summary>
        public IntPtr Send(int msg, IntPtr wParam, IntPtr lParam)
        {
            Message m = Message.Create(Handle, msg, wParam, lParam);
            WndProc(ref m);
            return m.Result;
        }

        /// <summary>
        /// Sends WM_COPYDATA with lpData pointing at a UTF-16 copy of text; cbData counts the
        /// terminating null, so "ab" gives (2+1)*2 = 6 bytes. Both unmanaged blocks are freed in
        /// finally, so the handler must copy anything it keeps before Send returns.
        /// </summary>
        public IntPtr SendCopyData(string text)
        {
            var cds = new CopyDataStruct { lpData = Marshal.StringToHGlobalUni(text), cbData = (text.Length + 1) * 2 };
            IntPtr block = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            try
            {
                Marshal.StructureToPtr(cds, block, false);
                return Send(0x004A, IntPtr.Zero, block);
            }
            finally
            {
                Marshal.FreeHGlobal(block);
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        /// <summary>
        /// Marshals r as a RECT into unmanaged memory and passes its address as lParam; the block
        /// is freed as soon as WndProc returns.
        /// </summary>
        public IntPtr SendRect(int msg, Rectangle r)
        {
            IntPtr block = Marshal.AllocHGlobal(16);
            try
            {
                Marshal.StructureToPtr(new AlsaLia.WindowsInterop.RECT { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom }, block, false);
                return Send(msg, IntPtr.Zero, block);
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }

        /// <summary>
        /// Maps a verb to the matching protected handler. "click", "down" and "move" pass e
        /// through, which defaults to null, and an unknown verb does nothing.
        /// </summary>
        public void Mouse(string what, MouseEventArgs e = null)
        {
            if (what == "enter") OnMouseEnter(EventArgs.Empty);
            else if (what == "leave") OnMouseLeave(EventArgs.Empty);
            else if (what == "click") OnMouseClick(e);
            else if (what == "moved") OnLocationChanged(EventArgs.Empty);
            else if (what == "down") OnMouseDown(e);
            else if (what == "move") OnMouseMove(e);
        }
    }

    /// <summary>
    /// A user folder in a temporary place, the settings store loaded from a file there, and an
    /// icon with plain images.
    /// </summary>
    public sealed class IconHost : IDisposable
    {
        /// <summary>
        /// Each host gets its own folder, so hosts never share a settings file.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "icon-" + Guid.NewGuid().ToString("N"));
        public readonly string SettingsFile;
        public TestIcon Icon;
        /// <summary>
        /// Captured at construction so that Dispose can put back whatever value was set before.
        /// </summary>
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        /// <summary>
        /// The settings file wraps the serialized icon settings in a Setting element carrying this
        /// guid.
        /// </summary>
        public const string IconSettingsGuid = "c3ce6de6-34f9-4469-862b-c04bdd2cdced";

        /// <summary>
        /// The store starts from a file holding default icon settings, changed by configure.
        /// </summary>
        public IconHost(Action<StylusTriggeredIconSettings> configure = null, Action<string> prepareUserFolder = null)
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            // XDG_CONFIG_HOME is changed before GetUserPath is called; if that path follows the
            // variable, it lands inside Dir and is deleted along with it.
            Directory.CreateDirectory(StylusTriggeredIcon.GetUserPath());
            if (prepareUserFolder != null) prepareUserFolder(StylusTriggeredIcon.GetUserPath());
            SettingsFile = Path.Combine(Dir, "Settings.xml");
            // LoadXml runs here before the file is written and again after it, followed by
            // ReloadXml; the icon is built only after all three.
            SettingsManager.LoadXml(SettingsFile);
            var settings = new StylusTriggeredIconSettings();
            if (configure != null) configure(settings);
            var xml = new StringBuilder();
            // The serializer output is embedded inside a Setting element, where an XML declaration
            // cannot appear, so it is omitted.
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(StylusTriggeredIconSettings)).Serialize(writer, settings);
            }
            File.WriteAllText(SettingsFile, "<SettingsList><Setting guid=\"" + IconSettingsGuid + "\">" + xml + "</Setting></SettingsList>");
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

        /// <summary>
        /// An opaque 32-bit ARGB bitmap filled with one color, used for every docking state.
        /// </summary>
        static Bitmap Image(int width, int height)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.SteelBlue);
            return bitmap;
        }

        /// <summary>
        /// Processes pending window messages every 10 ms until the time has passed; the do loop
        /// pumps at least once, even for 0.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        public void Show()
        {
            Icon.Show();
            Pump(150);
        }

        /// <summary>
        /// The icon is disposed before the folder it may read from is deleted, and the variable is
        /// restored so later code no longer points at the removed folder.
        /// </summary>
        public void Dispose()
        {
            Icon.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(Dir, true);
        }
    }
}

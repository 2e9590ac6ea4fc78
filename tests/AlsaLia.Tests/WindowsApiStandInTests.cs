using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Controls;
using Microsoft.Win32;
using Xunit;

namespace AlsaLia.Tests
{
    public class WindowsApiStandInTests
    {
        [Fact]
        public void CopyDataDisposeZeroesThePointer()
        {
            var cds = new CopyDataStruct { lpData = Marshal.AllocHGlobal(64), cbData = 64 };

            cds.Dispose();
            Assert.Equal(IntPtr.Zero, cds.lpData);
        }

        [Fact]
        public void ShowItemDescriptionReadsTheIniThroughTheWindowsApi()
        {
            const string key = @"HKEY_CURRENT_USER\Software\ActiveWord Systems, Inc.";
            string dir = Path.Combine(Path.GetTempPath(), "awsettings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // UserDataPath in the current user's hive points the settings at the fresh directory,
            // where they look for AWSettings.ini.
            Registry.SetValue(key, "UserDataPath", dir);
            try
            {
                // With no ini present, ShowItemDescription comes out true.
                Assert.True(new StylusTriggeredIconSettings().ShowItemDescription);

                File.WriteAllText(Path.Combine(dir, "AWSettings.ini"), "[Config]\nShowItemDescription=0\n");
                // A new instance is created so the file is read again. A value of 0 under [Config]
                // gives false.
                Assert.False(new StylusTriggeredIconSettings().ShowItemDescription);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\ActiveWord Systems, Inc.", false);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DroppedFilesRunTheAddWizardOncePerFile()
        {
            using (var host = new IconHost())
            {
                string drops = Path.Combine(host.Dir, "drops");
                Directory.CreateDirectory(Path.Combine(drops, "folder"));
                File.WriteAllText(Path.Combine(drops, "tool.exe"), "");
                File.WriteAllText(Path.Combine(drops, "notes.txt"), "");
                string[] files = { Path.Combine(drops, "folder"), Path.Combine(drops, "tool.exe"), Path.Combine(drops, "notes.txt") };
                string log = Path.Combine(StylusTriggeredIcon.GetUserPath(), "AddWizard.log");

                // With input disabled, the drop is ignored and no wizard log appears.
                host.Icon.EnableInput = false;
                host.Icon.Send(0x0233, DropFiles(files), IntPtr.Zero);
                Assert.False(File.Exists(log));

                host.Icon.EnableInput = true;
                int linesWhenPumped = -1;
                // BeginInvoke only runs the count when the icon pumps messages. So a value still
                // at -1 would mean no pumping during Send, and a value of 3 would mean the count
                // ran only after all wizards finished.
                host.Icon.BeginInvoke((MethodInvoker)(() => linesWhenPumped = File.Exists(log) ? File.ReadAllLines(log).Length : 0));
                host.Icon.Send(0x0233, DropFiles(files), IntPtr.Zero);

                // The icon handled its messages while the wizards ran.
                Assert.InRange(linesWhenPumped, 0, 2);

                // Each line holds a number, the file name and the quoted full path, in drop order.
                // The expected number is 4 for the folder, 6 for the .exe and 2 for the text file.
                Assert.Equal(new[]
                {
                    "4\tfolder\t\"" + files[0] + "\"",
                    "6\ttool.exe\t\"" + files[1] + "\"",
                    "2\tnotes.txt\t\"" + files[2] + "\"",
                }, File.ReadAllLines(log));
            }
        }

        // A Windows DROPFILES block: offset to the names, point, non-client flag, wide flag, then
        // the names as a double-NUL-terminated UTF-16 list.
        static IntPtr DropFiles(string[] files)
        {
            // Each name gets a NUL, plus one more NUL to end the list; for example, {"a","b"}
            // becomes "a\0b\0\0".
            byte[] names = Encoding.Unicode.GetBytes(string.Join("\0", files) + "\0\0");
            // The header is five 4-byte integers, which is 20 bytes, followed by the names.
            IntPtr block = Marshal.AllocHGlobal(20 + names.Length);
            Marshal.WriteInt32(block, 0, 20);
            Marshal.WriteInt32(block, 4, 0);
            Marshal.WriteInt32(block, 8, 0);
            Marshal.WriteInt32(block, 12, 0);
            Marshal.WriteInt32(block, 16, 1);
            // The names start right after the header, matching the offset of 20 written first.
            Marshal.Copy(names, 0, block + 20, names.Length);
            return block;
        }
    }
}

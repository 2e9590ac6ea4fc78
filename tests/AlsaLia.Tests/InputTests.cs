/*
 * Tests the input side: Options building its settings and shortcut list from keys under the
 * current user's registry, KeyboardShortcut describing itself, and KeyboardShortcut.Execute typing
 * text and starting a command. The registry test writes its own tree and deletes it in finally.
 * The typing test needs a WindowManager to activate a real form, and the command test relies on sh
 * and chmod being present.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlsaLia.Input;
using Microsoft.Win32;
using Xunit;

namespace AlsaLia.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Every key the tests write lives below Software\AlsaLia, and the finally block deletes
        /// that whole tree.
        /// </summary>
        const string KeyInk = @"Software\AlsaLia\Input\KeyInk";

        [Fact]
        public void OptionsReadSettingsAndShortcutTree()
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyInk))
                {
                    // RecoTimeout is stored as a DWORD, while RecoMode and FontSize are strings;
                    // the asserts expect Options to turn "cursor" into RecoModes.Cursor and "10"
                    // into 10f.
                    key.SetValue("RecoTimeout", 500, RegistryValueKind.DWord);
                    key.SetValue("RecoMode", "cursor");
                    key.SetValue("FontSize", "10");
                    // A DWORD of 2 is expected to read as false, so this setting is not true for
                    // just any nonzero value.
                    key.SetValue("TabOnTapCustom", 2, RegistryValueKind.DWord);
                    // The path is Shortcuts, then the application, then the modifier. A value
                    // under the modifier key is a shortcut whose name is the key and whose data is
                    // the keys to send; a subkey is a shortcut with its own ShortcutType and
                    // fields.
                    using (var control = key.CreateSubKey(@"Shortcuts\notepad\control"))
                    {
                        control.SetValue("s", "^s");
                        using (var typed = control.CreateSubKey("greeting"))
                        {
                            typed.SetValue("ShortcutType", "InsertText");
                            typed.SetValue("Text", "hello");
                        }
                    }
                }

                var options = new Options();

                Assert.Equal(500, options.RecoTimeout);
                Assert.Equal(RecoModes.Cursor, options.RecoMode);
                Assert.Equal(10f, options.Font.Size);
                Assert.False(options.TabOnTapCustom);
                // The value-style shortcut is expected first and the subkey-style one second, so
                // these indices depend on that order.
                Assert.Equal(2, options.KeyboardShortcuts.Count);
                var legacy = (KeyboardShortcut)options.KeyboardShortcuts[0];
                var typedShortcut = (KeyboardShortcut)options.KeyboardShortcuts[1];
                Assert.Equal("Control: s -> Send Keys: ^s", legacy.ToString());
                Assert.Equal("notepad", typedShortcut.Application);
                Assert.Equal("greeting", typedShortcut.InKey);
                Assert.Equal(ShortcutType.InsertText, typedShortcut.ShortcutType);
            }
            finally
            {
                // The false argument keeps cleanup from throwing when an earlier step failed
                // before the tree existed.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\AlsaLia", false);
            }
        }

        [Fact]
        public void ShortcutDescribesEachType()
        {
            var shortcut = new KeyboardShortcut { Modifier = ModOpts.Alt, InKey = "r", ShortcutType = ShortcutType.RunCommand, Command = "run.sh" };
            Assert.Equal("Alt: r -> Run: run.sh", shortcut.ToString());

            shortcut.ShortcutType = ShortcutType.InsertText;
            // The description shows at most 40 characters of the text: 45 characters are cut to
            // 40.
            shortcut.Text = new string('x', 45);
            Assert.Equal("Alt: r -> Insert Text: " + new string('x', 40), shortcut.ToString());
        }

        // SendKeys types into the active form, so this test runs a window manager. Mono's SendKeys
        // types no '+' or '%' even escaped; escaping still keeps them from acting as Shift and Alt
        // ("a+b%c" would be "aB").
        [Fact]
        public void InsertTextKeepsSpecialCharactersFromActingAsModifiers()
        {
            using (var windowManager = new WindowManager())
            using (var form = new Form())
            {
                var box = new TextBox();
                form.Controls.Add(box);
                form.Show();
                // SendKeys reaches only the focused control of the active window, so activation
                // must succeed before the box is focused.
                Assert.True(windowManager.Activate(form));
                box.Focus();

                new KeyboardShortcut { ShortcutType = ShortcutType.InsertText, Text = "a+b%c" }.Execute();

                Assert.Equal("abc", box.Text);
            }
        }

        [Fact]
        public void RunCommandStartsTheCommand()
        {
            string dir = Path.Combine(Path.GetTempPath(), "runcommand-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "run.sh");
            string output = Path.Combine(dir, "ran.txt");
            File.WriteAllText(script, "#!/bin/sh\necho ran > '" + output + "'\n");
            // The script must be executable for Execute to start it directly by its path.
            Process.Start("chmod", "+x '" + script + "'").WaitForExit();
            try
            {
                new KeyboardShortcut { ShortcutType = ShortcutType.RunCommand, Command = script }.Execute();

                // Execute returns before the command has finished, so the test polls for up to 100
                // × 50 ms = 5 s.
                for (int i = 0; i < 100 && !File.Exists(output); i++) Thread.Sleep(50);
                Assert.True(File.Exists(output));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

/*
 * Defines keyboard shortcuts and the input options that hold them, both loaded from the current
 * user's registry. A KeyboardShortcut pairs a modifier and an input key, scoped to an application
 * name, with one of three actions: sending keystrokes, running a command through the shell, or
 * inserting text. Options starts from built-in defaults, overwrites them from the KeyInk key when
 * that key exists, then walks the Shortcuts key tree to build the shortcut list. Values are read
 * with direct casts, so each registry value must have the type its cast expects.
 */
using System;
using System.Collections;
using System.Drawing;
using Microsoft.Win32;
using AlsaLia.Input;

namespace AlsaLia.Input
{
    public class KeyboardShortcut
    {
        public ModOpts Modifier = ModOpts.None;
        public string Application = "";
        /// <summary>
        /// InKey alone has no initializer and stays null until it is set.
        /// </summary>
        public string InKey;
        public string OutKeys = "";
        public string Command = "";
        public string Text = "";
        /// <summary>
        /// Not initialized here, so it starts at the enum's zero value. ToString and Execute add
        /// nothing for a value outside the three handled types.
        /// </summary>
        public ShortcutType ShortcutType;

        public override string ToString()
        {
            string msg = Modifier+": "+InKey+" -> ";
            if (ShortcutType == Input.ShortcutType.SendKeystrokes)
            {
                msg += "Send Keys: "+OutKeys;
            }
            else if (ShortcutType == Input.ShortcutType.RunCommand)
            {
                msg += "Run: "+Command;
            }
            else if (ShortcutType == Input.ShortcutType.InsertText)
            {
                // Only the first 40 characters are shown: a 100-character text shows 40, while a
                // 12-character text shows all 12.
                msg += "Insert Text: " + Text.Substring(0, Math.Min(40, Text.Length));
            }
            return msg;
        }

        public void Execute()
        {
            if (ShortcutType == Input.ShortcutType.SendKeystrokes)
            {
                Common.Keyboard.KeyboardUtils.SendString(OutKeys);
            }
            else if (ShortcutType == Input.ShortcutType.RunCommand)
            {
                // Uses the Shell32 COM shell object to launch Command with no extra arguments,
                // working directory or verb.
                Shell32.IShellDispatch4 shell = new Shell32.ShellClass();
                shell.ShellExecute(Command, null, null, null,true);
            }
            else if (ShortcutType == Input.ShortcutType.InsertText)
            {
                // Text is run through SendKeysEscape before sending, unlike OutKeys above, which
                // is passed as is.
                Common.Keyboard.KeyboardUtils.SendString(Common.Keyboard.KeyboardUtils.SendKeysEscape(Text));
            }
        }
    }

    public class Options
    {
        public RecoModes RecoMode;
        /// <summary>
        /// 150 applies only when the registry key is absent. When the key exists but has no
        /// RecoTimeout value, the timeout becomes 300.
        /// </summary>
        public int RecoTimeout = 150;
        public ArrayList KeyboardShortcuts = new ArrayList();

        /// <summary>
        /// This backing field is public, and writing it directly skips the image load that the
        /// property performs.
        /// </summary>
        public string _BackgroundImageFile="";
        public string BackgroundImageFile
        {
            get { return _BackgroundImageFile; }
            // Any failure to load, including an empty or nonexistent path, leaves BackgroundImage
            // null instead of throwing.
            set
            {
                _BackgroundImageFile = value;
                try
                {
                    BackgroundImage = Image.FromFile(_BackgroundImageFile);
                }
                catch
                {
                    BackgroundImage = null;
                }
            }
        }
        /// <summary>
        /// Tahoma 9 is used only when the KeyInk key is absent. When the key exists, a missing
        /// FontSize value gives size 6.
        /// </summary>
        public  Font Font = new Font("Tahoma", 9);
        public  Color BackColor = Color.LightYellow;
        public  Color ForeColor = Color.LightSteelBlue;
        public  Color HandleColor = Color.Blue;
        public Image BackgroundImage;
        public  bool DevHelpOnStartup = true;
        public  bool TabOnTapCustom = true;
        public int Opacity = 100;

        public  int DevPanelWidth = 400;
        public  int DevPanelHeight = 160;

        public Options()
        {
            RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(@"Software\AlsaLia\Input\KeyInk");
            if (RegKey != null)
            {
                RecoTimeout = (int)RegKey.GetValue("RecoTimeout", 300);
                // Names are parsed case-insensitively, so "timed" and "Timed" both match. Without
                // the key, RecoMode keeps the enum's zero value.
                RecoMode = (RecoModes) Enum.Parse(typeof(RecoModes), (string)RegKey.GetValue("RecoMode", "Timed"),true);
                // Colors are stored as ARGB ints, and the current defaults are passed back in as
                // the fallbacks.
                BackColor = Color.FromArgb((int)RegKey.GetValue("BackColor",BackColor.ToArgb()));
                ForeColor = Color.FromArgb((int)RegKey.GetValue("ForeColor", ForeColor.ToArgb()));
                HandleColor = Color.FromArgb((int)RegKey.GetValue("HandleColor", HandleColor.ToArgb()));
                BackgroundImageFile = (string)RegKey.GetValue("BackgroundImage", "");
                Font = new Font((string)RegKey.GetValue("FontFamily", "Tahoma"),
                    (float)Convert.ToDouble((string)RegKey.GetValue("FontSize", "6")),( FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), (string)RegKey.GetValue("FontStyle", "Regular"),true));
                // These flags are DWORDs where only 1 means true, so 0 and 2 both read as false.
                TabOnTapCustom = ((int)RegKey.GetValue("TabOnTapCustom",1)==1);
                DevHelpOnStartup = ((int)RegKey.GetValue("DevHelpOnStartup",1) == 1);
                Opacity = (int)RegKey.GetValue("Opacity", 100);

                DevPanelWidth = (int)RegKey.GetValue("DevPanelWidth", 400);
                DevPanelHeight = (int)RegKey.GetValue("DevPanelHeight", 160);
                RegKey.Close();
            }

            // Read Keyboard Shortcuts
            RegKey = Registry.CurrentUser.OpenSubKey(@"Software\AlsaLia\Input\KeyInk\Shortcuts");
            if (RegKey != null)
            {
                foreach (string name in RegKey.GetSubKeyNames())
                {
                    RegistryKey appKey = RegKey.OpenSubKey(name);
                    // Each application
                    if (appKey != null)
                    {
                        foreach (string modName in appKey.GetSubKeyNames())
                        {
                            // Each modifier
                            RegistryKey modKey = appKey.OpenSubKey(modName);
                            if (modKey != null)
                            {
                                // The value name becomes InKey and its data becomes OutKeys, while
                                // ShortcutType is left at its zero value.
                                foreach (string key in modKey.GetValueNames())
                                {
                                    KeyboardShortcut ks = new KeyboardShortcut();
                                    ks.Application = name;
                                    // A modifier key name that is not a ModOpts name makes
                                    // Enum.Parse throw, which ends the constructor.
                                    ks.Modifier = (ModOpts)Enum.Parse(typeof(ModOpts),modName,true);
                                    ks.InKey = key;
                                    ks.OutKeys = (string)modKey.GetValue(key,"");
                                    KeyboardShortcuts.Add(ks);
                                }
                                foreach (string subName in modKey.GetSubKeyNames())
                                {
                                    RegistryKey subKey = modKey.OpenSubKey(subName);
                                    if (subKey != null)
                                    {
                                        KeyboardShortcut ks = new KeyboardShortcut();
                                        ks.Application = name;
                                        ks.Modifier = (ModOpts)Enum.Parse(typeof(ModOpts), modName, true);
                                        // When those values are missing, InKey falls back to the
                                        // subkey name and ShortcutType falls back to
                                        // SendKeystrokes.
                                        ks.InKey = (string)subKey.GetValue("InKey", subName);
                                        ks.ShortcutType = (ShortcutType)Enum.Parse(typeof(ShortcutType), (string)subKey.GetValue("ShortcutType", "SendKeystrokes"), true);
                                        ks.Text = (string)subKey.GetValue("Text", "");
                                        ks.Command = (string)subKey.GetValue("Command", "");
                                        ks.OutKeys = (string)subKey.GetValue("OutKeys", "");
                                        KeyboardShortcuts.Add(ks);
                                        subKey.Close();
                                    }
                                }
                                modKey.Close();
                            }
                        }
                        appKey.Close();
                    }
                }
                RegKey.Close();
            }
        }
    }
}

/*
 * Holds the saved options of the stylus-triggered icon: the stylus-only flag, trigger mode,
 * docking and floating placement, opacity, and the font and colors of the text-entry monitor.
 * Every settable property stores its value and calls InvokeSettingsChanged only when the new value
 * differs, so assigning the current value is silent. ShowItemDescription is the exception: it is
 * read-only, read once from an INI file and then cached.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Ink;
using Microsoft.Win32;
using System.IO;
using AlsaLia.Common.Popup;
using AlsaLia.WindowsInterop;
using AlsaLia.Common;
using AlsaLia.Input;

namespace AlsaLia.Controls
{
    public class StylusTriggeredIconSettings : BaseSettings
    {
        private bool _StylusOnly = true;
        public bool StylusOnly
        {
            get { return _StylusOnly; }
            set
            {
                // Compares through the getter, which returns the backing field, so this is the
                // same as a field comparison.
                if (StylusOnly != value)
                {
                    _StylusOnly = value;
                    InvokeSettingsChanged();
                }
            }
        }
        private TriggerMode _TriggerMode = TriggerMode.Tap;
        public TriggerMode TriggerMode
        {
            get { return _TriggerMode; }
            set
            {
                if (TriggerMode != value)
                {
                    _TriggerMode = value;
                    InvokeSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Not initialized, so it starts at the enum's zero value until it is loaded or set.
        /// </summary>
        StiDockLocation _DockLocation;
        public StiDockLocation DockLocation
        {
            get { return _DockLocation; }
            set
            {
                if (_DockLocation != value)
                {
                    _DockLocation = value;
                    InvokeSettingsChanged();
                }
            }
        }
        int _IconPosition;
        public int IconPosition
        {
            get { return _IconPosition; }
            set
            {
                if (_IconPosition != value)
                {
                    _IconPosition = value;
                    InvokeSettingsChanged();
                }
            }
        }

        /// <summary>
        /// A zero size is the starting value, and nothing here replaces it with a real size.
        /// </summary>
        Size _IconSize = new Size(0,0);
        public Size IconSize
        {
            get { return _IconSize; }
            set { if (_IconSize != value) { _IconSize = value; InvokeSettingsChanged(); } }
        }

        /// <summary>
        /// Starting point used for floating placement until another value is set.
        /// </summary>
        Point _FloatingLocation = new Point(590, 140);
        public Point FloatingLocation
        {
            get { return _FloatingLocation; }
            set { if (_FloatingLocation != value) { _FloatingLocation = value; InvokeSettingsChanged(); } }
        }

        /// <summary>
        /// Starts false and, like the other properties, raises the change notification when its
        /// value changes.
        /// </summary>
        bool _v1_Defined = false;
        public bool v1_Defined
        {
            get { return _v1_Defined; }
            set
            {
                if (_v1_Defined != value) { _v1_Defined = value; InvokeSettingsChanged(); }
            }
        }

        /// <summary>
        /// Starts at 255, but no range is enforced, so any int is stored.
        /// </summary>
        int _UndockedIconOpacity = 255;
        public int UndockedIconOpacity
        {
            get { return _UndockedIconOpacity; }
            set
            {
                if (_UndockedIconOpacity != value)
                {
                    _UndockedIconOpacity = value;
                    InvokeSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Stored as an int with a starting value of 1, and any int is accepted.
        /// </summary>
        int _MonitorTextEntry = 1;
        public int MonitorTextEntry
        {
            get { return _MonitorTextEntry; }
            set
            {
                if (_MonitorTextEntry != value)
                {
                    _MonitorTextEntry = value;
                    InvokeSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Upper bound applied by the FontSize setter. There is no lower bound, so zero or negative
        /// sizes are stored as given.
        /// </summary>
        private const int MaxFontSize = 64;
        int _FontSize = 12;
        public int FontSize
        {
            get { return _FontSize; }
            // The value is clamped before the change check, so setting 80 twice stores 64 and
            // raises the event once.
            set
            {
                if (value > MaxFontSize) value = MaxFontSize;
                if (_FontSize != value)
                {
                    _FontSize = value;
                    InvokeSettingsChanged();
                }
            }
        }
        /// <summary>
        /// Strings compare by value, so assigning an equal string built elsewhere raises no event.
        /// Null is accepted.
        /// </summary>
        string _FontName = "Arial";
        public string FontName
        {
            get { return _FontName; }
            set
            {
                if (_FontName != value)
                {
                    _FontName = value;
                    InvokeSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Font color and monitor background are packed into ints. FontColor starts at 0 and
        /// MonitorBackColor starts at 0xFFFFFF.
        /// </summary>
        int _FontColor;
        public int FontColor
        {
            get { return _FontColor; }
            set
            {
                if (_FontColor != value)
                {
                    _FontColor = value;
                    InvokeSettingsChanged();
                }
            }
        }

        int _MonitorBackColor = 0xFFFFFF;
        public int MonitorBackColor
        {
            get { return _MonitorBackColor; }
            set
            {
                if (_MonitorBackColor != value)
                {
                    _MonitorBackColor = value;
                    InvokeSettingsChanged();
                }
            }
        }
        /// <summary>
        /// The style flags are ints rather than bools. FontBold, FontUnderline and ShowFieldBorder
        /// start at 0 as unset fields, while FontItalic and FontStrikeout are set to 0 explicitly.
        /// </summary>
        int _FontBold;
        public int FontBold
        {
            get { return _FontBold; }
            set
            {
                if (_FontBold != value)
                {
                    _FontBold = value;
                    InvokeSettingsChanged();
                }
            }
        }
        int _FontItalic = 0;
        public int FontItalic
        {
            get { return _FontItalic; }
            set
            {
                if (_FontItalic != value)
                {
                    _FontItalic = value;
                    InvokeSettingsChanged();
                }
            }
        }
        int _FontStrikeout = 0;
        public int FontStrikeout
        {
            get { return _FontStrikeout; }
            set
            {
                if (_FontStrikeout != value)
                {
                    _FontStrikeout = value;
                    InvokeSettingsChanged();
                }
            }
        }
        int _FontUnderline;
        public int FontUnderline
        {
            get { return _FontUnderline; }
            set
            {
                if (_FontUnderline != value)
                {
                    _FontUnderline = value;
                    InvokeSettingsChanged();
                }
            }
        }
        int _ShowFieldBorder;
        public int ShowFieldBorder
        {
            get { return _ShowFieldBorder; }
            set
            {
                if (_ShowFieldBorder != value)
                {
                    _ShowFieldBorder = value;
                    InvokeSettingsChanged();
                }
            }
        }

        bool _EnableInkPad = true;
        public bool EnableInkPad
        {
            get { return _EnableInkPad; }
            set
            {
                if (_EnableInkPad != value) { _EnableInkPad = value; InvokeSettingsChanged(); }
            }
        }
        int _ShowIcon = 1;
        public int ShowIcon
        {
            get { return _ShowIcon; }
            set
            {
                if (_ShowIcon != value)
                {
                    _ShowIcon = value;
                    InvokeSettingsChanged();
                }
            }
        }
        /// <summary>
        /// Null means the value has not been read yet, and the getter fills it on first use.
        /// </summary>
        bool? _showItemDescription = null;
        public bool ShowItemDescription
        {
            get
            {
                // The INI lookup runs only once, so later edits to the file are not seen by this
                // instance. A missing key yields the default 1, and any non-zero value means true.
                if (_showItemDescription == null)
                {
                    uint result = Win32.GetPrivateProfileInt("Config", "ShowItemDescription", 1, GetIniFilename());
                    _showItemDescription = result != 0;
                }
                return _showItemDescription.Value;
            }
        }

        /// <summary>
        /// Prefers a UserDataPath value from the current user's registry. When that value is absent
        /// or empty, it falls back to a folder under the roaming application data directory. Either
        /// way the file name is AWSettings.ini.
        /// </summary>
        private string GetIniFilename()
        {
            string file = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\ActiveWord Systems, Inc.", "UserDataPath", null);
            if (!string.IsNullOrEmpty(file)) return Path.Combine(file, "AWSettings.ini");
            else
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ActiveWords 2.0"), "AWSettings.ini");
            }
        }
    }
}

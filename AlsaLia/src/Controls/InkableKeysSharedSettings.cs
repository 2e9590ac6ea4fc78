/*
 * Holds recognition settings shared by inkable keys. Changing the timeout or the mode raises the
 * settings-changed notification only when the value actually differs.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AlsaLia.Common;
using AlsaLia.Input;

namespace AlsaLia.Controls
{
    public class InkableKeysSharedSettings : BaseSettings
    {
        int _RecoTimeout=300;
        public int RecoTimeout { get { return _RecoTimeout; } set { if (_RecoTimeout != value) { _RecoTimeout = value; InvokeSettingsChanged(); } } }
        AlsaLia.Input.RecoModes _RecoMode = AlsaLia.Input.RecoModes.Cursor;
        public AlsaLia.Input.RecoModes RecoMode { get { return _RecoMode; } set { if (_RecoMode != value) { _RecoMode = value; InvokeSettingsChanged(); } } }
        List<KeyboardShortcut> _KeyboardShortcuts = new List<KeyboardShortcut>();
        /// <summary>
        /// Replacing or editing this list raises no change notification.
        /// </summary>
        public List<KeyboardShortcut> KeyboardShortcuts { get { return _KeyboardShortcuts; } set { _KeyboardShortcuts = value; } }
    }
}

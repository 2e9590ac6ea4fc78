/*
 * Base class for settings pages, whose subclasses override ApplyChanges and LoadSettings and are
 * described by a SettingsFormAttribute.
 */
using System.Windows.Forms;

namespace AlsaLia.Controls
{
    public class BaseSettingsPage : UserControl
    {
        public BaseSettingsPage() {}

        public SettingsFormAttribute SettingsFormAttribute
        {
            get
            {
                // The concrete page class must carry the attribute itself, since inherit is false.
                // Without it, indexing the empty array throws.
                return (this.GetType().GetCustomAttributes(typeof(SettingsFormAttribute), false))[0] as SettingsFormAttribute;
            }
        }

        public virtual void ApplyChanges() {}
        public virtual void LoadSettings() {}
    }
}

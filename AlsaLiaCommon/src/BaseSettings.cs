/*
 * Base for settings objects: InvokeSettingsChanged notifies this instance's own subscribers, then
 * has SettingsManager write every cached setting to file.
 */
using System;

namespace AlsaLia.Common
{
    public class BaseSettings
    {
        #region Events

        public event EventHandler<EventArgs> SettingsChanged;

        #endregion

        public void InvokeSettingsChanged()
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this, new EventArgs());
            }
            SettingsManager.SaveXml();
        }
    }
}

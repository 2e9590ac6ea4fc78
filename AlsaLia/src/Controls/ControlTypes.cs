using System;

namespace AlsaLia.Controls
{
    /// <summary>
    /// Corners of a BorderlessFormWithHandles; combined as flags and tested with &amp;.
    /// </summary>
    [Flags]
    public enum HandleLocation
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
    }

    /// <summary>
    /// Where the launcher icon sits; Unknown until it is first placed.
    /// </summary>
    public enum StiDockLocation
    {
        Unknown,
        Floating,
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>
    /// What triggers the icon. The zero value is no mode at all, which the icon compares against
    /// with default(TriggerMode), so no named mode may take it.
    /// </summary>
    public enum TriggerMode
    {
        Hover = 1,
        Tap,
        HoverAndTap,
    }

    /// <summary>
    /// Values of the integer MonitorTextEntry setting.
    /// </summary>
    public static class MonitorTextEntry
    {
        public const int Never = 0;
    }

    /// <summary>
    /// Marks a settings page type; BaseSettingsPage reads it from the page's own type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SettingsFormAttribute : Attribute
    {
    }
}

/*
 * Names pen modes; no code here gives them behaviour, and each value is numbered by declaration
 * order from zero.
 */
namespace AlsaLia.Common
{
    public enum PenModes
    {
        None,
        Ink,
        Select,
        Erase,
        Gesture,
        Dragging,
        Move,
        Mouse,
        Writing,
        Erasing,
        Highlighting,
        Selecting,
        Editing,
        Formatting,
        Ignore,
        Default,
    }
}

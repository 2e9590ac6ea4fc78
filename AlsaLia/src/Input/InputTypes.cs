namespace AlsaLia.Input
{
    /// <summary>
    /// How recognition is started; the registry holds these names.
    /// </summary>
    public enum RecoModes
    {
        Cursor,
        Timed,
    }

    /// <summary>
    /// Modifier of a shortcut; the registry's modifier key names parse to these.
    /// </summary>
    public enum ModOpts
    {
        None,
        Shift,
        Control,
        Alt,
    }

    public enum ShortcutType
    {
        SendKeystrokes,
        RunCommand,
        InsertText,
    }
}

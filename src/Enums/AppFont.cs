namespace WpfBrabevel.Enums
{
    /// <summary>
    /// Stored in the settings by name; Bungee is the fallback when the saved name does not parse.
    /// </summary>
    public enum AppFont
    {
        Bungee,
        Inter
    }
}

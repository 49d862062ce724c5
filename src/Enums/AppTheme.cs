namespace WpfBrabevel.Enums
{
    /// <summary>
    /// Stored in the settings by name; Violet is the fallback when the saved name does not parse.
    /// </summary>
    public enum AppTheme
    {
        Violet,
        Vert
    }
}

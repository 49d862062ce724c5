/*
 * Shows the signed-in seller's name, email and id from UserSession and lets the user choose a
 * theme and a font. The constructor restores both choices from Settings.Default and applies saved
 * ones. Each setter applies the new value at once through ThemeService or FontService, then saves
 * it so the next start restores it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WpfBrabevel.Enums;
using WpfBrabevel.Services;
using WpfBrabevel.Properties;

namespace WpfBrabevel.ViewModels;

public class SettingsViewModel : INotifyPropertyChanged
{
    public SettingsViewModel() 
    { 
        LoadSavedTheme(); 
        LoadSavedFont();
    }

    /// <summary>
    /// A null first or last name joins as an empty string.
    /// </summary>
    public string NomCompletVendeur => UserSession.Prenom + " " + UserSession.Nom;
    public string EmailVendeur => UserSession.Email ?? "";
    public string UUIDVendeur => UserSession.Uuid ?? "";

    // ── Theme ────────────────────────────────────────────────────
    private AppTheme _selectedTheme;

    public AppTheme SelectedTheme
    {
        get => _selectedTheme;
        set
        {
            // Skipping equal values avoids reapplying and re-saving when a binding writes back the
            // same selection.
            if (_selectedTheme == value) return;
            _selectedTheme = value;
            ThemeService.ApplyTheme(value);
            Settings.Default.AppTheme = value.ToString();
            Settings.Default.Save();
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Enum.GetValues lists every declared AppTheme member, in declaration order.
    /// </summary>
    public IEnumerable<AppTheme> AvailableThemes => Enum.GetValues<AppTheme>();

    private void LoadSavedTheme()
    {
        try
        {
            string? savedTheme = Settings.Default.AppTheme;
            // A missing or unparseable stored value falls back to Violet and writes that back;
            // this path sets the field without calling ThemeService.
            if (!string.IsNullOrEmpty(savedTheme) && Enum.TryParse<AppTheme>(savedTheme, out var theme))
            {
                _selectedTheme = theme;
                ThemeService.ApplyTheme(theme);
            }
            else
            {
                _selectedTheme = AppTheme.Violet;
                Settings.Default.AppTheme = AppTheme.Violet.ToString();
                Settings.Default.Save();
            }
        }
        catch { _selectedTheme = AppTheme.Violet; }
    }

    // ── Font ──────────────────────────────────────
    private AppFont _selectedFont;

    public AppFont SelectedFont
    {
        get => _selectedFont;
        set
        {
            if (_selectedFont == value) return;
            _selectedFont = value;
            FontService.ApplyFont(value);
            Settings.Default.AppFont = value.ToString();
            Settings.Default.Save();
            OnPropertyChanged();
        }
    }

    public IEnumerable<AppFont> AvailableFonts => Enum.GetValues<AppFont>();

    /// <summary>
    /// Same restore rules as the theme, with Bungee as the fallback and FontService applying a
    /// parsed value.
    /// </summary>
    private void LoadSavedFont()
    {
        try
        {
            string? savedFont = Settings.Default.AppFont;
            if (!string.IsNullOrEmpty(savedFont) && Enum.TryParse<AppFont>(savedFont, out var font))
            {
                _selectedFont = font;
                FontService.ApplyFont(font);
            }
            else
            {
                _selectedFont = AppFont.Bungee;
                Settings.Default.AppFont = AppFont.Bungee.ToString();
                Settings.Default.Save();
            }
        }
        catch { _selectedFont = AppFont.Bungee; }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? name = null) =>
        PropertyChanged?.Invoke(this, new(name));
}

using System.Windows;
using System.Windows.Media;
using WpfBrabevel.Enums;

namespace WpfBrabevel.Services
{
    /// <summary>
    /// Puts the theme's two brushes in the application resources, where CommandeView reads them:
    /// CouleurPrimaire is the light shade, CouleurPrimaireBouton the dark one used for text and icons.
    /// </summary>
    public static class ThemeService
    {
        public static void ApplyTheme(AppTheme theme)
        {
            var (primaire, bouton) = theme switch
            {
                AppTheme.Vert => ("#C1E1C3", "#3F7A45"),
                _ => ("#D9CCF2", "#5B3A9E")
            };
            Application.Current.Resources["CouleurPrimaire"] =
                new SolidColorBrush((Color)ColorConverter.ConvertFromString(primaire));
            Application.Current.Resources["CouleurPrimaireBouton"] =
                new SolidColorBrush((Color)ColorConverter.ConvertFromString(bouton));
        }
    }
}

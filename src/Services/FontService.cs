using System.Windows;
using System.Windows.Media;
using WpfBrabevel.Enums;

namespace WpfBrabevel.Services
{
    /// <summary>
    /// Puts the chosen font under PolicePrincipale in the application resources; the windows take it
    /// as a DynamicResource, so a change reaches every open window. A font that is not installed
    /// falls back to the system's.
    /// </summary>
    public static class FontService
    {
        public static void ApplyFont(AppFont font)
        {
            Application.Current.Resources["PolicePrincipale"] = new FontFamily(font.ToString());
        }
    }
}

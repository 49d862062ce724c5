/*
 * Reads the saved theme and font names from user settings at startup and applies each one that
 * parses as a known enum value.
 */
using System.Windows;
using WpfBrabevel.Enums;
using WpfBrabevel.Services;
using WpfBrabevel.Properties;

namespace WpfBrabevel {
    public partial class App : Application {
        
        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            
            // If the stored text names no enum member, TryParse fails and the apply call is
            // skipped without an error.
            if (System.Enum.TryParse(WpfBrabevel.Properties.Settings.Default.AppTheme, out AppTheme theme)) {
                ThemeService.ApplyTheme(theme);
            }
            if (System.Enum.TryParse(Settings.Default.AppFont, out AppFont font)) {
                FontService.ApplyFont(font);
            }
        }
    }
}

/*
 * Builds the settings screen's XAML tree and sets a new SettingsViewModel as its data context, so
 * every binding on the screen resolves against that view model.
 */
using System.Windows;
using System.Windows.Controls;
using WpfBrabevel.Views;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    /// <summary>
    /// Logique d'interaction pour SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
            DataContext = new SettingsViewModel();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}

/*
 * Hosts the seller's main shell, where each sidebar button handler builds a new view and puts it
 * into ContentArea, replacing the one shown before. The seller id is read from UserSession in the
 * constructor and passed to the order, stock and notification views. Logout clears the session,
 * opens a new login window and closes this one.
 */
using System.Windows;
using WpfBrabevel.Views;

namespace WpfBrabevel
{
    public partial class MainWindow : Window
    {
        private int _vendeurId; 
        public MainWindow()
        {
            InitializeComponent();
            LoadDashboard();
            // The dashboard is loaded before _vendeurId is set. This works because DashboardView
            // reads the session itself, while the views that take the id are only built later, on
            // clicks.
            _vendeurId = WpfBrabevel.Services.UserSession.UserId;
        }

        private WpfBrabevel.ViewModels.DashboardViewModel? _viewModel;

        private void LoadDashboard()
        {
            ContentArea.Content = new Views.DashboardView();
        }

        /// <summary>
        /// Public because CommandeView calls it to rebuild itself, which is why this window is
        /// passed in.
        /// </summary>
        public void LoadCommande()
        {
            ContentArea.Content = new Views.CommandeView(_vendeurId, this);
        }

        private void LoadStock()
        {
            ContentArea.Content = new Views.StockView(_vendeurId);
        }


        private void LoadSettings()
        {
            ContentArea.Content = new Views.SettingsView();
        }

       
        private void LoadNotifs()
        {
            ContentArea.Content = new Views.NotificationsView(_vendeurId);
        }

      
        private void DashboardButton_Click(object sender, RoutedEventArgs e)
        {
            LoadDashboard();
        }

        private void OrdersButton_Click(object sender, RoutedEventArgs e)
        {
            LoadCommande();
        }

        private void StockButton_Click(object sender, RoutedEventArgs e)
        {
            LoadStock();
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            LoadSettings();
        }

        private void LogoutButton_Click(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show(
                "Voulez-vous vraiment vous déconnecter ?",
                "Déconnexion",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                // The session is cleared first, so the next login fills it afresh.
                Services.UserSession.Clear();
                MessageBox.Show("Déconnexion effectuée");

                var login = new Views.LoginWindow();
                login.Show();

                // The login window is shown before this one closes, so a window stays open
                // throughout the switch.
                this.Close();
            }
        }

       
        /// <summary>
        /// The chat button leads to the notifications view.
        /// </summary>
        private void ChatButton_Click(object sender, RoutedEventArgs e)
        {
            LoadNotifs();
        }
    }
}

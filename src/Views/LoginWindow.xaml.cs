/*
 * Signs a seller in. A click or the Enter key runs LoginAsync, which checks the fields and
 * authenticates through ApiService. It then confirms the user is a seller before storing them in
 * UserSession and replacing this window with MainWindow. The signup button opens a web page in the
 * default browser.
 */
using System.Windows;
using System.Windows.Input;
using WpfBrabevel.Services;
using System.Diagnostics;

namespace WpfBrabevel.Views
{
    public partial class LoginWindow : Window
    {
        private readonly ApiService _apiService;
        public LoginWindow()
        {
            InitializeComponent();
            _apiService = new ApiService();

        }

      
        private async void BoutonLogin_Click(object sender, RoutedEventArgs e)
        {
            await LoginAsync();
        }

        private async void BoutonLogin_KeyDown(object sender, KeyEventArgs e)
        {
           
            // Only Enter starts a login; other keys are not handled.
            if (e.Key == Key.Enter)
            {
                await LoginAsync();
            }
        }

        
        private async Task LoginAsync()
        {
            // Only the email is trimmed; the password is used exactly as typed, though one made
            // only of whitespace is rejected below.
            string email = InputMail.Text.Trim();
            string password = InputMdP.Password;

            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
            {
                MessageBox.Show("Veuillez remplir tous les champs", "Erreur", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

           
            // Disabling the button blocks a second click while the requests run. The finally block
            // re-enables it on every path, including the early returns.
            BoutonLogin.IsEnabled = false;

            try
            {
                var result = await _apiService.AuthenticateAsync(email, password);

                if (!result.Success)
                {
                    MessageBox.Show(result.Message, "Erreur", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Once Success is true, Utilisateur is assumed to be set; the ! only silences the
                // nullable warning.
                bool isVendeur = await _apiService.IsVendeurAsync(result.Utilisateur!.IdUser);

                if (!isVendeur)
                {
                    MessageBox.Show("Cette application est réservée aux vendeurs.");
                    return;
                }

                // This must come before MainWindow is created, because its constructor reads
                // UserSession.UserId.
                UserSession.SetUser(result.Utilisateur.IdUser, result.Utilisateur.Prenom, result.Utilisateur.Nom, result.Utilisateur.Email, result.Utilisateur.Uuid);

               
                var main = new MainWindow();
                main.Show();
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Une erreur inattendue est survenue :\n{ex.Message}", "Erreur", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                
                BoutonLogin.IsEnabled = true;
            }
        }


        private void BoutonInscription_Click(object sender, RoutedEventArgs e)
        {
            string url = "https://vendeurs.example/Projet-Web/frontend/inscription_vendeur.html";
            // UseShellExecute = true lets the shell open the URL with the default browser instead
            // of treating it as an executable path.
            Process.Start(new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            });
        }
    }
}

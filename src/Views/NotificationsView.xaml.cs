/*
 * Runs the vendor notification form: the constructor binds a NotificationsViewModel for the given
 * vendor id, and each text, selection and radio-button handler calls one routine that restyles the
 * reset button. That routine asks whether any tracked field holds input and switches the button
 * between a dark, semi-bold look and a grey, transparent one. Named controls are reached through
 * null checks, so the handlers and the routine can run before those controls exist.
 */
using System.Windows;
using System.Windows.Controls;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    public partial class NotificationsView : UserControl
    {
        public NotificationsView(int vendeurId)
        {
            InitializeComponent();
            DataContext = new NotificationsViewModel(vendeurId);
            // Sets the button's first look directly, because no change event may have fired yet.
            MettreAJourBoutonReinitialiser();
        }

        private void ObjetNotification_TextChanged(object sender, TextChangedEventArgs e)
        {
            MettreAJourBoutonReinitialiser();
        }

        private void MessageNotification_TextChanged(object sender, TextChangedEventArgs e)
        {
            MettreAJourBoutonReinitialiser();
        }

        private void ClientSelectionne_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MettreAJourBoutonReinitialiser();
        }

        private void CommandeSelectionnee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MettreAJourBoutonReinitialiser();
        }

        private void TypeNotif_Checked(object sender, RoutedEventArgs e)
        {
            MettreAJourBoutonReinitialiser();
        }

        private bool FormulaireEstRempli()
        {
            // Returns true as soon as one tracked field has content. For example, RbSucces checked
            // with both text boxes empty gives true. RbInfo is not tested, so RbInfo checked with
            // everything else empty gives false, and the button shows its grey look.
            return !string.IsNullOrWhiteSpace(TbObjet?.Text)
                || !string.IsNullOrWhiteSpace(TbMessage?.Text)
                || CbClient?.SelectedItem != null
                || RbSucces?.IsChecked == true
                || RbAvertissement?.IsChecked == true
                || RbUrgent?.IsChecked == true;
        }

        private void MettreAJourBoutonReinitialiser()
        {
            // Leaves the routine without change if the button does not exist yet.
            if (BtnReinitialiser == null)
                return;

            if (FormulaireEstRempli())
            {
                BtnReinitialiser.Foreground = System.Windows.Media.Brushes.White;
                BtnReinitialiser.Background = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(33, 33, 33));
                BtnReinitialiser.BorderBrush = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(33, 33, 33));
                BtnReinitialiser.FontWeight = FontWeights.SemiBold;
            }
            else
            {
                BtnReinitialiser.Foreground = System.Windows.Media.Brushes.Gray;
                BtnReinitialiser.Background = System.Windows.Media.Brushes.Transparent;
                BtnReinitialiser.BorderBrush = new System.Windows.Media.SolidColorBrush(
                    System.Windows.Media.Color.FromRgb(224, 224, 224));
                BtnReinitialiser.FontWeight = FontWeights.Normal;
            }
        }

        private void BtnReinitialiser_Click(object sender, RoutedEventArgs e)
        {
            // Selects RbInfo, which FormulaireEstRempli does not count, and then restyles the
            // button from the resulting state.
            RbInfo.IsChecked = true;
            MettreAJourBoutonReinitialiser();
        }

        private void EnvoyerNotification_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

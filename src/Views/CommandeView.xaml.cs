/*
 * Hosts three order tabs (to prepare, in delivery, delivered) that all share one CommandeViewModel
 * created for the seller. Switching tabs builds a new tab view but keeps the same view model and
 * data. After every switch, BoutonCouleur highlights the button matching the view now shown.
 * Refresh asks the main window to rebuild this whole control, which also creates a fresh view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfBrabevel.Views
{
    public partial class CommandeView : UserControl
    {
        private ViewModels.CommandeViewModel _viewModel;
        private MainWindow _mainWin;

        public CommandeView(int vendeurId, MainWindow mainWin)
        {
            InitializeComponent();

            // ContentArea is still empty here, so BoutonCouleur takes its else branch and
            // highlights the "to prepare" button, matching the view set just below.
            BoutonCouleur();


            _viewModel = new ViewModels.CommandeViewModel(vendeurId);
            _mainWin = mainWin;
            ContentArea.Content = new CommandeApreparerView(_viewModel);
        }

        private void BoutonCommande_Click(object sender, RoutedEventArgs e)
        {
            ContentArea.Content = new CommandeApreparerView(_viewModel);
            BoutonCouleur();
        }

        private void BoutonLivraison_Click(object sender, RoutedEventArgs e)
        {
            ContentArea.Content = new CommandeEnLivraisonView(_viewModel);
            BoutonCouleur();
        }

        private void BoutonLivré_Click(object sender, RoutedEventArgs e)
        {
            ContentArea.Content = new CommandeLivreeView(_viewModel);
            BoutonCouleur();
        }

        private void BoutonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // This replaces the whole control, so the view model is recreated and the display
            // returns to the "to prepare" tab, whichever tab was open.
            _mainWin.LoadCommande();
        }


        private void BoutonCouleur()
        {
            // Both resources are cast to SolidColorBrush below, so they must be solid brushes or
            // the casts throw InvalidCastException.
            var couleurGradient = (Brush)FindResource("CouleurPrimaire");
            var couleurTexte = (Brush)FindResource("CouleurPrimaireBouton");
            // The gradient runs from the bottom (0,1) to the top (0,0): offset 0, at the bottom,
            // takes the primary color and offset 1, at the top, takes the button-text color.
            var gradient = new LinearGradientBrush
            {
                StartPoint = new System.Windows.Point(0, 1),
                EndPoint = new System.Windows.Point(0, 0),
                GradientStops = new GradientStopCollection
            {
                new GradientStop(((SolidColorBrush)couleurTexte).Color, 1),
                new GradientStop(((SolidColorBrush)couleurGradient).Color, 0)
            }
            };
            // Exactly one button gets the gradient and a white icon, and the other two get white
            // backgrounds with the text color. Each branch therefore sets all three buttons, or a
            // stale highlight would remain.
            if (ContentArea.Content is CommandeLivreeView)
            {
                BoutonLivré.Background = gradient;
                MaterialLivré.Foreground = Brushes.White;

                BoutonCommande.Background = Brushes.White;
                MaterialCommande.Foreground = couleurTexte;

                BoutonLivraison.Background = Brushes.White;
                MaterialLivraison.Foreground = couleurTexte;
                return;

            }
            else if(ContentArea.Content is CommandeEnLivraisonView)
            {
                BoutonLivraison.Background = gradient;
                MaterialLivraison.Foreground = Brushes.White;

                BoutonCommande.Background = Brushes.White;
                MaterialCommande.Foreground = couleurTexte;

                BoutonLivré.Background = Brushes.White;
                MaterialLivré.Foreground = couleurTexte;
                return;
            }
            else
            {
                // This branch also covers empty content and any view other than the two checked
                // above.
                BoutonCommande.Background = gradient;
                MaterialCommande.Foreground = Brushes.White;

                BoutonLivraison.Background = Brushes.White;
                MaterialLivraison.Foreground = couleurTexte;

                BoutonLivré.Background = Brushes.White;
                MaterialLivré.Foreground = couleurTexte;
            }
        }
    }
}

/*
 * Runs a modal dialog that edits a working copy of a stock product. The caller's product is copied
 * into TempProduit, and the bindings and the plus and minus buttons change it. The caller reads
 * TempProduit only after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    public partial class StockModifierWindow : Window
    {
        /// <summary>
        /// Only this class can assign it, and only the constructor does.
        /// </summary>
        public ProduitStockModel TempProduit { get; private set; }

        public StockModifierWindow(ProduitStockModel produit)
        {
            InitializeComponent();
            // Initialize with current values for modification
            TempProduit = new ProduitStockModel
            {
                IdProduit = produit.IdProduit,
                Nom = produit.Nom,
                Description = produit.Description,
                Prix = produit.Prix,
                QuantiteInitiale = produit.Quantite,
                TempQuantite = produit.Quantite,
                Raison = RaisonTextBox.Text.Trim(),
                Image = produit.Image
            };
            DataContext = TempProduit;
        }

        private void Increment_Click(object sender, RoutedEventArgs e)
        {
            TempProduit.TempQuantite++;
        }

        private void Decrement_Click(object sender, RoutedEventArgs e)
        {
            // The guard keeps the pending quantity at zero or above. Increment has no upper bound.
            if (TempProduit.TempQuantite > 0)
                TempProduit.TempQuantite--;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true, which the caller treats
            // as a confirmation.
            DialogResult = true;
            Close();
        }
    }
}

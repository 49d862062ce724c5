/*
 * Shows one vendor's stock through a StockViewModel. A row's edit button opens StockModifierWindow
 * on that row's product, and confirmed changes are written back and passed to the view model to
 * save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    public partial class StockView : UserControl
    {
        private readonly StockViewModel _vm;

        public StockView(int vendeurId)
        {
            InitializeComponent();
            _vm = new StockViewModel(vendeurId);
            DataContext = _vm;
        }

        private async void ModifierStock_Click(object sender, RoutedEventArgs e)
        {
            // Takes the product from the clicked button's Tag. Any other sender or Tag is ignored.
            if (sender is Button btn && btn.Tag is ProduitStockModel produit)
            {
                var win = new StockModifierWindow(produit)
                {
                    Owner = Window.GetWindow(this)
                };
                if (win.ShowDialog() == true)
                {
                    // Update PRODUCT model quantity and reason
                    produit.Quantite = win.TempProduit.TempQuantite;
                    produit.Raison = win.TempProduit.Raison;

                    await _vm.ModifierStockAsync(produit);
                }
            }
        }
    }
}

/*
 * Lists orders waiting to be prepared, bound to the CommandeViewModel shared with the other order
 * tabs.
 */
using System.Windows;
using System.Windows.Controls;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    public partial class CommandeApreparerView : UserControl
    {
        private CommandeViewModel _viewModel;

        public CommandeApreparerView(CommandeViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = _viewModel;
        }

        private async void BoutonEnvoyer_Click(object sender, RoutedEventArgs e)
        {
            // The send button carries its order in Tag; other senders or tags are ignored.
            if (sender is Button btn && btn.Tag is CommandeModel commande)
                await _viewModel.EnvoyerCommandeAsync(commande);
        }
    }
}

/*
 * Shows delivered orders through the shared CommandeViewModel and has no actions of its own.
 */
using System.Windows.Controls;
using WpfBrabevel.ViewModels;

namespace WpfBrabevel.Views
{
    public partial class CommandeLivreeView : UserControl
    {
        private CommandeViewModel _viewModel;

        public CommandeLivreeView(CommandeViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = _viewModel;
        }
    }
}

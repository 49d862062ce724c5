/*
 * Shows the dashboard by binding to a DashboardViewModel built for the user id held in UserSession
 * when the view is created.
 */
using System.Windows.Controls;
using WpfBrabevel.ViewModels;
using WpfBrabevel.Services;

namespace WpfBrabevel.Views
{
    public partial class DashboardView : UserControl
    {
        public DashboardView()
        {
            InitializeComponent();
            DataContext = new DashboardViewModel(UserSession.UserId);
        }
    }
}

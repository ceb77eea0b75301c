/*
 * Code-behind that binds a ViewLicenseViewModel and reloads the active license each time the view
 * is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZo.ViewModels;

namespace RenneZo.Views.Tabs
{
    /// <summary>
    /// Interaction logic for ViewLicenseView.xaml
    /// </summary>
    public partial class ViewLicenseView : UserControl
    {
        private readonly ViewLicenseViewModel _vm;

        public ViewLicenseView()
        {
            _vm = new ViewLicenseViewModel();
            InitializeComponent();
            DataContext = _vm;
        }

        private void ViewLicenseView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // There is no Unloaded handler, so the last license stays shown until the next load
            // replaces it.
            _vm.Activated();
        }
    }
}

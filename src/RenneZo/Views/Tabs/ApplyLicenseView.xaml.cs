/*
 * Code-behind that makes an ApplyLicenseViewModel its DataContext. It forwards Loaded and Unloaded
 * to Activated and Deactivated, so the key and lookup result are cleared each time the view
 * appears or leaves.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZo.Extension;
using RenneZo.ViewModels;

namespace RenneZo.Views.Tabs
{
    /// <summary>
    /// Interaction logic for ApplyLicenseView.xaml
    /// </summary>
    public partial class ApplyLicenseView : UserControl
    {
        private readonly ApplyLicenseViewModel _vm;

        public ApplyLicenseView()
        {
            // The view model's constructor resolves the license service, so a missing registration
            // fails while the view is being built.
            _vm = new ApplyLicenseViewModel();
            InitializeComponent();
            DataContext = _vm;
        }
        
        private void ApplyLicenseView_OnLoaded(object sender, RoutedEventArgs e)
        {
            _vm.Activated();
        }
        
        private void ApplyLicenseView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _vm.Deactivated();
        }
    }
}

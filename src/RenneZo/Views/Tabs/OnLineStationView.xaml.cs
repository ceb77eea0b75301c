/*
 * Code-behind that binds an OnLineStationViewModel and starts or stops its polling through the
 * Loaded and Unloaded events.
 */
using System.Windows.Controls;
using System.Windows;
using RenneZo.ViewModels;

namespace RenneZo.Views.Tabs
{
    /// <summary>
    /// Interaction logic for OnLineStationView.xaml
    /// </summary>
    public partial class OnLineStationView
    {
        private readonly OnLineStationViewModel _vm;

        public OnLineStationView()
        {
            _vm = new OnLineStationViewModel();
            InitializeComponent();
            DataContext = _vm;
        }
        
        private void OnLineSationView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load starts a new polling loop with a new cancellation source.
            _vm.Activated();
        }

        private void OnLineSationView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Without this call the polling loop would keep querying the service after the view is
            // gone.
            _vm.Deactivated();
        }
    }
}

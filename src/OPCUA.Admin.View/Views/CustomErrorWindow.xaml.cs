using System.Windows;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for CustomErrorWindow.xaml: shows an unhandled exception.
    /// </summary>
    public partial class CustomErrorWindow : Window
    {
        public CustomErrorWindow(CustomErrorViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            // Lets the view model close this window without holding a reference to it.
            vm.CloseAction = Close;
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : UserControl
    {
        private readonly LoginViewModel _vm;

        public LoginView(LoginViewModel vm)
        {
            _vm = vm;
            InitializeComponent();
            DataContext = vm;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            _vm.Password = PasswordBox.Password;
        }
    }
}

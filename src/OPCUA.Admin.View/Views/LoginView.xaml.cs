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
            Loaded += OnLoaded;
        }

        // The view is one instance for the whole run: shown again after log-out, it starts with an empty password.
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            PasswordBox.Clear();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be data-bound, so it is copied into the view model on
            // every change.
            _vm.Password = PasswordBox.Password;
        }
    }
}

/*
 * Code-behind for the configuration screen. It binds the view to ConfigurationViewModel, and on
 * click it copies both PasswordBox values into the view model, because PasswordBox.Password cannot
 * be data-bound.
 */
using LauncherPro.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LauncherPro.Views
{
    /// <summary>
    ///   Interaction logic for ConfigurationView.xaml
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class ConfigurationView : UserControl
    {
        private readonly ConfigurationViewModel _vm;
        public ConfigurationView(ConfigurationViewModel vm)
        {
            _vm = vm;
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        /// The copied values must reach the view model before it validates or writes passwords.
        /// Setting DBPassword also re-raises CanInstall.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs e)
        {
            _vm.DBPassword = PasswordBox.Password;
            _vm.OpcPassword = OpcPasswordBox.Password;
        }
    }
}

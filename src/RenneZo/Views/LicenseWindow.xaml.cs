/*
 * Window code-behind that creates the window view model, sets the UI culture from the options,
 * builds the XAML and binds it. It also connects the view model's close command to the window's
 * Close.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using Microsoft.Extensions.Options;
using DorraZo.License.Service.Artifact.Entity;
using RenneZo.ViewModels;

namespace RenneZo.Views
{
    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow 
    {
        public LicenseWindow(IOptions<LicenseOption> options)
        {
            // Constructing this registers it in VmLocator, before InitializeComponent builds the
            // window's content.
            var vm = new LicenseWindowViewModel(options);
            // Set before InitializeComponent so that culture-dependent resources resolve in the
            // configured language. CultureInfo throws on an unknown culture name.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(options.Value.Language);
            InitializeComponent();
            DataContext = vm;
            vm.CloseAction += Close;
        }
    }
}

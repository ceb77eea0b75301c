using System.Windows;

namespace RenneZo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call raises the Startup event, so handlers declared in App.xaml still run.
            base.OnStartup(e);
        }
    }
}

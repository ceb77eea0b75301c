/*
 * Binds the window to its view model and gives the model the snackbar's queue for posting
 * messages.
 */
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow(MainViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            vm.SnackbarMessageQueue = MainSnackbar.MessageQueue;
        }
    }
}

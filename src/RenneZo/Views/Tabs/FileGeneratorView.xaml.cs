/*
 * Code-behind that binds a FileGeneratorViewModel and forwards Loaded and Unloaded to its
 * Activated and Deactivated, which empty the generated text each time the view appears or leaves.
 */
using System.Windows;
using RenneZo.ViewModels;

namespace RenneZo.Views.Tabs
{
    /// <summary>
    /// Interaction logic for FileGeneratorView.xaml
    /// </summary>
    public partial class FileGeneratorView
    {
        private readonly FileGeneratorViewModel _vm;

        public FileGeneratorView()
        {
            _vm = new FileGeneratorViewModel();
            InitializeComponent();
            DataContext = _vm;
        }
        
        private void FileGeneratorView_OnLoaded(object sender, RoutedEventArgs e)
        {
            _vm.Activated();
        }
        
        private void FileGeneratorView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Clearing on unload keeps generated text from showing on the next visit.
            _vm.Deactivated();
        }
    }
}

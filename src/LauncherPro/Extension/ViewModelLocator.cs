/*
 * Lazily created single instance holding a settable MainViewModel; with the constructor private,
 * GetInstance, which creates it on first read, is the only access.
 */
using LauncherPro.ViewModels;

namespace LauncherPro.Extension
{
    public class ViewModelLocator
    {
        private static ViewModelLocator _instance;
        public MainViewModel MainViewModel { get; set; }

        public static ViewModelLocator GetInstance => _instance ??= new ViewModelLocator();

        private ViewModelLocator()
        {
        }
    }
}

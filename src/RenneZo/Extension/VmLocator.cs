/*
 * Gives one lazily created VmLocator through GetInstance, holding a LicenseWindowViewModel that
 * stays null until other code assigns it.
 */
using RenneZo.ViewModels;

namespace RenneZo.Extension
{
    public class VmLocator
    {
        private static VmLocator _instance;

        public LicenseWindowViewModel LicenseViewModel { get; set; }

        public static VmLocator GetInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VmLocator();
                }
                return _instance;
            }
        }

        private VmLocator()
        {
        }
    }
}

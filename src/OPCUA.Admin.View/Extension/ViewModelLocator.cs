/*
 * A lazily created single instance that holds a settable MainViewModel. Because the constructor is
 * private, GetInstance is the only way to obtain it, and the first call creates it.
 */
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Extension
{
    public class ViewModelLocator
    {
        private static ViewModelLocator _instance;
        public MainViewModel MainViewModel { get; set; }

        public static ViewModelLocator GetInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new ViewModelLocator();


                return _instance;
            }
        }

        private ViewModelLocator()
        {
        }
    }


}

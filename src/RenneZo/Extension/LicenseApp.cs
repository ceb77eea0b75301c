/*
 * Keeps one lazily created LicenseApp, reached through Instance, which holds the IServiceProvider
 * that Start stores for later readers.
 */
using System;

namespace RenneZo.Extension
{

    public class LicenseApp
    {
        private static LicenseApp _instance;
        public static LicenseApp Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LicenseApp();
                }
                return _instance;
            }
        }

        public IServiceProvider ServiceProvider { get; set; }

        private LicenseApp()
        {
        }

        public void Start(IServiceProvider serviceProvider)
        {
            // ServiceProvider stays null until Start runs, and a later call replaces the stored
            // provider.
            ServiceProvider = serviceProvider;
        }
    }
}

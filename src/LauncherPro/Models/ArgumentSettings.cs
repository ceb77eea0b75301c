namespace LauncherPro.Models
{
    /// <summary>
    /// Settings taken from the command line: the application name, then the sections to configure
    /// </summary>
    public class ArgumentSettings
    {
        public string AppName { get; set; }
        /// <summary>
        /// Each flag decides which fields CanInstall requires and which sections WriteToFile
        /// writes.
        /// </summary>
        public bool ConfigSQL { get; set; }
        public bool ConfigLicenseService { get; set; }
        public bool ConfigUpdates { get; set; }
        public bool ConfigOpc { get; set; }
    }
}

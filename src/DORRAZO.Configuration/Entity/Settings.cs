/*
 * Carries the settings that Configuration builds from an INI file; SecurityMode and
 * SecurityAlgorithm stay 0 when their entry is missing or not numeric.
 */
namespace DORRAZO.Configuration.Entity
{
    public class Settings
    {
        public string ConnectionString { get; set; }
        public string LicenseService { get; set; }
        public string OpcServer { get; set; }
        public string OpcInitialNode { get; set; }
        public string OpcUser { get; set; }
        public string OpcPassword { get; set; }
        public int SecurityMode { get; set; }
        public int SecurityAlgorithm { get; set; }
    }
}

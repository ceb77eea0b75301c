/*
 * Holds application-level settings: a language string and a license URL.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class AppSettings
    {
        public string Language { get; set; }
        public string LicenseUrl { get; set; }
    }
}

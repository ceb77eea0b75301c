/*
 * Root object that gathers the five settings sections; each section is a plain settable property
 * and stays null until assigned.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class ConfigFile
    {
        public ConnectionStrings ConnectionStrings { get; set; }
        public AppSettings AppSettings { get; set; }
        public LoggerOptions LoggerOptions { get; set; }
        public OpcSettings OpcSettings { get; set; }
        public SentryOptions SentryOptions { get; set; }
    }
}

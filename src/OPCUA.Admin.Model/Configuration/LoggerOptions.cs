/*
 * Carries a single string setting that names a log folder.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class LoggerOptions
    {
        public string LogFolder { get; set; }
    }
}

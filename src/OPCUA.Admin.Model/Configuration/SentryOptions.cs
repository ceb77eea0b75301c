/*
 * Holds Sentry client settings: DSN, debug flag, trace sample rate as a fraction from 0 to 1,
 * global-mode flag, release and server names.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class SentryOptions
    {
        public string Dsn { get; set; }
        public bool Debug { get; set; }
        public double TracesSampleRate { get; set; }
        public bool IsGlobalModeEnabled { get; set; }
        public string Release { get; set; }
        public string ServerName { get; set; }
    }
}

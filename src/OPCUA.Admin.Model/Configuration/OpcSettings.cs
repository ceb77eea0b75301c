/*
 * Holds OPC connection settings: endpoint, start node, license key, credentials, and two security
 * choices stored as plain integers.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class OpcSettings
    {
        public string Url { get; set; }
        public string InitialNode { get; set; }
        public string LicenseKey { get; set; }
        public int SecurityMode { get; set; }
        public int SecurityAlgorithm { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }
}

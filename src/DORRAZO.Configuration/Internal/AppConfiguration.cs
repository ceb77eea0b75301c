/*
 * Plain holder with no logic for settings: a database connection (source, catalog, credentials),
 * an application server, and an OPC server with its start node and credentials; both security
 * choices are stored as ints.
 */
namespace DORRAZO.Configuration.Internal
{
    /// <summary>
    /// Valores leídos del archivo ini de DorraZo.
    /// </summary>
    internal class AppConfiguration
    {
        public string DataSource { get; set; }
        public string InitialCatalog { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ApplicationServer { get; set; }
        public string OpcServer { get; set; }
        public string OpcInitialNode { get; set; }
        public string OpcUser { get; set; }
        public string OpcPassword { get; set; }
        public int SecurityMode { get; set; }
        public int SecurityAlgorithm { get; set; }
    }
}

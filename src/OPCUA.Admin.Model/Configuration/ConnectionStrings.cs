/*
 * Carries a single connection string as a settable string property.
 */
namespace OPCUA.Admin.Model.Configuration
{
    public class ConnectionStrings
    {
        public string WinJALRATOEntities { get; set; }
    }
}

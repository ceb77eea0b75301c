// Stand-in for the license entity of DorraZo.License.Service.Artifact (the maker's library, not served):
// the fields the license window shows.
using System;

namespace DorraZo.License.Service.Artifact.Entity
{
    public class License
    {
        public string LicenseKey { get; set; }
        public int Quantity { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? ExpirationSupportDate { get; set; }
    }
}

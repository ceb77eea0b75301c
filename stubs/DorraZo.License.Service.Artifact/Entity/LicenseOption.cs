// Stand-in for the license options of DorraZo.License.Service.Artifact (the maker's library, not served),
// bound from the admin program's AppSettings section.
namespace DorraZo.License.Service.Artifact.Entity
{
    public class LicenseOption
    {
        public string Language { get; set; }
    }
}

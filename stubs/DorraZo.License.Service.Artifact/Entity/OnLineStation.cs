// Stand-in for the online-station entity of DorraZo.License.Service.Artifact (the maker's library, not served).
namespace DorraZo.License.Service.Artifact.Entity
{
    public class OnLineStation
    {
        public string StationName { get; set; }
        public bool? GoOffLine { get; set; }
    }
}

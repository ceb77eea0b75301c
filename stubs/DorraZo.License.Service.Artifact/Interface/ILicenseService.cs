// Stand-in for the license client interface of DorraZo.License.Service.Artifact (the maker's library, not served):
// only the calls that RenneZo's license window makes.
using System.Collections.Generic;
using System.Threading.Tasks;
using DorraZo.License.Service.Artifact.Entity;

namespace DorraZo.License.Service.Artifact.Interface
{
    public interface ILicenseService
    {
        Task<Entity.License> GetLicenseData(string licenseKey);

        Task<bool> ApplyLicense(string licenseKey);

        Task<Entity.License> GetActiveLicense();

        Task<string> GetPrelicenseData();

        Task<IEnumerable<OnLineStation>> GetStationsOnLine();

        Task GoOffLineStation(string stationName);

        Task Disconnect(string stationName);
    }
}

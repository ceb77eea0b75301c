// Stand-in for the maker's license client (DorraZo.License.Service.Artifact) and the license server behind it,
// which cannot be had here. It answers as a server that always refuses: no license data for any key,
// applying fails, no active license, the pre-license request is refused, no online stations,
// go-offline and disconnect are refused. Nothing (setting, file, key) makes it accept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorraZo.License.Service.Artifact.Entity;
using DorraZo.License.Service.Artifact.Interface;

namespace DorraZo.License.Service.Artifact
{
    public class LicenseService : ILicenseService
    {
        public Task<Entity.License> GetLicenseData(string licenseKey)
        {
            return Task.FromResult<Entity.License>(null);
        }

        public Task<bool> ApplyLicense(string licenseKey)
        {
            return Task.FromResult(false);
        }

        public Task<Entity.License> GetActiveLicense()
        {
            return Task.FromResult<Entity.License>(null);
        }

        public Task<string> GetPrelicenseData()
        {
            return Task.FromException<string>(Refused("pre-license data"));
        }

        public Task<IEnumerable<OnLineStation>> GetStationsOnLine()
        {
            return Task.FromResult(Enumerable.Empty<OnLineStation>());
        }

        public Task GoOffLineStation(string stationName)
        {
            return Task.FromException(Refused($"go off line for station '{stationName}'"));
        }

        public Task Disconnect(string stationName)
        {
            return Task.FromException(Refused($"disconnect of station '{stationName}'"));
        }

        private static Exception Refused(string request)
        {
            return new InvalidOperationException($"The license server refused the {request}.");
        }
    }
}

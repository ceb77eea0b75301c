/*
 * Loads the active license from the license service each time the view is activated and exposes it
 * as License for display. While loading it sets the shared Working flag, and it shows an error
 * dialog if the call fails.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using DorraZo.License.Service.Artifact.Entity;
using DorraZo.License.Service.Artifact.Interface;
using RenneZo.Extension;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// VM for ViewData License
    /// </summary>
    public class ViewLicenseViewModel : BaseViewModel
    {
        private readonly ILicenseService _service;

        private License _license;

        /// <summary>
        /// Data base license.
        /// </summary>
        public License License
        {
            get => _license;
            set
            {
                _license = value;
                RaisePropertyChanged(nameof(License));
            }
        }

        public ViewLicenseViewModel()
        {
            _service = LicenseApp.Instance.ServiceProvider.GetRequiredService<ILicenseService>();
        }

        /// <summary>
        /// Get active license from data base 
        /// </summary>
        public async void Activated()
        {
            try
            {
                // Working is set inside the try so the finally block resets it even when the call
                // fails.
                Working = true;
                // If the call throws, License keeps whatever was loaded before.
                License = await _service.GetActiveLicense();
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.ErrorGetActiveLicense, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }
    }
}

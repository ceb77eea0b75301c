/*
 * A view model that lets the user enter a license key, look it up through the license service, and
 * apply it. Typing a different key clears the previous lookup result. CheckLicense fills License
 * and sets ValidLicense, which in turn sets InvalidLicense, depending on whether the service
 * returned data. ApplyLicense asks the service to apply the key and resets the fields on success.
 * Both commands drive the shared Working flag and report failures in a dialog. Activated and
 * Deactivated reset the fields, so each visit starts empty.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.DependencyInjection;
using DorraZo.License.Service.Artifact.Entity;
using DorraZo.License.Service.Artifact.Interface;
using RenneZo.Extension;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// VM for ApplyLicneseView
    /// </summary>
    public class ApplyLicenseViewModel : BaseViewModel
    {
        private readonly ILicenseService _service;
        
        private string _licenseKey;

        /// <summary>
        /// Entered License
        /// </summary>
        public string LicenseKey
        {
            get => _licenseKey;
            set
            {
                // Only a changed key drops the earlier check result. Setting ValidLicense to null
                // also sets InvalidLicense to null through its setter.
                if (value != _licenseKey)
                {
                    /* Clean Current License Data loaded from data base */
                    ValidLicense = null;
                }
                _licenseKey = value;
                RaisePropertyChanged(nameof(LicenseKey));
                // CanCheck is computed from LicenseKey, so bindings must be told it changed too.
                // It is true only for a non-empty key of exactly 41 characters, so a 40-character
                // key leaves checking disabled.
                RaisePropertyChanged(nameof(CanCheck));
            }
        }

        /// <summary>
        /// Flags for checking license enabled
        /// </summary>
        public bool CanCheck => !string.IsNullOrEmpty(LicenseKey) && LicenseKey.Length == 41;

        private bool? _validLicense;

        /// <summary>
        /// True if the license is valid
        /// </summary>
        public bool? ValidLicense
        {
            get => _validLicense;
            set
            {
                _validLicense = value;
                RaisePropertyChanged(nameof(ValidLicense));
                // InvalidLicense mirrors ValidLicense: true gives false, false gives true, and
                // null stays null, so views bound to either one stay in step.
                InvalidLicense = _validLicense != null ? !_validLicense : null;
            }
        }

        private bool? _invalidLicense;

        /// <summary>
        /// True if the license is not valid
        /// </summary>
        public bool? InvalidLicense
        {
            get => _invalidLicense;
            set
            {
                _invalidLicense = value;
                RaisePropertyChanged(nameof(InvalidLicense));
            }
        }

        private License _license;

        /// <summary>
        /// License data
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

        /// <summary>
        ///  Command to check License
        /// </summary>
        private ICommand _checkLicenseCommand;

        /// <summary>
        /// Get check license command.
        /// </summary>
        public ICommand ChekLicenseCommand => _checkLicenseCommand ?? (_checkLicenseCommand = new RelayCommand(CheckLicense, false));

        /// <summary>
        /// Command to apply license
        /// </summary>
        private ICommand _applyLicenseCommand;

        /// <summary>
        /// Get apply license command
        /// </summary>
        public ICommand ApplyLicenseCommand => _applyLicenseCommand ??
                                               (_applyLicenseCommand = new RelayCommand(ApplyLicense, false));
        
        public ApplyLicenseViewModel()
        {
            // GetRequiredService throws if ILicenseService is not registered, so construction
            // fails instead of leaving a null service.
            _service = LicenseApp.Instance.ServiceProvider.GetRequiredService<ILicenseService>();
        }

        public void Activated()
        {
            
            CleanFields();
        }


        public void Deactivated()
        {
            CleanFields();
        }

        /// <summary>
        /// Runs as async void from the RelayCommand, so every exception is caught here; an escape
        /// would not reach the command.
        /// </summary>
        private async void CheckLicense()
        {
            Working = true;

            try
            {
                License = await _service.GetLicenseData(LicenseKey);
                // A null result from the service gives ValidLicense false and InvalidLicense true.
                // If the call throws, License and ValidLicense keep their earlier values and the
                // error dialog is shown.
                ValidLicense = License != null;
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.CheckLicenseError, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        private async void ApplyLicense()
        {
            Working = true;

            try
            {
                var result = await _service.ApplyLicense(LicenseKey);
                // A false result is turned into an exception, so it takes the same error-dialog
                // path as a failed call.
                if (!result)
                {
                    throw new Exception();
                }

                await ShowMessage(Resources.Resource.ApplyLinceseSuccess, Resources.Resource.ApplyLicense);
                // The fields are cleared only after the success dialog is closed, because awaiting
                // ShowMessage waits for that.
                CleanFields();
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.ApplyLinceseError, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        private void CleanFields()
        {
            // Emptying a non-empty key already nulls ValidLicense through the LicenseKey setter.
            // The explicit reset below covers the case where the key was already empty.
            LicenseKey = string.Empty;
            License = null;
            ValidLicense = null;
        }
    }
}

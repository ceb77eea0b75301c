/*
 * A window-level view model that holds the license options and the window-wide Loading flag, which
 * the tabs set through BaseViewModel.Working. Its close command is forwarded to CloseAction, which
 * the window sets to its own Close.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.Options;
using DorraZo.License.Service.Artifact.Entity;
using RenneZo.Extension;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// VM for license window.
    /// </summary>
    public class LicenseWindowViewModel : BaseViewModel
    {
        #region Properties
        
        public IOptions<LicenseOption> LicenseOptions { get; set; }
        
        private bool _loading;

        /// <summary>
        /// Loading flag for local window.
        /// </summary>
        public bool Loading
        {
            get => _loading;
            set
            {
                _loading = value;
                // Raised so the busy indicator bound to Loading updates whenever any tab toggles
                // Working.
                RaisePropertyChanged(nameof(Loading));
            }
        }
        
        /// <summary>
        /// Action for children to close the window.
        /// </summary>
        public Action CloseAction { get; set; }
        
        #endregion

        #region Commands
        
        /// <summary>
        /// Command to close window.
        /// </summary>
        private ICommand _closeCommand;

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(CloseWindow, false));
        
        #endregion
        
        public LicenseWindowViewModel(IOptions<LicenseOption> options)
        {
            LicenseOptions = options;
            // Registers itself as the locator's window view model, which is where every tab's
            // Working reads and writes. A later instance replaces this one as the target.
            VmLocator.GetInstance.LicenseViewModel = this;
        }

        #region Command Methods

        private void CloseWindow()
        {
            // If no action has been attached, the command does nothing instead of throwing.
            CloseAction?.Invoke();
        }

        #endregion

    }
}

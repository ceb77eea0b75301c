/*
 * A base class for the tab view models that supplies a shared busy flag and a dialog helper.
 * Working reads and writes Loading on the window view model registered in VmLocator, so every tab
 * drives one window-wide indicator. That window view model must exist before Working is used.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using MaterialDesignThemes.Wpf;
using RenneZo.Extension;
using RenneZo.Views.Dialog;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// Parent for all view models. Exposes common methods and objects. 
    /// </summary>
    public abstract class BaseViewModel : ViewModelBase
    {
        private const string DIALOG_NAME = "LicenseDialog";
        
        /// <summary>
        /// Loading flag
        /// </summary>
        public bool Working
        {
            get => VmLocator.GetInstance.LicenseViewModel.Loading;
            set => VmLocator.GetInstance.LicenseViewModel.Loading = value;
        }
        
        protected Task<object> ShowMessage(string message, string tittle)
        {
            // Shows the dialog in the DialogHost named by DIALOG_NAME. The returned task completes
            // when the dialog closes, so callers that await it pause until then.
            return DialogHost.Show(new Views.Dialog.Dialog { Message = { Text = message }, Tittle = { Text = tittle }}, DIALOG_NAME);
        }
    }
}

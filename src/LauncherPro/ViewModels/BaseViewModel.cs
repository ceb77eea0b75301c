/*
 * Base for view models that adds one helper, which shows a NotificationDialog with a message and
 * title in the DialogHost named "RootDialog" and returns a task that completes when the dialog
 * closes.
 */
using GalaSoft.MvvmLight;
using LauncherPro.Extension.Dialogs;
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;

namespace LauncherPro.ViewModels
{
    /// <summary>
    /// View Model base
    /// </summary>
    public abstract class BaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Must match the Identifier of a DialogHost in the window; otherwise DialogHost.Show finds
        /// no host.
        /// </summary>
        private const string DIALOG_NAME = "RootDialog";


        protected Task<object> ShowNotification(string message, string tittle)
        {
            var notificationDialog = new NotificationDialog
            {
                Message = { Text = message },
                Tittle = { Text = tittle }
            };

            // The returned task completes only when the dialog is closed. Callers that await it
            // pause until then, and callers that ignore it go on at once.
            return DialogHost.Show(notificationDialog, DIALOG_NAME);
        }
    }
}

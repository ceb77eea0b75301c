/*
 * Shared base for the admin view models: the current user, the busy flag and snackbar messages are
 * read from or written to the main view model obtained through ViewModelLocator, so every view
 * model shares one copy of each. The dialog helpers build a notification or yes/no dialog and show
 * it through MaterialDesign's DialogHost; the returned task completes when the dialog closes and
 * carries its close parameter.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using OPCUA.Admin.Extension.Dialogs;
using OPCUA.Admin.Model;
using OPCUA.Admin.View.Extension;

namespace OPCUA.Admin.View.ViewModels
{
    public abstract class BaseViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Identifier of the DialogHost used by the helpers that take no host name; the view must
        /// declare a host with this identifier.
        /// </summary>
        private const string DIALOG_NAME = "RootDialog";
        
        protected User CurrentUser
        {
            get => ViewModelLocator.GetInstance.MainViewModel.User;
            set => ViewModelLocator.GetInstance.MainViewModel.User = value;
        }
        
        /// <summary>
        /// One shared progress flag: any view model that clears it hides the indicator for all of
        /// them.
        /// </summary>
        protected bool IsBusy
        {
            get => ViewModelLocator.GetInstance.MainViewModel.ShowProgress;
            set => ViewModelLocator.GetInstance.MainViewModel.ShowProgress = value;
        }

        protected void AddMessageQueue(string message)
        {
            ViewModelLocator.GetInstance.MainViewModel.SnackbarMessageQueue.Enqueue(message);
        }

        protected Task<object?> ShowNotification(string message, string tittle)
        {
            var dialog = new NotificationDialog()
            {
                Message =
                {
                    Text = message
                },
                Tittle =
                {
                    Text = tittle
                }
            };

            return DialogHost.Show(dialog, DIALOG_NAME);
        }
        
        /// <summary>
        /// Same as the overload above, but shown in a DialogHost chosen by the caller.
        /// </summary>
        protected Task<object?> ShowNotification(string message, string tittle, string hostName)
        {
            var dialog = new NotificationDialog()
            {
                Message =
                {
                    Text = message
                },
                Tittle =
                {
                    Text = tittle
                }
            };

            return DialogHost.Show(dialog, hostName);
        }

        protected Task<object?> ShowAskYesNo(string message, string tittle)
        {
            var dialog = new AskYesNoDialog()
            {
                Message =
                {
                    Text = message
                },
                Tittle =
                {
                    Text = tittle
                }
            };

            return DialogHost.Show(dialog, DIALOG_NAME);
        }
        
        protected Task<object?> ShowUserControl(UserControl userControl)
        {
            return DialogHost.Show(userControl, DIALOG_NAME);
        }
    }
}

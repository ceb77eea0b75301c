/*
 * Drives the login screen: the user types a name and password and the Login command checks them
 * through the injected ILoginWinJALRATO use case. On success the user is stored in the shared app
 * instance and in the base view-model, an audit entry is saved and a navigation message sends the
 * shell to the collection plan explorer. IsWorking gates the button, its text and the text boxes
 * while the check runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Model;
using OPCUA.Admin.Service.Interface;
using OPCUA.Admin.Usecase.Interface;
using OPCUA.Admin.View.Extension;
using OPCUA.Admin.View.Interface;
using Microsoft.Extensions.Logging;

namespace OPCUA.Admin.View.ViewModels
{
    public class LoginViewModel : BaseViewModel, IView
    {

        private readonly ILogger<LoginViewModel> _logger;
        private readonly IAuditService _auditService;
        private readonly ILoginWinJALRATO _loginWinJALRATO;
  
        private string _userName;
        private string _password;
        private bool _isWorking;
        private ICommand _loginCommand;

        public static string ViewName => "Login";
        public string UserName { 
            get => _userName; 
            set 
            {
                _userName = value;
                RaisePropertyChanged("UserName");
                // CanLogin depends on UserName, so the button is re-evaluated on every keystroke.
                RaisePropertyChanged("CanLogin");
            } 
        }

        public string Password
        {
            get => _password; 
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        public bool IsWorking
        {
            get => _isWorking; 
            set
            {
                _isWorking= value;
                RaisePropertyChanged("IsWorking");
                // Raises the derived properties ButtonText, CanLogin and TextEnabled, which all
                // read _isWorking.
                RaisePropertyChanged("ButtonText");
                RaisePropertyChanged("CanLogin");
                RaisePropertyChanged("TextEnabled");

            }
        }
        /// <summary>
        /// Example: with UserName "a" and no check running this is true; as soon as IsWorking turns
        /// true it becomes false, which blocks a second submit.
        /// </summary>
        public bool CanLogin => !string.IsNullOrEmpty(UserName) && !_isWorking;


        public string ButtonText => _isWorking == false ? Language.GetInstance.GetString("Login") : Language.GetInstance.GetString("Checking");

        public bool TextEnabled => !_isWorking;

        public ICommand LoginCommand => _loginCommand ?? (_loginCommand = new RelayCommand(Login));

        public LoginViewModel(
            ILogger<LoginViewModel> logger,
            IAuditService auditService,
            ILoginWinJALRATO loginWinJALRATO
            )
        {
            this._logger = logger;
            this._auditService = auditService;
            this._loginWinJALRATO = loginWinJALRATO;
        }

        public void Activated(object state)
        {
            // Runs each time the shell shows this view, so the name box starts empty and CanLogin
            // starts false.
            UserName = "";
        }

        public void Deactivated()
        {}

        /// <summary>
        /// The async void method is the command target, so every failure is caught here; the
        /// finally block resets IsWorking on the early return and on an exception too.
        /// </summary>
        public async void Login()
        {
            IsWorking = true;
            try
            {
                // A null user means the credentials were rejected; an exception means the check
                // itself failed.
                User user = await _loginWinJALRATO.Execute(UserName, Password);

                if (user == null)
                {
                    IsWorking = false;
                    await ShowNotification(Language.GetInstance.GetString("InvalidCredentials"), Language.GetInstance.GetString("LoginFailed"));
                    return;
                }

                // Sets the user both in the app-wide singleton and in the base view-model before
                // the audit call and the navigation.
                WinJALRATOApp.GetInstance.User = user;
                CurrentUser = user; 

                await _auditService.SaveAuditLoggin( user.Name);

                IsWorking = false;

                // The shell's OnNavigate handler switches to the collection plan explorer.
                Messenger.Default.Send(new NavigateMessage(CollectionPlanExplorerViewModel.ViewName));

            }catch (Exception ex)
            {
                string msg = Language.GetInstance.GetString("ErrorLogin");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(ex, msg);
            }finally
            {
                IsWorking = false;
            }
        }
    }
}

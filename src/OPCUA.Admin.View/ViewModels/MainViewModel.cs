/*
 * Hosts the shell: it holds the current view, the side menu, the logged-in user and the UI
 * language. Navigation goes through NavigateMessage: menu selection, login and logout send one,
 * OnNavigate receives it and LoadView asks SetupView for the control, calling Deactivated on the
 * old IView data context and Activated on the new one. The language is read from user settings at
 * startup; each change swaps the merged resource dictionary, saves the code, reloads the open view
 * and rebuilds the menu so every translated text is read again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MaterialDesignThemes.Wpf;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Model;
using OPCUA.Admin.View.Extension;
using OPCUA.Admin.View.Interface;
using OPCUA.Admin.View.Model;
using RenneZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using MenuItem = OPCUA.Admin.View.Model.MenuItem;

namespace OPCUA.Admin.View.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly SetupView _setupView;
        private readonly ILogger<MainViewModel> _logger;

        /// <summary>
        /// The control shown in the content area; its Name also serves as the resource key for the
        /// title.
        /// </summary>
        private FrameworkElement _currentView;
        /// <summary>
        /// Name of the last loaded view, used to skip navigations to the view already shown.
        /// </summary>
        private string _currentViewName;
        private bool _showProgress;
        private MenuItem _selectedItem;
        private User _user;
        private bool _menuOpen;
        private LanguageWrapper _currentLanguage;
        private ObservableCollection<LanguageWrapper> _languages;
        /// <summary>
        /// The language dictionary merged last, kept so it can be removed when the language
        /// changes.
        /// </summary>
        private ResourceDictionary _languageDictionary;

        private ICommand _openLicenseCommand;

        private ICommand _logginOutCommand;

        private ObservableCollection<MenuItem> _menuItems = new ObservableCollection<MenuItem>();

        public bool MenuOpen
        {
            get { return _menuOpen; }
            set
            {
                _menuOpen = value;
                RaisePropertyChanged(nameof(MenuOpen));
            }
        }

        public User User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                RaisePropertyChanged(nameof(User));
                // MenuEnabled and UserName derive from _user, so they are announced with it.
                RaisePropertyChanged(nameof(MenuEnabled));
                RaisePropertyChanged(nameof(UserName));

            }
        }

        public FrameworkElement CurrentView
        {
            get => _currentView;
            set
            {
                // Only raises when the control changes, so setting the same view again triggers no
                // binding updates.
                if (!Equals(_currentView, value))
                {
                    _currentView = value;
                    RaisePropertyChanged(nameof(CurrentView));
                    RaisePropertyChanged(nameof(CurrentViewName));
                    RaisePropertyChanged(nameof(TittleView));
                }
            }
        }

        public LanguageWrapper CurrentLanguage
        {
            get => _currentLanguage;
            set
            {
                _currentLanguage = value;
                // Applying the language happens before the change is announced, so bindings read
                // the new dictionary.
                SetLanguage();
                RaisePropertyChanged(nameof(CurrentLanguage));
            }
        }

        public ObservableCollection<LanguageWrapper> Languages
        {
            get => _languages;
            set
            {
                _languages = value;
                RaisePropertyChanged(nameof(Languages));
            }
        }

        public ISnackbarMessageQueue SnackbarMessageQueue { get; set; }

        public string CurrentViewName => CurrentView?.Name;

        /// <summary>
        /// The menu is usable only with a logged-in user and while no progress is shown.
        /// </summary>
        public bool MenuEnabled => !_showProgress && _user != null;

        public bool ShowProgress
        {
            get => _showProgress;
            set
            {
                _showProgress = value;
                RaisePropertyChanged(nameof(MenuEnabled));
                RaisePropertyChanged(nameof(ShowProgress));
            }
        }

        /// <summary>
        /// Looks up the view's Name in the language dictionary, for example the key Login for the
        /// login view.
        /// </summary>
        public string TittleView => CurrentView == null ? string.Empty : Language.GetInstance.GetString(CurrentView.Name);

        public MenuItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    // Selecting a menu item sends a navigation message for it; ChangeView ignores
                    // null, so clearing the selection does not navigate.
                    ChangeView(_selectedItem);
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public string UserName => User?.Name ?? Language.GetInstance.GetString("NotLogged");

        public ObservableCollection<MenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                _menuItems = value;
                RaisePropertyChanged("MenuItems");
            }
        }

        public string AppTittle => Language.GetInstance.GetString("AppTittle");

        public ICommand OpenLicenseCommand => _openLicenseCommand ?? (_openLicenseCommand = new RelayCommand(OpenLicense));
        public ICommand LogginOutCommand => _logginOutCommand ?? (_logginOutCommand = new RelayCommand(LogginOut));

        public MainViewModel(
            SetupView setupView,
            ILogger<MainViewModel> logger
        ) {

            _setupView = setupView;
            _logger = logger;

            // Order matters: Languages must exist before GetLanguage picks one, and the handler
            // must be registered before GoToLogin sends its message or the first navigation would
            // go unheard.
            CreateMenu();
            LoadLanguages();
            GetLanguage();
            Messenger.Default.Register<NavigateMessage>(this, OnNavigate);

            // Publishes this instance through the locator singleton so other code can reach the
            // shell.
            Extension.ViewModelLocator.GetInstance.MainViewModel = this;

            GoToLogin();

        }

        private void LogginOut()
        {
            ShowProgress = true;
            // Clearing the user disables the menu and makes UserName show the NotLogged text.
            User = null;
            GoToLogin();
            ShowProgress = false;
        }

        private void GoToLogin()
        {
            Messenger.Default.Send(new NavigateMessage(LoginViewModel.ViewName));
        }

        public void CleanControl()
        {
            SelectedItem = null;
            CurrentView = null;
            // Clearing the name lets the next navigation load a view even if its name matches the
            // previous one.
            _currentViewName = string.Empty;
        }

        private void OnNavigate(NavigateMessage message)
        {
            // A message for the view already shown is dropped, so its view-model is not activated
            // twice.
            if (_currentViewName != message.TargetView)
            {
                LoadView(message);
            }
        }

        private void LoadView(NavigateMessage message)
        {
            ((IView)CurrentView?.DataContext)?.Deactivated();
            // SetupView resolves the control by name; its DataContext is cast to IView, so each
            // target view-model must implement IView.
            CurrentView = _setupView.GetView(message.TargetView);
            _currentViewName = message.TargetView;
            ((IView)CurrentView.DataContext).Activated(message.State);
            // Closes the side menu after every navigation.
            MenuOpen = false;
        }

        private void CreateMenu()
        {
            // DisplayName is read from the current dictionary at build time, so the menu is
            // rebuilt after each language change.
            MenuItems = new ObservableCollection<MenuItem>(
                new List<MenuItem>
                {
                    new MenuItem{ Name = CollectionPlanExplorerViewModel.ViewName, DisplayName = Language.GetInstance.GetString("ucCollectionPlanExplorer"), ImageSource="/Images/collection_plans.png"},
                    new MenuItem{ Name = AgentViewModel.ViewName, DisplayName=Language.GetInstance.GetString("ucAgent"), ImageSource="/Images/console.png"},
                    new MenuItem{ Name = ViewEventsViewModel.ViewName, DisplayName =Language.GetInstance.GetString("ucEvents"), ImageSource="/Images/change_log.png"}
                }
            );

        }

        private void ChangeView(MenuItem item)
        {
            if(item != null)
                Messenger.Default.Send(new NavigateMessage(item.Name));
        }

        private void OpenLicense()
        {
            App.ServiceProvider.GetService<LicenseWindow>().ShowDialog();
        }

        private void LoadLanguages()
        {
            Languages = new ObservableCollection<LanguageWrapper>
            {
                new LanguageWrapper {Code = "es", Name = "Español"},
                new LanguageWrapper {Code = "en", Name ="English"},
            };
        }

        private void GetLanguage()
        {
            // Falls back to es when the stored code is empty. The code must match one of the two
            // entries in Languages, since First throws InvalidOperationException when nothing
            // matches.
            string languageCode = string.IsNullOrEmpty(Properties.Settings.Default.LanguageCode) ? "es" : Properties.Settings.Default.LanguageCode;
            CurrentLanguage = Languages.First(l => l.Code == languageCode);
        }

        private void SetLanguage()
        {
            // Uses the first listed language if none is selected.
            var initialCode = CurrentLanguage?.Code ?? Languages.First().Code;
            var dict = new ResourceDictionary
            {
                Source = new Uri("..\\Language\\" + initialCode + ".xaml", UriKind.Relative)
            };
            Language.GetInstance.SetDictionary(dict, initialCode);
            // The previous dictionary is removed before the new one is added, so only one language
            // dictionary stays merged and its keys are not overridden by an older one.
            Application.Current.Resources.MergedDictionaries.Remove(_languageDictionary);
            _languageDictionary = dict;
            Application.Current.Resources.MergedDictionaries.Add(dict);
            // Asks WPF to re-query CanExecute on commands.
            CommandManager.InvalidateRequerySuggested();

            SaveLanguage();

            RaisePropertyChanged(nameof(TittleView));
            RaisePropertyChanged(nameof(UserName));

            // Passes the stored name straight to LoadView, bypassing OnNavigate's same-name check,
            // so the open view is deactivated, rebuilt and reactivated with the new texts. During
            // construction CurrentView is still null, so nothing reloads.
            if (CurrentView != null) LoadView(new NavigateMessage(_currentViewName));

            CreateMenu();

        }

        private void SaveLanguage()
        {
            Properties.Settings.Default.LanguageCode = CurrentLanguage.Code;
            // Persists the choice to user-scoped settings so the next start picks it up in
            // GetLanguage.
            Properties.Settings.Default.Save();
        }

    }
}

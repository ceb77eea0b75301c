/*
 * Hosts the current screen as a FrameworkElement and switches it when a NavigateMessage arrives on
 * the default MvvmLight messenger. On construction it subscribes, registers itself with
 * ViewModelLocator and navigates to the configuration screen, so a view is shown as soon as the
 * window binds. Switching calls Deactivated on the old view's IView data context, then Activated
 * with the message state on the new one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using LauncherPro.Extension;
using LauncherPro.Interface;
using MaterialDesignThemes.Wpf;
using System.Windows;

namespace LauncherPro.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly SetupView _setupView;
        private FrameworkElement _currentView;
        private string _currentViewName;
        private bool _showProgress;

        public FrameworkElement CurrentView
        {
            get => _currentView;
            set
            {
                // Setting the same view again raises no change notifications.
                if (Equals(_currentView, value))
                {
                    return;
                }

                _currentView = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(CurrentViewName));
            }
        }

        public ISnackbarMessageQueue SnackbarMessageQueue { get; set; }


        /// <summary>
        /// Reads CurrentView, so it needs a view to be set; the constructor sets one before the
        /// window can bind.
        /// </summary>
        public string CurrentViewName => CurrentView.Name;

        public bool ShowProgress
        {
            get => _showProgress;
            set
            {
                _showProgress = value;
                RaisePropertyChanged();
            }
        }

        public MainViewModel(SetupView setupView)
        {
            _setupView = setupView;

            // Must come before GoToConfiguration, because Send delivers only to recipients already
            // registered.
            Messenger.Default.Register<NavigateMessage>(this, OnNavigate);

            ViewModelLocator.GetInstance.MainViewModel = this;
            GoToConfiguration();
        }


        private void GoToConfiguration()
        {
            Messenger.Default.Send(new NavigateMessage(ConfigurationViewModel.ViewName, null));
        }

        private void OnNavigate(NavigateMessage message)
        {
            // A message for the view already shown is ignored, so Activated is not rerun and no
            // state is reloaded.
            if (_currentViewName != message.TargetView)
            {
                ((IView)CurrentView?.DataContext)?.Deactivated();

                // The view returned for the target name must have an IView data context, because
                // the cast on the next step assumes it.
                CurrentView = _setupView.GetView(message.TargetView);
                _currentViewName = message.TargetView;

                ((IView)CurrentView.DataContext).Activated(message.State);
            }
        }
    }
}

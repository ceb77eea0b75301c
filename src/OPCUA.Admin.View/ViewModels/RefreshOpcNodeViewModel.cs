/*
 * Runs the OPC node refresh each time the view is activated: it fetches the node tree from the OPC
 * service, formats it through the local service and saves the formatted nodes. Each step appends a
 * translated line to a log shown as one text, and InProgress with HasError drives the derived
 * Done, DoneError, CloseEnabled and button text. On failure the error is logged, a notification
 * appears in the secondary dialog host and the retry command starts the whole sequence again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Service.Interface;
using OPCUA.Admin.View.Extension;
using OPCUA.Admin.View.Interface;
using Microsoft.Extensions.Logging;

namespace OPCUA.Admin.View.ViewModels
{
    public class RefreshOpcNodeViewModel : BaseViewModel, IView
    {
        private readonly IOpcLocalService _opcLocalService;
        private readonly IOpcService _opcService;
        private readonly ILogger<RefreshOpcNodeViewModel> _logger;
        private bool _inProgress;
        private bool _hasError;
        private ICommand _retryCommand;
        /// <summary>
        /// Holds already-translated lines; replaced rather than cleared on each run.
        /// </summary>
        private List<string> _messageLog = new List<string>();

        public bool InProgress { 
            get => _inProgress;
            set
            {
                _inProgress = value;
                RaisePropertyChanged(nameof(InProgress));
                RaisePropertyChanged(nameof(Done));
                RaisePropertyChanged(nameof(ButtonText));
                RaisePropertyChanged(nameof(DoneError));
                // Every derived flag reads InProgress, so each is raised here.
                RaisePropertyChanged(nameof(CloseEnabled));
            }
        }

        public bool HasError
        {
            get => _hasError;
            set
            {
                _hasError= value;
                RaisePropertyChanged(nameof(HasError));
                RaisePropertyChanged(nameof(Done));
                RaisePropertyChanged(nameof(DoneError));
                RaisePropertyChanged(nameof(CloseEnabled));
            }
        }

        /// <summary>
        /// Example: after a clean run the log has six lines joined by newline characters, from the
        /// StartTask text through the PleaseClose text.
        /// </summary>
        public string Message => string.Join('\n', _messageLog.ToArray());

        public bool Done => InProgress == false && HasError == false;

        public bool DoneError => InProgress == false && HasError == true;

        /// <summary>
        /// Example: while loading, Done and DoneError are both false, so close stays disabled;
        /// after the run exactly one of them is true.
        /// </summary>
        public bool CloseEnabled => Done || DoneError;

        public string ButtonText => _inProgress == false ? Language.GetInstance.GetString("Close") : Language.GetInstance.GetString("Loading");

        public ICommand RetryCommand => _retryCommand ?? (_retryCommand = new RelayCommand(Start));

        public RefreshOpcNodeViewModel(
            IOpcLocalService opcLocalService,
            IOpcService opcService,
            ILogger<RefreshOpcNodeViewModel> logger
            )
        {
            this._opcLocalService = opcLocalService;
            this._opcService = opcService;
            this._logger = logger;
        }

        public void Activated(object state)
        {
            Clean();
            // Each activation wipes the previous log and error state, then starts a fresh refresh.
            Start();
        }

        public void Deactivated()
        {
            _messageLog = new List<string>();
        }

        /// <summary>
        /// Also the retry command target. LoadData catches its own exceptions, so InProgress always
        /// returns to false.
        /// </summary>
        public async void Start()
        {
            InProgress = true;
            await LoadData();
            InProgress = false;
        }

        private async System.Threading.Tasks.Task LoadData()
        {
            try
            {
                // Resetting the error here lets a retry leave the failed state before the new
                // attempt runs.
                HasError = false;
                _messageLog = new List<string>();
                AddMessage("StartTask");
                AddMessage("GetOpcNode");
                var tree = await _opcService.GetTree();
                AddMessage("FormattingNode");
                // Formats the fetched tree, passing an empty string as the second argument, before
                // the nodes are saved.
                var nodes = await _opcLocalService.GetFormatedNode(tree, "");
                AddMessage("SaveNode");
                await _opcLocalService.SaveNodes(nodes);
                AddMessage("Done");
                AddMessage("PleaseClose");
            }
            catch(Exception ex)
            {
                // The log keeps the lines of the steps that finished, followed by the retry text,
                // so the user sees where it stopped.
                HasError = true;
                AddMessage("ErrorRetryMessage");

                var msg = Language.GetInstance.GetString("ErrorLoadOpcNode");
                // Shown in SecondaryDialogHost rather than the default host.
                await ShowNotification(msg, Language.GetInstance.GetString("Error"), "SecondaryDialogHost"); ;
                _logger.LogError(ex, msg);
            }
        }

        private void AddMessage(string message)
        {
            // The argument is a resource key; the stored line is its translation at the moment it
            // is added.
            _messageLog.Add(Language.GetInstance.GetString(message));
            RaisePropertyChanged(nameof(Message));
        }

        private void Clean()
        {
            HasError = false;
            _messageLog = new List<string>();
            // Message is computed from the list, so replacing the list needs an explicit
            // notification.
            RaisePropertyChanged(nameof(Message));
        }
    }
}

/*
 * Backs an error window for an exception: it keeps the exception's full text and lets the user
 * show or hide it, copy it to the clipboard or close. The view supplies CloseAction, and the
 * commands are created lazily on first read so a binding always gets the same instance.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace OPCUA.Admin.View.ViewModels
{
    public class CustomErrorViewModel : ViewModelBase
    {
        private bool _messageVisible;
        private string _exceptionMessage;
        private ICommand _showHideCommand;
        private ICommand _closeCommand;
        private ICommand _toClipBoardCommand;

        public string ExceptionMessage
        {
            get => _exceptionMessage;
            set
            {
                _exceptionMessage = value;
                RaisePropertyChanged(nameof(ExceptionMessage));
            }
        }

        public bool MessageVisible
        {
            get => _messageVisible;
            set
            {
                _messageVisible = value;
                RaisePropertyChanged(nameof(MessageVisible));
            }
        }

        /// <summary>
        /// Computed from the field, so it only refreshes when ShowHideMsg raises its name by hand.
        /// </summary>
        public bool ViewExceptionEnable => !_messageVisible;

        public Action CloseAction { get; set; }

        public ICommand ShowHideCommand => _showHideCommand ?? (_showHideCommand = new RelayCommand(ShowHideMsg));

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(CloseApp));

        public ICommand ToClipBoardCommand => _toClipBoardCommand ?? (_toClipBoardCommand = new RelayCommand(CopyMessegeToClipBoard));

        public CustomErrorViewModel(Exception ex)
        {
            // ToString gives the exception type, message and stack trace, including inner
            // exceptions, not just the message.
            ExceptionMessage = ex.ToString();
        }

        private void ShowHideMsg()
        {
            MessageVisible = !_messageVisible;
            // ViewExceptionEnable has no setter of its own, so it must be announced here or the
            // bound control keeps its old state.
            RaisePropertyChanged("ViewExceptionEnable");
        }

        private void CloseApp()
        {
            // Does nothing when the owning window has not assigned CloseAction.
            CloseAction?.Invoke();
        }

        private void CopyMessegeToClipBoard()
        {
            Clipboard.SetText(ExceptionMessage);
        }
    }
}

/*
 * Lists audit events for the events view with a filter by action and date range, and shows one
 * selected event in a side drawer. Activation loads the localized action list and resets the
 * filter, which also runs the first query; the filter command queries again with the current
 * values. IsBusy covers each query, and a failed query shows a notification and leaves the
 * previous rows in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DORRAZO.Audit.Entity;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Helper.Wpf.Utilities;
using OPCUA.Admin.Service.Interface;
using OPCUA.Admin.View.Interface;
using OPCUA.Admin.View.Model;

namespace OPCUA.Admin.View.ViewModels
{
    public class ViewEventsViewModel : BaseViewModel, IView
    {
        private readonly IAuditService _auditService;
        private bool _drawerOpen;
        /// <summary>
        /// Maps each ActionEnum value to its localized label for the action picker.
        /// </summary>
        private Dictionary<ActionEnum, string> _actions;
        /// <summary>
        /// Null means no action filter; the query then gets a null key.
        /// </summary>
        private KeyValuePair<ActionEnum, string>? _selectedAction;
        private DateTime _dateFrom;
        private DateTime _dateTo;

        private ObservableCollection<AuditWrapper> _auditRows;
        private AuditWrapper _selectedAuditRow;
        private ICommand _filterCommand;
        private ICommand _cleanFilterCommand;
        private ICommand _openDrawerCommand;
        private ICommand _closeDrawerCommand;

        public static string ViewName = "ViewEvents";

        public bool DrawerOpen
        {
            get => _drawerOpen;
            set
            {
                _drawerOpen = value;
                RaisePropertyChanged(nameof(DrawerOpen));
            }
        }

        public Dictionary<ActionEnum, string> Actions
        {
            get => _actions;
            set
            {
                _actions = value;
                RaisePropertyChanged(nameof(Actions));
            }
        }

        public KeyValuePair<ActionEnum, string>? SelectedAction
        {
            get => _selectedAction;
            set
            {
                _selectedAction = value;
                RaisePropertyChanged(nameof(SelectedAction));
            }
        }

        public ObservableCollection<AuditWrapper> AuditRows
        {
            get => _auditRows;
            set
            {
                _auditRows = value;
                RaisePropertyChanged(nameof(AuditRows));
            }
        }

        public DateTime DateFrom
        {
            get => _dateFrom;
            set
            {
                _dateFrom = value;
                RaisePropertyChanged(nameof(DateFrom));
            }
        }

        public DateTime DateTo
        {
            get => _dateTo; 
            set
            {
                _dateTo = value;
                RaisePropertyChanged(nameof(DateTo));
            }
        }

        public AuditWrapper SelectedAuditRow
        {
            get => _selectedAuditRow;
            set
            {
                _selectedAuditRow = value;
                RaisePropertyChanged(nameof(SelectedAuditRow));
            }
        }

        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = new RelayCommand(Filter));

        public ICommand CleanFilterCommand => _cleanFilterCommand ?? (_cleanFilterCommand = new RelayCommand(CleanFilter));
        public ICommand OpenDrawerCommand => _openDrawerCommand ?? (_openDrawerCommand = new RelayCommand<AuditWrapper>(OpenDrawer));

        public ICommand CloseDrawerCommand => _closeDrawerCommand ?? (_closeDrawerCommand = new RelayCommand(CloseDrawer));
        
        public ViewEventsViewModel(IAuditService auditService) 
        {
            _auditService = auditService;
        }

        public void Activated(object state)
        {
            // The dictionary is rebuilt on each activation, so labels follow the current language.
            Actions = EnumUtility.ToDictionaryLocalized<ActionEnum>();
            CleanFilter();
        }


        public void Deactivated()
        {
        }

        /// <summary>
        /// Resets to the last month up to now with no action selected, then reloads. AddMonths
        /// clamps the day to the length of the target month, so the 31st moves to the last day of a
        /// shorter month.
        /// </summary>
        private async void CleanFilter()
        {
            IsBusy = true;
            // DateTo is set before DateFrom, and both come from DateTime.Now, which includes the
            // time of day.
            DateTo = DateTime.Now;
            DateFrom = DateTime.Now.AddMonths(-1);
            SelectedAction = null;
            await LoadData();
            IsBusy = false;
        }

        /// <summary>
        /// Queries with whatever dates and action are currently bound, with no check that DateFrom
        /// precedes DateTo.
        /// </summary>
        private async void Filter()
        {
            IsBusy = true;
            await LoadData();
            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                // Reads the fields behind the bound properties; _selectedAction?.Key passes null
                // when nothing is selected.
                var rows = await _auditService.Get(_selectedAction?.Key, _dateFrom, _dateTo);
                // A new collection is assigned rather than the old one filled, so the grid rebinds
                // once.
                AuditRows = new ObservableCollection<AuditWrapper>(
                                rows.Select(s => new AuditWrapper()
                                {
                                    AuditRow = s
                                })
                    );
            }
            catch (Exception)
            {
                // Any exception is swallowed after the notification; AuditRows keeps its earlier
                // contents.
                await ShowNotification(Language.GetInstance.GetString("ErrorRetryMessage"), Language.GetInstance.GetString("Error"));
            }
        }

        private void OpenDrawer(AuditWrapper auditRow)
        {
            // The command parameter is the clicked row; it is stored before the drawer opens so
            // the drawer binds to it.
            SelectedAuditRow = auditRow;
            DrawerOpen = true;
        }

        private void CloseDrawer()
        {
            DrawerOpen = false;
            // Closes first, then clears the row the drawer was showing.
            SelectedAuditRow = null;
        }
    }
}

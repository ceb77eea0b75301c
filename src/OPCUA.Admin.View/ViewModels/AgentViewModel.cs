/*
 * Drives the agent screen: it lists the agents returned by IAgentService, keeps them current with
 * a two-second polling loop, and lets the user stop, start or reset collection plans on an agent
 * or assign a new plan through a drawer. Activated loads the agents once and then starts the loop,
 * and Deactivated cancels it. LoadData is the one path that merges service data into the Agents
 * collection, and every command reloads through it after its service call succeeds. The drawer's
 * state (the target agent, the full plan list and the search text) lives in fields shared by
 * AddCollection, SearchCollection and SelectCollectionPlan.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.Logging;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Service.Interface;
using OPCUA.Admin.View.Interface;
using OPCUA.Admin.View.Model;
using Application = System.Windows.Application;

namespace OPCUA.Admin.View.ViewModels
{
    /// <summary>
    /// This class is used to adapt the model to the MVVM pattern
    /// </summary>
    public class AgentViewModel : BaseViewModel, IView
    {
        public static String ViewName = "Agent";

        /// <summary>
        /// Injected through the constructor; _agentService serves agent reads and commands, while
        /// _collectionPlanServices only supplies the plans offered in the drawer.
        /// </summary>
        private readonly IAgentService _agentService;
        private readonly ICollectionPlanServices _collectionPlanServices;
        private readonly ILogger<AgentViewModel> _logger;

        /// <summary>
        /// Backing list that LoadData updates in place; it is replaced wholesale only by Activated
        /// and when agents disappear from the service.
        /// </summary>
        private ObservableCollection<AgentWrapper> _agents;

        private bool _drawerOpen;
        /// <summary>
        /// Full list of ready plans fetched when the drawer opens; searches always filter from this
        /// list, while CollectionPlans holds the subset currently shown.
        /// </summary>
        private List<CollectionPlanWork> _allCollections;
        private ObservableCollection<CollectionPlanWork> _collections;
        private CollectionPlanWork _selectedCollectionPlan;
        /// <summary>
        /// Created by EnableRefresh and cancelled by Deactivated to stop the polling loop.
        /// </summary>
        private CancellationTokenSource _updateTaskCancellationTokenSource;
        /// <summary>
        /// Agent the drawer was opened for, kept from AddCollection until SelectCollectionPlan and
        /// cleared when the drawer closes.
        /// </summary>
        private AgentWrapper _selectedAgent;
        private string _seachCollection;

        #region Property

        public ObservableCollection<AgentWrapper> Agents
        {
            get => _agents;

            set
            {
                _agents = value;
                RaisePropertyChanged("Agents");
            }
        }

        public ObservableCollection<CollectionPlanWork> CollectionPlans
        {
            get => _collections;

            set
            {
                _collections = value;
                RaisePropertyChanged("CollectionPlans");
            }
        }

        public bool DrawerOpen
        {
            get => _drawerOpen;
            set
            {
                _drawerOpen = value;
                RaisePropertyChanged("DrawerOpen");
            }
        }

        public CollectionPlanWork SelectedCollectionPlan
        {
            get => _selectedCollectionPlan;
            set
            {
                _selectedCollectionPlan = value;
                RaisePropertyChanged("SelectedCollectionPlan");
                RaisePropertyChanged("AcceptSelectCollection");
            }
        }

        /// <summary>
        /// Computed from SelectedCollectionPlan, whose setter also raises the change for this
        /// property, so bindings on it follow the selection.
        /// </summary>
        public bool AcceptSelectCollection => SelectedCollectionPlan != null;
        public string SearchCollection
        {
            get => _seachCollection;
            set
            {
                // Unchanged text does nothing. Empty or null text restores the full list; one or
                // two characters are stored without filtering and without raising PropertyChanged;
                // three or more characters filter. Example: typing a and then ab leaves the list
                // as it was, abc filters it, and deleting back to ab keeps the abc result until
                // the box is emptied.
                if(_seachCollection == value)
                    return;
                
                _seachCollection = value;

                if (string.IsNullOrEmpty(value))
                {
                    CleanSearchCollectionPlan();
                    RaisePropertyChanged("SearchCollection");
                    return;
                }
                
                if(_seachCollection.Length < 3)
                    return;
                
                SearchCollectionPlan();
                RaisePropertyChanged("SearchCollection");
            }
        }
        /// <summary>
        /// Callback invoked, when assigned, by AddCollection just before the drawer opens.
        /// </summary>
        public Action FocusSearchCollection { get; set; }
        #endregion

        #region Command

        /// <summary>
        /// Each command is created on first read and then reused, so bindings always get the same
        /// instance; the wrapper argument comes from the binding's command parameter.
        /// </summary>
        private ICommand _stopAllCollectionCommand;

        public ICommand StopAllCollectionCommand
        {
            get
            {
                return _stopAllCollectionCommand ??= new RelayCommand<AgentWrapper>(StopAllCollection);
            }
        }
        
        private ICommand _resetAgentCommand;

        public ICommand ResetAgentCommand
        {
            get
            {
                return _resetAgentCommand ??= new RelayCommand<AgentWrapper>(ResetAgent);
            }
        }
        
        private ICommand _addCollectionCommand;

        public ICommand AddCollectionCommand
        {
            get
            {
                return _addCollectionCommand ??= new RelayCommand<AgentWrapper>(AddCollection);
            }
        }
        
        private ICommand _stopCollectionCommand;

        public ICommand StopCollectionCommand
        {
            get
            {
                return _stopCollectionCommand ??= new RelayCommand<CollectionPlanWorkWrapper>(StopCollection);
            }
        }
        
        private ICommand _playCollectionCommand;

        public ICommand PlayCollectionCommand
        {
            get
            {
                return _playCollectionCommand ??= new RelayCommand<CollectionPlanWorkWrapper>(PlayCollection);
            }
        }
        
        private ICommand _cancelSelectCommand;

        public ICommand CancelSelectCommand
        {
            get
            {
                return _cancelSelectCommand ??= new RelayCommand(CloseDrawerSelectCollection);
            }
        }
        
        private ICommand _selectCollectionCommand;

        public ICommand SelectCollectionCommand
        {
            get
            {
                return _selectCollectionCommand ??= new RelayCommand(SelectCollectionPlan);
            }
        }
        
        public ICommand _showErrorCommand;

        public ICommand ShowErrorCommand
        {
            get
            {
                return _showErrorCommand ??= new RelayCommand<CollectionPlanWorkWrapper>(ShowCollectionError);
            }
        }

        #endregion
        
        #region Public Member

        public AgentViewModel(IAgentService agentService, ICollectionPlanServices collectionPlanServices, ILogger<AgentViewModel> logger)
        {
            _agentService = agentService;
            _collectionPlanServices = collectionPlanServices;
            _logger = logger;
            // Starts empty so LoadData can iterate it even before Activated runs.
            _agents = new ObservableCollection<AgentWrapper>();
        }

        /// <summary>
        /// Clears the list, loads it once (showing a dialog on failure) and then starts polling
        /// whether or not the load succeeded. As async void, its caller does not wait for it, so
        /// exceptions must be caught here.
        /// </summary>
        public async void Activated(object state)
        {
            IsBusy = true;
            // With an empty collection, every agent returned by LoadData is added as new, with
            // IsExpanded set to true.
            Agents = new ObservableCollection<AgentWrapper>();
            try
            {
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorRetryMessage");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            // Runs only after the first load has finished; EnableRefresh returns at its first
            // await, so IsBusy is cleared while polling continues.
            EnableRefresh();
            IsBusy = false;
        }

        public void Deactivated()
        {
            // Null-conditional because Deactivated may run before any Activated; cancelling ends
            // the loop at its next check or during the delay.
            _updateTaskCancellationTokenSource?.Cancel();
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Polls every two seconds on a thread-pool task until the token is cancelled. Each tick
        /// runs RefreshData on the UI thread through the dispatcher, because LoadData changes
        /// collections bound to the view. Invoke returns once RefreshData reaches its first await,
        /// so a slow service call does not hold up the timer. Cancellation during Task.Delay
        /// surfaces as TaskCanceledException and is logged as information.
        /// </summary>
        private async void EnableRefresh()
        {
            _updateTaskCancellationTokenSource = new CancellationTokenSource();
            var ct = _updateTaskCancellationTokenSource.Token;
            
            try
            {
                await Task.Run(async () =>
                {
                    while (!ct.IsCancellationRequested)
                    {
                        Application.Current?.Dispatcher?.Invoke(RefreshData);

                        if (!ct.IsCancellationRequested)
                            ct.ThrowIfCancellationRequested();

                        await Task.Delay(2000, _updateTaskCancellationTokenSource.Token);
                    }
                }, _updateTaskCancellationTokenSource.Token);
            }
            catch (TaskCanceledException e)
            {
                _logger.LogInformation("Canceled Token");
            }
        }

        /// <summary>
        /// Tick handler for the polling loop. Failures are only logged, so an unavailable service
        /// does not open a dialog every two seconds, and the loop keeps running.
        /// </summary>
        private async void RefreshData()
        {
            try
            {
                await LoadData();
            }
            catch (Exception e)
            {
                _logger.LogError(e, Language.GetInstance.GetString("ErrorRetryMessage"));
            }
        }

        /// <summary>
        /// Merges the service's agents into _agents by Id instead of rebuilding the list, so
        /// existing wrappers keep UI state such as IsExpanded. Example: with Ids 1 and 2 shown and
        /// the service returning 2 and 3, agent 2 is updated in place, 3 is appended expanded, and
        /// 1 is dropped by assigning a new collection holding 2 and 3.
        /// </summary>
        private async Task LoadData()
        {
            var agents = await _agentService.GetAgents();

            foreach (var agent in _agents)
            {
                var agentRefresh = agents.FirstOrDefault(x => x.Id == agent.Id);
                if (agentRefresh != null)
                {
                    agent.Name = agentRefresh.Name;
                    agent.LastActivity = agentRefresh.LastActivity;
                    // Plan lists are replaced rather than merged, so each refresh creates new
                    // CollectionPlanWorkWrapper objects; a null CollectionPlansWork from the
                    // service makes Select throw.
                    agent.CollectionPlansWork = new ObservableCollection<CollectionPlanWorkWrapper>(agentRefresh.CollectionPlansWork.Select(x => new CollectionPlanWorkWrapper(x)));
                }
            }

            foreach (var newAgent in agents.Where(x => _agents.All(a => a.Id != x.Id)))
            {
                _agents.Add(new AgentWrapper()
                {
                    Id = newAgent.Id,
                    Name = newAgent.Name,
                    LastActivity = newAgent.LastActivity,
                    IsExpanded = true,
                    CollectionPlansWork = new ObservableCollection<CollectionPlanWorkWrapper>(newAgent.CollectionPlansWork.Select(x => new CollectionPlanWorkWrapper(x)).ToList())
                });
            }

            // Removal assigns a new collection through Agents, which raises PropertyChanged,
            // instead of removing items one by one; the new collection holds the same wrapper
            // objects.
            var remove = _agents.Where(x => agents.All(a => a.Id != x.Id)).ToList();

            if (remove.Any())
            {
                Agents = new ObservableCollection<AgentWrapper>(_agents.Where(x => remove.All(a => a.Id != x.Id)));
            }
            
        }

        /// <summary>
        /// Asks for confirmation, stops every plan on the agent as the current user, queues a
        /// snackbar message and reloads. IsBusy is set only after the user answers, and the finally
        /// block clears it even when the service call fails.
        /// </summary>
        private async void StopAllCollection(AgentWrapper agent)
        {
            var result = await ShowAskYesNo(Language.GetInstance.GetString("qstAllCollectionPlanstop"), Language.GetInstance.GetString("Warning"));

            // Only a boxed true continues; false, null from a dialog closed without a value, or
            // any other result type cancels.
            if (result is not bool alert || !alert)
                return;

            try
            {
                IsBusy = true;
                await _agentService.StopAllCollections(agent.GetEntity, CurrentUser.Name);
                AddMessageQueue(Language.GetInstance.GetString("AllCollectionPlanStopped"));
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorStopCollectionPlan");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Same flow as StopAllCollection, but it calls ResetAgent, reuses the stop-all question
        /// and error texts, and queues two messages.
        /// </summary>
        private async void ResetAgent(AgentWrapper agent)
        {
            var result = await ShowAskYesNo(Language.GetInstance.GetString("qstAllCollectionPlanstop"), Language.GetInstance.GetString("Warning"));

            if (result is not bool alert || !alert)
                return;

            try
            {
                IsBusy = true;
                await _agentService.ResetAgent(agent.GetEntity, CurrentUser.Name);
                AddMessageQueue(Language.GetInstance.GetString("AllCollectionPlanStopped"));
                AddMessageQueue(Language.GetInstance.GetString("AgentRefreshed"));
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorStopCollectionPlan");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the plan picker for one agent: it remembers the agent, loads the ready plans into
        /// _allCollections and shows them unfiltered.
        /// </summary>
        private async void AddCollection(AgentWrapper agent)
        {
            try
            {
                IsBusy = true;
                _selectedAgent = agent;
                _allCollections = await _collectionPlanServices.GetCollectionPlansReady();
                CollectionPlans = new ObservableCollection<CollectionPlanWork>(_allCollections);
                // Set through the field, so no PropertyChanged is raised here for
                // SelectedCollectionPlan or AcceptSelectCollection.
                _selectedCollectionPlan = null;
                FocusSearchCollection?.Invoke();
                // Reached only after the plans have loaded; on failure the drawer stays closed and
                // a dialog is shown instead.
                DrawerOpen = true;
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorRetryMessage");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        private async void StopCollection(CollectionPlanWorkWrapper collection)
        {
            // The plan name fills the placeholder of the localized question.
            var result = await ShowAskYesNo(string.Format(Language.GetInstance.GetString("qstCollectionPlanStop"), collection.CollectionPlanName), Language.GetInstance.GetString("Warning"));

            if (result is not bool alert || !alert)
                return;

            try
            {
                IsBusy = true;
                await _agentService.StopDataCollection(collection.CollectionPlan, CurrentUser.Name);
                AddMessageQueue(string.Format(Language.GetInstance.GetString("CollectionPlanStopped"), collection.CollectionPlanName));
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorStopCollectionPlan");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Mirrors StopCollection but calls PlayDataCollection.
        /// </summary>
        private async void PlayCollection(CollectionPlanWorkWrapper collection)
        {
            var result = await ShowAskYesNo(
                string.Format(Language.GetInstance.GetString("qstCollectionPlanPlay"), collection.CollectionPlanName),
                Language.GetInstance.GetString("Warning"));

            if (result is not bool alert || !alert)
                return;

            try
            {
                IsBusy = true;
                await _agentService.PlayDataCollection(collection.CollectionPlan, CurrentUser.Name);
                AddMessageQueue(string.Format(Language.GetInstance.GetString("CollectionPlanStopped"), collection.CollectionPlanName));
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorStopCollectionPlan");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Resets all drawer state. Assigning an empty SearchCollection runs
        /// CleanSearchCollectionPlan when the stored text was not already an empty string, which
        /// refills CollectionPlans from _allCollections after the line above emptied it.
        /// </summary>
        private void CloseDrawerSelectCollection()
        {
            DrawerOpen = false;
            CollectionPlans = new ObservableCollection<CollectionPlanWork>();
            SelectedCollectionPlan = null;
            _selectedAgent = null;
            SearchCollection = string.Empty;
        }

        /// <summary>
        /// Adds the selected plan to the agent remembered by AddCollection; the new
        /// CollectionPlanWork carries only the agent Id and the plan Id. The finally block closes
        /// the drawer after both success and failure, which also clears _selectedAgent, so every
        /// value needed is read before then.
        /// </summary>
        private async void SelectCollectionPlan()
        {
            if(SelectedCollectionPlan == null)
                return;
            
            try {
                IsBusy = true;
                var collection = new CollectionPlanWork
                {
                    AgentId = _selectedAgent.Id,
                    CollectionPlanId = SelectedCollectionPlan.CollectionPlanId
                };

                await _agentService.AddCollectiontoAgent(collection, CurrentUser.Name);
                
                AddMessageQueue(string.Format(Language.GetInstance.GetString("CollectionPlanStart"), SelectedCollectionPlan.CollectionPlanName, _selectedAgent.Name));
                
                await LoadData();
            }
            catch (Exception e)
            {
                var msg = Language.GetInstance.GetString("ErrorCollectionPlanStart");
                await ShowNotification(msg, Language.GetInstance.GetString("Error"));
                _logger.LogError(e, msg);
            }
            finally
            {
                CloseDrawerSelectCollection();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Case-insensitive substring match, using invariant lower-casing, over the full list
        /// rather than the current subset, so the results can both narrow and widen as the text
        /// changes. Example: abc matches names containing ABC or Abc.
        /// </summary>
        private void SearchCollectionPlan()
        {
            var search = _allCollections.Where(x => x.CollectionPlanName.ToLowerInvariant().Contains(_seachCollection.ToLowerInvariant())).ToList();
            CollectionPlans = new ObservableCollection<CollectionPlanWork>(search);
        }

        private void CleanSearchCollectionPlan()
        {
            CollectionPlans = new ObservableCollection<CollectionPlanWork>(_allCollections);
        }

        /// <summary>
        /// Shows the plan's Error text in an information dialog.
        /// </summary>
        private async void ShowCollectionError(CollectionPlanWorkWrapper collection)
        {
            await ShowNotification(collection.Error, Language.GetInstance.GetString("Information"));
        }

        #endregion
    }
}

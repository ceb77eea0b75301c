/*
 * Drives a WPF view model for configuring collection plans: it loads the plan tree and a cached
 * OPC node tree, and shows each selected plan's element configurations and variable conditions.
 * Picking a plan node loads its agents, configurations and conditions. A drawer lets the user pick
 * an OPC tag from the tree for the configurable being edited. Saving validates the configurations
 * and conditions, then writes them and the variable conditions. Finally it may start, restart or
 * move the plan's collection on an agent. The shared IsBusy flag keeps loading and selection from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OPCUA.Admin.Helper.Wpf;
using OPCUA.Admin.Helper.Wpf.Utilities;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Service.Interface;
using OPCUA.Admin.Usecase.Interface;
using OPCUA.Admin.View.Interface;
using OPCUA.Admin.View.Model;
using OPCUA.Admin.View.Model.Element;
using OPCUA.Admin.View.Model.Tree;
using OPCUA.Admin.View.Model.TreeWinJALRATO;
using OPCUA.Admin.View.Views;


namespace OPCUA.Admin.View.ViewModels
{
    public class CollectionPlanExplorerViewModel : BaseViewModel, IView
    {
        /// <summary>
        /// Key under which this view is identified; it is a mutable static field rather than a
        /// constant.
        /// </summary>
        public static string ViewName = "CollectionPlanConfig";

        private readonly ILogger<CollectionPlanExplorerViewModel> _logger;
        private readonly ICollectionPlanServices _collectionPlanServices;
        private readonly IOpcLocalService _opcLocalService;
        private readonly IAgentService _agentService;
        private readonly IFindAndRemoveDeletedCollectionPlans _findAndRemoveDeletedCollectionPlans;
        /// <summary>
        /// Full plan tree. TreeItemsWinJALRATO holds either this root alone or a single search
        /// result.
        /// </summary>
        private TreeItemWinJALRATO _root;
        private ObservableCollection<TreeItemWinJALRATO> _treeItemsWinJALRATO;
        private TreeItemWinJALRATO _selectedItemWinJALRATO;
        private string _selectedCollectionPlanName;
        private ObservableCollection<ConfigurationWrapper> _configrations;
        private IConfigurableWrapper _selectedConfigurable;
        /// <summary>
        /// OPC node tree, loaded once and kept across Deactivated/Activated cycles. It stays null
        /// only if the service returns no tree even after a refresh.
        /// </summary>
        private TreeItem _opcTree;
        private ObservableCollection<TreeItem> _treeItemsOpc;
        private TreeItem _selectedItemTreeOpc;
        private Dictionary<TypeGetDataEnum, string> _typesGetData;
        private Dictionary<ConditionTypeEnum, string> _conditionTypes;
        private bool _drawerOpen;
        private bool _collectionPlanDone;
        private string _seachCollectionPlan;
        private string _searchOpcNode;
        private ObservableCollection<Agent> _agents;
        private Agent _selectedAgent;
        /// <summary>
        /// Agent assignment of the selected plan, or null when the plan has none. SaveChanges uses
        /// it to choose between restarting, moving or starting a collection.
        /// </summary>
        private CollectionPlanWork _collectionPlanWork;
        private ICommand _saveChangesCommand;
        private ICommand _refreshCommand;
        private ICommand _treeClikCommand;
        private ICommand _selectOpcNodeCommand;
        private ICommand _openDrawerCommand;
        private ICommand _addConditionCommand;
        private ICommand _deleteConditionCommand;
        private ICommand _closeDrawerCommand;
        private ICommand _treeOpcClickCommand;

        public string SearchCollectionPlan
        {
            get => _seachCollectionPlan;
            // Searches start only at three characters. For example, "ab" is stored without a
            // change event or search, and "abc" raises the event and filters the tree. Clearing
            // the text resets the tree to the full root.
            set
            {
                if(_seachCollectionPlan == value) return;

                _seachCollectionPlan = value;

                // For an empty value the method returns without raising a change event, unlike
                // SearchOpcNode.
                if (string.IsNullOrEmpty(value))
                {
                    CleanSearchCollectionPlan();

                    return;
                }
                if(value.Length < 3) return;

                RaisePropertyChanged("SearchCollectionPlan");
                SearchTreeCollectionPlan();
            }
        }


        public string SearchOpcNode
        {
            get => _searchOpcNode;
            set
            {
                // Follows the same three-character rule as SearchCollectionPlan, but clearing the
                // text also raises the change notification so the search box updates.
                if(_searchOpcNode == value) return;

                _searchOpcNode = value;
                
                if (string.IsNullOrEmpty(value)) 
                {
                    CleanSearchOpcNode();
                    RaisePropertyChanged("SearchOpcNode");
                    return;
                }
                if (value.Length < 3) return;

                RaisePropertyChanged("SearchOpcNode");
                SearchTreeOpcNode();
            }
        }
        public bool CollectionPlanDone { get => _collectionPlanDone; set { _collectionPlanDone = value; RaisePropertyChanged("CollectionPlanDone"); } }
        public ObservableCollection<TreeItemWinJALRATO> TreeItemsWinJALRATO { get=> _treeItemsWinJALRATO; set{ _treeItemsWinJALRATO = value;RaisePropertyChanged("TreeItemsWinJALRATO"); } }
        /// <summary>
        /// Every assignment reloads the plan details. It also re-evaluates SaveChangesEnabled,
        /// because saving is only allowed while a CollectionPlanTree node is selected.
        /// </summary>
        public TreeItemWinJALRATO SelectedItemWinJALRATO 
        { 
            get => _selectedItemWinJALRATO;
            set
            {
                _selectedItemWinJALRATO = value;
                RaisePropertyChanged("SelectedItemWinJALRATO");
                LoadCollectionPlanSteps();
                RaisePropertyChanged("SaveChangesEnabled");
            }
        }
        public string SelectedCollectionPlanName { get => _selectedCollectionPlanName; set { _selectedCollectionPlanName = value; RaisePropertyChanged("SelectedCollectionPlanName"); } }
        public ObservableCollection<ConfigurationWrapper> Configurations { get => _configrations; set { _configrations = value; RaisePropertyChanged("Configurations"); } }
        public IConfigurableWrapper SelectedConfigurable { get => _selectedConfigurable; set { _selectedConfigurable = value; RaisePropertyChanged("SelectedConfigurable"); } }
        /// <summary>
        /// Replacing the root also resets the displayed tree to a one-item collection containing
        /// it, which discards any active search result.
        /// </summary>
        public TreeItemWinJALRATO Root
        {
            get => _root;
            set
            {
                _root = value;
                RaisePropertyChanged("Root");
                TreeItemsWinJALRATO = [Root];
            }
        }

        public Dictionary<TypeGetDataEnum, string> TypesGetData { get => _typesGetData; set { _typesGetData = value; RaisePropertyChanged("TypesGetData"); } }
        public Dictionary<ConditionTypeEnum, string> ConditionTypes { get => _conditionTypes; set { _conditionTypes = value; RaisePropertyChanged("ConditionTypes"); } }
        public bool DrawerOpen { get => _drawerOpen; set { _drawerOpen = value; RaisePropertyChanged("DrawerOpen"); } }

        public ObservableCollection<TreeItem> TreeItemsOpc { get => _treeItemsOpc; set { _treeItemsOpc = value; RaisePropertyChanged("TreeItemsOpc"); } }
        public TreeItem SelectedItemTreeOpc { get => _selectedItemTreeOpc; set { _selectedItemTreeOpc = value; RaisePropertyChanged("SelectedItemTreeOpc"); RaisePropertyChanged("AcceptSelectNodeEnabled"); } }
        /// <summary>
        /// Only leaf NodeTree items can be accepted as an OPC tag; folder-type TreeItems keep the
        /// accept button disabled.
        /// </summary>
        public bool AcceptSelectNodeEnabled => SelectedItemTreeOpc is NodeTree;
        public bool SaveChangesEnabled => SelectedItemWinJALRATO is CollectionPlanTree;
        public ObservableCollection<Agent> Agents { get => _agents; set { _agents = value; RaisePropertyChanged("Agents"); RaisePropertyChanged("HasAgents"); } }
        /// <summary>
        /// False both when the agent list is null and when it is empty.
        /// </summary>
        public bool HasAgents => _agents?.Any() ?? false;
        public Agent SelectedAgent { get => _selectedAgent; set { _selectedAgent = value; RaisePropertyChanged("SelectedAgent"); } }
        public Action FocusSearchOpcNode { get; set; }
        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public ICommand SaveChangesCommand => _saveChangesCommand ?? (_saveChangesCommand = new RelayCommand(SaveChanges));
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new RelayCommand(RefreshOpcNode));
        public ICommand TreeClickCommand => _treeClikCommand ?? (_treeClikCommand = new RelayCommand<TreeItemWinJALRATO>(SetSelected));
        public ICommand SelectOpcCommand => _selectOpcNodeCommand ?? (_selectOpcNodeCommand = new RelayCommand(AcceptSelectedOpcTag));
        public ICommand OpenDrawerCommand => _openDrawerCommand ?? (_openDrawerCommand = new RelayCommand<IConfigurableWrapper>(OpenDrawer));
        public ICommand AddConditionCommand => _addConditionCommand ?? (_addConditionCommand = new RelayCommand<VariableWrapper>(AddCondition));
        public ICommand DeleteConditionCommand => _deleteConditionCommand ?? (_deleteConditionCommand = new RelayCommand<VariableConditionWrapper>(DeleteCondition));
        public ICommand CloseDrawerCommand => _closeDrawerCommand ?? (_closeDrawerCommand = new RelayCommand(CloseDrawer));
        public ICommand TreeOpcClickCommand => _treeOpcClickCommand ?? (_treeOpcClickCommand = new RelayCommand<TreeItem>(SetSelectedOpcTag));

        public CollectionPlanExplorerViewModel( 
                                                ILogger<CollectionPlanExplorerViewModel> logger,
                                                ICollectionPlanServices collectionPlanServices, 
                                                IOpcLocalService opcLocalService,
                                                IAgentService agentService,
                                                IFindAndRemoveDeletedCollectionPlans findAndRemoveDeletedCollectionPlans) { 
            _logger                         = logger;
            _collectionPlanServices         = collectionPlanServices;
            _opcLocalService                = opcLocalService;
            _agentService                   = agentService;
            _findAndRemoveDeletedCollectionPlans = findAndRemoveDeletedCollectionPlans;
            // Both collections start empty, so bindings see no null before Activated runs.
            _treeItemsWinJALRATO                = [];
            _configrations                  = [];
        }
       
        /// <summary>
        /// The steps run in a fixed order: build the plan tree, run the deleted-plan cleanup, make
        /// sure an OPC tree exists, then load the localized enum dictionaries for the pickers. Any
        /// failure shows a localized retry message and is logged. IsBusy is cleared in all cases.
        /// </summary>
        public async void Activated(object state)
        {
            IsBusy = true;
            try
            {
                await LoadWinJALRATOTree();
                await _findAndRemoveDeletedCollectionPlans.Execute();
                await CheckOpcTree();

                TypesGetData = EnumUtility.ToDictionaryLocalized<TypeGetDataEnum>();
                ConditionTypes = EnumUtility.ToDictionaryLocalized<ConditionTypeEnum>();
            }
            catch (Exception ex)
            {
                var error = Language.GetInstance.GetString("ErrorRetryMessage");
                await ShowNotification(error, Language.GetInstance.GetString("Error"));
                _logger.LogError(ex, error);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Clears plan-specific data and agents but keeps _opcTree, so the next activation skips
        /// reloading the OPC nodes.
        /// </summary>
        public void Deactivated() {
            CleanCollectionPlanData();
            Agents = [];
        }
        #region Methods

        private async Task LoadWinJALRATOTree()
        {
            // The localized "CollectionPlans" text is passed to the service, and the returned tree
            // is wrapped with no parent. Assigning Root also refreshes TreeItemsWinJALRATO.
            Root = TreeItemWinJALRATO.CreateItem(await _collectionPlanServices.GetTree(Language.GetInstance.GetString("CollectionPlans")), null);
        }

        /// <summary>
        /// The tree is loaded only while nothing is cached. If the service still returns no tree,
        /// the refresh view is shown and the tree reloaded once. If that also yields nothing,
        /// _opcTree stays null.
        /// </summary>
        private async Task CheckOpcTree()
        {
            if(_opcTree == null) 
                _opcTree = await LoadOpcNodes();

            if(_opcTree == null) await OpenRefreshNode();
        }

        /// <summary>
        /// Returns null when the local service has no tree; otherwise it wraps the service root as
        /// a parentless TreeItem.
        /// </summary>
        private async Task<TreeItem?> LoadOpcNodes() {
            var root = await _opcLocalService.GetTree();
            if (root == null) return null;

            
            return TreeItem.CreateItem(root, null);
        }

        /// <summary>
        /// Only an explicit true answer starts the refresh. Any other dialog result, such as false
        /// or null, does nothing.
        /// </summary>
        private async void RefreshOpcNode() {
            var result = await ShowAskYesNo(Language.GetInstance.GetString("QstUpdateOpcNodes"), Language.GetInstance.GetString("UpdateOpcNodes"));

            if (result is bool b && b) {
                try
                {
                    await OpenRefreshNode();
                }
                catch (Exception ex)
                {
                    var error = Language.GetInstance.GetString("ErrorRetryMessage");
                    await ShowNotification(error, Language.GetInstance.GetString("Error"));
                    _logger.LogError(ex, error);
                }
            }
        }
        /// <summary>
        /// The refresh view is resolved from the application's service provider and awaited until
        /// it closes. The tree is then read again from the local service.
        /// </summary>
        private async Task OpenRefreshNode() {
            var refreshView = App.ServiceProvider.GetService<RefreshOpcNodeView>();
            
            await ShowUserControl(refreshView);

            _opcTree = await LoadOpcNodes();
        }

        /// <summary>
        /// Returns at once while another operation holds IsBusy, so a selection made during loading
        /// does not reload. For a plan node, the method loads agents and the plan's agent
        /// assignment, then preselects that agent. It then builds configuration wrappers. Any other
        /// node clears the plan data and the name.
        /// </summary>
        public async void LoadCollectionPlanSteps()
        {
            if (IsBusy) return;

            IsBusy = true;

            try
            {
                if (_selectedItemWinJALRATO is CollectionPlanTree collection) {

                    var agents              = await _agentService.GetAgents();
                    Agents                  = new ObservableCollection<Agent>(agents);

                    _collectionPlanWork     = await _agentService.GetCollectionWithAgent(collection.Id);

                    if (_collectionPlanWork != null && _agents.Any()) { 
                        // Yields null when the assigned agent id is not in the loaded list, which
                        // leaves no agent selected.
                        SelectedAgent       = _agents.FirstOrDefault(x => x.Id == _collectionPlanWork.AgentId);
                    }

                    // A plan with no done value is treated as not done.
                    CollectionPlanDone      = collection.IsDone??false;

                    var configurationsDb    = await _collectionPlanServices.GetElementsConfigurations(collection.Id);
                    var wrappers            = new List<ConfigurationWrapper>();

                    // One ElementWrapper is built per element and shared by all of that element's
                    // configurations. For example, a variable element with three configurations
                    // yields one wrapper, one conditions query and three ConfigurationWrappers.
                    // Editing conditions through any of the three rows therefore affects the same
                    // list.
                    foreach (var group in configurationsDb.GroupBy(g => g.Element)) { 
                    
                        var conditions      = new List<VariableConditionWrapper>();
                        // Conditions are only loaded for elements of type V; other elements get an
                        // empty list.
                        if (group.Key.ElementType == ElementTypeEnum.V) {
                            foreach (var condition in await _collectionPlanServices.GetConditionsByVariable(group.Key.Id))
                            {
                                conditions.Add(new VariableConditionWrapper(condition));
                            }
                        }
                        var elementWrapper  = ElementWrapper.CreateItem(group.Key, conditions);
                    

                        foreach (var config in group) {
                        
                            wrappers.Add(ConfigurationWrapper.CreateElement(elementWrapper, config));
                        }
                    }

                    Configurations          = new(wrappers);

                    SelectedCollectionPlanName = _selectedItemWinJALRATO.Name;
                }
                else { 
                    CleanCollectionPlanData();
                    SelectedCollectionPlanName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                var error = Language.GetInstance.GetString("ErrorRetryMessage");
                await ShowNotification(error, Language.GetInstance.GetString("Error"));
                _logger.LogError(ex, error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Ignored while busy. Otherwise the clicked node is marked selected and assigning
        /// SelectedItemWinJALRATO triggers LoadCollectionPlanSteps.
        /// </summary>
        private void SetSelected(TreeItemWinJALRATO item) {
            if (IsBusy) return;

            item.IsSelected     = true;
            SelectedItemWinJALRATO  = item;
        }

        private void OpenDrawer(ConfigurationWrapper step)
        {
            DrawerOpen = true;

            FocusSearchOpcNode?.Invoke();

            SearchNode(_opcTree, step.NodeOpc);
            TreeItemsOpc = [_opcTree];
        }

        /// <summary>
        /// Remembers which configurable the drawer edits and asks the view to focus the search box.
        /// It then selects and expands the path to the configurable's current tag. Finally it shows
        /// the whole OPC tree as the drawer's single root.
        /// </summary>
        private void OpenDrawer(IConfigurableWrapper step)
        {
            DrawerOpen = true;
            SelectedConfigurable = step;

            FocusSearchOpcNode?.Invoke();

            SearchNode(_opcTree, step.GetTagOpc());
            TreeItemsOpc = [_opcTree];

        }

        /// <summary>
        /// If the search text was not already empty, clearing it runs CleanSearchOpcNode. That
        /// asynchronously puts the OPC root back into TreeItemsOpc after it was emptied here.
        /// </summary>
        private void CloseDrawer()
        {
            DrawerOpen              = false;
            TreeItemsOpc            = [];
            SelectedItemTreeOpc     = null;
            SearchOpcNode           = string.Empty;
        }

        /// <summary>
        /// Only a leaf NodeTree is accepted. Its node id and name become a new TagOpc on the
        /// configurable opened by OpenDrawer, and then the drawer closes.
        /// </summary>
        private void AcceptSelectedOpcTag()
        {
            if (SelectedItemTreeOpc is not NodeTree) return;

            SelectedConfigurable.SetTagOpc(new TagOpc
                                        {
                                            NodeId  = SelectedItemTreeOpc.NodeId,
                                            Name    = SelectedItemTreeOpc.Name
                                        });
            CloseDrawer();
        }

        /// <summary>
        /// Setting SelectedItemTreeOpc also refreshes AcceptSelectNodeEnabled.
        /// </summary>
        private void SetSelectedOpcTag(TreeItem item) {
            item.IsSelected         = true;
            SelectedItemTreeOpc     = item;
        }

        private void AddCondition(VariableWrapper variable) => variable.AddCondition();
        /// <summary>
        /// Finds the first V-type configuration whose variable holds this condition and removes the
        /// condition there. Because variable wrappers are shared per element, any row of that
        /// element matches. First throws when no variable contains the condition.
        /// </summary>
        private void DeleteCondition(VariableConditionWrapper condition)
            => Configurations.Where(x => x.Element.ElementType == ElementTypeEnum.V)
                              .Select(x => (VariableWrapper)x.Element)
                              .First(x => x.Conditions.Contains(condition))
                              .RemoveCondition(condition);
        

        private void CleanCollectionPlanData()
        {
            Configurations      = [];
            _collectionPlanWork = null;
            SelectedAgent       = null;
        }

        /// <summary>
        /// Performs a depth-first search for the node with the tag's NodeId, returning at the first
        /// match. The match is selected, and each ancestor is expanded as the recursion unwinds.
        /// For example, in a tree root → A → tag, the tag is selected and A and root are expanded.
        /// A null tree or tag returns false without changing anything.
        /// </summary>
        private bool SearchNode(TreeItem item, TagOpc nodeSearch)
        {
            if (nodeSearch == null || item == null) return false;

            if(item is NodeTree node && node.NodeId == nodeSearch.NodeId) 
            {
                SelectedItemTreeOpc = node;
                item.IsSelected = true;

                return true;
            }

            foreach (var child in item.Childrens)
            {
                if (SearchNode(child, nodeSearch)) 
                {
                    item.IsExpanded = true;
                    return true; 
                }
            }
            return false;
        }

        /// <summary>
        /// Starts with validation and stops after showing one list of all problems. The method then
        /// saves the configurations, updates the tree node's done flag and writes each variable's
        /// conditions. Last, when the plan is done and an agent is selected, it handles the agent
        /// collection.
        /// </summary>
        private async void SaveChanges()
        {
            try
            {
                IsBusy              = true;
               
                // Distinct collapses the repeated references created by the shared per-element
                // wrapper, so each variable's conditions are saved once.
                var variables       = Configurations.Where(x => x.Element.ElementType == ElementTypeEnum.V)
                                                     .Select(x => (VariableWrapper)x.Element)
                                                     .Distinct()
                                                     .ToList();
                var incompleteNames = new List<string>();

                // Each configuration flagged InComplete adds a line with the element name and the
                // localized value type.
                var incomplete      = Configurations.Where(x => x.InComplete);

                foreach (var step in incomplete) {
                    incompleteNames.Add($"{step.Element.Name} - {EnumUtility.GetThisDescriptionLocalized(step.ValueType)}");
                }
                // A condition needs a channel value, a condition type and a tag channel. Each
                // condition missing any of these adds one line, so a variable with two such
                // conditions is listed twice.
                foreach (var variable in variables) { 
                    foreach (var condition in variable.Conditions) { 
                        if(!string.IsNullOrEmpty(condition.ChannelValue) && condition.ConditionType != null && condition.TagChannel != null) continue;

                        incompleteNames.Add(string.Format(Language.GetInstance.GetString("VerifyCondition"), variable.Name));
                    }
                }

                if (incompleteNames.Any())
                {
                    var message = $"\n {string.Join("\n", incompleteNames)} \n";

                    await ShowNotification(string.Format(Language.GetInstance.GetString("ElementsIncomplete"), message),
                                                          Language.GetInstance.GetString("Error"));
                    return;
                }


                // A plan marked done with configurations not Complete is saved only after the user
                // confirms with an explicit yes.
                if (CollectionPlanDone && Configurations.Any(x => !x.Complete))
                {
                    var result = await  ShowAskYesNo(Language.GetInstance.GetString("MessageCollectionDoneElemntIncomplete"),
                                                     Language.GetInstance.GetString("Warning"));

                    if(result is not bool done || !done) return;
                }

                // Every configuration row is sent, together with the plan id and its done flag.
                var configurations = new ConfigurationCollectionPlan 
                            {
                                CollectionPlanId         = SelectedItemWinJALRATO.Id,
                                CollectionPlanDone       = CollectionPlanDone,
                                Configurations      = Configurations.Select(s => s.GetEntity()).ToList()
                            };

                await _collectionPlanServices.SaveConfiguration(configurations, CurrentUser.Name);

                // Keeps the tree node's done state in step with what was just saved, without
                // reloading the tree.
                if(_selectedItemWinJALRATO is CollectionPlanTree item) item.IsDone = configurations.CollectionPlanDone;

                foreach (var variable in variables)
                {
                    var variableToSave = new Variable
                    {
                        Id = variable.Id,
                        Name = variable.Name
                    };
                    // When conditions are disabled, an empty list is sent for the variable. The
                    // condition type's key is read directly here; this relies on the earlier
                    // validation, which rejected any condition without a type.
                    var conditions = variable.ConditionsEnabled ?
                        variable.Conditions.Select(
                        condition => new VariableCondition()
                        {
                            TagChannel      = condition.TagChannel,
                            ConditionType   = condition.ConditionType.Value.Key,
                            ChannelValue    = condition.ChannelValue
                        }).ToList() :
                        [];
                    await _collectionPlanServices.SaveVariableConditions(variableToSave, conditions);
                }

                AddMessageQueue(Language.GetInstance.GetString("ConfigSaved"));

                // Runs only for a done plan that already has an agent assignment. If the chosen
                // agent is the assigned one, the user is asked to restart the collection. If it
                // differs, the user is asked to move the collection to the new agent.
                if(configurations.CollectionPlanDone && _collectionPlanWork != null && SelectedAgent != null) {
                    if (_collectionPlanWork.Agent.Id == SelectedAgent.Id) {
                        var restart = await ShowAskYesNo(string.Format(Language.GetInstance.GetString("QstRestartCollection"), SelectedAgent.Name), 
                                                         Language.GetInstance.GetString("Warning"));

                        if(restart is bool result && result) { 
                            await _agentService.ResetCollection(_collectionPlanWork, CurrentUser.Name);
                            AddMessageQueue(Language.GetInstance.GetString("DataCollectionRestart"));
                        }
                    }

                    if (_collectionPlanWork.AgentId != SelectedAgent.Id)
                    {
                        var restart = await ShowAskYesNo(string.Format(Language.GetInstance.GetString("QstRestartCollectionOtherAgent"), _collectionPlanWork.Agent.Name, SelectedAgent.Name), 
                                                         Language.GetInstance.GetString("Warning"));

                        if (restart is bool result && result)
                        {
                            var update = new CollectionPlanWork { CollectionPlanId = _collectionPlanWork.CollectionPlanId, AgentId = SelectedAgent.Id };
                            await _agentService.ChangeAgentCollection(update, CurrentUser.Name);
                            AddMessageQueue(Language.GetInstance.GetString("DataCollectionRestart"));
                        }
                    }
                }
                
                // This branch and the one above are exclusive because they need
                // _collectionPlanWork to be null and non-null respectively. Here a done plan with
                // no assignment is assigned to the selected agent with status AssignedToAgent.
                if (configurations.CollectionPlanDone && _collectionPlanWork == null && SelectedAgent != null)
                {
                    var newCollection = new CollectionPlanWork {
                        CollectionPlanId = SelectedItemWinJALRATO.Id,
                        AgentId = SelectedAgent.Id,
                        FullPath = SelectedItemWinJALRATO.FullPath,
                        Status = CollectionPlanStatusEnum.AssignedToAgent
                    };
                    await _agentService.AddCollectiontoAgent(newCollection, CurrentUser.Name);
                    AddMessageQueue(Language.GetInstance.GetString("DataCollectionStart"));
                }
            }
            catch(Exception ex)
            {
                // Any failure during validation dialogs or saving shows this message and is
                // logged. Steps already written, such as the configuration save, are not undone.
                var error = Language.GetInstance.GetString("ErrorSaveConfiguration");
                await ShowNotification(error, Language.GetInstance.GetString("Error"));
                _logger.LogError(ex, error);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region tree search
        /// <summary>
        /// Runs on a worker thread. SearchByName yields one matching node or null, so the tree
        /// shows either that node alone or nothing.
        /// </summary>
        private async void SearchTreeCollectionPlan()
        {
            await Task.Run(() => {
                if (string.IsNullOrEmpty(_seachCollectionPlan)) return;

                var found = Root.SearchByName(_seachCollectionPlan);
                TreeItemsWinJALRATO = found != null ? [found] : [];
            });
        }

        /// <summary>
        /// By the time this runs the search text is already empty, so assigning it again returns at
        /// the equality check. The full root is then restored as the only tree item.
        /// </summary>
        private async void CleanSearchCollectionPlan() {
            await Task.Run(() => {
                SearchCollectionPlan = string.Empty;
                TreeItemsWinJALRATO = [Root];
            });
        }

        /// <summary>
        /// Uses the same single-result display as the plan search. A null OPC tree produces an
        /// empty list.
        /// </summary>
        private async void SearchTreeOpcNode()
        {
            await Task.Run(() => {
                if (string.IsNullOrEmpty(_searchOpcNode)) return;

                var found = _opcTree?.SearchByName(_searchOpcNode);
                TreeItemsOpc = found != null ? [found] : [];
            });
        }

        /// <summary>
        /// Restores the whole OPC tree as the drawer's only root after the search text is cleared.
        /// </summary>
        private async void CleanSearchOpcNode() { 
            await Task.Run(() => {
                SearchOpcNode   = string.Empty;
                TreeItemsOpc    = [_opcTree];
            });
        }
        #endregion
    }
    
}

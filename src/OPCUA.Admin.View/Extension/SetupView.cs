/*
 * Maps view names to the four injected views so that navigation can fetch a view by name. The
 * constructor fills the map once, and GetView only reads it.
 */
using OPCUA.Admin.View.ViewModels;
using OPCUA.Admin.View.Views;
using System.Collections.Generic;
using System.Windows;

namespace OPCUA.Admin.View.Extension
{
    public class SetupView
    {
        private readonly Dictionary<string, FrameworkElement> _setupView = new Dictionary<string, FrameworkElement>();

        public SetupView(
            LoginView loginView,
            CollectionPlanExplorerView collectionPlanExplorerView,
            AgentView agentView,
            ViewEventView eventView)
        {
            // The keys are each view model's ViewName. Add throws if two of them are equal.
            _setupView.Add(LoginViewModel.ViewName, loginView);
            _setupView.Add(CollectionPlanExplorerViewModel.ViewName, collectionPlanExplorerView);
            _setupView.Add(AgentViewModel.ViewName, agentView);
            _setupView.Add(ViewEventsViewModel.ViewName, eventView);
        }

        public FrameworkElement GetView(string viewName)
        {
            // An unregistered name throws KeyNotFoundException; this method never returns null.
            return _setupView[viewName];
        }
    }
}

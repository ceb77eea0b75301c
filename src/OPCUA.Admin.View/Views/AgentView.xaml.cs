/*
 * Sets the injected view model as DataContext and gives it a callback focusing the search box,
 * queued on the dispatcher at Input priority, not run inline.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for AgentView.xaml
    /// </summary>
    public partial class AgentView : UserControl
    {
        public AgentView(AgentViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            vm.FocusSearchCollection = () => Dispatcher.InvokeAsync(() => SearchCollectionBox.Focus(), DispatcherPriority.Input);
        }
    }
}

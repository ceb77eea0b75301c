/*
 * Sets the injected view model as DataContext and hands it FocusSearchOpcNode, which queues
 * focusing the OPC node search box at Input priority, so the call returns first.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for CollectionPlanExplorerView.xaml
    /// </summary>
    public partial class CollectionPlanExplorerView : UserControl
    {
        public CollectionPlanExplorerView(CollectionPlanExplorerViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            vm.FocusSearchOpcNode = () => Dispatcher.InvokeAsync(() => SearchOpcNodeBox.Focus(), DispatcherPriority.Input);
        }
    }
}

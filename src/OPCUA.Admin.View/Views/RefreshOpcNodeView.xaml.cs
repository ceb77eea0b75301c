using System.Windows.Controls;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for RefreshOpcNodeView.xaml: shown as a dialog, so it activates its view model itself.
    /// </summary>
    public partial class RefreshOpcNodeView : UserControl
    {
        public RefreshOpcNodeView(RefreshOpcNodeViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            // Each Loaded event calls Activated, which clears the log and starts a new refresh
            // run.
            Loaded += (_, _) => vm.Activated(null);
            Unloaded += (_, _) => vm.Deactivated();
        }
    }
}

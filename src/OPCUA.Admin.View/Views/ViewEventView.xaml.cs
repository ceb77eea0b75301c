/*
 * Only sets the injected ViewEventsViewModel as DataContext; it wires no handlers or callbacks of
 * its own.
 */
using System.Windows.Controls;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Views
{
    /// <summary>
    /// Interaction logic for ViewEventView.xaml
    /// </summary>
    public partial class ViewEventView : UserControl
    {
        public ViewEventView(ViewEventsViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}

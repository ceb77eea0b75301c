using System.Windows.Controls;

namespace OPCUA.Admin.Extension.Dialogs
{
    /// <summary>
    /// Interaction logic for NotificationDialog.xaml
    /// </summary>
    public partial class NotificationDialog : UserControl
    {
        /// <summary>
        /// Content and layout come from NotificationDialog.xaml.
        /// </summary>
        public NotificationDialog()
        {
            InitializeComponent();
        }
    }
}

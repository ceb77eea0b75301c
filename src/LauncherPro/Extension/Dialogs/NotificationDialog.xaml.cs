using System.Windows.Controls;

namespace LauncherPro.Extension.Dialogs
{
    /// <summary>
    /// Interaction logic for NotificationDialog.xaml
    /// </summary>
    public partial class NotificationDialog : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no logic of its own here.
        /// </summary>
        public NotificationDialog()
        {
            InitializeComponent();
        }
    }
}

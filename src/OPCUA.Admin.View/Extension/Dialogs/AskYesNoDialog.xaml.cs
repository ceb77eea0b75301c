using System.Windows.Controls;

namespace OPCUA.Admin.Extension.Dialogs
{
    /// <summary>
    /// Interaction logic for AskYesNoDialog.xaml
    /// </summary>
    public partial class AskYesNoDialog : UserControl
    {
        /// <summary>
        /// Content and layout come from AskYesNoDialog.xaml.
        /// </summary>
        public AskYesNoDialog()
        {
            InitializeComponent();
        }
    }
}

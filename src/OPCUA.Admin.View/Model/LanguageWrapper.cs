/*
 * Holds a language's display name and code for binding; both are plain auto-properties that raise
 * no notification.
 */
using System.ComponentModel;

namespace OPCUA.Admin.View.Model
{
    public class LanguageWrapper : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public string Code { get; set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

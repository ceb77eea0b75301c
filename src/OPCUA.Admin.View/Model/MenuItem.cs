/*
 * Describes one menu entry: its image path, names, and the command to run with its parameter.
 */
using System.Windows.Input;

namespace OPCUA.Admin.View.Model
{
    public class MenuItem
    {
        public string ImageSource { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public object Parameter { get; set; }
        public ICommand Command { get; set; }
    }
}

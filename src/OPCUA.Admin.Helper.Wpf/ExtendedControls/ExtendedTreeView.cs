/*
 * Extends the WPF TreeView with a settable dependency property, SelectedItem_, that mirrors the
 * tree's read-only SelectedItem so it can be bound. The constructor subscribes to
 * SelectedItemChanged, which copies each non-null selection into the property; writing the
 * property never changes the tree's selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace OPCUA.Admin.Helper.Wpf.ExtendedControl
{
    public class ExtendedTreeView : System.Windows.Controls.TreeView
    {
        public ExtendedTreeView()
            : base()
        {
            this.SelectedItemChanged += EventHandler_SelectedItem;
        }

        public object SelectedItem_
        {

            get { return GetValue(SelectedItem_Property); }
            set
            {
                SetValue(SelectedItem_Property, value);
            }

        }

        private void EventHandler_SelectedItem(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared selection is skipped, so SelectedItem_ keeps the last non-null item.
            if (SelectedItem != null)
            {
                SetValue(SelectedItem_Property, SelectedItem);
            }      
        }

        public static readonly System.Windows.DependencyProperty SelectedItem_Property = System.Windows.DependencyProperty.Register(
            "SelectedItem_",
            typeof(object),
            typeof(ExtendedTreeView),
            new System.Windows.UIPropertyMetadata(null)
        );
    }
}

/*
 * Carries one navigation request: the name of the target view and an optional state object, which
 * defaults to null.
 */
namespace OPCUA.Admin.View.Extension
{
    internal class NavigateMessage
    {
        public string TargetView { get; private set; }
        public object State { get; private set; }

        public NavigateMessage(string targetView, object state = null)
        {
            TargetView = targetView;
            State = state;
        }
    }
}

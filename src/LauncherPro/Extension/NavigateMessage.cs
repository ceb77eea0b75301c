/*
 * Carries the name of a view to navigate to and an arbitrary state object, both fixed at
 * construction.
 */
namespace LauncherPro.Extension
{
    internal class NavigateMessage
    {
        public string TargetView { get; private set; }
        public object State { get; private set; }

        public NavigateMessage(string targetView, object state)
        {
            TargetView = targetView;
            State = state;
        }
    }
}

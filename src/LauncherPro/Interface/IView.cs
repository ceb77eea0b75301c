/*
 * Lets a view react to activation, receiving a state object, and to deactivation.
 */
namespace LauncherPro.Interface
{
    internal interface IView
    {
        void Activated(object state);
        void Deactivated();
    }
}

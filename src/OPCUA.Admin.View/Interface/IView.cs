/*
 * Contract for views to react when they are shown with a state object and when they are left.
 */
namespace OPCUA.Admin.View.Interface
{
    internal interface IView
    {
        void Activated(object state);
        void Deactivated();
    }
}

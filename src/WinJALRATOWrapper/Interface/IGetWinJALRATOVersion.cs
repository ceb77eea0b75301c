/*
 * Contract for a single call that returns a version string.
 */
namespace DorraZo.WinJALRATOWrapper.Interface
{
    public interface IGetWinJALRATOVersion
    {
        string Execute();
    }
}

/*
 * Returns a fixed version string through the version interface.
 */
namespace DorraZo.WinJALRATOWrapper
{
    public class GetWinJALRATOVersion : Interface.IGetWinJALRATOVersion
    {
        public string Execute()
        {

            return "9.0.17";
        }
    }
}

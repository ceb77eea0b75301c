using System.Resources;

namespace DORRAZO.Configuration.Resources
{
    /// <summary>
    /// Typed access to the strings of Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("DORRAZO.Configuration.Resources.Resource", typeof(Resource).Assembly);

        internal static string SelectWinJALRATOFile => ResourceManager.GetString(nameof(SelectWinJALRATOFile));
    }
}

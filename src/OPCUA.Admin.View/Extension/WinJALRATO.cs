/*
 * Registers WinJALRATODataCollection as the transient IWinJALRATODataCollection, so each consumer
 * receives its own instance.
 */
using Microsoft.Extensions.DependencyInjection;
using DorraZo.WinJALRATOWrapper;
using DorraZo.WinJALRATOWrapper.Interface;

namespace OPCUA.Admin.View.Extension
{
    public static class WinJALRATO
    {
        public static void AddWinJALRATO(this IServiceCollection services)
        {
            services.AddTransient<IWinJALRATODataCollection, WinJALRATODataCollection>();
        }
    }
}

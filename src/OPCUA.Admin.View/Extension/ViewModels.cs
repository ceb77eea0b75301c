/*
 * Registers the six view models as scoped. All resolutions within one service scope share a single
 * instance of each view model, and separate scopes get their own.
 */
using Microsoft.Extensions.DependencyInjection;
using OPCUA.Admin.View.ViewModels;

namespace OPCUA.Admin.View.Extension
{
    public static class ViewModels
    {
        public static void AddViewModels(this IServiceCollection services)
        {
            services.AddScoped<MainViewModel>();
            services.AddScoped<LoginViewModel>();
            services.AddScoped<CollectionPlanExplorerViewModel>();
            services.AddScoped<RefreshOpcNodeViewModel>();
            services.AddScoped<AgentViewModel>();
            services.AddScoped<ViewEventsViewModel>();
        }
    }
}

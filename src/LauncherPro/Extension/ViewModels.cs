/*
 * Extension method registering both view models as scoped services, so each DI scope resolves its
 * own instance.
 */
using LauncherPro.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace LauncherPro.Extension
{
    public static class ViewModels
    {
        public static void AddViewModels(this IServiceCollection services)
        {
            services.AddScoped<MainViewModel>();
            services.AddScoped<ConfigurationViewModel>();
        }
    }
}

/*
 * Registers the main window and configuration view as scoped services, one instance per DI scope.
 */
using LauncherPro.Views;
using Microsoft.Extensions.DependencyInjection;

namespace LauncherPro.Extension
{
    public static class Views
    {
        public static void AddWindows(this IServiceCollection services)
        {
            services.AddScoped<MainWindow>();
            services.AddScoped<ConfigurationView>();
        }
    }
}

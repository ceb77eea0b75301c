/*
 * Registers windows and views. LicenseWindow is transient, so each resolution is a new window.
 * MainWindow, the five page views and SetupView are scoped, so SetupView holds the same view
 * instances that the rest of the scope resolves.
 */
using Microsoft.Extensions.DependencyInjection;
using OPCUA.Admin.View.Views;
using RenneZo.Views;

namespace OPCUA.Admin.View.Extension
{
    public static class Views
    {
        public static void AddWindows(this IServiceCollection services)
        {
            services.AddTransient<LicenseWindow>();
            services.AddScoped<MainWindow>();
            services.AddScoped<LoginView>();
            services.AddScoped<CollectionPlanExplorerView>();
            services.AddScoped<RefreshOpcNodeView>();
            services.AddScoped<AgentView>();
            services.AddScoped<ViewEventView>();
            services.AddScoped<SetupView>();
        }
    }
}

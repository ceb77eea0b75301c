/*
 * Starts the admin program: OnStartup reads appsettings.json, ConfigureServices binds settings and
 * registers the service layers, and the built provider is stored, passed to the license app and
 * used to show the main window. An unhandled UI exception is logged, shown in a modal error
 * window, then ends the program.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using DorraZo.License.Service.Artifact.Entity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OPCUA.Admin.Model.Configuration;
using OPCUA.Admin.View.Extension;
using OPCUA.Admin.View.ViewModels;
using OPCUA.Admin.View.Views;
using RenneZo.Extension;

namespace OPCUA.Admin.View
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        private void ConfigureServices(IConfiguration configuration, IServiceCollection services)
        {
            var configFile = configuration.Get<ConfigFile>();
            // Set before logging is registered; falls back to "Logs" when ConfigFile,
            // LoggerOptions or LogFolder is missing.
            log4net.GlobalContext.Properties["LogFolder"] = configFile?.LoggerOptions?.LogFolder ?? "Logs";

            services.Configure<OpcSettings>(configuration.GetSection(nameof(OpcSettings)));
            // LicenseOption is bound from the AppSettings section, not a section named after it.
            services.Configure<LicenseOption>(configuration.GetSection(nameof(AppSettings)));
            services.AddLogging(builder => builder.AddLog4Net("log4net.config"));

            services.AddDataBase();
            services.AddRepositories();
            services.AddWinJALRATO();
            services.AddServices();
            services.AddUsecases();
            services.AddViewModels();
            services.AddWindows();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The file is required, so a missing appsettings.json throws on Build; reloadOnChange
            // lets later edits reach the configuration.
            var configuration = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", false, true)
                .Build();
            var serviceCollection = new ServiceCollection();

            ConfigureServices(configuration, serviceCollection);

            ServiceProvider = serviceCollection.BuildServiceProvider();
            LicenseApp.Instance.Start(ServiceProvider);

            ServiceProvider.GetService<MainWindow>().Show();
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marked handled so WPF does not end the process before the error window shows;
            // Shutdown ends it once the modal dialog closes.
            e.Handled = true;
            ServiceProvider?.GetService<ILogger<App>>()?.LogError(e.Exception, "Unhandled exception");
            new CustomErrorWindow(new CustomErrorViewModel(e.Exception)).ShowDialog();
            Shutdown();
        }
    }
}

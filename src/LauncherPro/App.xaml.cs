/*
 * Starts the WPF app by reading appsettings.json from the current directory, building a
 * dependency-injection container and showing the main window resolved from it. Command-line
 * arguments are turned into ArgumentSettings: the first argument is the application name, and the
 * words "sql", "license", "update" and "opc" switch on the matching configuration sections. Before
 * any window is created, the language resource dictionary named in AppSettings.Language is merged
 * into the application resources. The static ServiceProvider is assigned before MainWindow is
 * resolved, so code that runs while windows are being built can already use it.
 */
using LauncherPro.Extension;
using LauncherPro.Helper.Wpf;
using LauncherPro.Models;
using LauncherPro.ViewModels;
using LauncherPro.Views;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace LauncherPro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until OnStartup builds the container, then assigned once.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        private void ConfigureServices(IConfiguration configuration, IServiceCollection services)
        {
            services.Configure<AppSettings>(configuration.GetSection(nameof(AppSettings)));
            // Binds the section right away, not through IOptions, so the language can be applied
            // before any view is resolved. If the AppSettings section is missing, Get returns null
            // and reading Language fails.
            var appSettings = configuration.GetSection(nameof(AppSettings)).Get<AppSettings>();
            SetLenguage(appSettings.Language);

            services.AddViewModels();
            services.AddWindows();
            services.AddScoped<SetupView>();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // optional is false, so a missing appsettings.json throws on Build; reloadOnChange is
            // true.
            var builder = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", false, true);
            var configuration = builder.Build();
            var serviceCollection = new ServiceCollection();


            // This delegate runs when IOptions<ArgumentSettings>.Value is first read, not here, so
            // bad arguments fail at view model construction rather than at this line.
            serviceCollection.Configure<ArgumentSettings>(x =>
            {
                // First throws InvalidOperationException when the app is started with no
                // arguments, so the target app name must always be passed first.
                x.AppName = e.Args.First<string>();
                // Matching ignores case and surrounding spaces, and any argument counts, so "SQL"
                // or " sql " both turn on ConfigSQL.
                x.ConfigSQL = e.Args.Any(a => a.ToLower().Trim().Equals("sql"));
                x.ConfigLicenseService = e.Args.Any(a => a.ToLower().Trim().Equals("license"));
                x.ConfigUpdates = e.Args.Any(a => a.ToLower().Trim().Equals("update"));
                x.ConfigOpc = e.Args.Any(a => a.ToLower().Trim().Equals("opc"));
            });

            ConfigureServices(configuration, serviceCollection);

            ServiceProvider = serviceCollection.BuildServiceProvider();

            var mainWindow = ServiceProvider.GetService<MainWindow>();
            mainWindow.Show();
        }


        void SetLenguage(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                // An empty or missing setting falls back to Language\en.xaml.
                code = $@"en";
            }

            // The relative Uri points to Language\{code}.xaml one level up; a code with no
            // matching file fails when the dictionary loads.
            var language = new ResourceDictionary
            {
                Source = new Uri($@"..\Language\{code}.xaml", UriKind.Relative)
            };
            // Merging into the application resources lets XAML resolve the localized strings by
            // key.
            Current.Resources.MergedDictionaries.Add(language);

            // Code-behind and view models look up strings such as "Error" through this singleton,
            // so it gets the same dictionary and code.
            Language.GetInstance.SetDictionary(language, code);
        }
    }
}

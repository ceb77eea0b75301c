/*
 * Gathers the settings for up to four features (SQL database, license service, update source, OPC
 * UA server), checks them against the real services and writes them as an INI file that the
 * launched application reads. Each feature is switched on by a flag in ArgumentSettings, and
 * CanInstall, which setters re-raise, demands that feature's fields. Activated pre-fills database
 * and remote fields from an existing INI and loads defaults. Install runs the checks first and
 * then writes the file to CommonApplicationData, plus a copy in the remote folder, with passwords
 * encrypted. After that it shows a success dialog, starts {AppName}.exe from the parent folder and
 * ends the process.
 */
using DORRAZO.Configuration.Internal;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LauncherPro.Helper.Wpf;
using LauncherPro.Helper.Wpf.Enums;
using LauncherPro.Helper.Wpf.Enums.OPC;
using LauncherPro.Interface;
using LauncherPro.Models;
using Microsoft.Extensions.Options;
using Microsoft.Win32;
using Opc.UaFx;
using Opc.UaFx.Client;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LauncherPro.ViewModels
{
    public class ConfigurationViewModel : BaseViewModel, IView
    {
        /// <summary>
        /// MainViewModel sends this name in its first NavigateMessage to open this screen.
        /// </summary>
        public static string ViewName => "Configuration";

        private readonly AppSettings _appSettings;
        private ArgumentSettings _argumentSettings;
        /// <summary>
        /// Set by ValidConnectionString each time it runs; nothing else in this class reads it.
        /// </summary>
        private string _connectionString;
        private string _currentPath;
        private string _dbInitialCatalog;
        private string _dbPassword;
        private string _dbServer;
        private string _dbUser;
        private string _opcIntitialNode;
        private string _opcServerAddres;
        private string _remote;
        private string _serviceCompleteUrl;
        private string _servicePort;
        private string _serviceUrl;
        private string _updatesSource;

        private EnumValue<SecurityModeEnum> _selectedSecurityMode;
        private ObservableCollection<EnumValue<SecurityModeEnum>> _securityModes;
        private EnumValue<SecurityAlgorithmEnum> _selectedSecurityAlgorithm;
        private ObservableCollection<EnumValue<SecurityAlgorithmEnum>> _securityAlgorithms;
        private string _opcUser;
        private string _opcPassword;


        public string OpcUser
        {
            get => _opcUser;
            set
            {
                _opcUser = value;
                RaisePropertyChanged();
            }
        }

        public string OpcPassword
        {
            get => _opcPassword;
            set
            {
                _opcPassword = value;
                RaisePropertyChanged();
            }
        }

        public EnumValue<SecurityModeEnum> SelectedSecurityMode
        {
            get { return _selectedSecurityMode; }
            set
            {
                _selectedSecurityMode = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<EnumValue<SecurityModeEnum>> SecurityModes
        {
            get { return _securityModes; }
            set
            {
                _securityModes = value;
                RaisePropertyChanged();
            }
        }

        public EnumValue<SecurityAlgorithmEnum> SelectedSecurityAlgorithm
        {
            get { return _selectedSecurityAlgorithm; }
            set
            {
                _selectedSecurityAlgorithm = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<EnumValue<SecurityAlgorithmEnum>> SecurityAlgorithms
        {
            get { return _securityAlgorithms; }
            set
            {
                _securityAlgorithms = value;
                RaisePropertyChanged();
            }
        }

        public ArgumentSettings ArgumentSettings
        {
            get => _argumentSettings;
            set
            {
                _argumentSettings = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True unless an enabled feature lacks a required field. SQL needs Remote, DBServer,
        /// DBInitialCatalog and DBUser, and DBPassword is not required. The license service needs
        /// ServiceUrl and ServicePort, updates need UpdateSource, and OPC needs server address and
        /// initial node. Example: ConfigSQL on with DBServer empty gives false, while all flags off
        /// gives true with every field empty. OPC user, password and security selections are not
        /// checked here.
        /// </summary>
        public bool CanInstall =>
            !(_argumentSettings.ConfigSQL &&
              (string.IsNullOrEmpty(Remote) ||
               string.IsNullOrEmpty(DBServer) ||
               string.IsNullOrEmpty(DBInitialCatalog) ||
               string.IsNullOrEmpty(DBUser))) &&
            !(_argumentSettings.ConfigLicenseService && (string.IsNullOrEmpty(ServiceUrl) ||
                                                         string.IsNullOrEmpty(ServicePort)))
            && !(_argumentSettings.ConfigUpdates && (string.IsNullOrEmpty(UpdateSource))) &&
            !(_argumentSettings.ConfigOpc && (string.IsNullOrEmpty(OpcServerAddress) || string.IsNullOrEmpty(OpcInitialNode)));

        public string DBInitialCatalog
        {
            get => _dbInitialCatalog;
            set
            {
                _dbInitialCatalog = value;
                RaisePropertyChanged();
                // Each required field re-raises CanInstall so controls bound to it are
                // re-evaluated as the user types.
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string DBPassword
        {
            get => _dbPassword;
            set
            {
                _dbPassword = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string DBServer
        {
            get => _dbServer;
            set
            {
                _dbServer = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string DBUser
        {
            get => _dbUser;
            set
            {
                _dbUser = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string OpcInitialNode
        {
            get => _opcIntitialNode;
            set
            {
                _opcIntitialNode = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string OpcServerAddress
        {
            get => _opcServerAddres;
            set
            {
                _opcServerAddres = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string Remote
        {
            get => _remote;
            set
            {
                _remote = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string ServicePort
        {
            get => _servicePort;
            set
            {
                _servicePort = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string ServiceUrl
        {
            get => _serviceUrl;
            set
            {
                _serviceUrl = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        public string UpdateSource
        {
            get => _updatesSource;
            set
            {
                _updatesSource = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => CanInstall);
            }
        }

        /// <summary>
        /// Commands are created on first access and cached. RelayCommand is built without a
        /// canExecute, so CanInstall does not gate execution through the command itself.
        /// </summary>
        public ICommand InstallCommand => _installCommand ??= new RelayCommand(Install);

        public ICommand OpenIniCommand => _openIniCommand ??= new RelayCommand(OpenIni);

        public ICommand TestConnectionCommand => _testConnectionCommand ??= new RelayCommand(TestConnection);
        public ICommand TestOpcConnectionCommand => _testOpcConnectionCommand ??= new RelayCommand(TestOpcConnection);
        
        private ICommand _installCommand;
        private ICommand _openIniCommand;
        private ICommand _testConnectionCommand;
        private ICommand _testOpcConnectionCommand;


        /// <summary>
        /// Reading Value is what runs the argument-parsing delegate from App, so missing arguments
        /// throw during this constructor.
        /// </summary>
        public ConfigurationViewModel(IOptions<AppSettings> appSettings, IOptions<ArgumentSettings> argumentSettings)
        {
            _appSettings = appSettings.Value;
            ArgumentSettings = argumentSettings.Value;
        }

        /// <summary>
        /// Called by MainViewModel on each navigation here. The INI is read first, then GetSettings
        /// resets ServicePort to the default and rebuilds both enum lists.
        /// </summary>
        public void Activated(object state)
        {
            LoadWinJALRATOINIFile();
            GetSettings();
        }

        public void Deactivated()
        {
        }


        void GetSettings()
        {
            ServicePort = _appSettings.DefaultPort;
            // Captured here and used by FinishConfiguration to find the target executable in the
            // parent directory.
            _currentPath = Directory.GetCurrentDirectory();


            // New collections replace the old ones on each activation; the selected items are left
            // as they were.
            SecurityModes = new ObservableCollection<EnumValue<SecurityModeEnum>>(EnumHelper.GetEnumValues<SecurityModeEnum>());
            SecurityAlgorithms = new ObservableCollection<EnumValue<SecurityAlgorithmEnum>>(EnumHelper.GetEnumValues<SecurityAlgorithmEnum>());
        }

        /// <summary>
        /// Checks run in this order, and the first failure throws and skips the rest. The license
        /// echo runs first and is the only asynchronous step.
        /// </summary>
        private async Task CheckConfiguration()
        {
            await ValidServerPort();
            ValidConnectionString();
            ValidRemote();
            ValidOpcConnection();
        }

        private async Task CreateDorraZoINIFile()
        {
            // The same key encrypts the passwords in both the local file and the remote copy.
            var key = DORRAZO.Configuration.Configuration.key;
            // For example, Folder "X" and AppName "App" give {CommonApplicationData}\X\App.ini,
            // and Remote "\\srv\share" gives \\srv\share\App.ini.
            var path =
                $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\{_appSettings.Folder}\{_argumentSettings.AppName}.ini";
            var remotePath = $@"{Remote}\{_argumentSettings.AppName}.ini";

            // Removes an earlier file so the new one is written from scratch.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // GetDirectoryName returns null only for a root path; the folder under
            // CommonApplicationData is created if absent.
            Directory.CreateDirectory(Path.GetDirectoryName(path) ?? throw new InvalidOperationException());

            await WriteToFile(path, key);
            // The remote copy is written only when Remote is set. Its folder is not created here,
            // so it must already exist, which ValidRemote checks when Remote is non-empty.
            if (!string.IsNullOrEmpty(Remote))
            {
                await WriteToFile(remotePath, key);
            }
        }

        /// <summary>
        /// Waits until the success dialog is closed, then starts the target app through the shell
        /// and exits with code 0. Example: current directory C:\Apps\Launcher gives working
        /// directory C:\Apps\Launcher\..\, which is C:\Apps, and runs {AppName}.exe there.
        /// </summary>
        private async void FinishConfiguration()
        {
            await ShowNotification(Language.GetInstance.GetString("Successful"),
                Language.GetInstance.GetString("Attention"));

            Process.Start(new ProcessStartInfo
            {
                UseShellExecute = true,
                WorkingDirectory = Path.Combine(_currentPath, @"..\"),
                FileName = $"{_argumentSettings.AppName}.exe"
            });

            Environment.Exit(0);
        }


        private async Task ImportConfiguration()
        {
            try
            {
                await CreateDorraZoINIFile();
                // Not awaited: FinishConfiguration is async void, so this method returns once the
                // success dialog is shown.
                FinishConfiguration();
            }
            catch (Exception e)
            {
                await ShowNotification(e.Message, Language.GetInstance.GetString("Error"));
            }
        }

        /// <summary>
        /// Wired to InstallCommand. An HttpRequestException, such as an unreachable license server,
        /// gets the localized server error. Any other failure shows its own message, which for the
        /// checks is already localized.
        /// </summary>
        private async void Install()
        {
            try
            {
                await CheckConfiguration();
                await ImportConfiguration();
            }
            catch (HttpRequestException)
            {
                await ShowNotification(Language.GetInstance.GetString("ApplicationServerError"),
                    Language.GetInstance.GetString("Error"));
            }
            catch (Exception e)
            {
                await ShowNotification(e.Message,
                    Language.GetInstance.GetString("Error"));
            }
        }

        /// <summary>
        /// Pre-fills fields from an INI file, by default the WinJALRATO one; a missing file leaves
        /// the fields unchanged. For each key the first line starting with that prefix wins, and
        /// the value is the text between the first and second '='. Example: "Data Source=SRV01"
        /// gives DBServer "SRV01", and "UID=a=b" gives "a". A key not found sets its property to
        /// null, and the password is never loaded.
        /// </summary>
        private void LoadWinJALRATOINIFile(string path = @"C:\ProgramData\BRABENO\WinJALRATO\WinJALRATO.ini")
        {
            if (!File.Exists(path))
            {
                return;
            }

            var file = File.ReadAllLines(path);

            // The keys read here (ImageDir, UID) differ from the ones WriteToFile writes
            // (WinJALRATORemote, Username), so a file written by this class does not pre-fill
            // those two fields.
            Remote = file.ToList().Find(x => x.StartsWith("ImageDir="))?.Split('=')[1];
            DBServer = file.ToList().Find(x => x.StartsWith("Data Source="))?.Split('=')[1];
            DBInitialCatalog = file.ToList().Find(x => x.StartsWith("Initial Catalog="))?.Split('=')[1];
            DBUser = file.ToList().Find(x => x.StartsWith("UID="))?.Split('=')[1];
        }

        private void OpenIni()
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = "Ini files (*.ini) | *.ini"
            };

            // ShowDialog returns a nullable bool, and only an explicit true (file chosen) loads
            // it.
            var response = fileDialog.ShowDialog();

            if (response == true)
            {
                LoadWinJALRATOINIFile(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Runs only the database check and shows the result without awaiting the dialog. With
        /// ConfigSQL off the check returns at once, so the success message appears without a
        /// connection attempt.
        /// </summary>
        private void TestConnection()
        {
            try
            {
                ValidConnectionString();
                ShowNotification(Language.GetInstance.GetString("SuccessfulConnectionToDatabase"),
                    Language.GetInstance.GetString("Attention"));
            }
            catch (Exception e)
            {
                ShowNotification(e.Message, Language.GetInstance.GetString("Attention"));
            }
        }

        private void TestOpcConnection()
        {
            try
            {
                ValidOpcConnection();
                ShowNotification(Language.GetInstance.GetString("SuccessfulConnectionOpc"),
                    Language.GetInstance.GetString("Attention"));
            }
            catch (Exception e)
            {
                ShowNotification(e.Message, Language.GetInstance.GetString("Attention"));
            }
        }

        /// <summary>
        /// Opening and closing a connection proves the server, database and SQL login work. Any
        /// failure is replaced by one localized message, so the original error text is not shown.
        /// </summary>
        private void ValidConnectionString()
        {
            if (!_argumentSettings.ConfigSQL)
            {
                return;
            }

            try
            {
                var connectionStringBuilder = new SqlConnectionStringBuilder
                {
                    DataSource = DBServer,
                    UserID = DBUser,
                    Password = DBPassword,
                    InitialCatalog = DBInitialCatalog
                };
                _connectionString = connectionStringBuilder.ConnectionString;
                var myConnection = new SqlConnection(_connectionString);
                myConnection.Open();
                myConnection.Close();
            }
            catch (Exception)
            {
                throw new Exception(Language.GetInstance.GetString("FailToConnectToDatabase"));
            }
        }

        private void ValidOpcConnection()
        {
            if (!_argumentSettings.ConfigOpc)
            {
                return;
            }

            // Checked outside the try so this message reaches the caller instead of being replaced
            // by the generic OPC failure.
            if (SelectedSecurityMode == null ||  SelectedSecurityAlgorithm == null)
            {
                throw new ArgumentException(Language.GetInstance.GetString("MandatoryOpcConfiguration"));
            }
            try
            {

                // These are enum-to-enum casts by underlying integer, so each member of the local
                // enums must share its number with the OpcSecurityMode or OpcSecurityAlgorithm
                // member it stands for.
                OpcSecurityMode securityMode = (OpcSecurityMode)SelectedSecurityMode.Value;
                OpcSecurityAlgorithm securityAlgorithm = (OpcSecurityAlgorithm)SelectedSecurityAlgorithm.Value;
                using var client = new OpcClient(OpcServerAddress, new OpcSecurityPolicy(securityMode, securityAlgorithm));

                // A user identity is set only when both user and password are non-empty; otherwise
                // the client keeps its default identity.
                if (!string.IsNullOrEmpty(OpcUser) && !string.IsNullOrEmpty(OpcPassword))
                {
                    client.Security.UserIdentity = new OpcClientIdentity(OpcUser, OpcPassword);
                }


                client.Connect();
                // Reading the initial node proves the configured node id can be read, not just
                // that the server accepts a connection.
                client.ReadNode(OpcInitialNode);
                client.Disconnect();
            }
            catch (Exception)
            {
                throw new Exception(Language.GetInstance.GetString("FailToConnectOpc"));
            }
        }

        /// <summary>
        /// Skipped only when SQL is off and Remote is empty. Otherwise Remote must be an existing
        /// directory, including when it is set without SQL, because the INI copy is written there;
        /// Directory.Exists returns false for null or empty.
        /// </summary>
        private void ValidRemote()
        {
            if (!_argumentSettings.ConfigSQL && string.IsNullOrEmpty(Remote))
            {
                return;
            }

            if (!Directory.Exists(Remote))
            {
                throw new Exception(Language.GetInstance.GetString("FailToFindWinJALRATORemote"));
            }
        }

        private async Task ValidServerPort()
        {
            if (!_argumentSettings.ConfigLicenseService)
            {
                return;
            }

            var host = ServiceUrl.StartsWith("http") ? ServiceUrl : $"http://{ServiceUrl}";
            var url = $"{host}:{ServicePort}";


            var client = new HttpClient();
            // Network failures surface as HttpRequestException from GetAsync and are reported by
            // Install.
            var result = await client.GetAsync($"{url}/license/echo");

            if (!result.IsSuccessStatusCode)
            {
                throw new Exception(Language.GetInstance.GetString("ApplicationServerError"));
            }


            // Stored only after a successful echo, so the INI gets the URL that was actually
            // verified.
            _serviceCompleteUrl = url;
        }

        /// <summary>
        /// Writes a [DorraZo] section with the keys of each enabled feature only. Passwords are
        /// encrypted with the given key, and the OPC security mode and algorithm are written as
        /// their integer values. With every flag off, the file holds only the section header.
        /// </summary>
        private async Task WriteToFile(string path, string key)
        {
            // await using disposes the writer when the method ends, which also closes the file
            // before Install goes on.
            await using var dorraZoIni = new StreamWriter(path);
            await dorraZoIni.WriteLineAsync("[DorraZo]");

            if (_argumentSettings.ConfigSQL)
            {
                await dorraZoIni.WriteLineAsync("WinJALRATORemote=" + Remote);
                await dorraZoIni.WriteLineAsync("Data Source=" + DBServer);
                await dorraZoIni.WriteLineAsync("Initial Catalog=" + DBInitialCatalog);
                await dorraZoIni.WriteLineAsync("Username=" + DBUser);
                await dorraZoIni.WriteLineAsync("Password=" + AesOperation.EncryptString(key, DBPassword));
            }

            if (_argumentSettings.ConfigLicenseService)
            {
                await dorraZoIni.WriteLineAsync("ApplicationServer=" + _serviceCompleteUrl);
            }

            if (_argumentSettings.ConfigUpdates)
            {
                await dorraZoIni.WriteLineAsync("UpdateSource=" + UpdateSource);
            }

            if (_argumentSettings.ConfigOpc)
            {
                await dorraZoIni.WriteLineAsync("OpcUrl=" + OpcServerAddress);
                await dorraZoIni.WriteLineAsync("OpcInitialNode=" + OpcInitialNode);
                await dorraZoIni.WriteLineAsync($"SecurityMode={(int)SelectedSecurityMode.Value}");
                await dorraZoIni.WriteLineAsync($"SecurityAlgorithm={(int)SelectedSecurityAlgorithm.Value}");
                await dorraZoIni.WriteLineAsync("OpcUser=" + OpcUser);
                await dorraZoIni.WriteLineAsync("OpcPass=" + AesOperation.EncryptString(key, OpcPassword));
            }

            await dorraZoIni.FlushAsync();
        }
    }
}

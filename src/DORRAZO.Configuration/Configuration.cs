using Microsoft.Win32;
using DORRAZO.Configuration.Entity;
using DORRAZO.Configuration.Internal;
using DORRAZO.Configuration.Resources;
using System;
using System.IO;

namespace DORRAZO.Configuration
{
    /// <summary>
    /// Resolves Settings for the application named in the constructor. It tries the local ini
    /// first, then the WinJALRATO.ini on this machine, then a file the user picks.
    /// </summary>
    public class Configuration
    {
        private readonly string _appName;
        private const string _folder = "DorraZo";
        private const string _fileExt = ".ini";
        /// <summary>
        /// The launcher encrypts Password and OpcPass with this same key. Its UTF-8 byte length
        /// must be 16, 24 or 32 to be a valid Aes.Key.
        /// </summary>
        internal const string key = "YOUR-32-CHARACTER-AES-KEY-HERE!!";

        /// <summary>
        /// The ini is named after the application, so appName "Foo" reads "Foo.ini".
        /// </summary>
        private string _file
        {
            get
            {
               return _appName + _fileExt;
            }
        }

        private string _enviromentPath
        {
            get
            {
               return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
        }
        
        /// <summary>
        /// Appended straight to the CommonApplicationData path, so it must start with a backslash.
        /// </summary>
        private readonly string _winJALRATORoute = "\\DQS\\WinJALRATO\\WinJALRATO.ini";

        private const string _versionFile = "version.txt";

        public Configuration(string appName)
        {
            _appName = appName;
        }

        /// <summary>
        /// Obtiene la configuración actual del sistema DORRAZO.
        /// </summary>
        /// <remarks>El método primero intenta recuperar la configuración del archivo DORRAZO.ini
        /// ubicado en la carpeta del DorraZo. Si no existe ese archivo, el método verifica
        /// si existe el archivo WinJALRATO.ini en la carpeta del producto WinJALRATO. Si se encuentra el archivo
        /// de la instanacia del WinJALRATO en el servidor, se copiará la configuración del archivo WinJALRATO.ini
        /// hacia el DORRAZO.ini del equipo Cliente.</remarks>
        /// <returns>
        /// La configuración de DORRAZO como un objeto <see cref="Settings"/>. 
        /// </returns>
        public Settings GetConfigutarion()
        {
            // The local copy lives under CommonApplicationData\SPCPro. CopyFile writes to the same
            // folder, so both must change together.
            string dorrazoEnviromentPath = _enviromentPath + @"\SPCPro";
            
            Settings settings = CheckDorraZoIni(dorrazoEnviromentPath, false); // Pregunta si existe el archivo DORRAZO.ini
            if (settings != null)
            {
                return settings;
            }
            return CheckOnServer(); // Verifica si existe el WinJALRATO.ini en el equipo del servidor
        }

        /// <summary>
        /// Verifica la existencia del archivo de configuración DORRAZO.ini y extrae sus configuraciones.
        /// </summary>
        /// <param name="path"> La ruta de la carpeta en donde está el archivo DORRAZO.ini </param>
        /// <param name="copy">Determina si hay que copiar el archivo DORRAZO.ini hacia la ruta Default
        /// de DORRAZO.ini</param>
        /// <returns>Un objeto Settings con las configuraciones del Archivo DORRAZO.ini; De lo contrario, 
        /// devuelve null</returns>
        private Settings CheckDorraZoIni(string path, bool copy = false)
        {
            // A missing or empty file returns null, and the caller then falls back to
            // WinJALRATO.ini.
            path += @"\" + _file;
            if (!File.Exists(path))
            {
                return null;
            }
            string data = File.ReadAllText(path);
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            // Only GetDataFormWinJALRATO passes copy as true, so a file found through ImageDir is
            // copied locally and found first on the next run.
            if (GetDataFile(data) != null & copy)
            {
                CopyFile(path);
            }
            return GetDataFile(data);
        }

        /// <summary>
        /// Verifica la existencia del archivo de configuración WinJALRATO.ini y extrae sus configuraciones.
        /// </summary>
        /// <returns>Setting si existe el archivo de WinJALRATO.ini en el enviroment path del server</returns>
        private Settings CheckOnServer()
        {
            // When this file is absent the user picks one in a modal dialog, which needs a UI
            // thread.
            string winJALRATOEnvironmentPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + _winJALRATORoute;
            if (!File.Exists(winJALRATOEnvironmentPath))
            {
                return OpenFile();
            }
            return GetDataFormWinJALRATO(winJALRATOEnvironmentPath);
        }

        /// <summary>
        /// Obtiene las configuraciones a partir de un archivo WinJALRATO.ini
        /// </summary>
        /// <param name="path">La ruta del archivo</param>
        /// <returns>Settings con la configuraciones del archivo WinJALRATO.ini</returns>
        private Settings GetDataFormWinJALRATO(string path)
        {
            string winData = File.ReadAllText(path);
            if (string.IsNullOrEmpty(winData))
            {
                return null;
            }
            // ImageDir names the folder that holds appName.ini, not the file itself.
            string localPath = Get(winData, "ImageDir");
            if (string.IsNullOrEmpty(localPath))
            {
                return null;
            }
            return CheckDorraZoIni(localPath, true);
        }

        /// <summary>
        /// Obtiene el valor de una configuración particular del INIFile
        /// </summary>
        /// <param name="ini">INIFile</param>
        /// <param name="valueOf">Valor que se desea obtener</param>
        /// <returns>El valor o null si no se encuentra</returns>
        private string Get(string ini,string valueOf)
        {
           // Matches the first "key=" anywhere in the text and ignores sections. The value runs to
           // the next CRLF, so the file needs CRLF line endings. Example: "Data
           // Source=srv\r\nInitial Catalog=db\r\n" with "Initial Catalog" gives "db".
           string[] parts = ini?.Split(valueOf+"=");
           // A key that is not present returns null.
           if (parts == null || parts.Length < 2)
           {
               return null;
           }
           return parts[1].Split("\r\n")[0];
        }

        /// <summary>
        /// Devuelve la cadena de conexión a la base de datos de JALRATO
        /// </summary>
        /// <param name="configuration">Configuración de la base de datos</param>
        /// <returns>Cadena de conexión de la base de datos</returns>
        private string GetConnectionString(AppConfiguration configuration)
        {
            return $@"Data Source={configuration.DataSource};Initial Catalog={configuration.InitialCatalog};User ID={configuration.UserName};Password={configuration.Password};Encrypt=False;";
        }

        /// <summary>
        /// Obtiene las configuraciones de JALRATO a partir de los datos del archivo INIFile
        /// </summary>
        /// <param name="file">INIFile</param>
        /// <returns>Un objeto Setting con las configuraciones o null si no pudo obtener los datos</returns>
        private Settings GetDataFile(string file)
        {
            // Key names must match those written by ConfigurationViewModel.WriteToFile. A missing
            // or non-numeric SecurityAlgorithm or SecurityMode becomes 0. A missing Password or
            // OpcPass stays null, while a value that is not Base64 throws FormatException.
            AppConfiguration appConfiguration = new AppConfiguration()
            {
                DataSource = Get(file, "Data Source"),
                InitialCatalog = Get(file, "Initial Catalog"),
                UserName = Get(file, "Username"),
                Password = AesOperation.DecryptString(key, Get(file, "Password")),
                ApplicationServer = Get(file, "ApplicationServer"),
                OpcServer = Get(file, "OpcUrl"),
                OpcInitialNode = Get(file, "OpcInitialNode"),
                OpcPassword = AesOperation.DecryptString(key, Get(file, "OpcPass")),
                OpcUser = Get(file, "OpcUser"),
                SecurityAlgorithm = int.TryParse(Get(file, "SecurityAlgorithm"), out int securityAlgorithm) ? securityAlgorithm : 0,
                SecurityMode = int.TryParse(Get(file, "SecurityMode"), out int securityMode) ? securityMode : 0
            };
            
            return new Settings()
            {
                ConnectionString = GetConnectionString(appConfiguration),
                LicenseService = appConfiguration.ApplicationServer,
                OpcServer = appConfiguration.OpcServer,
                OpcInitialNode = appConfiguration.OpcInitialNode,
                SecurityMode = appConfiguration.SecurityMode,
                SecurityAlgorithm = appConfiguration.SecurityAlgorithm,
                OpcUser = appConfiguration.OpcUser,
                OpcPassword = appConfiguration.OpcPassword
            };
        }

        /// <summary>
        /// Copia un archivo hacia la ruta de DorraZo del enviroment path
        /// </summary>
        /// <param name="source">La ruta del archivo</param>
        private void CopyFile(string source)
        {
            string pathDirectory = _enviromentPath + @"\SPCPro";
            if (!Directory.Exists(pathDirectory))
            {
                Directory.CreateDirectory(pathDirectory);
            }
            string pathFile = pathDirectory + @"\" + _file;
            // Copying a file onto itself would throw, so a source already in the local folder is
            // left as it is.
            if (source != pathFile)
            {
                File.Copy(source, pathFile, true);
            }
        }

        /// <summary>
        /// Abre una ventana de diálogo para que el usuario busque el archivo WinJALRATO.ini y 
        /// obtenga sus configuraciones.
        /// </summary>
        /// <returns>Settings con sus configuraciones de JALRATO o null si no pudo obtener los datos.</returns>
        private Settings OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "ini";
            openFileDialog.Filter = "Ini Files|*.ini";
            openFileDialog.Title = Resource.SelectWinJALRATOFile;
            bool? result = openFileDialog.ShowDialog();
            // A null or false result means the dialog was closed without choosing a file.
            if (!result.HasValue || !(bool)result)
            {
                return null;
            }
            return GetDataFormWinJALRATO(openFileDialog.FileName);
        }

        /// <summary>
        /// Looks for "{appName}version.txt" in the given folder and returns null when it is absent.
        /// </summary>
        private string ReadVersionFile(string path)
        {
            path += $@"\{_appName}{_versionFile}";
            
            if(File.Exists(path))
            {
                return File.ReadAllText(path);
            }

            return null;
        }

        /// <summary>
        /// Devuelve la Fecha y el Número de Build extraídos a partir de la cadena de
        /// versión ingresada.
        /// </summary>
        /// <param name="version">La cadena de versión.</param>
        private VersionData GetDataVersion(string version)
        {
            if(string.IsNullOrEmpty(version))
            {
                return null;
            }

            // Parts A.B.C.D become the date "C/B/A", parsed with the current culture, and build D.
            // A non-numeric build becomes 0. Fewer than three parts throw
            // IndexOutOfRangeException, as does a valid date with no fourth part.
            string[] data = version.Split(".");
            bool dateParse = DateTime.TryParse($"{data[2]}/{data[1]}/{data[0]}", out DateTime date);
            if (!dateParse)
            {
                return null;
            }

            return new VersionData()
            {
                Date = date,
                Build = int.TryParse(data[3], out int number)? number: 0
            };
        }
    }
}

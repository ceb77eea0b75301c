namespace LauncherPro.Models
{
    /// <summary>
    /// AppSettings section of appsettings.json
    /// </summary>
    public class AppSettings
    {
        public string Language { get; set; }
        /// <summary>
        /// DefaultPort prefills ServicePort. Folder is the CommonApplicationData subfolder that
        /// receives the written ini.
        /// </summary>
        public string DefaultPort { get; set; }
        public string Folder { get; set; }
    }
}

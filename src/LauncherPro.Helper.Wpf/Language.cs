using System.Windows;

namespace LauncherPro.Helper.Wpf
{
    /// <summary>
    ///     Holds current selected language information
    /// </summary>
    public class Language
    {
        #region Members.

        /// <summary>
        ///     Holds a resource dictionary in order to retrieve strings from it.
        /// </summary>
        private ResourceDictionary _dictionary;

        /// <summary>
        ///     Holds a singleton instance to the Language class.
        /// </summary>
        private static Language _instance;

        /// <summary>
        ///     Holds current selected language.
        /// </summary>
        private string _currentLanguage;

        /// <summary>
        ///     Retrieves a singleton instance of the Language class.
        /// </summary>
        public static Language GetInstance => _instance ?? (_instance = new Language());

        /// <summary>
        ///     Constructor for contolled initializaton.
        /// </summary>
        private Language()
        {
        }

        /// <summary>
        ///     Retrieves current selected language.
        /// </summary>
        public string CurrentLanguage => _currentLanguage;

        #endregion

        #region Methods.

        /// <summary>
        ///     Used to set resource dictionary.
        /// </summary>
        /// <param name="dictionary">
        ///     Reference to the resource directory to set.
        /// </param>
        /// <param name="code">
        ///     Language code for given resource string.
        /// </param>
        public void SetDictionary(ResourceDictionary dictionary, string code)
        {
            // The code and the dictionary are replaced together and never checked against each
            // other.
            _currentLanguage = code;
            _dictionary = dictionary;
        }

        /// <summary>
        ///     Used to retrieve a string from the resource dictionary.
        /// </summary>
        /// <param name="key">
        ///     Resource key to retrieve value for.
        /// </param>
        /// <returns>
        ///     String value from resource dictionary.
        /// </returns>
        public string GetString(string key)
        {
            // A missing dictionary or key returns the key with a leading '#', e.g. "Title" gives
            // "#Title". The gap then shows in the UI instead of throwing.
            if (_dictionary == null ||
                !_dictionary.Contains(key))
                return $"#{key}";

            // Non-string resources come back as their ToString text.
            return _dictionary[key].ToString();
        }

        /// <summary>
        ///     Used to retrieve a string from the resource dictionary.
        /// </summary>
        /// <param name="key">
        ///     Resource key to retrieve value for.
        /// </param>
        /// <param name="args">
        ///     Arguments inserted into the format string.
        /// </param>
        /// <returns>
        ///     Message to display.
        /// </returns>
        public string GetString(string key,
                                params object[] args)
        {
            // The looked-up text serves as the format string. A missing key yields "#key", which
            // has no placeholders, so args are dropped. Placeholders beyond the argument count
            // make string.Format throw.
            return string.Format(GetString(key), args);
        }

        #endregion
    }
}

/*
 * Holds one process-wide table of UI text, created lazily on first access to GetInstance.
 * SetDictionary replaces the table and its language code. Until SetDictionary is called, and for
 * any missing key, GetString returns the key prefixed with "#", so "FieldRequired" becomes
 * "#FieldRequired".
 */
using System;
using System.Linq;
using System.Windows;

namespace OPCUA.Admin.Helper.Wpf
{
    public class Language
    {
        private ResourceDictionary _dictionary;
        private static Language _instance;
        private string _currentLanguage;
        public static Language GetInstance
        {
            get => _instance ?? (_instance = new Language());
        }
        private Language()
        {
        }



        public string CurrentLanguage { get => _currentLanguage; }
        public void SetDictionary(ResourceDictionary dictionary, string code)
        {

            _currentLanguage = code;
            _dictionary = dictionary;
        }
        public string GetString(string key)
        {
            if (_dictionary == null || !_dictionary.Contains(key))
            {
                return "#" + key;
            }
            else
            {
                return _dictionary[key].ToString();
            }
        }

        public string GetString(string key, params object[] args)
        {
            // Placeholders such as {0} in the looked-up text are filled from args.
            return string.Format(GetString(key), args);
        }

    }
}

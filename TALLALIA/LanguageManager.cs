/*
 * Singleton that switches the UI language. It swaps a XAML resource dictionary in the
 * application's merged dictionaries and sets the current thread's cultures. Initialize takes the
 * Language setting, uses the installed UI culture when that name is empty, and falls back to en-US
 * if loading throws.
 */
using TALLALIA.Design;
using TALLALIA.Properties;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace TALLALIA
{
    public class LanguageManager : Singleton<LanguageManager>
    {
        public static readonly CultureInfo DefaultCulture = new CultureInfo("en-US");
        private CultureInfo _currentCulture;
        private ResourceDictionary _currentDictionary;

        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
        }

        public ResourceDictionary CurrentDictionary
        {
            get { return _currentDictionary; }
        }

        public CultureInfo AutodetectedLanguage
        {
            get
            {
                return CultureInfo.InstalledUICulture;
            }
        }

        public void ChangeLanguage(string culture)
        {
            if (String.IsNullOrEmpty(culture))
                return;

            // For example, fr-FR loads /Resources/Languages/fr-FR.xaml.
            string path = "/Resources/Languages/" + culture + ".xaml";
            Uri uri = new Uri(path, UriKind.Relative);
            if (String.IsNullOrEmpty(uri.OriginalString))
                return;

            var dictionary = (ResourceDictionary)Application.LoadComponent(uri);
            if (dictionary != null)
            {
                Collection<ResourceDictionary> mergedDictionaries = App.Current.Resources.MergedDictionaries;
                // On the first call _currentDictionary is null, so nothing is removed and the new
                // dictionary is only added.
                mergedDictionaries.Remove(_currentDictionary);
                mergedDictionaries.Add(dictionary);
                _currentDictionary = dictionary;

                // The culture comes from the Culture resource after the merge, not from the
                // argument.
                _currentCulture = new CultureInfo((string)App.Current.Resources["Culture"]);

                // Only the calling thread's cultures change.
                Thread.CurrentThread.CurrentCulture = _currentCulture;
                Thread.CurrentThread.CurrentUICulture = _currentCulture;
            }
        }

        public void ChangeLanguage(CultureInfo cultureInfo)
        {
            ChangeLanguage(cultureInfo.Name);
        }

        public override void Initialize()
        {
            _currentCulture = new CultureInfo((string) Settings.Default["Language"]);
            // An empty setting produces the invariant culture, whose Name is empty.
            if (String.IsNullOrEmpty(_currentCulture.Name))
            {
                _currentCulture = AutodetectedLanguage;
            }

            try
            {
                ChangeLanguage(_currentCulture);
            }
            catch
            {
                // If en-US also fails, that exception is not caught.
                ChangeLanguage(DefaultCulture);
            }
        }
    }
}

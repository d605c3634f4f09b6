using Contract.Common;
using System;
using System.Windows;

namespace Ixtelin.Synapse3.Common
{
    public static class UtilityFunctions
    {
        private static ResourceDictionary _languageDictionary;

        public static event Action LanguageChange;

        //Swap the language strings in the application resources and tell the controls to refresh their text.
        public static void ChangeLanguage(string language)
        {
            // A language with no such file throws here, before the current strings are removed, so
            // they stay in place.
            var languageDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/DpiControl;component/Languages/" + language + ".xaml") };
            // Only one language dictionary stays merged; otherwise each call would add another.
            Application.Current.Resources.MergedDictionaries.Remove(_languageDictionary);
            Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
            _languageDictionary = languageDictionary;
            // Raised after the swap, so handlers read the new strings.
            LanguageChange?.Invoke();
        }

        //The plain device that is sent to the service.
        public static Device ConvertDevice(Device device)
        {
            // Only Handle, Product_ID and Name are copied.
            return new Device() { Handle = device.Handle, Product_ID = device.Product_ID, Name = device.Name };
        }
    }
}

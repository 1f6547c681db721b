// Plain stand-in for Unity's Localization package (UnityEngine.Localization and .Settings): it holds
// the project's locales, which the host adds, and the selected one; nothing is translated.
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject
    {
        public string code;
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        public static Locale SelectedLocale;
        public static LocalesProvider AvailableLocales = new LocalesProvider();
    }
}

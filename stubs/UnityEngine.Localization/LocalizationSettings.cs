// Stand-in for Unity Localization's settings, written for this project: the game's four locales, the selected one,
// and the string tables the host loads from the project's data.
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }
    }

    public static class LocalizationSettings
    {
        private class LocalesProvider : ILocalesProvider
        {
            public List<Locale> Locales { get; } = new List<Locale>
            {
                new Locale("en", "English"),
                new Locale("zh-Hans", "Chinese (Simplified)"),
                new Locale("ja", "Japanese"),
                new Locale("zh-Hant", "Chinese (Traditional)"),
            };
        }

        private static readonly Dictionary<(string, string), string[]> entries = new Dictionary<(string, string), string[]>();
        private static Locale selected;

        /// <summary>
        /// English, Simplified Chinese, Japanese, Traditional Chinese: the order of the game's Language enum.
        /// </summary>
        public static ILocalesProvider AvailableLocales { get; set; } = new LocalesProvider();

        public static event Action<Locale> SelectedLocaleChanged;

        /// <summary>
        /// The first locale at start; setting another one raises SelectedLocaleChanged.
        /// </summary>
        public static Locale SelectedLocale
        {
            get { return selected ??= AvailableLocales.Locales[0]; }
            set
            {
                if (value == SelectedLocale) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Stand-in only: adds a string table entry, its values in locale order.
        /// </summary>
        public static void AddStringTableEntry(string table, string key, params string[] valuesByLocale)
        {
            entries[(table, key)] = valuesByLocale;
        }

        /// <summary>
        /// The entry's value for the selected locale, falling back to the first locale's.
        /// </summary>
        internal static string GetString(string table, string key)
        {
            if (!entries.TryGetValue((table, key), out var values)) return $"No translation found for '{key}' in {table}";
            int i = AvailableLocales.Locales.IndexOf(SelectedLocale);
            return i >= 0 && i < values.Length && !string.IsNullOrEmpty(values[i]) ? values[i] : values.Length > 0 ? values[0] : "";
        }
    }
}

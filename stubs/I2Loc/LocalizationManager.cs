// Stand-in for I2 Localization (not the real library): only the system UI language code.
using System;
using System.Globalization;

namespace I2.Loc {
    public static class LocalizationManager {
        public static string CurrentLanguageCode {
            get {
                string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                if (code != "iv") return code;
                // Invariant culture (globalization-invariant mode or C locale): read e.g. LANG=ru_RU.UTF-8.
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                code = lang.Split('_', '.', '@')[0];
                return code.Length == 2 ? code : "en";
            }
        }
    }
}

using UnityEngine;

namespace Beltelio
{
    /// <summary>
    /// The device's language as an id, and the language code of an id (null when there is none).
    /// </summary>
    public class SystemLanguagePlugin
    {
        public enum LanguageId
        {
            UNKNOWN,
            ENGLISH,
            JAPANESE,
            RUSSIAN,
            UKRAINIAN,
        }

        public static LanguageId GetCurrentLanguageId()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return LanguageId.ENGLISH;
                case SystemLanguage.Japanese:
                    return LanguageId.JAPANESE;
                case SystemLanguage.Russian:
                    return LanguageId.RUSSIAN;
                case SystemLanguage.Ukrainian:
                    return LanguageId.UKRAINIAN;
                default:
                    return LanguageId.UNKNOWN;
            }
        }

        public static string convertToStringFromLanguageId(LanguageId id)
        {
            switch (id)
            {
                case LanguageId.ENGLISH:
                    return "en";
                case LanguageId.JAPANESE:
                    return "ja";
                case LanguageId.RUSSIAN:
                    return "ru";
                case LanguageId.UKRAINIAN:
                    return "uk";
                default:
                    return null;
            }
        }
    }
}

/*
 * Reports the device's default Java locale as language, country, or both.
 */
namespace Qualeria.DroidCommon.Services {
    using Qualeria.MobileBackend.Validation;

    public class CultureService : ICultureService {
        public string GetLanguageCode() {
            // Language "en" and country "US" give "en-US"; an empty country leaves a trailing
            // hyphen.
            return Java.Util.Locale.Default.Language + "-" + Java.Util.Locale.Default.Country;
        }

        public string GetLanguage() {
            return Java.Util.Locale.Default.Language;
        }

        public string GetCountry() {
            return Java.Util.Locale.Default.Country;
        }
    }
}

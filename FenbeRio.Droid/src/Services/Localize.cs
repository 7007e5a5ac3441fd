using System.Globalization;
using FenbeRio.Localization;

[assembly: Xamarin.Forms.Dependency(typeof(FenbeRio.Droid.Services.Localize))]
namespace FenbeRio.Droid.Services
{
    /// <summary>
    /// The culture of the device's language (Java's default locale), e.g. nb and NO give nb-NO.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var locale = Java.Util.Locale.Default;
            return new CultureInfo(string.IsNullOrEmpty(locale.Country) ? locale.Language : locale.Language + "-" + locale.Country);
        }
    }
}

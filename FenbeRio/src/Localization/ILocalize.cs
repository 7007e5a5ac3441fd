using System.Globalization;

namespace FenbeRio.Localization
{
    public interface ILocalize
    {
        /// <summary>
        /// The culture the device's language gives.
        /// </summary>
        CultureInfo GetCurrentCultureInfo();
    }
}

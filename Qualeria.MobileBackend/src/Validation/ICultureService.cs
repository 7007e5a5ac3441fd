/*
 * Declares reading the current language code, language and country as strings.
 */
namespace Qualeria.MobileBackend.Validation
{
    public interface ICultureService
    {
        string GetLanguageCode();
        string GetLanguage();
        string GetCountry();
    }
}

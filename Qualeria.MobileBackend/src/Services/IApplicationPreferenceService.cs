/*
 * Writes and reads string values by key in shared preferences.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface IApplicationPreferenceService
    {
        void WriteToSharedPreferences(string key, string value);
        string ReadFromSharedPreferences(string key);
    }
}

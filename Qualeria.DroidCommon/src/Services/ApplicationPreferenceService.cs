using Android.App;
using Android.Content;
using Qualeria.MobileBackend.Services;

namespace Qualeria.DroidCommon.Services
{
    public class ApplicationPreferenceService : IApplicationPreferenceService
    {
        readonly ISharedPreferences _sharedPreferences;

        public ApplicationPreferenceService()
        {
            _sharedPreferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context.ApplicationContext);
        }

        /// <summary>
        /// Commit writes synchronously and blocks the calling thread until the data is on disk.
        /// </summary>
        public void WriteToSharedPreferences(string key, string value)
        {
            var edit = _sharedPreferences.Edit();
            edit.PutString(key, value);
            edit.Commit();
        }

        public string ReadFromSharedPreferences(string key)
        {
            // A missing key returns an empty string, never null.
            return _sharedPreferences.GetString(key, string.Empty);
        }
    }
}

/*
 * Adds Wi-Fi-only download, download interval and background-run settings to the online settings,
 * plus ReloadSettings.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface ISettingsService : IOnlineSettingService
    {
        bool DownloadAllOnlyWifi { get; set; }
        int DownloadInterval { get; set; }
        bool RunInBackground { get; set; }
        void ReloadSettings();
    }
}

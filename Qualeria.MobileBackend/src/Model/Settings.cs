/*
 * Settings object using Json.NET attributes; the instance properties hold sync and connection
 * preferences, and SettingsKey is a static string marked JsonIgnore.
 */
using Newtonsoft.Json;

namespace Qualeria.MobileBackend.Model
{
    public class Settings
    {
        public bool DownloadAllOnlyWifi { get; set; }
        public bool RunSyncInBackground { get; set; }
        public int DownloadInterval { get; set; }
        public bool UserSetOnlineStatus { get; set; }
        public bool OnlyConnectOnWifi { get; set; }

        [JsonIgnore]
        public static string SettingsKey = "settingsKey";
    }
}

/*
 * Holds the app settings in memory, loading them lazily from the read-model store under
 * Settings.SettingsKey and writing defaults there when nothing is stored. The typed properties all
 * read and write that one Settings object. Changes stay in memory until SaveSettings persists them
 * and raises SettingsChanged. One instance implements the admin, general and online-setting
 * interfaces, so callers of all three see the same values.
 */
using System;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;

namespace Qualeria.MobileBackend.Services
{
    public class SettingsService : ISettingsAdminService, ISettingsService, IOnlineSettingService
    {
        private readonly IReadModelPersistenceService _readModelPersistenceService;
        private Settings _settings;

        public SettingsService(IReadModelPersistenceService readModelPersistenceService)
        {
            _readModelPersistenceService = readModelPersistenceService;
        }

        public Settings Settings
        {
            get
            {
                // Loads on first access. Setting the property to null makes the next read load
                // again.
                if (_settings == null)
                {
                    _settings = GetSettings();
                }
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }

        public bool UserSetOnlineStatus
        {
            // Every wrapper property goes through Settings, so touching any of them triggers the
            // first load.
            get { return Settings.UserSetOnlineStatus; }
            set { Settings.UserSetOnlineStatus = value; }
        }

        public bool OnlyConnectOnWifi
        {
            get { return Settings.OnlyConnectOnWifi; }
            set { Settings.OnlyConnectOnWifi = value; }
        }

        public event EventHandler SettingsChanged;

        public bool DownloadAllOnlyWifi
        {
            get { return Settings.DownloadAllOnlyWifi; }
            set { Settings.DownloadAllOnlyWifi = value; }
        }

        public int DownloadInterval
        {
            get { return Settings.DownloadInterval; }
            set { Settings.DownloadInterval = value; }
        }

        public bool RunInBackground
        {
            get { return Settings.RunSyncInBackground; }
            set { Settings.RunSyncInBackground = value; }
        }

        public void SaveSettings()
        {
            // Nothing is written if the settings were never read, but SettingsChanged still fires.
            if (_settings != null)
            {
                _readModelPersistenceService.SaveReadModel(new ReadModelWrapper<Settings>{ QueryString = Settings.SettingsKey, ReadModel = _settings } );
            }

            if (SettingsChanged != null)
            {
                SettingsChanged(this, new EventArgs());
            }
        }

        public void ReloadSettings()
        {
            // Replaces the in-memory object, discarding unsaved changes, and raises no event.
            Settings = GetSettings();
        }

        private Settings CreateSettings()
        {
            var defaultSettings = new Settings
            {
                DownloadAllOnlyWifi = true,
                RunSyncInBackground = false,
                DownloadInterval = 60,
                UserSetOnlineStatus = true,
                OnlyConnectOnWifi = false
            };
            var readModelPersistenceWrapper = new ReadModelWrapper<Settings> { QueryString = Settings.SettingsKey, ReadModel = defaultSettings };
            // The defaults are saved at once, so later loads find them instead of creating them
            // again.
            _readModelPersistenceService.SaveReadModel(readModelPersistenceWrapper);

            return defaultSettings;
        }

        private Settings GetSettings()
        {
            var readModelPersistenceWrapper = _readModelPersistenceService.LoadReadModel<Settings>(Settings.SettingsKey, false);
            // A null wrapper from the load is the case that leads to creating defaults.
            if (readModelPersistenceWrapper != null)
            {
                return readModelPersistenceWrapper.ReadModel;                
            }
            return CreateSettings();
        }
    }
}

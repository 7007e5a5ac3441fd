/*
 * Decides whether the app may use the network by combining the connectivity service's last known
 * state with the user's online switch and the Wi-Fi-only setting. The state is read at
 * construction and then updated only from ConnectivityChanged. Settings changes and
 * SetOnline/SetOffline just re-raise IsOnlineChanged so that listeners recompute. Both events
 * carry the current IsOnline value.
 */
using System;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.Services
{
    public class OnlineService : IOnlineService
    {
        private ConnectivityState _connectivity;

        private readonly IConnectivityService _connectivityService;
        private readonly IOnlineSettingService _settingsService;

        public event EventHandler<bool> IsOnlineChanged;
        public event EventHandler<bool> IsConnectivityChanged;

        /// <summary>
        /// This is false whenever the user has switched offline, whatever the network state.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                if (_settingsService.UserSetOnlineStatus == false)
                {
                    return false;
                }
                return HasOnline;
            }
        }
        /// <summary>
        /// With Wi-Fi-only set, a mobile connection counts as no connection. Otherwise any state
        /// other than None counts.
        /// </summary>
        public bool HasOnline
        {
            get
            {
                if (_settingsService.OnlyConnectOnWifi)
                {
                    return HasWifiConnection;
                }
                return _connectivity != ConnectivityState.None;
            }
        }
        public bool HasWifiConnection
        {
            get { return _connectivity == ConnectivityState.WiFi; }
        }
        public bool HasMobileConnection
        {
            get { return _connectivity == ConnectivityState.Mobile; }
        }

        public OnlineService(IConnectivityService connectivityService, IOnlineSettingService settingsService)
        {         
            _connectivityService = connectivityService;
            // The state is read once here and later changes arrive only through the event. Refresh
            // reaches this class only if the connectivity service then raises ConnectivityChanged.
            _connectivity = _connectivityService.GetState();

            _connectivityService.ConnectivityChanged += (s, e) => OnConnectivityChanged(e);

            _settingsService = settingsService;
            _settingsService.SettingsChanged += (s, e) => OnSettingsChanged();            
        }

        private void OnSettingsChanged()
        {
            FireIsOnlineChanged();
        }

        private void OnConnectivityChanged(ConnectivityStateChanged connectivityStateChanged)
        {
            // The field is updated before the events fire, so handlers that read IsOnline see the
            // new state.
            _connectivity = connectivityStateChanged.State;
            FireIsOnlineChanged();
            FireIsConnectivityChanged();
        }
        public void Refresh()
        {
            _connectivityService.Refresh();
        }

        public void SetOnline()
        {
            _settingsService.UserSetOnlineStatus = true;
            // With the SettingsService in this document, SaveSettings also raises SettingsChanged,
            // so listeners receive IsOnlineChanged twice for one call.
            SaveSettings();
            FireIsOnlineChanged();
        }

        public void SetOffline()
        {
            _settingsService.UserSetOnlineStatus = false;
            SaveSettings();
            FireIsOnlineChanged();
        }

        private void SaveSettings()
        {
            _settingsService.SaveSettings();
        }

        private void FireIsOnlineChanged()
        {
            if (IsOnlineChanged != null)
            {
                IsOnlineChanged(this, IsOnline);
            }
        }

        private void FireIsConnectivityChanged()
        {
            if (IsConnectivityChanged != null)
            {
                // This passes IsOnline, not the connectivity state; handlers needing the raw state
                // read HasWifiConnection or HasMobileConnection.
                IsConnectivityChanged(this, IsOnline);
            }
        }

    }
}

using System;
using Android.App;
using Android.Content;
using Android.Net;
using Qualeria.MobileBackend.Services;

namespace Qualeria.DroidCommon.Services
{
    /// <summary>
    /// Caches the last network state and raises ConnectivityChanged only when that state changes.
    /// </summary>
    public class ConnectivityChangeReceiver : BroadcastReceiver, IConnectivityService
    {
        ConnectivityState _connectivityState;

        public void Refresh()
        {
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            var state = GetConnectivityState(connectivityManager);

            if (_connectivityState != state)
            {
                _connectivityState = state;
                FireEvent(state);
            }
        }

        /// <summary>
        /// Queried fresh each time rather than taken from the cache. A connection that is neither
        /// Wi-Fi nor mobile counts as offline.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
                var state = GetConnectivityState(connectivityManager);
                return state != ConnectivityState.None;
            }
        }

        public ConnectivityChangeReceiver()
        {
            // The first Refresh fires the event before any handler can be attached. The receiver
            // is registered on the application context and never unregistered.
            Refresh();

            var filter = new IntentFilter(ConnectivityManager.ConnectivityAction);
            Application.Context.RegisterReceiver(this, filter);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

            var state = GetConnectivityState(connectivityManager);
            if (_connectivityState != state)
            {
                _connectivityState = state;
                FireEvent(state);
            }
        }

        ConnectivityState GetConnectivityState(ConnectivityManager connectivityManager)
        {
            // States are checked in order: Wi-Fi, then mobile. Other connected types, such as
            // Ethernet, stay None.
            var state = ConnectivityState.None;

            if (IsDeviceOnline(connectivityManager))
            {
                if (IsDeviceConnectedWithWifi(connectivityManager))
                {
                    state = ConnectivityState.WiFi;
                }
                else if (IsDeviceConnectedWithMobile(connectivityManager))
                {
                    state = ConnectivityState.Mobile;
                }
            }

            return state;
        }

        bool IsDeviceOnline(ConnectivityManager connectivityManager)
        {
            return connectivityManager?.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnected;
        }
        // http://developer.android.com/training/basics/network-ops/managing.html
        public bool IsDeviceConnectedWithMobile(ConnectivityManager connectivityManager)
        {
            return ConnectivityTypeIsConnected(connectivityManager, ConnectivityType.Mobile);
        }

        // http://developer.android.com/training/basics/network-ops/managing.html
        public bool IsDeviceConnectedWithWifi(ConnectivityManager connectivityManager)
        {
            return ConnectivityTypeIsConnected(connectivityManager, ConnectivityType.Wifi);
        }

        bool ConnectivityTypeIsConnected(ConnectivityManager connectivityManager, ConnectivityType connectivityType)
        {
            var info = connectivityManager?.ActiveNetworkInfo;

            if (info == null)
            {
                return false;
            }

            return info.Type == connectivityType && info.IsConnected;
        }

        void FireEvent(ConnectivityState state)
        {
            ConnectivityChanged?.Invoke(this, new ConnectivityStateChanged(state));
        }

        /// <summary>
        /// Returns the cached state, which may lag behind IsOnline until the next broadcast or
        /// Refresh.
        /// </summary>
        public ConnectivityState GetState()
        {
            return _connectivityState;
        }

        public event EventHandler<ConnectivityStateChanged> ConnectivityChanged;
    }
}

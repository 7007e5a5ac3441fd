/*
 * Declares connection state: online flags, Wi-Fi and mobile connection checks, explicit switching
 * to online or offline, a Refresh call, and two events that each carry a bool.
 */
using System;

namespace Qualeria.MobileBackend.Services
{
    public interface IOnlineService
    {
        bool IsOnline { get; }
        bool HasOnline { get; }
        bool HasWifiConnection { get; }
        bool HasMobileConnection { get; }

        void SetOnline();
        void SetOffline();
        void Refresh();

        event EventHandler<bool> IsOnlineChanged;
        event EventHandler<bool> IsConnectivityChanged;
    }
}

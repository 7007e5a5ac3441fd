/*
 * Declares two settings, the user's online choice and a Wi-Fi-only flag, with SaveSettings and a
 * SettingsChanged event.
 */
using System;
using Autofac;

namespace Qualeria.MobileBackend.Services
{
    public interface IOnlineSettingService
    {
        bool UserSetOnlineStatus { get; set; }
        bool OnlyConnectOnWifi { get; set; }
        void SaveSettings();

        event EventHandler SettingsChanged;
    }
}

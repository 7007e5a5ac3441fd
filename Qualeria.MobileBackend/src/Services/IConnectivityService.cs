/*
 * Reports whether the device is online and its connection kind, refreshes that state, and raises
 * ConnectivityChanged.
 */
using System;

namespace Qualeria.MobileBackend.Services
{
    public interface IConnectivityService
    {
        void Refresh();

        bool IsOnline { get; }

        ConnectivityState GetState();

        event EventHandler<ConnectivityStateChanged> ConnectivityChanged;
    }
}

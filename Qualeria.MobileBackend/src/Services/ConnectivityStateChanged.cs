/*
 * Event data that carries the new connectivity state. State is set once in the constructor and
 * can't be changed afterwards.
 */
using System;

namespace Qualeria.MobileBackend.Services
{
    public class ConnectivityStateChanged : EventArgs
    {
        public ConnectivityState State { get; private set; }
        public ConnectivityStateChanged(ConnectivityState gotOnline)
        {
            this.State = gotOnline;
        }
    }
}

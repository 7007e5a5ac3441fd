// Stand-in for the phone's own loopback network as `adb reverse tcp:<device port> tcp:<machine port>` sets it up: the
// app's requests to a forwarded port of 127.0.0.1 reach that port of this machine, so the addresses in the app's
// config reach servers started on other (free) ports. Other requests go out as they are.
using System;
using System.Collections.Generic;
using System.Net;

namespace DeviceProgram
{
    sealed class LoopbackForwards : IWebProxy
    {
        readonly IReadOnlyDictionary<int, int> _ports;

        public LoopbackForwards(IReadOnlyDictionary<int, int> ports)
        {
            _ports = ports;
        }

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination) => new Uri("http://127.0.0.1:" + _ports[destination.Port] + "/");

        public bool IsBypassed(Uri host) => !(host.IsLoopback && host.Scheme == "http" && _ports.ContainsKey(host.Port));
    }
}

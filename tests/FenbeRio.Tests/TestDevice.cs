using System;
using System.Collections.Generic;
using System.IO;
using DeviceProgram;
using FenbeRio.Droid;
using QualeriaBackend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeRio.Tests
{
    /// <summary>
    /// Starts the app as the device program does, on a new phone (an empty temp device folder): optionally with the
    /// backend stand-in on a free port (the phone's loopback ports that the app's config names forwarded to it), a
    /// device account and the deep-link start for it. Then the screen as the device program prints it, and the user's
    /// taps, typing and back, each giving the screen after it.
    /// </summary>
    public static class TestDevice
    {
        private static PhoneStart _start;

        static TestDevice()
        {
            Phone.Output += line => { lock (Output) Output.Add(line); };
        }

        public static BackendHost Backend { get; private set; }

        /// <summary>What the phone showed as it happened since the start (dialogs, notifications, apps opened...).</summary>
        public static List<string> Output { get; } = new List<string>();

        /// <summary>
        /// user and password: an account of the identity stand-in (users.json) on the phone, or (accountOnDevice false)
        /// one the authenticator app adds when the app asks for it; deepLink: started by the deep link for that user.
        /// </summary>
        public static string Start(bool backend = false, string user = null, string password = null, bool deepLink = false, bool accountOnDevice = true)
        {
            Backend?.Dispose();
            Backend = null;
            // A new phone is on Wi-Fi, whatever the last one was switched to.
            Android.App.AndroidDevice.Reset();
            Android.App.AndroidDevice.SetConnectivity(Android.Net.ConnectivityType.Wifi);
            var folder = Path.Combine(Path.GetTempPath(), "fenberio-tests", Guid.NewGuid().ToString("N"));
            _start = new PhoneStart { Home = Path.Combine(folder, "device"), AccountName = user, AccountPassword = password, AccountOnDevice = accountOnDevice, DeepLinkUser = deepLink ? user : null };
            if (backend)
            {
                Backend = BackendHost.Start(Path.Combine(folder, "backend"));
                foreach (var name in new[] { "IdentityApiUri", "BackendUri" })
                    _start.Reverse[new Uri(new ConfigFetcher().GetAsync(name).Result).Port] = Backend.BaseUri.Port;
            }
            return Launch();
        }

        /// <summary>The app again, from the launcher or the deep link for deepLinkUser, on the same phone (a new app process).</summary>
        public static string Relaunch(string deepLinkUser = null)
        {
            _start.DeepLinkUser = deepLinkUser;
            _start.AccountOnDevice = false;
            return Launch();
        }

        private static string Launch()
        {
            lock (Output) Output.Clear();
            Phone.Start(_start);
            return Phone.Screen();
        }

        public static string Screen() => Phone.Screen();

        public static string Tap(string textOrId, int n = 1)
        {
            Phone.Tap(textOrId, n);
            return Phone.Screen();
        }

        public static string Type(string field, string text)
        {
            Phone.Type(field, text);
            return Phone.Screen();
        }

        public static string Back()
        {
            Phone.Back();
            return Phone.Screen();
        }
    }
}

using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;

namespace Qualeria.DroidCommon.Services
{
    [Service]
    public class BackgroundService : Service
    {
        /// <summary>
        /// Interval in minutes, used when the settings cannot be resolved.
        /// </summary>
        private const int DefaultInterval = 60;
        public static string UsernameKey = "UsernameKey";

        public static string PasswordKey = "PasswordKey";

        private Timer _timerDownload;
        private Timer _timerUpload;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            var username = intent.GetStringExtra(UsernameKey);
            var password = intent.GetStringExtra(PasswordKey);

            Log.Debug("BackgroundService", "BackgroundService started");
            DoStuff(username, password);

            // RedeliverIntent means that if the process is killed, the service restarts with the
            // same intent, so the credentials extras come back. intent is never null on
            // redelivery.
            return StartCommandResult.RedeliverIntent;
        }

        public override IBinder OnBind(Intent intent)
        {
            throw new NotSupportedException();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Throws if OnStartCommand never ran, because the timers are only created there.
            _timerDownload.Dispose();
            _timerUpload.Dispose();
            Log.Debug("BackgroundService", "BackgroundService stopped");
        }

        public void DoStuff(string username, string password)
        {

            int intervalMinutes;
            try
            {
                intervalMinutes = GetInteval();
            }
            catch (Exception)
            {
                intervalMinutes = DefaultInterval;
            }

            // Download first runs 5 minutes after the first upload, then both repeat every
            // intervalMinutes. With the default of 60, upload runs at 60 minutes and download at
            // 65.
            _timerDownload = new Timer(o =>
            {
                try
                {
                    AutoFac.Container.Resolve<IBackgroundService>().Download(username, password);
                }
                catch (Exception e)
                {
                    Log.Error("CMS", "Backgroundservice download crashed: " + e);
                }
            }, null,
            new TimeSpan(0, 0, intervalMinutes + 5, 0),   // Wait time before starting
            new TimeSpan(0, 0, intervalMinutes, 0));   // Repeat interval

            _timerUpload = new Timer(o =>
            {
                try
                {
                    AutoFac.Container.Resolve<IBackgroundService>().Upload(username, password);
                }
                catch (Exception e)
                {
                    Log.Error("CMS", "Backgroundservice upload crashed: " + e);
                }
            }, null,
            new TimeSpan(0, 0, intervalMinutes, 0),   // Wait time before starting
            new TimeSpan(0, 0, intervalMinutes, 0));   // Repeat interval
        }

        private int GetInteval()
        {
            return AutoFac.Container.Resolve<ISettingsService>().DownloadInterval;
        }
    }
}

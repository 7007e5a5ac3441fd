using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Net;
using FenbeRio.DataModel.QualeriaBackend;
using Qualeria.DroidCommon.Services;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Utils.Messages;
using TinyMessenger;
using Xunit;

namespace FenbeRio.Tests
{
    /// <summary>Issue 12: the navigation drawer's jobs on the main screen.</summary>
    public class DrawerTests
    {
        /// <summary>The first start through the deep link, then the drawer opened from the toolbar.</summary>
        private static string DrawerOpen()
        {
            TestDevice.Start(backend: true, user: "anna", password: "anna-pass", deepLink: true);
            TestDevice.Tap("Allow");
            return TestDevice.Tap("toolbar");
        }

        private static void Queue(string title, Guid id) => AutoFac.Resolve<ICommandService>().EnqueueCommand(new CreateSurveyCommand { Id = id, WorkingTitle = title });

        private static string Received()
        {
            var file = Path.Combine(TestDevice.Backend.DataFolder, "commands.jsonl");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void DeepLinkStartShowsTheOnlineStateInTheHeader()
        {
            var screen = DrawerOpen();
            Assert.Contains("ImageView #online_state_icon \"ic_online\"", screen);
            Assert.Contains("TextView #online_info \"Online\"", screen);
            Assert.Contains("TextView #app_online_state \"You are online\"", screen);
            Assert.Contains("Button #go_online \"Go offline\"", screen);
        }

        [Fact]
        public void CommandQueuedOfflineIsSentFromTheHeaderAfterGoingOnline()
        {
            DrawerOpen();
            var screen = TestDevice.Tap("Go offline");
            Assert.Contains("Button #send_button \"Send\" (disabled)", screen);
            Queue("Roof queued offline", Guid.NewGuid());
            screen = TestDevice.Tap("Go online");
            Assert.Contains("\"1 command(s) and 0 picture(s) are not uploaded\"", screen);
            screen = TestDevice.Tap("Send");
            Assert.Contains("\"0 command(s) and 0 picture(s) are not uploaded\"", screen);
            Assert.Contains("snackbar: Changes sent", TestDevice.Output);
            Assert.Contains("Roof queued offline", Received());
        }

        [Fact]
        public void CommandTheBackendRejectsLeavesTheQueueWithAnErrorNotification()
        {
            DrawerOpen();
            Queue("Roof without id", Guid.Empty);
            var screen = TestDevice.Tap("Send");
            Assert.Contains("\"0 command(s) and 0 picture(s) are not uploaded\"", screen);
            Assert.Contains("snackbar: Sending changes failed", TestDevice.Output);
            Assert.True(AndroidDevice.WaitUntil(() => AndroidDevice.Notifications.ContainsKey(89742)));
            Assert.StartsWith("Error: Sending of command failed", AndroidDevice.Notifications[89742].ToString());
            Assert.DoesNotContain("Roof without id", Received());
        }

        [Fact]
        public void SyncShowsTheLastSyncDate()
        {
            Assert.Contains("\"Data have never been synced\"", DrawerOpen());
            var screen = TestDevice.Tap("Synchronise");
            Assert.Contains("TextView #sync \"Last sync date ", screen);
            Assert.Contains("snackbar: Synchronisation completed", TestDevice.Output);
        }

        [Fact]
        public void SyncThatThrowsIsReportedAsFailedAndFreesTheHeader()
        {
            DrawerOpen();
            // The attachments folder gone: the sync's listing of it throws.
            Directory.Delete(AutoFac.Resolve<IPathHelper>().AttachmentsFolder, true);
            var screen = TestDevice.Tap("Synchronise");
            Assert.Contains("snackbar: Synchronisation failed", TestDevice.Output);
            Assert.DoesNotContain("LinearLayout #sync_is_container", screen);
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            DrawerOpen();
            TestDevice.Tap("Settings");
            TestDevice.Tap("chkRunInBackground");
            TestDevice.Type("editInterval", "90");
            TestDevice.Tap("Save");
            TestDevice.Relaunch();
            TestDevice.Tap("toolbar");
            var screen = TestDevice.Tap("Settings");
            Assert.Contains("CheckBox #chkRunInBackground \"[x] Run in background\"", screen);
            Assert.Contains("EditText #editInterval \"90\"", screen);
        }

        [Fact]
        public void HubMessagesAreNotifiedAndListedNewestFirstUntilCleared()
        {
            DrawerOpen();
            var hub = AutoFac.Resolve<ITinyMessengerHub>();
            hub.Publish(new NotificationMessage(this, "Offer sent"));
            Assert.Equal("Offer sent: Offer sent", AndroidDevice.Notifications[38424].ToString());
            hub.Publish(new NotificationMessage(this, "Survey saved"));
            Assert.Equal("New messages: 2 new messages | Messages: Survey saved; Offer sent", AndroidDevice.Notifications[38424].ToString());
            AndroidDevice.TapNotification(38424);
            var screen = TestDevice.Screen();
            Assert.StartsWith("[MessageBoxActivity]", screen);
            Assert.True(screen.IndexOf("Survey saved") < screen.IndexOf("Offer sent"));
            screen = TestDevice.Tap("Clear");
            Assert.DoesNotContain("Offer sent", screen);
        }

        [Fact]
        public void ProgressMessagesAreNotifiedUntilCancelled()
        {
            DrawerOpen();
            var hub = AutoFac.Resolve<ITinyMessengerHub>();
            hub.Publish(new NotificationProgressMessage(this, "Projects", "Synchronising", 3, 10, 5));
            Assert.Equal("Synchronising: Projects [3/10]", AndroidDevice.Notifications[5].ToString());
            hub.Publish(new NotificationProgressContinouslyMessage(this, "Uploading roof.jpg", "Uploading", 7));
            Assert.Equal("Uploading: Uploading roof.jpg [working]", AndroidDevice.Notifications[7].ToString());
            hub.Publish(new CancelMessage(this, 7));
            Assert.False(AndroidDevice.Notifications.ContainsKey(7));
        }

        [Fact]
        public void ReconnectingSendsTheQueuedCommands()
        {
            DrawerOpen();
            AndroidDevice.SetConnectivity(null);
            Assert.Contains("Button #go_online \"No connection\"", TestDevice.Screen());
            Queue("Roof queued without network", Guid.NewGuid());
            AndroidDevice.SetConnectivity(ConnectivityType.Wifi);
            Assert.True(AndroidDevice.WaitUntil(() => Received().Contains("Roof queued without network")));
            Assert.Contains("Button #go_online \"Go offline\"", TestDevice.Screen());
        }

        [Fact]
        public void OnlyOnWifiSettingTakesTheAppOfflineOnAMobileNetwork()
        {
            DrawerOpen();
            AndroidDevice.SetConnectivity(ConnectivityType.Mobile);
            TestDevice.Tap("Settings");
            TestDevice.Tap("chkReconnectOnWifi");
            TestDevice.Tap("Save");
            Assert.Contains("Button #go_online \"No connection\"", TestDevice.Back());
        }

        [Fact]
        public void BackgroundServiceUploadsOnItsTimer()
        {
            DrawerOpen();
            TestDevice.Tap("Settings");
            TestDevice.Tap("chkRunInBackground");
            // The interval is in minutes, and the settings keep 0 as typed: the upload timer is due at the start.
            TestDevice.Type("editInterval", "0");
            TestDevice.Tap("Save");
            Queue("Roof sent in the background", Guid.NewGuid());
            TestDevice.Relaunch();
            Assert.True(AndroidDevice.WaitUntil(() => Received().Contains("Roof sent in the background")));

            // Logged out, the service's next upload finds no user: it is logged, and the app lives on.
            TestDevice.Tap("Logout");
            Application.Context.StartService(new Intent(Application.Context, typeof(BackgroundService)));
            Assert.True(AndroidDevice.WaitUntil(() => string.Join("\n", AndroidDevice.Logcat()).Contains("upload crashed: System.InvalidOperationException")));
        }
    }
}

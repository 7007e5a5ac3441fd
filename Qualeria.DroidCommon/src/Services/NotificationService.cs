/*
 * Posts Android notifications for info messages, errors and progress through NotificationManager,
 * and cancels them by id. Info and error notifications open MessageBoxActivity when tapped and
 * dismiss themselves. They use fixed default ids, so a new one replaces the previous one of the
 * same kind unless the caller supplies an id. Progress notifications get a random id when none is
 * given and return it, so the caller can update or cancel the same notification later. The
 * constructor subscribes to NotificationProgressMessage, so progress can also be reported by
 * publishing that message on the hub.
 */
namespace Qualeria.DroidCommon.Services {
    using System.Collections.Generic;
    using Android.App;
    using Android.Content;
    using Android.Support.V4.App;
    using global::System;
    using TinyMessenger;
    using Qualeria.MobileBackend.Services;
    using Qualeria.MobileBackend.Utils.Messages;
    using Qualeria.DroidCommon.Views;

    public class NotificationService : INotificationService {
        private readonly ILocalizedTextService _localizedTextService;
        private readonly ITinyMessengerHub _messageHub;
        private readonly IResourceService _resourceService;

        /// <summary>
        /// Default id for info notifications; posting again with it replaces the one shown.
        /// </summary>
        private const int NotificationId = 38424;
        /// <summary>
        /// Default id for errors, kept separate from NotificationId so an error and an info
        /// notification can be shown at the same time.
        /// </summary>
        private const int ErrorId = 89742;
        /// <summary>
        /// One instance-wide Random supplies ids for progress notifications.
        /// </summary>
        private readonly Random _random;

        public NotificationService(ILocalizedTextService localizedTextService, ITinyMessengerHub messageHub,
            IResourceService resourceService) {
            _localizedTextService = localizedTextService;
            _messageHub = messageHub;
            _resourceService = resourceService;

            _messageHub.Subscribe<NotificationProgressMessage>(Progress);
            _random = new Random();
        }

        private void Progress(NotificationProgressMessage message) {
            // NotificationId.Value throws if the message carries no id, so publishers must set
            // one; this uses the indeterminate progress overload.
            ReportProgress(message.Title, message.Message, message.NotificationId.Value);
        }

        public void AddNotification(string title, string message, int? messageId = null) {
            // Without messageId, every call shares NotificationId with the list overload, so each
            // replaces the previous info notification.
            if (messageId == null) {
                messageId = NotificationId;
            }

            var builder = GetNotificationBuilder().SetContentTitle(title).SetContentText(message);
            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);

            notificationManager.Notify(messageId.Value, builder.Build());
        }

        public void AddError(string title, string message, int? messageId = null) {
            if (messageId == null) {
                messageId = ErrorId;
            }

            var builder = GetErrorBuilder();
            // The title shown is a localized string; the caller's title becomes the content text
            // and message goes into the expanded big-text view.
            builder.SetContentTitle(_localizedTextService.RetriveLocalizedString("notification_single_error_title"))
                .SetContentText(title);

            builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(message));
            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);

            notificationManager.Notify(messageId.Value, builder.Build());
        }

        public int ReportProgress(string title, string message, int progress, int max, int? messageId = null) {
            if (messageId == null) {
                // Random.Next is non-negative; the returned id lets later calls pass it back to
                // update the same notification.
                messageId = _random.Next();
            }

            // Determinate bar: progress 30 with max 120 draws it a quarter full. These progress
            // notifications are not auto-cancelled and have no tap action, so CancelNotification
            // removes them.
            var builder = new NotificationCompat.Builder(Application.Context)
                .SetSmallIcon(Resource.Drawable.ic_action_refresh)
                .SetContentTitle(title)
                .SetContentText(message).SetProgress(max, progress, false);

            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.Notify(messageId.Value, builder.Build());
            return messageId.Value;
        }

        public int ReportProgress(string title, string message, int? messageId = null) {
            if (messageId == null) {
                messageId = _random.Next();
            }

            // SetProgress(0, 100, true) below draws an indeterminate bar, so no amount is shown.
            var builder = new NotificationCompat.Builder(Application.Context)
                .SetSmallIcon(Resource.Drawable.ic_action_refresh)
                .SetContentTitle(title)
                .SetContentText(message).SetProgress(0, 100, true);

            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.Notify(messageId.Value, builder.Build());
            return messageId.Value;
        }

        public void CancelNotification(int messageId) {
            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.Cancel(messageId);
        }

        public void AddNotification(List<string> messages, int? messageId = null) {
            if (messageId == null) {
                messageId = NotificationId;
            }

            // The localized content string is used as a format string with the message count as
            // its argument.
            var builder = GetNotificationBuilder().SetContentTitle(_localizedTextService.RetriveLocalizedString("notification_title"))
                .SetContentText(string.Format(_localizedTextService.RetriveLocalizedString("notification_content"), messages.Count));

            var inbox = new NotificationCompat.InboxStyle();
            inbox.SetBigContentTitle(_localizedTextService.RetriveLocalizedString("notification_big_title"));

            foreach (string message in messages) {
                // Each message becomes one line in the expanded inbox view.
                inbox.AddLine(message);
            }

            builder.SetStyle(inbox);
            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);

            notificationManager.Notify(messageId.Value, builder.Build());
        }

        /// <summary>
        /// Mirrors the list AddNotification, but with error titles, the error icon and ErrorId as
        /// the default id.
        /// </summary>
        public void AddError(List<string> messages, int? messageId = null) {
            if (messageId == null) {
                messageId = ErrorId;
            }

            var builder = GetErrorBuilder();
            builder.SetContentTitle(_localizedTextService.RetriveLocalizedString("notification_error_title"))
                .SetContentText(string.Format(_localizedTextService.RetriveLocalizedString("notification_error_content"), messages.Count));

            var inbox = new NotificationCompat.InboxStyle();
            inbox.SetBigContentTitle(_localizedTextService.RetriveLocalizedString("notification_big_title"));

            foreach (string message in messages) {
                inbox.AddLine(message);
            }

            builder.SetStyle(inbox);
            var notificationManager = (NotificationManager) Application.Context.GetSystemService(Context.NotificationService);

            notificationManager.Notify(messageId.Value, builder.Build());
        }

        /// <summary>
        /// Differs from GetNotificationBuilder only in the small icon taken from the resource
        /// service.
        /// </summary>
        private NotificationCompat.Builder GetErrorBuilder() {
            var intent = GetMessageBoxIntent();

            return new NotificationCompat.Builder(Application.Context)
                .SetAutoCancel(true)
                .SetSmallIcon(_resourceService.NotificationIconError)
                .SetContentIntent(intent);
        }

        private NotificationCompat.Builder GetNotificationBuilder() {
            var intent = GetMessageBoxIntent();

            return new NotificationCompat.Builder(Application.Context)
                .SetAutoCancel(true)
                .SetSmallIcon(_resourceService.NotificationIcon)
                .SetContentIntent(intent);
        }

        /// <summary>
        /// Request code 0 with UpdateCurrent means all these notifications share one PendingIntent,
        /// which is updated in place rather than duplicated.
        /// </summary>
        private static PendingIntent GetMessageBoxIntent() {
            var resultIntent = new Intent(Application.Context, typeof (MessageBoxActivity));

            resultIntent.SetAction(Intent.ActionMain);
            resultIntent.AddCategory(Intent.CategoryLauncher);

            return PendingIntent.GetActivity(
                Application.Context,
                0,
                resultIntent,
                PendingIntentFlags.UpdateCurrent);
        }
    }
}

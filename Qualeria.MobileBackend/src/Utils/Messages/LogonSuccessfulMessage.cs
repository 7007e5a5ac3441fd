/*
 * Notification message type for a successful logon, adding nothing to NotificationMessageBase
 * beyond its distinct type.
 */
namespace Qualeria.MobileBackend.Utils.Messages
{
    public class LogonSuccessfulMessage : NotificationMessageBase
    {
        public LogonSuccessfulMessage(object sender, string message, string title = null, int? notificationId = null)
            : base(sender, message, title, notificationId)
        {
        }
    }
}

/*
 * Message types sent through the TinyMessenger hub to drive user notifications. Each notification
 * message records its text, an optional title and id, and its creation time. NotificationError
 * changes the type to Error and appends the exception, the progress messages add progress values,
 * and CancelMessage carries only the id of a notification to remove.
 */
using System;
using TinyMessenger;

namespace Qualeria.MobileBackend.Utils.Messages
{
    public abstract class NotificationMessageBase : TinyMessageBase
    {
        private readonly string _message;
        private readonly string _title;
        private readonly int? _notificationId;
        private readonly DateTime _timestamp;
        /// <summary>
        /// This field is protected and mutable, so a subclass constructor can change it after the
        /// base constructor has set it to Notification.
        /// </summary>
        protected MessageType MessageType;

        protected NotificationMessageBase(object sender, string message, string title=null, int? notificationId=null) : base(sender) 
        {
            _message = message;
            _title = title;
            _notificationId = notificationId;
            // Local creation time; MessageBox orders stored messages by it.
            _timestamp = DateTime.Now;
            MessageType = MessageType.Notification;
        }

        public string Message 
        {
            get { return _message; }
        }
         
        public DateTime Timestamp
        {
            get { return _timestamp; }
        }

        public int? NotificationId
        {
            get { return _notificationId; }
        }

        public string Title { get { return _title; } }

        public  MessageType Type
        {
            get { return MessageType; }
        }
    }

 
    public class NotificationMessage : NotificationMessageBase
    {
        public NotificationMessage(object sender, string message, string title=null, int? notificationId=null) 
            : base(sender, message, title, notificationId){}
    }

    /// <summary>
    /// A message that is sent by the errorHandler whenever an error occur.
    /// </summary>
    public class NotificationError : NotificationMessageBase
    {
        private readonly Exception _exception;

        /// <summary>
        /// Title comes before message here, the reverse of the base constructor's order. The stored
        /// text is the message, a space and the exception's string form, which includes its type,
        /// message and stack trace.
        /// </summary>
        public NotificationError(object sender, string title, string message, Exception exception, int? notificationId=null)
            : base(sender, message +" "+ exception, title, notificationId) 
        {
            _exception = exception;
            // Set after the base constructor runs, so Type reports Error, which MessageBox uses to
            // count and list errors.
            MessageType = MessageType.Error;
        }

        public Exception Exception
        {
            get { return _exception; }
        }
    }

    public class NotificationProgressMessage : NotificationMessageBase
    {
        private readonly int _max;
        private readonly int _progress;

        /// <summary>
        /// progressId becomes NotificationId, and MessageBox passes Progress and Max unchanged to
        /// the notification service.
        /// </summary>
        public NotificationProgressMessage(object sender, string message, string title, int progress, int max, int progressId)
            : base(sender, message, title, progressId)
        {
            _progress = progress;
            _max = max;
        }

        public int Progress
        {
            get { return _progress; }
        }

        public int Max
        {
            get { return _max; }
        }
    }


    public class NotificationProgressContinouslyMessage : NotificationMessageBase
    {
        public NotificationProgressContinouslyMessage(object sender, string message, string title, int? progressId = null)
            : base(sender, message, title, progressId)
        {
        }
    }

    /// <summary>
    /// This is not a notification message, so MessageBox neither stores nor counts it. It only
    /// cancels the notification with MessageId, as FileUploadService does after each file succeeds.
    /// </summary>
    public class CancelMessage : TinyMessageBase
    {
        private readonly int _messageId;

        public int MessageId { get { return _messageId; } }

        public CancelMessage(object sender, int messageId) : base(sender)
        {
            _messageId = messageId;
        }
    }
}

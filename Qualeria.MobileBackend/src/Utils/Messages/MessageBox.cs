/*
 * Collects notification and error messages from the message hub and shows them through the
 * platform notification service. The constructor subscribes to five message types. Plain
 * notifications and errors are kept newest-first in one list and counted separately. Progress
 * updates and cancels go straight to the notification service and are not stored. The counters
 * track only messages since the last reset, and they decide whether one message or a combined list
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TinyMessenger;

namespace Qualeria.MobileBackend.Utils.Messages
{
    public class MessageBox:IMessageBox 
    {
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Every add inserts at index 0, so the newest message comes first. Messages returns this
        /// same list instance, so callers share it.
        /// </summary>
        private readonly List<NotificationMessageBase> _messages = new List<NotificationMessageBase>();

        public MessageBox(ITinyMessengerHub messageHub, INotificationService notificationService)
        {
            _notificationService = notificationService;
            messageHub.Subscribe<NotificationMessage>(AddMessage);
            messageHub.Subscribe<NotificationError>(AddError);
            messageHub.Subscribe<NotificationProgressMessage>(AddProgress);
            messageHub.Subscribe<NotificationProgressContinouslyMessage>(AddContinousProgress);
            messageHub.Subscribe<CancelMessage>(CancelMessage);
        }


        public event EventHandler<MessageAddedEventArgs> MessageAdded;

        public event EventHandler Cleared;

        public int Counter {get { return NotificationCounter + ErrorCounter; } }

        /// <summary>
        /// Gets the notification counter, counting messages and not errors
        /// </summary>
        /// <value>
        /// The notification counter.
        /// </value>
        public int NotificationCounter { get; private set; }

        /// <summary>
        /// Gets the error counter, counting the number of error messages in the container.
        /// </summary>
        /// <value>
        /// The error counter.
        /// </value>
        public int ErrorCounter { get; private set; }

        public List<NotificationMessageBase> Messages {
            get { return _messages; }
        }
        

        /// <summary>
        /// Sets both counters to zero but keeps the stored messages, so the next message is shown
        /// on its own again.
        /// </summary>
        public void ResetCounter()
        {
            NotificationCounter = 0;
            ErrorCounter = 0;
            OnCleared();
        }


        public void Clear()
        {
            _messages.Clear();
            NotificationCounter=0;
            ErrorCounter = 0;
            OnCleared();
        }

        private void CancelMessage(CancelMessage cancelMessage)
        {
            _notificationService.CancelNotification(cancelMessage.MessageId);
        }


        private void AddMessage(NotificationMessageBase message)
        {
            _messages.Insert(0, message);
            // A NotificationMessage always carries the Notification type, so this branch counts
            // it.
            if (message.Type == MessageType.Notification)
                NotificationCounter++;

            if (message.Type == MessageType.Error)
                ErrorCounter++;

            OnMessageAdded(message.Message);

            var title = message.Title ?? message.Message;

            // The first message since the last reset is shown alone, with its title and id. From
            // the second on, the newest NotificationCounter notification texts are shown together,
            // newest first. For example, after ResetCounter and three messages, only those three
            // are listed, even if older ones are still stored.
            if (NotificationCounter == 1)
            {
                _notificationService.AddNotification(title, message.Message, message.NotificationId);
            }
            else
            {
                List<string> messageLines = _messages.Where(x => x.Type == MessageType.Notification)
                    .OrderByDescending(x => x.Timestamp)
                    .Take(NotificationCounter)
                    .Select(x => x.Message).ToList();

                _notificationService.AddNotification(messageLines);
            }
        }

        private void AddProgress(NotificationProgressMessage progress)
        {
            _notificationService.ReportProgress(progress.Title, progress.Message, progress.Progress, progress.Max, progress.NotificationId);
        }

        private void AddContinousProgress(NotificationProgressContinouslyMessage progress)
        {
            _notificationService.ReportProgress(progress.Title, progress.Message,  progress.NotificationId);
        }

        private void AddError(NotificationError error)
        {
            _messages.Insert(0, error);
            ErrorCounter++;
            // Subscribers get the error's title here, where plain messages pass their text.
            OnMessageAdded(error.Title);

            var title = error.Title ?? error.Message;

            if (ErrorCounter == 1)
            {
                _notificationService.AddError(title, error.Message, error.NotificationId);
            }
            else
            {
                // Each line starts with the short date in the current culture, then a colon.
                List<string> messageLines = _messages.Where(x => x.Type == MessageType.Error)
                    .OrderByDescending(x=>x.Timestamp)
                    .Take(ErrorCounter)
                    .Select(x => x.Timestamp.ToString("d") + ": " + x.Message).ToList();

                _notificationService.AddError(messageLines);
            }
        }

        protected virtual void OnMessageAdded(string message)
        {
            // Copying the delegate first means a subscriber that detaches between the null check
            // and the call can't cause a null reference.
            var handler = MessageAdded;
            if (handler != null) handler(this, new MessageAddedEventArgs(message));
        }

        protected virtual void OnCleared()
        {
            var handler = Cleared;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}

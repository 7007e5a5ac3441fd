using System;
using System.Collections.Generic;
using Autofac;
using Qualeria.MobileBackend.Utils.Messages;

namespace Qualeria.MobileBackend.ViewModels
{
    /// <summary>
    /// Takes its message box from the static container, so the container must be built before this
    /// is constructed.
    /// </summary>
    public class MessageBoxViewModel
    {
        private readonly IMessageBox _messageBox;

        public MessageBoxViewModel()
        {
            _messageBox = AutoFac.Container.Resolve<IMessageBox>();
            // Re-raises the box's MessageAdded with this view model as sender and empty args.
            _messageBox.MessageAdded += (object sender, MessageAddedEventArgs args) =>
            {
                OnMessageAdded();
            };

        }

        public event EventHandler MessageAdded;
        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnMessageAdded()
        {
            // Copy to a temporary variable to be thread-safe.
            var message = MessageAdded;
            message?.Invoke(this, EventArgs.Empty);
        }


        public List<NotificationMessageBase> GetMessages()
        {
            return _messageBox.Messages;
        }

        public void ClearMessages()
        {
            _messageBox.Clear();
        }

        public void ResetCounter()
        {
            _messageBox.ResetCounter();
        }


    }
}

/*
 * Event arguments carrying one message string, passed in the constructor and publicly settable.
 */
using System;

namespace Qualeria.MobileBackend.Utils.Messages {
    public class MessageAddedEventArgs: EventArgs {
        public string Message { get; set; }

        public MessageAddedEventArgs(string message) {
            Message = message;
        }
    }
}

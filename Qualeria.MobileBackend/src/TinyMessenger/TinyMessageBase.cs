using System;

namespace TinyMessenger
{
    /// <summary>
    /// Base clase for messages. Base class for your specific messages.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TinyMessageBase"/> class.
        /// </summary>
        /// <param name="sender">Message sender.</param>
        public TinyMessageBase(object sender)
        {
            if (sender == null)
                throw new ArgumentNullException("sender");

            // Held weakly so that a message still in flight does not keep its sender alive.
            this._Sender = new WeakReference(sender);
        }

        private WeakReference _Sender;
        /// <summary>
        /// Gets the message source.
        /// </summary>
        public object Sender
        {
            get
            {
                // Returns null once the sender has been collected, so readers must check for null.
                return (this._Sender != null) ? this._Sender.Target : null;
            }
        }
    }
}

using System;

namespace TinyMessenger
{
	/// <summary>
	/// TinyMessenger Subscription Exception.
	/// </summary>
	public class TinyMessengerSubscriptionException : Exception
	{
        /// <summary>
        /// {0} takes the message type and {1} the reason, e.g. "Unable to add subscription for
        /// MyApp.SyncMessage : no proxy".
        /// </summary>
        private const string ERROR_TEXT = @"Unable to add subscription for {0} : {1}";
		
        /// <summary>
		/// Initializes a new instance of the <see cref="TinyMessengerSubscriptionException" /> class.
		/// </summary>
		/// <param name="messageType">Message type for subscription.</param>
		/// <param name="reason">Reason for failure (will be in <see cref="Exception.Message"/>)</param>
		public TinyMessengerSubscriptionException(Type messageType, string reason)
            : base(String.Format(ERROR_TEXT, messageType, reason)) {  }

		/// <summary>
		/// Initializes a new instance of the <see cref="TinyMessengerSubscriptionException" /> class.
		/// </summary>
		/// <param name="messageType">Message type for subscription.</param>
		/// <param name="reason">Reason for failure (will be in <see cref="Exception.Message"/>)</param>
		/// <param name="innerException">Inner exception.</param>
		public TinyMessengerSubscriptionException(Type messageType, string reason, Exception innerException)
            : base(String.Format(ERROR_TEXT, messageType, reason), innerException) { }
	}
}

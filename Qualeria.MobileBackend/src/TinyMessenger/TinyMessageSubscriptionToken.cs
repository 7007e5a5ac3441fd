using System;
using System.Reflection;

namespace TinyMessenger
{
	/// <summary>
	/// Subscription token.
	/// </summary>
	public sealed class TinyMessageSubscriptionToken : IDisposable
	{
		WeakReference _Hub;
        Type _MessageType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TinyMessageSubscriptionToken" /> class.
        /// </summary>
		/// <param name="hub">The hub with which the subscriber is subscribed.</param>
        /// <param name="messageType">The message type subscribed to.</param>
        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
                throw new ArgumentNullException("hub");
			// messageType must implement ITinyMessage, because Dispose uses it to close the
			// generic Unsubscribe method.
			if (!typeof(ITinyMessage).GetTypeInfo().IsAssignableFrom(messageType.GetTypeInfo()))
                throw new ArgumentOutOfRangeException("messageType");

			// Held weakly so that an undisposed token does not keep the hub alive.
			this._Hub = new WeakReference(hub);
            this._MessageType = messageType;
        }

		/// <summary>
		/// Unsubscribe from the message subscription this token represents.
		/// </summary>
        public void Dispose()
        {
            // If the hub has already been collected, Dispose does nothing except suppress
            // finalization.
            if (this._Hub.IsAlive)
            {
                ITinyMessengerHub hub = this._Hub.Target as ITinyMessengerHub;
                if (hub != null)
				{
					// Unsubscribe is generic and the message type is only known at runtime, so it
					// is closed and invoked by reflection.
					var methodInfo = typeof(ITinyMessengerHub).GetTypeInfo ().GetDeclaredMethod ("Unsubscribe");
					var genericMethodInfo = methodInfo.MakeGenericMethod(new [] { this._MessageType });
					genericMethodInfo.Invoke (hub, new object[] { this });
				}
            }
            GC.SuppressFinalize(this);
        }
	}
}

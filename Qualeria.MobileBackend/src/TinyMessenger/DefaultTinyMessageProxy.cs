namespace TinyMessenger
{
	/// <summary>
	/// Default implementation for <see cref="ITinyMessageProxy"/>, passes messages directly to subscription without modifying the thread on which they are executed.
	/// </summary>
	public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
	{
		/// <summary>
		/// Singleton instance.
		/// </summary>
		static readonly DefaultTinyMessageProxy _Instance = new DefaultTinyMessageProxy();

		/// <summary>
		/// Explicit constructor, ensures no other classes can create an instance of this class.
		/// </summary>
		DefaultTinyMessageProxy() { }

		/// <summary>
		/// Gets the singleton instance of <see cref="DefaultTinyMessageProxy"/>.
		/// </summary>
		public static DefaultTinyMessageProxy Instance
		{
			get
			{
				// Created once by the static initializer; the class has no state, so all callers
				// share this instance.
				return _Instance;
			}
		}

		/// <summary>
		/// Delivers the message to the subscription immediately on the calling thread.
		/// </summary>
		/// <param name="message">Message to deliver.</param>
		/// <param name="subscription">Subscription to deliver to.</param>
		public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
		{
			// No thread switch or queuing: the subscriber runs synchronously on the publishing
			// thread, so a slow subscriber blocks the publisher.
			subscription.Deliver(message);
		}
    }
}

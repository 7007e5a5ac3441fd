using System;

namespace TinyMessenger
{
    /// <summary>
	/// Tiny Messenger Implementation.
	/// </summary>
	public interface ITinyMessengerHub
	{
	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered</param>
		/// <param name="proxy">Proxy for async message invoke - Async method is put in this parameter</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action with the given filter and a specific reference type to hold the Action
        /// reference.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered</param>
		/// <param name="useStrongReferences">Use strong references to the deliveryAction's target object</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action with the given filter.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered</param>
		/// <param name="useStrongReferences">Use strong references to the deliveryAction's target object</param>
		/// <param name="proxy">Proxy for async message invoke - Async method is put in this parameter</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy)
			where TMessage : class, ITinyMessage;

	    /// <summary>
        /// Subscribe to a message type with the given destination and delivery action with the given filter.
        /// </summary>
        /// <typeparam name="TMessage"></typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered. Indicates new message of TMessage.</param>
        /// <param name="messageFilter">Filter function that is applied before delivery of the message. 
        /// If the messageFilter returns <c>true</c>, the subscriber is called with the published message. </param>
        /// <returns></returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
			where TMessage : class, ITinyMessage;

	    /// <summary>
        /// Subscribe to a message type with the given destination and delivery action with the given filter.
        /// </summary>
        /// <typeparam name="TMessage"></typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered. Indicates new message of TMessage.</param>
        /// <param name="messageFilter">Filter function that is applied before delivery of the message. 
        /// If the messageFilter returns <c>true</c>, the subscriber is called with the published message.</param>
        /// <param name="proxy">Proxy for async message invoke - Async method is put in this parameter</param>
        /// <returns></returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action with the given filter and a specific reference type to hold the Action
        /// reference.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered. Indicates new message of TMessage.</param>
		/// <param name="messageFilter">Filter function that is applied before delivery of the message. 
		/// If the messageFilter returns <c>true</c>, the subscriber is called with the published message.</param>
		/// <param name="useStrongReferences">Use strong references to the deliveryAction's target object</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Subscribe to a message type with the given destination and delivery action with the given filter and a specific reference type to hold the Action
        /// reference.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="deliveryAction">Action to invoke when message is delivered. Indicates new message of TMessage.</param>
		/// <param name="messageFilter">Filter function that is applied before delivery of the message. 
		/// If the messageFilter returns <c>true</c>, the subscriber is called with the published message.</param>
		/// <param name="useStrongReferences">Use strong references to the deliveryAction's target object</param>
		/// <param name="proxy">Proxy for async message invoke - Async method is put in this parameter</param>
		/// <returns>TinyMessageSubscription used to unsubscribing</returns>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Unsubscribe from a particular message type. 
		/// 
		/// Does not throw an exception if the subscription is not found.
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="subscriptionToken">Subscription token received from Subscribe</param>
		void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Publish a message to any subscribers
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="message">Message to deliver</param>
		void Publish<TMessage>(TMessage message)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Publish a message to any subscribers asynchronously
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="message">Message to deliver</param>
		void PublishAsync<TMessage>(TMessage message)
			where TMessage : class, ITinyMessage;

	    /// <summary>
		/// Publish a message to any subscribers asynchronously
		/// If all of the subscribers are synchronous, the callback will be fired after all subscribers have been processed.
		/// If there is atleast one asynchronous subscriber, the callback will fire immediately after the message is delivered to the asynchronous subscriber(s).
		/// </summary>
		/// <typeparam name="TMessage">Type of message</typeparam>
		/// <param name="message">Message to deliver</param>
		/// <param name="callback">Action to perform after delivery is complete. If no async subscribers used, executed after all subscribers have been processed</param>
		void PublishAsync<TMessage>(TMessage message, AsyncCallback callback)
			where TMessage : class, ITinyMessage;
	}

	/// <summary>
	/// Subscriber error handler
	/// </summary>
	public interface ISubscriberErrorHandler
	{
	    /// <summary>
		/// Handle a subscriber exception
		/// </summary>
		/// <param name="message">Message delivered</param>
		/// <param name="exception">Exception</param>
		void Handle(ITinyMessage message, Exception exception);
	}

	/// <summary>
	/// Proxy object for message delivery, implement this for assigning specific delivery jobs to different threads
	/// </summary>
	public interface ITinyMessageProxy
	{
	    /// <summary>
		/// Deliver a message (i.e., invoke a subscriber "deliveryAction" that was supplied when the subscription was created).
		/// </summary>
		/// <param name="message">Message to deliver</param>
		/// <param name="subscription">Associated subscription</param>
		void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
	}
}

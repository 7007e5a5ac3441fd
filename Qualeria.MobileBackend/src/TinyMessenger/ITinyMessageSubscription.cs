namespace TinyMessenger
{
    /// <summary>
    /// TinyMessage subscription
    /// </summary>
    public interface ITinyMessageSubscription
    {
        /// <summary>
        /// Gets the subscription token.
        /// </summary>
        /// <value>
        /// The subscription token.
        /// </value>
        TinyMessageSubscriptionToken SubscriptionToken { get; }
        
        /// <summary>
        /// Whether or not delivery of this message should be re-attempted if it fails
        /// </summary>
        /// <param name="message">Message whose delivery failed</param>
        /// <returns>true if delivery should be attempted again, false otherwise</returns>
        bool ShouldAttemptDelivery(ITinyMessage message);

        /// <summary>
        /// Deliver a message (i.e., invoke a subscriber "deliveryAction" that was supplied when the subscription was created).
        /// </summary>
        /// <param name="message">Message to deliver</param>
        void Deliver(ITinyMessage message);
    }
}

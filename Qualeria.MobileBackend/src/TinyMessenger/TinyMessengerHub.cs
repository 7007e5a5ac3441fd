using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace TinyMessenger
{
    /// <summary>
    /// The one hub of the app: keeps the subscriptions and hands each published message to those
    /// of its type (or a base type) whose filter accepts it, through the subscription's proxy.
    /// Actions are held strongly unless the caller asks for weak references.
    /// </summary>
    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly ISubscriberErrorHandler _errorHandler;
        private readonly object _lock = new object();
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public TinyMessengerHub() : this(new DefaultSubscriberErrorHandler())
        {
        }

        public TinyMessengerHub(ISubscriberErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, m => true, true, DefaultTinyMessageProxy.Instance);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, m => true, true, proxy);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, m => true, useStrongReferences, DefaultTinyMessageProxy.Instance);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, m => true, useStrongReferences, proxy);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, messageFilter, true, DefaultTinyMessageProxy.Instance);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, messageFilter, true, proxy);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, messageFilter, useStrongReferences, DefaultTinyMessageProxy.Instance);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null) throw new ArgumentNullException("deliveryAction");
            if (messageFilter == null) throw new ArgumentNullException("messageFilter");
            if (proxy == null) throw new ArgumentNullException("proxy");

            var token = new TinyMessageSubscriptionToken(this, typeof(TMessage));
            var subscription = new Subscription(token, typeof(TMessage), proxy,
                m => messageFilter((TMessage)m), Deliverer(deliveryAction, useStrongReferences));
            lock (_lock)
                _subscriptions.Add(subscription);
            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            if (subscriptionToken == null) throw new ArgumentNullException("subscriptionToken");
            lock (_lock)
                _subscriptions.RemoveAll(s => s.SubscriptionToken == subscriptionToken);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null) throw new ArgumentNullException("message");
            List<Subscription> subscriptions;
            lock (_lock)
                subscriptions = _subscriptions.Where(s => s.MessageType.GetTypeInfo().IsAssignableFrom(message.GetType().GetTypeInfo())).ToList();

            foreach (var subscription in subscriptions)
            {
                try
                {
                    if (subscription.ShouldAttemptDelivery(message))
                        subscription.Proxy.Deliver(message, subscription);
                }
                catch (Exception exception)
                {
                    _errorHandler.Handle(message, exception);
                }
            }
        }

        public void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
            => PublishAsync(message, null);

        public void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage
        {
            var task = Task.Run(() => Publish(message));
            if (callback != null)
                task.ContinueWith(t => callback(t));
        }

        private static Func<ITinyMessage, bool> Deliverer<TMessage>(Action<TMessage> action, bool strong) where TMessage : class, ITinyMessage
        {
            if (strong || action.Target == null)
                return m => { action((TMessage)m); return true; };

            var target = new WeakReference(action.Target);
            var method = action.GetMethodInfo();
            return m =>
            {
                var alive = target.Target;
                if (alive == null)
                    return false;
                method.Invoke(alive, new object[] { m });
                return true;
            };
        }

        private sealed class Subscription : ITinyMessageSubscription
        {
            private readonly Func<ITinyMessage, bool> _filter;
            private readonly Func<ITinyMessage, bool> _deliver;

            public Subscription(TinyMessageSubscriptionToken token, Type messageType, ITinyMessageProxy proxy,
                Func<ITinyMessage, bool> filter, Func<ITinyMessage, bool> deliver)
            {
                SubscriptionToken = token;
                MessageType = messageType;
                Proxy = proxy;
                _filter = filter;
                _deliver = deliver;
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; private set; }
            public Type MessageType { get; private set; }
            public ITinyMessageProxy Proxy { get; private set; }

            public bool ShouldAttemptDelivery(ITinyMessage message) => _filter(message);

            public void Deliver(ITinyMessage message) => _deliver(message);
        }
    }
}

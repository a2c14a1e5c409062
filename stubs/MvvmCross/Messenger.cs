// Replacement for MvvmCross (Plugin.Messenger): a publish/subscribe hub that delivers each message synchronously to its subscribers while their token is referenced (subscriptions are weak, as MvvmCross's are by default) and until it is disposed or unsubscribed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action _disposeMe;

        /// <summary>
        /// The token keeps the dependent objects (the delivery action) alive while it is referenced.
        /// </summary>
        public MvxSubscriptionToken(Guid id, Action disposeMe, params object[] dependentObjects)
        {
            Id = id;
            _disposeMe = disposeMe;
            DependentObjects = dependentObjects;
        }

        private object[] DependentObjects { get; }

        public Guid Id { get; }

        public void Dispose()
        {
            _disposeMe?.Invoke();
            _disposeMe = null;
        }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage;
    }

    /// <summary>
    /// A subscriber to TMessage also gets messages of types derived from TMessage.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private sealed class Subscription
        {
            public Guid Id;
            public Type MessageType;
            public WeakReference<Action<MvxMessage>> Deliver;
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// This stub has no reference-kind or tag parameters; MvvmCross's Subscribe also takes them
        /// and can hold the delivery action strongly.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            Action<MvxMessage> deliver = m => deliveryAction((TMessage)m);
            lock (_subscriptions)
            {
                _subscriptions.Add(new Subscription { Id = id, MessageType = typeof(TMessage), Deliver = new WeakReference<Action<MvxMessage>>(deliver) });
            }
            return new MvxSubscriptionToken(id, () => Remove(id), deliver);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        {
            if (subscriptionToken != null)
            {
                Remove(subscriptionToken.Id);
            }
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.MessageType.IsAssignableFrom(typeof(TMessage)) && s.Deliver.TryGetTarget(out _));
            }
        }

        private void Remove(Guid id)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Id == id);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            Subscription[] receivers;
            lock (_subscriptions)
            {
                receivers = _subscriptions.Where(s => s.MessageType.IsInstanceOfType(message)).ToArray();
            }
            foreach (var receiver in receivers)
            {
                bool stillSubscribed;
                lock (_subscriptions)
                {
                    stillSubscribed = _subscriptions.Contains(receiver);
                }
                if (!stillSubscribed)
                {
                    continue;
                }
                if (receiver.Deliver.TryGetTarget(out var deliver))
                {
                    deliver(message);
                }
                else
                {
                    Remove(receiver.Id);
                }
            }
        }
    }
}

// Stands in for the MvvmCross 5 Messenger plugin: a hub delivering messages by their exact type,
// synchronously on the publisher's thread. A subscription holds its action weakly; the token returned
// holds it strongly, so a subscription lives as long as its token.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Messenger
{
    /// <summary>
    /// Holds the message base, the subscription token and a hub keyed by each message's runtime
    /// type. Actions are held weakly, and Publish prunes those that have been collected.
    /// </summary>
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        readonly Action _disposeMe;
        readonly object _deliveryAction;

        internal MvxSubscriptionToken(Guid id, Action disposeMe, object deliveryAction)
        {
            Id = id;
            _disposeMe = disposeMe;
            _deliveryAction = deliveryAction;
        }

        public Guid Id { get; }

        public void Dispose() => _disposeMe();
    }

    public interface IMvxMessenger
    {
        /// <summary>
        /// Subscribe here takes only the action. The library's version also takes a reference kind
        /// and a tag, and its interface adds main-thread and thread-pool subscriptions,
        /// subscription counts and purging, none of which this stub has.
        /// </summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        readonly Dictionary<Type, Dictionary<Guid, WeakReference>> _subscriptions = new Dictionary<Type, Dictionary<Guid, WeakReference>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var forType))
                    _subscriptions[typeof(TMessage)] = forType = new Dictionary<Guid, WeakReference>();
                forType[id] = new WeakReference(deliveryAction);
            }
            return new MvxSubscriptionToken(id, () => Unsubscribe<TMessage>(id), deliveryAction);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            if (token != null) Unsubscribe<TMessage>(token.Id);
        }

        void Unsubscribe<TMessage>(Guid id)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.TryGetValue(typeof(TMessage), out var forType)) forType.Remove(id);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            List<Action<TMessage>> actions = new List<Action<TMessage>>();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(message.GetType(), out var forType)) return;
                foreach (var entry in forType.ToList())
                {
                    if (entry.Value.Target is Action<TMessage> action) actions.Add(action);
                    else forType.Remove(entry.Key);
                }
            }
            actions.ForEach(a => a(message));
        }
    }

    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            Mvx.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
        }
    }
}

/*
 * Base for platform reachability services, which report state by setting IsConnected and
 * ConnectedNetworkType. Each setter stores the new value and, only after IsStarted is set and only
 * when the value actually changes, raises the matching .NET event and publishes a messenger
 * message. Both notifications are sent together on the main thread.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Network.Core.Reachability;

namespace QuasaDex.Network.Core
{
    public abstract class AbstractNMReachabilityService : INMReachabilityService
    {
        public event EventHandler<bool> InternetConnectionAvailabilityChanged;
        public event EventHandler<NMConnectedNetworkType> ConnectedNetworkTypeChanged;

        bool _isConnected;
        NMConnectedNetworkType _connectedNetworkType;

        public abstract Task<bool> IsInternetConnectionAvailableAsync();
        public abstract Task<NMConnectedNetworkType> GetConnectedNetworkTypeAsync();

        /// <summary>
        /// Until a subclass sets this, state changes are stored silently without any notification.
        /// </summary>
        protected bool IsStarted { get; set; }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                bool previous = _isConnected;

                _isConnected = value;
                if (IsStarted && previous != _isConnected) RaiseInternetConnectionAvailabilityChanged();
            }
        }

        public NMConnectedNetworkType ConnectedNetworkType
        {
            get { return _connectedNetworkType; }
            set
            {
                NMConnectedNetworkType previous = _connectedNetworkType;

                _connectedNetworkType = value;
                if (IsStarted && previous != _connectedNetworkType) RaiseConnectedNetworkTypeChanged();
            }
        }

        void RaiseInternetConnectionAvailabilityChanged()
        {
            RunOnMainThread(() =>
            {
                // The handler reads the field when it runs on the main thread, so if the value
                // changes again before then, listeners see the newer value.
                InternetConnectionAvailabilityChanged?.Invoke(this, _isConnected);
                Mvx.Resolve<IMvxMessenger>().Publish(new NMInternetConnectionAvailabilityChangedMessage(this, _isConnected));
            });
        }

        void RaiseConnectedNetworkTypeChanged()
        {
            RunOnMainThread(() =>
            {
                ConnectedNetworkTypeChanged?.Invoke(this, _connectedNetworkType);
                Mvx.Resolve<IMvxMessenger>().Publish(new NMConnectedNetworkTypeChangedMessage(this, _connectedNetworkType));
            });
        }

        /// <summary>
        /// Virtual so subclasses can choose how callbacks are marshalled; if no dispatcher is
        /// registered, the callback never runs.
        /// </summary>
        protected virtual void RunOnMainThread(Action callback)
        {
            if (Mvx.TryResolve(out IMvxMainThreadDispatcher dispatcher))
            {
                dispatcher.RequestMainThreadAction(callback);
            }
        }
    }
}

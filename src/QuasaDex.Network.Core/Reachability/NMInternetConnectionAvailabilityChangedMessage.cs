/*
 * Messenger message carrying the new internet availability state to subscribers when it changes.
 */
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Network.Core.Reachability
{
    public class NMInternetConnectionAvailabilityChangedMessage : MvxMessage
    {
        public bool IsConnected { get; set; }

        public NMInternetConnectionAvailabilityChangedMessage(object sender, bool isConnected) : base(sender)
        {
            IsConnected = isConnected;
        }
    }
}

/*
 * Messenger message carrying the new connected network type to subscribers when that type changes.
 */
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.Network.Core.Reachability
{
    public class NMConnectedNetworkTypeChangedMessage : MvxMessage
    {
        public NMConnectedNetworkType ConnectedNetworkType { get; set; }

        public NMConnectedNetworkTypeChangedMessage(object sender, NMConnectedNetworkType connectedNetworkType) : base(sender)
        {
            ConnectedNetworkType = connectedNetworkType;
        }
    }
}

/*
 * MvxMessage that carries only its sender to subscribers on the messenger.
 */
using MvvmCross.Plugins.Messenger;

namespace Solrevel.Core
{
	public class WillRequestBiometricAuthenticationMessage : MvxMessage
	{
		public WillRequestBiometricAuthenticationMessage(object sender) : base(sender)
		{
		}
	} // EndOf class

} // EndOf namespace

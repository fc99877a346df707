/*
 * MvxMessage that carries only its sender, for messenger subscribers.
 */
using MvvmCross.Plugins.Messenger;

namespace Solrevel.Core
{
	public class AppActivatedMessage : MvxMessage
	{
		public AppActivatedMessage(object sender) : base(sender)
		{
		}
	}
} // EndOf namespace

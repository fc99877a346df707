/*
 * MvxMessage with no data apart from the sender object.
 */
using MvvmCross.Plugins.Messenger;

namespace Solrevel.Core
{
	public class AppResignsActiveMessage : MvxMessage
	{
		public AppResignsActiveMessage(object sender) : base(sender)
		{
		}
	} // EndOf class

} // EndOf namespace

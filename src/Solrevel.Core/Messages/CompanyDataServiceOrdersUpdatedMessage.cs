/*
 * MvxMessage without extra data; subscribers only get the sender that was passed to the
 * constructor.
 */
using MvvmCross.Plugins.Messenger;

namespace Solrevel.Core
{
    public class CompanyDataServiceOrdersUpdatedMessage : MvxMessage
    {
        public CompanyDataServiceOrdersUpdatedMessage(object sender) : base(sender)
        {
        }
    } // EndOf class

} // EndOf namespace

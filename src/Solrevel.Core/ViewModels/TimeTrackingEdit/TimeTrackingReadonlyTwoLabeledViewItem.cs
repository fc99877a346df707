/*
 * Holds a left and a right string for a two-label read-only row; both are plain auto-properties
 * that raise no change notification.
 */
using MvvmCross.Core.ViewModels;
using QuasaDex.Data.Core;
using QuasaDex.MvvmCross.Core;

namespace Solrevel.Core
{
    public class TimeTrackingReadonlyTwoLabeledViewItem : MvxNotifyPropertyChanged
    {
        public TimeTrackingReadonlyTwoLabeledViewItem()
        {
        }

        public string LeftProperty
        {
            get;
            set;
        }

        public string RightProperty
        {
            get;
            set;
        }
    }
}

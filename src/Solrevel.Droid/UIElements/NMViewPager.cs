/*
 * A ViewPager whose touch paging can be switched off. When SwipeEnabled is false, both touch
 * handlers return false without calling the base class, so swipes neither intercept nor change
 * pages. Pages can still change through CurrentItem.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;

namespace Solrevel.Droid
{
    [Android.Runtime.Register("solrevel.droid.NMViewPager")]
    public class NMViewPager : ViewPager
    {
        public bool SwipeEnabled { get; set; } = true;

        public NMViewPager(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation uses this attribute-set constructor, under the Java name registered
        /// above.
        /// </summary>
        public NMViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return SwipeEnabled && base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return SwipeEnabled && base.OnTouchEvent(e);
        }
    }
}

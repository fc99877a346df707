// Stands in for the Android support libraries: ContextCompat, the fingerprint manager (the device answers
// a touch with "finger ok|fail"), AppCompat activities with their action bar, the toolbar, RecyclerView with
// its linear layout manager, and the design library's bottom sheet dialog fragment and tab layout.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(global::Android.Content.Context context, int id) => context.Resources.ColorValue(id);

        /// <summary>
        /// A list of the single color value; a selector resource with per-state colors is not read,
        /// unlike the support library.
        /// </summary>
        public static ColorStateList GetColorStateList(global::Android.Content.Context context, int id) => new ColorStateList(context.Resources.ColorValue(id));
    }
}

namespace Android.Support.V4.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        internal event Action Canceled;

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled) return;
            IsCanceled = true;
            Canceled?.Invoke();
        }
    }
}

namespace Android.Support.V4.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public const int FingerprintErrorCanceled = 5;

        public static FingerprintManagerCompat From(global::Android.Content.Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => Phone.FingerprintHardware;

        public bool HasEnrolledFingerprints => Phone.FingerprintHardware && Phone.FingerprintEnrolled;

        /// <summary>Listens for a finger on the sensor until it is recognised, the signal cancels, or another listens.</summary>
        public void Authenticate(CryptoObject crypto, int flags, Android.Support.V4.OS.CancellationSignal cancel, AuthenticationCallback callback, global::Android.OS.Handler handler)
        {
            Action<bool> touched = null;
            touched = recognised =>
            {
                var post = handler ?? new global::Android.OS.Handler(Phone.MainLooper);
                // Failed touches never end in a lockout error here, however many there are;
                // Android stops listening after several failed attempts and reports a lockout.
                if (recognised)
                {
                    Phone.FingerprintTouched -= touched;
                    post.Post(() => callback.OnAuthenticationSucceeded(new AuthenticationResult(crypto)));
                }
                else post.Post(callback.OnAuthenticationFailed);
            };
            Phone.FingerprintTouched += touched;
            if (cancel != null) cancel.Canceled += () =>
            {
                Phone.FingerprintTouched -= touched;
                // This error is raised at once on the thread that calls Cancel rather than through
                // the handler as the other callbacks are, unlike Android, which delivers it
                // through the handler.
                callback.OnAuthenticationError(FingerprintErrorCanceled, new Java.Lang.String("Fingerabdruckvorgang abgebrochen."));
            };
        }

        public class CryptoObject : Java.Lang.Object
        {
        }

        public class AuthenticationResult : Java.Lang.Object
        {
            public AuthenticationResult(CryptoObject cryptoObject)
            {
                CryptoObject = cryptoObject;
            }

            public CryptoObject CryptoObject { get; }
        }

        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
            public virtual void OnAuthenticationFailed() { }
            public virtual void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString) { }
            public virtual void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString) { }
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        public bool DisplayShowTitleEnabled { get; private set; } = true;

        public void SetDisplayShowTitleEnabled(bool showTitle) => DisplayShowTitleEnabled = showTitle;
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar();
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(global::Android.Content.Context context) : base(context) { }
        public Toolbar(global::Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        LayoutManager _layoutManager;

        public RecyclerView(global::Android.Content.Context context) : base(context) { }
        public RecyclerView(global::Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;
            internal int FirstVisible;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public LayoutManager GetLayoutManager() => _layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            layout.RecyclerView = this;
        }

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void ScrollToPosition(int position)
        {
            if (_layoutManager == null) return;
            // Positions are clamped to the child views because every item here is a child; a real
            // RecyclerView keeps children only for items on screen and counts positions in its
            // adapter.
            _layoutManager.FirstVisible = Math.Max(0, Math.Min(position, ChildCount - 1));
            foreach (var listener in _scrollListeners.ToArray()) listener.OnScrolled(this, 0, 0);
        }

        /// <summary>The first item on the screen.</summary>
        internal int FirstVisiblePosition => ChildCount == 0 || _layoutManager == null ? NoPosition : Math.Min(_layoutManager.FirstVisible, ChildCount - 1);
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// Context, orientation and reverse layout are ignored.
        /// </summary>
        public LinearLayoutManager(global::Android.Content.Context context, int orientation, bool reverseLayout)
        {
        }

        public int FindFirstVisibleItemPosition() => RecyclerView?.FirstVisiblePosition ?? RecyclerView.NoPosition;

        /// <summary>
        /// The offset is ignored; the item simply becomes the first visible one.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => RecyclerView?.ScrollToPosition(position);
    }
}

namespace Android.Support.Design.Widget
{
    public class BottomSheetDialogFragment : Android.Support.V7.App.AppCompatDialogFragment
    {
    }

    /// <summary>A tab per page of its view pager, titled by the pager's adapter; selecting a tab turns to its page.</summary>
    public class TabLayout : Android.Widget.FrameLayout
    {
        Android.Support.V4.View.ViewPager _viewPager;

        public TabLayout(global::Android.Content.Context context) : base(context) { }
        public TabLayout(global::Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            _viewPager = viewPager;
            viewPager.Adapter.DataSetChanged += PopulateFromPagerAdapter;
            PopulateFromPagerAdapter();
        }

        void PopulateFromPagerAdapter()
        {
            RemoveAllViews();
            for (int position = 0; position < _viewPager.Adapter.Count; position++)
                AddView(new Android.Widget.TextView(Context) { Text = _viewPager.PageTitle(position) });
        }

        /// <summary>The user taps the tab at that position.</summary>
        internal bool SelectTab(int position)
        {
            if (position < 0 || position >= ChildCount) return false;
            _viewPager.CurrentItem = position;
            return true;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatDialogFragment : Android.Support.V4.App.DialogFragment
    {
    }
}

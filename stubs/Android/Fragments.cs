// Stands in for Android.Support.V4.App: fragments with their lifecycle, driven by their activity's fragment
// manager and transactions; dialog fragments shown on top of the activity; fragment pager adapters.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal enum FragmentState { Initialized, Created, ActivityCreated, Started, Resumed, Destroyed }

        internal FragmentState State;
        internal ViewGroup Container;

        public FragmentActivity Activity { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public Resources Resources => Activity.Resources;
        public global::Android.Views.View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public bool RetainInstance { get; set; }
        public bool IsAdded => FragmentManager != null && State != FragmentState.Destroyed;
        public bool IsHidden { get; internal set; }
        public bool IsDetached { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Parent != null && !View.Offscreen;

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }

        /// <summary>Creates the fragment's view and puts it into its container (or its dialog).</summary>
        internal virtual void CreateView()
        {
            View = OnCreateView(Activity.LayoutInflater, Container, null);
            if (View != null)
            {
                Container?.AddView(View);
                OnViewCreated(View, null);
            }
        }

        internal virtual void DestroyView()
        {
            if (View == null) return;
            OnDestroyView();
            View.Parent?.RemoveView(View);
            View = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity _activity;
        readonly List<Fragment> _fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        internal IReadOnlyList<Fragment> Fragments => _fragments;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => _fragments.FirstOrDefault(f => f.Tag == tag && tag != null);

        internal void Add(Fragment fragment, ViewGroup container, string tag)
        {
            fragment.Activity = _activity;
            fragment.FragmentManager = this;
            fragment.Tag = tag;
            fragment.Container = container;
            _fragments.Add(fragment);
            fragment.OnAttach(_activity);
            fragment.State = Fragment.FragmentState.Created;
            // Lifecycle callbacks here always get a null bundle, whereas Android passes the saved
            // Bundle when it recreates a fragment.
            fragment.OnCreate(null);
            fragment.CreateView();
            fragment.State = Fragment.FragmentState.ActivityCreated;
            fragment.OnActivityCreated(null);
            BringTo(fragment, ActivityLevel());
        }

        internal void Add(Fragment fragment, int containerViewId, string tag)
            => Add(fragment, containerViewId == 0 ? null : _activity.FindViewById<ViewGroup>(containerViewId), tag);

        internal void Remove(Fragment fragment)
        {
            if (!_fragments.Remove(fragment)) return;
            BringTo(fragment, Fragment.FragmentState.ActivityCreated);
            fragment.DestroyView();
            fragment.State = Fragment.FragmentState.Destroyed;
            fragment.OnDestroy();
            fragment.OnDetach();
            fragment.FragmentManager = null;
        }

        internal void Detach(Fragment fragment)
        {
            if (fragment.IsDetached) return;
            fragment.IsDetached = true;
            fragment.DestroyView();
        }

        internal void Attach(Fragment fragment)
        {
            if (!fragment.IsDetached) return;
            fragment.IsDetached = false;
            fragment.CreateView();
        }

        internal void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden) return;
            fragment.IsHidden = hidden;
            if (fragment.View != null) fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        Fragment.FragmentState ActivityLevel()
        {
            switch (_activity.State)
            {
                case Activity.LifecycleState.Resumed: return Fragment.FragmentState.Resumed;
                case Activity.LifecycleState.Started:
                case Activity.LifecycleState.Paused: return Fragment.FragmentState.Started;
                default: return Fragment.FragmentState.ActivityCreated;
            }
        }

        internal void DispatchActivityState()
        {
            foreach (var fragment in _fragments.ToList()) BringTo(fragment, ActivityLevel());
        }

        internal void DispatchDestroy()
        {
            foreach (var fragment in _fragments.ToList()) Remove(fragment);
        }

        static void BringTo(Fragment fragment, Fragment.FragmentState target)
        {
            while (fragment.State != target)
            {
                switch (fragment.State)
                {
                    case Fragment.FragmentState.ActivityCreated:
                        if (target < fragment.State) return;
                        fragment.State = Fragment.FragmentState.Started;
                        fragment.OnStart();
                        break;
                    case Fragment.FragmentState.Started:
                        if (target > fragment.State) { fragment.State = Fragment.FragmentState.Resumed; fragment.OnResume(); }
                        else { fragment.State = Fragment.FragmentState.ActivityCreated; fragment.OnStop(); }
                        break;
                    case Fragment.FragmentState.Resumed:
                        fragment.State = Fragment.FragmentState.Started;
                        fragment.OnPause();
                        break;
                    default:
                        return;
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;

        readonly FragmentManager _manager;
        readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        FragmentTransaction Operation(Action operation)
        {
            _operations.Add(operation);
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Operation(() => _manager.Add(fragment, containerViewId, tag));
        public FragmentTransaction Add(Fragment fragment, string tag) => Operation(() => _manager.Add(fragment, 0, tag));
        public FragmentTransaction Remove(Fragment fragment) => Operation(() => _manager.Remove(fragment));
        public FragmentTransaction Attach(Fragment fragment) => Operation(() => _manager.Attach(fragment));
        public FragmentTransaction Detach(Fragment fragment) => Operation(() => _manager.Detach(fragment));
        public FragmentTransaction Hide(Fragment fragment) => Operation(() => _manager.SetHidden(fragment, true));
        public FragmentTransaction Show(Fragment fragment) => Operation(() => _manager.SetHidden(fragment, false));
        /// <summary>
        /// The transition is ignored and nothing is animated, unlike Android, which plays the
        /// chosen fragment animation.
        /// </summary>
        public FragmentTransaction SetTransition(int transit) => this;

        /// <summary>Runs the operations on the main thread, after the current message, as Android does.</summary>
        public int Commit()
        {
            var operations = _operations.ToList();
            new Handler(Phone.MainLooper).Post(() => operations.ForEach(o => o()));
            // Always returns 0, whereas Android returns a negative number for a transaction that
            // was not added to the back stack. There is no back stack here.
            return 0;
        }
    }

    public class FragmentActivity : Activity
    {
        FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager => _fragmentManager ??= new FragmentManager(this);

        protected override void OnStart() { base.OnStart(); _fragmentManager?.DispatchActivityState(); }
        protected override void OnResume() { base.OnResume(); _fragmentManager?.DispatchActivityState(); }
        protected override void OnPause() { base.OnPause(); _fragmentManager?.DispatchActivityState(); }
        protected override void OnStop() { base.OnStop(); _fragmentManager?.DispatchActivityState(); }
        protected override void OnDestroy() { base.OnDestroy(); _fragmentManager?.DispatchDestroy(); }
    }

    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;

        public Dialog Dialog { get; private set; }
        public int Theme { get; private set; }
        public bool Cancelable { get; set; } = true;

        /// <summary>
        /// Only the theme is kept. The style argument is ignored, so StyleNoTitle and StyleNoFrame
        /// change nothing, unlike Android.
        /// </summary>
        public void SetStyle(int style, int theme) => Theme = theme;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void Dismiss()
        {
            if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
            else FragmentManager?.Remove(this);
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            FragmentManager?.Remove(this);
        }

        internal override void CreateView()
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            base.CreateView();
            if (View != null) Dialog.SetContentView(View);
            Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
        }

        public override void OnStart()
        {
            base.OnStart();
            Dialog?.Show();
        }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm)
        {
            FragmentManager = fm;
        }

        internal FragmentManager FragmentManager { get; }

        public abstract Fragment GetItem(int position);

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event Action DataSetChanged;

        public abstract int Count { get; }

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke();
    }

    /// <summary>Shows the page of its current item; the fragments of the other pages stay offscreen.</summary>
    public class ViewPager : global::Android.Views.ViewGroup
    {
        PagerAdapter _adapter;
        int _currentItem;
        readonly Dictionary<int, Android.Support.V4.App.Fragment> _pages = new Dictionary<int, Android.Support.V4.App.Fragment>();

        public ViewPager(global::Android.Content.Context context) : base(context) { }
        public ViewPager(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null) _adapter.DataSetChanged -= Populate;
                _adapter = value;
                if (_adapter != null) _adapter.DataSetChanged += Populate;
                new global::Android.OS.Handler(Phone.MainLooper).Post(Populate);
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set
            {
                int item = _adapter == null ? value : Math.Max(0, Math.Min(value, _adapter.Count - 1));
                if (item == _currentItem) return;
                _currentItem = item;
                ShowCurrentPage();
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        /// <summary>
        /// Every touch is consumed but never moves to another page, unlike Android's ViewPager,
        /// which pages on a swipe. Only setting CurrentItem changes the page here.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(global::Android.Views.MotionEvent ev) => true;

        public virtual bool OnTouchEvent(global::Android.Views.MotionEvent e) => true;

        void Populate()
        {
            if (!(_adapter is Android.Support.V4.App.FragmentPagerAdapter fragmentAdapter)) return;
            var manager = fragmentAdapter.FragmentManager;
            foreach (var stale in _pages.Where(p => p.Key >= _adapter.Count).ToList())
            {
                manager.Remove(stale.Value);
                _pages.Remove(stale.Key);
            }
            // Every page's fragment is created and added at once, and the pages other than the
            // current one are only marked offscreen. Android's FragmentPagerAdapter keeps attached
            // only the pages within the offscreen limit and detaches the rest.
            for (int position = 0; position < _adapter.Count; position++)
            {
                if (_pages.ContainsKey(position)) continue;
                var fragment = fragmentAdapter.GetItem(position);
                _pages[position] = fragment;
                manager.Add(fragment, this, $"android:switcher:{Id}:{position}");
            }
            if (_currentItem >= _adapter.Count) _currentItem = Math.Max(0, _adapter.Count - 1);
            ShowCurrentPage();
        }

        void ShowCurrentPage()
        {
            foreach (var page in _pages)
            {
                if (page.Value.View != null) page.Value.View.Offscreen = page.Key != _currentItem;
            }
        }

        internal string PageTitle(int position)
            => (_adapter as Android.Support.V4.App.FragmentPagerAdapter)?.GetPageTitleFormatted(position)?.ToString();
    }
}

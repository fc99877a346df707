// Stands in for Android.App: the application, activities with their lifecycle, services, the manifest
// attributes, dialogs (AlertDialog, TimePickerDialog) shown on top of the activity, and the keyguard.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public int Priority { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static Context Context => Phone.Application;

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class Activity : ContextThemeWrapper
    {
        internal enum LifecycleState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        internal LifecycleState State;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal View ContentView;

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public string Title { get; set; }
        public Application Application => Phone.Application;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public bool IsFinishing { get; internal set; }

        internal bool NoHistory
            => (Intent != null && Intent.Flags.HasFlag(ActivityFlags.NoHistory))
               || (GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.NoHistory == true;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        /// <summary>
        /// The saved state is always null in this stub; Android passes the saved bundle when it
        /// recreates an activity.
        /// </summary>
        internal void PerformCreate() { State = LifecycleState.Created; OnCreate(null); }
        internal void PerformStart(bool restart) { if (restart) OnRestart(); State = LifecycleState.Started; OnStart(); }
        internal void PerformResume() { State = LifecycleState.Resumed; OnResume(); }
        internal void PerformPause() { State = LifecycleState.Paused; OnPause(); }
        internal void PerformStop() { State = LifecycleState.Stopped; OnStop(); }
        internal void PerformDestroy() { State = LifecycleState.Destroyed; OnDestroy(); }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public virtual void SetContentView(View view) => ContentView = view;

        public View CurrentFocus => ContentView;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public virtual void Finish() => Phone.Activities.Finish(this);

        public void RunOnUiThread(Action action) => Phone.RunOnMainThread(action);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly List<(string Text, Action Click)> ButtonActions = new List<(string, Action)>();
        Activity _owner;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// The theme is ignored in this stub; Android applies it.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        internal string TitleText { get; private set; }
        internal string MessageText { get; set; }
        internal View ContentView { get; private set; }
        internal bool Cancelable { get; set; } = true;

        public event EventHandler DismissEvent;

        public void SetTitle(string title) => TitleText = title;

        public void SetContentView(View view) => ContentView = view;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing) return;
            // With a non-activity context the dialog attaches to the top activity here; Android
            // throws a BadTokenException for a dialog without an activity window.
            _owner = Context as Activity ?? Phone.Activities.Top;
            _owner?.Dialogs.Add(this);
            IsShowing = true;
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            _owner?.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Cancel only dismisses here; Android's Dialog first notifies its cancel listener, which
        /// this stub cannot register.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        public const int ThemeDeviceDefaultLight = 5;

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        internal void AddButton(string text, EventHandler<DialogClickEventArgs> handler, int which)
        {
            ButtonActions.Add((text, () =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(which));
                Dismiss();
            }));
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly int _theme;
            readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> _buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
            string _title;
            string _message;
            View _view;
            bool _cancelable = true;

            public Builder(Context context) : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                _context = context;
                _theme = themeResId;
            }

            public Builder SetTitle(string title) { _title = title; return this; }
            public Builder SetMessage(string message) { _message = message; return this; }
            public Builder SetView(View view) { _view = view; return this; }
            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((text, handler, -1)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((text, handler, -2)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((text, handler, -3)); return this; }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                for (int i = 0; i < items.Length; i++) _buttons.Add((items[i], handler, i));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context, _theme) { MessageText = _message, Cancelable = _cancelable };
                dialog.SetTitle(_title);
                if (_view != null) dialog.SetContentView(_view);
                // Android lays the buttons out as neutral, negative, positive
                foreach (var button in _buttons.OrderBy(b => b.Which == -1 ? 3 : b.Which == -2 ? 2 : b.Which == -3 ? 1 : 0))
                    dialog.AddButton(button.Text, button.Handler, button.Which);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        public TimePickerDialog(Context context, int themeResId, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context, themeResId)
        {
            var picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            SetContentView(picker);
            // The button texts are fixed and is24HourView is ignored; Android takes the texts from
            // the device and honours the argument.
            AddButton("Abbrechen", null, -2);
            AddButton("OK", (s, e) => listener?.OnTimeSet(picker, picker.Hour, picker.Minute), -1);
        }
    }

    /// <summary>
    /// Lock security here follows only fingerprint enrolment; Android reports a secure lock screen
    /// from a PIN, pattern or password, whether or not a fingerprint is enrolled.
    /// </summary>
    public class KeyguardManager : Java.Lang.Object
    {
        /// <summary>The phone has a secure screen lock where fingerprints are enrolled.</summary>
        public bool IsKeyguardSecure => Phone.FingerprintEnrolled;
    }
}

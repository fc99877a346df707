// Stands in for the phone's activity manager: one task, a stack of activities started by intents, with the
// lifecycle calls in Android's order; NoHistory, ClearTask, Finish, back, and the app going to the
// background (home) and coming back (resume).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using State = Android.App.Activity.LifecycleState;

namespace Android.StandIn
{
    public sealed class ActivityManager
    {
        readonly List<Activity> _stack = new List<Activity>();

        public bool InForeground { get; private set; } = true;

        public IReadOnlyList<Activity> Stack => _stack;

        public Activity Top => _stack.LastOrDefault(a => !a.IsFinishing) ?? _stack.LastOrDefault();

        public Type LauncherActivity
            => Phone.Package.Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>Other apps' activities (the browser, the store) are not on this phone: their URLs are noted.
        /// Outside an activity, an activity starts only in a new task.</summary>
        public void StartActivity(Intent intent, Activity from)
        {
            if (from == null && !intent.Flags.HasFlag(ActivityFlags.NewTask))
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            if (intent.Component == null)
            {
                lock (Phone.OpenedUrls) Phone.OpenedUrls.Add(intent.Data?.ToString());
                return;
            }
            new Handler(Phone.MainLooper).Post(() => Launch(intent));
        }

        public void LaunchApp()
        {
            new Handler(Phone.MainLooper).Post(() => Launch(new Intent(Phone.Application, LauncherActivity)));
        }

        void Launch(Intent intent)
        {
            var previous = _stack.LastOrDefault(a => a.State != State.Destroyed);
            if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
            {
                foreach (var activity in _stack.AsEnumerable().Reverse().ToList())
                {
                    activity.IsFinishing = true;
                    MoveTo(activity, State.Destroyed);
                }
                _stack.Clear();
                previous = null;
            }
            else if (previous != null)
            {
                MoveTo(previous, State.Paused);
            }

            // Each launch creates a new instance; the stub never recreates an activity after a
            // rotation or a killed process, as Android can.
            var started = (Activity)Activator.CreateInstance(intent.Component);
            started.Intent = intent;
            _stack.Add(started);
            MoveTo(started, InForeground ? State.Resumed : State.Stopped);

            if (previous != null && !started.IsFinishing)
            {
                MoveTo(previous, State.Stopped);
                if (previous.NoHistory || previous.IsFinishing) Remove(previous);
            }
        }

        public void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            new Handler(Phone.MainLooper).Post(() =>
            {
                if (!_stack.Contains(activity)) return;
                bool wasTop = _stack.LastOrDefault(a => a.State != State.Destroyed) == activity;
                if (wasTop && activity.State == State.Resumed) MoveTo(activity, State.Paused);
                if (wasTop && InForeground)
                {
                    var next = _stack.LastOrDefault(a => a != activity && !a.IsFinishing);
                    if (next != null) MoveTo(next, State.Resumed);
                }
                Remove(activity);
            });
        }

        /// <summary>The back key: closes the top dialog, else lets the top activity handle it.</summary>
        public void Back()
        {
            var top = Top;
            if (top == null) return;
            var dialog = top.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            top.OnBackPressed();
        }

        /// <summary>The home key: the app's visible activity is paused and stopped.</summary>
        public void MoveToBackground()
        {
            if (!InForeground) return;
            InForeground = false;
            var top = _stack.LastOrDefault(a => a.State != State.Destroyed);
            // No OnSaveInstanceState runs before the stop here, unlike Android.
            if (top != null) MoveTo(top, State.Stopped);
        }

        /// <summary>The app's icon or the recent apps: the top activity comes back, or the launcher starts anew.</summary>
        public void MoveToForeground()
        {
            bool wasInBackground = !InForeground;
            InForeground = true;
            var top = _stack.LastOrDefault(a => a.State != State.Destroyed);
            if (top == null) Launch(new Intent(Phone.Application, LauncherActivity));
            else if (wasInBackground) MoveTo(top, State.Resumed);
        }

        void Remove(Activity activity)
        {
            MoveTo(activity, State.Destroyed);
            _stack.Remove(activity);
        }

        static void MoveTo(Activity activity, State target)
        {
            if (target == State.Paused && activity.State != State.Resumed) return;
            while (activity.State != target && activity.State != State.Destroyed)
            {
                switch (activity.State)
                {
                    case State.Initialized:
                        activity.PerformCreate();
                        break;
                    case State.Created:
                        if (target == State.Destroyed) activity.PerformDestroy();
                        else activity.PerformStart(false);
                        break;
                    case State.Started:
                        if (target == State.Resumed) activity.PerformResume();
                        else activity.PerformStop();
                        break;
                    case State.Resumed:
                        activity.PerformPause();
                        break;
                    case State.Paused:
                        if (target == State.Resumed) activity.PerformResume();
                        else activity.PerformStop();
                        break;
                    case State.Stopped:
                        if (target == State.Destroyed) activity.PerformDestroy();
                        else activity.PerformStart(true);
                        break;
                }
            }
        }
    }
}

// Stands in for Android.OS: the main looper, a thread with a message queue and its SynchronizationContext
// (so await continuations and posts come back to the main thread), handlers, bundles and the build version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        sealed class Message
        {
            public long Due;
            public long Sequence;
            public Action Action;
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state), 0);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread) { d(state); return; }
                using var done = new ManualResetEventSlim();
                _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        static Looper _mainLooper;
        [ThreadStatic] static Looper _threadLooper;

        readonly object _lock = new object();
        readonly List<Message> _queue = new List<Message>();
        readonly Thread _thread;
        long _sequence;
        bool _running;
        bool _quit;

        Looper(string name)
        {
            var started = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                _threadLooper = this;
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture ?? System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture ?? System.Globalization.CultureInfo.CurrentUICulture;
                SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
                started.Set();
                Loop();
            }) { IsBackground = true, Name = name };
            _thread.Start();
            started.Wait();
        }

        public static Looper MainLooper => _mainLooper;

        public static Looper MyLooper() => _threadLooper;

        public Thread Thread => _thread;

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>Exceptions that escaped a message: on a phone each would crash the app.</summary>
        public event Action<Exception> UncaughtException;

        /// <summary>Starts a new main thread with its looper, as a new process of the app has.</summary>
        public static Looper PrepareMainLooper()
        {
            // Each call starts a new thread and replaces the main looper, where Android prepares
            // the calling thread and throws if the main looper was already prepared.
            _mainLooper = new Looper("main");
            return _mainLooper;
        }

        public void Quit()
        {
            lock (_lock)
            {
                _quit = true;
                _queue.Clear();
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>True while no message is running and none is due within the given time.</summary>
        public bool IsIdleFor(TimeSpan within)
        {
            lock (_lock)
            {
                long horizon = Environment.TickCount64 + (long)within.TotalMilliseconds;
                return !_running && !_queue.Any(m => m.Due <= horizon);
            }
        }

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (_lock)
            {
                if (_quit) return;
                _queue.Add(new Message { Due = Environment.TickCount64 + Math.Max(0, delayMillis), Sequence = _sequence++, Action = action });
                Monitor.PulseAll(_lock);
            }
        }

        void Loop()
        {
            while (true)
            {
                Message next;
                lock (_lock)
                {
                    while (true)
                    {
                        if (_quit) return;
                        long now = Environment.TickCount64;
                        next = _queue.Where(m => m.Due <= now).OrderBy(m => m.Due).ThenBy(m => m.Sequence).FirstOrDefault();
                        if (next != null) break;
                        long wait = _queue.Count == 0 ? Timeout.Infinite : Math.Max(1, _queue.Min(m => m.Due) - now);
                        Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                    }
                    _queue.Remove(next);
                    _running = true;
                }
                try
                {
                    next.Action();
                }
                catch (Exception exception)
                {
                    // The loop carries on with later messages after handing the exception on.
                    UncaughtException?.Invoke(exception);
                }
                finally
                {
                    lock (_lock) _running = false;
                }
            }
        }
    }

    public interface IBinder
    {
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;

        /// <summary>
        /// A thread with no looper falls back to the main looper here; Android's parameterless
        /// Handler constructor throws in that case.
        /// </summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            // A post after Quit is dropped silently and still returns true, where Android returns
            // false.
            _looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            _looper.Enqueue(action, delayMillis);
            return true;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutBoolean(string key, bool value) => _values[key] = value;
        public bool GetBoolean(string key) => _values.TryGetValue(key, out var v) && v is bool b && b;
        public void PutString(string key, string value) => _values[key] = value;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public void PutStringArrayList(string key, IList<string> value) => _values[key] = new List<string>(value);
        public IList<string> GetStringArrayList(string key) => _values.TryGetValue(key, out var v) ? v as IList<string> : null;
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        O = 26
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone runs Android 8.0.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
        }
    }
}

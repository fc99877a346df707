/*
 * Turns lifecycle messages from the MvvmCross messenger into overridable hooks on the application
 * object. Initialize resolves the messenger and subscribes to four message types, and each private
 * handler forwards to a protected virtual method. The will-finish-launching hook registers the app
 * start that a subclass builds in CreateAppStart. An IndexOf extension for any non-generic
 * IEnumerable sits alongside.
 */
using System;

using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;

namespace QuasaDex.MvvmCross.Core
{
    public abstract class NMApp
        : MvxApplication
    {
        IMvxMessenger _messenger;

        /// <summary>
        /// The MvvmCross messenger holds subscriptions weakly by default and drops them once their
        /// token is collected, so each token stays in a field.
        /// </summary>
        MvxSubscriptionToken _applicationWillFinishLaunchingToken;
        MvxSubscriptionToken _applicationFinishedLaunchingToken;

        MvxSubscriptionToken _applicationWillEnterForegroundToken;
        MvxSubscriptionToken _applicationDidEnterBackgroundToken;

        /// <summary>
        /// Called by OnAppWillFinishLaunching, which passes the result straight to
        /// RegisterAppStart.
        /// </summary>
        protected abstract IMvxAppStart CreateAppStart ();

        /// <summary>
        /// Hooks fire only for messages published after these subscriptions exist.
        /// </summary>
        public override void Initialize ()
        {
            _messenger = Mvx.Resolve<IMvxMessenger>();

            _applicationWillFinishLaunchingToken = _messenger.Subscribe<NMAppWillFinishLaunchingMessage>(this.OnAppWillFinishLaunchingMessage);
            _applicationFinishedLaunchingToken = _messenger.Subscribe<NMAppFinishedLaunchingMessage>(this.OnAppFinishedLaunchingMessage);

            _applicationWillEnterForegroundToken = _messenger.Subscribe<NMAppWillEnterForegroundMessage>(this.OnAppWillEnterForegroundMessage);
            _applicationDidEnterBackgroundToken = _messenger.Subscribe<NMAppDidEnterBackgroundMessage>(this.OnAppDidEnterBackgroundMessage);
        }

        void OnAppWillFinishLaunchingMessage (NMAppWillFinishLaunchingMessage message)
        {
            this.OnAppWillFinishLaunching ();
        }

        void OnAppFinishedLaunchingMessage(NMAppFinishedLaunchingMessage message)
        {
            this.OnAppFinishedLaunching ();
        }

        void OnAppWillEnterForegroundMessage (NMAppWillEnterForegroundMessage message)
        {
            this.OnAppWillEnterForeground ();
        }

        void OnAppDidEnterBackgroundMessage (NMAppDidEnterBackgroundMessage message)
        {
            this.OnAppDidEnterBackground ();
        }

        /// <summary>
        /// An override that skips the base call also skips RegisterAppStart, so it must register a
        /// start itself.
        /// </summary>
        protected virtual void OnAppWillFinishLaunching ()
        {
            RegisterAppStart (CreateAppStart ());
        }

        protected virtual void OnAppFinishedLaunching ()
        {
            
        }

        protected virtual void OnAppWillEnterForeground ()
        {
            
        }

        protected virtual void OnAppDidEnterBackground ()
        {
            
        }
    }

    public static class IEnumerableExtensionMethods {

        /// <summary>
        /// Returns the zero-based index of the first match, or -1. A non-generic IList is tried
        /// first, then IList&lt;T&gt;, then a linear scan.
        /// </summary>
        public static int IndexOf<T>(this System.Collections.IEnumerable enumerable, T element)
            where T : class
        {
            if (enumerable is System.Collections.IList) {
                var list = (System.Collections.IList)enumerable;

                return list.IndexOf (element);
            } else if (enumerable is System.Collections.Generic.IList<T>) {
                var list = (System.Collections.Generic.IList<T>)enumerable;

                return list.IndexOf (element);
            } else {
                int index = 0;
                var enumerator = enumerable.GetEnumerator ();
                while (enumerator.MoveNext ()) {
                    var current = enumerator.Current;
                    // Two nulls count as a match, and otherwise the current item's Equals decides.
                    // For "a", null, "b", searching null gives 1 and searching "c" gives -1.
                    if (current == null && element == null || (current != null && element != null && current.Equals (element))) {
                        return index;
                    }
                    index++;
                }

                return -1;
            }
        }
    }
}

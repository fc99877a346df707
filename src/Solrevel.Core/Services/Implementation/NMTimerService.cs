using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QuasaDex.Misc.Core.Timer;
using MvvmCross.Platform;

namespace Solrevel.Core
{
    public class NMTimerService : INMTimerService
    {
        private readonly IDictionary<Object, NMTimer> _scheduledTimers = new Dictionary<Object, NMTimer>();
		public NMTimerService()
		{
		}

        /// <summary>
        /// Returns a fresh object as the subscription token; the caller must keep it to stop the
        /// timer later.
        /// </summary>
        public Object StartRepeatingTimerForCallback(int intervalInMillis, Action callback)
        {
            // Plain objects compare by reference, so each token is a unique dictionary key.
            Object subscriptionToken = new Object();

            ReplaceAndStartTimerWithSubscriptionToken(subscriptionToken, intervalInMillis, callback);

            return subscriptionToken;
        }

        public void StopTimer(Object subscriptionToken)
        {
            NMTimer timer;

            // Unknown or already stopped tokens are ignored.
            if (_scheduledTimers.TryGetValue(subscriptionToken, out timer))
            {
                timer.Cancel();

                _scheduledTimers.Remove(subscriptionToken);    
            }
        }

        private void ReplaceAndStartTimerWithSubscriptionToken(Object subscriptionToken, int intervalInMillis, Action callback)
        {
            // Each tick builds a fresh NMTimer under the same token; repetition comes from the
            // callback re-enqueueing itself.
            NMTimer newTimer = new NMTimer(intervalInMillis, () => OnTimerCallback(subscriptionToken, intervalInMillis, callback));

            // The indexer replaces the previous entry, so StopTimer always cancels the most recent
            // timer for this token.
            _scheduledTimers[subscriptionToken] = newTimer;

            newTimer.Start();
        }

        private void OnTimerCallback(Object subscriptionToken, int intervalInMillis, Action originalCallback)
        {
            // The token's hash code is the only label available to tell subscriptions apart in the
            // trace.
            Mvx.Trace("OnTimerCallback({0})", subscriptionToken.GetHashCode());

            //  Only invoke the callback if we're still tracking the subscriptionToken.
            //  Otherwise, the timer was canceled in the meantime.
            if (_scheduledTimers.ContainsKey(subscriptionToken))
            {
                originalCallback();
            }

            //  When the original callback stops the timer, we don't want to re-enqueue the
            //  timer. Thus, we need to check again whether subscriptionToken is in
            //  _scheduledTimers before we re-enqueue the timer.
            if (_scheduledTimers.ContainsKey(subscriptionToken))
            {
                ReplaceAndStartTimerWithSubscriptionToken(subscriptionToken, intervalInMillis, originalCallback);    
            }
        }
    }
}

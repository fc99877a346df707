using System;

namespace Solrevel.Core
{
    public interface INMTimerService
    {
        /// <summary>
        /// Callback will run until StopTimer is called.
        /// Callbacks will not run simultaneously.
        /// The service gives a token which can be used to stop
        /// the callback run using <see cref="StopTimer"/>.
        /// </summary>
        object StartRepeatingTimerForCallback(int intervalInMillis, Action callback);
        /// <summary>
        /// Pass the exact token returned by StartRepeatingTimerForCallback; treat it as an opaque
        /// object.
        /// </summary>
        void StopTimer(object subscriptionToken);
    }
}

/*
 * Drives a data-transfer indicator from paired start and stop calls, counting active transfers on
 * the main thread. A start raises the count, cancels any pending hide and shows the indicator. A
 * stop lowers the count, and once it reaches zero a hide is scheduled after a short delay. A start
 * that arrives within that delay cancels the hide, so brief gaps between transfers do not make the
 * indicator flicker.
 */
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace QuasaDex.Network.Core.DataTransferMonitor
{
    public abstract class NMAbstractDataTransferMonitorService : INMDataTransferMonitorService
    {
        /// <summary>
        /// Grace period after the last transfer ends before the indicator is hidden.
        /// </summary>
        const int DelayBeforeActuallyHidingIndicatorInMs = 500;

        /// <summary>
        /// Changed only inside main-thread actions and never drops below zero.
        /// </summary>
        int _dataTransferCount;
        CancellationTokenSource _cancellationSource;

        protected abstract void UpdateDataTransferIndicatorVisibility(bool visible);

        public void StartDataTransfer()
        {
            SetDataTransferIndicatorVisible(true);
        }

        public void StopDataTransfer()
        {
            SetDataTransferIndicatorVisible(false);
        }

        void SetDataTransferIndicatorVisible(bool shouldBeVisible)
        {
            // If no dispatcher is registered, the call is dropped and the count stays as it was.
            Mvx.TryResolve(out IMvxMainThreadDispatcher dispatcher);
            if (dispatcher != null)
            {
                dispatcher.RequestMainThreadAction(() =>
                {
                    if (shouldBeVisible)
                    {
                        _dataTransferCount++;
                        // The pending hide is cancelled before showing, so an earlier stop cannot
                        // hide the indicator while this transfer runs.
                        ResetUpdateDataTransferIndicatorVisibilityTimer();
                        if (_dataTransferCount > 0) UpdateDataTransferIndicatorVisibility(true);
                    }
                    else
                    {
                        // Extra stops are absorbed: with a count of 0 the count stays at 0.
                        if (_dataTransferCount > 0) _dataTransferCount--;
                        // Example: start, start, stop leaves a count of 1 and schedules nothing; a
                        // further stop brings it to 0 and schedules the hide.
                        StartUpdateDataTransferIndicatorVisibilityTimer();
                    }
                });
            }
        }

        void StartUpdateDataTransferIndicatorVisibilityTimer()
        {
            // A hide is scheduled only when no transfer is active and none is already pending.
            if ((_dataTransferCount == 0) && (_cancellationSource == null))
            {
                _cancellationSource = new CancellationTokenSource();
                CancellationToken token = _cancellationSource.Token;

                Task.Run(async () =>
                {
                    await Task.Delay(DelayBeforeActuallyHidingIndicatorInMs, token);
                    token.ThrowIfCancellationRequested();

                    // Hide on the main thread, unless a new transfer has started there meanwhile
                    Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
                    {
                        if (!token.IsCancellationRequested) UpdateDataTransferIndicatorVisibility(false);
                    });
                });
            }
        }

        void ResetUpdateDataTransferIndicatorVisibilityTimer()
        {
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
                // Clearing the source lets the next stop that reaches zero schedule a new hide.
                _cancellationSource = null;
            }
        }
    }
}

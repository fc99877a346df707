using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QuasaDex.Misc.Core.Logging;

namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Class allowing tasks to be collapsed. This does NOT mean that tasks are cancelled when subsequently started, but that if you try to start a task w/ the same collapse key as an already running one,
    /// you are 'attached' to the already running one and thus only run one effective task.
    /// </summary>
    public class NMTaskCollapser
    {
        public NMTaskCollapser()
            : this("NMTaskCollapser")
        {
        }

        /// <summary>
        /// Holds one entry per key while its task is running. All access happens under
        /// lock(_tasks).
        /// </summary>
        readonly IDictionary<string, Task> _tasks = new Dictionary<string, Task>();
        readonly string _tag;

        public NMTaskCollapser(string tag)
        {
            // The tag is used as a format string with the instance's hash code as {0}. The default
            // tag has no placeholder, so it appears unchanged.
            _tag = string.Format(tag, GetHashCode()); ;
        }

        public Task RunCollapsed(string collapseKey, Func<Task> delayedTaskRunnerFunc)
        {
            // A default token is never cancelled.
            return RunCollapsed(collapseKey, delayedTaskRunnerFunc, new CancellationToken());
        }

        public Task RunCollapsed(string collapseKey, Func<Task> delayedTaskRunnerFunc, CancellationToken cancellationToken)
        {
            // Wraps the work as Task<bool> so every key shares one result type. The true result is
            // discarded by callers of this overload.
            return RunCollapsed<bool>(collapseKey, async () => { await delayedTaskRunnerFunc.Invoke(); return true; }, cancellationToken);
        }

        protected Task<TResult> RunCollapsed<TResult>(string collapseKey, Func<Task<TResult>> delayedTaskRunnerFunc, CancellationToken cancellationToken)
        {
            lock (_tasks)
            {
                Task baseTask;
                Task<TResult> runningTask;
                if (!_tasks.TryGetValue(collapseKey, out baseTask))
                {
                    // The delegate is started while the lock is held, so its synchronous part
                    // delays collapse calls for every key.
                    runningTask = delayedTaskRunnerFunc();

                    // The removal continuation gets its own uncancelled token, so the key is
                    // always removed when the task ends, even if the first caller cancels.
                    _tasks[collapseKey] = runningTask;

                    // Remove the Task from the TaskMap when finished. (It may
                    // even be done now, but that's okay.) Make sure this is done
                    // after the inserted into the TaskMap.
                    runningTask = CreateContinuationTask(runningTask, () => TaskHasFinished(collapseKey), new CancellationToken());

                    NMLog.Log(_tag, "running task for key: {0}", collapseKey);
                }
                else
                {
                    // All callers of one key must use the same TResult, otherwise this cast yields
                    // null.
                    runningTask = baseTask as Task<TResult>;

                    NMLog.Log(_tag, "did collapse for key: {0}", collapseKey);
                }

                // Each caller gets its own continuation. Cancelling the caller's token cancels
                // only that caller's wait, never the shared task.
                return CreateContinuationTask(runningTask, null, cancellationToken);
            }
        }

        void TaskHasFinished(string collapseKey)
        {
            lock (_tasks)
            {
                _tasks.Remove(collapseKey);
            }
        }

        /// <summary>
        /// Passes the base task's outcome on: its result, its first inner exception, or
        /// cancellation.
        /// </summary>
        private Task<TResult> CreateContinuationTask<TResult>(Task<TResult> baseTask, Action onContinue, CancellationToken cancellationToken = default(CancellationToken))
        {
            // This creates a cancellation token source specfic to the continuation.
            var continuationSpecificCancellationTokenSource = new CancellationTokenSource();

            // fires alongside the outer cancellation token.
            var registration = cancellationToken.Register(() => continuationSpecificCancellationTokenSource.Cancel());

            // Cancelling the token before the base task ends cancels this continuation without
            // running it, so onContinue is skipped in that case.
            return baseTask.ContinueWith(previousTask =>
            {
                registration.Dispose();

                if (onContinue != null)
                {
                    onContinue();
                }

                switch (previousTask.Status)
                {
                    case TaskStatus.RanToCompletion:
                        return previousTask.Result;
                    case TaskStatus.Faulted:
                        // Only the first inner exception reaches the caller.
                        throw previousTask.Exception.InnerException;
                    case TaskStatus.Canceled:
                        continuationSpecificCancellationTokenSource.Cancel();

                        // This will cause the the returned task to transition into the canceled state.
                        continuationSpecificCancellationTokenSource.Token.ThrowIfCancellationRequested();

                        // returns the default value of TResult but ultimately the task will transition into the Canceled state (because of ThrowIfCancellationRequested() above)
                        return default(TResult);
                    default:
                        // A continuation only runs after the base task has completed, so only the
                        // three statuses above can occur here.
                        throw new Exception("Illegal state");
                }
            }, continuationSpecificCancellationTokenSource.Token);
        }
    }
}

/*
 * Typed front end to NMTaskCollapser: calls with the same collapse key while a task is running
 * share that task's result instead of starting another. Both overloads forward to the base class's
 * protected generic RunCollapsed.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Generic <see cref="NMTaskCollapser" /> version.
    /// </summary>
    public class NMTaskCollapser<TResult> : NMTaskCollapser where TResult : class
    {
        public NMTaskCollapser()
            : base()
        {

        }

        public NMTaskCollapser(string tag)
            :base(tag)
        {

        }

        public Task<TResult> RunCollapsed(string collapseKey, Func<Task<TResult>> delayedTaskRunnerFunc)
        {
            // A new CancellationToken is never cancelled, so this overload cannot be cancelled by
            // the caller.
            return base.RunCollapsed<TResult>(collapseKey, delayedTaskRunnerFunc, new CancellationToken());
        }

        public Task<TResult> RunCollapsed(string collapseKey, Func<Task<TResult>> delayedTaskRunnerFunc, CancellationToken cancellationToken)
        {
            return base.RunCollapsed<TResult>(collapseKey, delayedTaskRunnerFunc, cancellationToken);
        }
    }
}

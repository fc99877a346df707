// Stands in for MvvmCross 5's MvvmCross.Platform.Core: the main-thread dispatcher contract and its
// base, which runs an action on the main thread with its exceptions masked and traced.
using System;

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    public abstract class MvxMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        public abstract bool RequestMainThreadAction(Action action, bool maskExceptions = true);

        protected static void ExceptionMaskedAction(Action action, bool maskExceptions)
        {
            if (!maskExceptions) { action(); return; }
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Mvx.Error("Exception masked during main thread action: " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
            }
        }
    }
}

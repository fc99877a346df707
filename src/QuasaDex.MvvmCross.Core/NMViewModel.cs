/*
 * Base view model adding appear and disappear hooks that do nothing unless overridden.
 */
using MvvmCross.Core.ViewModels;

namespace QuasaDex.MvvmCross.Core
{
    public abstract class NMViewModel
        : MvxViewModel
    {
        public virtual void OnViewModelWillAppear ()
        {
            
        }

        public virtual void OnViewModelWillDisappear ()
        {
            
        }
    }
}

/*
 * An empty MvxPresentationHint subclass; presenters act on its type alone, since it carries no
 * data.
 */
using MvvmCross.Core.ViewModels;

namespace Solrevel.Core
{
    public class NMPopViewModelToRootPresentationHint: MvxPresentationHint
    {
    }
}

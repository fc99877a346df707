/*
 * An empty MvxPresentationHint subclass; its type alone carries the request to presenters that
 * check for it.
 */
using MvvmCross.Core.ViewModels;

namespace Solrevel.Core
{
    public class NMCloseModalToRootPresentationHint : MvxPresentationHint
    {
    }
}

/*
 * Base view-state service: subclasses expose the top-most full-screen view model and its type, and
 * IsTopMostFullScreenViewModel checks a given type against that type.
 */
using System;
using MvvmCross.Core.ViewModels;

namespace Solrevel.Core
{
    public abstract class AbstractNMViewStateService : INMViewStateService
    {
        public bool IsTopMostFullScreenViewModel(Type type)
        {
            var topMostFullScreenViewModelType = TopMostFullScreenViewModelType;
            // Matches the exact type only, and returns false when the subclass reports no top-most
            // type (null).
            return topMostFullScreenViewModelType != null
                   && topMostFullScreenViewModelType.Equals(type);
        }

        public abstract Type TopMostFullScreenViewModelType { get; }
        public abstract IMvxViewModel TopMostFullScreenViewModel { get; }
    }
}

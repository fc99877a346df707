/*
 * Reports which full-screen view model is topmost, by type or instance, and tests a type against
 * it.
 */
using System;
using MvvmCross.Core.ViewModels;

namespace Solrevel.Core
{
    public interface INMViewStateService
    {
        Type TopMostFullScreenViewModelType {
            get;
        }

        IMvxViewModel TopMostFullScreenViewModel {
            get;
        }

        bool IsTopMostFullScreenViewModel(Type type);
    }
}

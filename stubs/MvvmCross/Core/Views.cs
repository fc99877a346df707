// Stands in for MvvmCross 5's MvvmCross.Core.Views: views that own a view model, the views container
// (view model type -> view type), the presenter contract and the view dispatcher that hands requests to it.
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.Views
{
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxViewsContainer
    {
        void Add(Type viewModelType, Type viewType);
        Type GetViewType(Type viewModelType);
    }

    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void ChangePresentation(MvxPresentationHint hint);
    }

    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }

    public static class MvxViewExtensions
    {
        public static Type FindAssociatedViewModelTypeOrNull(this IMvxView view)
        {
            if (view == null) return null;
            return Mvx.TryResolve(out IMvxViewModelTypeFinder finder) ? finder.FindTypeOrNull(view.GetType()) : null;
        }
    }
}

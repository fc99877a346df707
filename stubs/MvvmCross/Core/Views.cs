// Stands in for MvvmCross 5's MvvmCross.Core.Views: views that own a view model, the views container
// (view model type -> view type), the presenter contract and the view dispatcher that hands requests to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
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

    /// <summary>Maps each view model type to its view: the type of the view's typed ViewModel property, else "FooViewModel" -> "FooView".</summary>
    public class MvxViewsContainer : IMvxViewsContainer
    {
        readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        public void Add(Type viewModelType, Type viewType) => _views[viewModelType] = viewType;

        /// <summary>
        /// An unmapped view model type gives null here. The library's container throws
        /// KeyNotFoundException instead.
        /// </summary>
        public Type GetViewType(Type viewModelType)
            => viewModelType != null && _views.TryGetValue(viewModelType, out var viewType) ? viewType : null;

        public void Fill(Assembly viewAssembly, IEnumerable<Type> viewModelTypes)
        {
            var finder = new MvxViewModelViewTypeFinder(viewModelTypes);
            foreach (var viewType in viewAssembly.CreatableTypes().Inherits<IMvxView>())
            {
                var viewModelType = finder.FindTypeOrNull(viewType);
                if (viewModelType != null && !_views.ContainsKey(viewModelType)) Add(viewModelType, viewType);
            }
        }
    }

    public class MvxViewModelViewTypeFinder : IMvxViewModelTypeFinder
    {
        readonly Dictionary<string, Type> _viewModelsByName;

        public MvxViewModelViewTypeFinder(IEnumerable<Type> viewModelTypes)
        {
            _viewModelsByName = viewModelTypes.GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
        }

        public Type FindTypeOrNull(Type candidateType)
        {
            // Unlike the library's finder, this one does not reject abstract view types. It also
            // does not consult an MvxViewFor attribute before trying the ViewModel property and
            // the name rule.
            if (candidateType == null || !typeof(IMvxView).IsAssignableFrom(candidateType)) return null;
            var typed = candidateType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name == "ViewModel" && typeof(IMvxViewModel).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsInterface)
                .Select(p => p.PropertyType).OrderByDescending(t => Depth(t)).FirstOrDefault();
            if (typed != null && !typed.IsAbstract) return typed;
            string name = candidateType.Name.EndsWith("View") ? candidateType.Name + "Model" : candidateType.Name + "ViewModel";
            return _viewModelsByName.TryGetValue(name, out var byName) ? byName : null;
        }

        static int Depth(Type type)
        {
            int depth = 0;
            for (var t = type; t != null; t = t.BaseType) depth++;
            return depth;
        }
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

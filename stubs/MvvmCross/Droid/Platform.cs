// Stands in for MvvmCross 5 on Android (MvvmCross.Platform.Droid, MvvmCross.Droid.*): the setup and its order,
// the lifetime monitor (top activity), the main-thread and view dispatchers, the views container and the
// presenter that starts a view model's activity by intent and closes it, activities that own their view model
// (loaded from the request: Init, then Start) and bind their layouts, and the splash screen that runs the setup
// and then the app start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Platform.Droid
{
    public interface IMvxAndroidGlobals
    {
        Context ApplicationContext { get; }
    }
}

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public interface IMvxAndroidActivityLifetimeListener
    {
        void OnCreate(Activity activity);
        void OnStart(Activity activity);
        void OnRestart(Activity activity);
        void OnResume(Activity activity);
        void OnPause(Activity activity);
        void OnStop(Activity activity);
        void OnDestroy(Activity activity);
    }

    /// <summary>Runs actions on the main looper's thread: inline when already there, else posted.</summary>
    public class MvxAndroidMainThreadDispatcher : MvxMainThreadDispatcher
    {
        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            if (Looper.MainLooper.IsCurrentThread) ExceptionMaskedAction(action, maskExceptions);
            else new Handler(Looper.MainLooper).Post(() => ExceptionMaskedAction(action, maskExceptions));
            return true;
        }
    }
}

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidSplashScreenActivity
    {
    }

    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public interface IMvxAndroidViewsContainer : IMvxViewsContainer
    {
        Intent GetIntentFor(MvxViewModelRequest request);
        MvxViewModelRequest GetRequestFromIntent(Intent intent);
    }

    public interface IMvxMultipleViewModelCache
    {
        void Cache(IMvxViewModel toCache, string viewModelTag);
        IMvxViewModel GetAndClear(Type viewModelType, string viewModelTag);
    }

    public class MvxMultipleViewModelCache : IMvxMultipleViewModelCache
    {
        readonly Dictionary<(Type, string), IMvxViewModel> _cache = new Dictionary<(Type, string), IMvxViewModel>();

        public void Cache(IMvxViewModel toCache, string viewModelTag) => _cache[(toCache.GetType(), viewModelTag)] = toCache;

        public IMvxViewModel GetAndClear(Type viewModelType, string viewModelTag)
        {
            if (viewModelType == null || !_cache.TryGetValue((viewModelType, viewModelTag), out var viewModel)) return null;
            _cache.Remove((viewModelType, viewModelTag));
            return viewModel;
        }
    }

    /// <summary>Knows the activity on top: the one most recently created, started or resumed.</summary>
    public class MvxAndroidLifetimeMonitor : IMvxAndroidActivityLifetimeListener, IMvxAndroidCurrentTopActivity
    {
        Activity _activity;

        public Activity Activity => _activity;

        public virtual void OnCreate(Activity activity) => _activity = activity;
        public virtual void OnStart(Activity activity) => _activity = activity;
        public virtual void OnRestart(Activity activity) => _activity = activity;
        public virtual void OnResume(Activity activity) => _activity = activity;
        public virtual void OnPause(Activity activity) { }
        public virtual void OnStop(Activity activity) { }

        public virtual void OnDestroy(Activity activity)
        {
            if (_activity == activity) _activity = null;
        }
    }

    public class MvxAndroidViewsContainer : MvxViewsContainer, IMvxAndroidViewsContainer
    {
        const string ExtrasKey = "MvxLaunchData";
        readonly Context _applicationContext;

        public MvxAndroidViewsContainer(Context applicationContext)
        {
            _applicationContext = applicationContext;
        }

        public virtual Intent GetIntentFor(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType)
                           ?? throw new MvvmCross.Platform.Exceptions.MvxException("View type not found for " + request.ViewModelType.Name);
            var intent = new Intent(_applicationContext, viewType);
            intent.PutExtra(ExtrasKey, Mvx.Resolve<IMvxNavigationSerializer>().Serializer.SerializeObject(request));
            AdjustIntentForPresentation(intent, request);
            return intent;
        }

        protected virtual void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
        {
        }

        public MvxViewModelRequest GetRequestFromIntent(Intent intent)
        {
            string data = intent?.GetStringExtra(ExtrasKey);
            return data == null ? null : Mvx.Resolve<IMvxNavigationSerializer>().Serializer.DeserializeObject<MvxViewModelRequest>(data);
        }
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        protected Activity Activity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public virtual void Show(MvxViewModelRequest request)
        {
            var intent = Mvx.Resolve<IMvxAndroidViewsContainer>().GetIntentFor(request);
            // With no top activity this stub starts the view from the application context as a new
            // task, whereas MvvmCross's presenter traces that it cannot resolve the top activity
            // and starts nothing.
            if (Activity == null) intent.AddFlags(ActivityFlags.NewTask);
            ((Context)Activity ?? Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext).StartActivity(intent);
        }

        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint closeHint) Close(closeHint.ViewModelToClose);
            else Mvx.Warning("Presentation hint {0} not handled", hint.GetType().Name);
        }

        /// <summary>Finishes the top activity if it shows that view model.</summary>
        public virtual void Close(IMvxViewModel viewModel)
        {
            var activity = Activity;
            if (activity is IMvxView view && view.ViewModel == viewModel) activity.Finish();
            else Mvx.Warning("Close of {0} ignored: it is not the top view model", viewModel?.GetType().Name);
        }
    }

    public class MvxAndroidViewDispatcher : MvxAndroidMainThreadDispatcher, IMvxViewDispatcher
    {
        readonly IMvxAndroidViewPresenter _presenter;

        public MvxAndroidViewDispatcher(IMvxAndroidViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public bool ShowViewModel(MvxViewModelRequest request) => RequestMainThreadAction(() => _presenter.Show(request));

        public bool ChangePresentation(MvxPresentationHint hint) => RequestMainThreadAction(() => _presenter.ChangePresentation(hint));
    }

    /// <summary>
    /// Empty in this stub, unlike MvvmCross, whose MvxActivity owns a view model and a binding
    /// context much as MvxAppCompatActivity below does.
    /// </summary>
    public class MvxActivity : Activity
    {
    }

    /// <summary>Runs the setup, shows its layout, and once resumed starts the app (IMvxAppStart).</summary>
    public abstract class MvxSplashScreenActivity : Support.V7.AppCompat.MvxAppCompatActivity, IMvxAndroidSplashScreenActivity
    {
        readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // The whole setup runs here, synchronously on the main thread and before the layout is
            // inflated. MvvmCross's splash screen instead shows its layout first and finishes the
            // setup off the main thread, starting the app once that completes.
            MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.EnsureInitialized(ApplicationContext);
            base.OnCreate(bundle);
            SetContentView(LayoutInflater.Inflate(_resourceId, null));
        }

        protected override void OnResume()
        {
            base.OnResume();
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    public class MvxNavigationSerializer : IMvxNavigationSerializer
    {
        public IMvxTextSerializer Serializer { get; } = new MvxRequestTextSerializer();

        /// <summary>JSON; a view model request travels as its type name, parameters and requester.</summary>
        sealed class MvxRequestTextSerializer : IMvxTextSerializer
        {
            sealed class RequestData
            {
                public string ViewModelType { get; set; }
                public Dictionary<string, string> ParameterValues { get; set; }
                public Dictionary<string, string> PresentationValues { get; set; }
                public string RequestedBy { get; set; }
            }

            public string SerializeObject(object toSerialise)
            {
                if (toSerialise is MvxViewModelRequest request)
                {
                    toSerialise = new RequestData
                    {
                        ViewModelType = request.ViewModelType.AssemblyQualifiedName,
                        ParameterValues = request.ParameterValues?.ToDictionary(p => p.Key, p => p.Value),
                        PresentationValues = request.PresentationValues?.ToDictionary(p => p.Key, p => p.Value),
                        RequestedBy = request.RequestedBy?.Name
                    };
                }
                return JsonSerializer.Serialize(toSerialise);
            }

            public T DeserializeObject<T>(string inputText)
            {
                if (typeof(T) != typeof(MvxViewModelRequest)) return JsonSerializer.Deserialize<T>(inputText);
                var data = JsonSerializer.Deserialize<RequestData>(inputText);
                object request = new MvxViewModelRequest(Type.GetType(data.ViewModelType), data.ParameterValues, data.PresentationValues,
                                                         data.RequestedBy == MvxRequestedBy.UserAction.Name ? MvxRequestedBy.UserAction : MvxRequestedBy.Unknown);
                return (T)request;
            }
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    /// <summary>An activity that owns its view model (built from the intent's request) and binds its layouts to it.</summary>
    public class MvxAppCompatActivity : Android.Support.V7.App.AppCompatActivity, IMvxView, IMvxBindingContextOwner
    {
        public MvxAppCompatActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => BindingContext.DataContext as IMvxViewModel;
            set => BindingContext.DataContext = value;
        }

        static IMvxAndroidActivityLifetimeListener Listener => Mvx.TryResolve(out IMvxAndroidActivityLifetimeListener listener) ? listener : null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Listener?.OnCreate(this);
            // The view model is rebuilt only from the intent. savedInstanceState goes to Android
            // alone, and no state is ever saved. MvvmCross, by contrast, saves a view model's
            // state into the bundle and reloads it on creation.
            if (ViewModel == null)
            {
                var request = Mvx.Resolve<IMvxAndroidViewsContainer>().GetRequestFromIntent(Intent);
                var viewModelType = request?.ViewModelType ?? this.FindAssociatedViewModelTypeOrNull();
                if (viewModelType != null)
                    ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request ?? new MvxViewModelRequest(viewModelType));
            }
        }

        protected override void OnStart() { base.OnStart(); Listener?.OnStart(this); }
        protected override void OnRestart() { base.OnRestart(); Listener?.OnRestart(this); }
        protected override void OnResume() { base.OnResume(); Listener?.OnResume(this); }
        protected override void OnPause() { base.OnPause(); Listener?.OnPause(this); }
        protected override void OnStop() { base.OnStop(); Listener?.OnStop(this); }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Listener?.OnDestroy(this);
            BindingContext.ClearAllBindings();
        }

        public override void SetContentView(int layoutResID)
            => SetContentView(((MvxAndroidBindingContext)BindingContext).BindingInflate(layoutResID, null));
    }
}

namespace MvvmCross.Droid.Platform
{
    /// <summary>The setup runs once per process, from the first screen (the splash screen).</summary>
    public static class MvxAndroidSetupSingleton
    {
        public static void EnsureInitialized(Context applicationContext)
        {
            if (Mvx.CanResolve<IMvxAndroidGlobals>()) return;
            var setupType = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.CreatableTypes().Inherits<MvxAndroidSetup>())
                .First(t => t.Name == "Setup");
            ((MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext)).Initialize();
        }
    }

    public abstract class MvxAndroidSetup : IMvxAndroidGlobals
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        protected virtual Assembly ExecutableAssembly => GetType().Assembly;

        /// <summary>The order the app relies on: trace, platform services, plugins, app, views, presenter, bindings.</summary>
        public virtual void Initialize()
        {
            // Every registration happens in this one call, whereas MvvmCross's setup splits them
            // into a primary and a secondary phase.
            Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
            InitializePlatformServices();
            InitializePlugins();

            var app = CreateApp();
            Mvx.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();

            var viewModelTypes = app.GetType().Assembly.CreatableTypes().Inherits<IMvxViewModel>().ToList();
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxViewModelTypeFinder>(new MvxViewModelViewTypeFinder(viewModelTypes));
            Mvx.RegisterSingleton<IMvxNavigationSerializer>(new MvxNavigationSerializer());
            var container = CreateViewsContainer(ApplicationContext);
            ((MvxViewsContainer)container).Fill(ExecutableAssembly, viewModelTypes);
            Mvx.RegisterSingleton<IMvxAndroidViewsContainer>(container);
            Mvx.RegisterSingleton<IMvxViewsContainer>(container);

            var presenter = CreateViewPresenter();
            Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            var dispatcher = new MvxAndroidViewDispatcher(presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);

            InitializeLastChance();
        }

        protected abstract IMvxApplication CreateApp();

        /// <summary>
        /// This returns null, so Mvx writes traces only to standard error, and only when MVX_LOG is
        /// set. MvvmCross's Android setup returns a trace that writes to the Android log.
        /// </summary>
        protected virtual IMvxTrace CreateDebugTrace() => null;

        protected virtual void InitializePlatformServices()
        {
            Mvx.RegisterSingleton<IMvxAndroidGlobals>(this);
            var monitor = CreateLifetimeMonitor();
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(monitor);
            Mvx.RegisterSingleton<IMvxAndroidActivityLifetimeListener>(monitor);
            Mvx.RegisterSingleton<IMvxMultipleViewModelCache>(new MvxMultipleViewModelCache());
        }

        protected virtual MvxAndroidLifetimeMonitor CreateLifetimeMonitor() => new MvxAndroidLifetimeMonitor();

        protected virtual IMvxAndroidViewsContainer CreateViewsContainer(Context applicationContext) => new MvxAndroidViewsContainer(applicationContext);

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter();

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies
            => new[] { typeof(View).Assembly, typeof(Binding.Droid.Views.MvxListView).Assembly, ExecutableAssembly };

        /// <summary>Each bootstrap action of the app registers its plugin loader; registering the plugin manager loads them.</summary>
        void InitializePlugins()
        {
            foreach (var bootstrap in ExecutableAssembly.CreatableTypes().Inherits<IMvxBootstrapAction>())
                ((IMvxBootstrapAction)Activator.CreateInstance(bootstrap)).Run();
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager());
        }

        protected virtual void InitializeLastChance()
        {
            Mvx.RegisterSingleton(new MvxViewTypeResolver(AndroidViewAssemblies));
            var converters = new MvxValueConverterRegistry();
            converters.Fill(ExecutableAssembly);
            converters.Fill(Mvx.Resolve<IMvxApplication>().GetType().Assembly);
            Mvx.RegisterSingleton<IMvxValueConverterLookup>(converters);
            Mvx.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            var registry = new MvxTargetBindingFactoryRegistry();
            MvxAndroidBindingBuilder.RegisterDefaults(registry);
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
        }
    }
}

/*
 * Configures MvvmCross for the Android app. It creates the core app, registers platform services
 * in the IoC container and supplies the debug trace and views container. It also adds
 * support-library assemblies so layouts can name their view types. The job scheduler is registered
 * lazily while services are set up and initialized only in the last setup stage, after every
 * registration is in place.
 */
using System.Collections.Generic;

using Android.Content;

using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;

using QuasaDex.MvvmCross.Droid;

using System.Linq;
using System.Reflection;

namespace Solrevel.Droid
{
	public class Setup : NMAndroidSetup
	{
		public Setup(Context applicationContext) : base(applicationContext)
		{
		}

		protected override IMvxApplication CreateApp()
		{
			return new Core.App();
		}

		protected override void InitializePlatformServices()
		{
			base.InitializePlatformServices();

			// RegisterType builds a new instance on each Resolve, so these services hold no state
			// shared between callers.
			Mvx.RegisterType<Core.IConfigurationService, ConfigurationService>();
			Mvx.RegisterType<Core.IAppVersionService, AppVersionService>();
			Mvx.RegisterType<Core.INMViewStateService, NMViewStateService>();
			Mvx.RegisterType<Core.ITextInputAlertService, TextInputAlertService>();

			// One lazy creator backs both registrations below, so IJobScheduler and
			// IBackgroundDataRefreshService resolve to the same JobScheduler object, built on
			// first request.
			var jobSchedulerCreator = new MvxLazySingletonCreator(typeof(JobScheduler));
			Mvx.RegisterSingleton<IJobScheduler>(() => (jobSchedulerCreator.Instance as IJobScheduler));
			Mvx.RegisterSingleton<Core.IBackgroundDataRefreshService>(() => (jobSchedulerCreator.Instance as Core.IBackgroundDataRefreshService));
			// The app lock service is built once, on first resolve, and shared by the views that
			// check ShouldShowLock.
			Mvx.LazyConstructAndRegisterSingleton<Core.IAppLockService, AppLockService>();
		}

		protected override MvvmCross.Platform.Platform.IMvxTrace CreateDebugTrace()
		{
			return new DebugTrace();
		}

		protected override void InitializeLastChance()
		{
			base.InitializeLastChance();
			// Runs after base setup so every registration above, including the app lock service,
			// can be resolved while the scheduler initializes.
			InitializeJobScheduler();
		}

		protected override IMvxAndroidViewsContainer CreateViewsContainer(Context applicationContext)
		{
			return new SolrevelAndroidViewsContainer(applicationContext);
		}

		protected override IEnumerable<Assembly> AndroidViewAssemblies
		{
			get
			{
				// Copies the base list so the extra assemblies are added without changing the base
				// property's result.
				var ret = base.AndroidViewAssemblies.ToList();

				// These assemblies let layout inflation resolve the Toolbar, ViewPager and
				// MvxRecyclerView element names used in layouts.
				ret.Add(typeof(Android.Support.V7.Widget.Toolbar).Assembly);
				ret.Add(typeof(Android.Support.V4.View.ViewPager).Assembly);
				ret.Add(typeof(MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerView).Assembly);

				return ret;
			}
		}

		private void InitializeJobScheduler()
		{
			Mvx.Resolve<IJobScheduler>().Initialize();
		}
	}
}

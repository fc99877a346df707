/*
 * Registers the core services with the MvvmCross IoC container and decides which view model the
 * app opens with. The constructor makes three kinds of registration: types built fresh on each
 * resolve, lazily built singletons, and singletons built immediately. CreateAppStart then resolves
 * the version-compatibility and login services and picks the incompatible-version, unlock or login
 * screen. Initialize sets up the app lock service after the base initialization.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using QuasaDex.MvvmCross.Core;

namespace Solrevel.Core
{
	public class App : NMApp
	{
		public App()
		{
            // With RegisterType, each resolve returns a new instance, unlike the singleton
            // registrations below.
            Mvx.RegisterType<IExceptionReportingService, ExceptionReportingService>();
            Mvx.RegisterType<IApplicationLifecycleMessageHandler, ApplicationLifecycleMessageHandler>();
            Mvx.RegisterType<ICleanupService, CleanupService>();
            Mvx.RegisterType<IColorAppearanceService, ColorAppearanceService>();
            Mvx.RegisterType<IAppVersionCompatibilityService, AppVersionCompatibilityService>();
            Mvx.RegisterType<IAppDownloadService, AppDownloadService>();
            Mvx.RegisterType<IOptionalUpdateVersionCheckService, OptionalUpdateVersionCheckService>();
            Mvx.RegisterType<ICurrentTimeService, CurrentTimeService>();

            #region Singletons

            // Delay the instantation of services that use other services in their constructors.
            Mvx.LazyConstructAndRegisterSingleton<ICompanyColorService, CompanyColorService>();
            Mvx.LazyConstructAndRegisterSingleton<IFileService, FileService>();
            Mvx.LazyConstructAndRegisterSingleton<IBackendService, BackendService>();
            Mvx.LazyConstructAndRegisterSingleton<ILoginDataService, LoginDataService>();
            Mvx.LazyConstructAndRegisterSingleton<ITimeTrackingService, TimeTrackingService>();

			Mvx.LazyConstructAndRegisterSingleton<INMTimerService, NMTimerService>();
			Mvx.LazyConstructAndRegisterSingleton<MvvmCross.Plugins.Messenger.IMvxMessenger, MvvmCross.Plugins.Messenger.MvxMessengerHub>();

			// You can also divide the singletons using interfaces, so that they can first be defined here ...
			Mvx.RegisterSingleton<ICompanyDataService>(Mvx.IocConstruct<CompanyDataService>());
            Mvx.RegisterSingleton<IOutboxService>(Mvx.IocConstruct<OutboxService>());
            Mvx.RegisterSingleton<ITimeTrackingService>(Mvx.IocConstruct<TimeTrackingService>());

            #endregion

        }

        protected override MvvmCross.Core.ViewModels.IMvxAppStart CreateAppStart()
        {
            var appVersionCompatibilityService = Mvx.Resolve<IAppVersionCompatibilityService>();
            var loginDataService = Mvx.Resolve<ILoginDataService>();

            // The reset runs before IsAppVersionCompatibleWithBackend is read, so the check sees
            // the state left by the reset.
            appVersionCompatibilityService.ResetAppVersionCompatibilityLockIfPossible();

            // An incompatible version wins over everything else: the login state is not looked at
            // in that case.
            if (appVersionCompatibilityService.IsAppVersionCompatibleWithBackend == true)
            {
                // The unlock screen appears only when both conditions are true; for example, a
                // logged-in user with no unlock code goes to the login screen.
                if (loginDataService.IsUserLoggedIn == true && loginDataService.HasLoggedInUserSetAnUnlockCode == true)
                {
                    return new MvxAppStart<AppUnlockViewModel>();
                }
                else
                {
                    return new MvxAppStart<LoginViewModel>();
                }
            }
            else
            {
                return new MvxAppStart<IncompatibleAppVersionViewModel>();
            }

        }

        public override void Initialize()
        {
			// The base initialization runs first, and only then is the app lock service resolved
			// and initialized.
			base.Initialize();

            var appLockService = Mvx.Resolve<IAppLockService>();
            appLockService.Initialize();
		}
		
    } // EndOf class

} // EndOf namespace

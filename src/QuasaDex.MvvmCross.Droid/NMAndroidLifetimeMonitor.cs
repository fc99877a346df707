/*
 * Tells foreground from background by counting how many activities are started, and publishes
 * launch, foreground and background messages through the resolved IMvxMessenger. OnStart and
 * OnStop run as each activity starts and stops, and they adjust the shared counter.
 * _isLaunchingViaSplashScreen carries state from the splash activity's start to the next
 * activity's start. When the first activity to start is marked as preventing resume and a splash
 * type exists, the splash activity is started and the current activity is finished. Activities
 * with sensitive content also get a secure window flag when they are created.
 */
using MvvmCross.Core.ViewModels;
using Android.App;
using Android.Content;
using Android.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using QuasaDex.MvvmCross.Core;
using MvvmCross.Plugins.Messenger;
using System;
using System.Linq;

namespace QuasaDex.MvvmCross.Droid
{
	public enum NMAndroidApplicationState
	{
		Background,
		Foreground
	}

	public interface INMAndroidApplicationStateMonitor
	{
		NMAndroidApplicationState ApplicationState { get; }
	}

	/// <summary>
	/// Implementing this makes an activity a candidate for resume prevention, and
	/// ContainsSensitiveContent decides whether its window is made secure.
	/// </summary>
	public interface INMPreventResumeView
	{
        bool ContainsSensitiveContent { get; }
	}

	/// <summary>
	/// Lets an activity opt out of resume prevention at run time by returning false from
	/// ShouldPreventResume.
	/// </summary>
	public interface INMConditionalPreventResumeView : INMPreventResumeView
	{
        bool ShouldPreventResume { get; }
	}

	public class NMAndroidLifetimeMonitor : MvxAndroidLifetimeMonitor, INMAndroidApplicationStateMonitor
	{
		/// <summary>
		/// Set from the splash activity's first start until a non-splash activity starts. While it
		/// is set, the next non-splash start is reported as finished launching instead of entering
		/// the foreground.
		/// </summary>
		bool _isLaunchingViaSplashScreen;
		int _numberOfStartedActivities;


		/// <summary>
		/// Foreground while at least one activity is between OnStart and OnStop.
		/// </summary>
		public NMAndroidApplicationState ApplicationState => (_numberOfStartedActivities > 0) ? NMAndroidApplicationState.Foreground : NMAndroidApplicationState.Background;

		public override void OnCreate(Activity activity)
		{
			base.OnCreate(activity);

			if (ContainsSensitiveContent(activity))
			{
				// Android's Secure flag keeps the window's content out of screenshots and off
				// non-secure displays.
				activity.Window.AddFlags(WindowManagerFlags.Secure);
			}
		}

		public override void OnStart(Activity activity)
		{
			base.OnStart(activity);

			// Prevention is only considered when no activity is started, that is on app start or
			// on return from the background. The counter below is still incremented on this path,
			// so the finished activity's OnStop balances it.
			if (_numberOfStartedActivities == 0 && ShouldPreventActivityResume(activity))
			{
				PreventActivityResume(activity);
			}
			else
			{
				// Raising App Will Finish Launching Message
				if (activity is IMvxAndroidSplashScreenActivity && !_isLaunchingViaSplashScreen)
				{
					// The guard means a second splash start publishes nothing until the flag is
					// reset.
					_isLaunchingViaSplashScreen = true;
					NotifyAppWillFinishLaunching();
				}

				// Detect whether we are launching the app, i.e. startup/digging out of suspended state
				if (_isLaunchingViaSplashScreen)
				{
					// Example: the splash starts at count 0, sets the flag and publishes
					// will-finish-launching. The main activity then starts at count 1, clears the
					// flag and publishes finished-launching rather than will-enter-foreground.
					if (!(activity is IMvxAndroidSplashScreenActivity))
					{
						_isLaunchingViaSplashScreen = false;
						NotifyDidFinishLaunching();
					}
				}
				else if (_numberOfStartedActivities == 0)
				{
					NotifyWillEnterForeground();
				}
			}

			_numberOfStartedActivities++;
		}

        protected virtual bool ContainsSensitiveContent(Activity activity)
        {
            var preventResumeActivity = activity as INMPreventResumeView;
            return preventResumeActivity != null && preventResumeActivity.ContainsSensitiveContent;
        }

        protected virtual bool ShouldPreventActivityResume(Activity activity)
        {
            var resumable = activity as INMConditionalPreventResumeView;

            // All three must hold: a splash type was found, the activity implements
            // INMPreventResumeView, and it is either not conditional or currently asks for
            // prevention.
            return GetSplashScreenType() != null && activity is INMPreventResumeView && (resumable == null || resumable.ShouldPreventResume);
        }

		private void PreventActivityResume(Activity activity)
		{
			Type splashScreenActivityType = GetSplashScreenType();

			var splashScreenIntent = new Intent(activity, splashScreenActivityType);
			// The intent carries ClearTask, and the sensitive activity is finished right after the
			// splash is started, so it is not left showing.
			splashScreenIntent.AddFlags(ActivityFlags.ClearTask);

			activity.StartActivity(splashScreenIntent);
			activity.Finish();
		}

		protected virtual Type GetSplashScreenType()
		{
			// Scans each loaded assembly in order and returns the first creatable
			// IMvxAndroidSplashScreenActivity type from the first assembly that has one. It
			// returns null when there is none, which turns resume prevention off. The scan repeats
			// on every call.
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var splashScreenActivityTypes = assembly.CreatableTypes().Inherits<IMvxAndroidSplashScreenActivity>().ToList();
				if (splashScreenActivityTypes.Any())
				{
					return splashScreenActivityTypes.FirstOrDefault();
				}
			}

			return null;
		}

		public override void OnStop(Activity activity)
		{
			base.OnStop(activity);

			_numberOfStartedActivities--;

			// Reaching zero means the last started activity has stopped, so the app is reported as
			// backgrounded.
			if (_numberOfStartedActivities == 0)
			{
				NotifyDidEnterBackground();
			}
		}

		/// <summary>
		/// Each notifier resolves the messenger on every call and publishes with this monitor as
		/// the sender.
		/// </summary>
		private void NotifyAppWillFinishLaunching()
		{
			IMvxMessenger messenger = Mvx.Resolve<IMvxMessenger>();
			messenger.Publish(new NMAppWillFinishLaunchingMessage(this));
		}

		private void NotifyDidFinishLaunching()
		{
			IMvxMessenger messenger = Mvx.Resolve<IMvxMessenger>();
			messenger.Publish(new NMAppFinishedLaunchingMessage(this));
		}

		private void NotifyWillEnterForeground()
		{
			IMvxMessenger messenger = Mvx.Resolve<IMvxMessenger>();
			messenger.Publish(new NMAppWillEnterForegroundMessage(this));
		}

		private void NotifyDidEnterBackground()
		{
			IMvxMessenger messenger = Mvx.Resolve<IMvxMessenger>();
			messenger.Publish(new NMAppDidEnterBackgroundMessage(this));
		}
	}
}

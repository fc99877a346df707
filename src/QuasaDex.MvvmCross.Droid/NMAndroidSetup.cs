/*
 * Extends MvvmCross's Android setup: it supplies its own lifetime monitor and view presenter, and
 * adds a custom target binding after the base initialization finishes.
 */
using System;
using Android.Content;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;

namespace QuasaDex.MvvmCross.Droid
{
	/// <summary>
	/// Setup with the QuasaDex lifetime monitor and fragment-hosts presenter, each also registered under its own
	/// interface, and the "Object" target binding that hands the bound value to an Action&lt;object&gt;.
	/// </summary>
	public abstract class NMAndroidSetup : MvxAndroidSetup
	{
		protected NMAndroidSetup(Context applicationContext) : base(applicationContext)
		{
		}

		protected override MvxAndroidLifetimeMonitor CreateLifetimeMonitor()
		{
			// The same instance is both returned to MvvmCross and registered, so anyone resolving
			// the interface gets the monitor the framework drives.
			var lifetimeMonitor = new NMAndroidLifetimeMonitor();
			Mvx.RegisterSingleton<INMAndroidApplicationStateMonitor>(lifetimeMonitor);
			return lifetimeMonitor;
		}

		protected override IMvxAndroidViewPresenter CreateViewPresenter()
		{
			// As with the monitor, one presenter instance serves both the framework and everything
			// that resolves its interface.
			var presenter = new NMSupportFragmentHostsSupportingPresenter();
			Mvx.RegisterSingleton<INMSupportFragmentHostsSupportingPresenter>(presenter);
			return presenter;
		}

		protected override void InitializeLastChance()
		{
			// The base last-chance steps run before the extra binding factory is added.
			base.InitializeLastChance();

			var registry = Mvx.Resolve<IMvxTargetBindingFactoryRegistry>();
			// Binding "Object" on a target of type Action<object> calls that action with each
			// value the source pushes.
			registry.RegisterFactory(new MvxCustomBindingFactory<Action<object>>("Object", action => new NMActionTargetBinding(action)));
		}
	}

	public class NMActionTargetBinding : MvxTargetBinding
	{
		public NMActionTargetBinding(Action<object> action) : base(action)
		{
		}

		public override Type TargetType => typeof(object);

		/// <summary>
		/// Target is the action handed to the constructor, so each set value goes straight to it.
		/// </summary>
		public override void SetValue(object value)
		{
			((Action<object>)Target).Invoke(value);
		}
	}
}

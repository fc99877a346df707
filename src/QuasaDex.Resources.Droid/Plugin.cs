/*
 * MvvmCross plugin entry point: Load registers the resource services as lazily built singletons
 * and, once the binding factory registry exists, adds a SpannableText binding for TextView.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target.Construction;
using QuasaDex.Resources.Droid.I18n;
using QuasaDex.Resources.Core.I18n;
using QuasaDex.Resources.Droid.Color;
using QuasaDex.Resources.Core.Color;
using QuasaDex.Resources.Core;

namespace QuasaDex.Resources.Droid
{
	public class Plugin : IMvxPlugin
	{
		public void Load()
		{
			// Lazy registration defers construction to first resolve, so NMAttributedStringService
			// can get its two dependencies injected even though they are registered after it.
			Mvx.LazyConstructAndRegisterSingleton<INMColorService, NMColorService>();
			Mvx.LazyConstructAndRegisterSingleton<INMLocaleService, NMLocaleService>();
			Mvx.LazyConstructAndRegisterSingleton<INMStringsService, NMStringsService>();
			Mvx.LazyConstructAndRegisterSingleton<INMAttributedStringService, NMAttributedStringService>();
			Mvx.LazyConstructAndRegisterSingleton<INMAttributedStringConfigurationService, NMAttributedStringConfigurationService>();
			Mvx.LazyConstructAndRegisterSingleton<INMFormattedStringComponentsService, NMFormattedStringComponentsService>();

			// Runs at once if the registry is already registered, otherwise when it gets
			// registered.
			Mvx.CallbackWhenRegistered<IMvxTargetBindingFactoryRegistry>(RegisterDefaultBindings);
		}

		private void RegisterDefaultBindings()
		{
			var registry = Mvx.Resolve<IMvxTargetBindingFactoryRegistry>();
			registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SpannableText",
				(view) => new NMAttributedStringBinding(view)));
		}
	}
}

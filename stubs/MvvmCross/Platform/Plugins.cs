// Stands in for MvvmCross 5's plugin framework (MvvmCross.Platform.Plugins): bootstrap actions that
// run a plugin loader once the plugin manager is registered, and the manager that loads a loader's
// platform adaption, the class "<loader namespace>.Droid.Plugin", and calls its Load().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader;
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader
    {
        public virtual void Run()
        {
            Mvx.CallbackWhenRegistered<IMvxPluginManager>(Load);
        }

        protected virtual void Load()
        {
            var field = typeof(TPluginLoader).GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                throw new MvxException("Plugin loader " + typeof(TPluginLoader).FullName + " has no static Instance");
            ((IMvxPluginLoader)field.GetValue(null)).EnsureLoaded();
        }
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        readonly HashSet<Type> _loaded = new HashSet<Type>();

        public void EnsurePlatformAdaptionLoaded<T>() where T : IMvxPluginLoader
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(T))) return;
            }
            string name = typeof(T).Namespace + ".Droid.Plugin";
            // Only assemblies already loaded are searched here, while MvvmCross's Android plugin
            // manager loads the adaption's assembly by name itself.
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false))
                .FirstOrDefault(t => t != null && typeof(IMvxPlugin).IsAssignableFrom(t));
            if (type == null)
                throw new MvxException("Platform adaption " + name + " not found for " + typeof(T).FullName);
            ((IMvxPlugin)Activator.CreateInstance(type)).Load();
        }
    }
}

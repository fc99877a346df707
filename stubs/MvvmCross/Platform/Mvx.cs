// Stands in for MvvmCross 5's MvvmCross.Platform: the static Mvx entry point with its IoC container
// (constructor injection, singletons, lazy singletons, callbacks on registration) and the trace calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly object _lock = new object();
        static Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        static Dictionary<Type, List<Action>> _waiters = new Dictionary<Type, List<Action>>();

        /// <summary>Forgets every registration, as a new process of the app starts with none.</summary>
        public static void Reset()
        {
            lock (_lock)
            {
                _resolvers = new Dictionary<Type, Func<object>>();
                _waiters = new Dictionary<Type, List<Action>>();
            }
        }

        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), () => IocConstruct(typeof(TType)));

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Register(typeof(TInterface), Once(() => constructor()));

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), Once(() => IocConstruct(typeof(TType))));

        public static T IocConstruct<T>() where T : class => (T)IocConstruct(typeof(T));

        public static object IocConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                bool complete = true;
                for (int i = 0; i < parameters.Length && complete; i++)
                {
                    if (TryResolve(parameters[i].ParameterType, out object argument))
                        arguments[i] = argument;
                    else if (parameters[i].HasDefaultValue)
                        arguments[i] = parameters[i].DefaultValue;
                    else
                        complete = false;
                }
                if (complete)
                {
                    try { return constructor.Invoke(arguments); }
                    catch (TargetInvocationException e) { throw new MvxException("Failed to construct " + type.Name + ": " + e.InnerException.Message, e.InnerException); }
                }
            }
            throw new MvxException("Failed to construct " + type.Name + ": a constructor parameter cannot be resolved");
        }

        public static T Resolve<T>() where T : class
        {
            if (TryResolve(typeof(T), out object resolved)) return (T)resolved;
            // This stub throws MvxException here, where MvvmCross throws its
            // MvxIoCResolveException.
            throw new MvxException("Failed to resolve type " + typeof(T).FullName);
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            bool found = TryResolve(typeof(T), out object instance);
            resolved = instance as T;
            return found;
        }

        public static bool CanResolve<T>() where T : class
        {
            lock (_lock) return _resolvers.ContainsKey(typeof(T));
        }

        public static void CallbackWhenRegistered<T>(Action action)
        {
            lock (_lock)
            {
                if (!_resolvers.ContainsKey(typeof(T)))
                {
                    if (!_waiters.TryGetValue(typeof(T), out var list)) _waiters[typeof(T)] = list = new List<Action>();
                    list.Add(action);
                    return;
                }
            }
            action();
        }

        static bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_lock)
            {
                if (!_resolvers.TryGetValue(type, out resolver)) { resolved = null; return false; }
            }
            resolved = resolver();
            return true;
        }

        static void Register(Type type, Func<object> resolver)
        {
            List<Action> waiting;
            lock (_lock)
            {
                _resolvers[type] = resolver;
                if (_waiters.TryGetValue(type, out waiting)) _waiters.Remove(type);
            }
            waiting?.ForEach(a => a());
        }

        static Func<object> Once(Func<object> constructor)
        {
            var gate = new object();
            object instance = null;
            bool made = false;
            return () =>
            {
                lock (gate)
                {
                    if (!made) { instance = constructor(); made = true; }
                    return instance;
                }
            };
        }

        #region Trace

        public static void Trace(string format, params object[] args) => TaggedTrace(MvxTraceLevel.Diagnostic, "mvx", format, args);
        public static void Warning(string format, params object[] args) => TaggedTrace(MvxTraceLevel.Warning, "mvx", format, args);
        public static void Error(string format, params object[] args) => TaggedTrace(MvxTraceLevel.Error, "mvx", format, args);
        public static void TaggedTrace(string tag, string format, params object[] args) => TaggedTrace(MvxTraceLevel.Diagnostic, tag, format, args);
        public static void TaggedError(string tag, string format, params object[] args) => TaggedTrace(MvxTraceLevel.Error, tag, format, args);

        /// <summary>Where the environment variable MVX_LOG is set, traces also go to standard error (the phone's log).</summary>
        static readonly bool LogToStandardError = Environment.GetEnvironmentVariable("MVX_LOG") != null;

        static void TaggedTrace(MvxTraceLevel level, string tag, string format, object[] args)
        {
            try
            {
                if (LogToStandardError) Console.Error.WriteLine($"{level} {tag}: " + (args.Length == 0 ? format : string.Format(format, args)));
                if (TryResolve(typeof(IMvxTrace), out object trace))
                    ((IMvxTrace)trace).Trace(level, tag, format, args);
            }
            catch (Exception)
            {
                // tracing never throws
            }
        }

        #endregion
    }
}

namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, Func<string> message);
        void Trace(MvxTraceLevel level, string tag, string message);
        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }
}

namespace MvvmCross.Platform.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message) { }
        public MvxException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace MvvmCross.Platform.IoC
{
    /// <summary>Constructs its type through the IoC container once, on first use.</summary>
    public class MvxLazySingletonCreator
    {
        readonly Type _type;
        readonly Lazy<object> _instance;

        public MvxLazySingletonCreator(Type type)
        {
            _type = type;
            _instance = new Lazy<object>(() => Mvx.IocConstruct(_type));
        }

        public object Instance => _instance.Value;
    }

    /// <summary>
    /// Empty in this stub, while MvvmCross's MvxPropertyInjector sets the injectable properties of
    /// constructed objects from the container.
    /// </summary>
    public class MvxPropertyInjector
    {
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            // GetTypes throws when any type of the assembly fails to load, whereas MvvmCross
            // gathers types in a way that skips such failures.
            return assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                                                  && t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Any());
        }

        public static IEnumerable<Type> Inherits<TBase>(this IEnumerable<Type> types)
        {
            return types.Where(t => typeof(TBase).IsAssignableFrom(t));
        }
    }
}

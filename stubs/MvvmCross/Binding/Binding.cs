// Stands in for MvvmCross 5 data binding (MvvmCross.Binding): binding descriptions ("Text UserName;
// Click LoginCommand; Visibility TrueToVisible(IsConnecting)" or "Visibility IsConnecting, Converter=TrueToVisible"),
// source paths observed through INotifyPropertyChanged, value converters, target bindings (custom factories
// first, then the target's property), two-way updates, binding contexts and fluent binding sets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding
{
    /// <summary>
    /// Lacks MvvmCross's OneTime and OneWayToSource modes, so a description with Mode=OneTime makes
    /// Enum.Parse throw here.
    /// </summary>
    public enum MvxBindingMode
    {
        Default,
        OneWay,
        TwoWay
    }

    public sealed class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public string ConverterName { get; set; }
        public object ConverterParameter { get; set; }
        public MvxBindingMode Mode { get; set; }

        static readonly Regex Tibet = new Regex(@"^(\w+)\s*\(\s*([^,\)]*?)\s*(?:,\s*(.*?))?\s*\)$");

        /// <summary>Parses a binding text: descriptions separated by ';'.</summary>
        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            foreach (var part in text.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                int space = part.IndexOf(' ');
                var description = new MvxBindingDescription { TargetName = space < 0 ? part : part.Substring(0, space) };
                string rest = space < 0 ? "." : part.Substring(space + 1).Trim();
                var options = rest.Split(',').Select(o => o.Trim()).ToList();
                var tibet = Tibet.Match(rest);
                if (tibet.Success && !rest.Contains("="))
                {
                    description.ConverterName = tibet.Groups[1].Value;
                    description.SourcePath = tibet.Groups[2].Value;
                    if (tibet.Groups[3].Success) description.ConverterParameter = Unquote(tibet.Groups[3].Value);
                }
                else
                {
                    description.SourcePath = options[0];
                    foreach (var option in options.Skip(1))
                    {
                        var pair = option.Split(new[] { '=' }, 2);
                        string value = pair.Length > 1 ? Unquote(pair[1].Trim()) : "";
                        // Keys other than these three, such as FallbackValue, are ignored here;
                        // MvvmCross uses a FallbackValue when the source gives no value.
                        switch (pair[0].Trim())
                        {
                            case "Converter": description.ConverterName = value; break;
                            case "ConverterParameter": description.ConverterParameter = value; break;
                            case "Mode": description.Mode = Enum.Parse<MvxBindingMode>(value); break;
                        }
                    }
                }
                yield return description;
            }
        }

        static string Unquote(string value) => value.Length >= 2 && (value[0] == '\'' || value[0] == '"') ? value.Substring(1, value.Length - 2) : value;
    }

    /// <summary>One binding: a source path on the data context, a converter, and a target binding.</summary>
    public sealed class MvxFullBinding : IDisposable
    {
        readonly MvxBindingDescription _description;
        readonly IMvxTargetBinding _target;
        readonly IMvxValueConverter _converter;
        readonly string[] _path;
        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object _dataContext;
        bool _updatingTarget;

        public MvxFullBinding(object dataContext, object target, MvxBindingDescription description)
        {
            _description = description;
            _target = MvxTargetBindingFactoryRegistry.Create(target, description.TargetName)
                      ?? throw new InvalidOperationException($"No target '{description.TargetName}' on {target.GetType().Name}");
            if (description.ConverterName != null)
            {
                // An unknown converter name throws here; MvvmCross reports it in its binding trace
                // and binds without a converter.
                _converter = Mvx.Resolve<IMvxValueConverterLookup>().Find(description.ConverterName)
                             ?? throw new InvalidOperationException("Unknown value converter " + description.ConverterName);
            }
            _path = description.SourcePath == "." || string.IsNullOrEmpty(description.SourcePath) ? new string[0] : description.SourcePath.Split('.');
            bool twoWay = description.Mode == MvxBindingMode.TwoWay || (description.Mode == MvxBindingMode.Default && _target.DefaultMode == MvxBindingMode.TwoWay);
            if (twoWay) _target.ValueChanged += OnTargetValueChanged;
            DataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                Subscribe();
                UpdateTarget();
            }
        }

        void Subscribe()
        {
            Unsubscribe();
            object current = _dataContext;
            for (int i = 0; i < _path.Length && current != null; i++)
            {
                string name = _path[i];
                if (current is INotifyPropertyChanged notifying)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                        {
                            Subscribe();
                            UpdateTarget();
                        }
                    };
                    notifying.PropertyChanged += handler;
                    _subscriptions.Add((notifying, handler));
                }
                // Each step is looked up as a plain public property name, so an indexed step such
                // as Items[0], which MvvmCross supports, resolves to null here.
                current = current.GetType().GetProperty(name)?.GetValue(current);
            }
        }

        void Unsubscribe()
        {
            foreach (var (source, handler) in _subscriptions) source.PropertyChanged -= handler;
            _subscriptions.Clear();
        }

        object SourceValue()
        {
            object current = _dataContext;
            foreach (var name in _path)
            {
                if (current == null) return null;
                current = current.GetType().GetProperty(name)?.GetValue(current);
            }
            return current;
        }

        void UpdateTarget()
        {
            object value = SourceValue();
            if (_converter != null) value = _converter.Convert(value, _target.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            _updatingTarget = true;
            try { _target.SetValue(value); }
            finally { _updatingTarget = false; }
        }

        void OnTargetValueChanged(object sender, object value)
        {
            if (_updatingTarget || _path.Length == 0) return;
            object owner = _dataContext;
            foreach (var name in _path.Take(_path.Length - 1)) owner = owner?.GetType().GetProperty(name)?.GetValue(owner);
            var property = owner?.GetType().GetProperty(_path[^1]);
            if (property == null || !property.CanWrite) return;
            if (_converter != null) value = _converter.ConvertBack(value, property.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            property.SetValue(owner, value);
        }

        public void Dispose()
        {
            Unsubscribe();
            _target.ValueChanged -= OnTargetValueChanged;
            _target.Dispose();
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        event EventHandler<object> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; }
        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public event EventHandler<object> ValueChanged;

        public abstract void SetValue(object value);

        protected void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, newValue);

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Sets a target's property of that name; values of another type are converted where they can be.</summary>
    public class MvxPropertyTargetBinding : MvxTargetBinding
    {
        readonly PropertyInfo _property;

        public MvxPropertyTargetBinding(object target, PropertyInfo property) : base(target)
        {
            _property = property;
        }

        public override Type TargetType => _property.PropertyType;

        public override void SetValue(object value) => _property.SetValue(Target, MvxTargetValue.ConvertTo(value, _property.PropertyType));
    }

    /// <summary>Holds a command and executes it when its event fires.</summary>
    public abstract class MvxCommandTargetBinding : MvxTargetBinding
    {
        protected MvxCommandTargetBinding(object target) : base(target)
        {
        }

        protected ICommand Command { get; private set; }

        public override Type TargetType => typeof(ICommand);

        public override void SetValue(object value)
        {
            if (Command != null) Command.CanExecuteChanged -= OnCanExecuteChanged;
            Command = value as ICommand;
            if (Command != null) Command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        protected virtual void OnCanExecuteChanged(object sender, EventArgs e)
        {
        }

        protected void Execute(object parameter)
        {
            if (Command != null && Command.CanExecute(parameter)) Command.Execute(parameter);
        }

        public override void Dispose()
        {
            if (Command != null) Command.CanExecuteChanged -= OnCanExecuteChanged;
        }
    }

    public static class MvxTargetValue
    {
        public static object ConvertTo(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxPluginTargetBindingFactory
    {
        Type TargetType { get; }
        string TargetName { get; }
        IMvxTargetBinding CreateBinding(object target);
    }

    public class MvxCustomBindingFactory<TTarget> : IMvxPluginTargetBindingFactory where TTarget : class
    {
        readonly Func<TTarget, IMvxTargetBinding> _targetBindingCreator;

        public MvxCustomBindingFactory(string targetFakePropertyName, Func<TTarget, IMvxTargetBinding> targetBindingCreator)
        {
            TargetName = targetFakePropertyName;
            _targetBindingCreator = targetBindingCreator;
        }

        public Type TargetType => typeof(TTarget);
        public string TargetName { get; }

        public IMvxTargetBinding CreateBinding(object target) => _targetBindingCreator((TTarget)target);
    }

    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterFactory(IMvxPluginTargetBindingFactory factory);
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly List<IMvxPluginTargetBindingFactory> _factories = new List<IMvxPluginTargetBindingFactory>();

        public void RegisterFactory(IMvxPluginTargetBindingFactory factory) => _factories.Add(factory);

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            // The factory registered last whose name matches and whose type fits the target wins
            // here, even one for a base type registered after one for the target's own type;
            // MvvmCross tries the most derived type first.
            var factory = _factories.AsEnumerable().Reverse()
                .FirstOrDefault(f => f.TargetName == targetName && f.TargetType.IsInstanceOfType(target));
            if (factory != null) return factory.CreateBinding(target);
            var property = target.GetType().GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.CanWrite ? new MvxPropertyTargetBinding(target, property) : null;
        }

        public static IMvxTargetBinding Create(object target, string targetName)
            => Mvx.Resolve<IMvxTargetBindingFactoryRegistry>().CreateBinding(target, targetName);
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void AddBinding(MvxFullBinding binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<MvxFullBinding> _bindings = new List<MvxFullBinding>();
        object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings.ToList()) binding.DataContext = value;
            }
        }

        public void AddBinding(MvxFullBinding binding) => _bindings.Add(binding);

        public void ClearAllBindings()
        {
            foreach (var binding in _bindings) binding.Dispose();
            _bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target)
            where TTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TTarget, TSource>(target);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        readonly TOwningTarget _owner;
        readonly List<(object Target, MvxBindingDescription Description)> _descriptions = new List<(object, MvxBindingDescription)>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// A binding made without For keeps a null TargetName, and GetProperty then throws when the
        /// set is applied here; MvvmCross uses the default binding name for the child's type
        /// instead.
        /// </summary>
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget)
        {
            var description = new MvxBindingDescription();
            _descriptions.Add((childTarget, description));
            return new MvxFluentBindingDescription<TChildTarget, TSource>(description);
        }

        public void Apply()
        {
            foreach (var (target, description) in _descriptions)
                _owner.BindingContext.AddBinding(new MvxFullBinding(_owner.BindingContext.DataContext, target, description));
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource>
    {
        readonly MvxBindingDescription _description;

        public MvxFluentBindingDescription(MvxBindingDescription description)
        {
            _description = description;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            _description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            _description.TargetName = MemberPath(targetProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            _description.SourcePath = MemberPath(sourceProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            _description.ConverterName = converterName;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        static string MemberPath(Expression expression)
        {
            var parts = new List<string>();
            if (expression is UnaryExpression unary) expression = unary.Operand;
            while (expression is MemberExpression member)
            {
                parts.Insert(0, member.Member.Name);
                expression = member.Expression;
            }
            return string.Join(".", parts);
        }
    }
}

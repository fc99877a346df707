// Stands in for MvvmCross 5's value converters (MvvmCross.Platform.Converters): the typed converter
// base and the registry that finds converters by the name convention "FooValueConverter"/"FooConverter" -> "Foo".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        /// <summary>
        /// A value that is not a TFrom is passed on as default(TFrom), and any exception escapes,
        /// including the NotImplementedException from a method that is not overridden. The
        /// library's converter casts the value and catches failures, returning
        /// MvxBindingConstant.UnsetValue; ConvertBack behaves the same way.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value is TFrom from ? from : default(TFrom), targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ConvertBack(value is TTo to ? to : default(TTo), targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string converterName);
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterLookup, IMvxValueConverterRegistry
    {
        readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public IMvxValueConverter Find(string converterName)
            => converterName != null && _converters.TryGetValue(converterName, out var converter) ? converter : null;

        public void AddOrOverwrite(string name, IMvxValueConverter converter) => _converters[name] = converter;

        public void Fill(Assembly assembly)
        {
            foreach (var type in assembly.CreatableTypes().Inherits<IMvxValueConverter>())
            {
                string name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                {
                    if (name.EndsWith(suffix, StringComparison.Ordinal)) { name = name.Substring(0, name.Length - suffix.Length); break; }
                }
                if (type.GetConstructor(Type.EmptyTypes) != null)
                    AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }
    }
}

// Stands in for MvvmCross 5's navigation parameters: a parameter object's readable properties become
// name -> text pairs, and a view model's public Init methods receive them back, by parameter name, or
// as a parameter object whose writable properties are filled by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform;

namespace MvvmCross.Core.Navigation
{
    public static class MvxNavigationParameters
    {
        public static IDictionary<string, string> ToDictionary(object parameterValuesObject)
        {
            var values = new Dictionary<string, string>();
            if (parameterValuesObject == null) return values;
            if (parameterValuesObject is IDictionary<string, string> dictionary) return new Dictionary<string, string>(dictionary);
            foreach (var property in parameterValuesObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0) continue;
                values[property.Name] = ToText(property.GetValue(parameterValuesObject));
            }
            return values;
        }

        public static void CallInit(object viewModel, IDictionary<string, string> values)
        {
            var inits = viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init");
            foreach (var init in inits)
            {
                var parameters = init.GetParameters();
                object[] arguments;
                if (parameters.Length == 1 && !IsSimple(parameters[0].ParameterType))
                {
                    var parameterObject = Activator.CreateInstance(parameters[0].ParameterType);
                    foreach (var property in parameterObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (property.CanWrite && IsSimple(property.PropertyType) && values.TryGetValue(property.Name, out string text))
                            property.SetValue(parameterObject, FromText(text, property.PropertyType));
                    }
                    arguments = new[] { parameterObject };
                }
                else
                {
                    arguments = parameters.Select(p => ArgumentFor(p, values)).ToArray();
                }
                init.Invoke(viewModel, arguments);
            }
        }

        static object ArgumentFor(ParameterInfo parameter, IDictionary<string, string> values)
        {
            if (values.TryGetValue(parameter.Name, out string text))
                return FromText(text, parameter.ParameterType);
            if (parameter.HasDefaultValue)
                return parameter.DefaultValue;
            Mvx.Trace("Missing parameter {0} for Init, default used", parameter.Name);
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)
                   || type == typeof(Guid) || type == typeof(TimeSpan);
        }

        static string ToText(object value)
        {
            switch (value)
            {
                case null: return null;
                case DateTime dateTime: return dateTime.ToString("o", CultureInfo.InvariantCulture);
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        static object FromText(string text, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
                return text == null ? null : FromText(text, underlying);
            if (type == typeof(string)) return text;
            if (text == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum)
                return Enum.TryParse(type, text, true, out object value) ? value : Enum.ToObject(type, 0);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(Guid)) return Guid.Parse(text);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

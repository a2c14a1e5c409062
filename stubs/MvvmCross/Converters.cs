// Replacement for MvvmCross (Converters): value converter interface and typed base classes, plus the by-name converter registry that bindings use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public static class MvxBindingConstant
    {
        /// <summary>
        /// A converter result meaning "leave the other side as it is".
        /// </summary>
        public static readonly object UnsetValue = new object();
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.UnsetValue;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.UnsetValue;
        }
    }

    /// <summary>
    /// A value that is not a TFrom (null for a value type included) converts to UnsetValue.
    /// </summary>
    public abstract class MvxValueConverter<TFrom> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MvxValueConverterCasting.TryCast(value, out TFrom typed))
            {
                return MvxBindingConstant.UnsetValue;
            }
            // An exception from the typed Convert reaches the caller here, while MvvmCross's typed
            // converters catch it and return UnsetValue.
            return Convert(typed, targetType, parameter, culture);
        }

        protected virtual object Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.UnsetValue;
        }
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MvxValueConverterCasting.TryCast(value, out TFrom typed))
            {
                return MvxBindingConstant.UnsetValue;
            }
            // An exception from the typed Convert reaches the caller here, while MvvmCross catches
            // it and returns UnsetValue; ConvertBack below behaves the same way.
            return Convert(typed, targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MvxValueConverterCasting.TryCast(value, out TTo typed))
            {
                return MvxBindingConstant.UnsetValue;
            }
            return ConvertBack(typed, targetType, parameter, culture);
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    internal static class MvxValueConverterCasting
    {
        public static bool TryCast<T>(object value, out T typed)
        {
            if (value is T t)
            {
                typed = t;
                return true;
            }
            typed = default;
            return value == null && default(T) == null;
        }
    }

    public interface IMvxValueConverterRegistry
    {
        IMvxValueConverter Find(string name);
    }

    /// <summary>
    /// Converters by name; Fill registers every converter class of an assembly under its name
    /// without the "ValueConverter" / "Converter" suffix (and under its full name).
    /// </summary>
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_converters)
            {
                _converters[name] = converter;
            }
        }

        public IMvxValueConverter Find(string name)
        {
            lock (_converters)
            {
                return name != null && _converters.TryGetValue(name, out var converter) ? converter : null;
            }
        }

        public void Fill(Assembly assembly)
        {
            var types = assembly.GetTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t) && !t.IsAbstract
                                                       && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (var type in types)
            {
                var converter = (IMvxValueConverter)Activator.CreateInstance(type);
                var name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                {
                    if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                }
                AddOrOverwrite(name, converter);
                AddOrOverwrite(type.FullName, converter);
            }
        }
    }
}

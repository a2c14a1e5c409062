/*
 * Wraps any delegate as an MvvmCross one-way value converter, so a binding can convert values with
 * a lambda passed in at construction instead of a dedicated converter class.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class ActionValueConverter<TFrom, TTo> : MvxValueConverter<TFrom, TTo>
    {
        private Func<TFrom, TTo> _action;

        public ActionValueConverter(Func<TFrom, TTo> action)
        {
            _action = action;
        }

        protected override TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            if (_action != null)
            {
                return _action.Invoke(value);
            }
            // With a null delegate every conversion yields default(TTo), for example null when TTo
            // is string.
            return default(TTo);
        }
    }
}

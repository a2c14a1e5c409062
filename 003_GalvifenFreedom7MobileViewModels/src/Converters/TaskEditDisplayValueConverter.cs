/*
 * One-way converter returning false when the value is true, and otherwise the negation of the
 * binding parameter.
 */
using MvvmCross.Converters;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class TaskEditDisplayValueConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value) return false;

            // The parameter must be a boxed bool; null throws NullReferenceException and other
            // types throw InvalidCastException.
            return !(bool)parameter;
        }
    }
}

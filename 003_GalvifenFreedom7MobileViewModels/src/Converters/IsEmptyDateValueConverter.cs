/*
 * Binding converter returning true when the nullable DateTimeOffset holds a value and false when
 * it is null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class IsEmptyDateValueConverter : MvxValueConverter<DateTimeOffset?, bool>
    {
        protected override bool Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.HasValue;
        }
    }
}

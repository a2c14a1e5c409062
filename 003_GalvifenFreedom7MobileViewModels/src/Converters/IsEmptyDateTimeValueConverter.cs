/*
 * Binding converter returning true when the nullable DateTime holds a value and false when it is
 * null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class IsEmptyDateTimeValueConverter : MvxValueConverter<DateTime?, bool>
    {
        protected override bool Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.HasValue;
        }
    }
}

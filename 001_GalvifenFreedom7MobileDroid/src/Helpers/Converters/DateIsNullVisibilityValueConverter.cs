/*
 * Shows a view only while a nullable DateTimeOffset is null. Any value hides it with Gone,
 * including DateTimeOffset.MinValue. This mirrors DateIsNotNullVisibilityValueConverter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class DateIsNullVisibilityValueConverter : MvxValueConverter<DateTimeOffset?, ViewStates>
    {
        protected override ViewStates Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.HasValue)
            {
                return ViewStates.Gone;
            }
            else
            {
                return ViewStates.Visible;
            }
        }
    }
}

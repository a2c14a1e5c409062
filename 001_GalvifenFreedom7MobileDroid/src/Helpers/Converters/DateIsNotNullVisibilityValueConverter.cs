/*
 * Shows a view when a nullable DateTimeOffset has a value and hides it with Gone when it is null.
 * This is the inverse of DateIsNullVisibilityValueConverter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class DateIsNotNullVisibilityValueConverter : MvxValueConverter<DateTimeOffset?, ViewStates>
    {
        protected override ViewStates Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.HasValue)
            {
                return ViewStates.Visible;
            }
            else
            {
                return ViewStates.Gone;
            }
        }
    }
}

/*
 * Shows a view only while a nullable decimal is null. A value of 0m is a value, so it hides the
 * view with Gone. This mirrors DecimalIsNotNullVisibilityValueConverter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class DecimalIsNullVisibilityValueConverter : MvxValueConverter<decimal?, ViewStates>
    {
        protected override ViewStates Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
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

/*
 * Shows a view whenever a nullable decimal has a value and collapses it with Gone when it is null.
 * Zero counts as a value here, unlike in the int null-or-zero converters.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class DecimalIsNotNullVisibilityValueConverter : MvxValueConverter<decimal?, ViewStates>
    {
        protected override ViewStates Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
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

/*
 * Shows a view whenever a nullable int has a value, 0 included, and hides it with Gone on null.
 * Compare IntIsNotNullOrZeroVisibilityValueConverter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class IntIsNotNullVisibilityValueConverter : MvxValueConverter<int?, ViewStates>
    {
        protected override ViewStates Convert(int? value, Type targetType, object parameter, CultureInfo culture)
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

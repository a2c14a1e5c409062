/*
 * Shows a view only for a nullable int that is set and non-zero. Null and 0 give Gone, while
 * negative values show.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class IntIsNotNullOrZeroVisibilityValueConverter : MvxValueConverter<int?, ViewStates>
    {
        protected override ViewStates Convert(int? value, Type targetType, object parameter, CultureInfo culture)
        {
            // HasValue is required here: a lifted null != 0 evaluates to true, so without it a
            // null would show the view.
            if (value.HasValue && value != 0)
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

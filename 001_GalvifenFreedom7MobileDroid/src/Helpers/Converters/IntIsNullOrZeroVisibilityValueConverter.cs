/*
 * The inverse of IntIsNotNullOrZeroVisibilityValueConverter: null or 0 shows the view, and any
 * other value, negatives included, gives Gone.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class IntIsNullOrZeroVisibilityValueConverter : MvxValueConverter<int?, ViewStates>
    {
        protected override ViewStates Convert(int? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without HasValue a null would hide the view, because a lifted null != 0 is true.
            if (value.HasValue && value != 0)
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

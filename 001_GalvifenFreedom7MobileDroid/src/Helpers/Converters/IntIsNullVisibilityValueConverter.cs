/*
 * Shows a view only while a nullable int is null. Any value, 0 included, hides it with Gone. This
 * is the inverse of IntIsNotNullVisibilityValueConverter.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class IntIsNullVisibilityValueConverter : MvxValueConverter<int?, ViewStates>
    {
        protected override ViewStates Convert(int? value, Type targetType, object parameter, CultureInfo culture)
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

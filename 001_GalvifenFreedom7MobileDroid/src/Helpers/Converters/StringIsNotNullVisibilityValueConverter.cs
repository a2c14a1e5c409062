/*
 * Shows a view only when a bound string has content. Null or empty gives Gone, which also frees
 * the layout space, and any other string, even whitespace, gives Visible.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class StringIsNotNullVisibilityValueConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}

/*
 * Parses a string as a boolean and returns Visible for true and Gone for false. bool.Parse accepts
 * only true or false, ignoring case and surrounding whitespace, and throws on null or any other
 * text.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class StringBoolVisibilityValueConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string visible, Type targetType, object parameter, CultureInfo culture)
        {
            if (!bool.Parse(visible))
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

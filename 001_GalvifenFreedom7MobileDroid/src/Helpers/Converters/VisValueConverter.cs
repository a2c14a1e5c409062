/*
 * Maps a boolean to visibility: true gives Visible and false gives Gone, so a hidden view takes no
 * space in the layout.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class VisValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool visible, Type targetType, object parameter, CultureInfo culture)
        {
            if (visible)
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

/*
 * Maps a nullable flag to three visibilities. True gives Visible, and false gives Invisible, which
 * hides the view but keeps its space. Null gives Gone, which removes the view from layout.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class VisNullableValueConverter : MvxValueConverter<bool?, ViewStates>
    {
        protected override ViewStates Convert(bool? visible, Type targetType, object parameter, CultureInfo culture)
        {
            if (visible == true)
            {
                return ViewStates.Visible;
            }
            else if (visible == false)
            {
                return ViewStates.Invisible;
            }
            else
            {
                return ViewStates.Gone;
            }
        }
    }
}

/*
 * Returns Visible only when the trip status is TripStatus.Tontative. Every other status gives
 * Gone, so the view takes no layout space.
 */
using System;
using System.Globalization;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class TripDeleteVisibilityValueConverter : MvxValueConverter<TripStatus, ViewStates>
    {
        protected override ViewStates Convert(TripStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == TripStatus.Tontative)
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

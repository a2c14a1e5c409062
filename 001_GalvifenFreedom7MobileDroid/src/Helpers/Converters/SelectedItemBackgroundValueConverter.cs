/*
 * Turns a selected flag into a background drawable id: true gives item_background_selected and
 * false item_background_unselected.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class SelectedItemBackgroundValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return Droid.Resource.Drawable.item_background_selected;
            }
            return Droid.Resource.Drawable.item_background_unselected;
        }
    }
}

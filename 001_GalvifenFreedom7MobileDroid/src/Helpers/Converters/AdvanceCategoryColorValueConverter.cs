/*
 * Maps a bool binding to a color resource id: true gives teal_dark and false gives dark_gray. It
 * returns the id itself, not a resolved color.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class AdvanceCategoryColorValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? Resource.Color.dark_gray : Resource.Color.teal_dark;
        }
    }
}

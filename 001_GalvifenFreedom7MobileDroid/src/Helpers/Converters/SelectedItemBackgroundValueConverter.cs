using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    /// <summary>
    /// Chooses a background drawable resource by selection state.
    /// </summary>
    public class SelectedItemBackgroundValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                // Raw resource ids are tied to one build of the generated resource table and can
                // point elsewhere after resources change.
                return 2131231180;
            }
            return 2131231171;
        }
    }
}

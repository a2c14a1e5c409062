using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    /// <summary>
    /// Returns label of DatePicker when a date is picked, or null if there is no date picked
    /// </summary>
    public class DynamicDateLabelValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = (string)value;
            // The label appears only once a date string exists; it is taken from the parameter.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            else
            {
                return parameter;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

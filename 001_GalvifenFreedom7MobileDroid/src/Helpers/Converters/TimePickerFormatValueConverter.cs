/*
 * Formats a date's time as 24-hour HH:mm; for example, 9:05 PM becomes 21:05. Null or
 * DateTime.MinValue returns the converter parameter instead. ConvertBack passes the value through
 * unchanged.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class TimePickerFormatValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (DateTime) value == DateTime.MinValue)
            {
                return parameter;
            }

            var dateValue = (DateTime) value;

            return dateValue.ToString("HH") + ":" + dateValue.ToString("mm");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

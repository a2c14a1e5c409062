/*
 * Formats a date string for a date picker's text and falls back to the binding parameter when
 * there is no date. ConvertBack passes the value through unchanged.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    /// <summary>
    /// Returns actual picked date in DatePicker
    /// </summary>
    public class DynamicDatePickerFormatValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = (string)value;
            // A null or empty string shows the parameter in place of a date.
            if (string.IsNullOrEmpty(str))
            {
                return parameter;
            }
            else
            {
                // Parsing uses the current culture, so a string it cannot parse throws
                // FormatException. The format "dd MMMM, yyyy" gives a two-digit day, the full
                // month name and a four-digit year; for example, day 5 becomes 05.
                return DateTimeOffset.Parse(str).ToString("dd MMMM, yyyy") ?? "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

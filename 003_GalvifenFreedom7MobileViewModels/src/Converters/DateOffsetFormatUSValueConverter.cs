/*
 * Renders a nullable offset date as day/month/year, with two-digit day and month and a four-digit
 * year. Null or MinValue gives an empty string rather than null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateOffsetFormatUSValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue)
            {
                // The DateTime property keeps the clock time of the value's own offset, so the
                // date is not converted to the device's local time.
                return value.Value.DateTime.ToString("dd") + "/" + 
                    value.Value.DateTime.ToString("MM") + "/" + 
                    value.Value.DateTime.ToString("yyyy");
            }
            return string.Empty;
        }
    }
}

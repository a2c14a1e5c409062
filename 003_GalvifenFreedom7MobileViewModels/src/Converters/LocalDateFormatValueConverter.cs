/*
 * Converts the offset value to the device's local time zone before formatting the day, full month
 * name and year. So a value near midnight can show a different day than its own offset. Null or
 * MinValue yields null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class LocalDateFormatValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue)
                return value.Value.ToLocalTime().ToString("dd MMMM, yyyy") ?? "";
            return null;
        }
    }
}
